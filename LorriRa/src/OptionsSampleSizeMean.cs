namespace LorriRa
{
    /// <summary>
    /// DQOs based sample size for estimating the mean. The menu handlers read
    /// b_SAMPLE_SIZES_ESTIMATE_MEAN_CANCELED right after the dialog closes.
    /// </summary>
    public class OptionsSampleSizeMean : OptionsFormBase
    {
        public OptionsSampleSizeMean(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.SAMPLE_SIZES_ESTIMATE_MEAN:
                    this.Text = "Sample Size for Estimation of Mean";
                    this.SetCanceledKey(VAR.b_SAMPLE_SIZES_ESTIMATE_MEAN_CANCELED);
                    this.AddConfCoef(VAR.d_SAMPLE_SIZES_ESTIMATE_MEAN_CONFCOEF);
                    this.AddNumber("Delta", "Allowable Error Margin", VAR.d_SAMPLE_SIZES_ESTIMATE_MEAN_DELTA, FractionMinimum, NumberLimit);
                    this.AddNumber("Stdv", "Estimate of Standard Deviation", VAR.d_SAMPLE_SIZES_ESTIMATE_MEAN_STDV, FractionMinimum, NumberLimit);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }
    }
}
