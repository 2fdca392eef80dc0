namespace LorriRa
{
    /// <summary>
    /// Confidence coefficient of the goodness-of-fit statistics, chosen like in ConfLevel_SWForm
    /// from the 90/95/99% group.
    /// </summary>
    public class GOF_ConfLevelForm : OptionsFormBase
    {
        public GOF_ConfLevelForm(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            this.Text = "Select Goodness-of-Fit Options";
            switch (this.guiType)
            {
                case GUITYPE.GOF_STATS_FULL:
                    this.AddConfCoefChoice(VAR.d_GOF_STATS_FULL_CC);
                    break;
                case GUITYPE.GOF_STATS_WND:
                    this.AddConfCoefChoice(VAR.d_GOF_STATS_WND_CC);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }
    }
}
