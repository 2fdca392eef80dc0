// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class NR { public static void Narains_Slope_Intercept(int n, double[] x, double[] y, out double slope, out double intercept) => throw new NotImplementedException(); }
}
