using ProLib;
using Xunit;

namespace ProLib.Tests
{
    public class HypothesisTestFixTests
    {
        // Quantile test, large r: n = m = 30, r = 24, k = 16. Upper tail with continuity
        // correction 1 - norm.cdf((16 - .5 - 12)/sigma) = 0.03368293975973202 (scipy); the exact
        // hypergeometric tail hypergeom(60, 30, 24).sf(15) is 0.0320.
        [Fact]
        public void Quantile_test_large_sample_p_value_is_the_upper_tail()
        {
            Assert.Equal(0.03368293975973202, HT.calc_Quantile_P_Value(24, 16, 30, 30), 6);
        }

        // n = 3, m = 10, r = 5, k = 3: only i = 3 is possible (i > n has no ways), so the p-value is
        // C(5, 3) C(8, 0) / C(13, 3) = 10/286.
        [Fact]
        public void Quantile_test_p_value_counts_nothing_for_more_site_values_than_n()
        {
            Assert.Equal(10.0 / 286.0, HT.calc_Quantile_P_Value(5, 3, 3, 10), 12);
        }

        // WMW with NDs: a background without non-detects (max ND NaN) leaves the site's max ND
        // as the single detection limit.
        [Fact]
        public void WSR_max_ND_takes_the_site_value_when_the_background_has_none()
        {
            Assert.Equal(2.7, HT.calc_WSR_Max_ND(double.NaN, 2.7));
        }
    }
}
