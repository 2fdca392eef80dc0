using System;
using System.Windows.Forms;

namespace LorriRa
{
    /// <summary>
    /// Selects the existing ISM data to merge with the simulated ISM samples. The choice is
    /// optional: with none, the X index is -1 and only the simulated data are reported. With NDs
    /// the matching detect column is passed on.
    /// </summary>
    public partial class VariableMergeISMForm : SelectionFormBase
    {
        public VariableMergeISMForm(string productName, GUITYPE guiType, bool withNDs)
        {
            InitializeComponent();
            this.enableNDs = withNDs;
            LorriRaName = productName;
            this.Text = "Select Existing ISM Data to Merge";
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
            int existingIndex = -1;
            int existingDetectIndex = -1;
            if (listViewRight.Items.Count > 0)
            {
                existingIndex = GetColumnIndices(listViewRight)[0];
                if (enableNDs)
                    existingDetectIndex = dataCache.GetMatchingDetectColumnIndex(existingIndex);
            }

            // No measured (Y) column is chosen here.
            selectedData = new SelectedData(-1, -1, existingIndex, existingDetectIndex);
            this.Close();
        }

        public void LoadData(IDataCache dataCache)
        {
            this.dataCache = dataCache;
            AddItemsToListView(listViewLeft, GetListVariables(dataCache));
            SelectFirstItem(listViewLeft);
        }
    }
}
