/*
 * Estimates a straight-line trend by the Theil-Sen method and a confidence interval for its slope.
 * Theil_Sen forms the slope of every pair of points, takes their median as the slope, and leaves
 * the slope vector sorted. C_Alpha and Theil_Sen_M_Values turn a normal quantile and the standard
 * deviation from SD_of_S into two fractional ranks. Theil_Sen_Slope_Confidence_Interval then reads
 * the sorted slopes at those ranks.
 */
using System;

namespace ProLib
{
    public class TheilSen
    {
        public static bool Theil_Sen(int n, double[] Events, double[] Values,
                                     out double Slope, out double Intercept, out double[] SlopeVec)
        {
            int i, j;
            int k = 0;
            double[] X = new double[n];
            double[] x = new double[n];
            // Counted in double so large n cannot overflow. n = 1000 gives 499,500 pairs and is
            // accepted; n = 1001 gives 500,500 and returns true with NaN outputs, so true signals
            // failure.
            double TotalNumberSlopes = (double)n * (n - 1.0) / 2.0;
            if (TotalNumberSlopes > 500000.0)
            {   // Too many slopes
                SlopeVec = null;
                Slope = double.NaN;
                Intercept = double.NaN;
                return true;
            }
            SlopeVec = new double[n * (n - 1) / 2];
            for (i = 0; i < n; ++i)
            {
                X[i] = Events[i];
                x[i] = Values[i];
            }
            Sort.dualsort(0, n - 1, X, x);
            for (i = 0; i < n; ++i)
            {
                for (j = i + 1; j < n; ++j)
                {
                    SlopeVec[k] = (x[j] - x[i]) / (X[j] - X[i]);
                    ++k;
                }
            }
            // k is re-read afterwards, so the median uses however many slopes this call keeps.
            SlopeVec = MatVec.get_Cleaned_Vector(SlopeVec);
            k = SlopeVec.Length;
            double MedianX = GStat.calc_Median(n, X);
            double MedianY = GStat.calc_Median(n, x);
            /*
             * Will use the median of the slopes
             */
            Slope = GStat.calc_Median(k, SlopeVec);
            Intercept = MedianY - Slope * MedianX;
            // Sorted ascending so the interval method can read order statistics directly by rank.
            Sort.bobsort(SlopeVec, 0, SlopeVec.Length - 1);
            return false;
        }
        public static double C_Alpha(double Alpha, double SD_S)
        {
            double Zed = Calc.Normal_Quantile(Alpha);
            return Zed * SD_S;
        }
        public static void Theil_Sen_M_Values(int n, double C_Alpha, out double M1, out double M2)
        {
            // Example: n = 10 gives N = 45 pairs, and C_Alpha = 10 gives M1 = 17.5 and M2 = 27.5.
            double N = (double)n * ((double)n - 1.0) / 2.0;
            M1 = (N - C_Alpha) / 2.0;
            M2 = (N + C_Alpha) / 2.0;
        }
        public static void Theil_Sen_Slope_Confidence_Interval(double M1, double M2, double[] SlopeVec,
                                                               out double LCL, out double UCL)
        {
            if (SlopeVec == null || SlopeVec.Length == 0 ||
                double.IsNaN(M1) || double.IsNaN(M2))
            {
                LCL = UCL = double.NaN;
                return;
            }
            // Ranks are one-based: M1 = 17.5 gives L1 = 16 and U1 = 17, so LCL = S[16] + 0.5 *
            // (S[17] - S[16]). Ranks past the end are clamped, making U equal L and the difference
            // zero.
            long L1 = (long)M1 - 1L;
            if (L1 < 0L)
            {
                L1 = 0L;
            }
            if (L1 >= SlopeVec.Length)
            {
                L1 = SlopeVec.Length - 1;
            }
            long U1 = L1 + 1L;
            if (U1 >= SlopeVec.Length)
            {
                U1 = L1;
            }
            double DiffL = SlopeVec[U1] - SlopeVec[L1];
            long L2 = (long)M2 - 1L;
            if (L2 >= SlopeVec.Length)
            {
                L2 = SlopeVec.Length - 1;
            }
            long U2 = L2 + 1L;
            if (U2 >= SlopeVec.Length)
            {
                U2 = L2;
            }
            double DiffU = SlopeVec[U2] - SlopeVec[L2];
            LCL = SlopeVec[L1] + (M1 - ((long)M1)) * DiffL;
            UCL = SlopeVec[L2] + (M2 - ((long)M2)) * DiffU;
        }
        public static double SD_of_S(int n, double[] data)
        {
            // Kept in long because n(n - 1)(2n + 5) outgrows int; n = 2000 gives about 1.6e10. For
            // n = 10 it is 2250, so with no ties the result is sqrt(125), about 11.18.
            long nCubed_minus_n = (long)n * (n - 1) * (2L * n + 5);
            int[] Ties = Calc.get_Ties_Vector(n, data);
            if (Ties == null)
            {   /*
             * no ties
             */
                return Math.Sqrt((double)nCubed_minus_n / 18.0);
            }
            int Number_of_distincts = Ties.Length;
            int tj;
            long sum = 0;
            // Each entry is a tie-group size t and subtracts t(t - 1)(2t + 5). A tied pair removes
            // 18, so n = 10 with one pair gives sqrt(124), about 11.14; a size of 1 removes
            // nothing.
            for (int j = 0; j < Number_of_distincts; ++j)
            {
                tj = Ties[j];
                sum += (long)tj * (tj - 1) * (2L * tj + 5);
            }
            /*
             * with ties
             */
            return Math.Sqrt(((double)nCubed_minus_n - (double)sum) / 18.0);
        }
    }
}
