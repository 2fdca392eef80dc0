// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class Transform {
	  public static double[] get_DL_Over_2_Array(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double[] get_Log_Transformed_Array(int n, double[] d) => throw new NotImplementedException();
	  public static double[] get_Observed_Data_Array(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double[] get_Ordered_Array(int n, double[] d) => throw new NotImplementedException();
	  public static double[] get_ROS_Gamma_Estimated_Array(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double[] get_ROS_Log_Estimated_Array(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double[] get_Ranked_Array(int n, double[] d) => throw new NotImplementedException();
	}
}
