// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class H_Stat { public static double calc_H_Value(int n, double cc, double sdLog) => throw new NotImplementedException(); }
}
