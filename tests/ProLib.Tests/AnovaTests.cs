using System.Linq;
using ProLib;
using Xunit;

namespace ProLib.Tests
{
    public class AnovaTests
    {
        static void Flatten(double[][] groups, out string[] ids, out double[] d)
        {
            ids = groups.SelectMany((g, i) => g.Select(_ => ((char)('a' + i)).ToString())).ToArray();
            d = groups.SelectMany(g => g).ToArray();
        }

        // scipy.stats.f_oneway(a, b, c): F 31.843054621779878, p 4.6033274831242926e-05.
        [Fact]
        public void Classical_ANOVA_F_matches_scipy()
        {
            double[][] g = { new[] { 5.1, 4.8, 6.0, 5.5 }, new[] { 6.2, 7.1, 6.8, 7.4, 6.9 }, new[] { 4.0, 4.4, 3.9, 5.0 } };
            Flatten(g, out string[] ids, out double[] d);
            int n = d.Length;
            double grand = d.Average();
            double sst = ANOVA.calc_SSTotal(n, grand, d);
            double ssb = ANOVA.calc_SSBetween(3, g.Select(x => x.Length).ToArray(), grand, g.Select(x => x.Average()).ToArray());
            double[] a = ANOVA.get_Classical_ANOVA_Table_LorriRa(n, 3, sst, ssb);
            Assert.Equal(31.843054621779878, a[8], 8);
            Assert.Equal(4.6033274831242926e-05, a[9], 10);
            Assert.Equal(new[] { 2.0, 10.0, 12.0 }, new[] { a[3], a[4], a[5] });
            Assert.True(ANOVA.ANOVA_Test(ids, d));
        }

        // Groups with ties: scipy.stats.kruskal (tie-corrected) H 5.506478873239441,
        // p 0.06372110601806537; uncorrected H = 12/(N(N+1)) sum n_i (Rbar_i - (N+1)/2)^2 with
        // scipy.stats.rankdata = 5.370329670329672, chi2.sf(H, 2) = 0.068209949671316;
        // z of group a = -2.3145502494313788.
        [Fact]
        public void Kruskal_Wallis_H_matches_scipy()
        {
            double[][] g = { new double[] { 1, 2, 2, 3 }, new double[] { 3, 4, 4, 5, 6 }, new double[] { 2, 3, 7, 8 } };
            Flatten(g, out string[] ids, out double[] d);
            int n = d.Length;
            ANOVA.get_Nonparametric_ANOVA_Table(n, ids, d, out string[] groups, out int K, out int N, out int[] Ni,
                out int[] ties, out double meanRank, out double[] medians, out double[] meanRanks, out double[] z);
            Assert.Equal(new[] { "a", "b", "c" }, groups);
            Assert.Equal(3, K);
            Assert.Equal(new[] { 2.0, 4.0, 5.0 }, medians);
            Assert.Equal(-2.3145502494313788, z[0], 10);

            double h = ANOVA.Nonparametric_ANOVA_H_Stat(n, Ni, meanRank, meanRanks);
            double hAdj = ANOVA.Nonparametric_ANOVA_H_Adjusted_Stat(n, h, ties);
            Assert.Equal(5.370329670329672, h, 10);
            Assert.Equal(5.506478873239441, hAdj, 10);
            Assert.Equal(0.068209949671316, ANOVA.Nonparametric_ANOVA_H_P_Value_LorriRa(K, h), 6);
            Assert.Equal(0.06372110601806537, ANOVA.Nonparametric_ANOVA_H_P_Value_LorriRa(K, hAdj), 6);
        }

        // The report warns when a group has fewer than 3 observations.
        [Fact]
        public void ANOVA_Test_refuses_small_groups()
        {
            Assert.False(ANOVA.ANOVA_Test(new[] { "a", "a", "a", "b", "b" }, new double[] { 1, 2, 3, 4, 5 }));
        }
    }
}
