namespace LorriRa
{
    /// <summary>
    /// Two sample tests of data with NDs: Wilcoxon-Mann-Whitney, Tarone-Ware and Gehan.
    /// </summary>
    public class ConfLevel_WNDs_Form : HypothesisTestFormBase
    {
        public ConfLevel_WNDs_Form(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.HT_TS_WND_WilcoxonMannWhitney:
                    this.AddTwoSampleFields(VAR.d_HT_TS_WND_WMW_CC, VAR.d_HT_TS_WND_WMW_SUBDIFF, VAR.i_HT_TS_WND_WMW_FORM_CODE);
                    break;
                case GUITYPE.HT_TS_WND_Tarone_Ware:
                    this.AddTwoSampleFields(VAR.d_HT_TS_WND_TARONE_WARE_CC, VAR.d_HT_TS_WND_TARONE_WARE_SUBDIFF, VAR.i_HT_TS_WND_TARONE_WARE_FORM_CODE);
                    break;
                case GUITYPE.HT_TS_WND_Gehan:
                    this.AddTwoSampleFields(VAR.d_HT_TS_WND_Gehan_CC, VAR.d_HT_TS_WND_Gehan_SUBDIFF, VAR.i_HT_TS_WND_Gehan_FORM_CODE);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }
    }
}
