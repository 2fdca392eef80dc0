using System;
using ProLib;
using Xunit;

namespace ProLib.Tests
{
    public class GofTests
    {
        static readonly double[] X10 = { 2.1, 3.4, 1.9, 5.6, 4.4, 3.3, 2.8, 6.1, 3.9, 4.0 };
        static readonly double[] X12 = { 0.5, 0.9, 1.2, 1.3, 1.8, 2.2, 2.9, 3.5, 4.8, 7.7, 9.6, 15.2 };
        static readonly double[] X5 = { 1.2, 1.5, 1.9, 8.0, 2.2 };
        static readonly double[] X3 = { 1.0, 2.0, 4.0 };
        // 20 values drawn from gamma(2, 3) (numpy default_rng(1), rounded to 3 decimals).
        static readonly double[] G20 = { 6.461, 6.392, 9.39, 3.195, 6.549, 5.111, 2.656, 3.356, 5.155, 2.542,
                                         5.032, 11.873, 4.353, 5.874, 4.54, 1.811, 17.818, 8.033, 0.948, 5.434 };

        // scipy 1.17 stats.shapiro (AS R94, the same Royston algorithm), one data set per branch:
        // n = 3 exact p, 4..11 (n = 5 and 10), n >= 12.
        //   X3  W = 0.9642857142857142  p = 0.6368868450289689
        //   X5  W = 0.6798844075063438  p = 0.005829413168825818
        //   X10 W = 0.9557042663419049  p = 0.7360025662915376
        //   X12 W = 0.8044565909311217  p = 0.010533016066735911
        [Theory]
        [InlineData(3, 0.9642857142857142, 0.6368868450289689)]
        [InlineData(5, 0.6798844075063438, 0.005829413168825818)]
        [InlineData(10, 0.9557042663419049, 0.7360025662915376)]
        [InlineData(12, 0.8044565909311217, 0.010533016066735911)]
        public void Shapiro_Wilk_W_and_p_match_scipy(int n, double w, double p)
        {
            double[] d = n == 3 ? X3 : n == 5 ? X5 : n == 10 ? X10 : X12;
            Assert.Equal(w, GOF.calc_Shapiro_Wilk_Test(n, d), 5);
            double w2, p2;
            Assert.True(GOF.Derive_Shapiro_Wilk(n, d, out w2, out p2));
            Assert.Equal(w, w2, 5);
            Assert.Equal(p, p2, 4);
        }

        // Shapiro and Wilk (1965) table of W percentage points; Royston's approximation is within
        // 0.01 of them:  n = 3: 0.767 (5%)   n = 10: 0.781 (1%) 0.842 (5%) 0.869 (10%)
        //                n = 20: 0.905 (5%)  n = 50: 0.947 (5%)
        [Theory]
        [InlineData(3, 0.95, 0.767)]
        [InlineData(10, 0.99, 0.781)]
        [InlineData(10, 0.95, 0.842)]
        [InlineData(10, 0.90, 0.869)]
        [InlineData(20, 0.95, 0.905)]
        [InlineData(50, 0.95, 0.947)]
        public void Shapiro_Wilk_critical_values_near_published_table(int n, double cc, double table)
        {
            Assert.InRange(GOF.calc_Shapiro_Wilk_Critical(n, cc), table - 0.01, table + 0.01);
        }

        // X12 has scipy p = 0.01053: normality is kept at alpha = 0.01 and rejected at 0.05, so the
        // critical value must fall on the matching side of W.
        [Fact]
        public void Shapiro_Wilk_critical_value_agrees_with_p_value()
        {
            double w = GOF.calc_Shapiro_Wilk_Test(12, X12);
            Assert.True(w > GOF.calc_Shapiro_Wilk_Critical(12, 0.99));
            Assert.True(w < GOF.calc_Shapiro_Wilk_Critical(12, 0.95));
            Assert.True(Test.is_Normal_Distribution_Shapiro_Wilk(12, 0.99, X12));
            Assert.False(Test.is_Normal_Distribution_Shapiro_Wilk(12, 0.95, X12));
        }

        [Fact]
        public void Shapiro_Wilk_needs_three_distinct_values()
        {
            double w, p;
            Assert.True(double.IsNaN(GOF.calc_Shapiro_Wilk_Test(2, X3)));
            Assert.True(double.IsNaN(GOF.calc_Shapiro_Wilk_Critical(2, 0.95)));
            Assert.False(GOF.Derive_Shapiro_Wilk(4, new double[] { 5, 5, 5, 5 }, out w, out p));
            Assert.True(double.IsNaN(p));
        }

        // scipy stats.kstest(X10, 'norm', args=(mean, sd ddof=1)).statistic = 0.12745971402581446
        [Fact]
        public void Lilliefors_statistic_matches_scipy()
        {
            Assert.Equal(0.12745971402581446, GOF.calc_Lilliefors_Test(10, X10), 8);
        }

        // Monte Carlo with numpy (200000 normal samples for n = 10, 20; 40000 for n = 150; mean and
        // sd re-estimated each time), quantiles of D:
        //   n = 10:  0.3031 (1%)  0.2618 (5%)  0.2408 (10%)
        //   n = 20:  0.1922 (5%)
        //   n = 150: 0.0727 (5%)   (the n > 100 branch)
        [Theory]
        [InlineData(10, 0.99, 0.3031)]
        [InlineData(10, 0.95, 0.2618)]
        [InlineData(10, 0.90, 0.2408)]
        [InlineData(20, 0.95, 0.1922)]
        [InlineData(150, 0.95, 0.0727)]
        public void Lilliefors_critical_values_match_simulation(int n, double cc, double expected)
        {
            Assert.InRange(GOF.calc_Lilliefors_Critical(n, cc), expected - 0.003, expected + 0.003);
        }

        // scipy: gamma.fit(G20, floc=0) k = 2.7783443491632127; with theta = mean / k,
        // A^2 = 0.27436631623052676 and stats.kstest(G20, 'gamma', (k, 0, theta)) D = 0.14519766529320255.
        [Fact]
        public void Gamma_AD_and_KS_statistics_match_scipy()
        {
            Assert.Equal(0.27436631623052676, GOF.calc_Anderson_Darling_A_Square_Value(20, G20), 5);
            Assert.Equal(0.14519766529320255, GOF.calc_Kolmogorov_Smirnov_D_Value(20, G20), 6);
        }

        [Fact]
        public void Gamma_statistics_are_NaN_for_data_that_cannot_be_logged()
        {
            double[] d = { 0.0, 1.2, 3.4, 2.2, 5.0 };
            Assert.True(double.IsNaN(GOF.calc_Anderson_Darling_A_Square_Value(5, d)));
            Assert.True(double.IsNaN(GOF.calc_Kolmogorov_Smirnov_D_Value(5, d)));
            Assert.True(double.IsNaN(GOF.calc_Lognormal_Correlation_Coefficient(5, d)));
            Assert.True(double.IsNaN(GOF.calc_Anderson_Darling_Critical_Value(3, 0.95, 1.0)));
        }

        // Independent parametric bootstrap in numpy/scipy (gamma(k) samples, k re-estimated by MLE
        // with digamma/polygamma Newton, CDF by scipy.special.gammainc; 100000 samples for n = 10,
        // 40000 for n = 20..50, 8000 for n = 400):
        //   n = 10, k = 1:     A^2 0.7479 (95%) 1.0116 (99%)   D 0.274 (95%)
        //   n = 30, k = 0.5:   A^2 0.6764 (90%)                D 0.1555 (90%)
        //   n = 20, k = 5:     A^2 0.7495 (95%)                D 0.2268 (99%)
        //   n = 50, k = 0.03:  A^2 1.1642 (95%)                D 0.1487 (95%)
        //   n = 400, k = 2:    A^2 0.7601 (95%)                D 0.0459 (95%)
        [Theory]
        [InlineData(10, 1.0, 0.95, 0.7479, 0.274)]
        [InlineData(10, 1.0, 0.99, 1.0116, double.NaN)]
        [InlineData(30, 0.5, 0.90, 0.6764, 0.1555)]
        [InlineData(20, 5.0, 0.95, 0.7495, double.NaN)]
        [InlineData(20, 5.0, 0.99, double.NaN, 0.2268)]
        [InlineData(50, 0.03, 0.95, 1.1642, 0.1487)]
        [InlineData(400, 2.0, 0.95, 0.7601, 0.0459)]
        public void Gamma_critical_values_match_independent_simulation(int n, double k, double cc, double ad, double ks)
        {
            if (!double.IsNaN(ad))
            {
                double tol = cc == 0.99 ? 0.07 : 0.035;
                Assert.InRange(GOF.calc_Anderson_Darling_Critical_Value(n, cc, k), ad - tol, ad + tol);
            }
            if (!double.IsNaN(ks))
            {
                double tol = cc == 0.99 ? 0.012 : 0.007;
                Assert.InRange(GOF.calc_Kolmogorov_Smirnov_Critical_Value(n, cc, k), ks - tol, ks + tol);
            }
        }

        // Blom scores norm.ppf((i - 0.375)/10.25): -1.5466352713992297, ..., 1.5466352713992297;
        // linregress(scores, sorted X10): slope 1.4289276672239781, intercept 3.75,
        // r 0.9826865353137703; with log(X10): r 0.9860896235673486.
        [Fact]
        public void Normal_QQ_arrays_and_line_match_scipy()
        {
            double[] x = GOF.get_Full_QQ_Normal_X_Array(10);
            double[] y = GOF.get_Full_QQ_Normal_Y_Array(10, X10);
            Assert.Equal(-1.5466352713992297, x[0], 6);
            Assert.Equal(1.5466352713992297, x[9], 6);
            Assert.Equal(1.9, y[0]);
            Assert.Equal(6.1, y[9]);
            Assert.Equal(1.4289276672239781, GOF.calc_Raw_QQ_Slope(10, y), 5);
            Assert.Equal(3.75, GOF.calc_Raw_QQ_Intercept(10, y), 8);
            Assert.Equal(0.9826865353137703, GOF.calc_Raw_QQ_Correlation_Coefficient(10, y), 6);
            Assert.Equal(0.9860896235673486, GOF.calc_Lognormal_Correlation_Coefficient(10, X10), 6);
        }

        // k* = (n-3)/n k + 2/(3n), theta* = mean/k*; gamma.ppf((i + 0.5)/n, k*, scale=theta*):
        // first 0.9157695032147958, last 15.185366473213335; linregress(quantiles, sorted G20):
        // slope 1.0184245667782479, intercept -0.06032547571783908, r 0.9750321658713619.
        [Fact]
        public void Gamma_QQ_arrays_and_line_match_scipy()
        {
            double[] x = GOF.get_Full_QQ_Gamma_X_Array(20, G20);
            Assert.Equal(0.9157695032147958, x[0], 4);
            Assert.Equal(15.185366473213335, x[19], 3);
            double[] y = GOF.get_Full_QQ_Gamma_Y_Array(20, G20);
            Assert.Equal(1.0184245667782479, GOF.calc_Gamma_QQ_Slope(20, y), 4);
            Assert.Equal(-0.06032547571783908, GOF.calc_Gamma_QQ_Intercept(20, y), 3);
            Assert.Equal(0.9750321658713619, GOF.calc_Gamma_QQ_Correlation_Coefficient(20, y), 5);
        }

        // Censored data (flag 1 = detect): sorted with non-detects first at ties the detects hold
        // ranks 3, 5, 6, 7 of 7; norm.ppf((r - 0.375)/7.25) = -0.35293398612691645,
        // 0.3529339861269166, 0.7582925569911514, 1.3644887481703287.
        // linregress on Blom scores: NDs at DL/2 r = 0.955450058336896; detects only
        // r = 0.9903340781629177.
        static readonly double[] CD = { 1.0, 1.0, 2.5, 0.5, 3.0, 4.2, 2.0 };
        static readonly double[] CF = { 0, 1, 1, 0, 1, 1, 0 };

        [Fact]
        public void Censored_QQ_keeps_detects_at_full_sample_positions()
        {
            double[] x = GOF.get_WND_QQ_Normal_X_Array(7, CD, CF);
            double[] y = GOF.get_WND_QQ_Normal_Y_Array(7, CD, CF);
            Assert.Equal(4, x.Length);
            Assert.Equal(-0.35293398612691645, x[0], 6);
            Assert.Equal(0.3529339861269166, x[1], 6);
            Assert.Equal(0.7582925569911514, x[2], 6);
            Assert.Equal(1.3644887481703287, x[3], 6);
            Assert.Equal(new[] { 1.0, 2.5, 3.0, 4.2 }, y);
        }

        [Fact]
        public void Censored_correlations_substitute_as_named()
        {
            Assert.Equal(0.955450058336896, GOF.calc_Normal_Correlation_Coefficient_With_DL2(7, CD, CF), 6);
            Assert.Equal(0.9903340781629177, GOF.calc_Normal_Correlation_Coefficient_No_NDs(7, CD, CF), 6);
        }

        [Fact]
        public void Strip_nulls_keeps_order_and_gives_null_when_empty()
        {
            object a = new double[1], b = new double[2];
            Assert.Equal(new[] { a, b }, GOF.Strip_null_objects_from_object_vector(new[] { null, a, null, b }));
            Assert.Null(GOF.Strip_null_objects_from_object_vector(new object[] { null, null }));
        }
    }
}
