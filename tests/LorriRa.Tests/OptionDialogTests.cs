using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LorriRa;
using Xunit;

namespace LorriRa.Tests
{
    /// <summary>
    /// The option dialogs GUIGenerator opens, driven through their controls (found by name) and
    /// their OK/Cancel handlers, as the program does. The formatters unbox the stored values with
    /// the type the key prefix names, so every check is on the exact boxed type.
    /// </summary>
    public class OptionDialogTests
    {
        private readonly VarValTable vt = VarValTable.CreateInstance();

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        private static void Press(Form form, string handler)
        {
            MethodInfo method = null;
            for (Type type = form.GetType(); method == null && type != null; type = type.BaseType)
                method = type.GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            method.Invoke(form, new object[] { form, EventArgs.Empty });
        }

        private static void AssertStored<T>(T expected, object stored)
        {
            Assert.IsType<T>(stored);
            Assert.Equal(expected, (T)stored);
        }

        // The menu handler reads the CANCELED flag right after the dialog (MainForm.cs:390), so OK
        // must store false there, and the three values as doubles for FormatNumberSamples.
        [Fact]
        public void SampleSizeMean_OK_StoresDoublesAndClearsCanceledFlag()
        {
            vt[VAR.b_SAMPLE_SIZES_ESTIMATE_MEAN_CANCELED] = true;
            using (var form = new OptionsSampleSizeMean(vt, GUITYPE.SAMPLE_SIZES_ESTIMATE_MEAN))
            {
                form.Show();
                Find<NumericUpDown>(form, "numericUpDownConfCoef").Value = 0.9m;
                Find<NumericUpDown>(form, "numericUpDownDelta").Value = 2.5m;
                Find<NumericUpDown>(form, "numericUpDownStdv").Value = 7m;
                Press(form, "btnOK_Click");
            }
            AssertStored(0.9, vt[VAR.d_SAMPLE_SIZES_ESTIMATE_MEAN_CONFCOEF]);
            AssertStored(2.5, vt[VAR.d_SAMPLE_SIZES_ESTIMATE_MEAN_DELTA]);
            AssertStored(7.0, vt[VAR.d_SAMPLE_SIZES_ESTIMATE_MEAN_STDV]);
            AssertStored(false, vt[VAR.b_SAMPLE_SIZES_ESTIMATE_MEAN_CANCELED]);
        }

        // Cancel and closing the window both leave the values and set the flag, so the handler
        // skips the report.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SampleSizeHT_CancelOrClose_KeepsValuesAndSetsCanceledFlag(bool cancelButton)
        {
            vt[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_ALPHA] = 0.05;
            vt[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_PROPORTION] = 0.3;
            vt[VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_CANCELED] = false;
            using (var form = new OptionsSampleSizeHT(vt, GUITYPE.SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION))
            {
                form.Show();
                Find<NumericUpDown>(form, "numericUpDownAlpha").Value = 0.1m;
                Find<NumericUpDown>(form, "numericUpDownProportion").Value = 0.4m;
                if (cancelButton)
                    Press(form, "btnCancel_Click");
                else
                    form.Close();
            }
            AssertStored(0.05, vt[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_ALPHA]);
            AssertStored(0.3, vt[VAR.d_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_PROPORTION]);
            AssertStored(true, vt[VAR.b_SAMPLE_SIZES_HYPOTHESIS_TESTS_SST_PROPORTION_CANCELED]);
        }

        // UCL with NDs, Gamma: the formatter unboxes the CC as double and NBOOT as int
        // (Formatter.NormalUclWithNDsBodyAndGammaUcl.cs); a decimal or a double NBOOT would throw there.
        [Fact]
        public void UclNBoot_OK_StoresDoubleCCAndIntNBoot_CancelKeepsThem()
        {
            vt[VAR.d_UCL_WND_GAMMA_CC] = 0.95;
            vt[VAR.i_UCL_WND_GAMMA_NBOOT] = 2000;
            using (var form = new ConfLevel_NBootForm(vt, GUITYPE.UCL_WND_Gamma))
            {
                form.Show();
                Assert.Equal(2000m, Find<NumericUpDown>(form, "numericUpDownNBoot").Value);
                Find<NumericUpDown>(form, "numericUpDownConfCoef").Value = 0.975m;
                Find<NumericUpDown>(form, "numericUpDownNBoot").Value = 500m;
                Press(form, "btnCancel_Click");
            }
            AssertStored(0.95, vt[VAR.d_UCL_WND_GAMMA_CC]);
            AssertStored(2000, vt[VAR.i_UCL_WND_GAMMA_NBOOT]);

            using (var form = new ConfLevel_NBootForm(vt, GUITYPE.UCL_WND_Gamma))
            {
                form.Show();
                Find<NumericUpDown>(form, "numericUpDownConfCoef").Value = 0.975m;
                Find<NumericUpDown>(form, "numericUpDownNBoot").Value = 500m;
                Press(form, "btnOK_Click");
            }
            AssertStored(0.975, vt[VAR.d_UCL_WND_GAMMA_CC]);
            AssertStored(500, vt[VAR.i_UCL_WND_GAMMA_NBOOT]);
        }

        // Tarone-Ware with NDs: Formatter.TwoSampleWithNDsQuantileAndTaroneWare.cs:371-380 compares the form code with FORM, whose
        // members are FORM_1 = 0 (S1 <= S2), FORM_2 = 1 (S1 >= S2), FORM_2_WITH_SUBDIFF = 2
        // (S1 >= S2 + S) and TWO_SIDED = 3, in the order the dialog lists them.
        [Theory]
        [InlineData(2, 2)]
        public void TwoSampleWithNDs_OK_StoresFormCodeTheFormatterCompares(int radioButton, int expectedCode)
        {
            vt[VAR.d_HT_TS_WND_TARONE_WARE_CC] = 0.95;
            vt[VAR.d_HT_TS_WND_TARONE_WARE_SUBDIFF] = 0.0;
            vt[VAR.i_HT_TS_WND_TARONE_WARE_FORM_CODE] = 0;
            using (var form = new ConfLevel_WNDs_Form(vt, GUITYPE.HT_TS_WND_Tarone_Ware))
            {
                form.Show();
                Find<NumericUpDown>(form, "numericUpDownConfCoef").Value = 0.99m;
                Find<NumericUpDown>(form, "numericUpDownSubDiff").Value = 1.5m;
                Find<RadioButton>(form, "radioButtonForm" + radioButton).Checked = true;
                Press(form, "btnOK_Click");
            }
            AssertStored(0.99, vt[VAR.d_HT_TS_WND_TARONE_WARE_CC]);
            AssertStored(1.5, vt[VAR.d_HT_TS_WND_TARONE_WARE_SUBDIFF]);
            AssertStored(expectedCode, vt[VAR.i_HT_TS_WND_TARONE_WARE_FORM_CODE]);
        }

        // The dialog opens on the stored form code: a stored 3 (two sided) checks the fourth
        // button, and OK without a change keeps 3.
        [Fact]
        public void SingleSampleTTest_OpensOnStoredFormCode()
        {
            vt[VAR.i_HT_SS_FULL_T_TEST_FORM_CODE] = 3;
            using (var form = new ConfLevel_CompLimit_SubDiff_t_TestForm(vt, GUITYPE.HT_SS_FULL_t_Test))
            {
                form.Show();
                Assert.True(Find<RadioButton>(form, "radioButtonForm3").Checked);
                Assert.False(Find<RadioButton>(form, "radioButtonForm0").Checked);
                Press(form, "btnOK_Click");
            }
            AssertStored(3, vt[VAR.i_HT_SS_FULL_T_TEST_FORM_CODE]);
        }

        // Box plot: BoxPlot_Full_Lines_And_Labels (Formatter.BoxPlots.cs:152) calls ToString() on the label
        // of every checked line, so OK must store a string even for an empty label box; the
        // value is a double and the group flag a bool (Individual Graphs = false).
        [Fact]
        public void BoxPlot_OK_StoresLinesWithNonNullLabels()
        {
            vt[VAR.b_GF_BOXPLOT_FULL_GRP_FLAG] = true;
            vt[VAR.b_GF_BOXPLOT_FULL_CheckBox1] = false;
            vt[VAR.b_GF_BOXPLOT_FULL_CheckBox2] = false;
            vt[VAR.t_GF_BOXPLOT_FULL_Label1] = null;
            vt[VAR.t_GF_BOXPLOT_FULL_Label2] = null;
            vt[VAR.t_GF_BOXPLOT_FULL_Label4] = null;
            vt[VAR.d_GF_BOXPLOT_FULL_Value1] = 0.0;
            using (var form = new Options_Boxplot(vt, GUITYPE.G_BOX_PLOT_FULL))
            {
                form.Show();
                Find<RadioButton>(form, "radioButtonGraphs0").Checked = true;
                Find<CheckBox>(form, "checkBoxLine1").Checked = true;
                Find<TextBox>(form, "textBoxLabel1").Text = "Action Level";
                Find<NumericUpDown>(form, "numericUpDownValue1").Value = 12.5m;
                Find<CheckBox>(form, "checkBoxLine2").Checked = true;
                Press(form, "btnOK_Click");
            }
            AssertStored(false, vt[VAR.b_GF_BOXPLOT_FULL_GRP_FLAG]);
            AssertStored(true, vt[VAR.b_GF_BOXPLOT_FULL_CheckBox1]);
            AssertStored("Action Level", vt[VAR.t_GF_BOXPLOT_FULL_Label1]);
            AssertStored(12.5, vt[VAR.d_GF_BOXPLOT_FULL_Value1]);
            AssertStored(true, vt[VAR.b_GF_BOXPLOT_FULL_CheckBox2]);
            AssertStored("", vt[VAR.t_GF_BOXPLOT_FULL_Label2]);
            AssertStored("", vt[VAR.t_GF_BOXPLOT_FULL_Label4]);
        }

        // Cancel stores nothing: the labels stay null and the line stays off.
        [Fact]
        public void BoxPlot_Cancel_KeepsKeys()
        {
            vt[VAR.b_GF_BOXPLOT_WND_CheckBox3] = false;
            vt[VAR.t_GF_BOXPLOT_WND_Label3] = null;
            using (var form = new Options_Boxplot(vt, GUITYPE.G_BOX_PLOT_WND))
            {
                form.Show();
                Find<CheckBox>(form, "checkBoxLine3").Checked = true;
                Find<TextBox>(form, "textBoxLabel3").Text = "BTV";
                Press(form, "btnCancel_Click");
            }
            AssertStored(false, vt[VAR.b_GF_BOXPLOT_WND_CheckBox3]);
            Assert.Null(vt[VAR.t_GF_BOXPLOT_WND_Label3]);
        }
    }
}
