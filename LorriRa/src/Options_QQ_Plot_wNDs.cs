namespace LorriRa
{
    /// <summary>
    /// Q-Q plot options for data with NDs: group or individual graphs, the regression line and how
    /// nondetects are plotted.
    /// </summary>
    public class Options_QQ_Plot_wNDs : OptionsFormBase
    {
        public Options_QQ_Plot_wNDs(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            this.Text = "Select Graphics Options";
            switch (this.guiType)
            {
                case GUITYPE.G_QQ_PLOT_WND:
                    this.AddGraphsChoice(VAR.b_GF_QQ_WNDS_GRP_FLAG);
                    this.AddCheckBox("SlopeLine", "Display Regression Line", VAR.b_GF_QQ_WNDS_SLOPELINE);
                    this.AddDL2Choice(VAR.i_GF_QQ_WNDS_DL2_CODE);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

    }
}
