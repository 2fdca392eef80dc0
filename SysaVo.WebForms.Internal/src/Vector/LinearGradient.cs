/*
 * Describes a linear gradient by start and end points, given relative to a shape's bounds or as
 * absolute coordinates when MappingMode is Absolute. CreateState maps the points onto the bounding
 * box. CreateBrush then builds a brush from that state and an optional color blend, choosing
 * between a solid brush, a fixed linear brush and a LinearGradientBrush.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SysaVo.WebForms.Internal.Vector
{
    internal sealed class LinearGradient : GradientBrush
    {
		public LinearGradient()
		{
			StartPoint = new PointF(0, 0);
			EndPoint = new PointF(1, 1);
		}

		public override bool ParseValue(string Name, string Value)
		{
			switch (Name)
			{
				case "StartPoint":
				case "S":
					StartPoint = VectorUtils.ParsePointF(Value);
					break;
				case "EndPoint":
				case "E":
					EndPoint = VectorUtils.ParsePointF(Value);
					break;
				case "MappingMode":
				case "M":
					// Any value other than Absolute keeps the points relative to the bounds.
					_userSpace = Value == "Absolute";
					break;
				case "WrapMode":
				case "W":
					_wrapMode = (WrapMode)Enum.Parse(typeof(WrapMode), Value);
					// Records that WrapMode was given, so CreateBrush overrides the brush default
					// only in that case.
					_changed = true;
					break;
				default:
					return base.ParseValue(Name, Value);
			}
			return true;
		}
		
		public override bool SetProperty(string Name, object Value)
		{
            return base.SetProperty(Name, Value);
        }

		public override Brush CreateBrush(IGraphicsEx Graphics, ColorBlend Blend, GradientState Data, Matrix Transform, float Opacity)
		{
			PointF start = Data.CurrentStart;
			PointF end = Data.CurrentEnd;

			// With fewer than two blend colors no gradient is drawn: no colors yields no brush,
			// and one color yields a solid fill.
			if (Blend != null)
			{
				Color[] colors = Blend.Colors;
				if (colors.Length == 0)
					return null;

				if (colors.Length == 1)
					return new SolidBrush(colors[0]);
			}

			if (Data.Dirty)
			{
				var tmp = new GraphicsEx.FixedLinearBrush(start, end, Blend);
				if (Transform != null)
					tmp.Transform = Transform;
				tmp.Opacity = Opacity;
				return tmp;
			}

			Brush brush = null;
			// GDI+ cannot build a linear gradient between two equal points, so a zero-length line
			// falls back to the first color.
			if (start == end)
				return new SolidBrush(Data.FirstColor);

			var linearBrush = new LinearGradientBrush(start, end, Data.FirstColor, Data.SecondColor);
			if (_changed)
				linearBrush.WrapMode = _wrapMode;

			if (Blend != null)
				linearBrush.InterpolationColors = Blend;

            if (Transform != null)
                linearBrush.Transform = Transform;

			brush = linearBrush;

			return brush;
		}

		protected override GradientState CreateState(IGraphicsEx Graphics, Shape Shape, ref RectangleF Bounds)
		{
			// Relative points scale into the bounds: with bounds at (10,20) sized 100x50, the
			// default EndPoint (1,1) maps to (110,70).
			PointF start = new PointF(StartPoint.X * Bounds.Width + Bounds.Left, StartPoint.Y * Bounds.Height + Bounds.Top);
			PointF end = new PointF(EndPoint.X * Bounds.Width + Bounds.Left, EndPoint.Y * Bounds.Height + Bounds.Top);

			var result = new GradientState(this, start, end);
            // The state keeps the mapped points as its original pair either way; in absolute mode
            // the current pair is the raw StartPoint and EndPoint.
            if (_userSpace)
            {
                result.CurrentStart = StartPoint;
                result.CurrentEnd = EndPoint;
            }
            else
            {
                result.CurrentStart = start;
                result.CurrentEnd = end;
            }

            result.IsActive = true;
			return result;
		}

		private WrapMode _wrapMode;
		private bool _changed = false;
		private bool _userSpace = false;
    }
}
