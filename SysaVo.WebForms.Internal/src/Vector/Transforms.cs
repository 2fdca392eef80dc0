/*
 * Three 2D transforms, each of which appends its operation to the System.Drawing Matrix handed to
 * Apply, so calling Apply on several transforms with one matrix composes them in call order.
 * Properties arrive as strings through ParseValue keyed by name, and any name a class does not
 * handle returns false. The explicit IXamlObject members only forward to the public overrides.
 * Centers are fractions of the bounds rectangle, so 0.5,0.5 is its middle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SysaVo.WebForms.Internal.Vector
{
    internal class TranslateTransform2 : Transform, IXamlObject
    {
        float x, y;
        bool relative;
        public TranslateTransform2() {
            // Default is relative, so X and Y are read as fractions of the bounds size rather than
            // absolute units.
            relative = true;
        }
        public TranslateTransform2(float x, float y, bool relative) {
            this.x = x;
            this.y = y;
            this.relative = relative;
        }
        public override bool ParseValue(string name, string value) {
            switch (name) {
                case "X":
                    x = VectorUtils.ParseFloat(value);
                    return true;
                case "Y":
                    y = VectorUtils.ParseFloat(value);
                    return true;
                case "RelativeScale":
                    // bool.Parse accepts only true or false text, ignoring case, and throws on
                    // anything else.
                    relative = bool.Parse(value);
                    return true;
            }
            return false;
        }

        bool IXamlObject.ParseValue(string name, string value)
        {
            return ParseValue(name, value);
        }

        public override void Apply(Matrix matrix, RectangleF bounds, PointF center) {
            if (relative) {
                // Example: bounds 200 by 100 with X=0.5, Y=0.25 shifts by 100,25.
                matrix.Translate(x * bounds.Width, y * bounds.Height, MatrixOrder.Append);
            }
            else {
                matrix.Translate(x, y, MatrixOrder.Append);
            }
        }
        public override string ToString() {
            return "Translate " + x + "," + y;
        }
    }
    internal class ScaleTransform2 : Transform, IXamlObject
	{
		PointF center;
		float x, y;
		bool relative;
		public ScaleTransform2() {
			// Scale 1 with relative left false makes a fresh instance an identity scale about the
			// middle.
			center = new PointF(0.5f,0.5f);
			x = 1;
			y = 1;
		}
		public ScaleTransform2(PointF center, float x, float y, bool relative) {
			this.center = center;
			this.x = x;
			this.y = y;
			this.relative = relative;
		}
		/// <summary>
		/// No case sets relative here, so only the four-argument constructor can turn it on.
		/// </summary>
		public override bool ParseValue(string name, string value) {
            switch (name)
            {
				case "CenterX":
					center.X = VectorUtils.ParseFloat(value);
					return true;
				case "CenterY":
					center.Y = VectorUtils.ParseFloat(value);
					return true;
				case "ScaleX":
					x = VectorUtils.ParseFloat(value);
					return true;
				case "ScaleY":
					y = VectorUtils.ParseFloat(value);
					return true;
			}
			return false;
		}

        bool IXamlObject.ParseValue(string name, string value)
        {
            return ParseValue(name, value);
        }

		public override bool SetValue(string name, object value) {
            switch (name)
            {
				case "CenterX":
					// The unboxing casts need a boxed float; a boxed double or int throws
					// InvalidCastException.
					center.X = (float)value;
					return true;
				case "CenterY":
					center.Y = (float)value;
					return true;
				case "ScaleX":
					x = (float)value;
					return true;
				case "ScaleY":
					y = (float)value;
					return true;
			}
			return base.SetValue (name, value);
		}

        bool IXamlObject.SetValue(string name, object value)
        {
            return SetValue(name, value);
        }
		public float ScaleY
        {
			get { return y; }
		}
		public float ScaleX {
			get { return x; }
		}
        public override void Apply(Matrix matrix, RectangleF bounds, PointF tc) {
			// Only CenterX is checked: a NaN there skips both translations, so scaling happens
			// about the origin.
			bool hasCenter = !float.IsNaN(center.X);
			float px = 0, py = 0;
			if (hasCenter) {
				// Pivot in absolute units, e.g. left 10, width 200, CenterX 0.5 gives px 110; tc
				// then adds a further fraction of the size.
				px = bounds.Left + center.X * bounds.Width;
				py = bounds.Top + center.Y * bounds.Height;
				px += tc.X * bounds.Width;
				py += tc.Y * bounds.Height;
				// Move the pivot to the origin, scale, then move it back, so the pivot point stays
				// fixed.
				matrix.Translate(-px, -py, MatrixOrder.Append);
			}
			if (relative) {
				// Relative mode multiplies the factor by the bounds size, e.g. ScaleX 1 with width
				// 200 scales by 200.
				matrix.Scale(x * bounds.Width, y * bounds.Height, MatrixOrder.Append);
			}
			else {
				matrix.Scale(x, y, MatrixOrder.Append);
			}
			if (hasCenter) {
				matrix.Translate(px, py, MatrixOrder.Append);
			}
        }
		public override string ToString() {
			return "Scale " + x + "," + y + " Center" + center;
		}
	}
    internal class RotateTransform : Transform, IXamlObject
	{
		PointF center;
        float angle;
        public RotateTransform() {
			center = new PointF(0.5f,0.5f);
		}
		public RotateTransform(PointF center, float angle) {
			this.center = center;
            this.angle = angle;
		}
        public override bool ParseValue(string name, string value) {
            switch (name)
            {
				case "CenterX":
					center.X = VectorUtils.ParseFloat(value);
					return true;
				case "CenterY":
					center.Y = VectorUtils.ParseFloat(value);
					return true;
                case "Angle":
                    angle = VectorUtils.ParseFloat(value);
                    return true;
            }
            return false;
        }

        bool IXamlObject.ParseValue(string name, string value)
        {
            return ParseValue(name, value);
        }

        public override void Apply(Matrix matrix, RectangleF bounds, PointF center)
        {
            // RotateAt takes degrees and pivots on this.center mapped into bounds, e.g. bounds
            // 0,0,100,50 with center 0.5,0.5 pivots at 50,25; the center parameter is not used.
            matrix.RotateAt(angle, new PointF(bounds.Left + this.center.X * bounds.Width, bounds.Top + this.center.Y * bounds.Height), MatrixOrder.Append);
        }
        public override string ToString() {
            return "Rotate " + angle + " Center" + center;
        }
    }
}
