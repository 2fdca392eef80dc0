using System;

namespace ProLib
{
    /// <summary>
    /// Tables and graph helpers for the simple OLS regression report.
    /// </summary>
    public static partial class REG
    {
        /// <summary>
        /// Estimates table, one row per parameter (Intercept, then names[0..p-2]). The first
        /// string array is the column headers (reportCols of them, the first over the row names),
        /// the second the row headers; table holds reportCols - 1 values per row with the p-value
        /// last. LCL/UCL columns are included when those vectors are given.
        /// </summary>
        public static void Derive_Regression_Estimates_Table(int p, double[] beta, double[] sdBeta, double[] tValues, double[] pValues, double[] lcl, double[] ucl, string[] names, out int reportCols, out string[] colHeaders, out string[] rowHeaders, out double[,] table)
        {
            int i, c;
            bool limits = (lcl != null && ucl != null);
            reportCols = limits ? 7 : 5;

            colHeaders = limits
                ? new string[] { "Parameter", "Estimates", "Std Error", "LCL", "UCL", "T-values", "p-values" }
                : new string[] { "Parameter", "Estimates", "Std Error", "T-values", "p-values" };

            rowHeaders = new string[p];
            rowHeaders[0] = "Intercept";
            for (i = 1; i < p; i++)
            {
                rowHeaders[i] = names[i - 1];
            }

            table = new double[p, reportCols - 1];
            for (i = 0; i < p; i++)
            {
                c = 0;
                table[i, c++] = beta[i];
                table[i, c++] = sdBeta[i];
                if (limits)
                {
                    table[i, c++] = lcl[i];
                    table[i, c++] = ucl[i];
                }
                table[i, c++] = tValues[i];
                table[i, c] = pValues[i];
            }
        }

        /// <summary>
        /// Clips y = intercept + slope x to the box [minX, maxX] x [minY, maxY]. Returns false
        /// when the line misses the box; the outs are the ends of the visible segment, in the order
        /// of GraphLib.Fit_Line_To_Data (x1, x2, y1, y2).
        /// </summary>
        public static bool Fit_Regression_Line(double minX, double maxX, double minY, double maxY, double slope, double intercept, out double x1, out double x2, out double y1, out double y2)
        {
            x1 = minX;
            x2 = maxX;
            y1 = intercept + slope * minX;
            y2 = intercept + slope * maxX;

            if (Double.IsNaN(slope) || Double.IsNaN(intercept))
            {
                return false;
            }

            if (slope == 0.0)
            {
                return (intercept >= minY && intercept <= maxY);
            }

            // Move each end onto the box where the line leaves it vertically.
            double lo = System.Math.Min(y1, y2);
            double hi = System.Math.Max(y1, y2);
            if (hi < minY || lo > maxY)
            {
                return false;
            }

            if (y1 < minY) { y1 = minY; x1 = (minY - intercept) / slope; }
            if (y1 > maxY) { y1 = maxY; x1 = (maxY - intercept) / slope; }
            if (y2 < minY) { y2 = minY; x2 = (minY - intercept) / slope; }
            if (y2 > maxY) { y2 = maxY; x2 = (maxY - intercept) / slope; }
            return true;
        }

        // The band helpers take the fitted segment as passed by the regression report: first X,
        // second X, first Y, second Y (the Fit_Line_To_Data out order), then the same four for the
        // range to draw over. Each returns the curve yhat -/+ W s over that range.

        public static void Fit_Lower_Limit_For_Confidence_Band(int n, double x1, double x2, double y1, double y2, double bx1, double bx2, double by1, double by2, double mse, double w, double[] x, out double[] px, out double[] py, out bool ok)
        {
            get_Band(n, x1, x2, y1, y2, bx1, bx2, mse, w, x, -1.0, 0.0, out px, out py, out ok);
        }

        public static void Fit_Upper_Limit_For_Confidence_Band(int n, double x1, double x2, double y1, double y2, double bx1, double bx2, double by1, double by2, double mse, double w, double[] x, out double[] px, out double[] py, out bool ok)
        {
            get_Band(n, x1, x2, y1, y2, bx1, bx2, mse, w, x, 1.0, 0.0, out px, out py, out ok);
        }

        public static void Fit_Lower_Limit_For_Prediction_Band(int n, double x1, double x2, double y1, double y2, double bx1, double bx2, double by1, double by2, double mse, double w, double[] x, out double[] px, out double[] py, out bool ok)
        {
            get_Band(n, x1, x2, y1, y2, bx1, bx2, mse, w, x, -1.0, 1.0, out px, out py, out ok);
        }

        public static void Fit_Upper_Limit_For_Prediction_Band(int n, double x1, double x2, double y1, double y2, double bx1, double bx2, double by1, double by2, double mse, double w, double[] x, out double[] px, out double[] py, out bool ok)
        {
            get_Band(n, x1, x2, y1, y2, bx1, bx2, mse, w, x, 1.0, 1.0, out px, out py, out ok);
        }

        /// <summary>
        /// Points of yhat + sign W sqrt(mse (extra + 1/n + (x - xbar)^2/Sxx)) at 50 x values from
        /// fromX to toX; extra is 0 for the confidence band and 1 for the prediction band.
        /// </summary>
        private static void get_Band(int n, double x1, double x2, double y1, double y2, double fromX, double toX, double mse, double w, double[] x, double sign, double extra, out double[] px, out double[] py, out bool ok)
        {
            const int points = 50;
            px = new double[points];
            py = new double[points];

            double sxx = OLS.calc_Sxx(n, x, out double xbar);
            ok = !(n < 3 || sxx <= 0.0 || x2 == x1 || Double.IsNaN(mse) || Double.IsNaN(w));

            double slope = (y2 - y1) / (x2 - x1);
            for (int i = 0; i < points; i++)
            {
                double xi = fromX + (toX - fromX) * i / (points - 1.0);
                double yhat = y1 + slope * (xi - x1);
                double s = System.Math.Sqrt(mse * (extra + 1.0 / n + (xi - xbar) * (xi - xbar) / sxx));
                px[i] = xi;
                py[i] = ok ? yhat + sign * w * s : Double.NaN;
            }
        }

        /// <summary>
        /// Pearson's correlation of x and y.
        /// </summary>
        public static double calc_Classical_Correlation_Coefficient(int n, double[] x, double[] y)
        {
            double sxx = OLS.calc_Sxx(n, x, out double xbar);
            double syy = OLS.calc_Sxx(n, y, out double ybar);
            double sxy = 0.0;
            for (int i = 0; i < n; i++)
            {
                sxy += (x[i] - xbar) * (y[i] - ybar);
            }
            return sxy / System.Math.Sqrt(sxx * syy);
        }

        /// <summary>
        /// r = sign(slope) sqrt(R-square).
        /// </summary>
        public static double calc_Coefficient_Of_Correlation(double slope, double rSquare)
        {
            return System.Math.Sign(slope) * System.Math.Sqrt(rSquare);
        }

        /// <summary>
        /// Per observation: number, X, Y, Yhat, s(Yhat), s(pred), LCL, UCL, LPL, UPL, residual;
        /// two-sided limits at cc with t on n - 2 degrees of freedom.
        /// </summary>
        public static double[,] get_Estimates_Inference_Table_With_Xvector(int n, double cc, double[] y, double[] yhat, double[] x)
        {
            double[,] m = new double[n, 11];
            double mse = OLS.calc_OLS_MSE(n, y, yhat);
            double sxx = OLS.calc_Sxx(n, x, out double xbar);
            double t = Calc.Generic_T_Cutoff(cc, n - 2);

            for (int i = 0; i < n; i++)
            {
                double h = 1.0 / n + (x[i] - xbar) * (x[i] - xbar) / sxx;
                double sfit = System.Math.Sqrt(mse * h);
                double spred = System.Math.Sqrt(mse * (1.0 + h));
                m[i, 0] = i + 1;
                m[i, 1] = x[i];
                m[i, 2] = y[i];
                m[i, 3] = yhat[i];
                m[i, 4] = sfit;
                m[i, 5] = spred;
                m[i, 6] = yhat[i] - t * sfit;
                m[i, 7] = yhat[i] + t * sfit;
                m[i, 8] = yhat[i] - t * spred;
                m[i, 9] = yhat[i] + t * spred;
                m[i, 10] = y[i] - yhat[i];
            }
            return m;
        }
    }
}
