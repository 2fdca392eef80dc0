namespace LorriRa
{
    /// <summary>
    /// Gamma goodness-of-fit options, the counterpart of ConfLevel_SWForm: confidence coefficient,
    /// Anderson-Darling or Kolmogorov-Smirnov, and group or individual graphs. The REGRESS_LINE and
    /// BW_FLAG keys have no control here and are left as they are.
    /// </summary>
    public class ConfLevel_ADForm : OptionsFormBase
    {
        public ConfLevel_ADForm(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.GOF_FULL_Gamma:
                    this.AddFields(VAR.d_GOF_FULL_GAMMA_CC, VAR.b_GOF_FULL_GAMMA_AD_TEST, VAR.b_GOF_FULL_GAMMA_GRP_FLAG);
                    break;
                case GUITYPE.GOF_WND_EXCLUDE_NDS_Gamma:
                    this.AddFields(VAR.d_GOF_WND_EXCLUDE_NDS_Gamma_CC, VAR.b_GOF_WND_EXCLUDE_NDS_Gamma_AD_TEST, VAR.b_GOF_WND_EXCLUDE_NDS_Gamma_GRP_FLAG);
                    break;
                case GUITYPE.GOF_WND_EXCLUDE_NDS_CENSORED_Gamma:
                    this.AddFields(VAR.d_GOF_WND_EXCLUDE_NDS_CENSORED_Gamma_CC, VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Gamma_AD_TEST, VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Gamma_GRP_FLAG);
                    break;
                case GUITYPE.GOF_WND_NROS_Gamma:
                    this.AddFields(VAR.d_GOF_WND_NROS_GAMMA_CC, VAR.b_GOF_WND_NROS_GAMMA_AD_TEST, VAR.b_GOF_WND_NROS_GAMMA_GRP_FLAG);
                    break;
                case GUITYPE.GOF_WND_GROS_Gamma:
                    this.AddFields(VAR.d_GOF_WND_GROS_GAMMA_CC, VAR.b_GOF_WND_GROS_GAMMA_AD_TEST, VAR.b_GOF_WND_GROS_GAMMA_GRP_FLAG);
                    break;
                case GUITYPE.GOF_WND_LROS_Gamma:
                    this.AddFields(VAR.d_GOF_WND_LROS_GAMMA_CC, VAR.b_GOF_WND_LROS_GAMMA_AD_TEST, VAR.b_GOF_WND_LROS_GAMMA_GRP_FLAG);
                    break;
                case GUITYPE.GOF_WND_DL2_Gamma:
                    this.AddFields(VAR.d_GOF_WND_DL2_GAMMA_CC, VAR.b_GOF_WND_DL2_GAMMA_AD_TEST, VAR.b_GOF_WND_DL2_GAMMA_GRP_FLAG);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

        /// <summary>
        /// AD_TEST true means Anderson-Darling and false means Kolmogorov-Smirnov.
        /// </summary>
        private void AddFields(VAR ccKey, VAR adTestKey, VAR grpFlagKey)
        {
            this.Text = "Select Goodness-of-Fit Options";
            this.AddConfCoefChoice(ccKey);
            this.AddChoice("GOF_Method", "Select GOF Method", adTestKey,
                new string[] { "Anderson-Darling", "Kolmogorov-Smirnov" }, new object[] { true, false });
            this.AddGraphsChoice(grpFlagKey);
        }
    }
}
