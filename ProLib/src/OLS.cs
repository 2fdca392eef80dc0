using System;

namespace ProLib
{
    /// <summary>
    /// Ordinary least squares with one predictor, y = b0 + b1 x. Vectors hold n values; the
    /// error terms use n - 2 degrees of freedom.
    /// </summary>
    public static partial class OLS
    {
        /// <summary>
        /// Least-squares slope and intercept of y on x (predictor first). Both are NaN when x has
        /// no spread or n &lt; 2.
        /// </summary>
        public static void OLS_Slope_Intercept(int n, double[] x, double[] y, out double slope, out double intercept)
        {
            double xbar = 0.0, ybar = 0.0, sxx = 0.0, sxy = 0.0;
            int i;

            slope = Double.NaN;
            intercept = Double.NaN;
            if (n < 2)
            {
                return;
            }

            for (i = 0; i < n; i++)
            {
                xbar += x[i];
                ybar += y[i];
            }
            xbar /= n;
            ybar /= n;

            for (i = 0; i < n; i++)
            {
                sxx += (x[i] - xbar) * (x[i] - xbar);
                sxy += (x[i] - xbar) * (y[i] - ybar);
            }
            if (sxx == 0.0)
            {
                return;
            }

            slope = sxy / sxx;
            intercept = ybar - slope * xbar;
        }

        /// <summary>
        /// {b0, b1}: intercept first, then slope.
        /// </summary>
        public static double[] get_OLS_Beta_Vector(int n, double[] y, double[] x)
        {
            OLS_Slope_Intercept(n, x, y, out double slope, out double intercept);
            return new double[] { intercept, slope };
        }

        public static double[] get_OLS_Y_Hat_Vector(int n, double slope, double intercept, double[] x)
        {
            double[] yhat = new double[n];
            for (int i = 0; i < n; i++)
            {
                yhat[i] = intercept + slope * x[i];
            }
            return yhat;
        }

        public static double[] get_OLS_Residuals_Vector(int n, double[] y, double[] yhat)
        {
            double[] resid = new double[n];
            for (int i = 0; i < n; i++)
            {
                resid[i] = y[i] - yhat[i];
            }
            return resid;
        }

        /// <summary>
        /// Error mean square SSE / (n - 2).
        /// </summary>
        public static double calc_OLS_MSE(int n, double[] y, double[] yhat)
        {
            if (n < 3)
            {
                return Double.NaN;
            }

            double sse = 0.0;
            for (int i = 0; i < n; i++)
            {
                sse += (y[i] - yhat[i]) * (y[i] - yhat[i]);
            }
            return sse / (n - 2);
        }

        /// <summary>
        /// Standard errors {s(b0), s(b1)}: sqrt(mse (1/n + xbar^2/Sxx)) and sqrt(mse/Sxx).
        /// </summary>
        public static double[] get_OLS_Stdv_Beta_Vector(int n, double mse, double[] x)
        {
            double sxx = calc_Sxx(n, x, out double xbar);
            return new double[]
            {
                System.Math.Sqrt(mse * (1.0 / n + xbar * xbar / sxx)),
                System.Math.Sqrt(mse / sxx)
            };
        }

        /// <summary>
        /// Residual variance: sum of squared residuals / (n - 2).
        /// </summary>
        public static double calc_OLS_Sigma2(int n, double[] residuals)
        {
            if (n < 3)
            {
                return Double.NaN;
            }

            double sse = 0.0;
            for (int i = 0; i < n; i++)
            {
                sse += residuals[i] * residuals[i];
            }
            return sse / (n - 2);
        }

        /// <summary>
        /// Residuals divided by the scale sqrt(sigma2).
        /// </summary>
        public static double[] get_OLS_Standardized_Residual_Vector(int n, double sigma2, double[] residuals)
        {
            double scale = System.Math.Sqrt(sigma2);
            double[] std = new double[n];
            for (int i = 0; i < n; i++)
            {
                std[i] = residuals[i] / scale;
            }
            return std;
        }

        /// <summary>
        /// ANOVA of the fit: [0] regression DOF (1), [1] error DOF (n-2), [2] total SS, [3] error
        /// SS, [4] regression SS, [5] regression MS, [6] error MS, [7] F, [8] p-value of F.
        /// </summary>
        public static double[] get_OLS_ANOVA_Table(int n, double[] y, double[] yhat)
        {
            double[] table = new double[9];
            double ybar = 0.0, sst = 0.0, sse = 0.0;
            int i;

            for (i = 0; i < n; i++)
            {
                ybar += y[i];
            }
            ybar /= n;
            for (i = 0; i < n; i++)
            {
                sst += (y[i] - ybar) * (y[i] - ybar);
                sse += (y[i] - yhat[i]) * (y[i] - yhat[i]);
            }

            table[0] = 1.0;
            table[1] = n - 2;
            table[2] = sst;
            table[3] = sse;
            table[4] = sst - sse;
            table[5] = table[4] / table[0];
            table[6] = sse / table[1];
            table[7] = table[5] / table[6];
            table[8] = Calc.calc_F_Distribution_Probability(table[7], table[0], table[1]);
            return table;
        }

        /// <summary>
        /// R-square = 1 - SSE/SST.
        /// </summary>
        public static double calc_OLS_R_Square(double ssError, double ssTotal)
        {
            return 1.0 - ssError / ssTotal;
        }

        /// <summary>
        /// Adjusted R-square = 1 - (SSE/(n-2)) / (SST/(n-1)).
        /// </summary>
        public static double calc_OLS_Adjusted_R_Square(int n, double ssError, double ssTotal)
        {
            return 1.0 - (ssError / (n - 2)) / (ssTotal / (n - 1));
        }

        public static double[] get_OLS_T_Value_For_Regression_Parameters_Vector(double[] beta, double[] sdBeta)
        {
            double[] t = new double[beta.Length];
            for (int i = 0; i < beta.Length; i++)
            {
                t[i] = beta[i] / sdBeta[i];
            }
            return t;
        }

        /// <summary>
        /// Two-sided p-values of t statistics with n - 2 degrees of freedom, P(|T| > |t|) =
        /// P(F(1, n-2) > t^2).
        /// </summary>
        public static double[] get_OLS_P_Vector_For_T_Value_Vector(int n, double[] t)
        {
            double[] p = new double[t.Length];
            for (int i = 0; i < t.Length; i++)
            {
                p[i] = Calc.calc_F_Distribution_Probability(t[i] * t[i], 1.0, n - 2.0);
            }
            return p;
        }

        /// <summary>
        /// Working-Hotelling W = sqrt(2 F(cc; 2, n-2)). F with 2 numerator degrees of freedom has
        /// the closed-form upper quantile (v/2)(alpha^(-2/v) - 1), v = n - 2.
        /// </summary>
        public static double calc_W_Value(int n, double cc)
        {
            if (n < 3 || cc <= 0 || cc >= 1)
            {
                return Double.NaN;
            }

            double v = n - 2.0;
            double f = v / 2.0 * (System.Math.Pow(1.0 - cc, -2.0 / v) - 1.0);
            return System.Math.Sqrt(2.0 * f);
        }

        /// <summary>
        /// Columns: observation number, Y, Yhat, residual, residual/scale.
        /// </summary>
        public static double[,] get_OLS_Regression_Matrix(int n, double[] y, double[] yhat, double[] resid, double[] stdResid)
        {
            double[,] m = new double[n, 5];
            for (int i = 0; i < n; i++)
            {
                m[i, 0] = i + 1;
                m[i, 1] = y[i];
                m[i, 2] = yhat[i];
                m[i, 3] = resid[i];
                m[i, 4] = stdResid[i];
            }
            return m;
        }

        /// <summary>
        /// Columns: observation number, Y, Yhat, residual.
        /// </summary>
        public static double[,] get_Reduced_OLS_Regression_Matrix(int n, double[] y, double[] yhat, double[] resid)
        {
            double[,] m = new double[n, 4];
            for (int i = 0; i < n; i++)
            {
                m[i, 0] = i + 1;
                m[i, 1] = y[i];
                m[i, 2] = yhat[i];
                m[i, 3] = resid[i];
            }
            return m;
        }

        /// <summary>
        /// Sum of squared deviations of x from its mean.
        /// </summary>
        internal static double calc_Sxx(int n, double[] x, out double xbar)
        {
            int i;
            double sxx = 0.0;
            xbar = 0.0;
            for (i = 0; i < n; i++)
            {
                xbar += x[i];
            }
            xbar /= n;
            for (i = 0; i < n; i++)
            {
                sxx += (x[i] - xbar) * (x[i] - xbar);
            }
            return sxx;
        }
    }
}
