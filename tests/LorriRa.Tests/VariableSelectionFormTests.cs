using System;
using System.Threading;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using LorriRa;
using Xunit;

namespace LorriRa.Tests
{
    /// <summary>
    /// The selection dialog every multi-variable job opens (Worksheet.InvokeVariableSelectionQUI):
    /// its SelectedData is what the formatters read.
    /// </summary>
    public class VariableSelectionFormTests
    {
        // A worksheet laid out as the program lays it out: two header rows, names in row 1.
        //   col 0 Pb, col 1 d_Pb, col 2 Zn, col 3 d_Zn, col 4 Site (text), 4 rows each.
        static IDataCache SmallWorksheet()
        {
            SheetView sheet = new SheetView();
            sheet.ColumnHeaderRowCount = 2;
            string[] names = { "Pb", "d_Pb", "Zn", "d_Zn", "Site" };
            object[,] rows = {
                { 1.5, 1, 20.0, 1, "B" },
                { 2.5, 0, 35.0, 1, "a" },
                { 3.0, 1, 12.0, 0, "A" },
                { 4.0, 1, 18.0, 1, "b" } };
            for (int c = 0; c < names.Length; c++)
                sheet.SetColumnLabel(1, c, names[c]);
            for (int r = 0; r < rows.GetLength(0); r++)
                for (int c = 0; c < names.Length; c++)
                    sheet.SetValue(r, c, rows[r, c]);
            return new DataCache(new DataAccessLayer(sheet));
        }

        // Whether a window open behind the dialog took input again once the dialog returned.
        static bool windowBehindEnabled;

        // Shows the dialog modally over an open window, as the worksheet does, and lets act press
        // its buttons.
        static ISelectedData Run(bool withNDs, Action<VariableSelectionForm> act)
        {
            ISelectedData result = null;
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    Form behind = new Form();
                    behind.Show();
                    VariableSelectionForm form = new VariableSelectionForm("LorriRa", "Select Variables", GUITYPE.NONE, withNDs);
                    form.LoadData(SmallWorksheet());
                    form.Shown += (s, e) => act(form);
                    form.ShowDialog();
                    windowBehindEnabled = behind.Enabled;
                    result = form.SelectedData;
                    form.Close();
                    behind.Close();
                }
                catch (Exception ex) { failure = ex; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
                throw failure;
            return result;
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        static void Choose(Form form, params string[] variables)
        {
            ListView left = Find<ListView>(form, "listViewLeft");
            foreach (ListViewItem item in left.Items)
                item.Selected = Array.IndexOf(variables, item.Text) >= 0;
            Find<Button>(form, "btnSelect").PerformClick();
        }

        // Pb and Zn are columns 0 and 2; the group column Site (4) holds "B", "a", "A", "b",
        // which the worksheet groups case-blind into "a" and "b" (sorted).
        [Fact]
        public void Ok_with_two_variables_and_a_group_gives_their_columns_and_group_values()
        {
            ISelectedData selected = Run(false, form =>
            {
                Choose(form, "Pb", "Zn");
                ComboBox group = Find<ComboBox>(form, "comboBoxGroup_Column");
                foreach (Variable v in group.Items)
                    if (v.variableName == "Site")
                        group.SelectedItem = v;
                Find<Button>(form, "btnOK").PerformClick();
            });

            Assert.NotNull(selected);
            Assert.Equal(new[] { 0, 2 }, selected.GetXSelectedColIndices());
            Assert.Equal(4, selected.GetGroupColVar());
            Assert.Equal(new[] { "a", "b" }, selected.GetSelectedGroupItems());
            Assert.Null(selected.GetDetectColIndices());
            // The program's windows take input again (Mono left them disabled after a hidden dialog).
            Assert.True(windowBehindEnabled);
        }

        // With NDs only Pb and Zn (which have d_ partners) are listed; their detect columns are
        // d_Pb (1) and d_Zn (3), in the order of the variables.
        [Fact]
        public void Ok_with_NDs_pairs_each_variable_with_its_detect_column()
        {
            int listed = -1;
            ISelectedData selected = Run(true, form =>
            {
                listed = Find<ListView>(form, "listViewLeft").Items.Count;
                Choose(form, "Pb", "Zn");
                Find<Button>(form, "btnOK").PerformClick();
            });

            Assert.Equal(2, listed);
            Assert.Equal(new[] { 0, 2 }, selected.GetXSelectedColIndices());
            Assert.Equal(new[] { 1, 3 }, selected.GetDetectColIndices());
            Assert.Equal(-1, selected.GetGroupColVar());
        }

        [Fact]
        public void Cancel_leaves_SelectedData_null()
        {
            ISelectedData selected = Run(false, form =>
            {
                Choose(form, "Pb", "Zn");
                Find<Button>(form, "btnCancel").PerformClick();
            });

            Assert.Null(selected);
        }
    }
}
