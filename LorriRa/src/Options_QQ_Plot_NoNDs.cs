namespace LorriRa
{
    /// <summary>
    /// Q-Q plot options for full data: group or individual graphs and the regression line.
    /// </summary>
    public class Options_QQ_Plot_NoNDs : OptionsFormBase
    {
        public Options_QQ_Plot_NoNDs(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            this.Text = "Select Graphics Options";
            switch (this.guiType)
            {
                case GUITYPE.G_QQ_PLOT_FULL:
                    this.AddGraphsChoice(VAR.b_GF_QQ_FULL_GRP_FLAG);
                    this.AddCheckBox("SlopeLine", "Display Regression Line", VAR.b_GF_QQ_FULL_SLOPELINE);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

    }
}
