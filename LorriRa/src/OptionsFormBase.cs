namespace LorriRa
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Frame shared by the option dialogs that GUIGenerator opens: a column of fields above OK and
    /// Cancel. Each dialog adds its fields for its guiType in LoadCurrentState, and every Add
    /// method reads the field's key from varValTable right away, so the dialog opens showing the
    /// current settings. OK writes every added key back; Cancel writes none of them.
    /// </summary>
    public partial class OptionsFormBase : Form
    {

        protected VarValTable varValTable;
        protected GUITYPE guiType; // this will help us update varValTable accordingly

        /// <summary>
        /// One entry per key the dialog edits. The function reads the control and returns the
        /// value boxed as the key's prefix names it (b_ bool, d_ double, i_ int, s_ and t_
        /// string), the types the formatters unbox.
        /// </summary>
        private List<KeyValuePair<VAR, Func<object>>> bindings = new List<KeyValuePair<VAR, Func<object>>>();

        /// <summary>
        /// The sample-size dialogs have a CANCELED key that their menu handlers read right after
        /// the dialog: true after Cancel or closing the window, false after OK.
        /// </summary>
        private bool hasCanceledKey;
        private VAR canceledKey;
        private bool buttonPressed;

        /// <summary>
        /// Fractions (confidence coefficients, coverages, proportions, error rates) lie strictly
        /// between 0 and 1; other numbers and counts get wide bounds, as NumericUpDown needs some.
        /// </summary>
        protected const decimal FractionMinimum = 0.001m;
        protected const decimal FractionMaximum = 0.999m;
        protected const decimal NumberLimit = 1000000000m;
        protected const decimal CountMaximum = 1000000m;

        protected OptionsFormBase(VarValTable varValTable, GUITYPE guiType)
        {
            this.InitializeComponent();
            this.varValTable = varValTable;
            this.guiType = guiType;
        }

        protected void SetCanceledKey(VAR key)
        {
            this.hasCanceledKey = true;
            this.canceledKey = key;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel leaves the option keys untouched; only the cancel flag is written.
            this.buttonPressed = true;
            this.StoreCanceled(true);
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The table is written before Close, so the choices are stored before the form goes
            // away.
            this.buttonPressed = true;
            this.UpdateUserSelection();
            this.Close();
        }

        private void OptionsFormBase_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the window without either button counts as Cancel.
            if (!this.buttonPressed)
            {
                this.StoreCanceled(true);
            }
        }

        #region Helpers
        /// <summary>
        /// Reads GUI states/selections and updates varValTable for every key the dialog added.
        /// </summary>
        private void UpdateUserSelection()
        {
            foreach (KeyValuePair<VAR, Func<object>> binding in this.bindings)
            {
                this.varValTable[binding.Key] = binding.Value();
            }
            this.StoreCanceled(false);
        }

        private void StoreCanceled(bool canceled)
        {
            if (this.hasCanceledKey)
            {
                this.varValTable[this.canceledKey] = canceled;
            }
        }

        private void AddRow(Control label, Control field)
        {
            int row = this.tableLayoutPanelFields.RowCount;
            this.tableLayoutPanelFields.RowCount = row + 1;
            this.tableLayoutPanelFields.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            if (label == null)
            {
                this.tableLayoutPanelFields.Controls.Add(field, 0, row);
                this.tableLayoutPanelFields.SetColumnSpan(field, 2);
                // Not every layout engine widens the columns for a control spanning both, so the
                // table is kept at least as wide as the control wants.
                int width = field.PreferredSize.Width + field.Margin.Horizontal;
                if (width > this.tableLayoutPanelFields.MinimumSize.Width)
                {
                    this.tableLayoutPanelFields.MinimumSize = new System.Drawing.Size(width, 0);
                }
            }
            else
            {
                this.tableLayoutPanelFields.Controls.Add(label, 0, row);
                this.tableLayoutPanelFields.Controls.Add(field, 1, row);
            }
        }

        private static Label NewLabel(string text)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            label.Text = text;
            return label;
        }

        private NumericUpDown NewNumericUpDown(string name, VAR key, decimal minimum, decimal maximum)
        {
            bool isInt = key.ToString().StartsWith("i_");
            NumericUpDown numericUpDown = new NumericUpDown();
            numericUpDown.Name = "numericUpDown" + name;
            numericUpDown.Minimum = minimum;
            numericUpDown.Maximum = maximum;
            numericUpDown.DecimalPlaces = isInt ? 0 : 3;
            numericUpDown.Increment = (isInt || maximum > 1) ? 1m : 0.01m;
            numericUpDown.Width = 100;
            numericUpDown.Anchor = AnchorStyles.Left;
            // NumericUpDown throws on a value outside its range, so such a stored value is shown
            // at the nearest bound.
            numericUpDown.Value = Math.Min(maximum, Math.Max(minimum, Convert.ToDecimal(this.varValTable[key])));
            if (isInt)
            {
                this.bindings.Add(new KeyValuePair<VAR, Func<object>>(key, () => (int)numericUpDown.Value));
            }
            else
            {
                this.bindings.Add(new KeyValuePair<VAR, Func<object>>(key, () => (double)numericUpDown.Value));
            }
            return numericUpDown;
        }

        private CheckBox NewCheckBox(string name, string text, VAR key)
        {
            CheckBox checkBox = new CheckBox();
            checkBox.Name = "checkBox" + name;
            checkBox.AutoSize = true;
            checkBox.Anchor = AnchorStyles.Left;
            checkBox.Text = text;
            checkBox.Checked = (bool)this.varValTable[key];
            this.bindings.Add(new KeyValuePair<VAR, Func<object>>(key, () => checkBox.Checked));
            return checkBox;
        }

        private TextBox NewTextBox(string name, VAR key, int width)
        {
            TextBox textBox = new TextBox();
            textBox.Name = "textBox" + name;
            textBox.Width = width;
            textBox.Anchor = AnchorStyles.Left;
            // t_ label keys start as null; TextBox.Text turns that into "" and never returns null,
            // so OK stores a string the box-plot formatter can call ToString() on.
            textBox.Text = (string)this.varValTable[key];
            this.bindings.Add(new KeyValuePair<VAR, Func<object>>(key, () => textBox.Text));
            return textBox;
        }

        protected void AddNumber(string name, string text, VAR key, decimal minimum, decimal maximum)
        {
            this.AddRow(NewLabel(text), this.NewNumericUpDown(name, key, minimum, maximum));
        }

        protected void AddFraction(string name, string text, VAR key)
        {
            this.AddNumber(name, text, key, FractionMinimum, FractionMaximum);
        }

        protected void AddConfCoef(VAR key)
        {
            this.AddFraction("ConfCoef", "Confidence Coefficient", key);
        }

        protected void AddCoverage(VAR key)
        {
            this.AddFraction("Coverage", "Coverage", key);
        }

        protected void AddK(VAR key)
        {
            this.AddNumber("K", "Different or Future K Observations", key, 1, CountMaximum);
        }

        protected void AddNBoot(VAR key)
        {
            this.AddNumber("NBoot", "Number of Bootstrap Operations", key, 1, CountMaximum);
        }

        protected void AddCheckBox(string name, string text, VAR key)
        {
            this.AddRow(null, this.NewCheckBox(name, text, key));
        }

        protected void AddTextBox(string name, string text, VAR key)
        {
            this.AddRow(NewLabel(text), this.NewTextBox(name, key, 220));
        }

        /// <summary>
        /// A group of radio buttons named "radioButton" + name + index. Button i stands for
        /// values[i]; the one equal to the stored value is checked, or otherIndex when none is.
        /// </summary>
        protected void AddChoice(string name, string title, VAR key, string[] texts, object[] values, int otherIndex = 0)
        {
            GroupBox groupBox = new GroupBox();
            groupBox.Name = "groupBox" + name;
            groupBox.Text = title;
            groupBox.AutoSize = true;
            groupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            groupBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            FlowLayoutPanel flowLayoutPanel = new FlowLayoutPanel();
            flowLayoutPanel.AutoSize = true;
            flowLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            flowLayoutPanel.Location = new System.Drawing.Point(6, 16);
            flowLayoutPanel.WrapContents = false;
            flowLayoutPanel.FlowDirection = (string.Concat(texts).Length > 48) ? FlowDirection.TopDown : FlowDirection.LeftToRight;
            groupBox.Controls.Add(flowLayoutPanel);

            int checkedIndex = Array.IndexOf(values, this.varValTable[key]);
            if (checkedIndex < 0)
            {
                checkedIndex = otherIndex;
            }
            RadioButton[] radioButtons = new RadioButton[texts.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                radioButtons[i] = new RadioButton();
                radioButtons[i].Name = "radioButton" + name + i;
                radioButtons[i].AutoSize = true;
                radioButtons[i].Text = texts[i];
                radioButtons[i].Checked = (i == checkedIndex);
                flowLayoutPanel.Controls.Add(radioButtons[i]);
            }
            this.bindings.Add(new KeyValuePair<VAR, Func<object>>(key, () =>
            {
                int index = Array.FindIndex(radioButtons, r => r.Checked);
                return values[index < 0 ? otherIndex : index];
            }));
            this.AddRow(null, groupBox);
        }

        /// <summary>
        /// The 90/95/99% group of ConfLevel_SWForm, used by the goodness-of-fit dialogs. As there,
        /// a stored value other than 0.90 or 0.99 shows as 95% and OK then stores 0.95.
        /// </summary>
        protected void AddConfCoefChoice(VAR key)
        {
            this.AddChoice("ConfCoef", "Select Confidence Coefficient", key,
                new string[] { "99%", "95%", "90%" }, new object[] { 0.99, 0.95, 0.90 }, 1);
        }

        /// <summary>
        /// true means group graphs and false means individual graphs, the meaning of the GRP_FLAG
        /// keys.
        /// </summary>
        protected void AddGraphsChoice(VAR key)
        {
            this.AddChoice("Graphs", "Graphs by Groups", key,
                new string[] { "Individual Graphs", "Group Graphs" }, new object[] { false, true });
        }

        /// <summary>
        /// Codes for nondetects read by the graph formatters: 1 plots the reported values, 2 plots
        /// half of them, and any other code drops them.
        /// </summary>
        protected void AddDL2Choice(VAR key)
        {
            this.AddChoice("DL2", "Display Nondetects", key,
                new string[] { "Use Reported Values", "Use Half of Reported Values (DL/2)", "Do Not Display Nondetects" },
                new object[] { 1, 2, 3 });
        }

        /// <summary>
        /// The four optional horizontal lines of the box plots: draw flag, label and value per
        /// line, named checkBoxLine1, textBoxLabel1, numericUpDownValue1 and so on.
        /// </summary>
        protected void AddLines(VAR[] checkBoxKeys, VAR[] labelKeys, VAR[] valueKeys)
        {
            GroupBox groupBox = new GroupBox();
            groupBox.Name = "groupBoxLines";
            groupBox.Text = "Horizontal Lines";
            groupBox.AutoSize = true;
            groupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            groupBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            TableLayoutPanel tableLayoutPanel = new TableLayoutPanel();
            tableLayoutPanel.AutoSize = true;
            tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel.Location = new System.Drawing.Point(6, 16);
            tableLayoutPanel.ColumnCount = 3;
            tableLayoutPanel.Controls.Add(NewLabel("Display"), 0, 0);
            tableLayoutPanel.Controls.Add(NewLabel("Label"), 1, 0);
            tableLayoutPanel.Controls.Add(NewLabel("Value"), 2, 0);
            for (int i = 0; i < checkBoxKeys.Length; i++)
            {
                string number = (i + 1).ToString();
                tableLayoutPanel.Controls.Add(this.NewCheckBox("Line" + number, "Line " + number, checkBoxKeys[i]), 0, i + 1);
                tableLayoutPanel.Controls.Add(this.NewTextBox("Label" + number, labelKeys[i], 160), 1, i + 1);
                tableLayoutPanel.Controls.Add(this.NewNumericUpDown("Value" + number, valueKeys[i], -NumberLimit, NumberLimit), 2, i + 1);
            }
            groupBox.Controls.Add(tableLayoutPanel);
            this.AddRow(null, groupBox);
        }

        #endregion
    }
}
