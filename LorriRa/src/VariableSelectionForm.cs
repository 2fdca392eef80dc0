using System;
using System.Windows.Forms;

namespace LorriRa
{
    /// <summary>
    /// Selects one or more variables and an optional group column for the analysis jobs
    /// (summary statistics, graphs, GOF, outlier tests, BTVs and UCLs). With NDs only variables
    /// that have a d_ detect column are listed, and the detect columns are passed on.
    /// </summary>
    public partial class VariableSelectionForm : SelectionFormBase
    {
        public VariableSelectionForm(string productName, string windowTitle, GUITYPE guiType, bool withNDs)
        {
            InitializeComponent();
            LorriRaName = productName;
            this.Text = windowTitle;
            this.guiType = guiType;
            this.enableNDs = withNDs;
            SetupOptionsButton(btnOptions);

            AddHeaders(listViewLeft, true, true);
            AddHeaders(listViewRight, false, true);
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            MoveSelected(listViewLeft, listViewRight);
        }

        private void btnDeselect_Click(object sender, EventArgs e)
        {
            MoveBack(listViewRight, listViewLeft);
        }

        private void listViewRight_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            btnDeselect_Click(sender, e);
        }

        private void btnOptions_Click(object sender, EventArgs e)
        {
            ShowOptions();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel leaves selectedData as it was, which is null if OK never succeeded.
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (listViewRight.Items.Count == 0)
            {
                errorProvider1.SetError(listViewRight, "You must select at least one variable!");
                return;
            }

            int[] columnIndices = GetColumnIndices(listViewRight);
            int[] detectIndices = null;
            if (enableNDs)
                detectIndices = dataCache.GetMatchingDetectColumnIndices(columnIndices);

            int groupIndex = GetGroupColumnIndex(comboBoxGroup_Column);
            // The graph and GOF jobs draw one series per group value, so every value of the group
            // column is passed on.
            string[] groupItems = null;
            if (groupIndex >= 0)
                groupItems = dataCache.GetGroupVariableItemsFromAColumn(groupIndex);

            selectedData = new SelectedData(columnIndices, detectIndices, groupIndex, groupItems);

            // Closing a modal dialog does not dispose it, so the caller can still read SelectedData.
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
