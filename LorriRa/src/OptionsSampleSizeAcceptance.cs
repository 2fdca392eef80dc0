namespace LorriRa
{
    /// <summary>
    /// Acceptance sampling for a pre-specified proportion of non-conforming items. The menu
    /// handlers read b_SAMPLE_SIZES_ACCEPTANCE_CANCELED right after the dialog closes.
    /// </summary>
    public class OptionsSampleSizeAcceptance : OptionsFormBase
    {
        public OptionsSampleSizeAcceptance(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.SAMPLE_SIZES_ACCEPTANCE:
                    this.Text = "Acceptance Sampling for Pre-specified Proportion of Non-conforming Items";
                    this.SetCanceledKey(VAR.b_SAMPLE_SIZES_ACCEPTANCE_CANCELED);
                    this.AddConfCoef(VAR.d_SAMPLE_SIZES_ACCEPTANCE_CONFCOEF);
                    this.AddFraction("Proportion", "Pre-specified proportion of non-conforming items in the lot", VAR.d_SAMPLE_SIZES_ACCEPTANCE_PROPORTION);
                    this.AddNumber("Exceedance", "Number of allowable non-conforming items in the lot", VAR.i_SAMPLE_SIZES_ACCEPTANCE_EXCEEDANCE, 0, CountMaximum);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }
    }
}
