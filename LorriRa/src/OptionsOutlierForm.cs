namespace LorriRa
{
    /// <summary>
    /// Number of suspected outliers for the Rosner test, for full data, NDs excluded and DL/2
    /// estimates.
    /// </summary>
    public class OptionsOutlierForm : OptionsFormBase
    {
        public OptionsOutlierForm(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            this.Text = "Select Outlier Test Options";
            switch (this.guiType)
            {
                case GUITYPE.OUTLIER_TEST_FULL:
                    this.AddFields(VAR.i_OT_FULL_NUM_OUTLIERS);
                    break;
                case GUITYPE.OUTLIER_TEST_WND_ExcludeNDs:
                    this.AddFields(VAR.i_OT_WND_ExcludeNDs_NUM_OUTLIERS);
                    break;
                case GUITYPE.OUTLIER_TEST_WND_DL2:
                    this.AddFields(VAR.i_OT_WND_DL2_NUM_OUTLIERS);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

        private void AddFields(VAR numOutliersKey)
        {
            this.AddNumber("NumOutliers", "Number of Suspected Outliers for Rosner Test", numOutliersKey, 1, CountMaximum);
        }
    }
}
