// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class MatVec {
	  public static void Group_Information(int n, string[] g, out int[] counts, out string[] items) => throw new NotImplementedException();
	  public static double[] add_Vector_to_Vector(double[] a, double[] b) => throw new NotImplementedException();
	  public static int calc_Number_Items_In_GroupVector(int n, string item, string[] g) => throw new NotImplementedException();
	  public static double[] get_DL2_Vector(int n, double[] d, double[] det) => throw new NotImplementedException();
	  public static double[] get_Group_Data_Vector_From_Full_Data_Vector(int n, string item, string[] g, double[] d) => throw new NotImplementedException();
	  public static object[] get_Object_Vector_Without_Null_Values(object[] v) => throw new NotImplementedException();
	  public static void get_String_Vector_with_Replaced_String(int n, int index, string s, string[] v) => throw new NotImplementedException();
	  public static double[] get_Cleaned_Vector(double[] v) => throw new NotImplementedException();
	  public static double[] get_Navy_Non_Detect_Vector(int n, double[] det) => throw new NotImplementedException();
	  public static string[] get_Ordered_Group_Items_Vector(int n, string[] g) => throw new NotImplementedException();
	  public static double[] get_Ordered_Vector(int n, double[] v) => throw new NotImplementedException();
	  public static double[] get_Positive_Vector(int n, double[] v) => throw new NotImplementedException();
	}
}
