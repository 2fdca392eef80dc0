using System;

namespace ProLib
{
	public static partial class CONSTANT
	{
		// Floor for the values imputed by gamma ROS: a fitted value at or below it (or not finite)
		// is replaced by it. It must lie below any detection limit the data can hold, so that the
		// floor never lifts an imputed non-detect above its own limit, and stay positive for the
		// gamma fit that takes logs of the imputed values.
		public const double Default_LorriRa_Gamma_ROS = 1.0E-6;
	}
}
