namespace LorriRa
{
    /// <summary>
    /// Multiple Q-Q plot options for full data: the regression line.
    /// </summary>
    public class _Options_MQQ_Plot_NoNDs : OptionsFormBase
    {
        public _Options_MQQ_Plot_NoNDs(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            this.Text = "Select Graphics Options";
            switch (this.guiType)
            {
                case GUITYPE.G_MQQ_PLOT_FULL:
                    this.AddCheckBox("SlopeLine", "Display Regression Line", VAR.b_GF_MQQ_FULL_SLOPELINE);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

    }
}
