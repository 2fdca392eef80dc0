using ProLib;
using Xunit;

namespace ProLib.Tests
{
    public class RegressionTrendTests
    {
        static readonly double[] X = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
        static readonly double[] Y = { 2.3, 2.9, 4.1, 4.8, 6.2, 6.0, 7.9, 8.1, 9.6, 10.4 };

        // scipy.stats.linregress(X, Y): slope 0.9024242424242425, intercept 1.2666666666666657,
        // stderr 0.03922574818250803, intercept_stderr 0.2433893667323718, r^2 0.9851099668404397,
        // p (slope) 1.3522092791e-08; SSE 1.0155151515151506, SST 68.201, F 529.272141322512,
        // adjusted R^2 0.983248712695495; t(intercept) 5.204281040179862, p 0.0008181156792066572.
        [Fact]
        public void OLS_report_values_match_scipy()
        {
            int n = X.Length;
            OLS.OLS_Slope_Intercept(n, X, Y, out double slope, out double intercept);
            Assert.Equal(0.9024242424242425, slope, 10);
            Assert.Equal(1.2666666666666657, intercept, 10);

            double[] beta = OLS.get_OLS_Beta_Vector(n, Y, X);
            double[] yhat = OLS.get_OLS_Y_Hat_Vector(n, slope, intercept, X);
            double mse = OLS.calc_OLS_MSE(n, Y, yhat);
            double[] sd = OLS.get_OLS_Stdv_Beta_Vector(n, mse, X);
            double[] a = OLS.get_OLS_ANOVA_Table(n, Y, yhat);
            Assert.Equal(1.2666666666666657, beta[0], 10);
            Assert.Equal(0.2433893667323718, sd[0], 10);
            Assert.Equal(0.03922574818250803, sd[1], 10);
            Assert.Equal(68.201, a[2], 9);
            Assert.Equal(1.0155151515151506, a[3], 9);
            Assert.Equal(529.272141322512, a[7], 6);
            Assert.Equal(1.3522092791449411e-08, a[8], 12);
            Assert.Equal(0.9851099668404397, OLS.calc_OLS_R_Square(a[3], a[2]), 10);
            Assert.Equal(0.983248712695495, OLS.calc_OLS_Adjusted_R_Square(n, a[3], a[2]), 10);

            double[] t = OLS.get_OLS_T_Value_For_Regression_Parameters_Vector(beta, sd);
            double[] p = OLS.get_OLS_P_Vector_For_T_Value_Vector(n, t);
            Assert.Equal(5.204281040179862, t[0], 8);
            Assert.Equal(0.0008181156792066572, p[0], 8);

            REG.Derive_Regression_Estimates_Table(2, beta, sd, t, p, null, null, new[] { "x" }, out int cols, out string[] colNames, out string[] rowNames, out double[,] table);
            Assert.Equal(colNames.Length, cols);
            Assert.Equal(new[] { "Intercept", "x" }, rowNames);
            // The report reads the slope's p-value at [p - 1, cols - 2].
            Assert.Equal(1.3522092791449411e-08, table[1, cols - 2], 12);
        }

        // Working-Hotelling W = sqrt(2 f.ppf(.95, 2, 8)) = 2.9862920511981113 (scipy). First row
        // of the inference table, t = t.ppf(.975, 8): s(Yhat) 0.2094081914195545, s(pred)
        // 0.41326890104749303, LCL 1.6861947537317898, UPL 3.122090703857708.
        [Fact]
        public void Bands_and_inference_table()
        {
            int n = X.Length;
            Assert.Equal(2.9862920511981113, OLS.calc_W_Value(n, 0.95), 9);

            OLS.OLS_Slope_Intercept(n, X, Y, out double slope, out double intercept);
            double[] yhat = OLS.get_OLS_Y_Hat_Vector(n, slope, intercept, X);
            double[,] m = REG.get_Estimates_Inference_Table_With_Xvector(n, 0.95, Y, yhat, X);
            Assert.Equal(0.2094081914195545, m[0, 4], 9);
            Assert.Equal(0.41326890104749303, m[0, 5], 9);
            Assert.Equal(1.6861947537317898, m[0, 6], 6);
            Assert.Equal(3.122090703857708, m[0, 9], 6);
        }

        // Line y = 1 + 2x in the box [0, 10] x [0, 11]: it leaves through the top at x = 5.
        [Fact]
        public void Regression_line_is_clipped_to_the_box()
        {
            Assert.True(REG.Fit_Regression_Line(0, 10, 0, 11, 2, 1, out double x1, out double x2, out double y1, out double y2));
            Assert.Equal(0.0, x1); Assert.Equal(1.0, y1);
            Assert.Equal(5.0, x2); Assert.Equal(11.0, y2);
            Assert.False(REG.Fit_Regression_Line(0, 10, 50, 60, 2, 1, out x1, out x2, out y1, out y2));
        }

        // Values 3.1 ... 5.6 (n = 10): S = 37 by hand; exact one-sided p = kendalltau(exact)
        // p/2 = 0.00017884700176366844 (scipy); sd = sqrt(10*9*25/18) = 11.180339887498949,
        // z = (37 - 1)/sd = 3.219937887599697.
        [Fact]
        public void Mann_Kendall_S_and_p_values()
        {
            double[] v = { 3.1, 3.5, 3.3, 4.0, 3.8, 4.6, 4.4, 5.1, 4.9, 5.6 };
            long s = MannKendall.calc_S_Value(10, v, out int[] ties);
            double sd = MannKendall.calc_SD_of_S(10, ties);
            Assert.Equal(37, s);
            Assert.Equal(11.180339887498949, sd, 10);
            Assert.Equal(3.219937887599697, MannKendall.calc_Standardized_S_Value(s, sd), 10);
            Assert.Equal(0.00017884700176366844, MannKendall.Mann_Kendall_Value(10, (int)s), 12);

            MannKendall.Mann_Kendall_Complete_Analysis(10, v, 0.95, out int trend, out long s2, out double crit, out double sdS, out double z, out double sdNoTies, out double p);
            Assert.Equal(1, trend);
            Assert.Equal(0.00017884700176366844, crit, 12);
        }

        // Exact p-value by enumerating the 720 permutations of 6 (python itertools): for
        // 1 3 2 5 4 6, S = 11 and 20 permutations have S >= 11: p = 0.0277...; the sign of S does
        // not change the one-sided p-value.
        [Theory]
        [InlineData(11)]
        [InlineData(-11)]
        public void Mann_Kendall_exact_p_by_enumeration(int s)
        {
            Assert.Equal(20.0 / 720.0, MannKendall.Mann_Kendall_Value(6, s), 12);
        }

        // Ties 1 2 2 3 3 3 4: S = 17, sd = sqrt((7*6*19 - (2*1*9 + 3*2*11))/18) = 6.298147875897061.
        [Fact]
        public void Mann_Kendall_sd_with_ties()
        {
            double[] v = { 1, 2, 2, 3, 3, 3, 4 };
            long s = MannKendall.calc_S_Value(7, v, out int[] ties);
            Assert.Equal(17, s);
            Assert.Equal(6.298147875897061, MannKendall.calc_SD_of_S(7, ties), 10);
        }

        // The trend report's SD of S for 1100 values, past where n(n-1)(2n+5) fits in an int:
        // sqrt(1100*1099*2205/18) = 12169.233747446879; with 1050 of them tied,
        // sqrt((1100*1099*2205 - 1050*1049*2105)/18) = 4391.103695731481.
        [Fact]
        public void Theil_Sen_sd_of_S_for_a_long_series()
        {
            double[] v = new double[1100], tied = new double[1100];
            for (int i = 0; i < v.Length; i++)
            {
                v[i] = i;
                tied[i] = i < 50 ? i : 100;
            }
            Assert.Equal(12169.233747446879, TheilSen.SD_of_S(1100, v), 8);
            Assert.Equal(4391.103695731481, TheilSen.SD_of_S(1100, tied), 8);
        }

        // scipy.stats.theilslopes: slope 0.430952380952381, intercept 1.3107142857142855.
        [Fact]
        public void Theil_Sen_slope_matches_scipy()
        {
            double[] ev = { 1, 2, 3, 4, 5, 6, 7, 8 };
            double[] val = { 2.0, 2.4, 2.1, 3.5, 3.0, 4.2, 3.9, 5.0 };
            Assert.False(TheilSen.Theil_Sen(8, ev, val, out double slope, out double intercept, out double[] slopes));
            Assert.Equal(0.430952380952381, slope, 10);
            Assert.Equal(1.3107142857142855, intercept, 10);
        }

        // Trend data with a missing value (1E31) at row 3: 4 reported, 3 usable, labels of the
        // usable rows.
        [Fact]
        public void Trend_data_fix_counts_and_labels()
        {
            TD.MK_DataFix(new[] { 1.0, 2.0, 1e31, 4.0 }, out int M, out int m, out string[] obs);
            Assert.Equal(4, M);
            Assert.Equal(3, m);
            Assert.Equal(new[] { "1", "2", "4" }, obs);
        }
    }
}
