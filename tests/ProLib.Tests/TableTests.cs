using System;
using ProLib;
using Xunit;

namespace ProLib.Tests
{
    public class TableTests
    {
        // Enumerating all 2^10 sign patterns of the ranks 1..10 (python itertools):
        // P(T <= 10) = 0.0419921875, P(T <= 3) = 0.0048828125, P(T <= 0) = 0.0009765625.
        [Theory]
        [InlineData(10, 10, 0.0419921875)]
        [InlineData(10, 3, 0.0048828125)]
        [InlineData(10, 0, 0.0009765625)]
        [InlineData(10, -1, 0.0)]
        [InlineData(10, 55, 1.0)]
        public void Signed_rank_lower_tail_is_exact(int n, int t, double p)
        {
            Assert.Equal(p, TBL.WSR(n, t), 12);
        }

        // Published signed-rank critical values (reject when T <= w), confirmed with scipy's exact
        // distribution: n = 10: 10 (0.05), 8 (0.025), 5 (0.01), 3 (0.005); n = 20: 60 (0.05),
        // 37 (0.005). n = 5 at 0.05: 0 (P(T = 0) = 1/32); n = 4 at 0.05: no T rejects -> -1.
        [Theory]
        [InlineData(10, 0.05, 10)]
        [InlineData(10, 0.025, 8)]
        [InlineData(10, 0.01, 5)]
        [InlineData(10, 0.005, 3)]
        [InlineData(20, 0.05, 60)]
        [InlineData(20, 0.005, 37)]
        [InlineData(5, 0.05, 0)]
        [InlineData(4, 0.05, -1)]
        public void Signed_rank_critical_values_match_published_table(int n, double a, double w)
        {
            Assert.Equal(w, TBL.Wilcoxon_Signed_Rank_W_Stat(n, a));
        }

        // HT rejects with strict comparisons (U < wc, U > n m - wc), so the value is one more than
        // the classic Mann-Whitney table (largest u with P(U <= u) <= alpha). From scipy
        // mannwhitneyu(method='exact') cumulative probabilities:
        //   n = m = 10: 11 17 20 24 28 33  (classic table 10 16 19 23 27 32; P(U <= 27) = 0.0446,
        //               P(U <= 28) = 0.0526)
        //   n = m = 5:   0  1  2  3  5  6  (0: no U rejects at 0.001, P(U = 0) = 1/252)
        //   n = 4, m = 7: 0 1 2 4 5 7
        [Theory]
        [InlineData(10, 10, new double[] { 11, 17, 20, 24, 28, 33 })]
        [InlineData(5, 5, new double[] { 0, 1, 2, 3, 5, 6 })]
        [InlineData(4, 7, new double[] { 0, 1, 2, 4, 5, 7 })]
        public void Mann_Whitney_critical_values_follow_strict_rejection(int n, int m, double[] expected)
        {
            double[] got =
            {
                TBL.get_WMW_001_One_Sided_Critical_Value(n, m),
                TBL.get_WMW_005_One_Sided_Critical_Value(n, m),
                TBL.get_WMW_01_One_Sided_Critical_Value(n, m),
                TBL.get_WMW_025_One_Sided_Critical_Value(n, m),
                TBL.get_WMW_05_One_Sided_Critical_Value(n, m),
                TBL.get_WMW_1_One_Sided_Critical_Value(n, m),
            };
            Assert.Equal(expected, got);
        }

        // HT's table test, Form 2 (reject when U < wc), n = m = 5, alpha 0.05: scipy exact
        // P(U <= 4) = 0.0476 rejects, P(U <= 5) = 0.0754 does not.
        [Fact]
        public void Mann_Whitney_table_test_rejects_only_inside_the_exact_level()
        {
            double[] back = { 10, 11, 12, 13, 14 };
            // U = 4: one site value above four background values.
            Assert.True(HT.do_Wilcoxon_Mann_Whitney_Form_2_Test(5, new double[] { 1, 2, 3, 4, 13.5 }, 5, back, 0.95));
            // U = 5.
            Assert.False(HT.do_Wilcoxon_Mann_Whitney_Form_2_Test(5, new double[] { 1, 2, 3, 4, 14.5 }, 5, back, 0.95));
        }

        // scipy binom.cdf(k, n, 0.5): n = 20 a2 = 0.1: P(B <= 5) = 0.0207, P(B <= 6) = 0.0577 ->
        // lower 6, upper 15; n = 10 a2 = 0.05: P(B <= 1) = 0.0107 -> 2, 9; n = 39 a2 = 0.2 -> 16, 24;
        // n = 5 a2 = 0.02: P(B = 0) = 0.031 > 0.01 -> 0, 6 (no count rejects).
        [Theory]
        [InlineData(20, 0.1, 6, 15)]
        [InlineData(10, 0.05, 2, 9)]
        [InlineData(39, 0.2, 16, 24)]
        [InlineData(5, 0.02, 0, 6)]
        public void Sign_test_bounds_are_exact_binomial(int n, double a2, int lower, int upper)
        {
            Assert.Equal(lower, TBL.get_Sign_Lower(n, a2));
            Assert.Equal(upper, TBL.get_Sign_Upper(n, a2));
        }

        // Rule: smallest r for which some k has hypergeometric P(K >= k) <= alpha, smallest such k.
        // scipy hypergeom(N = n + m, n, r).sf(k - 1):
        //   n = 10, m = 10, 0.05: r = 4, k = 4, alpha 0.043343653250773995
        //   n = 8, m = 40, 0.10:  r = 2, k = 2, alpha 0.024822695035460994
        //   n = 20, m = 15, 0.01: r = 8, k = 8, alpha 0.005352267309998122
        [Theory]
        [InlineData(10, 10, 0.95, 4, 4, 0.043343653250773995)]
        [InlineData(8, 40, 0.90, 2, 2, 0.024822695035460994)]
        [InlineData(20, 15, 0.99, 8, 8, 0.005352267309998122)]
        public void Quantile_test_design_is_exact_hypergeometric(int n, int m, double cc, int r, int k, double alpha)
        {
            Assert.Equal(r, HT.calc_Quantile_R_Value(n, m, cc));
            Assert.Equal(k, HT.calc_Quantile_K_Value(n, m, cc));
            Assert.Equal(alpha, HT.calc_Quantile_Alpha_Value(n, m, cc), 10);
            Assert.Equal(alpha, HT.calc_Quantile_P_Value(r, k, n, m), 8);
        }
    }
}
