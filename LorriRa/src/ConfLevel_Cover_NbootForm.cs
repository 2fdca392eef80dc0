namespace LorriRa
{
    /// <summary>
    /// Confidence coefficient, coverage and number of bootstrap operations for the
    /// nonparametric BTVs of full data, which take no K.
    /// </summary>
    public class ConfLevel_Cover_NbootForm : OptionsFormBase
    {
        public ConfLevel_Cover_NbootForm(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.BS_FULL_NonParametric:
                    this.Text = "Select BTV Options";
                    this.AddConfCoef(VAR.d_BS_FULL_NP_CC);
                    this.AddCoverage(VAR.d_BS_FULL_NP_COVERAGE);
                    this.AddNBoot(VAR.i_BS_FULL_NP_NBOOT);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }
    }
}
