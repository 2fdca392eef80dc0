using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using LorriRa;
using Xunit;

// The jobs share the VarValTable and WindowGenerator singletons with the dialog tests, so the
// test classes of this assembly run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorriRa.Tests
{
    /// <summary>
    /// The grid jobs as their menu handlers run them (Worksheet.cs, MainForm.cs): a worksheet, the
    /// selection its selection dialog returns, new Formatter(dal, name).Method(selected) or
    /// FormatNumberSamples, and the report read back from the Output window the job opens.
    /// Full precision is on (Edit > Configure Display), so the report holds unrounded values.
    /// </summary>
    public class JobTests
    {
        // The worksheet of every job, laid out as the program lays it out (two header rows,
        // names in row 1): X, d_X, Y, d_Y (1 = detect, 0 = non-detect at that DL), Grp.
        static readonly double[] X = { 2.1, 3.4, 1.8, 5.6, 4.2, 7.9, 3.3, 2.7, 6.1, 4.8, 3.9, 12.5, 2.2, 5.0, 4.4, 3.1, 8.3, 2.9, 4.0, 3.6 };
        static readonly int[] dX = { 1, 1, 0, 1, 1, 1, 1, 0, 1, 1, 1, 1, 0, 1, 1, 1, 1, 1, 1, 1 };
        static readonly double[] Y = { 4.5, 6.2, 3.9, 8.8, 5.1, 9.7, 6.6, 4.9, 7.3, 5.8, 10.2, 6.0, 4.1, 7.7, 5.5, 8.1, 6.9, 3.5, 5.3, 7.0 };
        static readonly int[] dY = { 1, 1, 1, 1, 0, 1, 1, 1, 1, 1, 1, 1, 0, 1, 1, 1, 1, 0, 1, 1 };

        // What the selection dialogs return for this sheet (VariableSelectionForm,
        // SingleValueSelectionForm, BackAocSelectionForm, VariableGroupRequiredForm).
        static ISelectedData Both() { return new SelectedData(new[] { 0, 2 }, null, -1, null); }
        static ISelectedData BothWithNDs() { return new SelectedData(new[] { 0, 2 }, new[] { 1, 3 }, -1, null); }
        static ISelectedData OnlyX() { return new SelectedData(0, -1, -1, null); }
        static ISelectedData OnlyXWithNDs() { return new SelectedData(0, 1, -1, null); }
        static ISelectedData XByGroup() { return new SelectedData(new[] { 0 }, null, 4, null); }

        readonly VarValTable vt = VarValTable.CreateInstance();

        public JobTests()
        {
            vt[VAR.b_FULL_PRECISION] = true;
        }

        static void Fill(SheetView sheet)
        {
            string[] names = { "X", "d_X", "Y", "d_Y", "Grp" };
            for (int c = 0; c < names.Length; c++)
                sheet.SetColumnLabel(sheet.ColumnHeaderRowCount - 1, c, names[c]);
            for (int r = 0; r < X.Length; r++)
            {
                sheet.SetValue(r, 0, X[r]);
                sheet.SetValue(r, 1, dX[r]);
                sheet.SetValue(r, 2, Y[r]);
                sheet.SetValue(r, 3, dY[r]);
                sheet.SetValue(r, 4, r % 2 == 0 ? "A" : "B");
            }
        }

        // Starts the main window (its Load hands it to WindowGenerator), lets the job run on a
        // worksheet of its own and returns the cells of the Output window the job opened.
        static Report Run(Action<IDataAccessLayer, Worksheet> job)
        {
            Report report = null;
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                MainForm main = new MainForm();
                try
                {
                    main.Show();
                    Worksheet ws = (Worksheet)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.WORKSHEET, "data.xls");
                    SheetView sheet = ws.Controls.OfType<FpSpread>().Single().Sheets[0];
                    Fill(sheet);
                    job(new DataAccessLayer(sheet), ws);
                    List<string[]> rows = new List<string[]>();
                    foreach (ListViewItem item in main.navigationList.Items)
                        if (item.Tag is Output)
                            rows.AddRange(Cells(((Output)item.Tag).Controls.OfType<FpSpread>().Single().Sheets[0]));
                    report = new Report(rows, sheet);
                }
                catch (Exception ex) { failure = ex; }
                finally { main.Dispose(); }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
                throw failure;
            return report;
        }

        static IEnumerable<string[]> Cells(SheetView sheet)
        {
            int lastRow = sheet.GetLastNonEmptyRow(NonEmptyItemFlag.Data);
            int lastCol = sheet.GetLastNonEmptyColumn(NonEmptyItemFlag.Data);
            for (int r = 0; r <= lastRow; r++)
            {
                string[] row = new string[lastCol + 1];
                for (int c = 0; c <= lastCol; c++)
                    row[c] = Convert.ToString(sheet.Cells[r, c].Value, CultureInfo.InvariantCulture)?.Trim() ?? "";
                yield return row;
            }
        }

        /// <summary>The report's rows, read by their labels.</summary>
        class Report
        {
            readonly List<string[]> rows;
            public readonly SheetView Worksheet;

            public Report(List<string[]> rows, SheetView worksheet)
            {
                this.rows = rows;
                Worksheet = worksheet;
            }

            // The non-empty cells after the first cell that reads label.
            public string[] After(string label)
            {
                foreach (string[] row in rows)
                {
                    int i = Array.IndexOf(row, label);
                    if (i >= 0)
                        return row.Skip(i + 1).Where(s => s != "").ToArray();
                }
                throw new Exception("No row labelled '" + label + "'");
            }

            // The non-empty cells of the row below the first row that holds label.
            public string[] Below(string label)
            {
                int i = rows.FindIndex(row => row.Contains(label));
                return rows[i + 1].Where(s => s != "").ToArray();
            }

            public double Number(string label, int index = 0)
            {
                return double.Parse(After(label)[index], CultureInfo.InvariantCulture);
            }

            // A table cell: the column headed header, in the first row below that header whose
            // first cell is rowName.
            public double Table(string header, string rowName)
            {
                for (int h = 0; h < rows.Count; h++)
                {
                    int c = Array.IndexOf(rows[h], header);
                    if (c < 0)
                        continue;
                    for (int r = h + 1; r < rows.Count; r++)
                        if (rows[r][0] == rowName)
                            return double.Parse(rows[r][c], CultureInfo.InvariantCulture);
                }
                throw new Exception("No cell " + rowName + "/" + header);
            }

            public bool Has(string line)
            {
                return rows.Any(row => row.Contains(line));
            }
        }

        static void Near(double expected, double actual, double relative = 1e-9)
        {
            Assert.True(Math.Abs(expected - actual) <= relative * Math.Abs(expected),
                "expected " + expected.ToString("R") + ", got " + actual.ToString("R"));
        }

        // Every job lists its window in the navigation list, selected; once the list wraps into a
        // second column (the 17th window on xvfb's screen) painting must still work.
        [Fact]
        public void JobWindows_BeyondOneColumnOfTheNavigationList_AreListed()
        {
            int listed = 0;

            Run((dal, ws) =>
            {
                MainForm main = (MainForm)ws.MdiParent;
                for (int i = 0; i < 40; i++)
                {
                    ((Output)WindowGenerator.GetInstance().CreateWindow(WINDOW_TYPE.OUTPUT, "Output" + i)).Show();
                    Application.DoEvents();
                }
                listed = main.navigationList.Items.Count;
            });

            Assert.Equal(41, listed);
        }

        // S4, S5 and the analysis jobs start from the child window's items merged into the main
        // menu when the child is active.
        [Fact]
        public void ActiveWorksheet_MergesItsFileAndStatsItemsIntoTheMainMenu()
        {
            List<string> file = null, stats = null;

            Run((dal, ws) =>
            {
                ws.Show();
                Application.DoEvents();
                Func<string, List<string>> shown = name => ((ToolStripMenuItem)ws.MdiParent.MainMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == name))
                    .DropDownItems.Cast<ToolStripItem>().Where(i => i.Available && i.Enabled).Select(i => i.Text).ToList();
                file = shown("&File");
                stats = shown("&Stats/Sample Sizes");
            });

            Assert.Contains("Close", file);
            Assert.Contains("Save", file);
            Assert.Contains("Print", file);
            Assert.Contains("General Statistics", stats);
        }

        // D1-D3, Stats/Sample Sizes > DQOs Based Sample Sizes; the dialogs' default values.
        // By hand with scipy.stats.norm.ppf:
        //   D1 mean: z(.975)^2 * 10^2 / 5^2 = 15.37 -> 16
        //   D2 one-sample t: 3^2 (z(.95) + z(.90))^2 / 2^2 + z(.95)^2 / 2 = 20.62 -> 21
        //   D2 WMW: 1.16 * (2 * 3^2 (z(.95) + z(.90))^2 / 2^2 + z(.95)^2 / 4) = 45.49 -> 46
        //   D3 acceptance, no non-conforming item allowed: ln(.05) / ln(.95) = 58.40 -> 59
        [Theory]
        [InlineData("Sample_Size_Estimate_Mean", "95% Confidence Coefficient", 16)]
        [InlineData("Sample_Size_Hypothesis_Tests_SST_T_Test", "Single Sided Alternative Hypothesis", 21)]
        [InlineData("Sample_Size_Hypothesis_Tests_2ST_WMW_Test", "One Sided Alternative Hypothesis", 46)]
        [InlineData("Sample_Size_Acceptance_Sampling", "Exact Binomial/Beta Distribution", 59)]
        public void SampleSizeJob_ReportsMinimumSampleSize(string job, string line, int expected)
        {
            vt[VAR.d_SAMPLE_SIZES_ESTIMATE_MEAN_CONFCOEF] = 0.95;
            vt[VAR.d_SAMPLE_SIZES_ESTIMATE_MEAN_DELTA] = 5.0;
            vt[VAR.d_SAMPLE_SIZES_ESTIMATE_MEAN_STDV] = 10.0;
            vt[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_ALPHA] = 0.05;
            vt[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_BETA] = 0.1;
            vt[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_DELTA] = 2.0;
            vt[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_T_TEST_STDV] = 3.0;
            vt[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_ALPHA] = 0.05;
            vt[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_BETA] = 0.1;
            vt[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_DELTA] = 2.0;
            vt[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_2ST_WMW_TEST_STDV] = 3.0;
            vt[VAR.i_SAMPLE_SIZES_ACCEPTANCE_EXCEEDANCE] = 0;
            vt[VAR.d_SAMPLE_SIZES_ACCEPTANCE_CONFCOEF] = 0.95;
            vt[VAR.d_SAMPLE_SIZES_ACCEPTANCE_PROPORTION] = 0.05;

            Report report = Run((dal, ws) => typeof(FormatNumberSamples).GetMethod(job).Invoke(new FormatNumberSamples(), null));

            Assert.Equal(expected.ToString(CultureInfo.InvariantCulture), report.After(line)[0]);
        }

        // A1-A4, Stats > General Statistics, for X. numpy: std(X, ddof=1), mean(log(X)).
        // Kaplan-Meier for left-censored data by hand: F steps down at each detect by
        // detects/at-risk (at risk = values <= the detect); the 0.1 left below the lowest
        // detect 2.1 sits at the lowest DL 1.8, giving mean 4.54 and variance 6.4434; on
        // log(X) the same gives mean 1.3818054355812137.
        [Theory]
        [InlineData("Summary_Stats_No_NDs_Raw", false, "SD", 2.5569101418869242)]
        [InlineData("Summary_Stats_No_NDs_Log", false, "Mean", 1.4044046917683661)]
        [InlineData("Summary_Stats_wNDs_Raw", true, "KM Mean", 4.54)]
        [InlineData("Summary_Stats_wNDs_Raw", true, "KM Var", 6.4434)]
        [InlineData("Summary_Stats_wNDs_Log", true, "KM Mean", 1.3818054355812137)]
        public void GeneralStatisticsJob_ReportsStatisticsOfX(string job, bool withNDs, string column, double expected)
        {
            ISelectedData selected = withNDs ? BothWithNDs() : Both();

            Report report = Run((dal, ws) => typeof(Formatter).GetMethod(job).Invoke(new Formatter(dal, "data.xls"), new object[] { selected }));

            Near(expected, report.Table(column, "X"));
        }

        // A5, Stats > Imputed NDs using ROS Methods: the new worksheet column holds the imputed
        // value of the non-detect at DL 1.8 (row 2). Helsel's ROS by hand: exceedance
        // probabilities 0.8 at DLs 2.7 and 2.2, 0.9 at 1.8, so the ND at 1.8 plots at 0.05;
        // numpy.polyfit of the detects on the quantiles of their plotting positions:
        // normal scores -> -0.9651385608662508; normal scores on log(X), exponentiated ->
        // 1.5131794283048305; gamma quantiles with scipy.stats.gamma.fit(detects, floc=0)
        // shape 5.2758 -> 0.28234179.
        [Theory]
        [InlineData("Normal_ROS", "NROS_X", -0.9651385608662508)]
        [InlineData("Lognormal_ROS", "LnROS_X", 1.5131794283048305)]
        [InlineData("Gamma_ROS", "GROS_X", 0.28234179)]
        public void RosJob_AddsImputedColumn(string job, string column, double expected)
        {
            ISelectedData selected = new SelectedData(new[] { 0 }, new[] { 1 }, -1, null);

            Report report = Run((dal, ws) => typeof(Formatter).GetMethod(job, new[] { typeof(ISelectedData), typeof(Worksheet) })
                .Invoke(new Formatter(dal, "data.xls"), new object[] { selected, ws }));

            SheetView sheet = report.Worksheet;
            int col = Enumerable.Range(0, 8).Single(c => sheet.ColumnHeader.Cells[sheet.ColumnHeaderRowCount - 1, c].Text == column);
            Near(expected, (double)sheet.Cells[2, col].Value, 1e-6);
            Assert.Equal(X[0], (double)sheet.Cells[0, col].Value);
        }

        // T1, T2, Statistical Tests > Outlier Tests: Dixon's r22 for the largest value, by hand
        // from the sorted data: full (12.5 - 7.9) / (12.5 - 2.2) = 0.4466; detects only
        // (12.5 - 7.9) / (12.5 - 3.1) = 0.4894; NDs at DL/2 (0.9, 1.1, 1.35)
        // (12.5 - 7.9) / (12.5 - 1.35) = 0.4126. Dixon's n = 20 critical values 0.401 (10%),
        // 0.450 (5%): an outlier at 10% only.
        [Theory]
        [InlineData("OutlierTestNoNDs", "0.447")]
        [InlineData("OutlierTestWNDsExcludedNDs", "0.489")]
        [InlineData("OutlierTestWNDsDL2", "0.413")]
        public void OutlierJob_ReportsDixonStatistic(string job, string statistic)
        {
            vt[VAR.i_OT_FULL_NUM_OUTLIERS] = 1;
            vt[VAR.i_OT_WND_ExcludeNDs_NUM_OUTLIERS] = 1;
            vt[VAR.i_OT_WND_DL2_NUM_OUTLIERS] = 1;
            ISelectedData selected = job == "OutlierTestNoNDs" ? Both() : BothWithNDs();

            Report report = Run((dal, ws) => typeof(Formatter).GetMethod(job).Invoke(new Formatter(dal, "data.xls"), new object[] { selected }));

            Assert.True(report.Has("Test Statistic: " + statistic));
            if (job == "OutlierTestNoNDs")
            {
                Assert.True(report.Has("For 10% significance level, 12.5 is an outlier."));
                Assert.True(report.Has("For 5% significance level, 12.5 is not an outlier."));
            }
        }

        // T5, Statistical Tests > G.O.F. Statistics, X: scipy.stats.shapiro(X) W = 0.835063,
        // scipy.stats.gamma.fit(X, floc=0) shape 4.344674, Lilliefors = max |ECDF - Phi((x -
        // mean) / sd)| = 0.186303.
        [Fact]
        public void GofStatisticsJob_ReportsTestStatistics()
        {
            vt[VAR.d_GOF_STATS_FULL_CC] = 0.95;

            Report report = Run((dal, ws) => new Formatter(dal, "data.xls").GOF_No_NDs_Statistics(Both()));

            Near(0.8350632828423888, report.Number("Shapiro Wilk Test Statistic"), 1e-6);
            Near(4.344674182714148, report.Number("Khat"), 1e-6);
            Near(0.1863027704147966, report.Number("Lilliefors Test Statistic"), 1e-6);
        }

        // T6, T7, Statistical Tests > Single Sample Hypothesis, H0: X <= 4 (Form 1).
        // scipy.stats.ttest_1samp(X, 4, alternative='greater'): t = 1.031933, p = 0.157531.
        // Sign test: 9 above 4, 10 below (the NDs are below too), one equal, dropped:
        // scipy.stats.binomtest(9, 19, alternative='greater').pvalue = 0.676197.
        [Theory]
        [InlineData("HT_SS_NoNDs_t_Test", false, "Test Value", 1.031933101685995)]
        [InlineData("HT_SS_NoNDs_t_Test", false, "P-Value", 0.15753051962872125)]
        [InlineData("HT_SS_NoNDs_Sign_Test", false, "P-Value", 0.6761970520019531)]
        [InlineData("HT_SS_With_NDs_Sign_Test", true, "P-Value", 0.6761970520019531)]
        public void SingleSampleTestJob_ComparesWithActionLevel(string job, bool withNDs, string line, double expected)
        {
            vt[VAR.d_HT_SS_FULL_T_TEST_CC] = 0.95;
            vt[VAR.d_HT_SS_FULL_T_TEST_SUBDIFF] = 0.0;
            vt[VAR.d_HT_SS_FULL_T_TEST_COMPLIMIT] = 4.0;
            vt[VAR.i_HT_SS_FULL_T_TEST_FORM_CODE] = 0;
            vt[VAR.d_HT_SS_FULL_SIGN_CC] = 0.95;
            vt[VAR.d_HT_SS_FULL_SIGN_SUBDIFF] = 0.0;
            vt[VAR.d_HT_SS_FULL_SIGN_COMPLIMIT] = 4.0;
            vt[VAR.i_HT_SS_FULL_SIGN_FORM_CODE] = 0;
            vt[VAR.d_HT_SS_WND_SIGN_CC] = 0.95;
            vt[VAR.d_HT_SS_WND_SIGN_SUBDIFF] = 0.0;
            vt[VAR.d_HT_SS_WND_SIGN_COMPLIMIT] = 4.0;
            vt[VAR.i_HT_SS_WND_SIGN_FORM_CODE] = 0;
            ISelectedData selected = withNDs ? OnlyXWithNDs() : OnlyX();

            Report report = Run((dal, ws) => typeof(Formatter).GetMethod(job).Invoke(new Formatter(dal, "data.xls"), new object[] { selected }));

            Near(expected, report.Number(line), 1e-6);
        }

        // Single Sample Hypothesis > With NDs > Wilcoxon Signed Rank, X with NDs at DL/2, no ties:
        // Form 1 vs 5.02, T+ = 60: exact P(T+ >= 60) = 0.955153; Form 2 vs 3.02, T+ = 162: exact
        // P(T+ <= 162) = 0.985212 (scipy.stats.wilcoxon, method='exact').
        [Theory]
        [InlineData(0, 5.02, 0.9551525115966797)]
        [InlineData(1, 3.02, 0.9852123260498047)]
        public void WsrWithNDsJob_OneSidedPValueIncludesObservedTPlus(int form, double actionLevel, double expected)
        {
            vt[VAR.d_HT_SS_WND_WSR_CC] = 0.95;
            vt[VAR.d_HT_SS_WND_WSR_SUBDIFF] = 0.0;
            vt[VAR.d_HT_SS_WND_WSR_COMPLIMIT] = actionLevel;
            vt[VAR.i_HT_SS_WND_WSR_FORM_CODE] = form;

            Report report = Run((dal, ws) => new Formatter(dal, "data.xls").HT_SS_With_NDs_WSR_Test(OnlyXWithNDs()));

            Near(expected, report.Number("P-Value"), 1e-9);
        }

        // T8, Statistical Tests > Two Sample Hypothesis, X vs Y, H0: X <= Y.
        // scipy.stats.ttest_ind(X, Y): t = -2.487023 (pooled, 38 df), Welch df 34.899180.
        // scipy.stats.mannwhitneyu(X, Y, alternative='greater'): U = 90.5, p = 0.998538 (normal
        // approximation, continuity and ties corrected); SD(U) with the one tie of two values
        // (3.9): sqrt(20 * 20 / 12 * (41 - 6 / (40 * 39))) = 36.966721.
        [Fact]
        public void TwoSampleTestJobs_CompareXWithY()
        {
            vt[VAR.d_HT_TS_FULL_T_TEST_CC] = 0.95;
            vt[VAR.d_HT_TS_FULL_T_TEST_SUBDIFF] = 0.0;
            vt[VAR.i_HT_TS_FULL_T_TEST_FORM_CODE] = 0;
            vt[VAR.d_HT_TS_FULL_WMW_CC] = 0.95;
            vt[VAR.d_HT_TS_FULL_WMW_SUBDIFF] = 0.0;
            vt[VAR.i_HT_TS_FULL_WMW_FORM_CODE] = 0;

            Report t = Run((dal, ws) => new Formatter(dal, "data.xls").HT_TS_NoNDs_t_Test(Both()));
            Report wmw = Run((dal, ws) => new Formatter(dal, "data.xls").HT_TS_No_NDs_WMW(Both()));

            // The t-test table is printed to 3 decimals (DF to 1) even at full precision.
            Assert.Equal("-2.487", t.After("Pooled (Equal Variance)")[1]);
            Assert.Equal("34.9", t.After("Welch-Satterthwaite (Unequal Variance)")[0]);
            Near(90.5, wmw.Number("WMW U-Stat"));
            Near(36.96672100063058, wmw.Number("SD(U) - Adj ties"), 1e-9);
            Near(0.9985381553434362, wmw.Number("Approximate P-Value"), 1e-6);
        }

        // Two Sample Hypothesis > With NDs > Gehan, X of group A vs X of group B (no ties), by hand:
        // each value scores (values surely below) - (values surely above), a non-detect being
        // surely below a detect at or above its DL; z = sum of A's scores / sqrt(10 * 10 *
        // sum(scores^2) / (20 * 19)) = -0.644725.
        [Fact]
        public void GehanJob_ReportsGehanStatistic()
        {
            vt[VAR.d_HT_TS_WND_Gehan_CC] = 0.95;
            vt[VAR.d_HT_TS_WND_Gehan_SUBDIFF] = 0.0;
            vt[VAR.i_HT_TS_WND_Gehan_FORM_CODE] = 0;

            Report report = Run((dal, ws) => new Formatter(dal, "data.xls").HT_TS_wNDs_Gehan(new SelectedData(new[] { 0 }, new[] { 1 }, 4, new[] { "a", "b" })));

            Near(-0.6447247063746208, report.Number("Gehan z Test Value"), 1e-9);
        }

        // T10, Statistical Tests > Oneway ANOVA, X by Grp (A: rows 0, 2, ..., B: rows 1, 3, ...).
        // scipy.stats.f_oneway: F = 0.957184, p = 0.340865 (between-groups SS 6.272 on 1 DOF, by
        // hand 10 (4.03 - 4.59)^2 + 10 (5.15 - 4.59)^2); scipy.stats.kruskal: H = 0.571429,
        // p = 0.449692.
        [Fact]
        public void AnovaJobs_CompareGroups()
        {
            Report classical = Run((dal, ws) => new Formatter(dal, "data.xls").ANOVA_Classical(XByGroup()));
            Report kruskal = Run((dal, ws) => new Formatter(dal, "data.xls").ANOVA_Nonparametric(XByGroup()));

            // The ANOVA table is printed to 3 decimals even at full precision.
            Assert.Equal(new[] { "6.272", "1", "6.272", "0.957", "0.341" }, classical.After("Between Groups"));
            string[] h = kruskal.Below("K-W (H-Stat)");
            Near(0.5714285714285694, double.Parse(h[0], CultureInfo.InvariantCulture), 1e-6);
            Near(0.4496917979688917, double.Parse(h[2], CultureInfo.InvariantCulture), 1e-6);
        }

        // B1, B2, Upper Limits/BTVs > Normal, 95% UTL with 95% coverage: mean + K sd with
        // K = scipy.stats.nct.ppf(.95, 19, norm.ppf(.95) * sqrt(20)) / sqrt(20) = 2.396002;
        // full data 4.59 + K * 2.556910 = 10.716361, 95% UPL 4.59 + t(.95, 19) * sd *
        // sqrt(1 + 1/20) = 9.120420; with NDs the KM mean and SD (4.54, sqrt(6.4434)) give
        // 10.621975.
        [Theory]
        [InlineData("BTVS_NoNDs_Normal", false, "95% UTL with 95% Coverage", 10.716361005164067)]
        [InlineData("BTVS_NoNDs_Normal", false, "95% UPL (t)", 9.120420014305711)]
        [InlineData("BTVS_wNDs_Normal", true, "95% UTL95% Coverage", 10.62197548525571)]
        public void BtvJob_ReportsNormalLimits(string job, bool withNDs, string line, double expected)
        {
            vt[VAR.d_BS_FULL_NORMAL_CC] = 0.95;
            vt[VAR.d_BS_FULL_NORMAL_COVERAGE] = 0.95;
            vt[VAR.i_BS_FULL_NORMAL_K] = 1;
            vt[VAR.d_BS_WND_NORMAL_CC] = 0.95;
            vt[VAR.d_BS_WND_NORMAL_COVERAGE] = 0.95;
            vt[VAR.i_BS_WND_NORMAL_K] = 1;
            ISelectedData selected = withNDs ? BothWithNDs() : Both();

            Report report = Run((dal, ws) => typeof(Formatter).GetMethod(job).Invoke(new Formatter(dal, "data.xls"), new object[] { selected }));

            Near(expected, report.Number(line), 1e-9);
        }

        // Upper Limits/BTVs > Non-Parametric (full, With NDs, With NDs > All), 90% UTL with 90%
        // coverage of 20 values: the 20th order statistic (its confidence 1 - 0.9^20 = 0.878423
        // is nearest 0.90; the 19th's is 0.608253).
        [Theory]
        [InlineData("BTVS_NoNDs_Nonparametric", false)]
        [InlineData("BTVS_wNDs_Nonparametric", true)]
        [InlineData("BTVS_wNDs_All", true)]
        public void NonparametricBtvJob_ReportsOrderOfUtl(string job, bool withNDs)
        {
            vt[VAR.d_BS_FULL_NP_CC] = 0.9;
            vt[VAR.d_BS_FULL_NP_COVERAGE] = 0.9;
            vt[VAR.d_BS_WND_NP_CC] = 0.9;
            vt[VAR.d_BS_WND_NP_COVERAGE] = 0.9;
            vt[VAR.d_BS_WND_ALL_CC] = 0.9;
            vt[VAR.d_BS_WND_ALL_COVERAGE] = 0.9;
            ISelectedData selected = withNDs ? BothWithNDs() : Both();

            Report report = Run((dal, ws) => typeof(Formatter).GetMethod(job).Invoke(new Formatter(dal, "data.xls"), new object[] { selected }));

            Assert.Equal("20", report.After("Order of Statistic, r")[0]);
            Near(0.8784233454094307, report.Number("Approximate Actual Confidence Coefficient achieved by UTL"), 1e-6);
        }

        // Upper Limits/BTVs > With NDs > Gamma, X: nu star = 2 n k*, n = 20, k* = k hat (n - 3) / n +
        // 2 / (3n), k hat = KM mean^2 / KM variance = 4.54^2 / 6.4434, so nu star = 110.094919
        // (nu hat = 2 n k hat = 127.954806).
        [Fact]
        public void GammaBtvWithNDsJob_ReportsKmNuStar()
        {
            Report report = Run((dal, ws) => new Formatter(dal, "data.xls").BTVS_wNDs_Gamma(BothWithNDs()));

            Near(110.09491883167273, report.Number("nu star (KM)"), 1e-9);
        }

        // U1, U2, UCLs/EPCs > Normal: Student's-t UCL 4.59 + t(.95, 19) * 2.556910 / sqrt(20)
        // = 5.578619; with NDs the KM (t) UCL 4.54 + t(.95, 19) * SE, SE^2 = sum over detects
        // of A^2 d / (r (r - d)) (A the area under the KM CDF from 1.8 up to the detect)
        // times 17/16 detects, SE = 0.585273, UCL = 5.552015.
        [Theory]
        [InlineData("UCLS_NoNDs_Normal", false, "95% Student's-t UCL", 5.578618697404707)]
        [InlineData("UCLS_wNDs_Normal", true, "95% KM (t) UCL", 5.552015047826655)]
        public void UclJob_ReportsNormalUcl(string job, bool withNDs, string line, double expected)
        {
            vt[VAR.d_UCL_FULL_NORMAL_CC] = 0.95;
            vt[VAR.d_UCL_WND_NORMAL_CC] = 0.95;
            ISelectedData selected = withNDs ? BothWithNDs() : Both();

            Report report = Run((dal, ws) => typeof(Formatter).GetMethod(job).Invoke(new Formatter(dal, "data.xls"), new object[] { selected }));

            Near(expected, report.Number(line), 1e-6);
        }

        // UCLs/EPCs > With NDs > Normal at 0.90 lists the KM (BCA) UCL at 90% beside the 95% one.
        [Fact]
        public void UclWithNDsJob_At90Percent_ListsKmBcaUclAt90Percent()
        {
            vt[VAR.d_UCL_WND_NORMAL_CC] = 0.90;

            Report report = Run((dal, ws) => new Formatter(dal, "data.xls").UCLS_wNDs_Normal(BothWithNDs()));

            Assert.True(report.Has("90% KM (BCA) UCL"));
        }

        // Stats > General Statistics > With NDs > Log-Transformed, X with a 0 in row 0: X cannot be
        // logged, so its KM row holds the counts (20 values, 17 detects, 3 NDs) and a message
        // spanning the six KM columns.
        [Fact]
        public void LogGeneralStatisticsWithNDsJob_ColumnThatCannotBeLogged_ReportsMessageRow()
        {
            Report report = Run((dal, ws) =>
            {
                ws.Controls.OfType<FpSpread>().Single().Sheets[0].SetValue(0, 0, 0.0);
                new Formatter(dal, "data.xls").Summary_Stats_wNDs_Log(BothWithNDs());
            });

            Assert.Equal(new[] { "20", "0", "17", "3", "15.00%", "Unable to Log-Transform Dataset!" }, report.After("X"));
        }

        // Trend Analysis > Theil-Sen, values X at events d_X (0 or 1), replicates averaged: 20
        // values are reported and none is missing; averaging leaves 2 points, too few for the test.
        [Fact]
        public void TheilSenJob_AveragedReplicates_ReportsAllValuesAndNoneMissing()
        {
            vt[VAR.b_TREND_TESTS_THEIL_SEN_AVERAGE_REPLICATES] = true;
            vt[VAR.d_TREND_TESTS_THEIL_SEN_CONFCOEF] = 0.95;

            Report report = Run((dal, ws) => new Formatter(dal, "data.xls").Theil_Sen(new SelectedData(0, 1, -1)));

            Assert.Equal("20", report.After("Number of Values Reported (n)")[0]);
            Assert.Equal("2", report.After("Number of Values After Averaging")[0]);
            Assert.False(report.Has("Number Values Missing"));
        }

        // Single Sample Hypothesis > With NDs > Sign Test, Form 3 (H0: median >= 4 + S), S = 1: the
        // counts are taken against 5: 5.6, 6.1, 7.9, 8.3, 12.5 above, 5.0 equal, 14 below.
        [Fact]
        public void SignTestWithNDsJob_Form3_CountsAgainstActionLevelPlusS()
        {
            vt[VAR.d_HT_SS_WND_SIGN_CC] = 0.95;
            vt[VAR.d_HT_SS_WND_SIGN_SUBDIFF] = 1.0;
            vt[VAR.d_HT_SS_WND_SIGN_COMPLIMIT] = 4.0;
            vt[VAR.i_HT_SS_WND_SIGN_FORM_CODE] = (int)ENUM_HT_SS_NDS_SIGN_TEST_FORM.Form3;

            Report report = Run((dal, ws) => new Formatter(dal, "data.xls").HT_SS_With_NDs_Sign_Test(OnlyXWithNDs()));

            Near(5, report.Number("Number Above Action Level + S"));
            Near(1, report.Number("Number Equal Action Level + S"));
            Near(14, report.Number("Number Below Action Level + S"));
        }

        // UCLs/EPCs > Lognormal at 0.975, X (listed first): MLE quantiles exp(m + z(p) s), m = mean(log(X)) =
        // 1.404405, s = std(log(X), ddof=1) = 0.485680: p = .95 -> 9.054632, p = .975 -> 10.552040.
        [Fact]
        public void LognormalUclJob_ReportsMleQuantiles()
        {
            vt[VAR.d_UCL_FULL_LOG_CC] = 0.975;

            Report report = Run((dal, ws) => new Formatter(dal, "data.xls").UCLS_NoNDs_Lognormal(Both()));

            Near(9.054632449565794, report.Number("95% MLE Quantile"), 1e-6);
            Near(10.55203955177502, report.Number("97.5% MLE Quantile"), 1e-6);
        }
    }
}
