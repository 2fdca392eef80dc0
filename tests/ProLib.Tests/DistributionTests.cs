using System;
using ProLib;
using Xunit;

namespace ProLib.Tests
{
    // Calc: distribution and special functions. Expected values from scipy 1.17 on this machine
    // (scipy.stats / scipy.special), quoted next to each case.
    public class DistributionTests
    {
        // Tail conventions: Normal_Quantile and Chi_Quantile are upper-tail critical values,
        // Normal_CDF_Inverse, Z_Cutoff and Ppchi2 lower-tail.
        //   norm.isf(0.05) = 1.6448536269514729   norm.ppf(0.975) = 1.959963984540054
        //   norm.ppf(1e-8) = -5.612001244174789
        [Fact]
        public void Normal_quantiles_follow_the_tail_conventions()
        {
            Assert.Equal(1.6448536269514729, Calc.Normal_Quantile(0.05), 12);
            Assert.Equal(-1.6448536269514729, Calc.Normal_CDF_Inverse(0.05), 12);
            Assert.Equal(1.959963984540054, Calc.Z_Cutoff(0.975), 12);
            Assert.Equal(-5.612001244174789, Calc.Normal_CDF_Inverse(1e-8), 10);
        }

        // The 95% normal percentile is mean + z(0.95) sd: UBS builds it as
        // mean + Normal_Quantile(1 - cc) sd. 10 + 2 * norm.isf(0.05) = 13.289707253902947
        [Fact]
        public void Normal_percentile_of_UBS_lies_above_the_mean()
        {
            Assert.Equal(13.289707253902947, UBS.calc_Normal_Percentile(10, 10.0, 2.0, 0.95), 10);
        }

        //   norm.cdf(-1.5) = 0.06680720126885806   norm.cdf(2.5) = 0.9937903346742238
        //   norm.cdf(-8) = 6.22096057427174e-16
        [Theory]
        [InlineData(-1.5, 0.06680720126885806)]
        [InlineData(2.5, 0.9937903346742238)]
        [InlineData(0.0, 0.5)]
        public void Normal_CDF_matches_scipy(double x, double p)
        {
            Assert.Equal(p, Calc.Normal_CDF(x), 13);
        }

        //   norm.cdf(-3.5) = 0.00023262907903552502   norm.cdf(-7) = 1.279812543885835e-12
        [Theory]
        [InlineData(-3.5, 0.00023262907903552502)]
        [InlineData(-7.0, 1.279812543885835e-12)]
        [InlineData(-8.0, 6.22096057427174e-16)]
        public void Normal_CDF_keeps_relative_accuracy_in_the_tail(double x, double p)
        {
            Assert.Equal(1.0, Calc.Normal_CDF(x) / p, 12);
        }

        [Theory]
        [InlineData(0.0)]
        [InlineData(1.0)]
        [InlineData(-0.2)]
        [InlineData(double.NaN)]
        public void Quantiles_are_NaN_outside_the_open_unit_interval(double p)
        {
            Assert.True(double.IsNaN(Calc.Normal_Quantile(p)));
            Assert.True(double.IsNaN(Calc.Normal_CDF_Inverse(p)));
            Assert.True(double.IsNaN(Calc.T_Cutoff(10, p)));
            Assert.True(double.IsNaN(Calc.Chebyshev_Cutoff(p)));
        }

        // T_Cutoff(n, p) has n - 1 df:  t.ppf(.95, 9) = 1.8331129326562365
        //   t.ppf(.975, 2) = 4.302652729749462   t.ppf(.05, 1) = -6.313751514675044
        // Bonferroni form T_Cutoff(10, 3, .95): t.ppf(1 - .05/3, 9) = 2.509587057391669
        // Generic_T_Cutoff(0.9, 7.5): t.ppf(.95, 7.5) = 1.8757474792112874
        [Fact]
        public void Student_t_cutoffs_match_scipy()
        {
            Assert.Equal(1.8331129326562365, Calc.T_Cutoff(10, 0.95), 10);
            Assert.Equal(4.302652729749462, Calc.T_Cutoff(3, 0.975), 10);
            Assert.Equal(-6.313751514675044, Calc.T_Cutoff(2, 0.05), 9);
            Assert.Equal(2.509587057391669, Calc.T_Cutoff(10, 3, 0.95), 10);
            Assert.Equal(1.8757474792112874, Calc.Generic_T_Cutoff(0.9, 7.5), 10);
            Assert.True(double.IsNaN(Calc.T_Cutoff(1, 0.95)));
        }

        // Chi_Quantile(df, p) is upper tail, Ppchi2(p, df) lower tail (AS 91, ~1e-7 relative):
        //   chi2.isf(0.05, 2) = 5.991464547107982    chi2.isf(0.95, 10) = 3.940299136119061
        //   chi2.isf(0.05, 0.5) = 2.42023227488953   chi2.ppf(0.95, 1) = 3.8414588206941205
        //   chi2.ppf(0.05, 25.3) = 14.841244948671903
        [Theory]
        [InlineData(2.0, 0.05, 5.991464547107982)]
        [InlineData(10.0, 0.95, 3.940299136119061)]
        [InlineData(0.5, 0.05, 2.42023227488953)]
        [InlineData(25.3, 0.95, 14.841244948671903)]
        public void Chi_square_upper_quantile_matches_scipy(double df, double p, double x)
        {
            Assert.Equal(1.0, Calc.Chi_Quantile(df, p) / x, 6);
            Assert.Equal(1.0, Calc.InverseChi(p, df) / x, 6);
            Assert.Equal(1.0, Calc.Ppchi2(1.0 - p, df) / x, 6);
        }

        // betainc(2.5, 3.5, 0.3) = 0.29675298929566635   betaincinv(2.5, 3.5, 0.2) = 0.2443433896482698
        // betainc(0.5, 4, 0.9) = 0.9999714888513698      betaincinv(0.5, 4, 0.99) = 0.5846016859519771
        [Fact]
        public void Incomplete_beta_and_its_inverse_match_scipy()
        {
            double lnB = Calc.Gamma_Log(2.5) + Calc.Gamma_Log(3.5) - Calc.Gamma_Log(6.0);
            Assert.Equal(0.29675298929566635, Calc.Incm_Beta(0.3, 2.5, 3.5, lnB), 13);
            Assert.Equal(0.29675298929566635, Calc.beta_inc(0.3, 2.5, 3.5, lnB), 13);
            double lnB2 = Calc.Gamma_Log(0.5) + Calc.Gamma_Log(4.0) - Calc.Gamma_Log(4.5);
            Assert.Equal(0.9999714888513698, Calc.Incm_Beta(0.9, 0.5, 4.0, lnB2), 13);
            Assert.Equal(0.2443433896482698, Calc.InverseCumulativeBeta(0.2, 2.5, 3.5), 12);
            Assert.Equal(0.5846016859519771, Calc.InverseCumulativeBeta(0.99, 0.5, 4.0), 12);
            Assert.True(double.IsNaN(Calc.Incm_Beta(1.5, 2.5, 3.5, lnB)));
        }

        // Upper tail of F: f.sf(2.5, 3, 12) = 0.10915471239500617. The achieved confidence of the
        // largest of n = 10 values as a 90% coverage UTL is 1 - 0.9^10 = 0.6513215599.
        [Fact]
        public void F_upper_tail_gives_the_nonparametric_UTL_confidence()
        {
            Assert.Equal(0.10915471239500617, Calc.calc_F_Distribution_Probability(2.5, 3, 12), 12);
            double factor;
            Assert.Equal(0.6513215599, UTL.Achieved_Nonparametric_UTL_Confidence_Coefficient(10, 10, 0.9, out factor), 10);
        }

        // gamma(4.5) = 11.63172839656745  gammaln(100) = 359.1342053695754
        // digamma(0.1) = -10.423754940411076  digamma(2.5) = 0.7031566406452432
        // polygamma(1, 0.1) = 101.43329915079275  polygamma(1, 2.5) = 0.4903577561002349
        [Fact]
        public void Gamma_digamma_and_trigamma_match_scipy()
        {
            Assert.Equal(11.63172839656745, Calc.Gamma(4.5), 11);
            Assert.Equal(359.1342053695754, Calc.Gamma_Log(100.0), 10);
            Assert.Equal(-10.423754940411076, Calc.Psi(0.1), 11);
            Assert.Equal(0.7031566406452432, Calc.Psi(2.5), 12);
            Assert.Equal(101.43329915079275, Calc.Psi_Prime(0.1), 10);
            Assert.Equal(0.4903577561002349, Calc.Psi_Prime(2.5), 12);
        }

        // comb(50, 25) = 126410606437752; binom.cdf(9, 10, .9) = 0.6513215599;
        // binom.cdf(18, 20, .95) = 0.2641604750561504
        [Fact]
        public void Binomial_coefficient_and_order_statistic_confidence()
        {
            Assert.Equal(126410606437752.0, Calc.Binomial_Coefficient(50, 25));
            Assert.Equal(0.0, Calc.Binomial_Coefficient(5, 6));
            Assert.Equal(0.6513215599, Calc.Central_Binomial_Coefficient(10, 10, 0.9), 12);
            Assert.Equal(0.2641604750561504, Calc.Central_Binomial_Coefficient(20, 19, 0.95), 12);
            Assert.Equal(1.0, Calc.Central_Binomial_Coefficient(10, 11, 0.9));
        }

        // With n = 10, coverage 0.95 no order statistic reaches 95% (the largest gives
        // 1 - 0.95^10 = 0.401), so the search only stops because i = 11 counts as 1.
        [Fact]
        public void UTL_order_search_ends_when_no_order_statistic_reaches_the_confidence()
        {
            Assert.Equal(11, UBS.calc_UTL_Order(10, 0.95, 0.95));
        }

        // binom.cdf(k, 10, .5) for k = 0..3: 0.0009765625, 0.0107421875, 0.0546875, 0.171875
        [Fact]
        public void Inverse_binomial_CDF_gives_the_first_k_reaching_p_and_the_one_before()
        {
            int final, prev;
            double finalCdf, prevCdf;
            Calc.Inverse_Binomial_CDF(10, 0.05, out final, out prev, out finalCdf, out prevCdf);
            Assert.Equal(2, final);
            Assert.Equal(1, prev);
            Assert.Equal(0.0546875, finalCdf, 12);
            Assert.Equal(0.0107421875, prevCdf, 12);
        }

        // sqrt(1/0.05 - 1) = sqrt(19) = 4.358898943540674; sqrt(1/0.05) = 4.47213595499958
        [Fact]
        public void Chebyshev_cutoffs()
        {
            Assert.Equal(4.358898943540674, Calc.Chebyshev_Cutoff(0.95), 12);
            Assert.Equal(4.47213595499958, Calc.Chebyshev_Two_Sided_Cutoff(0.95), 12);
        }

        // V_Hat is the bias-corrected skewness: stats.skew(D, bias=False) = 0.4231794806442333
        [Fact]
        public void V_Hat_is_the_sample_skewness_and_NaN_when_undefined()
        {
            double[] d = { 2.1, 3.4, 1.9, 5.6, 4.4, 3.3, 2.8, 6.1, 3.9, 4.0 };
            Assert.Equal(0.4231794806442333, Calc.V_Hat(10, d), 12);
            Assert.True(double.IsNaN(Calc.V_Hat(2, d)));
            Assert.True(double.IsNaN(Calc.V_Hat(4, new double[] { 2, 2, 2, 2 })));
        }

        [Fact]
        public void Distinct_counts_of_values_and_of_value_flag_pairs()
        {
            double[] d = { 3, 1, 3, 2, 1, 3 };
            double[] det = { 1, 0, 0, 1, 0, 1 };
            Assert.Equal(3, Calc.Distinct_Count(6, d));
            // pairs (3,1) (1,0) (3,0) (2,1): four
            Assert.Equal(4, Calc.Distinct_Count(6, d, det));
        }

        // Interpolation at p(n - 1) on the sorted array, as numpy.percentile(linear):
        //   np.percentile([1.9 2.1 2.8 3.3 3.4 3.9 4.0 4.4 5.6 6.1], 25) = 2.925, 90 -> 5.65
        [Theory]
        [InlineData(0.25, 2.925)]
        [InlineData(0.90, 5.65)]
        [InlineData(0.0, 1.9)]
        [InlineData(1.0, 6.1)]
        public void Percentile_and_quartile_interpolate_between_order_statistics(double p, double expected)
        {
            double[] sorted = { 1.9, 2.1, 2.8, 3.3, 3.4, 3.9, 4.0, 4.4, 5.6, 6.1 };
            Assert.Equal(expected, Calc.Percentile(10, p, sorted), 12);
            Assert.Equal(expected, Calc.Quartile(10, p, sorted), 12);
        }

        // Mann-Kendall variance with ties: data 1,2,2,3,3,3 has tie groups 2 and 3, so
        // var S = (6*5*17 - 2*1*9 - 3*2*11)/18 = (510 - 18 - 66)/18 = 23.667, sd 4.8648.
        [Fact]
        public void Ties_vector_lists_tie_group_sizes_and_is_null_without_ties()
        {
            Assert.Equal(new[] { 2, 3 }, Calc.get_Ties_Vector(6, new double[] { 3, 2, 1, 3, 2, 3 }));
            Assert.Null(Calc.get_Ties_Vector(4, new double[] { 4, 1, 3, 2 }));
            Assert.Equal(Math.Sqrt(426.0 / 18.0), TheilSen.SD_of_S(6, new double[] { 1, 2, 2, 3, 3, 3 }), 10);
        }
    }
}
