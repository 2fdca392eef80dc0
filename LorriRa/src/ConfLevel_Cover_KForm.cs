namespace LorriRa
{
    /// <summary>
    /// Confidence coefficient, coverage and number of future observations (K) for the BTVs that
    /// take no bootstrap count of their own.
    /// </summary>
    public class ConfLevel_Cover_KForm : OptionsFormBase
    {
        public ConfLevel_Cover_KForm(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            this.Text = "Select BTV Options";
            switch (this.guiType)
            {
                case GUITYPE.BS_FULL_Normal:
                    this.AddFields(VAR.d_BS_FULL_NORMAL_CC, VAR.d_BS_FULL_NORMAL_COVERAGE, VAR.i_BS_FULL_NORMAL_K);
                    break;
                case GUITYPE.BS_WND_Normal:
                    this.AddFields(VAR.d_BS_WND_NORMAL_CC, VAR.d_BS_WND_NORMAL_COVERAGE, VAR.i_BS_WND_NORMAL_K);
                    break;
                case GUITYPE.BS_WND_Gamma:
                    this.AddFields(VAR.d_BS_WND_GAMMA_CC, VAR.d_BS_WND_GAMMA_COVERAGE, VAR.i_BS_WND_GAMMA_K);
                    break;
                case GUITYPE.BS_WND_NonParametric:
                    this.AddFields(VAR.d_BS_WND_NP_CC, VAR.d_BS_WND_NP_COVERAGE, VAR.i_BS_WND_NP_K);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

        private void AddFields(VAR ccKey, VAR coverageKey, VAR kKey)
        {
            this.AddConfCoef(ccKey);
            this.AddCoverage(coverageKey);
            this.AddK(kKey);
        }
    }
}
