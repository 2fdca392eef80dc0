// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class TBL {
	  public static double WSR(int n, int d) => throw new NotImplementedException();
	  public static double Wilcoxon_Signed_Rank_W_Stat(int n, double a) => throw new NotImplementedException();
	  public static double get_Quantile_Alpha_01(int n, int m) => throw new NotImplementedException();
	  public static double get_Quantile_Alpha_05(int n, int m) => throw new NotImplementedException();
	  public static double get_Quantile_Alpha_10(int n, int m) => throw new NotImplementedException();
	  public static int get_Quantile_K_01(int n, int m) => throw new NotImplementedException();
	  public static int get_Quantile_K_05(int n, int m) => throw new NotImplementedException();
	  public static int get_Quantile_K_10(int n, int m) => throw new NotImplementedException();
	  public static int get_Quantile_R_01(int n, int m) => throw new NotImplementedException();
	  public static int get_Quantile_R_05(int n, int m) => throw new NotImplementedException();
	  public static int get_Quantile_R_10(int n, int m) => throw new NotImplementedException();
	  public static int get_Sign_Lower(int n, double a) => throw new NotImplementedException();
	  public static int get_Sign_Upper(int n, double a) => throw new NotImplementedException();
	  public static double get_WMW_001_One_Sided_Critical_Value(int n, int m) => throw new NotImplementedException();
	  public static double get_WMW_005_One_Sided_Critical_Value(int n, int m) => throw new NotImplementedException();
	  public static double get_WMW_01_One_Sided_Critical_Value(int n, int m) => throw new NotImplementedException();
	  public static double get_WMW_025_One_Sided_Critical_Value(int n, int m) => throw new NotImplementedException();
	  public static double get_WMW_05_One_Sided_Critical_Value(int n, int m) => throw new NotImplementedException();
	  public static double get_WMW_1_One_Sided_Critical_Value(int n, int m) => throw new NotImplementedException();
	}
}
