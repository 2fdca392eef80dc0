using System;
using System.Windows.Forms;

namespace LorriRa
{
    /// <summary>
    /// Help > Overview > Short Version: a short plain description of what the program offers.
    /// </summary>
    public partial class ShortOverview : Form
    {
        public ShortOverview()
        {
            InitializeComponent();
            richTextBoxOverview.Text = string.Join("\n", new string[] {
                "LorriRa - Short Overview",
                "",
                "LorriRa computes statistics for environmental data sets, with and without non-detects (NDs).",
                "",
                "Data",
                "Open a worksheet (File > Open Single File Sheet, or an Excel file with multiple sheets) or start a new one. Each column holds one variable; its name is the column header (Edit > Header Name). A column named d_<name> holds the detect flags of <name>: 1 for a detected value, 0 for a non-detect. Worksheets with such columns offer \"Full (w/o NDs)\" and \"With NDs\" versions of the methods.",
                "",
                "Stats/Sample Sizes",
                "General (summary) statistics, imputed NDs using ROS methods (normal, gamma, lognormal), and DQOs based sample sizes: estimating the mean, single and two sample hypothesis tests, and acceptance sampling.",
                "",
                "Graphs",
                "Box plots, histograms and Q-Q plots, each for single or multiple variables, optionally by group.",
                "",
                "Statistical Tests",
                "Goodness-of-fit tests and statistics (normal, gamma, lognormal), outlier tests, single sample tests (t test, proportion, sign test, Wilcoxon signed rank), two sample tests (t test, Wilcoxon-Mann-Whitney, Gehan, Tarone-Ware), oneway ANOVA, OLS regression, and trend analysis (Mann-Kendall, Theil-Sen, time series plots).",
                "",
                "Upper Limits/BTVs and UCLs/EPCs",
                "Background threshold values (upper prediction, tolerance and percentile limits) and upper confidence limits of the mean, by normal, gamma, lognormal and nonparametric methods, or all of them.",
                "",
                "How a job runs",
                "Choose a method from the worksheet's menus, select the variables (and an optional group column), set the method's options with the Options button, and press OK. The results open in an output window or a graph window, listed in the navigation panel; the log panel records each step. Output and graph windows can be saved, printed and copied.",
                "",
                "The full description is in Help > Overview > Full PDF Version."
            });
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
