using System;
using System.Windows.Forms;

namespace LorriRa
{
    /// <summary>
    /// Selects the data column of a time series plot (values in sampling order) and an optional
    /// group column, one series per group.
    /// </summary>
    public partial class VariableTimeSeriesForm : SelectionFormBase
    {
        public VariableTimeSeriesForm(string productName, GUITYPE guiType)
        {
            InitializeComponent();
            LorriRaName = productName;
            this.Text = "Select Time Series Variable";
            this.guiType = guiType;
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
                errorProvider1.SetError(listViewRight, "You must select a Data variable!");
                return;
            }

            // There is no event column here, so the Y index is -1.
            selectedData = new SelectedData(GetColumnIndices(listViewRight)[0], -1,
                GetGroupColumnIndex(comboBoxGroup_Column));
            this.Close();
        }

        public void LoadData(IDataCache dataCache)
        {
            this.dataCache = dataCache;
            AddItemsToListView(listViewLeft, dataCache.GetVariableArrayForListView());
            AddItemsToComboBox(comboBoxGroup_Column, dataCache.GetPossibleGroupVariableArray());
            SelectFirstItem(listViewLeft);
        }
    }
}
