// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class ANOVA {
	  public static bool ANOVA_Test(string[] groupIds, double[] d) => throw new NotImplementedException();
	  public static double calc_SSTotal(int n, double grandMean, double[] d) => throw new NotImplementedException();
	  public static double calc_SSBetween(int k, int[] groupSizes, double grandMean, double[] groupMeans) => throw new NotImplementedException();
	  public static double[] get_Classical_ANOVA_Table_LorriRa(int n, int k, double ssTotal, double ssBetween) => throw new NotImplementedException();
	  public static void get_Nonparametric_ANOVA_Table(int n, string[] groupIds, double[] d, out string[] groups, out int K, out int N, out int[] Ni, out int[] tieSizes, out double overallMeanRank, out double[] medians, out double[] meanRanks, out double[] z) => throw new NotImplementedException();
	  public static double Nonparametric_ANOVA_H_Stat(int n, int[] Ni, double overallMeanRank, double[] meanRanks) => throw new NotImplementedException();
	  public static double Nonparametric_ANOVA_H_Adjusted_Stat(int n, double h, int[] tieSizes) => throw new NotImplementedException();
	  public static double Nonparametric_ANOVA_H_P_Value_LorriRa(int K, double h) => throw new NotImplementedException();
	}
}
