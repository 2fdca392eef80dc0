/*
 * Edits one chart axis on a property-dialog tab: gridlines and interlacing, the scale's minimum,
 * maximum and step, label format and decimals, logarithmic scale and label angle. Bind chooses the
 * chart and axis, the controls are built the first time the page becomes visible, and LoadSettings
 * copies the axis into them along with a private clone of the label format. Edits stay in the
 * controls, the working grid color and that clone until ApplySettings writes them to the axis and
 * asks the chart to repaint. Scale text is shown divided by the axis ScaleUnit and parsed back
 * multiplied by it, with a localized "Auto" word standing for an unset value.
 */
namespace DravoTec.WinForms.Internal.UI
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	internal sealed class AxisEditorPage : EditorPageBase
	{
		/// <summary>
		/// Resource set handed to PropertyReader so the controls can be created from their resource
		/// keys.
		/// </summary>
		private System.Resources.ResourceSet resources;
		// local U.I. data
		private Chart chart;
		/// <summary>
		/// Same object as chart, used through IAmbient for localized strings and palette colors.
		/// </summary>
		private IAmbient ambient;
		/// <summary>
		/// Bind falls back to the chart's Y axis when the bound object is not an Axis.
		/// </summary>
		private Axis axis; // current axis
		private System.Windows.Forms.GroupBox groupGridlines;
		private System.Windows.Forms.Label labelTickmark;
		private System.Windows.Forms.Label labelGridColor;
		private System.Windows.Forms.Label labelGridStyle;
		private System.Windows.Forms.Label labelGridWeight;
		private DravoTec.WinForms.CommandSelectorControl comboGridColor;
		private System.Windows.Forms.ComboBox comboTickmark;
		private System.Windows.Forms.ComboBox comboGridStyle;
		private System.Windows.Forms.ComboBox comboGridWeight;
		private System.Windows.Forms.CheckBox checkGridlines;
		private System.Windows.Forms.TextBox textStep;
		private System.Windows.Forms.Label labelStep;
		private System.Windows.Forms.Label labelMin;
		private System.Windows.Forms.TextBox textMin;
		private System.Windows.Forms.Label labelMax;
		private System.Windows.Forms.TextBox textMax;
		private System.Windows.Forms.Label labelDecimals;
		private System.Windows.Forms.NumericUpDown udDecimals;
		private System.Windows.Forms.Label labelFormat;
		private System.Windows.Forms.ComboBox comboFormat;
		private System.Windows.Forms.CheckBox checkInterlaced;
		private System.Windows.Forms.CheckBox check2Levels;
		private System.Windows.Forms.ComboBox comboLabelAngle;
		private System.Windows.Forms.Label labelLabelAngle;
		private System.Windows.Forms.CheckBox checkLog;
		private DravoTec.WinForms.CommandSelectorControl comboInterlacedColor;
		private System.Windows.Forms.GroupBox groupLabels;
		private System.Windows.Forms.Label labelInterlacedColor;
		private System.Windows.Forms.GroupBox groupScale;
		/// <summary>
		/// Translucent highlight (alpha 64 over the system highlight color) drawn behind selected
		/// items in the owner-drawn combos; created once and disposed when the handle is destroyed.
		/// </summary>
		private Brush highlightBrush;
		/// <summary>
		/// Working major-grid color: changed by the color selector, used for the style and weight
		/// previews, and written to the axis only on apply.
		/// </summary>
		private Color gridColor;
		/// <summary>
		/// Working clone of the axis label format; format and decimal changes go here, so the axis
		/// is untouched until ApplySettings copies them over.
		/// </summary>
		private ValueFormat labelsFormat;

		public AxisEditorPage(System.Resources.ResourceSet resources)
		{
			this.resources = resources;
		}

		public override void Bind(object sender, IUIObject uio, PropertiesDialog uid)
		{
			// The sender must be a Chart, or the cast throws.
			chart = (Chart)sender;
			ambient = chart;
			axis = uio as Axis;
			if (axis == null)
			{
				axis = chart.AxisY;
			}
			// The tab caption is the localized name of the axis kind.
			Text = ambient.GetStringFromTable(axis.YAxis ? "YAxis" : "XAxis");
		}

		public override bool IsValid()
		{
			return true;
		}

		protected override void OnVisibleChanged(System.EventArgs ev)
		{
			// The U.I. is only built the first time the page is shown.
			if (Visible && Controls.Count == 0)
			{
				// Controls.Count is the guard, so CreateControls and its LoadSettings run once;
				// later showings keep whatever the user has entered.
				CreateControls();
			}
		}

		protected override void OnHandleDestroyed(System.EventArgs e)
		{
			// Don't dispose until we're sure the controls won't be repainting
			base.OnHandleDestroyed(e);
			if (highlightBrush != null)
			{
				highlightBrush.Dispose();
			}
		}

		private void CreateControls()
		{
			PropertyReader ResManager;
			CommandCollection commands;
			Color color;
			// create brush used in combos
			if (highlightBrush == null)
			{
				highlightBrush = new SolidBrush(Color.FromArgb(64, SystemColors.Highlight.R, SystemColors.Highlight.G, SystemColors.Highlight.B));
			}

			// create sub-views
			ResManager = new PropertyReader(resources, typeof(AxisEditorPage));
			commands = chart.Commands;
			// Layout is suspended while the controls are created and grouped, then resumed at the
			// end without forcing an immediate layout pass.
			SuspendLayout();
			labelTickmark = PropertiesDialog.CreateLabel(ResManager, "lbTickmark");
			labelGridColor = PropertiesDialog.CreateLabel(ResManager, "lbGridColor");
			labelGridStyle = PropertiesDialog.CreateLabel(ResManager, "lbGridStyle");
			labelGridWeight = PropertiesDialog.CreateLabel(ResManager, "lbGridWeight");
			comboTickmark = PropertiesDialog.CreateComboBox(ResManager, "cbTickmark");
			// Both color selectors are built from the chart's command collection and given the
			// current color as an ARGB integer.
			comboGridColor = PropertiesDialog.CreateCommandView(ResManager, "cbGridColor", commands, 19, (color = axis.Grids.Major.Color).ToArgb());
			comboGridStyle = PropertiesDialog.CreateComboBox(ResManager, "cbGridStyle");
			comboGridWeight = PropertiesDialog.CreateComboBox(ResManager, "cbGridWeight");
			checkGridlines = PropertiesDialog.CreateCheckBox(ResManager, "checkGridlines");
			checkInterlaced = PropertiesDialog.CreateCheckBox(ResManager, "checkInterlaced");
			labelInterlacedColor = PropertiesDialog.CreateLabel(ResManager, "lbInterlacedColor");
			comboInterlacedColor = PropertiesDialog.CreateCommandView(ResManager, "cbInterlacedColor", commands, 19, (color = axis.Grids.InterlacedColor).ToArgb());
			// Group boxes receive their child controls when created; only the three groups
			// (gridlines, scale, labels) are added directly to the page.
			groupGridlines = PropertiesDialog.CreateGroupBox(ResManager, "groupGridlines", new System.Windows.Forms.Control[] { checkGridlines, labelTickmark, comboTickmark, labelGridColor, comboGridColor, labelGridStyle, comboGridStyle, labelGridWeight, comboGridWeight, checkInterlaced, labelInterlacedColor, comboInterlacedColor });
			labelStep = PropertiesDialog.CreateLabel(ResManager, "lbStep");
			labelMin = PropertiesDialog.CreateLabel(ResManager, "lbMin");
			labelMax = PropertiesDialog.CreateLabel(ResManager, "lbMax");
			labelFormat = PropertiesDialog.CreateLabel(ResManager, "lbFormat");
			labelDecimals = PropertiesDialog.CreateLabel(ResManager, "lbDecimals");
			textStep = PropertiesDialog.CreateTextBox(ResManager, "textStep");
			textMin = PropertiesDialog.CreateTextBox(ResManager, "textMin");
			textMax = PropertiesDialog.CreateTextBox(ResManager, "textMax");
			udDecimals = PropertiesDialog.CreateNumericUpDown(ResManager, "udDecimals");
			comboFormat = PropertiesDialog.CreateComboBox(ResManager, "cbFormat");
			checkLog = PropertiesDialog.CreateCheckBox(ResManager, "checkLog");
			groupScale = PropertiesDialog.CreateGroupBox(ResManager, "groupScale", new System.Windows.Forms.Control[] { labelStep, textStep, labelMin, textMin, labelMax, textMax, labelDecimals, udDecimals, labelFormat, comboFormat, checkLog });
			check2Levels = PropertiesDialog.CreateCheckBox(ResManager, "check2Levels");
			comboLabelAngle = PropertiesDialog.CreateComboBox(ResManager, "cbLabelAngle");
			labelLabelAngle = PropertiesDialog.CreateLabel(ResManager, "lbLabelAngle");
			groupLabels = PropertiesDialog.CreateGroupBox(ResManager, "groupLabels", new System.Windows.Forms.Control[] { check2Levels, labelLabelAngle, comboLabelAngle });
			// update view
			ChartHelpers.FillWithEnum(comboGridStyle, typeof(DashStyle));
			// The grid-style index is cast straight to DashStyle in ApplySettings and
			// DrawGridStyleItem, so the list must follow the enum's order; dropping the final
			// Custom entry keeps indexes 0 to 4 equal to the enum values.
			comboGridStyle.Items.RemoveAt(comboGridStyle.Items.Count - 1);	// no Custom
			// Widths 1 to 5; the weight is the selected index plus one, so width 3 is index 2.
			ChartHelpers.FillWithRange(comboGridWeight, 1, 5);
			ChartHelpers.FillWithEnum(comboTickmark, typeof(TickMark));
			// Three label-angle entries; ApplySettings maps index 0 to 0°, index 1 to 90° and
			// anything else to 45°.
			ChartHelpers.FillWithTableStrings(comboLabelAngle, (IAmbient)chart, "Label{0}", 3);
			// Owner drawing lets the style and weight combos preview lines in the grid color and
			// lets the text combos show localized names.
			comboGridStyle.DrawMode = DrawMode.OwnerDrawFixed;
			comboGridWeight.DrawMode = DrawMode.OwnerDrawFixed;
			comboFormat.DrawMode = DrawMode.OwnerDrawFixed;
			comboLabelAngle.DrawMode = DrawMode.OwnerDrawFixed;
			comboTickmark.DrawMode = DrawMode.OwnerDrawFixed;
			comboGridStyle.DrawItem += DrawGridStyleItem;
			comboGridWeight.DrawItem += DrawGridWeightItem;
			comboFormat.DrawItem += DrawFormatItem;
			// Subscribed here, but LoadSettings detaches it while selecting the initial format and
			// then reattaches it, which leaves a single handler.
			comboFormat.SelectedIndexChanged += OnFormatChanged;
			comboLabelAngle.DrawItem += DrawLabelAngleItem;
			comboTickmark.DrawItem += DrawTickmarkItem;
			// Grid-color changes update gridColor and invalidate the style and weight previews.
			comboGridColor.AddCommandChanged(OnGridColorChanged);
			checkInterlaced.CheckedChanged += OnInterlacedCheckedChanged;
			udDecimals.ValueChanged += OnDecimalsChanged;
			// add Control's, init, resume
			Controls.AddRange(new System.Windows.Forms.Control[] { groupGridlines, groupScale, groupLabels });
			// Loading must follow the handler wiring above, because LoadSettings' remove/add pair
			// on comboFormat only balances if the handler is already attached.
			LoadSettings();
			ResumeLayout(false);
		}

		/// <summary>
		/// Colors are written only when they differ; the gridline, interlace, stagger, format,
		/// scale, log-base and angle settings follow, and then a single repaint uses the combined
		/// flags.
		/// </summary>
		public override void ApplySettings()
		{
			int commandItem;
			Color commandColor;
			RepaintFlags repaintFlags;
			int labelAngle;
			Color interlacedColor;
			// Check for changes to apply
			if (!gridColor.Equals(axis.Grids.Major.Color))
			{
				axis.Grids.Major.Color = gridColor;
			}
			// A palette pick (id 0 or more) keeps the axis's current interlaced alpha; otherwise
			// OwnerIndex is read as a full ARGB value.
			if ((commandItem = comboInterlacedColor.SelectedId()) >= 0)
			{
				interlacedColor = Color.FromArgb(axis.Grids.InterlacedColor.A, ambient.GetPaletteColor(commandItem));
			}
			else
			{
				interlacedColor = Color.FromArgb(comboInterlacedColor.OwnerIndex());
			}
			commandColor = interlacedColor;
			if (!commandColor.Equals(axis.Grids.InterlacedColor))
			{
				axis.Grids.InterlacedColor = commandColor;
			}
			GridLine cGrid;
			cGrid = axis.Grids.Major;
			// These index-to-enum casts mirror the casts in LoadSettings, so the combo order must
			// match TickMark and DashStyle.
			cGrid.TickMark = (TickMark)comboTickmark.SelectedIndex;
			cGrid.Style = (DashStyle)comboGridStyle.SelectedIndex;
			// Combo index 0 to 4 gives width 1 to 5.
			cGrid.Width = (short)(comboGridWeight.SelectedIndex + 1);
			cGrid.Visible = checkGridlines.Checked;
			axis.Grids.Interlaced = checkInterlaced.Checked;
			axis.Staggered = check2Levels.Checked;
			ValueFormat targetFormat;
			// Only Decimals and Format are copied from the working clone into axis.LabelsFormat.
			targetFormat = axis.LabelsFormat;
			targetFormat.Decimals = labelsFormat.Decimals;
			targetFormat.Format = labelsFormat.Format;
			// These flags are requested on every apply; ApplyScale may add UpdateAxesConstraint
			// when it switches the axis to auto-scale.
			repaintFlags = (RepaintFlags.UpdateChart | RepaintFlags.UpdateData | RepaintFlags.Repaint | RepaintFlags.UpdateLayout);
			repaintFlags |= ApplyScale();
			// Indeterminate is only reachable when LoadSettings found a base other than 0 or 10,
			// and it leaves that base as it is; checked sets 10, unchecked sets 0.
			if (checkLog.CheckState != System.Windows.Forms.CheckState.Indeterminate)
			{
				axis.LogBase = (checkLog.CheckState == System.Windows.Forms.CheckState.Checked) ? 10 : 0;
			}
			// Any index other than 0 and 1 gives 45°.
			switch ((labelAngle = comboLabelAngle.SelectedIndex))
			{
				case 0:
					{
						axis.LabelAngle = 0;
						break;
					}
				case 1:
					{
						axis.LabelAngle = 90;
						break;
					}
				default:
					{
						axis.LabelAngle = 45;
						break;
					}
			}
			// Signal repaint back to Chart
			chart.RepaintFor(repaintFlags);
		}

		private void LoadSettings()
		{
			// loads from the axis into the view
			GridLine major;
			ValueFormat valueFormat;
			int labelAngle;
			bool timeFormats;

			major = axis.Grids.Major;
			gridColor = major.Color;
			comboTickmark.SelectedIndex = (int)major.TickMark;
			comboGridStyle.SelectedIndex = (int)major.Style;
			comboGridWeight.SelectedIndex = major.Width - 1;
			checkGridlines.Checked = major.Visible;
			checkInterlaced.Checked = axis.Grids.Interlaced;
			check2Levels.Checked = axis.Staggered;
			labelsFormat = axis.LabelsFormat.Clone();
			valueFormat = axis.LabelsFormat;
			// Date/time axes list formats 5 to 8 and numeric axes 0 to 4, so for dates the
			// selected index is the format value minus 5; format 7, for example, selects index 2.
			if (timeFormats = (valueFormat.IsDateTime))
			{
				ChartHelpers.FillWithRange(comboFormat, 5, 8);
			}
			else
			{
				ChartHelpers.FillWithRange(comboFormat, 0, 4);
			}
			// Detached so that choosing the initial format does not run ChangeFormat, which would
			// parse the scale boxes before ShowScale has filled them.
			comboFormat.SelectedIndexChanged -= OnFormatChanged;
			comboFormat.SelectedIndex = timeFormats ? (int)valueFormat.Format - 5 : (int)valueFormat.Format;
			ShowScale(); // update the scale
			// Decimals are disabled for date/time formats.
			udDecimals.Enabled = !timeFormats;
			// This must come after ShowScale: if it changes the control's value, OnDecimalsChanged
			// fires and reformats the boxes that were just filled.
			udDecimals.Value = labelsFormat.Decimals;
			checkLog.Enabled = chart.IsChangeAllowed(AllowChanges.LogarithmicScale);
			// LogBase 0 shows unchecked and 10 shows checked; any other base, say 2, shows
			// indeterminate and turns on three-state so the user can keep it.
			checkLog.CheckState = ((axis.LogBase == 0) ? System.Windows.Forms.CheckState.Unchecked : ((axis.LogBase == 10) ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Indeterminate));
			checkLog.ThreeState = (checkLog.CheckState == System.Windows.Forms.CheckState.Indeterminate);
			labelAngle = axis.LabelAngle;
			// Angles 0 and 90 map to their own entries; any other angle, such as 30, selects the
			// 45° entry, which ApplySettings then writes back as 45.
			comboLabelAngle.SelectedIndex = (labelAngle == 90) ? 1 : ((labelAngle == 0) ? 0 : 2);
			// The step, min and max boxes are enabled only when the chart allows that kind of
			// change.
			textStep.Enabled = chart.IsChangeAllowed(AllowChanges.AxisStep);
			bool hasScale;
			hasScale = chart.IsChangeAllowed(AllowChanges.AxisScale);
			textMin.Enabled = hasScale;
			textMax.Enabled = hasScale;
			UpdateInterlacedColorEnabled();
			comboFormat.SelectedIndexChanged += OnFormatChanged;
		}

		/// <summary>
		/// Scale boxes that are empty, "Auto" or unparseable leave the sentinels as set here:
		/// MaxValue for min, -MaxValue for max and 0 for step.
		/// </summary>
		private RepaintFlags ApplyScale()
		{  // apply the entered scale to the axis, return update flag
			double min;
			double max;
			double step;
			// calculate new values based on prior
			min = System.Double.MaxValue;
			max = -System.Double.MaxValue;
			step = 0;
			GetScale(ref min, ref max, ref step);
			// Step stays 0 for both Auto and unparseable text, so in those cases 0 is written to
			// axis.Step.
			if (step != System.Double.MaxValue)
			{
				axis.Step = step;
			}
			// A single missing bound switches the whole axis to auto-scale; the extra flag is
			// returned only when the axis was not auto-scaled already.
			if (min == System.Double.MaxValue || max == -System.Double.MaxValue)
			{
				if (axis.AutoScale)
				{
					return 0;
				}
				axis.AutoScale = true;
				return RepaintFlags.UpdateAxesConstraint;
			}
			else
			{
				axis.Min = min;
				axis.Max = max;
				return 0;
			}
		}

		/// <summary>
		/// Parses the three scale boxes into axis units by multiplying by ScaleUnit: with ScaleUnit
		/// 1000, the text 5 gives 5000. Each box has its own try block, so a bad entry leaves only
		/// its own argument as the caller set it.
		/// </summary>
		private void GetScale(ref double min, ref double max, ref double step)
		{
			// local variables
			String result;
			// begin
			String nullString = ambient.GetStringFromTable("Auto");
			double scaleUnit;
			scaleUnit = axis.ScaleUnit;
			try
			{
				result = this.textStep.Text;
				// "Auto" is matched case-insensitively in the label format's culture.
				if (result.Length == 0 || String.Compare(result, nullString, true, labelsFormat.Culture) == 0)
				{
					step = 0;
				}
				else if (labelsFormat.IsDateTime)
				{
					// Time formats read the step as a TimeSpan in days, so 06:00:00 gives 0.25;
					// date formats read a whole number of days.
					if (labelsFormat.IsTime)
					{
						step = ((System.TimeSpan.Parse(result)).TotalDays) * scaleUnit;
					}
					else
					{
						step = (System.Int32.Parse(result, labelsFormat.Culture)) * scaleUnit;
					}
				}
				else
				{
					step = labelsFormat.Parse(result) * scaleUnit;
				}
			}
			catch (System.FormatException)
			{
			}
			try
			{
				result = this.textMin.Text;
				if (result.Length == 0 || String.Compare(result, nullString, true, labelsFormat.Culture) == 0)
				{}
				else
				{
					// Min and max use the label format's parser even on date/time axes.
					min = labelsFormat.Parse(result) * scaleUnit;
				}
			}
			catch (System.FormatException)
			{
			}
			try
			{
				result = this.textMax.Text;
				if (result.Length == 0 || String.Compare(result, nullString, true, labelsFormat.Culture) == 0)
				{}
				else
				{
					max = labelsFormat.Parse(result) * scaleUnit;
				}
			}
			catch (System.FormatException)
			{
				return;
			}
		}

		private void ShowScale()
		{
			double minV;
			double maxV;
			// An auto-scaled axis passes the sentinels, so both bounds display as "Auto"; the step
			// is shown as stored.
			if (!axis.AutoScale)
			{
				minV = axis.Min;
				maxV = axis.Max;
			}
			else
			{
				minV = System.Double.MaxValue;
				maxV = -System.Double.MaxValue;
			}
			this.SetScaleText(minV, maxV, axis.Step);
		}

		private void SetScaleText(double min, double max, double step)
		{
			if (!labelsFormat.IsDateTime)
			{
				// Numeric steps of 0 or less show "Auto"; otherwise the absolute step is formatted
				// like the labels.
				textStep.Text = FormatScaleValue(System.Math.Abs(step), step <= 0, labelsFormat);
			}
			else
			{
				if (step <= 0)
				{
					// Because isAuto is true, the null format is never used.
					textStep.Text = FormatScaleValue(0, true, null);
				}
				else if (!labelsFormat.IsTime) // date
				{
					// Date steps are whole days, truncated and formatted in the chart's culture.
					textStep.Text = ((int)step).ToString(chart.Culture);
				}
				else
				{
					// Converts days to TimeSpan ticks (24 × 3600 seconds × 10^7 ticks per second),
					// so a step of 0.5 shows as 12:00:00.
					textStep.Text = (new System.TimeSpan((long)(step * 24 * 3600 * 1e7))).ToString();
				}
			}
			// The sentinels from ShowScale or GetScale display as "Auto".
			textMin.Text = FormatScaleValue(min, (min == System.Double.MaxValue), labelsFormat);
			textMax.Text = FormatScaleValue(max, (max == -System.Double.MaxValue), labelsFormat);
		}

		/// <summary>
		/// Parses the boxes with the current format before switching it, then renders them with the
		/// new one, so entered values survive a format change.
		/// </summary>
		private void ChangeFormat(AxisFormat label_format)
		{
			double min;
			double max;
			double step;
			// scale has to be normalized before format reset
			min = System.Double.MaxValue;
			max = -System.Double.MaxValue;
			step = 0;
			GetScale(ref min, ref max, ref step);
			labelsFormat.Format = label_format;
			SetScaleText(min, max, step);
		}

		private void UpdateInterlacedColorEnabled()
		{
			// The interlaced color selector is usable only while interlacing is checked.
			comboInterlacedColor.Enabled = checkInterlaced.Checked;
		}

		private String FormatScaleValue(double value, bool isAuto, ValueFormat valueFormat)
		{
			// Displayed values are divided by ScaleUnit, the inverse of the multiplication in
			// GetScale.
			return ((isAuto == false) ? valueFormat.FormatNumberInternal(value / axis.ScaleUnit) : ambient.GetStringFromTable("Auto"));
		}

		private void DrawItemBackground(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// Disabled combos get the control color, the selected item gets the translucent
			// highlight, and other items get the window color.
			e.Graphics.FillRectangle((((System.Windows.Forms.Control)sender).Enabled ? ((((e.State & System.Windows.Forms.DrawItemState.Selected))) != 0 ? highlightBrush : System.Drawing.SystemBrushes.Window) : System.Drawing.SystemBrushes.Control), e.Bounds);
		}

		private void DrawGridStyleItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			Pen pen;
			int midPoint;
			// begin
			DrawItemBackground(sender, e);
			// Each style entry previews a 2-pixel line in the working grid color, inset 2 pixels
			// from each side and centered vertically.
			pen = new Pen(gridColor, 2);
			pen.DashStyle = (DashStyle)e.Index;
			e.Graphics.DrawLine(pen, e.Bounds.X + 2, midPoint = ((int)((e.Bounds.Y + e.Bounds.Bottom) / 2)), e.Bounds.Right - 2, midPoint);
			pen.Dispose();
		}

		private void DrawGridWeightItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			Pen pen;
			int midPoint;
			// begin
			DrawItemBackground(sender, e);
			// The pen width equals the listed weight, which is the index plus one.
			pen = new Pen(gridColor, e.Index + 1);
			e.Graphics.DrawLine(pen, e.Bounds.X + 2, midPoint = ((int)((e.Bounds.Y + e.Bounds.Bottom) / 2)), e.Bounds.Right - 2, midPoint);
			pen.Dispose();
		}

		private void OnGridColorChanged(object sender, System.EventArgs e)
		{
			int cIndex;
			cIndex = comboGridColor.SelectedId();
			// A palette color keeps the current grid alpha; otherwise OwnerIndex is taken as a
			// full ARGB value, and the previews are then invalidated so they redraw in the new
			// color.
			gridColor = (cIndex >= 0) ? Color.FromArgb((int)gridColor.A, ambient.GetPaletteColor(cIndex)) : Color.FromArgb(comboGridColor.OwnerIndex());
			comboGridWeight.Invalidate();
			comboGridStyle.Invalidate();
		}

		private void DrawFormatItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			StringFormat fmt;
			AxisFormat label_format;
			// begin
			DrawItemBackground(sender, e);
			fmt = new StringFormat();
			fmt.LineAlignment = System.Drawing.StringAlignment.Center;
			int index = e.Index;
			// Items are AxisFormat values whose names serve as keys into the chart's string table.
			label_format = (AxisFormat)comboFormat.Items[index];
			e.Graphics.DrawString(ambient.GetStringFromTable(label_format.ToString()), e.Font, System.Drawing.SystemBrushes.WindowText, e.Bounds, fmt);
		}

		private void DrawLabelAngleItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			StringFormat fmt;
			// begin
			DrawItemBackground(sender, e);
			fmt = new StringFormat();
			fmt.LineAlignment = System.Drawing.StringAlignment.Center;
			// The item text is drawn as stored, with no table lookup.
			e.Graphics.DrawString(this.comboLabelAngle.Items[e.Index].ToString(), e.Font, System.Drawing.SystemBrushes.WindowText, e.Bounds, fmt);
		}

		private void DrawTickmarkItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			StringFormat fmt;
			// begin
			DrawItemBackground(sender, e);
			fmt = new StringFormat();
			fmt.LineAlignment = System.Drawing.StringAlignment.Center;
			// The tickmark item's text is a key into the chart's string table.
			e.Graphics.DrawString(ambient.GetStringFromTable(this.comboTickmark.Items[e.Index].ToString()), e.Font, System.Drawing.SystemBrushes.WindowText, e.Bounds, fmt);
		}

		private void OnInterlacedCheckedChanged(object sender, System.EventArgs e)
		{
			UpdateInterlacedColorEnabled();
		}

		private void OnDecimalsChanged(object sender, System.EventArgs e)
		{
			// Decimals go into the working clone only; ChangeFormat with the unchanged format then
			// reformats the scale boxes.
			labelsFormat.Decimals = (short)(System.Convert.ToInt16(udDecimals.Value, chart.Culture));
			this.ChangeFormat(labelsFormat.Format);
		}

		private void OnFormatChanged(object sender, System.EventArgs e)
		{
			// Items hold AxisFormat values rather than display text; the selected one is passed to
			// ChangeFormat.
			this.ChangeFormat((AxisFormat)comboFormat.Items[comboFormat.SelectedIndex]);
		}
	}
}
