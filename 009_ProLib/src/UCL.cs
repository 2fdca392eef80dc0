// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class UCL {
	  public static double calc_Adjusted_CLT_UCL(int n, double cc, double mean, double sd, double[] d) => throw new NotImplementedException();
	  public static double calc_BCA_Bootstrap_UCL(int n, int nboot, double cc, double[] d) => throw new NotImplementedException();
	  public static double calc_Bootstrap_T_UCL(int n, int nboot, double cc, double[] d) => throw new NotImplementedException();
	  public static double calc_Censored_DL_Over_2_UCL(int n, double cc, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Central_Limit_Theorem_UCL(int n, double cc, double mean, double var) => throw new NotImplementedException();
	  public static double calc_Chebyshev_UCL(int n, double cc, double mean, double var) => throw new NotImplementedException();
	  public static double calc_H_UCL(int n, double cc, double meanLog, double sdLog) => throw new NotImplementedException();
	  public static double calc_Halls_Bootstrap_UCL(int n, int nboot, double cc, double[] d) => throw new NotImplementedException();
	  public static double calc_Jackknife_UCL(int n, double cc, double[] d) => throw new NotImplementedException();
	  public static double calc_Kaplan_Meier_BCA_UCL(int n, int nboot, double cc, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Kaplan_Meier_Bootstrap_T_UCL(int n, int nboot, double cc, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Kaplan_Meier_Jackknife_UCL(int n, double cc, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_Log_DL_Over_2_H_Stat_UCL(int n, double cc, double[] d, double[] det) => throw new NotImplementedException();
	  public static double calc_MVUE_Chebyshev_UCL(double cc, double mvueMean, double mvueSE) => throw new NotImplementedException();
	  public static double calc_Modified_T_UCL(int n, double cc, double mean, double var, double[] d) => throw new NotImplementedException();
	  public static double calc_Percentile_Bootstrap_UCL(int n, int nboot, double cc, double[] d) => throw new NotImplementedException();
	  public static double calc_Standard_Bootstrap_UCL(int n, int nboot, double cc, double[] d) => throw new NotImplementedException();
	  public static double calc_Adjusted_Gamma_UCL(int n, double cc, double[] d) => throw new NotImplementedException();
	  public static double calc_Approximate_Gamma_UCL(int n, double cc, double[] d) => throw new NotImplementedException();
	  public static double calc_Student_T_UCL(int n, double cc, double mean, double var) => throw new NotImplementedException();
	}
}
