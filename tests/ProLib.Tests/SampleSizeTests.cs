using ProLib;
using Xunit;

namespace ProLib.Tests
{
    public class SampleSizeTests
    {
        // alpha 0.05, beta 0.2, delta 1, sd 2; z from scipy.stats.norm.ppf, two-sided with alpha/2,
        // rounded up (unrounded value in brackets):
        //   one-sample t   s^2(za+zb)^2/D^2 + za^2/2            27 [26.083]  34 [33.316]
        //   WSR            1.16 x one-sample t                  31 [30.256]  39 [38.647]
        //   sign (MARSSIM) (za+zb)^2/(4(Phi(D/s)-1/2)^2)        43 [42.164]  54 [53.528]
        //   two-sample t   2s^2(za+zb)^2/D^2 + za^2/4           51 [50.137]  64 [63.751]
        //   WMW            1.16 x two-sample t                  59 [58.159]  74 [73.952]
        //   WRS (MARSSIM)  (za+zb)^2/(3(Phi(D/(s sqrt2))-1/2)^2) 108 [107.960] 138 [137.057]
        [Theory]
        [InlineData("t1", 27, 34)]
        [InlineData("wsr", 31, 39)]
        [InlineData("sign", 43, 54)]
        [InlineData("t2", 51, 64)]
        [InlineData("wmw", 59, 74)]
        [InlineData("wrs", 108, 138)]
        public void Hypothesis_test_sample_sizes(string test, int oneSided, int twoSided)
        {
            double a = 0.05, b = 0.2, d = 1.0, s = 2.0;
            int n1, n2;
            switch (test)
            {
                case "t1": n1 = SSize.calc_Single_Sample_t_Test_Single_Side(a, b, d, s); n2 = SSize.calc_Single_Sample_t_Test_Double_Sided(a, b, d, s); break;
                case "wsr": n1 = SSize.calc_Single_Sample_WSR_Test_Single_Side(a, b, d, s); n2 = SSize.calc_Single_Sample_WSR_Test_Double_Sided(a, b, d, s); break;
                case "sign": n1 = SSize.calc_Single_Sample_Sign_Test_Single_Side(a, b, d, s); n2 = SSize.calc_Single_Sample_Sign_Test_Double_Sided(a, b, d, s); break;
                case "t2": n1 = SSize.calc_Two_Sample_t_Test_Single_Side(a, b, d, s); n2 = SSize.calc_Two_Sample_t_Test_Double_Sided(a, b, d, s); break;
                case "wmw": n1 = SSize.calc_Two_Sample_WMW_Test_Single_Side(a, b, d, s); n2 = SSize.calc_Two_Sample_WMW_Test_Double_Sided(a, b, d, s); break;
                default: n1 = SSize.calc_Two_Sample_WRS_MARSSIM_Test_Single_Side(a, b, d, s); n2 = SSize.calc_Two_Sample_WRS_MARSSIM_Test_Double_Sided(a, b, d, s); break;
            }
            Assert.Equal(oneSided, n1);
            Assert.Equal(twoSided, n2);
        }

        // Mean within delta 1, sd 2, cc 0.95: (1.959964 * 2 / 1)^2 = 15.366 -> 16.
        [Fact]
        public void Mean_sample_size()
        {
            Assert.Equal(16, SSize.calc_Mean_Sample_Size(0.95, 1.0, 2.0));
        }

        // P0 0.3, delta 0.1, alpha 0.05, beta 0.2: [za sqrt(P0(1-P0)) + zb sqrt(P1(1-P1))]^2 / delta^2
        //   right (P1 0.4) 135.973 -> 136; left (P1 0.2) 118.901 -> 119;
        //   two-sided (alpha/2): lower 152.477 -> 153, upper 171.735 -> 172, result 172.
        [Fact]
        public void Proportion_sample_sizes()
        {
            Assert.Equal(136, SSize.calc_Single_Sample_Proportion_Form_1(0.05, 0.2, 0.1, 0.3, out bool f1));
            Assert.Equal(119, SSize.calc_Single_Sample_Proportion_Form_2(0.05, 0.2, 0.1, 0.3, out bool f2));
            int n3 = SSize.calc_Single_Sample_Proportion_Form_3(0.05, 0.2, 0.1, 0.3, out bool lo, out bool hi, out bool f3, out int nLo, out int nHi);
            Assert.True(f1 && f2 && f3 && lo && hi);
            Assert.Equal(153, nLo);
            Assert.Equal(172, nHi);
            Assert.Equal(172, n3);

            // P0 0.95 + 0.1 leaves (0, 1): the right-sided and upper sizes are not feasible.
            SSize.calc_Single_Sample_Proportion_Form_1(0.05, 0.2, 0.1, 0.95, out bool g1);
            SSize.calc_Single_Sample_Proportion_Form_3(0.05, 0.2, 0.1, 0.95, out bool glo, out bool ghi, out bool g3, out _, out _);
            Assert.False(g1);
            Assert.False(ghi);
            Assert.True(glo && g3);
        }

        // Acceptance sampling. Exact: smallest n with binom.cdf(N, n, p) <= 1 - cc (scipy).
        // Approximate: 1/4 chi2.ppf(cc, 2(N+1)) (2 - p)/p + N/2, rounded half up as
        // UTL.calc_Minimum_UTL_Sample does (58.417, 93.005, 837.392).
        [Theory]
        [InlineData(0, 0.95, 0.05, 59, 58)]
        [InlineData(1, 0.95, 0.05, 93, 93)]
        [InlineData(2, 0.99, 0.01, 838, 837)]
        public void Acceptance_sampling(int allowed, double cc, double p, int exact, int approx)
        {
            Assert.Equal(exact, SSize.calc_Tolerance_Exact(allowed, cc, p));
            Assert.Equal(approx, SSize.calc_Tolerance_Approximate(allowed, cc, p));
        }
    }
}
