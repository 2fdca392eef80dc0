namespace LorriRa
{
    /// <summary>
    /// Single sample percentile test, full data.
    /// </summary>
    public class ConfLevel_Percentile_SubDiff_CompLimit_Form : HypothesisTestFormBase
    {
        public ConfLevel_Percentile_SubDiff_CompLimit_Form(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.HT_SS_FULL_Percentile:
                    this.AddConfCoef(VAR.d_HT_SS_FULL_PERC_CC);
                    this.AddFraction("Percentile", "Percentile", VAR.d_HT_SS_FULL_PERC_PERCENTILE);
                    this.AddCompLimit(VAR.d_HT_SS_FULL_PERC_COMPLIMIT);
                    this.AddSubDiff(VAR.d_HT_SS_FULL_PERC_SUBDIFF);
                    this.AddSingleSampleForm(VAR.i_HT_SS_FULL_PERC_FORM_CODE, "Percentile", FormCodes);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }
    }
}
