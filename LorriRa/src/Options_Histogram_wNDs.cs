namespace LorriRa
{
    /// <summary>
    /// Histogram options for data with NDs: group or individual graphs, and how nondetects are
    /// plotted.
    /// </summary>
    public class Options_Histogram_wNDs : OptionsFormBase
    {
        public Options_Histogram_wNDs(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            this.Text = "Select Graphics Options";
            switch (this.guiType)
            {
                case GUITYPE.G_HISTOGRAM_WND:
                    this.AddGraphsChoice(VAR.b_GF_HISTO_WNDS_GRP_FLAG);
                    this.AddDL2Choice(VAR.i_GF_HISTO_WNDS_DL2_CODE);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

    }
}
