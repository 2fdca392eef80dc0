/*
 * Computes one-sided upper limits from a sample: tolerance limits (UTL), prediction limits (UPL),
 * the USL limits, and percentiles, under normal, lognormal, gamma, nonparametric, bootstrap and
 * Kaplan–Meier treatments. Every method is static and the class holds no fields, so methods share
 * no state and may be called in any order. Critical values come from Tol, Calc and
 * calc_One_Sided_D2Max, and sample moments come from GStat or KM. The log variants take log-scale
 * mean and deviation and exponentiate the result. Invalid input is reported by returning
 * Double.NaN, or -1 from calc_UTL_Order, rather than by throwing.
 */
using System;

namespace ProLib
{
public class UBS
{

    public static double calc_Log_UTL(int n, double meanx, double stdvx, 
        double proportion, double ConfCoef)
    {
        double UTL;

        // Lognormal UTL: applies the normal tolerance factor on the log scale, then exponentiates.
        // meanx and stdvx must therefore be the mean and standard deviation of the logged data.
        UTL = Math.Exp(meanx + stdvx  *
            Tol.calc_Tolerance_K_Factor(n, proportion, ConfCoef));

        return UTL;

    }//end of calc_Log_UTL



    public static double calc_Log_UPL_Next_K_Observations(int n, int k,
        double meanx, double stdvx, double ConfCoef)

    {
        double upl, tcutoff;

        // The three-argument cutoff depends on k, the number of future observations, as well as on
        // n.
        tcutoff = Calc.T_Cutoff(n, k, ConfCoef);
        if (Double.IsNaN(tcutoff)) return Double.NaN;
        // The sqrt(1 + 1/n) term widens the cutoff for one new value. For example, n = 4 gives
        // sqrt(1.25), about 1.118.
        upl = Math.Exp(meanx + tcutoff  *
            stdvx * Math.Sqrt(1.0 + 1.0 / n));

        return upl;

    }//end of calc_Log_UPL_Next_K_Observations




    public static double calc_Log_UP_Mean_Next_K_Observations(int n, int k,
        double meanx, double stdvx, double ConfCoef)

    {
        double upl, tcutoff;

        // This cutoff takes only n, so k enters only through the sqrt(1/n + 1/k) term below.
        tcutoff = Calc.T_Cutoff(n, ConfCoef);
        if (Double.IsNaN(tcutoff)) return Double.NaN;
        upl = Math.Exp(meanx + tcutoff  *
            stdvx * Math.Sqrt(1.0 / n + 1.0 / k));

        return upl;

    }//end of calc_Log_UP_Mean_Next_K-Observations 





    public static double calc_UTL_Achieve(int n, double Coverage, double ConfCoef)
    {
        // i is the candidate order, starting at 1. The loop moves i up until its value from
        // Calc.Central_Binomial_Coefficient reaches ConfCoef.
        int i = 1;
        double w_i, w_i_prev;

        // n, ConfCoef and Coverage must satisfy n >= 2 and 0 < ConfCoef, Coverage < 1, or the
        // result is NaN.
        if (n < 2.0) return Double.NaN;
        if (ConfCoef <= 0 || ConfCoef >= 1) return Double.NaN;
        if (Coverage <= 0 || Coverage >= 1) return Double.NaN;

        w_i_prev = 0.0;
        // Compute 1 minus cumulative binomial distribution
        // with k parameter n - i + 1, n parameter n and
        // p (probability of success) parameter Coverage

        w_i = Calc.Central_Binomial_Coefficient(n, i, Coverage);
        if (Double.IsNaN(w_i)) return Double.NaN;
        do
        {
            i++;
            w_i_prev = w_i;

            w_i = Calc.Central_Binomial_Coefficient(n, i, Coverage);
        }
        while (w_i < ConfCoef);

        double hv, lv;

        // hv and lv measure how far the first value at or above ConfCoef and the last value below
        // it lie from ConfCoef. The closer one is returned, and a tie goes to the upper value.
        hv = w_i - ConfCoef;
        lv = ConfCoef - w_i_prev;

        if (hv <= lv) return w_i;
        return w_i_prev;

    }//end of calc_UTL_Achieve

    

    /// <summary>
    /// Scans from the end for the last entry equal to 0.0 and returns its 1-based position, or 0 if
    /// there is none. For example, {1, 0, 1, 0, 1} with n = 5 gives 4.
    /// </summary>
    public static int calc_ND_Order(int n, double[] ordered_detects)
    {
        for (int i = n - 1; i >= 0; i--)
            if (ordered_detects[i] == 0.0) return i + 1;
        return 0;
    }//end of calc_ND_Order






    public static int calc_UTL_Order(int n, double Coverage, double ConfCoef)
    {
        // Uses the same search as calc_UTL_Achieve but returns the chosen order instead of its
        // value.
        int i = 1;
        double w_i, w_i_prev;

        // Invalid input gives -1 rather than NaN because the result is an int. Callers such as
        // calc_Nonparametric_UTL test for order > 0.
        if (n < 2.0) return -1;
        if (ConfCoef <= 0 || ConfCoef >= 1) return -1;
        if (Coverage <= 0 || Coverage >= 1) return -1;

        w_i_prev = 0.0;
        // Compute 1 minus cumulative binomial distribution
        // with k parameter n - i + 1, n parameter n and
        // p (probability of success) parameter Coverage

        w_i = Calc.Central_Binomial_Coefficient(n, i, Coverage);
        if (Double.IsNaN(w_i)) return -1;
        do
        {
            i++;
            w_i_prev = w_i;


            w_i = Calc.Central_Binomial_Coefficient(n, i, Coverage);
        }
        while (w_i < ConfCoef);

        double hv, lv;

        hv = w_i - ConfCoef;
        lv = ConfCoef - w_i_prev;

        // Example: if the value at i - 1 is 0.93, the value at i is 0.96, and ConfCoef is 0.95,
        // then hv = 0.01 and lv = 0.02, so i is returned.
        if (hv <= lv) return i;

        return i - 1;
    }//end of calc_UTL_Order



    public static double calc_Normal_UTL(int n, double mean, double stdv, double proportion, double ConfCoef)
    {
        double UTL;
        double K;

        // Normal UTL is mean + K·stdv, where K is the tolerance factor for the given coverage
        // proportion and confidence.
        K = Tol.calc_Tolerance_K_Factor(n, proportion, ConfCoef);
        UTL = mean + stdv * K;

        return UTL;
    }//end of calc_Normal_UTL





    public static double calc_Normal_UTL(int n, double mean, double stdv, double proportion, 
        double ConfCoef, out double K2)
    {
        double UTL;

        // Identical to the overload above, but hands the tolerance factor back through K2 so the
        // caller can report it.
        K2 = Tol.calc_Tolerance_K_Factor(n, proportion, ConfCoef);

        UTL = mean + stdv * K2;

        return UTL;
    }//end of calc_Normal_UTL



    public static double calc_Normal_UTL(int n, double ConfCoef, double proportion, double[] data)
    {
        double UTL;
        double K;
        double mean, stdv;

        // Computes the mean and standard deviation from the first n values of data before applying
        // the same formula.
        mean = GStat.calc_Mean(n, data);
        stdv = GStat.calc_Standard_Deviation(n, mean, data);

        K = Tol.calc_Tolerance_K_Factor(n, proportion, ConfCoef);
        UTL = mean + stdv * K;

        return UTL;
    }//end of calc_Normal_UTL



    public static double calc_Normal_UPL_Next_K_Observations(int n, int k,
        double mean, double stdv, double ConfCoef)
    {
        double upl, tcutoff;

        tcutoff = Calc.T_Cutoff(n, k, ConfCoef);
        if (Double.IsNaN(tcutoff)) return Double.NaN;
        // Normal UPL for the next k observations: the k-aware t cutoff scaled by stdv·sqrt(1 +
        // 1/n).
        upl = mean + tcutoff * stdv * Math.Sqrt(1.0 + 1.0 / n);
        return upl;
    }//end of calc_Normal_UPL_Next_K_Observations




    public static double calc_Normal_UPL_Next_K_Observations(int n, int k,
        double ConfCoef, double[] data)
    {
        double upl, tcutoff;
        double mean, stdv;

        // Same as the previous overload, with the moments computed from data.
        mean = GStat.calc_Mean(n, data);
        stdv = GStat.calc_Standard_Deviation(n, mean, data);

        tcutoff = Calc.T_Cutoff(n, k, ConfCoef);
        if (Double.IsNaN(tcutoff)) return Double.NaN;
        upl = mean + tcutoff * stdv * Math.Sqrt(1.0 + 1.0 / n);
        return upl;
    }//end of calc_Normal_UPL_Next_K_Observations






    public static double calc_Normal_UP_Mean_Next_K_Observations(int n, int k,
        double mean, double stdv, double ConfCoef)

    {
        double upl, tcutoff;

        tcutoff = Calc.T_Cutoff(n, ConfCoef);
        if (Double.IsNaN(tcutoff)) return Double.NaN;
        // The limit for a future mean of k values uses sqrt(1/n + 1/k). For example, n = 10 and k
        // = 5 give sqrt(0.3), about 0.548.
        upl = mean + tcutoff * stdv * Math.Sqrt(1.0 / n + 1.0 / k);

        return upl;

    }//end of calc_Normal_UP_Mean_Next_K-Observations






    public static double calc_Nonparametric_UTL(int n, int order, double[] ordered_data)
    {
        // order is 1-based, so order 1 returns ordered_data[0]. order must lie in
        // 1..ordered_data.Length.
        double UTL = ordered_data[order - 1];
        return UTL;
    }//end of calc_Nonparametric_UTL




    public static double calc_Nonparametric_USL(int n, double[] data)
    {
        double[] ordered_data;

        // Returns the last element of the ordered copy. A null copy gives NaN.
        ordered_data = Transform.get_Ordered_Array(n, data);

        if (ordered_data == null) return Double.NaN;
        return ordered_data[n - 1];

    }//end of calc_Nonparametric_USL



    /// <summary>
    /// A -1 order from calc_UTL_Order, or a null array, gives NaN. An order past the end is
    /// clamped to the largest value.
    /// </summary>
    public static double calc_Nonparametric_UTL(int n, double Coverage, double ConfCoef, double[] ordered_data)
    {
        int order;

        // The order comes from the binomial search in calc_UTL_Order.
        order = calc_UTL_Order(n, Coverage, ConfCoef);
        if (ordered_data != null && order > 0) return ordered_data[Math.Min(order, ordered_data.Length) - 1];
        return Double.NaN;
    }//end of calc_Nonparametric_UTL





    public static double calc_Percentile_Bootstrap_UTL(int n, int nboot,
        double ConfCoef, double Coverage, 
        double[] data)
    {
        int count = 0;
        int i;
        int index;
        int percentile_index;
        double sum;
        double[] boot_data = new double[n];
        double[] reordered_data;
        double[] percentile_data = new double[nboot];
        // The random generator is created before the input checks, but it is only used in the
        // resampling loop.
        System.Random random = Utility.Rand();

        if (ConfCoef <= 0 || ConfCoef >= 1) return Double.NaN;
        if (n < 5) return Double.NaN;
        // At least five values, with at least four of them distinct, are needed before resampling.
        if (Calc.Distinct_Count(n, data) < 4) return Double.NaN;

        reordered_data = Transform.get_Ordered_Array(n, data);
        if (reordered_data == null) return Double.NaN;

        // Each pass draws n values with replacement. Only resamples that Test.is_Difference
        // accepts are kept and counted, so the loop runs until nboot resamples have been accepted.
        do
        {
            percentile_data[count] = 0.0;
            sum = 0;
            for (i = 0; i < n; i++)
            {
                index = random.Next(0, n);
                boot_data[i] = data[index];
                sum += boot_data[i];
            }

            if (Test.is_Difference(n, boot_data))
            {
                reordered_data = Transform.get_Ordered_Array(n, boot_data);
                // Each kept resample gives one estimate: its Coverage percentile, found by linear
                // interpolation on the sorted resample.
                percentile_data[count] = calc_Percentile(n, Coverage, reordered_data);

                count++;
            }

        }
        while (count < nboot);


        // Sorts the nboot estimates so that the ConfCoef position can be read off directly.
        Sort.bobsort(percentile_data, 0, (nboot - 1));

        // The estimate at rank ConfCoef·nboot is read at zero-based position nboot·ConfCoef - 1.
        // For example, nboot = 2000 and ConfCoef = 0.75 give position 1499.
        percentile_index = (int)(nboot * ConfCoef - 1);
        return percentile_data[percentile_index];

    }//end of calc_Percentile_Bootstrap_UTL








    public static double calc_KM_Chebyshev_UPL(int n, double ConfCoef, double[] data, double[] detects)
    {
        double cutoff;
        double mean, stdv;
        double upl;

        

        // The Chebyshev cutoff depends only on ConfCoef and is checked before any moments are
        // computed.
        cutoff = Calc.Chebyshev_Cutoff(ConfCoef);
        
        if (Double.IsNaN(cutoff)) return Double.NaN;

        // The Kaplan–Meier mean and standard deviation use the detects array alongside data.
        mean = KM.calc_Kaplan_Meier_Mean(n, data, detects);
        stdv = KM.calc_Kaplan_Meier_Standard_Deviation(n, data, detects);
        // The limit has the same form as the normal UPL, with the Chebyshev cutoff in place of the
        // t value.
        upl = mean + cutoff * stdv * Math.Sqrt(1.0 + 1.0 / n);

        return upl;

    }//end of calc_KM_Chebyshev_UPL




    /// <summary>
    /// BCa bootstrap UTL: it resamples like calc_Percentile_Bootstrap_UTL, but shifts the
    /// percentile read from the sorted estimates using a bias term and an acceleration term.
    /// </summary>
    public static double calc_BCA_Bootstrap_UTL(int n, int nboot,
        double ConfCoef, double Coverage, 
        double[] data)
    {
        if (ConfCoef <= 0 || ConfCoef >= 1) return Double.NaN;
        if (n < 5) return Double.NaN;
        if (Calc.Distinct_Count(n, data) < 4) return Double.NaN;

        int count = 0;
        int i;
        int j, index;
        int percentile_index;
        int b_below_a = 0;
        double sum;
        double a, b;
        double z_bias;
        double z_alpha;
        double z1, z2;
        double alpha_star;
        double original_utl;
        double first_term = 0.0, second_term = 0.0;
        double diff;
        double[] boot_data = new double[n];
        double[] reordered_data;
        double[] percentile_data = new double[nboot];
        double[] jack_data = new double[n - 1];
        double[] ordered_jack_data;
        double[] jack_utl = new double[n];
        System.Random random = Utility.Rand();

        //calculate UTCL (alpha) for the original data
        reordered_data = Transform.get_Ordered_Array(n, data);
        if (reordered_data == null) return Double.NaN;

        // original_utl is the Coverage percentile of the full sample. It is the reference point
        // for the bias count b_below_a.
        original_utl = calc_Percentile(n, Coverage, reordered_data);
        if (Double.IsNaN(original_utl)) return Double.NaN;

        //calculate n leave-one-out jackknife samples and UTLs
        for (i = 0; i < n; i++)
        {
            // Builds the leave-one-out sample with value i removed, so jack_data holds n - 1
            // values.
            index = 0;
            for (j = 0; j < n; j++)
            {
                if (j != i) jack_data[index++] = data[j];
            }
            ordered_jack_data = Transform.get_Ordered_Array(n - 1, jack_data);
            jack_utl[i] = calc_Percentile(n - 1, Coverage, ordered_jack_data);
        }

        //Calculate difference between jackknife statistics
        sum = 0.0;
        for (i = 0; i < n; i++) sum += jack_utl[i];
        // b is the mean of the n jackknife percentiles.
        b = sum / n;
        for (i = 0; i < n; i++)
        {
            diff = b - jack_utl[i];
            first_term += Math.Pow(diff, 3);
            second_term += Math.Pow(diff, 2);
        }
        second_term = 6 * Math.Pow(second_term, 1.5);
        // The acceleration is a = Σd³ / (6·(Σd²)^1.5), where d = b - jack_utl[i]. When all
        // jackknife percentiles are equal, both sums are 0.
        a = first_term / second_term;


        count = 0;//reset counter from this point on
        do
        {
            percentile_data[count] = 0.0;
            sum = 0;
            for (i = 0; i < n; i++)
            {
                index = random.Next(0, n);
                boot_data[i] = data[index];
            }

            if (Test.is_Difference(n, boot_data))
            {
                reordered_data = Transform.get_Ordered_Array(n, boot_data);
                percentile_data[count] = calc_Percentile(n, Coverage, reordered_data);
                // b_below_a counts the accepted resample estimates that fall below the full-sample
                // percentile.
                if (percentile_data[count] < original_utl) b_below_a++;
                count++;
            }

        }
        while (count < nboot);

        // z1 comes from the fraction of estimates below original_utl, and z2 from 1 - ConfCoef.
        // Their sum z_bias is then adjusted by the acceleration a to give z_alpha.
        z1 = Calc.Normal_Quantile(1.0 - (double)b_below_a / (double)nboot);
        z2 = Calc.Normal_Quantile(1.0 - ConfCoef);
        z_bias = z1 + z2;
        z_alpha = z1 + z_bias / (1 - a * z_bias);

        // Negative z_alpha is evaluated as 1 - CDF(-z_alpha), using the symmetry of the normal
        // distribution, so the CDF is only called with a non-negative argument.
        if (z_alpha >= 0.0)
        {
            alpha_star = Calc.Normal_CDF(z_alpha);
        }
        else
        {
            alpha_star = 1.0 - Calc.Normal_CDF(-z_alpha);
        }

        Sort.bobsort(percentile_data, 0, (nboot - 1));

        // alpha_star replaces ConfCoef as the rank fraction. The index is clamped to 0..nboot-1,
        // so fractions near 0 or 1 still land on a valid element. For example, alpha_star = 0.75
        // with nboot = 2000 gives 1499.
        percentile_index = (int)(nboot * alpha_star - 1.0);
        if (percentile_index < 0) percentile_index = 0;
        if (percentile_index >= nboot) percentile_index = nboot - 1;
        return percentile_data[percentile_index];

    }//end of calc_BCA_Bootstrap_UTL




    public static double calc_Normal_UPL(int n, double mean, double stdv, double ConfCoef)
    {
        double tcutoff;
        double upl;

        // Standard normal UPL for one future value: mean + t·stdv·sqrt(1 + 1/n).
        tcutoff = Calc.T_Cutoff(n, ConfCoef);
        if (Double.IsNaN(tcutoff)) return Double.NaN;
        upl = mean + tcutoff * stdv * Math.Sqrt(1.0 + 1.0 / n);
        return upl;

    }//end of calc_Normal_UPL




    public static double calc_Normal_UPL(int n, double ConfCoef, double[] data)
    {
        double tcutoff;
        double mean, stdv;
        double upl;

        // The cutoff is checked before the moments are computed, so an invalid n or ConfCoef gives
        // NaN without reading data.
        tcutoff = Calc.T_Cutoff(n, ConfCoef);
        if (Double.IsNaN(tcutoff)) return Double.NaN;

        mean = GStat.calc_Mean(n, data);
        stdv = GStat.calc_Standard_Deviation(n, mean, data);
        upl = mean + tcutoff * stdv * Math.Sqrt(1.0 + 1.0 / n);
        return upl;

    }//end of calc_Normal_UPL






    public static double calc_Normal_USL(int n, double ConfCoef, double[] data)
    {
        double D2Max;
        double mean, stdv;

        // calc_One_Sided_D2Max returns a squared quantity, so its square root is taken before it
        // multiplies stdv.
        D2Max = Math.Sqrt(calc_One_Sided_D2Max(n, ConfCoef));

        mean = GStat.calc_Mean(n, data);
        stdv = GStat.calc_Standard_Deviation(n, mean, data);

        return mean + D2Max * stdv;

    }//end of calc_Normal_USL



    public static double calc_Normal_USL(int n, double mean, double stdv, double ConfCoef)
    {
        double D2Max;

        // Same as the data overload, using the supplied moments.
        D2Max = Math.Sqrt(calc_One_Sided_D2Max(n, ConfCoef));
        return mean + D2Max * stdv;

    }//end of calc_Normal_USL






    public static double calc_Log_USL(int n, double meanx, double stdvx, double ConfCoef)
    {
        double D2Max;

        // Applies the same D2Max factor on the log scale, then exponentiates.
        D2Max = Math.Sqrt(calc_One_Sided_D2Max(n, ConfCoef));
        return Math.Exp(meanx + D2Max * stdvx);
    }//end of calc_Log_USL



    public static double calc_One_Sided_D2Max(double wsum, double ConfCoef)
    {
        double cutoff;
        double alpha;

        // wsum < 2.5 rejects a sample size of 2 or less, since the second beta shape (wsum - 2)/2
        // must be positive.
        if (wsum < 2.5) return Double.NaN;
        // alpha is twice the one-sided tail. For example, ConfCoef = 0.95 gives alpha of about
        // 0.1.
        alpha = 2.0 * (1.0 - ConfCoef);

        // The result is (wsum - 1)²/wsum times an inverse beta value at (wsum - alpha)/wsum with
        // shapes 0.5 and (wsum - 2)/2. For example, wsum = 10 and alpha = 0.1 evaluate it at 0.99
        // with shapes 0.5 and 4, scaled by 8.1.
        cutoff = (wsum - 1.0) * (wsum - 1.0);
        cutoff = cutoff *
            Calc.InverseCumulativeBeta((wsum - alpha) / wsum,
                0.5, (wsum - 2.0) / 2.0) / wsum;

        return cutoff;

    }//end of calc_One_Sided_D2Max



    public static double calc_Log_UPL(int n, double meanx, double stdvx, double ConfCoef)
    {
        double tcutoff;
        double upl;

        tcutoff = Calc.T_Cutoff(n, ConfCoef);
        if (Double.IsNaN(tcutoff)) return Double.NaN;
        // Lognormal UPL: computes the normal UPL on log-scale moments, then exponentiates.
        upl = Math.Exp(meanx + tcutoff * stdvx * Math.Sqrt(1.0 + 1.0 / n));
        return upl;
    }//end of calc_Log_UPL




    public static double calc_Nonparametric_UPL(int n, double ConfCoef, double[] ordered_data)
    {
        double limit;
        double rem;
        int lower, upper;

        // Needs n >= 2 and 0 < ConfCoef < 1. ordered_data must hold at least n values.
        if (n < 2) return Double.NaN;
        if (ConfCoef <= 0 || ConfCoef >= 1) return Double.NaN;

        // The target rank is ConfCoef·(n + 1), 1-based. Any rank at or beyond n returns the
        // largest value. For example, n = 9 and ConfCoef = 0.95 give a rank of 9.5, so the largest
        // value is returned.
        limit = ConfCoef * (n + 1);
        if (limit >= n)
        {
            return ordered_data[n - 1];
        }
        // For a fractional rank, it interpolates between the neighbouring order statistics. For
        // example, n = 9 and ConfCoef = 0.75 give a rank of 7.5: lower is 6, upper is 7, rem is
        // 0.5, so the result lies midway between the 7th and 8th values.
        lower = (int)(limit - 1);
        upper = (int)limit;
        rem = limit - upper;

        return ordered_data[lower] + rem * (ordered_data[upper] - ordered_data[lower]);
    }//end of calc_Nonparametric_UPL




    public static double calc_Bootstrap_T_UPL(int n, double ConfCoef, double[] data)
    {
        int count = 0;
        int i;
        int index;
        // This overload always uses 2000 resamples.
        int nboot = 2000;
        int percentile_index;
        double mean, stdv, critical_value;
        double[] boot_data = new double[n];
        double[] percentile_data = new double[nboot];

        System.Random random = Utility.Rand();

        if (ConfCoef <= 0 || ConfCoef >= 1) return Double.NaN;
        if (n < 5) return Double.NaN;
        if (Calc.Distinct_Count(n, data) < 4) return Double.NaN;

        // The full-sample mean and deviation both feed the final limit. A NaN in either ends the
        // computation early.
        mean = GStat.calc_Mean(n, data);
        if (Double.IsNaN(mean)) return Double.NaN;

        stdv = GStat.calc_Standard_Deviation(n, mean, data);
        if (Double.IsNaN(stdv)) return Double.NaN;

        do
        {
            percentile_data[count] = 0.0;
            for (i = 0; i < n; i++)
            {
                index = random.Next(0, n);
                boot_data[i] = data[index];
            }
            if (Test.is_Difference(n, boot_data))
            {
                double mean_temp;
                double std_temp;
                double new_val;

                mean_temp = GStat.calc_Mean(n, boot_data);
                std_temp = GStat.calc_Standard_Deviation(n, mean_temp, boot_data);
                // Each pivot compares the resample mean with a single value drawn at random from
                // the original data, divided by the resample deviation times sqrt(1 + 1/n).
                new_val = data[random.Next(0, n)];
                percentile_data[count] = (mean_temp - new_val) / (std_temp * Math.Sqrt(1.0 + 1.0 / n));
                count++;
            }
        }
        while (count < nboot);

        Sort.bobsort(percentile_data, 0, (nboot - 1));
        // Reads the lower-tail pivot at zero-based position nboot·(1 - ConfCoef) - 1. For example,
        // ConfCoef = 0.75 gives 2000·0.25 - 1 = 499.
        percentile_index = (int)(nboot * (1.0 - ConfCoef) - 1);

        critical_value = percentile_data[percentile_index];

        // Subtracting the lower-tail pivot, scaled by the full-sample stdv·sqrt(1 + 1/n), turns it
        // into the upper limit.
        return mean - critical_value * stdv * Math.Sqrt(1.0 + 1.0 / n);

    }//end of calc_Bootstrap_T_UPL





    public static double calc_Chebyshev_UPL(int n, double ConfCoef, double[] data)
    {
        double cutoff;
        double mean, stdv;
        double upl;

        // Uses the same Chebyshev form as calc_KM_Chebyshev_UPL, but with ordinary sample moments
        // instead of Kaplan–Meier ones.
        cutoff = Calc.Chebyshev_Cutoff(ConfCoef);
        if (Double.IsNaN(cutoff)) return Double.NaN;

        mean = GStat.calc_Mean(n, data);
        if (Double.IsNaN(mean)) return Double.NaN;

        stdv = GStat.calc_Standard_Deviation(n, mean, data);
        if (Double.IsNaN(stdv)) return Double.NaN;

        upl = mean + cutoff * stdv * Math.Sqrt(1.0 + 1.0 / n);

        return upl;
    }//end of calc_Chebyshev_UPL






    public static double calc_IQR_Upper_Limit(int n, double[] ordered_data)
    {
        double Q_25, Q_75;

        if (n < 2) return Double.NaN;

        // Upper fence Q3 + 1.5·(Q3 - Q1). For example, {1, 2, 3, 4, 10} gives Q1 = 2 and Q3 = 4,
        // so the fence is 7.
        Q_25 = calc_Quartile(n, 0.25, ordered_data);
        Q_75 = calc_Quartile(n, 0.75, ordered_data);

        return Q_75 + 1.5 * (Q_75 - Q_25);

    }//end of calc_IQR_Upper_Limit




    public static double calc_Percentile(int n, double p, double[] ordered_data)
    {
        double rem;
        double an;
        int index, j;
        if (ordered_data == null) return Double.NaN;
        // The position is p·(n - 1) on a zero-based index, and the result interpolates linearly
        // between the two neighbours. p must lie in [0, 1]. For example, n = 5 and p = 0.9 give a
        // position of 3.6, which blends ordered_data[3] and ordered_data[4] at 0.6.
        an = p * (n - 1);

        index = (int)an;
        j = (int)an;
        rem = an - index;


        // An exact integer position, including p = 1, returns that element directly, so j + 1 is
        // never read past the end.
        if (rem == 0)
        {
            return ordered_data[j];
        }

        return ordered_data[j] + rem * (ordered_data[j + 1] - ordered_data[j]);

    }//end of calc_Percentile





    public static double calc_Nonparametric_Percentile(int n, double p, double[] ordered_data)
    {
        // Uses the same interpolation as calc_Percentile, but also rejects n < 1.
        if (n < 1) return Double.NaN;
        if (ordered_data == null) return Double.NaN;

        double rem;
        double an;
        int index, j;


        an = p * (n - 1);

        index = (int)an;
        j = (int)an;
        rem = an - index;


        if (rem == 0)
        {
            return ordered_data[j];
        }

        return ordered_data[j] + rem * (ordered_data[j + 1] - ordered_data[j]);
    }//end of calc_Nonparametric_Percentile




    public static double calc_Quartile(int n, double p, double[] ordered_data)
    {
        double rem;
        double an;
        int index, j;

        if (ordered_data == null) return Double.NaN;
        // Uses the same interpolation rule as calc_Percentile. calc_IQR_Upper_Limit calls it with
        // p = 0.25 and 0.75.
        an = p * (n - 1);

        index = (int)an;
        j = (int)an;
        rem = an - index;

        if (rem == 0)
        {
            return ordered_data[j];
        }

        return ordered_data[j] + rem * (ordered_data[j + 1] - ordered_data[j]);

    }//end of calc_Quartile






    public static double calc_Normal_Percentile(int n, double mean, double stdv, double ConfCoef)
    {  
        double p;

        // The percentile is mean + z·stdv, where z is the normal quantile at 1 - ConfCoef.
        p = Calc.Normal_Quantile(1 - ConfCoef);
        if (Double.IsNaN(p)) return Double.NaN;

        return mean + p * stdv;
    }//end of calc_Normal_Percentile






    public static double calc_Log_Percentile(int n, double meanx, double stdvx, double ConfCoef)
    {
        double percentile;
        double p;

        p = Calc.Normal_Quantile(1 - ConfCoef);
        if (Double.IsNaN(p)) return Double.NaN;

        // Takes the same normal quantile on the log scale and exponentiates it.
        percentile = Math.Exp(meanx + p * stdvx);
        return percentile;
    }//end of calc_Log_Percentile




    public static double calc_Gamma_Percentile(double K_star, double Theta_star, double ConfCoef)
    {
        double chi;

        // The percentile is the Ppchi2 value at ConfCoef with 2·K_star degrees of freedom, times
        // Theta_star/2. This rests on the rule that 2X/θ has a chi-square distribution with 2k
        // degrees of freedom when X is gamma with shape k and scale θ.
        chi = Calc.Ppchi2(ConfCoef, 2.0 * K_star);
        if (Double.IsNaN(chi)) return Double.NaN;
        return chi * Theta_star / 2.0;

    }//end of calc_Gamma_Percentile





    /// <summary>
    /// Same resampling and final scale stdv * sqrt(1 + 1/n) as the fixed-2000 overload, with nboot
    /// resamples.
    /// </summary>
    public static double calc_Bootstrap_T_UPL(int n, int nboot, double ConfCoef, double[] data)
    {
        int count = 0;
        int i;
        int index;
        double new_val;
        double mean, stdv, critical_value, mean_temp, std_temp;
        double[] boot_data = new double[n];
        double[] percentile_data = new double[nboot];
        System.Random random = Utility.Rand();

        if (ConfCoef <= 0 || ConfCoef >= 1) return Double.NaN;
        if (n < 5) return Double.NaN;
        // Uses the same input checks as the fixed-size overload: n >= 5 and at least four distinct
        // values.
        if (Calc.Distinct_Count(n, data) < 4) return Double.NaN;

        mean = GStat.calc_Mean(n, data);
        if (Double.IsNaN(mean)) return Double.NaN;

        stdv = GStat.calc_Standard_Deviation(n, mean, data);
        if (Double.IsNaN(stdv)) return Double.NaN;

        do
        {
            percentile_data[count] = 0.0;
            for (i = 0; i < n; i++)
            {
                index = random.Next(0, n);
                boot_data[i] = data[index];
            }

            if (Test.is_Difference(n, boot_data))
            {
                mean_temp = GStat.calc_Mean(n, boot_data);
                std_temp = GStat.calc_Standard_Deviation(n, mean_temp, boot_data);
                new_val = data[random.Next(0, n)];
                percentile_data[count] = (mean_temp - new_val) /
                    (std_temp * Math.Sqrt(1.0 + 1.0 / n));
                count++;
            }

        }



        while (count < nboot);


        Sort.bobsort(percentile_data, 0, (nboot - 1));

        int percentile_index;
        // With nboot resamples, the lower-tail position is nboot·(1 - ConfCoef) - 1, zero-based.
        percentile_index = (int)(nboot * (1.0 - ConfCoef) - 1);

        critical_value = percentile_data[percentile_index];

        return mean - critical_value * stdv * Math.Sqrt(1.0 + 1.0 / n);

    }//end of calc_Bootstrap_T_UPL




    public static double calc_KM_Log_UPL(int n,
            double ConfCoef, double[] data, double[] detects)
    {

        double cutoff;
        double mean, stdv;
        double upl;
        double[] log_data; 

        // The t cutoff uses the full count n, whatever the detects array holds.
        cutoff = Calc.T_Cutoff(n, ConfCoef);
        if (Double.IsNaN(cutoff)) return Double.NaN;

        // The data are logged before the Kaplan–Meier estimates, so mean and stdv are on the log
        // scale. A null log array gives NaN.
        log_data = Transform.get_Log_Transformed_Array(n, data);

        if (log_data == null) return Double.NaN;

        mean = KM.calc_Kaplan_Meier_Mean(n, log_data, detects);
        stdv = KM.calc_Kaplan_Meier_Standard_Deviation(n, log_data, detects);
        upl = mean + cutoff * stdv * Math.Sqrt(1.0 + 1.0 / n);

        // Exponentiating returns the log-scale limit to the original units.
        return Math.Exp(upl);
    }//end of calc_KM_Log_UPL





    public static double calc_KM_Log_UTL(int n, double ConfCoef, double proportion,
        double[] data, double[] detects)
    {
        double K;
        double mean, stdv;
        double UTL;
        double[] log_data;

        log_data = Transform.get_Log_Transformed_Array(n, data);

        if (log_data == null) return Double.NaN;
        mean = KM.calc_Kaplan_Meier_Mean(n, log_data, detects);
        stdv = KM.calc_Kaplan_Meier_Standard_Deviation(n, log_data, detects);

        // Computes the tolerance factor from n, proportion and ConfCoef, then applies it to the
        // log-scale Kaplan–Meier moments before exponentiating.
        K = Tol.calc_Tolerance_K_Factor(n, proportion, ConfCoef);

        UTL = mean + stdv * K;

        return Math.Exp(UTL);
    }//end of calc_KM_Log_UTL






    public static double calc_KM_Log_USL(int n, double ConfCoef, double[] data, double[] detects)
    {

        double[] log_data;


        log_data = Transform.get_Log_Transformed_Array(n, data);

        if (log_data == null) return Double.NaN;

        double D2Max;
        double mean, stdv;


        mean = KM.calc_Kaplan_Meier_Mean(n, log_data, detects);
        stdv = KM.calc_Kaplan_Meier_Standard_Deviation(n, log_data, detects);

        // Takes D2Max from RobLimits.calc_One_Sided_D2Max, not from this class's method of the
        // same name, and square-roots it as the other USL methods do.
        D2Max = Math.Sqrt(RobLimits.calc_One_Sided_D2Max(n, ConfCoef));
        return Math.Exp(mean + D2Max * stdv);

    }//end of calc_KM_Log_USL
}//end of class
}
