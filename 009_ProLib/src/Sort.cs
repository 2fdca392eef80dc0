// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class Sort {
	  public static void DataObsStrGroupSort(int lo, int hi, double[] a, string[] obs, string[] g) => throw new NotImplementedException();
	  public static void DataObsStrSort(int lo, int hi, double[] a, string[] obs) => throw new NotImplementedException();
	  public static void DualSortDataOnly(int lo, int hi, double[] a, double[] b) => throw new NotImplementedException();
	  public static void DataDetectIndexSort(int lo, int hi, double[] a, double[] b, int[] idx) => throw new NotImplementedException();
	  public static void DataDetectObsStrGroupSort(int lo, int hi, double[] a, double[] b, string[] c, string[] g) => throw new NotImplementedException();
	  public static void DataDetectObservation(int lo, int hi, double[] a, double[] b, string[] c) => throw new NotImplementedException();
	  public static void GehanSort(int lo, int hi, double[] a, double[] b, double[] c) => throw new NotImplementedException();
	  public static void IndexSort(int lo, int hi, double[] a, double[] b, int[] idx) => throw new NotImplementedException();
	  public static void Index_ROS_Percentile_Quantile_Sort(int lo, int hi, int[] idx, double[] a, double[] b, double[] c) => throw new NotImplementedException();
	  public static void JennieSort(int lo, int hi, double[] a, int[] b) => throw new NotImplementedException();
	  public static void SelnovelSort(int lo, int hi, double[] a, double[] b, int[] idx) => throw new NotImplementedException();
	  public static void StringVectorSort(string[] s, int lo, int hi) => throw new NotImplementedException();
	  public static void bobsort(double[] a, int lo, int hi) => throw new NotImplementedException();
	  public static void doubleVectorSort(int lo, int hi, double[] a) => throw new NotImplementedException();
	  public static void dualsort(int lo, int hi, double[] a, double[] b) => throw new NotImplementedException();
	}
}
