/*
 * Double-precision helpers for angles and ellipses: tolerant rounding, degree and radian
 * conversion, wrapping angles into 0 to 360, mapping an angle to a point on an ellipse, and
 * measuring how far rectangle corners lie inside an ellipse. TryResolveOverlap builds on
 * EllipseRadiusAtAngle, while ResolveAngleToTarget and EllipseAngleAtPoint build on
 * PolarToCartesian and AngleFromVector. No state is kept; each method works only on its arguments.
 */
using System;
using System.Drawing;
using Drawing=System.Drawing;

namespace DravoTec.WinForms
{
	internal class GeometryHelper
	{
		/// <summary>
		/// Shifts values before Floor or Ceiling so float noise does not drop a whole unit;
		/// FloorTolerant(2.9999999999999996) gives 3, not 2.
		/// </summary>
		public const double Epsilon=1.0E-13;

		/// <summary>
		/// The private constructor blocks instances, since every member is static.
		/// </summary>
		private GeometryHelper()
		{
		}

		public static double FloorTolerant(double value)
		{
            return Math.Floor( value + Epsilon );
		}

		public static double CeilingTolerant(double value)
		{
            return Math.Ceiling( value - Epsilon );
		}

		public static double ToRadians(double degrees)
		{
			return degrees * Math.PI / 180.0;
		}

		public static double ToDegrees(double radians)
		{
			return radians * 180.0 / Math.PI;
		}

		/// <summary>
		/// Returns a positive margin when the point lies inside the ellipse and a negative one
		/// outside. With radii 4 and 3 around the origin, point (0,2) gives 3-2=1.
		/// </summary>
		public static double EllipseRadiusAtAngle(int x, int y, int centerX, int centerY, int radiusX, int radiusY)
		{
			x=x-centerX;
			y=y-centerY;
			// On an axis the slope would divide by zero. This returns the radius along that axis
			// minus the point's distance.
			if(x==0 || y==0)
			{
				return (x==0) ? (double)(radiusY-Math.Abs(y)) : (double)(radiusX-Math.Abs(x));
			}
			double angle=Math.Atan((double)y/(double)x);
			double sin=Math.Sin(angle);
			double cos=Math.Cos(angle);
			double radiusXSquared=(double)radiusX*(double)radiusX;
			double radiusYSquared=(double)radiusY*(double)radiusY;
			double radius=Math.Sqrt(radiusXSquared*radiusYSquared/(radiusXSquared*sin*sin+radiusYSquared*cos*cos));
			double distance=Math.Sqrt((double)x*(double)x+(double)y*(double)y);
			return (radius-distance);
		}

		/// <summary>
		/// Returns false if any corner lies outside the ellipse. Otherwise it moves rect by half
		/// the smallest corner margin along angle, which is in radians. A margin of 10 at angle 0
		/// adds 5 to X.
		/// </summary>
		public static bool TryResolveOverlap(ref Drawing.Rectangle rect, ref Drawing.Rectangle ellipse, double angle)
		{
			double radiusX=(double)ellipse.Width/2.0;
			double radiusY=(double)ellipse.Height/2.0;
			double centerX=(double)(ellipse.X+ellipse.Right)/2.0;
			double centerY=(double)(ellipse.Y+ellipse.Bottom)/2.0;
			// The center and radii are truncated to int before each corner is measured.
			double length=EllipseRadiusAtAngle(rect.Right, rect.Y, (int)centerX, (int)centerY, (int)radiusX, (int)radiusY);
			if(length<0.0)
			{
				return false;
			}
			double minLength=length;
			length=EllipseRadiusAtAngle(rect.Right, rect.Bottom, (int)centerX, (int)centerY, (int)radiusX, (int)radiusY);
			if(length<0.0)
			{
				return false;
			}
			if(length<minLength)
			{
				minLength=length;
			}
			length=EllipseRadiusAtAngle(rect.X, rect.Bottom, (int)centerX, (int)centerY, (int)radiusX, (int)radiusY);
			if(length<0.0)
			{
				return false;
			}
			if(length<minLength)
			{
				minLength=length;
			}
			length=EllipseRadiusAtAngle(rect.X, rect.Y, (int)centerX, (int)centerY, (int)radiusX, (int)radiusY);
			if(length<0.0)
			{
				return false;
			}
			if(length<minLength)
			{
				minLength=length;
			}
            rect.X += (int)( minLength * Math.Cos( angle ) / 2 );
			rect.Y += (int)(minLength*Math.Sin(angle)/2.0);
			return true;
		}

		public static void NormalizeAngle(ref double angle)
		{
			// Removes or adds one full turn per pass, so 725 becomes 5 and -30 becomes 330.
			while(angle>=360.0)
			{
				angle=angle-360.0;
			}
			while(angle<0.0)
			{
				angle=angle+360.0;
			}
		}

		public static void NormalizeAngle(ref short angle)
		{
			while(angle<0)
			{
				angle = (short)(angle+360);
			}
			while(angle>=360)
			{
				angle = (short)(angle-360);
			}
		}

		public static void NormalizeAngle(ref int angle)
		{
			while(angle<0)
			{
				angle = angle+360;
			}
			while(angle>=360)
			{
				angle = angle-360;
			}
		}

		public static double ResolveAngleToTarget(double angle, int radiusX, int radiusY)
		{
			// Radii within 2 of each other are treated as a circle, so the angle comes back
			// unchanged.
			if(Math.Abs(radiusX-radiusY)<=2)
			{
				return angle;
			}
			double x;
			double y;
			// Places the angle on the ellipse around the origin, then reads back the direction of
			// that point.
			PolarToCartesian(angle, radiusX, radiusY, 0, 0, out x, out y);
			double result=AngleFromVector(x, y);
			// Atan2 yields values in -180 to 180, so a positive input such as 270 is kept near 270
			// instead of -90.
			if(result<0.0 && angle>0.0)
			{
				result=result+360.0;
			}
			return result;
		}

		public static double AngleFromVector(double x, double y)
		{
			return ToDegrees(Math.Atan2(y, x));
		}

		public static void PolarToCartesian(double angle, int radiusX, int radiusY, int centerX, int centerY, out double x, out double y)
		{
			double radians=ToRadians(angle);
			double sin=Math.Sin(radians);
			double cos=Math.Cos(radians);
			if(sin==0.0 && cos==0.0)
			{
				sin=0.0;
				cos=1.0;
			}
			y=centerY+radiusY*sin;
			x=centerX+radiusX*cos;
		}

		public static void PolarToCartesianRounded(double angle, int radiusX, int radiusY, int centerX, int centerY, out int x, out int y)
		{
			double exactX;
			double exactY;
			PolarToCartesian(angle, radiusX, radiusY, centerX, centerY, out exactX, out exactY);
			// Floor of value plus 0.5 rounds halves upward: 2.5 becomes 3 and -2.5 becomes -2.
			y=(int)Math.Floor(exactY+0.5);
			x=(int)Math.Floor(exactX+0.5);
		}

		public static double EllipseAngleAtPoint(double angle, double radiusX, double radiusY, bool flip)
		{
			if(Math.Abs(radiusX-radiusY)<=2.0)
			{
				return angle;
			}
			double radians=ToRadians(angle);
			double parameter=Math.Atan2(-(radiusY*radiusY*Math.Tan(radians)), radiusX*radiusX);
			double sin=Math.Sin(parameter);
			double cos=Math.Cos(parameter);
			double x=radiusX*radiusY*Math.Cos(parameter+radians)/Math.Sqrt(radiusX*radiusX*sin*sin+radiusY*radiusY*cos*cos);
			double y=radiusX*radiusY*Math.Sin(parameter+radians)/Math.Sqrt(radiusX*radiusX*sin*sin+radiusY*radiusY*cos*cos);
			// Flipping, or an angle in [-270,-90), turns the input back by 180 before the ellipse
			// point's direction is subtracted.
			if(flip || (angle<-90.0 && angle>=-270.0))
			{
				angle=angle-180.0;
			}
			return angle-AngleFromVector(x, y);
		}

		public static void IntegerSqrtBounds(int value, out int lower, out int upper)
		{
			double root=Math.Sqrt((double)value);
			lower=(int)Math.Floor(root);
			upper=(int)Math.Ceiling(root);
			// Makes sure lower*upper is at least value; 10 gives 3 and 4, and 9 gives 3 and 3.
			if(lower*upper<value)
			{
				upper=upper+1;
			}
		}

		public static double PointDistance(Point first, Point second)
		{
			return Math.Sqrt((double)((first.X-second.X)*(first.X-second.X)+(first.Y-second.Y)*(first.Y-second.Y)));
		}
	}
}
