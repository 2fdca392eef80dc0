// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class Calc {
	  public static double Binomial_Coefficient(int n, int k) => throw new NotImplementedException();
	  public static double Central_Binomial_Coefficient(int n, int i, double p) => throw new NotImplementedException();
	  public static double Chebyshev_Cutoff(double cc) => throw new NotImplementedException();
	  public static double Chebyshev_Two_Sided_Cutoff(double cc) => throw new NotImplementedException();
	  public static double Chi_Quantile(double df, double p) => throw new NotImplementedException();
	  public static double Crit_Beta(int n, double cc) => throw new NotImplementedException();
	  public static int Distinct_Count(int n, double[] d) => throw new NotImplementedException();
	  public static int Distinct_Count(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double Gamma(double x) => throw new NotImplementedException();
	  public static double Gamma_Log(double x) => throw new NotImplementedException();
	  public static double Generic_T_Cutoff(double coverage, double df) => throw new NotImplementedException();
	  public static double Incm_Beta(double x, double a, double b, double bt) => throw new NotImplementedException();
	  public static double beta_inc(double x, double a, double b, double bt) => throw new NotImplementedException();
	  public static double InverseChi(double p, double df) => throw new NotImplementedException();
	  public static double InverseCumulativeBeta(double p, double a, double b) => throw new NotImplementedException();
	  public static void Inverse_Binomial_CDF(int n, double p, out int fv, out int pv, out double fc, out double pc) => throw new NotImplementedException();
	  public static double ModCon_Value(int n, double sd, double z, double[] d) => throw new NotImplementedException();
	  public static double Normal_CDF(double x) => throw new NotImplementedException();
	  public static double Normal_CDF_Inverse(double p) => throw new NotImplementedException();
	  public static double Normal_Quantile(double p) => throw new NotImplementedException();
	  public static double Percentile(int n, double p, double[] sorted) => throw new NotImplementedException();
	  public static double Quartile(int n, double p, double[] sorted) => throw new NotImplementedException();
	  public static double Ppchi2(double p, double df) => throw new NotImplementedException();
	  public static double Psi(double x) => throw new NotImplementedException();
	  public static double Psi_Prime(double x) => throw new NotImplementedException();
	  public static double T_Cutoff(int n, double cc) => throw new NotImplementedException();
	  public static double T_Cutoff(int n, int k, double cc) => throw new NotImplementedException();
	  public static double V_Hat(int n, double[] d) => throw new NotImplementedException();
	  public static double Z_Cutoff(double cc) => throw new NotImplementedException();
	  public static double calc_F_Distribution_Probability(double f, double df1, double df2) => throw new NotImplementedException();
	  public static int[] get_Ties_Vector(int n, double[] d) => throw new NotImplementedException();
	}
}
