/*
 * Gathers the library's yes/no checks on sample data. They cover whether values can be
 * log-transformed, whether a censored sample meets the preconditions of the MLE, ROS, Winsor,
 * gamma-regression and H-statistic calculations, and whether goodness-of-fit statistics accept a
 * normal, lognormal or gamma model. Every method is static and keeps no state, and most take a
 * count n plus parallel arrays in which a detects entry of 0.0 marks a nondetect. Raw-data
 * overloads compute their statistics through GOF, GStat, NDStat and GAM, then apply the same
 * comparisons as the overloads that take precomputed statistics and critical values. Missing or
 * NaN inputs generally give false for "is" and "can" checks and true for "suspect", "not valid"
 * and NA-flag checks.
 */
using System;

namespace ProLib
{
	public class Test
	{

		//******************** TEST FOR OPERATION IS LOGTRANSFORMABLE ********************

		public static bool is_Log_Transformable( int n, double[] data )
		{
			int i;

			if( n < 1 ) {
				return false;
			}

			if( data == null ) {
				return false;
			}
			
			for( i=0; i < n; i++ ) {
				if( Double.IsNaN( data[i] ) ) {
					return false;
				}
				if( data[i] <= 0.0 ) {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Exact negation of is_Log_Transformable: the same checks with each return inverted, so an
		/// empty or null sample counts as not transformable.
		/// </summary>
		public static bool is_Not_Log_Transformable( int n, double[] data )
		{
			int i;

			if( n < 1 ) {
				return true;
			}

			if( data == null ) {
				return true;
			}
			
			for( i=0; i < n; i++ ) {
				if( Double.IsNaN( data[i] ) ) {
					return true;
				}
				if( data[i] <= 0.0 ) {
					return true;
				}
			}

			return false;
		}

		//******************** TEST FOR CENSORED DATA SETS ********************
 
		public static bool is_Left_Censored_Dataset( int n, double[] data, double[] detects )
		{
			// Left-censoring holds when every observed value is at least the largest nondetect.
			// For example, observed {5, 7} with a largest nondetect of 4 gives 5 ≥ 4 and true. A
			// null observed array or a NaN maximum gives false.
			int count;
			double maximum_nondetect, minimum;
			double[] observed_data;

			observed_data = Transform.get_Observed_Data_Array( n, data, detects );

			if( observed_data == null ) {
				return false;
			}

			maximum_nondetect = NDStat.calc_Maximum_Nondetect( n, data, detects ); 

			if( Double.IsNaN( maximum_nondetect ) ) {
				return false;
			}

			// The observed array can be shorter than n, so its own length is passed when taking
			// the minimum.
			count = observed_data.GetLength( 0 );

			minimum = GStat.calc_Minimum( count, observed_data );

			return ( minimum >= maximum_nondetect );
		}

		//******************** TESTS FOR MAXIMUM LIKELIHOOD ESTIMATION ********************

		public static bool is_Suspect_MLE_Estimate( int n, double[] data, double[] detects )
		{
			// Flags an MLE mean as suspect through four tests in order, returning true at the
			// first failure. The tests are: fewer than three rightmost uncensored values; more
			// than 40% of the n values outside that group; a NaN uncensored mean; or an MLE mean
			// that is NaN, negative or above twice the uncensored mean. Only when every test
			// passes is the estimate accepted.
			int ru_count;
			double mle_mean, uncensored_mean;
			double[] ru_observed_data;

			ru_count = NDStat.get_Rightmost_Uncensored_Count( n, data, detects );

			//-1--test///

			if( ru_count < 3 ) {
				return true;
			}
			

			ru_observed_data = NDStat.get_Rightmost_Uncensored_Array( n, data, detects );

			if( ru_observed_data == null ) {
				return true;
			}

			//-2--test////

			if( ( (double) (n - ru_count) ) / ( (double) n ) > 0.4 ) {
				// Reached when the share of values outside the rightmost uncensored group is above
				// 0.4. For example, n = 10 with 6 uncensored gives exactly 0.4 and passes, while 5
				// uncensored gives 0.5 and lands here. The double casts keep the division from
				// truncating to 0.
				return true;
			}
	
			//-3--test--///
			uncensored_mean = GStat.calc_Mean( ru_count, ru_observed_data );

			if( Double.IsNaN( uncensored_mean ) ) {
				return true;
			}

			//--4-test--//
			mle_mean = MLE.calc_MLE_Mean( n, data, detects );

			if( Double.IsNaN( mle_mean ) || mle_mean < 0.0 ) {
				return true;
			}

			// Compares with twice the plain mean of the uncensored group; for example, an
			// uncensored mean of 3 flags any MLE mean above 6.
			if( mle_mean > 2.0 * uncensored_mean ) {
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// The same acceptance checks for an MLE mean the caller already computed, without the
		/// minimum-count and 40% tests. Only a NaN or negative mean, a null or empty uncensored
		/// group, a NaN uncensored mean, or a mean above twice the uncensored mean flags it.
		/// </summary>
		public static bool is_Suspect_MLE_Estimate( double mle_mean, int n, double[] data, double[] detects )
		{
			int ru_count;
			double uncensored_mean;
			double[] ru_observed_data;

			if( Double.IsNaN( mle_mean ) || mle_mean < 0.0 ) {
				return true;
			}

			ru_observed_data = NDStat.get_Rightmost_Uncensored_Array( n, data, detects );

			if( ru_observed_data == null ) {
				return true;
			}

			// The count comes from the returned array, so it matches what calc_Mean receives.
			ru_count = ru_observed_data.GetLength( 0 );

			if( ru_count <= 0 ) {
				return true;
			}

			uncensored_mean = GStat.calc_Mean( ru_count, ru_observed_data );

			if( Double.IsNaN( uncensored_mean ) ) {
				return true;
			}

			if( mle_mean > 2.0 * uncensored_mean ) {
				return true;
			}
						
			return false;
		}

		/// <summary>
		/// Applies only the nondetect-share test. It returns true when the uncensored group is null
		/// or empty, or when more than 40% of n lies outside it; for example, n = 20 with 11
		/// uncensored gives 9/20 = 0.45 and true.
		/// </summary>
		public static bool is_Suspect_MLE_Non_Detect_Percentage( int n, double[] data, double[] detects )
		{
			int ru_count;
			double[] ru_observed_data;

			ru_observed_data = NDStat.get_Rightmost_Uncensored_Array( n, data, detects );

			if( ru_observed_data == null ) {
				return true;
			}

			ru_count = ru_observed_data.GetLength( 0 );

			if( ru_count <= 0 ) {
				return true;
			}

			//-2--test////
			if( ( (double) (n - ru_count) ) / ( (double) n ) > 0.4 ) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Works on the log scale: the caller supplies log-transformed data and the MLE mean of the
		/// logs. The estimate is suspect when it is NaN or exceeds the uncensored log mean at all;
		/// no factor of two is applied as on the raw scale.
		/// </summary>
		public static bool is_Suspect_Log_MLE_Estimate( int n, double[] log_data, double[] detects, double mle_meanx )
		{
			int ru_count;
			double uncensored_mean;
			double[] ru_observed_data;

			//--1-test--//
			if( Double.IsNaN( mle_meanx ) ) {
				return true;
			}

			//--2-test--//
			ru_observed_data = NDStat.get_Rightmost_Uncensored_Array( n, log_data, detects );

			if( ru_observed_data == null ) {
				return true;
			}

			// The count here comes from PStat.calc_Number_Observations on the returned array
			// rather than from its length.
			ru_count = PStat.calc_Number_Observations( ru_observed_data );

			if( ru_count <= 0 ) {
				return true;
			}

			//--3--test--//
			uncensored_mean = GStat.calc_Mean( ru_count, ru_observed_data );

			if( Double.IsNaN( uncensored_mean ) ) {
				return true;
			}

			//--4--test--//
			if( mle_meanx > uncensored_mean ) {
				return true;
			}
		
			return false;
		}

		//******************** TESTS FOR DIFFERENCE ********************

		public static bool is_Difference( int n, double[] data )
		{
			// Reports whether the first n values are not all equal. The empty loop advances index
			// while values match data[0], so it stops at the first different value. For example,
			// {2, 2, 3} stops at index 2, which is below 3, and returns true, while {2, 2, 2} runs
			// to index 3 and returns false. An n below 1 returns false.
			int index;
			double check;
			
			if( n < 1 ) {
				return false;
			}

			for( index=1, check=data[0]; index < n && data[index] == check; index++ ) {
			}

			if( index < n || check != data[n-1] ) {
				return true;
			}

			return false;
		}

		//******************** TESTS FOR GOF ********************
		
		public static bool is_Normal_Distribution_Shapiro_Wilk( double test, double crit )
		{
			// Shapiro–Wilk accepts normality when W exceeds its critical value; a NaN in either
			// input rejects.
			if( Double.IsNaN( test ) ) {
				return false;
			}

			if( Double.IsNaN( crit ) ) {
				return false;
			}

			return ( test > crit );
		}

		/// <summary>
		/// Picks the Shapiro–Wilk form by sample size. Up to 50 values, W is compared with a tabled
		/// critical value. From 51 to 2000 values, the p-value must reach 1 − ConfCoef, so ConfCoef
		/// 0.95 needs p ≥ 0.05. Above 2000 values, res keeps its initial false.
		/// </summary>
		public static bool is_Normal_Distribution_Shapiro_Wilk( int n, double ConfCoef, double[] data )
		{
			bool res = false;

			double sw_test;
			double sw_crit = Double.NaN;
			double sw_pval = Double.NaN;

			if( n <= 50 ) {
				sw_test = GOF.calc_Shapiro_Wilk_Test( n, data );
				sw_crit = GOF.calc_Shapiro_Wilk_Critical( n, ConfCoef );
				res = ( sw_test > sw_crit );
			}
			else if( n <= 2000 ) {
				GOF.Derive_Shapiro_Wilk( n, data, out sw_test, out sw_pval );
				res = ( sw_pval >= 1.0 - ConfCoef );
			}
			
			return res;
		}

		/// <summary>
		/// Lilliefors works the other way round: its distance statistic must fall below the
		/// critical value to accept normality.
		/// </summary>
		public static bool is_Normal_Distribution_Lilliefors( double test, double crit )
		{
			if( Double.IsNaN( test ) ) {
				return false;
			}

			if( Double.IsNaN( crit ) ) {
				return false;
			}

			return ( test < crit );
		}

		/// <summary>
		/// There is no NaN guard here, but a NaN statistic or critical value makes the comparison
		/// false, so the result is still false.
		/// </summary>
		public static bool is_Normal_Distribution_Lilliefors( int n, double ConfCoef, double[] data )
		{
			double test = GOF.calc_Lilliefors_Test( n, data );
			double crit = GOF.calc_Lilliefors_Critical( n, ConfCoef );

			return ( test < crit );
		}

		/// <summary>
		/// Uses Shapiro–Wilk for n ≤ 50 and Lilliefors above that. The final comparison therefore
		/// switches direction on the same size split: W &gt; crit for small samples and D &lt; crit
		/// for larger ones.
		/// </summary>
		public static bool _is_Normal_Distribution( int n, double ConfCoef, double[] data ) 
		{
			double test;
			double crit;

			if( n <= 50 ) {
				test = GOF.calc_Shapiro_Wilk_Test( n, data );
				crit = GOF.calc_Shapiro_Wilk_Critical( n, ConfCoef );
			}
			else {
				test = GOF.calc_Lilliefors_Test( n, data );
				crit = GOF.calc_Lilliefors_Critical( n, ConfCoef );
			}
			if( Double.IsNaN( test ) || Double.IsNaN( crit ) ) {
				return false;
			}
			if( n <= 50 ) {
				return( test > crit );
			}
			else {
				return( test < crit );
			}
		}

		/// <summary>
		/// Strict normality needs both tests to accept. The large-sample Shapiro–Wilk branch
		/// compares the p-value with a fixed 0.05 whatever ConfCoef is. Above 2000 values swRES
		/// stays false, so the method returns false. Lilliefors is computed in every case, and a
		/// NaN from it returns false.
		/// </summary>
		public static bool is_Norm_Distribution( int n, double ConfCoef, double[] data )
	    {
			bool swRES = false;
			bool liRES = false;
			double sw_test;
			double sw_crit;
			double li_test;
			double li_crit;

			if( data == null ) {
				return false;
			}

			sw_test = 0.0;
			sw_crit = 0.0;
			li_test = 0.0;
			li_crit = 0.0;

			if( n <= 50 ) {
				sw_test = GOF.calc_Shapiro_Wilk_Test( n, data );
				sw_crit = GOF.calc_Shapiro_Wilk_Critical( n, ConfCoef );
				swRES = ( sw_test > sw_crit );
			}
			else if( n <= 2000 ) {
				double sw_pval;
				GOF.Derive_Shapiro_Wilk( n, data, out sw_test, out sw_pval );
				swRES = ( sw_pval >= 0.05 );
			}

			li_test = GOF.calc_Lilliefors_Test( n, data );
			li_crit = GOF.calc_Lilliefors_Critical( n, ConfCoef );

			if( Double.IsNaN( li_test ) || Double.IsNaN( li_crit ) ) {
				return false;
			}

			liRES = ( li_test < li_crit );

			if( swRES ) {
				return liRES;
			}
	
			return false;
	    }

		/// <summary>
		/// Approximate normality accepts when either test does: a passing Shapiro–Wilk returns
		/// true, otherwise the Lilliefors outcome decides. The Lilliefors NaN check runs first, so
		/// a NaN there returns false even when Shapiro–Wilk passed.
		/// </summary>
		public static bool is_Approximate_Norm_Distribution( int n, double ConfCoef, double[] data )
	    {
			bool swRES = false;
			bool liRES = false;
			double sw_test;
			double sw_crit;
			double li_test;
			double li_crit;

			if( data == null ) {
				return false;
			}

			sw_test = 0.0;
			sw_crit = 0.0;
			li_test = 0.0;
			li_crit = 0.0;

			if( n <= 50 ) {
				sw_test = GOF.calc_Shapiro_Wilk_Test( n, data );
				sw_crit = GOF.calc_Shapiro_Wilk_Critical( n, ConfCoef );
				swRES = ( sw_test > sw_crit );
			}
			else if( n <= 2000 ) {
				double sw_pval;
				GOF.Derive_Shapiro_Wilk( n, data, out sw_test, out sw_pval );
				swRES = ( sw_pval >= 0.05 );
			}

			li_test = GOF.calc_Lilliefors_Test( n, data );
			li_crit = GOF.calc_Lilliefors_Critical( n, ConfCoef );

			if( Double.IsNaN( li_test ) || Double.IsNaN( li_crit ) ) {
				return false;
			}

			liRES = ( li_test < li_crit );

			if( swRES ) {
				//don't need Lilliefors - swRES is better as it has power
				return true;
			}
	
			return liRES;
		}
		
		/// <summary>
		/// Overload that fixes ConfCoef at 0.95.
		/// </summary>
		public static bool _is_Normal_Distribution( int n, double[] data ) 
		{
			bool res;

			res = _is_Normal_Distribution( n, 0.95, data );

			return res;
		}

		/// <summary>
		/// Overload that fixes ConfCoef at 0.95 for the strict two-test rule.
		/// </summary>
		public static bool is_Norm_Distribution( int n, double[] data )
	    {
			bool res;

			res = is_Norm_Distribution( n, 0.95, data );

			return res;
	    }

		/// <summary>
		/// Overload that fixes ConfCoef at 0.95 for the either-test rule.
		/// </summary>
		public static bool is_Approximate_Norm_Distribution( int n, double[] data )
	    {
			bool res;

			res = is_Approximate_Norm_Distribution( n, 0.95, data );

			return res;
		}
		
		//******************** TESTS FOR LOGNORMAL GOF ********************
		
		public static bool is_Lognormal_Distribution_Shapiro_Wilk( double test_on_log_transformed_data, double crit )
		{
			// The statistic must come from log-transformed data; acceptance then follows the
			// normal Shapiro–Wilk rule of W above its critical value.
			if( Double.IsNaN( test_on_log_transformed_data ) ) {
				return false;
			}

			if( Double.IsNaN( crit ) ) {
				return false;
			}

			return ( test_on_log_transformed_data > crit );
		}
		
		/// <summary>
		/// Log-transforms the raw data itself and applies the size-dependent Shapiro–Wilk rule to
		/// the logs. A null log array leaves res false, and so does n above 2000.
		/// </summary>
		public static bool is_Lognormal_Distribution_Shapiro_Wilk( int n, double ConfCoef, double[] data )
		{
			bool res = false;

			double sw_test;
			double sw_crit = Double.NaN;
			double sw_pval = Double.NaN;

			double[] log_data = Transform.get_Log_Transformed_Array( n, data );

			if( log_data != null ) {
				if( n <= 50 ) {
					sw_test = GOF.calc_Shapiro_Wilk_Test( n, log_data );
					sw_crit = GOF.calc_Shapiro_Wilk_Critical( n, ConfCoef );
					res = ( sw_test > sw_crit );
				}
				else if( n <= 2000 ) {
					GOF.Derive_Shapiro_Wilk( n, log_data, out sw_test, out sw_pval );
					res = ( sw_pval >= 1.0 - ConfCoef );
				}
			}

			return res;
		}

		public static bool is_Lognormal_Distribution_Lilliefors( double test_on_log_transformed_data, double crit )
		{
			// Lilliefors on the logs accepts lognormality when the statistic falls below its
			// critical value.
			if( Double.IsNaN( test_on_log_transformed_data ) ) {
				return false;
			}

			if( Double.IsNaN( crit ) ) {
				return false;
			}

			return ( test_on_log_transformed_data < crit );
		}

		/// <summary>
		/// Transforms the raw data, then runs Lilliefors on the logs. A NaN is not checked
		/// explicitly but makes the comparison false.
		/// </summary>
		public static bool is_Lognormal_Distribution_Lilliefors( int n, double ConfCoef, double[] data )
		{
			bool res = false;

			double li_test;
			double li_crit = Double.NaN;

			double[] log_data = Transform.get_Log_Transformed_Array( n, data );

			if( log_data != null ) {
				li_test = GOF.calc_Lilliefors_Test( n, log_data );
				li_crit = GOF.calc_Lilliefors_Critical( n, ConfCoef );

				res = ( li_test < li_crit );
			}

			return res;
		}

		/// <summary>
		/// Mirrors _is_Normal_Distribution for data already on the log scale; nothing is
		/// transformed here, so the caller must pass logs.
		/// </summary>
		public static bool _is_Lognormal_Distribution( int n, double ConfCoef, double[] log_data )
		{
			double test;
			double crit;

			if( log_data == null ) {
				return false;
			}

			if( n <= 50 ) {
				test = GOF.calc_Shapiro_Wilk_Test( n, log_data );
				crit = GOF.calc_Shapiro_Wilk_Critical( n, ConfCoef );
			}
			else {
				test = GOF.calc_Lilliefors_Test( n, log_data );
				crit = GOF.calc_Lilliefors_Critical( n, ConfCoef );
			}
			if( Double.IsNaN( test ) || Double.IsNaN( crit ) ) {
				return false;
			}
			if( n <= 50 ) {
				return( test > crit );
			}
			else {
				return( test < crit );
			}
		}

		/// <summary>
		/// Strict lognormal test on logs the caller supplies. Both Shapiro–Wilk and Lilliefors must
		/// accept, with the same fixed 0.05 p-value cut for 51 to 2000 values and a false result
		/// above 2000.
		/// </summary>
		public static bool is_Log_Distribution( int n, double ConfCoef, double[] log_data )
		{
			bool swRES = false;
			bool liRES = false;
			double sw_test;
			double sw_crit;
			double li_test;
			double li_crit;

			if( log_data == null ) {
				return false;
			}

			sw_test = 0.0;
			sw_crit = 0.0;
			li_test = 0.0;
			li_crit = 0.0;

			if( n <= 50 ) {
				sw_test = GOF.calc_Shapiro_Wilk_Test( n, log_data );
				sw_crit = GOF.calc_Shapiro_Wilk_Critical( n, ConfCoef );
				swRES = ( sw_test > sw_crit );
			}
			else if( n <= 2000 ) {
				double sw_pval;
				GOF.Derive_Shapiro_Wilk( n, log_data, out sw_test, out sw_pval );
				swRES = ( sw_pval >= 0.05 );
			}

			li_test = GOF.calc_Lilliefors_Test( n, log_data );
			li_crit = GOF.calc_Lilliefors_Critical( n, ConfCoef );

			if( Double.IsNaN( li_test ) || Double.IsNaN( li_crit ) ) {
				return false;
			}

			liRES = ( li_test < li_crit );

			if( swRES ) {
				return liRES;
			}
	
			return false;
		}

		/// <summary>
		/// Approximate lognormal test: a passing Shapiro–Wilk is enough, otherwise Lilliefors
		/// decides. A NaN Lilliefors result has already returned false before either outcome is
		/// read.
		/// </summary>
		public static bool is_Approximate_Log_Distribution( int n, double ConfCoef, double[] log_data )
		{
			bool swRES = false;
			bool liRES = false;
			double sw_test;
			double sw_crit;
			double li_test;
			double li_crit;

			if( log_data == null ) {
				return false;
			}

			sw_test = 0.0;
			sw_crit = 0.0;
			li_test = 0.0;
			li_crit = 0.0;

			if( n <= 50 ) {
				sw_test = GOF.calc_Shapiro_Wilk_Test( n, log_data );
				sw_crit = GOF.calc_Shapiro_Wilk_Critical( n, ConfCoef );
				swRES = ( sw_test > sw_crit );
			}
			else if( n <= 2000 ) {
				double sw_pval;
				GOF.Derive_Shapiro_Wilk( n, log_data, out sw_test, out sw_pval );
				swRES = ( sw_pval >= 0.05 );
			}

			li_test = GOF.calc_Lilliefors_Test( n, log_data );
			li_crit = GOF.calc_Lilliefors_Critical( n, ConfCoef );

			if( Double.IsNaN( li_test ) || Double.IsNaN( li_crit ) ) {
				return false;
			}

			liRES = ( li_test < li_crit );

			if( swRES ) {
				//don't need Lilliefors - swRES is better as it has power
				return true;
			}
	
			return liRES;
		}
		
		/// <summary>
		/// Null check, then the three-argument form with ConfCoef fixed at 0.95.
		/// </summary>
		public static bool _is_Lognormal_Distribution( int n, double[] log_data ) 
		{
			bool res;

			if( log_data == null ) {
				return false;
			}

			res = _is_Lognormal_Distribution( n, 0.95, log_data );

			return res;
		}

		/// <summary>
		/// Null check, then the strict log test with ConfCoef fixed at 0.95.
		/// </summary>
		public static bool is_Log_Distribution( int n, double[] log_data )
		{
			bool res;

			if( log_data == null ) {
				return false;
			}

			res = is_Log_Distribution( n, 0.95, log_data );

			return res;
		}

		/// <summary>
		/// Null check, then the approximate log test with ConfCoef fixed at 0.95.
		/// </summary>
		public static bool is_Approximate_Log_Distribution( int n, double[] log_data ) 
		{
			bool res;

			if( log_data == null ) {
				return false;
			}

			res = is_Approximate_Log_Distribution( n, 0.95, log_data );

			return res;
		}

		//******************** GAMMA TESTS ********************

		public static bool is_Gamma_Distribution( int n, double K_hat, double ConfCoef, double[] data )
		{
			// A gamma fit requires both the Anderson–Darling A² and the Kolmogorov–Smirnov D to
			// fall below critical values that depend on n, ConfCoef and the shape estimate K_hat.
			// went_bad records a failed precondition on either side instead of returning early,
			// and it or any NaN turns the result false. can_Calc_Gamma_Critical accepts only
			// ConfCoef 0.90, 0.95 or 0.99, so 0.975 always yields false.
			double ad_test = 0.0;
			double ad_crit = 0.0;
			double ks_test = 0.0;
			double ks_crit = 0.0;
			bool went_bad = false;

			if( can_Calc_Gamma_Test( n, data ) ) {
				ad_test = GOF.calc_Anderson_Darling_A_Square_Value( n, data );
				ks_test = GOF.calc_Kolmogorov_Smirnov_D_Value( n, data );
			}
			else {
				went_bad = true;
			}

			if( can_Calc_Gamma_Critical( n, ConfCoef, K_hat ) ) {
				ad_crit = GOF.calc_Anderson_Darling_Critical_Value( n, ConfCoef, K_hat );
				ks_crit = GOF.calc_Kolmogorov_Smirnov_Critical_Value( n, ConfCoef, K_hat );
			} 
			else {
				went_bad = true;
			}

			if( went_bad || Double.IsNaN( ad_test ) || Double.IsNaN( ad_crit ) || Double.IsNaN( ks_test ) || Double.IsNaN( ks_crit ) ) {
				return false;
			}

			return ( ad_test < ad_crit && ks_test < ks_crit );
		}

		public static bool is_Gamma_Distribution( double ad_test, double ad_crit, double ks_test, double ks_crit )
		{
			// Both statistics must pass their own critical values; any NaN rejects.
			if( Double.IsNaN( ad_test ) ) {
				return false;
			}
			if( Double.IsNaN( ad_crit ) ) {
				return false;
			}
			if( Double.IsNaN( ks_test ) ) {
				return false;
			}
			if( Double.IsNaN( ks_crit ) ) {
				return false;
			}

			return ( ad_test < ad_crit && ks_test < ks_crit );
		}

		public static bool is_AD_Gamma_Distribution( double ad_test, double ad_crit )
		{
			// Anderson–Darling alone accepts when A² is below its critical value.
			if( Double.IsNaN( ad_test ) ) {
				return false;
			}
			if( Double.IsNaN( ad_crit ) ) {
				return false;
			}

			return ( ad_test < ad_crit );
		}

		public static bool is_KS_Gamma_Distribution( double ks_test, double ks_crit )
		{
			// Kolmogorov–Smirnov alone accepts when D is below its critical value.
			if( Double.IsNaN( ks_test ) ) {
				return false;
			}
			if( Double.IsNaN( ks_crit ) ) {
				return false;
			}

			return ( ks_test < ks_crit );
		}

		public static bool is_Gamma_Distribution( int n, double ConfCoef, double[] data )
		{
			// The shape K_hat is estimated only after the data check passes, and the called
			// overload repeats that check.
			if( !can_Calc_Gamma_Test( n, data ) ) {
				return false;
			}

			double K_hat = GAM.calc_K_Hat( n, data );

			return is_Gamma_Distribution( n, K_hat, ConfCoef, data );
		}

		public static bool is_Gamma_Distribution( int n, double[] data )
		{
			// Same as the ConfCoef overload with the coefficient fixed at 0.95.
			bool res = false;
			double K_hat = 0.0;

			if( !can_Calc_Gamma_Test( n, data ) ) {
				return false;
			}

			K_hat = GAM.calc_K_Hat( n, data );

			res = is_Gamma_Distribution( n, K_hat, 0.95, data );

			return res;
		}

		public static bool is_Approximate_Gamma_Distribution( int n, double K_hat, double ConfCoef, double[] data )
		{
			// Approximate gamma holds when exactly one of the two tests accepts. For example, A²
			// below its critical value with D at or above its own gives true, but both tests
			// passing gives false.
			double ad_test = 0.0;
			double ad_crit = 0.0;
			double ks_test = 0.0;
			double ks_crit = 0.0;
			bool went_bad = false;

			if( can_Calc_Gamma_Test( n, data ) ) {
				ad_test = GOF.calc_Anderson_Darling_A_Square_Value( n, data );
				ks_test = GOF.calc_Kolmogorov_Smirnov_D_Value( n, data );
			}
			else {
				went_bad = true;
			}

			if( can_Calc_Gamma_Critical( n, ConfCoef, K_hat ) ) {
				ad_crit = GOF.calc_Anderson_Darling_Critical_Value( n, ConfCoef, K_hat );
				ks_crit = GOF.calc_Kolmogorov_Smirnov_Critical_Value( n, ConfCoef, K_hat );
			} 
			else {
				went_bad = true;
			}

			if( went_bad || Double.IsNaN( ad_test ) || Double.IsNaN( ad_crit ) || Double.IsNaN( ks_test ) || Double.IsNaN( ks_crit ) ) {
				return false;
			}

			return ( ( ad_test < ad_crit && ks_test >= ks_crit ) || 
				 ( ad_test >= ad_crit && ks_test < ks_crit ) );
		}

		public static bool is_Approximate_Gamma_Distribution( double ad_test, double ad_crit, double ks_test, double ks_crit )
		{
			// The same exactly-one-passes rule on precomputed statistics, with any NaN rejecting.
			if( Double.IsNaN( ad_test ) ) {
				return false;
			}
			if( Double.IsNaN( ad_crit ) ) {
				return false;
			}
			if( Double.IsNaN( ks_test ) ) {
				return false;
			}
			if( Double.IsNaN( ks_crit ) ) {
				return false;
			}

			return ( ( ad_test < ad_crit && ks_test >= ks_crit ) || 
					 ( ad_test >= ad_crit && ks_test < ks_crit ) );
		}

		public static bool is_Approximate_Gamma_Distribution( int n, double[] data )
		{
			// Estimates K_hat once the data check passes and applies the exactly-one rule at 0.95.
			double K_hat = 0.0;

			if( !can_Calc_Gamma_Test( n, data ) ) {
				return false;
			}

			K_hat = GAM.calc_K_Hat( n, data );

			return is_Approximate_Gamma_Distribution( n, K_hat, 0.95, data );
		}

		public static bool is_Approximate_Gamma_Distribution( int n, double ConfCoef, double[] data )
		{
			// Estimates K_hat once the data check passes and applies the exactly-one rule at the
			// given coefficient.
			if( !can_Calc_Gamma_Test( n, data ) ) {
				return false;
			}

			double K_hat = GAM.calc_K_Hat( n, data );

			return is_Approximate_Gamma_Distribution( n, K_hat, ConfCoef, data );
		}

		//******************** END GAMMA TESTS ********************

		//******************** NON PARAMETRIC DISTRIBUTION ********************

		public static bool is_Nonparametric_Distribution( int n, double ConfCoef, double[] data ) 
		{
			// A sample counts as nonparametric only when none of six fits accepts it: normal by
			// Shapiro–Wilk or Lilliefors, gamma, approximate gamma, or lognormal by Shapiro–Wilk
			// or Lilliefors. All six are evaluated before the decision, and the lognormal ones
			// log-transform the raw data themselves.
			bool sw_normal = is_Normal_Distribution_Shapiro_Wilk( n, ConfCoef, data );
			bool li_normal = is_Normal_Distribution_Lilliefors( n, ConfCoef, data );
			bool gamma_fit = is_Gamma_Distribution( n, ConfCoef, data );
			bool approx_gamma_fit = is_Approximate_Gamma_Distribution( n, ConfCoef, data );
			bool sw_lognormal = is_Lognormal_Distribution_Shapiro_Wilk( n, ConfCoef, data );
			bool li_lognormal = is_Lognormal_Distribution_Lilliefors( n, ConfCoef, data );

			if( sw_normal || li_normal || gamma_fit || approx_gamma_fit || sw_lognormal || li_lognormal ) {
				return false;
			}
			
			return true;
		}

		public static bool is_Nonparametric_Distribution( int n, double[] data ) 
		{
			// Fixes ConfCoef at 0.95.
			return is_Nonparametric_Distribution( n, 0.95, data );
		}		

		//******************** ROS REGRESSION METHOD TESTS ********************

		public static bool can_Calc_Crit_Beta( int n, double ConfCoef )
		{
			// Critical beta values are supported for n ≥ 5 and ConfCoef of 0.90, 0.95, 0.975 or
			// 0.99. The comparisons use exact double equality, so a computed coefficient must
			// equal the literal value bit for bit.
			if( n < 5 ) {
				return false;
			}

			if( Double.IsNaN( ConfCoef ) ) {
				return false;
			}

			if( ConfCoef == 0.90 || ConfCoef == 0.95 || ConfCoef == 0.975 || ConfCoef == 0.99 ) {
				return true;
			}

			return false;
		}

		//******************** GAMMA TESTS ********************

		public static bool can_Calc_K_Hat( int n, double[] data )
		{
			// Needs at least two positive, non-NaN values and a nonzero gap between the log of the
			// arithmetic mean and the mean of the logs. In exact arithmetic that gap is never
			// negative and is zero only when all values are equal. For example, {3, 3, 3} gives
			// log 3 − log 3 = 0 and false.
			int i;
			double left, sum, test, right;
			double[] ordered_data = new double[n];

			if( data == null ) {
				return false;
			}

			if( n < 2 ) {
				return false;
			}

			for( i=0, sum=0.0, right=0.0; i < n; i++ ) {
				
				if( Double.IsNaN( data[i] ) ) { 
					return false;
				}

				if( data[i] <= 0.0 ) {
					return false;
				}
				
				ordered_data[i] = data[i];
				sum = sum + data[i];
				right = right + Math.Log( data[i] );
			}					

			Sort.bobsort( ordered_data, 0, n-1 );

			left = sum / (double) n;
	
			test = Math.Log( left ) - right / ( (double) n );

			if( test == 0.0 ) {
				return false;
			}

			return true;		
		}

		/// <summary>
		/// Applies the same positivity and nonzero-gap checks as can_Calc_K_Hat but needs at least
		/// four values, matching the n limit in can_Calc_Gamma_Critical.
		/// </summary>
		public static bool can_Calc_Gamma_Test( int n, double[] data )
		{
			int i;
			bool is_ok = true;
			double left = 0.0;
			double right = 0.0;

			is_ok = is_Log_Transformable( n, data );

			if( !is_ok || n < 4 ) {
				return false;
			}

			for( i=0; i < n; i++ ) {
				left += data[i];
				right += Math.Log( data[i] );
			}

			double sum = left / n;

			if( Math.Log( sum ) - ( right / n ) == 0.0 ) {
				return false;
			}

			return true;

		}

		public static bool can_Calc_Gamma_Critical( int n, double SigLevel, double khat )
		{
			// Critical values need n ≥ 4, a shape estimate of at least 0.01 and a level of exactly
			// 0.90, 0.95 or 0.99. The callers in this class pass a confidence coefficient into
			// SigLevel.
			if( n < 4 ) {
				return false;
			}

			if( Double.IsNaN( khat ) ) {
				return false;
			}

			if( khat < 0.01 ) {
				return false;
			}

			if( Double.IsNaN( SigLevel ) ) {
				return false;
			}

			if( SigLevel == 0.90 || SigLevel == 0.95 || SigLevel == 0.99 ) {
				return true;
			}

			return false;				
		}

		//******************** H_UCL TESTS ********************
		
		public static bool can_Calc_H_UCL( int n, double ConfCoef, double[] raw_data )
		{
			// H-statistic look-up needs 3 to 1001 values, a log-scale standard deviation from 0.1
			// to 10 and ConfCoef 0.90 or 0.95. The raw data must be positive so that the logs
			// exist.
			double stdx;
			double[] log_data;

			if( n < 3 || n > 1001 ) {
				return false;
			}

			if( !is_Log_Transformable( n, raw_data ) ) {
				return false;
			}

			log_data = Transform.get_Log_Transformed_Array( n, raw_data );

			stdx = GStat.calc_Standard_Deviation( n, log_data );

			if( Double.IsNaN( stdx ) ) {
				return false;
			}

			if( stdx < 0.1 || stdx > 10.0 ) {
				return false;
			}

			if( Double.IsNaN( ConfCoef ) ) {
				return false;
			}

			if( ConfCoef == 0.90 || ConfCoef == 0.95 ) {
				return true;
			}

			return false;

		}

		public static bool can_Calc_H_UCL( int n, double ConfCoef, double stdx )
		{
			// Same limits, with the log standard deviation supplied by the caller.
			if( n < 3 || n > 1001 ) {
				return false;
			}

			if( Double.IsNaN( stdx ) ) {
				return false;
			}

			if( stdx < 0.1 || stdx > 10.0 ) {
				return false;
			}

			if( Double.IsNaN( ConfCoef ) ) {
				return false;
			}

			if( ConfCoef == 0.90 || ConfCoef == 0.95 ) {
				return true;
			}

			return false;
		}

		public static bool can_Calc_H_UCL_For_Data( int n, double ConfCoef, double[] raw_data )
		{
			// Like can_Calc_H_UCL but accepts five coefficients: 0.9, 0.95, 0.975, 0.99 and 0.995.
			double stdx;
			double[] log_data;

			if( n < 3 || n > 1001 ) {
				return false;
			}

			if( !is_Log_Transformable( n, raw_data ) ) {
				return false;
			}

			log_data = Transform.get_Log_Transformed_Array( n, raw_data );

			stdx = GStat.calc_Standard_Deviation( n, log_data );

			if( Double.IsNaN( stdx ) ) {
				return false;
			}

			if( stdx < 0.1 || stdx > 10.0 ) {
				return false;
			}

			if( Double.IsNaN( ConfCoef ) ) {
				return false;
			}

			if( ConfCoef == 0.9 || ConfCoef == 0.95 || ConfCoef == 0.975 ||
				ConfCoef == 0.99 || ConfCoef == 0.995 ) {
				return true;
			}

			return false;

		}

		public static bool can_Calc_H_UCL_For_Data( int n, double ConfCoef, double stdx )
		{
			// Same limits as the raw-data form, with the log standard deviation supplied by the
			// caller.
			if( n < 3 || n > 1001 ) {
				return false;
			}

			if( Double.IsNaN( stdx ) ) {
				return false;
			}

			if( stdx < 0.1 || stdx > 10.0 ) {
				return false;
			}

			if( Double.IsNaN( ConfCoef ) ) {
				return false;
			}

			if( ConfCoef == 0.9 || ConfCoef == 0.95 || ConfCoef == 0.975 || 
				ConfCoef == 0.99 || ConfCoef == 0.995 ) {
				return true;
			}

			return false;
		}
		
		//******************** CAN_CALC ROS_LAND_UCL ********************	
		
		public static bool can_Calc_ROS_Land_UCL( int n, double ConfCoef, double[] raw_data, double[] detects )
		{
			// Applies the n and ConfCoef limits of can_Calc_H_UCL. It then requires the log
			// standard deviation of the ROS-estimated values, not of the raw data, to lie from 0.1
			// to 10. The percentile and quantile outputs are received only to complete the call.
			double stdx;
			double[] log_data;
			double[] estimates;
			double[] percentile;
			double[] quantile;

			if( n < 3 || n > 1001 ) {
				return false;
			}

			if( Double.IsNaN( ConfCoef ) ) {
				return false;
			}

			if( ConfCoef != 0.9 && ConfCoef != 0.95 ) {
				return false;
			}

			if( !is_Log_Transformable( n, raw_data ) ) {
				return false;
			}

			estimates = ROS.get_ROS_Log_Estimated_Array( n, raw_data, detects, out percentile, out quantile );
			
			log_data = Transform.get_Log_Transformed_Array( n, estimates );

			stdx = GStat.calc_Standard_Deviation( n, log_data );

			if( estimates == null || Double.IsNaN( stdx ) ) {
				return false;
			}

			if( stdx < 0.1 || stdx > 10.0 ) {
				return false;
			}

			return true;
		}		

		//******************** CAN_CALC WINSOR TESTS ********************	
		
		public static bool can_Calc_Winsor( int n, double[] data, double[] detects )
		{
			// Winsorizing needs the censored count c = n − ru_count to satisfy 2c + 2 < n. For
			// example, n = 10 with 7 uncensored gives c = 3 and 8 < 10, so true, while 6
			// uncensored gives c = 4 and 10 < 10, so false. No uncensored values returns false.
			int ru_count;
			int cen_count;

			ru_count = 0;

			ru_count = NDStat.get_Rightmost_Uncensored_Count( n, data, detects );

			if( ru_count <= 0 ) {
				return false;
			}

			cen_count = ( n - ru_count );

			return( 2 * cen_count + 2 < n );
		}

		//******************** CAN_CALC GAMMA_REGRESSION ********************	

		public static bool can_Calc_Gamma_Regression_Estimates( int n, double[] raw_data, double[] detects )
		{
			// Gamma regression estimates need positive data and at least four detects.
			int det_count = 0;

			if( !is_Log_Transformable( n, raw_data ) ) {
				return false;
			}

			det_count = NDStat.get_Detect_Count( n, detects );

			if( det_count < 4 ) {
				return false;
			}
			
			return true;
		}

		//******************** CAN LOG_DL/2 T-TEST ********************

		public static bool can_Calc_Log_DL_Over_2_H_Stat_UCL( int n, double ConfCoef, double[] data, double[] detects )
		{
			// Substitutes half the reported value for each nondetect (detects[i] == 0.0); for
			// example, a nondetect at 4 becomes 2. It then applies the H-statistic limits to the
			// logs of that substituted sample: 3 to 1001 values, ConfCoef 0.9 or 0.95, and a log
			// standard deviation from 0.1 to 10. Any NaN in data or detects returns false.
			int i;
			double stdx;
			double[] end_data = new double[n];

			if( n < 3 || n > 1001 ) {
				return false;
			}

			if( Double.IsNaN( ConfCoef ) ) {
				return false;
			}

			if( ConfCoef != 0.9 && ConfCoef != 0.95 ) {
				return false;
			}

			if( !is_Log_Transformable( n, data ) ) {
				return false;
			}

			for( i=0; i < n; i++ ) {
				if( Double.IsNaN( data[i] ) ) {
					return false;
				}
				
				if( Double.IsNaN( detects[i] ) ) {
					return false;
				}

				if( data[i] <= 0.0 ) {
					return false;
				}

				// Halving a positive value keeps it positive, so the later log transform stays
				// defined.
				if( detects[i] == 0.0 ) {
					end_data[i] = data[i]/2.0;
				}
				else {
					end_data[i] = data[i];
				}
			}

			double[] transformed_data = Transform.get_Log_Transformed_Array( n, end_data );
			stdx = GStat.calc_Standard_Deviation( n, transformed_data );

			if( stdx < 0.1 || stdx > 10.0 ) {
				return false;
			}

			return true;
		}

		public static bool can_Calc_Log_DL_Over_2_H_Stat_UCL_For_Data( int n, double ConfCoef, double[] data, double[] detects )
		{
			// Same DL/2 substitution and limits as can_Calc_Log_DL_Over_2_H_Stat_UCL, but with
			// five accepted coefficients up to 0.995.
			int i;
			double stdx;
			double[] end_data = new double[n];

			if( n < 3 || n > 1001 ) {
				return false;
			}

			if( Double.IsNaN( ConfCoef ) ) {
				return false;
			}

			if( ConfCoef != 0.9 && ConfCoef != 0.95 && ConfCoef != 0.975 && ConfCoef != 0.99 && ConfCoef != 0.995 ) {
				return false;
			}

			if( !is_Log_Transformable( n, data ) ) {
				return false;
			}

			for( i=0; i < n; i++ ) {
				if( Double.IsNaN( data[i] ) ) {
					return false;
				}
				
				if( Double.IsNaN( detects[i] ) ) {
					return false;
				}

				if( data[i] <= 0.0 ) {
					return false;
				}

				// Nondetects again enter the log sample at half their reported value.
				if( detects[i] == 0.0 ) {
					end_data[i] = data[i]/2.0;
				}
				else {
					end_data[i] = data[i];
				}
			}

			double[] transformed_data = Transform.get_Log_Transformed_Array( n, end_data );
			stdx = GStat.calc_Standard_Deviation( n, transformed_data );

			if( stdx < 0.1 || stdx > 10.0 ) {
				return false;
			}

			return true;
		}
		//******************** MLE TESTS ********************
		
		public static bool can_Calc_MLE( int n, double[] data, double[] detects )
		{
			// MLE requires at least three rightmost uncensored values and at least one nondetect.
			// A sample with no detects entry equal to 0.0 returns false.
			const int min_uncensored = 3;
			int i;
			int count = 0;

			//---min_uncensored---//

			count = NDStat.get_Rightmost_Uncensored_Count( n, data, detects );

			if( count < min_uncensored ) {
				return false;
			}

			//---at least one non-detect---//

			for( i=0; i < n; i++ ) {
				if( detects[i] == 0.0 ) {
					return true;
				}
			}

			return false;
		}
		
		//******************** CH8 TESTS ********************

		public static bool can_Plot_Censored_Normal_QQ( int n, double[] data, double[] detects )
		{
			// A censored normal Q-Q plot needs more than two detects; the data values themselves
			// are not checked.
			int count = 0;

			count = NDStat.get_Detect_Count( n, detects );

			return ( count > 2 );
		}

		public static bool can_Plot_Censored_Gamma_QQ( int n, double[] data, double[] detects ) 
		{
			// A gamma Q-Q plot needs positive data and at least four detects.
			int count = 0;

			count = NDStat.get_Detect_Count( n, detects );

			if(! is_Log_Transformable( n, data ) ) {
				return false;
			}

			return ( count >= 4 );
		}

		public static bool can_Plot_Censored_Log_QQ( int n, double[] data, double[] detects )
		{
			// A lognormal Q-Q plot needs positive data and at least three detects.
			int count = 0;

			count = NDStat.get_Detect_Count( n, detects );

			if( !is_Log_Transformable( n, data ) ) {
				return false;
			}

			return ( count >= 3 );
		}

		public static bool can_Plot_Exclude_NDs_Censored_Log_QQ( int n, double[] data, double[] detects )
		{
			// Only detected values are kept, and the positivity check and the count of three apply
			// to that shorter array, so nondetect values are not tested for positivity.
			int count = 0;
			double[] det_only = NDStat.get_Detection_Array( n, data, detects );

			count = det_only.Length;

			if( !is_Log_Transformable( count, det_only ) ) {
				return false;
			}

			return ( count >= 3 );
		}
		
		//******************** AUXILIRARY ********************

		public static bool can_Log_Transform( int n, double[] data )
		{
			// Applies the same rule as is_Log_Transformable: n of at least 1, a non-null array and
			// only positive, non-NaN entries.
			int i;

			if( n < 1 ) {
				return false;
			}

			if( data == null ) {
				return false;
			}
			
			for( i=0; i < n; i++ ) {
				if( Double.IsNaN( data[i] ) ) {
					return false;
				}
				if( data[i] <= 0.0 ) {
					return false;
				}
			}

			return true;
		}

		public static bool Has_All_Detects( int n, double[] detects )
		{
			// All detects means each of the first n flags equals exactly 1.0. Any other value,
			// such as 0.5, is not counted, and a NaN returns false at once. n is clamped to the
			// array length so that a too-large n does not index past the end.
			int i;
			int count = 0;

			if( n < 1 || detects == null ) {
				return false;
			}

			if( n > detects.Length ) {
				n = detects.Length;
			}

			for( i=0; i < n; i++ ) {
				if( Double.IsNaN( detects[i] ) ) {
					return false;
				}
				
				if( detects[i] == 1.0 ) {
					count++;
				}
			}
			
			if( count == n ) {
				return true;
			}
			
			return false;
		}

		//******************** FLAGS ********************

		public static bool get_Kurtosis_NA_Flag( int n, double[] data )
		{
			// Kurtosis is marked not available below four values or when the biased standard
			// deviation is exactly zero, that is, when all values are equal and the deviation
			// would be a zero divisor.
			double biased_stdv;

			if( n < 4 ) {
				return true;
			}

			biased_stdv = GStat.calc_Biased_Standard_Deviation( n, data );

			if( biased_stdv == 0.0 ) {
				return true;
			}

			return false;
		}

		public static bool get_Kurtosis_NA_Flag( int n, double biased_stdv )
		{
			// Same rule, with the biased deviation supplied by the caller.
			if( n < 4 ) {
				return true;
			}
		
			if( biased_stdv == 0.0 ) {
				return true;
			}
		
			return false;
		}


		public static bool get_Skewness_NA_Flag( int n, double[] data )
		{
			// Skewness is marked not available below three values or for a zero biased standard
			// deviation.
			if( n < 3 ) {
				return true;
			}

			double biased_stdv = GStat.calc_Biased_Standard_Deviation( n, data );

			if( biased_stdv == 0.0 ) {
				return true;
			}

			return false;
		}

		public static bool get_Skewness_NA_Flag( int n, double stdv )
		{
			// Same rule, with the deviation supplied by the caller.
			if( n < 3 ) {
				return true;
			}

			if( stdv == 0.0 ) {
				return true;
			}

			return false;
		}

		public static bool get_UPL_Exceeds_Upper_Flag( int n, double ConfCoef )
		{
			// Flags when ConfCoef·(n + 1) reaches n, that is, when the rank points at or past the
			// largest of n sorted values. For example, ConfCoef 0.95 with n = 19 gives 19 ≥ 19 and
			// true, while n = 20 gives 19.95 < 20 and false.
			double upl = ConfCoef * ( n + 1 );

			return( upl >= n );
		}

		public static bool get_Adjusted_Gamma_UCL_NA_Flag( int n, double ConfCoef )
		{
			// Not available whenever can_Calc_Crit_Beta rejects, that is, for n below 5 or an
			// unsupported coefficient.
			return( !can_Calc_Crit_Beta( n, ConfCoef ) );
		}

		/// <summary>
		/// Returns a message explaining why a log DL/2 H-statistic UCL cannot be derived. It checks
		/// sample size, coefficient, positivity, NaN entries and then the log standard deviation,
		/// much as can_Calc_Log_DL_Over_2_H_Stat_UCL does. The final string is returned only when
		/// every check passes.
		/// </summary>
		public static string get_Calc_Log_DL2_UCL_Info_String( int n, double ConfCoef, double[] data, double[] detects )
		{
			int i;
			double stdx;
			double[] end_data = new double[n];

			if( n < 3 ) {
				return "Too few observations for H Statistic Look Up Tables";
			}

			if( n > 1001 ) {
				return "Too many observations for H Statistic Look Up Tables";
			}

			if( ConfCoef != 0.9 && ConfCoef != 0.95 ) {
				return "Confidence Coefficient not supported in H Statistic Look Up Tables";
			}

			if( !is_Log_Transformable( n, data ) ) {
				return "Dataset not log transformable - can derive H Statistic";
			}

			for( i=0; i < n; i++ ) {
				if( Double.IsNaN( data[i] ) ) { 
					return "Undetermined error in the original dataset";
				}
				
				if( Double.IsNaN( detects[i] ) ) { 
					return "Undetermined error in the original detection mapping array";
				}

				// Nondetects enter the log sample at half their reported value.
				if( detects[i] == 0.0 ) {
					end_data[i] = data[i]/2.0;
				}
				else {
					end_data[i] = data[i];
				}
			}

			double[] transformed_data = Transform.get_Log_Transformed_Array( n, end_data );
			stdx = GStat.calc_Standard_Deviation( n, transformed_data );

			if( stdx < 0.1 ) {
				return "Standard Deviation of Log-transformed Data too small for H Statistic Look Up Tables";
			}

			if( stdx > 10.0 ) {
				return "Standard Deviation of Log-transformed Data too large for H Statistic Look Up Tables";
			}

			return "Can derived a Log_DL/2 UCL";
		}

		//******************** DATA VALIDATION ********************

		public static bool Not_Valid_Normal_Data_No_NDS( int n, double[] data ) 
		{
			// Data is invalid with fewer than three values or fewer than two distinct ones. The
			// distinct count is taken before the size check, so calc_Distinct_Count receives even
			// very small n.
			int distinct;

			distinct = GStat.calc_Distinct_Count( n, data );

			if( n < 3 ) {
				return true;
			}

			if( distinct < 2 ) {
				return true;
			}

			return false;
		}

		public static bool Not_Valid_Gamma_Data_No_NDS( int n, double[] data ) 
		{
			// Gamma needs at least four values and two distinct ones.
			int distinct;

			distinct = GStat.calc_Distinct_Count( n, data );

			if( n < 4 ) {
				return true;
			}

			if( distinct < 2 ) {
				return true;
			}

			return false;
		}

		public static bool Not_Valid_Lognormal_Data_No_NDS( int n, double[] data )
		{
			// Lognormal uses the same thresholds as normal: three values and two distinct ones.
			int distinct;

			distinct = GStat.calc_Distinct_Count( n, data );

			if( n < 3 ) {
				return true;
			}

			if( distinct < 2 ) {
				return true;
			}

			return false;
		}

		public static bool Not_Valid_Gamma_Data_With_NDS( int n, double[] data, double[] detects )
		{
			int count;
			int distinct;
			// With nondetects, only the observed values are counted; fewer than four of them, or
			// all equal, marks gamma data invalid.
			double[] end_data = Transform.get_Observed_Data_Array( n, data, detects );
			
			count = PStat.calc_Number_Observations( end_data );
			distinct = GStat.calc_Distinct_Count( count, end_data );

			if( count < 4 ) {
				return true;
			}

			if( distinct < 2 ) {
				return true;
			}

			return false;
		}

		public static bool Not_Valid_Normal_Data_With_NDS( int n, double[] data, double[] detects )
		{
			int count;
			int distinct;

			// Fewer than three observed values, or all equal, marks normal data invalid.
			double[] end_data = Transform.get_Observed_Data_Array( n, data, detects );
			
			count = PStat.calc_Number_Observations( end_data );

			distinct = GStat.calc_Distinct_Count( count, end_data );

			if( count < 3 ) {
				return true;
			}

			if( distinct < 2 ) {
				return true;
			}

			return false;
		}

		public static bool Not_Valid_Lognormal_Data_With_NDS( int n, double[] data, double[] detects )
		{
			int count = 0;
			int distinct = 0;

			// Fewer than three observed values, or all equal, marks lognormal data invalid.
			double[] end_data = Transform.get_Observed_Data_Array( n, data, detects );

			count = PStat.calc_Number_Observations( end_data );

			distinct = GStat.calc_Distinct_Count( count, end_data );

			if( count < 3 ) {
				return true;
			}

			if( distinct < 2 ) {
				return true;
			}

			return false;
		}

		//******************** VECTOR TESTS ********************

		public static bool is_Not_Valid_Data_Vector( int n, double[] dataVector )
		{
			// Any NaN among the first n entries marks the vector invalid.
			int i;

			for( i=0; i < n; i++ ) {
				if( Double.IsNaN( dataVector[i] ) ) {
					return true;
				}
			}

			return false;
		}

		public static bool Integer_Within_Vector( int n, int integer, int[] IntVector )
		{
			int i;

			// Linear scan of the first n entries for an exact match.
			for( i=0; i < n; i++ ) {
				if( integer == IntVector[i] ) {
					return true;
				}
			}

			return false;

		}

		public static bool is_Not_Valid_Intercept_Vector( int n, double[] dataVector )
		{
			int i;

			// An intercept vector is invalid if any entry is NaN or at least 1e+31.
			for( i=0; i < n; i++ ) {
				if( Double.IsNaN( dataVector[i] ) ) {
					return true;
				}

				if( dataVector[i] >= 1e+31 ) {
					return true;
				}
			}

			return false;	
		}

		public static bool Too_Small_Standard_Deviation( int n, double test, double[] DataVector )
	    {
			// True when test exceeds the standard deviation of the first n values; a NaN deviation
			// makes the comparison false.
			double stdx = GStat.calc_Standard_Deviation( n, DataVector );

			if( test > stdx ) {
				return true;
			}

			return false;
		}
		
		public static bool All_Elements_In_Vector_Non_Negative( int n, double[] Vector )
		{
			int i;

			// Zero counts as non-negative, and n = 0 gives true.
			for( i=0; i < n; i++ ) {
				if( Vector[i] < 0.0 ) {
					return false;
				}
			}

			return true;
		}

		public static bool All_Values_Small( int n, double test, double[] Vector )
		{
			int i;
			bool small = true;

			// Scans every entry without stopping early. It returns true when none exceeds test, so
			// a value equal to test still counts as small, and n = 0 gives true.
			for( i=0; i < n; i++ ) {
				if( Vector[i] > test ) {
					small = false;
				}
			}

			return small;
		}
		
		public static bool Two_Vectors_Same( int n, double[] Vector1, double[] Vector2 )
		{
			int i;

			// NaN never equals itself, so a NaN at the same position in both vectors gives false.
			for( i=0; i < n; i++ ) {
				if( Vector1[i] != Vector2[i] ) {
					return false;
				}
			}

			return true;
		}

		public static bool All_Absolute_Values_Small( int n, double test, double[] Vector )
		{
			int i;
			bool small = true;

			// Compares magnitudes, so -5 exceeds a test of 4.
			for( i=0; i < n; i++ ) {
				if( Math.Abs( Vector[i] ) > test ) {
					small = false;
				}
			}
			
			return small;
		}
		
		public static bool All_Values_Same( int n, double[] Vector )
		{
			int i;
			bool same = true;

			// Compares each neighbouring pair; n of 1 or less leaves same true.
			for( i=1; i < n; i++ ) {
				if( Vector[i-1] != Vector[i] ) {
					same = false;
				}
			}
			
			return same;
		}
		
		public static bool Two_Vector_Values_Same( int n, double[] Vector )
	    	{
			int i;
			double[] Ordered = MatVec.get_Ordered_Vector( n, Vector );

			// Only neighbouring entries of the ordered copy are compared, so the result relies on
			// equal values being adjacent in it.
			for( i=1; i < n; i++ ) {
				if( Ordered[i-1] == Ordered[i] ) {
					return true;
				}
			}
						
			return false;
	    	}
		
    public static bool All_Values_Large( int n, double test, double[] Vector )
    {
		int i;
		bool large = true;

		// An entry equal to test still counts as large; n = 0 gives true.
		for( i=0; i < n; i++ ) {
	    	if( Vector[i] < test ) {
				large = false;
			}
		}

		return large;
    }

	public static bool All_Absolute_Values_Large( int n, double test, double[] Vector )
	{
		int i;
		bool large = true;

		// Compares magnitudes, so -5 counts as large for a test of 4.
		for( i=0; i < n; i++ ) {
			if( Math.Abs( Vector[i] ) < test ) {
				large = false;
			}
		}

		return large;
	}

	//******************** DATA TESTS ********************

	public static bool DataTest( object objData, object objDetect )
	{

		double[] dataArray;
		double[] detectsArray;

		// Both objects must be double arrays of equal length with at least three entries. The cast
		// throws InvalidCastException for any other type.
		if( objData == null || objDetect == null ) {
			return false;
		}

		dataArray = (double[])objData;
		detectsArray = (double[])objDetect;

		if( dataArray == null || detectsArray == null ) {
			return false;
		}

		if( dataArray.Length != detectsArray.Length ) {
			return false;
		}

		if( dataArray.Length < 3 ) {
			return false;
		}

		return true;
	}

	public static bool DataTest( double[] raw_Data, double[] raw_Detects )
	{

		// Same length and size rules for typed arrays.
		if( raw_Data == null || raw_Detects == null ) {
			return false;
		}

		if( raw_Data.Length != raw_Detects.Length ) {
			return false;
		}

		if( raw_Data.Length < 3 ) {
			return false;
		}

		return true;
	}

    public static bool has_Empty_Group( string[] groupVector )
    {
	int i;

	// An entry made only of whitespace counts as empty because Trim removes it before the
	// comparison with "". Every entry must be non-null, since Trim is called on it.
	for( i=0; i < groupVector.Length; i++ ) {
	    if( groupVector[i].Trim() == "" ) {
			return true;
	    }
	}

	return false;
    }

	public static bool K_Factor( int n, double ConfCoef, double Coverage )
	{
		int nn;
		// Converts the coefficients to whole percentages, adding 0.01 so the integer cast does not
		// round down. For example, 0.95 gives (int)95.01 = 95 and 0.975 gives 97.
		int npc = (int) ( 100.0 * ConfCoef + 0.01 );
		int spc = (int) ( 100.0 * Coverage + 0.01 );

		// A listed confidence or coverage percentage returns false at once. Otherwise the result
		// is true only when n < 30.
		switch( npc ) {
			case 80:
			case 90:
			case 95:
			case 97:
			case 99:
			return false;
		}

		switch( spc ) {
			case 80:
			case 90:
			case 95:
			case 99:
			return false;
		}

		nn = n;

		if( nn < 30 ) {
			return true;
		}

		return false;
	}
    }
}
