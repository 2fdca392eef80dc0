// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class SSize {
	  public static int calc_Mean_Sample_Size(double cc, double delta, double sd) => throw new NotImplementedException();
	  public static int calc_Single_Sample_t_Test_Single_Side(double alpha, double beta, double delta, double sd) => throw new NotImplementedException();
	  public static int calc_Single_Sample_t_Test_Double_Sided(double alpha, double beta, double delta, double sd) => throw new NotImplementedException();
	  public static int calc_Single_Sample_Proportion_Form_1(double alpha, double beta, double delta, double p0, out bool feasible) => throw new NotImplementedException();
	  public static int calc_Single_Sample_Proportion_Form_2(double alpha, double beta, double delta, double p0, out bool feasible) => throw new NotImplementedException();
	  public static int calc_Single_Sample_Proportion_Form_3(double alpha, double beta, double delta, double p0, out bool feasibleLow, out bool feasibleHigh, out bool feasible, out int nLow, out int nHigh) => throw new NotImplementedException();
	  public static int calc_Single_Sample_Sign_Test_Single_Side(double alpha, double beta, double delta, double sd) => throw new NotImplementedException();
	  public static int calc_Single_Sample_Sign_Test_Double_Sided(double alpha, double beta, double delta, double sd) => throw new NotImplementedException();
	  public static int calc_Single_Sample_WSR_Test_Single_Side(double alpha, double beta, double delta, double sd) => throw new NotImplementedException();
	  public static int calc_Single_Sample_WSR_Test_Double_Sided(double alpha, double beta, double delta, double sd) => throw new NotImplementedException();
	  public static int calc_Two_Sample_t_Test_Single_Side(double alpha, double beta, double delta, double sd) => throw new NotImplementedException();
	  public static int calc_Two_Sample_t_Test_Double_Sided(double alpha, double beta, double delta, double sd) => throw new NotImplementedException();
	  public static int calc_Two_Sample_WMW_Test_Single_Side(double alpha, double beta, double delta, double sd) => throw new NotImplementedException();
	  public static int calc_Two_Sample_WMW_Test_Double_Sided(double alpha, double beta, double delta, double sd) => throw new NotImplementedException();
	  public static int calc_Two_Sample_WRS_MARSSIM_Test_Single_Side(double alpha, double beta, double delta, double sd) => throw new NotImplementedException();
	  public static int calc_Two_Sample_WRS_MARSSIM_Test_Double_Sided(double alpha, double beta, double delta, double sd) => throw new NotImplementedException();
	  public static int calc_Tolerance_Exact(int allowedExceedances, double cc, double coverage) => throw new NotImplementedException();
	  public static int calc_Tolerance_Approximate(int allowedExceedances, double cc, double coverage) => throw new NotImplementedException();
	}
}
