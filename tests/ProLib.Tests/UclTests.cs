using System;
using System.Reflection;
using ProLib;
using Xunit;

namespace ProLib.Tests
{
    public class UclTests
    {
        // n = 12, mean 4.858333333333333, variance 8.842651515151516 (numpy, ddof = 1).
        static readonly double[] Data = { 2.1, 3.4, 1.8, 5.6, 4.2, 7.9, 3.3, 2.7, 6.1, 4.8, 12.5, 3.9 };
        const double Mean = 4.858333333333333;
        const double Var = 8.842651515151516;

        // Reference values at cc = 0.95 from scipy 1.x (t.ppf, norm.ppf, chi2.ppf; gamma MLE k
        // solved from log k - digamma(k) = log(mean) - mean(log x)):
        //   student  mean + t(.95, 11) s/sqrt(n)                              6.399959634950509
        //   clt      mean + z(.95) s/sqrt(n)                                  6.270311199179238
        //   chebyshev mean + sqrt(19) s/sqrt(n)                               8.600106295311372
        [Theory]
        [InlineData("student", 6.399959634950509)]
        [InlineData("clt", 6.270311199179238)]
        [InlineData("chebyshev", 8.600106295311372)]
        public void Moment_UCLs_match_scipy(string method, double expected)
        {
            int n = Data.Length;
            double ucl = method == "student" ? UCL.calc_Student_T_UCL(n, 0.95, Mean, Var)
                       : method == "clt" ? UCL.calc_Central_Limit_Theorem_UCL(n, 0.95, Mean, Var)
                       : UCL.calc_Chebyshev_UCL(n, 0.95, Mean, Var);
            Assert.Equal(expected, ucl, 6);
        }

        // Skewness-corrected UCLs (by hand with numpy): mu3 = n sum (x - mean)^3 / ((n-1)(n-2)),
        //   adjusted CLT  mean + (z + mu3/s^3 (1 + 2 z^2)/(6 sqrt n)) s/sqrt(n) = 6.71960359914092
        //   modified t    mean + mu3/(6 n s^2) + t s/sqrt(n)                   = 6.47004016987317
        [Fact]
        public void Adjusted_CLT_and_modified_t_match_hand_values()
        {
            int n = Data.Length;
            Assert.Equal(6.71960359914092, UCL.calc_Adjusted_CLT_UCL(n, 0.95, Mean, Math.Sqrt(Var), Data), 6);
            Assert.Equal(6.47004016987317, UCL.calc_Modified_T_UCL(n, 0.95, Mean, Var, Data), 6);
        }

        // The jackknife of the mean equals the Student's t UCL, 6.399959634950509 (scipy above);
        // so does the Kaplan-Meier jackknife when every value is detected.
        [Fact]
        public void Jackknife_UCLs_equal_student_t()
        {
            int n = Data.Length;
            double[] det = new double[n];
            for (int i = 0; i < n; i++) det[i] = 1.0;
            Assert.Equal(6.399959634950509, UCL.calc_Jackknife_UCL(n, 0.95, Data), 6);
            Assert.Equal(6.399959634950509, UCL.calc_Kaplan_Meier_Jackknife_UCL(n, 0.95, Data, det), 6);
        }

        // Gamma UCLs, k_hat (MLE) = 3.6077453596778, k* = k_hat (n-3)/n + 2/(3n), nu* = 2 n k*:
        //   approximate  nu* mean / chi2.ppf(0.05, nu*)                        = 6.633329737689377
        //   adjusted     nu* mean / chi2.ppf(beta, nu*), beta(12, .95) = .0267 + 2 * .00113
        //                                                                      = 6.96464613723528
        // (the adjusted chi-square uses a Cornish-Fisher quantile, so 3 decimals).
        [Fact]
        public void Gamma_UCLs_match_scipy()
        {
            int n = Data.Length;
            Assert.Equal(6.633329737689377, UCL.calc_Approximate_Gamma_UCL(n, 0.95, Data), 3);
            Assert.Equal(6.96464613723528, UCL.calc_Adjusted_Gamma_UCL(n, 0.95, Data), 3);
        }

        // All detected: the KM mean is the sample mean, so the KM k hat is the MLE 3.6077453596778.
        [Fact]
        public void KM_K_hat_of_detects_only_is_the_MLE()
        {
            double[] det = { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
            Assert.Equal(3.6077453596778, GAM.calc_KM_K_Hat(Data.Length, Data, det), 6);
        }

        // Adjusted significance level at 99%: each piece runs into the next table anchor, so it
        // rises with n through 5..11 (0.0015 at n = 10).
        [Fact]
        public void Crit_Beta_at_99_percent_rises_with_n()
        {
            for (int n = 5; n < 11; n++)
            {
                Assert.True(GAM.calc_Crit_Beta(n, 0.99) < GAM.calc_Crit_Beta(n + 1, 0.99));
            }
            Assert.Equal(0.0015, GAM.calc_Crit_Beta(10, 0.99), 6);
        }

        // Logged data: mean 1.4357497876480583, variance 0.3027637780727414 (numpy). MVUE by
        // g_n(t) = hyp0f1((n-1)/2, (n-1)^2 t/(2n)) (scipy.special):
        //   mean 4.8214306562531535, SE 0.7873204808710945, median 4.15005821139959,
        //   sd 2.736120963784648; MVUE-Chebyshev = mean + sqrt(19) SE = 8.253281068550102.
        [Fact]
        public void MVUE_estimates_match_hypergeometric_form()
        {
            int n = Data.Length;
            double ym = 1.4357497876480583, yv = 0.3027637780727414;
            double mean = MVUE.calc_MVUE_Mean(n, ym, yv);
            double se = MVUE.calc_MVUE_SE_of_Mean(n, ym, yv);
            Assert.Equal(4.8214306562531535, mean, 9);
            Assert.Equal(0.7873204808710945, se, 9);
            Assert.Equal(4.15005821139959, MVUE.calc_MVUE_Median(n, ym, yv), 9);
            Assert.Equal(2.736120963784648, MVUE.calc_MVUE_Stdv(n, ym, yv), 9);
            Assert.Equal(8.253281068550102, UCL.calc_MVUE_Chebyshev_UCL(0.95, mean, se), 9);
        }

        // Land's H-UCL exp(ybar + s^2/2 + s H/sqrt(n-1)), H from Land's exact (UMPU) limit solved
        // with scipy (quad over the conditional density, brentq for the limit); a 1e5-sample
        // simulation of that H at n = 10, sigma 0.92 covers 94.9 %. ln data: 7.04823491531528.
        [Fact]
        public void H_UCL_matches_Land_exact()
        {
            Assert.Equal(7.04823491531528, UCL.calc_H_UCL(Data.Length, 0.95, 1.4357497876480583, Math.Sqrt(0.3027637780727414)), 6);
        }

        // Nondetects (flag 0) replaced by DL/2: x = .5 2.5 .4 3.1 4.4 2.2 5.0 .75 3.6 2.9.
        //   t UCL (scipy t.ppf(.95, 9))             3.4645055558267024
        //   H-UCL of ln x (Land exact as above)     7.141322289927937
        [Fact]
        public void DL_over_2_UCLs()
        {
            double[] d = { 1.0, 2.5, 0.8, 3.1, 4.4, 2.2, 5.0, 1.5, 3.6, 2.9 };
            double[] det = { 0, 1, 0, 1, 1, 1, 1, 0, 1, 1 };
            Assert.Equal(3.4645055558267024, UCL.calc_Censored_DL_Over_2_UCL(10, 0.95, d, det), 6);
            Assert.Equal(7.141322289927937, UCL.calc_Log_DL_Over_2_H_Stat_UCL(10, 0.95, d, det), 6);
        }

        static void Seed(int seed)
        {
            typeof(Utility).GetField("rand", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Random(seed));
        }

        static double Boot(string method, double cc, int nboot = 2000)
        {
            int n = Data.Length;
            switch (method)
            {
                case "standard": return UCL.calc_Standard_Bootstrap_UCL(n, nboot, cc, Data);
                case "percentile": return UCL.calc_Percentile_Bootstrap_UCL(n, nboot, cc, Data);
                case "bca": return UCL.calc_BCA_Bootstrap_UCL(n, nboot, cc, Data);
                case "t": return UCL.calc_Bootstrap_T_UCL(n, nboot, cc, Data);
                default: return UCL.calc_Halls_Bootstrap_UCL(n, nboot, cc, Data);
            }
        }

        // With the same seed every level sees the same resamples, so the limits must rise with
        // the confidence level and lie above the sample mean; resample means cannot leave
        // [min, max], so percentile and BCA limits stay inside the data range.
        [Theory]
        [InlineData("standard")]
        [InlineData("percentile")]
        [InlineData("bca")]
        [InlineData("t")]
        [InlineData("halls")]
        public void Bootstrap_UCLs_rise_with_confidence(string method)
        {
            Seed(11); double u90 = Boot(method, 0.90);
            Seed(11); double u95 = Boot(method, 0.95);
            Seed(11); double u99 = Boot(method, 0.99);
            Assert.True(Mean < u90 && u90 <= u95 && u95 <= u99, $"{u90} {u95} {u99}");
            if (method == "percentile" || method == "bca")
            {
                Assert.True(u99 <= 12.5);
            }
        }

        // The standard bootstrap's SD of resample means estimates s sqrt((n-1)/n)/sqrt(n), so its
        // limit is near mean + 1.645 * 0.8584 * sqrt(11/12) = 6.210 (numpy); within 0.15.
        [Fact]
        public void Standard_bootstrap_is_near_its_large_sample_value()
        {
            Seed(5);
            Assert.InRange(Boot("standard", 0.95), 6.21 - 0.15, 6.21 + 0.15);
        }

        // At nboot = 2000 the nboot overload draws as the fixed-2000 one, so both give the same UPL.
        [Fact]
        public void Bootstrap_t_UPL_with_2000_resamples_equals_the_fixed_overload()
        {
            Seed(3); double upl = UBS.calc_Bootstrap_T_UPL(Data.Length, 0.95, Data);
            Seed(3); Assert.Equal(upl, UBS.calc_Bootstrap_T_UPL(Data.Length, 2000, 0.95, Data), 9);
        }

        [Fact]
        public void Bootstrap_needs_100_resamples()
        {
            Assert.True(double.IsNaN(Boot("percentile", 0.95, 50)));
        }
    }
}
