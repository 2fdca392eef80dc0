// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class NDStat {
	  public static int Nondetect_Distinct_Count(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Maximum_Detect(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Minimum_Detect(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Median_Detect(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Observed_Mean(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Observed_Variance(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double[] get_Non_Detect_Array(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static int Number_Non_Detects(double[] det) => throw new NotImplementedException();
	  public static double calc_Maximum_Nondetect(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Minimum_Nondetect(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static int get_Detect_Count(int n, double[] det) => throw new NotImplementedException();
	  public static int get_Nondetect_Count(int n, double[] det) => throw new NotImplementedException();
	  public static double[] get_Detect_Limits(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double[] get_Detection_Array(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static int get_Number_of_Censored(int n, double[] det) => throw new NotImplementedException();
	  public static double[] get_Rightmost_Uncensored_Array(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static int get_Rightmost_Uncensored_Count(int n, double[] d, double[] det) => throw new NotImplementedException();
	}
}
