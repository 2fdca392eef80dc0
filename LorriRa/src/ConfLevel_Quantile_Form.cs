namespace LorriRa
{
    /// <summary>
    /// Two sample Quantile test, full data and data with NDs.
    /// </summary>
    public class ConfLevel_Quantile_Form : HypothesisTestFormBase
    {
        public ConfLevel_Quantile_Form(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.HT_TS_FULL_Quantile:
                    this.AddTwoSampleFields(VAR.d_HT_TS_FULL_QUANTILE_CC, VAR.d_HT_TS_FULL_QUANTILE_SUBDIFF, VAR.i_HT_TS_FULL_QUANTILE_FORM_CODE);
                    break;
                case GUITYPE.HT_TS_WND_Quantile:
                    this.AddTwoSampleFields(VAR.d_HT_TS_WND_QUANTILE_CC, VAR.d_HT_TS_WND_QUANTILE_SUBDIFF, VAR.i_HT_TS_WND_QUANTILE_FORM_CODE);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }
    }
}
