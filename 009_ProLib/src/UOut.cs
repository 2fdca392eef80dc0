// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class UOut {
	  public static double calc_Dixon_Test_High_Values(int n, double[] ascending) => throw new NotImplementedException();
	  public static double calc_Dixon_Test_Low_Values(int n, double[] ascending) => throw new NotImplementedException();
	  public static double get_Dixon_Test_Critical_Value(int n, double cc) => throw new NotImplementedException();
	  public static bool do_Dixon_Test(double[] d, double cc, bool upperTail) => throw new NotImplementedException();
	  public static double[,] calc_Rosner_Suspected_Outlier_Values(int n, int k, double[] d) => throw new NotImplementedException();
	  public static double[] calc_Rosner_Test_Values(int n, int k, double[] d) => throw new NotImplementedException();
	  public static bool[] calc_Rosner_Test(double[] d, double cc, int k) => throw new NotImplementedException();
	  public static double get_R95(int n, int step) => throw new NotImplementedException();
	  public static double get_R99(int n, int step) => throw new NotImplementedException();
	}
}
