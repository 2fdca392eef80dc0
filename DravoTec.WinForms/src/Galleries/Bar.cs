/*
 * Draws bars for a bar-type chart gallery. Paint finds where the bar sits inside its category slot
 * and which faces to draw, then hands the box to DrawBar. DrawBar turns the box into 3D corner
 * points and calls the 3D engine for the bar's shape. The Overlap flag is read and written by
 * Serialize and controls whether GetProperties adds SideBySide. Its setter pushes the new
 * properties to the ambient and repaints.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Galleries
{
	/// <include file='users/chart_type_gallery_bar_class.xml' path='doc/class/*'/>
	[DesignerSerializer("DravoTec.Designer.GalleryObjSerializer,DravoTec.Designer, Version=7.0.4721.17387",
	  "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public sealed class Bar : IGalleryType, IRequiresAmbient, IPersistable
	{
		/// <summary>
		/// Stays null until SetAmbient is called; Overlap checks it before recomputing and
		/// repainting.
		/// </summary>
		IAmbient m_ambient;
		bool m_overlap;
		/// <summary>
		/// Set through the DesignString attribute; when not null it replaces the default text
		/// returned by ToString.
		/// </summary>
		string m_label;

	  /// <include file='users/chart_type_gallery_bar_ctor_void.xml' path='doc/class/ctor[not(@params)]/*'/>
	  public Bar()
		{
		}

		void IRequiresAmbient.SetAmbient( IAmbient ambient )
		{
			m_ambient = ambient;
		}

		void IPersistable.Serialize( bool saving, IPersistBase persist )
		{
			// The same ref call serves loading and saving; false is the default value.
			persist.Serialize( "Overlap", ref m_overlap, false );
		}

		void IGalleryType.Reset()
		{
		}

		int IGalleryType.GetNumSeries( int rowCount )
		{
			// Each point draws from one series value.
			return 1;
		}

	  GalleryProp IGalleryType.GetProperties(int series)
		{
			GalleryProp p = (GalleryProp) 0;
			// The series argument picks one of three flag sets; any other value starts from no
			// flags at all.
			switch( series )
			{
				case 2:
					p = GalleryProp.Stacked | GalleryProp.Horz | GalleryProp.Cylinder | 
	          GalleryProp.Axis | GalleryProp.UseIniValues;
					break;

				case 12:
					p = GalleryProp.Horz | GalleryProp.Cylinder | GalleryProp.Axis;
					break;

				case 20:
					p = GalleryProp.Stacked | GalleryProp.Horz | GalleryProp.Cylinder | 
	          GalleryProp.Axis | GalleryProp.UseIniValues | GalleryProp.AlwaysHorz;
					break;
			}
			// Bars are laid out side by side unless Overlap is set.
			if( !m_overlap )
				p |= GalleryProp.SideBySide;
			return p;
		}

		object IGalleryType.GetAttr( int series, GalleryAttribute galleryAttribute, object param, PaintMarkBase p )
		{
			GalleryAttribute ga = galleryAttribute;
			switch( ga )
			{
				case GalleryAttribute.Highlight:
					return Chart.GetPointAttributes( Gallery.Bar, param );

				case GalleryAttribute.DesignString:
					// A param that is not a string clears the label, so ToString falls back to
					// "Bar".
					m_label = param as string;
					return null;

				case GalleryAttribute.NumSeriesPaint:
					return null;
			}

			return null;
		}

		void IGalleryType.Paint( int series, PaintMarkBase p, out int elementWidth, out int footPrintWidth )
		{
			int x = p.m_xyValue;
			// Centers the bar in its slot: a slot distance of 20 with a bar width of 10 gives (20
			// - 10 + 1) / 2 = 5 pixels of offset, multiplied by the axis sign.
			int xFirst = (p.m_xyDist - p.m_xyWidth + 1) / 2;  // x left, where marker starts
			int xThis = p.m_xyIndex + p.m_scaleInfo.m_xSign*xFirst;
			
			int width;
			// With several side-by-side series, the width is the distance from this side's start
			// to the next side's start. Otherwise it is the full width divided by the side count,
			// and is never less than 1.
			if( p.m_nSideBySide > 1 )
			{
				int nextX = xThis + p.m_scaleInfo.m_xSign*ChartHelpers.SideBySidePos( p.m_nSide + 1, p.m_xyWidth, p.m_nSideBySide );
				xThis += p.m_scaleInfo.m_xSign*ChartHelpers.SideBySidePos( p.m_nSide, p.m_xyWidth, p.m_nSideBySide );
				width = Math.Abs( nextX - xThis );
			}
			else
				width = Math.Max( p.m_xyWidth/p.m_nSideBySide, 1 );

			if( p.m_bPaint )
			{
				Face di;
				if( (p.m_attributesThis.stacked != 0) && p.IsFlag( AttributesFlags.Show3D ) )
				{
					di = Face.Front | Face.Back | Face.Right | Face.Left;
					// Stacked 3D segments show their top and bottom faces only on the top segment;
					// other segments get one of two extra face bits, chosen by the sign of value
					// times pixels per unit.
					if( !p.m_bDetecting || (p.m_currentSeries == p.m_lastSeries) )
					{
						bool isTop = p.m_scaleInfo.m_multiStacked? (p.m_dMarkerValue == p.m_dValue): (p.m_currentSeries == p.m_firstSeries);
						if( isTop )
							di |= Face.Top | Face.Bottom;
						else if( p.m_dValue * p.m_axisY.PixelsPerUnit > 0 )
							di |= (Face) 0x100000;
						else
							di |= (Face) 0x200000;
					}
				}
				else
					di = Face.All;

				// Border effect bits are added only when painting, not when detecting.
				if( !p.m_bDetecting )
					di |= (Face) p.m_attributesThis.borderEffect;

				Bar.DrawBar( p, xThis, x, width, p.m_xyZero, p.m_p3DMarker.z, p.m_zWidth, di );
			}

			// Moves the point position to the middle of the bar before GetPointPos uses it.
			p.m_xyIndex = xThis + p.m_scaleInfo.m_xSign*width/2;
			p.GetPointPos();

			// Clustered or 2D, unstacked and not multi-stacked bars report 0/1 for the output
			// widths; every other case reports 1/0.
			if( (p.IsFlag( AttributesFlags.Cluster ) || !p.IsFlag( AttributesFlags.Show3D )) &&
				(p.m_attributesThis.stacked == 0) && !p.m_scaleInfo.m_multiStacked )
			{
				elementWidth = 0;
				footPrintWidth = 1;
				return;
			}

			elementWidth = 1;
			footPrintWidth = 0;
		}

		internal static void DrawBar( PaintMarkBase p, int x, int y, int width, int yBase, int z, int depth, Face di )
		{
			z = Math.Max( z, 0 );
			width = Math.Max( width, 1 );

			// Keeps a zero-value flat bar without borders from collapsing, because pointEnd.y then
			// differs from y by one pixel.
			if( (y == yBase) && !p.IsFlag( AttributesFlags.Show3D ) && !p.m_bBorders )
				yBase++;

			bool isCube = p.m_attributesThis.gallery == Gallery.Cube;
			// The cube base sits one bar width past the previous point's value, on the side away
			// from the base.
			int yCube = p.m_xyLastValue + ((yBase < y)? -width: width);

			if( isCube )
			{
				// Clamps the cube base between the pixel limits and skips the cube when it would
				// have zero height.
				yBase = Math.Min( yCube, p.m_minYPix );
				yBase = Math.Max( yBase, p.m_maxYPix );
				if( yBase == y )
					return;
			}

			// For horizontal charts the value extent becomes the x length, the base and x are
			// swapped, and y becomes the far edge of the category span.
			if( p.m_scaleInfo.m_bHorizontal )
			{
				int last = width - 1;
				width = y - yBase;
				y = x + p.m_scaleInfo.m_xSign*last;
				ChartHelpers.Swap( ref x, ref yBase );
				y--;
				yBase--;
			}

			Point3D pointBeg = new Point3D();
			pointBeg.x = x;
			pointBeg.y = y;
			pointBeg.z = z;
			Point3D pointEnd = new Point3D();
			pointEnd.x = x + width;
			pointEnd.y = yBase;
			pointEnd.z = z + depth;

			// The clipped brush is passed only when the point is clipped.
			Brush brush = (p.m_clippedFlags != 0)? p.m_brushClipped: null;
			Flag3D options = Flag3D.None;
			if( p.m_scaleInfo.m_bHorizontal )
				options |= Flag3D.Horizontal;
			if( p.IsFlag( AttributesFlags.InternalBorder ) )
				options |= Flag3D.InternalBorder;

			BarShape shape = p.m_attributesThis.barShape;
			switch( shape )
			{
				case BarShape.Rectangle:
					p.m_engine3D.Cuboid( p.m_gx, pointBeg, pointEnd,
						p.m_brushFill, p.m_penBorder, brush, di, options );
					return;

				case BarShape.Cylinder:
					p.m_engine3D.Cylinder( p.m_gx, pointBeg, pointEnd,
						p.m_brushFill, p.m_penBorder, brush, di, options );
					return;

				case BarShape.Cone:
				case BarShape.Pyramid:
					int orient = 0;
					int size = 0;
					// Unstacked cones and pyramids keep orient and size at 0. Stacked ones get the
					// pixel length of the stack total (1 or 100 for 100% stacking) and of this
					// segment, which is value minus marker value.
					if( p.m_attributesThis.stacked != 0 )
					{
						double total;
						if( p.m_attributesThis.stacked == Stacked.Stacked100 )
							total = p.m_axisY.LabelsFormat.IsPercentage? 1: 100;
						else if( p.m_dValue < 0 )
							total = p.m_dTotalValueN;
						else
							total = p.m_dTotalValueP;

						orient = p.m_axisY.DistanceToPixel( total );
						size = p.m_axisY.DistanceToPixel( p.m_dValue - p.m_dMarkerValue );
					}

					if( p.m_attributesThis.barShape == BarShape.Cone )
						p.m_engine3D.Cone( p.m_gx, pointBeg, pointEnd,
							p.m_brushFill, p.m_penBorder, brush, di, options, orient, size );
					else
						p.m_engine3D.Pyramid( p.m_gx, pointBeg, pointEnd,
							p.m_brushFill, p.m_penBorder, brush, di, options, orient, size, 4 );
					return;
			}
		}

		public override string ToString()
		{
			if( m_label != null )
				return m_label;
			return "Bar";
		}

		[DefaultValue( false )]
		[EldevexDescription( "Bar.Overlap" )]
		[NotifyParentProperty( true )]
		public bool Overlap
		{
			get
			{
				return m_overlap;
			}
			set
			{
				m_overlap = value;
				if( m_ambient != null )
				{
					AttributesBase attributes = m_ambient.GlobalAttributes;
					// Recomputes the global property flags for the current gallery so the Overlap
					// change takes effect before the repaint.
					attributes.typeProp = attributes.galleryType.GetProperties( (int) attributes.gallery );
					m_ambient.Repaint( (RepaintFlags) 0x1000030 );
				}
			}
		}
	}
}
