/*
 * Builds the point pairs for probability plots of detected values only, under normal, gamma and
 * lognormal models. Each method counts the detects and returns null arrays when there are fewer
 * than four. Otherwise it walks the full ordered sample once, computing a model quantile for every
 * rank but keeping a point only where the detect flag is exactly 1.0. The x array holds model
 * quantiles and the y array holds the data, logged in the lognormal case. Labels are copied
 * alongside, so each point keeps its observation name and, in the second overload of each pair,
 * its group.
 */
using System;

namespace ProLib
{
    public class GOF_Exclude_NDs
    {
        /// <summary>
        /// On return nn is the detect count; when it is below 4 all arrays are null, and callers
        /// must check for that. Inputs must be sorted ascending and aligned index for index with at
        /// least n entries. j stays below nn as long as NDStat.get_Detect_Count counts exactly the
        /// entries equal to 1.0.
        /// </summary>
        public static void Normal(int n, double[] ordered_data, double[] ordered_detects, string[] obsStr,
                                  out int nn, out double[] xArray, out double[] yArray,
                                  out string[] ObsStr)
        {
            nn = NDStat.get_Detect_Count(n, ordered_detects);
            if (nn < 4)
            {
                xArray = yArray = null;
                ObsStr = null;
                return;
            }
            xArray = new double[nn];
            yArray = new double[nn];
            ObsStr = new string[nn];
            int i, j;
            double zed;
            // The quantile is computed before the detect test, using rank i among all n values.
            // Non-detects therefore still take up plotting positions, and each detect keeps its
            // place in the whole sample rather than among detects alone.
            for (i = j = 0; i < n; ++i)
            {
                // The position (n - k + 0.625)/(n + 0.25) falls as the rank k rises, so its
                // upper-tail quantile rises and pairs with data in ascending order; for n = 10,
                // i = 0 gives the quantile of 0.9634, about -1.79.
                zed = Calc.Normal_Quantile((n - (i + 1) + 0.625) / (n + 0.25));
                // Only an exact 1.0 counts as a detect; any other flag value is skipped.
                if (ordered_detects[i] == 1.0)
                {
                    xArray[j] = zed;
                    yArray[j] = ordered_data[i];
                    ObsStr[j] = obsStr[i];
                    ++j;
                }
            }
        }
        /// <summary>
        /// Same as the first Normal overload, with grpVec copied through index for index; on the
        /// early exit GrpVec is null as well.
        /// </summary>
        public static void Normal(int n, double[] ordered_data, double[] ordered_detects, string[] obsStr,
                                  string[] grpVec,
                                  out int nn, out double[] xArray, out double[] yArray,
                                  out string[] ObsStr, out string[] GrpVec)
        {
            nn = NDStat.get_Detect_Count(n, ordered_detects);
            if (nn < 4)
            {
                xArray = yArray = null;
                ObsStr = GrpVec = null;
                return;
            }
            xArray = new double[nn];
            yArray = new double[nn];
            ObsStr = new string[nn];
            GrpVec = new string[nn];
            int i, j;
            double zed;
            for (i = j = 0; i < n; ++i)
            {
                zed = Calc.Normal_Quantile((n - (i + 1) + 0.625) / (n + 0.25));
                if (ordered_detects[i] == 1.0)
                {
                    xArray[j] = zed;
                    yArray[j] = ordered_data[i];
                    ObsStr[j] = obsStr[i];
                    GrpVec[j] = grpVec[i];
                    ++j;
                }
            }
        }
        /// <summary>
        /// Fits the gamma model from the detected values alone, then turns each rank of the full
        /// sample into a model quantile. Besides the nn &lt; 4 exit, it returns null arrays when
        /// PsiHat is exactly zero.
        /// </summary>
        public static void Gamma(int n, double[] ordered_data, double[] ordered_detects, string[] obsStr,
                                 out int nn, out double[] xArray, out double[] yArray,
                                 out string[] ObsStr)
        {
            nn = NDStat.get_Detect_Count(n, ordered_detects);
            if (nn < 4)
            {
                xArray = yArray = null;
                ObsStr = null;
                return;
            }
            int i, j;
            double f, ArithMean = 0.0, SumLog = 0.0, Unbiased_Factor, A_Hat, K_Hat;
            // Only the first nn entries of detects are read. Their logs are summed, so a zero
            // detect makes SumLog -Infinity and a negative one makes it NaN.
            double[] detects = NDStat.get_Detection_Array(n, ordered_data, ordered_detects);
            for (i = 0; i < nn; ++i)
            {
                ArithMean += detects[i];
                SumLog += Math.Log(detects[i]);
            }
            /*
             * Initiailizatin of arrays
             */
            xArray = new double[nn];
            yArray = new double[nn];
            ObsStr = new string[nn];
            ArithMean /= nn;
            // PsiHat is the log of the mean minus the mean of the logs. For positive data it is
            // zero only when all detects are equal: detects 2, 2, 2, 2 give ln 2 - ln 2 = 0, which
            // leads to the null exit below.
            double PsiHat = Math.Log(ArithMean) - SumLog / nn;
            if (PsiHat == 0.0)
            {
                xArray = yArray = null;
                ObsStr = null;
                return;
            }
            A_Hat = GAM.calc_A_Hat(PsiHat);
            // With nn = 6 and A_Hat = 1.2 the factor is 0.5 * 1.2 + 2/18, about 0.711. K_Hat is
            // then the detect mean divided by that factor.
            Unbiased_Factor = ((double)nn - 3.0) / (double)nn * A_Hat + 2.0 / (3.0 * nn);
            K_Hat = ArithMean / Unbiased_Factor;
            for (i = j = 0; i < n; ++i)
            {
                // The probability (i + 0.5)/n again spans all n ranks; for n = 10 and i = 0 it is
                // 0.05. Twice the factor goes to Calc.Ppchi2, and its result is scaled by K_Hat/2
                // to give x.
                f = Calc.Ppchi2((i + 0.5) / n, 2.0 * Unbiased_Factor);
                if (ordered_detects[i] == 1.0)
                {
                    xArray[j] = K_Hat / 2.0 * f;
                    yArray[j] = ordered_data[i];
                    ObsStr[j] = obsStr[i];
                    ++j;
                }
            }
        }
        /// <summary>
        /// Mirror of the Gamma overload above, with group labels carried in GrpVec; every exit path
        /// sets GrpVec along with the other outputs.
        /// </summary>
        public static void Gamma(int n, double[] ordered_data, double[] ordered_detects, string[] obsStr,
                                 string[] grpVec,
                                 out int nn, out double[] xArray, out double[] yArray,
                                 out string[] ObsStr, out string[] GrpVec)
        {
            nn = NDStat.get_Detect_Count(n, ordered_detects);
            if (nn < 4)
            {
                xArray = yArray = null;
                ObsStr = null;
                GrpVec = null;
                return;
            }
            int i, j;
            double f, ArithMean = 0.0, SumLog = 0.0, Unbiased_Factor, A_Hat, K_Hat;
            double[] detects = NDStat.get_Detection_Array(n, ordered_data, ordered_detects);
            for (i = 0; i < nn; ++i)
            {
                ArithMean += detects[i];
                SumLog += Math.Log(detects[i]);
            }
            /*
             * Initiailizatin of arrays
             */
            xArray = new double[nn];
            yArray = new double[nn];
            ObsStr = new string[nn];
            GrpVec = new string[nn];
            ArithMean /= nn;
            double PsiHat = Math.Log(ArithMean) - SumLog / nn;
            if (PsiHat == 0.0)
            {
                xArray = yArray = null;
                ObsStr = null;
                GrpVec = null;
                return;
            }
            A_Hat = GAM.calc_A_Hat(PsiHat);
            Unbiased_Factor = ((double)nn - 3.0) / (double)nn * A_Hat + 2.0 / (3.0 * nn);
            K_Hat = ArithMean / Unbiased_Factor;
            for (i = j = 0; i < n; ++i)
            {
                f = Calc.Ppchi2((i + 0.5) / n, 2.0 * Unbiased_Factor);
                if (ordered_detects[i] == 1.0)
                {
                    xArray[j] = K_Hat / 2.0 * f;
                    yArray[j] = ordered_data[i];
                    ObsStr[j] = obsStr[i];
                    GrpVec[j] = grpVec[i];
                    ++j;
                }
            }
        }
        /// <summary>
        /// Same plotting positions and detect filtering as Normal; only y differs, being the
        /// natural log of each detect. Detected values must therefore be positive, or y holds
        /// -Infinity or NaN.
        /// </summary>
        public static void Lognormal(int n, double[] ordered_data, double[] ordered_detects, string[] obsStr,
                                     out int nn, out double[] xArray, out double[] yArray,
                                     out string[] ObsStr)
        {
            nn = NDStat.get_Detect_Count(n, ordered_detects);
            if (nn < 4)
            {
                xArray = yArray = null;
                ObsStr = null;
                return;
            }
            xArray = new double[nn];
            yArray = new double[nn];
            ObsStr = new string[nn];
            int i, j;
            double zed;
            for (i = j = 0; i < n; ++i)
            {
                zed = Calc.Normal_Quantile((n - (i + 1) + 0.625) / (n + 0.25));
                if (ordered_detects[i] == 1.0)
                {
                    xArray[j] = zed;
                    yArray[j] = Math.Log(ordered_data[i]);
                    ObsStr[j] = obsStr[i];
                    ++j;
                }
            }
        }
        /// <summary>
        /// Lognormal with group labels; grpVec is indexed by the same rank i as the data.
        /// </summary>
        public static void Lognormal(int n, double[] ordered_data, double[] ordered_detects, string[] obsStr,
                                     string[] grpVec,
                                     out int nn, out double[] xArray, out double[] yArray,
                                     out string[] ObsStr, out string[] GrpVec)
        {
            nn = NDStat.get_Detect_Count(n, ordered_detects);
            if (nn < 4)
            {
                xArray = yArray = null;
                ObsStr = GrpVec = null;
                return;
            }
            xArray = new double[nn];
            yArray = new double[nn];
            ObsStr = new string[nn];
            GrpVec = new string[nn];
            int i, j;
            double zed;
            for (i = j = 0; i < n; ++i)
            {
                zed = Calc.Normal_Quantile((n - (i + 1) + 0.625) / (n + 0.25));
                if (ordered_detects[i] == 1.0)
                {
                    xArray[j] = zed;
                    yArray[j] = Math.Log(ordered_data[i]);
                    ObsStr[j] = obsStr[i];
                    GrpVec[j] = grpVec[i];
                    ++j;
                }
            }
        }
    }
}
