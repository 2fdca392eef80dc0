using System;
namespace ProLib
{
	public class ROS
	{
		/// <summary>
		///* LN ESTIMATION Normal errors kind of data.
		/// </summary>
		/// <param name="n"></param>
		/// <param name="raw_data"></param>
		/// <param name="detect"></param>
		/// <returns></returns>
		public static double[] get_ROS_Normal_Estimated_Array (int n, double[] raw_data, double[] detect)
		{
			double[] percentile = null;
			double[] quantile = null;

			return get_ROS_Normal_Estimated_Array(n, raw_data, detect, out percentile, out quantile);
		} 

		/// <summary>
		/// Sorts a copy of the inputs, fits detected values against normal scores of their plotting
		/// positions, and fills nondetects from the fitted line. The result stays in sorted order,
		/// not input order. Needs at least two detects (flag exactly 1); otherwise returns null.
		/// </summary>
		public static double[] get_ROS_Normal_Estimated_Array (int n, double[] raw_data, double[] detect, out double[] percentile, out double[] quantile)// Did not handle ties so far
		{
			int i;
			int n_detect = 0;
			int detect_count=0;

			double SUMuv, SUMu, SUMuu, SUMvv, SUMv;
			double Slope, Intercept;


			double[] estimated_result = new double[n];		// Result values
			double[] data = new double[n];	
			double[] detects = new double[n];		


			quantile =  null;
			percentile =  null;

			for (i = 0; i < n; i++) 
			{
				if (double.IsNaN (raw_data[i])) {
					return null;
				};
				data [i] = raw_data[i];

				if (double.IsNaN (detect[i])) {
					return null;
				};
				detects [i] = detect[i];
				if (detects [i] == 1)
					n_detect++;

			}
			if(n_detect < 2) 
			{
				return null;
			};

			// The percentile routine assumes data and flags are sorted together; sorting only one
			// would pair flags with the wrong values.
			Sort.dualsort (0, n - 1, data, detects);

			// The single case
			if(NDStat.get_Nondetect_Count(n, detects) > 0)
			{ 
				percentile = get_Percentiles_With_Non_Detects( n, data, detects);
				quantile   = get_Normal_Quantiles(n, percentile);
				
				
				SUMu = SUMv=SUMvv=SUMuu = SUMuv = 0;


				/* Count the total number of detects */
				for(i=0 ; i<n ; i++)
				{
					if( detects[i] == 1)
					{
						SUMu += quantile[i];
						SUMv += data[i];
						SUMuu += quantile[i]*quantile[i];
						SUMvv +=  System.Math.Pow(data[i], 2);
						SUMuv += quantile[i]*data[i];
						detect_count++;
					} 
				}

				// Estimation of Slope and Intercept
				Slope =  (detect_count*SUMuv-SUMu*SUMv)/(detect_count*SUMuu - SUMu*SUMu);
				Intercept = (SUMv/detect_count)-(SUMu/detect_count)*Slope;
				

				/* Estimation of the nondetect observations based on the 
				   Parrameter fitted and given by Kvam (PhD thesis S&P, 1991)
				   Using the estimation 1 of Kvam
				*/
				 
				for(i=0 ; i<n ; i++)

				{
					if( detects[i] == 0)
					{
						double temp = Intercept+Slope*quantile[i];
						// Non-finite, huge or near-zero fitted values are replaced by 1e-20, so a
						// nondetect estimate is never zero, NaN or infinite.
						if(double.IsNaN(temp) || double.IsInfinity(temp) || temp > 1e+31 || System.Math.Abs(temp) < 1e-20)
							estimated_result[i] = 1e-20;
						else
							estimated_result[i]=temp;
						 
					}
					else
						estimated_result[i]=data[i];
				}
						
			}
			else // Detect == 0
			{		
				// With no nondetects the sorted data is returned as is, and percentile and
				// quantile stay null.
				for(i=0 ; i<n ; i++)
					estimated_result[i]=data[i];
			}
				 
			return estimated_result;
		}

		
		/// <summary>
		/// * LN ESTIMATION Normal errors kind of data.
		/// </summary>
		/// <param name="n"></param>
		/// <param name="raw_data"></param>
		/// <param name="raw_detects"></param>
		/// <returns></returns>
		public static double[] get_ROS_Normal_Position_Array (int n, double[] raw_data, double[] raw_detects)
		{
			double[] percentile = null;
			double[] quantile = null;
			return	get_ROS_Normal_Position_Array (true, n, raw_data, raw_detects, out percentile, out quantile);
		}

		/// <summary>
		/// * LN ESTIMATION Normal errors kind of data.
		/// </summary>
		/// <param name="PreserveDataOrder"></param>
		/// <param name="n"></param>
		/// <param name="raw_data"></param>
		/// <param name="raw_detects"></param>
		/// <param name="percentile"></param>
		/// <param name="quantile"></param>
		/// <returns></returns>
		public static double[] get_ROS_Normal_Position_Array(bool PreserveDataOrder, int n, double[] raw_data, double[] raw_detects, out double[] percentile, out double[] quantile)// Did not handle ties so far
		{
			// Like the estimated variant, but after the data pass through DC.Attempt_ROS_DataFix,
			// and values, percentiles and quantiles are put back in input order through indices.
			// Needs n of at least 4 after the fix. PreserveDataOrder is not read.
			int i, N;
			int n_detect = 0;
			double SUMuv, SUMu, SUMuu, SUMvv, SUMv;
			double Slope, Intercept;

			percentile = null;
			quantile =  null;


			// New Multi-detection dataset tweak
			double[] data;
			double[] detects;
			int[] indices;

			// Tweak
			if(!DC.Attempt_ROS_DataFix(raw_data, raw_detects, out N, out n, out data, out detects, out indices))
				return null;

			// n here is the count returned by the data fix, replacing the caller's argument.
			if(n < 4)
				return null;

			// The indices will be used in this sort.
			Sort.DataDetectIndexSort(0, N-1, data, detects, indices);


			// The single case
			if(NDStat.get_Nondetect_Count(n, detects) == 0)
			{ 
				// Caveat; sorting by input data
				Sort.IndexSort(0, N-1, data, detects, indices); 

				// With no nondetects the data is put back in input order and returned; percentile
				// and quantile stay null.
				return data;
			}


			percentile = get_Percentiles_With_Non_Detects( n, data, detects);
			quantile   = get_Normal_Quantiles(n, percentile);
				
				
			SUMu = SUMv=SUMvv=SUMuu = SUMuv = 0;


			/* Count the total number of detects */
			for(i=0 ; i<n ; i++)
			{
				if( detects[i] == 1)
				{
					SUMu += quantile[i];
					SUMv += data[i];
					SUMuu += quantile[i]*quantile[i];
					SUMvv +=  System.Math.Pow(data[i], 2);
					SUMuv += quantile[i]*data[i];
					n_detect++;
				} 
			}

			// Estimation of Slope and Intercept
			Slope =  (n_detect*SUMuv-SUMu*SUMv)/(n_detect*SUMuu - SUMu*SUMu);
			Intercept = (SUMv/n_detect)-(SUMu/n_detect)*Slope;
			// Intercepts within 1e-7 of zero are snapped to exactly zero.
			Intercept = (System.Math.Abs(Intercept) > 0.0000001) ? Intercept : 0.0;

			/* Estimation of the nondetect observations based on the 
				Parrameter fitted and given by Kvam (PhD thesis S&P, 1991)
				Using the estimation 1 of Kvam
				*/
				 
			for(i=0 ; i<n ; i++)
			{
				if( detects[i] == 0)
				{
					double temp = Intercept+Slope*quantile[i];
					// This family floors at 1e-10, where the estimated variants use 1e-20.
					if(double.IsNaN(temp) || double.IsInfinity(temp) || temp > 1e+31 || System.Math.Abs(temp) < 1e-10)
						data[i] = 1e-10;
					else
						data[i]=temp;
						 
				}
			}
				
			// Caveat; sorting by input data
			Sort.Index_ROS_Percentile_Quantile_Sort(0, N-1, indices, data, percentile, quantile);
					
				
			return data;
		}

		/// <summary>
		/// * Gamma distribution kind of data
		/// </summary>
		/// <param name="n"></param>
		/// <param name="raw_data"></param>
		/// <param name="raw_detects"></param>
		/// <returns></returns>
		public static double[] get_ROS_Gamma_Estimated_Array (int n, double[] raw_data, double[] raw_detects)
		{
			
			// Gamma ROS on the sorted values: gamma parameters come from the detects, then a line
			// links detected values to gamma quantiles of their plotting positions. Requires at
			// least 4 values, every value above 0, flags in [0,1] and at least 3 detects.
			int i;
			int detect_count = 0;
			int ndetect = 0;
			double k_hat, theta_hat, xbar;
			double[] data = new double[n];	
			double[] detects = new double[n];		
			double[] percentile;
			double[] Xquantile;
			double[] Dxy;
			double[] X;
			double[] Y;
			int j;
			double Slope, Intercept;


			if (n < 4)
				return null;

			for(i=0 ; i<n ; i++)
			{
				if (double.IsNaN(raw_data[i])) {
					return null;
				};
				// Non-positive values are rejected because the gamma fit needs strictly positive
				// data.
				if (raw_data[i] <= 0) {
					return null;
				};
				if (double.IsNaN(raw_detects[i])) {
					return null;
				};
				if (raw_detects[i] < 0 || raw_detects[i] > 1) {
					return null;
				};
				
				data [i] = raw_data[i];
				detects [i] = raw_detects[i];
				if (detects [i] == 1)
					detect_count++;
			}

			if (detect_count < 3) 
			{
				return null;
			};

			Sort.dualsort (0, n - 1, data, detects);
		
			// there are not any non-detect values
			if (NDStat.get_Nondetect_Count(n, detects) == 0) 
			{
				// Without nondetects the caller's own array is returned, not a sorted copy.
				return raw_data;
			};

			ndetect = NDStat.get_Detect_Count(n, detects);
		
			if (ndetect < 3) 
			{
				return null;
			};
			
			// Dxy holds only the detected values, in sorted order, for the parameter estimates.
			Dxy = new double[ndetect];
			j = 0;

			for(i=0 ; i<n ; i++)
			{
				if (detects [i] == 1)
				{
					Dxy[j] = data[i];
					j++;
				}
			}

			xbar = GStat.calc_Mean(ndetect, Dxy);
			k_hat = GAM.calc_K_Hat(ndetect, Dxy);
			theta_hat = GAM.calc_Theta_Hat(xbar, k_hat);
			percentile = get_Percentiles_With_Non_Detects(n, data, detects);
			Xquantile = get_Gamma_Quantiles( n, k_hat, theta_hat, percentile);

			if(Xquantile == null)
			{
				return null;
			}

			// Regression
			X = new double[ndetect];
			Y = new double[ndetect];


			j = 0;
			for(i=0 ; i<n ; i++)
			{
				if (detects[i] != 0)
				{
					X[j]=data[i];
					Y[j]=Xquantile[i];
					j++;
				}
			}
			
			// The argument order passes quantiles as Y and values as X.
			OLS.OLS_Slope_Intercept(ndetect, Y, X, out Slope, out Intercept);
			

			for(i=0 ; i<n ; i++)
				if(detects[i] == 0)
				{
					double temp = Intercept+Slope*Xquantile[i];
					// Estimates at or below CONSTANT.Default_LorriRa_Gamma_ROS, or not finite, are
					// clamped to that constant, which sets the lower bound for every imputed gamma
					// value.
					if(double.IsNaN(temp) || double.IsInfinity(temp) || temp > 1e+31 || temp <= CONSTANT.Default_LorriRa_Gamma_ROS)
						data[i]=CONSTANT.Default_LorriRa_Gamma_ROS;
					else
						data[i]=temp;	
				}
				
			return data;
		}
		
		/// <summary>
		/// * Gamma distribution kind of data
		/// </summary>
		/// <param name="PreserveDataOrder"></param>
		/// <param name="n"></param>
		/// <param name="raw_data"></param>
		/// <param name="raw_detects"></param>
		/// <param name="percentile"></param>
		/// <param name="quantile"></param>
		/// <returns></returns>
		public static double[] get_ROS_Gamma_Position_Array (bool PreserveDataOrder, int n, double[] raw_data, double[] raw_detects, out double[] percentile, out double[] quantile)
		{
			// Gamma ROS after the data fix, with parameters from the observed detects and outputs
			// put back in input order. PreserveDataOrder is not read.
			int i, N;
			percentile = null;
			quantile = null;


			double Slope, Intercept;
			

			// New Multi-detection dataset tweak
			double[] data;
			double[] detects;
			int[] indices;

			// Tweak
			if(!DC.Attempt_ROS_DataFix(raw_data, raw_detects, out N, out n, out data, out detects, out indices))
				return null;

			if(n < 4)
				return null;
			
			// The indices will be used in this sort.
			Sort.DataDetectIndexSort(0, N-1, data, detects, indices);


			// New Tweak
			double[] estimated_result_select;
			estimated_result_select = Transform.get_Observed_Data_Array(n, data, detects);

			// A null here means no observed subset could be formed, so the call ends early.
			if(estimated_result_select == null)
				return null;

			int localN = estimated_result_select.Length;
			
			double k_hat, theta_hat, xbar;

			xbar = GStat.calc_Mean(localN, estimated_result_select);
			k_hat = GAM.calc_K_Hat(localN, estimated_result_select);
			theta_hat = GAM.calc_Theta_Hat(xbar, k_hat);
			if(NDStat.get_Nondetect_Count(n, detects) == 0)
			{
				Sort.IndexSort(0, N-1, data, detects, indices);
				return data;
			}
			percentile = get_Percentiles_With_Non_Detects(n, data, detects);
			quantile = get_Gamma_Quantiles(n, k_hat, theta_hat, percentile);


			// Regression

			double[] X = new double[localN];
			double[] Y = new double[localN];

			int j = 0;
			for(i=0 ; i<n ; i++)
			{
				if (detects[i] != 0)
				{
					X[j]=data[i];
					Y[j]=quantile[i];
					j++;
				}
			}
			
			// localN must equal the number of nonzero flags in detects, or X and Y would be filled
			// past or short of their length.
			OLS.OLS_Slope_Intercept(localN, Y, X, out Slope, out Intercept);
			

			for(i=0 ; i<n ; i++)
			{
				if(detects[i]== 0)
				{
					double temp = Intercept+Slope*quantile[i];
					if(double.IsNaN(temp) || double.IsInfinity(temp) || temp > 1e+31 || temp <= CONSTANT.Default_LorriRa_Gamma_ROS)
						data[i]=CONSTANT.Default_LorriRa_Gamma_ROS;
					else
						data[i]=temp;	
				}
			}

			// Caveat; sorting by input data
			Sort.Index_ROS_Percentile_Quantile_Sort(0, N-1, indices, data, percentile, quantile);
				
			return data;
		}


		/// <summary>
		/// * Gamma distribution kind of data
		/// </summary>
		/// <param name="n"></param>
		/// <param name="raw_data"></param>
		/// <param name="raw_detects"></param>
		/// <param name="percentile"></param>
		/// <param name="quantile"></param>
		/// <returns></returns>
		public static double[] get_ROS_Hat_Gamma_Position_Array (int n, double[] raw_data, double[] raw_detects, out double[] percentile, out double[] quantile)
		{

			// Same as the gamma position method, but the data is restored with IndexSort, so
			// percentile and quantile are left in sorted order while the data returns to input
			// order.
			int i, j, N;
			double k_hat, theta_hat, xbar;
			percentile = null;
			quantile = null;
			double Slope, Intercept;

			double[] X;
			double[] Y;



			// New Multi-detection dataset tweak
			double[] data;
			double[] detects;
			int[] indices;

			// Tweak
			if(!DC.Attempt_ROS_DataFix(raw_data, raw_detects, out N, out n, out data, out detects, out indices))
				return null;

			if(n < 4)
				return null;
			
			// The indices will be used in this sort.
			Sort.DataDetectIndexSort(0, N-1, data, detects, indices);


			// New Tweak
			double[] estimated_result_select;
			estimated_result_select = Transform.get_Observed_Data_Array(n, data, detects);
			// No null check here, unlike the gamma position method, so a null observed array
			// throws.
			int localN = estimated_result_select.Length;

			xbar = GStat.calc_Mean(localN, estimated_result_select);
			k_hat = GAM.calc_K_Hat(localN, estimated_result_select);
			theta_hat = GAM.calc_Theta_Hat(xbar, k_hat);

			
			if(NDStat.get_Nondetect_Count(n, detects) == 0)
			{
				Sort.IndexSort(0, N-1, data, detects, indices);
				return data;
			}
			percentile = get_Percentiles_With_Non_Detects( n, data, detects);
			quantile = get_Gamma_Quantiles(n, k_hat, theta_hat, percentile);

			// Regression

			X = new double[localN];
			Y = new double[localN];

			j = 0;
			for(i=0 ; i<n ; i++)
			{
				if (detects[i] != 0)
				{
					X[j]=data[i];
					Y[j]=quantile[i];
					j++;
				}
			}
			
			OLS.OLS_Slope_Intercept(localN, Y, X, out Slope, out Intercept);
			

			for(i=0 ; i<n ; i++)
				if(detects[i] == 0)
				{
					double temp = Intercept+Slope*quantile[i];
					if(double.IsNaN(temp) || double.IsInfinity(temp) || temp > 1e+31 || temp <= CONSTANT.Default_LorriRa_Gamma_ROS)
						data[i]=CONSTANT.Default_LorriRa_Gamma_ROS;
					else
						data[i]=temp;	
				}
			
			// Caveat; sorting by input data
			Sort.IndexSort(0, N-1, data, detects, indices);
					
			return data;
		}
		/// <summary>
		/// * Gamma distribution kind of data
		/// </summary>
		/// <param name="n"></param>
		/// <param name="raw_data"></param>
		/// <param name="raw_detects"></param>
		/// <param name="percentile"></param>
		/// <param name="quantile"></param>
		/// <returns></returns>
		public static double[] get_ROS_Star_Gamma_Position_Array (int n, double[] raw_data, double[] raw_detects, out double[] percentile, out double[] quantile)
		{
			// Gamma ROS using the k-star and theta-star estimates, with quantiles from
			// _get_Gamma_Quantiles. Data is returned in input order, while percentile and quantile
			// stay sorted.
			int i, j, N;
			double k_star, theta_star, xbar;
			percentile = null;
			quantile = null;

			double Slope, Intercept;

			double[] X;
			double[] Y;


			// New Multi-detection dataset tweak
			double[] data;
			double[] detects;
			int[] indices;

			// Tweak
			if(!DC.Attempt_ROS_DataFix(raw_data, raw_detects, out N, out n, out data, out detects, out indices))
				return null;

			if(n < 4)
				return null;
			
			// The indices will be used in this sort.
			Sort.DataDetectIndexSort(0, N-1, data, detects, indices);


		
			// New Tweak
			double[] estimated_result_select;
			estimated_result_select = Transform.get_Observed_Data_Array(n, data, detects);
			int localN = estimated_result_select.Length;

			xbar = GStat.calc_Mean(localN, estimated_result_select);
			
			if(NDStat.get_Nondetect_Count(n, detects) == 0)
			{
				Sort.IndexSort(0, N-1, data, detects, indices);
				return data;
			}
			percentile = get_Percentiles_With_Non_Detects( n, data, detects);
			k_star = GAM.calc_K_Star(localN, estimated_result_select);
			theta_star = GAM.calc_Theta_Star(xbar, k_star);
			
			quantile = _get_Gamma_Quantiles(n, k_star, theta_star, percentile);

			
			// Regression
			X = new double[localN];
			Y = new double[localN];

			j = 0;
			for(i=0 ; i<n ; i++)
			{
				if (detects[i] != 0)
				{
					X[j]=data[i];
					Y[j]=quantile[i];
					j++;
				}
			}
			
			OLS.OLS_Slope_Intercept(localN, Y, X, out Slope, out Intercept);
			

			for(i=0 ; i<n ; i++)
				if(detects[i] == 0)
				{
					double temp = Intercept+Slope*quantile[i];
					if(double.IsNaN(temp) || double.IsInfinity(temp) || temp > 1e+31 || temp <= CONSTANT.Default_LorriRa_Gamma_ROS)
						data[i]=CONSTANT.Default_LorriRa_Gamma_ROS;
					else
						data[i]=temp;	
				}
				 
			// Caveat; sorting by input data
			Sort.IndexSort(0, N-1, data, detects, indices);
					
			return data;
		}

		/// <summary>
		/// * LN ESTIMATION Normal errors kind of data.
		/// </summary>
		/// <param name="n"></param>
		/// <param name="raw_data"></param>
		/// <param name="detect"></param>
		/// <returns></returns>
		public static double[] get_ROS_Log_Estimated_Array (int n, double[] raw_data, double[] detect)
		{
			double[] percentile = null;
			double[] quantile = null;

			return get_ROS_Log_Estimated_Array(n, raw_data, detect, out percentile, out quantile);
		} 


		/// <summary>
		/// * LN ESTIMATION Normal errors kind of data.
		/// </summary>
		/// <param name="n"></param>
		/// <param name="raw_data"></param>
		/// <param name="detect"></param>
		/// <param name="percentile"></param>
		/// <param name="quantile"></param>
		/// <returns></returns>
		public static double[] get_ROS_Log_Estimated_Array (int n, double[] raw_data, double[] detect, out double[] percentile, out double[] quantile)		// Did not handle ties so far
		{
			// Lognormal ROS: regresses log values of detects on normal scores and back-transforms
			// fitted nondetects with exp. Result is sorted and sized to raw_data.Length, so
			// entries past n stay zero.
			int i;
			int n_detect = 0;
			int detect_count=0;

			double SUMuv, SUMu, SUMuu, SUMvv, SUMv;
			double Slope, Intercept;


			double[] estimated_result = new double[raw_data.Length];		// Result values
			double[] data = new double[n];	
			double[] detects = new double[n];	
			double[] ln_data = new double[raw_data.Length];		
		
			quantile =  null;
			percentile =  null;

			for (i = 0; i < n; i++) 
			{
				if (double.IsNaN (raw_data[i])) {
					return null;
				};
				data [i] = raw_data[i];

				if (double.IsNaN (detect[i])) {
					return null;
				};
				detects [i] = detect[i];
				if (detects [i] == 1)
					n_detect++;

			}
			if(n_detect < 2) 
			{
				return null;
			};

			Sort.dualsort (0, n - 1, data, detects);
			// Log transform runs after sorting so ln_data lines up with data and detects; a null
			// return, as from non-positive input, ends the call.
			ln_data = Transform.get_Log_Transformed_Array(n, data);
			if(ln_data == null)
				return null;
			
			// The single case
			if(NDStat.get_Nondetect_Count(n, detects) > 0)
			{ 
				percentile = get_Percentiles_With_Non_Detects( n, data, detects);
				quantile   = get_Normal_Quantiles(n, percentile);
				
				
				SUMu = SUMv=SUMvv=SUMuu = SUMuv = 0;


				/* Count the total number of detects */
				for(i=0 ; i<n ; i++)
				{
					if( detects[i] == 1)
					{
						SUMu += quantile[i];
						SUMv += ln_data[i];
						SUMuu += quantile[i]*quantile[i];
						SUMvv +=  System.Math.Pow(ln_data[i], 2);
						SUMuv += quantile[i]*ln_data[i];
						detect_count++;
					} 
				}

				// Estimation of Slope and Intercept
				Slope =  (detect_count*SUMuv-SUMu*SUMv)/(detect_count*SUMuu - SUMu*SUMu);
				Intercept = (SUMv/detect_count)-(SUMu/detect_count)*Slope;
				
				/* Estimation of the nondetect observations based on the 
				Parrameter fitted and given by Aitchnison and Brown (Chebyshev p 156, 1976)
				Using the estimation 1 of Kvam
				*/
				 
				for(i=0 ; i<n ; i++)
				{
					if( detects[i] == 0)
					{
						// Back-transforming gives positive values; only underflow or overflow
						// reaches the 1e-20 floor.
						double temp = Math.Exp(Intercept+Slope*quantile[i]);
						if(double.IsNaN(temp) || double.IsInfinity(temp) || temp > 1e+31 || System.Math.Abs(temp) < 1e-20)
							estimated_result[i] = 1e-20;
						else
							estimated_result[i]=temp;
						
					}
					else
						estimated_result[i]=data[i];
				}
			}
			else // Detect == 0
			{		
				for(i=0 ; i<n ; i++)
					estimated_result[i]=data[i];
			}
			return estimated_result;
		}

		/// <summary>
		/// * LN ESTIMATION Normal errors kind of data.
		/// 
		/// </summary>
		/// <param name="n"></param>
		/// <param name="raw_data"></param>
		/// <param name="raw_detects"></param>
		/// <returns></returns>
		public static double[] get_ROS_Log_Position_Array (int n, double[] raw_data, double[] raw_detects)
		{
			double[] percentile =  null;
			double[] quantile = null;
			
			return get_ROS_Log_Position_Array(true, n, raw_data, raw_detects, out percentile, out quantile);
		}
		

		/// <summary>
		/// * LN ESTIMATION Normal errors kind of data.
		/// 
		/// </summary>
		/// <param name="PreserveDataOrder"></param>
		/// <param name="n"></param>
		/// <param name="raw_data"></param>
		/// <param name="raw_detects"></param>
		/// <param name="percentile"></param>
		/// <param name="quantile"></param>
		/// <returns></returns>
		public static double[] get_ROS_Log_Position_Array (bool PreserveDataOrder, int n, double[] raw_data, double[] raw_detects, out double[] percentile, out double[] quantile)		// Did not handle ties so far
		{
			int i, N;
			int n_detect = 0;

			double SUMuv, SUMu, SUMuu, SUMvv, SUMv;
			double Slope, Intercept;


			percentile =  null;
			quantile = null;


			// New Multi-detection dataset tweak
			double[] data;
			double[] detects;
			int[] indices;

			// Tweak
			if(!DC.Attempt_ROS_DataFix(raw_data, raw_detects, out N, out n, out data, out detects, out indices))
				return null;

			if(n < 4)
				return null;
			
			// The indices will be used in this sort.
			Sort.DataDetectIndexSort(0, N-1, data, detects, indices);



			double[] ln_data;
			ln_data = Transform.get_Log_Transformed_Array(n, data);
			if(ln_data == null)
				return null;
			
			// The single case
			if(NDStat.get_Nondetect_Count(n, detects) == 0)
			{ 
				// Caveat; sorting by input data
				Sort.IndexSort(0, N-1, data, detects, indices); 

				return data;
			}


			percentile = get_Percentiles_With_Non_Detects(n, data, detects);
			quantile = get_Normal_Quantiles(n, percentile);
				
				
			SUMu = SUMv=SUMvv=SUMuu = SUMuv = 0;


			/* Count the total number of detects */
			for(i=0 ; i<n ; i++)
			{
				if( detects[i] == 1)
				{
					SUMu += quantile[i];
					SUMv += ln_data[i];
					SUMuu += quantile[i]*quantile[i];
					SUMvv +=  System.Math.Pow(ln_data[i], 2);
					SUMuv += quantile[i]*ln_data[i];
					n_detect++;
				} 
			}


			// Estimation of Slope and Intercept
			Slope =  (n_detect*SUMuv-SUMu*SUMv)/(n_detect*SUMuu - SUMu*SUMu);
			Intercept = (SUMv/n_detect)-(SUMu/n_detect)*Slope;
			// Intercepts below 1e-7 in size are zeroed before back-transforming, so exp(intercept)
			// becomes exactly 1.
			Intercept = (System.Math.Abs(Intercept) > 0.0000001) ? Intercept : 0.0;

			/* Estimation of the nondetect observations based on the 
				Parrameter fitted and given by Kvam (PhD thesis S&P, 1991)
				Using the estimation 1 of Kvam
				*/
				 
			for(i=0 ; i<n ; i++)
			{
				if( detects[i] == 0)
				{
					double temp = Math.Exp(Intercept+Slope*quantile[i]);
					if(double.IsNaN(temp) || double.IsInfinity(temp) || temp > 1e+31 || System.Math.Abs(temp) < 1e-10)
						data[i] = 1e-10;
					else
						data[i]=temp;
						 
				}
			}
				
			// Caveat; sorting by input data
			Sort.Index_ROS_Percentile_Quantile_Sort(0, N-1, indices, data, percentile, quantile);
				

			return data;
		}
		/// <summary>
		/// Lognormal ROS that takes quantiles from the caller, which must already be in the sorted
		/// order of the data. It does not check the detect count or the log transform result.
		/// </summary>
		public static double[] _get_ROS_Log_Estimated_Array (int n, double[] raw_data, double[] detect, double[] quantile)
		{
			int i;
			int detect_count=0;

			double SUMuv, SUMu, SUMuu, SUMvv, SUMv;
			double Slope, Intercept;


			double[] estimated_result = new double[n];		// Result values
			double[] data = new double[n];	
			double[] detects = new double[n];		
			double[] data_ordered = new double[n];		

			for (i = 0; i < n; i++) 
			{
				if (double.IsNaN (raw_data[i])) {
					return null;
				};
				data [i] = raw_data[i];

				if (double.IsNaN (detect[i])) {
					return null;
				};
				detects [i] = detect[i];

				if (double.IsNaN (quantile [i])) {
					return null;
				};
			}

			Sort.dualsort (0, n - 1, data, detects);
			data_ordered = Transform.get_Log_Transformed_Array(n, data);

			SUMu = SUMv=SUMvv=SUMuu = SUMuv = 0;


			/* Count the total number of detects */
			for(i=0 ; i<n ; i++)
			{
				if( detects[i] == 1)
				{
					SUMu += quantile[i];
					SUMv += data_ordered[i];
					SUMuu += quantile[i]*quantile[i];
					SUMvv +=  System.Math.Pow(data_ordered[i], 2);
					SUMuv += quantile[i]*data_ordered[i];
					detect_count++;
				} 
			}

			// Estimation of Slope and Intercept
			Slope =  (detect_count*SUMuv-SUMu*SUMv)/(detect_count*SUMuu - SUMu*SUMu);
			Intercept = (SUMv/detect_count)-(SUMu/detect_count)*Slope;

			/* Estimation of the nondetect observations based on the 
				Parrameter fitted and given by Aitchnison and Brown (Chebyshev p 156, 1976)
				Using the estimation 1 of Kvam
				*/
				 
			for(i=0 ; i<n ; i++)
			{
				if( detects[i] == 0)
				{
					double temp = Math.Exp(Intercept+Slope*quantile[i]);
					if(double.IsNaN(temp) || double.IsInfinity(temp) || temp > 1e+31 || System.Math.Abs(temp) < 1e-20)
						estimated_result[i] = 1e-20;
					else
						estimated_result[i]=temp;
						
				}
				else
					estimated_result[i]=data[i];
			}
			return estimated_result;
		}
		
		/// <summary>
		/// This is qdist() in ROS
		/// </summary>
		/// <param name="n"></param>
		/// <param name="khat"></param>
		/// <param name="theta_hat"></param>
		/// <param name="percentile"></param>
		/// <returns></returns>
		public static double[] get_Gamma_Quantiles(int n, double khat, double theta_hat, double[] percentile)
		{
			if(n < 1) 
			{
				return null;
			};
			if(percentile == null) 	
			{
				return null;
			};

			int i;
			double[] Result = new double[n];
			double[] Xquantile = new double[n];

			for (i=0; i < n; i++)
			{
				// Gamma quantile through the chi-square relation: a gamma(k, theta) variate equals
				// theta/2 times a chi-square with 2k degrees of freedom.
				Result[i] = Calc.Ppchi2(percentile[i],2.0*khat)*theta_hat/2.0;
				// Xquantile is filled but never returned; only Result leaves this method.
				Xquantile[i] =  Calc.InverseChi(1-percentile[i],2.0*khat)*theta_hat/2.0;
			}
			return Result;
		}

		/// <summary>
		/// This is qdist() in ROS
		/// </summary>
		/// <param name="n"></param>
		/// <param name="kstar"></param>
		/// <param name="tstar"></param>
		/// <param name="percentile"></param>
		/// <returns></returns>
		public static double[] _get_Gamma_Quantiles(int n, double kstar, double tstar, double[] percentile)
		{
			if(n < 1) 
			{
				return null;
			};
			if(percentile == null) 	
			{
				return null;
			};

			int i;
			double[] Result = new double[n];

			for (i=0; i < n; i++)
				Result[i] = Calc.Ppchi2(percentile[i],2.0*kstar)*tstar/2.0;

			return Result;
		}

		/// <summary>
		/// This is qros() in ROS
		/// </summary>
		/// <param name="n"></param>
		/// <param name="percentile"></param>
		/// <returns></returns>
		private static double[] get_Normal_Quantiles (int n, double[] percentile)
		{
			// Sized from percentile, not from n, so a null percentile throws here rather than
			// returning null.
			double[] result = new double[percentile.Length];

			for(int i = 0; i < percentile.Length; i++)
				result[i] = Calc.Normal_CDF_Inverse(percentile[i]);

			return result;
		}

		/// <summary>
		/// Builds plotting positions for censored data, one per element of the sorted input, in the
		/// order nondetects-below-lowest-limit substitutes first, then per detection limit its
		/// nondetects followed by its detects. Returns null when any value is NaN or when every
		/// reading is a detect, so callers must only reach it with at least one nondetect.
		/// </summary>
		private static double[] get_Percentiles_With_Non_Detects(int n, double[] ordered_raw_data, double[] ordered_detect) // This Function is the dist() function with no pe
		{
			bool all_detects = true;

			int i, j;
			int n_DD = 0;

			// the "d" array
			double[] result = new double[n];
			double[] data =   new double[n];
			double[] detects = new double[n];

			for(i = 0; i < n; i++)
			{
				if (double.IsNaN (ordered_raw_data[i])) {
					return null;
				}
				else
					data[i] = ordered_raw_data[i];
				if (double.IsNaN (ordered_detect[i])) {
					return null;
				}
				else
					detects[i] = ordered_detect[i];
				if (detects[i] == 0) 
				{
					all_detects = false;
				}
			}
		
			if(all_detects)
			{
				return null;
			}

			// There is at least one non-detect.

			double[] distinctDataLevels = NDStat.get_Detect_Limits(n, data, detects);


			// Making storage space for  data
			// Helping variables
			double[] pu = new double[distinctDataLevels.Length+1];
			int[] n_b = new int[distinctDataLevels.Length];
			int[] n_x = new int[distinctDataLevels.Length];
			int[] n_y = new int[distinctDataLevels.Length];

			// Sentinel for the step above the highest detection limit, so the recurrence below can
			// read pu[j+1] for the top level.
			pu[distinctDataLevels.Length] = 0;


			// Collect the numbers of detections and nondetections for each detection limit
			int downFrom = n - 1;
			for(j = distinctDataLevels.Length-1; j >= 0; j--)
			{
				for(i = downFrom; i >= 0; i--)
				{
					if(data[i] >= distinctDataLevels[j] && detects[i] == 1)
					{
						n_b[j]++;
						// Moving the start point down means each detect is counted for only one
						// limit, the highest one it reaches, because limits are walked from the
						// top.
						downFrom = i-1;
					}
					
					// A nondetect exactly at this limit counts both as censored at this level
					// (n_x) and as lying at or below it (n_y).
					if (data[i] == distinctDataLevels[j] && detects[i] == 0)
					{
						n_y[j]++;
						n_x[j]++;
					}

					// Everything below the limit, detect or not, counts toward n_y; this inner
					// loop restarts from downFrom, so lower readings are counted again for each
					// lower limit.
					if (data[i] < distinctDataLevels[j])
						n_y[j]++;
				}
			}
			
			// Detects that fall below the lowest limit are counted separately; they get plotting
			// positions spread evenly under the lowest limit's share.
			for( i = 0; i < n_b[0] + n_y[0]; i++ )
			{
				if (data[i] < distinctDataLevels[0] && detects[i] == 1)
				{
					n_DD++;
				}
			}

			
			// Now calculate the percentiles
			// Go for the highest detection limit first ...
			for(j = distinctDataLevels.Length - 1; j >= 0; j-- )
			{
				// Exceedance probability above each limit, built from the highest limit down:
				// pu[j] = pu[j+1] + n_b/(n_b+n_y) of the remaining mass. Example with one limit, 3
				// detects above and 2 readings at or below: pu[0] = 0 + 3*(1-0)/5 = 0.6.
				pu[j] = pu[j+1] + n_b[j] * (1 - pu[j+1]) / (n_b[j] + n_y[j]);
			}

			// Assign percentiles to those substituted nondetect readings
			int loi;
			int index = 0;
			// index advances through result in the same order the sorted data must already be in;
			// if the sort order differs from this grouping, positions land on the wrong readings.
			if(n_DD > 0)
			{
				index = n_DD;
				for(loi = 0; loi < n_DD; loi++ )
					result[loi] = (loi + 1d) * (1 - pu[0]) / (n_DD + 1d);
			}

			// Assign percentiles to the nondetect readings at each detection limit.
			for(j = 0; j < distinctDataLevels.Length; j++ )
			{
				for(i = 0; i < n_x[j]; i++)
				{
					// Nondetects at a limit share the probability below it evenly: with n_x = 1
					// and pu = 0.6 the position is 0.4/2 = 0.2.
					result[index] = (i + 1) * (1 - pu[j])/ (n_x[j] + 1);
					index++;
				}

				for(i = 0; i < n_b[j]; i++)
				{
					// Detects above a limit are spread across the band between this limit and the
					// next: with pu[j] = 0.6, pu[j+1] = 0 and 3 detects they get 0.55, 0.7 and
					// 0.85.
					result[index] = (1 - pu[j]) + (i+1) * (pu[j]-pu[j+1])/ (n_b[j]+1);
					index++;
				}
			}

			return result;
		}

		/// <summary>
		/// Plain (i + 0.5)/n plotting positions, ignoring censoring; n = 4 gives 0.125, 0.375,
		/// 0.625, 0.875. Returns null for n below 1.
		/// </summary>
		private static double[] _get_Percentiles(int n)
		{
			double one = n;
			int i;

			if(n < 1)		
			{
				return null;
			};

			double[] result = new double[n];

			for (i=0; i < n; i++)
				result[i]=(i+.5) / (one);

			return result;
		}

		/// <summary>
		/// These three return only the detect flags reordered by the value sort, so callers can
		/// line up flags with sorted results.
		/// </summary>
		public static double[] get_ROS_Normal_Estimated_DXY_Elements(int n, double[] raw_data, double[] detect)	// Did not handle ties so far
		{
			int i;	
			double[] data = new double[n];	
			double[] detects = new double[n];	
			for (i = 0; i < n; i++) 
			{
				if (double.IsNaN (raw_data[i])) {
					return null;
				};
				data [i] = raw_data[i];
				if (double.IsNaN (detect[i])) {
					return null;
				};
				detects [i] = detect[i];
				
			};
			Sort.dualsort (0, n - 1, data, detects);

			return detects;
		} 

		public static double[] get_ROS_Gamma_Estimated_DXY_Elements(int n, double[] raw_data, double[] detect)	// Did not handle ties so far
		{
			int i;	
			double[] data = new double[n];	
			double[] detects = new double[n];	
			for (i = 0; i < n; i++) 
			{
				if (double.IsNaN (raw_data[i])) {
					return null;
				};
                data[i] = raw_data[i];
				if (double.IsNaN (detect[i])) {
					return null;
				};
				detects [i] = detect[i];
				
			};
			Sort.dualsort (0, n - 1, data, detects);

			return detects;
		} 

		public static double[] get_ROS_Log_Estimated_DXY_Elements(int n, double[] raw_data, double[] detect)	// Did not handle ties so far
		{
			int i;	
			double[] data = new double[n];	
			double[] detects = new double[n];	
			for (i = 0; i < n; i++) 
			{
				if (double.IsNaN (raw_data[i])) {
					return null;
				};
				data [i] = raw_data[i];
				if (double.IsNaN (detect[i])) {
					return null;
				};
				detects [i] = detect[i];
			};
			Sort.dualsort (0, n - 1, data, detects);

			return detects;
		}

		/// <summary>
		/// Normal ROS that returns values in input order through indices, with no data fix or
		/// minimum size check.
		/// </summary>
		public static double[] _get_ROS_Normal_Position_Array (int n, double[] raw_data, double[] detect)	// Did not handle ties so far
		{
			int i;
			int n_detect = 0;

			double SUMuv, SUMu, SUMuu, SUMvv, SUMv;
			double Slope, Intercept;


			int[] indices = new int[n];
			double[] data = new double[n];	
			double[] detects = new double[n];			


			double[] result = new double[n];


			for (i = 0; i < n; i++) 
			{
				if (double.IsNaN (raw_data[i])) {
					return null;
				};
				data [i] = raw_data[i];
				if (double.IsNaN (detect[i])) {
					return null;
				};
				detects [i] = detect[i];
				indices [i] = i; 

			}
			Sort.SelnovelSort (0, n - 1, data, detects, indices);

			// The single case
			if(NDStat.get_Nondetect_Count(n, detects) > 0)
			{ 
				double[] temp_percentile = get_Percentiles_With_Non_Detects( n, data, detects);
				double[] temp_quantile   = get_Normal_Quantiles(n, temp_percentile);
				
				
				SUMu = SUMv=SUMvv=SUMuu = SUMuv = 0;


				/* Count the total number of detects */
				for(i=0 ; i<n ; i++)
				{
					if( detects[i] == 1)
					{
						SUMu += temp_quantile[i];
						SUMv += data[i];
						SUMuu += temp_quantile[i]*temp_quantile[i];
						SUMvv +=  System.Math.Pow(data[i], 2);
						SUMuv += temp_quantile[i]*data[i];
						n_detect++;
					} 
				}

				// Estimation of Slope and Intercept
				Slope =  (n_detect*SUMuv-SUMu*SUMv)/(n_detect*SUMuu - SUMu*SUMu);
				Intercept = (SUMv/n_detect)-(SUMu/n_detect)*Slope;
				

				/* Estimation of the nondetect observations based on the 
				   Parrameter fitted and given by Kvam (PhD thesis S&P, 1991)
				   Using the estimation 1 of Kvam
				*/
				 
				for(i=0 ; i<n ; i++)
				{
					if( detects[i] == 0)
					{
						double temp = Intercept+Slope*temp_quantile[i];
						if(double.IsNaN(temp) || double.IsInfinity(temp) || temp > 1e+31 || System.Math.Abs(temp) < 1e-20)
							result[i] = 1e-20;
						else
							result[i]=temp;
 
					}
					else
						result[i]=data[i];
				}
						
			}
			else // Detect == 0
			{		
				for(i=0 ; i<n ; i++)
					result[i]=data[i];
			}

			// Restores input order; detects is reordered along with the result.
			Sort.IndexSort(0, n - 1, result, detects, indices);

			return result;
		}

		public static double[] _get_ROS_Log_Position_Array (int n, double[] raw_data, double[] detect, double[] quantile)	// Did not handle ties so far
		{
			int i;
			int n_detect = 0;

			double SUMuv, SUMu, SUMuu, SUMvv, SUMv;
			double Slope, Intercept;


			int[] indices = new int[n];
			double[] data = new double[n];	
			double[] detects = new double[n];		
			double[] data_ordered = new double[n];		



			double[] result;


			for (i = 0; i < n; i++) 
			{
				if (double.IsNaN (raw_data[i])) {
					return null;
				};
				data [i] = raw_data[i];
				if (double.IsNaN (detect[i])) {
					return null;
				};
				detects [i] = detect[i];

				if (double.IsNaN (quantile [i])) {
					return null;
				};
				indices [i] = i;
			}
			Sort.SelnovelSort (0, n - 1, data, detects, indices);
			data_ordered = Transform.get_Log_Transformed_Array(n, data);

			SUMu = SUMv=SUMvv=SUMuu = SUMuv = 0;

			/* Count the total number of detects */
			for(i=0 ; i<n ; i++)
			{
				if( detects[i] == 1)
				{
					SUMu += quantile[i];
					SUMv += data_ordered[i];
					SUMuu += quantile[i]*quantile[i];
					SUMvv +=  System.Math.Pow(data_ordered[i], 2);
					SUMuv += quantile[i]*data_ordered[i];
					n_detect++;
				} 
			}




			// Estimation of Slope and Intercept
			Slope =  (n_detect*SUMuv-SUMu*SUMv)/(n_detect*SUMuu - SUMu*SUMu);
			Intercept = (SUMv/n_detect)-(SUMu/n_detect)*Slope;

			result = new double[n];
			/* Estimation of the nondetect observations based on the 
				Parrameter fitted and given by Aitchnison and Brown (Chebyshev p 156, 1976)
				Using the estimation 1 of Kvam
				*/
				 
			for(i=0 ; i<n ; i++)
			{
				if( detects[i] == 0)
				{
					double temp = Math.Exp(Intercept+Slope*quantile[i]);
					if(double.IsNaN(temp) || double.IsInfinity(temp) || temp > 1e+31 || System.Math.Abs(temp) < 1e-20)
						result[i] = 1e-20;
					else
						result[i]=temp;
						
				}
				else
					result[i]=data[i];
			}
			Sort.IndexSort(0, n - 1, result, detects, indices);

			return result;
		}

		/// <summary>
		/// Here ln_data holds the raw values and data holds their logs; the names are swapped
		/// relative to their contents.
		/// </summary>
		public static double[] _get_ROS_Log_Position_Array (int n, double[] raw_data, double[] detect)	// Did not handle ties so far
		{
			int i;
			int n_detect = 0;

			double SUMuv, SUMu, SUMuu, SUMvv, SUMv;
			double Slope, Intercept;


			int[] indices = new int[n];
			double[] data = new double[raw_data.Length];	
			double[] detects = new double[n];	
			double[] ln_data = new double[n];		


			double[] result = new double[raw_data.Length];


			for (i = 0; i < n; i++) 
			{
				if (double.IsNaN (raw_data[i])) {
					return null;
				};
				ln_data [i] = raw_data[i];
				if (double.IsNaN (detect[i])) {
					return null;
				};
				detects [i] = detect[i];

				indices [i] = i;

			}
			Sort.SelnovelSort (0, n - 1, ln_data, detects, indices);
			data = Transform.get_Log_Transformed_Array(n, ln_data);
			if(data == null)
				return null;
			
			

			// The single case
			if(NDStat.get_Nondetect_Count(n, detects) > 0)
			{ 
				// Percentiles come from raw values, but the fit uses their logs.
				double[] temp_percentile = get_Percentiles_With_Non_Detects( n, ln_data, detects);
				double[] temp_quantile   = get_Normal_Quantiles(n, temp_percentile);
				
				
				SUMu = SUMv=SUMvv=SUMuu = SUMuv = 0;

				/* Count the total number of detects */
				for(i=0 ; i<n ; i++)
				{
					if( detects[i] == 1)
					{
						SUMu += temp_quantile[i];
						SUMv += data[i];
						SUMuu += temp_quantile[i]*temp_quantile[i];
						SUMvv +=  System.Math.Pow(data[i], 2);
						SUMuv += temp_quantile[i]*data[i];
						n_detect++;
					} 
				}

				// Estimation of Slope and Intercept
				Slope =  (n_detect*SUMuv-SUMu*SUMv)/(n_detect*SUMuu - SUMu*SUMu);
				Intercept = (SUMv/n_detect)-(SUMu/n_detect)*Slope;
				

				/* Estimation of the nondetect observations based on the 
				   Parrameter fitted and given by Kvam (PhD thesis S&P, 1991)
				   Using the estimation 1 of Kvam
				*/
				 
				for(i=0 ; i<n ; i++)
				{
					if( detects[i] == 0)
					{
						double temp = Math.Exp(Intercept+Slope*temp_quantile[i]);
						if(double.IsNaN(temp) || double.IsInfinity(temp) || temp > 1e+31 || System.Math.Abs(temp) < 1e-20)
							result[i] = 1e-20;
						else
							result[i]=temp;
 
					}
					else
						result[i]=ln_data[i];
				}
						
			}
			else // Detect == 0
			{		
				for(i=0 ; i<n ; i++)
					result[i]=ln_data[i];
			}

			Sort.IndexSort(0, n - 1, result, detects, indices);

			return result;
		}


		/// <summary>
		/// Gamma ROS that returns input order; detect_count here counts nondetects, despite its
		/// name. Low_ROS_Constant is not used.
		/// </summary>
		public static double[] _get_ROS_Gamma_Position_Array (int n, double Low_ROS_Constant, double[] raw_data, double[] detects)
		{
			int i, j;
			int detect_count = 0, ndetect = 0;
			double k_hat_star, theta_hat_star, xbar;
			double x=0, y=0, xy=0, xx=0, yy=0;
			double slope, intercept;
			int[] indices = new int[n];
			double[] Dxy;
			double[] percentile;
			double[] Xquantile;
		

			double[] data = new double[n];	
			double[] detects1 = new double[n];		

			if (n < 4)
				return null;

			// Copy and check inputs
			for(i=0 ; i<n ; i++)
			{
				if (double.IsNaN(raw_data[i])) {
					return null;
				};
                if (raw_data[i] <= 0) {
                    return null;
                }
				if (double.IsNaN(detects[i])) {
					return null;
				};
				if (detects[i] < 0 || detects[i] > 1) {
					return null;
				};
				if(detects[i] == 0)
				{
					detect_count++;
				}
				data[i] = raw_data[i];
			    detects1[i] = detects[i];
				indices[i] = i;
			}

			// No nondetects means the copy is returned unsorted and unchanged.
			if(detect_count == 0)
				return data;

			Sort.DataDetectIndexSort(0, n-1, data, detects1, indices);

			
			ndetect = NDStat.get_Detect_Count(n, detects1);
			if(ndetect < 3)
			{
				return null;
			}
			
			Dxy = new double[ndetect];
			j = 0;
			for(i=0 ; i<n ; i++)
			{
				if(detects1[i] == 1)
				{
					Dxy[j]=data[i];
					j++;
				}
			}

			k_hat_star = GAM.calc_K_Star(ndetect, Dxy);
			xbar = GStat.calc_Mean(ndetect, Dxy);
			theta_hat_star = GAM.calc_Theta_Star(xbar, k_hat_star);
			percentile = get_Percentiles_With_Non_Detects(n, data, detects1);
			Xquantile = get_Gamma_Quantiles(n, k_hat_star, theta_hat_star, percentile);
			
			
			// ---- Regression ----
			for(i=0 ; i<n ; i++)
			{
				if(detects1[i] != 0)
				{
					
					// Sums are built with quantile as x and value as y, so the line predicts the
					// value from the quantile.
					x += Xquantile[i];		// x is Xquantile and y is X. Kept like this (from the fortran code) so outcome is the same.
					y += data[i];
					yy += data[i]*data[i];
					xx += Xquantile[i]*Xquantile[i] ;
					xy += Xquantile[i]*data[i];
				}
			}

			slope = (ndetect*xy - x*y)/(ndetect*xx - x*x);
			intercept = (y-slope*x)/(ndetect);
			intercept = (System.Math.Abs(intercept) > 0.0000001) ? intercept : 0.0;
			


			for(i=0 ; i<n ; i++)
			{
				if(detects1[i] == 0)
				{
					// The fitted line is applied on the raw scale, where it was fit.
					double temp = intercept+slope*Xquantile[i];
					if(double.IsNaN(temp) || double.IsInfinity(temp) || temp > 1e+31 || temp <= CONSTANT.Default_LorriRa_Gamma_ROS)
						data[i]=CONSTANT.Default_LorriRa_Gamma_ROS;
					else
						data[i]=temp;	
					
				}
			}

			Sort.IndexSort(0, n-1, data, detects1, indices);
			
			return data;
		}
	}
}
