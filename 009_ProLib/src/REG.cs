// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class REG {
	  public static void Derive_Regression_Estimates_Table(int p, double[] beta, double[] sdBeta, double[] tValues, double[] pValues, double[] lcl, double[] ucl, string[] names, out int reportCols, out string[] rowHeaders, out string[] colHeaders, out double[,] table) => throw new NotImplementedException();
	  public static void Fit_Lower_Limit_For_Confidence_Band(int n, double x1, double y1, double x2, double y2, double bx1, double by1, double bx2, double by2, double mse, double w, double[] x, out double[] px, out double[] py, out bool ok) => throw new NotImplementedException();
	  public static void Fit_Upper_Limit_For_Confidence_Band(int n, double x1, double y1, double x2, double y2, double bx1, double by1, double bx2, double by2, double mse, double w, double[] x, out double[] px, out double[] py, out bool ok) => throw new NotImplementedException();
	  public static void Fit_Lower_Limit_For_Prediction_Band(int n, double x1, double y1, double x2, double y2, double bx1, double by1, double bx2, double by2, double mse, double w, double[] x, out double[] px, out double[] py, out bool ok) => throw new NotImplementedException();
	  public static void Fit_Upper_Limit_For_Prediction_Band(int n, double x1, double y1, double x2, double y2, double bx1, double by1, double bx2, double by2, double mse, double w, double[] x, out double[] px, out double[] py, out bool ok) => throw new NotImplementedException();
	  public static bool Fit_Regression_Line(double minX, double maxX, double minY, double maxY, double slope, double intercept, out double x1, out double x2, out double y1, out double y2) => throw new NotImplementedException();
	  public static double calc_Classical_Correlation_Coefficient(int n, double[] x, double[] y) => throw new NotImplementedException();
	  public static double calc_Coefficient_Of_Correlation(double slope, double rSquare) => throw new NotImplementedException();
	  public static double[,] get_Estimates_Inference_Table_With_Xvector(int n, double cc, double[] y, double[] yhat, double[] x) => throw new NotImplementedException();
	}
}
