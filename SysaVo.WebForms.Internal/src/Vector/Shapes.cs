/*
 * Defines two vector shapes that take their geometry as named attributes, either as text through
 * ParseValue or as typed objects through SetValue, and pass any unrecognized name to the base
 * Shape. Each then draws itself on an IGraphicsEx. The line stores two endpoints and draws them
 * shifted by the cargo rectangle's origin. The other shape stores a float or an integer point
 * array and uses the Open flag to choose between connected segments and a filled, outlined
 * polygon.
 */
using System;
using System.Drawing;

namespace SysaVo.WebForms.Internal.Vector
{
	#region Line

	internal sealed class LineShape : Shape
	{
		PointF	m_start;
		PointF	m_end;
		#region Construction
		public LineShape():base( Flags.Open )
		{
			m_start = m_end = PointF.Empty;
		}
		#endregion Construction
		#region Operations
		public override bool ParseValue(string value, string data)
		{
			switch(value)
			{
				case "X1":
					m_start.X = VectorUtils.ParseFloat( data );
					break;
				case "Y1":
					m_start.Y = VectorUtils.ParseFloat( data );
					break;
				case "X2":
					m_end.X = VectorUtils.ParseFloat( data );
					break;
				case "Y2":
					m_end.Y = VectorUtils.ParseFloat( data );
					break;
				default:
					return base.ParseValue(value, data);
			}
			return true;
		}
		public override bool SetValue(string value, object data)
		{
			switch(value)
			{
				case "X1":
					// Each cast unboxes, so data must be a boxed float; a boxed double or int
					// throws InvalidCastException.
					m_start.X = (float)data;
					break;
				case "Y1":
					m_start.Y = (float)data;
					break;
				case "X2":
					m_end.X = (float)data;
					break;
				case "Y2":
					m_end.Y = (float)data;
					break;
				default:
					return base.SetValue(value, data);
			}
			return true;
		}
		#endregion Operations
		#region Rendering
		public override void Paint(IGraphicsEx g, ref RectangleF cargo, Brush brush, Pen pen, ShapePaintInfo info)
		{
			// Endpoints are relative to the cargo origin: a start of (2,3) with cargo at (10,20)
			// is drawn from (12,23).
			g.DrawLine( pen,
				m_start.X + cargo.X,		m_start.Y + cargo.Y,
				m_end.X + cargo.X,			m_end.Y + cargo.Y
					);
		}
		#endregion Rendering
	}

	#endregion Line

	#region PolyLine

	internal sealed class PolyLineShape : Shape
	{
		PointF[]	m_pointsf;
		System.Drawing.Point[]	m_points;
		#region Construction
		public PolyLineShape(bool polyLine):base( Flags.NeedsTransform )
		{
			// Only a polyline gets Open, which Paint uses to draw connected segments instead of a
			// filled polygon.
			if( polyLine )
				m_flags |= Flags.Open;
		}
		#endregion Construction
		#region Operations
		public override bool ParseValue(string value, string data)
		{
			switch(value)
			{
				case "P":
				case "Points":
					m_pointsf = VectorUtils.ParsePointsF( data );
					break;
				default:
					return base.ParseValue(value, data);
			}
			return true;
		}
		public override bool SetValue(string value, object data)
		{
			switch(value)
			{
				case "P":
				case "Points":
				{
					// Anything that is not a PointF[] is cast to Point[], so null clears m_points
					// and any other type throws; setting one array leaves the other untouched.
					PointF[] pf = data as PointF[];
					if ( pf == null )
						m_points = (System.Drawing.Point[])data;
					else
						m_pointsf = pf;
					break;
				}
				default:
					return base.SetValue(value, data);
			}
			return true;
		}
		public override RectangleF Bounds(ref RectangleF cargo)
		{
			// The float array wins when both are set, and with no points the bounds are empty.
			if ( m_pointsf != null ) 
				return VectorUtils.Bounds( m_pointsf, m_strokeThickness );
			else if ( m_points != null ) 
				return VectorUtils.Bounds( m_points, m_strokeThickness );
			else
				return RectangleF.Empty;
		}
		#endregion Operations
		#region Rendering
		public override void Paint(IGraphicsEx g, ref RectangleF cargo, Brush brush, Pen pen, ShapePaintInfo info)
		{
			if( m_pointsf != null )
			{
				if ( (m_flags & Flags.Open) != 0 )
				{
					// Consecutive pairs give Length-1 segments, so three points draw two lines and
					// fewer than two draw nothing.
					for ( int i = 1; i < m_pointsf.Length; i++ )
						g.DrawLine( pen,
							m_pointsf[i - 1].X,	m_pointsf[i - 1].Y,
							m_pointsf[i].X,		m_pointsf[i].Y
								);
				}
				else
					g.PaintPolygon( brush, pen, m_pointsf );
			}
			else if( m_points != null )
			{
				if ( (m_flags & Flags.Open) != 0 )
					g.DrawPolyLine( pen, m_points );
				else
					g.PaintPolygon( brush, pen, m_points );
			}
		}
		#endregion Rendering
	}

	#endregion PolyLine
}
