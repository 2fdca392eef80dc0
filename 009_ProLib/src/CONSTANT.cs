// Scaffold: signatures only, replaced by the real class.
using System;

namespace ProLib
{
	public static partial class CONSTANT { public const double Default_LorriRa_Gamma_ROS = 0.01; }
}
