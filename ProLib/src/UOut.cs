using System;

namespace ProLib
{
    /// <summary>
    /// Outlier tests: Dixon's extreme value test (3 to 25 values) and Rosner's generalized ESD
    /// test for up to k outliers.
    /// </summary>
    public static partial class UOut
    {
        // Dixon (1953) critical values for n = 3..25 (row n - 3), columns alpha = 0.10, 0.05,
        // 0.01; as in EPA QA/G-9S, Table A-3. The ratio is r10 for n 3-7, r11 for 8-10, r21 for
        // 11-13 and r22 for 14-25.
        private static readonly double[,] Dixon_Table = new double[,]
        {
            { .886, .941, .988 },   // 3
            { .679, .765, .889 },   // 4
            { .557, .642, .780 },   // 5
            { .482, .560, .698 },   // 6
            { .434, .507, .637 },   // 7
            { .479, .554, .683 },   // 8
            { .441, .512, .635 },   // 9
            { .409, .477, .597 },   // 10
            { .517, .576, .679 },   // 11
            { .490, .546, .642 },   // 12
            { .467, .521, .615 },   // 13
            { .492, .546, .641 },   // 14
            { .472, .525, .616 },   // 15
            { .454, .507, .595 },   // 16
            { .438, .490, .577 },   // 17
            { .424, .475, .561 },   // 18
            { .412, .462, .547 },   // 19
            { .401, .450, .535 },   // 20
            { .391, .440, .524 },   // 21
            { .382, .430, .514 },   // 22
            { .374, .421, .505 },   // 23
            { .367, .413, .497 },   // 24
            { .360, .406, .489 }    // 25
        };

        /// <summary>
        /// Dixon's ratio for the largest value of ascending data. Example for n = 5 (r10):
        /// (x5 - x4) / (x5 - x1).
        /// </summary>
        public static double calc_Dixon_Test_High_Values(int n, double[] ascending)
        {
            if (n < 3 || n > 25)
            {
                return Double.NaN;
            }

            double top = ascending[n - 1];
            if (n <= 7)
            {
                return (top - ascending[n - 2]) / (top - ascending[0]);
            }
            if (n <= 10)
            {
                return (top - ascending[n - 2]) / (top - ascending[1]);
            }
            if (n <= 13)
            {
                return (top - ascending[n - 3]) / (top - ascending[1]);
            }
            return (top - ascending[n - 3]) / (top - ascending[2]);
        }

        /// <summary>
        /// Dixon's ratio for the smallest value of ascending data. Example for n = 5 (r10):
        /// (x2 - x1) / (x5 - x1).
        /// </summary>
        public static double calc_Dixon_Test_Low_Values(int n, double[] ascending)
        {
            if (n < 3 || n > 25)
            {
                return Double.NaN;
            }

            double bottom = ascending[0];
            if (n <= 7)
            {
                return (ascending[1] - bottom) / (ascending[n - 1] - bottom);
            }
            if (n <= 10)
            {
                return (ascending[1] - bottom) / (ascending[n - 2] - bottom);
            }
            if (n <= 13)
            {
                return (ascending[2] - bottom) / (ascending[n - 2] - bottom);
            }
            return (ascending[2] - bottom) / (ascending[n - 3] - bottom);
        }

        /// <summary>
        /// Tabled critical value for n = 3..25 at cc 0.90, 0.95 or 0.99; NaN otherwise.
        /// </summary>
        public static double get_Dixon_Test_Critical_Value(int n, double cc)
        {
            int col;
            if (n < 3 || n > 25)
            {
                return Double.NaN;
            }

            if (System.Math.Abs(cc - 0.90) < 1e-9)
            {
                col = 0;
            }
            else if (System.Math.Abs(cc - 0.95) < 1e-9)
            {
                col = 1;
            }
            else if (System.Math.Abs(cc - 0.99) < 1e-9)
            {
                col = 2;
            }
            else
            {
                return Double.NaN;
            }

            return Dixon_Table[n - 3, col];
        }

        /// <summary>
        /// Dixon's test of the largest (upperTail) or smallest value of d. True means the value
        /// is not an outlier (the ratio does not exceed the critical value).
        /// </summary>
        public static bool do_Dixon_Test(double[] d, double cc, bool upperTail)
        {
            int n = d.Length;
            double[] ascending = new double[n];
            Array.Copy(d, ascending, n);
            Array.Sort(ascending);

            double stat = upperTail ? calc_Dixon_Test_High_Values(n, ascending) : calc_Dixon_Test_Low_Values(n, ascending);
            double crit = get_Dixon_Test_Critical_Value(n, cc);
            return !(stat > crit);
        }

        /// <summary>
        /// Rosner's removal steps: row i holds the mean and standard deviation of the values left
        /// after i removals, the value farthest from that mean, and its 1-based observation number
        /// in d.
        /// </summary>
        public static double[,] calc_Rosner_Suspected_Outlier_Values(int n, int k, double[] d)
        {
            double[,] rows = new double[k, 4];
            bool[] removed = new bool[n];

            for (int step = 0; step < k; step++)
            {
                int m = n - step;
                double sum = 0.0;
                for (int i = 0; i < n; i++)
                {
                    if (!removed[i])
                    {
                        sum += d[i];
                    }
                }
                double mean = sum / m;

                double ss = 0.0;
                int far = -1;
                for (int i = 0; i < n; i++)
                {
                    if (!removed[i])
                    {
                        ss += (d[i] - mean) * (d[i] - mean);
                        if (far < 0 || System.Math.Abs(d[i] - mean) > System.Math.Abs(d[far] - mean))
                        {
                            far = i;
                        }
                    }
                }

                rows[step, 0] = mean;
                rows[step, 1] = (m > 1) ? System.Math.Sqrt(ss / (m - 1)) : Double.NaN;
                if (far < 0)
                {
                    rows[step, 2] = Double.NaN;
                    rows[step, 3] = Double.NaN;
                    continue;
                }
                rows[step, 2] = d[far];
                rows[step, 3] = far + 1;
                removed[far] = true;
            }

            return rows;
        }

        /// <summary>
        /// Rosner's statistics R_i = |x_i - mean_i| / sd_i for the k removal steps.
        /// </summary>
        public static double[] calc_Rosner_Test_Values(int n, int k, double[] d)
        {
            double[,] rows = calc_Rosner_Suspected_Outlier_Values(n, k, d);
            double[] r = new double[k];
            for (int i = 0; i < k; i++)
            {
                r[i] = System.Math.Abs(rows[i, 2] - rows[i, 0]) / rows[i, 1];
            }
            return r;
        }

        /// <summary>
        /// Entry j tells whether step j + 1 is significant at cc: R > lambda(n, j + 1).
        /// </summary>
        public static bool[] calc_Rosner_Test(double[] d, double cc, int k)
        {
            int n = d.Length;
            double[] r = calc_Rosner_Test_Values(n, k, d);
            bool[] sig = new bool[k];
            for (int j = 0; j < k; j++)
            {
                sig[j] = r[j] > calc_Rosner_Critical_Value(n, j + 1, 1.0 - cc);
            }
            return sig;
        }

        /// <summary>
        /// Rosner's critical value at the 5% level for step 1, 2, ...
        /// </summary>
        public static double get_R95(int n, int step)
        {
            return calc_Rosner_Critical_Value(n, step, 0.05);
        }

        /// <summary>
        /// Rosner's critical value at the 1% level for step 1, 2, ...
        /// </summary>
        public static double get_R99(int n, int step)
        {
            return calc_Rosner_Critical_Value(n, step, 0.01);
        }

        /// <summary>
        /// lambda_i = (n-i) t / sqrt((n-i-1+t^2)(n-i+1)), t the Student t quantile with n-i-1
        /// degrees of freedom at 1 - alpha/(2(n-i+1)) (Rosner 1983), i = step. Step 1 is Grubbs'
        /// critical value for n values.
        /// </summary>
        private static double calc_Rosner_Critical_Value(int n, int step, double alpha)
        {
            int i = step;
            if (n - i - 1 < 1)
            {
                return Double.NaN;
            }

            double p = 1.0 - alpha / (2.0 * (n - i + 1));
            // T_Cutoff(m, p) has m - 1 degrees of freedom.
            double t = Calc.T_Cutoff(n - i, p);
            return (n - i) * t / System.Math.Sqrt((n - i - 1 + t * t) * (n - i + 1));
        }
    }
}
