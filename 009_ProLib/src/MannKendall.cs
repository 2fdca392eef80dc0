// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class MannKendall {
	  public static double MK_Large_Sample_Critical_Value(double cc) => throw new NotImplementedException();
	  public static void Mann_Kendall_Complete_Analysis(int n, double[] d, double cc, out int trendResult, out long S, out double critValue, out double sdS, out double standardizedS, out double sdSNoTies, out double approxP) => throw new NotImplementedException();
	  public static void Mann_Kendall_Group_Analysis(int n, double[] d, double cc, out int S, out int trendResult, out double critValue, out double standardizedS, out double sdS, out double approxP, out double exactP) => throw new NotImplementedException();
	  public static double Mann_Kendall_Value(int n, int S) => throw new NotImplementedException();
	  public static double calc_SD_of_S(int n, int[] ties) => throw new NotImplementedException();
	  public static long calc_S_Value(int n, double[] d, out int[] ties) => throw new NotImplementedException();
	  public static double calc_Standardized_S_Value(long S, double sdS) => throw new NotImplementedException();
	}
}
