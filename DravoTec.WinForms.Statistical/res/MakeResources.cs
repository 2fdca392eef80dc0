// Writes the statistical part's embedded resources in their plainest form: the keys the code
// reads, plain values and blank placeholder images. Run from this folder after changing it:
//   mcs -r:System.Drawing.dll MakeResources.cs && mono MakeResources.exe && rm MakeResources.exe
// The outputs are committed and embedded by DravoTec.WinForms.Statistical.csproj.
//
// StringTable.resources (DravoTec.WinForms.Statistical.StringTable, Statistics.GetResourceString
// and LegendText, which asks for the chart names in other cases): the texts asked for by name, and the default study names keyed by study ID
// (study type * 100 + the Analysis, Test, AnalysisMulti, TestMulti or DistributionFormula value).
// Commands.png is the legend-box toolbar image (16x16), check.bmp the legend check mark (white
// is made transparent), and the gallery images are returned for GalleryAttribute.Name.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;

static class MakeResources
{
    static void Main()
    {
        using (ResourceWriter w = new ResourceWriter("StringTable.resources"))
        {
            foreach (KeyValuePair<string, string> entry in Strings())
                w.AddResource(entry.Key, entry.Value);
        }

        using (Bitmap bmp = new Bitmap(16, 16, PixelFormat.Format32bppArgb))
            bmp.Save("Commands.png", ImageFormat.Png);
        using (Bitmap bmp = new Bitmap(16, 16, PixelFormat.Format24bppRgb))
        {
            using (Graphics g = Graphics.FromImage(bmp))
                g.Clear(Color.White);
            bmp.Save("check.bmp", ImageFormat.Bmp);
        }
        foreach (string name in new string[] { "Histogram", "FrequencyPolygon", "Ogive", "Regression" })
            using (Bitmap bmp = new Bitmap(16, 16, PixelFormat.Format32bppArgb))
                bmp.Save(name + ".png", ImageFormat.Png);
    }

    static Dictionary<string, string> Strings()
    {
        Dictionary<string, string> d = new Dictionary<string, string>();
        d["legendbox"] = "Statistics Legend";
        d["ct"] = "Central Tendency";
        d["spc"] = "Statistical Process Control";
        d["xy"] = "XY Correlation";
        d["2p"] = "Two Populations";
        d["mp"] = "Matched Populations";
        d["anova"] = "Analysis of Variance";
        d["sos"] = "Sum of Squares";
        d["treatments"] = "Treatments";
        d["error"] = "Error";
        d["total"] = "Total";
        d["dof"] = "Degrees of Freedom";
        d["ms"] = "Mean Square";
        d["passed"] = "Passed";
        d["failed"] = "Failed";
        d["regression"] = "Regression";
        d["histogram"] = "Histogram";
        d["frequencypolygon"] = "Frequency Polygon";
        d["ogive"] = "Ogive";
        d["xchart"] = "X-bar Chart";
        d["rchart"] = "R Chart";
        d["pchart"] = "p Chart";
        d["npchart"] = "np Chart";
        d["ucl"] = "UCL";
        d["lcl"] = "LCL";

        // Analysis (type 0).
        string[] analysis = {
            "N", "Minimum", "Maximum", "Sum", "Median", "Mean", "Mode", "Variance", "Standard Deviation",
            "Coefficient of Variation", "Standard Error", "Lower Quartile", "Upper Quartile", "Interquartile Range",
            "Skewness", "Range", "Kurtosis", "Covariance", "Pearson Correlation Coefficient", "Slope", "Intercept",
            "Coefficient of Determination", "Standard Error of Estimate", "Regression Sum of Squares",
            "Error Sum of Squares", "Total Sum of Squares", "Regression Mean Square", "Error Mean Square",
            "Regression t", "Regression F", "Regression Line", "Z-Scores", "Error Bars", "Lowess", "3 Sigma",
            "2 Sigma", "1 Sigma", "USL", "LSL", "Ppk", "Pp", "Cpk", "Cp", "Weco Violations", "Polynomial Regression" };
        // Test (type 1).
        string[] test = { "Regression t-Test", "Regression F-Test", "Weco Test" };
        // AnalysisMulti (type 2).
        string[] analysisMulti = {
            "Z (Equal Variances)", "Pooled Variance", "t (Equal Variances)", "Degrees of Freedom (Equal Variances)",
            "t (Different Variances)", "Degrees of Freedom (Different Variances)", "t (Matched Samples)",
            "Degrees of Freedom (Matched Samples)", "Variance Ratio", "Degrees of Freedom (Numerator)",
            "Degrees of Freedom (Denominator)", "Mean Square (Treatments)", "Sum of Squares (Treatments)",
            "Sum of Squares (Error)", "Total Sum of Squares", "Mean Square (Error)",
            "Degrees of Freedom (Treatments)", "Degrees of Freedom (Error)", "Degrees of Freedom (Total)", "F",
            "Average Range", "Overall Mean", "Average Sample Size", "Overall Minimum", "Overall Maximum" };
        // TestMulti (type 3).
        string[] testMulti = {
            "t-Test of Means", "t-Test (Equal Variances)", "t-Test (Different Variances)", "t-Test (Matched Samples)",
            "F-Test (Equal Variances)", "F-Test (Greater Variance)", "ANOVA F-Test" };
        // DistributionFormula (type 4).
        string[] distribution = {
            "Normal", "t", "F", "Chi-Square", "Cumulative Normal", "Cumulative t", "Cumulative F",
            "Cumulative Chi-Square", "Inverse Cumulative Normal", "Inverse Cumulative t", "Inverse Cumulative F",
            "Inverse Cumulative Chi-Square", "Custom Formula" };

        string[][] types = { analysis, test, analysisMulti, testMulti, distribution };
        for (int type = 0; type < types.Length; type++)
            for (int id = 0; id < types[type].Length; id++)
                d[(type * 100 + id).ToString(System.Globalization.CultureInfo.InvariantCulture)] = types[type][id];
        return d;
    }
}
