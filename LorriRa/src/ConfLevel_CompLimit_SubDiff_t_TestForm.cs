namespace LorriRa
{
    /// <summary>
    /// Single sample t test, full data.
    /// </summary>
    public class ConfLevel_CompLimit_SubDiff_t_TestForm : HypothesisTestFormBase
    {
        public ConfLevel_CompLimit_SubDiff_t_TestForm(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.HT_SS_FULL_t_Test:
                    this.AddSingleSampleFields(VAR.d_HT_SS_FULL_T_TEST_CC, VAR.d_HT_SS_FULL_T_TEST_COMPLIMIT, VAR.d_HT_SS_FULL_T_TEST_SUBDIFF,
                        VAR.i_HT_SS_FULL_T_TEST_FORM_CODE, "Mean", FormCodes);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }
    }
}
