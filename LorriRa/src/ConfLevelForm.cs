namespace LorriRa
{
    /// <summary>
    /// Confidence coefficient alone, for the Normal UCL of full data.
    /// </summary>
    public class ConfLevelForm : OptionsFormBase
    {
        public ConfLevelForm(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.UCL_FULL_Normal:
                    this.Text = "Select UCL Options";
                    this.AddConfCoef(VAR.d_UCL_FULL_NORMAL_CC);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }
    }
}
