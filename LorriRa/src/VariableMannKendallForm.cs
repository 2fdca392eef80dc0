/*
 * Lets the user pick, for the Mann-Kendall trend test, one required data variable (the X list) and
 * one optional event/time variable (the Y list) from a loaded data set, plus an optional group
 * column. The constructor builds the list columns, and the caller must then run LoadData to fill
 * the left list and the combo box. The >> and << buttons, and double-clicks on the right lists,
 * move items between the lists, so a variable sits in only one list at a time. OK turns the
 * choices into column indexes, with -1 for an empty choice, and exposes them through SelectedData.
 */
using System;
using System.Windows.Forms;

namespace LorriRa
{
    /// <summary>
    /// Form for selecting two numeric variables (Y and X) from a data set after
    /// a data set has been loaded into LorriRa for the Mann-Kendall test for 
    /// trend.
    /// </summary>
    public class VariableMannKendallForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Chosen by the caller; LIGHT hides the Options button, and the value is passed on when
        /// the options window is built.
        /// </summary>
        private GUITYPE guiType;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelEventTime;
        private System.Windows.Forms.Label labelMeasuredData;
        private System.Windows.Forms.Label labelSelectedX;
        private System.Windows.Forms.Button btnSelectX;
        private System.Windows.Forms.Button btnDeselectX;
        private System.Windows.Forms.ListView listViewRightX;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOptions;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxGroup_Column;
        private System.Windows.Forms.Button btnSelectY;
        private System.Windows.Forms.Button btnDeselectY;
        private System.Windows.Forms.Label labelSelectedY;
        private System.Windows.Forms.ListView listViewRightY;
        private System.Windows.Forms.ListView listViewLeft;
        private System.Windows.Forms.Label labelVariables;

        // property to access the selected data from this form
        private ISelectedData selectedData;

        /// <summary>
        /// Kept from LoadData, which fills the lists from the cache before storing it here.
        /// </summary>
        private IDataCache dataCache;
        private System.Windows.Forms.Label label1;
        private ErrorProvider errorProvider1;
        private ErrorProvider errorProvider2;
        private string productName = "";

        public VariableMannKendallForm(string productName, GUITYPE guiType)
        {
            // Must run first: every control field used below is null until the designer code
            // creates it.
            InitializeComponent();
            
            this.productName = productName;
            // Replaces the designer title set inside InitializeComponent.
            this.Text = "Select Trend Event Variables";
            this.guiType = guiType;
            if (guiType == GUITYPE.LIGHT)
                btnOptions.Visible = false;

            // Only the left list gets a sorter, keyed on the ID column; all three lists get Name,
            // ID and Count columns, matching the three cells each item carries.
            AddHeaders(this.listViewLeft, true, true);
            AddHeaders(this.listViewRightY, false, true);
            AddHeaders(this.listViewRightX, false, true);
        }

        /// <summary>
        /// Null until OK succeeds; Cancel leaves whatever an earlier OK stored.
        /// </summary>
        public ISelectedData SelectedData
        {
            get { return selectedData; }
        }

        /// <summary>
        /// Puts exactly one variable into the Y list. An empty selection does nothing, and several
        /// selected items only raise a message. Any variable already in the Y list goes back to the
        /// left list before the new one moves over, so the Y list never holds more than one item.
        /// </summary>
        private void btnSelectY_Click(object sender, System.EventArgs e)
        {
            ListView.SelectedListViewItemCollection lvic = listViewLeft.SelectedItems;
            if (lvic.Count == 0)
                return;

            if (lvic.Count > 1)
            {
                MessageBox.Show("You may only select one variable!", this.ProductName);
                return;
            }
            else
            {
                // move all right list items back to the left listview
                foreach (ListViewItem lvi in listViewRightY.Items)
                {
                    // Items move as clones; each clone keeps the Variable in Tag, which the index
                    // lookups read later.
                    listViewRightY.Items.Remove(lvi);
                    listViewLeft.Items.Add((ListViewItem)lvi.Clone());
                }
                // move selected item to the right list view
                foreach (ListViewItem lvi in lvic)
                {
                    listViewLeft.Items.Remove(lvi);
                    listViewRightY.Items.Add((ListViewItem)lvi.Clone());
                }
            }
        }

        /// <summary>
        /// Sends every selected Y item back to the left list; the Y list's double-click handler
        /// also runs this.
        /// </summary>
        private void btnDeselectY_Click(object sender, System.EventArgs e)
        {
            ListView.SelectedListViewItemCollection lvic = listViewRightY.SelectedItems;
            if (lvic.Count == 0)
                return;

            foreach (ListViewItem lvi in lvic)
            {
                listViewRightY.Items.Remove(lvi);
                listViewLeft.Items.Add((ListViewItem)lvi.Clone());
            }
        }

        /// <summary>
        /// Same rule as the Y selection, for the required data variable: at most one item in the X
        /// list, with the old one returned to the left list first.
        /// </summary>
        private void btnSelectX_Click(object sender, System.EventArgs e)
        {
            ListView.SelectedListViewItemCollection lvic = listViewLeft.SelectedItems;
            if (lvic.Count == 0)
                return;

            if (lvic.Count > 1)
            {
                MessageBox.Show("You may only select one variable!", this.ProductName);
                return;
            }
            else
            {
                // move all right list items back to the left listview
                foreach (ListViewItem lvi in listViewRightX.Items)
                {
                    listViewRightX.Items.Remove(lvi);
                    listViewLeft.Items.Add((ListViewItem)lvi.Clone());
                }
                // move selected item to the right list view
                foreach (ListViewItem lvi in lvic)
                {
                    listViewLeft.Items.Remove(lvi);
                    listViewRightX.Items.Add((ListViewItem)lvi.Clone());
                }
            }
        }

        /// <summary>
        /// Emptying the X list here stops OK from proceeding until another data variable is chosen.
        /// </summary>
        private void btnDeselectX_Click(object sender, System.EventArgs e)
        {
            ListView.SelectedListViewItemCollection lvic = listViewRightX.SelectedItems;
            if (lvic.Count == 0)
                return;

            foreach (ListViewItem lvi in lvic)
            {
                listViewRightX.Items.Remove(lvi);
                listViewLeft.Items.Add((ListViewItem)lvi.Clone());
            }
        }

        /// <summary>
        /// The first click of a double-click selects the item under the pointer, so the deselect
        /// handler finds it in SelectedItems.
        /// </summary>
        private void listViewRightX_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            btnDeselectX_Click(sender, e);
        }

        private void listViewRightY_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            btnDeselectY_Click(sender, e);
        }

        /// <summary>
        /// Only reachable when guiType is not LIGHT, since the constructor hides the button
        /// otherwise.
        /// </summary>
        private void btnOptions_Click(object sender, System.EventArgs e)
        {
            // create the options gui
            GUIGenerator.CreateInstance().CreateGUI((GUITYPE)guiType);
        }

        /// <summary>
        /// Closing a modal dialog does not dispose it, so the current selections are still there the
        /// next time it is shown.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Validates, then builds the result: the X list must not be empty, while an empty Y list
        /// or no group choice each become -1. When the X list is empty, an error icon is set on
        /// that list and the form stays open.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            bool errorsFound = false;

            if (listViewRightX.Items.Count == 0)
            {
                errorsFound = true;
                errorProvider1.SetError(listViewRightX,
                    "You must select a Data variable!");
            }

            if (!errorsFound)
            {
                // SelectedItem is null when nothing is picked in the combo box, giving a group
                // index of -1.
                Variable v = (Variable)comboBoxGroup_Column.SelectedItem;
                int selectedColumnIndex =
                    (v == null ? -1 : v.colIndex);
                int selectedXColumnIndex = GetXSelectedColumnIndex();
                int selectedYColumnIndex = GetSelectedYColumnIndex();
                // Argument order is X column, Y column, group column; for example, data column 3
                // with no event column and no group gives (3, -1, -1).
                selectedData =
                    new SelectedData(selectedXColumnIndex, selectedYColumnIndex,
                    selectedColumnIndex);
                // Closing a modal dialog does not dispose it, so the caller can read SelectedData
                // afterwards and reuse the same instance.
                Close();
            }
        }
        
        /// <summary>
        /// Fills the left list and the group combo box from the cache, appending to whatever they
        /// already hold. It then selects the first variable so the &gt;&gt; buttons work without a
        /// click.
        /// </summary>
        public void LoadData(IDataCache dataCache)
        {
            AddItemsToListViewLeft(dataCache.GetVariableArrayForListView());
            AddItemsToComboBoxGroup_Column(dataCache.GetPossibleGroupVariableArray());
            this.dataCache = dataCache;
            if (listViewLeft.Items.Count > 0)
                listViewLeft.Items[0].Selected = true;
        }

        /// <summary>
        /// Sets detail view with full-row, always-visible selection, and adds Name (95), ID (70)
        /// and, when addVarCount is set, Count (55) columns.
        /// </summary>
        private void AddHeaders(ListView listView, 
            bool autoSort, bool addVarCount)
        {
            listView.HideSelection = false;
            listView.View = View.Details;
            listView.GridLines = false;
            listView.FullRowSelect = true;
            if (autoSort)
            {
                // columnIndex is 2, so the sorter gets 1, the zero-based index of the ID column
                // that holds each variable's column index.
                int columnIndex = 1 + 1; // reference column for sorting
                listView.ListViewItemSorter =
                    new CompareListViewItems(columnIndex - 1, false);
            }
            ColumnHeader header;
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
        /// Each item shows name, column index and size in the Name, ID and Count columns, and keeps
        /// the Variable itself in Tag.
        /// </summary>
        private void AddItemsToListViewLeft(Variable[] variableArray)
        {
            for (int i = 0; i < variableArray.Length; i++)
            {
                ListViewItem lvi = new ListViewItem();
                lvi.Text = variableArray[i].variableName;
                lvi.SubItems.Add(variableArray[i].colIndex.ToString());
                lvi.SubItems.Add(variableArray[i].variableSize.ToString());
                lvi.Tag = variableArray[i];
                listViewLeft.Items.Add(lvi);
            }
        }

        /// <summary>
        /// The combo box holds the Variable objects themselves, so btnOK_Click can cast
        /// SelectedItem back to Variable; the shown text comes from their ToString.
        /// </summary>
        private void AddItemsToComboBoxGroup_Column(Variable[] variableArray)
        {
            for (int i = 0; i < variableArray.Length; i++)
            {
                comboBoxGroup_Column.Items.Add(variableArray[i]);
            }
        }

        /// <summary>
        /// Returns the column index of the first item in the Y list, or -1 when that list is empty;
        /// the select handler keeps the list to one item.
        /// </summary>
        public int GetSelectedYColumnIndex()
        {
            if (listViewRightY.Items.Count == 0)
                return -1;

            int[] selectCol = new int[listViewRightY.Items.Count];
            int i = 0;
            foreach (ListViewItem lvi in listViewRightY.Items)
            {
                selectCol[i++] = ((Variable)lvi.Tag).colIndex;
            }
            return selectCol[0];
        }

        /// <summary>
        /// Same lookup for the X list; btnOK_Click calls it only after checking that the list is
        /// not empty, so it yields a real index there.
        /// </summary>
        private int GetXSelectedColumnIndex()
        {
            if (listViewRightX.Items.Count == 0)
                return -1;

            int[] selectCol = new int[listViewRightX.Items.Count];
            int i = 0;
            foreach (ListViewItem lvi in listViewRightX.Items)
            {
                selectCol[i++] = ((Variable)lvi.Tag).colIndex;
            }
            return selectCol[0];
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns both error providers, which were created with it as their container,
            // so disposing it releases them.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelEventTime = new System.Windows.Forms.Label();
            this.labelMeasuredData = new System.Windows.Forms.Label();
            this.labelSelectedX = new System.Windows.Forms.Label();
            this.btnSelectX = new System.Windows.Forms.Button();
            this.btnDeselectX = new System.Windows.Forms.Button();
            this.listViewRightX = new System.Windows.Forms.ListView();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOptions = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxGroup_Column = new System.Windows.Forms.ComboBox();
            this.btnSelectY = new System.Windows.Forms.Button();
            this.btnDeselectY = new System.Windows.Forms.Button();
            this.labelSelectedY = new System.Windows.Forms.Label();
            this.listViewRightY = new System.Windows.Forms.ListView();
            this.listViewLeft = new System.Windows.Forms.ListView();
            this.labelVariables = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.errorProvider2 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider2)).BeginInit();
            this.SuspendLayout();
            // 
            // labelEventTime
            // 
            this.labelEventTime.AutoSize = true;
            this.labelEventTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelEventTime.Location = new System.Drawing.Point(370, 238);
            this.labelEventTime.Name = "labelEventTime";
            this.labelEventTime.Size = new System.Drawing.Size(275, 22);
            this.labelEventTime.TabIndex = 76;
            this.labelEventTime.Text = "Not Required - Index data will";
            // 
            // labelMeasuredData
            // 
            this.labelMeasuredData.AutoSize = true;
            this.labelMeasuredData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMeasuredData.Location = new System.Drawing.Point(417, 55);
            this.labelMeasuredData.Name = "labelMeasuredData";
            this.labelMeasuredData.Size = new System.Drawing.Size(212, 22);
            this.labelMeasuredData.TabIndex = 75;
            this.labelMeasuredData.Text = "Values/Measured Data";
            // 
            // labelSelectedX
            // 
            this.labelSelectedX.AutoSize = true;
            this.labelSelectedX.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSelectedX.Location = new System.Drawing.Point(413, 17);
            this.labelSelectedX.Name = "labelSelectedX";
            this.labelSelectedX.Size = new System.Drawing.Size(221, 29);
            this.labelSelectedX.TabIndex = 74;
            this.labelSelectedX.Text = "Selected Variable";
            this.labelSelectedX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnSelectX
            // 
            this.btnSelectX.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectX.Location = new System.Drawing.Point(283, 83);
            this.btnSelectX.Name = "btnSelectX";
            this.btnSelectX.Size = new System.Drawing.Size(95, 40);
            this.btnSelectX.TabIndex = 73;
            this.btnSelectX.Text = ">>";
            this.btnSelectX.UseVisualStyleBackColor = true;
            this.btnSelectX.Click += new System.EventHandler(this.btnSelectX_Click);
            // 
            // btnDeselectX
            // 
            this.btnDeselectX.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeselectX.Location = new System.Drawing.Point(283, 145);
            this.btnDeselectX.Name = "btnDeselectX";
            this.btnDeselectX.Size = new System.Drawing.Size(95, 40);
            this.btnDeselectX.TabIndex = 72;
            this.btnDeselectX.Text = "<<";
            this.btnDeselectX.UseVisualStyleBackColor = true;
            this.btnDeselectX.Click += new System.EventHandler(this.btnDeselectX_Click);
            // 
            // listViewRightX
            // 
            this.listViewRightX.Location = new System.Drawing.Point(401, 83);
            this.listViewRightX.Name = "listViewRightX";
            this.listViewRightX.Size = new System.Drawing.Size(244, 102);
            this.listViewRightX.TabIndex = 71;
            this.listViewRightX.UseCompatibleStateImageBehavior = false;
            this.listViewRightX.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewRightX_MouseDoubleClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(550, 488);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(95, 40);
            this.btnCancel.TabIndex = 70;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOptions
            // 
            this.btnOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOptions.Location = new System.Drawing.Point(283, 420);
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Size = new System.Drawing.Size(95, 40);
            this.btnOptions.TabIndex = 69;
            this.btnOptions.Text = "Options";
            this.btnOptions.UseVisualStyleBackColor = true;
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(401, 488);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(95, 40);
            this.btnOK.TabIndex = 68;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(391, 409);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(264, 20);
            this.label2.TabIndex = 67;
            this.label2.Text = "Select Group Column (Optional)";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // comboBoxGroup_Column
            // 
            this.comboBoxGroup_Column.FormattingEnabled = true;
            this.comboBoxGroup_Column.Location = new System.Drawing.Point(401, 432);
            this.comboBoxGroup_Column.Name = "comboBoxGroup_Column";
            this.comboBoxGroup_Column.Size = new System.Drawing.Size(244, 28);
            this.comboBoxGroup_Column.TabIndex = 66;
            // 
            // btnSelectY
            // 
            this.btnSelectY.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectY.Location = new System.Drawing.Point(283, 285);
            this.btnSelectY.Name = "btnSelectY";
            this.btnSelectY.Size = new System.Drawing.Size(95, 40);
            this.btnSelectY.TabIndex = 65;
            this.btnSelectY.Text = ">>";
            this.btnSelectY.UseVisualStyleBackColor = true;
            this.btnSelectY.Click += new System.EventHandler(this.btnSelectY_Click);
            // 
            // btnDeselectY
            // 
            this.btnDeselectY.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeselectY.Location = new System.Drawing.Point(283, 351);
            this.btnDeselectY.Name = "btnDeselectY";
            this.btnDeselectY.Size = new System.Drawing.Size(95, 40);
            this.btnDeselectY.TabIndex = 64;
            this.btnDeselectY.Text = "<<";
            this.btnDeselectY.UseVisualStyleBackColor = true;
            this.btnDeselectY.Click += new System.EventHandler(this.btnDeselectY_Click);
            // 
            // labelSelectedY
            // 
            this.labelSelectedY.AutoSize = true;
            this.labelSelectedY.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSelectedY.Location = new System.Drawing.Point(397, 205);
            this.labelSelectedY.Name = "labelSelectedY";
            this.labelSelectedY.Size = new System.Drawing.Size(252, 29);
            this.labelSelectedY.TabIndex = 63;
            this.labelSelectedY.Text = "Optional Event/Time";
            this.labelSelectedY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // listViewRightY
            // 
            this.listViewRightY.Location = new System.Drawing.Point(401, 285);
            this.listViewRightY.Name = "listViewRightY";
            this.listViewRightY.Size = new System.Drawing.Size(244, 102);
            this.listViewRightY.TabIndex = 62;
            this.listViewRightY.UseCompatibleStateImageBehavior = false;
            this.listViewRightY.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewRightY_MouseDoubleClick);
            // 
            // listViewLeft
            // 
            this.listViewLeft.Location = new System.Drawing.Point(16, 52);
            this.listViewLeft.Name = "listViewLeft";
            this.listViewLeft.Size = new System.Drawing.Size(244, 476);
            this.listViewLeft.TabIndex = 61;
            this.listViewLeft.UseCompatibleStateImageBehavior = false;
            // 
            // labelVariables
            // 
            this.labelVariables.AutoSize = true;
            this.labelVariables.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVariables.Location = new System.Drawing.Point(20, 17);
            this.labelVariables.Name = "labelVariables";
            this.labelVariables.Size = new System.Drawing.Size(237, 29);
            this.labelVariables.TabIndex = 60;
            this.labelVariables.Text = "Available Variables";
            this.labelVariables.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(400, 260);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(246, 22);
            this.label1.TabIndex = 77;
            this.label1.Text = "be generated for graphics.";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // errorProvider2
            // 
            this.errorProvider2.ContainerControl = this;
            // 
            // VariableMannKendallForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(676, 545);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelEventTime);
            this.Controls.Add(this.labelMeasuredData);
            this.Controls.Add(this.labelSelectedX);
            this.Controls.Add(this.btnSelectX);
            this.Controls.Add(this.btnDeselectX);
            this.Controls.Add(this.listViewRightX);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOptions);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBoxGroup_Column);
            this.Controls.Add(this.btnSelectY);
            this.Controls.Add(this.btnDeselectY);
            this.Controls.Add(this.labelSelectedY);
            this.Controls.Add(this.listViewRightY);
            this.Controls.Add(this.listViewLeft);
            this.Controls.Add(this.labelVariables);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VariableMannKendallForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "VariableMannKendallForm";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
