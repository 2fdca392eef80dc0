/*
 * Implements the interactive and painting side of a chart axis: sizing and drawing its embedded
 * scroll bar, measuring date labels, snapping the adjusted range to the step grid, and answering
 * the UI interfaces for menus, commands, hit strings, mouse tracking and highlighting. The scroll
 * bar is created only in UpdateScrollBar, and PaintScrollBarArea and the IUIObjectTrack methods
 * use it without creating it, so UpdateScrollBar must run first. The hitDetected field is shared
 * across the hit-test, tracking and highlight members. contextValue holds the axis value under the
 * pointer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms {
	/// <summary>
	/// Encapsulate a chart axis providing its visual properties, labels information, ticks and custom grid lines, as well as a title.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract partial class Axis : AxisSectionBase, IPersistable, ILegendItemCollection, IScrollBarContainer, IUIObjPaint, IUIObjectTrack, IHighlightObject, IRequiresAmbient, IRequiresIndex, IDisposable {
		internal const int DefaultScrollBarLength = 40;
		internal const int TickLength = 6;
		private const int MinimumTickStep = 1;
		private const int MaxLabelCount = 100;
		private const int LabelMargin = 4;
		private const double DefaultLineWidth = 1.5;
		private bool isYAxis;
		private int axisIndex;
		private AmbientFont ambientFont;
		private Line axisLine;
		private AxisPosition position;
		private int separation;
		private bool calculateScrollFromMinMax;
		private RepaintFlags repaintFlags;
		private AxisStyles axisStyles;
		private double dataMin;
		private double dataMax;
		private double rangeMin;
		private double rangeMax;
		private double adjustedMin;
		private double adjustedMax;
		private double pixelsPerUnit;
		private double autoScrollExtent;
		private double logBase;
		private AxisData axisData;
		private double labelOffset;
		private double minorStep;
		private double labelSpacing;
		private double[] customGridValues;
		private int scrollSize;
		private int minLabelSpan;
		private EmbeddedScrollBar scrollBar;
		private bool zoomed;
		private double pixelsPerUnitBeforeZoom;
		private ValueFormat valueFormat;
		private ValueFormat altValueFormat;
		private double labelValue;
		private double baseLine;
		private int firstLabel;
		private short labelAngle;
		private double heightFactor;
		private int gridCount;
		private StringTrimming labelTrimming;
		private Title title;
		private ILabelCollection keyLabelCollection;
		private ILabelCollection customLabels;
		private AxisSectionCollection sections;
		private CustomGridLineCollection customGridLines;
		private int bottomPadding;
		private int endInset;
		private Rectangle areaBounds;

		/// <summary>
		/// When true, the hit type is Scroller, MouseTrack reports a hit and IsHighlight declines.
		/// EndMouseTrack resets it to false.
		/// </summary>
		bool hitDetected;
		/// <summary>
		/// NaN means no axis value is under the pointer, so HitPointLabel falls back to the title
		/// or the axis name.
		/// </summary>
		double contextValue = System.Double.NaN;

		#region Scrolling
		/// <summary>
		/// Caps step at pixels divided by the physical size of autoScrollExtent, and only when
		/// HasNonZeroOffset holds. For example, 200 pixels over a physical size of 50 gives 4, so a
		/// step of 5 becomes 4 and a step of 3 stays 3.
		/// </summary>
		private double FitStepToPixels(ScaleInfoBase scale, double step, int pixels) {
			if (HasNonZeroOffset(scale)) {
				double physical = scale.LogicalToPhysical(autoScrollExtent);
				double minStep = pixels / physical;
				if (minStep < step)
					step = minStep;
			}
			return step;
		}

		/// <summary>
		/// Counts steps in the full range, in log units when logBase applies, beyond the span
		/// covered by pixels. For example, range 100, 400 pixels and physical size 10 give (100 -
		/// 40) / 20 = 3 for step 20. A zero step or a negative result gives 0.
		/// </summary>
		private int CountVisibleLabels(ScaleInfoBase scale, int pixels, double step) {
			int count = 0;
			if (HasNonZeroOffset(scale)) {
				double range = Math.Abs(ToLogValue(rangeMax) - ToLogValue(rangeMin));
				if (step != 0) {
					double physical = scale.LogicalToPhysical(autoScrollExtent);
					count = (int)GeometryHelper.CeilingTolerant((range - pixels / physical) / step);
					count = Math.Max(count, 0);
				}
			}
			return count;
		}

		/// <summary>
		/// Printing, a chart without the ScrollBars style, or a zero scrollSize all mean no scroll
		/// bar.
		/// </summary>
		private bool HasScrollBar(ScaleInfoBase scale) {
			if (scale.IsPrinting)
				return false;
			if (!scale.IsStyle(ChartStyles.ScrollBars))
				return false;
			return scrollSize != 0;
		}

		private void UpdateScrollBar(ScaleInfoBase scale, int length) {
			if (scrollBar == null)
				scrollBar = new EmbeddedScrollBar(this);

			EmbeddedScrollBar.Flags flags = EmbeddedScrollBar.Flags.DrawBox;
			if (IsHorizontal(scale))
				flags |= EmbeddedScrollBar.Flags.Horz;

			scrollBar.Position = minLabelSpan;
			// The second argument is the visible fraction, so adjusted 20..40 over range 0..100
			// gives 0.2.
			scrollBar.Initialize(length, (adjustedMax - adjustedMin) / (rangeMax - rangeMin), scrollSize, flags);
		}

		/// <summary>
		/// Shrinks rect along the axis by bottomPadding and endInset, then lays an 8-pixel strip
		/// one pixel away from the axis line on the side away from the plot.
		/// </summary>
		private void PaintScrollBarArea(GalleryPaintMark paint, Rectangle rect, ref AxisPaintInfo info) {
			ScaleInfoBase scale = paint.m_scaleInfo;
			if (scale.m_bHorizontal) {
				rect.X += bottomPadding;
				rect.Width -= bottomPadding + endInset;
			}
			else {
				rect.Y += endInset;
				rect.Height -= bottomPadding + endInset;
			}

			int pos = info.xyAxis;
			// An embedded scroll bar moves past the wall: down for a horizontal axis, left for a
			// vertical one.
			if (info.bEmbeddedScroll)
				pos += info.bHorz ? info.nWall : -info.nWall;

			bool farSide = IsFarSide(scale);
			// On the far side, both the area and the line move by the 3D depth, right and up.
			if (farSide) {
				rect.Offset(scale.m_zDesp, -scale.m_zDesp);
				if (info.bHorz)
					pos -= scale.m_zDesp;
				else
					pos += scale.m_zDesp;
			}

			Rectangle scrollRect;
			if (info.bHorz) {
				if (farSide)
					scrollRect = new Rectangle(rect.X, pos + 1, rect.Width, 8);
				else
					scrollRect = new Rectangle(rect.X, pos - 8 - 1, rect.Width, 8);
			}
			else {
				if (farSide)
					scrollRect = new Rectangle(pos - 8 - 1, rect.Y, 8, rect.Height);
				else
					scrollRect = new Rectangle(pos + 1, rect.Y, 8, rect.Height);
			}

			IAmbientDisplay display = (IAmbientDisplay)Ambient;
			Color backColor = display.GetElementColor(ElementColor.ScrollBar);
			// A fully transparent scroll-bar color falls back to the background color.
			if (backColor.A == 0)
				backColor = display.GetElementColor(ElementColor.Background);

			Color lineColor = axisLine != null ? axisLine.Color : display.GetElementColor(ElementColor.AxisLine);
			scrollBar.Paint(paint.m_gx, backColor, lineColor, ref scrollRect);
		}
		#endregion Scrolling

		#region Labels
		/// <summary>
		/// Finds the largest box any formatted date label can need by measuring sample dates from
		/// 21 December 1970, formatted with a fixed en-US culture. Width and height are maximized
		/// separately, so they may come from different dates.
		/// </summary>
		private Size MeasureLabelSize(IGraphicsEx gx, Font font, ValueFormat format) {
			DateTime date = new DateTime(1970, 12, 21);
			DateTime widestDay = date;
			bool showsDayName = false;
			Size maxSize = MeasureValueText(gx, font, ChartHelpers.ToDateValue(date), 0, format);
			CultureInfo culture = new CultureInfo("en-US");
			string sample = format.FormatDateTime(date, culture);

			// An 'M' in the sample sets showsDayName and measures the next six days, so the seven
			// dates cover every weekday and the widest is remembered.
			if (sample.IndexOf('M') != -1) {
				showsDayName = true;
				for (int i = 0; i < 6; i++) {
					date = date.AddDays(1);
					Size size = MeasureValueText(gx, font, ChartHelpers.ToDateValue(date), 0, format);
					if (size.Width > maxSize.Width)
						widestDay = date;
					maxSize = new Size(Math.Max(size.Width, maxSize.Width), Math.Max(size.Height, maxSize.Height));
				}
			}

			if (sample.IndexOf('D') != -1) {
				DateTime widestMonth = widestDay;
				for (int month = 1; month <= 12; month++) {
					// widestDay falls on day 21 to 27, which exists in every month, so this
					// constructor never gets an out-of-range day.
					date = new DateTime(widestDay.Year, month, widestDay.Day);
					Size size = MeasureValueText(gx, font, ChartHelpers.ToDateValue(date), 0, format);
					if (size.Width > maxSize.Width)
						widestMonth = date;
					maxSize = new Size(Math.Max(size.Width, maxSize.Width), Math.Max(size.Height, maxSize.Height));
				}

				if (showsDayName) {
					// Steps forward from the 12th of the widest month, up to seven days, to the
					// same weekday as the widest day, and measures that combination.
					date = new DateTime(1970, widestMonth.Month, 12);
					for (int i = 0; i < 7; i++) {
						if (date.DayOfWeek == widestDay.DayOfWeek)
							break;
						date = date.AddDays(1);
					}
					Size size = MeasureValueText(gx, font, ChartHelpers.ToDateValue(date), 0, format);
					maxSize = new Size(Math.Max(size.Width, maxSize.Width), Math.Max(size.Height, maxSize.Height));
				}
			}
			return maxSize;
		}

		private LabelCollection CreateLabelCollection() {
			LabelCollection labels = new LabelCollection(Ambient);
			labels.UseData = true;
			return labels;
		}

		/// <summary>
		/// Snaps adjustedMin down and adjustedMax up to multiples of the step counted from
		/// rangeMin. For example, rangeMin 0, step 5 and adjusted 3..12 become 0..15. A zero step
		/// leaves both unchanged.
		/// </summary>
		private void AlignRangeToSteps() {
			double step = Math.Abs(minorStep);
			if (step == 0)
				return;

			// On a log axis, rounds to whole exponents and clamps to the log of the range.
			if (logBase != 0) {
				adjustedMin = Math.Max(ToLogValue(rangeMin), Math.Floor(adjustedMin));
				adjustedMax = Math.Min(ToLogValue(rangeMax), Math.Ceiling(adjustedMax));
				return;
			}

			if (rangeMin < rangeMax) {
				adjustedMin = rangeMin + GeometryHelper.FloorTolerant((adjustedMin - rangeMin) / step) * step;
				adjustedMax = rangeMin + GeometryHelper.CeilingTolerant((adjustedMax - rangeMin) / step) * step;
			}
			else {
				adjustedMin = rangeMin + GeometryHelper.CeilingTolerant((adjustedMin - rangeMin) / step) * step;
				adjustedMax = rangeMin + GeometryHelper.FloorTolerant((adjustedMax - rangeMin) / step) * step;
			}
		}
		#endregion Labels

		#region IScrollBarContainer interface
		/// <summary>
		/// Copies the scroll bar's position into ScrollPosition before raising the user-scroll
		/// event, so handlers see the new position. Ambient is cast to Chart here.
		/// </summary>
		void IScrollBarContainer.UpdateScrollPosition(EmbeddedScrollBar scroller) {
			ScrollPosition = scroller.Position;
			((Chart)Ambient).OnUserScroll(new AxisEventArgs(this));
		}
		#endregion IScrollBarContainer interface

		#region IUIObjPaint interface
		void IUIObjPaint.GetPaintLocation(out object container, out Rectangle rectangle) {
			container = ((IContainerX)Ambient).Window;
			rectangle = areaBounds;
		}
		#endregion IUIObjPaint interface

		#region IHitTestElement interface
		HitType DravoTec.WinForms.Internal.IHitTestElement.HitType {
			get {
				return hitDetected ? HitType.Scroller : HitType.Axis;
			}
		}

		object DravoTec.WinForms.Internal.IHitTestElement.ContextData {
			get {
				return contextValue;
			}
		}
		#endregion IHitTestElement
		
		#region IUIObject interface
		/// <summary>
		/// Syncs the check and enable states of the axis commands. The compact-date command is
		/// inserted before the last two subcommands only for a primary X axis with a date format,
		/// and is removed otherwise.
		/// </summary>
		int IUIObject.GetCommandMenu() {
			const int compactCommandId = 29558;

			Ambient.GetCommand(CommandId.AxisGrid).Checked = Grids.Major.Visible;
			Ambient.GetCommand(CommandId.Axis2Levels).Checked= HasStyle(AxisStyles.Show2Levels);
			Ambient.GetCommand(CommandId.AxisVertical).Checked = labelAngle == 90;
			Ambient.GetCommand(CommandId.AxisInterlaced).Checked = Grids.Interlaced;
			Ambient.GetCommand(CommandId.EditTitle).Enabled = title == null || !title.RichText;

			ICommand cmd = Ambient.GetCommand(CommandId.ContextMenuAxis);
			int opt = cmd.SubCommands.IndexOf(compactCommandId);
			bool isDate = IsPrimaryX() && valueFormat.IsDate;

			// IgnoreDirty is forced true while subcommands change and is restored to its prior
			// value afterward.
			bool ignoreDirty = cmd.Commands.IgnoreDirty;
			cmd.Commands.IgnoreDirty = true;
			if (opt < 0) {
				if (isDate)
					cmd.SubCommands.Insert(cmd.SubCommands.Count - 2, compactCommandId);
			}
			else {
				if (!isDate)
					cmd.SubCommands.RemoveAt(opt);
			}
			cmd.Commands.IgnoreDirty = ignoreDirty;
			return 35;
		}

		void IUIObject.OnCommandEvent(object sender, CommandsEventArgs e, ref bool isModified) {
			switch ((CommandId)e.nID) {
				// Title editing and the properties dialog clear isModified, because they only open
				// an editor.
				case CommandId.EditTitle: {
					isModified = false;
					Title.StartEditing();
					break;
				}

				case CommandId.Options: {
					isModified = false;
					Ambient.ShowPropertiesDialog(this, 2);
			        break;
				}

				case CommandId.Font: {
					Font = ChartHelpers.ChooseFont(Font, ref isModified);
					break;
				}

				case CommandId.AxisVisible: {
					Visible= !Visible;
					break;
				}

				case CommandId.Axis2Levels: {
					Staggered=! Staggered;
					break;
				}

				case CommandId.AxisShowLabels: {
					// Flips the HideText bit, so each command toggles label visibility.
					if ((Style & AxisStyles.HideText) != 0)
						Style &= ~AxisStyles.HideText;
					else
						Style |= AxisStyles.HideText;
					break;
				}

				case CommandId.AxisVertical: {
					LabelAngle= LabelAngle == 0 ? (short)90 : (short)0;
                    break;
				}

				case CommandId.AxisInterlaced: {
					Grids.Interlaced = !Grids.Interlaced;
					break;
				}

				case CommandId.CompactDay:
				case CommandId.CompactMonth:
				case CommandId.CompactQuarter:
				case CommandId.CompactYear: {
					// Compact-date commands set bContinue only on a primary X date axis; otherwise
					// they do nothing.
					if (!IsPrimaryX() || !valueFormat.IsDate)
						break;
					e.bContinue = true;
					break;
				}

				default: {
					base.OnCommandEvent(sender, e);
					break;
				}
			}
		}

		string IUIObject.GetString(UIString id) {
			switch (id) {
				case UIString.HitPointLabel: {
					if (!double.IsNaN(contextValue) && HasLegends) {
						// Rounds to the nearest label slot. For example, rangeMin 0, labelValue 2
						// and contextValue 4.6 give 2.3 + 0.5, floored to index 2.
						double dIndex = (contextValue - rangeMin) / labelValue;
						int nIndex = (int)GeometryHelper.FloorTolerant(dIndex+0.5);
						return customLabels[nIndex];
					}
					if (title != null)
						return title.Text;
					if (isYAxis)
						return Ambient.GetStringFromTable("YAxis");
					else
						return Ambient.GetStringFromTable("XAxis");
				}
						
				case UIString.ElementId: {
					// Y axes produce "Y,pane,index" and X axes "X,index", both in invariant
					// culture.
					AxisY y = this as AxisY;
					if (y != null)
						return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", 'Y', y.Pane.Index, axisIndex);
					else
						return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", 'X', axisIndex);
				}

				default: {
					return null;
				}
			}
		}

		object IUIObject.GetValue(UIValue element) {
			switch (element) {
				case UIValue.TextColor:
					return TextColor;
				case UIValue.Color:
					return axisLine.Color;
				default:
					return null;
			}
		}

		bool IUIObject.MouseTrack(int xMouse, int yMouse) {
			return hitDetected;
		}
		#endregion IUIObject interface

		#region IUIObjectTrack interface
		/// <summary>
		/// Tracking is forwarded to the scroll bar. Ending it clears hitDetected, so later hits
		/// report Axis again.
		/// </summary>
		UITrackDirection IUIObjectTrack.BeginMouseTrack(int xMouse, int yMouse) {
			return scrollBar.BeginTrack(xMouse, yMouse);
		}

		void IUIObjectTrack.MouseTracking(int xMouse, int yMouse) {
			scrollBar.Track(xMouse, yMouse);
		}

		void IUIObjectTrack.EndMouseTrack(int xMouse, int yMouse) {
			scrollBar.EndTrack();
			hitDetected = false;
		}
		#endregion IUIObjectTrack interface

		#region IHighlightObject interface
		/// <summary>
		/// While the scroller is hit, nothing highlights. A mouse button selects the whole axis
		/// through AxisResolver. Hovering uses hitPoint as an axis value. Every true return adds
		/// Immediate mode.
		/// </summary>
		bool IHighlightObject.IsHighlight(Chart chart, object hitPoint, HighlightEventArgs e) {
			if (hitDetected)
				return false;

			if (e.MouseButton == System.Windows.Forms.MouseButtons.None) {
				if (hitPoint == null)
					return false;

				double dIndex = (double)hitPoint;
				// With a visible wall, the value maps to a zero-based point index. For example,
				// 3.2 gives ceiling 4 minus 1 = 3. Connected galleries shift by half a point and
				// allow one fewer index, so 3.2 becomes 2.7 and gives 2.
				if (IsWallVisible(Ambient.ScaleInfo.m_bUseXData)) {
					IGalleryType gallery = chart.GalleryAttributes as IGalleryType;
					double min, max;
					GetScaleRange(out min, out max, true);
					int count = (int)max;
					if ((gallery.GetProperties(0) & GalleryProp.Connected) != 0) {
						dIndex -= 0.5;
						count--;
					}

					int nIndex = (int)GeometryHelper.CeilingTolerant(dIndex) - 1;
					if (nIndex < 0 || nIndex >= count)
						return false;
					e.Resolver = new SeriesPointResolver(chart, -1, nIndex, null, true, true);
				}
				else {
					// With the HighlightValues style, the value highlights regardless of the
					// normal condition.
					HighlightCondition condition = (axisStyles & AxisStyles.HighlightValues) != 0 ? HighlightCondition.HighlightRegardless : HighlightCondition.Normal;
					e.Resolver = new AxisValueResolver(chart, this, dIndex, condition, true);
				}
			}
			else
				e.Resolver = new AxisResolver(this);

			e.Mode |= HighlightModes.Immediate;
			return true;
		}
        #endregion IHighlightObject
    }
}
