using System;
using System.Windows.Forms;

namespace LorriRa
{
    /// <summary>
    /// Shared part of the variable-selection dialogs that Worksheet.InvokeVariableSelectionQUI
    /// opens: the list headers, loading the variables, moving them between the lists and the
    /// Options button. SelectedData stays null until OK succeeds; Cancel closes the form and leaves it as it was.
    /// </summary>
    public class SelectionFormBase : Form
    {
        protected string LorriRaName = "";
        protected GUITYPE guiType;
        protected IDataCache dataCache;
        protected ISelectedData selectedData;
        protected bool enableNDs;

        public ISelectedData SelectedData
        {
            get { return selectedData; }
        }

        /// <summary>
        /// Variables with a d_ detect partner when the form is for data with NDs, else every
        /// non-detect column.
        /// </summary>
        protected Variable[] GetListVariables(IDataCache dataCache)
        {
            if (enableNDs)
                return dataCache.GetVariablesWithMatchingDetects();
            return dataCache.GetVariableArrayForListView();
        }

        /// <summary>
        /// Only the left list sorts (by ID); the right lists keep the order items were added in.
        /// </summary>
        protected void AddHeaders(ListView listView, bool autoSort, bool addVarCount)
        {
            listView.HideSelection = false;
            listView.View = View.Details;
            listView.GridLines = false;
            listView.FullRowSelect = true;

            ColumnHeader header;
            if (autoSort)
            {
                int sortColumn = 2;
                // sortColumn counts from one; 2 - 1 = 1 is the ID column.
                listView.ListViewItemSorter = new CompareListViewItems(sortColumn - 1, false);
            }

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
        /// Each item carries its Variable in Tag; the index getters read it back.
        /// </summary>
        protected void AddItemsToListView(ListView listView, Variable[] variableArray)
        {
            for (int i = 0; i < variableArray.Length; i++)
            {
                ListViewItem lvItem = new ListViewItem();
                lvItem.Text = variableArray[i].variableName;
                lvItem.SubItems.Add(variableArray[i].colIndex.ToString());
                lvItem.SubItems.Add(variableArray[i].variableSize.ToString());
                lvItem.Tag = variableArray[i];
                listView.Items.Add(lvItem);
            }
        }

        protected void AddItemsToComboBox(ComboBox comboBox, Variable[] variableArray)
        {
            for (int i = 0; i < variableArray.Length; i++)
                comboBox.Items.Add(variableArray[i]);
        }

        /// <summary>
        /// Moves the items selected in the left list to a right list that takes any number of
        /// variables.
        /// </summary>
        protected void MoveSelected(ListView listViewLeft, ListView listViewRight)
        {
            foreach (ListViewItem item in ToArray(listViewLeft.SelectedItems))
            {
                listViewLeft.Items.Remove(item);
                // A ListViewItem belongs to one ListView at a time, so the list gets a clone.
                listViewRight.Items.Add((ListViewItem)item.Clone());
            }
        }

        /// <summary>
        /// Moves one selected variable to a right list that holds at most one; an earlier choice
        /// goes back to the left list.
        /// </summary>
        protected void MoveSelectedSingle(ListView listViewLeft, ListView listViewRight)
        {
            ListView.SelectedListViewItemCollection items = listViewLeft.SelectedItems;
            if (items.Count == 0)
                return;

            if (items.Count > 1)
            {
                MessageBox.Show("You may only select one variable!", LorriRaName);
                return;
            }

            foreach (ListViewItem item in ToArray(listViewRight.Items))
            {
                listViewRight.Items.Remove(item);
                listViewLeft.Items.Add((ListViewItem)item.Clone());
            }
            MoveSelected(listViewLeft, listViewRight);
        }

        /// <summary>
        /// Moves the items selected in a right list back to the left list.
        /// </summary>
        protected void MoveBack(ListView listViewRight, ListView listViewLeft)
        {
            foreach (ListViewItem item in ToArray(listViewRight.SelectedItems))
            {
                listViewRight.Items.Remove(item);
                listViewLeft.Items.Add((ListViewItem)item.Clone());
            }
        }

        /// <summary>
        /// A copy of the items, so the lists can change while the copy is walked.
        /// </summary>
        private static ListViewItem[] ToArray(System.Collections.ICollection items)
        {
            ListViewItem[] array = new ListViewItem[items.Count];
            items.CopyTo(array, 0);
            return array;
        }

        /// <summary>
        /// Worksheet column indices of a list's variables, in list order.
        /// </summary>
        protected static int[] GetColumnIndices(ListView listView)
        {
            int[] columnIdxArray = new int[listView.Items.Count];
            int index = 0;
            foreach (ListViewItem item in listView.Items)
                columnIdxArray[index++] = ((Variable)item.Tag).colIndex;
            return columnIdxArray;
        }

        /// <summary>
        /// Column index of the group variable chosen in the combo box, -1 for none.
        /// </summary>
        protected static int GetGroupColumnIndex(ComboBox comboBox)
        {
            Variable groupVariable = (Variable)comboBox.SelectedItem;
            return (groupVariable == null ? -1 : groupVariable.colIndex);
        }

        /// <summary>
        /// Jobs without options (GUITYPE.NONE) get no Options button.
        /// </summary>
        protected void SetupOptionsButton(Button btnOptions)
        {
            if (guiType == GUITYPE.NONE)
                btnOptions.Visible = false;
        }

        protected void ShowOptions()
        {
            GUIGenerator.CreateInstance().CreateGUI(guiType);
        }

        protected void SelectFirstItem(ListView listView)
        {
            // Selecting the first item lets >> work without a click.
            if (listView.Items.Count > 0)
                listView.Items[0].Selected = true;
        }
    }
}
