// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class RobLimits { public static double calc_One_Sided_D2Max(int n, double cc) => throw new NotImplementedException(); }
}
