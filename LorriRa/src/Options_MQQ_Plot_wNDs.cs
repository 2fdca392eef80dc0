namespace LorriRa
{
    /// <summary>
    /// Multiple Q-Q plot options for data with NDs: the regression line and how nondetects are
    /// plotted.
    /// </summary>
    public class Options_MQQ_Plot_wNDs : OptionsFormBase
    {
        public Options_MQQ_Plot_wNDs(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            this.Text = "Select Graphics Options";
            switch (this.guiType)
            {
                case GUITYPE.G_MQQ_PLOT_WND:
                    this.AddCheckBox("SlopeLine", "Display Regression Line", VAR.b_GF_MQQ_WNDS_SLOPELINE);
                    this.AddDL2Choice(VAR.i_GF_MQQ_WNDS_DL2_CODE);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

    }
}
