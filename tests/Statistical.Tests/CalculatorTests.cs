using System.Reflection;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Statistical;
using Xunit;

namespace Statistical.Tests
{
    // The statistics of chart series, fed from a chart data store without a chart (new Chart() is
    // refused on this machine), through the calculators Statistics builds on each data change.
    public class CalculatorTests
    {
        // Series 0: 2, 4, 4, 4, 5, 5, 7, 9 (its 9th point hidden); series 1: 1, 3, NaN, 2, 5, 4, 6, 8, 7.
        static CalculatorMulti Analyse(bool sampleData)
        {
            double[] s0 = { 2, 4, 4, 4, 5, 5, 7, 9 };
            double[] s1 = { 1, 3, double.NaN, 2, 5, 4, 6, 8, 7 };
            DataValues data = new DataValues();
            for (int i = 0; i < s1.Length; i++)
                data.Y[1, i] = s1[i];
            for (int i = 0; i < s0.Length; i++)
                data.Y[0, i] = s0[i];
            return Analyse(data, sampleData);
        }

        static CalculatorMulti Analyse(DataValues data, bool sampleData)
        {
            CalculatorMulti multi = new CalculatorMulti();
            typeof(CalculatorMulti).GetMethod("Analyse", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(multi, new object[] { data, sampleData, false });
            return multi;
        }

        // numpy/scipy on 2, 4, 4, 4, 5, 5, 7, 9: mean 5, var(ddof=1) 4.571428571, std(ddof=1)
        // 2.138089935, median 4.5, percentile 25/75 = 4 / 5.5, mode 4, std/sqrt(8) 0.755928946,
        // std/mean 0.427617987, stats.skew(bias=False) 0.818487553, stats.kurtosis(bias=False) 0.940625.
        [Theory]
        [InlineData(Analysis.N, 8)]
        [InlineData(Analysis.Sum, 40)]
        [InlineData(Analysis.Mean, 5)]
        [InlineData(Analysis.Min, 2)]
        [InlineData(Analysis.Max, 9)]
        [InlineData(Analysis.Range, 7)]
        [InlineData(Analysis.Median, 4.5)]
        [InlineData(Analysis.Mode, 4)]
        [InlineData(Analysis.LowerQuartile, 4)]
        [InlineData(Analysis.UpperQuartile, 5.5)]
        [InlineData(Analysis.IQR, 1.5)]
        [InlineData(Analysis.Variance, 4.571428571)]
        [InlineData(Analysis.StandardDeviation, 2.138089935)]
        [InlineData(Analysis.StandardError, 0.755928946)]
        [InlineData(Analysis.CoefficientOfVariation, 0.427617987)]
        [InlineData(Analysis.Skewness, 0.818487553)]
        [InlineData(Analysis.Kurtosis, 0.940625)]
        public void SampleStatistics_OfASeries_SkipHiddenPoints(Analysis analysis, double expected)
        {
            Assert.Equal(expected, Analyse(true)[0].Get(analysis), 8);
        }

        // Population forms (divide by N): np.var 4, stats.skew 0.65625, stats.kurtosis -0.21875.
        [Theory]
        [InlineData(Analysis.Variance, 4)]
        [InlineData(Analysis.StandardDeviation, 2)]
        [InlineData(Analysis.Skewness, 0.65625)]
        [InlineData(Analysis.Kurtosis, -0.21875)]
        public void PopulationStatistics_DivideByN(Analysis analysis, double expected)
        {
            Assert.Equal(expected, Analyse(false)[0].Get(analysis), 8);
        }

        // Without X values the points sit at 1..8. scipy.stats.linregress(1..8, y): slope
        // 0.809523810, intercept 1.357142857, r 0.927426034, p 0.000904355 (so the t-test passes
        // with 1 - p = 0.999095645); residual sum of squares 4.476190476, its mean square over 6
        // degrees of freedom 0.746031746, F = 36.893617021; np.cov(x, y)[0, 1] = 4.857142857.
        [Fact]
        public void Regression_OnPointPositions()
        {
            Calculator calc = Analyse(true)[0];
            Assert.Equal(0.809523810, calc.Get(Analysis.LinearRegressionM), 8);
            Assert.Equal(1.357142857, calc.Get(Analysis.LinearRegressionB), 8);
            Assert.Equal(0.927426034, calc.Get(Analysis.PearsonCorrelationCoefficient), 8);
            Assert.Equal(0.860119048, calc.Get(Analysis.CoefficientOfDetermination), 8);
            Assert.Equal(4.476190476, calc.Get(Analysis.SSE), 8);
            Assert.Equal(0.746031746, calc.Get(Analysis.MSE), 8);
            Assert.Equal(36.893617021, calc.Get(Analysis.LinearRegressionF), 7);
            Assert.Equal(4.857142857, calc.Get(Analysis.Covariance), 8);
            Assert.Equal(1.357142857 + 0.809523810 * 10, calc.CalculateRegression(10), 7);
            Assert.Equal(0.999095645, calc.PerformTest(Test.RegressionTTest), 6);
            Assert.Equal(0.999095645, calc.PerformTest(Test.RegressionFTest), 6);
            Assert.True(calc.PerformTest(Test.RegressionTTest, 0.95));
        }

        // By hand, mean 5 and standard deviation 2.138089935: Cp = (11 - -1) / (6 * 2.138089935)
        // = 0.935414347 = Cpk (both limits 6 from the mean) = Pp. With Sigma 1.5 Cp becomes
        // 12 / 9 = 1.333333333 and Pp stays. With only USL 9, Cpk = 4 / (3 * 2.138089935) = 0.623609564.
        // Unset limits give NaN.
        [Fact]
        public void Capability_AgainstTheSpecificationLimits()
        {
            Calculator calc = Analyse(true)[0];
            Assert.True(double.IsNaN(calc.Get(Analysis.Cp)));

            calc.Usl = 11;
            calc.Lsl = -1;
            Assert.Equal(0.935414347, calc.Get(Analysis.Cp), 8);
            Assert.Equal(0.935414347, calc.Get(Analysis.Cpk), 8);

            calc.Sigma = 1.5;
            Assert.Equal(1.333333333, calc.Get(Analysis.Cp), 8);
            Assert.Equal(4.5, calc.Get(Analysis.Sigma3), 8);
            Assert.Equal(0.935414347, calc.Get(Analysis.Pp), 8);

            calc.Sigma = double.NaN;
            calc.Lsl = double.NaN;
            calc.Usl = 9;
            Assert.Equal(0.623609564, calc.Get(Analysis.Cpk), 8);
        }

        // Ten zeros then 10, with Sigma 1: mean 10/11, the zeros sit 0.909 below it, so points
        // 7, 8 and 9 close runs of 8 below the mean and point 10 is beyond 3 sigma: 4 violations
        // and the test fails. Alternating 1, -1 (mean 0, sd 1.054) breaks no rule and passes.
        [Theory]
        [InlineData(new double[] { 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 10 }, 1.0, 4, false)]
        [InlineData(new double[] { 1, -1, 1, -1, 1, -1, 1, -1, 1, -1 }, double.NaN, 0, true)]
        public void Weco_CountsRuleViolations(double[] values, double sigma, int violations, bool passes)
        {
            DataValues data = new DataValues();
            for (int i = 0; i < values.Length; i++)
                data.Y[0, i] = values[i];
            Calculator calc = Analyse(data, true)[0];
            calc.Sigma = sigma;
            Assert.Equal(violations, calc.Get(Analysis.Weco));
            Assert.Equal(passes, calc.PerformTest(Test.Weco, 0.95));
        }

        // scipy.stats.f_oneway(2 4 4 4 5 5 7 9, 1 3 2 5 4 6 8 7): F 0.189189189, 1 - p = 0.329777672;
        // means 5 and 4.5, overall min 1 and max 9.
        [Fact]
        public void Anova_AcrossTwoSeries()
        {
            CalculatorMulti multi = Analyse(true);
            Assert.Equal(2, multi.Count);
            Assert.Equal(8, multi[1].N);
            Assert.Equal(0.189189189, multi.Get(AnalysisMulti.AnovaF), 8);
            Assert.Equal(0.329777672, multi.PerformTest(TestMulti.AnovaF), 6);
            Assert.Equal(4.75, multi.Get(AnalysisMulti.OverallMean), 8);
            Assert.Equal(1, multi.Get(AnalysisMulti.OverallMin));
            Assert.Equal(9, multi.Get(AnalysisMulti.OverallMax));
        }

        // Series of 3 and 7 points (1 2 3 and 4..10): scipy.stats.f_oneway gives F 14 and
        // 1 - p = 0.994308170; the between-group sum of squares is 52.5 around the grand mean 5.5.
        [Fact]
        public void Anova_OnSeriesOfUnequalSize()
        {
            DataValues data = new DataValues();
            for (int i = 0; i < 7; i++)
                data.Y[1, i] = 4 + i;
            for (int i = 0; i < 3; i++)
                data.Y[0, i] = 1 + i;
            CalculatorMulti multi = Analyse(data, true);
            Assert.Equal(52.5, multi.Get(AnalysisMulti.AnovaSSTR), 8);
            Assert.Equal(14, multi.Get(AnalysisMulti.AnovaF), 8);
            Assert.Equal(0.994308170, multi.PerformTest(TestMulti.AnovaF), 6);
        }

        // Variances 0.118 and 125.7 differ (F test 1 - p > 0.95), so TTestMeans is the Welch test:
        // scipy.stats.ttest_ind(equal_var=False) t -0.153374893 on 7 (of 7.02) degrees of freedom,
        // stats.t.cdf 0.441215229.
        [Fact]
        public void TTestMeans_TakesWelchWhenVariancesDiffer()
        {
            double[] s0 = { 10, 10.5, 9.5, 10.2, 9.8, 10.1 };
            double[] s1 = { 0, 20, 5, 15, 8, 12, 30, -5 };
            DataValues data = new DataValues();
            for (int i = 0; i < s1.Length; i++)
                data.Y[1, i] = s1[i];
            for (int i = 0; i < s0.Length; i++)
                data.Y[0, i] = s0[i];
            CalculatorMulti multi = Analyse(data, true);
            Assert.True(multi.PerformTest(TestMulti.FTestEqual, 0.95));
            Assert.Equal(0.441215229, multi.PerformTest(TestMulti.TTestMeans), 6);
        }

        // By hand, pairs in series order, 2 4 4 4 5 5 7 9 less 1 3 2 5 4 6 8 7: differences
        // 1 1 2 -1 1 -1 -1 2, mean 0.5 and variance 12 / 7, so t = 0.5 / (sqrt(12 / 7) / sqrt(8))
        // = 1.080123450 on 7 degrees of freedom.
        [Fact]
        public void TTestMatched_UsesThePairDifferences()
        {
            double[] s0 = { 2, 4, 4, 4, 5, 5, 7, 9 };
            double[] s1 = { 1, 3, 2, 5, 4, 6, 8, 7 };
            DataValues data = new DataValues();
            for (int i = 0; i < s0.Length; i++)
            {
                data.Y[1, i] = s1[i];
                data.Y[0, i] = s0[i];
            }
            CalculatorMulti multi = Analyse(data, true);
            Assert.Equal(1.080123450, multi.Get(AnalysisMulti.MatchedSamplesT), 8);
            Assert.Equal(7, multi.Get(AnalysisMulti.MatchedSamplesDF));
        }

        // scipy.stats.f.pdf(1, 2, 2) = 0.25, f.pdf(2, 3, 5) = 0.142896391.
        [Fact]
        public void FDensity_MatchesTheFDistribution()
        {
            Assert.Equal(0.25, Distributions.F(1, 2, 2), 8);
            Assert.Equal(0.142896391, Distributions.F(2, 3, 5), 8);
        }

        // scipy.stats.f.ppf(0.95, 2, 20) = 3.492828477 lies above the first bracket end (10 * 2 / 20)^2 = 1.
        [Fact]
        public void InverseF_FindsAQuantileAboveTheFirstBracket()
        {
            Assert.Equal(3.492828477, Distributions.InverseCumulativeF(0.95, 2, 20), 5);
        }
    }
}
