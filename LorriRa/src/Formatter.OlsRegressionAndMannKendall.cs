/*
 * Builds the text report and optional graph for a one-predictor ordinary least squares regression
 * and for the Mann-Kendall trend test, as part of the Formatter class. For regression, the header
 * prints the options stored in varValTable. The body cleans the paired data, prints observation
 * counts, and stops with a warning on mismatched or empty data. It then fits the line and hands
 * the results to printOLS or print_Reduced_OLS, depending on the error mean square; both use
 * Print_ANOVA_Table. When the XY graph option is set, the body also computes Mann-Kendall
 * statistics and draws the fitted line and bands. Mann_Kendall opens one output window, prints its
 * header once, then runs Mann_Kendall_Body for the whole selection or for each group.
 */
using System;
using ProLib;
using DravoTec.WinForms;
using System.Drawing;

namespace LorriRa
{
    public partial class Formatter
    {
        /// <summary>
        /// Writes the option summary at the top of a regression report. Every value comes from
        /// varValTable through unboxing casts, so each entry must hold exactly the type it is cast
        /// to (bool, double or string), or the cast throws. The confidence level is listed under
        /// the interval options only when intervals are on, and the plot settings only when the XY
        /// graph is selected.
        /// </summary>
        private void OLS_Regression_Header(IOutputFormatter outF)
        {
            bool Interval_Flag_Bool = (bool)this.varValTable[VAR.b_REGRESSION_INTERVALS_FLAG];
            bool Diagnostic_Flag_Bool = (bool)this.varValTable[VAR.b_REGRESSION_DIAGNOSTISM_FLAG];
            bool Display_Tables_Flag_Bool = (bool)this.varValTable[VAR.b_REGRESSION_DISPLAY_TABLES_FLAG];
            bool Graphics_Flag_Bool = (bool)this.varValTable[VAR.b_REGRESSION_XY_GRAPH];
            bool Confidence_Band_Bool = (bool)this.varValTable[VAR.b_REGRESSION_CONF_INTERVALS];
            bool Prediction_Band_Bool = (bool)this.varValTable[VAR.b_REGRESSION_PRED_INTERVALS];
            double Confidence_Coefficient = (double)this.varValTable[VAR.d_REGRESSION_CONFCOEF];
            string Graph_Title = (string)this.varValTable[VAR.s_REGRESSION_XY_TITLE_STRING];

            outF.PrintHeaderTitle(3, 9, " Ordinary Least Squares Linear Regression Output Sheet");
            outF.PrintHeaderLine("User Selected Options", "");
            outF.PrintHeaderLine("Date/Time of Computation", ("LorriRa 5.2 " + SForm.Date_Time_String));
            outF.PrintHeaderLine("From File", fileName);
            // Shown as ON or OFF rather than True or False, unlike the other flags below, which
            // print through bool.ToString().
            string FullFlag = ((bool)this.varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF");
            outF.PrintHeaderLine("Full Precision", FullFlag);
            outF.PrintBlankLine(12);

            outF.PrintHeaderLine("Display Limits", Interval_Flag_Bool.ToString());
            if (Interval_Flag_Bool)
            {
                // Uses the default double.ToString(), so 0.95 prints as "0.95" under the current
                // culture and without the precision setting applied.
                outF.PrintHeaderLine("Confidence Level for Intervals", Confidence_Coefficient.ToString());
            }
            outF.PrintHeaderLine("Display Regresion Diagnostics", Diagnostic_Flag_Bool.ToString());
            outF.PrintHeaderLine("Display Regresion Tables", Display_Tables_Flag_Bool.ToString());

            if (Graphics_Flag_Bool)
            {
                outF.PrintHeaderLine("Title For Y vs X Plots", Graph_Title);
                outF.PrintHeaderLine("Confidence Level for Regression Line", Confidence_Coefficient.ToString());
                outF.PrintHeaderLine("Display Confidence Band", Confidence_Band_Bool.ToString());
                outF.PrintHeaderLine("Display Prediction Band", Prediction_Band_Bool.ToString());
            }
            else
            {
                outF.PrintHeaderLine("Y vs X Plots", "Not Selected");
            }

            outF.PrintBlankLine(12);
        }

        /// <summary>
        /// Cleans the X and Y columns into paired vectors and prints the counts of reported and
        /// missing values. It stops with a warning when the pair cannot be analysed. Otherwise it
        /// computes the OLS fit, residuals and ANOVA table, prints them, and, if the graph option
        /// is set, draws a Y vs X plot whose legend also carries Mann-Kendall statistics for Y.
        /// </summary>
        private void OLS_Regression_Body(string Y_Name, string X_Name, double[] Raw_Y_Data, double[] Raw_X_Data, IOutputFormatter outF)
        {
            bool Interval_Flag_Bool = (bool)this.varValTable[VAR.b_REGRESSION_INTERVALS_FLAG];
            bool Display_Tables_Flag_Bool = (bool)this.varValTable[VAR.b_REGRESSION_DISPLAY_TABLES_FLAG];
            bool Graphics_Flag_Bool = (bool)this.varValTable[VAR.b_REGRESSION_XY_GRAPH];
            bool Confidence_Band_Bool = (bool)this.varValTable[VAR.b_REGRESSION_CONF_INTERVALS];
            bool Prediction_Band_Bool = (bool)this.varValTable[VAR.b_REGRESSION_PRED_INTERVALS];
            double Confidence_Coefficient = (double)this.varValTable[VAR.d_REGRESSION_CONFCOEF];
            string Graph_Title = (string)this.varValTable[VAR.s_REGRESSION_XY_TITLE_STRING];

            int m, n;
            int Printed_Width_Default = 12;
            // With one predictor, pp is 2: the intercept plus one slope. It sizes varNames and
            // sets the number of rows in the estimates table.
            int Independent_Count = 1;
            int pp = Independent_Count + 1;
            // Layout array passed unchanged to every PrintTwoColumnLine call in this method.
            int[] double_P_Array = new int[] { 4, 1 };
            bool Sorted_Flag_Bool;
            double[] X_Vec = null;
            double[] Y_Vec = null;
            string[] observationID = null;
            // Slot 0 names the intercept row and slot 1 the predictor; later code copies slots 1
            // through pp-1 as the independent variable names.
            string[] varNames = new string[pp];
            varNames[0] = "Intercept";
            varNames[1] = X_Name;

            // observationID is assigned only here and is later passed to Sort; n and X_Vec from
            // this call are overwritten by the next call.
            TD.CleanData(Raw_X_Data, out n, out X_Vec, out observationID);
            // The next call supplies m (Y observations before removal), n (Y values reported), the
            // two X counts, the flag used for the missing-row warnings, and the paired vectors
            // used for all later calculations.
            TD.OLS_TimeSeriesCleanedVectors(Raw_X_Data, Raw_Y_Data, out int obsCountCheckX, out int obsCountCheckY, out m, out n, out Sorted_Flag_Bool, out X_Vec, out Y_Vec);

            int y_n = Y_Vec.Length;
            int x_n = X_Vec.Length;

            for (int Ivx = 1; Ivx < Independent_Count; Ivx++)
            {
                varNames[Ivx] = SForm.get_Shorten_Name(varNames[Ivx]);
            }

            outF.PrintBlankLine(Printed_Width_Default);
            // The count block is skipped when no Y values were reported, so only the warning below
            // appears.
            if (n > 0)
            {
                outF.PrintTwoColumnLine(double_P_Array, "Dependendant Variable (Y-Data)", Y_Name);
                // m - n is the number of missing Y values; for example m = 20 and n = 17 prints 20
                // observations and 3 missing.
                if (m - n > 0)
                {
                    outF.PrintTwoColumnLine(double_P_Array, "Number Observations (Y-Data)", SForm.get_String(false, (double)m));
                    outF.PrintTwoColumnLine(double_P_Array, "Number Missing Y-Data", SForm.get_String(false, (double)(m - n)));
                }
                outF.PrintTwoColumnLine(double_P_Array, "Number Reported (Y values)", SForm.get_String(false, (double)n));
                // Printed only when the paired vector is shorter than the count of reported
                // values, meaning some values were dropped for lack of a partner.
                if (x_n < n)
                {
                    outF.PrintTwoColumnLine(double_P_Array, "Number of Y values Used in Calculations", SForm.get_String(false, (double)x_n));
                }
                outF.PrintTwoColumnLine(double_P_Array, "Independent Variable (x-data)", X_Name);
                // obsCountCheckX - obsCountCheckY is the number of missing X values, listed only
                // when positive.
                if (obsCountCheckX - obsCountCheckY > 0)
                {
                    outF.PrintTwoColumnLine(double_P_Array, "Observations (x-data)", SForm.get_String(false, (double)obsCountCheckX));
                    outF.PrintTwoColumnLine(double_P_Array, "Number Missing x-data", SForm.get_String(false, (double)(obsCountCheckX - obsCountCheckY)));
                }
                outF.PrintTwoColumnLine(double_P_Array, "Number Reported (x-values)", SForm.get_String(false, (double)obsCountCheckY));
                if (y_n < obsCountCheckY)
                {
                    outF.PrintTwoColumnLine(double_P_Array, "Number of X values Used in Calculations", SForm.get_String(false, (double)y_n));
                }
                outF.PrintBlankLine(5);
            }

            // Vectors of unequal length or no reported Y values end the method here, so no
            // statistics are computed and no graph window is created.
            if (x_n != y_n || n == 0)
            {
                outF.PrintBlankLine(Printed_Width_Default);
                outF.PrintWarningLine("There is a problem with the data (e.g., missing data) - No Analysis will be performed");
                outF.PrintBlankLine(Printed_Width_Default);
                return;
            }
            // When the flag from the cleaning call is set, the report explains that incomplete
            // rows were removed, naming each variable whose raw count exceeds its reported count.
            if (Sorted_Flag_Bool)
            {
                outF.PrintBlankLine(Printed_Width_Default);
                if (m > n)
                {
                    outF.PrintWarningLine("There were missing value(s) in the selected Dependendant Variable!");
                }
                if (obsCountCheckX > obsCountCheckY)
                {
                    outF.PrintWarningLine("There were missing value(s) in the selected Independent Variable!");
                }
                outF.PrintWarningLine("Any row with a missing value has been removed from the data to be processed!");
                outF.PrintWarningLine("Information is lost when there are valid values in one variable but not the other!");
                outF.PrintBlankLine(Printed_Width_Default);
            }

            // From here n is the paired length. obsCountCheckY is reset to the same value because
            // it later serves as the Mann-Kendall sample size.
            n = obsCountCheckY = X_Vec.Length;
            // Receives the inclusive index range 0 to n-1 together with X_Vec, Y_Vec and
            // observationID, so each of the three arrays needs at least n elements.
            Sort.DataDetectObservation(0, n - 1, X_Vec, Y_Vec, observationID);

            MatVec.get_String_Vector_with_Replaced_String(pp, 0, Y_Name, varNames);

            double Slope;
            double Intercept;
            OLS.OLS_Slope_Intercept(n, X_Vec, Y_Vec, out Slope, out Intercept);

            // Each result feeds the next: fitted values come from the slope and intercept,
            // residuals from Y minus the fitted values, and MSE from Y and the fitted values. The
            // standard errors of the coefficients use MSE and X, and the standardized residuals
            // use sigma squared.
            double[] Beta_Vector = OLS.get_OLS_Beta_Vector(n, Y_Vec, X_Vec);
            double[] Yhat_New_Vector = OLS.get_OLS_Y_Hat_Vector(n, Slope, Intercept, X_Vec);
            double[] New_Residuals_Vector = OLS.get_OLS_Residuals_Vector(n, Y_Vec, Yhat_New_Vector);
            double New_MSE = OLS.calc_OLS_MSE(n, Y_Vec, Yhat_New_Vector);
            double[] New_Std_Beta_Vector = OLS.get_OLS_Stdv_Beta_Vector(n, New_MSE, X_Vec);
            double New_Sigma_2 = OLS.calc_OLS_Sigma2(n, New_Residuals_Vector);
            double[] New_Standard_Residuals_Vector = OLS.get_OLS_Standardized_Residual_Vector(n, New_Sigma_2, New_Residuals_Vector);
            // ANOVA slots, as Print_ANOVA_Table prints them: [2] total SS, [3] error SS, [4]
            // regression SS, [5] regression MS, [6] error MS, [7] F and [8] p-value.
            double[] New_ANOVA_Table = OLS.get_OLS_ANOVA_Table(n, Y_Vec, Yhat_New_Vector);

            // R square is built from the error SS (slot 3) and total SS (slot 2); the adjusted
            // value also uses n.
            double R_Square = OLS.calc_OLS_R_Square(New_ANOVA_Table[3], New_ANOVA_Table[2]);
            double AdjRxR = OLS.calc_OLS_Adjusted_R_Square(n, New_ANOVA_Table[3], New_ANOVA_Table[2]);
            double p_value = New_ANOVA_Table[8];

            // Negative values are floored at zero before printing; an R square of -0.02 is
            // reported as 0.
            if (R_Square < 0.0)
            {
                R_Square = 0.0;
            }
            if (AdjRxR < 0.0)
            {
                AdjRxR = 0.0;
            }

            // An error mean square at or below 1E-10 (for example, points lying exactly on a line
            // give 0) selects the reduced report. That report leaves out the standardized residual
            // column and the confidence and prediction limit table.
            if (New_ANOVA_Table[6] > 1E-10)
            {
                this.printOLS(outF, n, pp, Interval_Flag_Bool, Display_Tables_Flag_Bool, varNames, R_Square, AdjRxR, Confidence_Coefficient, Beta_Vector, New_Std_Beta_Vector, New_ANOVA_Table, Y_Vec, X_Vec, Yhat_New_Vector, New_Residuals_Vector, New_Standard_Residuals_Vector);
            }
            else
            {
                this.print_Reduced_OLS(outF, n, pp, Interval_Flag_Bool, varNames, R_Square, AdjRxR, Beta_Vector, New_Std_Beta_Vector, New_ANOVA_Table, Y_Vec, Yhat_New_Vector, New_Residuals_Vector);
            }

            // The estimates table is rebuilt here only to read the slope p-value for the graph
            // legend.
            string[] IndependentVariableNames = new string[pp - 1];
            double[] P_Value_Vector;
            double[] A_Vector;
            A_Vector = OLS.get_OLS_T_Value_For_Regression_Parameters_Vector(Beta_Vector, New_Std_Beta_Vector);
            P_Value_Vector = OLS.get_OLS_P_Vector_For_T_Value_Vector(n, A_Vector);
            for (int Ivx = 0; Ivx < pp - 1; Ivx++)
            {
                IndependentVariableNames[Ivx] = varNames[Ivx + 1];
            }

            REG.Derive_Regression_Estimates_Table(pp, Beta_Vector, New_Std_Beta_Vector, A_Vector, P_Value_Vector, null, null, IndependentVariableNames, out int reportcol, out string[] colHeaderString, out string[] rowHeaderString, out double[,] newTable);
            // Row pp-1 (row 1) is the slope row. Column reportcol-2 is the column this code reads
            // as the slope p-value.
            double slope_P_value = newTable[pp - 1, reportcol - 2];

            if (Graphics_Flag_Bool)
            {
                string[] g_Names = new string[Independent_Count];
                // An infinite R square is turned into NaN before it goes into the legend.
                R_Square = fix_Double(R_Square);
                // W combines n and the confidence coefficient; it is passed to all four band
                // routines below.
                double W = OLS.calc_W_Value(n, Confidence_Coefficient);
                for (int Ivx = 0; Ivx < Independent_Count; Ivx++)
                {
                    g_Names[Ivx] = varNames[Ivx + 1];
                }

                // The returned window is cast to Graph, so a GRAPH request must yield that type.
                Graph New_Graph = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "REG XY Plot");
                // Collects the legend lines (fit statistics, Mann-Kendall results and band colour
                // key) that are handed to the plot constructor.
                AnalysisStudy stats = new AnalysisStudy();

                double[] X_New_Vec = X_Vec;
                REG.calc_Classical_Correlation_Coefficient(n, X_New_Vec, Y_Vec);
                stats.AddMessage("OLS");
                stats.AddNameInteger("  n", n);
                stats.AddNameValue("  Slope", Slope);
                stats.AddNameValue("  Intercept", Intercept);
                stats.AddNameValue("  R-sq", R_Square);
                // R is derived from the slope and R square; it uses the R square already passed
                // through fix_Double.
                stats.AddNameValue("  R", REG.calc_Coefficient_Of_Correlation(Slope, R_Square));
                // Scale is the square root of MSE; an MSE of 4 gives 2.
                stats.AddNameValue("  Scale Estimate", Math.Sqrt(New_MSE));
                stats.AddNameValue("  P-value (Reg)", p_value);
                stats.AddNameValue("  P-value (Slope)", slope_P_value);

                int[] S_Vector = null;
                // S is computed over Y_Vec in its current element order, with obsCountCheckY
                // (equal to n) as the count. S_Vector is produced here and is needed by the
                // standard deviation call.
                long S = MannKendall.calc_S_Value(obsCountCheckY, Y_Vec, out S_Vector);
                double SD_of_S = MannKendall.calc_SD_of_S(obsCountCheckY, S_Vector);
                double Standardized_S = MannKendall.calc_Standardized_S_Value(S, SD_of_S);
                // Both p-values start as NaN; the exact p-value line is added to the legend only
                // if it is no longer NaN.
                double MK_exact_P_Value = double.NaN;
                double MK_P_Value = double.NaN;

                if (n < 23)
                {
                    MannKendall.Mann_Kendall_Value(obsCountCheckY, (int)S);
                }
                else
                {
                    if (S < 0L)
                    {
                        MannKendall.MK_Large_Sample_Critical_Value(Confidence_Coefficient);
                    }
                    else
                    {
                        if (S > 0L)
                        {
                            MannKendall.MK_Large_Sample_Critical_Value(Confidence_Coefficient);
                        }
                    }
                }
                // The approximate p-value is one-sided in the direction of S. A negative S uses
                // the lower tail, so Z = -1.645 gives about 0.05. A positive S uses the upper
                // tail, so Z = 1.645 also gives about 0.05. When S is 0, the value stays NaN.
                if (S < 0L)
                {
                    MK_P_Value = Calc.Normal_CDF(Standardized_S);
                }
                else
                {
                    if (S > 0L)
                    {
                        MK_P_Value = 1.0 - Calc.Normal_CDF(Standardized_S);
                    }
                }

                stats.AddMessage("");
                stats.AddMessage("Mann-Kendall");
                stats.AddNameValue("  S", S);
                if (!double.IsNaN(MK_exact_P_Value))
                {
                    stats.AddNameValue("  Exact P-Value", MK_exact_P_Value);
                }
                stats.AddNameValue("  SD of S", SD_of_S);
                stats.AddNameValue("  Standardized S", Standardized_S);
                stats.AddNameValue("  Approximate p-value", MK_P_Value);
                // The confidence coefficient and colour key appear only when at least one band is
                // selected. The colours named here must match the Green and Red used when drawing.
                if (Confidence_Band_Bool || Prediction_Band_Bool)
                {
                    stats.AddMessage("");
                    stats.AddNameValue("  Confidence Coefficient", Confidence_Coefficient);
                }

                if (Confidence_Band_Bool || Prediction_Band_Bool)
                {
                    stats.AddMessage("");
                    if (Prediction_Band_Bool)
                    {
                        stats.AddMessage("Red = Prediction Interval");
                    }
                    if (Confidence_Band_Bool)
                    {
                        stats.AddMessage("Green = Confidence Interval");
                    }
                }

                // Each array wraps a single series, so the plot receives one Y series against one
                // X series.
                object[] obs = new object[] { Y_Vec };
                object[] p_o = new object[] { X_New_Vec };
                string[] id = new string[n];

                for (int i = 0; i < n; i++)
                {
                    id[i] = (i + 1).ToString();
                }
                // The plot is built on Chart1 before its axis limits are read below. The limits
                // read afterwards are the ones used to place the line and bands.
                GraphicsClassRegression gr = new GraphicsClassRegression(New_Graph.Chart1, Graph_Title, X_Name, Y_Name, stats, obs, p_o);

                double xs = (double)New_Graph.Chart1.AxisX.Min;
                double xe = (double)New_Graph.Chart1.AxisX.Max;
                double ys = (double)New_Graph.Chart1.AxisY.Min;
                double ye = (double)New_Graph.Chart1.AxisY.Max;
                // Returns false when the line with this slope and intercept does not fall within
                // the axis window. In that case only a warning is logged and no line or band is
                // drawn, but the graph is still shown.
                if (REG.Fit_Regression_Line(xs, xe, ys, ye, Slope, Intercept, out double E1_X, out double E1_Y, out double E2_X, out double E2_Y))
                {

                    // Recomputes the four endpoint values in place through the out parameters,
                    // replacing those from the previous call before drawing.
                    GraphLib.Fit_Line_To_Data(n, xs, xe, ys, ye, Slope, Intercept, X_New_Vec, out E1_X, out E1_Y, out E2_X, out E2_Y);

                    gr.draw_Line(New_Graph.Chart1, E1_X, E2_X, E1_Y, E2_Y, ("OLS"), System.Drawing.Drawing2D.DashStyle.Dot, Color.Black);
                    if (Confidence_Band_Bool)
                    {
                        // The same endpoint pair is passed twice to each band routine. The lower
                        // and upper curves are drawn separately, and both use the same W and MSE.
                        REG.Fit_Lower_Limit_For_Confidence_Band(n, E1_X, E1_Y, E2_X, E2_Y, E1_X, E1_Y, E2_X, E2_Y, New_MSE, W, X_New_Vec, out double[] X_P_Array_1, out double[] Y_P_Array_1, out bool LCL_Flag_Bool);
                        gr.draw_Curved_Line(New_Graph.Chart1, X_P_Array_1, Y_P_Array_1, Color.Green, put_label: true, ("              LCL"));

                        REG.Fit_Upper_Limit_For_Confidence_Band(n, E1_X, E1_Y, E2_X, E2_Y, E1_X, E1_Y, E2_X, E2_Y, New_MSE, W, X_New_Vec, out double[] X_P_Array_2, out double[] Y_P_Array_2, out bool UCL_Flag_Bool);
                        gr.draw_Curved_Line(New_Graph.Chart1, X_P_Array_2, Y_P_Array_2, Color.Green, put_label: true, ("UCL              "));
                    }
                    if (Prediction_Band_Bool)
                    {
                        REG.Fit_Lower_Limit_For_Prediction_Band(n, E1_X, E1_Y, E2_X, E2_Y, E1_X, E1_Y, E2_X, E2_Y, New_MSE, W, X_New_Vec, out double[] X_P_Array_1, out double[] Y_P_Array_1, out bool LPL_Flag_Bool);
                        gr.draw_Curved_Line(New_Graph.Chart1, X_P_Array_1, Y_P_Array_1, Color.Red, put_label: true, ("              LPL"));

                        REG.Fit_Upper_Limit_For_Prediction_Band(n, E1_X, E1_Y, E2_X, E2_Y, E1_X, E1_Y, E2_X, E2_Y, New_MSE, W, X_New_Vec, out double[] X_P_Array_2, out double[] Y_P_Array_2, out bool UPL_Flag_Bool);
                        gr.draw_Curved_Line(New_Graph.Chart1, X_P_Array_2, Y_P_Array_2, Color.Red, put_label: true, ("UPL            "));
                    }
                }
                else
                {
                    LogMessage.LogWarning("OLS Regression Line off Screen!");
                }
                New_Graph.Show();
            }
        }


        /// <summary>
        /// Replaces positive or negative infinity with NaN and returns every other value, including
        /// NaN, unchanged.
        /// </summary>
        private static double fix_Double(double val)
        {
            if (double.IsInfinity(val))
            {
                val = double.NaN;
            }
            return val;
        }

        /// <summary>
        /// Prints the full regression report: the estimates table, the ANOVA table, and R square,
        /// adjusted R square and scale. Display_Table adds the per-observation table with
        /// standardized residuals, and InterFlag adds the confidence and prediction limit table.
        /// A_Tab must use the slot layout built by the body.
        /// </summary>
        private void printOLS(IOutputFormatter outF, int n, int pp, bool InterFlag, bool Display_Table, string[] varNames, double Rsquare, double AdjRxR, double ConfCoef, double[] Bvec, double[] StdvBeta, double[] A_Tab, double[] Y, double[] Xvec, double[] Yhat, double[] Resid, double[] Stand)
        {
            string[] RowVarNames;
            string[] ColVarNames;
            string[] IndependentVariableNames = new string[pp - 1];
            int[] double_P_Array = new int[] { 4, 1 };
            int i;
            bool Full_Precision_flag = (bool)varValTable[VAR.b_FULL_PRECISION];

            string[] DataToPrint2 = new string[] { "Obs", "Y Vector", "  Yhat", "Residuals", "Res/Scale" };

            // One row per observation and five columns, matching the five headings in
            // DataToPrint2.
            double[,] Reg_Matrix = OLS.get_OLS_Regression_Matrix(n, Y, Yhat, Resid, Stand);
            for (i = 0; i < pp - 1; i++)
            {
                IndependentVariableNames[i] = varNames[i + 1];
            }

            double[] A_Vector = OLS.get_OLS_T_Value_For_Regression_Parameters_Vector(Bvec, StdvBeta);
            double[] P_Value_Vector = OLS.get_OLS_P_Vector_For_T_Value_Vector(n, A_Vector);

            REG.Derive_Regression_Estimates_Table(pp, Bvec, StdvBeta, A_Vector, P_Value_Vector, null, null, IndependentVariableNames, out int reportcol, out RowVarNames, out ColVarNames, out double[,] table);

            outF.PrintBlankLine(pp);
            outF.PrintDataMatrix("Regression Estimates and Inference Table", pp, reportcol, RowVarNames, ColVarNames, table);
            this.Print_ANOVA_Table(outF, n, pp, 1, Full_Precision_flag, (double)n, A_Tab);
            // Scale is the square root of the error mean square in slot 6.
            double MSE_RT = Math.Sqrt(A_Tab[6]);

            outF.PrintBlankLine(4);
            outF.PrintTwoColumnLine(double_P_Array, "R Square", SForm.get_String(Full_Precision_flag, Rsquare));
            outF.PrintTwoColumnLine(double_P_Array, "Adjusted R Square", SForm.get_String(Full_Precision_flag, AdjRxR));
            outF.PrintTwoColumnLine(double_P_Array, "Sqrt(MSE) = Scale", SForm.get_String(Full_Precision_flag, MSE_RT));

            if (Display_Table)
            {
                outF.PrintBlankLine(8);
                outF.PrintDataMatrix("Regression Table", n, 5, DataToPrint2, Reg_Matrix);
                outF.PrintBlankLine(8);
            }

            if (InterFlag)
            {
                double[,] Estimate_Inference_Matrix = new double[,] { };
                // Built from n, the confidence coefficient, Y, the fitted values and X. Its 11
                // columns must line up with the 11 headings assigned next.
                Estimate_Inference_Matrix = REG.get_Estimates_Inference_Table_With_Xvector(n, ConfCoef, Y, Yhat, Xvec);
                DataToPrint2 = new string[] { "Obs", "X Vector", "Y Vector", "  Yhat", "s(Yhat)", "s(pred)", "LCL", "UCL", "LPL", "UPL", "Residuals" };
                outF.PrintDataMatrix("Summary Table for Prediction and Confidence Limits", n, 11, DataToPrint2, Estimate_Inference_Matrix);
                outF.PrintBlankLine(8);
            }
        }

        /// <summary>
        /// Prints a three-row ANOVA table (Regression, Error, Total). It returns without output
        /// when wsum is NaN or the table is null. wsum is used as the observation count for the
        /// degrees of freedom: with wsum = 10 and pp = 2, the rows show 1, 8 and 9.
        /// </summary>
        private void Print_ANOVA_Table(IOutputFormatter outF, int n, int pp, int Title_Code, bool Fp_Flag, double wsum, double[] A_Table)
        {
            if (double.IsNaN(wsum) || A_Table == null)
            {
                return;
            }
            outF.PrintBlankLine(7);
            int Df_Model = pp - 1;
            // A total SS at or below 1E-15 means Y has no spread, so the regression and error SS
            // and MS are printed as 0 instead of the table values.
            bool SST_zero_Flag_Bool = A_Table[2] <= 1E-15;
            // An error mean square at or below 1E-10 prints F and P as NaN, which matches the
            // reduced-report case.
            bool gtN_Flag = A_Table[6] <= 1E-10;
            // Although named for the model, this value (wsum - pp) is printed on the Error row.
            double Model_df = wsum - (double)pp;
            double Total_df = wsum - (double)1;
            // Title_Code picks the heading; 1 gives the OLS title and any code outside 1 to 4
            // gives a plain heading.
            switch (Title_Code)
            {
                case 1:
                    outF.PrintHeaderTitle(0, 7, "OLS ANOVA Table");
                    break;
                case 2:
                    outF.PrintHeaderTitle(0, 7, "LMS ANOVA Table");
                    break;
                case 3:
                    outF.PrintHeaderTitle(0, 7, "Reweighted LPS ANOVA Table");
                    break;
                case 4:
                    outF.PrintHeaderTitle(0, 7, "Reweighted LMS ANOVA Table");
                    break;
                default:
                    outF.PrintHeaderTitle(0, 7, "ANOVA Table");
                    break;
            }

            object[] DataToPrint = new object[] { "Source of Variation", "SS", "DOF", "MS", "F-Value", "P-Value" };
            // Each layout array has six entries, one per column. The heading row uses all-bold
            // fonts and the ss characters, and the data rows use Font_P_Array and Char_Array.
            int[] int_P_Array = new int[] { 3, 1, 1, 1, 1, 1 };
            FontStyle[] Font_P_Array_Bold = new FontStyle[] { FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold, FontStyle.Bold };
            FontStyle[] Font_P_Array = new FontStyle[] { FontStyle.Bold, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular, FontStyle.Regular };
            Color[] Color_Plus_Array = new Color[] { Color.Black, Color.Black, Color.Black, Color.Black, Color.Black, Color.Black };
            char[] ss = new char[]{ 'c', 'c', 'c', 'c', 'c', 'c'};
            char[] Char_Array = new[] { 'r', 'l', 'l', 'l', 'l', 'l' };

            outF.PrintLine(DataToPrint, int_P_Array, Font_P_Array_Bold, Color_Plus_Array, ss);

            // The same array is reused for all three rows, so each row must overwrite all six
            // slots, or values from the previous row would carry over.
            DataToPrint = new object[6];
            DataToPrint[0] = "Regression    ";
            if (SST_zero_Flag_Bool)
            {
                DataToPrint[1] = SForm.get_String(Fp_Flag, 0.0);
                DataToPrint[3] = SForm.get_String(Fp_Flag, 0.0);
            }
            else
            {
                DataToPrint[1] = SForm.get_String(Fp_Flag, A_Table[4]);
                DataToPrint[3] = SForm.get_String(Fp_Flag, A_Table[5]);
            }
            DataToPrint[2] = SForm.get_String(Fp_Flag, (double)Df_Model);
            if (gtN_Flag)
            {
                DataToPrint[4] = DataToPrint[5] = SForm.get_String(Fp_Flag, double.NaN);
            }
            else
            {
                DataToPrint[4] = SForm.get_String(Fp_Flag, A_Table[7]);
                // The p-value uses the F4 format with a three-space prefix rather than the
                // precision setting used elsewhere in the row.
                DataToPrint[5] = ("   " + SForm.get_Format_F4_String(A_Table[8]));
            }
            outF.PrintLine((object[])DataToPrint, int_P_Array, Font_P_Array, Color_Plus_Array, Char_Array);

            DataToPrint[0] = "Error    ";
            if (SST_zero_Flag_Bool)
            {
                DataToPrint[1] = SForm.get_String(Fp_Flag, 0.0);
                DataToPrint[3] = SForm.get_String(Fp_Flag, 0.0);
            }
            else
            {
                DataToPrint[1] = SForm.get_String(Fp_Flag, A_Table[3]);
                DataToPrint[3] = SForm.get_String(Fp_Flag, A_Table[6]);
            }
            DataToPrint[2] = SForm.get_String(Fp_Flag, Model_df);
            DataToPrint[4] = "";
            DataToPrint[5] = "";
            outF.PrintLine((object[])DataToPrint, int_P_Array, Font_P_Array, Color_Plus_Array, Char_Array);

            DataToPrint[0] = "Total    ";
            DataToPrint[1] = SForm.get_String(Fp_Flag, A_Table[2]);
            DataToPrint[2] = SForm.get_String(Fp_Flag, Total_df);
            DataToPrint[3] = "";
            DataToPrint[4] = "";
            DataToPrint[5] = "";
            outF.PrintLine((object[])DataToPrint, int_P_Array, Font_P_Array, Color_Plus_Array, Char_Array);

        }

        /// <summary>
        /// Reduced form of printOLS, used when the error mean square is near zero. It prints the
        /// estimates table, the ANOVA table and the summary lines, then always prints a four-column
        /// regression table without standardized residuals and with no limits table.
        /// </summary>
        private void print_Reduced_OLS(IOutputFormatter outF, int n, int pp, bool InterFlag, string[] varNames, double Rsquare, double AdjRxR, double[] Bvec, double[] StdvBeta, double[] A_Tab, double[] Y, double[] Yhat, double[] Resid)
        {

             int[] double_P_Array = new int[] { 4, 1 };
                bool Full_Precision_flag = (bool)this.varValTable[VAR.b_FULL_PRECISION];
                string[] DataToPrint2 = new string[4]
                {
           "Obs",
           "Y Vector",
           "  Yhat",
           "Residuals"
                };
                string[] IndependentVariableNames = new string[pp - 1];
                for (int index = 0; index < pp - 1; ++index)
                    IndependentVariableNames[index] = varNames[index + 1];
                double[] A_Vector = OLS.get_OLS_T_Value_For_Regression_Parameters_Vector(Bvec, StdvBeta);
                double[] P_Value_Vector = OLS.get_OLS_P_Vector_For_T_Value_Vector(n, A_Vector);
                int reportCol;
                string[] rowHeadStr;
                string[] colHeadStr;
                double[,] reduced_OLS_Regression_Matrix;
                REG.Derive_Regression_Estimates_Table(pp, Bvec, StdvBeta, A_Vector, P_Value_Vector, (double[]) null, (double[]) null, IndependentVariableNames, out reportCol, out rowHeadStr, out colHeadStr, out reduced_OLS_Regression_Matrix);
                outF.PrintBlankLine(pp);
                outF.PrintDataMatrix("Regression Estimates and Inference Table", pp, reportCol, rowHeadStr, colHeadStr, reduced_OLS_Regression_Matrix);
                this.Print_ANOVA_Table(outF, n, pp, 1, Full_Precision_flag, (double) n, A_Tab);
                double MSE_RT = Math.Sqrt(A_Tab[6]);
                outF.PrintBlankLine(5);
                outF.PrintTwoColumnLine(double_P_Array, "R Square", SForm.get_String(Full_Precision_flag, Rsquare));
                outF.PrintTwoColumnLine(double_P_Array, "Adjusted R Square", SForm.get_String(Full_Precision_flag, AdjRxR));
                outF.PrintTwoColumnLine(double_P_Array, "Sqrt(MSE) = Scale", SForm.get_String(Full_Precision_flag, MSE_RT));
                outF.PrintBlankLine(6);
                // One row per observation and four columns, matching the four headings in
                // DataToPrint2.
                double[,] regressionMatrix = OLS.get_Reduced_OLS_Regression_Matrix(n, Y, Yhat, Resid);
                outF.PrintDataMatrix("Regression Table", n, 4, DataToPrint2, regressionMatrix);
                outF.PrintBlankLine(6);
        }
        /// <summary>
        /// Runs the Mann-Kendall test for the selected Y column against the selected time column.
        /// When no group column is selected (index below 0), both whole columns are analysed once.
        /// Otherwise the Y and time values for each group name are extracted and analysed in turn,
        /// all into one output window.
        /// </summary>
        public void Mann_Kendall(ISelectedData selectedData)
        {
            bool Full_Precision_flag = (bool)this.varValTable[VAR.b_FULL_PRECISION];
            bool Graphics_Flag_Bool = (bool)this.varValTable[VAR.b_TREND_TESTS_MANN_KENDALL_GRAPHICS];
            bool Trend_Line_Bool = (bool)this.varValTable[VAR.b_TREND_TESTS_MANN_KENDALL_TS_LINE];
            bool Confidence_Band_Bool = (bool)this.varValTable[VAR.b_TREND_TESTS_MANN_KENDALL_OLS_LINE];
            double Confidence_Coefficient = (double)this.varValTable[VAR.d_TREND_TESTS_MANN_KENDALL_CONFCOEF];
            string Graph_Title = (string)this.varValTable[VAR.s_TREND_TESTS_MANN_KENDALL_TITLE_STRING];

            int ColumnIndex;
            int pp;
            int Y_Volume;
            int X_Volume;
            int groupIndex = selectedData.GetSelectedGroupIndex();
            int StatIx = selectedData.GetSelectedXIndex();
            int DataIx = selectedData.GetSelectedYIndex();
            double[] Time_Vector = null;
            double[] Raw_Time = null;
            double[] Y_Vector = null;
            double[] Raw_Y = null;
            string DataColumnName = "";
            string StatColumnName = "";
            string[] Tie_Y_Vector = null;
            string[] Tie_X_Vector = null;

            if (groupIndex < 0)
            {
                // DataIx (the selected Y index) supplies the data column and StatIx (the selected
                // X index) supplies the time column.
                this.dal.GetDataColumn(DataIx, out Raw_Y, out DataColumnName);
                this.dal.GetDataColumn(StatIx, out Raw_Time, out StatColumnName);
                // The out counts land differently for the two calls: from the Y data they go to pp
                // and Y_Volume, and from the time data to X_Volume and ColumnIndex. The body
                // receives them in that assignment.
                TD.TrendDataFix(Raw_Y, out pp, out Y_Volume, out Y_Vector, out Tie_Y_Vector);
                TD.TrendDataFix(Raw_Time, out X_Volume, out ColumnIndex, out Time_Vector, out Tie_X_Vector);
                Output OutputTextLog1 = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "Mann-Kendall");
                IOutputFormatter outF1 = OutputTextLog1;
                this.Mann_Kendall_Header(Full_Precision_flag, Confidence_Coefficient, outF1);
                this.Mann_Kendall_Body(Full_Precision_flag, Graphics_Flag_Bool, Trend_Line_Bool, Confidence_Band_Bool, ColumnIndex, Y_Volume, X_Volume, pp, Confidence_Coefficient, Time_Vector, Y_Vector, Graph_Title, StatColumnName, DataColumnName, Tie_X_Vector, outF1);
                OutputTextLog1.Show();
            }
            else
            {
                Output OutputTextLog2 = (Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "Mann-Kendall");
                IOutputFormatter outF2 = OutputTextLog2;
                this.Mann_Kendall_Header(Full_Precision_flag, Confidence_Coefficient, outF2);
                string[] groupNames = Extract.Group_Items(this.dal, selectedData, groupIndex);
                // A blank or missing group name stops processing before any group is analysed,
                // leaving only the header and the warning in the window.
                if (Test.has_Empty_Group(groupNames))
                {
                    outF2.PrintBlankLine(12);
                    outF2.PrintWarningLine("There is one or more blank or missing cells in the group column - No Anlysis will be performed!");
                    outF2.PrintBlankLine(12);
                    return;
                }
                // Each group re-extracts its own raw vectors and cleans them before calling the
                // body. The body appends to the same output, so groups appear in the order of
                // groupNames.
                for (int group = 0; group < groupNames.Length; ++group)
                {
                    Extract.Group_Data_X_Vector(this.dal, selectedData, groupNames[group], out Y_Volume, out Raw_Time, out StatColumnName);
                    Extract.Group_Data_Y_Vector(this.dal, selectedData, groupNames[group], out ColumnIndex, out Raw_Y, out DataColumnName);
                    TD.TrendDataFix(Raw_Y, out pp, out Y_Volume, out Y_Vector, out Tie_Y_Vector);
                    TD.TrendDataFix(Raw_Time, out X_Volume, out ColumnIndex, out Time_Vector, out Tie_X_Vector);
                    this.Mann_Kendall_Body(Full_Precision_flag, Graphics_Flag_Bool, Trend_Line_Bool, Confidence_Band_Bool, ColumnIndex, Y_Volume, X_Volume, pp, Confidence_Coefficient, Time_Vector, Y_Vector, Graph_Title, StatColumnName, DataColumnName, Tie_X_Vector, outF2);
                }
                OutputTextLog2.Show();
            }
        }

/// <summary>
/// Prints the Mann-Kendall option summary. The level of significance is derived as 1 minus the
/// confidence coefficient, so 0.95 prints 0.05. Both values are trimmed after formatting with the
/// precision flag.
/// </summary>
private void Mann_Kendall_Header(bool Fp_Flag, double ConfCoef, IOutputFormatter outF)
        {
            outF.PrintHeaderTitle(3, 9, "Mann-Kendall Trend Test Analysis");
            outF.PrintHeaderLine("User Selected Options", "");
            outF.PrintHeaderLine("Date/Time of Computation", ("LorriRa 5.2 " + SForm.Date_Time_String));
            outF.PrintHeaderLine("From File", this.fileName);
            string Full_Flag = ((bool)this.varValTable[VAR.b_FULL_PRECISION] ? "ON" : "OFF");
            outF.PrintHeaderLine("Full Precision", Full_Flag);
            outF.PrintHeaderLine("Confidence Coefficient", SForm.get_String(Fp_Flag, ConfCoef).Trim());
            outF.PrintHeaderLine("Level of Significance", SForm.get_String(Fp_Flag, (1.0 - ConfCoef)).Trim());
            outF.PrintBlankLine(12);
        }
    }
}
