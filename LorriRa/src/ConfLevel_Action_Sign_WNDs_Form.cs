namespace LorriRa
{
    /// <summary>
    /// Single sample Sign test, data with NDs. Its formatter compares the form code with
    /// ENUM_HT_SS_NDS_SIGN_TEST_FORM.
    /// </summary>
    public class ConfLevel_Action_Sign_WNDs_Form : HypothesisTestFormBase
    {
        public ConfLevel_Action_Sign_WNDs_Form(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.HT_SS_WND_Sign:
                    this.AddSingleSampleFields(VAR.d_HT_SS_WND_SIGN_CC, VAR.d_HT_SS_WND_SIGN_COMPLIMIT, VAR.d_HT_SS_WND_SIGN_SUBDIFF,
                        VAR.i_HT_SS_WND_SIGN_FORM_CODE, "Median", NDsFormCodes);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }
    }
}
