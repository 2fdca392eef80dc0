namespace LorriRa
{
    /// <summary>
    /// Confidence coefficient and number of bootstrap operations for the UCLs, full data and
    /// with NDs.
    /// </summary>
    public class ConfLevel_NBootForm : OptionsFormBase
    {
        public ConfLevel_NBootForm(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.UCL_FULL_Gamma:
                    this.AddFields(VAR.d_UCL_FULL_GAMMA_CC, VAR.i_UCL_FULL_GAMMA_NBOOT);
                    break;
                case GUITYPE.UCL_FULL_Lognormal:
                    this.AddFields(VAR.d_UCL_FULL_LOG_CC, VAR.i_UCL_FULL_LOG_NBOOT);
                    break;
                case GUITYPE.UCL_FULL_NonParametric:
                    this.AddFields(VAR.d_UCL_FULL_NP_CC, VAR.i_UCL_FULL_NP_NBOOT);
                    break;
                case GUITYPE.UCL_FULL_All:
                    this.AddFields(VAR.d_UCL_FULL_ALL_CC, VAR.i_UCL_FULL_ALL_NBOOT);
                    break;
                case GUITYPE.UCL_WND_Normal:
                    this.AddFields(VAR.d_UCL_WND_NORMAL_CC, VAR.i_UCL_WND_NORMAL_NBOOT);
                    break;
                case GUITYPE.UCL_WND_Gamma:
                    this.AddFields(VAR.d_UCL_WND_GAMMA_CC, VAR.i_UCL_WND_GAMMA_NBOOT);
                    break;
                case GUITYPE.UCL_WND_Lognormal:
                    this.AddFields(VAR.d_UCL_WND_LOG_CC, VAR.i_UCL_WND_LOG_NBOOT);
                    break;
                case GUITYPE.UCL_WND_NonParametric:
                    this.AddFields(VAR.d_UCL_WND_NP_CC, VAR.i_UCL_WND_NP_NBOOT);
                    break;
                case GUITYPE.UCL_WND_All:
                    this.AddFields(VAR.d_UCL_WND_ALL_CC, VAR.i_UCL_WND_ALL_NBOOT);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

        private void AddFields(VAR ccKey, VAR nbootKey)
        {
            this.Text = "Select UCL Options";
            this.AddConfCoef(ccKey);
            this.AddNBoot(nbootKey);
        }
    }
}
