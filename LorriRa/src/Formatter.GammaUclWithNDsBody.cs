/*
 * Builds the printed report of gamma-based upper confidence limits (UCLs) for the mean of a column
 * that holds non-detects, from a data column and a matching detect-indicator column. After the
 * input is cleaned, a column with no non-detects is handed to the no-non-detect gamma report.
 * Otherwise every value is computed first: detected-only statistics and gamma goodness-of-fit,
 * gamma ROS statistics on an array with imputed non-detects, and Kaplan-Meier (KM) estimates with
 * KM-based gamma UCLs. A recommendation is then picked, and only after that does printing start.
 * The chosen UCL_WNDS value, together with recFlag, decides which printed UCL rows are drawn in
 * blue.
 */
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread;
using ProLib;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace LorriRa
{
	public partial class Formatter
	{
        /// <summary>
        /// Writes the full report for one column through outF, in a fixed section order: general
        /// statistics, KM and nonparametric UCLs, gamma GOF, gamma on detects, gamma ROS, KM gamma
        /// estimates, then the suggested UCL. fp_Flag is passed to every SForm.get_String call,
        /// nboot goes to each bootstrap routine, and ConfCoef is a fraction such as 0.95. It
        /// returns early in three cases: after logging an input error, after delegating the
        /// no-non-detect case, or when validation fails partway through the general statistics.
        /// </summary>
        private void UCLS_wNDs_Gamma_Body(IOutputFormatter outF, bool fp_Flag, int nboot, string columnName, double ConfCoef, double[] raw_dataArray, double[] raw_detectArray)
        {

            int nObserv;
            double[] censorArray;
            double[] dataArray;
            string[] message;
            // DataFix produces the working arrays: nObserv values in dataArray, plus censorArray
            // as their matching detect flags. Everything below reads these outputs, except the
            // missing-observation count, which is taken from the raw column.
            ProLib.DC.DataFix(raw_dataArray, raw_detectArray, out nObserv, out dataArray, out censorArray, out message);
            // When the data column is longer than the detect column, the error is logged and
            // nothing at all is printed for this column.
            if (raw_dataArray.Length > raw_detectArray.Length)
            {
                LogMessage.LogError("Encountered problems with non-detects column: " + columnName + ". Check the data!");
                return;
            }

            // With zero non-detects, the no-non-detect gamma body prints the whole report from the
            // raw data column, and nothing below runs.
            if (NDStat.get_Nondetect_Count(nObserv, censorArray) == 0)
            {
                UCLS_NoNDs_Gamma_Body(outF, fp_Flag, nboot, columnName, ConfCoef, raw_dataArray);
                return;
            }
            // These are column-width layouts for outF. arr2x2_1 is used for every row of two
            // label/value pairs, arr3 for the GOF rows and arr3x1 for the single β row in the KM
            // gamma section.
            int[] arr2by2_55161a = new int[2] { 6, 6 };
            int[] arr3_55161a = new int[3] { 5, 1, 6 };
            int[] arr3x1_55161a = new int[3] { 6, 5, 1 };
            int[] arr2x2_1_55161a = new int[4] { 5, 1, 5, 1 };
            // The label for the chosen coefficient is built here, along with labels for the four
            // fixed levels (90, 95, 97.5, 99) that the Chebyshev table always shows next to it.
            string confCoefStr_55161a = SForm.get_Confidence_Coefficient_String(ConfCoef);
            string confCoefStr_90 = SForm.get_Confidence_Coefficient_String(0.90);
            string confCoefStr_95 = SForm.get_Confidence_Coefficient_String(0.95);
            string confCoefStr_975 = SForm.get_Confidence_Coefficient_String(0.975);
            string confCoefStr_99 = SForm.get_Confidence_Coefficient_String(0.99);
            // This counts missing observations in the raw column, before cleaning; the count is
            // printed only when it is above zero.
            int obsCount_55161a = PStat.get_No_Observation_Count(PStat.calc_Number_Observations(raw_dataArray), raw_dataArray);
            int ndCount_55161a = NDStat.get_Nondetect_Count(nObserv, censorArray);
            // This is the share of non-detects among the cleaned observations, printed with a "%"
            // sign. For example, 3 non-detects in 12 observations give 100.0 * 3 / 12 = 25.0.
            double percent_ND_55161a = (100.0 * ((double)ndCount_55161a)) / ((double)nObserv);
            int numOfDetects_55161a = NDStat.get_Rightmost_Uncensored_Count(nObserv, dataArray, censorArray);
            int numOfNonDetects_55161a = nObserv - numOfDetects_55161a;
            double percent_Observed_ND_55161a = (100.0 * ((double)numOfNonDetects_55161a)) / ((double)nObserv);
            double minimum_ND_55161a = NDStat.calc_Minimum_Nondetect(nObserv, dataArray, censorArray);
            double maximum_ND_55161a = NDStat.calc_Maximum_Nondetect(nObserv, dataArray, censorArray);
            // detNonDetArr holds the non-detect values and detArr only the detected ones.
            // obsNum_55161a is the number of detects, and it is the count used for every "Detects"
            // statistic and every gamma fit on detected data.
            double[] detNonDetArr_55161a = NDStat.get_Non_Detect_Array(nObserv, dataArray, censorArray);
            double[] detArr_55161a = Transform.get_Observed_Data_Array(nObserv, dataArray, censorArray);
            int obsNum_55161a = PStat.calc_Number_Observations(detArr_55161a);
            int distinctCount_55161a = Calc.Distinct_Count(nObserv, dataArray);
            int distinctCount_Detect_55161a = Calc.Distinct_Count(obsNum_55161a, detArr_55161a);
            int distinctCount_Non_Detect_55161a = Calc.Distinct_Count(detNonDetArr_55161a.Length, detNonDetArr_55161a);
            bool leftCensoringFlag = Test.is_Left_Censored_Dataset(nObserv, dataArray, censorArray);
            
            // These summary statistics use detected values only, and they fill the "Detects" rows
            // of General Statistics.
            double minimum_55161a = GStat.calc_Minimum(obsNum_55161a, detArr_55161a);
            double max_55161a = GStat.calc_Maximum(obsNum_55161a, detArr_55161a);
            double mean_55161a = GStat.calc_Mean(obsNum_55161a, detArr_55161a);
            double median_55161a = GStat.calc_Median(obsNum_55161a, detArr_55161a);
            double variance_55161a = GStat.calc_Variance(obsNum_55161a, mean_55161a, detArr_55161a);
            double sd_55161a = GStat.calc_Standard_Deviation(variance_55161a);
            double cov_55161a = GStat.calc_Coefficient_of_Variation(mean_55161a, sd_55161a);
            double skewness_55161a = GStat.calc_Skewness(obsNum_55161a, detArr_55161a);
            double kurtosis_55161a = GStat.calc_Kurtosis(obsNum_55161a, detArr_55161a);

            // The gamma estimates on detects start as NaN and stay NaN when k hat cannot be
            // computed. In that case the gamma statistics section prints a message instead of
            // these values.
            double k_Hat = double.NaN;
            double k_Star = double.NaN;
            double theta_Hat = double.NaN;
            double theta_Star = double.NaN;
            double nu_Hat = double.NaN;
            double nu_Star = double.NaN;

            GAM.calc_Approximate_Chi_Square_Value(obsNum_55161a, ConfCoef, detArr_55161a);


            // k_Hat_flag gates three things: the detected-data gamma estimates here, the GOF tests
            // below, and both the GOF and "Gamma Statistics on Detected Data Only" printouts.
            bool k_Hat_flag = Test.can_Calc_K_Hat(obsNum_55161a, detArr_55161a);
            if (k_Hat_flag)
            {
                // Each estimate feeds the next. k star is a bias correction of k hat for obsNum
                // values, theta is the detect mean divided through the matching k, and nu combines
                // the count with k.
                k_Hat = GAM.calc_K_Hat(obsNum_55161a, detArr_55161a);
                k_Star = GAM.calc_K_Star(obsNum_55161a, k_Hat);
                theta_Hat = GAM.calc_Theta_Hat(mean_55161a, k_Hat);
                theta_Star = GAM.calc_Theta_Star(mean_55161a, k_Star);
                nu_Hat = GAM.calc_NU_Hat(obsNum_55161a, k_Hat);
                nu_Star = GAM.calc_NU_Star(obsNum_55161a, k_Star);

                double x_Hat_55161a = System.Math.Sqrt(k_Star * theta_Star * theta_Star);
                double pch = GAM.calc_P_Chi_Square(ConfCoef, 2 * k_Star);
                double approximateGammaDetects = UCL.calc_Approximate_Gamma_UCL(obsNum_55161a, ConfCoef, detArr_55161a);
                if (!Test.get_Adjusted_Gamma_UCL_NA_Flag(obsNum_55161a, ConfCoef))
                {
                    double adjustedGamma = UCL.calc_Adjusted_Gamma_UCL(obsNum_55161a, ConfCoef, detArr_55161a);
                }
            }

            // The GOF results default to NaN or false, and the three verdict strings default to
            // "not gamma". A string is replaced only when its test passes. The first string is the
            // combined verdict, the second belongs to Anderson-Darling and the third to
            // Kolmogorov-Smirnov.
            double ADA2 = double.NaN;
            double ADCrit = double.NaN;
            double DData = double.NaN;
            double KSCrit = double.NaN;
            bool gammaDist_Flag_55161a = false;
            bool appxGammaDist_Flag_55161a = false;
            bool goodFit_AD = false;
            bool goodFit_KS = false;
            string GOFString_55161a = "Detected Data Not Gamma Distributed at 5% Significance Level";
            string GOFString2_55161a = "Detected Data Not Gamma Distributed at 5% Significance Level";
            string GOFString3_55161a = "Detected Data Not Gamma Distributed at 5% Significance Level";


            if (k_Hat_flag)
            {
                // The exact gamma test and the approximate gamma test are evaluated separately.
                // The combined verdict below prefers the exact one, so a column passing both reads
                // "appear Gamma Distributed".
                gammaDist_Flag_55161a = Test.is_Gamma_Distribution(obsNum_55161a, detArr_55161a);
                appxGammaDist_Flag_55161a = Test.is_Approximate_Gamma_Distribution(obsNum_55161a, detArr_55161a);
                // Both critical values use 0.95, which is the 5% significance level named in the
                // verdict strings, and both are taken at the fitted k hat.
                ADCrit = GOF.calc_Anderson_Darling_Critical_Value(obsNum_55161a, 0.95, k_Hat);
                ADA2 = GOF.calc_Anderson_Darling_A_Square_Value(obsNum_55161a, detArr_55161a);

                KSCrit = GOF.calc_Kolmogorov_Smirnov_Critical_Value(obsNum_55161a, 0.95, k_Hat);

                DData = GOF.calc_Kolmogorov_Smirnov_D_Value(obsNum_55161a, detArr_55161a);

                // Each test passes or fails by comparing its own statistic with its own critical
                // value, so the A-D and K-S lines can disagree with each other and with the
                // combined verdict.
                goodFit_AD = Test.is_AD_Gamma_Distribution(ADA2, ADCrit);
                goodFit_KS = Test.is_KS_Gamma_Distribution(DData, KSCrit);

                if (gammaDist_Flag_55161a)
                    GOFString_55161a = "Detected data appear Gamma Distributed at 5% Significance Level";
                else if (appxGammaDist_Flag_55161a)
                    GOFString_55161a = "Detected data follow Appr. Gamma Distribution at 5% Significance Level";
                if (goodFit_AD)
                    GOFString2_55161a = "Detected data appear Gamma Distributed at 5% Significance Level";
                if (goodFit_KS)
                    GOFString3_55161a = "Detected data appear Gamma Distributed at 5% Significance Level";
            }

            // Gamma ROS results default to NaN. They stay NaN when ROS returns null, and the
            // k-based values also stay NaN when k hat cannot be computed on the imputed array. The
            // ROS section is printed only when the array is not null.
            double meanROSGam = double.NaN;
            double sdROSGam = double.NaN;
            double cvROSGam = double.NaN;
            double maxROSGam = double.NaN;
            double minROSGam = double.NaN;
            double kHatROSGam = double.NaN;
            double kStarROSGam = double.NaN;
            double thetaHatROSGam = double.NaN;
            double thetaStarROSGam = double.NaN;
            double nuHatROSGam = double.NaN;
            double nuStarROSGam = double.NaN;
            double medROSGam = double.NaN;
            double adjustedAlphaROSGam = double.NaN;
            double adjustedChiSquareROSGam = double.NaN;
            double pchGam = double.NaN;
            double approximateGamma = double.NaN;
            double adjustedGammaUCL = double.NaN;
            double approximatGamma95 = double.NaN;
            double adjustedGamma95 = double.NaN;
            // The ROS array combines detected values with gamma-imputed non-detects, and every
            // statistic on it uses nObserv as its length.
            double[] rosGamArray = ROS.get_ROS_Gamma_Estimated_Array(nObserv, dataArray, censorArray);
            string fString = "";
            if (rosGamArray != null)
            {
                maxROSGam = GStat.calc_Maximum(nObserv, rosGamArray);
                minROSGam = GStat.calc_Minimum(nObserv, rosGamArray);
                meanROSGam = GStat.calc_Mean(nObserv, rosGamArray);
                sdROSGam = GStat.calc_Standard_Deviation(GStat.calc_Variance(nObserv, meanROSGam, rosGamArray));
                cvROSGam = GStat.calc_Coefficient_of_Variation(meanROSGam, sdROSGam);
                medROSGam = GStat.calc_Median(nObserv, rosGamArray);
                // Parameter estimation on the imputed array mirrors the detected-only path, but it
                // uses all nObserv values and the ROS mean.
                if (Test.can_Calc_K_Hat(nObserv, rosGamArray))
                {
                    kHatROSGam = GAM.calc_K_Hat(nObserv, rosGamArray);
                    kStarROSGam = GAM.calc_K_Star(nObserv, kHatROSGam);
                    thetaHatROSGam = GAM.calc_Theta_Hat(meanROSGam, kHatROSGam);
                    thetaStarROSGam = GAM.calc_Theta_Star(meanROSGam, kStarROSGam);
                    nuHatROSGam = GAM.calc_NU_Hat(nObserv, kHatROSGam);
                    nuStarROSGam = GAM.calc_NU_Star(nObserv, kStarROSGam);
                    // β here is the adjusted significance level printed in the ROS section, and it
                    // belongs to the adjusted chi-square UCL.
                    adjustedAlphaROSGam = Calc.Crit_Beta(nObserv, ConfCoef);
                    adjustedChiSquareROSGam = GAM.calc_Adjusted_Chi_Square_Value(nObserv, ConfCoef, rosGamArray);
                    // nu star is formatted and trimmed so it can appear inside the chi-square
                    // labels, for example "Approximate Chi Square Value (" + fString + ", α)". If
                    // k hat fails, fString stays empty and the label reads "(, α)".
                    fString = SForm.get_F2_String(nuStarROSGam).Trim();
                    double xHatGam_55161a = System.Math.Sqrt(kStarROSGam * thetaStarROSGam * thetaStarROSGam);
                    double pchGam_55161a = GAM.calc_P_Chi_Square(ConfCoef, 2 * kStarROSGam);
                    approximateGamma = UCL.calc_Approximate_Gamma_UCL(nObserv, ConfCoef, rosGamArray);
                    approximatGamma95 = UCL.calc_Approximate_Gamma_UCL(nObserv, 0.95, rosGamArray);

                }
                // The approximate chi-square value is computed even when k hat on the ROS array
                // failed, so the value can be printed while the k-based rows show NaN.
                pchGam = GAM.calc_Approximate_Chi_Square_Value(nObserv, ConfCoef, rosGamArray);
                // The adjusted UCL stays NaN whenever the NA flag is set. That flag is checked
                // with the detect count and the chosen coefficient, while the UCL itself uses all
                // nObserv imputed values.
                if (Test.get_Adjusted_Gamma_UCL_NA_Flag(obsNum_55161a, ConfCoef))
                    adjustedGammaUCL = double.NaN;
                else
                    adjustedGammaUCL = UCL.calc_Adjusted_Gamma_UCL(nObserv, ConfCoef, rosGamArray);
                // The 95% pair is filled for the ROS rows that show a fixed 95% line next to a
                // different ConfCoef. It stays NaN when the NA flag is set at 0.95.
                if (!Test.get_Adjusted_Gamma_UCL_NA_Flag(obsNum_55161a, 0.95))
                {
                    approximatGamma95 = UCL.calc_Approximate_Gamma_UCL(nObserv, 0.95, rosGamArray);
                    adjustedGamma95 = UCL.calc_Adjusted_Gamma_UCL(nObserv, 0.95, rosGamArray);
                }
            }

            // The KM estimates use every observation with its censoring flag. KM_Mean also gates
            // the whole "Estimates of Gamma Parameters using KM Estimates" table.
            double KM_Mean = KM.calc_Kaplan_Meier_Mean(nObserv, dataArray, censorArray);
            double KM_SD_Of_Mean = KM.calc_Kaplan_Meier_SEM(nObserv, dataArray, censorArray);
            double KM_Variance = KM.calc_Kaplan_Meier_Variance(nObserv, dataArray, censorArray);
            double KM_SD = KM.calc_Kaplan_Meier_Standard_Deviation(nObserv, dataArray, censorArray);
            // The H-UCL takes the KM mean and SD of the logged data, as in the lognormal reports; it
            // stays NaN when the data cannot be logged.
            double[] KM_LogArray = Transform.get_Log_Transformed_Array(nObserv, dataArray);
            double KM_MeanLog = KM_LogArray == null ? double.NaN : KM.calc_Kaplan_Meier_Mean(nObserv, KM_LogArray, censorArray);
            double KM_SDLog = KM_LogArray == null ? double.NaN : KM.calc_Kaplan_Meier_Standard_Deviation(nObserv, KM_LogArray, censorArray);


            // The KM gamma parameters follow the same hat/star chain as the detected-only fit, but
            // k and nu come from the censored data, and theta uses the KM mean.
            double KM_Gam_K_Hat = GAM.calc_KM_Gamma_K_Hat(nObserv, dataArray, censorArray);
            double KM_Gam_Nu_Hat = GAM.calc_KM_Gamma_Nu_Hat(nObserv, dataArray, censorArray);
            double KM_Gam_Theta_Hat = GAM.calc_KM_Gamma_Theta_Hat(KM_Mean, KM_Gam_K_Hat);
            double KM_Gam_K_Star = GAM.calc_KM_Gamma_K_Star(nObserv, KM_Gam_K_Hat);

            double KM_Gam_Nu_Star = GAM.calc_KM_Gamma_Nu_Star(nObserv, KM_Gam_K_Star);
            double KM_Gam_Theta_Star = GAM.calc_KM_Gamma_Theta_Star(KM_Mean, KM_Gam_K_Star);

            // Percentiles are taken at ConfCoef and at four fixed levels. The table below shows
            // the ConfCoef one only when ConfCoef is not among 0.8, 0.9, 0.95 and 0.99.
            double KM_Gam_PERC_Conf = GAM.calc_KM_Gamma_Percentile(nObserv, ConfCoef, dataArray, censorArray);
            double KM_Gam_PERC_80 = GAM.calc_KM_Gamma_Percentile(nObserv, 0.80, dataArray, censorArray);
            double KM_Gam_PERC_90 = GAM.calc_KM_Gamma_Percentile(nObserv, 0.90, dataArray, censorArray);
            double KM_Gam_PERC_95 = GAM.calc_KM_Gamma_Percentile(nObserv, 0.95, dataArray, censorArray);
            double KM_Gam_PERC_99 = GAM.calc_KM_Gamma_Percentile(nObserv, 0.99, dataArray, censorArray);

            // The H-UCL and the bootstrap t UCL just below are not printed here; they are inputs
            // to the recommendation.
            double KM_HUCL = KM.calc_Kaplan_Meier_H_UCL(nObserv, ConfCoef, KM_MeanLog, KM_SDLog);

            double KM_tUCL = KM.calc_Kaplan_Meier_Bootstrap_T_UCL(nObserv, nboot, ConfCoef, dataArray, censorArray);
            // The KM section prints this β only when there is no ROS section, because the ROS
            // section already printed β.
            double adjustedAlpha = Calc.Crit_Beta(nObserv, ConfCoef);
            double KM_Gam_Chi_Adjusted = GAM.calc_KM_Gamma_Adjusted_Chi(nObserv, ConfCoef, dataArray, censorArray);
            double KM_Gam_Chi_Approximate = GAM.calc_KM_Gamma_Approximate_Chi(nObserv, ConfCoef, dataArray, censorArray);
            double KM_Gam_APPR_UCL = GAM.calc_KM_Gamma_Approximate_Gamma_UCL(nObserv, ConfCoef, dataArray, censorArray);
            double KM_Gam_ADJ_UCL = GAM.calc_KM_Gamma_Adjusted_Gamma_UCL(nObserv, ConfCoef, dataArray, censorArray);
            double KM_Gam_PERC = GAM.calc_KM_Gamma_Percentile(nObserv, ConfCoef, dataArray, censorArray);
            double KM_Gam_Perc_Appr = GAM.calc_Hawkins_Wixley_Approximate_Gamma_Percentile(nObserv, ConfCoef, dataArray, censorArray);
            double KM_Gam_Perc_Wilson = GAM.calc_Wilson_Hilferty_Approximate_Gamma_Percentile(nObserv, ConfCoef, dataArray, censorArray);
            // nu star from the KM fit is formatted for the KM chi-square labels, in the same way
            // fString is built for the ROS labels.
            string fStr = SForm.get_F2_String(KM_Gam_Nu_Star).Trim();
            double HW_UCL = UCL.calc_Halls_Bootstrap_UCL(nObserv, nboot, ConfCoef, dataArray);

            double KM_MeanLogD = double.NaN;
            double KM_SD_LogD = double.NaN;

            double[] KM_LogD_Arr = null;
            // Logged-detect statistics are computed only when the cleaned data can be
            // log-transformed. Otherwise KM_LogD_Arr stays null, both logged values stay NaN, and
            // the "Logged Detects" row is skipped.
            bool canLogTransformed_Flag = Test.is_Log_Transformable(nObserv, dataArray);
            if (canLogTransformed_Flag)
            {
                double[] KM_dataArr = Transform.get_Log_Transformed_Array(nObserv, dataArray);
                KM_LogD_Arr = Transform.get_Log_Transformed_Array(obsNum_55161a, detArr_55161a);
                KM_MeanLogD = GStat.calc_Mean(obsNum_55161a, KM_LogD_Arr);
                KM_SD_LogD = GStat.calc_Standard_Deviation(obsNum_55161a, KM_MeanLogD, KM_LogD_Arr);
            }


            // These values fill the KM UCL table. KM_tCutoff is the one printed as "KM (t) UCL".
            double KM_tCutoff = KM.calc_Kaplan_Meier_T_Cutoff_UCL(nObserv, ConfCoef, dataArray, censorArray);
            double KM_ZUCL = KM.calc_Kaplan_Meier_Z_UCL(nObserv, ConfCoef, dataArray, censorArray);
            double KM_JK_UCL = UCL.calc_Kaplan_Meier_Jackknife_UCL(nObserv, ConfCoef, dataArray, censorArray);
            double KM_BS_T_UCL = UCL.calc_Kaplan_Meier_Bootstrap_T_UCL(nObserv, nboot, ConfCoef, dataArray, censorArray);
            double KM_BCA_UCL = UCL.calc_Kaplan_Meier_BCA_UCL(nObserv, nboot, ConfCoef, dataArray, censorArray);
            double KM_Percent_Boot_UCL = KM.calc_Kaplan_Meier_Percentile_UCL(nObserv, nboot, ConfCoef, dataArray, censorArray);
            // The Chebyshev UCL is computed at ConfCoef and at 90, 95, 97.5 and 99%. Where
            // ConfCoef falls among these decides the row order printed below.
            double KM_Cheby = KM.calc_Kaplan_Meier_Chebyshev_UCL(nObserv, ConfCoef, dataArray, censorArray);
            double KM_Cheby_90 = KM.calc_Kaplan_Meier_Chebyshev_UCL(nObserv, 0.90, dataArray, censorArray);
            double KM_Cheby_95 = KM.calc_Kaplan_Meier_Chebyshev_UCL(nObserv, 0.95, dataArray, censorArray);
            double KM_Cheby_975 = KM.calc_Kaplan_Meier_Chebyshev_UCL(nObserv, 0.975, dataArray, censorArray);
            double KM_Cheby_99 = KM.calc_Kaplan_Meier_Chebyshev_UCL(nObserv, 0.99, dataArray, censorArray);
            bool recFlag = false;
            // The distribution tests for the recommendation run on detected values only: normality
            // at 0.99, and lognormality at 0.90 on the logged detects.
            bool normal_Flag_99 = Test.is_Norm_Distribution(obsNum_55161a, 0.99, detArr_55161a);
            bool appxNormal_Flag_99 = Test.is_Approximate_Norm_Distribution(obsNum_55161a, 0.99, detArr_55161a);
            bool logNormalFlag = Test.is_Log_Distribution(obsNum_55161a, 0.90, KM_LogD_Arr);
            bool appxLogNormalFlag = Test.is_Approximate_Log_Distribution(obsNum_55161a, 0.90, KM_LogD_Arr);

            // These flags, the recommendation and slots 0 and 1 of the two string arrays are
            // filled only by the gamma branch of the recommendation chain. In every other case
            // they stay at their defaults.
            bool UCL95_TooBig_flag_55161a = false;
            bool UCL95_NA_flag = false;
            string[] sugStr_55161a = new string[3];
            string[] sugStrValue_55161a = new string[3];
            // After these branches, KM_95_Fits is true exactly when the detects pass the
            // approximate gamma test but not the exact one. It is worked out again before its only
            // use near the end.
            bool KM_95_Fits = false;

            if (gammaDist_Flag_55161a && appxGammaDist_Flag_55161a)
                KM_95_Fits = false;
            else if (appxGammaDist_Flag_55161a)
                KM_95_Fits = true;

            // All six slots start empty, because the printing code treats an empty string as
            // "nothing to print". Slot 2 is printed only when it is non-empty.
            sugStrValue_55161a[2] = "";
            sugStrValue_55161a[1] = "";
            sugStrValue_55161a[0] = "";
            sugStr_55161a[2] = "";
            sugStr_55161a[1] = "";
            sugStr_55161a[0] = "";
            // Only the first matching branch of this chain runs. Every branch except the gamma one
            // sets recFlag and writes plain advice into slot 0, leaving recommendation at NONE so
            // that no UCL row turns blue. The test uses exact equality, so a value like 0.9500001
            // counts as "not 95%".
            UCL_WNDS recommendation = UCL_WNDS.NONE;
            if (ConfCoef != 0.95)
            {
                recFlag = true;
                sugStr_55161a[0] = "   Recommendation Provided only for 95% Confidence Coefficient";
            }
            else if (normal_Flag_99 | appxNormal_Flag_99)
            {
                recFlag = true;
                sugStr_55161a[0] = "   Data appear Normal, May want to try Normal Distribution.";
            }
            else if ((ConfCoef == 0.95) && ((gammaDist_Flag_55161a || appxGammaDist_Flag_55161a)))
            {
                // The recommendation uses the largest detect, the k estimates from the detected,
                // ROS and KM fits, and the candidate UCLs. It returns the chosen UCL_WNDS, two
                // label/value pairs in slots 0 and 1, and flags for "not available" and "exceeds
                // maximum". recFlag stays false on this path.
                Gamma_wNDs_Recommendation(nObserv, fp_Flag, max_55161a, k_Hat, k_Star, kHatROSGam, kStarROSGam, KM_Gam_K_Hat, KM_Gam_K_Star,
                   KM_tUCL, KM_HUCL, adjustedGammaUCL, approximateGamma, KM_Gam_ADJ_UCL, KM_Gam_APPR_UCL,
                   out UCL95_TooBig_flag_55161a, out  UCL95_NA_flag, out  recommendation, out  sugStr_55161a[0], out  sugStr_55161a[1],
                    out sugStrValue_55161a[0], out  sugStrValue_55161a[1]);
            }
            else if (logNormalFlag | appxLogNormalFlag)
            {
                sugStr_55161a[0] = "   Data appear Lognormal, May want to try Lognormal Distribution";
                recFlag = true;
            }
            else
            {
                sugStr_55161a[0] = "   Data do not follow a Discernible Distribution, Might Want to try Nonparametric UCLs";
                recFlag = true;
            }

            // Printing starts here, and every value it uses has already been computed.
            outF.PrintMessageLine(12, FontStyle.Bold, Color.Black, 'l', columnName);
            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "General Statistics");
            outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Total Number of Observations", SForm.get_String(fp_Flag, nObserv), "Number of Distinct Observations", SForm.get_String(fp_Flag, distinctCount_55161a));
            if (obsCount_55161a > 0)
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "", "", "Number of Missing Observations", SForm.get_String(fp_Flag, obsCount_55161a));
            outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Number of Detects", SForm.get_String(fp_Flag, obsNum_55161a), "Number of Non-Detects", SForm.get_String(fp_Flag, ndCount_55161a));
            outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Number of Distinct Detects", SForm.get_String(fp_Flag, distinctCount_Detect_55161a), "Number of Distinct Non-Detects", SForm.get_String(fp_Flag, distinctCount_Non_Detect_55161a));
            // When validation fails, the method stops after the counts above, so none of the later
            // sections appear.
            if (validate.Failed_Data_With_NDs(nObserv, dataArray, censorArray, columnName, outF)) return;
            outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Minimum Detect", SForm.get_String(fp_Flag, minimum_55161a), "Minimum Non-Detect", SForm.get_String(fp_Flag, minimum_ND_55161a));
            outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Maximum Detect", SForm.get_String(fp_Flag, max_55161a), "Maximum Non-Detect", SForm.get_String(fp_Flag, maximum_ND_55161a));
            outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Variance Detects", SForm.get_String(fp_Flag, variance_55161a), "Percent Non-Detects", SForm.get_String(fp_Flag, percent_ND_55161a) + "%");
            outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Mean Detects", SForm.get_String(fp_Flag, mean_55161a), "SD Detects", SForm.get_String(fp_Flag, sd_55161a));
            outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Median Detects", SForm.get_String(fp_Flag, median_55161a), "CV Detects", SForm.get_String(fp_Flag, cov_55161a));
            outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Skewness Detects", SForm.get_String(fp_Flag, skewness_55161a), "Kurtosis Detects", SForm.get_String(fp_Flag, kurtosis_55161a));
            if (canLogTransformed_Flag)
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Mean of Logged Detects", SForm.get_String(fp_Flag, KM_MeanLogD), "SD of Logged Detects", SForm.get_String(fp_Flag, KM_SD_LogD));
            // The too-few-detects check may print its own message, but the report continues either
            // way.
            validate.Data_Has_Too_Few_Detects(nObserv, dataArray, censorArray, outF);
            // A cautionary note is added for fewer than 10 observations, counting detects and
            // non-detects together.
            if (nObserv < 10)
            {
                outF.PrintBlankLine(12);
                outF.PrintWarningLine("Note: Sample size is small (e.g., <10), if data are collected using incremental sampling methodology (ISM) approach,");
                outF.PrintWarningLine("refer also to ITRC Tech Reg Guide on ISM (ITRC 2020 and ITRC 2012) for additional guidance, ");
                outF.PrintWarningLine("but note that ITRC may recommend the t-UCL or the Chebyshev UCL for small sample sizes (n < 7).");
                outF.PrintWarningLine(" The Chebyshev UCL often results in gross overestimates of the mean.");
                outF.PrintWarningLine(" Refer to the LorriRa 5.2 Technical Guide for a discussion of the Chebyshev UCL.");
            }
            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Kaplan-Meier (KM) Statistics using Normal Critical Values and other Nonparametric UCLs");
            outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "KM Mean", SForm.get_String(fp_Flag, KM_Mean), "KM Standard Error of Mean", SForm.get_String(fp_Flag, KM_SD_Of_Mean));
            outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "KM SD", SForm.get_String(fp_Flag, KM_SD), confCoefStr_55161a + "% KM (BCA) UCL", SForm.get_String(fp_Flag, KM_BCA_UCL));
            // The "95%" labels and blue colour appear only when a KM t recommendation was made,
            // which requires ConfCoef to be 0.95. In every other case the labels use the ConfCoef
            // string and the default colour.
            if (!recFlag && recommendation == UCL_WNDS.KM_T)
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Blue, "95% KM (t) UCL", SForm.get_String(fp_Flag, KM_tCutoff), Color.Black, "95% KM (Percentile Bootstrap) UCL", SForm.get_String(fp_Flag, KM_Percent_Boot_UCL));
            else if (!recFlag && recommendation == UCL_WNDS.KM_T_OR_KM_BOOT_PERCT)
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Blue, "95% KM (t) UCL", SForm.get_String(fp_Flag, KM_tCutoff), Color.Blue, "95% KM (Percentile Bootstrap) UCL", SForm.get_String(fp_Flag, KM_Percent_Boot_UCL));
            else if (!recFlag && recommendation == UCL_WNDS.KM_T_OR_KM_HUCL)
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Blue, "95% KM (t) UCL", SForm.get_String(fp_Flag, KM_tCutoff), Color.Black, "95% KM (Percentile Bootstrap) UCL", SForm.get_String(fp_Flag, KM_Percent_Boot_UCL));
            else
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_55161a + "% KM (t) UCL", SForm.get_String(fp_Flag, KM_tCutoff), confCoefStr_55161a + "% KM (Percentile Bootstrap) UCL", SForm.get_String(fp_Flag, KM_Percent_Boot_UCL));
            if (!recFlag && recommendation == UCL_WNDS.KM_BOOT_T)
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Black, "95% KM (z) UCL", SForm.get_String(fp_Flag, KM_ZUCL), Color.Blue, "95% KM Bootstrap t UCL", SForm.get_String(fp_Flag, KM_BS_T_UCL));
            else
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_55161a + "% KM (z) UCL", SForm.get_String(fp_Flag, KM_ZUCL), confCoefStr_55161a + "% KM Bootstrap t UCL", SForm.get_String(fp_Flag, KM_BS_T_UCL));

            // ConfCoef is slotted into sorted order among the fixed levels. For example, 0.92
            // prints 90, 0.92, 95, 97.5 and then 99. Values equal to one of the fixed levels reach
            // the final else branch, which prints only the four fixed rows and can highlight the
            // recommended Chebyshev UCL.
            if (ConfCoef < 0.90)
            {
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_55161a + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby), confCoefStr_90 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_90));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_95 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_95), confCoefStr_975 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_975));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_99 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_99), "", "");
            }
            else if ((ConfCoef > 0.90) && (ConfCoef < 0.95))
            {
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_90 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_90), confCoefStr_55161a + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_95 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_95), confCoefStr_975 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_975));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_99 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_99), "", "");
            }
            else if ((ConfCoef > 0.95) && (ConfCoef < 0.975))
            {
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_90 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_90), confCoefStr_95 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_95));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_55161a + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby), confCoefStr_975 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_975));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_99 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_99), "", "");
            }
            else if ((ConfCoef > 0.975) && (ConfCoef < 0.99))
            {
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_90 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_90), confCoefStr_95 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_95));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_975 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_975), confCoefStr_55161a + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_99 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_99), "", "");
            }
            else if (ConfCoef > 0.99)
            {
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_90 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_90), confCoefStr_95 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_95));

                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_975 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_975), confCoefStr_99 + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_99));


                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_55161a + "% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby), "", "");
            }
            else
            {
                if (!recFlag && recommendation == UCL_WNDS.KM_CHEB_95)
                    outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Black, "90% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_90), Color.Blue, "95% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_95));
                else
                    outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Black, "90% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_90), Color.Black, "95% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_95));
                if (!recFlag && recommendation == UCL_WNDS.KM_CHEB_975_OR_KM_CHEB_99)
                    outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Blue, "97.5% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_975), Color.Blue, "99% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_99));
                else if (!recFlag && recommendation == UCL_WNDS.KM_CHEB_975)
                    outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Blue, "97.5% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_975), Color.Black, "99% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_99));
                else if (!recFlag && recommendation == UCL_WNDS.KM_CHEB_99)
                    outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Black, "97.5% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_975), Color.Blue, "99% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_99));
                else
                    outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Black, "97.5% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_975), Color.Black, "99% KM Chebyshev UCL", SForm.get_String(fp_Flag, KM_Cheby_99));
            }

            //
            // Goodness-of-Fit on Raw Data Detected Observations
            //
            if( k_Hat_flag )
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Gamma GOF Tests on Detected Observations Only");
                if( obsNum_55161a < 3 )
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Not Enough Data to Perform GOF Test");
                else if( double.IsNaN(ADA2) | double.IsNaN(ADCrit) )
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Cannnot Perform Gamma GOF test");
                else
                {
                    outF.PrintSplitTwoColumnTitle(arr3_55161a, "A-D Test Statistic", SForm.get_String(fp_Flag, ADA2), "Anderson-Darling GOF Test");
                    outF.PrintSplitTwoColumnTitle(arr3_55161a, "5% A-D Critical Value", SForm.get_String(fp_Flag, ADCrit), FontStyle.Regular, GOFString2_55161a);
                    outF.PrintSplitTwoColumnTitle(arr3_55161a, "K-S Test Statistic", SForm.get_String(fp_Flag, DData), "Kolmogorov-Smirnov GOF");
                    outF.PrintSplitTwoColumnTitle(arr3_55161a, "5% K-S Critical Value", SForm.get_String(fp_Flag, KSCrit), FontStyle.Regular, GOFString3_55161a);
                    // The combined verdict is drawn in blue when either gamma test passed and in
                    // red otherwise, with a reliability caution when there are fewer than 10
                    // detects.
                    if (gammaDist_Flag_55161a | appxGammaDist_Flag_55161a)
                    {
                        outF.PrintMessageLine(12, FontStyle.Bold, Color.Blue, 'c', GOFString_55161a);
                        if (obsNum_55161a < 10)
                            outF.PrintWarningLine("Note GOF tests may be unreliable for small sample sizes");
                    }
                    else outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', GOFString_55161a);
                }
            }

            if (k_Hat_flag)
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Gamma Statistics on Detected Data Only");
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "k hat (MLE)", SForm.get_String(fp_Flag, k_Hat), "k star (bias corrected MLE)", SForm.get_String(fp_Flag, k_Star));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Theta hat (MLE)", SForm.get_String(fp_Flag, theta_Hat), "Theta star (bias corrected MLE)", SForm.get_String(fp_Flag, theta_Star));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "nu hat (MLE)", SForm.get_String(fp_Flag, nu_Hat), "nu star (bias corrected)", SForm.get_String(fp_Flag, nu_Star));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Mean (detects)", SForm.get_String(fp_Flag, mean_55161a), "", "");
            }
            else if( minimum_55161a <= 0 )
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Gamma Statistics on Detected Data Only");
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Dataset Contains Values <= 0 - Cannot Compute Gamma Statistics!");
            }
            else
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Gamma Statistics on Detected Data Only");
                outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Cannot Compute Gamma Statistics!");
            }

            // The ROS section appears only when imputation produced an array. GROS_Note prints its
            // explanatory text before the numbers.
            if (rosGamArray != null)
            {
                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Gamma ROS Statistics using Imputed Non-Detects");
                GROS_Note(outF);

                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Minimum", SForm.get_String(fp_Flag, minROSGam), "Mean", SForm.get_String(fp_Flag, meanROSGam));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Maximum", SForm.get_String(fp_Flag, maxROSGam), "Median", SForm.get_String(fp_Flag, medROSGam));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "SD", SForm.get_String(fp_Flag, sdROSGam), "CV", SForm.get_String(fp_Flag, cvROSGam));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "k hat (MLE)", SForm.get_String(fp_Flag, kHatROSGam), "k star (bias corrected MLE)", SForm.get_String(fp_Flag, kStarROSGam));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Theta hat (MLE)", SForm.get_String(fp_Flag, thetaHatROSGam), "Theta star (bias corrected MLE)", SForm.get_String(fp_Flag, thetaStarROSGam));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "nu hat (MLE)", SForm.get_String(fp_Flag, nuHatROSGam), "nu star (bias corrected)", SForm.get_String(fp_Flag, nuStarROSGam));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Adjusted Level of Significance (β)", SForm.get_String(fp_Flag, adjustedAlphaROSGam), "", "");
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Approximate Chi Square Value (" + fString + ", α)", SForm.get_String(fp_Flag, pchGam), "Adjusted Chi Square Value (" + fString + ", β)", SForm.get_String(fp_Flag, adjustedChiSquareROSGam));

                // A recommended ROS gamma UCL turns its row blue. Without a recommendation, a
                // ConfCoef below 0.95 prints its own row before the 95% row, one above 0.95 prints
                // the 95% row first, and exactly 0.95 prints a single 95% row.
                if (!recFlag && (recommendation == UCL_WNDS.GROS_ADJUSTED_GAMMA || recommendation == UCL_WNDS.KM_APPROXIMATE_GAMMA_OR_GROS_ADJUSTED_GAMMA || recommendation == UCL_WNDS.KM_ADJUSTED_GAMMA_OR_GROS_ADJUSTED_GAMMA))
                    outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Black, "95% Gamma Approximate UCL", SForm.get_String(fp_Flag, approximateGamma), Color.Blue, "95% Gamma Adjusted UCL", SForm.get_String(fp_Flag, adjustedGammaUCL));
                else if (!recFlag && recommendation == UCL_WNDS.KM_APPROXIMATE_GAMMA_OR_GROS_APPROXIMATE_GAMMA)
                    outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Blue, "95% Gamma Approximate UCL", SForm.get_String(fp_Flag, approximateGamma), Color.Black, "95% Gamma Adjusted UCL", SForm.get_String(fp_Flag, adjustedGammaUCL));
                else if (ConfCoef < 0.95)
                {
                    outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_55161a + "% Gamma Approximate UCL", SForm.get_String(fp_Flag, approximateGamma), confCoefStr_55161a + "% Gamma Adjusted UCL", SForm.get_String(fp_Flag, adjustedGammaUCL));
                    outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Black, "95% Gamma Approximate UCL", SForm.get_String(fp_Flag, approximatGamma95), Color.Black, "95% Gamma Adjusted UCL", SForm.get_String(fp_Flag, adjustedGamma95));
                }
                else if (ConfCoef > 0.95)
                {
                    outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Black, "95% Gamma Approximate UCL", SForm.get_String(fp_Flag, approximatGamma95), Color.Black, "95% Gamma Adjusted UCL", SForm.get_String(fp_Flag, adjustedGamma95));
                    outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_55161a + "% Gamma Approximate UCL", SForm.get_String(fp_Flag, approximateGamma), confCoefStr_55161a + "% Gamma Adjusted UCL", SForm.get_String(fp_Flag, adjustedGammaUCL));
                }
                else
                    outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Black, "95% Gamma Approximate UCL", SForm.get_String(fp_Flag, approximateGamma), Color.Black, "95% Gamma Adjusted UCL", SForm.get_String(fp_Flag, adjustedGammaUCL));
            }

            //
            // KM Output Tables
            //
            if (!double.IsNaN(KM_Mean))
            {

                outF.PrintBlankLine(12);
                outF.PrintTitleLine(12, "Estimates of Gamma Parameters using KM Estimates");
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Mean (KM)", SForm.get_String(fp_Flag, KM_Mean), "SD (KM)", SForm.get_String(fp_Flag, KM_SD));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Variance (KM)", SForm.get_String(fp_Flag, KM_Variance), "SE of Mean (KM)", SForm.get_String(fp_Flag, KM_SD_Of_Mean));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "k hat (KM)", SForm.get_String(fp_Flag, KM_Gam_K_Hat), "k star (KM)", SForm.get_String(fp_Flag, KM_Gam_K_Star));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "nu hat (KM)", SForm.get_String(fp_Flag, KM_Gam_Nu_Hat), "nu star (KM)", SForm.get_String(fp_Flag, KM_Gam_Nu_Star));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "theta hat (KM)", SForm.get_String(fp_Flag, KM_Gam_Theta_Hat), "theta star (KM)", SForm.get_String(fp_Flag, KM_Gam_Theta_Star));
                // The first percentile cell shows the 80% value when ConfCoef is one of the levels
                // already in the table. Otherwise it shows the ConfCoef percentile; for example,
                // 0.975 gives "97.5% gamma percentile (KM)" in place of the 80% cell.
                if (ConfCoef == 0.8 || ConfCoef == 0.9 || ConfCoef == 0.95 || ConfCoef == 0.99)
                    outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "80% gamma percentile (KM)", SForm.get_String(fp_Flag, KM_Gam_PERC_80), "90% gamma percentile (KM)", SForm.get_String(fp_Flag, KM_Gam_PERC_90));
                else
                    outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_55161a + "% gamma percentile (KM)", SForm.get_String(fp_Flag, KM_Gam_PERC_Conf), "90% gamma percentile (KM)", SForm.get_String(fp_Flag, KM_Gam_PERC_90));
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "95% gamma percentile (KM)", SForm.get_String(fp_Flag, KM_Gam_PERC_95), "99% gamma percentile (KM)", SForm.get_String(fp_Flag, KM_Gam_PERC_99));
            }

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Gamma Kaplan-Meier (KM) Statistics");
            if (rosGamArray == null)
                outF.PrintSplitTwoTitleColumn(arr3x1_55161a, "", "Adjusted Level of Significance (β)", SForm.get_String(fp_Flag, adjustedAlpha));
            outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, "Approximate Chi Square Value (" + fStr + ", α)", SForm.get_String(fp_Flag, KM_Gam_Chi_Approximate), "Adjusted Chi Square Value (" + fStr + ", β)", SForm.get_String(fp_Flag, KM_Gam_Chi_Adjusted));

            // A recommended KM adjusted gamma UCL turns the adjusted value blue, and a recommended
            // KM approximate UCL turns the approximate value blue. Without either, both labels use
            // the ConfCoef string.
            if (!recFlag && (recommendation == UCL_WNDS.KM_ADJUSTED_GAMMA || recommendation == UCL_WNDS.KM_ADJUSTED_GAMMA_OR_GROS_ADJUSTED_GAMMA))
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Black, "95% KM Approximate Gamma UCL", SForm.get_String(fp_Flag, KM_Gam_APPR_UCL), Color.Blue, "95% KM Adjusted Gamma UCL", SForm.get_String(fp_Flag, KM_Gam_ADJ_UCL));
            else if (!recFlag && recommendation == UCL_WNDS.KM_APPROXIMATE_GAMMA_OR_GROS_ADJUSTED_GAMMA || recommendation == UCL_WNDS.KM_APPROXIMATE_GAMMA_OR_GROS_APPROXIMATE_GAMMA || recommendation == UCL_WNDS.KM_APPROXIMATE_GAMMA)
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Blue, "95% KM Approximate Gamma UCL", SForm.get_String(fp_Flag, KM_Gam_APPR_UCL), Color.Black, "95% KM Adjusted Gamma UCL", SForm.get_String(fp_Flag, KM_Gam_ADJ_UCL));
            else
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, confCoefStr_55161a + "% KM Approximate Gamma UCL", SForm.get_String(fp_Flag, KM_Gam_APPR_UCL), confCoefStr_55161a + "% KM Adjusted Gamma UCL", SForm.get_String(fp_Flag, KM_Gam_ADJ_UCL));
            // A blue note is added only when KM k hat is below 0.1 and there are 16 to 49
            // observations. It names the approximate UCL when the adjusted one is NaN, and the
            // adjusted UCL otherwise.
            if ((KM_Gam_K_Hat < 0.1) & (nObserv > 15) & (nObserv < 50))
            {
                if (double.IsNaN(KM_Gam_ADJ_UCL))
                    outF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c', "95% KM Approximate Gamma UCL (use when k<=1 and and 15 < n < 50, but adjusted UCL N/A)");
                else
                    outF.PrintMessageLine(12, FontStyle.Regular, Color.Blue, 'c', "95% KM Adjusted Gamma UCL (use when k<=1 and 15 < n < 50)");
            }

            outF.PrintBlankLine(12);
            outF.PrintTitleLine(12, "Suggested UCL to Use");

            // Slot 0 can be empty only when the gamma branch ran and the recommendation routine
            // gave no text, since every other branch writes slot 0.
            if (sugStr_55161a[0] == "")
            {
                outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Blue, "Recommendation cannot be provided", "", Color.Blue, "", "");
                if ((gammaDist_Flag_55161a | appxGammaDist_Flag_55161a) && nObserv < 10)
                {
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Recommendations are not available due to the sample size and skew of the input data.");
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Consult with a statistician to evaluate the adequacy of your data to support your objectives or explore alternative estimation methods.");
                    outF.PrintBlankLine(12);
                }
            }
            else
            {
                // With recFlag set, slot 0 holds advice rather than a UCL, so it is printed as a
                // red message with no value.
                if (recFlag)
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', sugStr_55161a[0]);
                else
                {
                    // The second label/value pair is printed alongside the first only when the
                    // recommendation filled slot 1.
                    if (sugStr_55161a[1] == "")
                        outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Blue, sugStr_55161a[0], sugStrValue_55161a[0], Color.Blue, "", "");
                    else
                        outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Blue, sugStr_55161a[0], sugStrValue_55161a[0], Color.Blue, sugStr_55161a[1], sugStrValue_55161a[1]);
                    if (sugStr_55161a[2] != "")
                        outF.PrintSplitTwoBothColumns(arr2x2_1_55161a, Color.Blue, sugStr_55161a[2], sugStrValue_55161a[2], Color.Blue, "", "");
                }

                // Both warnings come from the recommendation routine, so they can appear only on
                // the gamma branch.
                if (UCL95_NA_flag)
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Warning: One or more Recommended UCL(s) not available!");
                if (UCL95_TooBig_flag_55161a)
                    outF.PrintMessageLine(12, FontStyle.Bold, Color.Red, 'c', "Warning: Recommended UCL exceeds the maximum observation");
            }

            // The flag is worked out again with the same rule used earlier: true when the detects
            // are approximately gamma but not exactly gamma.
            KM_95_Fits = false;
            if (gammaDist_Flag_55161a && appxGammaDist_Flag_55161a)
                KM_95_Fits = false;
            else if (appxGammaDist_Flag_55161a)
                KM_95_Fits = true;
            // The closing notes belong to the 95% recommendation, so they are printed only when
            // ConfCoef is exactly 0.95.
            if (ConfCoef == 0.95)
            {
                Approximate_Warning_Recommendation_Note(outF, KM_95_Fits);
                WNDS_Recommendation_Note(outF);
            }
            outF.PrintBlankLine(12);
        }
    }
}
