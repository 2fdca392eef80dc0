/*
 * Generates arrays of random samples from uniform, normal, lognormal and gamma distributions, with
 * every uniform value drawn from Utility.Rand(). The normal and lognormal generators take standard
 * deviates from the Box–Muller helper. The gamma generator builds samples directly from uniforms.
 * Two polar-method helpers also yield standard deviates, and gasdev caches its spare deviate in
 * static fields.
 */
using System;


namespace ProLib {
    public class GEN {

        /// <summary>
        /// Flag for gasdev: 0 means generate a new pair, 1 means return the cached gset.
        /// </summary>
        static int iset;
        static double gset;

        public static double[] get_Uniform_Distribution(int n, double lowerLimit, double upperLimit) {
            double inc = upperLimit - lowerLimit;
            double[] randomNumbers = new double[n];
            for (int i = 0; i < n; i++) {
                // NextDouble lies in [0,1), so with limits 2 and 5 each value is 2 + 3·u, within
                // [2, 5).
                randomNumbers[i] = lowerLimit + inc * Utility.Rand().NextDouble();
            }
            return randomNumbers;
        }


        public static double[] get_Normal_Distribution(int n, double mean, double stdv) {
            int i;
            double[] randomNumbers = new double[n];
            for (i = 0; i < n;i++) {
                randomNumbers[i] = mean + stdv * normal_distributed_deviate();
            }
            return randomNumbers;
        }


        public static double[] get_Lognormal_Distribution(int n, double mean, double stdv) {
            int i;
            double[] randomNumbers = new double[n];
            for (i = 0; i < n; i++) {
                // mean and stdv apply before exponentiation, so they describe the logarithm of
                // each result.
                randomNumbers[i] = Math.Exp(mean + stdv * normal_distributed_deviate());
            }
            return randomNumbers;
        }


        public static double[] get_Gamma_Distribution(int n, double shape, double scale) {
            int i, j;
            int sampleCounter = 0;
            double t, v, v1, v2, v3, v4;
            double[] randomNumbers = new double[n];
            if (n == 0) {
                return randomNumbers;
            }
            // Shape splits into integer part i and fraction t; for example, shape 2.5 gives i = 2
            // and t = 0.5.
            i = (int)(shape);
            
            t = (shape - i);
            // A pair is kept only when v1 + v2 < 1. Then v1/(v1+v2) is beta distributed, and
            // scaling an exponential by it gives the fractional-shape part.
            do {
                v1 = Math.Pow(Utility.Rand().NextDouble(), 1 / t);
                v2 = Math.Pow(Utility.Rand().NextDouble(), 1 / (1 - t));
                if ((v1 + v2) < 1) {
                    v3 = 1;
                    if (i > 0) {
                        for (j = 0; j < i; j++) {
                            v3 *= Utility.Rand().NextDouble();
                        }
                    }
                    // Minus the log of a product of i uniforms is a sum of i exponentials. When i
                    // = 0, v3 stays 1 and v is 0.
                    v = -scale * Math.Log(v3);
                    v4 = -scale * ((v1) / (v1 + v2)) * Math.Log(Utility.Rand().NextDouble());
                    // Draws outside (1e-9, 1e31) are discarded, so the loop runs until n samples
                    // are accepted.
                    if (((v4 + v) > 0.000000001) && ((v4 + v) < 1e31)) {
                        randomNumbers[sampleCounter++] = (v4 + v);
                    }
                }
            } 
            while (sampleCounter < n);
            return randomNumbers;

        }
        
        /// <summary >
        /// Produces a normally distributed variable.
        /// </summary>
        private static double gasdev() {
            if (iset == 0) {
                double fac, rsq, v1, v2;

                do {
                    v1 = 2.0f * ((double)Utility.Rand().NextDouble()) - 1.0d;
                    v2 = 2.0f * ((double)Utility.Rand().NextDouble()) - 1.0d;
                    rsq = v1 * v1 + v2 * v2;
                } while (rsq >= 1.0f || rsq == 0.0f);
    
                fac = Math.Sqrt(-2.0f * Math.Log((double)rsq) / rsq);
                    
                // Each coordinate gives a deviate: one is returned now and the other is cached for
                // the next call.
                gset = v1 * fac;
                iset = 1;
                return v2 * fac;
            }
            iset = 0;
            return gset;
            
        }

        private static double normal_distributed_deviate() {
            double U1, U2;
            do {
                U1 = Utility.Rand().NextDouble();
                U2 = Utility.Rand().NextDouble();

            } while ((U1 <= 0.0f) || (U1 >= 1.0f) || (U2 <= 0.0f) || (U2 >= 1.0f));

            // 6.283185308 is 2π. Excluding 0 and 1 above keeps Log(U1) finite.
            return Math.Sqrt(-2.0f * Math.Log(U1)) * Math.Sin(6.283185308 * U2);
        }


        private static double first_normal_distributed_deviate() {
            double t;
            double v1, v2, rsq;
            do {
                v1 = 2.0f * Utility.Rand().NextDouble() - 1.0f;
                v2 = 2.0f * Utility.Rand().NextDouble() - 1.0f;
                rsq = v1 * v1 + v2 * v2;
            } while (rsq == 0.0f || rsq >= 1.0f);
            t = Math.Sqrt(-2.0f * Math.Log(rsq) / rsq);
            // Only the v1 deviate is returned, and the v2 deviate is dropped.
            return v1 * t;
            

        }





    }
}
