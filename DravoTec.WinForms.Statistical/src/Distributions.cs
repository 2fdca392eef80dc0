/*
 * Computes densities, cumulative probabilities and inverse cumulative probabilities for the
 * normal, t, F and chi-square distributions. The t and F cumulatives go through the regularized
 * incomplete beta, and the chi-square cumulative through the incomplete gamma. Each of these picks
 * a series or a continued fraction by where x falls and gets its normalizing constant from
 * LogGamma. Each inverse wraps a cumulative and its density in a small object whose Evaluate
 * method feeds FindRoot. Public entry points compute the beta or log-gamma constant once and pass
 * it down, so root searches reuse it on every step. Iterative helpers return NaN when they do not
 * converge within MaxIterations.
 */
using System;

namespace DravoTec.WinForms.Statistical
{
	public class Distributions
	{
		internal static double SqrtTwoPi = Math.Sqrt(6.283185307179586);
		/// <summary>
		/// Relative tolerance that ends the series and continued fractions; the inverse functions
		/// also pass it to FindRoot as the root accuracy.
		/// </summary>
		private const double Epsilon = 3E-08;
		private static double[] LanczosCoefficients = new double[]
		{
			76.18009172947146,
			-86.50532032941678,
			24.01409824083091,
			-1.231739572450155,
			0.001208650973866179,
			-5.395239384953E-06
		};
		/// <summary>
		/// Replaces near-zero denominators in the continued fractions so the following reciprocal
		/// stays finite.
		/// </summary>
		private const double Tiny = 1E-30;
		private const int MaxIterations = 100;

		/// <summary>
		/// Returns log Γ(x) for positive x from a Lanczos-style series. Working in logs lets
		/// ComputeBeta and the incomplete functions take ratios of gamma values that would overflow
		/// on their own.
		/// </summary>
		private static double LogGamma(double x)
		{
			double y = x;
			double tmp = y + 5.5;
			tmp -= (y + 0.5) * Math.Log(tmp);
			double series = 1.000000000190015;
			int i = 0;
			while (i <= 5)
			{
				// y is incremented before each division, so the six coefficients are divided by
				// x+1 through x+6 in turn.
				series += Distributions.LanczosCoefficients[i] / (y += 1.0);
				i++;
			}
			return -tmp + Math.Log(2.5066282746310007 * series / x);
		}

		/// <summary>
		/// Regularized lower incomplete gamma P(a,x), with log Γ(a) supplied by the caller. The
		/// series is used for x &lt; a+1, and one minus the complementary continued fraction
		/// otherwise. For example, a=2 and x=1 takes the series (1 &lt; 3), while x=5 takes the
		/// continued fraction.
		/// </summary>
		private static double IncompleteGamma(double a, double x, double logGammaA)
		{
			if (x < 0.0 || a <= 0.0)
			{
				return double.NaN;
			}
			if (x < a + 1.0)
			{
				return Distributions.GammaSeries(a, x, logGammaA);
			}
			return 1.0 - Distributions.GammaContinuedFraction(a, x, logGammaA);
		}

		/// <summary>
		/// Sums x^n/(a(a+1)…(a+n)) until a term drops below Epsilon times the sum, then scales by
		/// e^-x·x^a/Γ(a).
		/// </summary>
		private static double GammaSeries(double a, double x, double logGammaA)
		{
			if (x <= 0.0)
			{
				return 0.0;
			}
			double ap = a;
			double sum = 1.0 / a;
			double term = sum;
			for (int n = 1; n <= Distributions.MaxIterations; n++)
			{
				ap += 1.0;
				term *= x / ap;
				sum += term;
				if (Math.Abs(term) < Math.Abs(sum) * Distributions.Epsilon)
				{
					return sum * Math.Exp(-x + a * Math.Log(x) - logGammaA);
				}
			}
			return double.NaN;
		}

		/// <summary>
		/// Evaluates the continued fraction for the upper tail Q(a,x) by the modified Lentz method.
		/// c starts very large so that its first update reduces to b, and h accumulates the product
		/// of the del factors.
		/// </summary>
		private static double GammaContinuedFraction(double a, double x, double logGammaA)
		{
			double c = 9.9999999999999992E+29;
			double b = x + 1.0 - a;
			double d = 1.0 / b;
			double h = d;
			for (int n = 1; n <= Distributions.MaxIterations; n++)
			{
				// Partial numerator -n(n-a) of the fraction.
				double an = (double)(-n) * ((double)n - a);
				b += 2.0;
				d = an * d + b;
				if (Math.Abs(d) < Distributions.Tiny)
				{
					d = Distributions.Tiny;
				}
				c = b + an / c;
				if (Math.Abs(c) < Distributions.Tiny)
				{
					c = Distributions.Tiny;
				}
				d = 1.0 / d;
				double del = d * c;
				h *= del;
				if (Math.Abs(del - 1.0) < Distributions.Epsilon)
				{
					return Math.Exp(-x + a * Math.Log(x) - logGammaA) * h;
				}
			}
			return double.NaN;
		}

		/// <summary>
		/// Regularized incomplete beta I_x(a,b). Past the threshold (a+1)/(a+b+2), it evaluates 1 -
		/// I_{1-x}(b,a) so the continued fraction converges quickly. For a=2 and b=3 the threshold
		/// is 3/7≈0.43, so x=0.3 is computed directly and x=0.6 through the reflection.
		/// </summary>
		private static double IncompleteBeta(double a, double b, double x)
		{
			if (x < 0.0 || x > 1.0)
			{
				return double.NaN;
			}
			// The endpoints skip the logarithms of zero; with positive parameters x=0 gives 0 and
			// x=1 gives 1.
			if (x == 0.0 || x == 1.0)
			{
				if (x < (a + 1.0) / (a + b + 2.0))
				{
					return 0.0;
				}
				return 1.0;
			}
			// x^a(1-x)^b/B(a,b), assembled in logs and exponentiated once.
			double num = Math.Exp(Distributions.LogGamma(a + b) - Distributions.LogGamma(a) - Distributions.LogGamma(b) + a * Math.Log(x) + b * Math.Log(1.0 - x));
			if (x < (a + 1.0) / (a + b + 2.0))
			{
				return num * Distributions.BetaContinuedFraction(a, b, x) / a;
			}
			return 1.0 - num * Distributions.BetaContinuedFraction(b, a, 1.0 - x) / b;
		}

		/// <summary>
		/// Same as the overload above, but takes B(a,b) precomputed. Because B is symmetric, the
		/// same value also serves the reflected call with a and b swapped.
		/// </summary>
		private static double IncompleteBeta(double a, double b, double x, double beta)
		{
			if (x < 0.0 || x > 1.0)
			{
				return double.NaN;
			}
			if (x == 0.0 || x == 1.0)
			{
				if (x < (a + 1.0) / (a + b + 2.0))
				{
					return 0.0;
				}
				return 1.0;
			}
			double num = Math.Exp(a * Math.Log(x) + b * Math.Log(1.0 - x)) / beta;
			if (x < (a + 1.0) / (a + b + 2.0))
			{
				return num * Distributions.BetaContinuedFraction(a, b, x) / a;
			}
			return 1.0 - num * Distributions.BetaContinuedFraction(b, a, 1.0 - x) / b;
		}

		/// <summary>
		/// B(a,b)=Γ(a)Γ(b)/Γ(a+b), formed from log-gammas so large arguments do not overflow before
		/// the division.
		/// </summary>
		private static double ComputeBeta(double a, double b)
		{
			return Math.Exp(Distributions.LogGamma(b) + Distributions.LogGamma(a) - Distributions.LogGamma(a + b));
		}

		/// <summary>
		/// Continued fraction for the incomplete beta by modified Lentz. Each pass applies an
		/// even-step coefficient m(b-m)x/… and then an odd-step one, and stops when the last factor
		/// is within Epsilon of 1.
		/// </summary>
		private static double BetaContinuedFraction(double a, double b, double x)
		{
			double c = 1.0;
			double qab = a + b;
			double qap = a + 1.0;
			double qam = a - 1.0;
			double d = 1.0 - qab * x / qap;
			if (Math.Abs(d) < Distributions.Tiny)
			{
				d = Distributions.Tiny;
			}
			d = 1.0 / d;
			double h = d;
			for (int m = 1; m <= Distributions.MaxIterations; m++)
			{
				int m2 = 2 * m;
				double aa = (double)m * (b - (double)m) * x / ((qam + (double)m2) * (a + (double)m2));
				d = 1.0 + aa * d;
				if (Math.Abs(d) < Distributions.Tiny)
				{
					d = Distributions.Tiny;
				}
				c = 1.0 + aa / c;
				if (Math.Abs(c) < Distributions.Tiny)
				{
					c = Distributions.Tiny;
				}
				d = 1.0 / d;
				h *= d * c;
				aa = -(a + (double)m) * (qab + (double)m) * x / ((a + (double)m2) * (qap + (double)m2));
				d = 1.0 + aa * d;
				if (Math.Abs(d) < Distributions.Tiny)
				{
					d = Distributions.Tiny;
				}
				c = 1.0 + aa / c;
				if (Math.Abs(c) < Distributions.Tiny)
				{
					c = Distributions.Tiny;
				}
				d = 1.0 / d;
				double del = d * c;
				h *= del;
				if (Math.Abs(del - 1.0) < Distributions.Epsilon)
				{
					return h;
				}
			}
			return double.NaN;
		}

		public static double Normal(double x)
		{
			// Standard normal density, used as the derivative in NormalRootFunction.
			return Math.Exp(-(x * x) / 2.0) / Distributions.SqrtTwoPi;
		}

		/// <summary>
		/// Approximates the error function of |x| scaled down, then uses symmetry: the sign
		/// recorded in flag picks (1+erf)/2 or (1-erf)/2. For x=0 the polynomial is 1, erf is 0 and
		/// the result is 0.5.
		/// </summary>
		public static double CumulativeNormal(double x)
		{
			bool flag;
			if (x >= 0.0)
			{
				flag = true;
			}
			else
			{
				flag = false;
				x = -x;
			}
			x /= 1.414213562;
			x = 1.0 + x * (0.0705230784 + x * (0.0422820123 + x * (0.0092705272 + x * (0.0001520143 + x * (0.0002765672 + x * 4.30638E-05)))));
			// Four squarings raise the polynomial to the 16th power, and erf ≈ 1 - 1/poly^16
			// follows.
			x *= x;
			x *= x;
			x *= x;
			x *= x;
			x = 1.0 - 1.0 / x;
			if (flag)
			{
				return (1.0 + x) / 2.0;
			}
			return (1.0 - x) / 2.0;
		}

		/// <summary>
		/// Student t density with v degrees of freedom, using B(1/2, v/2).
		/// </summary>
		public static double T(double x, int v)
		{
			return Distributions.TDensity(x, v, Distributions.ComputeBeta(0.5, 0.5 * (double)v));
		}

		private static double TDensity(double x, int v, double beta)
		{
			return Math.Pow(1.0 + x * x / (double)v, -(0.5 * ((double)v + 1.0))) / (beta * Math.Pow((double)v, 0.5));
		}

		public static double CumulativeT(double t, int v)
		{
			double num = Distributions.IncompleteBeta(0.5 * (double)v, 0.5, (double)v / ((double)v + t * t));
			if (t > 0.0)
			{
				return 1.0 - num / 2.0;
			}
			return num / 2.0;
		}

		/// <summary>
		/// Returns one minus the incomplete beta at v/(v+t²) with the precomputed beta;
		/// TRootFunction uses it as its value.
		/// </summary>
		private static double TCumulative(double t, int v, double beta)
		{
			return 1.0 - Distributions.IncompleteBeta(0.5 * (double)v, 0.5, (double)v / ((double)v + t * t), beta);
		}

		/// <summary>
		/// F density with v1 and v2 degrees of freedom, using B(v1/2, v2/2).
		/// </summary>
		public static double F(double x, int v1, int v2)
		{
			return Distributions.FDensity(x, v1, v2, Distributions.ComputeBeta(0.5 * (double)v1, 0.5 * (double)v2));
		}

		private static double FDensity(double x, int v1, int v2, double beta)
		{
			// With w=v2/(v2+v1·x), computes w^(v2/2-1)·(1-w)^(v1/2-1)/B·v1·v2/(v2+v1·x)².
			return Math.Pow((double)v2 / ((double)v2 + x * (double)v1), 0.5 * (double)v2 - 1.0) * (Math.Pow(1.0 - (double)v2 / ((double)v2 + (double)v1 * x), 0.5 * (double)v1 - 1.0) / beta) * ((double)v1 * (double)v2 / Math.Pow((double)v2 + (double)v1 * x, 2.0));
		}

		public static double CumulativeF(double f, int v1, int v2)
		{
			// P(F ≤ f) = 1 - I_w(v2/2, v1/2) with w=v2/(v2+v1·f); at f=0, w=1 and the result is 0.
			return 1.0 - Distributions.IncompleteBeta(0.5 * (double)v2, 0.5 * (double)v1, (double)v2 / ((double)v2 + (double)v1 * f));
		}

		private static double FCumulative(double x, int v1, int v2, double beta)
		{
			return 1.0 - Distributions.IncompleteBeta(0.5 * (double)v2, 0.5 * (double)v1, (double)v2 / ((double)v2 + (double)v1 * x), beta);
		}

		public static double ChiSquare(double x, int v)
		{
			// Γ(v/2) is recovered from its logarithm for the density's denominator.
			return Distributions.ChiSquareDensity(x, v, Math.Exp(Distributions.LogGamma(0.5 * (double)v)));
		}

		private static double ChiSquareDensity(double x, int v, double gamma)
		{
			return Math.Pow(x, 0.5 * (double)v - 1.0) * Math.Exp(-0.5 * x) / (Math.Pow(2.0, (double)v * 0.5) * gamma);
		}

		public static double CumulativeChiSquare(double x, int v)
		{
			// P(v/2, x/2) through the incomplete gamma.
			return Distributions.ChiSquareCumulative(x, v, Distributions.LogGamma((double)v * 0.5));
		}

		private static double ChiSquareCumulative(double x, int v, double logGamma)
		{
			return Distributions.IncompleteGamma((double)v * 0.5, x * 0.5, logGamma);
		}

		/// <summary>
		/// Safeguarded Newton search for a root bracketed by x1 and x2. The end values must differ
		/// in sign, otherwise NaN is returned, and an exact zero at either end returns that end. xl
		/// is kept on the negative side and xh on the positive side, and the search starts from the
		/// midpoint.
		/// </summary>
		private static double FindRoot(Distributions.RootFunction function, double x1, double x2, double accuracy)
		{
			double fl;
			double fh;
			double df;
			function(x1, out fl, out df);
			function(x2, out fh, out df);
			if ((fl > 0.0 && fh > 0.0) || (fl < 0.0 && fh < 0.0))
			{
				return double.NaN;
			}
			if (fl == 0.0)
			{
				return x1;
			}
			if (fh == 0.0)
			{
				return x2;
			}
			double xl;
			double xh;
			if (fl < 0.0)
			{
				xl = x1;
				xh = x2;
			}
			else
			{
				xh = x1;
				xl = x2;
			}
			double rts = 0.5 * (x1 + x2);
			double dxOld = Math.Abs(x2 - x1);
			double dx = dxOld;
			double f;
			function(rts, out f, out df);
			for (int i = 1; i <= Distributions.MaxIterations; i++)
			{
				// Falls back to bisection when the Newton step would leave the bracket or would
				// not at least halve the step taken two iterations before.
				if (((rts - xh) * df - f) * ((rts - xl) * df - f) > 0.0 || Math.Abs(2.0 * f) > Math.Abs(dxOld * df))
				{
					dxOld = dx;
					dx = 0.5 * (xh - xl);
					rts = xl + dx;
					// The bracket can no longer shrink in double precision.
					if (xl == rts)
					{
						return rts;
					}
				}
				else
				{
					dxOld = dx;
					dx = f / df;
					double previous = rts;
					rts -= dx;
					// A zero-size Newton step in floating point also ends the search.
					if (previous == rts)
					{
						return rts;
					}
				}
				if (Math.Abs(dx) < accuracy)
				{
					return rts;
				}
				function(rts, out f, out df);
				// Moves whichever bracket end has the new point's sign, keeping the invariant that
				// xl is negative and xh positive.
				if (f < 0.0)
				{
					xl = rts;
				}
				else
				{
					xh = rts;
				}
			}
			return double.NaN;
		}

		public static double InverseCumulativeNormal(double p)
		{
			Distributions.NormalRootFunction normalRoot = new Distributions.NormalRootFunction(p);
			// The cumulative is 0 at -100 and 1 at 100. A p in (0,1) brackets a root; p above 1 or
			// below 0 gives the same sign at both ends and NaN.
			return Distributions.FindRoot(new Distributions.RootFunction(normalRoot.Evaluate), -100.0, 100.0, Distributions.Epsilon);
		}

		public static double InverseCumulativeT(double p, int v)
		{
			return Distributions.InverseT(p, v, Distributions.ComputeBeta(0.5, 0.5 * (double)v));
		}

		private static double InverseT(double p, int v, double beta)
		{
			Distributions.TRootFunction tRoot = new Distributions.TRootFunction(v, p, beta);
			// Bracket [0, 10v²], e.g. [0, 90] for v=3.
			return Distributions.FindRoot(new Distributions.RootFunction(tRoot.Evaluate), 0.0, (double)v * 10.0 * (double)v, Distributions.Epsilon);
		}

		public static double InverseCumulativeF(double p, int v1, int v2)
		{
			return Distributions.InverseF(p, v1, v2, Distributions.ComputeBeta(0.5 * (double)v1, 0.5 * (double)v2));
		}

		private static double InverseF(double p, int v1, int v2, double beta)
		{
			Distributions.FRootFunction fRoot = new Distributions.FRootFunction(v1, v2, p, beta);
			// The upper bracket end starts at (10 v1 / v2)^2, e.g. 25 for v1 = 2 and v2 = 4, and is
			// doubled until the cumulative there reaches p.
			double upper = Math.Pow((double)v1 * 10.0 / (double)v2, 2.0);
			// Doubling stops after MaxIterations, so if p is never reached FindRoot receives an
			// unbracketed interval and returns NaN.
			for (int i = 0; i < Distributions.MaxIterations && Distributions.FCumulative(upper, v1, v2, beta) < p; i++)
			{
				upper *= 2.0;
			}
			return Distributions.FindRoot(new Distributions.RootFunction(fRoot.Evaluate), 0.0, upper, Distributions.Epsilon);
		}

		public static double InverseCumulativeChiSquare(double p, int v)
		{
			return Distributions.InverseChiSquare(p, v, Distributions.LogGamma(0.5 * (double)v));
		}

		private static double InverseChiSquare(double p, int v, double logGamma)
		{
			Distributions.ChiSquareRootFunction chiSquareRoot = new Distributions.ChiSquareRootFunction(v, p, logGamma);
			// At x=0 the series returns 0, so the lower end evaluates to -p; the upper end is
			// 10v², as for t.
			return Distributions.FindRoot(new Distributions.RootFunction(chiSquareRoot.Evaluate), 0.0, (double)v * 10.0 * (double)v, Distributions.Epsilon);
		}

		public static double GammaLn(double x)
		{
			return Distributions.LogGamma(x);
		}

		public static double Beta(double a, double b)
		{
			return Distributions.ComputeBeta(a, b);
		}

		/// <summary>
		/// Gives FindRoot both the function value and its derivative at x in one call.
		/// </summary>
		private delegate void RootFunction(double x, out double value, out double derivative);

		/// <summary>
		/// Zero of CumulativeNormal(x) - p is the normal quantile, and the density is its exact
		/// derivative.
		/// </summary>
		private class NormalRootFunction
		{
			private double probability;

			public NormalRootFunction(double probability)
			{
				this.probability = probability;
			}

			public void Evaluate(double x, out double value, out double derivative)
			{
				value = Distributions.CumulativeNormal(x) - this.probability;
				derivative = Distributions.Normal(x);
			}
		}

		/// <summary>
		/// Holds v, p and the precomputed beta so each evaluation avoids recomputing log-gammas.
		/// </summary>
		private class TRootFunction
		{
			private int degrees;

			private double probability;

			private double beta;

			public TRootFunction(int degrees, double probability, double beta)
			{
				this.degrees = degrees;
				this.probability = probability;
				this.beta = beta;
			}

			public void Evaluate(double x, out double value, out double derivative)
			{
				value = Distributions.TCumulative(x, this.degrees, this.beta) - this.probability;
				derivative = Distributions.TDensity(x, this.degrees, this.beta);
			}
		}

		/// <summary>
		/// Same scheme for F: the cumulative minus p, with the F density as derivative and B(v1/2,
		/// v2/2) shared by both.
		/// </summary>
		private class FRootFunction
		{
			private int degrees1;

			private int degrees2;

			private double probability;

			private double beta;

			public FRootFunction(int degrees1, int degrees2, double probability, double beta)
			{
				this.degrees1 = degrees1;
				this.degrees2 = degrees2;
				this.probability = probability;
				this.beta = beta;
			}

			public void Evaluate(double x, out double value, out double derivative)
			{
				value = Distributions.FCumulative(x, this.degrees1, this.degrees2, this.beta) - this.probability;
				derivative = Distributions.FDensity(x, this.degrees1, this.degrees2, this.beta);
			}
		}

		/// <summary>
		/// Keeps log Γ(v/2) for the incomplete gamma and Γ(v/2) for the density; the constructor
		/// exponentiates it once.
		/// </summary>
		private class ChiSquareRootFunction
		{
			private int degrees;

			private double probability;

			private double gamma;

			private double logGamma;

			public ChiSquareRootFunction(int degrees, double probability, double logGamma)
			{
				this.degrees = degrees;
				this.probability = probability;
				this.gamma = Math.Exp(logGamma);
				this.logGamma = logGamma;
			}

			public void Evaluate(double x, out double value, out double derivative)
			{
				value = Distributions.ChiSquareCumulative(x, this.degrees, this.logGamma) - this.probability;
				derivative = Distributions.ChiSquareDensity(x, this.degrees, this.gamma);
			}
		}
	}
}
