// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class OLS {
	  public static void OLS_Slope_Intercept(int n, double[] x, double[] y, out double slope, out double intercept) => throw new NotImplementedException();
	  public static double[] get_OLS_Beta_Vector(int n, double[] y, double[] x) => throw new NotImplementedException();
	  public static double[] get_OLS_Y_Hat_Vector(int n, double slope, double intercept, double[] x) => throw new NotImplementedException();
	  public static double[] get_OLS_Residuals_Vector(int n, double[] y, double[] yhat) => throw new NotImplementedException();
	  public static double calc_OLS_MSE(int n, double[] y, double[] yhat) => throw new NotImplementedException();
	  public static double[] get_OLS_Stdv_Beta_Vector(int n, double mse, double[] x) => throw new NotImplementedException();
	  public static double calc_OLS_Sigma2(int n, double[] residuals) => throw new NotImplementedException();
	  public static double[] get_OLS_Standardized_Residual_Vector(int n, double sigma2, double[] residuals) => throw new NotImplementedException();
	  public static double[] get_OLS_ANOVA_Table(int n, double[] y, double[] yhat) => throw new NotImplementedException();
	  public static double calc_OLS_R_Square(double ssError, double ssTotal) => throw new NotImplementedException();
	  public static double calc_OLS_Adjusted_R_Square(int n, double ssError, double ssTotal) => throw new NotImplementedException();
	  public static double[] get_OLS_T_Value_For_Regression_Parameters_Vector(double[] beta, double[] sdBeta) => throw new NotImplementedException();
	  public static double[] get_OLS_P_Vector_For_T_Value_Vector(int n, double[] t) => throw new NotImplementedException();
	  public static double calc_W_Value(int n, double cc) => throw new NotImplementedException();
	  public static double[,] get_OLS_Regression_Matrix(int n, double[] y, double[] yhat, double[] resid, double[] stdResid) => throw new NotImplementedException();
	  public static double[,] get_Reduced_OLS_Regression_Matrix(int n, double[] y, double[] yhat, double[] resid) => throw new NotImplementedException();
	}
}
