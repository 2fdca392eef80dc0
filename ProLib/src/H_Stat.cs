using System;

namespace ProLib
{
	/// <summary>
	/// Land's H statistic for the upper confidence limit of a lognormal mean,
	/// UCL = exp(ybar + s^2/2 + s H / sqrt(n - 1)), with ybar and s the mean and standard
	/// deviation (n - 1) of the logged data. Computed exactly rather than read from Land's
	/// tables: the limit for theta = mu + sigma^2/2 is the theta0 at which the uniformly most
	/// powerful unbiased test (Land 1971) is just significant. Shifting the logs by theta0 turns
	/// theta = theta0 into mu'/sigma^2 = -1/2, and given v = sum (y - theta0)^2 the mean m of
	/// the shifted logs has the density exp(-n m / 2) (v - n m^2)^((n-3)/2), free of sigma.
	/// H does not depend on ybar, so it is found with ybar = 0.
	/// </summary>
	public static partial class H_Stat
	{
		public static double calc_H_Value(int n, double cc, double sdLog)
		{
			if (n < 3 || Double.IsNaN(cc) || cc <= 0.0 || cc >= 1.0 || Double.IsNaN(sdLog) || !(sdLog > 0.0) || Double.IsInfinity(sdLog))
				return Double.NaN;

			double s2 = sdLog * sdLog;
			double alpha = 1.0 - cc;
			double lo = s2 / 2.0 - 2.0 * sdLog;
			double hi = s2 / 2.0 + sdLog;
			for (int i = 0; i < 200 && Lower_Tail(n, sdLog, lo) < alpha; i++)
				lo -= (hi - lo);
			for (int i = 0; i < 200 && Lower_Tail(n, sdLog, hi) > alpha; i++)
				hi += (hi - lo);
			for (int i = 0; i < 200; i++)
			{
				double mid = 0.5 * (lo + hi);
				if (mid <= lo || mid >= hi || hi - lo <= 1.0e-12 * Math.Max(1.0, Math.Abs(mid)))
					break;
				if (Lower_Tail(n, sdLog, mid) > alpha)
					lo = mid;
				else
					hi = mid;
			}
			double theta = 0.5 * (lo + hi);
			return (theta - s2 / 2.0) * Math.Sqrt(n - 1.0) / sdLog;
		}

		// P(M <= -theta0 | v) for data with ybar = 0 and sd s, tested at theta0. It falls as
		// theta0 grows. With t = sqrt(v/n) cos(phi) the density in phi is
		// exp(-c cos(phi)) sin(phi)^(n-2), c = sqrt(n v)/2, smooth on [0, pi].
		private static double Lower_Tail(int n, double s, double theta0)
		{
			double v = (n - 1.0) * s * s + n * theta0 * theta0;
			double c = Math.Sqrt(n * v) / 2.0;
			double u0 = -theta0 / Math.Sqrt(v / n);
			double phi0 = Math.Acos(Math.Max(-1.0, Math.Min(1.0, u0)));
			double k = n - 2.0;

			// mode of log density h(phi) = -c cos(phi) + k ln sin(phi): c x^2 - k x - c = 0, x = cos(phi)
			double xm = (k - Math.Sqrt(k * k + 4.0 * c * c)) / (2.0 * c);
			double mode = Math.Acos(xm);
			double hmode = -c * xm + k * Math.Log(Math.Sin(mode));
			double curv = c * xm - k / (1.0 - xm * xm);
			double width = 1.0 / Math.Sqrt(-curv);

			Func<double, double> f = phi =>
			{
				double sn = Math.Sin(phi);
				if (sn <= 0.0)
					return 0.0;
				return Math.Exp(-c * Math.Cos(phi) + k * Math.Log(sn) - hmode);
			};

			// panels refined around the mode, where all the mass is when c is large
			double[] offsets = { 0.0, 0.5, 1.0, 2.0, 3.0, 4.0, 6.0, 8.0, 12.0, 16.0, 24.0, 32.0, 48.0, 64.0 };
			var cuts = new System.Collections.Generic.List<double> { 0.0, Math.PI, phi0 };
			foreach (double o in offsets)
			{
				cuts.Add(mode - o * width);
				cuts.Add(mode + o * width);
			}
			cuts.RemoveAll(p => !(p >= 0.0 && p <= Math.PI));
			cuts.Sort();

			double below = 0.0, above = 0.0;
			for (int i = 0; i + 1 < cuts.Count; i++)
			{
				double a = cuts[i], b = cuts[i + 1];
				if (b <= a)
					continue;
				double part = Integrate(f, a, b, 1.0e-11 * width, 0);
				// u <= u0 is phi >= phi0
				if (a >= phi0)
					below += part;
				else
					above += part;
			}
			return below / (below + above);
		}

		private static readonly double[] gx = {
			-0.9739065285171717, -0.8650633666889845, -0.6794095682990244, -0.4333953941292472, -0.1488743389816312,
			0.1488743389816312, 0.4333953941292472, 0.6794095682990244, 0.8650633666889845, 0.9739065285171717 };
		private static readonly double[] gw = {
			0.0666713443086881, 0.1494513491505806, 0.2190863625159820, 0.2692667193099963, 0.2955242247147529,
			0.2955242247147529, 0.2692667193099963, 0.2190863625159820, 0.1494513491505806, 0.0666713443086881 };

		private static double Gauss10(Func<double, double> f, double a, double b)
		{
			double half = (b - a) / 2.0, mid = (a + b) / 2.0, sum = 0.0;
			for (int i = 0; i < 10; i++)
				sum += gw[i] * f(mid + half * gx[i]);
			return sum * half;
		}

		// Adaptive 10-point Gauss-Legendre: halves a panel until the two halves agree with it
		// within tol (absolute; the density is scaled to 1 at its mode, and for large c its own
		// rounding is about 1e-13 relative, so tol must not be set much tighter).
		private static double Integrate(Func<double, double> f, double a, double b, double tol, int depth)
		{
			double whole = Gauss10(f, a, b);
			double m = (a + b) / 2.0;
			double halves = Gauss10(f, a, m) + Gauss10(f, m, b);
			if (depth >= 20 || Math.Abs(halves - whole) <= tol)
				return halves;
			return Integrate(f, a, m, tol, depth + 1) + Integrate(f, m, b, tol, depth + 1);
		}
	}
}
