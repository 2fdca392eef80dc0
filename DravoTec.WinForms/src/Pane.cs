/*
 * Holds one chart pane: its y-axis collection, optional heading, back color, background adornment,
 * size proportion and separation. Layout runs in two steps. MeasureAxisExtent caches the heading
 * strip size in MaxSize. ComputeOffsets then turns MaxSize and the proportions into OffMin and
 * OffMax, which GetInnerBounds and GetHeadingRectangle use to cut the pane out of the scale info's
 * chart rectangle. Painting runs through PaintPane (flat frame or 3D walls) and ResolveAxisPaint
 * (heading, then axes), and HitTest checks axes, interior and heading in turn. Property setters
 * request repaints through the ambient, and IPersistable.Serialize moves the same fields to and
 * from storage.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms
{
	/// <summary>
	/// Describes a pane in a multiple-pane chart.
	/// </summary>
	[TypeConverter(typeof(InstanceDescriptorConverter))]
	public class Pane : MarshalByRefObject, IRequiresAmbient, IRequiresIndex, IPersistable, IUIObject, IDisposable
	{
		#region Member Variables

		/// <summary>
		/// Space reserved for a vertical pane that has neither a heading nor an explicit
		/// separation.
		/// </summary>
		const int DefaultY2Size				= 15;
		/// <summary>
		/// Gap added after the heading text when Separation is left at -1 (automatic).
		/// </summary>
		const int DefaultDividerSize	    = 4;

		/// <summary>
		/// Null for panes built with the public constructors until SetAmbient runs, so each use
		/// either checks it or depends on it having been set.
		/// </summary>
		IAmbient Amb;
		AmbientColor Color;
		Title Heading;
		/// <summary>
		/// Pixel offsets from the two ends of the chart rectangle, written by ComputeOffsets and
		/// cleared by ResetOffsets.
		/// </summary>
		int OffMin;
		int OffMax;
		/// <summary>
		/// Relative size weight; its share of the sum over all panes decides this pane's length.
		/// </summary>
		double Prop;
		/// <summary>
		/// -1 means automatic; 0 or more is an explicit pixel gap.
		/// </summary>
		int SepPane;
		/// <summary>
		/// Cached result of MeasureAxisExtent, -1 until it runs; ComputeOffsets and
		/// GetHeadingRectangle read it.
		/// </summary>
		int MaxSize;
		AxisYCollection axes;
		IAdornment insideBackground;
		int Indx;
		bool visible;

		#endregion Member Variables



		#region Constructors

		/// <summary>
		/// Creates a pane.
		/// </summary>
		public Pane() : this(null)
			{}

		/// <summary>
		/// Creates a pane, assigning it a specific <paramref name='index'/>.
		/// </summary>
		/// <param name="index">The index.</param>
		public Pane(int index) : this(null)
		{
			Indx = index;
		}

		/// <summary>
		/// Sets the same defaults that Serialize uses for Proportion, Separation and Visible. The
		/// axis collection gets both the ambient and this pane.
		/// </summary>
		internal Pane(IAmbient ambient)
		{
			Amb = ambient;
			Indx = -1;
			SepPane = -1;
			Prop = 1;
			MaxSize = -1;
			axes = new AxisYCollection(ambient, this);
			Color = new AmbientColor(ElementColor.Pane);
			visible = true;
		}

		#endregion Constructors


		#region IRequiresAmbient Members

		/// <summary>
		/// Pushes the new ambient into the axes and an existing heading, and restores the heading's
		/// default alignment to Near, as the lazy Title getter does.
		/// </summary>
		void IRequiresAmbient.SetAmbient(IAmbient aAmb)
		{
			Amb = aAmb;
			AmbientUtils.SetAmbient(axes, aAmb);
			AmbientUtils.SetAmbient(Heading, aAmb);
			if (Heading != null)
				Heading.AlignmentDefault = StringAlignment.Near;
		}
		#endregion


		#region IRequiresIndex Members

		void IRequiresIndex.SetIndex(int aIdx)
		{
			Indx = aIdx;
		}
		#endregion


		#region IPersistable Members

		/// <summary>
		/// One routine serves both load and save, because every field goes through aBase by ref or
		/// by return value. Colors, background and heading are touched only when their FileContents
		/// flag is set, so a file without them leaves the current values alone, while Axes are
		/// always exchanged.
		/// </summary>
		void IPersistable.Serialize(bool aSave, IPersistBase aBase)
		{
			FileContents contents = (FileContents)aBase.FileContents;
			aBase.Serialize("Index", ref Indx, 0);
			aBase.Serialize("Proportion", ref Prop, 1);
			aBase.Serialize("Separation", ref SepPane, -1);
			if ((contents & FileContents.ColorsAndStyles) != 0)
			{
				Color.Serialize("BackColor", aBase);
				insideBackground = (IAdornment)aBase.Serialize("InsideBackground", insideBackground, null, ObjFlags.SaveType);
			}
			axes = (AxisYCollection)aBase.Serialize("Axes", axes, "AxisYCollection", ObjFlags.DefaultState | ObjFlags.NoVersion);
			if ((contents & FileContents.Titles) != 0)
				Heading = (Title)aBase.Serialize("Title", Heading, "Title", ObjFlags.None);
			aBase.Serialize("Visible", ref visible, true);
		}

		#endregion


		#region IDisposable Members

		/// <summary>
		/// Disposes the axis collection and, if one was ever created, the heading.
		/// </summary>
		void IDisposable.Dispose()
		{
			((IDisposable)axes).Dispose();
			if (Heading != null) ((IDisposable)Heading).Dispose();
		}

		#endregion


		#region Private area

		/// <summary>
		/// Does nothing while no ambient is attached.
		/// </summary>
		private void Repaint()
		{
			if (Amb != null)
				Amb.Repaint(RepaintFlags.SoftRepaint);
		}

		private void Repaint(RepaintFlags aRepaintFlags)
		{
			if (Amb != null)
				Amb.Repaint(aRepaintFlags);
		}

		/// <summary>
		/// Worked cases: with a heading 20 pixels high and Separation -1 the result is 24; with no
		/// heading and Separation 3 it is 3; with no heading and Separation -1 it is 15 vertically
		/// and 0 horizontally. The result is stored in MaxSize, so this must run before
		/// ComputeOffsets.
		/// </summary>
		internal int MeasureAxisExtent(IGraphicsEx grfx, bool bHorizontal)
		{
			int sArea = 0;
			if (Heading != null)
				sArea = Heading.GetTextHeight(grfx);
			if (sArea > 0)
			{
				if (SepPane >= 0)
					sArea += SepPane;
				else
					sArea += DefaultDividerSize;
			}
			else
			{
				if (SepPane >= 0)
					sArea = SepPane;
				else if (!bHorizontal)
					sArea += DefaultY2Size;
			}
			return MaxSize = sArea;
		}

		internal void PaintAxes(ScaleInfoBase si, IGraphicsEx grfx, RepaintFlags aRepaintFlags, ref Rectangle boundingRect)
		{
			if (!visible) return;
			axes.PaintAxes(si, grfx, aRepaintFlags, ref boundingRect);
		}

		/// <summary>
		/// Lays out every axis against this pane's current offsets; an invisible pane lays out
		/// nothing.
		/// </summary>
		internal void PaintAxesWithOffsets(ScaleInfoBase si, IGraphicsEx grfx, int x, int y)
		{
			if (!visible) return;
			foreach (Axis axis in axes)
				axis.LayoutAxis(si, grfx, x, y, OffMin, OffMax);
		}

		/// <summary>
		/// When the Before flag is set, the heading is drawn first; then the axes decide which
		/// parts still need painting.
		/// </summary>
		internal AxisPaint ResolveAxisPaint(GalleryPaintMark paint, Rectangle[] arRect, AxisPaint aPaintWhat)
		{
			if (!visible) return AxisPaint.None;

			if ((aPaintWhat & AxisPaint.Before) != 0)
				Paint(paint);
			return axes.GetAxisPaint(paint, arRect, aPaintWhat);
		}

		/// <summary>
		/// 3D charts get walls and flat charts get a background and frame. Axis scale info is
		/// applied afterward only when bAxes is set.
		/// </summary>
		internal void PaintPane(GalleryPaintMark paint, IAdornment aDefaultEndBackground, bool bAxes)
		{
			if (!visible) return;
			if (paint.IsFlag(AttributesFlags.Show3D))
				PaintWalls(paint);
			else
				this.Paint(paint, aDefaultEndBackground);
			if (bAxes) axes.ApplyScaleInfo(paint);
		}

		/// <summary>
		/// Monochrome forces a transparent back color. A pane Background replaces the caller's
		/// default adornment. The background is drawn only if there is a visible color or an
		/// adornment and the PaintBar.Background bit is set.
		/// </summary>
		private void Paint(PaintMarkBase paint, IAdornment aDefaultEndBackground)
		{
			ScaleInfoBase sib = paint.m_scaleInfo;

			Color backColor;
			if (paint.IsStyle(ChartStyles.Monochrome))
				backColor = System.Drawing.Color.Transparent;
			else
				backColor = this.BackColor;

			if (this.Background != null)
				aDefaultEndBackground = insideBackground;

			bool paintBack = (backColor != System.Drawing.Color.Transparent) || (aDefaultEndBackground != null);
			Rectangle rcVis = GetInnerBounds(sib);

			// background of the pane
			if (paintBack && ((paint.m_wPaintBar & PaintBar.Background) != 0))
			{
				// CurrentObject is set only around this draw, so the graphics target associates it
				// with the pane, and it is cleared right after.
				paint.m_gx.CurrentObject = this;
				ChartHelpers.DrawBackground(paint.m_gx, ref rcVis, aDefaultEndBackground, backColor);
				paint.m_gx.CurrentObject = null;
			}

			// None stops after the background. Non-monochrome Frame3D draws a sunken edge and
			// stops. Monochrome Frame3D falls through to the same four-line frame as FlatFrame,
			// Math draws only the used margins, and any other style stops.
			switch (paint.m_axesStyle)
			{
				case AxesStyle.None:
					return;

				case AxesStyle.Frame3D:
					if (!paint.IsStyle(ChartStyles.Monochrome))
					{
						rcVis.Width += 1;
						rcVis.Height += 1;
						Color cEdge = this.BackColor;
						// A fully transparent pane color would give an invisible edge, so the
						// chart background color is used instead.
						if (cEdge.A == 0)
							cEdge = ((IAmbientDisplay)Ambient).GetElementColor(ElementColor.Background);
						SimpleBorderCore.DrawEdge(paint.m_gx, ref rcVis, BorderCoreType.RectTopLeft | BorderCoreType.RectRightBottomInside, BorderCoreFlag.Left | BorderCoreFlag.Right | BorderCoreFlag.Top | BorderCoreFlag.Bottom, cEdge, false);
						return;
					}
					break;

				case AxesStyle.Math:
				case AxesStyle.FlatFrame:
					break;

				default:
					return;
			}

			bool paintLeft;
			bool paintBottom;
			bool paintRight;
			bool paintTop;

			if (paint.m_axesStyle != AxesStyle.Math)
			{
				paintLeft = paintBottom = paintRight = paintTop = true;
			}
			else
			{
				// simple axes around whole chart
				UsedMargins mdBottom;
				UsedMargins mdTop;
				UsedMargins mdLeft;
				UsedMargins mdRight;

				// In a horizontal chart the axes swap roles: the pane's left edge follows the
				// bottom margin, its bottom the left margin, its right the top, and its top the
				// right.
				if (!sib.m_bHorizontal)
				{
					mdLeft = UsedMargins.Left;
					mdRight = UsedMargins.Right;
					mdBottom = UsedMargins.Bottom;
					mdTop = UsedMargins.Top;
				}
				else
				{
					mdLeft = UsedMargins.Bottom;
					mdRight = UsedMargins.Top;
					mdBottom = UsedMargins.Left;
					mdTop = UsedMargins.Right;
				}

				paintLeft = (((sib.m_usedMargins & mdLeft) != 0));
				paintBottom = (((sib.m_usedMargins & mdBottom) != 0));
				paintRight = (((sib.m_usedMargins & mdRight) != 0));
				paintTop = (((sib.m_usedMargins & mdTop) != 0));
			}

			Color cPen;
			if (paint.IsStyle(ChartStyles.Monochrome))
				cPen = System.Drawing.Color.Black;
			else
				cPen = System.Drawing.Color.Empty;

			// Vertical edges use the Y axis line and horizontal edges the X axis line. An Inverted
			// axis reverses the drawing direction of its edges. The try/finally blocks free each
			// pen even if drawing throws.
			Axis axisY = paint.m_axisY;
			Pen penY = axisY.Line.CreatePen(cPen);
			try
			{
				if (paintLeft)
				{
					if ((axisY.Style & AxisStyles.Inverted) != 0)
						paint.m_gx.DrawLine(penY, rcVis.Left, rcVis.Top, rcVis.Left, rcVis.Bottom);
					else
						paint.m_gx.DrawLine(penY, rcVis.Left, rcVis.Bottom, rcVis.Left, rcVis.Top);
				}
				if (paintRight)
				{
					if ((axisY.Style & AxisStyles.Inverted) != 0)
						paint.m_gx.DrawLine(penY, rcVis.Right, rcVis.Top, rcVis.Right, rcVis.Bottom);
					else
						paint.m_gx.DrawLine(penY, rcVis.Right, rcVis.Bottom, rcVis.Right, rcVis.Top);
				}
			}
			finally
			{
				if (penY != null)
					penY.Dispose();
			}

			Axis axisX = paint.m_axisX;
			Pen penX = axisX.Line.CreatePen(cPen);
			try
			{
				if (paintTop)
				{
					if ((axisX.Style & AxisStyles.Inverted) != 0)
						paint.m_gx.DrawLine(penX, rcVis.Right, rcVis.Top, rcVis.Left, rcVis.Top);
					else
						paint.m_gx.DrawLine(penX, rcVis.Left, rcVis.Top, rcVis.Right, rcVis.Top);
				}
				if (paintBottom)
				{
					if ((axisX.Style & AxisStyles.Inverted) != 0)
						paint.m_gx.DrawLine(penX, rcVis.Right, rcVis.Bottom, rcVis.Left, rcVis.Bottom);
					else
						paint.m_gx.DrawLine(penX, rcVis.Left, rcVis.Bottom, rcVis.Right, rcVis.Bottom);
				}
			}
			finally
			{
				if (penX != null)
					penX.Dispose();
			}
		}

		/// <summary>
		/// Math style draws three axis lines in 3D and returns. Frame3D and FlatFrame build cuboid
		/// walls, and other styles draw nothing. Wall thickness is converted from logical to
		/// physical units first.
		/// </summary>
		private void PaintWalls(PaintMarkBase paint)
		{
			ScaleInfoBase sib = paint.m_scaleInfo;
			bool bFloor = sib.HasFloor;

			// Inside chart area
			Color bColor;
			if (paint.IsStyle(ChartStyles.Monochrome))
			{
				bColor = System.Drawing.Color.Transparent;
			}
			else
			{
				bColor = this.BackColor;
			}

			int wallWidth = paint.m_scaleInfo.LogicalToPhysical(sib.m_wallWidth);
			Rectangle rcVis = GetInnerBounds(sib);

			paint.m_gx.CurrentObject = null;

			switch (paint.m_axesStyle)
			{
				case AxesStyle.Frame3D:
				case AxesStyle.FlatFrame:
					break;

				case AxesStyle.Math:
				{
					Color cPen;
					if (paint.IsStyle(ChartStyles.Monochrome))
						cPen = System.Drawing.Color.Black;
					else
						cPen = System.Drawing.Color.Empty;

					Pen pen = paint.m_axisY.Line.CreatePen(cPen);
					paint.m_engine3D.DrawLine(paint.m_gx, pen, sib.m_xWall, rcVis.Y - 1, 0, sib.m_xWall, rcVis.Bottom, 0);
					pen.Dispose();
					pen = paint.m_axisX.Line.CreatePen(cPen);
					paint.m_engine3D.DrawLine(paint.m_gx, pen, rcVis.Left, rcVis.Bottom, 0, rcVis.Right + 1, rcVis.Bottom, 0);
					paint.m_engine3D.DrawLine(paint.m_gx, pen, sib.m_xWall, rcVis.Bottom, 0, sib.m_xWall, rcVis.Bottom, sib.m_zMax);
					pen.Dispose();
					return;
				}

				default:
					return;
			}

			// A transparent color outside monochrome mode falls back to the chart background so
			// the walls stay visible.
			if (!paint.IsStyle(ChartStyles.Monochrome) && bColor.A == 0)
				bColor = ((IAmbientDisplay)Ambient).GetElementColor(ElementColor.Background);

			bool more;
			Pen shadowPen = paint.CreateBorderPen(bColor, BorderEffect.Opposite, out more);
			Brush brush1 = new SolidBrush(bColor);
			paint.m_engine3D.SelectColor(paint.m_gx, brush1, bColor, BorderEffect.None);

			bool scrolls = sib.IsStyle(ChartStyles.ScrollBars) && sib.IsStyle(ChartStyles.AllowScroll);
			// With scroll bars shown and scrolling allowed, an auto-scrolling axis makes its wall
			// at least 8 thick: a width of 4 becomes 8, while 10 stays 10.
			int yWallWidth = (scrolls && paint.m_axisY.AutoScroll) ? Math.Max(wallWidth, 8) : wallWidth;
			int xWallWidth = (scrolls && paint.m_axisX.AutoScroll) ? Math.Max(wallWidth, 8) : wallWidth;

			paint.m_gx.CurrentObject = this;

			// First cuboid: the side wall at m_xWall, extended yWallWidth in the direction of
			// m_x3DSig. It runs from the top of the inner bounds down to the bottom, plus the
			// floor thickness when there is a floor. Its depth is padded by wallWidth on the side
			// chosen by the sign of m_zSig.
			Point3D PickPoint3D = new Point3D();
			Point3D WallPoint3D = new Point3D();

			PickPoint3D.x = sib.m_xWall;
			WallPoint3D.x = sib.m_xWall + yWallWidth * sib.m_x3DSig;
			PickPoint3D.y = rcVis.Y;
			WallPoint3D.y = rcVis.Bottom + (bFloor ? xWallWidth : 0);
			PickPoint3D.z = sib.m_zSig > 0 ? 0 : -wallWidth;
			WallPoint3D.z = sib.m_zSig > 0 ? sib.m_zMax + wallWidth : sib.m_zMax;
			paint.m_engine3D.Cuboid(paint.m_gx, PickPoint3D, WallPoint3D, brush1, shadowPen, null, Face.All, Flag3D.None);

			// Second cuboid: the back wall across the full width at m_zWall, wallWidth deep toward
			// m_zSig. It reuses the y range set for the side wall.
			PickPoint3D.x = rcVis.Left;
			WallPoint3D.x = rcVis.Right;
			PickPoint3D.z = sib.m_zWall;
			WallPoint3D.z = sib.m_zWall + wallWidth * sib.m_zSig;
			paint.m_engine3D.Cuboid(paint.m_gx, PickPoint3D, WallPoint3D, brush1, shadowPen, null, Face.All, Flag3D.None);

			// Third cuboid, only when the scale has a floor: a slab under the plot, xWallWidth
			// thick, spanning depth 0 to m_zMax.
			if (bFloor)
			{
				PickPoint3D.x = rcVis.Left;
				WallPoint3D.x = rcVis.Right;
				PickPoint3D.y = rcVis.Bottom;
				WallPoint3D.y = rcVis.Bottom + xWallWidth;
				PickPoint3D.z = 0;
				WallPoint3D.z = sib.m_zMax;
				paint.m_engine3D.Cuboid(paint.m_gx, PickPoint3D, WallPoint3D, brush1, shadowPen, null, Face.All, Flag3D.None);
			}

			brush1.Dispose();
			// The shadow pen is disposed only when CreateBorderPen sets more; otherwise it is left
			// undisposed here.
			if (more)
				shadowPen.Dispose();

			paint.m_gx.CurrentObject = null;
		}

		/// <summary>
		/// Draws the heading, if any, in its strip. Highlight state is Never when highlighting is
		/// off; otherwise it is taken from the highlight resolver for this pane.
		/// </summary>
		private void Paint(GalleryPaintMark paint)
		{
			ScaleInfoBase si = paint.m_scaleInfo;
			if (HasTitle(paint))
			{
				Rectangle r = GetHeadingRectangle(si);
				HighlightState hs;
				hs = (paint.m_modeHighlight == HighlightModes.None) ? HighlightState.Never : paint.m_highlightManager.Resolver.GetState(HighlightType.Pane, this);
				Heading.DrawTitle(paint, null, ref r, true, hs);
			}
		}

		/// <summary>
		/// A rotated view suppresses the heading for drawing and hit testing alike.
		/// </summary>
		private bool HasTitle(PaintMarkBase paint)
		{
			return Heading != null && !paint.m_rotatedView;
		}

		/// <summary>
		/// Axes win over everything else. The pane interior counts only for hard hits (bSoft
		/// false), and the heading strip is tested last.
		/// </summary>
		internal IUIObject HitTest(GalleryPaintMark paint, Rectangle[] arRect, int x, int y, bool bSoft)
		{
			IUIObject get = axes.HitTestAxes(paint, arRect, x, y, bSoft);
			if (get != null) return get;
			Rectangle rc;
			if (!bSoft)
			{
				rc = GetInnerBounds(paint.m_scaleInfo);
				if (rc.Contains(x, y)) return this;
			}
			if (!HasTitle(paint)) return null;
			rc = GetHeadingRectangle(paint.m_scaleInfo);
			if (rc.Contains(x, y)) return Heading;
			return null;
		}

		/// <summary>
		/// Example for a vertical chart: chart Y=10, Height=300, OffMax=20, OffMin=30 gives Y=30,
		/// Height=250. A horizontal chart trims along X instead, and an invisible pane yields
		/// Rectangle.Empty.
		/// </summary>
		internal Rectangle GetInnerBounds(ScaleInfoBase si)
		{
			Rectangle rcPane = si.m_rcChart;

			if (!visible)
				return Rectangle.Empty;

			if (!si.m_bHorizontal)
			{
				rcPane.Y += OffMax;
				rcPane.Height -= OffMin + OffMax;
			}
			else
			{
				rcPane.X += OffMin;
				rcPane.Width -= OffMin + OffMax;
			}
			return rcPane;
		}

		/// <summary>
		/// The strip is shifted by the 3D depth displacement m_zDesp. Vertically it ends just above
		/// the inner bounds, MaxSize tall; horizontally it starts one pixel before Right minus
		/// OffMax and is MaxSize wide.
		/// </summary>
		private Rectangle GetHeadingRectangle(ScaleInfoBase si)
		{
			Rectangle rc = si.m_rcChart;

			rc.Y -= si.m_zDesp;
			rc.X += si.m_zDesp;

			int siz = MaxSize;
			if (!si.m_bHorizontal)
			{
				rc.Y = rc.Y + OffMax - siz + 1;
				rc.Height = siz;
				return rc;
			}
			rc.X = rc.Right - OffMax - 1;
			rc.Width = siz;
			return rc;
		}

		internal void UpdateTitleDock(ScaleInfoBase si)
		{
			if (Heading != null)
				Heading.Dock = si.m_bHorizontal ?
				DockArea.Left :
				DockArea.Top;
		}

		/// <summary>
		/// minOffset and maxOffset are running totals passed by ref, so each pane first moves them
		/// by its own MaxSize. Example: panes=400, curProp=2, Prop=1, totProp=2, MaxSize=20, both
		/// totals starting at 0. minOffset becomes 20 and maxOffset -20, so OffMin=(1*400)/2-20=180
		/// and OffMax=0+20=20. The int casts truncate toward zero.
		/// </summary>
		internal void ComputeOffsets(int panes, double curProp, double totProp, ref int minOffset, ref int maxOffset)
		{
			minOffset += MaxSize;
			maxOffset -= MaxSize;
			OffMin = (int)(((curProp - Prop) * panes) / totProp + maxOffset);
			OffMax = (int)(((totProp - curProp) * panes) / totProp + minOffset);
		}

		internal int OffsetFromMin
		{
			get { return OffMin; }
		}

		internal int OffsetFromMax
		{
			get { return OffMax; }
		}

		/// <summary>
		/// After this call, GetInnerBounds returns the whole chart rectangle.
		/// </summary>
		internal void ResetOffsets()
		{
			OffMin = OffMax = 0;
		}
		#endregion Private area

		#region Internal properties

		internal int Index
		{
			get { return Indx; }
		}

		internal IAmbient Ambient
		{
			get { return Amb; }
		}

		#endregion


		#region IUIObject Members

		HitType IHitTestElement.HitType
		{
			get { return HitType.Pane; }
		}

		object IHitTestElement.ContextData 
        { 
            get { return null; } 
        }

		/// <summary>
		/// Enables EditTitle only when title changes are allowed and the heading is absent or not
		/// rich text, then returns a fixed value.
		/// </summary>
		int IUIObject.GetCommandMenu()
		{
			ICommand c = Amb.GetCommand(CommandId.EditTitle);
			c.Enabled = Amb.ScaleInfo.IsChangeAllowed(
				AllowChanges.Titles) &&
				(Heading != null ? !Heading.RichText : true);
			return 34;
		}

		/// <summary>
		/// EditTitle goes through the Title property, which creates a heading if none exists, and
		/// stops further forwarding. Color has three cases: a fully transparent pane color recolors
		/// the chart's BackColor, an ambient-derived color recolors PlotAreaColor, and an own color
		/// is replaced; the last two keep their current alpha. Other commands set bContinue.
		/// </summary>
		void IUIObject.OnCommandEvent(object sender, CommandsEventArgs e, ref bool bForwardEvent)
		{
			switch ((CommandId)e.nID)
			{
				case CommandId.EditTitle:
					bForwardEvent = false;
					Title.StartEditing();
					return;

				case CommandId.Color:
				{
					Color clBackColor = BackColor;
					Color clPalette = Amb.GetPaletteColor(e.nID2);
					if (clBackColor.A == 0)
					{
						((Chart)Amb).BackColor = clPalette;
					}
					else if (Color.IsFromAmbient)
					{
						Color c = ((Chart)Amb).PlotAreaColor;
						((Chart)Amb).PlotAreaColor = ChartHelpers.WithAlpha(c.A,
							Amb.GetPaletteColor(e.nID2));
					}
					else
					{
						Color c = Color.Get(null);
						BackColor = ChartHelpers.WithAlpha(c.A, clPalette);
					}
					return;
				}
			}
			e.bContinue = true;
		}

		string IUIObject.GetString(UIString UIString)
		{
			switch (UIString)
			{
				case UIString.Name:
					return Heading != null ? Heading.Text : string.Empty;
				case UIString.Id:
					// Produces an identifier such as "B,2" for index 2.
					return string.Format(CultureInfo.InvariantCulture, "{0},{1}", 'B', Indx);
			}
			return "";
		}

		object IUIObject.GetValue(UIValue UIValue)
		{
			switch (UIValue)
			{
				case UIValue.BackColor:
					return BackColor;
			}
			return null;
		}

		bool IUIObject.MouseTrack(int x, int y)
		{
			return false;
		}

		public override string ToString()
		{
			// Shows a one-based number, so index 0 reads "Pane #1".
			return "Pane #" + (Indx+1).ToString(CultureInfo.InvariantCulture);
		}
		#endregion IUIObject Members



		#region Public properties

		/// <summary>
		/// Specifies the background graphics to be drawn behind the pane.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public IAdornment Background
		{
			get
			{
				return insideBackground;
			}
			// Attaches the adornment to the ambient as its host; the host is null when the ambient
			// isn't an IAdornmentHost or is absent.
			set
			{
				insideBackground = value;
				if (insideBackground != null)
				{
					insideBackground.Host = Ambient as IAdornmentHost;
				}
				Repaint();
			}
		}

		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		[EldevexDescription("Pane.Visible")]
		public bool Visible
		{
			get
			{ return visible; }
			// Asks for scale info to be rebuilt and axes reset, because an invisible pane has
			// empty bounds and paints nothing.
			set
			{
				visible = value;
				Repaint(RepaintFlags.SoftRepaint | RepaintFlags.SameScale | RepaintFlags.ScaleInfo | RepaintFlags.ResetAxes);
			}
		}

		[Browsable(false)]
		/// <summary>
		/// Gets the <see cref='AxisYCollection'/> of this pane.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AxisYCollection Axes
		{
			get { return axes; }
		}
		/// <summary>
		/// Gets the primary <see href='AxisY'/> of this pane.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[EldevexDescription("Pane.AxisY")]
		public AxisY AxisY
		{
			// Returns the first axis of the collection, which must therefore hold at least one.
			get { return axes[0]; }
		}

		/// <summary>
		/// Represents the size of this pane. The proportion sum of all panes represents the total size available.
		/// </summary>
		[DefaultValue(1d)]
		[EldevexDescription("Pane.Proportion")]
		[NotifyParentProperty(true)]
		public double Proportion
		{
			get { return Prop; }
			set
			{
				Prop = value;
				Repaint(RepaintFlags.SoftRepaint | RepaintFlags.SameScale | RepaintFlags.ResetAxes);
			}
		}
		/// <summary>
		/// Gets the pixel count of what separates this pane from the next. Use -1 for automatic or a positive integer for the specific number of pixels to use.
		/// </summary>
		[DefaultValue(-1)]
		[EldevexDescription("Pane.Separation")]
		[NotifyParentProperty(true)]
		public int Separation
		{
			get { return SepPane; }
			set
			{
				SepPane = value;
				Repaint(RepaintFlags.SoftRepaint | RepaintFlags.SameScale | RepaintFlags.ResetAxes);
			}
		}

		[NotifyParentProperty(true)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[EldevexDescription("Pane.Title")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		/// <summary>
		/// Gets the title of this pane (the area next to the y axes).
		/// </summary>
		public Title Title
		{
			// Reading this creates a heading on demand, which also makes ShouldSerializeTitle
			// return true from then on.
			get
			{
				if (Heading == null)
				{
					Heading = new Title();
					Heading.AlignmentDefault = Heading.Alignment = StringAlignment.Near;
					AmbientUtils.SetAmbient(Heading, Amb);
				}
				return Heading;
			}
			set
			{
				Heading = value;
				Repaint(RepaintFlags.SoftRepaint | RepaintFlags.SameScale | RepaintFlags.ResetAxes);
			}
		}

		/// <summary>
		/// Gets or sets the pane background color.
		/// </summary>
		[EldevexDescription("Pane.BackColor")]
		public Color BackColor
		{
			// The stored color is resolved through the ambient; ResetBackColor stores Color.Empty.
			get { return Color.Get(Amb); }
			set
			{
				Color.Set(value);
				Repaint();
			}
		}


		/// <summary>
		/// Gets the bounding rectangle, in client coordinates, of the this pane.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Rectangle BoundingRectangle
		{
			// Refreshes the ambient's scale info first so the offsets are current; this needs a
			// non-null ambient.
			get
			{
				Amb.UpdateScaleInfo(null, false, Rectangle.Empty);
				return GetInnerBounds(Amb.ScaleInfo);
			}
		}

		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackColor()
		{
			return !Color.IsFromAmbient;
		}

		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBackColor()
		{
			Color.Set(System.Drawing.Color.Empty);
		}

		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTitle()
		{
			return Heading != null;
		}

		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAxisY()
		{
			// True only for panes after the first, by index.
			return Indx > 0;
		}


		#endregion
	}
}
