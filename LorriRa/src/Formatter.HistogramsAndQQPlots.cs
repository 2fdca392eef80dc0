/*
 * Builds histogram and normal Q-Q plot windows for the columns chosen in an ISelectedData,
 * optionally split by the items of a group column. Each public entry point follows the same path.
 * It reads its options from varValTable, fetches columns through dal, and cleans each vector with
 * ProLib.PStat. For the nondetect variants, it picks the plotted values by a dl2 code: 1 uses the
 * reported values, 2 uses the DL2 vector, and any other code keeps detects only. It then checks
 * that the values are not all equal, and finally creates a Graph through WindowGenerator and hands
 * the arrays to a GraphicsClass constructor that draws into it. The Q-Q helpers turn one raw
 * vector, or one vector with a group vector, into x quantiles, y values and legend strings.
 */
using DravoTec.WinForms;
using DravoTec.WinForms.Statistical;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using ProLib;
using System;
using System.Windows.Forms;

namespace LorriRa
{
    /// <summary>
    /// This class provids an interface between the main form object and the various windows. Of course Formatter is only a very high level objet. It calls specialized sub objects for specific tasks.
    /// </summary>
    public partial class Formatter
    {
        /// <summary>
        /// Draws one histogram window per selected variable, with nondetects handled according to
        /// the dl2 code; in grouped mode each window holds one series per selected group item.
        /// </summary>
        public void Histograms_wNDs(ISelectedData selectedData)
        {
            // groupFlag decides whether grouping is applied at all, and dl2 (1, 2 or anything
            // else) selects how nondetects enter the plotted values and which caption line is
            // appended to the title.
            bool groupFlag = (bool)varValTable[VAR.b_GF_HISTO_WNDS_GRP_FLAG];
            int dl2 = (int)varValTable[VAR.i_GF_HISTO_WNDS_DL2_CODE];
            int grpColVar = selectedData.GetGroupColVar();
            int[] dataColIndices = selectedData.GetXSelectedColIndices();
            int[] detectColIndices = selectedData.GetDetectColIndices();
            string titleString = "";
            string windowTitle = "Histogram for ";
            string dl2s;

            string[] nameArray = null;

            switch (dl2)
            {
                case 1:
                    dl2s = "\r\nReported values used for nondetects";
                    break;

                case 2:
                    dl2s = "\r\nHalf of the reported values used for nondetects";
                    break;

                default:
                    dl2s = "\r\nNondetects not displayed";
                    break;
            }

            string[] unitsArray = null;
            string grpv;

            // The bounds start at the opposite extremes, so the first real value compared against
            // them always replaces them.
            double overallMin = Double.MaxValue;
            double overallMax = Double.MinValue;
            object[] dataArray = null;
            object[] detectArray = null;
            object[] groupDataArray = null;
            object[] groupDetectArray = null;
            // Grouped output needs both the option flag and a chosen group column; if either is
            // missing, the code falls through to one ungrouped histogram per variable.
            if (groupFlag && grpColVar >= 0)
            {
                string[] grpVector = null;
                string[] sgi = selectedData.GetSelectedGroupItems();
                // Passing -1 as the group argument fetches whole columns; splitting into groups is
                // then done locally against grpVector.
                dal.GetData(dataColIndices, detectColIndices, -1, out dataArray, out detectArray, out nameArray, out unitsArray, true);
                dal.GetGroupColumn(grpColVar, out grpVector, out grpv);
                int m = dataArray.Length;
                int n = sgi.Length;
                int i, j;
                for (i = 0; i < m; i++)
                {
                    double[] data = (double[])dataArray[i];
                    double[] detect = (double[])detectArray[i];
                    // Inside this branch grpColVar is at least 0, so knAll always has the form
                    // "name (units)", e.g. "Lead (mg/L)".
                    string knAll = nameArray[i] + (grpColVar == -1 ? "" : " (") + unitsArray[i] + (grpColVar == -1 ? "" : ")");
                    groupDataArray = new object[n];
                    groupDetectArray = new object[n];
                    titleString = windowTitle + nameArray[i] + dl2s;
                    string seriesLable = nameArray[i];
                    double dataMin = Double.MaxValue;
                    double dataMax = Double.MinValue;
                    // The bounds are reset for each variable, so every window's nondetect range
                    // comes only from that variable's own groups.
                    overallMax = Double.MinValue;
                    overallMin = Double.MaxValue;
                    for (j = 0; j < n; j++)
                    {
                        // Data and detect flags are filtered by the same group item and group
                        // vector, so the two sub-vectors stay index-aligned before the fix
                        // routines pair them up.
                        double[] sDataArray = ProLib.MatVec.get_Group_Data_Vector_From_Full_Data_Vector(data.Length, sgi[j], grpVector, data);
                        double[] sDetectArray = ProLib.MatVec.get_Group_Data_Vector_From_Full_Data_Vector(data.Length, sgi[j], grpVector, detect);
                        double[] fixedDataArray = ProLib.PStat.get_Data_Fix_Data_Array(sDataArray.Length, sDataArray, sDetectArray);
                        double[] fixedDetectArray = ProLib.PStat.get_Data_Fix_Detect_Array(sDataArray.Length, sDataArray, sDetectArray);
                        // The result of calc_Maximum_Nondetect goes into overallSubMin and then
                        // raises overallMax, and calc_Minimum_Nondetect lowers overallMin. These
                        // two bounds are what the graphics class receives as its nondetect range.
                        double overallSubMin = ProLib.NDStat.calc_Maximum_Nondetect(fixedDataArray.Length, fixedDataArray, fixedDetectArray);
                        double overallSubMax = ProLib.NDStat.calc_Minimum_Nondetect(fixedDataArray.Length, fixedDataArray, fixedDetectArray);
                        if (overallSubMin > overallMax)
                            overallMax = overallSubMin;

                        if (overallSubMax < overallMin)
                            overallMin = overallSubMax;
                        double[] hData;
                        // The same dl2 choice as in the title is applied per group. Case 2
                        // replaces values through get_DL2_Vector, and the default keeps only the
                        // detected values.
                        switch (dl2)
                        {
                            case 1:
                                hData = fixedDataArray;
                                break;

                            case 2:
                                hData = ProLib.MatVec.get_DL2_Vector(fixedDataArray.Length, fixedDataArray, fixedDetectArray);
                                break;

                            default:
                                hData = ProLib.NDStat.get_Detection_Array(fixedDataArray.Length, fixedDataArray, fixedDetectArray);
                                if (hData != null)
                                {
                                    // After nondetects are dropped, the detect vector is rebuilt
                                    // as all 1s with the new length. This keeps hData and its
                                    // flags the same size, e.g. 8 values with 3 nondetects become
                                    // 5 values flagged 1.
                                    fixedDetectArray = new double[hData.Length];
                                    for (int ai = 0; ai < hData.Length; ai++)
                                        fixedDetectArray[ai] = 1d;
                                }

                                break;
                        }

                        // dataMin and dataMax track the span of the values actually plotted across
                        // all groups of this variable; they decide below whether a window is
                        // drawn.
                        double localMin = ProLib.GStat.calc_Minimum(hData.Length, hData);
                        double localMax = ProLib.GStat.calc_Maximum(hData.Length, hData);
                        if (localMax > dataMax)
                            dataMax = localMax;

                        if (localMin < dataMin)
                            dataMin = localMin;
                        // Slot j holds group sgi[j], so the series order in the window matches the
                        // order of the selected group items.
                        groupDataArray[j] = hData;
                        groupDetectArray[j] = fixedDetectArray;
                    }

                    // If every plotted value across the groups is the same number, a message is
                    // shown and no window is created for this variable.
                    if (dataMin == dataMax)
                    {
                        string ptitle = "LorriRa Histogram Data Problem";
                        MessageBox.Show("The dataset " + knAll + "\nhas only one distinct value\nthis is insufficient for GOF Tests.", ptitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        Graph w = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "Histogram wNDs");
                        // The multi-histogram draws straight into the window's Chart1. It takes
                        // the group names, the dl2 code, the nondetect bounds, and the parallel
                        // data and detect arrays.
                        GraphicsClassMultiHistogram hgraphics = new GraphicsClassMultiHistogram(w.Chart1, titleString, sgi, true, dl2, overallMin, overallMax, groupDataArray, groupDetectArray);
                        w.Show();
                        LogMessage.LogInformation("Histogram wNDs Graph Completed!");
                    }
                }
            }
            else
            {
                // In this branch the group column index is passed to GetData, and the label below
                // adds parentheses only when that index is not -1.
                dal.GetData(dataColIndices, detectColIndices, grpColVar, out dataArray, out detectArray, out nameArray, out unitsArray, true);
                // These one-element arrays are refilled for each variable because the histogram
                // class takes an array of series, and here each window shows a single series.
                object[] tData = new object[1];
                object[] tDetect = new object[1];
                string[] aTable = new string[1];
                for (int varNumber = 0; varNumber < dataArray.Length; varNumber++)
                {
                    double[] data = (double[])dataArray[varNumber];
                    double[] detect = (double[])detectArray[varNumber];
                    aTable[0] = nameArray[varNumber] + (grpColVar == -1 ? "" : " (") + unitsArray[varNumber] + (grpColVar == -1 ? "" : ")");
                    double[] fdata = ProLib.PStat.get_Data_Fix_Data_Array(data.Length, data, detect);
                    double[] fdetect = ProLib.PStat.get_Data_Fix_Detect_Array(data.Length, data, detect);

                    // tests for data proporties that will not produce a histogram

                    // No data, only nondetects
                    if (fdata == null || fdetect == null)
                    {
                        string ptitle = "LorriRa Histogram Data Problem";
                        MessageBox.Show("Problems with he dataset " + aTable[0] + "\n", ptitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    // data, but all values are detect values
                    else if (ProLib.Test.Has_All_Detects(fdetect.Length, fdetect) == true)
                    {
                        LogMessage.LogWarning("Variable " + nameArray[varNumber] + " contains all Detects!");
                        // With no nondetects, the plot is rebuilt from the raw column using the
                        // fix overload that takes no detect vector, and drawn as a plain
                        // histogram.
                        double[] rawData = (double[])dataArray[varNumber];
                        aTable[0] = nameArray[varNumber] + (grpColVar == -1 ? "" : " (") + unitsArray[varNumber] + (grpColVar == -1 ? "" : ")");
                        double[] fixedData = ProLib.PStat.get_Data_Fix_Data_Array(rawData.Length, rawData);
                        tData[0] = fixedData;
                        titleString = windowTitle + aTable[0];
                        String seriesLable = aTable[0];
                        Graph w = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "Histogram Full");
                        GraphicsClassHistogram hgraphics = new GraphicsClassHistogram(w, titleString, aTable, tData);
                        w.Show();
                        LogMessage.LogInformation("Histogram Full Graph Completed!");
                    }
                    // data and nondetects, the normal case
                    else
                    {
                        // These nondetect bounds are computed on the fixed data before the dl2
                        // choice changes the values.
                        overallMax = ProLib.NDStat.calc_Maximum_Nondetect(fdata.Length, fdata, fdetect);
                        overallMin = ProLib.NDStat.calc_Minimum_Nondetect(fdata.Length, fdata, fdetect);
                        int ctc = ProLib.NDStat.get_Nondetect_Count(fdata.Length, fdetect);
                        double[] m_data = null;
                        switch (dl2)
                        {
                            case 1:
                                m_data = fdata;
                                break;

                            case 2:
                                m_data = ProLib.MatVec.get_DL2_Vector(fdata.Length, fdata, fdetect);
                                break;

                            default:
                                // Default code keeps detects only; when none remain, m_data can
                                // come back null and Histogram_Data_Problem then reports it.
                                m_data = ProLib.NDStat.get_Detection_Array(fdata.Length, fdata, fdetect);
                                if (m_data != null)
                                {
                                    fdetect = new double[m_data.Length];
                                    for (int i = 0; i < m_data.Length; i++)
                                        fdetect[i] = 1d;
                                }

                                break;
                        }

                        // localN is the length of fdata, so the count checked and shown is taken
                        // before nondetects are removed from m_data.
                        int localN = fdata.Length;
                        if (!Histogram_Data_Problem(localN, aTable[0], m_data))
                        {
                            tData[0] = m_data;
                            tDetect[0] = fdetect;
                            titleString = windowTitle + aTable[0] + dl2s;
                            String seriesLable = aTable[0];

                            string[] ttitle;
                            double[] relativeLocation;
                            // Both out arrays are filled from overallMax by the box-plot label
                            // helper.
                            BoxPlot_wNDs_Lines_And_Labels(overallMax, out ttitle, out relativeLocation);
                            Graph w = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "Histogram wNDs");
                            // This constructor takes the Graph itself rather than its Chart1,
                            // unlike the grouped and multiple variants.
                            GraphicsClassHistogram hgraphics = new GraphicsClassHistogram(w, titleString, aTable, dl2, overallMin, overallMax, tData, tDetect);
                            w.Show();
                            LogMessage.LogInformation("Histogram wNDs Graph Completed!");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true after showing a message when the data cannot form a histogram: a null
        /// array, a zero count, or all values equal. Callers draw only when it returns false.
        /// </summary>
        public bool Histogram_Data_Problem(int n, string datasetName, double[] data)
        {
            if (data == null || n == 0)
            {
                string ptitle = "LorriRa Histogram Data Problem";
                MessageBox.Show("The Ddataset " + datasetName + "\nThe dataset contained no values after excluding nondetects!", ptitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return true;
            }

            // When n is 1 the values are trivially equal, so a separate message is used. Larger
            // counts are named in the text, e.g. "has 4values" for four equal values.
            if (ProLib.Test.All_Values_Same(data.Length, data) == true)
            {
                string ptitle = "LorriRa Histogram Data Problem";
                if (n == 1)
                {
                    MessageBox.Show("The dataset " + datasetName + "\nhas only one distinct value\nand only one value\nthis is insufficient to build a Histogram.", ptitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return true;
                }
                else if (n > 1)
                {
                    MessageBox.Show("The dataset " + datasetName + "\nhas " + n.ToString() + "values\nbut all are the same value\nthis is insufficient to build a Histogram.", ptitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Draws a single window holding every selected column as its own histogram series, or one
        /// series per column and group item when group items are selected. Nondetect information is
        /// not used here.
        /// </summary>
        public void Multiple_Histograms_NoNDs(ISelectedData selectedData)
        {
            bool groupFlag = (bool)varValTable[VAR.b_GF_HISTO_FULL_GRP_FLAG];
            int grpColVar = selectedData.GetGroupColVar();
            int[] dataColIndices = selectedData.GetXSelectedColIndices();
            string wTitle = "";
            string grpv;
            string[] groupArray = null;
            string[] uArray;
            string[] vnArray = null;
            string[] ogItemVector = null;
            string[] sgi = selectedData.GetSelectedGroupItems();
            double[] combinedData = null;
            object[] data = null;
            object[] nData = null;
            // Columns are fetched without grouping (-1); group splitting happens below with
            // groupArray.
            dal.GetData(dataColIndices, -1, out data, out uArray, out vnArray, true);
            dal.GetGroupColumn(grpColVar, out groupArray, out grpv);
            int n = data.Length;
            // With no group items the series are whole columns; otherwise one series per group.
            int ngs = 1;
            if (sgi != null)
                ngs = sgi.Length;
            // One series slot is allocated per variable and group pair; e.g. 2 variables and 3
            // group items give sn = 6, labelled "unit-item" in column-major order.
            int sn = n * ngs;
            int ni = 0;
            ogItemVector = new string[sn];
            nData = new object[sn];
            for (int i = 0; i < n; i++)
            {
                double[] vd = (double[])data[i];
                if (sgi == null)
                {
                    double[] fixedData = ProLib.PStat.get_Data_Fix_Data_Array(vd.Length, vd);
                    ogItemVector[ni] = uArray[i];
                    nData[ni++] = fixedData;
                    // combinedData gathers every series' values so the all-equal test below covers
                    // the whole window, not each series separately.
                    combinedData = ProLib.MatVec.add_Vector_to_Vector(fixedData, combinedData);
                }
                else
                {
                    for (int j = 0; j < ngs; j++)
                    {
                        double[] groupData = ProLib.MatVec.get_Group_Data_Vector_From_Full_Data_Vector(vd.Length, sgi[j], groupArray, vd);
                        double[] fixedGroupData = ProLib.PStat.get_Data_Fix_Data_Array(groupData.Length, groupData);
                        ogItemVector[ni] = uArray[i] + "-" + sgi[j];
                        nData[ni++] = fixedGroupData;
                        combinedData = ProLib.MatVec.add_Vector_to_Vector(fixedGroupData, combinedData);
                    }
                }
            }

            // The window is suppressed only when all values across all series coincide. A single
            // series with one repeated value still plots if other series differ.
            if (ProLib.Test.All_Values_Same(combinedData.Length, combinedData) == true)
            {
                string ptitle = "LorriRa Histogram Data Problem";
                int ni1 = combinedData.Length;
                if (ni1 == 1)
                {
                    MessageBox.Show("The datasets selected\nhav only one distinct value\nand therefore only one value\nthis is insufficient to build a Histogram.", ptitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else if (ni1 > 1)
                {
                    MessageBox.Show("The datasets selected\nhas " + ni1.ToString() + "values\nbuve all are the same value\nthis is insufficient to build a Histogram.", ptitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                return;
            }
            Graph w = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "Histogram Full");
            // wTitle is never changed from its initial value, so this window receives an empty
            // title.
            GraphicsClassMultipleHistogram hgraphics = new GraphicsClassMultipleHistogram(w.Chart1, wTitle, ogItemVector, nData);
            w.Show();
            LogMessage.LogInformation("Multip[le Histogram Completed!");
        }

        /// <summary>
        /// Draws one window with a histogram series per variable, or per variable and group item,
        /// with nondetects handled by the dl2 code. Bounds and labels are gathered across all
        /// series.
        /// </summary>
        public void Multiple_Histograms_wNDs(ISelectedData selectedData)
        {
            // This option sets the dl2 code for the multiple-histogram view, separately from the
            // single histogram's code.
            int dl2 = (int)varValTable[VAR.i_GF_M_HISTO_WNDS_DL2_CODE];
            int grpColVar = selectedData.GetGroupColVar();
            int[] dataColIndices = selectedData.GetXSelectedColIndices();
            int[] detectColIndices = selectedData.GetDetectColIndices();
            string titleString;
            string windowTitle = "Multiple Histogram";

            string[] groupArray = null;

            string[] uArray;
            string[] vnArray = null;
            // The dl2 caption becomes the second line of the window title passed to the graphics
            // class.
            switch (dl2)
            {
                case 1:
                    {
                        windowTitle = windowTitle + "\r\nReported values used for nondetects";
                        break;
                    }

                case 2:
                    {
                        windowTitle = windowTitle + "\r\nHalf of the reported values used for nondetects";
                        break;
                    }

                default:
                    {
                        windowTitle = windowTitle + "\r\nNondetects not displayed";
                        break;
                    }
            }

            string[] ogItemVector = null;
            string[] sgi = selectedData.GetSelectedGroupItems();
            double overallMin = Double.MaxValue;
            double overallMax = Double.MinValue;
            double overallDataMin = Double.MaxValue;
            double overallDataMax = Double.MinValue;
            double[] combinedData = null;
            object[] dataArray = null;
            object[] detectArray = null;
            object[] subDetectArray = null;
            object[] subNameArray = null;
            // Data and detect columns are fetched ungrouped (-1) and split per group item below.
            dal.GetData(dataColIndices, detectColIndices, -1, out dataArray, out detectArray, out uArray, out vnArray, true);
            dal.GetGroupColumn(grpColVar, out groupArray, out titleString);
            int n = dataArray.Length;
            int ngs = 1;
            if (sgi != null)
                ngs = sgi.Length;
            // Slots are sized for every variable and group pair, even though invalid groups are
            // skipped later.
            int sn = n * ngs;
            int ni = 0;
            ogItemVector = new string[sn];
            subNameArray = new object[sn];
            subDetectArray = new object[sn];
            for (int i = 0; i < n; i++)
            {
                double[] currentData = (double[])dataArray[i];
                double[] currentDetect = (double[])detectArray[i];
                // The label uses parentheses only when a group column exists, e.g. "Zinc (ug/L)"
                // or, with grpColVar -1, the two strings joined directly.
                string knAll = uArray[i] + (grpColVar == -1 ? "" : " (") + vnArray[i] + (grpColVar == -1 ? "" : ")");
                if (sgi == null)
                {
                    double[] data = ProLib.PStat.get_Data_Fix_Data_Array(currentData.Length, currentData, currentDetect);
                    double[] detect = ProLib.PStat.get_Data_Fix_Detect_Array(currentData.Length, currentData, currentDetect);
                    // These two calls feed the shared overallMax and overallMin, which span every
                    // series in the window.
                    double overallSubMin = ProLib.NDStat.calc_Maximum_Nondetect(data.Length, data, detect);
                    double overallSubMax = ProLib.NDStat.calc_Minimum_Nondetect(data.Length, data, detect);
                    if (overallSubMin > overallMax)
                        overallMax = overallSubMin;

                    if (overallSubMax < overallMin)
                        overallMin = overallSubMax;
                    double[] newData;
                    switch (dl2)
                    {
                        case 1:
                            newData = data;
                            break;

                        case 2:
                            newData = ProLib.MatVec.get_DL2_Vector(data.Length, data, detect);
                            break;

                        default:
                            // Default code keeps detects only; the flags become all 1s, or null
                            // when nothing is detected.
                            newData = ProLib.NDStat.get_Detection_Array(data.Length, data, detect);
                            if (newData != null)
                            {
                                detect = new double[newData.Length];
                                for (int ai = 0; ai < newData.Length; ai++)
                                    detect[ai] = 1d;
                            }
                            else
                            {
                                detect = null;
                            }
                            break;
                    }
                    // overallDataMin and overallDataMax track the span of plotted values across
                    // the window.
                    double localMin = ProLib.GStat.calc_Minimum(newData.Length, newData);
                    double localMax = ProLib.GStat.calc_Maximum(newData.Length, newData);
                    if (localMax > overallDataMax)
                        overallDataMax = localMax;

                    if (localMin < overallDataMin)
                        overallDataMin = localMin;
                    ogItemVector[ni] = knAll;
                    subNameArray[ni] = newData;
                    subDetectArray[ni] = detect;
                    // combinedData collects the fixed values before the dl2 transform, so the
                    // all-equal test below looks at reported values, not halved or filtered ones.
                    combinedData = ProLib.MatVec.add_Vector_to_Vector(data, combinedData);
                    ni++;
                }
                else
                {
                    for (int j = 0; j < ngs; j++)
                    {
                        double[] groupData = ProLib.MatVec.get_Group_Data_Vector_From_Full_Data_Vector(currentData.Length, sgi[j], groupArray, currentData);
                        double[] groupDetect = ProLib.MatVec.get_Group_Data_Vector_From_Full_Data_Vector(currentData.Length, sgi[j], groupArray, currentDetect);
                        double[] data = ProLib.PStat.get_Data_Fix_Data_Array(groupData.Length, groupData, groupDetect);
                        double[] detect = ProLib.PStat.get_Data_Fix_Detect_Array(groupData.Length, groupData, groupDetect);
                        // Groups with fewer than two fixed values are logged and skipped. Because
                        // ni does not advance, the last slots of ogItemVector and the two data
                        // arrays stay null.
                        if (data == null || data.Length < 2)
                        {
                            LogMessage.LogWarning(knAll + "-" + sgi[j] + " is not valid data for a histogram!");
                        }
                        else
                        {
                            double overallSubMin = ProLib.NDStat.calc_Maximum_Nondetect(data.Length, data, detect);
                            double overallSubMax = ProLib.NDStat.calc_Minimum_Nondetect(data.Length, data, detect);
                            if (overallSubMin > overallMax)
                                overallMax = overallSubMin;

                            if (overallSubMax < overallMin)
                                overallMin = overallSubMax;
                            double[] hData;
                            switch (dl2)
                            {
                                case 1:
                                    hData = data;
                                    break;

                                case 2:
                                    hData = ProLib.MatVec.get_DL2_Vector(data.Length, data, detect);
                                    break;

                                default:
                                    hData = ProLib.NDStat.get_Detection_Array(data.Length, data, detect);
                                    if (hData != null)
                                    {
                                        detect = new double[hData.Length];
                                        for (int ai = 0; ai < hData.Length; ai++)
                                            detect[ai] = 1d;
                                    }
                                    else
                                    {
                                        detect = null;
                                    }

                                    break;
                            }

                            double localMin = ProLib.GStat.calc_Minimum(hData.Length, hData);
                            double localMax = ProLib.GStat.calc_Maximum(hData.Length, hData);
                            if (localMax > overallDataMax)
                                overallDataMax = localMax;

                            if (localMin < overallDataMin)
                                overallDataMin = localMin;
                            ogItemVector[ni] = knAll + "-" + sgi[j];
                            subNameArray[ni] = hData;
                            subDetectArray[ni] = detect;
                            combinedData = ProLib.MatVec.add_Vector_to_Vector(data, combinedData);
                            ni++;
                        }
                    }
                }
            }

            // As in the no-nondetect version, no window is drawn when every collected value is
            // identical.
            if (ProLib.Test.All_Values_Same(combinedData.Length, combinedData) == true)
            {
                string ptitle = "LorriRa Histogram Data Problem";
                int ni1 = combinedData.Length;
                if (ni1 == 1)
                {
                    MessageBox.Show("The datasets selected\nhav only one distinct value\nand therefore only one value\nthis is insufficient to build a Histogram.", ptitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else if (ni1 > 1)
                {
                    MessageBox.Show("The datasets selected\nhas " + ni1.ToString() + "values\nbuve all are the same value\nthis is insufficient to build a Histogram.", ptitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                return;
            }
            Graph w = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "Multiple Histogram wNDs");
            // The graphics class gets the dl2 code, the nondetect bounds, and the data and detect
            // arrays in slot order.
            GraphicsClassMultipleHistogram hgraphics = new GraphicsClassMultipleHistogram(w.Chart1, windowTitle, ogItemVector, dl2, overallMin, overallMax, subNameArray, subDetectArray);
            w.Show();
            LogMessage.LogInformation("Histogram wNDs Graph Completed!");
        }

        /// <summary>
        /// Draws normal Q-Q plots with no nondetect handling. In grouped mode there is one window
        /// per variable with one point series per group item; otherwise there is one window per
        /// variable. Each window comes with summary statistics text.
        /// </summary>
        public void QQ_Plot_NoNDs(ISelectedData selectedData)
        {
            bool groupFlag = (bool)varValTable[VAR.b_GF_QQ_FULL_GRP_FLAG];
            // sl is passed through to the plot class as the slope-line option.
            bool sl = (bool)varValTable[VAR.b_GF_QQ_FULL_SLOPELINE];
            int grpColVar = selectedData.GetGroupColVar();
            int[] dataColIndices = selectedData.GetXSelectedColIndices();
            string fileName = "";
            string xLabel = "Theoretical Quantiles (Standard Normal)";
            string yLabel = "";
            string windowTitle = "Q-Q Plot for ";
            string[] nameArray;
            string[] vnArray = null;

            double[] xArray;
            double[] yArray;
            object[] dataArray = null;
            object[] xData = null;
            object[] yData = null;
            AnalysisStudy mStudy = null;
            if (groupFlag && grpColVar >= 0)
            {
                string grpv;
                string[] grpVector = null;
                string[] sgi = selectedData.GetSelectedGroupItems();
                // Columns are fetched ungrouped (-1) and split by grpVector for each selected
                // group item.
                dal.GetData(dataColIndices, -1, out dataArray, out nameArray, out vnArray, true);
                dal.GetGroupColumn(grpColVar, out grpVector, out grpv);
                int n = dataArray.Length;
                int ngs = sgi.Length;
                int i, j;
                for (i = 0; i < n; i++)
                {
                    double[] data = (double[])dataArray[i];
                    mStudy = new AnalysisStudy();
                    yLabel = windowTitle + nameArray[i];
                    fileName = nameArray[i];
                    // The arrays are sized to the number of group items; slots for unusable groups
                    // are set to null and removed below.
                    xData = new object[ngs];
                    yData = new object[ngs];
                    string[] validNames = new string[ngs];
                    int vn = 0;
                    for (j = 0; j < ngs; j++)
                    {
                        double[] gData = ProLib.MatVec.get_Group_Data_Vector_From_Full_Data_Vector(data.Length, sgi[j], grpVector, data);
                        // Each group's vector goes through QQ_Plot_NoNDS_Results, which returns
                        // quantiles, sorted-for-plot values and the legend lines.
                        QQ_Plot_NoNDS_Results(gData, out xArray, out yArray, out string[] gStatsArray);
                        // A group is dropped when the helper returns empty arrays or no legend, or
                        // when the group has fewer than two values.
                        if (xArray == null || xArray.Length == 0 || yArray == null || yArray.Length == 0 || gStatsArray == null || gData.Length < 2)
                        {
                            LogMessage.LogWarning("Encountered problems with data Variable " + nameArray[i] + " in: " + sgi[j] + ". Check the data!");
                            xData[j] = null;
                            yData[j] = null;
                        }
                        else
                        {
                            xData[j] = xArray;
                            yData[j] = yArray;
                            // Each valid group adds a title and then its statistic lines to the
                            // AnalysisStudy, in the same order as the series.
                            mStudy.AddTitle(sgi[j]);
                            validNames[vn++] = sgi[j];
                            for (int k = 0; k < gStatsArray.Length; k++)
                                mStudy.AddMessage(gStatsArray[k]);
                        }
                    }

                    // Null slots are removed so the series line up with validNames, which is
                    // trimmed to the vn valid names just below.
                    xData = ProLib.MatVec.get_Object_Vector_Without_Null_Values(xData);
                    yData = ProLib.MatVec.get_Object_Vector_Without_Null_Values(yData);
                    Graph w = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "QQ Full Normal");
                    Array.Resize(ref validNames, vn);
                    GraphicsClassQQ_Plot hgraphics = new GraphicsClassQQ_Plot(w.Chart1, yLabel, xLabel, fileName, validNames, sl, mStudy, xData, yData);
                    w.Show();
                    LogMessage.LogInformation("QQ Full Graph Completed!");
                }
            }
            else
            {
                // In the ungrouped branch the group column index is passed to GetData, and it only
                // affects whether the label gets parentheses.
                dal.GetData(dataColIndices, grpColVar, out dataArray, out nameArray, out vnArray, true);
                xData = new object[1];
                yData = new object[1];
                string[] aTable = new string[1];
                for (int n = 0; n < dataArray.Length; n++)
                {
                    double[] rawDataArray = (double[])dataArray[n];
                    aTable[0] = nameArray[n] + (grpColVar == -1 ? "" : " (") + vnArray[n] + (grpColVar == -1 ? "" : ")");
                    // The study text is filled before the validity check, so it is built even for
                    // a variable that ends up not plotted.
                    QQ_Plot_NoNDS_Results(rawDataArray, out xArray, out yArray, out string[] gStatsArray);
                    mStudy = new AnalysisStudy();
                    mStudy.AddTitle(aTable[0]);
                    for (int k = 0; k < gStatsArray.Length; k++)
                        mStudy.AddMessage(gStatsArray[k]);

                    // The same rejection rules as the grouped branch apply, and a rejected
                    // variable only produces a log warning.
                    if (xArray == null || xArray.Length == 0 || yArray == null || yArray.Length == 0 || gStatsArray == null || rawDataArray.Length < 2)
                    {
                        LogMessage.LogWarning("Encountered problems with data Variable " + nameArray[n] + ". Check the data!");
                        xData[0] = null;
                        yData[0] = null;
                    }
                    else
                    {
                        xData[0] = xArray;
                        yData[0] = yArray;
                        yLabel = windowTitle + aTable[0];
                        fileName = aTable[0];
                        Graph w = (Graph)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.GRAPH, "QQ Plot Full ");
                        // aTable supplies the single series name; the slope-line flag and the
                        // study go with it to the plot class.
                        GraphicsClassQQ_Plot hgraphics = new GraphicsClassQQ_Plot(w.Chart1, yLabel, xLabel, fileName, aTable, sl, mStudy, xData, yData);
                        w.Show();
                        LogMessage.LogInformation("Full QQ Plot Graph Completed!");
                    }
                }
            }
        }

        /// <summary>
        /// Computes the points and a seven-line legend for one ungrouped normal Q-Q plot. The data
        /// are cleaned, the standard-normal quantiles for New_n points become x, and ProLib.GOF
        /// builds y. Slope, intercept and correlation are computed from y.
        /// </summary>
        public void QQ_Plot_NoNDS_Results(double[] Raw_DataArray, out double[] xArray, out double[] yArray, out string[] legendArray)
        {
            int New_n;

            // Fix the data so we don't have problem with NaN, NA or any other non-numeric character images in data

            double[] Fixed_DataArray = ProLib.PStat.get_Data_Fix_Data_Array(ProLib.PStat.calc_Number_Observations(Raw_DataArray), Raw_DataArray);

            // get data dimensions needed to allocate space for output variables

            New_n = ProLib.PStat.calc_Number_Observations(Fixed_DataArray);

            // construct x vector of values from normal quantiles

            xArray = ProLib.GOF.get_Full_QQ_Normal_X_Array(New_n);

            // construct data y vector

            yArray = ProLib.GOF.get_Full_QQ_Normal_Y_Array(New_n, Fixed_DataArray);

            // calculate the Mean and Standard Deviaiton for plot statistic pane in graphics window

            double Mean = ProLib.GStat.calc_Mean(New_n, Fixed_DataArray);

            // Mean and standard deviation come from the fixed data, not from yArray, so they
            // describe the sample itself.
            double STD_DEV = ProLib.GStat.calc_Standard_Deviation(New_n, Mean, Fixed_DataArray);

            // calcualte the slope and offset for line going through points

            double Slope = ProLib.GOF.calc_Raw_QQ_Slope(New_n, yArray);

            // Slope, intercept and correlation are computed from yArray alone with New_n; the
            // quantiles used are not passed in.
            double Intercept = ProLib.GOF.calc_Raw_QQ_Intercept(New_n, yArray);

            double Correlation_Coeficient = ProLib.GOF.calc_Raw_QQ_Correlation_Coefficient(New_n, yArray);

            // create legend contents for after graph is finished

            legendArray = new string[7];

            // Counts are formatted through the same numeric formatter as the statistics, by
            // casting New_n to double.
            legendArray[0] = "N = " + ProLib.SForm.get_String(false, (double)New_n).Trim();
            legendArray[1] = "Mean = " + ProLib.SForm.get_String(false, Mean).Trim();
            legendArray[2] = "Sd = " + ProLib.SForm.get_String(false, STD_DEV).Trim();
            legendArray[3] = "Slope = " + ProLib.SForm.get_String(false, Slope).Trim();
            legendArray[4] = "Intercept = " + ProLib.SForm.get_String(false, Intercept).Trim();
            legendArray[5] = "Correlation, R = " + ProLib.SForm.get_String(false, Correlation_Coeficient).Trim();
            // The seventh entry is left empty.
            legendArray[6] = "";
        }

        /// <summary>
        /// Builds one combined Q-Q point set for all groups of a vector, with per-group legends. p
        /// is the number of distinct groups after cleaning, and only groups with more than three
        /// values get statistics. The outputs are flat arrays in which each group's points follow
        /// the previous group's.
        /// </summary>
        private void QQ_Plot_NoNDS_Grouped_Results(double[] Raw_DataArray,
            string[] Raw_Group_Vector,
            string varName,
            out int p,
            out double[] xArray,
            out double[] yArray,
            out string[] obsStrArray,
            out string[] Group_Array,
            out string[] legendArray,
            out int F_Code)
        {
            // k1 is the write position in the flat outputs, q counts groups with more than three
            // values, and l indexes the legend block being filled.
            int New_n, k;
            int k1 = 0, q = 0, l = 0;

            double[] New_Raw;
            double Mean, Standard_Deviation, CV, skewness, slope, intercept, correlation;

            string[] rObs;
            string[] uGroup_Items = null;
            string[] o_Raw_Group_Vector = null;

            // call to fix the data so we don't have problem with NaN, NA or any other non-numeric character images in data

            ProLib.DC.DataFix(Raw_DataArray, Raw_Group_Vector, out New_n, out New_Raw, out o_Raw_Group_Vector, out rObs);

            // get the unique items in the group vector

            uGroup_Items = ProLib.MatVec.get_Ordered_Group_Items_Vector(New_n, o_Raw_Group_Vector);

            // With no group items, p is 0, nothing is extracted, and the flat arrays stay at their
            // allocated defaults.
            if (uGroup_Items == null)
                p = 0;
            else
                p = uGroup_Items.Length;

            // find out how many groups have more than three items

            for (k = 0; k < p; k++)
            {
                // The first pass only counts qualifying groups so qGroup_Items and legendArray can
                // be sized exactly. E.g. groups of 5, 2 and 4 values give q = 2.
                if (ProLib.MatVec.calc_Number_Items_In_GroupVector(New_n, uGroup_Items[k], o_Raw_Group_Vector) > 3)
                    q++;
            }

            // q is reused as the fill index after sizing, so the second pass stores the qualifying
            // names in the same order as uGroup_Items.
            string[] qGroup_Items = new string[q];
            q = 0;
            for (k = 0; k < p; k++)
            {
                if (ProLib.MatVec.calc_Number_Items_In_GroupVector(New_n, uGroup_Items[k], o_Raw_Group_Vector) > 3)
                {
                    qGroup_Items[q] = uGroup_Items[k];
                    q++;
                }
            }

            // clear the code error flag

            F_Code = 0;

            // allocate memory for variables that will hold the final results before calling
            // this subroutine

            yArray = new double[New_n];
            xArray = new double[New_n];
            obsStrArray = new string[New_n];
            Group_Array = new string[New_n];

            // Each qualifying group gets a block of nine legend lines: name, n, mean, Sd, CV,
            // skewness, slope, intercept and R. With q = 2 that is 18 entries.
            legendArray = new string[9 * q];

            // call sort routine to get things in ascending order by group

            ProLib.Sort.DataObsStrGroupSort(0, New_n - 1, New_Raw, rObs, o_Raw_Group_Vector);

            // loop through the calculations for each subset of the data defined by
            // the group items that have valid data

            for (k = 0; k < p; k++)
            {
                int QNa;
                double[] nRaw;
                double[] qInx;
                string[] qTable;

                // Extract returns the QNa values of group k, together with their observation
                // strings.
                ProLib.DC.Extract(New_Raw, uGroup_Items[k], o_Raw_Group_Vector, rObs, out QNa, out nRaw, out qTable);

                // get the normal quantiles for a sample of size2QN 

                if (QNa <= 3)
                    qInx = ProLib.GOF.get_Fill_Full_QQ_Normal_X_Array(QNa);
                else
                {
                    // Groups with three or fewer values get points from the fill quantile routine
                    // but no statistics and no legend block.
                    qInx = ProLib.GOF.get_Full_QQ_Normal_X_Array(QNa);

                    // calculate the Mean and Standard Deviaiton and slope of points for result pane in graphics window

                    Mean = ProLib.GStat.calc_Mean(QNa, nRaw);

                    Standard_Deviation = ProLib.GStat.calc_Standard_Deviation(QNa, Mean, nRaw);

                    CV = ProLib.GStat.calc_CV(Mean, Standard_Deviation);

                    skewness = ProLib.GStat.calc_Skewness(QNa, Mean, Standard_Deviation, nRaw);

                    // calcualte the slope and offset for line going through points

                    slope = ProLib.GOF.calc_Raw_QQ_Slope(QNa, nRaw);

                    intercept = ProLib.GOF.calc_Raw_QQ_Intercept(QNa, nRaw);

                    correlation = ProLib.GOF.calc_Raw_QQ_Correlation_Coefficient(QNa, nRaw);

                    // create legend contents for after graph is finished

                    legendArray[0 + 9 * l] = varName + " (" + qGroup_Items[l] + ")";
                    // Block l is filled only for qualifying groups, and l advances only here,
                    // matching the order in which qGroup_Items was filled.
                    legendArray[1 + 9 * l] = "n = " + QNa.ToString();
                    legendArray[2 + 9 * l] = "Mean = " + ProLib.SForm.get_String(false, Mean).Trim();
                    legendArray[3 + 9 * l] = "Sd = " + ProLib.SForm.get_String(false, Standard_Deviation).Trim();
                    legendArray[4 + 9 * l] = "CV = " + ProLib.SForm.get_String(false, CV).Trim();
                    legendArray[5 + 9 * l] = "Skewness = " + ProLib.SForm.get_String(false, skewness).Trim();
                    legendArray[6 + 9 * l] = "Slope = " + ProLib.SForm.get_String(false, slope).Trim();
                    legendArray[7 + 9 * l] = "Intercept = " + ProLib.SForm.get_String(false, intercept).Trim();
                    legendArray[8 + 9 * l] = "Correlation, R = " + ProLib.SForm.get_String(false, correlation).Trim();
                    // l moves to the next nine-line block only after a qualifying group has been
                    // written.
                    ++l;
                }

                // Every group's points are appended, qualifying or not. E.g. groups of 5 and 2
                // values fill x, y, observation and group positions 0 to 6.
                for (int a = 0; a < QNa; a++)
                {
                    xArray[k1] = qInx[a];
                    yArray[k1] = nRaw[a];
                    obsStrArray[k1] = qTable[a];
                    Group_Array[k1] = uGroup_Items[k];
                    ++k1;
                }
            }
        }

        /// <summary>
        /// Computes Q-Q points and legend lines for a vector with an optional group vector. F_Code
        /// reports early exits: 1 when fewer than three values survive cleaning, 2 when the
        /// standard deviation is effectively zero. In both cases the outputs that were not yet
        /// built stay null.
        /// </summary>
        private void _QQ_Plot_NoNDS_Results(double[] dataArray, string[] GroupVector,
        out double[] xArray, out double[] yArray, out string[] obsStr, out string[] grpVec,
        out string[] legendArray, out int F_Code)
        {
            int New_n;
            int k = 1;

            F_Code = 0;

            xArray = null;
            yArray = null;
            grpVec = null;
            legendArray = null;
            double[] Fixed_Data;
            // The grouped DataFix overload also returns the cleaned group labels in grpVec,
            // aligned with Fixed_Data.
            if (GroupVector == null)
                ProLib.DC.DataFix(dataArray, out New_n, out Fixed_Data, out obsStr);
            else
                ProLib.DC.DataFix(dataArray, GroupVector, out New_n, out Fixed_Data, out grpVec, out obsStr);

            // With fewer than three values, xArray, yArray and legendArray are returned as null.
            if (New_n < 3)
            {
                F_Code = 1;
                return;
            }

            // copy the raw data into the y Array

            yArray = new double[New_n];

            // yArray is a copy, so sorting it leaves Fixed_Data in its cleaned order for the mean
            // and deviation calls below.
            for (int i = 0; i < New_n; i++)
                yArray[i] = Fixed_Data[i];

            // sort workign vecotr
            if (GroupVector == null)
                ProLib.Sort.DataObsStrSort(0, New_n - 1, yArray, obsStr);
            else
                ProLib.Sort.DataObsStrGroupSort(0, New_n - 1, yArray, obsStr, grpVec);

            // The x quantiles are generated for New_n points independently of the data values.
            xArray = ProLib.GOF.get_Full_QQ_Normal_X_Array(New_n);

            double Mean = ProLib.GStat.calc_Mean(New_n, Fixed_Data);

            double STD_DEV = ProLib.GStat.calc_Standard_Deviation(New_n, Mean, Fixed_Data);

            double CV = ProLib.GStat.calc_CV(Mean, STD_DEV);

            double R = ProLib.GStat.calc_Skewness(New_n, Mean, STD_DEV, Fixed_Data);

            // The test runs after CV and skewness are computed, but returns before slope and
            // legend. A standard deviation below 1e-15 gives F_Code 2 with yArray and xArray
            // already filled.
            if (Math.Abs(STD_DEV) < 1e-15)
            {
                F_Code = 2;
                return;
            }

            // calcualte the slope and offset for line going through points

            double Slope = ProLib.GOF.calc_Raw_QQ_Slope(New_n, yArray);

            double Intercept = ProLib.GOF.calc_Raw_QQ_Intercept(New_n, yArray);

            double Correlation_Coeficient = ProLib.GOF.calc_Raw_QQ_Correlation_Coefficient(New_n, yArray);

            // k starts at 1 because slot 0 always holds the total count.
            if (GroupVector != null)
            {
                int[] group_counts = null;
                string[] group_items = null;
                ProLib.MatVec.Group_Information(grpVec.Length, grpVec, out group_counts, out group_items);

                // The grouped legend holds the total, one line per group count, and then the
                // statistic lines. E.g. 2 groups give 10 entries, and k reaches 9 on the last
                // line.
                legendArray = new string[8 + group_counts.Length];
                legendArray[0] = "n = " + New_n.ToString();
                for (int i = 0; i < group_counts.Length; i++)
                {
                    legendArray[k] = "n(" + group_items[i] + ") = " + group_counts[i].ToString();
                    k++;
                }
            }
            else
            {
                // Without groups, the eight entries are the count in slot 0 and the statistics in
                // slots 1 to 7.
                legendArray = new string[8];
                legendArray[0] = "n = " + New_n.ToString();
            }
            // From here on, k moves through the statistic lines in a fixed order: mean, Sd, CV,
            // skewness, slope, intercept and R.
            legendArray[k] = "Mean = " + ProLib.SForm.get_String(false, Mean).Trim();
            k++;
            legendArray[k] = "Sd = " + ProLib.SForm.get_String(false, STD_DEV).Trim();
            k++;
            legendArray[k] = "CV = " + ProLib.SForm.get_String(false, CV).Trim();
            k++;
            legendArray[k] = "Skewness = " + ProLib.SForm.get_String(false, R).Trim();
            k++;
            legendArray[k] = "Slope = " + ProLib.SForm.get_String(false, Slope).Trim();
            k++;
            legendArray[k] = "Intercept = " + ProLib.SForm.get_String(false, Intercept).Trim();
            k++;
            // The correlation is written at the last index reached by k, which is the final slot
            // of the legend in both the grouped and ungrouped cases.
            legendArray[k] = "Correlation, R = " + ProLib.SForm.get_String(false, Correlation_Coeficient).Trim();
        }
    }
}
