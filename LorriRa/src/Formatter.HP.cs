namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Column spans of the two-sample WMW report with NDs: L is the label column (used alone
        /// for the report's text rows), N one sample value, L1 a single value beside a label.
        /// Together L and L1 take the seven cells of the other two-sample reports.
        /// </summary>
        public enum HP
        {
            N = 1,
            L1 = 3,
            L = 4
        }
    }
}
