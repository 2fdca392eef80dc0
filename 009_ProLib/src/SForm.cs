// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class SForm {
	  public static string get_String(bool fullPrecision, double v) => throw new NotImplementedException();
	  public static string get_String(bool fullPrecision, int v) => throw new NotImplementedException();
	  public static string Date_Time_String => throw new NotImplementedException();
	  public static string Get_File_Extension(string path) => throw new NotImplementedException();
	  public static string Get_Filename_Without_Extension(string path) => throw new NotImplementedException();
	  public static string get_Confidence_Coefficient_String(double cc) => throw new NotImplementedException();
	  public static string get_Coverage_String(double coverage) => throw new NotImplementedException();
	  public static string get_F2_String(double v) => throw new NotImplementedException();
	  public static string get_Format_F3_String(double v) => throw new NotImplementedException();
	  public static string get_Format_F3_String(double? v) => throw new NotImplementedException();
	  public static string get_Format_F4_String(double v) => throw new NotImplementedException();
	  public static string get_Shorten_Name(string name) => throw new NotImplementedException();
	  public static bool isMultilineString(string s) => throw new NotImplementedException();
	}
}
