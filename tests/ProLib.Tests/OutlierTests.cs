using ProLib;
using Xunit;

namespace ProLib.Tests
{
    public class OutlierTests
    {
        // n = 10 with 15.9 far above the rest. Dixon r11 (by hand):
        //   high (15.9 - 12.2) / (15.9 - 10.5) = 0.685185..., above the 1 % value 0.597;
        //   low  (10.5 - 10.2) / (12.2 - 10.2) = 0.15, below the 10 % value 0.409.
        static readonly double[] Dixon10 = { 11.3, 10.9, 15.9, 11.1, 10.2, 12.0, 11.4, 10.5, 12.2, 11.8 };

        [Fact]
        public void Dixon_flags_the_high_outlier_only()
        {
            double[] asc = (double[])Dixon10.Clone();
            System.Array.Sort(asc);
            Assert.Equal(3.7 / 5.4, UOut.calc_Dixon_Test_High_Values(10, asc), 10);
            Assert.Equal(0.15, UOut.calc_Dixon_Test_Low_Values(10, asc), 10);
            foreach (double cc in new[] { 0.90, 0.95, 0.99 })
            {
                Assert.False(UOut.do_Dixon_Test(Dixon10, cc, true));
                Assert.True(UOut.do_Dixon_Test(Dixon10, cc, false));
            }
        }

        // Ratio families by n (ascending 1..n with the top value replaced by 2n; by hand):
        //   n 5  r10 (10 - 4)/(10 - 1)   = 0.6666...
        //   n 9  r11 (18 - 8)/(18 - 2)   = 0.625
        //   n 12 r21 (24 - 10)/(24 - 2)  = 0.6363...
        //   n 20 r22 (40 - 18)/(40 - 3)  = 0.5945...
        // and the Dixon (1953) table values at 95 % (EPA QA/G-9S Table A-3): .642 .512 .546 .450.
        [Theory]
        [InlineData(5, 6.0 / 9.0, 0.642)]
        [InlineData(9, 10.0 / 16.0, 0.512)]
        [InlineData(12, 14.0 / 22.0, 0.546)]
        [InlineData(20, 22.0 / 37.0, 0.450)]
        public void Dixon_ratio_and_table_by_sample_size(int n, double ratio, double crit95)
        {
            double[] asc = new double[n];
            for (int i = 0; i < n; i++) asc[i] = i + 1;
            asc[n - 1] = 2 * n;
            Assert.Equal(ratio, UOut.calc_Dixon_Test_High_Values(n, asc), 10);
            Assert.Equal(crit95, UOut.get_Dixon_Test_Critical_Value(n, 0.95), 10);
        }

        // 28 values near 20 plus 35.0 and 31.5 (rows 29, 30). Generalized ESD computed with numpy
        // and scipy t.ppf (Rosner 1983 lambda_i, i = 1..3):
        //   step 1: mean 20.953333, sd 4.067680, 35.0 (obs 29), R 3.453238, l05 2.908473, l01 3.236078
        //   step 2: mean 20.468966, sd 3.138028, 31.5 (obs 30), R 3.515277, l05 2.892705, l01 3.217918
        //   step 3: mean 20.075,    sd 2.354605, 26.6 (obs 10), R 2.771165, l05 2.876209, l01 3.198851
        static readonly double[] Rosner30 = { 24.1, 14.9, 20.8, 18.9, 19.1, 19.6, 16.0, 19.5, 18.3, 26.6, 20.5, 19.3, 19.4, 18.7, 17.9, 19.2, 21.0, 19.5, 21.9, 19.6, 20.0, 23.1, 21.1, 19.0, 19.6, 21.1, 23.9, 19.5, 35.0, 31.5 };

        [Fact]
        public void Rosner_finds_the_two_outliers()
        {
            double[,] rows = UOut.calc_Rosner_Suspected_Outlier_Values(30, 3, Rosner30);
            Assert.Equal(20.953333333333333, rows[0, 0], 6);
            Assert.Equal(4.067680295758966, rows[0, 1], 6);
            Assert.Equal(35.0, rows[0, 2]);
            Assert.Equal(29.0, rows[0, 3]);
            Assert.Equal(31.5, rows[1, 2]);
            Assert.Equal(30.0, rows[1, 3]);
            Assert.Equal(26.6, rows[2, 2]);
            Assert.Equal(10.0, rows[2, 3]);

            double[] r = UOut.calc_Rosner_Test_Values(30, 3, Rosner30);
            Assert.Equal(3.453237630624994, r[0], 6);
            Assert.Equal(3.5152765213990356, r[1], 6);
            Assert.Equal(2.771164949640339, r[2], 6);

            Assert.Equal(new[] { true, true, false }, UOut.calc_Rosner_Test(Rosner30, 0.95, 3));
            Assert.Equal(new[] { true, true, false }, UOut.calc_Rosner_Test(Rosner30, 0.99, 3));
        }

        [Theory]
        [InlineData(1, 2.9084730597409614, 3.2360783014308705)]
        [InlineData(2, 2.89270471122897, 3.2179177423299015)]
        [InlineData(3, 2.8762091343375746, 3.198850919940487)]
        public void Rosner_critical_values(int step, double l05, double l01)
        {
            Assert.Equal(l05, UOut.get_R95(30, step), 5);
            Assert.Equal(l01, UOut.get_R99(30, step), 5);
        }
    }
}
