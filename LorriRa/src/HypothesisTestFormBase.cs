namespace LorriRa
{
    /// <summary>
    /// Shape shared by the hypothesis test dialogs: confidence coefficient, action level,
    /// substantial difference (or proportion, percentile) and the null hypothesis form. The form
    /// codes stored are the ones the test's formatter compares with.
    /// </summary>
    public class HypothesisTestFormBase : OptionsFormBase
    {
        /// <summary>
        /// Codes of the single sample full data tests and of the two sample Gehan and
        /// Wilcoxon-Mann-Whitney tests with NDs: 0 = Form 1, 1 = Form 2, 2 = Form 2 with
        /// substantial difference, 3 = two sided.
        /// </summary>
        protected static readonly object[] FormCodes = { 0, 1, 2, 3 };

        /// <summary>
        /// Codes of the single sample Sign and Wilcoxon Signed Rank tests with NDs.
        /// </summary>
        protected static readonly object[] NDsFormCodes =
        {
            (int)ENUM_HT_SS_NDS_SIGN_TEST_FORM.Form1, (int)ENUM_HT_SS_NDS_SIGN_TEST_FORM.Form2,
            (int)ENUM_HT_SS_NDS_SIGN_TEST_FORM.Form3, (int)ENUM_HT_SS_NDS_SIGN_TEST_FORM.Form4
        };

        /// <summary>
        /// Codes of the two sample tests.
        /// </summary>
        protected static readonly object[] TwoSampleFormCodes =
        {
            (int)FORM.FORM_1, (int)FORM.FORM_2, (int)FORM.FORM_2_WITH_SUBDIFF, (int)FORM.TWO_SIDED
        };

        protected HypothesisTestFormBase(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.Text = "Select Hypothesis Test Options";
        }

        protected void AddCompLimit(VAR key)
        {
            this.AddNumber("CompLimit", "Action Level", key, -NumberLimit, NumberLimit);
        }

        protected void AddSubDiff(VAR key)
        {
            this.AddNumber("SubDiff", "Substantial Difference, S", key, 0, NumberLimit);
        }

        /// <summary>
        /// Single sample tests of a mean, median or percentile against the action level.
        /// </summary>
        protected void AddSingleSampleForm(VAR key, string parameter, object[] formCodes)
        {
            this.AddChoice("Form", "Select Null Hypothesis", key, new string[]
                {
                    parameter + " <= Action Level (Form 1)",
                    parameter + " >= Action Level (Form 2)",
                    parameter + " >= Action Level + Substantial Difference, S (Form 2)",
                    parameter + " = Action Level (Two Sided Alternative)"
                }, formCodes);
        }

        protected void AddSingleSampleFields(VAR ccKey, VAR compLimitKey, VAR subDiffKey, VAR formKey, string parameter, object[] formCodes)
        {
            this.AddConfCoef(ccKey);
            this.AddCompLimit(compLimitKey);
            this.AddSubDiff(subDiffKey);
            this.AddSingleSampleForm(formKey, parameter, formCodes);
        }

        /// <summary>
        /// Two sample tests, sample 1 (site) against sample 2 (background).
        /// </summary>
        protected void AddTwoSampleFields(VAR ccKey, VAR subDiffKey, VAR formKey)
        {
            this.AddConfCoef(ccKey);
            this.AddSubDiff(subDiffKey);
            this.AddChoice("Form", "Select Null Hypothesis", formKey, new string[]
                {
                    "Sample 1 Mean/Median <= Sample 2 Mean/Median (Form 1)",
                    "Sample 1 Mean/Median >= Sample 2 Mean/Median (Form 2)",
                    "Sample 1 Mean/Median >= Sample 2 Mean/Median + Substantial Difference, S (Form 2)",
                    "Sample 1 Mean/Median = Sample 2 Mean/Median (Two Sided Alternative)"
                }, TwoSampleFormCodes);
        }
    }
}
