namespace LorriRa
{
    /// <summary>
    /// Multiple histogram options for data with NDs: how nondetects are plotted.
    /// </summary>
    public class Options_Multi_Histogram_wNDs : OptionsFormBase
    {
        public Options_Multi_Histogram_wNDs(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            this.Text = "Select Graphics Options";
            switch (this.guiType)
            {
                case GUITYPE.G_M_HISTOGRAM_WND:
                    this.AddDL2Choice(VAR.i_GF_M_HISTO_WNDS_DL2_CODE);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

    }
}
