namespace LorriRa
{
    /// <summary>
    /// Data checks the report bodies run after printing their general statistics. A failed check
    /// writes its reason into the report; the caller then stops the column.
    /// </summary>
    public class Validation
    {
        // Blank and text cells are read as this value; TD.TrendDataFix treats them the same way.
        const double MISSING_DATA_VALUE = 1.0E+31;

        /// <summary>
        /// True (and a warning printed) when the first n values of x hold fewer than two distinct
        /// valid values, so no spread, fit or limit can be computed.
        /// </summary>
        public bool Failed_No_NDs(int n, double[] x, string columnName, IOutputFormatter outF)
        {
            int valid = 0;
            int distinct = 0;
            double first = double.NaN;
            for (int i = 0; i < n && i < x.Length; i++)
            {
                if (!isValid(x[i]))
                    continue;
                if (valid == 0)
                {
                    first = x[i];
                    distinct = 1;
                }
                else if (distinct == 1 && x[i] != first)
                    distinct = 2;
                valid++;
            }
            if (distinct >= 2)
                return false;

            outF.PrintBlankLine(12);
            if (valid == 0)
                outF.PrintWarningLine(columnName + " has no valid values - No statistics will be computed for this variable!");
            else
                outF.PrintWarningLine(columnName + " has only one distinct value - No statistics will be computed for this variable!");
            outF.PrintBlankLine(12);
            return true;
        }

        /// <summary>
        /// True (and a warning printed) when the detected values (d = 1) among the first n values
        /// hold fewer than two distinct values, so the detects cannot be fitted.
        /// </summary>
        public bool Failed_Data_With_NDs(int n, double[] x, double[] d, string columnName, IOutputFormatter outF)
        {
            int detects = 0;
            int distinct = 0;
            double first = double.NaN;
            for (int i = 0; i < n && i < x.Length && i < d.Length; i++)
            {
                if (!isValid(x[i]) || d[i] != 1)
                    continue;
                if (detects == 0)
                {
                    first = x[i];
                    distinct = 1;
                }
                else if (distinct == 1 && x[i] != first)
                    distinct = 2;
                detects++;
            }
            if (distinct >= 2)
                return false;

            outF.PrintBlankLine(12);
            if (detects == 0)
                outF.PrintWarningLine(columnName + " has no detected values - No statistics will be computed for this variable!");
            else
                outF.PrintWarningLine(columnName + " has fewer than two distinct detected values - No statistics will be computed for this variable!");
            outF.PrintBlankLine(12);
            return true;
        }

        /// <summary>
        /// True (and a warning printed) when fewer than three of the first n values are detects;
        /// the report goes on, the warning only qualifies it.
        /// </summary>
        public bool Data_Has_Too_Few_Detects(int n, double[] x, double[] d, IOutputFormatter outF)
        {
            int detects = 0;
            for (int i = 0; i < n && i < x.Length && i < d.Length; i++)
            {
                if (isValid(x[i]) && d[i] == 1)
                    detects++;
            }
            if (detects >= 3)
                return false;

            outF.PrintBlankLine(12);
            outF.PrintWarningLine("Note: The data set has fewer than 3 detected values; the statistics based on the detects may not be reliable.");
            outF.PrintBlankLine(12);
            return true;
        }

        private static bool isValid(double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value) && value < MISSING_DATA_VALUE;
        }
    }
}
