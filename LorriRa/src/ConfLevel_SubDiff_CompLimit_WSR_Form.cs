namespace LorriRa
{
    /// <summary>
    /// Single sample Wilcoxon Signed Rank test, full data.
    /// </summary>
    public class ConfLevel_SubDiff_CompLimit_WSR_Form : HypothesisTestFormBase
    {
        public ConfLevel_SubDiff_CompLimit_WSR_Form(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.HT_SS_FULL_WSR:
                    this.AddSingleSampleFields(VAR.d_HT_SS_FULL_WSR_CC, VAR.d_HT_SS_FULL_WSR_COMPLIMIT, VAR.d_HT_SS_FULL_WSR_SUBDIFF,
                        VAR.i_HT_SS_FULL_WSR_FORM_CODE, "Mean/Median", FormCodes);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }
    }
}
