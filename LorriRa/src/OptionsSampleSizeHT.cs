namespace LorriRa
{
    /// <summary>
    /// DQOs based sample sizes for the single and two sample hypothesis tests, one variant per
    /// test. Each variant has its own CANCELED key, read by the menu handler right after the
    /// dialog closes.
    /// </summary>
    public class OptionsSampleSizeHT : OptionsFormBase
    {
        public OptionsSampleSizeHT(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST:
                    this.Text = "Sample Sizes for Single Sample t Test";
                    this.AddFields(VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_CANCELED, VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_ALPHA,
                        VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_BETA, VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_DELTA);
                    this.AddStdv(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_STDV);
                    break;
                case GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION:
                    this.Text = "Sample Sizes for Single Sample Proportion Test";
                    this.AddFields(VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_CANCELED, VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_ALPHA,
                        VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_BETA, VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_DELTA);
                    this.AddFraction("Proportion", "Proportion/Action Level [P0]", VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_PROPORTION);
                    break;
                case GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST:
                    this.Text = "Sample Sizes for Single Sample Sign Test";
                    this.AddFields(VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST_CANCELED, VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST_ALPHA,
                        VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST_BETA, VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST_DELTA);
                    this.AddStdv(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST_STDV);
                    break;
                case GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST:
                    this.Text = "Sample Sizes for Single Sample Wilcoxon Signed Rank Test";
                    this.AddFields(VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST_CANCELED, VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST_ALPHA,
                        VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST_BETA, VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST_DELTA);
                    this.AddStdv(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST_STDV);
                    break;
                case GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST:
                    this.Text = "Sample Sizes for Two Sample t Test";
                    this.AddFields(VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST_CANCELED, VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST_ALPHA,
                        VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST_BETA, VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST_DELTA);
                    this.AddStdv(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST_STDV);
                    break;
                case GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST:
                    this.Text = "Sample Sizes for Two Sample Wilcoxon-Mann-Whitney Test";
                    this.AddFields(VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_CANCELED, VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_ALPHA,
                        VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_BETA, VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_DELTA);
                    this.AddStdv(VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_STDV);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

        private void AddFields(VAR canceledKey, VAR alphaKey, VAR betaKey, VAR deltaKey)
        {
            this.SetCanceledKey(canceledKey);
            this.AddFraction("Alpha", "False Rejection Rate [Alpha]", alphaKey);
            this.AddFraction("Beta", "False Acceptance Rate [Beta]", betaKey);
            this.AddNumber("Delta", "Width of Gray Region [Delta]", deltaKey, FractionMinimum, NumberLimit);
        }

        private void AddStdv(VAR stdvKey)
        {
            this.AddNumber("Stdv", "Estimate of Standard Deviation", stdvKey, FractionMinimum, NumberLimit);
        }
    }
}
