/*
 * Builds a modal tabbed settings dialog and lays out its controls from resource entries rather
 * than from designer code. A SettingsSource supplies the editor pages, which are added as tabs and
 * bound to the target object. PropertyReader is pointed at one resource name with Select, and the
 * static Create and Apply helpers then read that name's properties and copy each value that is
 * present onto a new control. Those helpers are internal so that editor pages can build their own
 * controls the same way. OK and Apply first validate, then apply, every page marked in pageLoaded,
 * and notify a Chart target. OK closes the dialog only when that succeeds.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


namespace DravoTec.WinForms.Internal.UI
{
	sealed internal class PropertiesDialog : Form
	{
		private TabControl tabPages;
		private Button okButton;
		private Button cancelButton;
		private Button applyButton;
		private Container components = null;
		/// <summary>
		/// Parallel to pages. An entry is true once the page has been marked by the constructor's
		/// start page or by a tab selection. Only marked pages are validated and applied.
		/// </summary>
		private bool[] pageLoaded;
		private object target;
		private EditorPageBase[] pages;
		private System.Resources.ResourceSet resources;
		private IUIObject uiObject;
		private int currentPage;
		/// <summary>
		/// resources must be stored before InitializeComponent, because that method builds its
		/// PropertyReader from this field. pageIndex must be a valid index into the pages the
		/// source creates, or the pageLoaded write throws.
		/// </summary>
		public PropertiesDialog(object target, IUIObject uiObject, SettingsSource source, System.Resources.ResourceSet resources, int pageIndex)
		{
			this.resources = resources;
			this.InitializeComponent();
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			pages = source.CreatePages(this);
			pageLoaded = new bool[(pages).Length];
			this.target = target;
			this.uiObject = uiObject;
			// Every page becomes a tab and is bound here, whether or not it is marked as loaded.
			foreach (EditorPageBase page in pages)
			{
				tabPages.Controls.Add((Control)page);
				page.Bind(this.target, this.uiObject, this);
			}
			// The page is marked before SelectedIndex is set on the next lines. The
			// SelectedIndexChanged event that setting may raise then finds it already loaded and
			// does not bind it again.
			pageLoaded[pageIndex] = true;
			this.currentPage = pageIndex;
			tabPages.SelectedIndex = this.currentPage;
			FormBorderStyle = FormBorderStyle.FixedDialog;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Each Create call selects its own resource name before reading. The form's own entries
		/// come last, under "$this". Layout is suspended so the controls and form properties are
		/// applied in one pass.
		/// </summary>
		private void InitializeComponent()
		{
			PropertyReader reader = new PropertyReader(resources, typeof(PropertiesDialog));
			this.SuspendLayout();
			okButton = CreateButton(reader, "btnOk");
			cancelButton = CreateButton(reader, "btnCancel");
			applyButton = CreateButton(reader, "btnApply");
			tabPages = CreateTabControl(reader, "tabPages");
			okButton.Click += new EventHandler(this.OnOkClick);
			cancelButton.Click += new EventHandler(this.OnCancelClick);
			applyButton.Click += new EventHandler(this.OnApplyClick);
			tabPages.SelectedIndexChanged += new EventHandler(this.OnSelectedPageChanged);
			ApplyFormProperties(reader, this);
			this.Controls.AddRange( new Control[] { cancelButton, okButton, applyButton, tabPages } );
			MaximizeBox = false;
			ShowInTaskbar = false;
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Returns false without showing anything when owner is not a SettingsSource. Otherwise
		/// returns true only when the dialog closes with OK. Changes made with Apply before a
		/// Cancel stay applied, but the method still returns false.
		/// </summary>
		internal static bool ShowSettings(object owner, object target, IUIObject uiObject, int pageIndex, System.Resources.ResourceSet resources)
		{
			SettingsSource source = owner as SettingsSource;
			if (source == null)
			{
				return false;
			}
			PropertiesDialog dialog = new PropertiesDialog(target, uiObject, source, resources, pageIndex);
			// When owner is not a Control, the cast yields null and the dialog opens without an
			// owner window.
			bool result = (dialog.ShowDialog((owner) as Control) == DialogResult.OK);
			dialog.Dispose();
			return result;
		}
		protected override void OnLoad(EventArgs e)
		{
			// Runs the same check a tab change does, so the tab selected when the form loads is
			// marked and bound if it is not already.
			OnSelectedPageChanged(null, null);
		}
		/// <summary>
		/// Binds a page the first time its tab is selected and marks it, so later visits to that
		/// tab do not bind it again.
		/// </summary>
		private void OnSelectedPageChanged(object sender, EventArgs e)
		{
			int index = tabPages.SelectedIndex;
			if (!pageLoaded[index])
			{
				pageLoaded[index] = true;
				pages[index].Bind(target, uiObject, this);
			}
		}
		/// <summary>
		/// Reads the form-level entries stored under "$this". Any key with no value leaves the
		/// form's current setting unchanged.
		/// </summary>
		internal static void ApplyFormProperties(PropertyReader reader, Form form)
		{
			reader.Select("$this");
			ApplyControlProperties(reader, form);
			object value = reader.GetObject("AutoScaleBaseSize");
			if (value != null)
			{
				// The stored value is a Size and is converted to SizeF before it is used as
				// AutoScaleDimensions.
				form.AutoScaleDimensions = (SizeF)(Size)value;
			}
			value = reader.GetObject("AutoScroll");
			if (value != null)
			{
				form.AutoScroll = (bool)value;
			}
			value = reader.GetObject("AutoScrollMargin");
			if (value != null)
			{
				form.AutoScrollMargin = (Size)value;
			}
			value = reader.GetObject("AutoScrollMinSize");
			if (value != null)
			{
				form.AutoScrollMinSize = (Size)value;
			}
			value = reader.GetObject("BackgroundImage");
			if (value != null)
			{
				form.BackgroundImage = (Image)value;
			}
			value = reader.GetObject("ClientSize");
			if (value != null)
			{
				form.ClientSize = (Size)value;
			}
			value = reader.GetObject("Icon");
			if (value != null)
			{
				form.Icon = (Icon)value;
			}
			value = reader.GetObject("MaximumSize");
			if (value != null)
			{
				form.MaximumSize = (Size)value;
			}
			value = reader.GetObject("MinimumSize");
			if (value != null)
			{
				form.MinimumSize = (Size)value;
			}
			value = reader.GetObject("StartPosition");
			if (value != null)
			{
				form.StartPosition = (FormStartPosition)value;
			}
		}
		/// <summary>
		/// Shared by every Create helper. It reads from whatever name the caller last passed to
		/// reader.Select, so Select must come first.
		/// </summary>
		internal static void ApplyControlProperties(PropertyReader reader, Control control)
		{
			object value = reader.GetObject("Location");
			if (value != null)
			{
				control.Location = (Point)value;
			}
			value = reader.GetObject("Size");
			if (value != null)
			{
				control.Size = (Size)value;
			}
			value = reader.GetObject("TabIndex");
			if (value != null)
			{
				control.TabIndex = (int)value;
			}
			// Unlike Text below, the accessible strings are assigned even when the reader returns
			// null, so a missing entry overwrites any earlier value.
			control.AccessibleDescription = reader.GetString("AccessibleDescription");
			control.AccessibleName = reader.GetString("AccessibleName");
			value = reader.GetString("Text");
			if (value != null)
			{
				control.Text = (string)value;
			}
			value = reader.GetObject("Anchor");
			if (value != null)
			{
				control.Anchor = (AnchorStyles)value;
			}
			value = reader.GetObject("Cursor");
			if (value != null)
			{
				control.Cursor = (Cursor)value;
			}
			value = reader.GetObject("Dock");
			if (value != null)
			{
				control.Dock = (DockStyle)value;
			}
			value = reader.GetObject("Enabled");
			if (value != null)
			{
				control.Enabled = (bool)value;
			}
			value = reader.GetObject("Font");
			if (value != null)
			{
				control.Font = (Font)value;
			}
			value = reader.GetObject("ImeMode");
			if (value != null)
			{
				control.ImeMode = (ImeMode)value;
			}
			value = reader.GetObject("RightToLeft");
			if (value != null)
			{
				control.RightToLeft = (System.Windows.Forms.RightToLeft)value;
			}
			value = reader.GetObject("Visible");
			if (value != null)
			{
				control.Visible = (bool)value;
			}
			control.Name = reader.ControlName;
			// Resource positions and sizes are stored for 96 DPI and are scaled by the screen
			// ratio. For example, at 144 DPI the factor is 144 / 96 = 1.5, so a 100 by 20 control
			// becomes 150 by 30.
			if (ScaleInfoBase.ScreenDpi != 96)
			{
				float factor = (float)(ScaleInfoBase.ScreenDpi / 96d);
				control.Scale(new SizeF(factor, factor));
			}
		}
		/// <summary>
		/// The children are added after the group box's own properties are applied, with layout
		/// suspended around the add.
		/// </summary>
		internal static GroupBox CreateGroupBox(PropertyReader reader, string name, Control[] children)
		{
			GroupBox groupBox = new GroupBox();
			reader.Select(name);
			ApplyControlProperties(reader, groupBox);
			object value = reader.GetObject("BackgroundImage");
			if (value != null)
			{
				groupBox.BackgroundImage = (Image)value;
			}
			groupBox.TabStop = false;
			groupBox.SuspendLayout();
			groupBox.Controls.AddRange(children);
			groupBox.ResumeLayout();
			return groupBox;
		}
		/// <summary>
		/// AutoSize is read before the shared properties, so Size and DPI scaling are applied with
		/// AutoSize already set.
		/// </summary>
		internal static Label CreateLabel(PropertyReader reader, string name)
		{
			Label label = new Label();
			reader.Select(name);
			object value = reader.GetObject("AutoSize");
			if (value != null)
			{
				label.AutoSize = (bool)value;
			}
			ApplyControlProperties(reader, label);
			value = reader.GetObject("Image");
			if (value != null)
			{
				label.Image = (Image)value;
			}
			value = reader.GetObject("ImageAlign");
			if (value != null)
			{
				label.ImageAlign = (ContentAlignment)value;
			}
			value = reader.GetObject("ImageIndex");
			if (value != null)
			{
				label.ImageIndex = (int)value;
			}
			value = reader.GetObject("TextAlign");
			if (value != null)
			{
				label.TextAlign = (ContentAlignment)value;
			}
			return label;
		}
		internal static Button CreateButton(PropertyReader reader, string name)
		{
			Button button = new Button();
			reader.Select(name);
			ApplyControlProperties(reader, button);
			object value = reader.GetObject("BackgroundImage");
			if (value != null)
			{
				button.BackgroundImage = (Image)value;
			}
			value = reader.GetObject("FlatStyle");
			if (value != null)
			{
				button.FlatStyle = (FlatStyle)value;
			}
			value = reader.GetObject("Image");
			if (value != null)
			{
				button.Image = (Image)value;
			}
			value = reader.GetObject("ImageAlign");
			if (value != null)
			{
				button.ImageAlign = (ContentAlignment)value;
			}
			value = reader.GetObject("ImageIndex");
			if (value != null)
			{
				button.ImageIndex = (int)value;
			}
			value = reader.GetObject("TextAlign");
			if (value != null)
			{
				button.TextAlign = (ContentAlignment)value;
			}
			return button;
		}
		/// <summary>
		/// The SelectedIndex read from resources applies only while the control is being built. The
		/// constructor later sets the selected tab from pageIndex.
		/// </summary>
		private static TabControl CreateTabControl(PropertyReader reader, string name)
		{
			TabControl tabControl = new TabControl();
			reader.Select(name);
			ApplyControlProperties(reader, tabControl);
			object value = reader.GetObject("Alignment");
			if (value != null)
			{
				tabControl.Alignment = (TabAlignment)value;
			}
			value = reader.GetObject("Appearance");
			if (value != null)
			{
				tabControl.Appearance = (TabAppearance)value;
			}
			value = reader.GetObject("BackgroundImage");
			if (value != null)
			{
				tabControl.BackgroundImage = (Image)value;
			}
			value = reader.GetObject("ItemSize");
			if (value != null)
			{
				tabControl.ItemSize = (Size)value;
			}
			value = reader.GetObject("Padding");
			if (value != null)
			{
				tabControl.Padding = (Point)value;
			}
			value = reader.GetObject("SelectedIndex");
			if (value != null)
			{
				tabControl.SelectedIndex = (int)value;
			}
			value = reader.GetObject("ShowToolTips");
			if (value != null)
			{
				tabControl.ShowToolTips = (bool)value;
			}
			return tabControl;
		}
		/// <summary>
		/// Shared by the plain and command combo boxes. ItemHeight is converted from logical to
		/// screen units, unlike the other integer properties.
		/// </summary>
		private static void ApplyComboBoxProperties(System.Windows.Forms.ComboBox comboBox, PropertyReader reader, string name)
		{
			reader.Select(name);
			ApplyControlProperties(reader, comboBox);
			object value = reader.GetObject("BackgroundImage");
			if (value != null)
			{
				comboBox.BackgroundImage = (Image)value;
			}
			value = reader.GetObject("IntegralHeight");
			if (value != null)
			{
				comboBox.IntegralHeight = (bool)value;
			}
			value = reader.GetObject("MaxLength");
			if (value != null)
			{
				comboBox.MaxLength = (int)value;
			}
			value = reader.GetObject("ItemHeight");
			if (value != null)
			{
				comboBox.ItemHeight = ScaleInfoBase.LogicalToScreen((int)value);
			}
			value = reader.GetObject("MaxDropDownItems");
			if (value != null)
			{
				comboBox.MaxDropDownItems = (int)value;
			}
			// The drop-down style is forced after the resource values are applied, so no entry can
			// make the box editable.
			comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		}
		internal static ComboBox CreateComboBox(PropertyReader reader, string name)
		{
			ComboBox comboBox = new ComboBox();
			ApplyComboBoxProperties(comboBox, reader, name);
			return comboBox;
		}
		/// <summary>
		/// Items are filled only after the properties are applied. first, last and selected are
		/// passed unchanged to PopulateItems.
		/// </summary>
		internal static CommandComboBox CreateCommandComboBox(PropertyReader reader, string name, CommandCollection commands, int first, int last, int selected)
		{
			CommandComboBox comboBox = new CommandComboBox(commands);
			ApplyComboBoxProperties(comboBox, reader, name);
			comboBox.PopulateItems(first, last, selected);
			return comboBox;
		}
		internal static CommandSelectorControl CreateCommandView(PropertyReader reader, string name, CommandCollection commands, int first, int last)
		{
			CommandSelectorControl view = new CommandSelectorControl(commands, first, last);
			reader.Select(name);
			ApplyControlProperties(reader, view);
			return view;
		}
		/// <summary>
		/// Fills the list from the numbered keys keyPrefix0, keyPrefix1 and so on, stopping at the
		/// first key with no string. For example, if "Mode0" and "Mode1" exist but "Mode2" does
		/// not, the box gets two items. Any later keys after a gap are ignored.
		/// </summary>
		internal static ComboBox CreateResourceComboBox(PropertyReader reader, string name, System.Resources.ResourceSet resources, string keyPrefix)
		{
			ComboBox comboBox = CreateComboBox(reader, name);
			System.Windows.Forms.ComboBox.ObjectCollection items = comboBox.Items;
			System.Text.StringBuilder key = new System.Text.StringBuilder(keyPrefix);
			int prefixLength = keyPrefix.Length;
			for (int index = 0; ; index++)
			{
				// Cutting the builder back to the prefix length removes the previous index before
				// the next one is appended.
				key.Length = prefixLength;
				key.Append(index);
				string text = resources.GetString(key.ToString());
				if (text == null)
				{
					break;
				}
				items.Add(text);
			}
			return comboBox;
		}
		internal static CheckBox CreateCheckBox(PropertyReader reader, string name)
		{
			CheckBox checkBox = new CheckBox();
			reader.Select(name);
			ApplyControlProperties(reader, checkBox);
			object value = reader.GetObject("Appearance");
			if (value != null)
			{
				checkBox.Appearance = (Appearance)value;
			}
			value = reader.GetObject("BackgroundImage");
			if (value != null)
			{
				checkBox.BackgroundImage = (Image)value;
			}
			value = reader.GetObject("CheckAlign");
			if (value != null)
			{
				checkBox.CheckAlign = (ContentAlignment)value;
			}
			value = reader.GetObject("FlatStyle");
			if (value != null)
			{
				checkBox.FlatStyle = (FlatStyle)value;
			}
			value = reader.GetObject("Image");
			if (value != null)
			{
				checkBox.Image = (Image)value;
			}
			value = reader.GetObject("ImageAlign");
			if (value != null)
			{
				checkBox.ImageAlign = (ContentAlignment)value;
			}
			value = reader.GetObject("ImageIndex");
			if (value != null)
			{
				checkBox.ImageIndex = (int)value;
			}
			value = reader.GetObject("TextAlign");
			if (value != null)
			{
				checkBox.TextAlign = (ContentAlignment)value;
			}
			return checkBox;
		}
		internal static RadioButton CreateRadioButton(PropertyReader reader, string name)
		{
			RadioButton radioButton = new RadioButton();
			reader.Select(name);
			ApplyControlProperties(reader, radioButton);
			object value = reader.GetObject("Appearance");
			if (value != null)
			{
				radioButton.Appearance = (Appearance)value;
			}
			value = reader.GetObject("BackgroundImage");
			if (value != null)
			{
				radioButton.BackgroundImage = (Image)value;
			}
			value = reader.GetObject("CheckAlign");
			if (value != null)
			{
				radioButton.CheckAlign = (ContentAlignment)value;
			}
			value = reader.GetObject("FlatStyle");
			if (value != null)
			{
				radioButton.FlatStyle = (FlatStyle)value;
			}
			value = reader.GetObject("Image");
			if (value != null)
			{
				radioButton.Image = (Image)value;
			}
			value = reader.GetObject("ImageAlign");
			if (value != null)
			{
				radioButton.ImageAlign = (ContentAlignment)value;
			}
			value = reader.GetObject("ImageIndex");
			if (value != null)
			{
				radioButton.ImageIndex = (int)value;
			}
			value = reader.GetObject("TextAlign");
			if (value != null)
			{
				radioButton.TextAlign = (ContentAlignment)value;
			}
			return radioButton;
		}
		/// <summary>
		/// As with labels, AutoSize is read before the shared properties so that Size is applied
		/// afterwards.
		/// </summary>
		internal static TextBox CreateTextBox(PropertyReader reader, string name)
		{
			TextBox textBox = new TextBox();
			reader.Select(name);
			object value = reader.GetObject("AutoSize");
			if (value != null)
			{
				textBox.AutoSize = (bool)value;
			}
			ApplyControlProperties(reader, textBox);
			value = reader.GetObject("BackgroundImage");
			if (value != null)
			{
				textBox.BackgroundImage = (Image)value;
			}
			value = reader.GetObject("TextAlign");
			if (value != null)
			{
				textBox.TextAlign = (HorizontalAlignment)value;
			}
			value = reader.GetObject("MaxLength");
			if (value != null)
			{
				textBox.MaxLength = (int)value;
			}
			value = reader.GetObject("Multiline");
			if (value != null)
			{
				textBox.Multiline = (bool)value;
			}
			value = reader.GetObject("PasswordChar");
			if (value != null)
			{
				textBox.PasswordChar = (char)value;
			}
			value = reader.GetObject("ScrollBars");
			if (value != null)
			{
				textBox.ScrollBars = (ScrollBars)value;
			}
			value = reader.GetObject("WordWrap");
			if (value != null)
			{
				textBox.WordWrap = (bool)value;
			}
			return textBox;
		}
		internal static Panel CreatePanel(PropertyReader reader, string name)
		{
			Panel panel = new System.Windows.Forms.Panel();
			reader.Select(name);
			ApplyControlProperties(reader, panel);
			object value = reader.GetObject("AutoScroll");
			if (value != null)
			{
				panel.AutoScroll = (bool)value;
			}
			value = reader.GetObject("AutoScrollMargin");
			if (value != null)
			{
				panel.AutoScrollMargin = (Size)value;
			}
			value = reader.GetObject("AutoScrollMinSize");
			if (value != null)
			{
				panel.AutoScrollMinSize = (Size)value;
			}
			value = reader.GetObject("BackgroundImage");
			if (value != null)
			{
				panel.BackgroundImage = (Image)value;
			}
			return panel;
		}
		internal static NumericUpDown CreateNumericUpDown(PropertyReader reader, string name)
		{
			NumericUpDown upDown = new NumericUpDown();
			reader.Select(name);
			ApplyControlProperties(reader, upDown);
			object value = reader.GetObject("TextAlign");
			if (value != null)
			{
				upDown.TextAlign = (HorizontalAlignment)value;
			}
			value = reader.GetObject("ThousandsSeparator");
			if (value != null)
			{
				upDown.ThousandsSeparator = (bool)value;
			}
			value = reader.GetObject("UpDownAlign");
			if (value != null)
			{
				upDown.UpDownAlign = (System.Windows.Forms.LeftRightAlignment)value;
			}
			return upDown;
		}
		internal static PictureBox CreatePictureBox(PropertyReader reader, string name)
		{
			PictureBox pictureBox = new System.Windows.Forms.PictureBox();
			reader.Select(name);
			ApplyControlProperties(reader, pictureBox);
			object value = reader.GetObject("BackgroundImage");
			if (value != null)
			{
				pictureBox.BackgroundImage = (Image)value;
			}
			value = reader.GetObject("Image");
			if (value != null)
			{
				pictureBox.Image = (System.Drawing.Image)value;
			}
			value = reader.GetObject("SizeMode");
			if (value != null)
			{
				pictureBox.SizeMode = (PictureBoxSizeMode)value;
			}
			// The picture box is always taken out of the tab order, whatever the resources say.
			pictureBox.TabStop = false;
			return pictureBox;
		}
		/// <summary>
		/// Works in two passes so that no page applies anything if any loaded page is invalid. Only
		/// then are the loaded pages applied in tab order. A false result keeps the dialog open
		/// when OK is pressed.
		/// </summary>
		private bool ApplyChanges()
		{
			int count = pages.Length;
			for (int index = 0; index < count; index++)
			{
				if (pageLoaded[index] && !pages[index].IsValid())
				{
					return false;
				}
			}
			for (int index = 0; index < count; index++)
			{
				if (pageLoaded[index])
				{
					pages[index].ApplySettings();
				}
			}
			// For a Chart target, an internal command is raised with uiObject after the pages are
			// applied. If a handler marks it handled, the method returns false, and
			// RaiseChangedByUser is not called.
			DravoTec.WinForms.Chart chart = target as DravoTec.WinForms.Chart;
			if (chart != null)
			{
				CommandUIEventArgs args = new DravoTec.WinForms.CommandUIEventArgs(29696, (IHitTestElement)uiObject);
				chart.OnInternalCommand(args);
				if (args.Handled)
				{
					return false;
				}
				chart.RaiseChangedByUser();
			}
			return true;
		}
		private void OnOkClick(object sender, EventArgs e)
		{
			if (ApplyChanges())
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}
		/// <summary>
		/// The result is ignored, so the dialog stays open whether or not validation passed.
		/// </summary>
		private void OnApplyClick(object sender, EventArgs e)
		{
			ApplyChanges();
		}
		/// <summary>
		/// Close is called without setting DialogResult, so ShowDialog reports Cancel and
		/// ShowSettings returns false.
		/// </summary>
		private void OnCancelClick(object sender, EventArgs e)
		{
			Close();
		}
	}
}
