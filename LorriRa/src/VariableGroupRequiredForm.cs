using System;
using System.Windows.Forms;

namespace LorriRa
{
    /// <summary>
    /// Selects one or more variables and the group column they are split by (Oneway ANOVA);
    /// the group column is required.
    /// </summary>
    public partial class VariableGroupRequiredForm : SelectionFormBase
    {
        public VariableGroupRequiredForm(string productName, GUITYPE guiType)
        {
            InitializeComponent();
            LorriRaName = productName;
            this.Text = "Select Variables and Group Column";
            this.guiType = guiType;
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
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            bool error = false;

            if (listViewRight.Items.Count == 0)
            {
                error = true;
                errorProvider1.SetError(listViewRight, "You must select at least one variable!");
            }
            int groupIndex = GetGroupColumnIndex(comboBoxGroup_Column);
            if (groupIndex < 0)
            {
                error = true;
                errorProvider2.SetError(comboBoxGroup_Column, "You must select a group column!");
            }

            if (!error)
            {
                selectedData = new SelectedData(GetColumnIndices(listViewRight), null, groupIndex, null);
                this.Close();
            }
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
