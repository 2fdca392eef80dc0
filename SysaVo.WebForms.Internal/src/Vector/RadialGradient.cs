/*
 * Describes an elliptical gradient by a center and two radii, all as fractions of a shape's
 * bounds. CreateState turns these into pixel radii and a bounding rectangle, which it keeps in a
 * RadialGradientBounds state. CreateBrush draws that ellipse as a path and fills it with a
 * PathGradientBrush using the given color blend.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SysaVo.WebForms.Internal.Vector
{
    internal sealed class RadialGradient : GradientBrush
    {
        public RadialGradient()
		{
			Center = new PointF(0.5F, 0.5F);
			RadiusX = 0.5F;
			RadiusY = 0.5F;
            Reverse = true;
		}

		public override bool ParseValue(string Name, string Value)
		{
			switch (Name)
			{
				case "Center":
					Center = VectorUtils.ParsePointF(Value);
					break;
				// Accepted so the name counts as handled, but the value is not stored.
				case "GradientOrigin":
					break;
				case "RadiusX":
					RadiusX = VectorUtils.ParseFloat(Value);
					break;
				case "RadiusY":
					RadiusY = VectorUtils.ParseFloat(Value);
					break;
				default: 
					return base.ParseValue(Name, Value);
			}
			return true;
		}
		
		public override bool SetProperty(string Name, object Value)
		{
			switch (Name)
			{
				case "Center":
					Center = (PointF)Value;
					break;
				case "RadiusX":
					RadiusX = Convert.ToSingle(Value);
					break;
				case "RadiusY":
					RadiusY = Convert.ToSingle(Value);
					break;
				default: 
					return base.SetProperty(Name, Value);
			}

			return true;
		}
		
		public override Brush CreateBrush(IGraphicsEx Graphics, ColorBlend Blend, GradientState Data, Matrix Transform, float Opacity)
		{
			PathGradientBrush brush;

			RadialGradientBounds data = (RadialGradientBounds)Data;
			// The state holds half-widths, while AddEllipse takes a full width and height measured
			// from the top-left corner in CurrentStart.
			float radiusX = data.RadiusX * 2;
			float radiusY = data.RadiusY * 2;

			if (radiusX <= 0 || radiusY <= 0) return null;

			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(Data.CurrentStart.X, Data.CurrentStart.Y, radiusX, radiusY);

			brush = new PathGradientBrush(path);
			// The center is set explicitly only when the current corners differ from the original
			// ones; otherwise the path brush keeps its default center.
			if (Data.CurrentStart != Data.OriginalStart || Data.CurrentEnd != Data.OriginalEnd)
				brush.CenterPoint = new PointF(Data.CurrentStart.X + data.RadiusX, Data.CurrentStart.Y + data.RadiusY);

			brush.InterpolationColors = Blend;

			if (Transform != null)
				brush.Transform = Transform;

			path.Dispose();
			return brush;
		}

		protected override GradientState CreateState(IGraphicsEx Graphics, Shape Shape, ref RectangleF Bounds)
		{
			// For example, bounds at (10,20) sized 100x50 with the default center and radii give
			// radii 50 and 25, a center of (60,45), corners at (10,20) and (110,70), and a 100 by
			// 50 ellipse in CreateBrush.
			float radiusX = Bounds.Width * RadiusX;
			float radiusY = Bounds.Height * RadiusY;
            RadialGradientBounds result = new RadialGradientBounds(this, radiusX, radiusY);
			var x = Bounds.Left + Bounds.Width * Center.X;
			var y = Bounds.Top + Bounds.Height * Center.Y;

            result.CurrentStart = new PointF(x - result.RadiusX, y - result.RadiusY);
			result.CurrentEnd = new PointF(x + result.RadiusX, y + result.RadiusY);
			result.Span = radiusX;
			result.Extent = result.RadiusX;
			// Offset comes out 0 here, since the state's RadiusX was set from radiusX.
			result.Offset = result.RadiusX - radiusX;

			return result;
		}

		public PointF Center = new PointF(0.5F, 0.5F);

        public float RadiusX = 0.5F;

        public float RadiusY = 0.5F;

		/// <summary>
		/// State for one radial gradient, carrying the ellipse's half-width and half-height in
		/// bounds units alongside the base corner points.
		/// </summary>
		internal class RadialGradientBounds : GradientState
		{
			public RadialGradientBounds(GradientBrush Server, float RadiusX, float RadiusY) : base(Server)
			{
				this.RadiusX = RadiusX;
				this.RadiusY = RadiusY;
			}

			public float RadiusX;
			public float RadiusY;
		}
    }
}
