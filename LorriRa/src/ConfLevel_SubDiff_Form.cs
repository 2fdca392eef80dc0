namespace LorriRa
{
    /// <summary>
    /// Two sample t and Wilcoxon-Mann-Whitney tests of full data, and the slippage test of data
    /// with NDs.
    /// </summary>
    public class ConfLevel_SubDiff_Form : HypothesisTestFormBase
    {
        public ConfLevel_SubDiff_Form(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.HT_TS_FULL_t_Test:
                    this.AddTwoSampleFields(VAR.d_HT_TS_FULL_T_TEST_CC, VAR.d_HT_TS_FULL_T_TEST_SUBDIFF, VAR.i_HT_TS_FULL_T_TEST_FORM_CODE);
                    break;
                case GUITYPE.HT_TS_FULL_WilcoxonMannWhitney:
                    this.AddTwoSampleFields(VAR.d_HT_TS_FULL_WMW_CC, VAR.d_HT_TS_FULL_WMW_SUBDIFF, VAR.i_HT_TS_FULL_WMW_FORM_CODE);
                    break;
                case GUITYPE.HT_TS_WND_Slippage:
                    this.AddConfCoef(VAR.d_HT_TS_WND_SLIPPAGE_CC);
                    this.AddFraction("Eps", "Epsilon", VAR.d_HT_TS_WND_SLIPPAGE_EPS);
                    this.AddFraction("Beta", "Beta", VAR.d_HT_TS_WND_SLIPPAGE_BETA);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }
    }
}
