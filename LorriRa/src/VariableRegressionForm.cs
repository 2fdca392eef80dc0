/*
 * Lets the user pick one dependent (Y) and one independent (X) variable from a pool list, plus an
 * optional group column, and turns the chosen column indices into SelectedData when OK is pressed.
 * The constructor sets up the three list views through GUI_Setup, and LoadData must then be called
 * to fill the pool list and group combo box from the data cache. Items move between the pool and
 * the Y or X list, and each item's Tag holds its Variable so column indices can be read back.
 * SelectedData stays null unless OK passes validation.
 */
using System;
using System.Windows.Forms;

namespace LorriRa
{
    public partial class VariableRegressionForm : Form
    {
        string LorriRaName = "";
        GUITYPE guiType;
        IDataCache dataCache;
        ISelectedData selectedData;

        /// <summary>
        /// GUI_Setup must run after InitializeComponent, which creates the controls it configures,
        /// and after guiType is stored, because it reads guiType.
        /// </summary>
        public VariableRegressionForm(string productName, string windowTitle, GUITYPE guiType)
        {
            InitializeComponent();
            LorriRaName = productName;
            this.Text = windowTitle;
            this.guiType = guiType;
            GUI_Setup();
        }

        /// <summary>
        /// Null until btnOK_Click finds both a Y and an X variable, so a caller should check for
        /// null after Cancel.
        /// </summary>
        public ISelectedData SelectedData
        {
            get { return selectedData; }
        }
        /// <summary>
        /// Moves one selected pool item into the Y list, first returning any current Y item to the
        /// pool, so the Y list never holds more than one item.
        /// </summary>
        private void btnSelectY_Click(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection items = listViewLeft.SelectedItems;
            if (items.Count == 0)
                return;

            // With two or more pool items selected nothing moves, e.g. selecting three items just
            // shows the message.
            if (items.Count > 1)
            {
                // ProductName is the inherited Form property, not the LorriRaName field.
                MessageBox.Show("You may only select one variable!", ProductName);
                return;
            }

            //Remove previously selected item
            foreach (ListViewItem item in listViewRightY.Items)
            {
                listViewRightY.Items.Remove(item);
                listViewLeft.Items.Add((ListViewItem)item.Clone());
            }

            // Items.Count is exactly 1 here, so the early return only guards against handling more
            // than one item.
            foreach (ListViewItem item in items)
            {
                listViewLeft.Items.Remove(item);
                listViewRightY.Items.Add((ListViewItem)item.Clone());
                return;   //Only get the first item!
            }
        }

        /// <summary>
        /// Returns every selected Y item to the pool; with none selected it does nothing.
        /// </summary>
        private void btnDeselectY_Click(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection items = listViewRightY.SelectedItems;
            if (items.Count == 0)
                return;

            foreach (ListViewItem item in items)
            {
                listViewRightY.Items.Remove(item);
                listViewLeft.Items.Add((ListViewItem)item.Clone());
            }
        }
        /// <summary>
        /// Same one-item rule as btnSelectY_Click, applied to the X list.
        /// </summary>
        private void btnSelectX_Click(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection items = listViewLeft.SelectedItems;
            if (items.Count == 0)
                return;

            if (items.Count > 1)
            {
                MessageBox.Show("You may only select one variable!", ProductName);
                return;
            }

            //Remove previously selected item
            foreach (ListViewItem item in listViewRightX.Items)
            {
                listViewRightX.Items.Remove(item);
                listViewLeft.Items.Add((ListViewItem)item.Clone());
            }

            foreach (ListViewItem item in items)
            {
                listViewLeft.Items.Remove(item);
                listViewRightX.Items.Add((ListViewItem)item.Clone());
                return;   //Only get the first item!
            }
        }

        private void btnDeselectX_Click(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection items = listViewRightX.SelectedItems;
            if (items.Count == 0)
                return;

            foreach (ListViewItem item in items)
            {
                listViewRightX.Items.Remove(item);
                listViewLeft.Items.Add((ListViewItem)item.Clone());
            }
        }

        /// <summary>
        /// A double-click selects the item under the pointer, so the deselect handler returns that
        /// item to the pool.
        /// </summary>
        private void listViewRightX_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            btnDeselectX_Click(sender, e);
        }
        private void listViewRightY_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            btnDeselectY_Click(sender, e);
        }
        /// <summary>
        /// Opens the options GUI for this form's guiType; GUI_Setup hides this button for EntryGUI.
        /// </summary>
        private void btnOptions_Click(object sender, EventArgs e)
        {
            GUIGenerator.CreateInstance().CreateGUI(guiType);
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Both lists are checked before deciding, so a missing Y and a missing X show their errors
        /// together.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            bool error = false;

            if (listViewRightY.Items.Count == 0)
            {
                error = true;
                errorProvider1.SetError(listViewRightY, "You must select a Dependant variable!");
            }
            if (listViewRightX.Items.Count == 0)
            {
                error = true;
                errorProvider2.SetError(listViewRightX, "You must select an Independant variable!");
            }

            if (!error)
            {
                // SelectedItem is null when no group is chosen, which gives groupIndex -1.
                Variable groupVariable = (Variable)comboBoxGroup_Column.SelectedItem;

                int groupIndex = (groupVariable == null ? -1 : groupVariable.colIndex);
                // Both lists are known to be non-empty here, which the Get...ColumnIndex methods
                // require.
                int XcolumnIndex = GetXSelectedColumnIndex();
                int YcolumnIndex = GetSelectedYColumnIndex();


                selectedData = new SelectedData(XcolumnIndex, YcolumnIndex, groupIndex);

                // Closing a modal dialog does not dispose it, so the caller can still read
                // SelectedData afterwards.
                this.Close();
            }
        }
        /// <summary>
        /// Fills the pool list and group combo box, then selects the first pool item so the user
        /// can press &gt;&gt; straight away; with an empty cache nothing is selected.
        /// </summary>
        public void LoadData(IDataCache dataCache)
        {
            AddItemsToListViewLeft(dataCache.GetVariableArrayForListView());
            AddItemsToComboBoxGroup_Column(dataCache.GetPossibleGroupVariableArray());

            this.dataCache = dataCache;

            if (listViewLeft.Items.Count > 0)
                listViewLeft.Items[0].Selected = true;
        }
        private void GUI_Setup()
        {
            //if EntryGUI
            if (guiType == GUITYPE.EntryGUI)
                btnOptions.Visible = false;

            AddHeaders(listViewLeft, true, true);
            AddHeaders(listViewRightY, false, true);
            AddHeaders(listViewRightX, false, true);

        }
        /// <summary>
        /// Columns are added as Name, ID, then Count, matching the text and sub-item order built in
        /// AddItemsToListViewLeft.
        /// </summary>
        private void AddHeaders(ListView listView, bool autoSort, bool addVarCount)
        {
            // HideSelection false keeps the selected row highlighted while focus is on a >> or <<
            // button.
            listView.HideSelection = false;
            listView.View = View.Details;
            listView.GridLines = false;
            listView.FullRowSelect = true;

            ColumnHeader header;
            if (autoSort)
            {
                // sortColumn - 1 gives 1, the index of the ID column.
                int sortColumn = 2;
                listView.ListViewItemSorter = new CompareListViewItems(sortColumn - 1, false);
            }

            //Add Column headers; Name, ID
            header = new ColumnHeader();
            header.Text = "Name";
            header.Width = 95;
            listView.Columns.Add(header);

            header = new ColumnHeader();
            header.Text = "ID";
            header.Width = 70;
            listView.Columns.Add(header);

            if (addVarCount)
            {
                header = new ColumnHeader();
                header.Text = "Count";
                header.Width = 55;
                listView.Columns.Add(header);
            }
        }
        /// <summary>
        /// Each row shows name, column index and size, and the Tag keeps the Variable so
        /// GetSelectedYColumnIndex and GetXSelectedColumnIndex can read colIndex.
        /// </summary>
        private void AddItemsToListViewLeft(Variable[] variableArray)
        {
            for (int i = 0; i < variableArray.Length; i++)
            {
                ListViewItem lvItem = new ListViewItem();
                lvItem.Text = variableArray[i].variableName;
                lvItem.SubItems.Add(variableArray[i].colIndex.ToString());  //Variable Index
                lvItem.SubItems.Add(variableArray[i].variableSize.ToString());
                lvItem.Tag = variableArray[i];
                this.listViewLeft.Items.Add(lvItem);
            }
        }
        /// <summary>
        /// The combo box holds Variable objects themselves, so btnOK_Click can cast SelectedItem
        /// back to Variable.
        /// </summary>
        private void AddItemsToComboBoxGroup_Column(Variable[] variableArray)
        {
            for (int i = 0; i < variableArray.Length; i++)
            {
                comboBoxGroup_Column.Items.Add((Variable)variableArray[i]);
            }
        }
        /// <summary>
        /// Collects the colIndex of every Y item but returns only the first; an empty Y list throws
        /// IndexOutOfRangeException.
        /// </summary>
        public int GetSelectedYColumnIndex()
        {
            int[] columnIdxArray = new int[listViewRightY.Items.Count];

            int index = 0;
            foreach (ListViewItem item in listViewRightY.Items)
            {
                columnIdxArray[index++] = ((Variable)item.Tag).colIndex;
            }

            return columnIdxArray[0];
        }
        /// <summary>
        /// Same as GetSelectedYColumnIndex for the X list, including the exception when it is
        /// empty.
        /// </summary>
        private int GetXSelectedColumnIndex()
        {
            int[] columnIdxArray = new int[listViewRightX.Items.Count];

            int index = 0;
            foreach (ListViewItem item in listViewRightX.Items)
            {
                columnIdxArray[index++] = ((Variable)item.Tag).colIndex;
            }

            return columnIdxArray[0];
        }

    }
}
