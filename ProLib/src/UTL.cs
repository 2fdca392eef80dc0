/*
 * Computes upper tolerance limits and the sample sizes and order positions tied to them. Normal
 * and lognormal limits add a Tol K factor times the standard deviation to the mean, the latter on
 * the log scale. Nonparametric forms read an order value or an interpolated percentile from
 * ascending data. The bootstrap forms resample the data and pick one sorted resampled percentile.
 */
using System;

namespace ProLib
{
	public class UTL
	{
        public static double calc_Normal_UTL(int n, double mean, double stdv, 
              double proportion, double ConfCoef)
            {
            double return_value = 0; 

            return_value = mean + stdv * Tol.calc_Tolerance_K_Factor(n, proportion,
                ConfCoef);

	        return return_value;
            }  


	    public static double calc_Nonparametric_UTL(int n, int order, double[] ordered_data)
        {
	        // order is 1-based, so order n returns the largest value.
	        double return_value = ordered_data[order-1];

	        return return_value;
	    }

	    public static double Achieved_Nonparametric_UTL_Confidence_Coefficient(int n, int r, double Coverage, 
             out double factor)
	    {
	        // The confidence is 1 minus an F probability at this factor, with 2(n-r+1) and 2r
	        // degrees of freedom, and the factor is also handed back.
	        factor = r * (1 - Coverage)/((n-r+1)*Coverage);
            double x = 2 * (n-r+1), y=2*r;
	        return 1 - Calc.calc_F_Distribution_Probability(factor,x,y);
	    }

	    public static double calc_Nonparametric_Percentile(int n, double p, double[] ordered_data)
	    {
	        double return_value;


	        if (n < 1 || ordered_data == null || double.IsNaN(p))
	        	return double.NaN;

            if (n==1)
                return ordered_data[0];

	        double u, residual;
	        int low_index, high_index;

	        // Linear interpolation at position p*(n-1). For n=5 and p=0.3, u=1.2, so the result is
	        // ordered[1]+0.2*(ordered[2]-ordered[1]). p=1 lands exactly on the last entry and
	        // returns it without reading past it.
	        u = p*(n-1);
	        low_index = (int)u;
	        high_index = (int)u;
	        residual = u - low_index;

	        if (residual == 0)
	            return ordered_data[high_index];

	        return_value = ordered_data[high_index] + 
                residual*(ordered_data[high_index + 1] - ordered_data[high_index]);

	        return return_value;
	    }


        public static double calc_Percentile_Bootstrap_UTL(int n, int nboot, double ConfCoef,
	        double Coverage, double [] data) 
            {
	        int bootct=0;
	        int i, nb;


	        double sum;

	        double[] X = new double[n];
	        double[] ordered;
            double[] upper = new double[nboot];

            System.Random rand = Utility.Rand();

            //check confidence coefficient is valid
	        if (ConfCoef <= 0.0 || ConfCoef >= 1.0)
                return double.NaN;

	        ordered = Transform.get_Ordered_Array(n, data);

	        if (ordered == null)
		        return double.NaN;

	        if (!Test.is_Difference(n, data))
		        return double.NaN;


	        // Each resample draws n values with replacement. Only resamples that pass
	        // Test.is_Difference count toward nboot, so a rejected draw is repeated.
	        do 
                {
	            upper[bootct]=0;
	            sum=0.0;
	            for (i=0; i<n; i++)
                    {
	                nb=rand.Next(0,n);
	                X[i]=data[nb];
	                sum=sum+X[i];
	                }
        	    
	            if (Test.is_Difference(n,X))
                    {
	                ordered=Transform.get_Ordered_Array(n,X);
	                upper[bootct]=Calc.Percentile(n,Coverage,ordered);
	                bootct=bootct+1;
	                }
            
	            }while (bootct<nboot);

	        Sort.bobsort(upper,0,nboot-1);

	        // nboot=1000 and ConfCoef=0.95 give index 949, the 950th smallest bootstrap
	        // percentile.
	        int index = (int)(nboot*ConfCoef - 1);


	        return upper[index];

	    }


        public static double calc_Log_UTL(int n, double meanx, double stdvx, double proportion, 
            double ConfCoef)
            {
	        // meanx and stdvx are on the log scale, so the limit is exponentiated back.
	        double return_value = Math.Exp(meanx + stdvx * 
                Tol.calc_Tolerance_K_Factor(n, proportion, ConfCoef));

	        return return_value;
            }  


        /// <summary>
        /// The jackknife gives the acceleration, and the share of bootstrap values below the sample
        /// percentile U0 gives the bias term. Both shift which sorted bootstrap value is returned.
        /// n must be at least 2 for the leave-one-out array.
        /// </summary>
        public static double calc_BCA_Bootstrap_UTL(int n, int nboot, double ConfCoef, double Coverage, double [] data) 
            {
	        int i, j;
	        int k, kt;
	        int kct=0;
	        int bootct=0;
	        int index ;

	        double part1 = 0, part2 = 0, zscore;
	        double x1, x2, theta, w, h;
	        double accel;


            double U0;

	        double[] ordered;
            double[] X = new double[n];
	        double[] usave = new double[n-1];
	        double[] upper = new double[n];
            double[] Uboot = new double[nboot];

            System.Random rand = Utility.Rand();


	        //check confidence coefficient is valid
	        if (ConfCoef <= 0.0 || ConfCoef >= 1.0)
                return double.NaN;

	        ordered = Transform.get_Ordered_Array(n, data);

	        if (ordered == null) return double.NaN;

	        if (!Test.is_Difference(n, data))
		        return double.NaN;
        	
	        U0 = Calc.Percentile(n, Coverage, ordered);

	        if (double.IsNaN(U0))
		        return double.NaN;

	        //get jackknife estimate of U
	        for (i=0; i<n; i++)
            {
		        kt = 0;
		        // usave holds the data with entry i left out.
		        for (j=0; j<n; j++) if (j != i) usave[kt++] = data[j];
		        ordered = Transform.get_Ordered_Array(n-1, usave);
		        upper[i] = Calc.Percentile(n-1, Coverage, ordered);
	        }

	        //get the acceleration term using method 6
	        for (i=0; i<n; i++)
            {
		        theta = U0 - upper[i];
		        part1 += Math.Pow(theta, 3);
		        part2 += Math.Pow(theta, 2);
	        }

	        part2 = 6 * Math.Pow(part2, 1.5);
	        // accel is the sum of cubed deviations over six times the sum of squares raised to
	        // 1.5.
	        accel = part1/part2;

	        //Get bootstrapped percentiles

	        do 
                {
	            Uboot[bootct]=0.0;

	            for (i=0; i<n; i++)
                    {
	                k=rand.Next(0,n);
	                X[i]=data[k];
	                }
        	    
	            if (Test.is_Difference(n,X))
                    {
	                ordered=Transform.get_Ordered_Array(n,X);
	                Uboot[bootct]=Calc.Percentile(n,Coverage,ordered);
        	    	
	                if (Uboot[bootct]<U0) 
		                kct=kct+1;
        	    	
	                bootct=bootct+1;
	                }
            
	            }while (bootct<nboot);
        	
        	
	        // If half of the bootstrap values fall below U0, x1 is 0. With accel also 0, h reduces
	        // to x2, so no correction is applied.
	        x1=Calc.Normal_Quantile(1 - (double)kct/(double)nboot);
	        x2=Calc.Normal_Quantile(1 - ConfCoef);
	        zscore=x1+x2;
	        h=x1+zscore/(1-accel*zscore);

	        // The negative branch uses 1-Normal_CDF(-h), which equals Normal_CDF(h) by symmetry.
	        if (h >= 0)
		        w=Calc.Normal_CDF(h);
	        else 
		        w=1-Calc.Normal_CDF(-h);


	        Sort.bobsort(Uboot,0,nboot-1);

	        index = (int)(nboot*w - 1);

	        // Clamping keeps extreme values of w from indexing outside Uboot.
	        if (index < 0) index=0;
	        if (index >= nboot) index=nboot-1;


	        return Uboot[index];

	        }



	    public static int calc_Sample_M(int n, int r)
	    {
	        // For n=20 and r=19 this gives 2.
	        return (n - r + 1);
	    }

	    public static int calc_Large_Sample_r(int n, double p, double ConfCoef)
        {
		    double x1 = 1 - ConfCoef;
            double x2 = Calc.Normal_Quantile(x1);

            double x3 = n * p * (1 - p);

            // This is a normal approximation to a binomial order position, rounded to the nearest
            // integer by adding 0.5 and truncating. For example, n=100, p=0.9 and x2=+1.645 give
            // 90+4.935+0.5, which becomes 95.
            return (int)(n * p + x2 * Math.Sqrt(x3) + 0.5);
        }

        public static int calc_Minimum_UTL_Sample_Size_Largest_Value(int n, double p, double ConfCoef)
		{
            // Passes m=1; the second-largest form below passes 2.
            return calc_Minimum_UTL_Sample(n, 1, p, ConfCoef);
		}

        public static int calc_Minimum_UTL_Sample_Size_2nd_Largest_Value(int n, double p, double ConfCoef)
        {
            return calc_Minimum_UTL_Sample(n, 2, p, ConfCoef);
        }

	    public static int calc_Minimum_UTL_Sample(int n, int m, double p, double ConfCoef)
	    {
		    double x1 = 1 - ConfCoef;

	        double x2 = Calc.Chi_Quantile(2*m, x1);

	        double x3 = (1+p)/(1 - p);

	        double x4 = 0.5 * (m - 1);

	        // (1+p)/(1-p) grows fast as p nears 1, e.g. 39 at p=0.95, and m=2 adds 0.5 before the
	        // +0.5 truncation rounds to the nearest integer.
	        double return_value = 0.25 * x2 * x3 + x4;
        	
	        return (int)(return_value+0.5);

	    }

    }
}
