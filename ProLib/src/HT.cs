using System;
namespace ProLib
{
    /// <summary>
    /// A class that has all the methods that do specific hypothesis testing calculations.
    /// </summary>
    public class HT
	{
		/// <summary>
		/// Calculates the P Value for the Gehan test
		/// </summary>
		/// <param name="Gehan_Test">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Gehan_P_Value(double Gehan_Test)
        {
			// Forwards to the two-sided calculation, so this p-value is always two-sided even
			// though the name gives no side.
			return calc_Gehan_Two_Sided_P_Value(Gehan_Test);
		}
		/// <summary>
		/// Calculates the two sided P Value for the Gehan test.
		/// </summary>
		/// <param name="Gehan_Test_Value">a <code>double</code> value.</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Gehan_Two_Sided_P_Value(double Gehan_Test_Value)
		{
			// Normal_CDF gives the lower-tail area; the smaller of the two tails is doubled. For a
			// test value of 1.96, p is about 0.975, q is about 0.025, and the result is about
			// 0.05.
			double p = Calc.Normal_CDF(Gehan_Test_Value);
			double q = 1 - p;
			double s = p;
			// When p and q are equal (test value 0) the else branch gives 2 * 0.5 = 1.0, so the
			// result never goes above 1.
			if (q < s)
			{
				return 2 * q;
			}
			else
			{
				return 2 * s;
			}
		}
		/// <summary>
		/// Determines if there is a sufficient amount of data to calculate a large-sample test for one sample proportions
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="AllowedProportion">a <code>double</code> greater than 0 and less than 1 that is the allowed proportion</param>
		/// <returns>a <code>boolean</code></returns>
        public static bool can_Calc_Proportion_One_Sample_Large_Test(int n, double AllowedProportion)
        {
			// Any sample of 100 or more takes the normal approximation, whatever the proportion.
			if (n >= 100)
			{
				return true;
			}
			// Between 30 and 99 both expected counts must be at least 5. For n = 40 and a
			// proportion of 0.1, n * p = 4, so this returns false.
			if (n >= 30 && n * (1 - AllowedProportion) >= 5 && n * AllowedProportion >= 5)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Calculates the proportion of data in <code>data</code> that is greater than the completeness limit <code>CompLimit</code>
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Proportion_One_Sample_Proportion_Value(int n, double CompLimit, double[] data)
        {
			int i;
			int above = 0;
			// Only the first n entries are read, so data must hold at least n values. A value
			// equal to CompLimit does not count as above it.
			for (i = 0; i < n; i++)
            {
				if (data[i] > CompLimit)
                {
					above++;
                }
            }
			// The cast to double stops integer division. With n = 0 this is 0/0 and gives NaN
			// rather than throwing.
			return (double) above / n;
		}
		/// <summary>
		/// Calculates the critical value to calculate a hypothesis test based on the form where the test is higher proportion than specified
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="ConfCoef">a <code>double</code> greater than 0 and less than 1 that is the confidence coefficient</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Proportion_One_Sample_Large_Critical_Value_Form1(int n, double ConfCoef)
		{
			// Normal_Quantile gives upper-tail values: at alpha it is positive, about +1.645 for a
			// ConfCoef of 0.95.
			double a = 1 - ConfCoef;
			return Calc.Normal_Quantile(a);
		}
		/// <summary>
		/// Calculates the critical value to calculate a hypothesis test based on the form where the test is lower proportion than specified
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="ConfCoef">a <code>double</code> greater than 0 and less than 1 that is the confidence coefficient</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Proportion_One_Sample_Large_Critical_Value_Form2(int n, double ConfCoef)
		{
			// The upper-tail quantile at ConfCoef is negative: about -1.645 for a ConfCoef of 0.95.
			return Calc.Normal_Quantile(ConfCoef);
		}
		/// <summary>
		/// Calculates the critical value to calculate a hypothesis test based on the form where the test is two-sided
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="ConfCoef">a <code>double</code> greater than 0 and less than 1 that is the confidence coefficient</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Proportion_One_Sample_Large_Critical_Value_2_Sided(int n, double ConfCoef)
        {
			// Alpha is split between the two tails. For a ConfCoef of 0.95 it gives the upper-tail
			// quantile at 0.025, about +1.96, so the caller gets the positive bound.
			double a = (1 - ConfCoef) / 2;
			return Calc.Normal_Quantile(a);
		}
		/// <summary>
		/// Calculates the test statistic <code>ZCalc</code>
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="SpecifiedProportion">a <code>double</code> greter than 0 and less than 1 that is the input proportion</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Proportion_One_Sample_Large_Test_Value(int n, double CompLimit, double SpecifiedProportion, double[] data)
        {
			// The observed proportion is the share of values strictly above CompLimit.
			double p = calc_Proportion_One_Sample_Proportion_Value(n, CompLimit, data);
			// This is a continuity correction of half an observation that always moves p toward
			// the specified proportion. It shrinks the numerator by 0.5 / n.
			double correctionFactor = (p > SpecifiedProportion) ? -0.50 : 0.50;
			// For example, with n = 50, p = 0.2 and a specified proportion of 0.1, the numerator
			// is 0.2 - 0.01 - 0.1 = 0.09.
			double numerator = (p + (correctionFactor / n)) - SpecifiedProportion;
			// The standard error uses the hypothesised proportion, not the observed one. A
			// specified proportion of 0 or 1 makes this zero and the result infinite.
			double denominator = Math.Sqrt(SpecifiedProportion * (1 - SpecifiedProportion) / n);
			return numerator / denominator;
		}
		/// <summary>
		/// Calculates the p value for the test based on the form where the test is higher proportion than specified
		/// </summary>
		/// <param name="test">a <code>double</code> from the calculated test</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Proportion_One_Sample_Large_P_Value_Form1(double test)
        {
			// This is the upper-tail area; a large positive Z gives a small p.
			return 1.0 - Calc.Normal_CDF(test);
		}
		/// <summary>
		/// Calculates the p value for the test based on the form where the test is lower proportion than specified
		/// </summary>
		/// <param name="test">a <code>double</code> from the calculated test</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Proportion_One_Sample_Large_P_Value_Form2(double test)
        {
			// This is the lower-tail area; a large negative Z gives a small p.
			return Calc.Normal_CDF(test);
		}
		/// <summary>
		/// Calculates the p value for the test based on the form where the test is two-sided
		/// </summary>
		/// <param name="test">a <code>double</code> from the calculated test</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Proportion_One_Sample_Large_P_Value_2_Sided(double test)
        {
			// Because |test| is used, p1 is always 0.5 or more, so p2 is always the smaller tail.
			double p1 = Calc.Normal_CDF(Math.Abs(test));
			double p2 = 1.0 - Calc.Normal_CDF(Math.Abs(test));
			double least = (p1 < p2) ? p1 : p2;
			double ret = 2.0 * least;
			// Doubling a tail of exactly 0.5 (test value 0) gives 1.0. The clamp keeps the result
			// at or below 1.
			if (ret > 1.0)
            {
				return 1.0;
            }
			else
            {
				return ret;
            }
        }
		/// <summary>
		/// Calculates the number of elements in <code>data</code> that are greater than the completeness limit <code>CompLimit</code>
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>an <code>integer</code></returns>
		public static int calc_Proportion_One_Sample_xCalc_Value(int n, double CompLimit, double[] data)
		{
			int i;
			int above = 0;
			// This counts the same way as calc_Proportion_One_Sample_Proportion_Value but returns
			// the raw count.
			for (i = 0; i < n; i++)
			{
				if (data[i] > CompLimit)
				{
					above++;
				}
			}
			return above;
		}
		/// <summary>
		/// Calculates the P value for the small test based on the form where the test is higher proportion than specified
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="xCalc">an <code>integer</code> that is the number of elements greater than CompLimit</param>
		/// <param name="SpecifiedProportion">a <code>double</code> greter than 0 and less than 1 that is the input proportion</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Proportion_One_Sample_Small_P_Value_Form1(int n, int xCalc, double SpecifiedProportion)
        {
			int i;
			double b, term1, term2;
			double p = 0.0;
			// This is the exact binomial upper tail P(X >= xCalc). The term for xCalc itself is
			// included, so it is the probability of a result at least as large.
			for (i = xCalc; i <= n; i++)
			{
				// Each term is C(n,i) p^i (1-p)^(n-i). For n = 3, i = 2 and p = 0.5 that is 3 *
				// 0.25 * 0.5 = 0.375.
				b = Calc.Binomial_Coefficient(n, i);
				term1 = Math.Pow(SpecifiedProportion, i); 
				term2 = Math.Pow(1.0 - SpecifiedProportion, n - i);
				p = p + b * term1 * term2;
			}
			return p;
		}
		/// <summary>
		/// Calculates the P value for the small test based on the form where the test is lower proportion than specified
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="xCalc">an <code>integer</code> that is the number of elements greater than CompLimit</param>
		/// <param name="SpecifiedProportion">a <code>double</code> greter than 0 and less than 1 that is the input proportion</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Proportion_One_Sample_Small_P_Value_Form2(int n, int xCalc, double SpecifiedProportion)
        {
			int i;
			double b, term1, term2;
			double p = 0.0;
			// This is the exact binomial lower tail P(X <= xCalc), including xCalc.
			for (i = 0; i <= xCalc; i++)
			{
				b = Calc.Binomial_Coefficient(n, i);
				term1 = Math.Pow(SpecifiedProportion, i);
				term2 = Math.Pow(1.0 - SpecifiedProportion, n - i);
				p = p + b * term1 * term2;
			}
			return p;
		}
		/// <summary>
		/// Calculates the P value for the small test based on the form where the test is two-sided
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="xCalc">an <code>integer</code> that is the number of elements greater than CompLimit</param>
		/// <param name="SpecifiedProportion">a <code>double</code> greter than 0 and less than 1 that is the input proportion</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Proportion_One_Sample_Small_P_Value_2_Sided(int n, int xCalc, double SpecifiedProportion)
		{
			int i;
			double b, term1, term2;
			double p = 0.0;
			// The comparison with the expected count n * p picks the tail to sum. The smaller side
			// is then doubled.
			if (xCalc < SpecifiedProportion * n)
			{
				for (i = 0; i <= xCalc; i++)
				{
					b = Calc.Binomial_Coefficient(n, i);
					term1 = Math.Pow(SpecifiedProportion, i);
					term2 = Math.Pow(1.0 - SpecifiedProportion, n - i);
					p = p + b * term1 * term2;
				}
				// The doubled tail is not capped at 1.0, so it can go above 1 when xCalc is near n
				// * p.
				return 2.0 * p;
			}
			else
            {
				// Here xCalc is at or above its expectation, so the upper tail is summed and
				// doubled.
				for (i = xCalc; i <= n; i++)
				{
					b = Calc.Binomial_Coefficient(n, i);
					term1 = Math.Pow(SpecifiedProportion, i);
					term2 = Math.Pow(1.0 - SpecifiedProportion, n - i);
					p = p + b * term1 * term2;
				}
				return 2.0 * p;
			}
		}
		/// <summary>
		/// Calculates the number of elements in <code>data</code> that are not equal to the completeness limit <code>CompLimit</code>
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>an <code>integer</code></returns>
        public static int calc_Sign_One_Sample_n_Value(int n, double CompLimit, double[] data)
        {
			int i;
			int nuse = 0;
			for (i = 0; i < n; i++)
            {
				// Values exactly equal to CompLimit are ties and are dropped from the sign test's
				// effective sample size.
				if (data[i] != CompLimit)
                {
					nuse = nuse + 1;
                }
            }
			return nuse;
		}
		/// <summary>
		/// Calculates the number of elements in <code>data</code> that are not equal to the completeness limit <code>CompLimit</code>, also accounting for detection limits.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="detects">an array of <code>integer</code> values that are the input data.</param>
		/// <returns>an <code>integer</code></returns>
        public static int calc_Sign_One_Sample_n_Value(int n, double CompLimit, double[] data, double[] detects)
        {
			int i;
			int nobs = 0;
			for (i = 0; i < n; i++)
			{
				// Ties with CompLimit are dropped first.
				if (data[i] != CompLimit)
				{
					// A value above the limit counts only when it is a detect. A non-detect above
					// the limit is not counted, because its true value is unknown.
					if (data[i] > CompLimit && detects[i] != 0)
						nobs = nobs + 1;
					else if (!(data[i] > CompLimit))
						nobs = nobs + 1;
				}
			}
			return nobs;
		}
		/// <summary>
		/// Calculates the number of elements in <code>data</code> that are greater than the completeness limit <code>CompLimit</code>
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>an <code>integer</code></returns>
		public static int calc_Sign_One_Sample_B_Value(int n, double CompLimit, double[] data)
		{
			int i;
			int nexceed = 0;
			for (i = 0; i < n; i++)
			{
				// Equal values are not counted, which matches the tie rule in
				// calc_Sign_One_Sample_n_Value.
				if (data[i] > CompLimit)
				{
					nexceed = nexceed + 1;
				}
			}
			return nexceed;
		}
		/// <summary>
		/// Calculates the number of elements in <code>data</code> that are greater than the completeness limit <code>CompLimit</code>, also accounting for detection limits.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="detects">an array of <code>integer</code> values that are the input data.</param>
		/// <returns>an <code>integer</code></returns>
		public static int calc_Sign_One_Sample_B_Value(int n, double CompLimit, double[] data, double[] detects)
		{
			int i;
			int nexceed = 0;
			for (i = 0; i < n; i++)
			{
				// Here a detect must equal exactly 1. The n-value overload instead accepts any
				// non-zero flag, so a flag other than 0 or 1 would be counted there but not here.
				if (data[i] > CompLimit && detects[i] == 1)
				{
					nexceed = nexceed + 1;
				}
			}
			return nexceed;
		}
		/// <summary>
		/// Calculates the test statistic for the sign test.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Sign_One_Sample_Test_Value(int n, double CompLimit, double[] data)
        {
			int b = calc_Sign_One_Sample_B_Value(n, CompLimit, data);
			int nuse = calc_Sign_One_Sample_n_Value(n, CompLimit, data);
			// Below 40 usable values the statistic is the raw count B, which is compared with the
			// exact table. From 40 on it is a normal Z score.
			if (nuse < 40)
            {
				return (double) b;
            }
			else
            {
				// This is the standard normal form of Binomial(nuse, 1/2), with mean nuse/2 and
				// variance nuse/4. For nuse = 40 and b = 26 it gives (26 - 20) / sqrt(10), about
				// 1.90.
				return (b - nuse / 2.0) / Math.Sqrt((double) nuse / 4.0);
            }
        }
		/// <summary>
		/// Calculates the test statistic for the sign test, accounting for detection limits.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="detects">an array of <code>double</code> values that are the input data.</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Sign_One_Sample_Test_Value(int n, double CompLimit, double[] data, double[] detects)
		{
			// Both counts use the detect-aware rules, so non-detects above CompLimit drop out
			// entirely.
			int b = calc_Sign_One_Sample_B_Value(n, CompLimit, data, detects);
			int nuse = calc_Sign_One_Sample_n_Value(n, CompLimit, data, detects);
			if (nuse < 40)
			{
				return (double)b;
			}
			else
			{
				return (b - nuse / 2.0) / Math.Sqrt((double)nuse / 4.0);
			}
		}
		/// <summary>
		/// Calculates the critical values to calculate a hypothesis test based on the form where the test is higher proportion than specified
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="ConfCoef">a <code>double</code> greater than 0 and less than 1 that is the confidence coefficient</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="Final_Val">an <code>integer</code> value</param>
		/// <param name="Prev_Val">an <code>integer</code> value</param>
		/// <param name="Final_CDF">a <code>double</code> value</param>
		/// <param name="Prev_CDF">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Sign_One_Sample_Critical_Value_Form1(int n, double CompLimit, double ConfCoef, double[] data, out int Final_Val, out int Prev_Val, out double Final_CDF, out double Prev_CDF)
        {
			// The returned count is discarded; only nuse is used below.
			calc_Sign_One_Sample_B_Value(n, CompLimit, data);
			int nuse = calc_Sign_One_Sample_n_Value(n, CompLimit, data);
			Final_Val = 0;
			Prev_Val = 0;
			Final_CDF = double.NaN;
			Prev_CDF = double.NaN;
			// This fills the out parameters from the full n, not from nuse, so they can differ
			// from the table path when ties are dropped.
			Calc.Inverse_Binomial_CDF(n, 1 - ConfCoef, out Final_Val, out Prev_Val, out Final_CDF, out Prev_CDF);
			if (nuse < 40)
            {
				// The table holds only the 0.90, 0.95 and 0.99 levels, matched exactly with ==.
				// Any other coefficient gives NaN on the small-sample path.
				if (ConfCoef == 0.90)
                {
					// The table level passed in is twice the one-sided alpha (0.2 for 90%). This
					// suggests the table is indexed by two-sided level.
					return TBL.get_Sign_Upper(nuse, 0.2);
                }
				else if (ConfCoef == 0.95)
                {
					return TBL.get_Sign_Upper(nuse, 0.1);
                }
				else if (ConfCoef == 0.99)
                {
					return TBL.get_Sign_Upper(nuse, 0.02);
                }
				else
                {
					return double.NaN;
                }
            }
			// For 40 or more usable values the critical value is the upper-tail normal quantile at
			// alpha, a positive number.
			double a = 1 - ConfCoef;
			return Calc.Normal_Quantile(a);
		}
		/// <summary>
		/// Calculates the critical values to calculate a hypothesis test based on the form where the test is lower proportion than specified.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="ConfCoef">a <code>double</code> greater than 0 and less than 1 that is the confidence coefficient</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="Final_Val">an <code>integer</code> value</param>
		/// <param name="Prev_Val">an <code>integer</code> value</param>
		/// <param name="Final_CDF">a <code>double</code> value</param>
		/// <param name="Prev_CDF">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Sign_One_Sample_Critical_Value_Form2(int n, double CompLimit, double ConfCoef, double[] data, out int Final_Val, out int Prev_Val, out double Final_CDF, out double Prev_CDF)
		{
			calc_Sign_One_Sample_B_Value(n, CompLimit, data);
			int nuse = calc_Sign_One_Sample_n_Value(n, CompLimit, data);
			Final_Val = 0;
			Prev_Val = 0;
			Final_CDF = double.NaN;
			Prev_CDF = double.NaN;
			// The same full-n inverse binomial search as Form1 fills the out parameters.
			Calc.Inverse_Binomial_CDF(n, 1 - ConfCoef, out Final_Val, out Prev_Val, out Final_CDF, out Prev_CDF);
			if (nuse < 40)
			{
				if (ConfCoef == 0.90)
				{
					// The minus 1 turns the table's lower bound into the largest count that still
					// rejects.
					return TBL.get_Sign_Lower(nuse, 0.2) - 1;
				}
				else if (ConfCoef == 0.95)
				{
					return TBL.get_Sign_Lower(nuse, 0.1) - 1;
				}
				else if (ConfCoef == 0.99)
				{
					return TBL.get_Sign_Lower(nuse, 0.02) - 1;
				}
				else
				{
					// An unsupported confidence level gives NaN here. The two-sided overloads
					// return 0.0 instead.
					return double.NaN;
				}
			}
			// This is the upper-tail normal quantile at ConfCoef, a negative number.
			return Calc.Normal_Quantile(ConfCoef);
		}
		/// <summary>
		/// Calculates the critical values to calculate a hypothesis test based on the form where the test is two-sided, also returning the lower critical value.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="ConfCoef">a <code>double</code> greater than 0 and less than 1 that is the confidence coefficient</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="Final_Val">an <code>integer</code> value</param>
		/// <param name="Prev_Val">an <code>integer</code> value</param>
		/// <param name="Final_CDF">a <code>double</code> value</param>
		/// <param name="Prev_CDF">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Sign_One_Sample_Critical_Value_2_Sided_Lower(int n, double CompLimit, double ConfCoef, double[] data, out int Final_Val, out int Prev_Val, out double Final_CDF, out double Prev_CDF)
        {
			calc_Sign_One_Sample_B_Value(n, CompLimit, data);
			int nuse = calc_Sign_One_Sample_n_Value(n, CompLimit, data);
			// Alpha is split between the tails, so 0.95 becomes 0.025 per side.
			double a = (1 - ConfCoef) / 2.0;
			Calc.Inverse_Binomial_CDF(n, a, out Final_Val, out Prev_Val, out Final_CDF, out Prev_CDF);
			if (nuse < 40)
			{
				// Two-sided lookups pass the two-sided alpha directly (0.05 for 95%). One-sided
				// lookups pass twice their alpha.
				if (ConfCoef == 0.90)
				{
					return TBL.get_Sign_Lower(nuse, 0.10) - 1;
				}
				else if (ConfCoef == 0.95)
				{
					return TBL.get_Sign_Lower(nuse, 0.05) - 1;
				}
				else if (ConfCoef == 0.99)
				{
					return TBL.get_Sign_Lower(nuse, 0.01) - 1;
				}
				else
				{
					// Unsupported levels return 0.0 rather than NaN, which a caller could mistake
					// for a real bound.
					return 0.0;
				}
			}
			// The upper-tail quantile at alpha/2 is positive, so the negation gives the lower bound,
			// for example about -1.96 at 95%.
			return -Calc.Normal_Quantile(a);
		}
		/// <summary>
		/// Calculates the critical values to calculate a hypothesis test based on the form where the test is two-sided, also returning the upper critical value.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="ConfCoef">a <code>double</code> greater than 0 and less than 1 that is the confidence coefficient</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="Final_Val">an <code>integer</code> value</param>
		/// <param name="Prev_Val">an <code>integer</code> value</param>
		/// <param name="Final_CDF">a <code>double</code> value</param>
		/// <param name="Prev_CDF">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Sign_One_Sample_Critical_Value_2_Sided_Upper(int n, double CompLimit, double ConfCoef, double[] data, out int Final_Val, out int Prev_Val, out double Final_CDF, out double Prev_CDF)
		{
			calc_Sign_One_Sample_B_Value(n, CompLimit, data);
			int nuse = calc_Sign_One_Sample_n_Value(n, CompLimit, data);
			double a = (1 - ConfCoef) / 2.0;
			Calc.Inverse_Binomial_CDF(n, a, out Final_Val, out Prev_Val, out Final_CDF, out Prev_CDF);
			if (nuse < 40)
			{
				if (ConfCoef == 0.90)
				{
					return TBL.get_Sign_Upper(nuse, 0.10);
				}
				else if (ConfCoef == 0.95)
				{
					return TBL.get_Sign_Upper(nuse, 0.05);
				}
				else if (ConfCoef == 0.99)
				{
					return TBL.get_Sign_Upper(nuse, 0.01);
				}
				else
				{
					return 0.0;
				}
			}
			// This returns the upper-tail quantile at alpha/2, which is positive; the _Lower
			// overload returns its negation.
			return Calc.Normal_Quantile(a);
		}
		/// <summary>
		/// Calculates the critical values to calculate a hypothesis test based on the form where the test is higher proportion than specified
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="ConfCoef">a <code>double</code> greater than 0 and less than 1 that is the confidence coefficient</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="detects">an array of <code>double</code> values that are the input data.</param>
		/// <param name="Final_Val">an <code>integer</code> value</param>
		/// <param name="Prev_Val">an <code>integer</code> value</param>
		/// <param name="Final_CDF">a <code>double</code> value</param>
		/// <param name="Prev_CDF">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Sign_One_Sample_Critical_Value_Form1(int n, double CompLimit, double ConfCoef, double[] data, double[] detects, out int Final_Val, out int Prev_Val, out double Final_CDF, out double Prev_CDF)
        {
			// The detect-aware overloads mirror the plain ones. The one difference is that an
			// unsupported level here returns 0.0, not NaN.
			calc_Sign_One_Sample_B_Value(n, CompLimit, data, detects);
			int nuse = calc_Sign_One_Sample_n_Value(n, CompLimit, data, detects);
			Final_Val = 0;
			Prev_Val = 0;
			Final_CDF = double.NaN;
			Prev_CDF = double.NaN;
			Calc.Inverse_Binomial_CDF(n, 1 - ConfCoef, out Final_Val, out Prev_Val, out Final_CDF, out Prev_CDF);
			if (nuse < 40)
			{
				if (ConfCoef == 0.90)
				{
					return TBL.get_Sign_Upper(nuse, 0.2);
				}
				else if (ConfCoef == 0.95)
				{
					return TBL.get_Sign_Upper(nuse, 0.1);
				}
				else if (ConfCoef == 0.99)
				{
					return TBL.get_Sign_Upper(nuse, 0.02);
				}
				else
				{
					return 0.0;
				}
			}
			double a = 1 - ConfCoef;
			return Calc.Normal_Quantile(a);
		}
		/// <summary>
		/// Calculates the critical values to calculate a hypothesis test based on the form where the test is lower proportion than specified.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="ConfCoef">a <code>double</code> greater than 0 and less than 1 that is the confidence coefficient</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="detects">an array of <code>double</code> values that are the input data.</param>
		/// <param name="Final_Val">an <code>integer</code> value</param>
		/// <param name="Prev_Val">an <code>integer</code> value</param>
		/// <param name="Final_CDF">a <code>double</code> value</param>
		/// <param name="Prev_CDF">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Sign_One_Sample_Critical_Value_Form2(int n, double CompLimit, double ConfCoef, double[] data, double[] detects, out int Final_Val, out int Prev_Val, out double Final_CDF, out double Prev_CDF)
		{
			// This is the same as the plain Form2, but it counts with detect flags and returns 0.0
			// for an unsupported level.
			calc_Sign_One_Sample_B_Value(n, CompLimit, data, detects);
			int nuse = calc_Sign_One_Sample_n_Value(n, CompLimit, data, detects);
			Final_Val = 0;
			Prev_Val = 0;
			Final_CDF = double.NaN;
			Prev_CDF = double.NaN;
			Calc.Inverse_Binomial_CDF(n, 1 - ConfCoef, out Final_Val, out Prev_Val, out Final_CDF, out Prev_CDF);
			if (nuse < 40)
			{
				if (ConfCoef == 0.90)
				{
					return TBL.get_Sign_Lower(nuse, 0.2) - 1;
				}
				else if (ConfCoef == 0.95)
				{
					return TBL.get_Sign_Lower(nuse, 0.1) - 1;
				}
				else if (ConfCoef == 0.99)
				{
					return TBL.get_Sign_Lower(nuse, 0.02) - 1;
				}
				else
				{
					return 0.0;
				}
			}
			return Calc.Normal_Quantile(ConfCoef);
		}
		/// <summary>
		/// Calculates the critical values to calculate a hypothesis test based on the form where the test is two-sided, also returning the lower critical value.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="ConfCoef">a <code>double</code> greater than 0 and less than 1 that is the confidence coefficient</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="detects">an array of <code>double</code> values that are the input data.</param>
		/// <param name="Final_Val">an <code>integer</code> value</param>
		/// <param name="Prev_Val">an <code>integer</code> value</param>
		/// <param name="Final_CDF">a <code>double</code> value</param>
		/// <param name="Prev_CDF">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Sign_One_Sample_Critical_Value_2_Sided_Lower(int n, double CompLimit, double ConfCoef, double[] data, double[] detects, out int Final_Val, out int Prev_Val, out double Final_CDF, out double Prev_CDF)
		{
			calc_Sign_One_Sample_B_Value(n, CompLimit, data, detects);
			int nuse = calc_Sign_One_Sample_n_Value(n, CompLimit, data, detects);
			// This is the same alpha split as the plain two-sided lower version.
			double a = (1 - ConfCoef) / 2.0;
			Calc.Inverse_Binomial_CDF(n, a, out Final_Val, out Prev_Val, out Final_CDF, out Prev_CDF);
			if (nuse < 40)
			{
				if (ConfCoef == 0.90)
				{
					return TBL.get_Sign_Lower(nuse, 0.10) - 1;
				}
				else if (ConfCoef == 0.95)
				{
					return TBL.get_Sign_Lower(nuse, 0.05) - 1;
				}
				else if (ConfCoef == 0.99)
				{
					return TBL.get_Sign_Lower(nuse, 0.01) - 1;
				}
				else
				{
					return 0.0;
				}
			}
			return -Calc.Normal_Quantile(a);

		}
		/// <summary>
		/// Calculates the critical values to calculate a hypothesis test based on the form where the test is two-sided, also returning the upper critical value.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="ConfCoef">a <code>double</code> greater than 0 and less than 1 that is the confidence coefficient</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="detects">an array of <code>double</code> values that are the input data.</param>
		/// <param name="Final_Val">an <code>integer</code> value</param>
		/// <param name="Prev_Val">an <code>integer</code> value</param>
		/// <param name="Final_CDF">a <code>double</code> value</param>
		/// <param name="Prev_CDF">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Sign_One_Sample_Critical_Value_2_Sided_Upper(int n, double CompLimit, double ConfCoef, double[] data, double[] detects, out int Final_Val, out int Prev_Val, out double Final_CDF, out double Prev_CDF)
		{
			// This is the same alpha split as the plain two-sided upper version, and it also
			// returns the raw, negative large-sample quantile.
			calc_Sign_One_Sample_B_Value(n, CompLimit, data, detects);
			int nuse = calc_Sign_One_Sample_n_Value(n, CompLimit, data, detects);
			double a = (1 - ConfCoef) / 2.0;
			Calc.Inverse_Binomial_CDF(n, a, out Final_Val, out Prev_Val, out Final_CDF, out Prev_CDF);
			if (nuse < 40)
			{
				if (ConfCoef == 0.90)
				{
					return TBL.get_Sign_Upper(nuse, 0.10);
				}
				else if (ConfCoef == 0.95)
				{
					return TBL.get_Sign_Upper(nuse, 0.05);
				}
				else if (ConfCoef == 0.99)
				{
					return TBL.get_Sign_Upper(nuse, 0.01);
				}
				else
				{
					return 0.0;
				}
			}
			return Calc.Normal_Quantile(a);
		}
		/// <summary>
		/// Calculates the P(C &gt;= k | H_{0}) value.  Ott/Longnecker page 231 'P_k' value in formula.
        ///
		///       C ~ Binomial(n,p) where     p = P(X &gt; u) 
		///
		/// H_{0}: p &lt;= allowed_proportion
		///
		/// [n * p = B is approximately (n/2,n/4).  Here p is the allowed_proportion]
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="k">an <code>integer</code> a statistic</param>
		/// <returns>a <code>double</code></returns>
		private static double calc_Sign_One_Sample_Pk_Value(int n, int k)
		{
			// This is the exact probability of k successes out of n with p = 1/2: C(n,k)/2^n. For
			// n = 4 and k = 2 it is 6/16 = 0.375.
			double a = Calc.Binomial_Coefficient(n, k);
			// Math.Pow(2, n) is a double, so no integer overflow occurs for moderate n.
			double b = (1.0 / Math.Pow(2, n));
			return a * b;
		}
		/// <summary>
		/// Calculates the P value based on the test based on the form where the test is higher proportion than specified
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="ConfCoef">a <code>double</code> greater than 0 and less than 1 that is the confidence coefficient</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Sign_One_Sample_P_Value_Form1(int n, double CompLimit, double ConfCoef, double[] data)
        {
			int i;
			int b = calc_Sign_One_Sample_B_Value(n, CompLimit, data);
			int nuse = calc_Sign_One_Sample_n_Value(n, CompLimit, data);
			double p_value = 0.0;
			if (nuse < 40)
			{
				// This sums P(K = i) for i from b up to nuse, the exact upper tail at p = 1/2.
				for (i = b; i <= nuse; i++)
				{
					p_value += calc_Sign_One_Sample_Pk_Value(nuse, i);
				}
				return p_value;
			}
			else
			{
				// The large-sample path recomputes Z from the data, so ConfCoef is not used in any
				// branch.
				double Zcalc = calc_Sign_One_Sample_Test_Value(n, CompLimit, data);
				return (1 - Calc.Normal_CDF(Zcalc));
			}
		}
		/// <summary>
		/// Calculates the P value based on the test based on the form where the test is lower proportion than specified
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="ConfCoef">a <code>double</code> greater than 0 and less than 1 that is the confidence coefficient</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Sign_One_Sample_P_Value_Form2(int n, double CompLimit, double ConfCoef, double[] data)
        {
			int i;
			int b = calc_Sign_One_Sample_B_Value(n, CompLimit, data);
			int nuse = calc_Sign_One_Sample_n_Value(n, CompLimit, data);
			double p_value = 0.0;
			if (nuse < 40)
			{
				// This is the exact lower tail P(K <= b).
				for (i = 0; i <= b; i++)
				{
					p_value += calc_Sign_One_Sample_Pk_Value(nuse, i);
				}
				return p_value;
			}
			else
			{
				double Zcalc = calc_Sign_One_Sample_Test_Value(n, CompLimit, data);
				return Calc.Normal_CDF(Zcalc);
			}
		}
		/// <summary>
		/// Calculates the P value based on the test based on the form where the test is two-sided
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="ConfCoef">a <code>double</code> greater than 0 and less than 1 that is the confidence coefficient</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Sign_One_Sample_P_Value_2_Sided(int n, double CompLimit, double ConfCoef, double[] data)
        {
			int i;
			int b = calc_Sign_One_Sample_B_Value(n, CompLimit, data);
			int nuse = calc_Sign_One_Sample_n_Value(n, CompLimit, data);
			double p_value1 = 0.0;
			double p_value2 = 0.0;
			if (nuse < 40)
            {
				// Both tails include b itself, so the two sums overlap at b. Their minimum is
				// doubled.
				for (i = 0; i <= b; i++)
				{
					p_value1 += calc_Sign_One_Sample_Pk_Value(nuse, i);
				}
				for (i = b; i <= nuse; i++)
				{
					p_value2 += calc_Sign_One_Sample_Pk_Value(nuse, i);
				}
				// This result is not capped at 1. When b = nuse/2 exactly, both tails are above
				// 0.5 and the result is above 1.
				return 2.0 * ((p_value1 < p_value2) ? p_value1 : p_value2);
			}
			else
            {
				// The large branch hands |Z| to the proportion two-sided p-value, which caps at 1.
				double Zcalc = Math.Abs(calc_Sign_One_Sample_Test_Value(n, CompLimit, data));
				return calc_Proportion_One_Sample_Large_P_Value_2_Sided(Zcalc);
			}
		}
		/// <summary>
		/// Calculates the P value based on the test based on the form where the test is higher proportion than specified
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="ConfCoef">a <code>double</code> greater than 0 and less than 1 that is the confidence coefficient</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="detects">an array of <code>double</code> values that are the input data.</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Sign_One_Sample_P_Value_Form1(int n, double CompLimit, double ConfCoef, double[] data, double[] detects)
		{
			int i;
			int b = calc_Sign_One_Sample_B_Value(n, CompLimit, data, detects);
			int nuse = calc_Sign_One_Sample_n_Value(n, CompLimit, data, detects);
			double p_value = 0.0;
			if (nuse < 40)
			{
				for (i = b; i <= nuse; i++)
				{
					p_value += calc_Sign_One_Sample_Pk_Value(nuse, i);
				}
				return p_value;
			}
			else
			{
				// The large-sample branch calls the overload without detects. Its Z therefore
				// counts non-detects above the limit, unlike the exact branch above.
				double Zcalc = calc_Sign_One_Sample_Test_Value(n, CompLimit, data);
				return (1 - Calc.Normal_CDF(Zcalc));
			}
		}
		/// <summary>
		/// Calculates the P value based on the test based on the form where the test is lower proportion than specified
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="ConfCoef">a <code>double</code> greater than 0 and less than 1 that is the confidence coefficient</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="detects">an array of <code>double</code> values that are the input data.</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Sign_One_Sample_P_Value_Form2(int n, double CompLimit, double ConfCoef, double[] data, double[] detects)
		{
			int i;
			int b = calc_Sign_One_Sample_B_Value(n, CompLimit, data, detects);
			int nuse = calc_Sign_One_Sample_n_Value(n, CompLimit, data, detects);
			double p_value = 0.0;
			if (nuse < 40)
			{
				for (i = 0; i <= b; i++)
				{
					p_value += calc_Sign_One_Sample_Pk_Value(nuse, i);
				}
				return p_value;
			}
			else
			{
				// As in Form1, this large-sample Z ignores the detect flags.
				double Zcalc = calc_Sign_One_Sample_Test_Value(n, CompLimit, data);
				return Calc.Normal_CDF(Zcalc);
			}
		}
		/// <summary>
		/// Calculates the P value based on the test based on the form where the test is two-sided
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="ConfCoef">a <code>double</code> greater than 0 and less than 1 that is the confidence coefficient</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="detects">an array of <code>double</code> values that are the input data.</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Sign_One_Sample_P_Value_2_Sided(int n, double CompLimit, double ConfCoef, double[] data, double[] detects)
		{
			int i;
			int b = calc_Sign_One_Sample_B_Value(n, CompLimit, data, detects);
			int nuse = calc_Sign_One_Sample_n_Value(n, CompLimit, data, detects);
			double p_value1 = 0.0;
			double p_value2 = 0.0;
			if (nuse < 40)
			{
				for (i = 0; i <= b; i++)
				{
					p_value1 += calc_Sign_One_Sample_Pk_Value(nuse, i);
				}
				for (i = b; i <= nuse; i++)
				{
					p_value2 += calc_Sign_One_Sample_Pk_Value(nuse, i);
				}
				// Unlike the overload without detects, this overload caps the doubled tail at 1.0.
				double p_value = 2.0 * ((p_value1 < p_value2) ? p_value1 : p_value2);
				if (p_value > 1.0)
				{
					return 1.0;
				}
				else
                {
					return p_value;
                }
			}
			else
			{
				// Z is again computed without detects, so the two branches count differently when
				// non-detects lie above CompLimit.
				double Zcalc = Math.Abs(calc_Sign_One_Sample_Test_Value(n, CompLimit, data));
				return calc_Proportion_One_Sample_Large_P_Value_2_Sided(Zcalc);
			}
		}
		/// <summary>
		/// Performs the Sorts the elements in <code>data</code> in ascending order, performs the assignments of the rank from 1 to n and multiplies every element on an array
		/// with every element with the same index in the <code>detects</code> array and adds all these products. 
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Signed_Rank_Tplus_Value(int n, double CompLimit, double[] data)
        {
			int i, j;
			int lnond = 0;
			int[] detect_trans;
			double Tplus = 0;
			for (i = 0; i < n; i++)
            {
				// Zero differences are dropped before ranking, as the signed-rank test requires.
				if (data[i] != CompLimit)
				{
					lnond++;
                }
            }
			double[] d = new double[lnond];
			detect_trans = new int[lnond];
			for (i = j = 0; i < n; i++)
            {
				if (data[i] != CompLimit)
                {
					d[j] = data[i] - CompLimit;
					// The sign is kept in a parallel array before the absolute value is taken. It
					// rides along through the sort so each rank keeps its sign.
					detect_trans[j] = (d[j] > 0) ? 1 : -1;
					d[j] = Math.Abs(d[j]);
					j++;
                }
            }
			// The sort must reorder d and detect_trans together. Otherwise the signs would attach
			// to the wrong ranks.
			Sort.JennieSort(0, lnond - 1, d, detect_trans);
			// Ranks come from the sorted absolute differences. Tied magnitudes are assumed to get
			// averaged ranks, which the tie correction below relies on.
			double[] rank = Transform.get_Ranked_Array(lnond, d);
			for (i = 0; i < lnond; i++)
            {
				if (detect_trans[i] > 0)
                {
					// T+ is the sum of ranks for positive differences. T+ plus T- always equals
					// lnond(lnond+1)/2.
					Tplus = Tplus + rank[i];
                }
            }
			return Tplus;
		}
		/// <summary>
		/// Performs the Sorts the elements in <code>data</code> in ascending order, performs the assignments of the rank from 1 to n and multiplies every element on an array
		/// with every element with the same index in the <code>detects</code> array and adds all these products. 
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Signed_Rank_Tminus_Value(int n, double CompLimit, double[] data)
        {
			int i, j;
			int lnond = 0;
			int[] detect_trans;
			double Tminus = 0;
			for (i = 0; i < n; i++)
			{
				if (data[i] != CompLimit)
				{
					lnond++;
				}
			}
			double[] d = new double[lnond];
			detect_trans = new int[lnond];
			for (i = j = 0; i < n; i++)
            {
				if (data[i] != CompLimit)
                {
					d[j] = data[i] - CompLimit;
					detect_trans[j] = (d[j] > 0) ? 1 : -1;
					d[j] = Math.Abs(d[j]);
					j++;
                }
            }
			Sort.JennieSort(0, lnond - 1, d, detect_trans);
			double[] rank = Transform.get_Ranked_Array(lnond, d);
			for (i = 0; i < lnond; i++)
            {
				// This sums the negative-difference ranks, the mirror of Tplus.
				if (detect_trans[i] < 0)
                {
					Tminus = Tminus + rank[i];
                }
            }
			return Tminus;
		}
		/// <summary>
		/// Calculates the number of elements in the array <code>data</code> that are not equal to <code>CompLimit</code>.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>a <code>int</code></returns>
		public static int calc_Wilcoxon_Signed_Rank_N_Value(int n, double CompLimit, double[] data)
        {
			int i;
			int lnond = 0;
			for (i = 0; i < n; i++)
			{
				// This matches the zero-difference exclusion used by the T+ and T- routines, so
				// their n agrees.
				if (data[i] != CompLimit)
				{
					lnond++;
				}
			}
			return lnond;
		}
		/// <summary>
		/// Calculates the variance of T+ for the signed rank test, corrected for ties.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Signed_Rank_varTplus(int n, double CompLimit, double[] data)
        {
			int i, j;
			int run = 0;
			int ties = 0;
			int lnond = 0;
			int[] detect_trans;
			double tieCorrection = 0;
			for (i = 0; i < n; i++)
            {
				if (data[i] != CompLimit)
				{
					lnond++;
				}
			}
			double[] d = new double[lnond];
			detect_trans = new int[lnond];
			for (i = j = 0; i < n; i++)
            {
				if (data[i] != CompLimit)
                {
					d[j] = data[i] - CompLimit;
					detect_trans[j] = (d[j] > 0) ? 1 : -1;
					d[j] = Math.Abs(d[j]);
					j++;
                }
            }
			Sort.JennieSort(0, lnond - 1, d, detect_trans);
			double[] rank = Transform.get_Ranked_Array(lnond, d);
			// Equal adjacent ranks mark a tie group. run counts the extra members, and one is
			// added when the group ends.
			for (i = 1; i < lnond; i++)
            {
				if (rank[i - 1] == rank[i])
                {
					run++;
                }
				else if (run != 0)
                {
					run++;
					// Each tie group of size t adds t(t^2 - 1). For a pair that is 2 * 3 = 6.
					tieCorrection = tieCorrection + run * (Math.Pow(run, 2) - 1);
					run = 0;
					ties++;
                }
            }
			// This flushes a tie group that runs to the last element, which the loop never closes.
			if (run != 0)
            {
				run++;
				tieCorrection = tieCorrection + run * (Math.Pow(run, 2) - 1);
				run = 0;
				ties++;
            }
			// This is the untied variance n(n+1)(2n+1)/24. For lnond = 10 it is 10 * 11 * 21 / 24
			// = 96.25.
			double varTplus = (lnond * (lnond + 1.0) * (2.0 * lnond + 1.0)) / 24.0;
			if (ties > 0)
            {
				// The tie correction is the sum of t(t^2 - 1) divided by 48. For one pair it takes
				// 6/48 = 0.125 off.
				varTplus = varTplus - (tieCorrection / 48.0);
            }
			return varTplus;
		}
		/// <summary>
		/// Calculates the large sample test value.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="Tplus">a <code>double</code> value</param>
		/// <param name="varTplus">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Signed_Rank_Large_Test_Statistic_Form_1(int n, double Tplus, double varTplus)
        {
			// The mean of T+ is n(n+1)/4. Subtracting 0.5 is the continuity correction for the
			// upper-tail form. n must be the count of non-zero differences, not the raw sample
			// size.
			double a = Tplus - (n * (n + 1) / 4.0) - 0.50;
			double b = Math.Sqrt(varTplus);
			return a / b;
		}
		/// <summary>
		/// Calculates the large sample test value.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="Tplus">a <code>double</code> value</param>
		/// <param name="varTplus">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Signed_Rank_Large_Test_Statistic_Form_2(int n, double Tplus, double varTplus)
		{
			// Adding 0.5 corrects toward the lower tail.
			double a = Tplus - (n * (n + 1) / 4.0) + 0.50;
			double b = Math.Sqrt(varTplus);
			return a / b;
		}
		/// <summary>
		/// Calculates the large sample test value for a two sided test.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="Tplus">a <code>double</code> value</param>
		/// <param name="varTplus">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Signed_Rank_Large_Test_Statistic_2_Sided(int n, double Tplus, double varTplus)
        {
			// The correction shrinks |T+ - mean| by 0.5, so the result is never negative unless
			// the difference is under 0.5.
			double a = Math.Abs(Tplus - (n * (n + 1) / 4.0)) - 0.50;
			double b = Math.Sqrt(varTplus);
			return a / b;
		}
		/// <summary>
		/// Calculates the critical probabilities for the small sample form 1 test.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="ConfCoef">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Signed_Rank_Small_Critical_Value_Form1(int n, double ConfCoef)
        {
			double a = 1 - ConfCoef;
			// The table value is reflected through the maximum rank sum n(n+1)/2, which turns a
			// lower critical value into an upper one.
			return (n * (n + 1) / 2.0) - TBL.Wilcoxon_Signed_Rank_W_Stat(n, a);
		}
		/// <summary>
		/// Calculates the critical probabilities for the small sample form 2 test.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="ConfCoef">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Wilcoxon_Signed_Rank_Small_Critical_Value_Form2(int n, double ConfCoef)
        {
			double a = 1 - ConfCoef;
			// The table value is used as the lower critical value directly.
			return TBL.Wilcoxon_Signed_Rank_W_Stat(n, a);
		}
		/// <summary>
		/// Calculates the critical probabilities for the small sample form 2-sided test.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="ConfCoef">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Signed_Rank_Small_Critical_Value_2_Sided_Upper(int n, double ConfCoef)
		{
			double alphaOverTwo = (1 - ConfCoef) / 2.0;
			double stat = TBL.Wilcoxon_Signed_Rank_W_Stat(n, alphaOverTwo);
			double a, b;
			a = stat;
			// The two-sided bounds are the table value and its reflection. The larger one is the
			// upper bound.
			b = (n * (n + 1) / 2.0) - stat;
			if (b > a)
            {
				return b;
            }
			return a;
		}
		/// <summary>
		/// Calculates the critical probabilities for the small sample form 2-sided test.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="ConfCoef">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Signed_Rank_Small_Critical_Value_2_Sided_Lower(int n, double ConfCoef)
		{
			double alphaOverTwo = (1 - ConfCoef) / 2.0;
			double stat = TBL.Wilcoxon_Signed_Rank_W_Stat(n, alphaOverTwo);
			double a, b;
			a = stat;
			// The smaller of the value and its reflection is the lower bound.
			b = (n * (n + 1) / 2.0) - stat;
			if (b > a)
			{
				return a;
			}
			return b;
		}
		/// <summary>
		/// Calculates the critical probabilities for the large sample form 1 test.
		/// </summary>
		/// <param name="ConfCoef">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Signed_Rank_Large_Critical_Value_Form1(double ConfCoef)
        {
			double a = 1 - ConfCoef;
			// This upper-tail normal quantile at alpha is positive for confidence levels above 0.5.
			return Calc.Normal_Quantile(a);
		}
		/// <summary>
		/// Calculates the critical probabilities for the large sample form 2 test.
		/// </summary>
		/// <param name="ConfCoef">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Signed_Rank_Large_Critical_Value_Form2(double ConfCoef)
        {
			return Calc.Normal_Quantile(ConfCoef);
		}
		/// <summary>
		/// Calculates the critical probabilities for the large sample 2-sided test.
		/// </summary>
		/// <param name="ConfCoef">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Signed_Rank_Large_Critical_Value_2_Sided(double ConfCoef)
        {
			double a = (1 - ConfCoef) / 2.0;
			// The upper-tail alpha/2 quantile is positive; the caller mirrors it for the lower bound.
			return Calc.Normal_Quantile(a);
		}
		/// <summary>
		/// Calculates the P value for form 1 hypothesis testing for n &lt; 30
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Signed_Rank_Small_P_Value_Form1(int n, double CompLimit, double[] data)
        {
			int lnond = calc_Wilcoxon_Signed_Rank_N_Value(n, CompLimit, data);
			// Floor gives the integer key that TBL.WSR needs. With tied averaged ranks T+ can end
			// in .5, and it is rounded down here.
			int c = (int) Math.Floor(calc_Wilcoxon_Signed_Rank_Tplus_Value(n, CompLimit, data));
			int d = (int) Math.Floor(calc_Wilcoxon_Signed_Rank_Tminus_Value(n, CompLimit, data));
			// The lookup always uses the smaller of T+ and T-, which is presumably what the table
			// is indexed by. The tail meaning is flipped when T+ is the smaller.
			if ( c > d)
            {
				return TBL.WSR(lnond, d);
			}
			return 1.0 - TBL.WSR(lnond, c - 1);
		}
		/// <summary>
		/// Calculates the P value for form 2 hypothesis testing for n &lt; 30
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Signed_Rank_Small_P_Value_Form2(int n, double CompLimit, double[] data)
		{
			int lnond = calc_Wilcoxon_Signed_Rank_N_Value(n, CompLimit, data);
			int c = (int) Math.Floor(calc_Wilcoxon_Signed_Rank_Tplus_Value(n, CompLimit, data));
			int d = (int) Math.Floor(calc_Wilcoxon_Signed_Rank_Tminus_Value(n, CompLimit, data));
			if (c > d)
			{
				return 1.0 - TBL.WSR(lnond, d - 1);
			}
			return TBL.WSR(lnond, c);
		}
		/// <summary>
		/// Calculates the P value for two sided hypothesis testing for n &lt; 30
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Signed_Rank_Small_P_Value_2_Sided(int n, double CompLimit, double[] data)
        {
			int lnond = calc_Wilcoxon_Signed_Rank_N_Value(n, CompLimit, data);
			int c = (int) Math.Floor(calc_Wilcoxon_Signed_Rank_Tplus_Value(n, CompLimit, data));
			int d = (int) Math.Floor(calc_Wilcoxon_Signed_Rank_Tminus_Value(n, CompLimit, data));
			double p;
			if (c > d)
			{
				// The smaller statistic's tail probability is doubled. The result is not capped at
				// 1.
				p = TBL.WSR(lnond, d);
			}
			else
            {
				p = TBL.WSR(lnond, c);
            }
			return 2.0 * p;
		}
		/// <summary>
		/// Calculates p value using the cdf of the Normal distribution for n &gt;= 30 for form 1.
		/// </summary>
		/// <param name="Test_Stat">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Signed_Rank_Large_P_Value_Form1(double Test_Stat)
        {
			return 1.0 - Calc.Normal_CDF(Test_Stat);
		}
		/// <summary>
		/// Calculates p value using the cdf of the Normal distribution for n &gt;= 30 for form 2.
		/// </summary>
		/// <param name="Test_Stat">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Signed_Rank_Large_P_Value_Form2(double Test_Stat)
        {
			return Calc.Normal_CDF(Test_Stat);
		}
		/// <summary>
		/// Calculates p value using the cdf of the Normal distribution for n &gt;= 30 for a two sided test.
		/// </summary>
		/// <param name="Test_Stat_Form_1">a <code>double</code> value</param>
		/// <param name="Test_Stat_Form_2">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Signed_Rank_Large_P_Value_2_Sided(double Test_Stat_Form_1, double Test_Stat_Form_2)
        {
			// Each form's statistic carries its own continuity correction, so the caller must pass
			// the Form_1 and Form_2 values separately.
			double p1 = calc_Wilcoxon_Signed_Rank_Large_P_Value_Form1(Test_Stat_Form_1);
			double p2 = calc_Wilcoxon_Signed_Rank_Large_P_Value_Form2(Test_Stat_Form_2);
			double p = (p1 < p2) ? p1 : p2;
			// The doubled minimum is not capped at 1.
			return 2.0 * p;
		}
		/// <summary>
		/// Calculates the detect array given the maximums of the background array and the substance of concern.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="Back_Max_ND">a <code>double</code> that is the maximum background value</param>
		/// <param name="Sample1_Max_ND">a <code>double</code> that is the maximum candidate well value</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>a <code>double</code></returns>
		public static double[] get_WSR_Detect_Array(int n, double Back_Max_ND, double Sample1_Max_ND, double[] data)
        {
			int i;
			// An empty sample returns null rather than an empty array.
			if (n < 1)
            {
				return null;
            }
			// Negative infinity is the start, so a NaN maximum is ignored. If both maxima are NaN
			// every data value passes through unchanged.
			double nd_floor = double.NegativeInfinity;
			if (!double.IsNaN(Back_Max_ND))
            {
				nd_floor = Back_Max_ND;
            }
			if (!double.IsNaN(Sample1_Max_ND) && (Sample1_Max_ND > nd_floor))
            {
				nd_floor = Sample1_Max_ND;
            }
			double[] ret = new double[n];
			for (i = 0; i < n; i++)
            {
				// A single NaN data value makes the whole result null.
				if (double.IsNaN(data[i]))
                {
					return null;
                }
				// Every value at or below the larger non-detect maximum is raised to that maximum.
				// This makes them tie at a common floor.
				if (data[i] > nd_floor)
                {
					ret[i] = data[i];
                }
				else
                {
					ret[i] = nd_floor;
                }
            }
			return ret;
		}
		/// <summary>
		/// Calculates the maximum of the background non-detect and the substance of concern non-detect.
		/// </summary>
		/// <param name="Back_Max_ND">a <code>double</code> that is the maximum background value</param>
		/// <param name="Site_Max_ND">a <code>double</code> that is the maximum candidate well value</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_WSR_Max_ND(double Back_Max_ND, double Site_Max_ND)
        {
			// Starts as NaN, so the result is NaN only when both maxima are NaN.
			double max_both = double.NaN;
			if (!double.IsNaN(Back_Max_ND))
            {
				max_both = Back_Max_ND;
            }
			// When Back_Max_ND is NaN, max_both is still NaN and a valid Site_Max_ND is taken.
			if (!double.IsNaN(Site_Max_ND) && (double.IsNaN(max_both) || Site_Max_ND > max_both))
            {
				max_both = Site_Max_ND;
            }
			return max_both;
        }
		/// <summary>
		/// Calculates how many elements in <code>data</code> are less than the completeness limit <code>CompLimit</code>.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>an <code>integer</code></returns>
        public static int calc_Single_Sample_Count_Below(int n, double CompLimit, double[] data)
        {
			int i;
			int count = 0;
			for (i = 0; i < n; i++)
            {
				if (data[i] < CompLimit)
                {
					count = count + 1;
                }
            }
			return count;
		}
		/// <summary>
		/// Calculates how many elements in <code>data</code> are equal to the completeness limit <code>CompLimit</code>.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>an <code>integer</code></returns>
		public static int calc_Single_Sample_Count_Equal(int n, double CompLimit, double[] data)
		{
			int i;
			int count = 0;
			for (i = 0; i < n; i++)
			{
				if (data[i] == CompLimit)
				{
					count = count + 1;
				}
			}
			return count;
		}
		/// <summary>
		/// Calculates how many elements in <code>data</code> are greater than the completeness limit <code>CompLimit</code>.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <returns>an <code>integer</code></returns>
		public static int calc_Single_Sample_Count_Above(int n, double CompLimit, double[] data)
		{
			int i;
			int count = 0;
			for (i = 0; i < n; i++)
			{
				if (data[i] > CompLimit)
				{
					count = count + 1;
				}
			}
			return count;
		}
		/// <summary>
		/// Calculates how many elements in <code>data</code> are less than the completeness limit <code>CompLimit</code>, also accounting for detection limits.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="detects">an array of <code>double</code> values that are the input data.</param>
		/// <returns>an <code>integer</code></returns>
		public static int calc_Single_Sample_Count_Below(int n, double CompLimit, double[] data, double[] detects)
		{
			int i;
			int count = 0;
			for (i = 0; i < n; i++)
			{
				// The detects array is not read; this count matches the overload without detects.
				if (data[i] < CompLimit)
				{
					count = count + 1;
				}
			}
			return count;
		}
		/// <summary>
		/// Calculates how many elements in <code>data</code> are equal to the completeness limit <code>CompLimit</code>, also accounting for detection limits.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="detects">an array of <code>double</code> values that are the input data.</param>
		/// <returns>an <code>integer</code></returns>
		public static int calc_Single_Sample_Count_Equal(int n, double CompLimit, double[] data, double[] detects)
		{
			int i;
			int count = 0;
			for (i = 0; i < n; i++)
			{
				// The detects array is not read here either.
				if (data[i] == CompLimit)
				{
					count = count + 1;
				}
			}
			return count;
		}
		/// <summary>
		/// Calculates how many elements in <code>data</code> are greater than the completeness limit <code>CompLimit</code>, also accounting for detection limits.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="detects">an array of <code>double</code> values that are the input data.</param>
		/// <returns>an <code>integer</code></returns>
		public static int calc_Single_Sample_Count_Above(int n, double CompLimit, double[] data, double[] detects)
		{
			int i;
			int count = 0;
			for (i = 0; i < n; i++)
			{
				// Only detects flagged exactly 1 count as above. Non-detects above the limit go to
				// the discard count instead.
				if (data[i] > CompLimit && detects[i] == 1)
				{
					count = count + 1;
				}
			}
			return count;
		}
		/// <summary>
		/// Calculates how many elements in <code>data</code> are discarded.  Discarded elements are either that are equal to the completeness limit, or are non-detects that are greater than the completeness limit.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="CompLimit">a <code>double</code> that is the completeness limit</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="detects">an array of <code>double</code> values that are the input data.</param>
		/// <returns>an <code>integer</code></returns>
		public static int calc_Single_Sample_Count_Discard(int n, double CompLimit, double[] data, double[] detects)
		{
			int i;
			int count = 0;
			for (i = 0; i < n; i++)
			{
				// Discards are the complement of the detect-aware below and above counts. Below +
				// above + discard equals n when detects are 0 or 1.
				if (data[i] == CompLimit)
				{
					count = count + 1;
				}
				else if (data[i] > CompLimit && detects[i] == 0)
				{
					count = count + 1;
				}
			}
			return count;
		}
		/// <summary>
		/// Calculates a data array that is the same as the input data array for the WSR one sample tests, but all values are divided by two if they are non-detect, or if they are less than the maximum non-detect.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="detects">an array of <code>double</code> values that are the input data.</param>
		/// <param name="DL2_Values">an array of <code>double</code> values</param>
		/// <returns>a <code>double[]</code></returns>
		public static double[] get_WSR_DL_Over_2_Array(int n, double[] data, double[] detects, out double[] DL2_Values)
        {
			int i;
			int count_dl2 = 0;
			DL2_Values = null;
			if (n < 1)
            {
				return null;
            }
			double[] ret = new double[n];
			for (i = 0; i < n; i++)
            {
				// A NaN detect flag or data value makes the whole result null, with DL2_Values
				// left null.
				if (double.IsNaN(detects[i]))
                {
					return null;
                }
				if (double.IsNaN(data[i]))
                {
					return null;
                }
				ret[i] = data[i];
            }
			// The maximum non-detect is taken from the original data, before any halving.
			double maxND = NDStat.calc_Maximum_Nondetect(n, data, detects);
			for (i = 0; i < n; i++)
            {
				// Halving applies to every non-detect and to every detect below maxND, so values
				// in the censored range are treated alike.
				if (detects[i] == 0 || ret[i] < maxND)
                {
					count_dl2 = count_dl2 + 1;
					ret[i] = ret[i] / 2.0;
                }
            }
			// The array is sized from the halving count. Every halved value is below maxND when
			// maxND is positive, so the second pass fills it exactly.
			DL2_Values = new double[count_dl2];
			count_dl2 = 0;
			for (i = 0; i < n; i++)
            {
				// This selects by the halved value being below maxND, not by the halving flag. The
				// result holds the halved entries in their original order.
				if (ret[i] < maxND)
                {
					DL2_Values[count_dl2] = ret[i];
					count_dl2 = count_dl2 + 1;
                }
            }
			return ret;
		}
		/// <summary>
		/// Calculates a data array that is the same as the input data array for the WSR one sample tests, but all non-detect values are divided by two.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="detects">an array of <code>double</code> values that are the input data.</param>
		/// <param name="DL2_Values">an array of <code>double</code> values</param>
		/// <returns>a <code>double[]</code></returns>
		public static double[] get_New_WSR_DL_Over_2_Array(int n, double[] data, double[] detects, out double[] DL2_Values)
        {
			int i;
			int count_dl2 = 0;
			DL2_Values = null;
			if (n < 1)
            {
				return null;
            }
			double[] ret = new double[n];
			for (i = 0; i < n; i++)
            {
				if (double.IsNaN(detects[i]))
                {
					return null;
                }
				if (double.IsNaN(data[i]))
                {
					return null;
                }
				ret[i] = data[i];
            }
			for (i = 0; i < n; i++)
            {
				// Only non-detects are halved here; detects below maxND are kept as they are.
				if (detects[i] == 0)
                {
					count_dl2 = count_dl2 + 1;
					ret[i] = ret[i] / 2.0;
                }
            }
			DL2_Values = new double[count_dl2];
			count_dl2 = 0;
			for (i = 0; i < n; i++)
            {
				// The same detect test as the halving pass, so DL2_Values holds exactly the halved
				// values.
				if (detects[i] == 0)
                {
					DL2_Values[count_dl2] = ret[i];
					count_dl2 = count_dl2 + 1;
                }
            }
			return ret;
		}
		/// <summary>
		/// Calculates a data array that is the same as the input data array for the DL/2 adjusted vector for the WSR one sample tests.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="data">an array of <code>double</code> values that are the input data.</param>
		/// <param name="detects">an array of <code>double</code> values that are the input data.</param>
		/// <returns>a <code>double[]</code></returns>
		public static double[] get_WSR_DL2_Modified_Data_Array(int n, double[] data, double[] detects)
        {
			int i;
			if (n < 1)
            {
				return null;
            }
			// Both extremes are taken before the NaN checks below, so NaN data reaches NDStat
			// before it is rejected.
			double minND = NDStat.calc_Minimum_Nondetect(n, data, detects);
			double maxND = NDStat.calc_Maximum_Nondetect(n, data, detects);
			// Every replaced value becomes half of the largest non-detect, not half of its own
			// limit.
			double half = maxND / 2.0;
			double[] TMPvector = new double[n];
			for (i = 0; i < n; i++)
            {
				if (double.IsNaN(detects[i]))
                {
					return null;
                }
				if (double.IsNaN(data[i]))
                {
					return null;
                }
				TMPvector[i] = data[i];
            }
			// With non-detect limits of more than one size, detects below maxND are also set to
			// half maxND, so they cannot rank above a censored value.
			if (minND < maxND)
            {
				for (i = 0; i < n; i++)
                {
					if (detects[i] == 0 || TMPvector[i] < maxND)
                    {
						TMPvector[i] = half;
                    }
                }
            }
			else if (minND == maxND)
            {
				for (i = 0; i < n; i++)
                {
					if (detects[i] == 0)
                    {
						TMPvector[i] = half;
                    }
                }
            }
			return TMPvector;
		}
		/// <summary>
		/// Calculates the array of data for a substantial difference added to the background array.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="SubDiff">a <code>double</code> that is the substantial difference</param>
		/// <param name="backgroundData">an array of <code>double</code> values</param>
		/// <returns>a <code>double[]</code></returns>
		public static double[] get_Sunstantial_Difference_Adjusted_Array(int n, double SubDiff, double[] backgroundData)
        {
			// A NaN background value makes the whole result null. Other values are shifted by
			// SubDiff, whether or not they are detects.
			double[] ret = new double[n];
			for (int i = 0; i < n; i++)
            {
				if (double.IsNaN(backgroundData[i]))
                {
					return null;
                }
				ret[i] = backgroundData[i] + SubDiff;
            }
			return ret;
        }
		/// <summary>
		/// Calculates the degrees of freedom for Satterthwaite's test given two arrays of data.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="aoc_data">an array of <code>double[]</code> values that are the input data</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values that are the input data</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Satterthwaite_Degrees_of_Freedom(int n, double[] aoc_data, int m, double[] back_data)
        {
			double df;
			double Xbar = GStat.calc_Mean(n, aoc_data);
			double Ybar = GStat.calc_Mean(m, back_data);
			double s1Squared = GStat.calc_Variance(n, Xbar, aoc_data);
			double s2Squared = GStat.calc_Variance(m, Ybar, back_data);
			// This is the Welch-Satterthwaite approximation (s1^2/n + s2^2/m)^2 divided by the sum
			// of each squared term over its own n-1.
			double top = Math.Pow(((s1Squared / n) + (s2Squared / m)), 2.0);
			// With n = 1 this divides by zero, and with zero variances in both samples the ratio
			// is 0/0.
			double part1 = Math.Pow((s1Squared / n), 2.0) / (n - 1.0);
			double part2 = Math.Pow((s2Squared / m), 2.0) / (m - 1.0);
			double bottom = part1 + part2;
			df = top / bottom;
			return df;
		}
		/// <summary>
		/// Calculates the degrees of freedom for Satterthwaite's test given two arrays of data and an amount for a substantial difference.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="aoc_data">an array of <code>double[]</code> values that are the input data</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values that are the input data</param>
		/// <param name="SubDiff">a <code>double</code> that is the substantial difference</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Satterthwaite_Degrees_of_Freedom(int n, double[] aoc_data, int m, double[] back_data, double SubDiff)
        {
			int i;
			double df;
			double[] both = new double[m];
			// Adding a constant does not change the variance. The SubDiff shift therefore leaves
			// df unchanged, apart from the NaN check.
			for (i = 0; i < m; i++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				both[i] = back_data[i] + SubDiff;
            }
			double Xbar = GStat.calc_Mean(n, aoc_data);
			double Ybar = GStat.calc_Mean(m, both);
			double s1Squared = GStat.calc_Variance(n, Xbar, aoc_data);
			double s2Squared = GStat.calc_Variance(m, Ybar, both);
			double top = Math.Pow(((s1Squared / n) + (s2Squared / m)), 2.0);
			double part1 = Math.Pow((s1Squared / n), 2.0) / (n - 1.0);
			double part2 = Math.Pow((s2Squared / m), 2.0) / (m - 1.0);
			double bottom = part1 + part2;
			df = top / bottom;
			return df;
		}
		/// <summary>
		/// Calculates the degrees of freedom for the pooled test given two arrays of data.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Pooled_Degrees_of_Freedom(int n, int m)
        {
			// Each sample needs at least two values for a variance, so smaller samples give NaN.
			if (n < 2)
            {
				return double.NaN;
            }
			if (m < 2)
            {
				return double.NaN;
            }
			// For n = 10 and m = 8 this gives 16.
			return n + m - 2;
        }
		/// <summary>
		/// Calculates the value for the test of dispersion given two arrays of data.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="aoc_data">an array of <code>double[]</code> values that are the input data</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values that are the input data</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Test_Of_Dispersion_Test_Value(int n, double[] aoc_data, int m, double[] back_data)
        {
			double Xbar = GStat.calc_Mean(n, aoc_data);
			double Ybar = GStat.calc_Mean(m, back_data);
			double s1Squared = GStat.calc_Variance(n, Xbar, aoc_data);
			double s2Squared = GStat.calc_Variance(m, Ybar, back_data);
			// Both ratios are formed, and the larger variance goes on top so the F value is at
			// least 1.
			double valueXY = s1Squared / s2Squared;
			double valueYX = s2Squared / s1Squared;
			double vt;
			if (s1Squared > s2Squared) vt = valueXY; else vt = valueYX;
			return vt;
		}
		/// <summary>
		/// Calculates the numerator degrees of freedom for the test of dispersion given two arrays of data.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="aoc_data">an array of <code>double[]</code> values that are the input data</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values that are the input data</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Test_Of_Dispersion_Num_Df(int n, double[] aoc_data, int m, double[] back_data)
		{
			double Xbar = GStat.calc_Mean(n, aoc_data);
			double Ybar = GStat.calc_Mean(m, back_data);
			double s1Squared = GStat.calc_Variance(n, Xbar, aoc_data);
			double s2Squared = GStat.calc_Variance(m, Ybar, back_data);
			double ndf;
			// The numerator df belongs to whichever sample has the larger variance, matching the
			// test value. On equal variances it takes m-1.
			if (s1Squared > s2Squared) ndf = n - 1; else ndf = m - 1;
			return ndf;
		}
		/// <summary>
		/// Calculates the denominator degrees of freedom for the test of dispersion given two arrays of data.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="aoc_data">an array of <code>double[]</code> values that are the input data</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values that are the input data</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Test_Of_Dispersion_Den_Df(int n, double[] aoc_data, int m, double[] back_data)
		{
			double Xbar = GStat.calc_Mean(n, aoc_data);
			double Ybar = GStat.calc_Mean(m, back_data);
			double s1Squared = GStat.calc_Variance(n, Xbar, aoc_data);
			double s2Squared = GStat.calc_Variance(m, Ybar, back_data);
			double ddf;
			// The denominator df is the other sample's df, so num and den always pair with the
			// ratio's orientation.
			if (s1Squared > s2Squared) ddf = m - 1; else ddf = n - 1;
			return ddf;
		}
		/// <summary>
		/// Calculates the P value for student's t distribution.
		/// </summary>
		/// <param name="area">a <code>double</code> that is the area of the distribution</param>
		/// <param name="df">a <code>double</code> that is the degrees of freedom</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_T_Distribution_P_Value_Form_1(double area, double df)
        {
			if (double.IsNaN(area))
            {
				return double.NaN;
            }
			if (double.IsNaN(df))
            {
				return double.NaN;
            }
			if (df <= 0)
            {
				return double.NaN;
            }
			double a, b;
			// The t tail comes from the regularized incomplete beta at df/(df+t^2). Incm_Beta at
			// that point is taken as the two-tailed area.
			double xc = df / (df + (area * area));
			a = df / 2;
			b = 0.5;
			double bt = Calc.Gamma_Log(a) + Calc.Gamma_Log(b) - Calc.Gamma_Log(a + b);
			// A negative t gives an upper-tail area above 0.5. This form's p-value is the
			// upper-tail probability P(T > t).
			if (area < 0.0)
			{
				return 1.0 - (Calc.Incm_Beta(xc, a, b, bt) / 2);
			}
			else
			{
				return Calc.Incm_Beta(xc, a, b, bt) / 2;
			}
        }
		/// <summary>
		/// Calculates the P value for student's t distribution.
		/// </summary>
		/// <param name="area">a <code>double</code> that is the area of the distribution</param>
		/// <param name="df">a <code>double</code> that is the degrees of freedom</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_T_Distribution_P_Value_2_Sided(double area, double df)
        {
			if (double.IsNaN(area))
            {
				return double.NaN;
            }
			if (double.IsNaN(df))
            {
				return double.NaN;
            }
			if (df <= 0)
            {
				return double.NaN;
            }
			double a, b;
			double xc = df / (df + (area * area));
			a = df / 2;
			b = 0.5;
			double bt = Calc.Gamma_Log(a) + Calc.Gamma_Log(b) - Calc.Gamma_Log(a + b);
			// Halving and then doubling gives the two-tailed area. The sign of area is lost
			// through area * area.
			return 2.0 * (Calc.Incm_Beta(xc, a, b, bt) / 2);
		}
		/// <summary>
		/// Calculates the P value for student's t distribution.
		/// </summary>
		/// <param name="area">a <code>double</code> that is the area of the distribution</param>
		/// <param name="df">a <code>double</code> that is the degrees of freedom</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_T_Distribution_P_Value_Form_2(double area, double df)
		{
			if (double.IsNaN(area))
			{
				return double.NaN;
			}
			if (double.IsNaN(df))
			{
				return double.NaN;
			}
			if (df <= 0)
			{
				return double.NaN;
			}
			double a, b;
			double xc = df / (df + (area * area));
			a = df / 2;
			b = 0.5;
			double bt = Calc.Gamma_Log(a) + Calc.Gamma_Log(b) - Calc.Gamma_Log(a + b);
			// This is the lower-tail probability P(T < t), the mirror of Form_1.
			if (area < 0.0)
            {
				return Calc.Incm_Beta(xc, a, b, bt) / 2;
            }
			else
            {
				return 1.0 - (Calc.Incm_Beta(xc, a, b, bt) / 2);
			}
        }
		/// <summary>
		/// Calculates the P value for the F distribution, usually given the variance ratio for the test of dispersion.
		/// </summary>
		/// <param name="area">a <code>double</code> that is the area of the distribution</param>
		/// <param name="num_df">a <code>double</code> that is the numerator degrees of freedom</param>
		/// <param name="den_df">a <code>double</code> that is the denominator degrees of freedom</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_F_Distribution_P_Value(double area, double num_df, double den_df)
        {
			if (double.IsNaN(area))
            {
				return double.NaN;
            }
			if (double.IsNaN(num_df))
            {
				return double.NaN;
            }
			if (double.IsNaN(den_df))
            {
				return double.NaN;
            }
			// A non-positive ratio returns 0.0 before the df checks, so a bad df goes unnoticed
			// here.
			if (area <= 0)
            {
				return 0.0;
            }
			if (num_df <= 0)
            {
				return double.NaN;
            }
			if (den_df <= 0)
            {
				return double.NaN;
            }
			double a, b;
			// This maps F to x = num_df * F / (den_df + num_df * F) for the incomplete beta.
			double V = num_df * area;
			double xc = V / (den_df + V);
			a = num_df / 2;
			b = den_df / 2;
			double bt = Calc.Gamma_Log(a) + Calc.Gamma_Log(b) - Calc.Gamma_Log(a + b);
			// The fn value is computed but never used in the result.
			double fn = Calc.Gamma(a) * Calc.Gamma(b) / Calc.Gamma(a + b);
			double rv;
			double value2 = (Calc.beta_inc(xc, a, b, bt));
			// The upper tail is doubled for a two-sided dispersion test. This pairs with the
			// larger-over-smaller ratio, which keeps F at or above 1.
			rv = (1.0 - value2) * 2;
			// The result clamps at 0 from below but is not capped at 1 from above.
			if (rv <= 0)
            {
				return 0.0;
            }
			return rv;
		}
		/// <summary>
		/// Calculates the number of nondetects in the input data that are detected into the samples.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="detects">an <code>integer</code> array</param>
		/// <returns>an <code>integer</code></returns>
		public static int calc_Gehan_Number_of_Nondetects(int n, double[] detects)
        {
			int i;
			int count_ND = 0;
			for (i = 0; i < n; i++)
            {
				// A NaN flag returns -1 as an error marker, which a caller must tell apart from a
				// real count.
				if (double.IsNaN(detects[i]))
                {
					return -1;
                }
				if (detects[i] == 0)
                {
					count_ND = count_ND + 1;
                }
            }
			return count_ND;
        }
		/// <summary>
		/// Calculates the Satterthwaite test value.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="aoc_data">an array of <code>double[]</code> values that are the input data</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values that are the input data</param>
		/// <returns>a <code>double[]</code></returns>
        public static double calc_Satterthwaite_Test_Value(int n, double[] aoc_data, int m, double[] back_data)
        {
			double Xbar = GStat.calc_Mean(n, aoc_data);
			double Ybar = GStat.calc_Mean(m, back_data);
			double s1Squared = GStat.calc_Variance(n, Xbar, aoc_data);
			double s2Squared = GStat.calc_Variance(m, Ybar, back_data);
			// The sign follows aoc minus background, so a positive value means the site mean is
			// higher.
			double Xdifference = Xbar - Ybar;
			double bottom = Math.Sqrt((s1Squared / n) + (s2Squared / m));
			return Xdifference / bottom;
		}
		/// <summary>
		/// Calculates the T cutoff value using the Welch difference and the Satterthwaite degrees of freedom.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="aoc_data">an array of <code>double[]</code> values that are the input data</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values that are the input data</param>
		/// <param name="ConfCoef">an array of <code>double[]</code> values that are the input data</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Two_Sample_Critical_Value(int n, double[] aoc_data, int m, double[] back_data, double ConfCoef)
        {
			double df;
			double Xbar = GStat.calc_Mean(n, aoc_data);
			double Ybar = GStat.calc_Mean(m, back_data);
			double s1Squared = GStat.calc_Variance(n, Xbar, aoc_data);
			double s2Squared = GStat.calc_Variance(m, Ybar, back_data);
			double Xdifference = Xbar - Ybar;
			double bottom = Math.Sqrt((s1Squared / n) + (s2Squared / m));
			// The test value rv is computed here but not returned; only the df feeds the cutoff.
			double rv = Xdifference / bottom;
			double top = Math.Pow(((s1Squared / n) + (s2Squared / m)), 2.0);
			double part1 = Math.Pow((s1Squared / n), 2.0) / (n - 1.0);
			double part2 = Math.Pow((s2Squared / m), 2.0) / (m - 1.0);
			bottom = part1 + part2;
			df = top / bottom;
			// The argument 1 - 2(1 - ConfCoef) is the central coverage, so the cutoff is the
			// one-sided t quantile at ConfCoef. For 0.95 it is 0.90 central, about 1.7 for large
			// df.
			return Calc.Generic_T_Cutoff(1.0 - (2.0 * (1.0 - ConfCoef)), df);
		}
		/// <summary>
		/// Calculates the T cutoff value for the pooled test for the degrees of freedom that are the sum of the individual samples sizes and one minus two times one minus the confidence coefficient.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="ConfCoef">an array of <code>double[]</code> values that are the input data</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Pooled_Two_Sample_Critical_Value(int n, int m, double ConfCoef)
        {
			double df = (double)(n + m - 2);
			// This uses the same one-sided conversion as calc_Two_Sample_Critical_Value, with the
			// pooled df n + m - 2.
			return Calc.Generic_T_Cutoff(1.0 - (2.0 * (1.0 - ConfCoef)), df);
		}
		/// <summary>
		/// Calculates the form 1 Satterthwaite test by comparing the test value with the critical value.
		/// </summary>
		/// <param name="Satterthwaite_Test_Value">a <code>double</code> that is the Satterthwaite form 1 test calculated test value</param>
		/// <param name="Two_Sample_Critical_Value">a <code>double</code> that is the two sample critical value</param>
		/// <returns>a <code>boolean</code></returns>
        public static bool do_Satterthwaite_Form_1_Test(double Satterthwaite_Test_Value, double Two_Sample_Critical_Value)
        {
			// A strictly greater test value rejects in favour of site above background.
			return (Satterthwaite_Test_Value > Two_Sample_Critical_Value);
		}
		/// <summary>
		/// Calculates the form 1 Satterthwaite test by comparing the test value with the critical value.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code></param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="ConfCoef">a <code>double</code></param>
		/// <returns>a <code>boolean</code></returns>
        public static bool do_Satterthwaite_Form_1_Test(int n, double[] aoc_data, int m, double[] back_data, double ConfCoef)
        {
			double crit = calc_Two_Sample_Critical_Value(n, aoc_data, m, back_data, ConfCoef);
			// NaN from too-small or constant samples is turned into false, meaning do not reject.
			if (double.IsNaN(crit))
            {
				return false;
            }
			double test = calc_Satterthwaite_Test_Value(n, aoc_data, m, back_data);
			if (double.IsNaN(test))
            {
				return false;
            }
			return (test > crit);
        }
		/// <summary>
		/// Calculates the form 2 Satterthwaite test by comparing the test value with the negative critical value.
		/// </summary>
		/// <param name="Satterthwaite_Test_Value">a <code>double</code> that is the Satterthwaite form 1 test calculated test value</param>
		/// <param name="Two_Sample_Critical_Value">a <code>double</code> that is the two sample critical value</param>
		/// <returns>a <code>boolean</code></returns>
        public static bool do_Satterthwaite_Form_2_Test(double Satterthwaite_Test_Value, double Two_Sample_Critical_Value)
        {
			// The critical value is passed in positive and mirrored, so values at or below -crit
			// reject.
			return (Satterthwaite_Test_Value <= -Two_Sample_Critical_Value);
		}
		/// <summary>
		/// Calculates the form 2 Satterthwaite test by comparing the test value with the negative critical value.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code></param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="ConfCoef">a <code>double</code></param>
		/// <returns>a <code>boolean</code></returns>
        public static bool do_Satterthwaite_Form_2_Test(int n, double[] aoc_data, int m, double[] back_data, double ConfCoef)
        {
			double crit = calc_Two_Sample_Critical_Value(n, aoc_data, m, back_data, ConfCoef);
			if (double.IsNaN(crit))
            {
				return false;
            }
			double test = calc_Satterthwaite_Test_Value(n, aoc_data, m, back_data);
			if (double.IsNaN(test))
            {
				return false;
            }
			return (test <= -crit);
		}
		/// <summary>
		/// Calculates the form 1 two sample student test by comparing the test value with the critical value.
		/// </summary>
		/// <param name="T_Test_Value">a <code>double</code></param>
		/// <param name="Two_Sample_Critical_Value">a <code>double</code></param>
		/// <returns>a <code>boolean</code></returns>
		public static bool do_Two_Sample_T_Test_Form_1_Test(double T_Test_Value, double Two_Sample_Critical_Value)
        {
			return (T_Test_Value > Two_Sample_Critical_Value);
		}
		/// <summary>
		/// Calculates the form 1 pooled two sample student test by comparing the test value with the critical value.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="ConfCoef">a <code>double</code></param>
		/// <returns>a <code>boolean</code></returns>
		public static bool do_Pooled_Two_Sample_T_Test_Form_1_Test(int n, double[] aoc_data, int m, double[] back_data, double ConfCoef)
        {
			double df, crit;
			df = calc_Pooled_Degrees_of_Freedom(n, m);
			// This first critical value is overwritten on the next line, so only the T_Cutoff
			// result is used.
			crit = calc_Pooled_Two_Sample_Critical_Value(n, m, ConfCoef);
			// T_Cutoff is called with df + 1. A NaN df from too-small samples becomes a NaN cast
			// to int here.
			crit = Calc.T_Cutoff((int) (df + 1), ConfCoef);
			if (double.IsNaN(crit))
            {
				return false;
            }
			double test = calc_Pooled_Two_Sample_T_Test_Value(n, aoc_data, m, back_data);
			if (double.IsNaN(test))
            {
				return false;
            }
			return (test > crit);
        }
		/// <summary>
		/// Calculates the form 2 two sample student test by comparing the test value with the critical value.
		/// </summary>
		/// <param name="T_Test_Value">a <code>double</code></param>
		/// <param name="Two_Sample_Critical_Value">a <code>double</code></param>
		/// <returns>a <code>boolean</code></returns>
        public static bool do_Two_Sample_T_Test_Form_2_Test(double T_Test_Value, double Two_Sample_Critical_Value)
        {
			return (T_Test_Value <= -Two_Sample_Critical_Value);
		}
		/// <summary>
		/// Calculates the form 2 pooled two sample student test by comparing the test value with the critical value.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="ConfCoef">a <code>double</code></param>
		/// <returns>a <code>boolean</code></returns>
        public static bool do_Pooled_Two_Sample_T_Test_Form_2_Test(int n, double[] aoc_data, int m, double[] back_data, double ConfCoef)
        {
			// Unlike Form_1, this uses the Generic_T_Cutoff critical value.
			double crit = calc_Pooled_Two_Sample_Critical_Value(n, m, ConfCoef);
			if (double.IsNaN(crit))
            {
				return false;
            }
			double test = calc_Pooled_Two_Sample_T_Test_Value(n, aoc_data, m, back_data);
			if (double.IsNaN(test))
            {
				return false;
            }
			return (test <= -crit);
		}
		/// <summary>
		/// Calculates the mean of the Mann Whitney U statistic.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="m">an <code>integer</code></param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Wilcoxon_Mann_Whitney_Mean_of_U(int n, int m)
        {
			// For n = 5 and m = 6 the mean of U is 15.
			return (n * m) / 2.0;
        }
		/// <summary>
		/// Calculates the standard deviation of the Mann Whitney U statistic.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="TiesVector">an array of <code>integer</code> values</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Wilcoxon_Mann_Whitney_SD_of_U(int n, int m, int[] TiesVector)
        {
			double sum_tjcubedminust = 0;
			// This is N(N-1) with N = n + m, the denominator of the tie correction.
			double a = (double) (n + m) * (n + m - 1.0);
			double b = n * m / 12.0;
			double c = (double) (n + m + 1);
			if (TiesVector != null)
            {
				// Every tie group counts, from index 0, as in the test value.
				for (int i = 0; i < TiesVector.Length; i++)
                {
					sum_tjcubedminust = sum_tjcubedminust + (TiesVector[i] * (TiesVector[i] * TiesVector[i] - 1.0));
                }
            }
			// Without ties this is sqrt(nm(N+1)/12). For n = m = 5 that is sqrt(25 * 11 / 12),
			// about 4.79.
			return (Math.Sqrt(b * (c - (sum_tjcubedminust / a))));
		}
        /// <summary>
        /// Calculates the Wilcoxon-Mann-Whitney test by comparing the test value with the critical value.
		///
		///  Manly's -- Exact, non-parametric, Wilcoxon-Mann-Whitney test for
		///  Site less than or equal to background; = combined w/ Site less than
		///  Background.  To compare background vs. site1.  [NULL HYPOTHESIS:
		///  P(Site1 &lt;= Background) = 1/2]
        /// </summary>
        /// <param name="n">an <code>integer</code> that is the sample size</param>
        /// <param name="aoc_data">an array of <code>double[]</code> values</param>
        /// <param name="m">an <code>integer</code> that is the sample size</param>
        /// <param name="back_data">an array of <code>double[]</code> values</param>
        /// <param name="ConfCoef">a <code>double</code></param>
        /// <returns>a <code>boolean</code></returns>
        public static bool do_Wilcoxon_Mann_Whitney_Form_1_Test(int n, double[] aoc_data, int m, double[] back_data, double ConfCoef)
        {
			bool rv = false;
			double alpha = 1 - ConfCoef;
			// If either sample is over 20 the normal approximation is used. Otherwise the exact
			// table is used, which must cover sizes up to 20.
			if (n > 20 || m > 20)
            {
				rv = do_Wilcoxon_Mann_Whitney_Large_Test_Form_1(n, aoc_data, m, back_data, alpha);
            }
			else
            {
				rv = do_Wilcoxon_Mann_Whitney_Table_Test_Form_1(n, aoc_data, m, back_data, alpha);
			}
			return rv;
		}
		/// <summary>
		/// Calculates the Wilcoxon-Mann-Whitney test by comparing the test value with the critical value.
		/// </summary>
		/// <param name="n">an <code>integer</code> that is the sample size</param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="ConfCoef">a <code>double</code></param>
		/// <returns>a <code>boolean</code></returns>
		public static bool do_Wilcoxon_Mann_Whitney_Form_2_Test(int n, double[] aoc_data, int m, double[] back_data, double ConfCoef)
		{
			bool rv = false;
			double alpha = 1 - ConfCoef;
			if (n > 20 || m > 20)
			{
				rv = do_Wilcoxon_Mann_Whitney_Large_Test_Form_2(n, aoc_data, m, back_data, alpha);
			}
			else
			{
				rv = do_Wilcoxon_Mann_Whitney_Table_Test_Form_2(n, aoc_data, m, back_data, alpha);
			}
			return rv;
		}
		/// <summary>
		/// Calculates whether to reject or accept the Wilcoxon-Mann-Whitney Large Sample Test by comparing the test value with the critical value.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="alpha">a <code>double</code> value</param>
		/// <returns>a <code>boolean</code></returns>
		private static bool do_Wilcoxon_Mann_Whitney_Large_Test_Form_1(int n, double[] aoc_data, int m, double[] back_data, double alpha)
        {
			double test = 0.0;
			double crit = 0.0;
			int[] TiesVector = null;
			test = calc_Wilcoxon_Mann_Whitney_Large_Test_Value_Form_1(n, aoc_data, m, back_data, out TiesVector);
			if (double.IsNaN(test))
            {
				return false;
            }
			// The upper-tail alpha quantile is positive, so for ConfCoef 0.95 a test value above
			// about +1.645 rejects.
			crit = Calc.Normal_Quantile(alpha);
			if (double.IsNaN(crit))
            {
				return false;
            }
			return (test > crit);
        }
		/// <summary>
		/// Calculates whether to reject or accept the Wilcoxon-Mann-Whitney Large Sample Test by comparing the test value with the critical value.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="alpha">a <code>double</code> value</param>
		/// <returns>a <code>boolean</code></returns>
		private static bool do_Wilcoxon_Mann_Whitney_Large_Test_Form_2(int n, double[] aoc_data, int m, double[] back_data, double alpha)
        {
			double test = 0.0;
			double crit = 0.0;
			int[] TiesVector = null;
			test = calc_Wilcoxon_Mann_Whitney_Large_Test_Value_Form_2(n, aoc_data, m, back_data, out TiesVector);
			if (double.IsNaN(test))
			{
				return false;
			}
			// The upper quantile here is positive; test values below it reject.
			crit = Calc.Normal_Quantile(1.0 - alpha);
			if (double.IsNaN(crit))
            {
				return false;
            }
			return (test < crit);
		}
		///<summary>
		/// Calculates whether to reject or accept Wilcoxon-Mann-Whitney Table Test by comparing the test value with the critical value.
		///</summary>
		///<param name="n">an <code>integer</code></param>
		///<param name="aoc_data">an array of <code>double[]</code> values</param>
		///<param name="m">an <code>integer</code> that is the sample size</param>
		///<param name="back_data">an array of <code>double[]</code> values</param>
		///<param name="alpha">a <code>double</code> value</param>
		///<returns>a <code>boolean</code></returns>
		private static bool do_Wilcoxon_Mann_Whitney_Table_Test_Form_1(int n, double[] aoc_data, int m, double[] back_data, double alpha)
		{
			double w, wc;
			int[] TiesVec;
			w = calc_Wilcoxon_Mann_Whitney_Table_Test_Value(n, aoc_data, m, back_data, out TiesVec);
			if (double.IsNaN(w)) return false;
			wc = calc_Wilcoxon_Mann_Whitney_Table_Critical_Value(n, m, alpha);
			if (double.IsNaN(wc)) return false;
			// The table critical value is reflected to the upper tail through the maximum U, n*m.
			// For n = m = 5 and a table value of 4 the cut is 21.
			wc = (n * m) - wc;
			return (w > wc);
		}
		/// <summary>
		/// Calculates whether to reject or accept Wilcoxon-Mann-Whitney Table Test by comparing the test value with the critical value.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="alpha">a <code>double</code> value</param>
		/// <returns>a <code>boolean</code></returns>
		private static bool do_Wilcoxon_Mann_Whitney_Table_Test_Form_2(int n, double[] aoc_data, int m, double[] back_data, double alpha)
		{
			double w, wc;
			int[] TiesVec;
			w = calc_Wilcoxon_Mann_Whitney_Table_Test_Value(n, aoc_data, m, back_data, out TiesVec);
			if (double.IsNaN(w)) return false;
			wc = calc_Wilcoxon_Mann_Whitney_Table_Critical_Value(n, m, alpha);
			if (double.IsNaN(wc)) return false;
			// The table value is used unreflected as the lower cut.
			return (w < wc);
		}
		/// <summary>
		/// Adjusts for the ties in the data and calculates the standardized U statistic.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="TiesVector">a <code>int[]</code></param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Mann_Whitney_Large_Test_Value_Form_1(int n, double[] aoc_data, int m, double[] back_data, out int[] TiesVector)
        {
			int i, j;
			int ntotal = n + m, g;
			double R;
			double[] both = new double[ntotal];
			double[] t = new double[ntotal];
			double[] rank = new double[ntotal];
			TiesVector = null;
			for (i = 0; i < n; i++)
            {
				if (double.IsNaN(aoc_data[i]))
                {
					return double.NaN;
                }
				t[i] = aoc_data[i];
				// The 1.0 and 0.0 group flags ride along through the sort, so the rank sum below
				// picks out site ranks.
				both[i] = 1.0;
            }
			for (i = 0, j = n; i < m; i++, j++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				t[j] = back_data[i];
				both[j] = 0.0;
            }
			// dualsort must sort t and both together, or the group flags detach from their values.
			Sort.dualsort(0, ntotal - 1, t, both);
			for (i = 0; i < ntotal; i++)
            {
				rank[i] = i + 1;
            }
			// Ranks are set to 1..N before the tie adjustment, because Adjust_For_Ties averages
			// these existing ranks.
			Adjust_For_Ties(ntotal, t, out g, out TiesVector, ref rank);
			R = 0.0;
			for (i = 0; i < ntotal; i++)
            {
				// R is the rank sum of the site (aoc) values, since only their flags are 1.
				R = R + both[i] * rank[i];
            }
			return calc_Wilcoxon_Mann_Whitney_One_Sided_Zed_Naught(g, n, m, R, TiesVector);
		}
		/// <summary>
		/// Calculates the standardized U statistic.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Wilcoxon_Mann_Whitney_Old_Large_Test_Value_Form_1(int n, double[] aoc_data, int m, double[] back_data)
        {
			int i, j;
			int ntotal = n + m;
			double R, U;
			double[] both = new double[ntotal];
			double[] t = new double[ntotal];
			double[] rank = new double[ntotal];
			for (i = 0; i < n; i++)
            {
				if (double.IsNaN(aoc_data[i]))
                {
					return double.NaN;
                }
				t[i] = aoc_data[i];
				both[i] = 1.0;
            }
			for (i = 0, j = n; i < m; i++, j++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				t[j] = back_data[i];
				both[j] = 0.0;
            }
			Sort.dualsort(0, ntotal - 1, t, both);
			for (i = 0; i < ntotal; i++)
            {
				rank[i] = i + 1;
            }
			R = 0.0;
			for (i = 0; i < ntotal; i++)
            {
				R = R + both[i] * rank[i];
            }
			// This version has no tie averaging and no continuity correction: (R - n(N+1)/2) /
			// sqrt(nm(N+1)/12).
			U = (R - n * (n + m + 1) / 2.0) / Math.Sqrt(m * (n + m + 1) / 12.0 * n);
			return U;
		}
		/// <summary>
		/// Calculates the large sample test value.
		///          Tests discuss site less than or equal to background.  Using large sample test for wilcoxon mann-whitney test.
		///          Calculates Manly's U.  Priority is given to background Observations in event of a tie.
		///          Ho: P(Site1 &lt; Background) = 1/2.  Thus the bigger the U, the more the evidence against H0.
		///          Calculations:  Manly's U is the sum of the ranks of the background within the combined measurements.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="TiesVector">a <code>int[]</code></param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Mann_Whitney_Large_Test_Value_Form_2(int n, double[] aoc_data, int m, double[] back_data, out int[] TiesVector)
        {
			int i, j;
			int ntotal = n + m, g;
			double R;
			double[] both = new double[ntotal];
			double[] t = new double[ntotal];
			double[] rank = new double[ntotal];
			TiesVector = null;
			for (i = 0; i < n; i++)
            {
				if (double.IsNaN(aoc_data[i]))
                {
					return double.NaN;
                }
				t[i] = aoc_data[i];
				both[i] = 1.0;
            }
			for (i = 0, j = n; i < m; i++, j++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				t[j] = back_data[i];
				both[j] = 0.0;
            }
			Sort.dualsort(0, ntotal - 1, t, both);
			for (i = 0; i < ntotal; i++)
            {
				rank[i] = i + 1;
            }
			Adjust_For_Ties(ntotal, t, out g, out TiesVector, ref rank);
			R = 0.0;
			for (i = 0; i < ntotal; i++)
            {
				R = R + both[i] * rank[i];
            }
			return calc_Wilcoxon_Mann_Whitney_One_Sided_Zed_Naught(g, n, m, R, TiesVector);
		}
		/// <summary>
		/// Calculates the large sample test value.
		///          Tests discuss site less than or equal to background.  Using large sample test for wilcoxon mann-whitney test.
		///          Calculates Manly's U.  Priority is given to background Observations in event of a tie.
		///          Ho: P(Site1 &lt; Background) = 1/2.  Thus the bigger the U, the more the evidence against H0.
		///          Calculations:  Manly's U is the sum of the ranks of the background within the combined measurements.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Mann_Whitney_Old_Large_Test_Value_Form_2(int n, double[] aoc_data, int m, double[] back_data)
        {
			int i, j;
			int ntotal = n + m;
			double R, U;
			double[] both = new double[ntotal];
			double[] t = new double[ntotal];
			double[] rank = new double[ntotal];
			for (i = 0; i < n; i++)
            {
				if (double.IsNaN(aoc_data[i]))
                {
					return double.NaN;
                }
				t[i] = aoc_data[i];
				both[i] = 1.0;
            }
			for (i = 0, j = n; i < m; i++, j++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				t[j] = back_data[i];
				both[j] = 0.0;
            }
			Sort.dualsort(0, ntotal - 1, t, both);
			for (i = 0; i < ntotal; i++)
            {
				rank[i] = i + 1;
            }
			R = 0.0;
			for (i = 0; i < ntotal; i++)
            {
				R = R + both[i] * rank[i];
            }
			U = (R - n * (n + m + 1) / 2.0) / Math.Sqrt(m * (n + m + 1) / 12.0 * n);
			return U;
		}
		/// <summary>
		/// Adjusts the Mann-Whitney U test for ties.
		/// </summary>
		/// <param name="g">an <code>integer</code></param>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="R">a <code>double</code></param>
		/// <param name="tiesVec">an array of <code>int[]</code> values</param>
		/// <returns>a <code>double</code></returns>
		private static double calc_Wilcoxon_Mann_Whitney_One_Sided_Zed_Naught(int g, int n, int m, double R, int[] tiesVec)
        {
			double ZedNaught = double.NaN;
			// correction is n(N+1)/2, which is positive for n >= 1. Math.Sign is therefore 1 and
			// 0.5 is always subtracted, whatever the sign of R - mean.
			double correction = n * (n + m + 1) / 2.0;
			if (g == 0)
            {
				// For n = m = 5 and R = 35: (35 - 27.5 - 0.5) / sqrt(25 * 11 / 12) is about 1.46.
				ZedNaught = ( R - (n * (n + m + 1) / 2.0) - (Math.Sign(correction) * 0.5)) / Math.Sqrt(m * (n + m + 1) / 12.0 * n);
            }
			else
            {
				double numerator = R - (n * (n + m + 1.0) / 2.0) - (Math.Sign(correction) * .5);
				double sum_tjcubedminust = 0.0;
				int i;
				// Here every tie group is summed from index 0, as in
				// calc_Wilcoxon_Mann_Whitney_SD_of_U.
				for (i = 0; i < g; i++)
                {
					sum_tjcubedminust = sum_tjcubedminust + tiesVec[i] * (Math.Pow(tiesVec[i], 2.0) - 1);
                }
				double den1 = (n * m) / 12.0;
				double den2 = n + m + 1;
				double den3 = (n + m) * (n + m - 1.0);
				// This is the tie-corrected standard deviation sqrt(nm/12 * ((N+1) - sum(t^3 -
				// t)/(N(N-1)))).
				double den4 = Math.Sqrt(den1 * (den2 - (sum_tjcubedminust / den3)));
				ZedNaught = numerator / den4;
			}
			return ZedNaught;
		}
		/// <summary>
		/// Adjusts the Mann-Whitney U test for ties.
		/// </summary>
		/// <param name="g">an <code>integer</code></param>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="R">a <code>double</code></param>
		/// <param name="tiesVec">an array of <code>int[]</code> values</param>
		/// <returns>a <code>double</code></returns>
		private static double calc_Wilcoxon_Mann_Whitney_Two_Sided_Zed_Naught(int g, int n, int m, double R, int[] tiesVec)
        {
			double ZedNaught = double.NaN;
			if (g == 0)
            {
				// Without ties the two-sided form takes |R - mean| and subtracts 0.5.
				ZedNaught = ( Math.Abs(R - (n * (n + m + 1) / 2.0)) - 0.5) / Math.Sqrt(m * (n + m + 1) / 12.0 * n);
            }
			else
            {
				// With ties the numerator keeps its sign and has no continuity correction, unlike
				// the no-ties branch above.
				double numerator = R - (n * (n + m + 1.0) / 2.0);
				double sum_tjcubedminust = 0.0;
				int i;
				for (i = 0; i < g; i++)
                {
					sum_tjcubedminust = sum_tjcubedminust + tiesVec[i] * (Math.Pow(tiesVec[i], 2.0) - 1);
                }
				double den1 = (n * m) / 12.0;
				double den2 = n + m + 1;
				double den3 = (n + m) * (n + m - 1.0);
				double den4 = Math.Sqrt(den1 * (den2 - (sum_tjcubedminust / den3)));
				ZedNaught = numerator / den4;
			}
			return ZedNaught;
		}
		/// <summary>
		/// Sorts the data elements.  Assigns rank to the elements starting at 1.
        /// Adjusts ranking for ties.
        /// Ranks back_data high to low
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="TiesVector">an array of <code>int[]</code></param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Mann_Whitney_Large_Test_Value_2_Sided(int n, double[] aoc_data, int m, double[] back_data, out int[] TiesVector)
        {
			int i, j;
			int ntotal = n + m, g;
			double R;
			double[] both = new double[ntotal];
			double[] t = new double[ntotal];
			double[] rank = new double[ntotal];
			TiesVector = null;
			for (i = 0; i < n; i++)
            {
				if (double.IsNaN(aoc_data[i]))
                {
					return double.NaN;
                }
				t[i] = aoc_data[i];
				both[i] = 1.0;
            }
			for (i = 0, j = n; i < m; i++, j++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				t[j] = back_data[i];
				both[j] = 0.0;
            }
			Sort.dualsort(0, ntotal - 1, t, both);
			for (i = 0; i < ntotal; i++)
            {
				rank[i] = i + 1;
            }
			Adjust_For_Ties(ntotal, t, out g, out TiesVector, ref rank);
			R = 0.0;
			for (i = 0; i < ntotal; i++)
            {
				R = R + both[i] * rank[i];
            }
			return calc_Wilcoxon_Mann_Whitney_Two_Sided_Zed_Naught(g, n, m, R, TiesVector);
		}
		/// <summary>
		/// Sorts the data elements.  Assigns rank to the elements starting at 1.
        /// Ranks back_data high to low and computes the R score.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Mann_Whitney_Old_Large_Test_Value_2_Sided(int n, double[] aoc_data, int m, double[] back_data)
        {
			int i, j;
			int ntotal = n + m;
			double R, U;
			double[] both = new double[ntotal];
			double[] t = new double[ntotal];
			double[] rank = new double[ntotal];
			for (i = 0; i < n; i++)
            {
				if (double.IsNaN(aoc_data[i]))
                {
					return double.NaN;
                }
				t[i] = aoc_data[i];
				both[i] = 1.0;
            }
			for (i = 0, j = n; i < m; i++, j++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				t[j] = back_data[i];
				both[j] = 0.0;
            }
			Sort.dualsort(0, ntotal - 1, t, both);
			for (i = 0; i < ntotal; i++)
            {
				rank[i] = i + 1;
            }
			R = 0.0;
			for (i = 0; i < ntotal; i++)
            {
				R = R + both[i] * rank[i];
            }
			U = (R - n * (n + m + 1) / 2.0) / Math.Sqrt(m * (n + m + 1) / 12.0 * n);
			return U;
		}
		/// <summary>
		/// Calculates the value on the standard normal "area" table that results in 1 minus the "area".
		/// </summary>
		/// <param name="Test_Value_Form_1">a <code>double</code> that is the test value of the test</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_P_Value_Form_1(double Test_Value_Form_1)
        {
			// This is the upper-tail normal p-value.
			return (1 - Calc.Normal_CDF(Test_Value_Form_1));
		}
		/// <summary>
		/// Calculates the "area" given the test value.
		/// </summary>
		/// <param name="Test_Value_Form_2">a <code>double</code> that is the test value of the test</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_P_Value_Form_2(double Test_Value_Form_2)
        {
			return Calc.Normal_CDF(Test_Value_Form_2);
		}
		/// <summary>
		/// Calculates the two-sided "area" given the test value.
		/// </summary>
		/// <param name="Test_Value">a <code>double</code> that is the test value of the test</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_P_Value_2_Sided(double Test_Value)
        {
			double side1 = Calc.Normal_CDF(Test_Value);
			// Normal_CDF(-z) is the upper tail. The smaller tail is doubled, so z = 0 gives 1.0.
			double side2 = Calc.Normal_CDF(-Test_Value);
			double trueSide = (side1 < side2) ? side1 : side2;
			return Math.Abs(2.0 * trueSide);
		}
		/// <summary>
		/// Calculates the summation of the ranks of the site.
        ///       Tests discuss site less than or equal to background.  Using large sample test for wilcoxon mann-whitney test.
        ///       Calculates Manly's U.  Priority is given to background Observations in event of a tie.
        ///       Ho: P(Site1 less than or equal to Background) = 1/2.  Thus the bigger the U, the more the evidence against H0.
        ///       Calculations:  Manly's U is the sum of the ranks of the background within the combined measurements.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="back_detects">an array of <code>double[]</code> values</param>
		/// <param name="SubDiff">a <code>double</code></param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Mann_Whitney_Large_Wstat(int n, double[] aoc_data, int m, double[] back_data, double[] back_detects, double SubDiff)
        {
			double[] b = new double[m];
			for (int i = 0; i < m; i++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				// Only detected background values are shifted by SubDiff. Non-detects stay at
				// their reported limits.
				if (back_detects[i] == 1.0)
                {
					b[i] = back_data[i] + SubDiff;
                }
				else
                {
					b[i] = back_data[i];
                }
            }
			return calc_Wilcoxon_Mann_Whitney_Large_Wstat(n, aoc_data, m, b);
		}
		/// <summary>
		/// Calculates the summation of the ranks of the site.
        ///       Tests discuss site less than or equal to background.  Using large sample test for wilcoxon mann-whitney test.
        ///       Calculates Manly's U.  Priority is given to background Observations in event of a tie.
        ///       Ho: P(Site1 &lt; Background) = 1/2.  Thus the bigger the U, the more the evidence against H0.
        ///       Calculations:  Manly's U is the sum of the ranks of the background within the combined measurements.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Mann_Whitney_Large_Wstat(int n, double[] aoc_data, int m, double[] back_data)
        {
			int i, j;
			int ntotal = n + m;
			int g;
			double R;
			int[] TiesVector = null;
			double[] both = new double[ntotal];
			double[] t = new double[ntotal];
			double[] rank = new double[ntotal];
			for (i = 0; i < n; i++) 
            {
				if (double.IsNaN(aoc_data[i]))
                {
					return double.NaN;
                }
				t[i] = aoc_data[i];
				both[i] = 1.0;
            }
			for (i = 0, j = n; i < m; i++, j++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				t[j] = back_data[i];
				both[j] = 0.0;
            }
			Sort.dualsort(0, ntotal - 1, t, both);
			for (i = 0; i < ntotal; i++)
            {
				rank[i] = i + 1;
            }
			Adjust_For_Ties(ntotal, t, out g, out TiesVector, ref rank);
			R = 0.0;
			for (i = 0; i < ntotal; i++)
            {
				R = R + both[i] * rank[i];
            }
			// This returns the raw tie-averaged site rank sum R, not a standardized value.
			return R;
		}
		/// <summary>
		/// Calculates the critical value via the exact table.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="alpha">a <code>double</code></param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Wilcoxon_Mann_Whitney_Table_Critical_Value(int n, int m, double alpha)
        {
			// Alpha is matched within 1e-7 because it comes from 1 - ConfCoef, which is rarely
			// exact in floating point.
			if (Math.Abs(alpha - .001) < 1E-7)
            {
				return TBL.get_WMW_001_One_Sided_Critical_Value(n, m);
            }
			if (Math.Abs(alpha - .005) < 1E-7)
            {
				return TBL.get_WMW_005_One_Sided_Critical_Value(n, m);
            }
			if (Math.Abs(alpha - .01) < 1E-7)
            {
				return TBL.get_WMW_01_One_Sided_Critical_Value(n, m);
            }
			if (Math.Abs(alpha - .025) < 1E-7)
            {
				return TBL.get_WMW_025_One_Sided_Critical_Value(n, m);
            }
			if (Math.Abs(alpha - .05) < 1E-7)
            {
				return TBL.get_WMW_05_One_Sided_Critical_Value(n, m);
            }
			// Any alpha other than the six tabled levels gives NaN.
			if (Math.Abs(alpha - .1) > 1E-7)
			{
				return double.NaN;
            }
			return TBL.get_WMW_1_One_Sided_Critical_Value(n, m);
        }
		/// <summary>
		/// Calculates the test value via the exact table.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="TiesVector">array of <code>int[]</code></param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Wilcoxon_Mann_Whitney_Table_Test_Value(int n, double[] aoc_data, int m, double[] back_data, out int[] TiesVector)
        {
			int i, j;
			int ntotal = n + m;
			int g;
			double R;
			double[] both = new double[ntotal];
			double[] t = new double[ntotal];
			double[] rank = new double[ntotal];
			TiesVector = null;
			for (i = 0; i < n; i++)
            {
				if (double.IsNaN(aoc_data[i]))
                {
					return double.NaN;
                }
				t[i] = aoc_data[i];
				both[i] = 1.0;
            }
			for (i = 0, j = n; i < m; i++, j++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				t[j] = back_data[i];
				both[j] = 0.0;
            }
			Sort.dualsort(0, ntotal - 1, t, both);
			for (i = 0; i < ntotal; i++)
            {
				rank[i] = i + 1;
            }
			Adjust_For_Ties(ntotal, t, out g, out TiesVector, ref rank);
			R = 0.0;
			for (i = 0; i < ntotal; i++)
            {
				R = R + both[i] * rank[i];
            }
			// This is the Mann-Whitney U from the site rank sum: R - n(n+1)/2. The inner division
			// is integer division, but n(n+1) is always even, so nothing is lost.
			return (double) (R - (n * (n + 1)/2));
		}
		/// <summary>
		/// Calculates the test statistic for the sample and background data.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Mann_Whitney_Table_Wstat(int n, double[] aoc_data, int m, double[] back_data)
        {
			int i, j;
			int ntotal = n + m;
			int g;
			double R;
			int[] TiesVector = null;
			double[] both = new double[ntotal];
			double[] t = new double[ntotal];
			double[] rank = new double[ntotal];
			for (i = 0; i < n; i++)
            {
				if (double.IsNaN(aoc_data[i]))
                {
					return double.NaN;
                }
				t[i] = aoc_data[i];
				both[i] = 1.0;
            }
			for (i = 0, j = n; i < m; i++, j++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				t[j] = back_data[i];
				both[j] = 0.0;
            }
			Sort.dualsort(0, ntotal - 1, t, both);
			for (i = 0; i < ntotal; i++)
            {
				rank[i] = i + 1;
            }
			Adjust_For_Ties(ntotal, t, out g, out TiesVector, ref rank);
			R = 0.0;
			for (i = 0; i < ntotal; i++)
            {
				R = R + both[i] * rank[i];
            }
			return R;
		}
		/// <summary>
		/// Calculates the test statistic for the sample and background data.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_New_Wilcoxon_Mann_Whitney_Table_Wstat(int n, double[] aoc_data, int m, double[] back_data)
        {
			int i, j;
			int ntotal = n + m;
			int g;
			double R;
			int[] TiesVector = null;
			double[] both = new double[ntotal];
			double[] t = new double[ntotal];
			double[] rank = new double[ntotal];
			for (i = 0; i < n; i++)
            {
				if (double.IsNaN(aoc_data[i]))
                {
					return double.NaN;
                }
				t[i] = aoc_data[i];
				both[i] = 1.0;
            }
			for (i = 0, j = n; i < m; i++, j++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				t[j] = back_data[i];
				both[j] = 0.0;
            }
			Sort.dualsort(0, ntotal - 1, t, both);
			for (i = 0; i < ntotal; i++)
            {
				rank[i] = i + 1;
            }
			Adjust_For_Ties(ntotal, t, out g, out TiesVector, ref rank);
			R = 0.0;
			for (i = 0; i < ntotal; i++)
            {
				R = R + both[i] * rank[i];
            }
			return R;
		}
		/// <summary>
		/// Replaces the ranks of tied data values by their average rank and counts the size of every group of ties.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="data">an array of <code>double[]</code> values</param>
		/// <param name="g">an <code>integer</code></param>
		/// <param name="TiesVector">array of <code>int[]</code></param>
		/// <param name="rank">array of <code>double[]</code></param>
		public static void Adjust_For_Ties(int n, double[] data, out int g, out int[] TiesVector, ref double[] rank)
        {
			int i, j, k, a;
			int ties;
			double sum;
			g = 0;
			for (i = 0; i < n; i++)
            {
				if (i > 0 && data[i - 1] == data[i])
                {
					g = g + 1;
					sum = rank[i - 1];
					j = i - 1;
					ties = 1;
					while (i < n && data[i - 1] == data[i])
                    {
						ties = ties + 1;
						sum = sum + rank[i];
						i = i + 1;
                    }
					for (k = j; k < i; k++)
                    {
						rank[k] =  sum / ties;
                    }
                }
            }
			if (g == 0)
            {
				TiesVector = null;
				return;
            }
			TiesVector = new int[g];
			g = 0;
			for (i = 0; i < n; i++)
            {
				if (i > 0 && data[i - 1] == data[i])
                {
					a = 1;
					for (; i < n && data[i - 1] == data[i]; i++)
                    {
						a = a + 1;
                    }
					TiesVector[g] = a;
					g = g + 1;
                }
            }
		}
		/// <summary>
		/// Calculates the critical value via the large sample approximation for form 1.
		/// </summary>
		/// <param name="alpha">a <code>double</code></param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Wilcoxon_Mann_Whitney_Large_Critical_Value_Form_1(double alpha)
        {
			double ret = 0.0;
			ret = Calc.Normal_Quantile(alpha);
			return ret;
		}
		/// <summary>
		/// Calculates the critical value via the large sample approximation for form 2.
		/// </summary>
		/// <param name="alpha">a <code>double</code></param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Mann_Whitney_Large_Critical_Value_Form_2(double alpha)
        {
			double ret = 0.0;
			ret = Calc.Normal_Quantile(1.0 - alpha);
			return ret;
		}
		/// <summary>
		/// Calculates whether to reject or accept the H0 for the Wilcoxon-Mann-Whitney form 2 test given the substantial difference.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="SubDiff">a <code>double</code> that is the substantial difference</param>
		/// <param name="ConfCoef">a <code>double</code> value</param>
		/// <returns>a <code>boolean</code></returns>
		public static bool do_Wilcoxon_Mann_Whitney_Form_2_Test(int n, double[] aoc_data, int m, double[] back_data, double SubDiff, double ConfCoef)
        {
			bool rv = false;
			double alpha = 1 - ConfCoef;
			if (n > 20 || m > 20)
            {
				rv = do_Wilcoxon_Mann_Whitney_Large_Test_Form_2(n, aoc_data, m, back_data, SubDiff, alpha);
            }
			else
            {
				rv = do_Wilcoxon_Mann_Whitney_Table_Test_Form_2(n, aoc_data, m, back_data, SubDiff, alpha);
            }
			return rv;
        }
		/// <summary>
		/// Calculates whether to reject or accept the H0 for the Wilcoxon-Mann-Whitney form 2 test given the substantial difference and the background detects.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="back_detects">an array of <code>double[]</code> values</param>
		/// <param name="SubDiff">a <code>double</code> that is the substantial difference</param>
		/// <param name="ConfCoef">a <code>double</code> value</param>
		/// <returns>a <code>boolean</code></returns>
		public static bool do_Wilcoxon_Mann_Whitney_Form_2_Test_wNDs(int n, double[] aoc_data, int m, double[] back_data, double[] back_detects, double SubDiff, double ConfCoef)
        {
			bool rv = false;
			double alpha = 1 - ConfCoef;
			if (n > 20 || m > 20)
            {
				rv = do_Wilcoxon_Mann_Whitney_Large_Test_Form_2_wNDs(n, aoc_data, m, back_data, back_detects, SubDiff, alpha);
            }
			else
            {
				rv = do_Wilcoxon_Mann_Whitney_Table_Test_Form_2_wNDs(n, aoc_data, m, back_data, back_detects, SubDiff, alpha);
            }
			return rv;
        }
		/// <summary>
		/// Calculates the whether to reject or accept the H0 for the Wilcoxon-Mann-Whitney large sample test given the substantial difference.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="SubDiff">a <code>double</code> that is the substantial difference</param>
		/// <param name="alpha">a <code>double</code> value</param>
		/// <returns>a <code>boolean</code></returns>
		private static bool do_Wilcoxon_Mann_Whitney_Large_Test_Form_2(int n, double[] aoc_data, int m, double[] back_data, double SubDiff, double alpha)
        {
			double test = 0.0;
			double crit = 0.0;
			int[] TiesVector = null;
			test = calc_Wilcoxon_Mann_Whitney_Large_Test_Value_Form_2(n, aoc_data, m, back_data, SubDiff, out TiesVector);
			if (double.IsNaN(test))
            {
				return false;
            }
			crit = Calc.Normal_Quantile(1.0 - alpha);
			if (double.IsNaN(crit))
            {
				return false;
            }
			return (test < crit);
		}
		/// <summary>
		/// Calculates the whether to reject or accept the H0 for the Wilcoxon-Mann-Whitney large sample test given the substantial difference.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="back_detects">an array of <code>double[]</code> values</param>
		/// <param name="SubDiff">a <code>double</code> that is the substantial difference</param>
		/// <param name="alpha">a <code>double</code> value</param>
		/// <returns>a <code>boolean</code></returns>
		private static bool do_Wilcoxon_Mann_Whitney_Large_Test_Form_2_wNDs(int n, double[] aoc_data, int m, double[] back_data, double[] back_detects, double SubDiff, double alpha)
        {
			double test = 0.0;
			double crit = 0.0;
			int[] TiesVector = null;
			test = calc_Wilcoxon_Mann_Whitney_Large_Test_Value_Form_2_wNDs(n, aoc_data, m, back_data, back_detects, SubDiff, out TiesVector);
			if (double.IsNaN(test))
            {
				return false;
            }
			crit = Calc.Normal_Quantile(1.0 - alpha);
			if (double.IsNaN(crit))
            {
				return false;
            }
			return (test < crit);
		}
		/// <summary>
		/// Calculates the whether to reject or accept the H0 for the Wilcoxon-Mann-Whitney table test given the substantial difference.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="SubDiff">a <code>double</code> that is the substantial difference</param>
		/// <param name="alpha">a <code>double</code> value</param>
		/// <returns>a <code>boolean</code></returns>
		private static bool do_Wilcoxon_Mann_Whitney_Table_Test_Form_2(int n, double[] aoc_data, int m, double[] back_data, double SubDiff, double alpha)
        {
			int[] TiesVec = null;
			double test, crit;
			test = calc_Wilcoxon_Mann_Whitney_Table_Test_Value(n, aoc_data, m, back_data, SubDiff, out TiesVec);
			if (double.IsNaN(test))
            {
				return false;
            }
			crit = calc_Wilcoxon_Mann_Whitney_Table_Critical_Value(n, m, alpha);
			if (double.IsNaN(crit))
            {
				return false;
            }
			return (test < crit);
		}
		/// <summary>
		/// Calculates the whether to reject or accept the H0 for the Wilcoxon-Mann-Whitney table test given the substantial difference.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="back_detects">an array of <code>double[]</code> values</param>
		/// <param name="SubDiff">a <code>double</code> that is the substantial difference</param>
		/// <param name="alpha">a <code>double</code> value</param>
		/// <returns>a <code>boolean</code></returns>
		private static bool do_Wilcoxon_Mann_Whitney_Table_Test_Form_2_wNDs(int n, double[] aoc_data, int m, double[] back_data, double[] back_detects, double SubDiff, double alpha)
		{
			double test, crit;
			int[] TiesVec = null;
			test = calc_Wilcoxon_Mann_Whitney_Table_Test_Value_wNDs(n, aoc_data, m, back_data, back_detects, SubDiff, out TiesVec);
			if (double.IsNaN(test)) return false;
			crit = calc_Wilcoxon_Mann_Whitney_Table_Critical_Value(n, m, alpha);
			if (double.IsNaN(crit)) return false;
			return (test < crit);
		}
		/// <summary>
		/// Calculates the test value for the Wilcoxon-Mann-Whitney table test given the substantial difference.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="SubDiff">a <code>double</code> that is the substantial difference</param>
		/// <param name="TiesVector">an array of <code>int[]</code></param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Mann_Whitney_Table_Test_Value(int n, double[] aoc_data, int m, double[] back_data, double SubDiff, out int[] TiesVector)
        {
			int i; 
			double R;
			double[] back_data_adjusted = new double[m];
			TiesVector = null;
			for (i = 0; i < m; i++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				 // back_data_adjusted starts at zero, so += acts as a plain assignment of the
				 // shifted value.
				 back_data_adjusted[i] += back_data[i] + SubDiff;
            }
			R = calc_Wilcoxon_Mann_Whitney_Table_Test_Value(n, aoc_data, m, back_data_adjusted, out TiesVector);
			return R;
		}
		/// <summary>
		/// Calculates the test value for the Wilcoxon-Mann-Whitney table test given the substantial difference.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="back_detects">an array of <code>double[]</code> values</param>
		/// <param name="SubDiff">a <code>double</code> that is the substantial difference</param>
		/// <param name="TiesVector">an array of <code>int[]</code></param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Mann_Whitney_Table_Test_Value_wNDs(int n, double[] aoc_data, int m, double[] back_data, double[] back_detects, double SubDiff, out int[] TiesVector)
        {
			int i; 
			double R;
			double[] back_data_adjusted = new double[m];
			TiesVector = null;
			for (i = 0; i < m; i++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				if (back_detects[i] == 1.0)
                {
					// As above, += on a fresh zeroed array is a plain assignment. Only detects are
					// shifted.
					back_data_adjusted[i] += back_data[i] + SubDiff;
                }
				else
                {
					back_data_adjusted[i] += back_data[i];
                }
            }
			R = calc_Wilcoxon_Mann_Whitney_Table_Test_Value(n, aoc_data, m, back_data_adjusted, out TiesVector);
			return R;
		}
		/// <summary>
		/// Calculates the U statistic for the Wilcoxon-Mann-Whitney table test given the substantial difference.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="SubDiff">a <code>double</code></param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Mann_Whitney_Table_Wstat(int n, double[] aoc_data, int m, double[] back_data, double SubDiff)
        {
			int i; 
			double R;
			double[] back_data_adjusted = new double[m];
			for (i = 0; i < m; i++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				back_data_adjusted[i] += back_data[i] + SubDiff;
            }
			R = calc_Wilcoxon_Mann_Whitney_Table_Wstat(n, aoc_data, m, back_data_adjusted);
			return R;
		}
		/// <summary>
		/// Calculates the U statistic for the Wilcoxon-Mann-Whitney table test given the substantial difference.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="back_detects">an array of <code>double[]</code> values</param>
		/// <param name="SubDiff">a <code>double</code></param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Mann_Whitney_Table_Wstat(int n, double[] aoc_data, int m, double[] back_data, double[] back_detects, double SubDiff)
        {
			int i; 
			double R;

			double[] back_data_adjusted = new double[m];
			for (i = 0; i < m; i++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				if (back_detects[i] == 1.0)
                {
					back_data_adjusted[i] = back_data[i] + SubDiff;
                }
				else
                {
					back_data_adjusted[i] = back_data[i];
                }
            }
			R = calc_Wilcoxon_Mann_Whitney_Table_Wstat(n, aoc_data, m, back_data_adjusted);
			return R;
		}
		/// <summary>
		/// Calculates the standardized U statistic for the Wilcoxon-Mann-Whitney large sample test given the substantial difference.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="SubDiff">a <code>double</code> that is the substantial difference</param>
		/// <param name="TiesVector">an array of <code>int[]</code></param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Mann_Whitney_Large_Test_Value_Form_2(int n, double[] aoc_data, int m, double[] back_data, double SubDiff, out int[] TiesVector)
        {
			int i, j;
			int ntotal = n + m, g;
			double R;
			double[] both = new double[ntotal];
			double[] t = new double[ntotal];
			double[] rank = new double[ntotal];
			TiesVector = null;
			for (i = 0; i < n; i++)
            {
				if (double.IsNaN(aoc_data[i]))
                {
					return double.NaN;
                }
				t[i] = aoc_data[i];
				both[i] = 1.0;
            }
			for (i = 0, j = n; i < m; i++, j++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				// The shift is applied while combining, so ties are judged on the shifted
				// background values.
				t[j] = back_data[i] + SubDiff;
				both[j] = 0.0;
            }
			Sort.dualsort(0, ntotal - 1, t, both);
			for (i = 0; i < ntotal; i++)
            {
				rank[i] = i + 1;
            }
			Adjust_For_Ties(ntotal, t, out g, out TiesVector, ref rank);
			R = 0.0;
			for (i = 0; i < ntotal; i++)
            {
				R = R + both[i] * rank[i];
            }
			return calc_Wilcoxon_Mann_Whitney_One_Sided_Zed_Naught(g, n, m, R, TiesVector);
		}
		/// <summary>
		/// Calculates the standardized U statistic for the Wilcoxon-Mann-Whitney large sample test given the substantial difference.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="back_detects">an array of <code>double[]</code> values</param>
		/// <param name="SubDiff">a <code>double</code> that is the substantial difference</param>
		/// <param name="TiesVector">an array of <code>int[]</code></param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Mann_Whitney_Large_Test_Value_Form_2_wNDs(int n, double[] aoc_data, int m, double[] back_data, double[] back_detects, double SubDiff, out int[] TiesVector)
        {
			int i, j;
			int ntotal = n + m, g;
			double R;
			double[] both = new double[ntotal];
			double[] t = new double[ntotal];
			double[] rank = new double[ntotal];
			TiesVector = null;
			for (i = 0; i < n; i++)
            {
				if (double.IsNaN(aoc_data[i]))
                {
					return double.NaN;
                }
				t[i] = aoc_data[i];
				both[i] = 1.0;
            }
			for (i = 0, j = n; i < m; i++, j++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				// A null detect array means no shifting at all, rather than shifting every
				// background value.
				if (back_detects == null)
                {
					t[j] = back_data[i];
                }
				else if (back_detects[i] == 1.0)
                {
					t[j] = back_data[i] + SubDiff;
                }
				else
                {
					t[j] = back_data[i];
                }
				both[j] = 0.0;
            }
			Sort.dualsort(0, ntotal - 1, t, both);
			for (i = 0; i < ntotal; i++)
            {
				rank[i] = i + 1;
            }
			Adjust_For_Ties(ntotal, t, out g, out TiesVector, ref rank);
			R = 0.0;
			for (i = 0; i < ntotal; i++)
            {
				R = R + both[i] * rank[i];
            }
			return calc_Wilcoxon_Mann_Whitney_One_Sided_Zed_Naught(g, n, m, R, TiesVector);
		}
		/// <summary>
		/// Calculates the summation of ranks of the data given the substantial difference.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="SubDiff">a <code>double</code></param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Mann_Whitney_Large_Wstat(int n, double[] aoc_data, int m, double[] back_data, double SubDiff)
        {
			int i, j, l;
			int ntotal = n + m;
			double R;
			double sum;
			double[] both = new double[ntotal];
			double[] t = new double[ntotal];
			double[] rank = new double[ntotal];
			double ties;
			for (i = 0; i < n; i++)
            {
				if (double.IsNaN(aoc_data[i]))
                {
					return double.NaN;
                }
				t[i] = aoc_data[i];
				both[i] = 1.0;
            }
			for (i = 0, j = n; i < m; i++, j++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				t[j] = back_data[i] + SubDiff;
				both[j] = 0.0;
            }
			Sort.dualsort(0, ntotal - 1, t, both);
			for (i = 0; i < ntotal; i++)
            {
				rank[i]= i + 1;
            }
			// This repeats the tie averaging inline without building a ties vector; it matches
			// Adjust_For_Ties on the ranks.
			for (i = 0; i < ntotal; i++)
            {
				if (i > 0 && t[i - 1] == t[i])
                {
					sum = rank[i - 1];
					j = i - 1;
					ties = 1;
					while (i < ntotal && t[i - 1] == t[i])
                    {
						ties = ties + 1;
						sum = sum + rank[i];
						i = i + 1;
                    }
					for (l = j; l < i; l++)
                    {
						rank[l] = sum / ties;
                    }
                }
            }
			R = 0.0;
			for (i = 0; i < ntotal; i++)
            {
				R = R + both[i] * rank[i];
            }
			return R;
		}
		/// <summary>
		/// Calculates whether to reject or accept the H0 for Gehan's test.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="aoc_detects">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="back_detects">an array of <code>double[]</code> values</param>
		/// <param name="ConfCoef">a <code>double</code> value</param>
		/// <returns>a <code>boolean</code></returns>
        public static bool do_Gehan_Form_1_Test(int n, double[] aoc_data, double[] aoc_detects, int m, double[] back_data, double[] back_detects, double ConfCoef)
        {
			double test = 0.0;
			double crit = 0.0;
			double alpha = 1.0 - ConfCoef;
			test = calc_Gehan_Statistic(n, aoc_data, aoc_detects, m, back_data, back_detects);
			if (double.IsNaN(test))
            {
				return false;
            }
			// The rule matches the WMW large Form_1: reject when Z is above the upper-tail alpha
			// quantile.
			crit = Calc.Normal_Quantile(alpha);
			if (double.IsNaN(crit))
            {
				return false;
            }
			return (test > crit);
		}
		/// <summary>
		/// Calculates whether to reject or accept the H0 for Gehan's test.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="aoc_detects">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="back_detects">an array of <code>double[]</code> values</param>
		/// <param name="ConfCoef">a <code>double</code> value</param>
		/// <returns>a <code>boolean</code></returns>
		public static bool do_Gehan_Form_2_Test(int n, double[] aoc_data, double[] aoc_detects, int m, double[] back_data, double[] back_detects, double ConfCoef)
		{
			double test = 0.0;
			double crit = 0.0;
			test = calc_Gehan_Statistic(n, aoc_data, aoc_detects, m, back_data, back_detects);
			if (double.IsNaN(test))
			{
				return false;
			}
			crit = Calc.Normal_Quantile(ConfCoef);
			if (double.IsNaN(crit))
			{
				return false;
			}
			return (test < crit);
		}
		/// <summary>
		/// Calculates whether to reject or accept the H0 for Gehan's test.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="aoc_detects">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="back_detects">an array of <code>double[]</code> values</param>
		/// <param name="ConfCoef">a <code>double</code> value</param>
		/// <param name="SubDiff">a <code>double</code></param>
		/// <returns>a <code>boolean</code></returns>
		public static bool do_Gehan_Form_2_Test(int n, double[] aoc_data, double[] aoc_detects, int m, double[] back_data, double[] back_detects, double ConfCoef, double SubDiff)
		{
			double test = 0.0;
			double crit = 0.0;
			test = calc_Gehan_Statistic(n, aoc_data, aoc_detects, m, back_data, back_detects, SubDiff);
			if (double.IsNaN(test))
			{
				return false;
			}
			crit = Calc.Normal_Quantile(ConfCoef);
			if (double.IsNaN(crit))
			{
				return false;
			}
			return (test < crit);
		}
		/// <summary>
		/// Calculates whether to reject or accept the H0 for Gehan's test.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="aoc_detects">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="back_detects">an array of <code>double[]</code> values</param>
		/// <param name="ConfCoef">a <code>double</code> value</param>
		/// <returns>a <code>boolean</code></returns>
		public static bool do_Gehan_2_Sided_Test(int n, double[] aoc_data, double[] aoc_detects, int m, double[] back_data, double[] back_detects, double ConfCoef)
        {
			double test = 0.0;
			double crit = 0.0;
			double alpha = (1.0 - ConfCoef) / 2.0;
			test = calc_Gehan_Statistic(n, aoc_data, aoc_detects, m, back_data, back_detects);
			if (double.IsNaN(test))
            {
				return false;
            }
			crit = Calc.Normal_Quantile(alpha);
			if (double.IsNaN(crit))
            {
				return false;
            }
			// This returns true when the test lies strictly between the bounds, meaning do not
			// reject. That is the opposite sense of the one-sided methods, and it pairs with the
			// two-sided strings that read true as "Do Not Reject".
			return (test < crit) && (test > -crit);
		}
		/// <summary>
		/// Calculates whether to reject or accept the H0 for the pooled two sample t test given the substantial difference.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="SubDiff">a <code>double</code></param>
		/// <param name="ConfCoef">a <code>double</code> value</param>
		/// <returns>a <code>boolean</code></returns>
		public static bool do_Pooled_Two_Sample_T_Test_Form_2_Test(int n, double[] aoc_data, int m, double[] back_data, double SubDiff, double ConfCoef)
        {
			double test, crit;
			crit = calc_Pooled_Two_Sample_Critical_Value(n, m, ConfCoef);
			if (double.IsNaN(crit))
            {
				return false;
			}
			test = calc_Pooled_Two_Sample_T_Test_Value(n, aoc_data, m, back_data, SubDiff);
			if (double.IsNaN(test))
            {
				return false;
            }
			return (test <= -crit);
		}
		/// <summary>
		/// Calculates the pooled two sample t test given the substantial difference.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code></param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="SubDiff">a <code>double</code></param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Pooled_Two_Sample_T_Test_Value(int n, double[] aoc_data, int m, double[] back_data, double SubDiff)
        {
			int i;
			double Xbar, Ybar, pooled_ss, var_numerator, var_denominator;
			double[] both = new double[m];
			for (i = 0; i < m; i++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				both[i] = back_data[i] + SubDiff;
            }
			Xbar = GStat.calc_Mean(n, aoc_data);
			Ybar = GStat.calc_Mean(m, both);
			double Xvar = GStat.calc_Variance(n, Xbar, aoc_data);
			double Yvar = GStat.calc_Variance(m, Ybar, both);
			// This is the pooled sum of squares (n-1)s1^2 + (m-1)s2^2.
			pooled_ss = ((n - 1) * Xvar) + ((m - 1) * Yvar);
			var_numerator = (n + m) * pooled_ss;
			var_denominator = (double)(n * m) * (double)(n + m - 2);
			// The denominator equals sqrt(sp^2 (1/n + 1/m)), rewritten as (n+m)SS / (nm(n+m-2)).
			return ((Xbar - Ybar) / Math.Sqrt(var_numerator / var_denominator));
		}
		/// <summary>
		/// Calculates the Satterthwaite's test given the substantial difference.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code></param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="SubDiff">a <code>double</code></param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Satterthwaite_Test_Value(int n, double[] aoc_data, int m, double[] back_data, double SubDiff)
        {
			int i;
			double Xbar, Ybar, Xvar, Yvar, difference, denominator;
			double[] both = new double[m];
			for (i = 0; i < m; i++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				both[i] = back_data[i] + SubDiff;
            }
			Xbar = GStat.calc_Mean(n, aoc_data);
			Ybar = GStat.calc_Mean(m, both);
			Xvar = GStat.calc_Variance(n, Xbar, aoc_data);
			Yvar = GStat.calc_Variance(m, Ybar, both);
			difference = Xbar - Ybar;
			denominator = Math.Sqrt((Xvar / n) + (Yvar / m));
			return difference / denominator;
		}
		/// <summary>
		/// Calculates the Satterthwaite's test given the substantial difference.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code></param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="ConfCoef">a <code>double</code></param>
		/// <param name="SubDiff">a <code>double</code></param>
		/// <returns>a <code>boolean</code></returns>
		public static bool do_Satterthwaite_Form_2_Test(int n, double[] aoc_data, int m, double[] back_data, double SubDiff, double ConfCoef)
        {
			double test, crit;
			// The critical value's df comes from the unshifted background. A shift does not change
			// variances, so this matches.
			crit = calc_Two_Sample_Critical_Value(n, aoc_data, m, back_data, ConfCoef);
			if (double.IsNaN(crit))
            {
				return false;
            }
			test = calc_Satterthwaite_Test_Value(n, aoc_data, m, back_data, SubDiff);
			if (double.IsNaN(test))
            {
				return false;
            }
			return (test <= -crit);
		}
		/// <summary>
		/// Calculates the pooled variance for two vectors of data.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code></param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Pooled_Variance(int n, double[] aoc_data, int m, double[] back_data)
        {
			double Xbar = GStat.calc_Mean(n, aoc_data);
			double Ybar = GStat.calc_Mean(m, back_data);
			double Xvar = GStat.calc_Variance(n, Xbar, aoc_data);
			double Yvar = GStat.calc_Variance(m, Ybar, back_data);
			double var = (((n - 1) * Xvar) + ((m - 1) * Yvar));
			double denom = (m + n - 2);
			return var / denom;
		}
		/// <summary>
		/// Calculates the pooled two sample t test.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code></param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Pooled_T_Test_Value(int n, double[] aoc_data, int m, double[] back_data)
        {
			double Xbar, Ybar, Xvar, Yvar, t1, t2, Top, Bottom;
			Xbar = GStat.calc_Mean(n, aoc_data);
			Ybar = GStat.calc_Mean(m, back_data);
			Xvar = GStat.calc_Variance(n, Xbar, aoc_data);
			Yvar = GStat.calc_Variance(m, Ybar, back_data);
			t1 = (n - 1) * Xvar;
			t2 = (m - 1) * Yvar;
			Top = (Xbar - Ybar);
			// This is the same pooled standard error as calc_Pooled_Two_Sample_T_Test_Value, with
			// doubles throughout.
			Bottom = Math.Sqrt((((double)n + m) * (t1 + t2)) / ((double)n * m * (n + m - 2)));
			return Top / Bottom;
		}
		/// <summary>
		/// Calculates the unpooled two sample t test value, the same value as calc_Satterthwaite_Test_Value.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code></param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Unpooled_T_Test_Value(int n, double[] aoc_data, int m, double[] back_data)
        {
			double Xbar, Ybar, Xvar, Yvar, topper, bottomer, answer;
			Xbar = GStat.calc_Mean(n, aoc_data);
			Ybar = GStat.calc_Mean(m, back_data);
			Xvar = GStat.calc_Variance(n, Xbar, aoc_data);
			Yvar = GStat.calc_Variance(m, Ybar, back_data);
			topper = Xbar - Ybar;
			bottomer = Math.Sqrt((Xvar / n) + (Yvar / m));
			answer = topper / bottomer;
			return answer;
        }
		/// <summary>
		/// Calculates the Gehan test.
		///
		/// Let data1 = X_1 up to X_n, and let data2 = Y_1 up to Y_m.
		/// Let data = X_1, ... , X_n, Y_1, ... , Y_m.
		/// Let aoc = 1 for X_1, ... , X_n, and 0 for Y_1, ... ,Y_m.
		/// The combined data are sorted together with their detects and
		/// group codes, and the Gehan statistic is returned.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="aoc_detects">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code></param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="back_detects">an array of <code>double[]</code> values</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Gehan_Statistic(int n, double[] aoc_data, double[] aoc_detects, int m, double[] back_data, double[] back_detects)
        {
			int i, count_total = 0;
			int ntotal = n + m;
			double[] all_data = new double[ntotal];
			double[] all_detects = new double[ntotal];
			double[] aoc = new double[ntotal];
			for (i = 0; i < n; i++)
            {
				if (double.IsNaN(aoc_data[i]))
                {
					return double.NaN;
                }
				all_data[i] = aoc_data[i];
				if (double.IsNaN(aoc_detects[i]))
                {
					return double.NaN;
                }
				all_detects[i] = aoc_detects[i];
				aoc[i] = 1.0;
            }
			for (i = 0, count_total = n; i < m; i++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				all_data[count_total] = back_data[i];
				if (double.IsNaN(back_detects[i]))
                {
					return double.NaN;
                }
				all_detects[count_total] = back_detects[i];
				aoc[count_total] = 0.0;
				count_total++;
            }
			// The Navy vector is computed from the combined detects. Sorting and scoring use it,
			// not the raw flags.
			double[] NavyDetects = MatVec.get_Navy_Non_Detect_Vector(ntotal, all_detects);
			// GehanSort reorders values, detect flags and group codes together, so each score
			// stays tied to its group.
			Sort.GehanSort(0, ntotal - 1, all_data, NavyDetects, aoc);
			// mn = n*m enters the variance, and 1.0 is the group code that marks site values.
			return calc_Gehan_Statistic(ntotal, n * m, 1.0, all_data, NavyDetects, aoc);
		}
		/// <summary>
		/// Calculates the pooled two sample t test.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code></param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Pooled_Two_Sample_T_Test_Value(int n, double[] aoc_data, int m, double[] back_data)
        {
			double xbarMinusYbar, Xbar, Ybar, Xvar, Yvar, v_term, var_numerator, var_denominator;
			Xbar = GStat.calc_Mean(n, aoc_data);
			Ybar = GStat.calc_Mean(m, back_data);
			Xvar = GStat.calc_Variance(n, Xbar, aoc_data);
			Yvar = GStat.calc_Variance(m, Ybar, back_data);
			xbarMinusYbar = Xbar - Ybar;
			v_term = ((n - 1) * Xvar) + ((m - 1) * Yvar);
			var_numerator = (n + m) * v_term;
			// The n*m product is cast after int multiplication, so it can overflow for very large
			// samples.
			var_denominator = (double)(n * m) * (double)(n + m - 2);
			return xbarMinusYbar / Math.Sqrt(var_numerator / var_denominator);
		}
		/// <summary>
		/// Calculates the Gehan initial matrix and from that the Gehan test statistic.
		/// </summary>
		/// <param name="N">an <code>integer</code></param>
		/// <param name="mn">an <code>integer</code></param>
		/// <param name="aoc">a <code>double[]</code> value</param>
		/// <param name="data">an array of <code>double[]</code> values</param>
		/// <param name="NavyDetects">an array of <code>double[]</code> values</param>
		/// <param name="group">an array of <code>double[]</code> values</param>
		/// <returns>a <code>double</code></returns>
		private static double calc_Gehan_Statistic(int N, int mn, double aoc, double[] data, double[] NavyDetects, double[] group) /* Returns Gehan statistic */
        {
			int i, detect_total = 0, i_nodtrt = 0, i_nodcnt = 0;
			int i_cumdtrt;
			int[] nodtrt = new int[N];
			int[] cumdtrt = new int[N];
			int[] cumnodc = new int[N];
			int[] detect = new int[N];
			int[] is_site = new int[N];
			double R_uppercase;
			double S_uppercase;
			double score_sd;
			double[] score = new double[N];
			double[] stemp = new double[N];
			for (i = 0; i < N; i++)
            {
				is_site[i] = 0;
				// is_site marks site members (group equal to aoc). Only their scores add to S.
				if (group[i] == aoc)
                {
					is_site[i]= 1;
                }
				detect[i]= (int)NavyDetects[i];
				nodtrt[i]= detect[i];
				detect_total = detect_total + detect[i];
            }
			// i_cumdtrt holds the total count of detects for the whole pass.
			i_cumdtrt = detect_total;
			for (i = 0; i < N; i++)
            {
				if (detect[i] == 1.0)
                {
					i_nodtrt = i_nodtrt + 1;
                }
				else
                {
					i_nodcnt = i_nodcnt + 1;
                }
				cumdtrt[i] = i_nodtrt;
				cumnodc[i] = i_nodcnt;
				if (detect[i] == 1.0)
                {
					// A detect's score averages its position among the ordered ranks with the
					// count of non-detects so far.
					stemp[i] = ((i_cumdtrt + 1) + i_nodcnt) / 2.0;
                }
				else
                {
					// A non-detect's score adds the non-detects seen so far to the average of
					// total detects and detects seen so far.
					stemp[i] = i_nodcnt + ((i_cumdtrt + i_nodtrt) / 2.0);
                }
            }
			for (i = 0; i < N; i++)
            {
				// Scores are centred as 2s - (N+1), so a middling observation scores near 0.
				score[i] = (2.0 * stemp[i]) - ((double) (N + 1));
			}
			R_uppercase = 0.0;
			for (i = 0; i < N; i++)
            {
				R_uppercase = R_uppercase + (is_site[i] * score[i]);
            }
			S_uppercase = R_uppercase;
			R_uppercase = 0.0;
			for (i = 0; i < N; i++)
            {
				R_uppercase = R_uppercase + Math.Pow(score[i], 2.0);
            }
			// This is the permutation variance mn * sum(score^2) / (N(N-1)). The result is S over
			// its standard deviation, about standard normal.
			score_sd = Math.Sqrt(((double)mn * R_uppercase) / ((double)N * (N - 1.0)));
			return (S_uppercase / score_sd);
		}
		/// <summary>
		/// Calculates the Gehan initial matrix and from that the Gehan test statistic.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="aoc_detects">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code></param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="back_detects">an array of <code>double[]</code> values</param>
		/// <param name="SubDiff">a <code>double[]</code></param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Gehan_Statistic(int n, double[] aoc_data, double[] aoc_detects, int m, double[] back_data, double[] back_detects, double SubDiff)
        {
			int i;
			double[] backdata = new double[m];
			for (i = 0; i < m; i++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				// Only detected background values are shifted; censored limits keep their place.
				if (back_detects[i] == 1.0)
                {
					backdata[i] = back_data[i] + SubDiff;
                }
				else
                {
					backdata[i] = back_data[i];
                }
            }
			return calc_Gehan_Statistic(n, aoc_data, aoc_detects, m, backdata, back_detects);
		}
		/// <summary>
		/// Calculates the Gehan initial matrix and from that the Gehan test statistic.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="aoc_detects">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code></param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="back_detects">an array of <code>double[]</code> values</param>
		/// <param name="SubDiff">a <code>double[]</code></param>
		/// <returns>a <code>double</code></returns>
		public static double _calc_Gehan_Statistic(int n, double[] aoc_data, double[] aoc_detects, int m, double[] back_data, double[] back_detects, double SubDiff)
        {
			int i, count_total = 0;
			int ntotal = n + m;
			double[] all_data = new double[ntotal];
			double[] all_detects = new double[ntotal];
			double[] aoc = new double[ntotal];
			double[] adjusted_backdata = new double[m];
			for (i = 0; i < m; i++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				// This variant shifts every background value, detects included.
				adjusted_backdata[i] = back_data[i] + SubDiff;
            }
			for (i = 0; i < n; i++)
            {
				if (double.IsNaN(aoc_data[i]))
                {
					return double.NaN;
                }
				all_data[i] = aoc_data[i];
				if (double.IsNaN(aoc_detects[i]))
                {
					return double.NaN;
                }
				all_detects[i] = aoc_detects[i];
				aoc[i] = 1.0;
            }
			for (i = 0, count_total = n; i < m; i++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return double.NaN;
                }
				all_data[count_total] = adjusted_backdata[i];
				if (double.IsNaN(back_detects[i]))
                {
					return double.NaN;
                }
				all_detects[count_total] = back_detects[i];
				aoc[count_total] = 0.0;
				count_total++;
            }
			// This variant sorts on the raw detect flags, while calc_Gehan_Statistic uses the Navy
			// vector, so the two can give different results.
			Sort.GehanSort(0, ntotal - 1, all_data, all_detects, aoc);
			return calc_Gehan_Statistic(ntotal, n * m, 1.0, all_data, all_detects, aoc);
		}
		/// <summary>
		/// Calculates the form 1 critical value for one sample student t test.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="ConfCoef">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Student_t_One_Sample_Critical_Value_Form1(int n, double ConfCoef)
        {
			double retVal, df, central;
			if (n < 2)
            {
				return double.NaN;
            }
			// The one-sided cutoff needs ConfCoef strictly between 0.5 and 1.
			if (ConfCoef <= 0.5 || ConfCoef >= 1.0)
            {
				return double.NaN;
            }
			// The one-sided level is turned into central coverage. 0.95 becomes 0.90, giving the
			// one-sided 95% t quantile.
			central = 1.0 - (2.0 * (1.0 - ConfCoef));
			df = n - 1;
			retVal = Calc.Generic_T_Cutoff(central, df);
			return retVal;
		}
		/// <summary>
		/// Calculates the form 2 critical value for one sample student t test.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="ConfCoef">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Student_t_One_Sample_Critical_Value_Form2(int n, double ConfCoef)
        {
			double retVal, df, central;
			if (n < 2)
            {
				return double.NaN;
            }
			if (ConfCoef <= 0.5 || ConfCoef >= 1.0)
            {
				return double.NaN;
            }
			central = 1.0 - (2.0 * (1.0 - ConfCoef));
			df = n - 1;
			retVal = Calc.Generic_T_Cutoff(central, df);
			// Negated for the lower-tail form.
			return -(retVal);
		}
		/// <summary>
		/// Calculates the two sided critical values for one sample student t test.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="ConfCoef">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Student_t_One_Sample_Critical_Value_2_Sided(int n, double ConfCoef)
        {
			double itop;
			if (n < 2)
            {
				return double.NaN;
            }
			if (ConfCoef <= 0.5 || ConfCoef >= 1.0)
            {
				return double.NaN;
            }
			itop = (1.0 - ConfCoef) / 2;
			// 1 - 2 * (alpha/2) is just ConfCoef, so the cutoff is the two-sided t quantile. For
			// 0.95 with df 9 it is about 2.26.
			return Calc.Generic_T_Cutoff(1.0 - (2.0 * (itop)), n - 1);
		}
		/// <summary>
		/// Calculates the t test value given the input data and the ComLimit.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="CompLimit">a <code>double</code> that is the ComLimit</param>
		/// <param name="data">an array of <code>double[]</code> values</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Student_t_One_Sample_tCalc(int n, double CompLimit, double[] data)
        {
			double tcalc;
			double mean = GStat.calc_Mean(n, data);
			double std = GStat.calc_Standard_Deviation(n, mean, data);
			// This is the standard error s/sqrt(n). A constant sample gives zero here and an
			// infinite or NaN t.
			double denom = std / (Math.Sqrt(((double)n)));
			tcalc = (mean - CompLimit) / denom;
			return tcalc;
		}
		/// <summary>
		/// Calculates the t test value given the input data and the completeness limit and subtracting the substantial difference.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="CompLimit">a <code>double</code> that is the ComLimit</param>
		/// <param name="SubDiff">a <code>double</code></param>
		/// <param name="data">an array of <code>double[]</code> values</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Student_t_One_Sample_tCalc(int n, double CompLimit, double SubDiff, double[] data)
        {
			double tcalc;
			double mean = GStat.calc_Mean(n, data);
			double std = GStat.calc_Standard_Deviation(n, mean, data);
			double denom = std / (Math.Sqrt(((double)n)));
			// The null mean is shifted by SubDiff, testing the mean against CompLimit + SubDiff.
			tcalc = (mean - CompLimit - SubDiff) / denom;
			return tcalc;
		}
		/// <summary>
		/// Calculates the form 1 P Value given the area, the degrees of freedom, and the test name.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="area">a <code>double[]</code> values</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Student_t_One_Sample_P_Value_Form1(int n, double area)
        {
			// df is n - 1, so n = 1 gives df 0 and NaN. The df NaN check cannot trigger, since an
			// int-based df is never NaN.
			double df = (double)(n - 1);
			double a, b, xc, bt;
			if (double.IsNaN(area))
            {
				return double.NaN;
            }
			if (double.IsNaN(df))
            {
				return double.NaN;
            }
			if (df <= 0)
            {
				return double.NaN;
            }
			xc = df / (df + (area * area));
			a = df / 2.0;
			b = 0.5;
			bt = Calc.Gamma_Log(a) + Calc.Gamma_Log(b) - Calc.Gamma_Log(a + b);
			// This gives the upper-tail probability P(T > t), the same rule as
			// calc_T_Distribution_P_Value_Form_1.
			if (area < 0.0)
            {
				return ((1.0) - (Calc.Incm_Beta(xc, a, b, bt) / 2.0));
            }
			else
            {
				return Calc.Incm_Beta(xc, a, b, bt) / 2.0;
            }
		}
		/// <summary>
		/// Calculates the form 2 P Value given the area, the degrees of freedom, and the test name.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="area">a <code>double[]</code> values</param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Student_t_One_Sample_P_Value_Form2(int n, double area)
        {
			double df = (double)(n - 1);
			double a, b, xc, bt;
			if (double.IsNaN(area))
            {
				return double.NaN;
            }
			if (double.IsNaN(df))
            {
				return double.NaN;
            }
			if (df <= 0)
            {
				return double.NaN;
            }
			xc = df / (df + (area * area));
			a = df / 2.0;
			b = 0.5;
			bt = Calc.Gamma_Log(a) + Calc.Gamma_Log(b) - Calc.Gamma_Log(a + b);
			// This gives the lower-tail probability P(T < t).
			if (area < 0.0)
            {
				return (Calc.Incm_Beta(xc, a, b, bt) / 2.0);
            }
			else
			{
				return ((1.0) - (Calc.Incm_Beta(xc, a, b, bt) / 2.0));
			}
		}
		/// <summary>
		/// Calculates the two sided P Value given the area, the degrees of freedom, and the test name.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="area">a <code>double[]</code> values</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Student_t_One_Sample_P_Value_2_Sided(int n, double area)
        {
			double df = (double)(n - 1);
			double a, b, xc, bt;
			// The absolute value is taken before the NaN check. Math.Abs keeps NaN, so the check
			// still works.
			area = Math.Abs(area);
			if (double.IsNaN(area))
            {
				return double.NaN;
            }
			if (double.IsNaN(df))
            {
				return double.NaN;
            }
			if (df <= 0)
            {
				return double.NaN;
            }
			xc = df / (df + (area * area));
			a = df / 2.0;
			b = 0.5;
			bt = Calc.Gamma_Log(a) + Calc.Gamma_Log(b) - Calc.Gamma_Log(a + b);
			return (2.0) * (Calc.Incm_Beta(xc, a, b, bt) / 2.0);
		}
		/// <summary>
		/// Calculates the one sample upper tolerance limit given the Proportion, the Confidence Coefficient, and the data.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="Proportion">a <code>double</code></param>
		/// <param name="ConfCoef">a <code>double</code></param>
		/// <param name="data">an array of <code>double[]</code> from which to calculate some statistics</param>
		/// <returns>a <code>double</code> that is the tolerance limit</returns>
		public static double calc_One_Sample_Upper_Tolerance_Limit(int n, double Proportion, double ConfCoef, double[] data)
        {
			double z1, z2, a, b, K2;
			// z1 is the upper-tail quantile at 1 - ConfCoef. Only its square is used, so the sign
			// does not matter.
			z1 = Calc.Normal_Quantile(1.0 - ConfCoef);
			z2 = Calc.Normal_Quantile(1.0 - Proportion);
			double mean = GStat.calc_Mean(n, data);
			double stddev = GStat.calc_Standard_Deviation(n, mean, data);
			// These terms form the normal approximation to the one-sided tolerance factor: a = 1 -
			// z1^2/(2(n-1)) and b = z2^2 - z1^2/n.
			a = 1 - ((z1 * z1) / (2.0 * (n - 1)));
			b = (z2 * z2) - ((z1 * z1) / (n));
			// K2 is (z2 + sqrt(z2^2 - a*b)) / a. z2 here is the upper-tail quantile at
			// 1 - Proportion, which is positive for proportions above 0.5. A negative sqrt
			// argument or a = 0 gives NaN or an infinite value.
			K2 = (z2 + Math.Sqrt((z2 * z2) - (a * b))) / a;
			return mean + (K2 * stddev);
		}
		/// <summary>
		/// Calculates the one sample lower tolerance limit given the proportion, the confidence coefficient, and the data.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="Proportion">a <code>double</code></param>
		/// <param name="ConfCoef">a <code>double</code></param>
		/// <param name="data">an array of <code>double[]</code> from which to calculate some statistics</param>
		/// <returns>a <code>double</code> that is the tolerance limit</returns>
		public static double calc_One_Sample_Lower_Tolerance_Limit(int n, double Proportion, double ConfCoef, double[] data)
        {
			double z1, z2, a, b, K2;
			z1 = Calc.Normal_Quantile(1.0 - ConfCoef);
			z2 = Calc.Normal_Quantile(1.0 - Proportion);
			double mean = GStat.calc_Mean(n, data);
			double stddev = GStat.calc_Standard_Deviation(n, mean, data);
			a = 1 - ((z1 * z1) / (2.0 * (n - 1)));
			b = (z2 * z2) - ((z1 * z1) / (n));
			K2 = (z2 + Math.Sqrt((z2 * z2) - (a * b))) / a;
			// The lower limit uses the same K2 subtracted, so the two limits are symmetric about
			// the mean.
			return mean - (K2 * stddev);
		}
		/// <summary>
		/// Determines if the data passes the requirements for the Hypothesis testing. 
		/// 
		/// data is x and the reference value is x_0 
        /// 
        /// Returns true if data is not center censored about x_0.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="CompLimit">a <code>double</code></param>
		/// <param name="data">an array of <code>double[]</code> containing the data</param>
		/// <param name="detects">an array of <code>double[]</code> containing the detection limits.</param>
		/// <returns>a <code>boolean</code></returns>
		public static bool is_Valid_Hypothesis_Test_Dataset(int n, double CompLimit, double[] data, double[] detects)
        {
			double maxND = NDStat.calc_Maximum_Nondetect(n, data, detects);
			// The comparison limit must lie strictly above every non-detect. If NDStat returns NaN
			// the comparison is false.
			return CompLimit > maxND;
		}
		/// <summary>
		/// Determines if the data passes the requirements for the Hypothesis testing.
		///
		///  Returns true if data is not center (or right) censored.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="CompLimit">a <code>double</code></param>
		/// <param name="aocData">an array of <code>double[]</code> containing the data</param>
		/// <param name="aocDetects">an array of <code>double[]</code> containing the detection limits.</param>
		/// <param name="m">an <code>integer</code></param>
		/// <param name="backData">an array of <code>double[]</code> containing the data</param>
		/// <param name="backDetects">an array of <code>double[]</code> containing the detection limits.</param>
		/// <returns>a <code>boolean</code></returns>
		public static bool is_Valid_Hypothesis_Test_Dataset(int n, double CompLimit, double[] aocData, double[] aocDetects, int m, double[] backData, double[] backDetects)
        {
			double site_max = NDStat.calc_Maximum_Nondetect(n, aocData, aocDetects);
			double back_max = NDStat.calc_Maximum_Nondetect(m, backData, backDetects);
			// Both samples must have all non-detects strictly below CompLimit.
			return CompLimit > site_max && CompLimit > back_max;
		}
		/// <summary>
		/// Calculates the k for the Quantile test given the sample sizes and the confidence coefficient.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="m">an <code>integer</code></param>
        /// <param name="ConfCoef">a <code>double</code></param>
		/// <returns>an <code>integer</code></returns>
        public static int calc_Quantile_K_Value(int n, int m, double ConfCoef)
        {
			// Only 0.90, 0.95 and 0.99 match exactly. Any other level returns 0, which callers
			// must treat as no k.
			if (ConfCoef == 0.9)
            {
				return TBL.get_Quantile_K_10(n, m);
            }
			if (ConfCoef == 0.95)
            {
				return TBL.get_Quantile_K_05(n, m);
            }
			if (ConfCoef == 0.99)
            {
				return TBL.get_Quantile_K_01(n, m);
            }
			return 0;
		}
		/// <summary>
		/// Calculates the r for the Quantile test given the sample sizes and the confidence coefficient.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="m">an <code>integer</code></param>
		/// <param name="ConfCoef">a <code>double</code></param>
		/// <returns>an <code>integer</code></returns>
		public static int calc_Quantile_R_Value(int n, int m, double ConfCoef)
        {
			if (ConfCoef == 0.9)
            {
				return TBL.get_Quantile_R_10(n, m);
            }
			if (ConfCoef == 0.95)
            {
				return TBL.get_Quantile_R_05(n, m);
            }
			if (ConfCoef == 0.99)
            {
				return TBL.get_Quantile_R_01(n, m);
            }
			return 0;
		}
		/// <summary>
		/// Calculates the new k for the Quantile test given the sample sizes.
		/// </summary>
		/// <param name="k">an <code>integer</code></param>
		/// <param name="r">an <code>integer</code></param>
		/// <param name="new_r">an <code>integer</code></param>
		/// <returns>an <code>integer</code></returns>
        public static int calc_Quantile_Adjusted_K_Value(int k, int r, int new_r)
        {
			// k moves with r, keeping k - r fixed. For k = 4, r = 6 and new_r = 8 it gives 6.
			return k + (new_r - r);
        }
		/// <summary>
		/// Calculates the alpha for the Quantile test given the sample sizes and the confidence coefficient.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="m">an <code>integer</code></param>
		/// <param name="ConfCoef">a <code>double</code></param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Quantile_Alpha_Value(int n, int m, double ConfCoef)
        {
			if (ConfCoef == 0.9)
            {
				return TBL.get_Quantile_Alpha_10(n, m);
            }
			if (ConfCoef == 0.95)
            {
				return TBL.get_Quantile_Alpha_05(n, m);
            }
			if (ConfCoef == 0.99)
            {
				return TBL.get_Quantile_Alpha_01(n, m);
            }
			// An unsupported level gives alpha 0.0.
			return 0.0;
		}
		/// <summary>
		/// Calculates the P value for the Quantile test given the sample sizes.
		/// </summary>
		/// <param name="r">an <code>integer</code></param>
		/// <param name="k">an <code>integer</code></param>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="m">an <code>integer</code></param>
		/// <returns>a <code>double</code></returns>
        public static double calc_Quantile_P_Value(int r, int k, int n, int m)
        {
			int top, bottom, i;
			double left, right, bottomnum, choose_r_i, big_r, sigma_r, z;
			double rv;
			// Above r = 20 a normal approximation with a 0.5 continuity correction replaces the
			// exact sum.
			if (r > 20)
            {
				// The mean count of site values among the r largest is nr/(n+m), and the
				// hypergeometric variance is nmr(N-r)/(N^2(N-1)).
				big_r = (double)(n * r) / (double)(m + n);
				left = ((double)n * m * r * (m + n - r));
				right = ((double)(m + n) * (m + n) * (m + n - 1));
				sigma_r = Math.Sqrt(left / right);
				z = ((double)k - (0.5) - big_r) / sigma_r;
				// Upper tail P(K >= k), as the exact branch below.
				return 1.0 - Calc.Normal_CDF(z);
            }
			else
            {
				// With r == k this is the single exact term C(N-r, n-k) C(r, k) / C(N, n).
				if (r == k)
                {
					top = n + m - r;
					bottom = n - k;
					left = calc_A_Choose_B(top, bottom);
					top = r;
					bottom = k;
					right = calc_A_Choose_B(top, bottom);
					top = m + n;
					bottom = n;
					bottomnum = calc_A_Choose_B(top, bottom);
					rv = left * right / bottomnum;
					return rv;
                }
				else
                {
					left = 0.0;
					top = m + n;
					bottom = n;
					bottomnum = calc_A_Choose_B(top, bottom);
					// This sums the hypergeometric tail P(at least k of the r largest are site
					// values).
					for (i = k; i <= r; i++)
                    {
						top = n + m - r;
						bottom = n - i;
						right = calc_A_Choose_B(top, bottom);
						top = r;
						bottom = i;
						choose_r_i = calc_A_Choose_B(top, bottom);
						left = left + (right * choose_r_i);
                    }
					return left / bottomnum;
				}
            }
        }
		/// <summary>
		/// Calculates the combination without replacement where the top value is <code>a</code> and the bottom value is <code>b</code>.
		/// </summary>
		/// <param name="a">an <code>integer</code></param>
		/// <param name="b">an <code>integer</code></param>
		/// <returns>a <code>double</code></returns>
		public static double calc_A_Choose_B(int a, int b)
        {
			int i;
			int c = a - b;
			double rv;
			double aVal = 1.0;
			double bVal = 1.0;
			double cVal = 1.0;
			// A b below 0 or above a has no combinations.
			if (b < 0 || b > a)
				return 0.0;
			// The full factorials are computed as doubles. They overflow to infinity past 170!,
			// giving infinity/infinity = NaN for large sizes.
			for (i = 1; i <= a; i++)
				aVal *= i;
			for (i = 1; i <= b; i++)
				bVal *= i;
			for (i = 1; i <= c; i++)
				cVal *= i;
			rv = aVal / (cVal * bVal);
			return rv;
		}
		/// <summary>
		/// Calculates the largest numbers of the combined site and background data.
		/// </summary>
		/// <param name="r">an <code>integer</code></param>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code></param>
		/// <param name="m">an <code>integer</code></param>
		/// <param name="back_data">an array of <code>double[]</code></param>
		/// <param name="largest">an array of <code>double[]</code></param>
		/// <param name="code">an array of <code>integer[]</code></param>
		/// <returns>an <code>integer</code></returns>
        public static int calc_Quantile_Largest(int r, int n, double[] aoc_data, int m, double[] back_data, out double[] largest, out int[] code)
        {
			int i, j;
			int ntotal = n + m;
			double[] t = new double[ntotal];
			double[] code1 = new double[ntotal];
			for (i = 0; i < n; i++)
            {
				if (double.IsNaN(aoc_data[i]))
                {
					code = null;
					largest = null;
					return -1;
                }
				t[i] = aoc_data[i];
				code1[i] = 1.0;
            }
			for (i = 0, j = n; i < m; i++, j++)
            {
				if (double.IsNaN(back_data[i]))
                {
					code = null;
					largest = null;
					return -1;
                }
				t[j] = back_data[i];
				code1[j] = 0.0;
            }
			Sort.dualsort(0, ntotal - 1, t, code1);
			// r is raised to at least 1 only when it is zero or negative by one step. A value of
			// -1 becomes 0 and the loop below still runs.
			if (r <= 0)
            {
				r++;
            }
			// r is widened while the value at the cut ties the one below it, so tied values are
			// never split across the boundary.
			for (i = ntotal - r; i > 0; i--)
            {
				if (t[i] != t[i - 1])
                {
					break;
                }
				r++;
            }
			largest = new double[r];
			code = new int[r];
			j = 0;
			// The largest values are copied in descending order, with their group codes (1 =
			// site).
			for (i = ntotal - 1; i >= ntotal - r; i--)
            {
				largest[j] = t[i];
				code[j] = (int) code1[i];
				j++;
            }
			return r;
		}
		/// <summary>
		/// Calculates how many values of the largest array come from the site data.
		/// </summary>
		/// <param name="r">an <code>integer</code></param>
		/// <param name="code">an array of <code>integer[]</code></param>
		/// <param name="largest">an array of <code>double[]</code></param>
		/// <returns>an <code>integer</code></returns>
		public static int calc_Quantile_Site_Observations_in_R(int r, int[] code, double[] largest)
        {
			int count = 0;
			for (int i = 0; i < r; i++)
            {
				if (code[i] == 1)
                {
					count++;
                }
            }
			return count;
        }
		/// <summary>
		/// Calculates the c value.
		/// The c value is equal to (n+m) - lowestInteger[(n+m-1)B1] -1.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="m">an <code>integer</code></param>
		/// <param name="B1">a <code>double</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code></param>
		/// <param name="back_data">an array of <code>double[]</code></param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Quantile_C_Value(int n, int m, double B1, double[] aoc_data, double[] back_data)
        {
			// For n = m = 10 and B1 = 0.8: 20 - floor(19 * 0.8) - 1 = 20 - 15 - 1 = 4. B1 is
			// assumed to lie in [0,1].
			return (n + m) - (int) Math.Floor((n + m - 1) * B1) - 1;
		}
        /// <summary>
        /// Gets the string that describes the result of the Simple One Sample Bootstrap test when the old manly stats method of calculation is known.
        /// </summary>
        /// <param name="Test_Result">a <code>boolean</code> that describes whether to reject or accept H0</param>
        /// <param name="ActionLevel">a <code>double</code> that is the Action Level</param>
        /// <returns>a <code>String</code></returns>
        public static string get_Form_1_SS_Bootstrap_String(bool Test_Result, double ActionLevel)
		{
			if (Test_Result == false)
            {
				return "Do Not Reject H0, Conclude Mean <= " + SForm.get_String(false, ActionLevel).Trim();
            }
			else
            {
				return "Reject H0, Conclude Mean > " + SForm.get_String(false, ActionLevel).Trim();
            }
        }
		/// <summary>
		/// Gets the string that describes the result of the Simple One Sample Bootstrap test when the old manly stats method of calculation is known.
		/// </summary>
		/// <param name="Test_Result">a <code>boolean</code> that describes whether to reject or accept H0</param>
		/// <param name="ActionLevel">a <code>double</code> that is the Action Level</param>
		/// <returns>a <code>String</code></returns>
        public static string get_Form_2_SS_Bootstrap_String(bool Test_Result, double ActionLevel)
		{
			if (Test_Result == false)
            {
				return "Do Not Reject H0, Conclude Mean >= " + SForm.get_String(false, ActionLevel).Trim();
            }
			else
            {
				return "Reject H0, Conclude Mean < " + SForm.get_String(false, ActionLevel).Trim();
            }
        }
		/// <summary>
		/// Gets the string that describes the result of the Simple One Sample Bootstrap two sided test when the old manly stats method of calculation is known.
		/// </summary>
		/// <param name="Test_Result">a <code>boolean</code> that describes whether to reject or accept H0</param>
		/// <param name="ActionLevel">a <code>double</code> that is the Action Level</param>
		/// <returns>a <code>String</code></returns>
		public static string get_2_Sided_SS_Bootstrap_String(bool Test_Result, double ActionLevel)
		{
			// For the two-sided texts true means "Do Not Reject". This is the opposite of
			// get_Form_1_String and get_Form_2_String, where true means reject.
			if (Test_Result == true)
            {
				return "Do Not Reject H0, Conclude Mean = " + SForm.get_String(false, ActionLevel).Trim();
            }
			else
            {
				return "Reject H0, Conclude Mean <> " + SForm.get_String(false, ActionLevel).Trim();
            }
        }
		/// <summary>
		/// Gets the string that describes the result of the form 1 Sample 1 and Sample 2 when the result is known.
		/// </summary>
		/// <param name="Test_Result">a <code>boolean</code> that describes whether to reject or accept H0</param>
		/// <returns>a <code>String</code></returns>
		public static string get_Form_1_Sample1_Sample2_String(bool Test_Result)
        {
			// Here true means "Do Not Reject", the opposite of get_Form_1_String.
			if (Test_Result == true)
            {
				return "Do Not Reject H0, Conclude Sample 1 <= Sample 2";
            }
			else
            {
				return "Reject H0, Conclude Sample 1 > Sample 2";
            }
        }
		/// <summary>
		/// Gets the string that describes the result of the form 2 Sample 1 and Sample 2 when the result is known.
		/// </summary>
		/// <param name="Test_Result">a <code>boolean</code> that describes whether to reject or accept H0</param>
		/// <returns>a <code>String</code></returns>
		public static string get_Form_2_Sample1_Sample2_String(bool Test_Result)
        {
			if (Test_Result == true)
            {
				return "Do Not Reject H0, Conclude Sample 1 >= Sample 2";
            }
			else
            {
				return "Reject H0, Conclude Sample 1 < Sample 2";
            }
        }
		/// <summary>
		/// Gets the string that describes the result of the form 2 Sample 1 and Sample 2 when the result is known and the substantial difference is known.
		/// </summary>
		/// <param name="Test_Result">a <code>boolean</code> that describes whether to reject or accept H0</param>
		/// <param name="SubDiff">a <code>double</code> that is the substantial difference</param>
		/// <returns>a <code>String</code></returns>
		public static string get_Form_2_Sample1_Sample2_String(bool Test_Result, double SubDiff)
        {
			if (Test_Result == true)
            {
				return "Do Not Reject H0, Conclude Sample 1 >= Sample 2 + " + SForm.get_String(false, SubDiff).Trim();
            }
			else
            {
				return "Reject H0, Conclude Sample 1 < Sample 2 + " + SForm.get_String(false, SubDiff).Trim();
            }
        }
		/// <summary>
		/// Gets the string that describes the result of the 2 sided Sample 1 and Sample 2 when the result is known.
		/// </summary>
		/// <param name="Test_Result">a <code>boolean</code> that describes whether to reject or accept H0</param>
		/// <returns>a <code>String</code></returns>
		public static string get_2_Sided_Sample1_Sample2_String(bool Test_Result)
        {
			if (Test_Result == true)
            {
				return "Do Not Reject H0, Conclude Sample 1 = Sample 2";
            }
			else
            {
				return "Reject H0, Conclude Sample 1 <> Sample 2";
            }
        }
		/// <summary>
		/// Two-sided conclusions under the names the reports call; true means the statistic lies
		/// inside the acceptance band, as for get_2_Sided_Sample1_Sample2_String.
		/// </summary>
		public static string get_2_Sided_String(bool Test_Result)
		{
			return get_2_Sided_Sample1_Sample2_String(Test_Result);
		}
		public static string get_Two_Sided_String(bool Test_Result)
		{
			return get_2_Sided_Sample1_Sample2_String(Test_Result);
		}
		public static string get_Gehan_2_Sided_String(bool Test_Result)
		{
			return get_2_Sided_Sample1_Sample2_String(Test_Result);
		}
		public static string get_Form_3_Sample1_Sample2_String(bool Test_Result)
		{
			return get_2_Sided_Sample1_Sample2_String(Test_Result);
		}
		public static string get_WMW_2_Sided_String(bool Test_Result)
		{
			return get_2_Sided_Sample1_Sample2_String(Test_Result);
		}
		/// <summary>
		/// Gets the string that describes the result of the form 1 test when the result is known.
		/// </summary>
		/// <param name="Test_Result">a <code>boolean</code> that describes whether to reject or accept H0</param>
		/// <returns>a <code>String</code></returns>
		public static string get_Form_1_String(bool Test_Result)
        {
			// Here true means reject.
			if (Test_Result == true)
            {
				return "Reject H0, Conclude Sample 1 > Sample 2";
            }
			else
            {
				return "Do Not Reject H0, Conclude Sample 1 <= Sample 2";
            }
        }
		/// <summary>
		/// Gets the string that describes the result of the form 2  test when the result is known.
		/// </summary>
		/// <param name="Test_Result">a <code>boolean</code> that describes whether to reject or accept H0</param>
		/// <returns>a <code>String</code></returns>
		public static string get_Form_2_String(bool Test_Result)
		{
			if (Test_Result == true)
			{
				return "Reject H0, Conclude Sample 1 < Sample 2";
			}
			else
			{
				return "Do Not Reject H0, Conclude Sample 1 >= Sample 2";
			}
		}
		/// <summary>
		/// Gets the string that describes the result of the 2 sided test when the result is known.
		/// </summary>
		/// <param name="Test_Result">a <code>boolean</code> that describes whether to reject or accept H0</param>
		/// <returns>a <code>String</code></returns>
		public static string get_2_Sided_Test_String(bool Test_Result)
		{
			// As with do_Gehan_2_Sided_Test, true means the test lies inside the bounds.
			if (Test_Result == false)
			{
				return "Reject H0, Conclude Sample 1 <> Sample 2";
			}
			else
			{
				return "Do Not Reject H0, Conclude Sample 1 = Sample 2";
			}
		}
		/// <summary>
		/// Gets the string that describes the result of the form 2 test when the result is known and the substantial difference is known.
		/// </summary>
		/// <param name="Test_Result">a <code>boolean</code> that describes whether to reject or accept H0</param>
		/// <param name="SubDiff">a <code>double</code> that is the substantial difference</param>
		/// <returns>a <code>String</code></returns>
		public static string get_Form_2_String(bool Test_Result, double SubDiff)
		{
			string rv;
			if (Test_Result == true)
			{
				// SubDiff is fixed at two decimals here, while get_Form_2_Sample1_Sample2_String
				// formats it through SForm.
				rv = "Reject H0, Conclude Sample 1 < Sample 2 + " + SubDiff.ToString("F2");
			}
			else
			{
				rv = "Do Not Reject H0, Conclude Sample 1 >= Sample 2 + " + SubDiff.ToString("F2");
			}
			return rv;
		}
		/// <summary>
		/// Gets the string that describes the result of the form 1 test when the result is known and the data is known.
		/// </summary>
		/// <param name="Test_Result">a <code>boolean</code> that describes whether to reject or accept H0</param>
		/// <returns>a <code>String</code></returns>
		public static string get_Data_Form_1_String(bool Test_Result)
		{
			if (Test_Result == true)
            {
				return "Reject H0, Conclude Sample 2 > Sample 1";
            }
			else
            {
				return "Do Not Reject H0, Conclude Sample 2 <= Sample 1";
            }
        }
		/// <summary>
		/// Gets the string that describes the result of the form 2 test when the result is known and the data is known.
		/// </summary>
		/// <param name="Test_Result">a <code>boolean</code> that describes whether to reject or accept H0</param>
		/// <returns>a <code>String</code></returns>
		public static string get_Data_Form_2_String(bool Test_Result)
		{
			if (Test_Result == true)
			{
				return "Reject H0, Conclude Sample 2 < Sample 1";
			}
			else
			{
				return "Do Not Reject H0, Conclude Sample 2 >= Sample 1";
			}
		}
		/// <summary>
		/// Gets the string that describes the result of the 2 sided test when the result is known and the data is known.
		/// </summary>
		/// <param name="Test_Result">a <code>boolean</code> that describes whether to reject or accept H0</param>
		/// <returns>a <code>String</code></returns>
		public static string get_Data_2_Sided_Test_String(bool Test_Result)
		{
			if (Test_Result == false)
			{
				return "Reject H0, Conclude Sample 2 <> Sample 1";
			}
			else
			{
				return "Do Not Reject H0, Conclude Sample 2 = Sample 1";
			}
		}
		/// <summary>
		/// Gets the string that describes the result of the form 2 test when the result is known and the data and the substantial difference is known.
		/// </summary>
		/// <param name="Test_Result">a <code>boolean</code> that describes whether to reject or accept H0</param>
		/// <param name="SubDiff">a <code>double</code> that is the substantial difference</param>
		/// <returns>a <code>String</code></returns>
		public static string get_Data_Form_2_String(bool Test_Result, double SubDiff)
		{
			string rv;
			if (Test_Result == true)
			{
				rv = "Reject H0, Conclude Sample 2 < Sample 1 + " + SubDiff.ToString("F2");
			}
			else
			{
				rv = "Do Not Reject H0, Conclude Sample 2 >= Sample 1 + " + SubDiff.ToString("F2");
			}
			return rv;
		}
        /// <summary>
        /// Calculates the trimmed data array.
        /// </summary>
        /// <param name="n">an <code>integer</code> that is the sample size</param>
        /// <param name="TrimPercent">a <code>double</code> that is the trim percent</param>
        /// <param name="data">an array of <code>double</code> values that are the input data</param>
        /// <param name="g">an <code>integer</code></param>
        /// <param name="new_n">an <code>integer</code></param>
        /// <returns>an array of <code>double</code></returns>
		public static double[] get_Trimmed_Vector_For_T_Test(int n, double TrimPercent, double[] data, out int g, out int new_n)
        {
			g = 0;
			new_n = 0;
			// At least three values are needed. With fewer the result is null and g and new_n stay
			// 0.
			if (n < 3)
            {
				return null;
            }
			if (data == null)
            {
				return null;
            }
			double[] ret = new double[n];
			for (int i = 0; i < n; i++)
            {
				if (double.IsNaN(data[i]))
                {
					return null;
                }
				ret[i] = data[i];
            }
			// The copy is sorted, so the caller's array is left unchanged.
			Sort.bobsort(ret, 0, n - 1);
			// TrimPercent is the total share trimmed, split over both ends and truncated. For 0.2
			// and n = 10, g = 1 and new_n = 8.
			g = (int) (TrimPercent / 2.0 * n);
			new_n = n - 2 * g;
			double[] trimmed = new double[new_n];
			for (int i = 0; i < new_n; i++)
            {
				trimmed[i] = ret[i + g];
            }
			return trimmed;
        }
        /// <summary>
        /// Calculates the standard error of the mean given trimmed data.
        /// </summary>
        /// <param name="n">an <code>integer</code> that is the sample size</param>
        /// <param name="g">an <code>integer</code> paired to some trim percent</param>
        /// <param name="TrimSS">a <code>double</code> that is the sum of squares</param>
        /// <returns>a <code>double</code></returns>
		public static double calc_Trimmed_Standard_Error_Of_Mean_For_T_Test(int n, int g, double TrimSS)
        {
			// The trimmed standard error uses h = n - 2g: sqrt(SS / (h(h-1))). With h <= 1 the
			// denominator is zero or negative.
			return Math.Sqrt(TrimSS / ((n - 2 * g) * (n - 2 * g - 1)));
        }
        /// <summary>
        /// Calculates the test statistic for two trimmed means.
        /// </summary>
        /// <param name="h1">an <code>integer</code> that is the sample size</param>
        /// <param name="h2">an <code>integer</code> that is the sample size</param>
        /// <param name="Mean1">a <code>double</code> that is trimmed site mean</param>
        /// <param name="Mean2">a <code>double</code> that is trimmed background mean</param>
        /// <param name="TrimSS1">a <code>double</code> that is the trimmed sum of squares for the site</param>
        /// <param name="TrimSS2">a <code>double</code> that is the trimmed sum of squares for the background</param>
        /// <returns>a <code>double</code></returns>
        public static double calc_Winsorized_Trimmed_T_Stat(int h1, int h2, double Mean1, double Mean2, double TrimSS1, double TrimSS2)
        {
			double num = Mean1 - Mean2;
			// Yuen-style pooled form: the combined trimmed sums of squares over h1 + h2 - 2,
			// scaled by sqrt(1/h1 + 1/h2).
			double den1 = Math.Sqrt((TrimSS1 + TrimSS2) / ((double)h1 + h2 - 2.0));
			double den2 = Math.Sqrt(1.0 / h1 + 1.0 / h2);
			return num / (den1 * den2);
		}
        /// <summary>
        /// Calculates the test statistic for two trimmed means.
        /// </summary>
        /// <param name="h1">an <code>integer</code> that is the sample size</param>
        /// <param name="h2">an <code>integer</code> that is the sample size</param>
        /// <param name="Mean1">a <code>double</code> that is trimmed site mean</param>
        /// <param name="Mean2">a <code>double</code> that is trimmed background mean</param>
        /// <param name="TrimSS1">a <code>double</code> that is the trimmed sum of squares for the site</param>
        /// <param name="TrimSS2">a <code>double</code> that is the trimmed sum of squares for the background</param>
        /// <returns>a <code>double</code></returns>
        public static double calc_Welch_Trimmed_T_Stat(int h1, int h2, double Mean1, double Mean2, double TrimSS1, double TrimSS2)
        {
            double num = Mean1 - Mean2;
            // Each group's variance estimate is SS/(h-1), so h1 and h2 must be at least 2.
            double den1 = TrimSS1 / (h1 - 1.0);
            double den2 = TrimSS2 / (h2 - 1.0);
            double den3 = Math.Sqrt(den1 / h1 + den2 / h2);
            return num / den3;
        }
        /// <summary>
        /// Calculates the Welch C Factor given two trimmed sum of squares.
        /// </summary>
        /// <param name="h1">an <code>integer</code> that is the sample size</param>
        /// <param name="h2">an <code>integer</code> that is the sample size</param>
        /// <param name="TrimSS1">a <code>double</code> that is the trimmed sum of squares for the site</param>
        /// <param name="TrimSS2">a <code>double</code> that is the trimmed sum of squares for the background</param>
        /// <returns>a <code>double</code></returns>
        private static double calc_Welch_C_Factor(int h1, int h2, double TrimSS1, double TrimSS2)
        {
            double s1 = TrimSS1 / (h1 - 1.0);
            double s2 = TrimSS2 / (h2 - 1.0);
            double num = s1 / h1;
            double den = s1 / h1 + s2 / h2;
            // c is the site share of the combined variance of the mean difference, between 0 and
            // 1.
            double c = num / den;
            return c;
        }
        /// <summary>
        /// Calculates the Welch degrees of freedom given h1, h2, and the trimmed sums of squares.
        /// </summary>
        /// <param name="h1">an <code>integer</code> that is the sample size</param>
        /// <param name="h2">an <code>integer</code> that is the sample size</param>
        /// <param name="TrimSS1">a <code>double</code> that is the trimmed sum of squares for the site</param>
        /// <param name="TrimSS2">a <code>double</code> that is the trimmed sum of squares for the background</param>
        /// <returns>a <code>double</code></returns>
        public static double calc_Welch_Degrees_Of_Freedom(int h1, int h2, double TrimSS1, double TrimSS2)
        {
            double c = calc_Welch_C_Factor(h1, h2, TrimSS1, TrimSS2);
            // Welch df is 1 / (c^2/(h1-1) + (1-c)^2/(h2-1)). With equal h and equal SS this is
            // 2(h-1).
            double den = c * c / (h1 - 1.0) + Math.Pow(1.0 - c, 2.0) / (h2 - 1.0);
            double ret = 1.0 / den;
            return ret;
        }
		/// <summary>
		/// Calculates the Tarone-Ware test statistic from data and detects.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="aoc_detects">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="back_detects">an array of <code>double[]</code> values</param>
		/// <returns>a <code>double</code></returns>
		public static double Tarone_Ware_Statistic(int n, double[] aoc_data, double[] aoc_detects, int m, double[] back_data, double[] back_detects)
        {
			int[] d2Vec = null;
			int[] n1Vec = null;
			int[] n2Vec = null;
			int[] dVec = null;
			int[] nVec = null;
			double[] H = null;
			double[] D = null;
			double[] W;
			double[] eVec;
			double[] vVec;
			// H and D are the combined values and flags sorted together, used only for the d and n
			// counts.
			Tarone_Ware_Combine_And_Order_Data(n, aoc_data, aoc_detects, m, back_data, back_detects, out H, out D);
			// W is the ordered set of distinct detected values. The steps below evaluate each of
			// their vectors at these points.
			W = Tarone_Ware_W_Vector(n, aoc_data, aoc_detects, m, back_data, back_detects);
			Tarone_Ware_Combined_Counts(W, H, D, out dVec, out nVec);
			// The site sample's counts become the d2 and n2 terms.
			Tarone_Ware_Site_Counts(W, aoc_data, aoc_detects, out d2Vec, out n2Vec);
			// back_detects goes to a parameter named aoc_detects here. Only background values at
			// or below each W are counted.
			Tarone_Ware_Background_Counts(W, back_data, back_detects, out n1Vec);
			eVec = Tarone_Ware_Expected_Counts(W.Length, dVec, nVec, n2Vec);
			vVec = Tarone_Ware_Variances(W.Length, dVec, nVec, n1Vec, n2Vec);
			return Tarone_Ware_Statistic(W.Length, nVec, d2Vec, eVec, vVec);
		}
		/// <summary>
		/// Calculates the Tarone-Ware test statistic from data, detects, and the substantial difference.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="aoc_detects">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="background_data">an array of <code>double[]</code> values</param>
		/// <param name="back_detects">an array of <code>double[]</code> values</param>
		/// <param name="subDiff">a <code>double</code> that is the substantial difference</param>
		/// <returns>a <code>double</code></returns>
		public static double Tarone_Ware_Statistic(int n, double[] aoc_data, double[] aoc_detects, int m, double[] background_data, double[] back_detects, double subDiff)
        {
			int[] d2Vec = null;
			int[] n1Vec = null;
			int[] n2Vec = null;
			int[] dVec = null;
			int[] nVec = null;
			double[] H = null;
			double[] D = null;
			// The shifted background returns null on NaN, which makes the combine step below
			// throw.
			double[] back_data = Tarone_Ware_Adjust_Back_Data_For_Substantial_Difference(m, subDiff, background_data, back_detects);
			double[] W;
			double[] eVec;
			double[] vVec;
			Tarone_Ware_Combine_And_Order_Data(n, aoc_data, aoc_detects, m, back_data, back_detects, out H, out D);
			W = Tarone_Ware_W_Vector(n, aoc_data, aoc_detects, m, back_data, back_detects);
			Tarone_Ware_Combined_Counts(W, H, D, out dVec, out nVec);
			Tarone_Ware_Site_Counts(W, aoc_data, aoc_detects, out d2Vec, out n2Vec);
			Tarone_Ware_Background_Counts(W, back_data, back_detects, out n1Vec);
			eVec = Tarone_Ware_Expected_Counts(W.Length, dVec, nVec, n2Vec);
			vVec = Tarone_Ware_Variances(W.Length, dVec, nVec, n1Vec, n2Vec);
			return Tarone_Ware_Statistic(W.Length, nVec, d2Vec, eVec, vVec);
		}
		/// <summary>
		/// Calculates the background data adjusted for the substantial difference.
		/// </summary>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="subDiff">a <code>double</code> that is the substantial difference</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="back_detects">an array of <code>double[]</code> values</param>
		/// <returns>a <code>double[]</code></returns>
		public static double[] Tarone_Ware_Adjust_Back_Data_For_Substantial_Difference(int m, double subDiff, double[] back_data, double[] back_detects)
        {
			double[] ret = new double[m];
			for (int i = 0; i < m; i++)
            {
				if (double.IsNaN(back_data[i]))
                {
					return null;
                }
				if (back_detects[i] == 1.0)
                {
					ret[i] = back_data[i] + subDiff;
                }
				else
                {
					ret[i] = back_data[i];
                }
            }
			return ret;
        }
		/// <summary>
		/// Combines the input data values into one vector ordered low to high.
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="aoc_detects">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="back_detects">an array of <code>double[]</code> values</param>
		/// <param name="all_data">an array of <code>double[]</code> values</param>
		/// <param name="all_detects">an array of <code>double[]</code> values</param>
		public static void Tarone_Ware_Combine_And_Order_Data(int n, double[] aoc_data, double[] aoc_detects, int m, double[] back_data, double[] back_detects,
														out double[] all_data, out double[] all_detects)
        {
			int i;
			int ntotal = n + m;
			all_data = new double[ntotal];
			all_detects = new double[ntotal];
			for (i = 0; i < n; i++)
            {
				all_data[i] = aoc_data[i];
				all_detects[i] = aoc_detects[i];
            }
			for (i = n; i < ntotal; i++)
            {
				all_data[i] = back_data[i - n];
				all_detects[i] = back_detects[i - n];
            }
			// dualsort keeps each flag paired with its value.
			Sort.dualsort(0, ntotal - 1, all_data, all_detects);
        }
		/// <summary>
		/// Calculates the vector of distinct detected values of the combined data, ordered low to high. 
		/// </summary>
		/// <param name="n">an <code>integer</code></param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="aoc_detects">an array of <code>double[]</code> values</param>
		/// <param name="m">an <code>integer</code> that is the sample size</param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="back_detects">an array of <code>double[]</code> values</param>
		/// <returns>a <code>double[]</code></returns>
		public static double[] Tarone_Ware_W_Vector(int n, double[] aoc_data, double[] aoc_detects, int m, double[] back_data, double[] back_detects)
        {
			int i, j;
			int count = 0;
			int ntotal = n + m;
			int mCount = 0;
			int NotFirst = 1;
			double[] ntData = new double[ntotal];
			double[] ntDetects = new double[ntotal];
			for (i = 0; i < n; i++)
            {
				ntData[i] = aoc_data[i];
				ntDetects[i] = aoc_detects[i];
            }
			for (i = n; i < ntotal; i++)
            {
				ntData[i] = back_data[i - n];
				ntDetects[i] = back_detects[i - n];
            }
			for (i = 0; i < ntotal; i++)
            {
				if (ntDetects[i] == 1)
                {
					mCount = mCount + 1;
                }
            }
			double[] mData = new double[mCount];
			for (i = 0; i < ntotal; i++)
            {
				if (ntDetects[i] == 1)
                {
					mData[count] = ntData[i];
					count = count + 1;
                }
            }
			Sort.doubleVectorSort(0, mCount - 1, mData);
			for (i = 1; i < mCount; i++)
            {
				if (mData[i - 1] == mData[i])
                {
					continue;
                }
				NotFirst = NotFirst + 1;
            }
			double[] W = new double[NotFirst];
			// W[0] is read without a check. With no detects in either sample mData is empty and
			// this throws.
			W[0] = mData[0];
			i = 1;
			j = 1;
			for (; i < mCount; i++)
            {
				if (mData[i - 1] == mData[i])
                {
					continue;
                }
				W[j] = mData[i];
				j = j + 1;
            }
			return W;
        }
		/// <summary>
		/// Calculates the dVec and the nVec vectors
		/// </summary>
		/// <param name="W">a <code>double[]</code></param>
		/// <param name="all_data">an array of <code>double[]</code> values</param>
		/// <param name="all_detects">an array of <code>double[]</code> values</param>
		/// <param name="dVec">an array of <code>int[]</code> values</param>
		/// <param name="nVec">an array of <code>int[]</code> values</param>
		public static void Tarone_Ware_Combined_Counts(double[] W, double[] all_data, double[] all_detects, out int[] dVec, out int[] nVec)
        {
			int i, j;
			int wCount = W.Length; /* number of W points */
            int detectCount = 0; /* number of detected values */
			int ntotal = all_data.Length;
			int mCount = 0;
			double check_on;
			check_on = W[0];
			dVec = new int[wCount];
			nVec = new int[wCount];
			for (i = 0; i < wCount; i++) /* for each vector element count the site and background values less than or equal to that value, which is N_k */
            {
				int crossTotalCount = 0;
				for (j = 0; j < ntotal; j++)
                {
					// n_k counts every combined value at or below W[i], non-detects included.
					if (all_data[j] <= W[i])
                    {
						crossTotalCount = crossTotalCount + 1;
                    }
                }
				nVec[i] = crossTotalCount;
            }
			for (i = 0; i < ntotal; i++)
            {
				if (all_detects[i] == 1.0)
                {
					detectCount = detectCount + 1;
                }
            }
			double[] mData = new double[detectCount];
			i = 0;
			j = 0;
			for (; i < ntotal; i++)
            {
				if (all_detects[i] == 1.0)
                {
					mData[j] = all_data[i];
					j = j + 1;
                }
            }
			for (i = 0; i < wCount; i++) /* for each value i in vector W, find the count of d's associated with each W_i */
            {
				mCount = 0;
				for (j = 0; j < detectCount; j++)
                {
					// d_k counts detected values equal to W[i] exactly, so tied detects at a point
					// count together.
					if ( mData[j] == W[i])
                    {
						mCount = mCount + 1;
                    }
                }
				dVec[i] = mCount;
            }
        }
		/// <summary>
		/// Calculates the d2_k values and the n_2k values.
		/// </summary>
		/// <param name="W">a <code>double[]</code> value</param>
		/// <param name="aoc_data">an array of <code>double[]</code> values</param>
		/// <param name="aoc_detects">an array of <code>double[]</code> values</param>
		/// <param name="d2Vec">an array of <code>int[]</code> values</param>
		/// <param name="n2Vec">an array of <code>int[]</code> values</param>
		public static void Tarone_Ware_Site_Counts(double[] W, double[] aoc_data, double[] aoc_detects, out int[] d2Vec, out int[] n2Vec)
        {
			int i, j;
			int wCount = W.Length; /* number of W points */
			int detectCount = 0; /* number of detected values */
			int siteCount = aoc_data.Length;
			int mCount = 0;
			double check_on;
			check_on = W[0];
			d2Vec = new int[wCount];
			n2Vec = new int[wCount];
			for (i = 0; i < wCount; i++) /* for each vector element, calculate the site values less than or equal to that element which is n_2k */
            {
				int crossAOCount = 0;
				for (j = 0; j < siteCount; j++)
                {
					// n_2k counts site values at or below W[i].
					if (aoc_data[j] <= W[i])
                    {
						crossAOCount = crossAOCount + 1;
                    }
                }
				n2Vec[i] = crossAOCount;
            }
			for (i = 0; i < siteCount; i++)
            {
				if (aoc_detects[i] == 1.0)
                {
					detectCount = detectCount + 1;
                }
            }
			double[] mData = new double[detectCount];
			i = 0;
			j = 0;
			for (; i < siteCount; i++)
            {
				if (aoc_detects[i] == 1.0)
                {
					mData[j] = aoc_data[i];
					j = j + 1;
                }
            }
			for (i = 0; i < wCount; i++) /* for each element of W, count the detected site values equal to it, which is d_2k */
            {
				mCount = 0;
				for (j = 0; j < detectCount; j++)
                {
					if (mData[j] == W[i])
                    {
						mCount = mCount + 1;
                    }
                }
				d2Vec[i] = mCount;
            }
        }
		/// <summary>
		/// Calculates the n_1k values.
		/// </summary>
		/// <param name="W">a <code>double[]</code></param>
		/// <param name="back_data">an array of <code>double[]</code> values</param>
		/// <param name="aoc_detects">an array of <code>double[]</code> values</param>
		/// <param name="n1Vec">an array of <code>int[]</code> values</param>
		public static void Tarone_Ware_Background_Counts(double[] W, double[] back_data, double[] aoc_detects, out int[] n1Vec)
        {
			int i, j;
			int wCount = W.Length; /* number of W points */
			int backCount = back_data.Length;
			double check_on = W[0];
			// This works on an ordered copy so back_data is not reordered. The counts would be the
			// same on the unsorted data.
			double[] tempBack = Transform.get_Ordered_Array(backCount, back_data);
			n1Vec = new int[wCount];
			for (i = 0; i < wCount; i++) /* for each element of vector W, count how many background values are less than or equal to the value which is n_1k  */
            {
				int crossBackCount = 0;
				for (j = 0; j < backCount; j++)
                {
					if (tempBack[j] <= W[i])
                    {
						crossBackCount = crossBackCount + 1;
                    }
                }
				n1Vec[i] = crossBackCount;
            }
        }
		/// <summary>
		/// Calculates the e_k values.
		/// </summary>
		/// <param name="k">an <code>integer</code> that is the size of the resulting vector</param>
		/// <param name="dVec">an array of <code>int[]</code> values</param>
		/// <param name="nVec">an array of <code>int[]</code> values</param>
		/// <param name="n2Vec">an array of <code>int[]</code> values</param>
		/// <returns>an array of <code>double[]</code></returns>
		public static double[] Tarone_Ware_Expected_Counts(int k, int[] dVec, int[] nVec, int[] n2Vec)
        {
			int i;
			double equation;
			double[] retValues = new double[k];
			for (i = 0; i < k; i++)
            {
				// With no observations at the point the expected count is set to 0 to avoid 0/0.
				if (nVec[i] == 0.0)
                {
					equation = 0.0;
                }
				else
                {
					// The expected site deaths are e_k = d_k * n_2k / n_k. For d = 2, n2 = 3 and n
					// = 6 this is 1.
					equation = ((double)dVec[i] * (double)n2Vec[i]) / nVec[i];
                }
				retValues[i] = equation;
            }
			return retValues;
        }
		/// <summary>
		/// Calculates the v_k values.
		/// </summary>
		/// <param name="k">an <code>integer</code> that is the size of the resulting vector</param>
		/// <param name="dVec">an array of <code>int[]</code> values</param>
		/// <param name="nVec">an array of <code>int[]</code> values</param>
		/// <param name="n1Vec">an array of <code>int[]</code> values</param>
		/// <param name="n2Vec">an array of <code>int[]</code> values</param>
		/// <returns>an array of <code>double[]</code></returns>
		public static double[] Tarone_Ware_Variances(int k, int[] dVec, int[] nVec, int[] n1Vec, int[] n2Vec)
        {
			int i;
			double equation;
			double[] retValues = new double[k];
			for (i = 0; i < k; i++)
            {
				// A single observation at the point gives zero variance, which avoids the divide
				// by n_k - 1 = 0.
				if (nVec[i] == 1.0)
                {
					equation = 0.0;
                }
				else
                {
					// This is the hypergeometric variance d(n-d) n1 n2 / (n^2 (n-1)).
					equation = ((double)dVec[i] * (nVec[i] - dVec[i]) * n1Vec[i] * n2Vec[i]) / ((Math.Pow(nVec[i], 2.0)) * (nVec[i] - 1));
                }
				retValues[i] = equation;
            }
			return retValues;
        }
		/// <summary>
		/// Calculates the Tarone-Ware statistic (test value).
		/// </summary>
		/// <param name="k">an <code>integer</code> that is the size of the vectors</param>
		/// <param name="nVec">an array of <code>int[]</code></param>
		/// <param name="d2Vec">an array of <code>int[]</code></param>
		/// <param name="eVec">an array of <code>double[]</code></param>
		/// <param name="vVec">an array of <code>double[]</code></param>
		/// <returns>a <code>double</code></returns>
		public static double Tarone_Ware_Statistic(int k, int[] nVec, int[] d2Vec, double[] eVec, double[] vVec)
        {
			double TW = 0.0;
			double weightedVariance = 0.0;
			for (int i = 0; i < k; i++)
            {
				// Each point is weighted by sqrt(n_k), which is what makes this the Tarone-Ware
				// weighting.
				TW += Math.Sqrt((double) nVec[i]) * (d2Vec[i] - eVec[i]);
				// The variance uses weight squared, which is n_k.
				weightedVariance = weightedVariance + nVec[i] * vVec[i];
            }
			// If every v_k is zero this divides by zero.
			TW = TW / (Math.Sqrt(weightedVariance));
			return TW;
		}
		/// <summary>
		/// Calculates the critical value for the left sided Tarone-Ware test.
		/// </summary>
		/// <param name="ConfCoef">a <code>double</code> value</param>
		/// <returns>a <code>double</code></returns>
		public static double Tarone_Ware_Critical_Value_Form_1(double ConfCoef)
        {
			double alpha = 1.0 - ConfCoef;
			return Calc.Normal_Quantile(alpha);
        }
		/// <summary>
		/// Calculates the critical value for the right sided Tarone-Ware test.
		/// </summary>
		/// <param name="ConfCoef">a <code>double</code></param>
		/// <returns>a <code>double</code></returns>
		public static double Tarone_Ware_Critical_Value_Form_2(double ConfCoef)
        {
			return Calc.Normal_Quantile(ConfCoef);
        }
		/// <summary>
		/// Calculates the critical value for the two-sided Tarone-Ware test.
		/// </summary>
		/// <param name="ConfCoef">a <code>double</code></param>
		/// <returns>a <code>double</code></returns>
		public static double Tarone_Ware_Critical_Value_2_Sided(double ConfCoef)
        {
			double alpha = (1.0 - ConfCoef) * 0.5;
			// Alpha is halved for two sides. The upper-tail alpha/2 quantile is positive, for
			// example +1.96 at 95%.
			return Calc.Normal_Quantile(alpha);
		}
		/// <summary>
		/// Calculates the standardized U statistic.
		/// </summary>
        /// <param name="U_Stat">a <code>double</code> that is the Mann-Whitney U statistic</param>
        /// <param name="Mean_U">a <code>double</code> that is the mean of the U statistic</param>
        /// <param name="SD_U">a <code>double</code> that is the standard deviation of the U statistic</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Mann_Whitney_Standardized_One_Sided_U_Stat(double U_Stat, double Mean_U, double SD_U)
        {
			// The shift of 1 moves U one unit toward its mean, not 0.5. When U equals the mean
			// Sign is 0 and there is no correction.
			double numerator = (U_Stat - System.Math.Sign(U_Stat - Mean_U)) - Mean_U;
			return numerator / SD_U;
		}
		/// <summary>
		/// Calculates the standardized U statistic.
		/// </summary>
        /// <param name="U_Stat">a <code>double</code> that is the Mann-Whitney U statistic</param>
        /// <param name="Mean_U">a <code>double</code> that is the mean of the U statistic</param>
        /// <param name="SD_U">a <code>double</code> that is the standard deviation of the U statistic</param>
		/// <returns>a <code>double</code></returns>
		public static double calc_Wilcoxon_Mann_Whitney_Standardized_Two_Sided_U_Stat(double U_Stat, double Mean_U, double SD_U)
        {
			// The two-sided form uses a 0.5 continuity correction on |U - mean|.
			double numerator = Math.Abs(U_Stat - Mean_U) - 0.5;
			return numerator / SD_U;
		}
    }
}
