using System;
using System.Windows.Forms;

namespace LorriRa
{
    /// <summary>
    /// Selects the two samples of the two-sample tests (e.g. background against area of concern).
    /// Either two variables, Sample 1 and Sample 2, or one variable in Sample 1 split by a group
    /// column into the two chosen group values. With NDs the detect columns are passed on.
    /// </summary>
    public partial class BackAocSelectionForm : SelectionFormBase
    {
        public BackAocSelectionForm(string productName, string windowTitle, GUITYPE guiType, bool withNDs)
        {
            InitializeComponent();
            LorriRaName = productName;
            this.Text = windowTitle;
            this.guiType = guiType;
            this.enableNDs = withNDs;
            SetupOptionsButton(btnOptions);

            AddHeaders(listViewLeft, true, true);
            AddHeaders(listViewRight1, false, true);
            AddHeaders(listViewRight2, false, true);
        }

        private void btnSelect1_Click(object sender, EventArgs e)
        {
            MoveSelectedSingle(listViewLeft, listViewRight1);
        }

        private void btnDeselect1_Click(object sender, EventArgs e)
        {
            MoveBack(listViewRight1, listViewLeft);
        }

        private void btnSelect2_Click(object sender, EventArgs e)
        {
            MoveSelectedSingle(listViewLeft, listViewRight2);
        }

        private void btnDeselect2_Click(object sender, EventArgs e)
        {
            MoveBack(listViewRight2, listViewLeft);
        }

        private void listViewRight1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            btnDeselect1_Click(sender, e);
        }

        private void listViewRight2_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            btnDeselect2_Click(sender, e);
        }

        /// <summary>
        /// Fills both group-value lists with the values of the chosen group column.
        /// </summary>
        private void comboBoxGroup_Column_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxGroup1.Items.Clear();
            comboBoxGroup2.Items.Clear();
            int groupIndex = GetGroupColumnIndex(comboBoxGroup_Column);
            if (groupIndex < 0 || dataCache == null)
                return;

            string[] items = dataCache.GetGroupVariableItemsFromAColumn(groupIndex);
            comboBoxGroup1.Items.AddRange(items);
            comboBoxGroup2.Items.AddRange(items);
            if (items.Length > 1)
            {
                comboBoxGroup1.SelectedIndex = 0;
                comboBoxGroup2.SelectedIndex = 1;
            }
        }

        private void btnOptions_Click(object sender, EventArgs e)
        {
            ShowOptions();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            errorProvider1.SetError(listViewRight1, "");
            errorProvider1.SetError(listViewRight2, "");
            errorProvider2.SetError(comboBoxGroup2, "");

            if (listViewRight1.Items.Count == 0)
            {
                errorProvider1.SetError(listViewRight1, "You must select a Sample 1 variable!");
                return;
            }

            int groupIndex = GetGroupColumnIndex(comboBoxGroup_Column);
            int[] columnIndices;
            string[] groupItems = null;
            if (groupIndex < 0)
            {
                if (listViewRight2.Items.Count == 0)
                {
                    errorProvider1.SetError(listViewRight2,
                        "You must select a Sample 2 variable, or a group column to split Sample 1!");
                    return;
                }
                columnIndices = new int[] { GetColumnIndices(listViewRight1)[0], GetColumnIndices(listViewRight2)[0] };
            }
            else
            {
                // One variable split by group: the formatters take its first two group values as
                // the two samples.
                if (listViewRight2.Items.Count > 0)
                {
                    errorProvider1.SetError(listViewRight2,
                        "With a group column, Sample 2 is the second group of the Sample 1 variable!");
                    return;
                }
                string group1 = (string)comboBoxGroup1.SelectedItem;
                string group2 = (string)comboBoxGroup2.SelectedItem;
                if (group1 == null || group2 == null || group1 == group2)
                {
                    errorProvider2.SetError(comboBoxGroup2, "You must select two different group values!");
                    return;
                }
                columnIndices = new int[] { GetColumnIndices(listViewRight1)[0] };
                groupItems = new string[] { group1, group2 };
            }

            int[] detectIndices = null;
            if (enableNDs)
                detectIndices = dataCache.GetMatchingDetectColumnIndices(columnIndices);

            selectedData = new SelectedData(columnIndices, detectIndices, groupIndex, groupItems);
            this.Close();
        }

        public void LoadData(IDataCache dataCache)
        {
            this.dataCache = dataCache;
            AddItemsToListView(listViewLeft, GetListVariables(dataCache));
            AddItemsToComboBox(comboBoxGroup_Column, dataCache.GetPossibleGroupVariableArray());
            SelectFirstItem(listViewLeft);
        }
    }
}
