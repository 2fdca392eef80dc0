using System;
using ProLib;
using Xunit;

namespace ProLib.Tests
{
    // H_Stat: Land's H for the lognormal-mean UCL exp(ybar + s^2/2 + s H / sqrt(n - 1)).
    public class LandHTests
    {
        // Published values, Land (1975) tables as reproduced in Gilbert (1987), s_y = 0.10:
        //   H_0.95: n=3 2.750, n=5 2.035, n=10 1.802, n=101 1.670;  H_0.90: n=3 1.686
        [Theory]
        [InlineData(3, 0.95, 2.750)]
        [InlineData(5, 0.95, 2.035)]
        [InlineData(10, 0.95, 1.802)]
        [InlineData(101, 0.95, 1.670)]
        [InlineData(3, 0.90, 1.686)]
        public void H_matches_Lands_published_table(int n, double cc, double h)
        {
            Assert.Equal(h, H_Stat.calc_H_Value(n, cc, 0.1), 3);
        }

        // Independent computation of the same conditional test in Python (scipy.integrate.quad
        // over t of exp(-n t/2)(v - n t^2)^((n-3)/2), scipy.optimize.brentq for theta):
        //   (10, .95, 1.0) 3.1025748685438304   (101, .95, 10) 14.259643698618973
        //   (1001, .90, 3) 3.1361594444599024   (21, .99, 0.5) 3.063516234613284
        [Theory]
        [InlineData(10, 0.95, 1.0, 3.1025748685438304)]
        [InlineData(101, 0.95, 10.0, 14.259643698618973)]
        [InlineData(1001, 0.90, 3.0, 3.1361594444599024)]
        [InlineData(21, 0.99, 0.5, 3.063516234613284)]
        public void H_matches_an_independent_quadrature(int n, double cc, double s, double h)
        {
            Assert.Equal(1.0, H_Stat.calc_H_Value(n, cc, s) / h, 8);
        }

        // KM H-UCL with n = 10, log mean 1, log sd 1 at 95%: exp(1 + 0.5 + 3.10257486854383/3)
        // = 12.606236134740664
        [Fact]
        public void Kaplan_Meier_H_UCL_uses_H()
        {
            Assert.Equal(12.606236134740664, KM.calc_Kaplan_Meier_H_UCL(10, 0.95, 1.0, 1.0), 7);
        }

        [Theory]
        [InlineData(2, 0.95, 1.0)]
        [InlineData(10, 1.0, 1.0)]
        [InlineData(10, 0.95, 0.0)]
        [InlineData(10, 0.95, double.NaN)]
        public void H_is_NaN_outside_its_domain(int n, double cc, double s)
        {
            Assert.True(double.IsNaN(H_Stat.calc_H_Value(n, cc, s)));
        }
    }
}
