using System;
using ProLib;
using Xunit;

namespace ProLib.Tests
{
    // Tol (normal tolerance factors) and RobLimits (D2max). Expected values from scipy 1.17:
    // K = nct.ppf(cc, n-1, norm.ppf(coverage) sqrt(n)) / sqrt(n); D2max = (n-1)^2/n
    // beta.ppf((n - alpha)/n, 1/2, (n-2)/2) with alpha = 2(1 - cc).
    public class ToleranceLimitTests
    {
        //   n=10, 0.95/0.95: 2.9109634130781665 (published one-sided table value 2.911)
        //   n=10, 0.90/0.95: 2.3546401318290595   n=30, 0.99/0.99: 3.4465059612172317
        //   n=100, 0.95/0.90: 1.8612516488966455  n=2000, 0.99/0.95: 2.398956140629395
        //   n=2, 0.99/0.99: 185.61695860321117
        [Theory]
        [InlineData(10, 0.95, 0.95, 2.9109634130781665)]
        [InlineData(10, 0.90, 0.95, 2.3546401318290595)]
        [InlineData(30, 0.99, 0.99, 3.4465059612172317)]
        [InlineData(100, 0.95, 0.90, 1.8612516488966455)]
        [InlineData(2000, 0.99, 0.95, 2.398956140629395)]
        [InlineData(2, 0.99, 0.99, 185.61695860321117)]
        public void K_factor_is_the_exact_noncentral_t_factor(int n, double coverage, double cc, double k)
        {
            Assert.Equal(1.0, Tol.calc_Tolerance_K_Factor(n, coverage, cc) / k, 9);
        }

        [Theory]
        [InlineData(1, 0.95, 0.95)]
        [InlineData(10, 1.0, 0.95)]
        [InlineData(10, 0.95, 0.0)]
        public void K_factor_is_NaN_outside_its_domain(int n, double coverage, double cc)
        {
            Assert.True(double.IsNaN(Tol.calc_Tolerance_K_Factor(n, coverage, cc)));
        }

        // Normal UTL of D: mean 3.75 + sd 1.367276286799579 * K(10, .95, .95) = 7.730091246442944
        [Fact]
        public void Normal_UTL_of_UBS_uses_the_K_factor()
        {
            double[] d = { 2.1, 3.4, 1.9, 5.6, 4.4, 3.3, 2.8, 6.1, 3.9, 4.0 };
            Assert.Equal(7.730091246442944, UBS.calc_Normal_UTL(10, 0.95, 0.95, d), 9);
            Assert.Equal(7.730091246442944, Tol.calc_Normal_Upper_Limit(10, 0.95, 0.95, d), 9);
            Assert.Equal(3.75 - (7.730091246442944 - 3.75), Tol.calc_Normal_Lower_Limit(10, 0.95, 0.95, d), 9);
        }

        // n = 20 is too small for 99% coverage at 99% confidence (the largest value reaches only
        // 1 - 0.99^20 = 0.18), so the order search ends past the sample; the nonparametric UTL is
        // then the largest value, as the report jobs clamp it.
        [Fact]
        public void Nonparametric_UTL_of_too_small_a_sample_is_its_largest_value()
        {
            double[] d = new double[20];
            for (int i = 0; i < d.Length; i++)
                d[i] = i + 1;
            Assert.Equal(20.0, UBS.calc_Nonparametric_UTL(20, 0.99, 0.99, d));
        }

        //   n=10, cc .95: 4.735273656211015   n=25, cc .99: 9.05194435591457   n=5, cc .90: 2.5652342200202045
        [Theory]
        [InlineData(10, 0.95, 4.735273656211015)]
        [InlineData(25, 0.99, 9.05194435591457)]
        [InlineData(5, 0.90, 2.5652342200202045)]
        public void D2Max_matches_the_beta_quantile_formula(int n, double cc, double d2max)
        {
            Assert.Equal(d2max, RobLimits.calc_One_Sided_D2Max(n, cc), 9);
        }
    }
}
