using System;
using ProLib;
using Xunit;

namespace ProLib.Tests
{
    // GStat. Expected values from numpy/scipy 1.17 for
    // D = [2.1, 3.4, 1.9, 5.6, 4.4, 3.3, 2.8, 6.1, 3.9, 4.0]:
    //   mean 3.75  var(ddof=1) 1.8694444444444445  std(ddof=1) 1.367276286799579
    //   var(ddof=0) 1.6825  std(ddof=0) 1.2971121771072847  sem 0.4323707257024282
    //   median 3.65  stats.skew(bias=False) 0.4231794806442333
    //   stats.kurtosis(bias=False) -0.44296024952507684  stats.gmean 3.522263903322116
    //   mean(log) 1.2591039372277557  std(log, ddof=1) 0.37995142658655084
    //   median(|x - 3.65|)/0.6745 1.1860637509266128  cv 0.36460700981322103
    public class DescriptiveStatisticsTests
    {
        static readonly double[] D = { 2.1, 3.4, 1.9, 5.6, 4.4, 3.3, 2.8, 6.1, 3.9, 4.0 };

        // The summary block of the reports: counts, extremes, mean, median, sd, se, cv.
        [Fact]
        public void Summary_statistics_match_numpy()
        {
            Assert.Equal(3.75, GStat.calc_Mean(10, D), 12);
            Assert.Equal(1.9, GStat.calc_Minimum(10, D));
            Assert.Equal(6.1, GStat.calc_Maximum(10, D));
            Assert.Equal(3.65, GStat.calc_Median(10, D), 12);
            Assert.Equal(1.8694444444444445, GStat.calc_Variance(10, D), 12);
            Assert.Equal(1.8694444444444445, GStat.calc_Variance(10, 3.75, D), 12);
            Assert.Equal(1.367276286799579, GStat.calc_Standard_Deviation(10, D), 12);
            Assert.Equal(1.367276286799579, GStat.calc_Standard_Deviation(GStat.calc_Variance(10, D)), 12);
            Assert.Equal(0.4323707257024282, GStat.calc_Standard_Error_of_the_Mean(10, D), 12);
            Assert.Equal(0.36460700981322103, GStat.calc_Coefficient_of_Variation(3.75, 1.367276286799579), 12);
            Assert.Equal(1.6825, GStat.calc_Biased_Variance(10, 3.75, D), 12);
            Assert.Equal(1.2971121771072847, GStat.calc_Biased_Standard_Deviation(10, D), 12);
        }

        // Median and percentiles sort a copy: the caller's array keeps its order.
        [Fact]
        public void Median_and_percentile_leave_the_input_unsorted()
        {
            double[] copy = (double[])D.Clone();
            Assert.Equal(5.65, GStat.calc_Percentile(10, 0.90, copy), 12);   // np.percentile(D, 90)
            Assert.Equal(2.925, GStat.calc_Percentile(10, 0.25, copy), 12);  // np.percentile(D, 25)
            GStat.calc_Median(10, copy);
            Assert.Equal(D, copy);
            Assert.Equal(2.5, GStat.calc_Median(4, new double[] { 4, 1, 3, 2 }), 12);
        }

        [Fact]
        public void Shape_statistics_match_scipy()
        {
            Assert.Equal(0.4231794806442333, GStat.calc_Skewness(10, D), 12);
            Assert.Equal(0.4231794806442333, GStat.calc_Skewness(10, 3.75, 1.367276286799579, D), 12);
            Assert.Equal(-0.44296024952507684, GStat.calc_Kurtosis(10, D), 12);
            Assert.Equal(-0.44296024952507684, GStat.calc_Kurtosis(10, 3.75, 1.367276286799579, D), 12);
            Assert.Equal(1.1860637509266128, GStat.calc_MAD_6745(10, 3.65, D), 12);
        }

        [Fact]
        public void Log_scale_statistics_match_scipy()
        {
            Assert.Equal(3.522263903322116, GStat.calc_Geometric_Mean(10, D), 12);
            Assert.Equal(1.2591039372277557, GStat.calc_Meanx(10, D), 12);
            Assert.Equal(0.37995142658655084, GStat.calc_Stdvx(10, D), 12);
        }

        // Too few values: mean needs 1, variance 2, skewness 3, kurtosis 4 (and sd > 0).
        [Fact]
        public void Statistics_are_NaN_when_n_is_too_small()
        {
            Assert.True(double.IsNaN(GStat.calc_Mean(0, D)));
            Assert.True(double.IsNaN(GStat.calc_Variance(1, D)));
            Assert.True(double.IsNaN(GStat.calc_Skewness(2, D)));
            Assert.True(double.IsNaN(GStat.calc_Kurtosis(3, D)));
            Assert.True(double.IsNaN(GStat.calc_Skewness(3, new double[] { 2, 2, 2 })));
            Assert.True(double.IsNaN(GStat.calc_Meanx(2, new double[] { 2, -1 })));
        }
    }
}
