// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class PStat {
	  public static void Data_Fix(double[] rawData, double[] rawDetects, out double[] data, out double[] detects, out bool error) => throw new NotImplementedException();
	  public static double[] get_Data_Fix_Data_Array(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double[] get_Data_Fix_Detect_Array(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static int calc_Number_Observations(double[] d) => throw new NotImplementedException();
	  public static double[] get_Data_Fix_Data_Array(int n, double[] d) => throw new NotImplementedException();
	  public static int get_No_Observation_Count(int n, double[] d) => throw new NotImplementedException();
	}
}
