/*
 * Chooses which upper confidence limit method to recommend for a data set, with one selector per
 * assumed distribution, each returning a UCL_Table member. The gamma selector branches on the
 * shape estimate from GAM.calc_K_Hat, and in most branches it computes the candidate UCL and
 * accepts it only if it is a positive number. The lognormal and nonparametric selectors branch on
 * the standard deviation of the log-transformed data, then on sample size. Every selector except
 * the normal one can return NONE, which callers must handle.
 */
namespace ProLib
{
    public class Rec
    {
        /// <summary>
        /// NONE is returned when a needed estimate is NaN or a check fails. The Cheb_Mean_SD
        /// entries differ only by the number in their names; for a given log standard deviation,
        /// the selectors pick higher-numbered ones for smaller samples.
        /// </summary>
        public enum UCL_Table
        {
            NONE,
            Student_T, Approximate_Gamma, Adjusted_Gamma, Bootstrap_T,
            Boot_T_OR_Halls, Student_T_OR_Modified_T,
            Student_T_OR_Modified_T_OR_HUCL,
            Halls_Bootstrap, HUCL,
            Cheb_MUVE_95, Cheb_MUVE_975, Cheb_MUVE_99,
            Cheb_Mean_SD_95, Cheb_Mean_SD_975, Cheb_Mean_SD_99
        };
        /// <summary>
        /// True only when the recommended value is strictly larger; equality gives false, and so
        /// does a NaN in either argument.
        /// </summary>
        public static bool is_Max_Warning(double maximum_observation,
                                          double recommended_ucl_value)
        {
            return (recommended_ucl_value > maximum_observation);
        }
        /// <summary>
        /// Always returns Student_T; the arguments are not read.
        /// </summary>
        public static UCL_Table
              calc_Recommendation_Code_Normal_Distribution(int n, double[] raw_data)
        {
            return UCL_Table.Student_T;
        }
        public static UCL_Table
              calc_Recommendation_Code_Gamma_Distribution(int n, double[] raw_data)
        {
            int NoDistincts = Calc.Distinct_Count(n, raw_data);
            double K_Hat = GAM.calc_K_Hat(n, raw_data);
            if (double.IsNaN(K_Hat))
            {
                return UCL_Table.NONE;
            }
            // Example: K_Hat = 0.3 with n = 20 and the adjusted-gamma flag false gives
            // Adjusted_Gamma if that UCL is positive, otherwise NONE. K_Hat = 0.05 with n = 10
            // needs at least 5 distinct values and then picks by V_Hat.
            if (K_Hat >= 0.5)
            {
                double test_value = UCL.calc_Approximate_Gamma_UCL(n, 0.95,
                                                                   raw_data);
                if (double.IsNaN(test_value) || test_value <= 0.0)
                {
                    return UCL_Table.NONE;
                }
                return UCL_Table.Approximate_Gamma;
            }
            // Computed once because both lower branches switch to Approximate_Gamma when it is
            // set: K_Hat from 0.1 to below 0.5, and K_Hat below 0.1 with n of 15 or more.
            bool bad_K = Test.get_Adjusted_Gamma_UCL_NA_Flag(n, 0.95);
            if (K_Hat >= 0.1)
            {
                if (bad_K)
                {
                    double test_value = UCL.calc_Approximate_Gamma_UCL(n, 0.95,
                                                                   raw_data);
                    if (double.IsNaN(test_value) || test_value <= 0.0)
                    {
                        return UCL_Table.NONE;
                    }
                    return UCL_Table.Approximate_Gamma;
                }
                double test_value2 = UCL.calc_Adjusted_Gamma_UCL(n, 0.95, raw_data);
                if (double.IsNaN(test_value2) || test_value2 <= 0.0)
                {
                    return UCL_Table.NONE;
                }
                return UCL_Table.Adjusted_Gamma;
            }
            double V_Hat = Calc.V_Hat(n, raw_data);
            // Below 0.1 with fewer than 15 values, no gamma UCL is tried. Fewer than 5 distinct
            // values gives NONE, and a NaN or zero V_Hat narrows the choice to Bootstrap_T alone.
            if (n < 15)
            {
                if (NoDistincts < 5)
                {
                    return UCL_Table.NONE;
                }
                if (double.IsNaN(V_Hat) || V_Hat == 0.0)
                {
                    return UCL_Table.Bootstrap_T;
                }
                return UCL_Table.Boot_T_OR_Halls;
            }
            if (bad_K)
            {
                double test_value = UCL.calc_Approximate_Gamma_UCL(n, 0.95,
                                                                   raw_data);
                if (double.IsNaN(test_value) || test_value <= 0.0)
                {
                    return UCL_Table.NONE;
                }
                return UCL_Table.Approximate_Gamma;
            }
            return UCL_Table.Adjusted_Gamma;
        }
        public static UCL_Table calc_Recommendation_Code_Lognormal_Distribution
                                (int n, double[] raw_data)
        {
            Calc.Distinct_Count(n, raw_data);
            // Holds the negation of Test.can_Calc_H_UCL, so it is true when that check fails. When
            // true, the lowest tier drops the HUCL option, and every branch that would give HUCL
            // or Halls_Bootstrap returns NONE instead.
            bool is_Modified_T_UCL_Calculable =
                           !Test.can_Calc_H_UCL(n, 0.95, raw_data);
            double StdDev;
            double[] Log_data = Transform.get_Log_Transformed_Array(n, raw_data);
            StdDev = GStat.calc_Standard_Deviation(n, Log_data);
            // A null log array or a NaN deviation means no recommendation is made.
            if (Log_data == null || double.IsNaN(StdDev))
            {
                return UCL_Table.NONE;
            }
            if (StdDev < 0.5)
            {
                if (is_Modified_T_UCL_Calculable)
                {
                    return UCL_Table.Student_T_OR_Modified_T;
                }
                return UCL_Table.Student_T_OR_Modified_T_OR_HUCL;
            }
            if (StdDev < 1.0)
            {
                if (is_Modified_T_UCL_Calculable)
                {
                    return UCL_Table.NONE;
                }
                return UCL_Table.HUCL;
            }
            // From here each tier tests n against rising cut-offs, and the first one n falls below
            // decides; past the last cut-off the result is HUCL or NONE. Example: log SD 1.8 with
            // n = 12 gives Cheb_Mean_SD_99 and with n = 30 gives Cheb_Mean_SD_95, while 2.2 with n
            // = 40 gives Cheb_Mean_SD_975.
            if (StdDev < 1.5)
            {
                if (n < 25)
                {
                    return UCL_Table.Cheb_Mean_SD_95;
                }
                if (is_Modified_T_UCL_Calculable)
                {
                    return UCL_Table.NONE;
                }
                return UCL_Table.HUCL;
            }
            if (StdDev < 2.0)
            {
                if (n < 20)
                {
                    return UCL_Table.Cheb_Mean_SD_99;
                }
                if (n < 50)
                {
                    return UCL_Table.Cheb_Mean_SD_95;
                }
                if (is_Modified_T_UCL_Calculable)
                {
                    return UCL_Table.NONE;
                }
                return UCL_Table.HUCL;
            }
            if (StdDev < 2.5)
            {
                if (n < 20)
                {
                    return UCL_Table.Cheb_Mean_SD_99;
                }
                if (n < 50)
                {
                    return UCL_Table.Cheb_Mean_SD_975;
                }
                if (n < 70)
                {
                    return UCL_Table.Cheb_Mean_SD_95;
                }
                if (is_Modified_T_UCL_Calculable)
                {
                    return UCL_Table.NONE;
                }
                return UCL_Table.HUCL;
            }
            if (StdDev < 3.0)
            {
                if (n < 30)
                {
                    return UCL_Table.Cheb_Mean_SD_99;
                }
                if (n < 70)
                {
                    return UCL_Table.Cheb_Mean_SD_975;
                }
                if (n < 100)
                {
                    return UCL_Table.Cheb_Mean_SD_95;
                }
                if (is_Modified_T_UCL_Calculable)
                {
                    return UCL_Table.NONE;
                }
                return UCL_Table.HUCL;
            }
            // In this tier samples below 15 get Halls_Bootstrap rather than a Chebyshev method,
            // still subject to the H-UCL check.
            if (StdDev < 3.5)
            {
                if (n < 15)
                {
                    if (is_Modified_T_UCL_Calculable)
                    {
                        return UCL_Table.NONE;
                    }
                    return UCL_Table.Halls_Bootstrap;
                }
                if (n < 50)
                {
                    return UCL_Table.Cheb_Mean_SD_99;
                }
                if (n < 100)
                {
                    return UCL_Table.Cheb_Mean_SD_975;
                }
                if (n < 150)
                {
                    return UCL_Table.Cheb_Mean_SD_95;
                }
                if (is_Modified_T_UCL_Calculable)
                {
                    return UCL_Table.NONE;
                }
                return UCL_Table.HUCL;
            }
            // Log SD of 3.5 or more: under 100 values gives Halls_Bootstrap, or NONE when the
            // H-UCL check fails; otherwise the result is Cheb_Mean_SD_99.
            if (n < 100)
            {
                if (is_Modified_T_UCL_Calculable)
                {
                    return UCL_Table.NONE;
                }
                return UCL_Table.Halls_Bootstrap;
            }
            return UCL_Table.Cheb_Mean_SD_99;
        }
        public static UCL_Table
               calc_Recommendation_Code_NonParametric_Distribution(int n, double[] raw_data)
        {
            int NoDistincts = Calc.Distinct_Count(n, raw_data);
            Test.can_Calc_H_UCL(n, 0.95, raw_data);
            double V_Hat = Calc.V_Hat(n, raw_data);
            // Data that cannot be log-transformed, or has a single distinct value, falls through
            // to Cheb_Mean_SD_95. Otherwise the tiers follow the lognormal selector, except that
            // the bounds 0.5 and 1.0 are inclusive and small samples get Halls_Bootstrap under a
            // distinct-count and V_Hat guard.
            if (Test.is_Log_Transformable(n, raw_data) && NoDistincts > 1)
            {
                double[] Log_data = Transform.get_Log_Transformed_Array(n, raw_data);
                if (Log_data == null)
                {
                    return UCL_Table.NONE;
                }
                double StdDev = GStat.calc_Standard_Deviation(n, Log_data);
                if (StdDev <= 0.5)
                {
                    return UCL_Table.Student_T_OR_Modified_T;
                }
                if (StdDev <= 1.0)
                {
                    return UCL_Table.Cheb_Mean_SD_95;
                }
                // Here n of 10 or more always gives Cheb_Mean_SD_95. Example: n = 8 with 6
                // distinct values and nonzero V_Hat gives Halls_Bootstrap. A NaN V_Hat does not
                // equal 0.0, so it does not block that result.
                if (StdDev < 1.5)
                {
                    if (n < 10)
                    {
                        if (NoDistincts < 5 || V_Hat == 0.0)
                        {
                            return UCL_Table.NONE;
                        }
                        return UCL_Table.Halls_Bootstrap;
                    }
                    if (n < 25)
                    {
                        return UCL_Table.Cheb_Mean_SD_95;
                    }
                    return UCL_Table.Cheb_Mean_SD_95;
                }
                if (StdDev < 2.0)
                {
                    if (n < 10)
                    {
                        if (NoDistincts < 5 || V_Hat == 0.0)
                        {
                            return UCL_Table.NONE;
                        }
                        return UCL_Table.Halls_Bootstrap;
                    }
                    if (n < 20)
                    {
                        return UCL_Table.Cheb_Mean_SD_99;
                    }
                    if (n < 50)
                    {
                        return UCL_Table.Cheb_Mean_SD_95;
                    }
                    return UCL_Table.Cheb_Mean_SD_95;
                }
                if (StdDev < 2.5)
                {
                    if (n < 10)
                    {
                        if (NoDistincts < 5 || V_Hat == 0.0)
                        {
                            return UCL_Table.NONE;
                        }
                        return UCL_Table.Halls_Bootstrap;
                    }
                    if (n < 20)
                    {
                        return UCL_Table.Cheb_Mean_SD_99;
                    }
                    if (n < 50)
                    {
                        return UCL_Table.Cheb_Mean_SD_975;
                    }
                    if (n < 70)
                    {
                        return UCL_Table.Cheb_Mean_SD_95;
                    }
                    return UCL_Table.Cheb_Mean_SD_95;
                }
                if (StdDev < 3.0)
                {
                    if (n < 10)
                    {
                        if (NoDistincts < 5 || V_Hat == 0.0)
                        {
                            return UCL_Table.NONE;
                        }
                        return UCL_Table.Halls_Bootstrap;
                    }
                    if (n < 30)
                    {
                        return UCL_Table.Cheb_Mean_SD_99;
                    }
                    if (n < 70)
                    {
                        return UCL_Table.Cheb_Mean_SD_975;
                    }
                    if (n < 100)
                    {
                        return UCL_Table.Cheb_Mean_SD_95;
                    }
                    return UCL_Table.Cheb_Mean_SD_95;
                }
                if (StdDev < 3.5)
                {
                    // The small-sample cut-off rises to 15 in this tier.
                    if (n < 15)
                    {
                        if (NoDistincts < 5 || V_Hat == 0.0)
                        {
                            return UCL_Table.NONE;
                        }
                        return UCL_Table.Halls_Bootstrap;
                    }
                    if (n < 50)
                    {
                        return UCL_Table.Cheb_Mean_SD_99;
                    }
                    if (n < 100)
                    {
                        return UCL_Table.Cheb_Mean_SD_975;
                    }
                    if (n < 150)
                    {
                        return UCL_Table.Cheb_Mean_SD_95;
                    }
                    return UCL_Table.Cheb_Mean_SD_95;
                }
                // Log SD of 3.5 or more: fewer than 100 values gives Halls_Bootstrap under the
                // same guard, otherwise Cheb_Mean_SD_99.
                if (n < 100)
                {
                    if (NoDistincts < 5 || V_Hat == 0.0)
                    {
                        return UCL_Table.NONE;
                    }
                    return UCL_Table.Halls_Bootstrap;
                }
                return UCL_Table.Cheb_Mean_SD_99;
            }
            return UCL_Table.Cheb_Mean_SD_95;
        }
    }
}
