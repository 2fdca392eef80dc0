namespace LorriRa
{
    /// <summary>
    /// ISM (BIS) simulation: replicates, increments per replicate and bootstrap operations, for
    /// data without and with NDs.
    /// </summary>
    public class OptionsISM : OptionsFormBase
    {
        public OptionsISM(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.ISM_NO_NDS:
                    this.AddFields(VAR.i_SAMPLE_ISM_NO_NDS_R, VAR.i_SAMPLE_ISM_NO_NDS_M, VAR.i_SAMPLE_ISM_NO_NDS_NBOOT);
                    break;
                case GUITYPE.ISM_WITH_NDS:
                    this.AddFields(VAR.i_SAMPLE_ISM_WITH_NDS_R, VAR.i_SAMPLE_ISM_WITH_NDS_M, VAR.i_SAMPLE_ISM_WITH_NDS_NBOOT);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

        private void AddFields(VAR rKey, VAR mKey, VAR nbootKey)
        {
            this.Text = "Select ISM Options";
            this.AddNumber("R", "Simulated ISM Replicates (r)", rKey, 1, CountMaximum);
            this.AddNumber("M", "ISM Increments per Replicate (m)", mKey, 1, CountMaximum);
            this.AddNBoot(nbootKey);
        }
    }
}
