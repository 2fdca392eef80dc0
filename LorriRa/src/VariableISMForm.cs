/*
 * A dialog where the user picks one variable for a required Y slot and, optionally, one for an X
 * slot, from a shared list of available variables. LoadData fills the left list from an IDataCache
 * and keeps that cache, which the OK handler later uses to find detect columns. Moving a variable
 * right first sends any current occupant back to the left list. Moving it back appends it to the
 * left list again. Every item keeps its Variable in Tag, and the column indexes are read from
 * there when OK is pressed. Callers read the result through SelectedData after the form closes. It
 * stays null on Cancel or if OK never passes validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LorriRa
{
	public class VariableISMForm : Form
	{
		private Label labelMeasuredData;
		private Label labelSelectedX;
		private Button btnSelectX;
		private Button btnDeselectX;
		private ListView listViewRightX;
		private Button btnCancel;
		private Button btnOptions;
		private Button btnOK;
		private Button btnSelectY;
		private Button btnDeselectY;
		private Label labelSelectedY;
		private ListView listViewRightY;
		private ListView listViewLeft;
		private Label labelVariables;
		private ErrorProvider errorProvider1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// enableNDs is stored here because LoadData and btnOK_Click both branch on it, so it must
		/// be set before either runs.
		/// </summary>
		public VariableISMForm(string productName, GUITYPE guiType, bool withNDs)
		{
			// standard
			InitializeComponent();

			// enableNDs flag
			this.enableNDs = withNDs;

			// LorriRa Version
			this.LorriRaName = productName;

			this.Text = "Select a Variable(s) to Simulate ISM Samples";

			// save the GUI type selector
			this.guiType = guiType;
			// The ONEVARSTAT GUI type has no options screen to open, so the Options button is
			// hidden for it.
			if (guiType == GUITYPE.ONEVARSTAT)
				this.btnOptions.Visible = false;

			// add headers for all the listviews
			this.AddHeaders(listViewLeft, true, true);
			this.AddHeaders(listViewRightY, false, true);
			this.AddHeaders(listViewRightX, false, true);

		}

		/// <summary>
		/// Null until btnOK_Click passes validation and builds a SelectedData.
		/// </summary>
		public ISelectedData SelectedData
		{
			get { return selectedData; }
		}

		/// <summary>
		/// Works in two steps so the Y slot never holds more than one variable: it empties the slot
		/// back into the left list, then moves the single selected left item in.
		/// </summary>
		private void btnSelectY_Click(object sender, EventArgs e)
		{
			ListView.SelectedListViewItemCollection items =
				this.listViewLeft.SelectedItems;
			// tempY contains the list currently on the listViewRightY box
			ListView.ListViewItemCollection tempY =
				this.listViewRightY.Items;

			// if nothing is selected then return;
			if (items.Count == 0)
				return;

			// allow only one variable, user may change selection
			if (items.Count > 1)
			{
				MessageBox.Show("You may only select one variable!", LorriRaName);
				return;
			}
			// algorithm:
			//	1. move Y left
			//	2. move a new var to right
			// transfer any existing items from the Y vars to the left box
			foreach (ListViewItem item in tempY)
			{
				this.listViewRightY.Items.Remove(item);
				// update the left, but append it to the end so we
				// may keep  user changes
				this.listViewLeft.Items.Add((ListViewItem)item.Clone());
			}
			// transfer the new variable to the right
			foreach (ListViewItem item in items)
			{
				this.listViewLeft.Items.Remove(item);
				// The clone must keep the Variable in Tag, because GetSelectedYColumnIndex casts
				// that Tag back to Variable when OK is pressed.
				this.listViewRightY.Items.Add((ListViewItem)item.Clone());
				break; // do not allow more than 1
			}
		}

		/// <summary>
		/// Returns every selected Y item to the left list. It does nothing when no item is
		/// selected.
		/// </summary>
		private void btnDeselectY_Click(object sender, EventArgs e)
		{
			ListView.SelectedListViewItemCollection items =
				this.listViewRightY.SelectedItems;

			if (items.Count == 0)
				return;

			foreach (ListViewItem item in items)
			{
				this.listViewRightY.Items.Remove(item);
				// update the left, but append it to the end so we
				// may keep  user changes
				this.listViewLeft.Items.Add((ListViewItem)item.Clone());
			}
		}

		/// <summary>
		/// Same two-step swap as btnSelectY_Click, but for the optional X slot.
		/// </summary>
		private void btnSelectX_Click(object sender, EventArgs e)
		{
			ListView.SelectedListViewItemCollection items =
				this.listViewLeft.SelectedItems;
			
			// tempX contains the list currently on the listViewRightX box
			ListView.ListViewItemCollection tempX =
				this.listViewRightX.Items;

			// if nothing is selected then return;
			if (items.Count == 0)
				return;

			// allow only one variable, user may change selection
			if (items.Count > 1)
			{
				MessageBox.Show("You may only select one variable!", LorriRaName);
				return;
			}

			// algorithm:
			//	1. move X left
			//	2. move a new var to right
			// transfer any existing items from the X vars to the left box
			foreach (ListViewItem item in tempX)
			{
				this.listViewRightX.Items.Remove(item);
				// update the left, but append it to the end so we
				// may keep  user changes
				this.listViewLeft.Items.Add((ListViewItem)item.Clone());
			}

			// transfer the new variable to the right
			foreach (ListViewItem item in items)
			{
				this.listViewLeft.Items.Remove(item);
				this.listViewRightX.Items.Add((ListViewItem)item.Clone());
				break; // do not allow more than 1
			}
		}

		private void btnDeselectX_Click(object sender, EventArgs e)
		{
			ListView.SelectedListViewItemCollection items =
				this.listViewRightX.SelectedItems;

			if (items.Count == 0)
				return;

			foreach (ListViewItem item in items)
			{
				this.listViewRightX.Items.Remove(item);
				// update the left, but append it to the end so we
				// may keep  user changes
				this.listViewLeft.Items.Add((ListViewItem)item.Clone());
			}
		}

		/// <summary>
		/// A double-click also selects the row under the mouse, so it acts like pressing &lt;&lt;
		/// for that row.
		/// </summary>
		private void listViewRightX_MouseDoubleClick(object sender,
			System.Windows.Forms.MouseEventArgs e)
		{
			this.btnDeselectX_Click(sender, e);
		}

		private void listViewRightY_MouseDoubleClick(object sender,
			System.Windows.Forms.MouseEventArgs e)
		{
			this.btnDeselectY_Click(sender, e);
		}

		/// <summary>
		/// Opens the options GUI that matches the GUI type passed to the constructor.
		/// </summary>
		private void btnOptions_Click(object sender, EventArgs e)
		{
			// show the graph options form
			GUIGenerator factory = GUIGenerator.CreateInstance();
			factory.CreateGUI(guiType);
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Cache the selected values for later retrieval
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// If validation fails, the form stays open with an error icon and selectedData is left
			// unchanged.
			bool failValidation = false;

			// algorithm:
			//	1. validate
			//	2. determine column number for Y and X
			//	3. if withND flag is on, determine the associated ND column
			//	4. save the selected variables

			// validate 
			if (this.listViewRightY.Items.Count == 0)
			{
				failValidation = true;
				this.errorProvider1.SetError(this.listViewRightY,
					"You must select a discrete data variable!");
			}

			// process if validation passes
			if (!failValidation)
			{
				// get selected column indexes for both y and x.
				int nSelectedYVarColIndex = GetSelectedYColumnIndex();
				// Returns -1 when the X slot is empty, because X is optional.
				int nSelectedXVarColIndex = GetXSelectedColumnIndex();

				// -1 stands for "no detect column" when NDs are disabled.
				int nMatchingSelectedYNDVarColIndex = -1;
				int nMatchingSelectedXNDVarColIndex = -1;

				// get matching ND columns
				if (enableNDs)
				{
					// This needs the dataCache saved by LoadData. The lookups use whatever index
					// was found, which is -1 for an empty X slot.
					nMatchingSelectedYNDVarColIndex =
						this.dataCache.GetMatchingDetectColumnIndex(nSelectedYVarColIndex);

					nMatchingSelectedXNDVarColIndex =
						this.dataCache.GetMatchingDetectColumnIndex(nSelectedXVarColIndex);
				}

				// save these data
				selectedData = new SelectedData(nSelectedYVarColIndex,
					nMatchingSelectedYNDVarColIndex, nSelectedXVarColIndex,
					nMatchingSelectedXNDVarColIndex);

				// close the form
				this.Close();
			}
		}
		/// <summary>
		/// Loads listViewLeft with all the Vars
		/// </summary>
		public void LoadData(IDataCache dataCache)
		{

			// The source of variables depends on enableNDs: the ND source is
			// GetVariablesWithMatchingDetects, and the plain source is
			// GetVariableArrayForListView.
			if (enableNDs)
				this.AddItemsToListViewLeft(dataCache.GetVariablesWithMatchingDetects());
			else
				this.AddItemsToListViewLeft(dataCache.GetVariableArrayForListView());

			// save cache for later retrieval 
			this.dataCache = dataCache;

			// ListView Left Initial selected variable:
			if (listViewLeft.Items.Count > 0)
				listViewLeft.Items[0].Selected = true;
		}

		/// <summary>
		/// Sets up a details-style, full-row list with Name, ID and an optional Count column. The
		/// column order must match the sub-items added in AddItemsToListViewLeft.
		/// </summary>
		private void AddHeaders(ListView listView, bool autoSort, bool addVarCount )
		{
			listView.HideSelection = false;
			listView.View = View.Details;
			listView.GridLines = false;
			listView.FullRowSelect = true;

			if (autoSort)
			{
				// DEFAULT_COLUMN - 1 = 1 is the zero-based position of the ID column, which shows
				// the colIndex.
				int DEFAULT_COLUMN = 2;

				// sort into correct sort order
				listView.ListViewItemSorter = new CompareListViewItems(DEFAULT_COLUMN-1, false);
			}

			ColumnHeader ch;

			ch = new ColumnHeader();
			ch.Text = "Name";
			ch.Width = 95;
			listView.Columns.Add(ch);

			ch = new ColumnHeader();
			ch.Text = "ID";
			ch.Width = 70;
			listView.Columns.Add(ch);

			if (addVarCount)
			{
				ch = new ColumnHeader();
				ch.Text = "Count";
				ch.Width = 55;
				listView.Columns.Add(ch);
			}
		}

		/// <summary>
		/// Each item shows the name, colIndex and variableSize in the same order as the headers,
		/// and keeps the Variable in Tag for later lookups.
		/// </summary>
		private void AddItemsToListViewLeft(Variable[] variableArray)
		{
			for (int c = 0; c < variableArray.Length; c++)
			{
				ListViewItem item = new ListViewItem();
				item.Text = variableArray[c].variableName;
				item.SubItems.Add(variableArray[c].colIndex.ToString());
				item.SubItems.Add(variableArray[c].variableSize.ToString());

				// Save the variable number for later retrieval
				item.Tag = variableArray[c];

				listViewLeft.Items.Add(item);
			}
		}

		/// <summary>
		/// Returns the colIndex of the first Y item. The Y list must not be empty, or indexing the
		/// zero-length array throws; btnOK_Click checks this before calling.
		/// </summary>
		public int GetSelectedYColumnIndex()
		{
			int[] nColumnIndexArray = new int[this.listViewRightY.Items.Count];
			int nListViewIndex = 0;

			foreach (ListViewItem item in this.listViewRightY.Items)
			{
				nColumnIndexArray[nListViewIndex++] = ((Variable)item.Tag).colIndex;
			}

			return nColumnIndexArray[0];
		}

		/// <summary>
		/// Same as GetSelectedYColumnIndex, except that an empty X list returns -1 instead of
		/// failing.
		/// </summary>
		private int GetXSelectedColumnIndex()
		{
			if (this.listViewRightX.Items.Count == 0)
				return -1;

			int[] nColumnIndexArray = new int[this.listViewRightX.Items.Count];
			int nListViewIndex = 0;

			foreach (ListViewItem item in this.listViewRightX.Items)
			{
				nColumnIndexArray[nListViewIndex++] = ((Variable)item.Tag).colIndex;
			}

			return nColumnIndexArray[0];
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns errorProvider1, so disposing it also releases the error provider.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.labelMeasuredData = new System.Windows.Forms.Label();
			this.labelSelectedX = new System.Windows.Forms.Label();
			this.btnSelectX = new System.Windows.Forms.Button();
			this.btnDeselectX = new System.Windows.Forms.Button();
			this.listViewRightX = new System.Windows.Forms.ListView();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOptions = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnSelectY = new System.Windows.Forms.Button();
			this.btnDeselectY = new System.Windows.Forms.Button();
			this.labelSelectedY = new System.Windows.Forms.Label();
			this.listViewRightY = new System.Windows.Forms.ListView();
			this.listViewLeft = new System.Windows.Forms.ListView();
			this.labelVariables = new System.Windows.Forms.Label();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// labelMeasuredData
			// 
			this.labelMeasuredData.AutoSize = true;
			this.labelMeasuredData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelMeasuredData.Location = new System.Drawing.Point(431, 203);
			this.labelMeasuredData.Name = "labelMeasuredData";
			this.labelMeasuredData.Size = new System.Drawing.Size(204, 22);
			this.labelMeasuredData.TabIndex = 75;
			this.labelMeasuredData.Text = "If Available (Optional)";
			// 
			// labelSelectedX
			// 
			this.labelSelectedX.AutoSize = true;
			this.labelSelectedX.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelSelectedX.Location = new System.Drawing.Point(375, 174);
			this.labelSelectedX.Name = "labelSelectedX";
			this.labelSelectedX.Size = new System.Drawing.Size(299, 29);
			this.labelSelectedX.TabIndex = 74;
			this.labelSelectedX.Text = "Merge Existing ISM Data";
			this.labelSelectedX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnSelectX
			// 
			this.btnSelectX.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSelectX.Location = new System.Drawing.Point(290, 231);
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
			this.btnDeselectX.Location = new System.Drawing.Point(290, 293);
			this.btnDeselectX.Name = "btnDeselectX";
			this.btnDeselectX.Size = new System.Drawing.Size(95, 40);
			this.btnDeselectX.TabIndex = 72;
			this.btnDeselectX.Text = "<<";
			this.btnDeselectX.UseVisualStyleBackColor = true;
			this.btnDeselectX.Click += new System.EventHandler(this.btnDeselectX_Click);
			// 
			// listViewRightX
			// 
			this.listViewRightX.Location = new System.Drawing.Point(411, 231);
			this.listViewRightX.Name = "listViewRightX";
			this.listViewRightX.Size = new System.Drawing.Size(244, 102);
			this.listViewRightX.TabIndex = 71;
			this.listViewRightX.UseCompatibleStateImageBehavior = false;
			this.listViewRightX.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewRightX_MouseDoubleClick);
			// 
			// btnCancel
			// 
			this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnCancel.Location = new System.Drawing.Point(560, 365);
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
			this.btnOptions.Location = new System.Drawing.Point(290, 365);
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
			this.btnOK.Location = new System.Drawing.Point(411, 365);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(95, 40);
			this.btnOK.TabIndex = 68;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnSelectY
			// 
			this.btnSelectY.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSelectY.Location = new System.Drawing.Point(290, 54);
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
			this.btnDeselectY.Location = new System.Drawing.Point(290, 116);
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
			this.labelSelectedY.Location = new System.Drawing.Point(393, 19);
			this.labelSelectedY.Name = "labelSelectedY";
			this.labelSelectedY.Size = new System.Drawing.Size(281, 29);
			this.labelSelectedY.TabIndex = 63;
			this.labelSelectedY.Text = "Selected Discrete Data";
			this.labelSelectedY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// listViewRightY
			// 
			this.listViewRightY.Location = new System.Drawing.Point(411, 54);
			this.listViewRightY.Name = "listViewRightY";
			this.listViewRightY.Size = new System.Drawing.Size(244, 102);
			this.listViewRightY.TabIndex = 62;
			this.listViewRightY.UseCompatibleStateImageBehavior = false;
			this.listViewRightY.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewRightY_MouseDoubleClick);
			// 
			// listViewLeft
			// 
			this.listViewLeft.Location = new System.Drawing.Point(18, 54);
			this.listViewLeft.Name = "listViewLeft";
			this.listViewLeft.Size = new System.Drawing.Size(244, 351);
			this.listViewLeft.TabIndex = 61;
			this.listViewLeft.UseCompatibleStateImageBehavior = false;
			// 
			// labelVariables
			// 
			this.labelVariables.AutoSize = true;
			this.labelVariables.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelVariables.Location = new System.Drawing.Point(22, 19);
			this.labelVariables.Name = "labelVariables";
			this.labelVariables.Size = new System.Drawing.Size(237, 29);
			this.labelVariables.TabIndex = 60;
			this.labelVariables.Text = "Available Variables";
			this.labelVariables.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// VariableISMForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(680, 431);
			this.Controls.Add(this.labelMeasuredData);
			this.Controls.Add(this.labelSelectedX);
			this.Controls.Add(this.btnSelectX);
			this.Controls.Add(this.btnDeselectX);
			this.Controls.Add(this.listViewRightX);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOptions);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnSelectY);
			this.Controls.Add(this.btnDeselectY);
			this.Controls.Add(this.labelSelectedY);
			this.Controls.Add(this.listViewRightY);
			this.Controls.Add(this.listViewLeft);
			this.Controls.Add(this.labelVariables);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VariableISMForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "VariableISMForm";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private GUITYPE guiType;
		/// <summary>
		/// Set by LoadData. btnOK_Click reads it only when enableNDs is true.
		/// </summary>
		private IDataCache dataCache;
		private ISelectedData selectedData;
		/// <summary>
		/// Used as the caption of the "only one variable" message boxes.
		/// </summary>
		private string LorriRaName = "";
		private bool enableNDs;
	}
}
