using System;

namespace ProLib
{
	/// <summary>
	/// In-place ascending sorts over the inclusive index range [lo, hi]. The first array (or the
	/// index array, for the index sorts) is the key and every other array moves with it. At equal
	/// values a non-detect (flag other than 1) comes before a detect; otherwise ties keep their
	/// input order. NaN sorts after every number.
	/// </summary>
	public static partial class Sort
	{
		//////////////////////////////////////////////////////////////////////////////
		// single arrays

		public static void bobsort(double[] a, int lo, int hi)
		{
			GraphLib.bobsort(a, lo, hi);
		}

		public static void doubleVectorSort(int lo, int hi, double[] a)
		{
			GraphLib.bobsort(a, lo, hi);
		}

		// Orders labels as the data layer's SortedList does (System.Collections.Comparer.Default).
		public static void StringVectorSort(string[] s, int lo, int hi)
		{
			if (s == null || lo >= hi)
				return;
			Array.Sort(s, lo, hi - lo + 1, System.Collections.Comparer.Default);
		}

		//////////////////////////////////////////////////////////////////////////////
		// keyed on (value, detect flag)

		public static void dualsort(int lo, int hi, double[] a, double[] b)
		{
			int[] order = Value_Flag_Order(lo, hi, a, b);
			Move(order, lo, a);
			Move(order, lo, b);
		}

		public static void DataDetectIndexSort(int lo, int hi, double[] a, double[] b, int[] idx)
		{
			int[] order = Value_Flag_Order(lo, hi, a, b);
			Move(order, lo, a);
			Move(order, lo, b);
			Move(order, lo, idx);
		}

		public static void SelnovelSort(int lo, int hi, double[] a, double[] b, int[] idx)
		{
			DataDetectIndexSort(lo, hi, a, b, idx);
		}

		// Values, detect flags and group codes together, for the Gehan scores.
		public static void GehanSort(int lo, int hi, double[] a, double[] b, double[] c)
		{
			int[] order = Value_Flag_Order(lo, hi, a, b);
			Move(order, lo, a);
			Move(order, lo, b);
			Move(order, lo, c);
		}

		//////////////////////////////////////////////////////////////////////////////
		// keyed on the value only

		public static void DualSortDataOnly(int lo, int hi, double[] a, double[] b)
		{
			int[] order = Value_Order(lo, hi, a);
			Move(order, lo, a);
			Move(order, lo, b);
		}

		public static void JennieSort(int lo, int hi, double[] a, int[] b)
		{
			int[] order = Value_Order(lo, hi, a);
			Move(order, lo, a);
			Move(order, lo, b);
		}

		// Events, values and observation labels, keyed on the events.
		public static void DataDetectObservation(int lo, int hi, double[] a, double[] b, string[] c)
		{
			int[] order = Value_Order(lo, hi, a);
			Move(order, lo, a);
			Move(order, lo, b);
			Move(order, lo, c);
		}

		public static void DataDetectObsStrGroupSort(int lo, int hi, double[] a, double[] b, string[] c, string[] g)
		{
			int[] order = Value_Order(lo, hi, a);
			Move(order, lo, a);
			Move(order, lo, b);
			Move(order, lo, c);
			Move(order, lo, g);
		}

		public static void DataObsStrSort(int lo, int hi, double[] a, string[] obs)
		{
			int[] order = Value_Order(lo, hi, a);
			Move(order, lo, a);
			Move(order, lo, obs);
		}

		public static void DataObsStrGroupSort(int lo, int hi, double[] a, string[] obs, string[] g)
		{
			int[] order = Value_Order(lo, hi, a);
			Move(order, lo, a);
			Move(order, lo, obs);
			Move(order, lo, g);
		}

		//////////////////////////////////////////////////////////////////////////////
		// keyed on the index array (restores input order)

		public static void IndexSort(int lo, int hi, double[] a, double[] b, int[] idx)
		{
			int[] order = Index_Order(lo, hi, idx);
			Move(order, lo, idx);
			Move(order, lo, a);
			Move(order, lo, b);
		}

		public static void Index_ROS_Percentile_Quantile_Sort(int lo, int hi, int[] idx, double[] a, double[] b, double[] c)
		{
			int[] order = Index_Order(lo, hi, idx);
			Move(order, lo, idx);
			Move(order, lo, a);
			Move(order, lo, b);
			Move(order, lo, c);
		}

		//////////////////////////////////////////////////////////////////////////////
		// helpers: a stable permutation of lo..hi, then every array is moved by it

		private static int Compare_Values(double x, double y)
		{
			if (Double.IsNaN(x))
				return Double.IsNaN(y) ? 0 : 1;
			if (Double.IsNaN(y))
				return -1;
			return x.CompareTo(y);
		}

		private static int[] Stable_Order(int lo, int hi, Comparison<int> compare)
		{
			if (hi < lo)
				return new int[0];
			int[] order = new int[hi - lo + 1];
			for (int i = 0; i < order.Length; i++)
				order[i] = lo + i;
			Array.Sort(order, (i, j) =>
			{
				int c = compare(i, j);
				return (c != 0) ? c : i.CompareTo(j);
			});
			return order;
		}

		private static int[] Value_Order(int lo, int hi, double[] a)
		{
			return Stable_Order(lo, hi, (i, j) => Compare_Values(a[i], a[j]));
		}

		private static int[] Value_Flag_Order(int lo, int hi, double[] a, double[] b)
		{
			return Stable_Order(lo, hi, (i, j) =>
			{
				int c = Compare_Values(a[i], a[j]);
				if (c != 0 || b == null)
					return c;
				return (b[i] == 1.0 ? 1 : 0).CompareTo(b[j] == 1.0 ? 1 : 0);
			});
		}

		private static int[] Index_Order(int lo, int hi, int[] idx)
		{
			return Stable_Order(lo, hi, (i, j) => idx[i].CompareTo(idx[j]));
		}

		// Arrays too short for the range (e.g. percentiles of the usable rows only) stay as they are.
		private static void Move<T>(int[] order, int lo, T[] a)
		{
			if (a == null || order.Length == 0 || a.Length < lo + order.Length)
				return;
			T[] tmp = new T[order.Length];
			for (int k = 0; k < order.Length; k++)
				tmp[k] = a[order[k]];
			Array.Copy(tmp, 0, a, lo, order.Length);
		}
	}
}
