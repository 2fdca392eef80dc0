namespace LorriRa
{
    /// <summary>
    /// Histogram options for full data: group or individual graphs.
    /// </summary>
    public class Options_Histogram_NoNDs : OptionsFormBase
    {
        public Options_Histogram_NoNDs(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            this.Text = "Select Graphics Options";
            switch (this.guiType)
            {
                case GUITYPE.G_HISTOGRAM_FULL:
                    this.AddGraphsChoice(VAR.b_GF_HISTO_FULL_GRP_FLAG);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

    }
}
