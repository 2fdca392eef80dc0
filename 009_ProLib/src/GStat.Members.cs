// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class GStat {
	  public static double calc_CV(double mean, double sd) => throw new NotImplementedException();
	  public static double calc_Coefficient_of_Variation(double mean, double sd) => throw new NotImplementedException();
	  public static double calc_Geometric_Mean(int n, double[] d) => throw new NotImplementedException();
	  public static double calc_Kurtosis(int n, double[] d) => throw new NotImplementedException();
	  public static double calc_Kurtosis(int n, double mean, double sd, double[] d) => throw new NotImplementedException();
	  public static double calc_MAD_6745(int n, double median, double[] d) => throw new NotImplementedException();
	  public static double calc_Maximum_Nondetect(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Minimum_Nondetect(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Skewness(int n, double[] d) => throw new NotImplementedException();
	  public static double calc_Skewness(int n, double mean, double sd, double[] d) => throw new NotImplementedException();
	  public static double calc_Biased_Standard_Deviation(int n, double[] d) => throw new NotImplementedException();
	  public static double calc_Biased_Variance(int n, double m, double[] d) => throw new NotImplementedException();
	  public static int calc_Distinct_Count(int n, double[] d) => throw new NotImplementedException();
	  public static double calc_Maximum(int n, double[] d) => throw new NotImplementedException();
	  public static double calc_Minimum(int n, double[] d) => throw new NotImplementedException();
	  public static double calc_Mean(int n, double[] d) => throw new NotImplementedException();
	  public static double calc_Meanx(int n, double[] d) => throw new NotImplementedException();
	  public static double calc_Stdvx(int n, double[] d) => throw new NotImplementedException();
	  public static double calc_Median(int n, double[] d) => throw new NotImplementedException();
	  public static double calc_Percentile(int n, double p, double[] d) => throw new NotImplementedException();
	  public static double calc_Standard_Deviation(int n, double m, double[] d) => throw new NotImplementedException();
	  public static double calc_Standard_Deviation(int n, double[] d) => throw new NotImplementedException();
	  public static double calc_Standard_Deviation(double var) => throw new NotImplementedException();
	  public static double calc_Standard_Error_of_the_Mean(int n, double[] d) => throw new NotImplementedException();
	  public static double calc_Standard_Error_of_the_Mean(int n, double sd) => throw new NotImplementedException();
	  public static double calc_Variance(int n, double m, double[] d) => throw new NotImplementedException();
	  public static double calc_Variance(int n, double[] d) => throw new NotImplementedException();
	}
}
