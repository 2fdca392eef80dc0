namespace LorriRa
{
    /// <summary>
    /// Confidence coefficient, coverage, number of future observations (K) and number of
    /// bootstrap operations for the BTVs that bootstrap.
    /// </summary>
    public class ConfLevel_Cover_K_NbootForm : OptionsFormBase
    {
        public ConfLevel_Cover_K_NbootForm(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            this.Text = "Select BTV Options";
            switch (this.guiType)
            {
                case GUITYPE.BS_FULL_Gamma:
                    this.AddFields(VAR.d_BS_FULL_GAMMA_CC, VAR.d_BS_FULL_GAMMA_COVERAGE, VAR.i_BS_FULL_GAMMA_K, VAR.i_BS_FULL_GAMMA_NBOOT);
                    break;
                case GUITYPE.BS_FULL_Lognormal:
                    this.AddFields(VAR.d_BS_FULL_LOG_CC, VAR.d_BS_FULL_LOG_COVERAGE, VAR.i_BS_FULL_LOG_K, VAR.i_BS_FULL_LOG_NBOOT);
                    break;
                case GUITYPE.BS_FULL_All:
                    this.AddFields(VAR.d_BS_FULL_ALL_CC, VAR.d_BS_FULL_ALL_COVERAGE, VAR.i_BS_FULL_ALL_K, VAR.i_BS_FULL_ALL_NBOOT);
                    break;
                case GUITYPE.BS_WND_Lognormal:
                    this.AddFields(VAR.d_BS_WND_LOG_CC, VAR.d_BS_WND_LOG_COVERAGE, VAR.i_BS_WND_LOG_K, VAR.i_BS_WND_LOG_NBOOT);
                    break;
                case GUITYPE.BS_WND_All:
                    this.AddFields(VAR.d_BS_WND_ALL_CC, VAR.d_BS_WND_ALL_COVERAGE, VAR.i_BS_WND_ALL_K, VAR.i_BS_WND_ALL_NBOOT);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

        private void AddFields(VAR ccKey, VAR coverageKey, VAR kKey, VAR nbootKey)
        {
            this.AddConfCoef(ccKey);
            this.AddCoverage(coverageKey);
            this.AddK(kKey);
            this.AddNBoot(nbootKey);
        }
    }
}
