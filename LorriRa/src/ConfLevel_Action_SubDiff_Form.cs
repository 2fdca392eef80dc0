namespace LorriRa
{
    /// <summary>
    /// Single sample Sign test, full data.
    /// </summary>
    public class ConfLevel_Action_SubDiff_Form : HypothesisTestFormBase
    {
        public ConfLevel_Action_SubDiff_Form(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.HT_SS_FULL_Sign:
                    this.AddSingleSampleFields(VAR.d_HT_SS_FULL_SIGN_CC, VAR.d_HT_SS_FULL_SIGN_COMPLIMIT, VAR.d_HT_SS_FULL_SIGN_SUBDIFF,
                        VAR.i_HT_SS_FULL_SIGN_FORM_CODE, "Median", FormCodes);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }
    }
}
