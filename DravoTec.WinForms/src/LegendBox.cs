/*
 * Lays out and paints a chart legend as a grid of equal cells docked beside the chart, and maps
 * mouse points back to legend items for highlighting and hit testing. Layout (OnSizeDoLayout) runs
 * MeasureLine over each shown legend collection to find one cell width, marker column width and
 * line pitch, then DockLogicalHints turns the item count and free space into lines and columns.
 * The bit LegendFlags.a in m_aUpdates marks that layout must be redone before the next paint or
 * size query. Painting and ItemFromPoint both walk the same filtered, sorted collections from
 * EnumLegendBoxes cell by cell, so their skip rules must stay in step. Most members need the
 * IAmbient host, which supplies scaling, fonts, colors and the collections.
 */
namespace DravoTec.WinForms {
    using DravoTec.WinForms.Internal;
    using DravoTec.WinForms.Adornments;
    using DravoTec.WinForms.Internal.Highlight;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing;
    using System.Windows.Forms;

	using System.Drawing.Design;
	
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[ToolboxItem(false)]
	public sealed class LegendBox : DockableBar, IRequiresAmbient, IPersistable, IDisposable, IUIObject, IHitTest, IUIObjPaint, IDockableBarMouse, IHighlightSource, HighlightOwner {

		/// <summary>
		/// LineGap and MarkerGap seed the default vertical and horizontal inner margins in the
		/// constructor; Gap becomes the external gap.
		/// </summary>
		private const int LineGap = 7;
		private const int MarkerGap = 5;
		private const int Gap = 10;
		/// <summary>
		/// Line spacing multiplier: extra pixels per line are font height times (spacing - 1), so
		/// 2.0 with a 14 px font adds 14 px between lines.
		/// </summary>
		private const double DEF_LINESPACING = 2.0d;

		/// <summary>
		/// When this bit is set in iPersist.FileContents, the highlight settings are neither read
		/// nor written.
		/// </summary>
		private const int SkipHighlightContents = 0x800000;
		/// <summary>
		/// Bits of the PaintBar value that are tested to tell whether the paint is for printing.
		/// </summary>
		private const int PaintPrintingMask = 0x3000;
		/// <summary>
		/// Bit of the PaintBar value that allows layout to be recalculated during PaintClient.
		/// </summary>
		private const int PaintLayoutFlag = 0x1;
		/// <summary>
		/// Sentinel for no style override; SetItemColor builds a new font only when an item's
		/// FontStyle differs from it.
		/// </summary>
		private const FontStyle NoFontStyle = (FontStyle)(-1);

		/// <summary>
		/// Results of the last layout: item count over all shown collections, cell width (marker
		/// column included), marker column width, line pitch (spacing included), spacing pixels,
		/// width of "o" (at least 8) and marker size (half the font height).
		/// </summary>
		int
			m_nItemCount,
			m_nMarkerWidth,
			m_nMaxWidth,
			m_nFontHeight,
			m_nLineSpacingPixels,
			m_nCharWidth,
			m_nMarkSize;
		/// <summary>
		/// Grid chosen by DockLogicalHints; if either is zero nothing is painted and no point hits
		/// an item.
		/// </summary>
		int
			m_nCols,
			m_nLines;
		LegendBoxStyles m_LegendBoxProps = LegendBoxStyles.ShowMenu;
		
		AmbientColor m_ColorAmbient = new AmbientColor (ElementColor.LEGEND_TEXT);
		AmbientFont m_FontAmbient = new AmbientFont ();
		ContentLayout m_LayoutStyle = ContentLayout.Center;
		
		/// <summary>
		/// Starts dirty so the first paint or size query runs layout; bit b is set on dock change
		/// and turned into a on the next ChangeClient.
		/// </summary>
		LegendFlags m_aUpdates = LegendFlags.a;
		/// <summary>
		/// Inner, margin-free rectangle of the last paint; ItemFromPoint tests points against it,
		/// so hits are only found after a paint.
		/// </summary>
		Rectangle m_rectDrawn;

		CustomLegendItemCollection m_CustomItems;
		LegendItemAttributesCollection m_itemAttributes;

		int m_nMarginX,
		    m_nMarginY;

		/// <summary>
		/// Item found by the last HitTest, or null when the point hit no item.
		/// </summary>
		SeriesPointIndex	contextData;
		double				m_LineSpacing = DEF_LINESPACING;
		HighlightLegendAttributes highlight = null;

		/// <summary>
		/// Without a host the highlight object is not built here; SetAmbient builds it later.
		/// </summary>
		public LegendBox () : this (null) {
		}

		/// <summary>
		/// With a host the highlight object is built at once; the rest sets dock-bar defaults, with
		/// margins taken from MarkerGap and LineGap.
		/// </summary>
		internal LegendBox (IAmbient ambient) : base (ElementColor.LEGEND_BACK) {
			this.ambient = ambient;
			if (ambient != null)
				CreateComponents ();
			PlotAreaOnly = true;
			AutoSize = true;
			Dock = DockArea.Top;
			Compact = true;
			Border = DockBorder.Auto;
			ExternalGap = Gap;
			Flags |= BarFlags.SupportTitles;
			m_nMarginX = MarkerGap;
			m_nMarginY = LineGap;
			ZOrder = 30;
			m_LineSpacing = DEF_LINESPACING;
		}

        #region IRequiresAmbient Members

        IAmbient ambient;
        
        /// <summary>
        /// Attaches the host after construction, builds or rebinds the highlight, passes the host
        /// to the optional item collections and marks layout dirty.
        /// </summary>
        void IRequiresAmbient.SetAmbient(IAmbient ambient) {
            this.ambient = ambient;
            CreateComponents();
			AmbientUtils.SetAmbient(m_itemAttributes, ambient);
			AmbientUtils.SetAmbient(m_CustomItems, ambient);
			m_aUpdates |= LegendFlags.a;
        }

        #endregion

        #region IPersistable Members

        /// <summary>
        /// The same calls both read and write; iPersist decides the direction and bWrite is only
        /// checked for values that go through properties. CustomItems needs file version 3 or
        /// later, PlotAreaOnly 4 or later and LineSpacing 10 or later, all nested under the version
        /// 3 check.
        /// </summary>
        void IPersistable.Serialize(bool bWrite, IPersistBase iPersist) {
			Serialize(bWrite, iPersist);
            m_FontAmbient.Serialize("Font", iPersist);
            m_LayoutStyle = (ContentLayout)iPersist.Serialize("ContentLayout", (Enum)m_LayoutStyle, (Enum)ContentLayout.Center);
            m_LegendBoxProps = (LegendBoxStyles)iPersist.Serialize("Flags", (Enum)m_LegendBoxProps, (Enum)LegendBoxStyles.ShowMenu);
            m_ColorAmbient.Serialize("TextColor", iPersist);
			if ((iPersist.FileContents & SkipHighlightContents) == 0)
				highlight = (HighlightLegendAttributes)iPersist.Serialize("Highlight", highlight, "HighlightLegendAttributes", ObjFlags.None);
			// These defaults equal MarkerGap and LineGap, matching the constructor.
			iPersist.Serialize("MarginX", ref m_nMarginX, 5);
			iPersist.Serialize("MarginY", ref m_nMarginY, 7);
			m_itemAttributes = (LegendItemAttributesCollection)iPersist.Serialize("ItemAttributes", m_itemAttributes, "LegendItemAttributesCollection",ObjFlags.UndoParams);
			if (iPersist.FileVersion >= 3) {
				m_CustomItems = (CustomLegendItemCollection)iPersist.Serialize("CustomItems", m_CustomItems,"CustomLegendItemCollection", ObjFlags.UndoParams);
				if (iPersist.FileVersion >= 4) {
					// PlotAreaOnly is a property, so it goes through a local for the ref call and
					// is assigned back only when reading.
					bool plotAreaOnly = PlotAreaOnly;
					iPersist.Serialize("PlotAreaOnly", ref plotAreaOnly, true);
					if (!bWrite)
						PlotAreaOnly = plotAreaOnly;
				}
				if (iPersist.FileVersion >= 10) {
					iPersist.Serialize("LineSpacing", ref m_LineSpacing, DEF_LINESPACING);
				}

			}
			// After reading, Compact is derived from the loaded layout the same way the
			// ContentLayout setter does.
			if (!bWrite) {
                Compact = m_LayoutStyle != ContentLayout.Spread;
			}
		}
		#endregion
		/// <summary>
		/// Reuses an existing highlight object and rebinds it to this legend, the current host and
		/// the current control; safe to call again on each SetAmbient.
		/// </summary>
		void CreateComponents() {
			if (highlight == null) {
				highlight = new HighlightLegendAttributes (this);
			}
			highlight.Target = this;
			
			AmbientUtils.SetAmbient (highlight, ambient);
			highlight.Control = this.Control;
		}

		/// <summary>
		/// Base disposal runs first, then the font holder and any custom item collection are
		/// released.
		/// </summary>
		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
            m_FontAmbient.Dispose();
			ChartHelpers.DisposeObject(m_CustomItems);
		}
		void Repaint(RepaintFlags paintFlags) {
			if (ambient != null)
				ambient.Repaint(paintFlags);
		}
		#region BarEvents
		/// <summary>
		/// Handles dock-bar notifications, mostly by marking layout dirty; every case returns 0.
		/// </summary>
		protected override int OnBarEvent(BarEvent barEvent, Object param) {
			switch (barEvent) {
				case BarEvent.VisibleChanged:
					if (highlight != null) {
						highlight.SetControlVisibility ((bool)param);
					}
					Repaint(RepaintFlags.HighlightOnly);
					break;
				case BarEvent.BestSize:
					{
						// BestSize: lays out against the offered size, takes the margins off both
						// sides, asks DockLogicalHints for an unclamped grid and reports its pixel
						// size; a grid different from the current one marks layout dirty.
						BarBestSize bbs = (BarBestSize)param;
						Size size = bbs.sizeAvail;
						Rectangle display = new Rectangle (0, 0, size.Width, size.Height);
						
						OnSizeDoLayout (bbs.Graphics, ref display, bbs.printing);

						int iNewX = ambient.ScaleInfo.LogicalToPhysical (m_nMarginX * 2);
						int iNewY = ambient.ScaleInfo.LogicalToPhysical (m_nMarginY * 2);

						size.Width -= iNewX;
						size.Height -= iNewY;
						int rows, cols;
						DockLogicalHints (bbs.nDockPos, ref size, out rows, out cols, false);
						bbs.size = CalcSize(cols, rows);
						if (rows != m_nLines || cols != m_nCols)
							m_aUpdates |= LegendFlags.a;
					}
					break;

				case BarEvent.SetDoubleBuffer:
					break;
				case BarEvent.SizeChanged:
					// A nonzero parameter means the change needs an immediate repaint; layout is
					// marked dirty either way.
					if ((int)param != 0)
						Repaint ();
					m_aUpdates |= LegendFlags.a;
					break;
				case BarEvent.Repaint:
					break;
				case BarEvent.ChangeDock:
					// Bit b makes the next ChangeClient redo layout even when its parameter is
					// false.
					m_aUpdates |= LegendFlags.a | LegendFlags.b;
					break;
				case BarEvent.ParentVisible:
					break;
				case BarEvent.PrepareGraphics:
					if (ambient != null)
						ambient.PrepareGraphics (param as IGraphicsEx);
					break;
				case BarEvent.ShowContextMenu:
					break;
				case BarEvent.ChangeColors:
					break;

				case BarEvent.ChangeClient:
					// Layout is redone when the client change asks for it or a dock change is
					// pending; b is cleared so this happens once per dock change.
					if ((bool)param || (this.m_aUpdates & LegendFlags.b) != 0) {
						this.m_aUpdates |= LegendFlags.a;
						this.m_aUpdates &= ~LegendFlags.b;
					}
					break;
				case BarEvent.Init:
					break;
				default:
					break;
			}
			return 0;
		}
		#endregion

		#region PaintBar

		/// <summary>
		/// Layout runs here only if the dirty bit is set and the paint flags allow it; rMain is
		/// passed so the host can update its scale info for this paint.
		/// </summary>
		protected override bool PaintClient (PaintBar paint, ref PaintInfo paintInfo) {
			IGraphicsEx gx = paintInfo.gx;
			bool printing = ((int)paint & PaintPrintingMask) != 0;
			Rectangle r = paintInfo.rClient;

			if ((m_aUpdates & LegendFlags.a) != 0 && ((int)paint & PaintLayoutFlag) != 0)
				OnSizeDoLayout (gx, ref r, printing, ref paintInfo.rMain);
			
			return OnPaint (gx, r);
		}
		#endregion

		/// <summary>
		/// Runs layout if dirty, then reports the content size of the current grid along with the
		/// layout style.
		/// </summary>
		protected override Size GetCompactDisplaySizeAndLayout (IGraphicsEx gx, Rectangle r, out ContentLayout layout) {
			if ((m_aUpdates & LegendFlags.a) != 0)
				OnSizeDoLayout(gx, ref r, false);
			layout = m_LayoutStyle;
			return CalcSize(m_nCols, m_nLines);
		}
		/// <summary>
		/// With one-to-one scaling, 2 columns of 80 px and a 5 px X margin give 2*80+10+1 = 171; 3
		/// lines of 28 px pitch (14 font + 14 spacing) and a 7 px Y margin give 3*28+14-14+1 = 85,
		/// since the last line carries no trailing spacing.
		/// </summary>
		Size CalcSize(int cols, int lines) {
			int iNewX = ambient.ScaleInfo.LogicalToPhysical (m_nMarginX * 2);
			int iNewY = ambient.ScaleInfo.LogicalToPhysical (m_nMarginY * 2);
			return new Size (
				cols * m_nMaxWidth + iNewX + 1,
				lines * m_nFontHeight + iNewY - m_nLineSpacingPixels + 1);
		}
		#region IUIObject
		void IUIObjPaint.GetPaintLocation (out Object objKey, out Rectangle rect) {
			objKey = this.Control;
			rect = this.PaintRectangle;
		}

		/// <summary>
		/// The mouse handlers forward to the highlight object and always return false; they rely on
		/// highlight having been built through a host.
		/// </summary>
		bool IDockableBarMouse.OnMouseDown (MouseEventArgs e) {
			return false;
		}

		bool IDockableBarMouse.OnMouseMove (MouseEventArgs e) {
			highlight.HandleMouseMove(e, this);
			return false;
		}

		bool IDockableBarMouse.OnMouseUp (MouseEventArgs e) {
			highlight.HandleClick(e, this);
			return false;
		}

		void IDockableBarMouse.OnMouseLeave () {
			highlight.HandleMouseLeave(this);
		}

		void IDockableBarMouse.OnMouseEnter () {
			highlight.HandleMouseEnter(this);
		}

		void IDockableBarMouse.OnMouseHover () {
			highlight.HandleMouseHover(this);
		}
		void IDockableBarMouse.OnCancel () {
		}
		#endregion
		#region IHighlightSource

		/// <summary>
		/// Finds the item under the mouse and lets its collection fill the highlight arguments; a
		/// miss returns false.
		/// </summary>
		bool IHighlightSource.IsHighlight (Chart chart, Point mouse_xy, HighlightEventArgs e) {
			ILegendItemCollection lics;
			ILegendBoxItem iLBI;
			int nItem;
			if (!ItemFromPoint(mouse_xy, out lics, out iLBI, out nItem))
				return false;
			return lics.GetHighlightArgs (chart, nItem, e);
		}

		void IHighlightSource.ResetMouse () {
			ResetMouseEventArgs();
		}
		#endregion
		#region HighlightOwner
		/// <summary>
		/// A global change updates the highlight mode; any other change repaints unless it is a
		/// transition.
		/// </summary>
		void HighlightOwner.HandleHighlight (object sender, HighlightEventArgs e) {
			HighlightModes mode = e.Mode;
			if ((mode & HighlightModes.GlobalChange) != 0) {
				highlight.SetHighlightMode (mode);
			}
			else {
				if ((mode & HighlightModes.Transition) == 0) {
					Repaint ();
				}
			}
		}
		#endregion

		#region Hit Testing
		/// <summary>
		/// Always returns this legend; the item found, if any, is kept in contextData so HitType
		/// and ContextData can report a point hit.
		/// </summary>
		IHitTestElement IHitTest.HitTest (int x, int y) {
			ILegendItemCollection lics;
			ILegendBoxItem iLBI;
			int nItem;
			if (ItemFromPoint (new Point(x, y), out lics, out iLBI, out nItem)) {
				contextData = new SeriesPointIndex (nItem, 0);
			}
			else {
				contextData = null;
			}
			return this;
		}

		HitType IHitTestElement.HitType { get { return (contextData == null)?HitType.Any:HitType.Point; } }
		
		object IHitTestElement.ContextData { get { return contextData; } }
		#endregion

		#region IUIObject
		
		int IUIObject.GetCommandMenu () {
			// The align command for the current dock is found by offsetting ToolAlign by the
			// DockArea value, and it is checked before the menu id is returned.
			CommandId nCmd = (CommandId)((int)CommandId.ToolAlign + (int)this.Dock);
			ICommand iCmd = ambient.GetCommand (nCmd);
			iCmd.Checked = true;
			
			return (int)CtxtMenuId.LegendBox;
		}

		/// <summary>
		/// Font opens the font chooser; ToolLeft redocks using the dock value in nID2; other
		/// commands are ignored.
		/// </summary>
		void IUIObject.OnCommandEvent (
					Object			objKey,
					CommandsEventArgs commandEvent,
					ref bool			bDirty) {
			CommandId	nCmd = (CommandId)commandEvent.nID;
			switch (nCmd) {
			case CommandId.Font:
				Font = ChartHelpers.ChooseFont (Font, ref bDirty);
				break;

			default:
				if (nCmd == CommandId.ToolLeft) {
					Dock = (DockArea)commandEvent.nID2;
				}
				break;
			}
		}

		String IUIObject.GetString (UIString stringType) {
			switch (stringType) {
			case UIString.Name:
				return GetId();
			default:
				break;
			}
			return null;
		}

		Object IUIObject.GetValue (UIValue valueType) {
			return null;
		}

		bool IUIObject.MouseTrack (int x, int y) {
			return (false);
		}
		#endregion

		/// <summary>
		/// Returns true when the grid is empty and nothing is drawn, otherwise false. Insets by the
		/// margins, records the drawn area for hit testing and shares one painter over all
		/// collections.
		/// </summary>
		bool OnPaint (IGraphicsEx gx, Rectangle r) {
			if (m_nLines == 0 || m_nCols == 0)
				return true;

			Rectangle
				rOuter = r,
				rect,
				rFill;
			ScaleInfoBase
				si = ambient.ScaleInfo;
			int
				nMarginX = si.LogicalToPhysical (m_nMarginX),
				nMarginY = si.LogicalToPhysical (m_nMarginY);

			r.Inflate (-nMarginX, -nMarginY);
			m_rectDrawn = r;

			GalleryPaintMark
				doMe = new GalleryPaintMark (ambient as Chart, gx);
			doMe.AttributesGlobal.markerSize = (short)m_nMarkSize;
			rect = Rectangle.Empty;
			rect.X = r.X;
			rect.Y = r.Y;
			rFill = rect;

			int
				nCellWidth,
				nCellHeight;
			GetGrid(r, out nCellWidth, out nCellHeight);

			DrawTextStyles
				dts = DrawTextStyles.None;

			if ((m_LegendBoxProps & LegendBoxStyles.Wordbreak) != 0) {
				dts |= DrawTextStyles.WordBreak;
			}
			else {
				dts |= DrawTextStyles.SingleLine;
			}
			// Spread layout with single-line text centers the text vertically in cells taller than
			// one line.
			if (m_LayoutStyle == ContentLayout.Spread && (m_LegendBoxProps & LegendBoxStyles.Wordbreak) == 0) {
				rect.Y += (nCellHeight - m_nFontHeight) / 2;
			}
			// Left to right, text starts after the marker column; right to left, the marker column
			// sits to the right of the text.
			if (!this.IsRightToLeft) {
				rect.X += m_nMarkerWidth;
			}

			int
				nCol = 0, nRow = 0;
			// Position, fill rectangle and row/column are passed by ref so the grid continues from
			// one collection into the next.
			IEnumerator iter = EnumLegendBoxes().GetEnumerator();
			try {
				while (iter.MoveNext()) {
					ILegendItemCollection lics = (ILegendItemCollection)iter.Current;
					PaintLegendItems(doMe, lics, r,
									ref rect, ref rFill,
									ref nRow, ref nCol,
									nCellWidth, nCellHeight,
									dts, ref rOuter);
				}
			} finally {
				IDisposable disposable = iter as IDisposable;
				if (disposable != null)
					disposable.Dispose();
			}
			doMe.ReleaseResources ();
			return false;
		}
		/// <summary>
		/// Draws one collection's items into successive cells. In detecting mode it fills each
		/// item's text and key areas with the painter's brush instead of drawing, and returns true
		/// as soon as DetectCheck reports a hit.
		/// </summary>
		bool PaintLegendItems (GalleryPaintMark doMe,ILegendItemCollection lics, Rectangle rMain,
							ref Rectangle rect, ref Rectangle rFill,
							ref int nRow, ref int nCol,
							int nCellWidth, int nCellHeight,
							DrawTextStyles dts, ref Rectangle r) {

			bool bDetected = false;
			bool bIsHorizontal = false;
			int nMarkHeight = 0;
			int nBottom = r.Bottom;

			Font
				fText = this.Font,
				fCollection = fText;
			bool
				bFontCreated = false;
			Color
				clrText;
			if (doMe.IsStyle (ChartStyles.Monochrome))
				clrText = Color.Black;
			else
				clrText = TextColor;

			bool bInverted = false;
			if (m_itemAttributes != null) {
				// Collection-level attributes can override color, font style and inversion; a font
				// made here is owned and disposed at the end.
				LegendItemAttributes liaCollection = m_itemAttributes.GetAttributes((ILegendBoxItemCollection)lics);
				if (liaCollection != null) {
					SetItemColor(liaCollection, ref clrText, ref fText);
					if (fText != fCollection) {
						bFontCreated = true;
						fCollection = fText;
					}
					bInverted = liaCollection.Inverted;
				}
			}

			StringAlignment
				strAlign0 = IsRightToLeft ? StringAlignment.Far : StringAlignment.Near,
				strAlign12 = StringAlignment.Near;
			doMe.InitializePaint (false);
			// BeforeLoop may report horizontal markers, which then take the full cell height.
			lics.BeforeLoop (doMe, bInverted, true, ref bIsHorizontal);
			if (bIsHorizontal)
				nMarkHeight = nCellHeight;

			// The last row is clipped to the bottom of the area.
			rect.Height = Math.Min(nCellHeight, nBottom - rect.Y);
			// With HidePartial, a collection whose first row would be cut off is skipped entirely.
			if ((m_LegendBoxProps & LegendBoxStyles.HidePartial) != 0 &&
				rect.Y + nCellHeight - m_nLineSpacingPixels > nBottom)
				return bDetected;

			DrawText
				drawText0 = new DrawText (clrText, strAlign0, strAlign12, dts);
			DrawText
				drawText12 = new DrawText (clrText, StringAlignment.Near, StringAlignment.Near);
			doMe.m_flags |= PaintMarkFlags.NoHighlightAttr;

			IGraphicsEx
				gx = doMe.m_gx;

			string	sLabelText,
				sValueText;
			ILegendBoxItem iLBI;
			Size	size;
			int nIndex;
			while (lics.NextItem (doMe, false, out sLabelText, out sValueText, out iLBI, out nIndex)) {
				// Items with empty value text take no cell; ItemFromPoint skips them the same way.
				if (string.IsNullOrEmpty (sValueText))
					continue;
				if (rect.Y > rMain.Bottom)
					break;

				Color clrCurrent = clrText;
				if (m_itemAttributes != null) {
					// Items hidden by their attributes also take no cell; a per-item font style
					// creates a font disposed after the item.
					LegendItemAttributes lia = m_itemAttributes.GetAttributes((ILegendBoxItemCollection)lics, nIndex);
					if (lia != null) {
						if (!lia.Visible)
							continue;
						SetItemColor(lia, ref clrCurrent, ref fText);
					}
				}

				// Left to right, the text gets the cell minus the marker column; right to left,
				// the marker width is taken off after clipping to the area's right edge.
				if (strAlign0 != StringAlignment.Far)
					rect.Width = Math.Min (nCellWidth - m_nMarkerWidth, rMain.Right - rect.X) + 1;
				else
					rect.Width = Math.Min (nCellWidth, rMain.Right - rect.X) - m_nMarkerWidth + 1;

				if (doMe.m_highlightState == HighlightState.Dimmed) {
					clrCurrent = doMe.DimmedColor (clrCurrent);
				}

				// Draw text
				if (!doMe.m_bDetecting) {
					drawText0.DrawString (gx, fText, sValueText, ref rect, clrCurrent);
				}
				else {
					size = gx.MeasureString (sValueText, fText).ToSize ();
					Rectangle
						rValue = ChartHelpers.AlignInRectangle (ref rect, ref size, strAlign0, strAlign12, false, strAlign0 == StringAlignment.Far);
					gx.FillRectangle (doMe.m_brushFill, rValue);
				}

				// Key legends draw the label with a colon in the marker column, on the side facing
				// the value text.
				if (lics.HasKeyLegends) {
					if (strAlign0 != StringAlignment.Far)
						sLabelText += ":";
					else
						sLabelText = ":" + sLabelText;

					if (strAlign0 != StringAlignment.Far) {
						rFill.X = rect.Left - m_nMarkerWidth + m_nCharWidth / 4;
						rFill.Width = Math.Min (m_nMarkerWidth, rMain.Right - rFill.X) - 1;
					}
					else {
						rFill.X = rect.Right + m_nCharWidth;
						rFill.Width = Math.Min (m_nMarkerWidth, rMain.Right - rFill.X) - 1 - m_nCharWidth / 4;
					}

					if (!doMe.m_bDetecting) {
						drawText12.DrawString (gx, fText, sLabelText, ref rFill, clrCurrent);
					}
					else {
						size = gx.MeasureString (sLabelText, fText).ToSize ();
						Rectangle
							rFillLabel = ChartHelpers.AlignInRectangle (ref rFill, ref size, StringAlignment.Near, StringAlignment.Near, false, strAlign0 == StringAlignment.Far);
						gx.FillRectangle (doMe.m_brushFill, rFillLabel);
					}
				}
				else if ((m_LegendBoxProps & LegendBoxStyles.NoColor) == 0) {
					// Draw marker
					int
						nMarkPosX;
					// Left to right, the marker is centered left of the text; right to left, it
					// sits past the text's right edge but not left of the area.
					if (strAlign0 != StringAlignment.Far)
						nMarkPosX = rect.X - (m_nMarkerWidth + m_nCharWidth / 2) / 2;
					else
						nMarkPosX = Math.Max (rect.Right + m_nCharWidth, rMain.X) + m_nMarkSize - m_nCharWidth / 4;

					int
						nPosY = rect.Y + m_nMarkSize;
					doMe.DrawCurrentMarker (nMarkPosX, nPosY, m_nMarkSize, nMarkHeight, lics.DrawLine (doMe));
				}

				// Only the per-item font is disposed here; the collection font is kept for the
				// following items.
				if (fText != fCollection) {
					fText.Dispose ();
					fText = fCollection;
				}

				if (doMe.m_bDetecting && doMe.DetectCheck ()) {
					bDetected = true;
					break;
				}

				// Moves to the next column, or wraps to the first column of the next row.
				nCol++;
				if (nCol < m_nCols) {
					rect.X += nCellWidth;
					continue;
				}

				rect.X = rMain.X;
				if (strAlign0 != StringAlignment.Far)
					rect.X += m_nMarkerWidth;
				rect.Y += nCellHeight;
				// With HidePartial, drawing stops before a row that would be cut off at the
				// bottom.
				if ((m_LegendBoxProps & LegendBoxStyles.HidePartial) != 0 &&
					rect.Bottom - m_nLineSpacingPixels > nBottom)
					break;

				rect.Height = Math.Min (nCellHeight, nBottom - rect.Y);
				rFill.Y = rect.Y;
				rFill.Height = rect.Height;
				nCol = 0;
				nRow++;
				// Items beyond m_nLines rows are not drawn.
				if (nRow >= m_nLines)
					break;
			}

			lics.AfterLoop (doMe);
			doMe.ReleaseResources ();
			drawText0.Dispose();
			drawText12.Dispose();
			// The collection font is disposed only when it was created here; otherwise it is
			// this.Font.
			if (bFontCreated)
				fCollection.Dispose ();
			gx.CurrentObject = null;
			return bDetected;
		}

		/// <summary>
		/// Layout without a main rectangle for the host's scale update.
		/// </summary>
		void OnSizeDoLayout (IGraphicsEx gx, ref Rectangle r, bool printing) {
			Rectangle rMain = Rectangle.Empty;
			OnSizeDoLayout (gx, ref r, printing, ref rMain);
		}
		/// <summary>
		/// Recomputes all measurements and the grid, then clears the dirty bit. Uses r if not
		/// empty, else DisplayRectangle, and creates and disposes its own graphics when none is
		/// given.
		/// </summary>
		void OnSizeDoLayout (IGraphicsEx gx, ref Rectangle r, bool printing, ref Rectangle rMain) {
			if (ambient == null)
				return;

			ambient.UpdateScaleInfo (gx, printing, rMain);
			ScaleInfoBase
				si = ambient.ScaleInfo;
			m_aUpdates &= ~LegendFlags.a;

			bool bDisposeGraphics = false;
			if (gx == null) {
				gx = CreateGraphics ();
				bDisposeGraphics = true;
			}

			Rectangle rectMain;
			if (!r.IsEmpty) {
				rectMain = r;
			}
			else {
				rectMain = DisplayRectangle;
			}

			// Margins apply on both sides, hence the doubling.
			int
				nMarginX = si.LogicalToPhysical (MarginX * 2),
				nMarginY = si.LogicalToPhysical (MarginY * 2);

			Size size;
			Rectangle rect = rectMain;
			int
				nX = rect.Width - nMarginX,
				nY = rect.Height - nMarginY;
			size = new Size (nX, nY);

			Font font = Font;
			int nFont;
			nFont = (int)gx.GetFontHeight (font);
			m_nFontHeight = nFont;
			// A 16 px font with spacing 1.5 gives (int)(16*0.5) = 8 extra pixels per line.
			m_nLineSpacingPixels = (int)(nFont * (m_LineSpacing-1));
			m_nMarkSize = nFont / 2;
			SizeF 
				sizeF = gx.MeasureString ("o", font);
			Size
				osize = sizeF.ToSize();
			m_nCharWidth = Math.Max (osize.Width, 8);

			// Accumulators are reset because MeasureLine only grows them with Math.Max and adds to
			// the count.
			m_nItemCount = 0;
			m_nMaxWidth = m_nMarkerWidth = 0;
			IEnumerator iEnumerator = EnumLegendBoxes().GetEnumerator();
			try {
				while (iEnumerator.MoveNext ()) {
					ILegendItemCollection listCurrent = (ILegendItemCollection)iEnumerator.Current;
					MeasureLine (listCurrent, gx, printing);
				}
			} finally {
				IDisposable disposable = iEnumerator as IDisposable;
				if (disposable != null)
					disposable.Dispose ();
			}
			// After measuring, the cell width includes the marker column and the pitch includes
			// line spacing; CalcSize and GetGrid rely on both.
			m_nMaxWidth += m_nMarkerWidth;
			m_nFontHeight += m_nLineSpacingPixels;
			
			// actual=true clamps the grid to what fits in the available size.
			DockLogicalHints (this.Dock, ref size, out m_nLines, out m_nCols, true);

			if (bDisposeGraphics)
				((IDisposable)gx).Dispose ();
		}
		/// <summary>
		/// Adds one collection's visible items to the count and widens the text width, marker
		/// column and line height as needed; collections with no visible items change nothing.
		/// Measurements in logical units are scaled when printing.
		/// </summary>
		private void MeasureLine (ILegendItemCollection lics, IGraphicsEx gx, bool printing) {
			Size size;
			bool bPhysical;
			Size
				textSize;
			int
				n,
				nKeyWidth,
				nMarkerWidth;
			int
				nLabelCount;

			nLabelCount = CountVisibleItems(lics);
			if (nLabelCount == 0)
				return;

			Font font = this.Font;
			textSize = lics.GetTextExtent (gx, font, out bPhysical, out size);

			n = textSize.Width;
			nKeyWidth = 0;
			if (lics.HasKeyLegends)
				nKeyWidth = size.Width + m_nCharWidth;

			if (printing && !bPhysical) {
				ScaleInfoBase si = ambient.ScaleInfo;
				n = si.LogicalToPhysical (n);
				nKeyWidth = si.LogicalToPhysical (nKeyWidth);
			}
			if (IsHorizontal)
				n += m_nCharWidth;

			if (lics.HasKeyLegends)
				nMarkerWidth = nKeyWidth;
			else
				nMarkerWidth = m_nMarkSize * 3;
			nMarkerWidth += m_nCharWidth / 2;

			m_nItemCount += nLabelCount;
			m_nMaxWidth = Math.Max(m_nMaxWidth, n);
			m_nMarkerWidth = Math.Max(m_nMarkerWidth, nMarkerWidth);
			m_nFontHeight = Math.Max (m_nFontHeight, textSize.Height);
		}
		/// <summary>
		/// Vertical docks fill columns first, horizontal docks fill rows first. Example, vertical:
		/// 10 items, 3 lines fit, so cols = (10+2)/3 = 4; if 4 columns fit, lines = (10+3)/4 = 3;
		/// if only 2 fit, lines = 3 and, when actual, cols are clamped to 2, leaving items undrawn.
		/// </summary>
		private void DockLogicalHints (DockArea da, ref Size sizeAvail, out int lines, out int cols, bool actual) {
			int
				iAvail,
				iPossiblePerLine,
				cPossiblePerLine;
			
			if (m_nItemCount == 0) {
				lines = cols = 0;
				return;
			}
			// Without HidePartial the spacing of the last line is added back, since no spacing
			// follows the last line.
			if ((m_LegendBoxProps & LegendBoxStyles.HidePartial) == 0)
				iAvail = sizeAvail.Height + m_nLineSpacingPixels;
			else
				iAvail = sizeAvail.Height + m_nMarginY - ExternalGap;

			// How many cells fit across and down, never more than the item count.
			cPossiblePerLine = Math.Min (m_nItemCount, sizeAvail.Width / m_nMaxWidth);
			iPossiblePerLine = Math.Min (m_nItemCount, iAvail / m_nFontHeight);

			if (ChartHelpers.IsVertical (da)) {
				if (iPossiblePerLine == 0) {
					lines = cols = 0;
					return;
				}
				// Number of columns needed to list everything
				cols = (m_nItemCount + iPossiblePerLine - 1) / iPossiblePerLine;
				if (cols > cPossiblePerLine)
					lines = Math.Min (m_nItemCount, iPossiblePerLine);
				else
					lines = (m_nItemCount + cols - 1) / cols;
			} else {
				if (cPossiblePerLine == 0) {
					lines = cols = 0;
					return;
				}
				// Number of lines needed to list everything
				lines = (m_nItemCount + cPossiblePerLine - 1) / cPossiblePerLine;
				if (lines > iPossiblePerLine)
					cols = Math.Min (m_nItemCount, cPossiblePerLine);
				else
					cols = (m_nItemCount + lines - 1) / lines;
			}
			if (actual) {
				lines = Math.Min (lines, iPossiblePerLine);
				cols = Math.Min (cols, cPossiblePerLine);
			}
			// With word break, or without HidePartial, at least one column is kept so text still
			// shows when even one cell is too wide.
			if (cols == 0 &&
				((m_LegendBoxProps & LegendBoxStyles.Wordbreak) != 0 || (m_LegendBoxProps & LegendBoxStyles.HidePartial) == 0)) {
				cols = 1;
			}
		}

		/// <summary>
		/// Right-to-left comes from the host or the RightAlign style.
		/// </summary>
		bool IsRightToLeft {
			get {
				return ambient.RightToLeft || ((this.m_LegendBoxProps & LegendBoxStyles.RightAlign) != 0);
			}
		}
		/// <summary>
		/// Returns the host's collections that are shown in the legend and not hidden by collection
		/// attributes, sorted by the attributes' comparer when attributes exist; layout, painting
		/// and hit testing all use this order.
		/// </summary>
		ICollection EnumLegendBoxes() {
			ILegendItemCollection[] aLegend = ambient.LegendBoxItems;
			ArrayList lic = new ArrayList ();
			foreach (ILegendItemCollection iLIC in aLegend) {
				if (!iLIC.ShowInLegend)
					continue;
				bool bVisible = true;
				if (m_itemAttributes != null) {
					LegendItemAttributes lia = m_itemAttributes.GetAttributes((ILegendBoxItemCollection)iLIC);

					if ((lia != null) && !lia.Visible)
						bVisible = false;
				}
				if (bVisible)
					lic.Add (iLIC);
			}
			if (m_itemAttributes != null)
				lic.Sort (m_itemAttributes.GetComparer ());
			return lic;
		}
		/// <summary>
		/// Starts from the collection's own visible count and subtracts each label with non-empty
		/// text whose item attributes hide it.
		/// </summary>
		int CountVisibleItems(ILegendItemCollection lics) {
			int
				nLabels = lics.CountVisible();
			if (m_itemAttributes != null) {
				ILabelCollection
					lcol = lics.Labels;

				if (lcol != null) {
					for (int i = 0; i < lcol.Count; i++) {
						if (string.IsNullOrEmpty (lcol[i]))
							continue;

						LegendItemAttributes
							lia = m_itemAttributes.GetAttributes((ILegendBoxItemCollection)lics, i);

						if ((lia != null) && !lia.Visible)
							--nLabels;
					}
				}
			}
			
			return nLabels;
		}
		/// <summary>
		/// A non-empty text color replaces the current color; a style override creates a new font
		/// that the caller must dispose.
		/// </summary>
		static void SetItemColor (LegendItemAttributes itemAttributes, ref Color clrCurrent, ref Font fontCurrent) {
			Color
				color;
			color = itemAttributes.TextColor;
			if (!color.IsEmpty)
				clrCurrent = itemAttributes.TextColor;
			if (itemAttributes.FontStyle != NoFontStyle)
				fontCurrent = new Font (fontCurrent, itemAttributes.FontStyle);
		}
		#region Grid Handling

		/// <summary>
		/// Base cell is the measured width and pitch; horizontal docks or Spread stretch the height
		/// to fill, vertical docks or Spread stretch the width. Example: area 300 px, 2 columns, 80
		/// px measured width give 150 px cells.
		/// </summary>
		void GetGrid (Rectangle r, out int nCellWidth, out int nCellHeight) {
			nCellHeight = m_nFontHeight;
			if (ChartHelpers.IsHorizontalDock(Dock) || m_LayoutStyle == ContentLayout.Spread)
				nCellHeight = Math.Max(nCellHeight, r.Height / m_nLines);

			nCellWidth = m_nMaxWidth;
			if (ChartHelpers.IsVertical(Dock) || m_LayoutStyle == ContentLayout.Spread)
				nCellWidth = Math.Max(nCellWidth, r.Width / m_nCols);
		}

		/// <summary>
		/// Converts the point to a grid cell, turns it into a running index, finds the collection
		/// holding that index by subtracting each collection's visible count, then replays that
		/// collection's items with a detecting painter to get the point index, skipping empty and
		/// hidden items as painting does. Example: 3 columns, row 1 column 2 gives index 5; with 4
		/// items in the first collection it is item 1 of the second.
		/// </summary>
		bool ItemFromPoint (Point point, out ILegendItemCollection iLIC, out ILegendBoxItem iLBI, out int nItem) {
			iLIC = null;
			iLBI = null;
			nItem = -1;

			if (m_nLines == 0 || m_nCols == 0)
				return false;

			Rectangle
				r = m_rectDrawn;
			if (!r.Contains (point))
				return false;

			int
				nCellWidth,
				nCellHeight;
			GetGrid (r, out nCellWidth, out nCellHeight);

			int
				nCol = 0,
				nRow = 0;
			// With a single column or line the division is skipped and the index stays 0.
			if (m_nCols > 1)
				nCol = (point.X - r.Left) / nCellWidth;
			if (m_nLines > 1)
				nRow = (point.Y - r.Top) / nCellHeight;

			int nIndex = nRow * m_nCols + nCol;
			IEnumerator iter = EnumLegendBoxes ().GetEnumerator ();
			try {
				while (iter.MoveNext ()) {
					ILegendItemCollection lic = (ILegendItemCollection)iter.Current;
					int nLabelCount = CountVisibleItems (lic);
					if (nLabelCount > nIndex) {
						iLIC = lic;
						break;
					}
					nIndex -= nLabelCount;
				}
			} finally {
				IDisposable disposable = iter as IDisposable;
				if (disposable != null)
					disposable.Dispose ();
			}

			if (iLIC == null)
				return false;

			bool bInverted = false;
			if (m_itemAttributes != null) {
				LegendItemAttributes liaCollection = m_itemAttributes.GetAttributes((ILegendBoxItemCollection)iLIC);
				if (liaCollection != null)
					bInverted = liaCollection.Inverted;
			}

			// The painter gets a null Graphics; it is used only to step through items, not to
			// draw.
			GalleryPaintMark tDummy = new GalleryPaintMark(ambient as Chart, new GraphicsEx ((Graphics)null));
			tDummy.m_bDetecting = true;
			tDummy.InitializePaint (false);
			bool bDummy = false;
			iLIC.BeforeLoop (tDummy, bInverted, true, ref bDummy);

			string label;
			string value;
			ILegendBoxItem item;
			int nPoint;
			while (iLIC.NextItem (tDummy, false, out label, out value, out item, out nPoint)) {
				if (string.IsNullOrEmpty (value))
					continue;
				if (m_itemAttributes != null) {
					LegendItemAttributes lia = m_itemAttributes.GetAttributes((ILegendBoxItemCollection)iLIC, nPoint);
					if ((lia != null) && !lia.Visible)
						continue;
				}
				if (nIndex == 0)
					break;
				nIndex--;
			}

			nItem = nPoint;
			iLIC.AfterLoop (tDummy);
			iLBI = item;
			tDummy.ReleaseResources ();
			return true;
		}
		#endregion
		#region Data Reflected

		protected override DockBorder DefaultDockBorder { get { return DockBorder.Auto; } }
		protected override DockArea DefaultDock { get { return DockArea.Top; } }
		protected override bool DefaultVisible { get { return true; } }
		#endregion

		#region Object

		public override String ToString() {
			return "Legend Box";
		}
		#endregion

		
		#region Properties

		/// <summary>
		/// Comes from the host unless set explicitly; setting it repaints.
		/// </summary>
		[NotifyParentProperty(true)]
		
		public Color TextColor {
			get {
				return m_ColorAmbient.Get (ambient);
			}
			set {
				m_ColorAmbient.Set (value);
				Repaint ();
			}
		}

		[Browsable (false)]
		public Font Font {
			get {
                return m_FontAmbient.Get(ambient);
			}
			// A new font changes measurements, so the frame layout is recalculated.
			set {
                m_FontAmbient.Set(value);
				RecalcFrameLayout (true);
			}
		}

		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		[Browsable (false)]
		public LegendBoxStyles Style {
			get {
				return m_LegendBoxProps;
			}
			set {
				m_LegendBoxProps = value;
				Repaint ();
			}
		}

		[NotifyParentProperty (true)]
		[DefaultValue (ContentLayout.Center)]
		[EldevexDescription ("LegendBox.ContentLayout")]

		public ContentLayout ContentLayout {
			get {
				return m_LayoutStyle;
			}
			// Only Spread turns off Compact; the change marks layout dirty and repaints.
			set {
				m_LayoutStyle = value;
				Compact = m_LayoutStyle != ContentLayout.Spread;
				m_aUpdates |= LegendFlags.a;
				Repaint ();
			}
		}

		[NotifyParentProperty (true)]
		[EldevexDescription ("LegendBox.PlotAreaOnly")]
		[DefaultValue (true)]
		public new bool PlotAreaOnly {
			get {
				return base.PlotAreaOnly;
			}
			set {
				base.PlotAreaOnly = value;
			}
		}

		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		[Browsable (false)]
		public int MarginX {
			get {
				return m_nMarginX;
			}
			set {
				m_nMarginX = value;
				RecalcFrameLayout (true);
			}
		}

		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		[Browsable (false)]
		public int MarginY {
			get {
				return m_nMarginY;
			}
			set {
				m_nMarginY = value;
				RecalcFrameLayout (true);
			}
		}

		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		[Browsable (false)]
		public HighlightLegendAttributes Highlight {
			get {
				return highlight;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CustomLegendItemCollection CustomItems {
			// Created on first access with the current host.
			get {
				if (m_CustomItems == null)
					m_CustomItems = new CustomLegendItemCollection(ambient);
				return (m_CustomItems);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public LegendItemAttributesCollection ItemAttributes {
			get {
				// Created on first access; until then no attribute filtering, sorting or overrides
				// apply.
				if (m_itemAttributes == null)
					m_itemAttributes = new LegendItemAttributesCollection(ambient);
				return m_itemAttributes;
			}
		}

		[DesignerSerializationVisibility (DesignerSerializationVisibility.Content)]
		[Editor ("DravoTec.Designer.CfxCollectionEditor,DravoTec.Designer, Version=7.0.4721.17387", typeof (UITypeEditor))]
		[EldevexDescription ("LegendBox.Titles")]
		[NotifyParentProperty (true)]
		
		public new TitleCollection Titles {
			get {
				return base.Titles;
			}
		}

		[NotifyParentProperty (true)]
		[DefaultValue (DEF_LINESPACING)]
		[EldevexDescription ("LegendBox.LineSpacing")]
		public double LineSpacing {
			get {
				return m_LineSpacing;
			}
			// Changes line pitch, so layout is marked dirty and the frame recalculated.
			set {
				m_LineSpacing = value;
				m_aUpdates |= LegendFlags.a;
				RecalcFrameLayout (true);
			}
		}
		#endregion
		#region Methods
		/// <summary>
		/// Asks the host for a data-level repaint.
		/// </summary>
		public void SizeToFit () {
			this.ambient.Repaint(RepaintFlags.Data);
		}
		#endregion
		#region ShouldSerialize
		[EditorBrowsable (EditorBrowsableState.Never)]
		public bool ShouldSerializeFont () {
			return !m_FontAmbient.IsFromAmbient;
		}
		[EditorBrowsable (EditorBrowsableState.Never)]
		public bool ShouldSerializeTextColor () {
			return !m_ColorAmbient.IsFromAmbient;
		}
		[EditorBrowsable (EditorBrowsableState.Never)]
		public bool ShouldSerializeCustomItems () {
			return (m_CustomItems != null);
		}
		#endregion
	}
}
