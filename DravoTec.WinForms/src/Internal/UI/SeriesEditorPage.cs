/*
 * Builds and runs the "Series" tab of the chart properties dialog, editing either one series or
 * all series at once. Bind picks the target series and its index, and the controls are built the
 * first time the page becomes visible. LoadSettings then copies the series values into the
 * controls and into pending fields such as gallery, fill mode and colors. The change handlers
 * update only those fields, re-enable dependent controls and repaint the owner-drawn previews.
 * ApplySettings writes everything back to the chart in one pass and then requests a repaint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;
using System.Globalization;
namespace DravoTec.WinForms.Internal.UI
{
	internal sealed class SeriesEditorPage : EditorPageBase
	{
		/// <summary>
		/// Layout and editor controls; they stay null until CreateControls runs on the first
		/// visible change.
		/// </summary>
		private GroupBox borderGroup;
		private GroupBox markerGroup;
		private CheckBox pointLabelsCheck;
		private Label markerShapeLabel;
		private GroupBox fillGroup;
		private Label fillColorLabel;
		private CheckBox useBorderForLinesCheck;
		private Label seriesLabel;
		private ComboBox borderStyleCombo;
		private Label borderWeightLabel;
		private ComboBox borderWeightCombo;
		private Label markerSizeLabel;
		private Label borderStyleLabel;
		private Label borderColorLabel;
		private Label galleryLabel;
		private Label schemeLabel;
		private Label patternLabel;
		private Label alternateColorLabel;
		private Label borderEffectLabel;
		private ComboBox markerShapeCombo;
		private ComboBox patternCombo;
		private ComboBox borderEffectCombo;
		private NumericUpDown markerSizeUpDown;
		private CheckBox borderCheck;
		private RadioButton squareRadio;
		private RadioButton cylinderRadio;
		private RadioButton coneRadio;
		private Label gapWidthLabel;
		private NumericUpDown gapWidthUpDown;
		private GroupBox barGroup;
		private CommandSelectorControl alternateColorSelector;
		private CommandSelectorControl fillColorSelector;
		private CommandSelectorControl borderColorSelector;
		private CommandComboBox galleryCombo;
		private CommandComboBox schemeCombo;
		/// <summary>
		/// Source of control captions and layout, read through PropertyReader when the controls are
		/// built.
		/// </summary>
		private ResourceSet resources;
		private Chart chart;
		private IAmbient ambient;
		/// <summary>
		/// Series whose values fill the controls; when seriesIndex is -1 it is chart.AllSeries.
		/// </summary>
		private SeriesAttributes series;
		/// <summary>
		/// Index of the edited series, or -1 when the page edits all series; -1 disables the
		/// per-series color controls, skips the per-series color writes and skips
		/// RemoveDefaultAttributes.
		/// </summary>
		private int seriesIndex;
		/// <summary>
		/// Translucent selection fill for owner-drawn combo items, created once and disposed when
		/// the handle is destroyed.
		/// </summary>
		private Brush highlightBrush;
		/// <summary>
		/// Pending edits: these fields hold the user's choices until ApplySettings writes them, and
		/// the preview painters read them directly.
		/// </summary>
		private Gallery gallery;
		private bool oneSeries;
		private BarShape barShape;
		/// <summary>
		/// Cached property flags of the pending gallery; RefreshGalleryProperties must run after
		/// gallery changes, before these flags are read.
		/// </summary>
		private GalleryProp galleryProps;
		private FillMode fillMode;
		private Color color;
		private Color alternateColor;
		private Color borderColor;
		private BorderEffect borderEffect;

		public SeriesEditorPage(ResourceSet resources)
		{
			this.resources = resources;
		}

        /// <summary>
        /// Resolves the edit target from the clicked UI object and stores the chart, series and
        /// seriesIndex that CreateControls and ApplySettings rely on, so it must run before the
        /// page is first shown.
        /// </summary>
        public override void Bind(object target, IUIObject uiObject, PropertiesDialog dialog)
		{
			this.chart = (Chart)target;
			this.ambient = this.chart;
			this.Text = ambient.GetStringFromTable("Series");
			SeriesPointUIObject point = uiObject as SeriesPointUIObject;
			if (point != null)
				{
					// Without multi flags, a fresh SeriesAttributes wrapper is built for the
					// index; ApplySettings still writes to chart.Series[seriesIndex], not to this
					// wrapper.
					this.series = chart.HasMultiFlags() ? chart.Series[point.SeriesIndex()] : new SeriesAttributes(chart, point.SeriesIndex());
					this.seriesIndex = point.SeriesIndex();
				}
				else
				{
					SeriesAttributes attributes = uiObject as SeriesAttributes;
					if (attributes != null)
						{
							this.series = attributes;
							this.seriesIndex = attributes.Series;
						}
						else
							{
								// Neither a point nor a series was clicked, so the page edits
								// AllSeries and marks that with index -1.
								this.series = chart.AllSeries;
								this.seriesIndex = -1;
							}
				}
		}

		public override bool IsValid()
		{
			return true;
		}

		/// <summary>
		/// Builds the controls lazily on first display; the Count check keeps later visibility
		/// changes from building them a second time.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs ev)
		{
			if ((Visible) && (this.Controls.Count == 0))
				CreateControls();
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			base.OnHandleDestroyed(e);

			if (this.highlightBrush != null)
				this.highlightBrush.Dispose();
		}

		/// <summary>
		/// Creates, groups and wires every control, then loads the current values. Captions and
		/// layout come from the resource reader under the given keys.
		/// </summary>
		private void CreateControls()
		{
            if (this.highlightBrush == null)
                this.highlightBrush = new SolidBrush(Color.FromArgb(0x40, SystemColors.Highlight.R, SystemColors.Highlight.G, SystemColors.Highlight.B));

            this.SuspendLayout();
            var reader = new PropertyReader(this.resources, typeof(SeriesEditorPage));
            var commands = this.chart.Commands;

            this.borderColorLabel        = PropertiesDialog.CreateLabel(reader, "lbBorderColor");
            this.useBorderForLinesCheck  = PropertiesDialog.CreateCheckBox(reader, "checkUseBorderForLines");
            this.fillColorLabel          = PropertiesDialog.CreateLabel(reader, "lbFillColor");
            // The color selectors start from the series color's ARGB value, which
            // OnFillColorChanged reads back through OwnerIndex when no palette entry is picked.
            this.fillColorSelector       = PropertiesDialog.CreateCommandView(reader, "cbFillColor", commands, 0x13, this.series.Color.ToArgb());
            this.pointLabelsCheck        = PropertiesDialog.CreateCheckBox(reader, "checkPointLabels");
            this.markerSizeUpDown        = PropertiesDialog.CreateNumericUpDown(reader, "udMarkerSize");
            this.markerSizeLabel         = PropertiesDialog.CreateLabel(reader, "lbMarkerSize");
            this.markerShapeCombo        = PropertiesDialog.CreateComboBox(reader, "cbMarkerShape");
            this.markerShapeLabel        = PropertiesDialog.CreateLabel(reader, "lbMarkerShape");
            this.galleryLabel            = PropertiesDialog.CreateLabel(reader, "lbGallery");
            this.galleryCombo            = PropertiesDialog.CreateCommandComboBox(reader, "cbGallery", commands, 0x1b, 0x29, -1);
            this.borderStyleCombo        = PropertiesDialog.CreateComboBox(reader, "cbBorderStyle");
            this.borderColorSelector     = PropertiesDialog.CreateCommandView(reader, "cbBorderColor", commands, 0x13, this.series.Border.Color.ToArgb());
            this.borderWeightLabel       = PropertiesDialog.CreateLabel(reader, "lbBorderWeight");
            this.borderStyleLabel        = PropertiesDialog.CreateLabel(reader, "lbBorderStyle");
            this.borderWeightCombo       = PropertiesDialog.CreateComboBox(reader, "cbBorderWeight");
            this.seriesLabel             = PropertiesDialog.CreateLabel(reader, "lbSeries");
            this.borderEffectLabel       = PropertiesDialog.CreateLabel(reader, "lbBorderEffect");
            this.borderEffectCombo       = PropertiesDialog.CreateComboBox(reader, "cbBorderEffect");
            this.schemeLabel             = PropertiesDialog.CreateLabel(reader, "lbScheme");
            this.schemeCombo             = PropertiesDialog.CreateCommandComboBox(reader, "cbScheme", commands, -1, 0x44, -1);
            this.patternLabel            = PropertiesDialog.CreateLabel(reader, "lbPattern");
            this.patternCombo            = PropertiesDialog.CreateComboBox(reader, "cbPattern");
            this.alternateColorLabel     = PropertiesDialog.CreateLabel(reader, "lbAlternateColor");
            this.alternateColorSelector  = PropertiesDialog.CreateCommandView(reader, "cbAlternateColor", commands, 0x13, this.series.AlternateColor.ToArgb());
            this.borderCheck             = PropertiesDialog.CreateCheckBox(reader, "checkBorder");
            this.gapWidthLabel           = PropertiesDialog.CreateLabel(reader, "lbGapWidth");
            this.gapWidthUpDown          = PropertiesDialog.CreateNumericUpDown(reader, "udGapWidth");
            this.squareRadio             = PropertiesDialog.CreateRadioButton(reader, "radioSquare");
            this.cylinderRadio           = PropertiesDialog.CreateRadioButton(reader, "radioCylinder");
            this.coneRadio               = PropertiesDialog.CreateRadioButton(reader, "radioCone");
            this.markerSizeUpDown.Minimum = 1;
            this.gapWidthUpDown.Increment = 10;
            this.fillGroup    = PropertiesDialog.CreateGroupBox(reader, "groupFill", new Control[] { fillColorLabel, this.fillColorSelector, this.schemeLabel, this.schemeCombo, this.patternLabel, this.patternCombo, this.alternateColorLabel, this.alternateColorSelector });
            this.markerGroup  = PropertiesDialog.CreateGroupBox(reader, "groupMarker", new Control[] { this.markerSizeUpDown, this.markerSizeLabel, this.markerShapeCombo, markerShapeLabel, useBorderForLinesCheck });
            this.barGroup     = PropertiesDialog.CreateGroupBox(reader, "groupBar", new Control[] { this.gapWidthLabel, this.gapWidthUpDown, this.squareRadio, this.cylinderRadio, this.coneRadio });
            this.borderGroup  = PropertiesDialog.CreateGroupBox(reader, "groupBorder", new Control[] { this.borderStyleCombo, this.borderColorSelector, this.borderWeightLabel, this.borderStyleLabel, this.borderColorLabel, this.borderWeightCombo, this.borderEffectLabel, this.borderEffectCombo, this.borderCheck });
            ChartHelpers.FillWithEnum(this.markerShapeCombo, typeof(MarkerShape));
            ChartHelpers.FillWithEnum(this.patternCombo, typeof(HatchStyle));
            ChartHelpers.FillWithEnum(this.borderStyleCombo, typeof(DashStyle));
            // Drops the last entry added, so each remaining index casts straight to a DashStyle in
            // ApplySettings and in OnDrawBorderStyleItem.
            this.borderStyleCombo.Items.RemoveAt(this.borderStyleCombo.Items.Count - 1);
            // Item index plus one is the weight in ApplySettings and LoadSettings, for example
            // index 2 maps to width 3.
            ChartHelpers.FillWithRange(this.borderWeightCombo, 1, 5);
            ChartHelpers.FillWithEnum(this.borderEffectCombo, typeof(BorderEffect));
            this.markerShapeCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.patternCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.borderStyleCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.borderWeightCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.borderEffectCombo.DrawMode = DrawMode.OwnerDrawFixed;
            this.markerShapeCombo.DrawItem += new DrawItemEventHandler(this.OnDrawMarkerShapeItem);
            this.patternCombo.DrawItem += new DrawItemEventHandler(this.OnDrawPatternItem);
            this.borderStyleCombo.DrawItem += new DrawItemEventHandler(this.OnDrawBorderStyleItem);
            this.borderWeightCombo.DrawItem += new DrawItemEventHandler(this.OnDrawBorderWeightItem);
            this.borderEffectCombo.DrawItem += new DrawItemEventHandler(this.OnDrawBorderEffectItem);
            // SelectionChangeCommitted fires only on user picks, so the SelectedIndex assignments
            // in LoadSettings do not reach these handlers.
            this.borderEffectCombo.SelectionChangeCommitted += new EventHandler(this.OnBorderEffectChanged);
            this.schemeCombo.SelectionChangeCommitted += new EventHandler(this.OnSchemeChanged);
            this.galleryCombo.SelectionChangeCommitted += new EventHandler(this.OnGalleryChanged);
            this.alternateColorSelector.AddCommandChanged(new EventHandler(this.OnAlternateColorChanged));
            this.fillColorSelector.AddCommandChanged(new EventHandler(this.OnFillColorChanged));
            this.borderColorSelector.AddCommandChanged(new EventHandler(this.OnBorderColorChanged));
            // Attached before LoadSettings, so the Checked assignment during loading runs
            // UpdateBorderControls; galleryProps is already refreshed by then.
            this.borderCheck.CheckedChanged += new EventHandler(this.OnBorderCheckedChanged);
            this.Controls.AddRange(new Control[] {
				pointLabelsCheck,
				markerGroup,
				barGroup,
				borderGroup,
				fillGroup,
				seriesLabel,
				galleryLabel,
				galleryCombo
			});
			LoadSettings();
            // Attached only after loading, so the Checked assignment in LoadSettings does not run
            // UpdateGalleryState before the other values are in place.
            this.useBorderForLinesCheck.CheckedChanged += new EventHandler(this.OnUseBorderForLinesChanged);

            this.ResumeLayout(false);
		}

		/// <summary>
		/// Writes the pending values and control states back to the chart. The gallery changes
		/// first, so the pen rules below use the newly chosen gallery's properties.
		/// </summary>
		public override void ApplySettings()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			SeriesAttributes target;
			// A single series is re-read from the chart's collection, so edits land on the live
			// series even when Bind built a separate wrapper.
			if (this.seriesIndex >= 0)
				target = this.chart.Series[this.seriesIndex];
			else
				target = this.series;
			if (target.Gallery != this.gallery)
				this.chart.ChangeGallery(this.seriesIndex, (int)this.gallery);
			// Fill and alternate colors are written only for a single series; for all series their
			// selectors are disabled and their values are left unchanged.
			if (this.seriesIndex >= 0)
			{
				if (target.Color != this.color)
					target.Color = this.color;
				if (target.AlternateColor != this.alternateColor)
					target.AlternateColor = this.alternateColor;
			}
			int shape = this.markerShapeCombo.SelectedIndex;
			if (shape >= 0)
				target.MarkerShape = (MarkerShape)shape;
			target.FillMode = this.fillMode;
			HatchStyle pattern = (HatchStyle)this.patternCombo.SelectedIndex;
			if (target.Pattern != pattern)
				target.Pattern = pattern;
			this.RefreshGalleryProperties();
			// For galleries that need a pen, the weight and style combos set the Line; the Border
			// gets them too only when the lines use the border or the gallery needs no pen, for
			// example a line gallery with the box cleared updates only the Line.
			bool needPen = !((galleryProps & GalleryProp.NeedPen) == (GalleryProp)0);
			if (needPen)
			{
				target.Line.Width = (short)(this.borderWeightCombo.SelectedIndex + 1);
				target.Line.Style = (DashStyle)this.borderStyleCombo.SelectedIndex;
			}
			if (!needPen || this.useBorderForLinesCheck.Checked)
			{
				target.Border.Width = (short)(this.borderWeightCombo.SelectedIndex + 1);
				target.Border.Style = (DashStyle)this.borderStyleCombo.SelectedIndex;
			}
			if (target.Border.Color != this.borderColor)
				target.Border.Color = this.borderColor;
			target.Border.Effect = this.borderEffect;
			target.Border.Visible = this.borderCheck.Checked;
			target.Border.UseForLines = this.useBorderForLinesCheck.Checked;
			target.PointLabels.Visible = this.pointLabelsCheck.Checked;
			target.MarkerSize = Convert.ToInt16(this.markerSizeUpDown.Value, culture);
			// The control shows gap width as 100 minus Volume, for example a gap of 30 stores
			// Volume 70.
			target.Volume = (short)(100 - Convert.ToInt16(this.gapWidthUpDown.Value, culture));
			// Any state other than square or cylinder, including no radio checked, stores Cone.
			if (this.squareRadio.Checked)
				target.BarShape = BarShape.Square;
			else
				if (this.cylinderRadio.Checked)
					target.BarShape = BarShape.Cylinder;
				else
					target.BarShape = BarShape.Cone;
			// Only a single series is pruned of values it shares with AllSeries.
			if (this.seriesIndex != -1)
				this.RemoveDefaultAttributes(target);
			this.chart.RepaintFor((RepaintFlags)0x1F0020);
		}

		/// <summary>
		/// For each attribute code from BarShape up to the highest value, the series' own value is
		/// removed when AllSeries also holds a value and both are equal. The loop bound is the enum
		/// member count minus one, so it steps through consecutive integers and does not read the
		/// enum's actual values.
		/// </summary>
		private void RemoveDefaultAttributes(SeriesAttributes target)
		{
			AttributeCode code, last = (AttributeCode)(Enum.GetValues(typeof(AttributeCode)).Length - 1);
			SeriesAttributes allSeries = this.chart.AllSeries;
			for(code = AttributeCode.BarShape; code <= last; ++code)
			{
				object common = allSeries.GetAttribute(code, false);
				object own = target.GetAttribute(code, false);
				if((common != null) && (own != null) && common.Equals(own))
					target.RemoveAttribute(code);
			}
			// Also clears the chart-level DelayedMultiMask attribute after pruning.
			this.chart.RemoveAttribute(AttributeCode.DelayedMultiMask);
		}

		/// <summary>
		/// Copies the edited series into the pending fields and controls, then applies the enable
		/// and visibility rules through UpdateGalleryState, UpdateFillControls and
		/// UpdateBorderControls.
		/// </summary>
		private void LoadSettings()
		{
			if (this.seriesIndex >= 0)
				this.seriesLabel.Text = this.series.ToString();
			else
				this.seriesLabel.Text = this.ambient.GetStringFromTable("AllSeries");

			this.fillMode = this.series.FillMode;
			this.color = this.series.Color;
			// An empty series color is replaced by the first default series color, so the previews
			// and the later write use a real color.
			if (this.color.IsEmpty)
				this.color = this.ambient.GetDefaultSeriesColor(0);

			this.alternateColor = this.series.AlternateColor;
			this.gallery = this.series.Gallery;
			this.RefreshGalleryProperties();
			bool needPen = !((galleryProps & GalleryProp.NeedPen) == (GalleryProp)0);

			this.useBorderForLinesCheck.Checked = this.series.Border.UseForLines;

			// Mirrors the write rule in ApplySettings: when a pen is needed and the lines keep
			// their own style, the combos show Line width and style, otherwise Border width and
			// style.
			if (needPen && !this.series.Border.UseForLines)
			{
				this.borderWeightCombo.SelectedIndex = this.series.Line.Width - 1;
				this.borderStyleCombo.SelectedIndex = (int)this.series.Line.Style;
			}
			else
			{
				this.borderWeightCombo.SelectedIndex = this.series.Border.Width - 1;
				this.borderStyleCombo.SelectedIndex = (int)this.series.Border.Style;
			}

			this.borderEffect = this.series.Border.Effect;
			this.borderColor = this.series.Border.Color;
			this.borderCheck.Checked = this.series.Border.Visible;
			this.schemeCombo.SelectedIndex = (int)this.fillMode;
			this.patternCombo.SelectedIndex = (int)(this.series.Pattern);
			this.borderEffectCombo.SelectedIndex = (int)this.borderEffect;

			// Gallery combo items are ints: built-in galleries 1 to 20 map to items 41 to 60
			// (gallery 3 gives 43), and other galleries use their command index. OnGalleryChanged
			// reverses this mapping.
			int galleryIndex;
			if ((int)this.gallery > 20)
			{
				ICommandCollection commands = this.chart.Commands;
				galleryIndex = commands.GetCommandIndexFromID((int)this.gallery);
			}
			else
				galleryIndex = (int)this.gallery - 1 + 41;
			this.galleryCombo.SelectedIndex = this.galleryCombo.Items.IndexOf(galleryIndex);

            this.pointLabelsCheck.Checked = this.series.PointLabels.Visible;
			int shape = (int)(this.series.MarkerShape);
			if (shape >= 0)
				this.markerShapeCombo.SelectedIndex = shape;

			// NumericUpDown rejects a Value outside Minimum and Maximum, so the range is widened
			// to the stored size first, for example a size of 0 lowers Minimum from 1 to 0.
			int markerSize = this.series.MarkerSize;
			if (markerSize < this.markerSizeUpDown.Minimum)
				this.markerSizeUpDown.Minimum = markerSize;
			else
				if (markerSize > this.markerSizeUpDown.Maximum)
					this.markerSizeUpDown.Maximum = markerSize;
			this.markerSizeUpDown.Value = markerSize;
			this.gapWidthUpDown.Value = (100 - this.series.Volume);
			this.barShape = this.series.BarShape;

			// Any bar shape other than Square or Cone checks the cylinder radio.
			if (this.barShape == BarShape.Square)
				this.squareRadio.Checked = true;
			else
				if (this.barShape != BarShape.Cone)
					this.cylinderRadio.Checked = true;
				else
					this.coneRadio.Checked = true;

			int allowChanges = 8;

			// Editing all series checks a different change permission than a single series before
			// the gallery combo is enabled.
			if (this.seriesIndex == -1)
					allowChanges = 4;

			this.galleryCombo.Enabled = this.chart.IsChangeAllowed((AllowChanges)allowChanges);
			this.UpdateGalleryState();
			this.UpdateFillControls();
			this.UpdateBorderControls();
		}

		/// <summary>
		/// Reloads the gallery flags and shows the marker group or the bar group, never both; the
		/// bar group appears only for cylinder galleries without markers. Galleries that need a pen
		/// disable the border checkbox and title the group Line until the border is used for lines.
		/// </summary>
		private void UpdateGalleryState()
		{
			this.RefreshGalleryProperties();
			this.oneSeries = !((galleryProps & GalleryProp.OneSeries) == (GalleryProp)0);
			bool hasMarker = !((galleryProps & GalleryProp.Marker) == (GalleryProp)0);
			bool cylinder = !((galleryProps & GalleryProp.Cylinder) == (GalleryProp)0);
			bool needPen = !((galleryProps & GalleryProp.NeedPen) == (GalleryProp)0);
			this.markerGroup.Visible = hasMarker;
			this.barGroup.Visible = hasMarker ? false : cylinder;
			this.useBorderForLinesCheck.Visible = needPen;

			if (needPen)
			{
				this.borderCheck.Enabled = false;
				this.borderGroup.Text = this.ambient.GetStringFromTable((this.useBorderForLinesCheck.Checked) ? ("Border") : ("Line"));
			}
			else
			{
				this.borderCheck.Enabled = true;
				this.borderGroup.Text = this.ambient.GetStringFromTable("Border");
			}
			this.UpdateBorderControls();
		}

		/// <summary>
		/// Galleries up to 20 are resolved through AllSeries by their own value; higher values are
		/// looked up in the chart extensions, which also return the index passed to GetProperties.
		/// </summary>
		private void RefreshGalleryProperties()
		{
			IGalleryType galleryType;
			int galleryIndex;

			if ((int)(this.gallery) <= 20)
			{
				IGalleryTypeEx galleryTypeEx;
				this.chart.AllSeries.ResolveGalleryType(this.gallery, out galleryType, out galleryTypeEx);
				galleryIndex = (int)this.gallery;
			}
			else
				galleryType = this.chart.Extensions.FindGalleryType((int)this.gallery, out galleryIndex);
			this.galleryProps = galleryType.GetProperties(galleryIndex);
		}

		/// <summary>
		/// Color and pattern controls are enabled only for a single series in a gallery without the
		/// OneSeries flag, and then by fill mode: Gradient enables fill and alternate color,
		/// Pattern enables all three, and Monochrome enables only the pattern.
		/// </summary>
		private void UpdateFillControls()
		{
			this.fillColorSelector.Enabled = this.seriesIndex >= 0 && this.fillMode != FillMode.Monochrome && this.oneSeries == false;
			this.alternateColorSelector.Enabled = this.seriesIndex >= 0 && (this.fillMode == FillMode.Pattern || this.fillMode == FillMode.Gradient) && this.oneSeries == false;
			this.patternCombo.Enabled = this.seriesIndex >= 0 && (this.fillMode == FillMode.Monochrome || this.fillMode == FillMode.Pattern) && this.oneSeries == false;
		}

		/// <summary>
		/// linesOnly is true when the gallery needs a pen and the border is not used for lines;
		/// effect and color then stay disabled. The color also needs the None effect, because any
		/// other effect derives the preview color from the fill color instead.
		/// </summary>
		private void UpdateBorderControls()
		{
			bool borderVisible = this.borderCheck.Checked;
			bool linesOnly = (!((galleryProps & GalleryProp.NeedPen) == (GalleryProp)0)) ? !this.useBorderForLinesCheck.Checked : false;

			this.borderEffectCombo.Enabled = borderVisible && !linesOnly;
			this.borderColorSelector.Enabled = borderVisible && !linesOnly && this.borderEffect == BorderEffect.None;
			// Weight and style stay enabled for pen galleries even with the border hidden, since
			// they then set the line.
			this.borderWeightCombo.Enabled = borderVisible || !((galleryProps & GalleryProp.NeedPen) == (GalleryProp)0);
			this.borderStyleCombo.Enabled = borderVisible || !((galleryProps & GalleryProp.NeedPen) == (GalleryProp)0);
		}

		/// <summary>
		/// Disabled combos paint the control color, and a selected item paints the translucent
		/// highlight over the window color.
		/// </summary>
		private void DrawItemBackground(object sender, DrawItemEventArgs e)
		{
			e.Graphics.FillRectangle(((Control)sender).Enabled ? (((e.State & DrawItemState.Selected) != (DrawItemState)0) ? (this.highlightBrush) : (SystemBrushes.Window)) : (SystemBrushes.Control), e.Bounds);
		}

		private void OnDrawBorderEffectItem(object sender, DrawItemEventArgs e)
		{
			this.DrawItemBackground(sender, e);
			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Center;
			// Item text is used as a key into the string table, so the shown label is the
			// looked-up string.
			e.Graphics.DrawString(this.ambient.GetStringFromTable(this.borderEffectCombo.Items[e.Index].ToString()), e.Font, SystemBrushes.WindowText, e.Bounds, format);
		}

		private void OnDrawPatternItem(object sender, DrawItemEventArgs e)
		{
			this.DrawItemBackground(sender, e);
			if (e.Index < 0)
				return;
			// The item index is reduced modulo 53 before it is cast to a hatch style.
			HatchStyle hatch = (HatchStyle)((e.Index) % 53);
			// Monochrome previews are black on white; other modes use the pending fill and
			// alternate colors, so both color handlers invalidate this combo.
			Brush brush = new HatchBrush(hatch, this.fillMode == FillMode.Monochrome ? Color.Black : this.color,this.fillMode == FillMode.Monochrome ? Color.White : this.alternateColor);
			Rectangle bounds = e.Bounds;
			// Insets the swatch by 3 pixels on each side so the selection background shows around
			// it.
			bounds.Inflate(-3, -3);
			e.Graphics.FillRectangle(brush, bounds);
			e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, bounds);
			brush.Dispose();
		}

		/// <summary>
		/// With a border effect, the pen color is the fill color (or black when empty) passed
		/// through that effect; otherwise it is the pending border color, whatever the fill color
		/// is.
		/// </summary>
		private Pen CreatePreviewPen(int width, DashStyle style)
		{
			Pen pen;
			Color penColor = (this.color.IsEmpty ? (Color.Black) : (this.color));
			if (this.borderEffect != BorderEffect.None)
				penColor = ChartHelpers.ApplyBorderEffect(this.borderEffect, penColor);
			else
				penColor = this.borderColor;
			pen = new Pen(penColor, width);
			pen.DashStyle = style;
			return pen;
		}

		private void OnDrawBorderStyleItem(object sender, DrawItemEventArgs e)
		{
			this.DrawItemBackground(sender, e);
			Pen pen = this.CreatePreviewPen(2, (DashStyle)e.Index);
            // The preview line is drawn across the vertical middle of the item, 2 pixels in from
            // each side.
            int middle = (e.Bounds.Y + e.Bounds.Bottom) / 2;
            e.Graphics.DrawLine(pen, e.Bounds.X + 2, middle, e.Bounds.Right - 2, middle);
			pen.Dispose();
		}

		private void OnDrawBorderWeightItem(object sender, DrawItemEventArgs e)
		{
			this.DrawItemBackground(sender, e);
			Pen pen = this.CreatePreviewPen(e.Index + 1, DashStyle.Solid);
            int middle = (e.Bounds.Y + e.Bounds.Bottom) / 2;
            e.Graphics.DrawLine(pen, e.Bounds.X + 2, middle, e.Bounds.Right - 2, middle);
			pen.Dispose();
		}

		/// <summary>
		/// Draws each marker shape filled with the pending color and outlined with the preview pen,
		/// centered in the item; the size is half the item height minus 2, for example 6 for a
		/// 16-pixel row.
		/// </summary>
		private void OnDrawMarkerShapeItem(object sender, DrawItemEventArgs e)
		{
			this.DrawItemBackground(sender, e);
			if (e.Index < 0)
				return;
			Brush brush = new SolidBrush(this.color);
			Pen pen = this.CreatePreviewPen(1, DashStyle.Solid);
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			Rectangle bounds = e.Bounds;
			int centerX = bounds.X+bounds.Width/2;
			int centerY = bounds.Y+bounds.Height/2;
			GalleryPaintMark.DrawMarkerShape(new GraphicsEx(e.Graphics), centerX, centerY, e.Bounds.Height / 2-2, (MarkerShape)e.Index, brush, pen, pen, false, null, null, this.color);
			pen.Dispose();
			brush.Dispose();
		}

		/// <summary>
		/// Reverses the item mapping from LoadSettings: items 41 to 60 become galleries 1 to 20
		/// (item 43 gives 3), and other items are resolved to the ID of the command at that index.
		/// </summary>
		private void OnGalleryChanged(object sender, EventArgs e)
		{
			int selected = (int)this.galleryCombo.SelectedItem;
			ICommandCollection commands;

			if (selected < 41 || selected > 60)
			{
				commands = this.chart.Commands;
				this.gallery = (Gallery)commands.GetCommandFromIndex(selected).ID;
			}
			else
				this.gallery = (Gallery)(selected - 41 + 1);
			this.UpdateGalleryState();
			this.UpdateFillControls();
		}

		private void OnSchemeChanged(object sender, EventArgs e)
		{
			// Scheme combo indexes cast directly to FillMode, matching the SelectedIndex set in
			// LoadSettings.
			this.fillMode = (FillMode)(this.schemeCombo.SelectedIndex);
			this.UpdateFillControls();
		}

		private void OnBorderEffectChanged(object sender, EventArgs e)
		{
			// Previews drawn with CreatePreviewPen depend on the effect, so their combos are
			// repainted.
			this.borderEffect = (BorderEffect)(this.borderEffectCombo.SelectedIndex);
			this.markerShapeCombo.Invalidate();
			this.borderWeightCombo.Invalidate();
			this.borderStyleCombo.Invalidate();
			this.UpdateBorderControls();
		}

		private void OnFillColorChanged(object sender, EventArgs e)
		{
			Color newColor;
			// A negative SelectedId means no palette entry is chosen, and OwnerIndex is read as a
			// full ARGB value; a palette color keeps the current alpha.
			if (this.fillColorSelector.SelectedId() < 0)
				newColor = Color.FromArgb(this.fillColorSelector.OwnerIndex());
			else
				newColor = Color.FromArgb(this.color.A, this.ambient.GetPaletteColor(this.fillColorSelector.SelectedId()));
			this.color = newColor;
			// Every preview that uses the fill color is repainted, including the pen previews,
			// which derive their color from it when an effect is set.
			this.patternCombo.Invalidate();
			this.markerShapeCombo.Invalidate();
			this.borderWeightCombo.Invalidate();
			this.borderStyleCombo.Invalidate();
		}

		private void OnAlternateColorChanged(object sender, EventArgs e)
		{
			Color newColor;
			if (this.alternateColorSelector.SelectedId() < 0)
				newColor = Color.FromArgb(this.alternateColorSelector.OwnerIndex());
			else
				newColor = Color.FromArgb(this.alternateColor.A, this.ambient.GetPaletteColor(alternateColorSelector.SelectedId()));
			this.alternateColor = newColor;
			// Only the pattern preview uses the alternate color.
			this.patternCombo.Invalidate();
		}

		private void OnBorderColorChanged(object sender, EventArgs e)
		{
			Color newColor;
			if (this.borderColorSelector.SelectedId() < 0)
				newColor = Color.FromArgb(this.borderColorSelector.OwnerIndex());
			else
				newColor = Color.FromArgb(this.borderColor.A, this.ambient.GetPaletteColor(borderColorSelector.SelectedId()));
			this.borderColor = newColor;
			this.markerShapeCombo.Invalidate();
			this.borderWeightCombo.Invalidate();
			this.borderStyleCombo.Invalidate();
		}

		private void OnBorderCheckedChanged(object sender, EventArgs e)
		{
			this.UpdateBorderControls();
		}

		private void OnUseBorderForLinesChanged(object sender, EventArgs e)
		{
			// The checkbox changes the group title and the border enable rules, so the whole
			// gallery state is reapplied.
			this.UpdateGalleryState();
		}
	}
}
