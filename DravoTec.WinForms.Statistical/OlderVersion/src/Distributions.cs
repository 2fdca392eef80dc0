using System;

namespace DravoTec.WinForms.Statistical
{
    /// <summary>
	/// The Distributions class represents a family of functions defined in one of the free variables x of statistical distribution.
	/// </summary>
	public class Distributions
	{
// PDF            
        /// <summary>
        /// Calculates value of normal distribution function.
        /// </summary>
        /// <param name="x">Value of free distribution variable.</param>
        /// <returns>Value of distribution function realization.</returns>
        public static double Normal( double x )
        {
            return Math.Exp(-(x*x)/2) / Distributions.SqrtTwoPi;
        }
// CDF
        /// <summary>
        /// Calculates value of cumulative normal distribution function.
        /// </summary>
        /// <param name="x">Value of free distribution variable.</param>
        /// <returns>Value of distribution function realization.</returns>
        public static double CumulativeNormal( double x )
        {
            bool positive;
            // algorithm takes into account only positive x values
            if( x < 0.0 )
            {
                positive = false;
                x = -x;
            }
            else
                positive = true;

            // Scale x to the argument of the error function, since the normal CDF equals (1 +
            // erf(scaled x)) / 2.
            x = x/1.414213562;
            // calculating erf function
            x = 1.0 + x*(0.0705230784 + x*(0.0422820123 + x*(0.0092705272 +
                       x*(0.0001520143 + x*(0.0002765672 + x*0.0000430638)))));
            // Raising to the 16th power through four squarings gives erf as 1 - 1/poly^16. At x =
            // 0 the polynomial is 1, so erf is 0 and the result is 0.5.
            x *= x; // ^2
            x *= x; // ^4
            x *= x; // ^8
            x *= x; // ^16
            x = 1.0 - 1.0/x;

            if( positive )
                return (1.0 + x)/2.0;
            else
                return (1.0 - x)/2.0;
        }

// PDF
        /// <summary>
        /// Calculates value of T distribution function.
        /// </summary>
        /// <param name="x">Value of free distribution variable.</param>
        /// <param name="v">Value of degrees of freedom parameter.</param>
        /// <returns>Value of distribution function realization.</returns>
        public static double StudentTDensity( double x, int v )
        {
            return TImpl( x, v, Beta(0.5, 0.5*v) );
        }

        static double TImpl( double x, int v, double b )
        {
            return (Math.Pow(1 + x*x/v, -0.5*(v+1)))/ (b * Math.Pow(v, 0.5));
        }
// CDF
        /// <summary>
        /// Calculates value of cumulative T distribution function.
        /// </summary>
        /// <param name="t">Value of free distribution variable.</param>
        /// <param name="v">Value of degrees of freedom parameter.</param>
        /// <returns>Value of distribution function realization.</returns>
        public static double CumulativeT( double t, int v )
        {
            double i = Distributions.RegularizedBeta( 0.5 * v, 0.5, v/(v + t*t) );
            if (t > 0)
            return 1 - i/2;
            return i/2;
        }

        static double CumulativeFImpl( double f, int v1, int v2, double b )
        {
            return 1.0 - Distributions.RegularizedBeta(0.5 * v2, 0.5 * v1, v2/(v2 + v1 * f), b);
        }

// PDF
        /// <summary>
        /// Calculates value of F distribution function.
        /// </summary>
        /// <param name="x">Value of free distribution variable.</param>
        /// <param name="v1">Value of numerator degrees of freedom parameter.</param>
        /// <param name="v2">Value of denominator degrees of freedom parameter.</param>
        /// <returns>Value of distribution function realization.</returns>
        public static double FDistributionDensity( double x, int v1, int v2 )
        {
            return FImpl( x, v1, v2, Beta( 0.5 * v1, 0.5 * v2) );
        }

        static double FImpl( double x, int v1, int v2, double b )
        {
            return Math.Pow(v2/(v2 + x*v1), 0.5*v2 - 1) *
                (Math.Pow(1.0 - v2/(v2 + v1 * x), 0.5*v1 - 1)/b) *
                (v1 * (double)v2) / ((v2 + v1 * x) * (v2 + v1 * x));
        }
// CDF
        /// <summary>
        /// Calculates value of cumulative F distribution function.
        /// </summary>
        /// <param name="f">Value of free distribution variable.</param>
        /// <param name="v1">Value of numerator degrees of freedom parameter.</param>
        /// <param name="v2">Value of denominator degrees of freedom parameter.</param>
        /// <returns>Value of distribution function realization.</returns>
        public static double CumulativeF( double f, int v1, int v2 )
        {
            return 1.0 - Distributions.RegularizedBeta(0.5 * v2, 0.5 * v1, v2/(v2 + v1 * f));
        }

        static double CumulativeTImpl( double t, int v, double b )
        {
            return 1.0 - Distributions.RegularizedBeta(0.5 * v, 0.5, v / (v + t * t), b);
        }


// PDF
        /// <summary>
        /// Calculates value of chi-square distribution function.
        /// </summary>
        /// <param name="x">Value of free distribution variable.</param>
        /// <param name="v">Value of degrees of freedom parameter.</param>
        /// <returns>Value of distribution function realization.</returns>
        public static double ChiSquare( double x, int v )
        {
            // The PDF takes Gamma(v/2) itself, while the CDF takes its logarithm; each Impl method
            // expects that exact form.
            return ChiSquareImpl( x, v, Math.Exp(GammaLn(0.5*v)) );
        }

        static double ChiSquareImpl( double x, int v, double b )
        {
            return Math.Pow(x, 0.5*v - 1) * Math.Exp(-0.5*x) /
                (Math.Pow(2, v*0.5)* b);
        }
// CDF
        /// <summary>
        /// Calculates value of cumulative chi-square distribution function.
        /// </summary>
        /// <param name="x">Value of free distribution variable.</param>
        /// <param name="v">Value of degrees of freedom parameter.</param>
        /// <returns>Value of distribution function realization.</returns>
        public static double CumulativeChiSquare( double x, int v )
        {
            // The third argument here is ln Gamma(v/2), not Gamma(v/2).
            return CumulativeChiSquareImpl( x, v, LogGamma(v*0.5) );
        }

        static double CumulativeChiSquareImpl( double x, int v, double b )
        {
            return Distributions.RegularizedGammaP( v * 0.5, x * 0.5, b );
        }

        /// <summary>
        /// Finds the root of a function inside the given bracket, combining Newton steps with bisection.
        /// </summary>
        /// <param name="cdf">Function returning its value and derivative.</param>
        /// <param name="leftBound">Left boundary condition.</param>
        /// <param name="rightBound">Right boundary condition.</param>
        /// <param name="abs">Absolute precision.</param>
        /// <returns>Return value where cdf returns needed p value.</returns>
        static double FindRoot(Distributions.RootFunction cdf, double leftBound, double
            rightBound, double abs)
        {
            double l, m, derivative;
            double x1 = leftBound, x2 = rightBound, dx, dxold, rootToRight;

            cdf(x1, out m, out derivative);
            cdf(x2, out l, out derivative);
            // bracketing solution is impossible
            if( m > 0.0 && l > 0.0 || m < 0.0 && l < 0.0)
                return Double.NaN; 

            if( m == 0.0 ) return x1;   // Found root at the lower limit;
            if( l == 0.0 ) return x2;   // Found root at the upper limit;

            double f, xh, xl;

            // Orient the bracket so that the function is negative at xl and positive at xh; the
            // updates after each evaluation depend on this.
            if( m < 0.0 )
            {
                xl = x1;
                xh = x2;
            }
            else
            {
                xh = x1;
                xl = x2;
            }

            // Start from the midpoint of the bracket, with the previous step set to the full
            // bracket width so the first Newton step is always checked against it.
            rootToRight = 0.5*(x1 + x2);
            dx = dxold = Math.Abs(x2 - x1);
            cdf(rootToRight, out f, out derivative);

            for(int i = 1; i <= Distributions.MaxIterations; i++ )
            {
                // Take bisection when the Newton step would land outside the bracket [xl, xh], or
                // when the step would not shrink to at least half the one before; this keeps each
                // step inside the bracket.
                if( ((rootToRight - xh)*derivative - f) *
                                             ((rootToRight - xl)*derivative - f) > 0.0 ||
                    Math.Abs(2.0*f) > Math.Abs(dxold*derivative) )
                {
                    // Bisection
                    dxold = dx;
                    dx = 0.5*(xh - xl);
                    rootToRight = xl + dx;
                    // Halving has reached floating-point resolution, so the midpoint can no longer
                    // move and is returned.
                    if( xl == rootToRight )
                        return rootToRight;
                }
                else
                {
                    // Newton step
                    dxold = dx;
                    dx = f/derivative;
                    double temp = rootToRight;
                    rootToRight -= dx;
                    // A Newton step too small to change the double means no further progress is
                    // possible.
                    if( temp == rootToRight )
                        return rootToRight;
                }

                if( Math.Abs(dx) < abs)
                return rootToRight;

                cdf(rootToRight, out f, out derivative);
                // A negative value means the root lies to the right, so the low end moves up; this
                // keeps the sign rule set before the loop.
                if( f < 0.0 )
                    xl = rootToRight;
                else
                    xh = rootToRight;
            }
            // NaN signals that MaxIterations steps passed without reaching the requested
            // precision.
            return Double.NaN;
        }

        /// <summary>
        /// The callback must return the function value and its derivative at x; FindRoot uses the
        /// derivative for Newton steps.
        /// </summary>
        private delegate void RootFunction(double x, out double value, out double derivative );

// CDFInv
        /// <summary>
        /// Calculates value of inverse cumulative normal distribution function.
        /// </summary>
        /// <param name="p">Cumulative probability.</param>
        /// <returns>Inverse cumulative normal distribution function.</returns>
        public static double InverseCumulativeNormal( double p )
        {
            // The bracket [-100, 100] covers every representable normal quantile, because the CDF
            // is 0 or 1 to double precision well inside it.
            return FindRoot( new NormalRootObjective(1 - p).Evaluate, -100, 100, 0.00000003);  
        }

        /// <summary>
        /// Calculates value of inverse cumulative T distribution function.
        /// </summary>
        /// <param name="p">Cumulative probability.</param>
        /// <param name="v">Value of degrees of freedom parameter.</param>
        /// <returns>Inverse cumulative T distribution function.</returns>
        public static double InverseCumulativeT( double p, int v )
        {
            return InverseCumulativeTImpl(p, v, Beta( 0.5, 0.5 * v ) );
        }

        static double InverseCumulativeTImpl( double p, int v, double b )
        {
            // braketing function 
            StudentTObjective t = new StudentTObjective(v, 1.0 - p, b);
            // The upper bound is range * v = 10 * v * v. For example, v = 3 gives 90. The search
            // starts at 0, so only non-negative roots can be found.
            double range = v * 10.0;

			// rootfinding
            return FindRoot(t.Evaluate, 0.0,  range * v, 0.00000003);  
        }

        /// <summary>
        /// Calculates value of inverse cumulattive F distribution function.
        /// </summary>
        /// <param name="p">Cumulative probability.</param>
        /// <param name="v1">Value of numerator degrees of freedom parameter.</param>
        /// <param name="v2">Value of denominator degrees of freedom parameter.</param>
        /// <returns>Inverse cumulative F distrubution function.</returns>
        public static double InverseCumulativeF( double p, int v1, int v2 )
        {
            return InverseCumulativeFImpl(p, v1, v2,  Beta( 0.5 * v1, 0.5 * v2 ) );
        }

        static double InverseCumulativeFImpl( double p, int v1, int v2, double b)
        {
            // braketing function 

            FObjective f = new FObjective(v1, v2, 1.0 - p, b);
            // The upper bound is the square of 10 * max(v1, v2) / min(v1, v2). For example, v1 = 2
            // and v2 = 4 give range 20 and a bound of 400. The division is in double because of the 10.0 factor.
            double range = (Math.Max(v1, v2) * 10.0 / Math.Min(v1, v2));

			// rootfinding
			return FindRoot( f.Evaluate, 0.0,  range * range, 0.00000003);  
        }

        /// <summary>
        /// Calculates value of inverse cumulative chi-square distribution function.
        /// </summary>
        /// <param name="p">Cumulative probability.</param>
        /// <param name="v">Value of degrees of freedom parameter.</param>
        /// <returns>Inverse cumulative chi-square distrubution function.</returns>
        public static double InverseCumulativeChiSquare( double p, int v )
        {
            return InverseCumulativeChiSquareImpl(p, v, LogGamma( 0.5 * v ) );
        }

        static double InverseCumulativeChiSquareImpl( double p, int v, double
       b)
        {
            // braketing function 
            ChiSquareObjective chi = new ChiSquareObjective(v, 1.0 - p, b);
            // The upper bound is 10 * v * v. For example, v = 4 gives 160.
            double range = v * 10.0;

			// rootfinding
			return FindRoot( chi.Evaluate, 0.0,  range * v, 0.00000003);  
        }

        /// <summary>
        /// Gamma function.
        /// </summary>
        /// <param name="x">Free distribution variable.</param>
        /// <returns>Value of implemented function.</returns>
        public static double GammaLn( double x )
        {
            return LogGamma(x);
        }

// loggamma
        static double LogGamma(double x)
        {
            double i;
            double y = x;
            i = x + 5.5;
            i -= (x + 0.5) * Math.Log(i);

            Double s = 1.0000000001900150;
            for (int j = 0; j < 6; j++ )
                s += GammaCoefficients[j]/(++y);
            return -i + Math.Log(2.5066282746310007 * s / x);
        }

        /// <summary>
        /// Tiny is the zero substitute in the continued fractions, and Epsilon is the relative
        /// convergence tolerance for the series and fractions.
        /// </summary>
        const double Tiny = 0.000000000000000000000000000001;
        const int MaxIterations = 100;
        const double Epsilon = 0.00000003;

// Bta
        /// <summary>
        ///  Beta function.
        /// </summary>
        /// <param name="a">Free distribution variable.</param>
        /// <param name="b">Free distribution variable.</param>
        /// <returns>Value of implemented function.</returns>
        public static double Beta( double a, double b )
        {
            return Distributions.BetaValue(a, b);
        }

        static double BetaValue(double a, double b)
        {
            // The beta function is built from logarithms, so large arguments do not overflow the
            // way direct gamma values would.
            return Math.Exp(LogGamma(b) + LogGamma(a) - LogGamma(a + b));
        }

        static double RegularizedGammaP(double a, double x, double lnGammaA)
        {
            if (x < 0.0 || a <= 0.0)
                return Double.NaN;
            // The series converges fast for x < a + 1; beyond that the continued fraction for the
            // upper tail Q is used, and P = 1 - Q.
            if (x < a + 1.0)
                return GammaSeries(a, x, lnGammaA);
            return 1.0 - GammaContinuedFraction(a, x, lnGammaA);
        }

        static double GammaSeries(double a, double x, double lnGammaA)
        {
            // P(a, 0) is 0, and skipping the loop avoids Math.Log(0).
            if (x <= 0.0)
                return 0.0;

            double ap = a;
            double sum = 1.0 / a;
            double del = sum;
            for (int n = 1; n <= Distributions.MaxIterations; n++)
            {
                ap++;
                del *= x / ap;
                sum += del;
                // Stop once a term no longer changes the sum at relative precision Epsilon. The
                // prefactor uses the caller's ln Gamma(a), so that value must match a.
                if (Math.Abs(del) < Math.Abs(sum) * Distributions.Epsilon)
                    return sum * Math.Exp(-x + a * Math.Log(x) - lnGammaA);
            }
            return Double.NaN;
        }

        static double GammaContinuedFraction(double a, double x, double lnGammaA)
        {
            double b = x + 1.0 - a;
            // Tiny stands in for zero in this continued-fraction evaluation, so no denominator is
            // ever exactly zero.
            double c = 1.0 / Distributions.Tiny;
            double d = 1.0 / b;
            double h = d;
            int i;
            for (i = 1; i <= Distributions.MaxIterations; i++)
            {
                double an = -i * (i - a);
                b += 2.0;
                d = an * d + b;
                // Clamping to Tiny prevents division by zero when an intermediate term cancels.
                if (Math.Abs(d) < Distributions.Tiny)
                    d = Distributions.Tiny;
                c = b + an / c;
                if (Math.Abs(c) < Distributions.Tiny)
                    c = Distributions.Tiny;
                d = 1.0 / d;
                double del = d * c;
                h *= del;
                if (Math.Abs(del - 1.0) < Distributions.Epsilon)
                    break;
            }
            // i is past MaxIterations only when the loop ran out without converging, and NaN
            // reports that.
            if (i > Distributions.MaxIterations)
                return Double.NaN;
            return Math.Exp(-x + a * Math.Log(x) - lnGammaA) * h;
        }

        static double RegularizedBeta(double a, double b, double x)
        {
            if (x < 0.0 || x > 1.0)
                return Double.NaN;

            double bt = 0.0;
            // At x = 0 or 1 the logarithms are infinite, so bt stays 0 and the exact end values 0
            // or 1 are returned.
            if (x != 0.0 && x != 1.0)
                bt = Math.Exp(LogGamma(a + b) - LogGamma(a) - LogGamma(b) +
                    a * Math.Log(x) + b * Math.Log(1.0 - x));

            // Below this split point the continued fraction converges quickly. Above it the
            // symmetry I_x(a,b) = 1 - I_(1-x)(b,a) is used so the fraction is still evaluated in
            // its fast region.
            if (x < (a + 1.0) / (a + b + 2.0))
                return bt == 0.0 ? 0.0 : bt * BetaContinuedFraction(a, b, x) / a;
            return bt == 0.0 ? 1.0 : 1.0 - bt * BetaContinuedFraction(b, a, 1.0 - x) / b;
        }

        /// <summary>
        /// Same as the three-argument overload, but it takes a precomputed beta function value.
        /// This avoids three LogGamma calls on every root-finder evaluation.
        /// </summary>
        static double RegularizedBeta(double a, double b, double x, double beta)
        {
            if (x < 0.0 || x > 1.0)
                return Double.NaN;

            double bt = 0.0;
            if (x != 0.0 && x != 1.0)
                bt = Math.Exp(a * Math.Log(x) + b * Math.Log(1.0 - x)) / beta;

            if (x < (a + 1.0) / (a + b + 2.0))
                return bt == 0.0 ? 0.0 : bt * BetaContinuedFraction(a, b, x) / a;
            return bt == 0.0 ? 1.0 : 1.0 - bt * BetaContinuedFraction(b, a, 1.0 - x) / b;
        }

        /// <summary>
        /// Continued fraction for the incomplete beta function. Each iteration applies an even term
        /// and then an odd term. It returns NaN if MaxIterations passes without convergence.
        /// </summary>
        static double BetaContinuedFraction(double a, double b, double x)
        {
            double qab = a + b;
            double qap = a + 1.0;
            double qam = a - 1.0;
            double c = 1.0;
            double d = 1.0 - qab * x / qap;
            if (Math.Abs(d) < Distributions.Tiny)
                d = Distributions.Tiny;
            d = 1.0 / d;
            double h = d;

            int m;
            for (m = 1; m <= Distributions.MaxIterations; m++)
            {
                int m2 = 2 * m;
                double aa = m * (b - m) * x / ((qam + m2) * (a + m2));
                d = 1.0 + aa * d;
                if (Math.Abs(d) < Distributions.Tiny)
                    d = Distributions.Tiny;
                c = 1.0 + aa / c;
                if (Math.Abs(c) < Distributions.Tiny)
                    c = Distributions.Tiny;
                d = 1.0 / d;
                h *= d * c;

                aa = -(a + m) * (qab + m) * x / ((a + m2) * (qap + m2));
                d = 1.0 + aa * d;
                if (Math.Abs(d) < Distributions.Tiny)
                    d = Distributions.Tiny;
                c = 1.0 + aa / c;
                if (Math.Abs(c) < Distributions.Tiny)
                    c = Distributions.Tiny;
                d = 1.0 / d;
                double del = d * c;
                h *= del;
                if (Math.Abs(del - 1.0) < Distributions.Epsilon)
                    break;
            }
            if (m > Distributions.MaxIterations)
                return Double.NaN;
            return h;
        }

        /// <summary>
        /// Square root of two pi.
        /// </summary>
        static internal double SqrtTwoPi;

        /// <summary>
        /// Represents double array of constant values for calculations.
        /// </summary>
        static Double[] GammaCoefficients;

        /// <summary>
        /// Shared constants are set once, before first use of any member.
        /// </summary>
        static Distributions()
        {
            SqrtTwoPi = Math.Sqrt(2.0 * Math.PI);
            GammaCoefficients = new double[]{76.18009172947146,
                       -86.50532032941678,
                       24.01409824083091,
                       -1.231739572450155,
                       0.001208650973866179,
                       -0.000005395239384953};
        }

        /// <summary>
        /// Adapts the normal CDF to the root finder. It returns CDF minus the target together with
        /// the density as the derivative.
        /// </summary>
        private class NormalRootObjective
        {
            private double target;

            public NormalRootObjective(double target)
            {
                this.target = target;
            }

            public void Evaluate(double x, out double value, out double derivative)
            {
                value = Distributions.CumulativeNormal(x) - target;
                derivative = Distributions.Normal(x);
            }
        }

        /// <summary>
        /// Adapts the T functions to the root finder, reusing one precomputed beta value on each
        /// evaluation.
        /// </summary>
        private class StudentTObjective
        {
            private int v;
            private double target;
            private double beta;

            public StudentTObjective(int v, double target, double beta)
            {
                this.v = v;
                this.target = target;
                this.beta = beta;
            }

            public void Evaluate(double x, out double value, out double derivative)
            {
                value = Distributions.CumulativeTImpl(x, v, beta) - target;
                derivative = Distributions.TImpl(x, v, beta);
            }
        }

        /// <summary>
        /// Adapts the F functions to the root finder, reusing one precomputed beta value on each
        /// evaluation.
        /// </summary>
        private class FObjective
        {
            private int v1;
            private int v2;
            private double target;
            private double beta;

            public FObjective(int v1, int v2, double target, double beta)
            {
                this.v1 = v1;
                this.v2 = v2;
                this.target = target;
                this.beta = beta;
            }

            public void Evaluate(double x, out double value, out double derivative)
            {
                value = Distributions.CumulativeFImpl(x, v1, v2, beta) - target;
                derivative = Distributions.FImpl(x, v1, v2, beta);
            }
        }

        private class ChiSquareObjective
        {
            private int v;
            private double target;
            private double gamma;
            private double lnGamma;

            public ChiSquareObjective(int v, double target, double lnGamma)
            {
                this.v = v;
                this.target = target;
                // Both forms are stored: the CDF needs ln Gamma and the density needs Gamma
                // itself.
                this.gamma = Math.Exp(lnGamma);
                this.lnGamma = lnGamma;
            }

            public void Evaluate(double x, out double value, out double derivative)
            {
                value = Distributions.CumulativeChiSquareImpl(x, v, lnGamma) - target;
                derivative = Distributions.ChiSquareImpl(x, v, gamma);
            }
        }
    }
}
