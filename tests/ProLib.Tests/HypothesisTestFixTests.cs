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

        // The two-sided conclusions the reports print: true = inside the band = do not reject.
        [Theory]
        [InlineData(true, "Do Not Reject H0, Conclude Sample 1 = Sample 2")]
        [InlineData(false, "Reject H0, Conclude Sample 1 <> Sample 2")]
        public void Two_sided_conclusions(bool inside, string expected)
        {
            Assert.Equal(expected, HT.get_2_Sided_String(inside));
            Assert.Equal(expected, HT.get_Two_Sided_String(inside));
            Assert.Equal(expected, HT.get_Gehan_2_Sided_String(inside));
            Assert.Equal(expected, HT.get_Form_3_Sample1_Sample2_String(inside));
            Assert.Equal(expected, HT.get___n8d4473e4bf74b4d5c275f4ac(inside));
        }
    }
}
