using System;

namespace ProLib
{
	/// <summary>
	/// Vector helpers, mostly for group columns: a group vector holds one label per data row
	/// (the group column may be shorter than the data column). Labels compare ordinally.
	/// </summary>
	public static partial class MatVec
	{
		//////////////////////////////////////////////////////////////////////////////
		// group vectors

		// a[i] for the rows i < n whose label equals item, input order.
		public static double[] get_Group_Data_Vector_From_Full_Data_Vector(int n, string item, string[] g, double[] d)
		{
			if (g == null || d == null)
				return new double[0];
			int N = Math.Min(n, Math.Min(g.Length, d.Length));
			double[] tmp = new double[Math.Max(N, 0)];
			int count = 0;
			for (int i = 0; i < N; i++)
				if (g[i] == item)
					tmp[count++] = d[i];
			double[] result = new double[count];
			Array.Copy(tmp, result, count);
			return result;
		}

		// The distinct labels among g[0..n-1], in the data layer's group order.
		public static string[] get_Ordered_Group_Items_Vector(int n, string[] g)
		{
			if (g == null)
				return null;
			int N = Math.Min(n, g.Length);
			if (N < 1)
				return new string[0];
			string[] labels = new string[N];
			Array.Copy(g, labels, N);
			return GraphLib.get_Ordered_Group_Items(labels);
		}

		public static void Group_Information(int n, string[] g, out int[] counts, out string[] items)
		{
			items = get_Ordered_Group_Items_Vector(n, g);
			if (items == null)
			{
				counts = null;
				return;
			}
			counts = new int[items.Length];
			for (int k = 0; k < items.Length; k++)
				counts[k] = calc_Number_Items_In_GroupVector(n, items[k], g);
		}

		public static int calc_Number_Items_In_GroupVector(int n, string item, string[] g)
		{
			if (g == null)
				return 0;
			int count = 0;
			for (int i = 0; i < n && i < g.Length; i++)
				if (g[i] == item)
					count++;
			return count;
		}

		//////////////////////////////////////////////////////////////////////////////
		// data vectors

		public static double[] get_DL2_Vector(int n, double[] d, double[] det)
		{
			return Transform.get_DL_Over_2_Array(n, d, det);
		}

		// Non-detect indicator for the Gehan scores: 0 for a detect, 1 otherwise.
		public static double[] get_Navy_Non_Detect_Vector(int n, double[] det)
		{
			if (det == null)
				return null;
			double[] flags = new double[n];
			for (int i = 0; i < n; i++)
				flags[i] = (det[i] == 1.0) ? 0.0 : 1.0;
			return flags;
		}

		// Drops NaN and infinite entries.
		public static double[] get_Cleaned_Vector(double[] v)
		{
			if (v == null)
				return null;
			double[] tmp = new double[v.Length];
			int count = 0;
			for (int i = 0; i < v.Length; i++)
				if (!Double.IsNaN(v[i]) && !Double.IsInfinity(v[i]))
					tmp[count++] = v[i];
			double[] result = new double[count];
			Array.Copy(tmp, result, count);
			return result;
		}

		public static double[] get_Ordered_Vector(int n, double[] v)
		{
			return Transform.get_Ordered_Array(n, v);
		}

		// The values above zero among v[0..n-1].
		public static double[] get_Positive_Vector(int n, double[] v)
		{
			if (v == null)
				return null;
			double[] tmp = new double[Math.Max(n, 0)];
			int count = 0;
			for (int i = 0; i < n; i++)
				if (v[i] > 0.0)
					tmp[count++] = v[i];
			double[] result = new double[count];
			Array.Copy(tmp, result, count);
			return result;
		}

		// Concatenation a followed by b; a null part counts as empty.
		public static double[] add_Vector_to_Vector(double[] a, double[] b)
		{
			int na = (a == null) ? 0 : a.Length;
			int nb = (b == null) ? 0 : b.Length;
			double[] result = new double[na + nb];
			if (na > 0)
				Array.Copy(a, 0, result, 0, na);
			if (nb > 0)
				Array.Copy(b, 0, result, na, nb);
			return result;
		}

		public static object[] get_Object_Vector_Without_Null_Values(object[] v)
		{
			if (v == null)
				return null;
			return Array.FindAll(v, o => o != null);
		}

		public static void get_String_Vector_with_Replaced_String(int n, int index, string s, string[] v)
		{
			if (v == null || index < 0 || index >= v.Length)
				return;
			v[index] = s;
		}
	}
}
