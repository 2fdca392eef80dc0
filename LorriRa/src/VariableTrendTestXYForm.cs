/*
 * Lets the user pick one variable into each of two slots (listViewRightY and listViewRightX) from
 * the available list, plus an optional group column, and returns their column indexes. The
 * constructor sets up the list columns; LoadData must be called next to fill the left list and the
 * group combo from the data cache. The select and deselect handlers move items between the lists,
 * and each slot holds at most one item. OK runs CheckRules and, if it passes, stores a
 * SelectedData that the caller reads through SelectedData after the dialog closes.
 */
using System;
using System.Windows.Forms;

namespace LorriRa
{
    public partial class VariableTrendTestXYForm : Form
    {
        /// <summary>
        /// Decides whether the Options button is shown and which GUI btnOptions_Click asks
        /// GUIGenerator to build.
        /// </summary>
        private GUITYPE guiType;
        private IDataCache dataCache;
        /// <summary>
        /// Written by CheckRules on failure and shown by btnOK_Click.
        /// </summary>
        private string errorMessage = "";
        /// <summary>
        /// Stays null unless OK passes validation, so a cancelled dialog yields null from
        /// SelectedData.
        /// </summary>
        private ISelectedData selectedData;
        private readonly string LorriRaName = "";

        public VariableTrendTestXYForm(string productName, GUITYPE guiType)
        {
            InitializeComponent();

            LorriRaName = productName;

            Text = "Select Trend Event Variables";

            this.guiType = guiType;

            // The quantile mode has no options dialog, so its button is hidden.
            if (guiType == GUITYPE.ALL_VAR_QUANTILE)
            {
                btnOptions.Visible = false;
            }

            // Only the available list gets a sorter, so returned items fall back into sorted
            // order; the two slot lists keep insertion order.
            AddHeaders(listViewLeft, true, true);
            AddHeaders(listViewRightY, false, true);
            AddHeaders(listViewRightX, false, true);
        }

        public ISelectedData SelectedData
        {
            get
            {
                return selectedData;
            }
        }

        /// <summary>
        /// Fills the Y slot with the single selected available item; zero selected does nothing,
        /// and more than one shows a message.
        /// </summary>
        private void btnSelectY_Click(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection items = listViewLeft.SelectedItems;

            if (items.Count == 0)
            {
                return;
            }

            if (items.Count > 1)
            {
                MessageBox.Show("You may only select one variable!", ProductName);
                return;
            }

            // Any item already in the slot goes back to the available list, so the slot's entry is
            // replaced rather than added to.
            foreach (ListViewItem item in listViewRightY.Items)
            {
                listViewRightY.Items.Remove(item);
                // A ListViewItem can belong to only one ListView, so a clone is added to the other
                // list.
                listViewLeft.Items.Add((ListViewItem)item.Clone());
            }

            //Only need to do the first one
            foreach (ListViewItem item in items)
            {
                // The count is already known to be one; the break just stops after the first item.
                listViewLeft.Items.Remove(item);
                listViewRightY.Items.Add((ListViewItem)item.Clone());
                break;
            }
        }

        /// <summary>
        /// Returns every selected item in the Y slot to the available list; an empty selection does
        /// nothing.
        /// </summary>
        private void btnDeselectY_Click(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection items = listViewRightY.SelectedItems;

            if (items.Count == 0)
            {
                return;
            }

            foreach (ListViewItem item in items)
            {
                listViewRightY.Items.Remove(item);
                listViewLeft.Items.Add((ListViewItem)item.Clone());
            }
        }

        /// <summary>
        /// Same as btnSelectY_Click, but for the X slot.
        /// </summary>
        private void btnSelectX_Click(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection items = listViewLeft.SelectedItems;

            if (items.Count == 0)
            {
                return;
            }

            if (items.Count > 1)
            {
                MessageBox.Show("You may only select one variable!", ProductName);
                return;
            }

            foreach (ListViewItem item in listViewRightX.Items)
            {
                listViewRightX.Items.Remove(item);
                listViewLeft.Items.Add((ListViewItem)item.Clone());
            }

            foreach (ListViewItem item in items)
            {
                listViewLeft.Items.Remove(item);
                listViewRightX.Items.Add((ListViewItem)item.Clone());
                break;
            }
        }

        private void btnDeselectX_Click(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection items = listViewRightX.SelectedItems;

            if (items.Count == 0)
            {
                return;
            }

            foreach (ListViewItem item in items)
            {
                listViewRightX.Items.Remove(item);
                listViewLeft.Items.Add((ListViewItem)item.Clone());
            }
        }

        /// <summary>
        /// A double-click on a slot entry behaves like the "&lt;&lt;" button.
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
        /// Opens the options GUI for this form's mode; nothing is read back from it here.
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
        /// An empty slot sets an error icon, and CheckRules also fails in that case, so the message
        /// box is shown and the method returns before the errors flag is checked.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            bool errors = false;

            if (listViewRightY.Items.Count == 0)
            {
                errors = true;
                errorProvider1.SetError(listViewRightY, "You must select an Event variable!");
            }

            if (listViewRightX.Items.Count == 0)
            {
                errors = true;
                errorProvider2.SetError(listViewRightX, "You must select a Data variable!");
            }

            if (!CheckRules())
            {
                MessageBox.Show(errorMessage, ProductName);
                return;
            }

            if (!errors)
            {
                // No group selection gives -1, which SelectedData receives as the group column.
                Variable comboBoxVar = (Variable)comboBoxGroup_Column.SelectedItem;
                int groupSelectedColumn =
                    comboBoxVar == null ? -1 : comboBoxVar.colIndex;

                int xAxisSelectedColumn = GetXSelectedColumnIndex();
                int yAxisSelectedColumn = GetSelectedYColumnIndex();

                // The argument order is X, Y, group.
                selectedData = new SelectedData(xAxisSelectedColumn, yAxisSelectedColumn, groupSelectedColumn);

                // Closing a modal dialog keeps the form and its selections alive, so the caller
                // can read SelectedData afterwards.
                this.Close();
            }
        }

        /// <summary>
        /// The left list is filled before its first item is selected, so an empty variable array
        /// leaves nothing selected.
        /// </summary>
        public void LoadData(IDataCache dataCache)
        {
            AddItemsToListViewLeft(dataCache.GetVariableArrayForListView());
            AddItemsToComboBoxGroup_Column(dataCache.GetPossibleGroupVariableArray());
            this.dataCache = dataCache;

            if (listViewLeft.Items.Count > 0)
            {
                listViewLeft.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// Sets up a details view with Name, ID and an optional Count column. HideSelection is
        /// false so the selection stays visible while focus is on a button.
        /// </summary>
        private void AddHeaders(ListView listView, bool autoSort, bool addVarCount)
        {
            listView.HideSelection = false;
            listView.View = System.Windows.Forms.View.Details;
            listView.GridLines = false;
            listView.FullRowSelect = true;

            ColumnHeader header;

            if (autoSort)
            {
                // This is a 1-based position; subtracting one gives 1, the index passed to the
                // comparer.
                int indexOfVarNames = 2;

                //--Note x-1 here because we are using zero based-indexes
                listView.ListViewItemSorter = new CompareListViewItems(indexOfVarNames - 1, false);
            }

            //varName		
            header = new ColumnHeader();
            header.Text = "Name";
            header.Width = 95;
            listView.Columns.Add(header);

            //colIndex		
            header = new ColumnHeader();
            header.Text = "ID";
            header.Width = 70;
            listView.Columns.Add(header);

            //variableSize
            if (addVarCount)
            {
                header = new ColumnHeader();
                header.Text = "Count";
                header.Width = 55;
                listView.Columns.Add(header);
            }
        }

        /// <summary>
        /// Each row's text and sub-items match the Name, ID and Count headers. Tag keeps the
        /// Variable so the index getters and CheckRules can read colIndex and variableSize back.
        /// </summary>
        private void AddItemsToListViewLeft(Variable[] variableArray)
        {
            for (int i = 0; i < variableArray.Length; ++i)
            {
                ListViewItem item = new ListViewItem();

                item.Text = variableArray[i].variableName;
                item.SubItems.Add(variableArray[i].colIndex.ToString());
                item.SubItems.Add(variableArray[i].variableSize.ToString());
                item.Tag = variableArray[i];

                listViewLeft.Items.Add(item);
            }
        }

        /// <summary>
        /// The combo stores Variable objects, so btnOK_Click and CheckRules can cast SelectedItem
        /// back to Variable; the displayed text comes from their ToString.
        /// </summary>
        private void AddItemsToComboBoxGroup_Column(Variable[] variableArray)
        {
            for (int i = 0; i < variableArray.Length; ++i)
            {
                comboBoxGroup_Column.Items.Add(variableArray[i]);
            }
        }

        /// <summary>
        /// Copies the colIndex of every item in the Y slot and returns the first. The slot must
        /// hold at least one item: with none, indexing [0] throws IndexOutOfRangeException, so
        /// btnOK_Click calls this only after validation.
        /// </summary>
        public int GetSelectedYColumnIndex()
        {
            int[] yIndexArray = new int[listViewRightY.Items.Count];

            int index = 0;
            foreach (ListViewItem item in listViewRightY.Items)
            {
                yIndexArray[index++] = ((Variable)item.Tag).colIndex;
            }
            return yIndexArray[0];
        }

        /// <summary>
        /// Same as GetSelectedYColumnIndex, but for the X slot, with the same non-empty
        /// precondition.
        /// </summary>
        private int GetXSelectedColumnIndex()
        {
            int[] xIndexArray = new int[listViewRightX.Items.Count];

            int index = 0;
            foreach (ListViewItem item in listViewRightX.Items)
            {
                xIndexArray[index++] = ((Variable)item.Tag).colIndex;
            }
            return xIndexArray[0];
        }

        /// <summary>
        /// Returns false with errorMessage set at the first broken rule. X is checked before Y, and
        /// size rules apply only when a group column is chosen.
        /// </summary>
        private bool CheckRules()
        {
            if (listViewRightX.Items.Count == 0)
            {
                errorMessage = "Rule: A Event (X Axis) variable must be selected.";
                return false;
            }

            if (listViewRightY.Items.Count == 0)
            {
                errorMessage = "Rule: A Value (Y Axis) variable must be selected.";
                return false;
            }

            if (comboBoxGroup_Column.SelectedIndex != -1)
            {
                Variable varX = (Variable)listViewRightX.Items[0].Tag;
                Variable varY = (Variable)listViewRightY.Items[0].Tag;

                // For example, sizes X=100 and Y=80 fail here, while X=100 and Y=100 go on to the
                // group check.
                if (varX.variableSize != varY.variableSize)
                {
                    errorMessage = "Rule: When a group variable all variables must be the same selected size\n";
                    errorMessage += "But size('" + varX.variableName +
                        "') != size('" + varY.variableName + "')";
                    return false;
                }

                // Because X already equals Y, matching the group against X alone means all three
                // sizes are equal; for example, X=Y=100 with group 90 fails.
                Variable varXTemp = (Variable)listViewRightX.Items[0].Tag;
                Variable groupVarTemp = (Variable)comboBoxGroup_Column.SelectedItem;

                if (varXTemp.variableSize != groupVarTemp.variableSize)
                {
                    errorMessage = "Rule: When a group variable is selected " +
                        "size(group) = size(var1) or size(var_n).\n";
                    errorMessage += "But variable size('" + varXTemp.variableName +
                        "') != group size('" + groupVarTemp.variableName + "')";
                    return false;
                }
            }

            return true;
        }
    }
}
