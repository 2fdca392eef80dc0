/*
 * Adds a chart control's internal service members, its public events and its designer
 * serialization helpers. The interface members answer internal callers: whether an extension is
 * licensed (from a field read off the layout manager), which attributes a series or point is drawn
 * with, the palette names, and a state bit about series galleries. Each public event stores its
 * handlers in its own delegate field, changed under a lock on the chart. The matching On methods
 * raise them only while AllowEvents is true. The ShouldSerialize and Reset methods tell the
 * designer which properties differ from their defaults.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.Internal;
namespace DravoTec.WinForms {
	public partial class Chart : System.Windows.Forms.Control, System.Runtime.Serialization.IDeserializationCallback, IFrameClient, IAdornmentHost, IContainerX, IDualData, IDataAmbient, IPaintDCHost, IPersistable, System.Runtime.Serialization.ISerializable, System.ComponentModel.ISupportInitialize, IChartConfig
	{
		/// <summary>
		/// The license string comes from the layout manager's extra field for the extension, and
		/// its first character picks the case. A null or empty field, an unknown first character,
		/// or a parse failure gives Invalid; only the missing-field and expired paths set a
		/// message.
		/// </summary>
		LicenseTypes IContainerX.CheckExtension(string extensionName, out string message) {
			const LicenseTypes licensed = 0;
			message = null;
			string licenseData = this.layoutManager.GetExtraField(extensionName);
			if (licenseData == null || licenseData.Length == 0) {
				message = String.Format(Culture, "Invalid {0} License", extensionName);
				return LicenseTypes.Invalid;
			}
			try {
				switch (licenseData[0]) {
				case 'B':
				case 'T':
					// Parsing starts at index 2 and reads two comma-separated integers. For
					// example, "T,100,30" yields startDay 100 and days 30, with the second number
					// running to the end because no comma follows it.
					int offset = 2;
					int end = licenseData.IndexOf(',', offset);
					// If no comma follows index 2, end is -1 and Substring throws
					// ArgumentOutOfRangeException, caught below as Invalid. A string shorter than
					// two characters also throws from IndexOf. Non-numeric text throws
					// FormatException. An out-of-range number throws OverflowException, which is
					// not caught here.
					int startDay = int.Parse(licenseData.Substring(offset, end - offset), CultureInfo.InvariantCulture);
					offset = end + 1;
					end = licenseData.IndexOf(',', offset);
					if (end == -1)
						end = licenseData.Length;
					int days = int.Parse(licenseData.Substring(offset, end - offset), CultureInfo.InvariantCulture);
					// startDay is an offset that is added to a fixed base so it can be compared
					// with DateTime.Now as an OLE Automation date. The trial window is inclusive
					// at both ends, from startDate to startDate plus days.
					double startDate = startDay + 37622d;
					double now = DateTime.Now.ToOADate();
					if (now >= startDate && now <= startDate + days)
						return LicenseTypes.Trial;
					message = String.Format(Culture, "{0} License has expired", extensionName);
					// An expired trial returns three flags combined, so callers that test only the
					// Invalid bit still reject it.
					return LicenseTypes.Invalid | LicenseTypes.Trial | LicenseTypes.Expired;
				case 'I':
				case 'P':
				case 'R':
				case 'S':
				case 'W':
					return licensed;
				case 'L':
					// This case refreshes the layout before reporting the extension as licensed.
					this.UpdateLayout(false, true, true);
					return licensed;
				}
			} catch (ArgumentOutOfRangeException) {
			} catch (FormatException) {
			}
			return LicenseTypes.Invalid;
		}
		/// <summary>
		/// Returns null when there are no global attributes. Otherwise it works on a clone, so the
		/// global attributes are never changed here.
		/// </summary>
		AttributesBase IContainerX.GetAttributesBase(int seriesIndex, int dataIndex, object source) {
			if (this.globalAttributes == null)
				return null;
			AttributesBase c = this.globalAttributes.Attributes.Clone();
			// Per-item defaults are set only when both indexes are real, meaning neither is -1.
			// Then series, point and conditional attributes are applied, in that order.
			if (c != null && seriesIndex != -1 && dataIndex != -1) {
				int index = seriesIndex;
				bool eachBar;
				// A OneSeries gallery, or the EachBar flag, makes each data point take its own
				// pattern and color. For example, with seriesIndex 1 and dataIndex 4, index
				// becomes 4 instead of 1.
				if ((this.globalAttributes.TypeProp & GalleryProp.OneSeries) != 0)
					eachBar = true;
				else
					eachBar = c.IsFlag(AttributesFlags.EachBar);
				if (eachBar)
					index = dataIndex;
				// The same index chooses both the hatch pattern, through a direct cast, and the
				// default series color. The alternate color is derived from that color.
				c.pattern = (System.Drawing.Drawing2D.HatchStyle) index;
				c.color = ((IAmbient)this).GetDefaultSeriesColor(index);
				c.alternateColor = ChartHelpers.GetEffectColor(BorderEffect.Opposite, c.color);
				this.Series.ApplyAttributesAt(seriesIndex, c);
				this.Points.ApplyAttributesAt(seriesIndex, dataIndex, c);
				if (this.conditionalAttributes != null)
					this.conditionalAttributes.ApplyTo(c);
			}
			// A null source skips this step. A non-null source that is not a PointAttributes makes
			// the cast throw InvalidCastException.
			PointAttributes point = (PointAttributes)source;
			if (point != null && c != null)
				point.Apply(c);
			return c;
		}
		string[] IContainerX.PaletteNames {
			get {
				// Runs InitializePalettes before every read, so the getter returns paletteNames
				// only after that call. The setter assigns the field without that call.
				InitializePalettes();
				return this.paletteNames;
			}
			set {
				this.paletteNames = value;
			}
		}
		void IContainerX.SetDirty() {
			this.RaiseChangedByUser();
		}
		bool IContainerX.ValidateSeriesGallery {
			get {
				// The stored bit has the opposite sense, so true means SeriesGalleryUnchecked is
				// clear, and setting the property flips that bit.
				return (stateFlags & ChartState.SeriesGalleryUnchecked) == 0;
			}
			set {
				if (value) {
					this.stateFlags &= ~ChartState.SeriesGalleryUnchecked;
				}
				else {
					this.stateFlags |= ChartState.SeriesGalleryUnchecked;
				}
			}
		}
		IUIObject IPaintDCHost.BuildUIObject(object context) {
			SeriesPointIndex pair = context as SeriesPointIndex;
			if (pair != null) {
				// A pair where both indexes are negative yields no UI object. A pair where only
				// one index is negative still yields one. The two booleans passed are always
				// opposite, both taken from inBetween.
				if (pair.series < 0 && pair.point < 0)
					return null;
				return new SeriesPointUIObject(this, pair.series, pair.point, !pair.inBetween, pair.inBetween);
			}
			else
				return context as IUIObject;
		}
#region Event Declarations
		/// <summary>
		/// Each event accessor changes its delegate field while holding a lock on the chart. The
		/// Pre and Post names map to separate before and after fields, and
		/// PrePaintMarker/PaintMarker and InternalCommand/UserCommand are paired in the same way.
		/// </summary>
		public event CustomPaintEventHandler PrePaint {
			add {
				lock (this) {
					customPaintBeforeHandler += value;
				}
			}
			remove {
				lock (this) {
					customPaintBeforeHandler -= value;
				}
			}
		}

		public event CustomPaintEventHandler PostPaint {
			add {
				lock (this) {
					customPaintAfterHandler += value;
				}
			}
			remove {
				lock (this) {
					customPaintAfterHandler -= value;
				}
			}
		}
		public event AxisLabelEventHandler GetAxisLabel {
			add {
				lock (this) {
					axisLabelHandler += value;
				}
			}
			remove {
				lock (this) {
					axisLabelHandler -= value;
				}
			}
		}
		public event PointLabelEventHandler GetPointLabel {
			add {
				lock (this) {
					pointLabelHandler += value;
				}
			}
			remove {
				lock (this) {
					pointLabelHandler -= value;
				}
			}
		}
		public event PaintMarkerEventHandler PrePaintMarker {
			add {
				lock (this) {
					paintMarkerHandler += value;
				}
			}
			remove {
				lock (this) {
					paintMarkerHandler -= value;
				}
			}
		}
		public event PaintMarkerEventHandler PaintMarker {
			add {
				lock (this) {
					paintMarkerAfterHandler += value;
				}
			}
			remove {
				lock (this) {
					paintMarkerAfterHandler -= value;
				}
			}
		}
		public event ConditionalAttributesEventHandler ConditionalAttributesCallback {
			add {
				lock (this) {
					conditionalAttributesHandler += value;
				}
			}
			remove {
				lock (this) {
					conditionalAttributesHandler -= value;
				}
			}
		}
		public event CommandUIEventHandler InternalCommand {
			add {
				lock (this) {
					commandUiHandler += value;
				}
			}
			remove {
				lock (this) {
					commandUiHandler -= value;
				}
			}
		}
		public event CommandUIEventHandler UserCommand {
			add {
				lock (this) {
					commandUiAfterHandler += value;
				}
			}
			remove {
				lock (this) {
					commandUiAfterHandler -= value;
				}
			}
		}
		public event ChangedByUserEventHandler ChangedByUser {
			add {
				lock (this) {
					changedByUserHandler += value;
				}
			}
			remove {
				lock (this) {
					changedByUserHandler -= value;
				}
			}
		}
		public event AxisEventHandler UserScroll {
			add {
				lock (this) {
					axisHandler += value;
				}
			}
			remove {
				lock (this) {
					axisHandler -= value;
				}
			}
		}
		/// <summary>
		/// UserZoom is backed by changeHandler, the field that OnUserZoom invokes.
		/// </summary>
		public event EventHandler UserZoom {
			add {
				lock (this) {
					changeHandler += value;
				}
			}
			remove {
				lock (this) {
					changeHandler -= value;
				}
			}
		}
		public event UserZoomingEventHandler UserZooming {
			add {
				lock (this) {
					userZoomingHandler += value;
				}
			}
			remove {
				lock (this) {
					userZoomingHandler -= value;
				}
			}
		}

		/// <summary>
		/// These attributes hide the event from the property grid and from editor member lists, but
		/// it still works for code that subscribes to it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public event EventHandler AttributesChanged {
			add {
				lock (this) {
					attributesChangedHandler += value;
				}
			}
			remove {
				lock (this) {
					attributesChangedHandler -= value;
				}
			}
		}
#endregion
#region Control's event invoke methods
		/// <summary>
		/// Every On method returns at once while AllowEvents is false, so events raised during that
		/// time are dropped, not queued. Otherwise it invokes the field only when a handler is
		/// attached, with the chart as sender.
		/// </summary>
		protected internal void OnPrePaint(CustomPaintEventArgs e) {
			if (!this.AllowEvents)
				return;
			if (this.customPaintBeforeHandler != null) {
				this.customPaintBeforeHandler(this, e);
			}
		}
		protected internal void OnPostPaint(CustomPaintEventArgs e) {
			if (!this.AllowEvents)
				return;
			if (this.customPaintAfterHandler != null) {
				this.customPaintAfterHandler(this, e);
			}
		}
		protected internal void OnGetAxisLabel(AxisLabelEventArgs e) {
			if (!this.AllowEvents)
				return;
			if (this.axisLabelHandler != null) {
				this.axisLabelHandler(this, e);
			}
		}
		protected internal void OnGetPointLabel(PointLabelEventArgs e) {
			if (!this.AllowEvents)
				return;
			if (this.pointLabelHandler != null) {
				this.pointLabelHandler(this, e);
			}
		}
		protected internal void OnPrePaintMarker(PaintMarkerEventArgs e) {
			if (!this.AllowEvents)
				return;
			if (this.paintMarkerHandler != null) {
				this.paintMarkerHandler(this, e);
			}
		}
		protected internal void OnPaintMarker(PaintMarkerEventArgs e) {
			if (!this.AllowEvents)
				return;
			if (this.paintMarkerAfterHandler != null) {
				this.paintMarkerAfterHandler(this, e);
			}
		}
		protected internal void OnUserScroll(AxisEventArgs e) {
			if (!this.AllowEvents)
				return;
			if (this.axisHandler != null) {
				this.axisHandler(this, e);
			}
		}
		protected internal void OnUserZoom(EventArgs e) {
			if (!this.AllowEvents)
				return;
			if (this.changeHandler != null) {
				this.changeHandler(this, e);
			}
		}
		protected internal void OnUserZooming(UserZoomingEventArgs e) {
			if (!this.AllowEvents)
				return;
			if (this.userZoomingHandler != null) {
				this.userZoomingHandler(this, e);
			}
		}
		protected internal void OnInternalCommand(CommandUIEventArgs e) {
			if (!this.AllowEvents)
				return;
			if (this.commandUiHandler != null) {
				this.commandUiHandler(this, e);
			}
		}
		protected internal void OnUserCommand(CommandUIEventArgs e) {
			if (!this.AllowEvents)
				return;
			if (this.commandUiAfterHandler != null) {
				this.commandUiAfterHandler(this, e);
			}
		}
		protected internal void OnChangedByUser(ChangedByUserEventArgs e) {
			if (!this.AllowEvents)
				return;
			if (this.changedByUserHandler != null) {
				this.changedByUserHandler(this, e);
			}
		}
		protected internal void OnConditionalAttributes(ConditionalAttributesEventArgs e) {
			if (!this.AllowEvents)
				return;
			if (this.conditionalAttributesHandler != null) {
				this.conditionalAttributesHandler(this, e);
			}
		}
		protected internal void OnAttributesChanged(EventArgs e) {
			if (!this.AllowEvents)
				return;
			if (this.attributesChangedHandler != null) {
				this.attributesChangedHandler(this, e);
			}
		}
#endregion
#region Control's ambients reset methods
		/// <summary>
		/// Following the designer convention, ShouldSerializeX decides whether property X is
		/// written out, and ResetX restores its default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackColor() {
			// The back color is written only when it is set explicitly instead of coming from the
			// ambient value.
			return this.ambientBackColor.IsFromAmbient == false;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeForeColor() {
			return this.ambientBorderColor.IsFromAmbient == false;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePlotAreaColor() {
			return this.ambientForeColor.IsFromAmbient == false;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetPlotAreaColor() {
			// Setting Color.Empty returns the plot area color to its unset state.
			this.PlotAreaColor = Color.Empty;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBorder() {
			// Anything that is not an ImageBorder of the built-in type is treated as changed. The
			// built-in border is written only when its color needs serializing.
			ImageBorder ib = (frame.Border as ImageBorder);
			if (ib == null)
				return true;
			if (ib.Type != (ImageBorderType)18)
				return true;
			return ib.ShouldSerializeColor();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBorder() {
			((IAdornmentHost)this).OnAdornmentDirty(true, true);
			// The adornment is marked dirty before the default border is applied.
			this.ApplyDefaultBorder();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackground() {
			// The background is left out only when it is a GradientBackground of the built-in type
			// and neither end color needs serializing.
			GradientBackground gb = (frame.Background as GradientBackground);
			if (gb == null)
				return true;
			if (gb.Type != (GradientType)1)
				return true;
			if (gb.ShouldSerializeColorFrom())
				return true;
			return gb.ShouldSerializeColorTo();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBackground() {
			((IAdornmentHost)this).OnAdornmentDirty(true, true);
			this.ApplyDefaultBackground();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePageColor() {
			// The page color is written only when it is not Color.Empty, which is also the value
			// that ResetPageColor sets.
			return this.pageColor.IsEmpty == false;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetPageColor() {
			this.PageColor = Color.Empty;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeSeries() {
			// Series are written only when HasMultiFlags holds and the SeriesUnchanged bit is
			// clear.
			if (!HasMultiFlags())
				return false;
			return (InternalFlag & ChartState.SeriesUnchanged) == 0;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePoint() {
			// A null or empty point attributes collection is not written.
			if (pointAttributes == null || pointAttributes.Count == 0)
				return false;
			return true;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTitles() {
			// The titles follow the same rule: a null or empty collection is not written.
			if (titles == null || titles.Count == 0)
				return false;
			return true;
		}
		#endregion
	}
}
