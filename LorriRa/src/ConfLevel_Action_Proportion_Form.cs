namespace LorriRa
{
    /// <summary>
    /// Single sample proportion test, full data and data with NDs: the proportion of exceedances of
    /// the action level against a user specified proportion. Form codes 0 = Form 1, 1 = Form 2, 2 =
    /// two sided.
    /// </summary>
    public class ConfLevel_Action_Proportion_Form : HypothesisTestFormBase
    {
        public ConfLevel_Action_Proportion_Form(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.HT_SS_FULL_Proportion:
                    this.AddFields(VAR.d_HT_SS_FULL_PROP_CC, VAR.d_HT_SS_FULL_PROP_PROPORTION, VAR.d_HT_SS_FULL_PROP_COMPLIMIT, VAR.i_HT_SS_FULL_PROP_FORM_CODE);
                    break;
                case GUITYPE.HT_SS_WND_Proportion:
                    this.AddFields(VAR.d_HT_SS_WND_PROP_CC, VAR.d_HT_SS_WND_PROP_PROPORTION, VAR.d_HT_SS_WND_PROP_COMPLIMIT, VAR.i_HT_SS_WND_PROP_FORM_CODE);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

        private void AddFields(VAR ccKey, VAR proportionKey, VAR compLimitKey, VAR formKey)
        {
            this.AddConfCoef(ccKey);
            this.AddFraction("Proportion", "User Specified Proportion", proportionKey);
            this.AddCompLimit(compLimitKey);
            this.AddChoice("Form", "Select Null Hypothesis", formKey, new string[]
                {
                    "Sample Proportion of Exceedances of Action Level <= User Specified Proportion (Form 1)",
                    "Sample Proportion of Exceedances of Action Level >= User Specified Proportion (Form 2)",
                    "Sample Proportion of Exceedances of Action Level = User Specified Proportion (Two Sided Alternative)"
                }, new object[] { 0, 1, 2 });
        }
    }
}
