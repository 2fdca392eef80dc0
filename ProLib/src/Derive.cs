/*
 * Builds plotting positions and quantiles for data that may hold non-detects, where a flag of 1
 * marks a measured value and 0 marks a value reported at its detection limit.
 * get_Percentiles_With_Non_Detects takes its limits from get_Detect_Limits. That method sizes its
 * result with get_Number_of_Detect_Limit, so both must use the same rule for what starts a new
 * limit.
 */
namespace ProLib
	{
	public class Derive
		{
        public static double[] get_Normal_Quantiles(int n, double[] percentile)
        {
	        double[] quantiles = new double[percentile.Length];
        	
	        for (int ctr=0; ctr<percentile.Length; ctr++)
	        {
		        // The result has one quantile per percentile, at the same index.
		        quantiles[ctr] = Calc.Normal_CDF_Inverse(percentile[ctr]);
	        
	        }
	        return quantiles;
        }


        /// <summary>
        /// Expects values sorted ascending with flags aligned to them, and returns null if either
        /// array holds NaN. pdf[j] is the estimated share at or above limit j. Detects between two
        /// limits are spread evenly between those two shares, and non-detects at a limit are spread
        /// over (0, 1-pdf[j]).
        /// </summary>
        public static double[] get_Percentiles_With_Non_Detects(int n, double[] ordered_raw_data, double[] ordered_detect)
    	{
            int i,j;

            int high_below_count = 0;
	        double[] percent=new double[n];
	        double[] X=new double[n], D = new double[n];

	        for (i=0; i<n; i++)
	        {
		        //test for missing cells
                if (double.IsNaN(ordered_raw_data[i])) { return null; }
		        X[i] = ordered_raw_data[i];

                if (double.IsNaN(ordered_detect[i])) { return null; }
		        D[i] = ordered_detect[i];
	            }

	        double[] unique_DL = get_Detect_Limits(n, X, D);

	        int num_dl=unique_DL.Length;

	        double[] pdf = new double[num_dl+1];
	        int[] num_det = new int[num_dl];
	        int[] num_below = new int[num_dl];
	        int[] num_below_dl= new int[num_dl];

	        pdf[num_dl] = 0.0;

	        // low_ctr keeps each lower limit's scan below the detects already counted for higher
	        // limits, as j walks down from the top limit.
	        int low_ctr = n-1;
        	
	        for (j=num_dl-1; j>=0; j--)
	        {
		        for (i=low_ctr; i>=0; i--)
	            {
			        if (X[i] >= unique_DL[j] && D[i] == 1)
			            {
					        num_det[j] = num_det[j] + 1;
					        low_ctr = i-1;
			            }
			        if (X[i] == unique_DL[j] && D[i] == 0)
			            {
					        num_below[j] = num_below[j] + 1;
					        num_below_dl[j] = num_below_dl[j] + 1;
			            }
			        if (X[i] < unique_DL[j])
			            {
					        num_below[j] = num_below[j] + 1;
			            }
	                }
	        }


	        for (i=0; i<(num_dl > 0 ? num_det[0]+num_below[0] : n); i++)
	        {
		        if ((num_dl == 0 || X[i] < unique_DL[0]) && D[i] == 1) { high_below_count++; }
	        }
	        for (j=num_dl-1; j>=0; j--)
	        {
		        // pdf[num_dl] is 0, so the recursion starts at the top limit. Example: sorted
		        // values 1 (non-detect), 2 and 3 (detects) with the one limit 1 give num_det=2 and
		        // num_below=1, so pdf[0]=2/3.
		        pdf[j] = pdf[j+1] + num_det[j]*(1.0 - pdf[j+1]) / (num_det[j] + num_below[j]);
	        }
	        int icount=0;

	        if (high_below_count != 0)
	        {
		        icount = high_below_count;
		        for (i=0; i<high_below_count; i++)
		        {
			        // With no limit pdf[0] stays 0 and this gives (i+1)/(n+1), e.g. 0.25, 0.5,
			        // 0.75 for n=3.
			        percent[i] = (i + 1)*(1.0 - pdf[0]) / (high_below_count + 1);
		        }
	        }

	        for (j=0; j<num_dl; j++)
	        {
		        for (i=0; i<num_below_dl[j]; i++)
	            {
			        percent[icount] = (i + 1)*(1.0 - pdf[j]) / (num_below_dl[j] + 1);
			        icount++;
	               }
		        for (i=0; i<num_det[j]; i++)
	            {
			        // In the example, the non-detect got (1-2/3)/2=0.167, and the two detects get
			        // 1/3+(i+1)*2/9, that is 0.556 and 0.778.
			        percent[icount] = 1.0 - pdf[j] + (i + 1)*(pdf[j] - pdf[j + 1]) / (num_det[j] + 1);
			        icount++;
	                }
	        }
	        return percent;
    	}


	    /// <summary>
	    /// A non-detect starts a new limit only when its value differs from the sorted value before
	    /// it. get_Number_of_Detect_Limit uses the same test, so the marked slots fill pdl exactly,
	    /// in ascending order.
	    /// </summary>
	    public static double[] get_Detect_Limits(int n, double[] raw_data, double[] detect)
	    {
		    int i;
		    int j;
		    int last_found;

            double[] new_data=new double[n], new_detect=new double[n];
	        double[] ordered_detect=new double[n];

            //Get number of detection limits
            int num_detect_limit = get_Number_of_Detect_Limit(n, raw_data, detect);

	        //Make pdl exactly as long as number
	        double[] pdl = new double[num_detect_limit];
	        
	        //Error checking
	        for (i=0; i<n; i++)
	        {
		        if (double.IsNaN(raw_data[i])) { return null; }
		        new_data[i] = raw_data[i];

		        if (double.IsNaN(detect[i])) { return null; }
		        new_detect[i] = detect[i];
	        }

	        // Sorting works on the copies, so raw_data and detect keep their order.
	        Sort.dualsort(0, n-1, new_data, new_detect); 

	        if (num_detect_limit == 1)
	        {
		        for (i=0; i<n; i++)
		        {
			        if (new_detect[i] == 0.0)
			        {
				        pdl[0] = new_data[i];
				        break;
			        }
	        	
		        }
	        } 
	        if (num_detect_limit > 1)
	        {
		        if (new_detect[0] == 0.0)
		        {
			        // Limits sit at their sorted positions with 0.0 elsewhere, for the
			        // zero-skipping pick below.
			        ordered_detect[0] = new_data[0];
		        }

		        for (i=1; i<n; i++)
		        {
			        if (new_detect[i] == 0.0 && new_data[i-1] != new_data[i])
			        {
				        ordered_detect[i] = new_data[i];
			        }
	        	    
		        }

		        // last_found keeps the position of the last limit found, so each pass picks up the next
		        // nonzero slot.
		        last_found = -1;
		        for (j=0; j<num_detect_limit; j++)
		        {
			        for (i=last_found+1; i<n; i++)
			        {
				        if (ordered_detect[i] != 0.0)
				        {
					        last_found = i;
					        break;
				        }
		        	    
			        }

			        pdl[j] = ordered_detect[last_found];
		        }
	                    
	        }

	        return pdl;
	    }


	    /// <summary>
	    /// Returns -99 on NaN. Example: sorted values 1, 1, 2, 3 flagged 0, 0, 1, 0 count the first
	    /// 1 and the 3, giving 2.
	    /// </summary>
	    public static int get_Number_of_Detect_Limit(int n, double[] raw_data, double[] detect)
	    {
		       int i;
		       int num_detect_limit=0;

               double[] new_data=new double[n];
	           double[] new_detect=new double[n];

		        //Copy data into new arrays
		        for (i=0; i<n; i++)
		        {
			        if (double.IsNaN(raw_data[i])) { return -99; }
			        new_data[i] = raw_data[i];
        	
			        if (double.IsNaN(detect[i])) { return -99; }
			        new_detect[i] = detect[i];
		        }

		        //Sort the data
		        Sort.dualsort(0, n-1, ( new_data), ( new_detect)); 

		        if (new_detect[0] == 0.0) 
			        num_detect_limit = num_detect_limit+1;

		        for (i=1; i<n; i++)
		        {
			        if (new_detect[i] == 0.0 && new_data[i-1] != new_data[i])
			        {
				        num_detect_limit = num_detect_limit+1;
			        }
	        		
		        }

	        return num_detect_limit;

	    }


	    /// <summary>
	    /// Reads the first n percentiles, each divided by n. A gamma value with shape k and scale
	    /// theta is theta/2 times a chi-square value with 2k degrees of freedom, hence the 2*kstar
	    /// argument and the tstar/2 factor.
	    /// </summary>
	    public static double[] get_Gamma_Quantiles(int n, double kstar, double tstar, double[] percentile)
	    {
		    if (n < 1)
			    return null;

		    int i;
			double[] quantiles = new double[n];

        	
		    for (i=0; i<n; i++)
			    quantiles[i] = Calc.Ppchi2(percentile[i] / n, 2 * kstar)*tstar / 2;

		    return quantiles;
	    }
    }
}
