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

        // WMW with NDs: a background without non-detects (max ND NaN) leaves the site's max ND
        // as the single detection limit.
        [Fact]
        public void WSR_max_ND_takes_the_site_value_when_the_background_has_none()
        {
            Assert.Equal(2.7, HT.calc_WSR_Max_ND(double.NaN, 2.7));
        }
    }
}
