/*
 * Draws samples from normal, lognormal and gamma distributions, built from uniform draws taken
 * from Utility.Rand(). The deviate helpers turn two uniforms into a standard normal value, which
 * the normal and lognormal samplers scale by stdv and shift by mean. The gamma sampler adds an
 * integer-shape part and a fractional-shape part.
 */
using System;

namespace ProLib
{
    public class NansaBasics
        {
        // a shared instance of the Random class
        private static System.Random rand;
		/// <summary>
		/// Creates the shared generator on the first call, seeded from the clock ticks cast to int,
		/// and returns that same instance afterwards.
		/// </summary>
		public static System.Random Rand()
		{
			if (rand==null)
			{
				rand = new System.Random((int)System.DateTime.Now.Ticks);
			}

			return rand;
		}


        public static double[] get_Normal_Distribution(int n, double mean, double stdv)
        {
            int i;
            double [] X = new double[n];
	        
	        for (i=0; i<n; i++)
                X[i] = mean + stdv * normal_distributed_deviate();


		    return X;
        }


        public static double [] get_Lognormal_Distribution (int n, double mean, double stdv)
        {
		    int i;
        	double[] X = new double[n];
	        
		    for (i=0; i<n; i++)
			    X[i] = Math.Exp(mean + stdv * normal_distributed_deviate ());

		    return X;
        }


        public static double [] get_Gamma_Distribution (int n, double alpha, double beta)
        {
            int i;
            int icount=0;
            double rannum, r1, r2;
            double gx, hx;
            double x;

	        if (n < 1)
		        return null;

    	    double alpha_int, alpha_fract;
	        double[] X = new double[n];
        	
	        alpha_int = (int)alpha;
	        alpha_fract = alpha - alpha_int;
        	
	        do
	        {
		        r1 = Math.Pow(Utility.Rand().NextDouble(),  (1.0/alpha_fract));
		        r2 = Math.Pow(Utility.Rand().NextDouble(),  (1.0/(1.0-alpha_fract)));

		        // r1 and r2 are accepted only when r1+r2<1, and x then follows a gamma law with
		        // shape alpha_fract. For a whole alpha, 1/0 is infinity, r1 becomes 0 and x drops
		        // to 0.
		        if ((r1 + r2) < 1.0)
		        {
                    gx = 1.0;
			        if (alpha_int > 0) 
				        for (i=0; i<alpha_int; i++)
					        gx *= Utility.Rand().NextDouble();
        			
			        // -beta times the log of a product of alpha_int uniforms is a sum of that many
			        // exponentials, giving the integer-shape part.
			        hx = -beta*Math.Log(gx);
	                rannum = Utility.Rand().NextDouble();
			        x = -beta*(r1*Math.Pow((r1+r2),-1))*Math.Log(rannum);
        			
			        // Draws whose sum falls outside (1e-09, 1e+31) are dropped, and the loop draws
			        // again until n are kept.
			        if ((x+hx) > 1e-09 && (x+hx) < 1e+31)
                        X[icount++] = x + hx;
		        }
	        }while (icount < n);

            return X;
        }



        private static double old_normal_distributed_deviate() 
            {	
	        double return_value;	//return variable

	        double v1, v2, rsq;
            	
            do
	            {
                v1 = Utility.Rand().NextDouble()*2.0 - 1.0;
                v2 = Utility.Rand().NextDouble()*2.0 - 1.0;
                
                rsq = v1*v1 + v2*v2;

	            }while (rsq == 0 || rsq >= 1.0) ;

	        // Polar form: pairs inside the unit circle, excluding its centre, give v1*fac as a
	        // standard normal value.
	        double fac= Math.Sqrt(-2.0*Math.Log(rsq)/rsq);
            	  
	        return_value =  (v1*fac);

	        return return_value;
		
            }


        private static double normal_distributed_deviate() 
            {	
	        double return_value;	//return variable

	        double randnum1, randnum2;
            	
            do
	            {
                randnum1 = Utility.Rand().NextDouble();
                randnum2 = Utility.Rand().NextDouble();

	            }while (randnum1 == 0 || randnum1 >= 1.0 || randnum2 == 0 || randnum2 >= 1.0);

	        // Box-Muller form; both uniforms must lie strictly inside (0, 1), so Log never sees 0.
	        return_value = Math.Sqrt(-2.0*Math.Log(randnum1))*Math.Sin(2.0*3.141592654*randnum2);

	        return return_value;
		
            }


    }
}
