using System;
using System.Windows.Forms;

namespace LorriRa
{
    /// <summary>
    /// Selects the one variable of the single-sample hypothesis tests and an optional group
    /// column; with NDs its detect column is passed on.
    /// </summary>
    public partial class SingleValueSelectionForm : SelectionFormBase
    {
        public SingleValueSelectionForm(string productName, string windowTitle, GUITYPE guiType, bool withNDs)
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
            MoveSelectedSingle(listViewLeft, listViewRight);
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
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (listViewRight.Items.Count == 0)
            {
                errorProvider1.SetError(listViewRight, "You must select a variable!");
                return;
            }

            int columnIndex = GetColumnIndices(listViewRight)[0];
            int detectIndex = -1;
            if (enableNDs)
                detectIndex = dataCache.GetMatchingDetectColumnIndex(columnIndex);

            int groupIndex = GetGroupColumnIndex(comboBoxGroup_Column);
            string[] groupItems = null;
            if (groupIndex >= 0)
                groupItems = dataCache.GetGroupVariableItemsFromAColumn(groupIndex);

            selectedData = new SelectedData(columnIndex, detectIndex, groupIndex, groupItems);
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
