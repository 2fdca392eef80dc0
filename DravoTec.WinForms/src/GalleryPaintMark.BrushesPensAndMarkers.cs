/*
 * Keeps the cached fill brush, border pen and marker pens of a gallery paint mark in step with the
 * current attributes, and draws marker shapes with them. UpdateFillBrush and UpdatePens rebuild a
 * GDI+ object only when the values it was built from change. They then dispose the old object and
 * raise NewBrush or NewPen in m_flags. DrawMarker and DrawCurrentMarker resolve the shape through
 * ResolveMarkerShape and hand the cached objects to the static DrawMarkerShape, which draws a
 * shape around a point from its half size. UpdateFillBrush, UpdatePens and DrawMarker do nothing
 * while m_bDetecting is set.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    internal sealed partial class GalleryPaintMark : PaintMarkBase
    {
	#region Methods

		/// <summary>
		/// Rebuilds m_brushFill from the fill mode and colors of m_attributesThis. When the cached
		/// brush still matches, or the mode is not Solid, Monochrome, Pattern or Gradient, it
		/// returns early and leaves the old brush, the 3D color and the flags untouched.
		/// </summary>
		void UpdateFillBrush(ref Rectangle rect, bool bRaised)
		{
			Color fillColor,altColor,color3D;
			Brush br = null;
			FillMode fillMode, fillModeNew;
			if (m_bDetecting)
				return;								// -> nothing to do
			fillColor = m_attributesThis.color;
			altColor = m_attributesThis.alternateColor;
			color3D = fillColor;
			br = null;
			fillMode = m_attributesThis.fillMode;
			fillModeNew = fillMode;
			switch (fillModeNew)
			{
				case FillMode.Solid:
					// The cached brush is reused while mode and colors match the last ones kept in
					// cachedFillMode and clrFill; a new brush is made only on a change, which keeps NewBrush
					// meaning "brush really changed".
					if (cachedFillMode != FillMode.Solid || fillColor != clrFill)
						br = new SolidBrush(fillColor);
					break;
				case FillMode.Monochrome:
				case FillMode.Pattern:
					// Monochrome is treated as a black-on-white pattern, so it shares the pattern
					// cache check and color3D becomes white for the 3D color.
					if (fillModeNew == FillMode.Monochrome)
					{
						fillColor = Color.Black;
						color3D = altColor = Color.White;
					}
					// Here clrBorder holds the second color of the last pattern or gradient brush,
					// not a pen color. The hatch style is compared too, so a change of pattern
					// alone rebuilds the brush.
					if (cachedFillMode != FillMode.Pattern || fillColor != clrFill || altColor != clrBorder || m_attributesThis.pattern != nHatchStyle)
						br = CreatePatternBrush(fillColor,altColor);
					break;
				case FillMode.Gradient:
					// Only the mode and the two colors are compared, so a new rect or bRaised with
					// the same colors keeps the gradient brush built earlier.
					if (cachedFillMode != FillMode.Gradient || fillColor != clrFill || altColor != clrBorder)
						br = CreateGradientBrush(fillColor,altColor,rect,bRaised);
					break;
				default:
					br = null;
					break;
			}
			if (br == null)
				return;
			// The 3D engine gets the new brush, with white as the 3D color for Monochrome, before
			// the old brush is disposed.
			if (m_engine3D != null)
				m_engine3D.SelectColor(m_gx,br,color3D,m_attributesThis.borderEffect);
			if (m_brushFill != null)
				m_brushFill.Dispose ();
			m_brushFill = br;
			clrFill = fillColor;
			clrBorder = altColor;
			// cachedFillMode keeps the mode as set, not the resolved one, so Monochrome is stored as
			// Monochrome and compared as such on the next call; since the pattern check asks for
			// Pattern, a Monochrome fill builds a new brush on every call.
			cachedFillMode = fillMode;
			nHatchStyle = m_attributesThis.pattern;
			m_flags |= PaintMarkFlags.NewBrush;
		}

		/// <summary>
		/// The border pen must be updated first, because UpdateMarkerPen reads m_bBorders, which
		/// UpdateBorderPen sets.
		/// </summary>
		void UpdatePens()
		{
			if (m_bDetecting)
				return;
			this.UpdateBorderPen();
			this.UpdateMarkerPen();
		}

		void UpdateBorderPen()
		{
			// When the gallery needs a pen, the pen comes from the line settings even if borders
			// are turned off.
			bool bNeedPen = ((m_dwTypeProp & GalleryProp.NeedPen) != 0);
			m_bBorders = !IsFlag (AttributesFlags.NoBorders);
			Pen pen = null;
			if (bNeedPen || m_bBorders)
			{
				LineInfo li = bNeedPen ? m_attributesThis.line : m_attributesThis.border;
				LineInfo ln = li;
				// With black true, GetBorderColor returns the fill color. Lines therefore take the
				// series color unless UseBorderForLines selects the border color or effect color.
				ln.color = GetBorderColor(bNeedPen && !IsFlag (AttributesFlags.UseBorderForLines));

				// The line field caches the LineInfo with its resolved color. A new pen is made
				// only when that LineInfo differs or no pen exists yet.
				if (!ln.Equals(ref line) || m_penBorder == null)		// lines pen have changed
				{
					pen = ln.CreatePen();
					pen.Alignment = PenAlignment.Right; // This prevents from overlapping the fill color when applied on the Border
					line = ln;
				}
			}
			else
			{
				// A fully transparent pen is kept here, so m_penBorder is never null after this
				// method. It is replaced only when the pen is missing or not fully transparent.
				if (m_penBorder == null || m_penBorder.Color.A != 0)
					pen = new Pen (Color.Transparent);
			}
			if (pen != null)
			{
				if (m_penBorder != null)
					m_penBorder.Dispose();
				m_penBorder = pen;
				m_flags |= PaintMarkFlags.NewPen;
			}
		}

		/// <summary>
		/// Only galleries with the Marker property get a marker pen.
		/// </summary>
		void UpdateMarkerPen()
		{
			Pen p;
			if ((m_dwTypeProp & GalleryProp.Marker) == 0)
				return;
			// The existing pen is kept when no per-point color varies in m_dwMultiMask, no border
			// effect is set and borders are on. Anything else forces a rebuild.
			if (m_penMarker != null && (m_dwMultiMask & (MultiFlag.BorderColor | MultiFlag.Color)) == 0 &&
				m_attributesThis.borderEffect == BorderEffect.None && m_bBorders)
				return;
			if (m_penMarker != null && !m_bDetecting)
				this.m_penMarker.Dispose();
			// With borders off, the marker outline is drawn in the fill color.
			bool b = !m_bBorders;
			p = ChartHelpers.CreatePen(GetBorderColor(b),(float)m_attributesThis.border.width);
			m_penMarker = p;
			// m_penMarkerLeft draws the upper-left edges in DrawMarkerShape. For Raised it is the
			// shared Pens.White; otherwise it is the same object as m_penMarker, so it must not be
			// disposed on its own.
			if (m_attributesThis.borderEffect != BorderEffect.Raised)
				m_penMarkerLeft = m_penMarker;
			else
				m_penMarkerLeft = Pens.White;
		}

		/// <summary>
		/// A Monochrome fill or chart style wins and gives black. Otherwise black true picks the
		/// fill color. False picks the effect color derived from the fill color when a border
		/// effect is set, else the border color.
		/// </summary>
		Color GetBorderColor(bool black)
		{
			Color color;

			if (m_attributesThis.fillMode == FillMode.Monochrome || IsStyle (ChartStyles.Monochrome))
				return Color.Black;

			color = m_attributesThis.border.color;
			if (black)
				color = m_attributesThis.color;
			else if (m_attributesThis.borderEffect != BorderEffect.None)
				color = ChartHelpers.GetEffectColor(m_attributesThis.borderEffect, m_attributesThis.color);

			return color;
		}

		/// <summary>
		/// While detecting, a clone of the border pen is returned. Monochrome passes black to
		/// line.CreatePen and other styles pass Color.Empty. Without a line, the color comes from
		/// elementColor through GetColorOrDefault.
		/// </summary>
		public override Pen CreatePen(Line line,ElementColor elementColor)
		{
			Color color;
			if (m_bDetecting)
				return ChartHelpers.ClonePen(m_penBorder);
			color = Color.Empty;
			if (IsStyle(ChartStyles.Monochrome))
				color = Color.Black;
			if (line != null)
				return line.CreatePen(color);

			return new Pen(GetColorOrDefault(elementColor,Color.Empty));
		}

		/// <summary>
		/// line must not be null here. Black for Monochrome is set before ResolveColor, so the
		/// state still adjusts it. A highlighted element gets a pen one unit wider.
		/// </summary>
		public override Pen CreatePenWithDimming(Line line,HighlightState state)
		{
			Color color;
			Pen pen=null;
			if (m_bDetecting)
				return ChartHelpers.ClonePen(m_penBorder);
			color = line.Color;
			if(IsStyle(ChartStyles.Monochrome))
				color = Color.Black;
			color = ResolveColor(color, state);		// Get Color of Element with respective state
			pen = line.CreatePen(color);
			if (state == HighlightState.Highlighted)
				pen.Width += 1;
			return pen;
		}

		/// <summary>
		/// The NoBorders branch returns the shared Pens.Transparent, which callers must not
		/// dispose, and sets drawing false. The other branch returns a new pen in the effect color.
		/// </summary>
		public override Pen CreateBorderPen(Color color,BorderEffect effect,out bool drawing)
		{
			if (IsFlag (AttributesFlags.NoBorders))
			{
				drawing = false;
				return Pens.Transparent;
			}
			else
			{
				drawing = true;
				return new Pen(ChartHelpers.GetEffectColor(effect, color));
			}
		}

		/// <summary>
		/// size is a half size: the marker spans size2 = 2*size+1 pixels. With x=10 and size=3,
		/// size2 is 7, bl is 6 and br is 13, so the box starts one pixel left of x-size.
		/// </summary>
		public static void DrawMarkerShape(IGraphicsEx g,int x, int y, int size, MarkerShape shape, Brush brush, Pen penBorder, Pen penMarker, bool bMono, Font font, Image image, Color cMonoFill)
		{
			int size2 = size * 2+ 1;

			// create coords
			int bl = x-size-1, bt = y-size-1;
			int br = bl + size2, bb = bt + size2;

			Brush fill = brush;
			// In monochrome the brush is ignored and the fill is black.
			if (bMono) fill = Brushes.Black;

			// A picture marker without an image falls back to a square.
			if (shape == MarkerShape.Picture && image == null)
				shape = MarkerShape.Rect;

			switch (shape) {
				case MarkerShape.None:
					break;

				// a rectangle
				case MarkerShape.Rect:
					g.FillRectangle(fill, bl,bt,size2,size2);
					// Equal pens give a plain outline. Otherwise penMarker draws the left and top
					// edges one pixel inside and penBorder the bottom and right edges. DrawMarker
					// passes m_penMarkerLeft as penMarker, which is white for Raised.
					if (penBorder == penMarker)
						g.DrawRectangle(penBorder, bl,bt,size2,size2);
					else
					{
						g.DrawLine(penMarker, bl+1, bt+1, bl+1, bb);
						g.DrawLine(penMarker, bl+1, bt+1, br, bt+1);
						g.DrawLine(penBorder, bl, bb, br, bb);
						g.DrawLine(penBorder, br, bt, br, bb);
					}
					break;
				// a triangle
				case MarkerShape.Triangle:
					Point [] rgPoints = new Point [3];
					rgPoints[0].X = x;
					rgPoints[0].Y = y-size;
					rgPoints[1].X = x-size;
					rgPoints[1].Y = y+size;
					rgPoints[2].X = x+size;
					rgPoints[2].Y = y+size;
				
					g.FillPolygon(fill, rgPoints);
					g.DrawPolygon(penBorder,rgPoints);
					// Highlights the left edge, from the apex to the lower-left corner.
					if (penBorder != penMarker)
						g.DrawLine(penMarker,rgPoints[0].X,rgPoints[0].Y,rgPoints[1].X,rgPoints[1].Y);
					break;

				// a circle
				case MarkerShape.Circle:
					g.FillEllipse(fill, bl,bt,size2,size2);
					g.DrawEllipse(penBorder, bl,bt,size2,size2);
					break;

				// a diamond
				case MarkerShape.Diamond:
				Point[] pts = new Point[4];
				pts[0].X = x;
				pts[0].Y = y-size;
				pts[1].X = x+size;
				pts[1].Y = y;
				pts[2].X = x;
				pts[2].Y = y+size;
				pts[3].X = x-size;
				pts[3].Y = y;

				g.FillPolygon(fill, pts);
				g.DrawPolygon(penBorder,pts);
				// The highlight runs along the upper-left edge, moved one pixel inward.
				if (penBorder != penMarker)
					g.DrawLine(penMarker,pts[0].X,pts[0].Y+1,pts[3].X+1,pts[3].Y);
				break;

				// a cross
				case MarkerShape.Cross:
					// Each arm is a 2-pixel-high outlined box with a 1-pixel line of fill drawn
					// inside it.
					g.DrawRectangle(penBorder,bl-1, y-1, size2+2, 2);
					g.DrawRectangle(penBorder,x-1, bt-1, 2, size2+2);
					g.FillRectangle(fill,bl, y, size2+1, 1);
					g.FillRectangle(fill,x, bt, 1, size2+1);
					break;

				// an inverted triangle
				case MarkerShape.InvertedTriangle:
					Point [] rgInvertedPoints = new Point [3];

					rgInvertedPoints[0].X = x;
					rgInvertedPoints[0].Y = y+size;
					rgInvertedPoints[1].X = bl;
					rgInvertedPoints[1].Y = bt;
					rgInvertedPoints[2].X = x+size;
					rgInvertedPoints[2].Y = bt;
				
					g.FillPolygon(fill, rgInvertedPoints);
					g.DrawPolygon(penBorder,rgInvertedPoints);
					if (penBorder != penMarker)
						g.DrawLine(penMarker,bl+1,bt+1,rgInvertedPoints[2].X-1,bt+1);
					break;

				// an X marker
				case MarkerShape.X:
					// The brush becomes a pen so that each diagonal is drawn in the fill color,
					// with border lines one pixel to each side. The last four lines cap the ends,
					// and penFill is disposed after use.
					Pen penFill = ChartHelpers.CreatePenFromBrush(fill);
					g.DrawLine(penBorder, bl-1, bt, br-1, bb);
					g.DrawLine(penFill, bl, bt, br, bb);
					g.DrawLine(penBorder, bl+1, bt, br+1, bb);
					g.DrawLine(penBorder, br-1, bt, bl-1, bb);
					g.DrawLine(penFill, br, bt, bl, bb);
					g.DrawLine(penBorder, br+1, bt, bl+1, bb);
					g.DrawLine(penBorder, bl-1, bt, bl+1, bt);
					g.DrawLine(penBorder, bl-1, bb, bl+1, bb);
					g.DrawLine(penBorder, br-1, bt, br+1, bt);
					g.DrawLine(penBorder, br-1, bb, br+1, bb);
					penFill.Dispose();
					break;
				
				// a line marker
				case MarkerShape.HorizontalLine:
					g.FillRectangle(fill, bl,y,size2+1,1);
					g.DrawRectangle(penBorder,bl-1,y-1,size2+2,2);
					break;

				// a line marker
				case MarkerShape.VerticalLine:
					g.FillRectangle(fill, x,bt, 1, size2+1);
					g.DrawRectangle(penBorder,x-1,bt-1, 2, size2+2);
					break;
					
				// a marble
				case MarkerShape.Marble:
					Renderer3D.DrawShadedSphere(g,bl,bt,size2,size2,fill,penBorder,true,cMonoFill);
					break;
				case MarkerShape.Picture:
					// This is the same box size as the other shapes, but it starts at x-size
					// instead of bl.
					RectangleF rc = new Rectangle(x - size, y - size, size * 2 + 1, size * 2 + 1);
					g.DrawImage(image,rc);
					break;
				// ResolveMarkerShape turns Many into a single shape, so this case is reached only
				// when Many is passed in unresolved. It draws a gray square, a gray circle and a
				// triangle in the given brush, each one pixel smaller and offset.
				case MarkerShape.Many:
					// override previous params
					DrawMarkerShape(g, x-1, y-1, size-1, MarkerShape.Rect, Brushes.Gray, Pens.Black, penMarker, bMono, font, image, cMonoFill);
					DrawMarkerShape(g, x+1, y+1, size-1, MarkerShape.Circle, Brushes.Gray, Pens.Black, penMarker, bMono, font, image, cMonoFill);
					DrawMarkerShape(g, x+0, y+2, size-1, MarkerShape.Triangle, brush, penBorder, penMarker, bMono, font, image, cMonoFill);
					break;

				// Negative shape values carry a character code: the absolute value is drawn as one
				// character in font, centered on (x,y). Positive values without a case draw
				// nothing.
				default:																	// font based type marker
					if ((int)shape < 0)
					{
						String s = new String((char)Math.Abs((int)shape), 1);
						StringFormat sf = new StringFormat();
						sf.Alignment = StringAlignment.Center;
						sf.LineAlignment = StringAlignment.Center;
						g.DrawString(s, font, fill, x, y, sf);
						sf.Dispose();
					}
					break;
			}
		}

		/// <summary>
		/// The marker size from the attributes serves as the half size.
		/// </summary>
		public override void DrawMarker(int x,int y,int z)
		{
			DrawMarker (x,y,z,(int)m_attributesThis.markerSize);
		}

		public override void DrawMarker(int x,int y,int z,int nHalfSize)
		{
			if (m_attributesThis.markerShape == MarkerShape.None)
				return;
			if (!m_bDetecting)
			{
				bool bVisible = IsFlag (AttributesFlags.Show3D);
				Point p;
				Point3D p3D;
				// m_zWidth is added to z when IsVisible reports true for the fixed point
				// (0,0,100).
				if (m_engine3D.IsVisible(0,0,100,out p3D))
					z += m_zWidth;
				// The point is projected only with Show3D; otherwise x and y are used as given and
				// z has no effect.
				if (bVisible)
				{
					Point3D pt = new Point3D();
					pt.x = x;
					pt.y = y;
					pt.z = z;
					p = m_engine3D.Project (ref pt);
					x = p.X;
					y = p.Y;
				}
			}
			else
				return;
			MarkerShape shape = ResolveMarkerShape (m_currentSeries,m_attributesThis.markerShape,m_attributesThis.fillMode);
			// m_penMarker goes in as penBorder and m_penMarkerLeft as penMarker, so the upper-left
			// highlight appears only for a Raised effect.
			DrawMarkerShape (m_gx,x,y,nHalfSize,shape,m_brushFill,m_penMarker,m_penMarkerLeft, IsStyle(ChartStyles.Monochrome), m_markerFont, m_attributesThis.image,m_attributesThis.color);
		}

		/// <summary>
		/// Galleries without the Marker property use m_penBorder for both pens, which gives shapes
		/// a plain outline, and monochrome is then not forced. border decides whether the border
		/// pen draws a line through the symbol, and a missing fill brush becomes transparent.
		/// </summary>
		public void DrawCurrentMarker(int x,int y,int nHalfWidth,int nHeight,bool border)
		{
			MarkerShape shape = ResolveMarkerShape (m_currentSeries,m_attributesThis.markerShape,m_attributesThis.fillMode);
			bool bNeedPen = ((m_dwTypeProp & GalleryProp.Marker) != 0);
			DrawMarkerSymbol (m_gx,shape,x,y,nHalfWidth,nHeight,border ? m_penBorder : null,
				m_brushFill!=null ? m_brushFill : Brushes.Transparent,bNeedPen ? m_penMarker : m_penBorder,
				bNeedPen ? m_penMarkerLeft : m_penBorder,m_markerFont, bNeedPen ? IsStyle(ChartStyles.Monochrome) : false, m_attributesThis.image,m_attributesThis.color);
		}

		/// <summary>
		/// A nonzero nHeight draws only a filled bar, 2*nHalfWidth wide and nHeight high, centered
		/// on the point. Otherwise a given pen draws a horizontal line for shapes other than
		/// Picture and character markers, and the shape shrinks: with nHalfWidth 4 the line runs
		/// from xPos-6 to xPos+6 and the shape gets half size 2.
		/// </summary>
		public static void DrawMarkerSymbol(IGraphicsEx g,MarkerShape shape,int xPos,int yPos,int nHalfWidth,int nHeight,Pen pen,Brush brush,Pen penBorder, Pen penMarker, Font font, bool bMono, Image image, Color cMonoFill )
		{
			if (nHeight != 0)
			{
				g.FillRectangle(brush,xPos - nHalfWidth, yPos - nHeight/2, nHalfWidth*2, nHeight);
				return;
			}
			if (shape != MarkerShape.Picture && pen != null && (int)shape >= 0)
			{
				g.DrawLine(pen, xPos - nHalfWidth*3/2, yPos, xPos + nHalfWidth*3/2, yPos);
				nHalfWidth /= 2;
			}

			if (shape != MarkerShape.None)
				DrawMarkerShape(g, xPos,yPos,nHalfWidth,shape,brush, penBorder, penMarker, bMono, font, image, cMonoFill);
		}

		/// <summary>
		/// Many picks a shape per series as nSeries%11 plus one: series 0 to 10 get shape values 1
		/// to 11, and series 13 gets 3. Marble is kept only with a Solid fill and otherwise becomes
		/// a circle.
		/// </summary>
		public static MarkerShape ResolveMarkerShape(int nSeries,MarkerShape markerShape,FillMode fillMode)
		{
			if (markerShape == MarkerShape.Many)
				markerShape = (MarkerShape)(1+(nSeries%11));
			if (markerShape == MarkerShape.Marble)
				if (fillMode != FillMode.Solid)
					markerShape = MarkerShape.Circle;
			return markerShape;
		}
		#endregion Methods
	}
}
