// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class GOF {
	  public static object[] Strip_null_objects_from_object_vector(object[] v) => throw new NotImplementedException();
	  public static double calc_Censored_Data_QQ_Correlation_Coefficient(int n, double[] x, double[] y) => throw new NotImplementedException();
	  public static double calc_Censored_Data_QQ_Intercept(int n, double[] x, double[] y) => throw new NotImplementedException();
	  public static double calc_Censored_Data_QQ_Slope(int n, double[] x, double[] y) => throw new NotImplementedException();
	  public static double calc_Gamma_Correlation_Coefficient(int n, double[] d) => throw new NotImplementedException();
	  public static double calc_Gamma_Correlation_Coefficient_No_NDs(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Gamma_Correlation_Coefficient_ROS(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Gamma_Correlation_Coefficient_With_DL2(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Gamma_Correlation_Coefficient_With_NDs(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Gamma_QQ_Correlation_Coefficient(int n, double[] sortedY) => throw new NotImplementedException();
	  public static double calc_Gamma_QQ_Intercept(int n, double[] sortedY) => throw new NotImplementedException();
	  public static double calc_Gamma_QQ_Slope(int n, double[] sortedY) => throw new NotImplementedException();
	  public static double calc_Lognormal_Correlation_Coefficient(int n, double[] d) => throw new NotImplementedException();
	  public static double calc_Lognormal_Correlation_Coefficient_No_NDs(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Lognormal_Correlation_Coefficient_ROS(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Lognormal_Correlation_Coefficient_With_DL2(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Lognormal_Correlation_Coefficient_With_NDs(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Normal_Correlation_Coefficient(int n, double[] d) => throw new NotImplementedException();
	  public static double calc_Normal_Correlation_Coefficient_No_NDs(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Normal_Correlation_Coefficient_ROS(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Normal_Correlation_Coefficient_With_DL2(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Normal_Correlation_Coefficient_With_NDs(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Raw_QQ_Correlation_Coefficient(int n, double[] sortedY) => throw new NotImplementedException();
	  public static double calc_Raw_QQ_Intercept(int n, double[] sortedY) => throw new NotImplementedException();
	  public static double calc_Raw_QQ_Slope(int n, double[] sortedY) => throw new NotImplementedException();
	  public static double[] get_Fill_Full_QQ_Normal_X_Array(int n) => throw new NotImplementedException();
	  public static double[] get_Full_QQ_Gamma_X_Array(int n, double[] d) => throw new NotImplementedException();
	  public static double[] get_Full_QQ_Gamma_Y_Array(int n, double[] d) => throw new NotImplementedException();
	  public static double[] get_Full_QQ_Log_X_Array(int n) => throw new NotImplementedException();
	  public static double[] get_Full_QQ_Log_Y_Array(int n, double[] logData) => throw new NotImplementedException();
	  public static double[] get_Full_QQ_Normal_X_Array(int n) => throw new NotImplementedException();
	  public static double[] get_Full_QQ_Normal_Y_Array(int n, double[] d) => throw new NotImplementedException();
	  public static double[] get_Full_QQ_X_Array(int n) => throw new NotImplementedException();
	  public static double[] get_Full_QQ_Y_Array(int n, double[] d) => throw new NotImplementedException();
	  public static double[] get_WND_QQ_Exclude_NDs_Gamma_X_Array(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double[] get_WND_QQ_Exclude_NDs_Log_X_Array(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double[] get_WND_QQ_Gamma_X_Array(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double[] get_WND_QQ_Gamma_Y_Array(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double[] get_WND_QQ_Log_X_Array(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double[] get_WND_QQ_Log_Y_Array(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double[] get_WND_QQ_Normal_X_Array(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double[] get_WND_QQ_Normal_Y_Array(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static void Derive_Shapiro_Wilk(int n, double[] d, out double w, out double p) => throw new NotImplementedException();
	  public static double calc_Anderson_Darling_A_Square_Value(int n, double[] d) => throw new NotImplementedException();
	  public static double calc_Anderson_Darling_Critical_Value(int n, double cc, double k) => throw new NotImplementedException();
	  public static double calc_Kolmogorov_Smirnov_Critical_Value(int n, double cc, double k) => throw new NotImplementedException();
	  public static double calc_Kolmogorov_Smirnov_D_Value(int n, double[] d) => throw new NotImplementedException();
	  public static double calc_Lilliefors_Critical(int n, double cc) => throw new NotImplementedException();
	  public static double calc_Lilliefors_Test(int n, double[] d) => throw new NotImplementedException();
	  public static double calc_Shapiro_Wilk_Critical(int n, double cc) => throw new NotImplementedException();
	  public static double calc_Shapiro_Wilk_Test(int n, double[] d) => throw new NotImplementedException();
	}
}
