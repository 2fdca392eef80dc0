/*
 * Draws bubble charts in which each bubble uses two consecutive series: the first gives the
 * position and the next gives the size. Paint alternates between calls through m_switch, so only
 * one series of each pair draws, and Reset restarts that alternation. The bubble diameter scales
 * the size value within the secondary axis range by the pane size and MaximumBubbleSize.
 * BubbleSampleDesign supplies random size values for design-time sample data.
 */
using System;
using System.ComponentModel;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Galleries
{
	/// <include file='users/chart_type_gallery_bubble_class.xml' path='doc/class/*'/>
	public sealed class Bubble: IGalleryType, IRequiresAmbient, IPersistable
	{
		const int DefaultMaximumBubbleSize = 20;
		IAmbient m_ambient;
		/// <summary>
		/// Maximum bubble size as a percentage of the smaller pane side; it defaults to 20 and is
		/// persisted as "MaximumBubbleSize".
		/// </summary>
		int m_sizeOrder;
		/// <summary>
		/// Flips on every Paint call; Reset sets it back to false.
		/// </summary>
		bool m_switch;

		/// <include file='users/chart_type_gallery_bubble_ctor_void.xml' path='doc/class/ctor[not(@params)]/*'/>
		public Bubble()
		{
			m_sizeOrder = DefaultMaximumBubbleSize;
		}

		void IRequiresAmbient.SetAmbient( IAmbient ambient )
		{
			m_ambient = ambient;
		}

		void IPersistable.Serialize( bool saving, IPersistBase persist )
		{
			persist.Serialize( "MaximumBubbleSize", ref m_sizeOrder, DefaultMaximumBubbleSize );
		}

		void IGalleryType.Reset()
		{
			m_switch = false;
		}

		int IGalleryType.GetNumSeries( int rowCount )
		{
			// Position and size each take one series.
			return 2;
		}

	  GalleryProp IGalleryType.GetProperties(int series)
		{
			return GalleryProp.Horz | GalleryProp.Marker | GalleryProp.XY |
				GalleryProp.Centered | GalleryProp.Axis;
		}

		object IGalleryType.GetAttr( int series, GalleryAttribute galleryAttribute, object param, PaintMarkBase p )
		{
			GalleryAttribute ga = galleryAttribute;
			switch( ga )
			{
				case GalleryAttribute.DesignObject:
					return new BubbleSampleDesign();
			}

			return null;
		}

		void IGalleryType.Paint( int series, PaintMarkBase p, out int elementWidth, out int footPrintWidth )
		{
			bool skip;
			// When series ascend, the first call (m_switch false) draws and the second skips. When
			// they descend, the order is reversed. A single series always draws.
			if( p.m_firstSeries < p.m_lastSeries )
				skip = m_switch;
			else if( p.m_firstSeries > p.m_lastSeries )
				skip = !m_switch;
			else
				skip = false;

			m_switch = !m_switch;

			if( skip )
			{
				p.m_bPaint = false;
				elementWidth = 1;
				footPrintWidth = 0;
				return;
			}

			int x = p.m_p3DMarker.x;
			int y = p.m_p3DMarker.y;

			AxisX dummy;
			AxisY axisYSecondary;
			// The size series may use its own Y axis, and its range scales the bubble.
			m_ambient.GetSeriesAxes( p.m_currentSeries + 1, out dummy, out axisYSecondary );

			double values;
			// A missing size series yields size 0.
			if( p.m_currentSeries + 1 < p.m_scaleInfo.m_seriesCount )
				values = DataValues.HiddenToZero( p.m_scaleInfo.m_data.YValues[p.m_currentSeries+1, p.m_currentPoint] );
			else
				values = 0;

			int width = Math.Min( p.m_rcThisPane.Width, p.m_rcThisPane.Height );
			double min, max;
			axisYSecondary.GetScaleRange( out min, out max, true );
			// On a 400x300 pane with size order 20, the factor is 20*300/200 = 30, so a value at
			// the axis maximum gives 30 and one at the minimum gives 0.
			int val = (int) ( ( values - min )/( max - min )*( m_sizeOrder*width/200.0d ) );

			if( p.m_bPaint && (p.m_clippedFlags == 0) )
			{
				Point3D point = new Point3D();
				point.x = x;
				point.y = y;
				point.z = p.m_p3DMarker.z + p.m_zDist/2;

				// The clip region is applied only around the marker draw and is then restored to
				// the full region.
				if( p.m_regionClip != null )
					p.m_gx.Clip = p.m_regionClip;

				p.DrawMarker( point.x, point.y, point.z, val );

				if( p.m_regionClip != null )
					p.m_gx.Clip = p.m_regionFull;
			}

			elementWidth = 1;
			footPrintWidth = 0;
		}

		void Refresh()
		{
			if( m_ambient != null )
				m_ambient.Repaint( (RepaintFlags) 0x1000020 );
		}

		/// <include file='users/chart_type_gallery_bubble_string_override.xml' path='doc/class/method[@name="ToString"]/*'/>
		public override string ToString()
		{
			return "Bubble";
		}

		/// <include file='users/chart_type_gallery_bubble_prop_MaximumBubbleSize.xml' path='doc/class/property[@name="MaximumBubbleSize"]/*'/>
		[DefaultValue( 20 )]
		[EldevexDescription( "Bubble.MaximumBubbleSize" )]
		public int MaximumBubbleSize
		{
			get
			{
				return m_sizeOrder;
			}
			set
			{
				m_sizeOrder = value;
				// Repaints through the ambient when one is set.
				Refresh();
			}
		}
	}

	/// <summary>
	/// Design-time data for bubbles: it writes only the size entry, index 1, of each sample point.
	/// </summary>
	sealed class BubbleSampleDesign: IGalleryDesign
	{
		double m_range;
		double m_xMin;

		public BubbleSampleDesign()
		{}

		void IGalleryDesign.GetRandomData( double[] p, Random generator, int seriesI, int seriesCount,
			int pointI, int pointCount )
		{
			// After SetRange(0, 100), m_xMin is 50 and m_range is 100, so sizes fall in [50, 100).
			double rand = m_xMin + generator.NextDouble()*(m_range - m_xMin);
			p[1] = rand;
		}

		void IGalleryDesign.SetRange( double min, double max )
		{
			m_xMin = min + (max - min)/2;
			m_range = max - min;
		}

		int IGalleryDesign.DesiredSeries { get { return -1; } }
		int IGalleryDesign.DesiredPoints { get { return -1; } }

		string IGalleryDesign.GetLabel( int s ) { return null; }
	}
}
