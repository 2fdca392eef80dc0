// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class Tol {
	  public static double calc_Normal_Lower_Limit(int n, double cov, double cc, double[] d) => throw new NotImplementedException();
	  public static double calc_Normal_Upper_Limit(int n, double cov, double cc, double[] d) => throw new NotImplementedException();
	  public static double calc_Tolerance_K_Factor(int n, double cov, double cc) => throw new NotImplementedException();
	}
}
