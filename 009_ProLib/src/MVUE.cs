// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class MVUE {
	  public static double calc_MVUE_Mean(int n, double meanLog, double varLog) => throw new NotImplementedException();
	  public static double calc_MVUE_Median(int n, double meanLog, double varLog) => throw new NotImplementedException();
	  public static double calc_MVUE_SE_of_Mean(int n, double meanLog, double varLog) => throw new NotImplementedException();
	  public static double calc_MVUE_Stdv(int n, double meanLog, double varLog) => throw new NotImplementedException();
	}
}
