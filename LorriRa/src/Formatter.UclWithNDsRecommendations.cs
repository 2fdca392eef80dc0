/*
 * Picks which 95% UCL to report for data with nondetects (NDs), and prints the note lines that go
 * with the recommendation. Each static *_wNDs_Recommendation method gets UCL values that were
 * already computed. It branches on sample size n, percent NDs (actual_pnd) and a spread measure
 * (observed_stdvx or observed_kstar), and returns one to three labels with values formatted by
 * SForm.get_String. It also returns a UCL_WNDS code in Try_This, b_flag when a chosen UCL is above
 * observed_max, and na_flag when a chosen UCL is NaN. The caller prints these outputs. The two
 * instance methods only write fixed lines through IOutputFormatter.
 */
using System.Linq;
using System.Drawing;
using ProLib;

namespace LorriRa
{
    public partial class Formatter
    {
        
        #region "OLD"
        /// <summary>
        /// Codes for UCL choices on data without NDs. NONE is the first member, so it is value 0
        /// and the default for a field of this type.
        /// </summary>
        public enum UCL_Table
        {
            NONE,
            Student_T,
            Approximate_Gamma,
            Adjusted_Gamma,
            Bootstrap_T,
            Boot_T_OR_Halls,
            BCA,
            Student_T_OR_BCA,
            Student_T_OR_Modified_T,
            Student_T_OR_Modified_T_OR_HUCL,
            Halls_Bootstrap,
            HUCL,
            Cheb_MUVE_95,
            Cheb_MUVE_975,
            Cheb_MUVE_99,
            Cheb_Mean_SD_95,
            Cheb_Mean_SD_975,
            Cheb_Mean_SD_99
        };

        /// <summary>
        /// Prints a blank line in every case. When Approximate_warning is true it also prints two
        /// red, centered lines and a second blank line. It uses the same leading argument 12 and
        /// 'c' as the other print calls in this file.
        /// </summary>
        private void Approximate_Warning_Recommendation_Note(IOutputFormatter outputF,
               bool Approximate_warning)
        {
            // Printed whether or not the warning applies, so callers always get at least one blank
            // line from this method.
            outputF.PrintBlankLine(12);

            if (Approximate_warning)
            {
                outputF.PrintMessageLine(12, FontStyle.Regular, Color.Red, 'c', "When a data set follows an approximate distribution passing only one of the GOF tests,");
                outputF.PrintMessageLine(12, FontStyle.Regular, Color.Red, 'c', "it is suggested to use a UCL based upon a distribution passing both GOF tests in LorriRa");
                // The closing blank line is printed only with the warning. With the flag false the
                // method prints just the one blank line above.
                outputF.PrintBlankLine(12);
            }
        }        

        /// <summary>
        /// Older set of codes for UCL choices on data with NDs. The methods in this region assign
        /// UCL_WNDS values, not these. NONE is value 0, and names joined with OR stand for two
        /// candidate UCLs offered together.
        /// </summary>
        public enum OLD_UCL_WNDS
        {
            NONE,

            KM_BOOT_PERCT,

            KM_T_OR_KM_BOOT_PERCT,

            KM_ADJUSTED_GAMMA,

            GROS_ADJUSTED_GAMMA,

            KM_APPROXIMATE_GAMMA,

            KM_APPROXIMATE_GAMMA_OR_GROS_ADJUSTED_GAMMA,

            KM_APPROXIMATE_GAMMA_OR_GROS_APPROXIMATE_GAMMA,

            KM_T_OR_ADJUSTED_GAMMAS,

            KM_T_OR_APPROXIMATE_GAMMAS,

            KM_BCA_OR_ADJUSTED_GAMMAS,

            KM_BCA_OR_APPROXIMATE_GAMMAS,

            KM_CHEB_95_OR_ADJUSTED_GAMMAS,

            KM_CHEB_95_OR_APPROXIMATE_GAMMAS,

            KM_BOOT_PERCT_OR_ADJUSTED_GAMMAS,

            KM_BOOT_PERCT_OR_APPROXIMATE_GAMMAS,

            KM_T_OR_KM_HUCL,

            KM_HUCL,

            KM_BOOT_T,

            KM_CHEB_975_OR_KM_CHEB_99,

            KM_BCA,

            KM_CHEB_95,

            KM_CHEB_975,

            KM_CHEB_99,

            KM_T_OR_KM_HUCL_OR_KM_BCA
        };

        /// <summary>
        /// Older selector, keyed on observed_stdvx in four bands (&lt;=1.0, &lt;=1.5, &lt;=2.0,
        /// above). Inside a band it then checks actual_pnd and n. Each branch sets
        /// r_string0/r_value0 and may raise b_flag or na_flag. Only the low-band branch with the
        /// highest pnd also fills r_string1/r_value1. The other branches leave them as empty
        /// strings.
        /// </summary>
        private static void OLD_Nonparametric_wNDs_Recommendation(int n,
               bool fp_Flag,
               double observed_max,
               double actual_pnd,
               double observed_stdvx,
               double km_95_cheb_ucl,
               double km_975_cheb_ucl,
               double km_99_cheb_ucl,
               double km_bca_ucl,
               double km_t_ucl,
               double km_percentile_bootstrap_ucl,
               out bool b_flag,
               out bool na_flag,
               out UCL_WNDS Try_This,
               out string r_string0,
               out string r_string1,
               out string r_value0,
               out string r_value1)
        {
            // Both flags start false, and the branches below only ever set them to true. A flag
            // raised for the first candidate therefore stays raised even if the second candidate
            // passes.
            b_flag = false;
            na_flag = false;

            // Preset because most branches give only one candidate. C# requires every out
            // parameter to be assigned before return. r_string0 and r_value0 are not preset, so
            // every branch below must assign them or the method will not compile.
            r_string1 = "";
            r_value1 = "";

            // The BCA branches below never assign Try_This, so for them the code stays NONE while
            // r_string0 still names the BCA UCL.
            Try_This = UCL_WNDS.NONE;

            // Band limits use <=, so a value on a boundary falls in the lower band. For example,
            // observed_stdvx = 1.0 takes this branch and 1.01 takes the next one.
            if (observed_stdvx <= 1.0)
            {
                // low variability data
                if (actual_pnd < 20.0)
                {
                    // large percent NDs
                    if (n < 70)
                    {
                        // b_flag means the recommended UCL is larger than the largest observed
                        // value. A comparison with NaN is false in C#, so a NaN UCL never raises
                        // b_flag here.
                        if (km_95_cheb_ucl > observed_max) b_flag = true;
                        Try_This = UCL_WNDS.KM_CHEB_95;
                        r_string0 = "95% KM (Chebyshev) UCL";
                        r_value0 = SForm.get_String(fp_Flag, km_95_cheb_ucl);
                    }
                    else
                    {
                        // The NaN test runs first and the else-if skips the max comparison for
                        // NaN. A NaN BCA UCL therefore sets na_flag but never b_flag.
                        if (double.IsNaN(km_bca_ucl)) na_flag = true;
                        else if (km_bca_ucl > observed_max) b_flag = true;
                        r_string0 = "95% KM (BCA) UCL";
                        r_value0 = SForm.get_String(fp_Flag, km_bca_ucl);
                    }
                }
                else if (actual_pnd < 40.0)
                {
                    // moderate percent NDs
                    if (double.IsNaN(km_bca_ucl)) na_flag = true;
                    else if (km_bca_ucl > observed_max) b_flag = true;
                    r_string0 = "95% KM (BCA) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_bca_ucl);
                }
                else
                {
                    // small percent NDs
                    if (km_t_ucl > observed_max) b_flag = true;
                    r_string0 = "95% KM (t) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_t_ucl);
                    // Only branch in this method with two candidates. The t UCL goes in slot 0 and
                    // the percentile bootstrap UCL in slot 1, and both are checked against
                    // observed_max.
                    Try_This = UCL_WNDS.KM_T_OR_KM_BOOT_PERCT;
                    // na_flag here reflects only the bootstrap value. The t UCL is not checked for
                    // NaN.
                    if (double.IsNaN(km_percentile_bootstrap_ucl)) na_flag = true;
                    else if (km_percentile_bootstrap_ucl > observed_max) b_flag = true;
                    r_string1 = "95% KM (% Bootstrap) UCL";
                    r_value1 = SForm.get_String(fp_Flag, km_percentile_bootstrap_ucl);
                } // end of if else for checking not detect percents
            }
            else if (observed_stdvx <= 1.5)
            {
                // moderate variability data
                if (actual_pnd < 50.0)
                {
                    // large or moderate percent NDs
                    if (n < 40)
                    {
                        // Example: stdvx 1.3, pnd 45, n 30 gives the 97.5% Chebyshev UCL. With n
                        // 40 or more it drops to the 95% Chebyshev UCL.
                        if (km_975_cheb_ucl > observed_max) b_flag = true;
                        Try_This = UCL_WNDS.KM_CHEB_975;
                        r_string0 = "97.5% KM (Chebyshev) UCL";
                        r_value0 = SForm.get_String(fp_Flag, km_975_cheb_ucl);
                    }
                    else
                    {
                        if (km_95_cheb_ucl > observed_max) b_flag = true;
                        Try_This = UCL_WNDS.KM_CHEB_95;
                        r_string0 = "95% KM (Chebyshev) UCL";
                        r_value0 = SForm.get_String(fp_Flag, km_95_cheb_ucl);
                    }
                }
                else
                {
                    // small percent NDs                    
                    if (double.IsNaN(km_bca_ucl)) na_flag = true;
                    else if (km_bca_ucl > observed_max) b_flag = true;
                    r_string0 = "95% KM (BCA) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_bca_ucl);
                } // end of if else for checking not detect percents
            }
            else if (observed_stdvx <= 2.0)
            {
                // high variability data
                if (actual_pnd <= 50.0)
                {
                    // small or moderate percent NDs
                    if (n < 40)
                    {
                        // This band uses pnd <= 50 where the previous band used < 50. A pnd of
                        // exactly 50 therefore goes to this branch, while in the 1.0–1.5 band it
                        // goes to the BCA branch.
                        if (km_99_cheb_ucl > observed_max) b_flag = true;
                        Try_This = UCL_WNDS.KM_CHEB_99;
                        r_string0 = "99% KM (Chebyshev) UCL";
                        r_value0 = SForm.get_String(fp_Flag, km_99_cheb_ucl);
                    }
                    else
                    {
                        if (km_975_cheb_ucl > observed_max) b_flag = true;
                        Try_This = UCL_WNDS.KM_CHEB_975;
                        r_string0 = "97.5% KM (Chebyshev) UCL";
                        r_value0 = SForm.get_String(fp_Flag, km_975_cheb_ucl);
                    }
                }
                else
                {
                    // very large percent NDs
                    if (n < 40)
                    {
                        // For pnd above 50 the levels step down by one from the branch above:
                        // 97.5% for n < 40 and 95% otherwise.
                        if (km_975_cheb_ucl > observed_max) b_flag = true;
                        Try_This = UCL_WNDS.KM_CHEB_975;
                        r_string0 = "97.5% KM (Chebyshev) UCL";
                        r_value0 = SForm.get_String(fp_Flag, km_975_cheb_ucl);
                    }
                    else
                    {
                        if (km_95_cheb_ucl > observed_max) b_flag = true;
                        Try_This = UCL_WNDS.KM_CHEB_95;
                        r_string0 = "95% KM (Chebyshev) UCL";
                        r_value0 = SForm.get_String(fp_Flag, km_95_cheb_ucl);
                    }
                } // end of if else for checking not detect percents
            }
            else
            {
                // very high variability data
                if (n < 60)
                {
                    // Above 2.0 only n matters and actual_pnd is not consulted. n 59 gives the 99%
                    // Chebyshev UCL and n 60 gives 97.5%.
                    if (km_99_cheb_ucl > observed_max) b_flag = true;
                    Try_This = UCL_WNDS.KM_CHEB_99;
                    r_string0 = "99% KM (Chebyshev) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_99_cheb_ucl);
                }
                else
                {
                    if (km_975_cheb_ucl > observed_max) b_flag = true;
                    Try_This = UCL_WNDS.KM_CHEB_975;
                    r_string0 = "97.5% KM (Chebyshev) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_975_cheb_ucl);
                }
            } // end of if else for checking variability data

        } // end of OLD_Nonparametric_wNDs_Recommendation

        /// <summary>
        /// Follows the same band and branch layout as OLD_Nonparametric_wNDs_Recommendation, with
        /// an extra first band for observed_stdvx &lt;= 0.5. That band shifts the former low band
        /// to 0.5–1.0. The outputs and flag rules match that method, and km_Students_t and km_H_UCL
        /// are read only in the new first band.
        /// </summary>
        private static void OLD_Log_wNDs_Recommendation(int n,
                     bool fp_Flag,
                     double observed_max,
                     double actual_pnd,
                     double observed_stdvx,
                     double km_Students_t,
                     double km_H_UCL,
                     double km_95_cheb_ucl,
                     double km_975_cheb_ucl,
                     double km_99_cheb_ucl,
                     double km_bca_ucl,
                     double km_t_ucl,
                     double km_percentile_bootstrap_ucl,
                     out bool b_flag,
                     out bool na_flag,
                     out UCL_WNDS Try_This,
                     out string r_string0,
                     out string r_string1,
                     out string r_value0,
                     out string r_value1)
        {
            // Flags only move from false to true below. r_string0 and r_value0 must be assigned on
            // every branch to satisfy C#'s out rules.
            b_flag = false;
            na_flag = false;

            r_string1 = "";
            r_value1 = "";

            Try_This = UCL_WNDS.NONE;

            // Example: stdvx 0.4 gives both the KM t and KM H-UCL candidates. Neither is compared
            // with observed_max or tested for NaN, so both flags stay false on this path.
            if (observed_stdvx <= .5)
            {
                // low variability data
                r_string0 = "KM Student's t";
                r_value0 = SForm.get_String(fp_Flag, km_Students_t);
                r_string1 = "KM H-UCL";
                r_value1 = SForm.get_String(fp_Flag, km_H_UCL);
                // The only place in this method with two candidates that uses KM_T_OR_KM_HUCL. The
                // small-ND branch further down uses KM_T_OR_KM_BOOT_PERCT.
                Try_This = UCL_WNDS.KM_T_OR_KM_HUCL;
            }
            else if (observed_stdvx <= 1.0)
            {
                // moderate variability data
                if (actual_pnd < 20.0)
                {
                    // large percent NDs
                    if (n < 70)
                    {
                        // From here on, each branch repeats the old nonparametric rules for the
                        // same stdvx and pnd limits, with the same n cut-offs of 70, 40 and 60.
                        if (km_95_cheb_ucl > observed_max) b_flag = true;
                        Try_This = UCL_WNDS.KM_CHEB_95;
                        r_string0 = "95% KM (Chebyshev) UCL";
                        r_value0 = SForm.get_String(fp_Flag, km_95_cheb_ucl);
                    }
                    else
                    {
                        // Both BCA branches leave Try_This as NONE, as in the older nonparametric
                        // selector.
                        if (double.IsNaN(km_bca_ucl)) na_flag = true;
                        else if (km_bca_ucl > observed_max) b_flag = true;
                        r_string0 = "95% KM (BCA) UCL";
                        r_value0 = SForm.get_String(fp_Flag, km_bca_ucl);
                    }
                }
                else if (actual_pnd < 40.0)
                {
                    // moderate percent NDs
                    if (double.IsNaN(km_bca_ucl)) na_flag = true;
                    else if (km_bca_ucl > observed_max) b_flag = true;
                    r_string0 = "95% KM (BCA) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_bca_ucl);
                }
                else
                {
                    // small percent NDs
                    if (km_t_ucl > observed_max) b_flag = true;
                    // As in the nonparametric version, the t UCL is checked only against
                    // observed_max. Only the bootstrap UCL is tested for NaN.
                    r_string0 = "95% KM (t) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_t_ucl);
                    Try_This = UCL_WNDS.KM_T_OR_KM_BOOT_PERCT;
                    if (double.IsNaN(km_percentile_bootstrap_ucl)) na_flag = true;
                    else if (km_percentile_bootstrap_ucl > observed_max) b_flag = true;
                    r_string1 = "95% KM (% Bootstrap) UCL";
                    r_value1 = SForm.get_String(fp_Flag, km_percentile_bootstrap_ucl);
                } // end of if else for checking not detect percents
            }
            else if (observed_stdvx <= 1.5)
            {
                // moderate variability data
                if (actual_pnd < 50.0)
                {
                    // large or moderate percent NDs
                    if (n < 40)
                    {
                        if (km_975_cheb_ucl > observed_max) b_flag = true;
                        Try_This = UCL_WNDS.KM_CHEB_975;
                        r_string0 = "97.5% KM (Chebyshev) UCL";
                        r_value0 = SForm.get_String(fp_Flag, km_975_cheb_ucl);
                    }
                    else
                    {
                        if (km_95_cheb_ucl > observed_max) b_flag = true;
                        Try_This = UCL_WNDS.KM_CHEB_95;
                        r_string0 = "95% KM (Chebyshev) UCL";
                        r_value0 = SForm.get_String(fp_Flag, km_95_cheb_ucl);
                    }
                }
                else
                {
                    // small percent NDs
                    if (double.IsNaN(km_bca_ucl)) na_flag = true;
                    else if (km_bca_ucl > observed_max) b_flag = true;
                    r_string0 = "95% KM (BCA) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_bca_ucl);
                } // end of if else for checking not detect percents
            }
            else if (observed_stdvx <= 2.0)
            {
                // high variability data
                if (actual_pnd <= 50.0)
                {
                    // small or moderate percent NDs
                    if (n < 40)
                    {
                        if (km_99_cheb_ucl > observed_max) b_flag = true;
                        Try_This = UCL_WNDS.KM_CHEB_99;
                        r_string0 = "99% KM (Chebyshev) UCL";
                        r_value0 = SForm.get_String(fp_Flag, km_99_cheb_ucl);
                    }
                    else
                    {
                        if (km_975_cheb_ucl > observed_max) b_flag = true;
                        Try_This = UCL_WNDS.KM_CHEB_975;
                        r_string0 = "97.5% KM (Chebyshev) UCL";
                        r_value0 = SForm.get_String(fp_Flag, km_975_cheb_ucl);
                    }
                }
                else
                {
                    // very large percent NDs
                    if (n < 40)
                    {
                        if (km_975_cheb_ucl > observed_max) b_flag = true;
                        Try_This = UCL_WNDS.KM_CHEB_975;
                        r_string0 = "97.5% KM (Chebyshev) UCL";
                        r_value0 = SForm.get_String(fp_Flag, km_975_cheb_ucl);
                    }
                    else
                    {
                        if (km_95_cheb_ucl > observed_max) b_flag = true;
                        Try_This = UCL_WNDS.KM_CHEB_95;
                        r_string0 = "95% KM (Chebyshev) UCL";
                        r_value0 = SForm.get_String(fp_Flag, km_95_cheb_ucl);
                    }
                } // end of if else for checking not detect percents
            }
            else
            {
                // very high variability data
                if (n < 60)
                {
                    // n alone picks between 99% and 97.5% here, whatever the ND percentage.
                    if (km_99_cheb_ucl > observed_max) b_flag = true;
                    Try_This = UCL_WNDS.KM_CHEB_99;
                    r_string0 = "99% KM (Chebyshev) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_99_cheb_ucl);
                }
                else
                {
                    if (km_975_cheb_ucl > observed_max) b_flag = true;
                    Try_This = UCL_WNDS.KM_CHEB_975;
                    r_string0 = "97.5% KM (Chebyshev) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_975_cheb_ucl);
                }
            } // end of if else for checking variability data
        } // end of OLD_Log_wNDs_Recommendation

        /// <summary>
        /// Two-stage selector for gamma data. The first stage picks a KM-based UCL for slot 0 from
        /// observed_kstar bands (&lt;=1.0, &lt;=2.0, above) and actual_pnd. The second stage always
        /// fills slots 1 and 2 with the GROS and KM gamma UCLs: adjusted when n &lt; 50,
        /// approximate otherwise. Try_This is never changed from NONE in this method.
        /// </summary>
        private static void OLD_Gamma_wNDs_Recommendation(int n,
                                bool fp_Flag,
                                double observed_max,
                                double actual_pnd,
                                double observed_kstar,
                                double km_cheb_ucl,
                                double km_bca_ucl,
                                double km_t_ucl,
                                double km_percentile_bootstrap_ucl,
                                double e_adGamucl,
                                double e_apGamucl,
                                double km_adGamucl,
                                double km_apGamucl,
                                out bool b_flag,
                                out bool na_flag,
                                out UCL_WNDS Try_This,
                                out string r_string0,
                                out string r_string1,
                                out string r_string2,
                                out string r_value0,
                                out string r_value1,
                                out string r_value2)
        {
            // All six string outputs are left for the branches to assign. Every path through both
            // stages sets each of them, which the C# out rules require.
            na_flag = false;
            b_flag = false;
            Try_This = UCL_WNDS.NONE;
            
            
            // Example: kstar 0.9 and pnd 35 take the moderate branch, so slot 0 holds the BCA UCL.
            // With pnd 55 instead, slot 0 holds the t UCL.
            if (observed_kstar <= 1.0)
            {
                // low variabiltity gamma data
                if (actual_pnd < 30.0)
                {
                    // large percent NDs
                    if (km_cheb_ucl > observed_max) b_flag = true;
                    r_string0 = "95% KM (Chebyshev) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_cheb_ucl);
                }
                else if (actual_pnd < 50.0)
                {
                    // moderate percent NDs
                    if (double.IsNaN(km_bca_ucl)) na_flag = true;
                    else if (km_bca_ucl > observed_max) b_flag = true;
                    r_string0 = "95% KM (BCA) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_bca_ucl);
                }
                else
                {
                    // small percent NDs
                    if (km_t_ucl > observed_max) b_flag = true;
                    r_string0 = "95% KM (t) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_t_ucl);
                }
            }
            else if (observed_kstar <= 2.0)
            {
                // moderate vriability gamma data
                if (actual_pnd <= 10.0)
                {
                    // large percent NDs
                    if (km_cheb_ucl > observed_max) b_flag = true;
                    r_string0 = "95% KM (Chebyshev) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_cheb_ucl);
                }
                else if (actual_pnd < 25.0)
                {
                    // moderate percent NDs
                    if (double.IsNaN(km_bca_ucl)) na_flag = true;
                    else if (km_bca_ucl > observed_max) b_flag = true;
                    // In the 1.0–2.0 band, pnd <= 10 selects Chebyshev and 10 < pnd < 25 selects
                    // BCA. From 25 up to 40 the percentile bootstrap is chosen, and the t UCL
                    // above that.
                    r_string0 = "95% KM (BCA) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_bca_ucl);
                }
                else if (actual_pnd < 40.0)
                {
                    // some moderate percent NDs
                    if (double.IsNaN(km_percentile_bootstrap_ucl)) na_flag = true;
                    else if (km_percentile_bootstrap_ucl > observed_max) b_flag = true;
                    // The NaN check guards the comparison, so a NaN bootstrap UCL sets na_flag and
                    // skips b_flag.
                    r_string0 = "95% KM (Percentile Bootstrap) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_percentile_bootstrap_ucl);
                }
                else
                {
                    // small percent NDs
                    if (km_t_ucl > observed_max) b_flag = true;
                    if (km_t_ucl > observed_max) b_flag = true;
                    r_string0 = "95% KM (t) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_t_ucl);
                }
            }
            else
            {
                // high and very high variabiltity gamma data
                if (actual_pnd <= 20.0)
                {
                    // large percent NDs
                    if (double.IsNaN(km_bca_ucl)) na_flag = true;
                    else if (km_bca_ucl > observed_max) b_flag = true;
                    // For kstar above 2.0, Chebyshev is never chosen. pnd <= 20 gives BCA, below
                    // 40 gives the percentile bootstrap, and otherwise the t UCL.
                    r_string0 = "95% KM (BCA) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_bca_ucl);
                }
                else if (actual_pnd < 40.0)
                {
                    // moderate percent NDs
                    if (double.IsNaN(km_percentile_bootstrap_ucl)) na_flag = true;
                    else if (km_percentile_bootstrap_ucl > observed_max) b_flag = true;
                    r_string0 = "95% KM (Percentile Bootstrap) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_percentile_bootstrap_ucl);
                }
                else
                {
                    // small percent NDs
                    if (km_t_ucl > observed_max) b_flag = true;
                    r_string0 = "95% KM (t) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_t_ucl);
                }
            }

            // Runs after the first stage on every path. Its flags add to whatever the first stage
            // already raised. Example: n 30 fills slots 1 and 2 with the adjusted gamma labels,
            // and n 50 fills them with the approximate ones.
            if (n < 50)
            {
                // na_flag is raised when km_adGamucl is NaN. Otherwise the GROS adjusted value is
                // compared with observed_max. The labels and values are written the same way in
                // both arms.
                if (double.IsNaN(km_adGamucl))
                {
                    na_flag = true;
                    r_string1 = "95% GROS Adjusted Gamma UCL";
                    r_value1 = SForm.get_String(fp_Flag, e_adGamucl);
                }
                else
                {                   
                    if (e_adGamucl > observed_max) b_flag = true;
                    r_string1 = "95% GROS Adjusted Gamma UCL";
                    r_value1 = SForm.get_String(fp_Flag, e_adGamucl);
                }
                // Same NaN test for slot 2. When the KM adjusted value is a number it must exceed
                // observed_max to raise b_flag.
                if (double.IsNaN(km_adGamucl))
                {
                    na_flag = true;
                    r_string2 = "95% Adjusted Gamma KM-UCL";
                    r_value2 = SForm.get_String(fp_Flag, km_adGamucl);
                }
                else
                {                   
                    if (km_adGamucl > observed_max) b_flag = true;
                    r_string2 = "95% Adjusted Gamma KM-UCL";
                    r_value2 = SForm.get_String(fp_Flag, km_adGamucl);
                }
            }
            else
            {
                // The NaN test and the max comparison are separate statements, not an else-if. A
                // NaN value still cannot raise b_flag, because a comparison with NaN is false.
                if (double.IsNaN(e_apGamucl)) na_flag = true;
                if (e_apGamucl > observed_max) b_flag = true;
                r_string1 = "95% GROS Approximate Gamma UCL";
                r_value1 = SForm.get_String(fp_Flag, e_apGamucl);
                if (double.IsNaN(km_apGamucl)) na_flag = true;
                if (km_apGamucl > observed_max) b_flag = true;
                r_string2 = "95% Approximate Gamma KM-UCL";
                r_value2 = SForm.get_String(fp_Flag, km_apGamucl);
            }
        } // end of OLD_Gamma_wNDs_Recommendation

        #endregion OLD

        /// <summary>
        /// Prints three blue, centered lines of guidance text with no blank lines around them. Any
        /// spacing is left to the caller.
        /// </summary>
        private void WNDS_Recommendation_Note(IOutputFormatter outputF)
        {
            outputF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c', "Note: Suggestions regarding the selection of a 95% UCL are provided to help the user to select the most appropriate 95% UCL.");
            outputF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c', "Recommendations are based upon data size, data distribution, and skewness using results from simulation studies.");
            outputF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c', "However, simulations results will not cover all Real World data sets; for additional insight the user may want to consult a statistician.");
        }

        /// <summary>
        /// Always recommends the KM t UCL, whatever the data. b_flag is set when it exceeds
        /// observed_max, and na_flag is never raised.
        /// </summary>
        private static void Normal_wNDs_Recommendation(bool fp_Flag,
                        double observed_max,
                        double km_t_ucl,
                        double km_percentile_bootstrap_ucl,
                        out bool b_flag,
                        out bool na_flag,
                        out UCL_WNDS Try_This,
                        out string r_string0,
                        out string r_string1,
                        out string r_value0,
                        out string r_value1)
        {
            b_flag = false;
            na_flag = false;

            Try_This = UCL_WNDS.NONE;

            // Every string output is preset to empty, so unused slots reach the caller as ""
            // rather than unassigned. The same presetting is repeated in the later selectors.
            r_string0 = "";
            r_string1 = "";
            r_value0 = "";
            r_value1 = "";

            if (km_t_ucl > observed_max) b_flag = true;

            r_string0 = "95% KM (t) UCL";
            r_value0 = SForm.get_String(fp_Flag, km_t_ucl);
            // The only result this method produces. Try_This is KM_T on every call.
            Try_This = UCL_WNDS.KM_T;
        }

        /// <summary>
        /// Chooses gamma UCLs from observed_kstar and n in five ordered cases. kstar &lt;= 1.0 is
        /// split at n 15 and n 50, and kstar above 1.0 is split at n 50. Slot 1 is filled only
        /// where two candidates are offered. The khat and kstar estimates other than observed_kstar
        /// are taken as parameters but never read here.
        /// </summary>
        private static void Gamma_wNDs_Recommendation(int n,
                                        bool fp_Flag,
                                        double observed_max,
                                        double observed_khat,
                                        double observed_kstar,
                                        double e_khat,
                                        double e_kstar,
                                        double km_khat,
                                        double km_kstar,
                                        double km_bootstrap_t_ucl,
                                        double km_h_ucl,
                                        double e_adGamucl,
                                        double e_apGamucl,
                                        double km_adGamucl,
                                        double km_apGamucl,
                                        out bool b_flag,
                                        out bool na_flag,
                                        out UCL_WNDS Try_This,
                                        out string r_string0,
                                        out string r_string1,
                                        out string r_value0,
                                        out string r_value1)
        {
            b_flag = false;
            na_flag = false;
            Try_This = UCL_WNDS.NONE;
            
            r_string0 = "";
            r_string1 = "";
            r_value0 = "";
            r_value1 = "";

            // Checked first, so small samples with low kstar never reach the gamma branches.
            // Example: kstar 0.8 and n 12 give KM bootstrap t in slot 0 and the Hall's bootstrap
            // value (km_h_ucl) in slot 1, with no flag checks.
            if ((observed_kstar <= 1.0) && (n < 15))
            {
                r_string0 = "95% KM Bootstrap t UCL";
                r_value0 = SForm.get_String(fp_Flag, km_bootstrap_t_ucl);
                r_string1 = "95% Hall's Bootstrap";
                r_value1 = SForm.get_String(fp_Flag, km_h_ucl);
                Try_This = UCL_WNDS.KM_BOOT_T_OR_KM_HUCL;
            }
            else if ((observed_kstar <= 1.0) && (n < 50))
            {
                // For 15 <= n < 50 with low kstar, the adjusted gamma UCL is used when it is a
                // number. A NaN value falls back to the approximate UCL, sets na_flag, and changes
                // the label to say so.
                if (double.IsNaN(km_adGamucl))
                {
                    na_flag = true;
                    if (km_apGamucl > observed_max) b_flag = true;
                    r_string0 = "95% KM Approximate Gamma UCL (adjusted Ganna UCL N/A)";
                    r_value0 = SForm.get_String(fp_Flag, km_apGamucl);
                    Try_This = UCL_WNDS.KM_APPROXIMATE_GAMMA;
                }
                else
                {
                    r_string0 = "95% KM Adjusted Gamma UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_adGamucl);
                    Try_This = UCL_WNDS.KM_ADJUSTED_GAMMA;
                }
            }
            else if (observed_kstar <= 1.0)
            {
                // Low kstar with n >= 50: only the approximate gamma UCL is offered and checked
                // against observed_max.
                if (km_apGamucl > observed_max) b_flag = true;
                r_string0 = "95% KM Approximate Gamma UCL";
                r_value0 = SForm.get_String(fp_Flag, km_apGamucl);
                Try_This = UCL_WNDS.KM_APPROXIMATE_GAMMA;

            } else if (n < 50)
            {                
                // Reached for kstar > 1.0 with n < 50. Example: kstar 1.5 and n 30 with a numeric
                // km_adGamucl offer both adjusted UCLs, and either one above observed_max raises
                // b_flag. A NaN km_adGamucl leaves only the GROS adjusted UCL and sets na_flag.
                if (double.IsNaN(km_adGamucl))
                {
                    na_flag = true;
                    if (e_adGamucl > observed_max) b_flag = true;
                    r_string0 = "95% GROS Adjusted Gamma UCL";
                    r_value0 = SForm.get_String(fp_Flag, e_adGamucl);
                    Try_This = UCL_WNDS.GROS_ADJUSTED_GAMMA;
                } else
                {
                    if (km_adGamucl > observed_max) b_flag = true;
                    r_string0 = "95% KM Adjusted Gamma UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_adGamucl);
                    if (e_adGamucl > observed_max) b_flag = true;
                    r_string1 = "95% GROS Adjusted Gamma UCL";
                    r_value1 = SForm.get_String(fp_Flag, e_adGamucl);
                    Try_This = UCL_WNDS.KM_ADJUSTED_GAMMA_OR_GROS_ADJUSTED_GAMMA;
                }
            } else {
                // Remaining case, kstar > 1.0 and n >= 50. Both approximate gamma UCLs are
                // offered, and neither flag is set on this path.
                r_string0 = "95% KM Approximate Gamma UCL";
                r_value0 = SForm.get_String(fp_Flag, km_apGamucl);
                r_string1 = "95% GROS Approximate Gamma UCL";
                r_value1 = SForm.get_String(fp_Flag, e_apGamucl);
                Try_This = UCL_WNDS.KM_APPROXIMATE_GAMMA_OR_GROS_APPROXIMATE_GAMMA;
            }
        }

        /// <summary>
        /// Log-based selector that splits on n at 28 and, below that, on observed_stdvx at 1.5.
        /// Only slot 0 is ever filled. actual_pnd, the Chebyshev, BCA and bootstrap t values are
        /// accepted but not read.
        /// </summary>
        private static void Log_wNDs_Recommendation(int n,
                                        bool fp_Flag,
                                        double observed_max,
                                        double actual_pnd,
                                        double observed_stdvx,
                                        double km_Students_t,
                                        double km_H_UCL,
                                        double km_95_cheb_ucl,
                                        double km_975_cheb_ucl,
                                        double km_99_cheb_ucl,
                                        double km_bca_ucl,
                                        double km_t_ucl,
                                        double km_bootstrap_t_ucl,
                                        out bool b_flag,
                                        out bool na_flag,
                                        out UCL_WNDS Try_This,
                                        out string r_string0,
                                        out string r_string1,
                                        out string r_value0,
                                        out string r_value1)
        {
            b_flag = false;

            na_flag = false;

            Try_This = UCL_WNDS.NONE;

            r_string0 = "";
            r_string1 = "";
            r_value0 = "";
            r_value1 = "";

            // Example: n 20 with stdvx 1.2 gives the KM H-UCL. n 20 with stdvx 1.5 takes the else
            // branch. n 28 or more gives the KM H-UCL whatever the spread.
            if (n < 28)
            {
                if (observed_stdvx < 1.5)
                {
                    if (km_H_UCL > observed_max) b_flag = true;
                    r_string0 = "KM H-UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_H_UCL);
                    Try_This = UCL_WNDS.KM_HUCL;
                }
                else
                {
                    // This branch labels slot 0 with the KM t UCL value and leaves Try_This as
                    // NONE. It is the only path in the method without a code.
                    if (km_Students_t > observed_max) b_flag = true;
                    r_string0 = "KM (t) UCL";
                    r_value0 = SForm.get_String(fp_Flag, km_t_ucl);
                }
            }
            else
            {
                // Same outcome as the low-spread small-sample branch: the KM H-UCL, with b_flag
                // when it exceeds observed_max.
                if (km_H_UCL > observed_max) b_flag = true;
                r_string0 = "KM H-UCL";
                r_value0 = SForm.get_String(fp_Flag, km_H_UCL);
                Try_This = UCL_WNDS.KM_HUCL;
            }

        }

        /// <summary>
        /// Only n is used to decide. When n &gt; 7 it offers the KM t UCL, and otherwise it returns
        /// all slots empty with Try_This NONE and both flags false. The third slot and the other
        /// UCL parameters are accepted but not filled or read here.
        /// </summary>
        private static void Nonparametric_wNDs_Recommendation(int n,
                                                bool fp_Flag,
                                                double observed_max,
                                                double actual_pnd,
                                                double observed_stdvx,
                                                double km_95_cheb_ucl,
                                                double km_975_cheb_ucl,
                                                double km_99_cheb_ucl,
                                                double km_bca_ucl,
                                                double km_t_ucl,
                                                double km_bootstrap_t_ucl,
                                                double km_H_UCL,
                                                out bool b_flag,
                                                out bool na_flag,
                                                out UCL_WNDS Try_This,
                                                out string r_string0,
                                                out string r_string1,
                                                out string r_string2,
                                                out string r_value0,
                                                out string r_value1,
                                                out string r_value2)
        {
            b_flag = false;
            na_flag = false;

            Try_This = UCL_WNDS.NONE;

            r_string0 = "";
            r_value0 = "";
            r_string1 = "";
            r_value1 = "";
            r_string2 = "";
            r_value2 = "";

            // Example: n 8 gives the KM t UCL and n 7 gives no recommendation. The caller must
            // handle the empty strings and NONE.
            if (n > 7)
            {
                if (km_t_ucl > observed_max) b_flag = true;
                r_string0 = "95% KM (t) UCL";
                r_value0 = SForm.get_String(fp_Flag, km_t_ucl);
                Try_This = UCL_WNDS.KM_T;
            }
        }
        /// <summary>
        /// Codes the current selectors return through Try_This so the caller knows which candidates
        /// were offered. Names joined with OR mean two UCLs in slots 0 and 1.
        /// </summary>
        public enum UCL_WNDS
        {
            /// <summary>
            /// Value 0 and the preset in every selector. It also remains the result on the paths
            /// that never assign a code.
            /// </summary>
            NONE,
            /// <summary>
            /// Set by Normal_wNDs_Recommendation on every call and by
            /// Nonparametric_wNDs_Recommendation when n &gt; 7.
            /// </summary>
            KM_T,
            /// <summary>
            /// Set by both older selectors in their small-ND branch, with the percentile bootstrap
            /// UCL in slot 1.
            /// </summary>
            KM_T_OR_KM_BOOT_PERCT,
            KM_BOOT_T,
            /// <summary>
            /// Set by Gamma_wNDs_Recommendation for low kstar, either as the fallback when the
            /// adjusted UCL is NaN or when n &gt;= 50.
            /// </summary>
            KM_APPROXIMATE_GAMMA,
            KM_ADJUSTED_GAMMA,
            /// <summary>
            /// Set only when kstar &gt; 1.0, n &lt; 50 and km_adGamucl is a number, with the GROS
            /// value in slot 1.
            /// </summary>
            KM_ADJUSTED_GAMMA_OR_GROS_ADJUSTED_GAMMA,
            KM_APPROXIMATE_GAMMA_OR_GROS_ADJUSTED_GAMMA,
            /// <summary>
            /// Set for kstar &gt; 1.0 and n &gt;= 50, with the KM value in slot 0 and the GROS
            /// value in slot 1.
            /// </summary>
            KM_APPROXIMATE_GAMMA_OR_GROS_APPROXIMATE_GAMMA,
            /// <summary>
            /// Set when kstar &gt; 1.0, n &lt; 50 and the KM adjusted UCL is NaN, so only the GROS
            /// adjusted UCL is shown.
            /// </summary>
            GROS_ADJUSTED_GAMMA,
            /// <summary>
            /// Set only for kstar &lt;= 1.0 and n &lt; 15, with Hall's bootstrap in slot 1.
            /// </summary>
            KM_BOOT_T_OR_KM_HUCL,
            /// <summary>
            /// Set by Log_wNDs_Recommendation on both of its H-UCL paths.
            /// </summary>
            KM_HUCL,
            /// <summary>
            /// Set by OLD_Log_wNDs_Recommendation for observed_stdvx &lt;= 0.5.
            /// </summary>
            KM_T_OR_KM_HUCL,
            KM_BCA,
            /// <summary>
            /// The three Chebyshev codes are set by the older selectors according to their stdvx,
            /// pnd and n branches.
            /// </summary>
            KM_CHEB_95,
            KM_CHEB_975,
            KM_CHEB_99,
            KM_CHEB_975_OR_KM_CHEB_99,
            KM_T_OR_KM_BCA,
        };
    }
}
