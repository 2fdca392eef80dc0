/*
 * Maps each GUITYPE value the user picks to the options dialog that gathers settings for that
 * analysis, then builds that dialog and shows it with ShowDialog. GUIGenerator is a single lazily
 * created object: callers get it through CreateInstance and then call CreateGUI with the chosen
 * value. CreateGUI fetches a VarValTable through VarValTable.CreateInstance and passes it, with
 * the GUITYPE, to the dialog's constructor. It ignores whatever ShowDialog returns, so any
 * handling of the user's choices happens inside the dialogs. Many GUITYPE values share one dialog
 * class, and some values, along with any value that has no case, open nothing.
 */
namespace LorriRa
{
    /// <summary>
    /// To give out instances of various GUI as per the queries made by user
    /// Uses singleton pattern
    /// </summary> 
    class GUIGenerator
    {

        /// <summary>
        /// Holds the single instance that CreateInstance hands out. It stays null until the first
        /// call, and nothing in this class sets it back to null afterwards.
        /// </summary>
        private static GUIGenerator guiGenerator;

        /// <summary>
        /// The constructor is private and empty, so code outside this class can only get a
        /// GUIGenerator through CreateInstance. The object has no state of its own to set up.
        /// </summary>
        private GUIGenerator()
        {

        }

        // Start of code to implement singleton class
        public static GUIGenerator CreateInstance()
        {
            // Only the first call finds the field null and constructs the object; every later call
            // skips this block.
            if (guiGenerator == null)
            {
                guiGenerator = new GUIGenerator();
            }


            // Once the object exists, every call returns it, so two callers that each call
            // CreateInstance share one GUIGenerator.
            return guiGenerator;
        }
        // End of code to implement singleton class

        /// <summary>
        /// 
        /// Feature:Create GUIs for different scenarios like ROS GUI, SampleSizeGUI, 
        /// UCLGUI,BSGUI, hypothesis tests, ISM, GOF, graphics, outlier and trend tests
        ///               
        /// </summary>
        /// <param name="guiType"></param>
        public void CreateGUI(GUITYPE guiType)
        {
            // The VarValTable is fetched again on each CreateGUI call and passed unchanged into
            // whichever dialog is built below; this method never reads from it itself.
            VarValTable vt = VarValTable.CreateInstance();
            // Each case builds a new dialog object, shows it and breaks, so nothing is reused
            // between calls. There is no default label: a GUITYPE value not listed here leaves the
            // method without opening anything and without raising an error.
            switch (guiType)
            {

                // NROS, GROS and LnROS all use OptionsInputeROS. Because the class is the same for
                // all three, the guiType value passed to its constructor is the only thing this
                // method hands over that differs between them.
                case GUITYPE.NROS:
                    {
                        OptionsInputeROS p = new OptionsInputeROS(vt, guiType);
                        p.ShowDialog();
                        break;
                    }

                // Worked trace: CreateGUI(GUITYPE.GROS) fetches the VarValTable, matches this
                // case, constructs OptionsInputeROS(vt, GUITYPE.GROS), shows it and breaks out of
                // the switch. The method then returns with nothing further done.
                case GUITYPE.GROS:
                    {
                        OptionsInputeROS p = new OptionsInputeROS(vt, guiType);
                        p.ShowDialog();
                        break;
                    }

                case GUITYPE.LnROS:
                    {
                        OptionsInputeROS g = new OptionsInputeROS(vt, guiType);
                        g.ShowDialog();
                        break;
                    }
                // Only the mean estimate uses OptionsSampleSizeMean.
                case GUITYPE.SAMPLE_SIZES_ESTIMATE_MEAN:
                    {
                        OptionsSampleSizeMean s = new OptionsSampleSizeMean(vt, guiType);
                        s.ShowDialog();
                        break;

                    }
                // From here through the 2ST_WMW case, all six sample-size hypothesis-test values,
                // single-sample and two-sample, go to OptionsSampleSizeHT, each with its own
                // guiType.
                case GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST:
                    {
                        OptionsSampleSizeHT s = new OptionsSampleSizeHT(vt, guiType);
                        s.ShowDialog();
                        break;

                    }
                case GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION:
                    {
                        OptionsSampleSizeHT s = new OptionsSampleSizeHT(vt, guiType);
                       
                         s.ShowDialog();
                            break;
                        

                    }

                case GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_SIGN_TEST:
                    {
                        OptionsSampleSizeHT s = new OptionsSampleSizeHT(vt, guiType);

                        s.ShowDialog();
                        break;

                    }

                case GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_WSR_TEST:
                    {
                        OptionsSampleSizeHT s = new OptionsSampleSizeHT(vt, guiType);

                        s.ShowDialog();
                        break;

                    }

                case GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_T_TEST:
                    {
                        OptionsSampleSizeHT s = new OptionsSampleSizeHT(vt, guiType);
                        s.ShowDialog();
                        break;

                    }
                case GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST:
                    {
                        OptionsSampleSizeHT s = new OptionsSampleSizeHT(vt, guiType);
                        s.ShowDialog();
                        break;

                    }

                // Acceptance sample sizes have a dialog class of their own that no other GUITYPE
                // in this switch uses.
                case GUITYPE.SAMPLE_SIZES_ACCEPTANCE:
                    {

                       OptionsSampleSizeAcceptance s = new OptionsSampleSizeAcceptance(vt, guiType);
                       s.ShowDialog();
                       break;


                    }

                    // UCL_FULL_Normal is the only UCL value that gets ConfLevelForm. Every other
                    // UCL value, including UCL_WND_Normal, goes to ConfLevel_NBootForm.
                    case GUITYPE.UCL_FULL_Normal:
                    {


                        ConfLevelForm c = new ConfLevelForm(vt, guiType);
                        c.ShowDialog();
                        break;

                    }

                    // ConfLevel_NBootForm handles nine values: the Gamma, Lognormal, NonParametric
                    // and All values for FULL, plus all five UCL_WND values. Only guiType tells
                    // them apart.
                    case GUITYPE.UCL_FULL_Gamma:
                    {
                        ConfLevel_NBootForm c = new ConfLevel_NBootForm(vt, guiType);
                        c.ShowDialog();
                        break;


                    }

                    case GUITYPE.UCL_FULL_Lognormal:
                    {
                        ConfLevel_NBootForm c = new ConfLevel_NBootForm(vt, guiType);
                        c.ShowDialog();
                        break;

                    }

                    case GUITYPE.UCL_FULL_NonParametric:
                    {
                        ConfLevel_NBootForm c = new ConfLevel_NBootForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.UCL_FULL_All:
                    {
                        ConfLevel_NBootForm c = new ConfLevel_NBootForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }
                    // In the UCL_WND group, Normal is routed the same way as the other
                    // distributions, unlike UCL_FULL_Normal above.
                    case GUITYPE.UCL_WND_Normal:
                    {
                        ConfLevel_NBootForm c = new ConfLevel_NBootForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }
                    case GUITYPE.UCL_WND_Gamma:
                    {
                        ConfLevel_NBootForm c = new ConfLevel_NBootForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }
                     
                    case GUITYPE.UCL_WND_Lognormal:
                    {
                        ConfLevel_NBootForm c = new ConfLevel_NBootForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }
                     
                    case GUITYPE.UCL_WND_NonParametric:
                    {
                        ConfLevel_NBootForm c = new ConfLevel_NBootForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.UCL_WND_All:
                    {
                        ConfLevel_NBootForm c = new ConfLevel_NBootForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    // BS values spread over three dialog classes and do not follow the FULL/WND
                    // split. ConfLevel_Cover_KForm serves this case and also BS_WND_Normal,
                    // BS_WND_Gamma and BS_WND_NonParametric.
                    case GUITYPE.BS_FULL_Normal:
                    {
                        ConfLevel_Cover_KForm c = new ConfLevel_Cover_KForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    // ConfLevel_Cover_K_NbootForm serves five values: BS_FULL_Gamma,
                    // BS_FULL_Lognormal, BS_FULL_All, BS_WND_Lognormal and BS_WND_All.
                    case GUITYPE.BS_FULL_Gamma:
                    {
                        ConfLevel_Cover_K_NbootForm c = new ConfLevel_Cover_K_NbootForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.BS_FULL_Lognormal:
                    {
                        ConfLevel_Cover_K_NbootForm c = new ConfLevel_Cover_K_NbootForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    // BS_FULL_NonParametric is the only value routed to ConfLevel_Cover_NbootForm;
                    // BS_WND_NonParametric below uses ConfLevel_Cover_KForm instead.
                    case GUITYPE.BS_FULL_NonParametric: 
                    {
                        ConfLevel_Cover_NbootForm c = new ConfLevel_Cover_NbootForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.BS_FULL_All:
                    {
                        ConfLevel_Cover_K_NbootForm c = new ConfLevel_Cover_K_NbootForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    // For BS_WND values, Gamma and NonParametric open a different dialog class
                    // from the FULL value of the same name. Normal, Lognormal and All open the
                    // same class as their FULL counterparts.
                    case GUITYPE.BS_WND_Normal:
                    {
                        
                        ConfLevel_Cover_KForm c = new ConfLevel_Cover_KForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.BS_WND_Gamma:
                    {
                        ConfLevel_Cover_KForm c = new ConfLevel_Cover_KForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.BS_WND_Lognormal:
                    {
                        ConfLevel_Cover_K_NbootForm c= new ConfLevel_Cover_K_NbootForm(vt,guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.BS_WND_NonParametric: 
                    {
                        ConfLevel_Cover_KForm c = new ConfLevel_Cover_KForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.BS_WND_All:
                    {
                        ConfLevel_Cover_K_NbootForm c = new ConfLevel_Cover_K_NbootForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    // The HT_SS_FULL values each have their own dialog class, except Proportion.
                    // Its ConfLevel_Action_Proportion_Form is also used for HT_SS_WND_Proportion.
                    case GUITYPE.HT_SS_FULL_t_Test:
                    {

                        ConfLevel_CompLimit_SubDiff_t_TestForm c = new ConfLevel_CompLimit_SubDiff_t_TestForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.HT_SS_FULL_Proportion:
                    {
                        ConfLevel_Action_Proportion_Form c = new ConfLevel_Action_Proportion_Form(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    // Sign on full data uses ConfLevel_Action_SubDiff_Form, while HT_SS_WND_Sign
                    // below uses ConfLevel_Action_Sign_WNDs_Form. A change to one does not affect
                    // the other.
                    case GUITYPE.HT_SS_FULL_Sign:
                    {
                        ConfLevel_Action_SubDiff_Form c = new ConfLevel_Action_SubDiff_Form(vt, guiType);
                        c.ShowDialog();
                        break;

                    }

                    // WSR and Percentile on full data use classes whose names include SubDiff.
                    // Their WND counterparts below use WNDs classes without it.
                    case GUITYPE.HT_SS_FULL_WSR:
                    {
                        ConfLevel_SubDiff_CompLimit_WSR_Form c = new ConfLevel_SubDiff_CompLimit_WSR_Form(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.HT_SS_FULL_Percentile:
                    {
                        ConfLevel_Percentile_SubDiff_CompLimit_Form c = new ConfLevel_Percentile_SubDiff_CompLimit_Form(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    // HT_SS_WND_Proportion reuses the full-data Proportion dialog. The other
                    // HT_SS_WND values each get a WNDs-suffixed class of their own.
                    case GUITYPE.HT_SS_WND_Proportion:
                    {
                        ConfLevel_Action_Proportion_Form c = new ConfLevel_Action_Proportion_Form(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                case GUITYPE.HT_SS_WND_Sign:
                    {
                        ConfLevel_Action_Sign_WNDs_Form c = new ConfLevel_Action_Sign_WNDs_Form(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.HT_SS_WND_WSR:
                    {
                        ConfLevel_CompLimit_WSR_WNDs_Form c = new ConfLevel_CompLimit_WSR_WNDs_Form(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.HT_SS_WND_Percentile:
                    {
                        ConfLevel_Percentile_CompLimit_WNDs_Form c = new ConfLevel_Percentile_CompLimit_WNDs_Form(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    // HT_TS_FULL_t_Test and HT_TS_FULL_WilcoxonMannWhitney share
                    // ConfLevel_SubDiff_Form, which HT_TS_WND_Slippage also uses further down.
                    case GUITYPE.HT_TS_FULL_t_Test:
                    {
                        ConfLevel_SubDiff_Form c = new ConfLevel_SubDiff_Form(vt, guiType);   
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.HT_TS_FULL_WilcoxonMannWhitney:
                    {
                        ConfLevel_SubDiff_Form c = new ConfLevel_SubDiff_Form(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    // Both Quantile values, FULL and WND, open ConfLevel_Quantile_Form.
                    case GUITYPE.HT_TS_FULL_Quantile:
                    {
                        ConfLevel_Quantile_Form c = new ConfLevel_Quantile_Form(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    // HT_TS_WND_WilcoxonMannWhitney, HT_TS_WND_Tarone_Ware and HT_TS_WND_Gehan all
                    // share ConfLevel_WNDs_Form, and only guiType tells them apart.
                    case GUITYPE.HT_TS_WND_WilcoxonMannWhitney:
                    {
                        ConfLevel_WNDs_Form c = new ConfLevel_WNDs_Form(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.HT_TS_WND_Tarone_Ware:
                    {
                        ConfLevel_WNDs_Form c = new ConfLevel_WNDs_Form(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.HT_TS_WND_Gehan:
                    {
                        ConfLevel_WNDs_Form c = new ConfLevel_WNDs_Form(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    // HT_TS_WND_Slippage opens the same ConfLevel_SubDiff_Form as the full-data t
                    // test. HT_TS_FULL_Slippage is one of the cases near the end that open
                    // nothing.
                    case GUITYPE.HT_TS_WND_Slippage:
                    {
                        ConfLevel_SubDiff_Form c = new ConfLevel_SubDiff_Form(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.HT_TS_WND_Quantile:
                    {
                        ConfLevel_Quantile_Form c = new ConfLevel_Quantile_Form(vt, guiType);
                        c.ShowDialog();
                        break;
                    }


                    // ISM_NO_NDS and ISM_WITH_NDS both use OptionsISM.
                    case GUITYPE.ISM_NO_NDS:
                    {
                        OptionsISM o = new OptionsISM(vt, guiType);
                        o.ShowDialog();
                        break;
                    }

                    case GUITYPE.ISM_WITH_NDS:
                    {
                        OptionsISM o = new OptionsISM(vt, guiType);
                        o.ShowDialog();
                        break;
                    }


                    // The GOF distribution cases repeat one pattern for each of seven variants:
                    // FULL, EXCLUDE_NDS, NROS, GROS, LROS, DL2 and EXCLUDE_NDS_CENSORED. In every
                    // variant, Normal and Lognormal open ConfLevel_SWForm and Gamma opens
                    // ConfLevel_ADForm.
                    case GUITYPE.GOF_FULL_Normal:
                    {
                        ConfLevel_SWForm c = new ConfLevel_SWForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }
                    
                    // Gamma is the only distribution in the GOF groups that is sent to
                    // ConfLevel_ADForm.
                    case GUITYPE.GOF_FULL_Gamma:
                    {
                        ConfLevel_ADForm c = new ConfLevel_ADForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.GOF_FULL_Lognormal:
                    {
                        ConfLevel_SWForm c = new ConfLevel_SWForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.GOF_WND_EXCLUDE_NDS_Normal:
                    {
                        ConfLevel_SWForm c = new ConfLevel_SWForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.GOF_WND_EXCLUDE_NDS_Gamma:
                    {
                        ConfLevel_ADForm c = new ConfLevel_ADForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.GOF_WND_EXCLUDE_NDS_Lognormal:
                    {
                        ConfLevel_SWForm c = new ConfLevel_SWForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }
                    
                    // The NROS, GROS and LROS variants below follow the same SW/AD split as the
                    // FULL and EXCLUDE_NDS groups above.
                    case GUITYPE.GOF_WND_NROS_Normal:
                    {
                        ConfLevel_SWForm c = new ConfLevel_SWForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.GOF_WND_NROS_Gamma:
                    {
                        ConfLevel_ADForm c = new ConfLevel_ADForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.GOF_WND_NROS_Lognormal:
                    {
                        ConfLevel_SWForm c = new ConfLevel_SWForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.GOF_WND_GROS_Normal:
                    {
                        ConfLevel_SWForm c = new ConfLevel_SWForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.GOF_WND_GROS_Gamma:
                    {
                        ConfLevel_ADForm c = new ConfLevel_ADForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.GOF_WND_GROS_Lognormal:
                    {
                        ConfLevel_SWForm c = new ConfLevel_SWForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.GOF_WND_LROS_Normal:
                    {
                        ConfLevel_SWForm c = new ConfLevel_SWForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.GOF_WND_LROS_Gamma:
                    {
                        ConfLevel_ADForm c = new ConfLevel_ADForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.GOF_WND_LROS_Lognormal:
                    {
                        ConfLevel_SWForm c = new ConfLevel_SWForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    // DL2 follows the same split: Normal to SW, Gamma to AD, Lognormal to SW.
                    case GUITYPE.GOF_WND_DL2_Normal:
                    {
                        ConfLevel_SWForm c = new ConfLevel_SWForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.GOF_WND_DL2_Gamma:
                    {
                        ConfLevel_ADForm c = new ConfLevel_ADForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }


                    case GUITYPE.GOF_WND_DL2_Lognormal:
                    {
                        ConfLevel_SWForm c = new ConfLevel_SWForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    // The last GOF variant, EXCLUDE_NDS_CENSORED, keeps the same three-way mapping
                    // as every earlier group.
                    case GUITYPE.GOF_WND_EXCLUDE_NDS_CENSORED_Normal:
                    {
                        ConfLevel_SWForm c = new ConfLevel_SWForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.GOF_WND_EXCLUDE_NDS_CENSORED_Gamma:
                    {
                        ConfLevel_ADForm c = new ConfLevel_ADForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.GOF_WND_EXCLUDE_NDS_CENSORED_Lognormal:
                    {
                        ConfLevel_SWForm c = new ConfLevel_SWForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    // Both GOF_STATS values share GOF_ConfLevelForm, a different class from the
                    // per-distribution GOF dialogs above.
                    case GUITYPE.GOF_STATS_FULL:
                    {
                        GOF_ConfLevelForm c = new GOF_ConfLevelForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }

                    case GUITYPE.GOF_STATS_WND:
                    {
                        GOF_ConfLevelForm c = new GOF_ConfLevelForm(vt, guiType);
                        c.ShowDialog();
                        break;
                    }
                   
                    // Box plots and multiple box plots each use one dialog class for both FULL and
                    // WND data, so guiType is what separates the two there.
                    case GUITYPE.G_BOX_PLOT_FULL:
                    {
                        Options_Boxplot o = new Options_Boxplot(vt, guiType);
                        o.ShowDialog();
                        break;
                    }

                    case GUITYPE.G_BOX_PLOT_WND:
                    {
                        Options_Boxplot o = new Options_Boxplot(vt, guiType);
                        o.ShowDialog();
                        break;
                    }

                    case GUITYPE.G_MBOX_PLOT_FULL:
                    {
                        Options_MultiBoxplot o = new Options_MultiBoxplot(vt, guiType);
                        o.ShowDialog();
                        break;
                    }

                    case GUITYPE.G_MBOX_PLOT_WND:
                    {
                        Options_MultiBoxplot o = new Options_MultiBoxplot(vt, guiType);
                        o.ShowDialog();
                        break;
                    }

                    // Single histograms switch class by data kind: Options_Histogram_NoNDs for
                    // FULL and Options_Histogram_wNDs for WND.
                    case GUITYPE.G_HISTOGRAM_FULL:
                    {
                            Options_Histogram_NoNDs o = new Options_Histogram_NoNDs(vt, guiType);
                            o.ShowDialog();
                            break;
                        }

                    case GUITYPE.G_HISTOGRAM_WND:
                    {
                            Options_Histogram_wNDs o = new Options_Histogram_wNDs(vt, guiType);
                            o.ShowDialog();
                            break;
                    }

                    // Only the WND multiple-histogram value opens a dialog; G_M_HISTOGRAM_FULL is
                    // handled near the end and opens nothing.
                    case GUITYPE.G_M_HISTOGRAM_WND:
                    {
                        Options_Multi_Histogram_wNDs o = new Options_Multi_Histogram_wNDs(vt, guiType);
                        o.ShowDialog();
                        break;
                    }

                    // QQ plots follow the histogram split: a NoNDs class for FULL and a wNDs class
                    // for WND.
                    case GUITYPE.G_QQ_PLOT_FULL:
                    {
                        Options_QQ_Plot_NoNDs o = new Options_QQ_Plot_NoNDs(vt, guiType);
                        o.ShowDialog();
                        break;
                    }

                    case GUITYPE.G_QQ_PLOT_WND:
                    {
                        Options_QQ_Plot_wNDs o = new Options_QQ_Plot_wNDs(vt, guiType);
                        o.ShowDialog();
                        break;
                    }

                    // The full-data multiple QQ dialog class is named with a leading underscore,
                    // _Options_MQQ_Plot_NoNDs, unlike its WND counterpart Options_MQQ_Plot_wNDs.
                    case GUITYPE.G_MQQ_PLOT_FULL:
                    {
                        _Options_MQQ_Plot_NoNDs o = new _Options_MQQ_Plot_NoNDs(vt, guiType);
                        o.ShowDialog();
                        break;
                    }

                    case GUITYPE.G_MQQ_PLOT_WND:
                    {
                        Options_MQQ_Plot_wNDs o = new Options_MQQ_Plot_wNDs(vt, guiType);
                        o.ShowDialog();
                        break;
                    }

                    // All three outlier-test values, FULL, WND_ExcludeNDs and WND_DL2, share
                    // OptionsOutlierForm.
                    case GUITYPE.OUTLIER_TEST_FULL:
                    {
                        OptionsOutlierForm o = new OptionsOutlierForm(vt, guiType);
                        o.ShowDialog();
                        break;
                    }

                    case GUITYPE.OUTLIER_TEST_WND_ExcludeNDs:
                    {
                        OptionsOutlierForm o = new OptionsOutlierForm(vt, guiType);
                        o.ShowDialog();
                        break;
                    }

                    case GUITYPE.OUTLIER_TEST_WND_DL2:
                    {
                        OptionsOutlierForm o = new OptionsOutlierForm(vt, guiType);
                        o.ShowDialog();
                        break;
                    }

                    // Regression and each trend-test value below have a dialog class that no other
                    // GUITYPE uses.
                    case GUITYPE.OLS_REGRESSION:
                    {
                        OptionsRegression o = new OptionsRegression(vt, guiType);
                        o.ShowDialog();
                        break;
                    }

                    case GUITYPE.TREND_TESTS_MANN_KENDALL:
                    {
                        OptionsMannKendall o = new OptionsMannKendall(vt, guiType);
                        o.ShowDialog();
                        break;
                    }

                    case GUITYPE.TREND_TESTS_THEIL_SEN:
                    {
                        OptionsTheilSen o = new OptionsTheilSen(vt, guiType);
                        o.ShowDialog();
                        break;
                    }

                    // The two time-series values use separate classes: OptionsTimeSeriesData for
                    // data only and OptionsTimeSeriesEventAndData when event data is included.
                    case GUITYPE.TREND_TESTS_TIME_SERIES_DATA_ONLY:
                    {
                        OptionsTimeSeriesData o = new OptionsTimeSeriesData(vt, guiType);
                        o.ShowDialog();
                        break;
                    }

                    case GUITYPE.TREND_TESTS_TIME_SERIES_EVENT_DATA:
                    {
                        OptionsTimeSeriesEventAndData o = new OptionsTimeSeriesEventAndData(vt, guiType);
                        o.ShowDialog();
                        break;
                    }

                //// All the following cases are not used ///

                case GUITYPE.BIS_NO_NDS:
                {

                    // Reaching any of these cases builds no dialog. Control goes straight to
                    // break, the same outcome as a value with no case at all.
                    break;
                }

                case GUITYPE.BIS_WITH_NDS:
                {
                    break; 
                }
                case GUITYPE.G_M_HISTOGRAM_FULL:
                    {
                            break;
                    }

            // Of the two Slippage values, only the WND one opens a dialog; this FULL one does
            // nothing.
            case GUITYPE.HT_TS_FULL_Slippage:
                {
                    break;
                }

            // None of the four SUMMARY_STATS values, raw or log, FULL or WNDS, opens anything from
            // this method.
            case GUITYPE.SUMMARY_STATS_FULL_RAW:
                {
                    break;
                }
                case GUITYPE.SUMMARY_STATS_FULL_LOG:
                {
                    break;
                }

                case GUITYPE.SUMMARY_STATS_WNDS_RAW:
                    {
                        break;
                    }

                case GUITYPE.SUMMARY_STATS_WNDS_LOG:
                    {
                        break;
                    }

            }//end of switch

            
        }
    }

}
