/*
 * Static helpers for annotation geometry: setting or clearing Kind flag bits, growing rectangles
 * whose width or height may be negative, spotting zero-area rectangles, clipping a segment to a
 * rectangle, scaling rectangles by an integer ratio, and writing or reading a rectangle through
 * IPersistBase. The methods share no state. ClipLine calls IntersectAtX and IntersectAtY, which
 * signal "no crossing inside bounds" by returning Point.Empty.
 */
using System;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Annotation
{
    internal class GeometryHelper
    {
        internal static Kind ApplyFlags(Kind value, Kind flags, bool set)
        {
            if (set)
            {
                return value | flags;
            }
            // Clears every bit in flags and keeps the rest, e.g. value 0b0110 with flags 0b0010
            // gives 0b0100.
            return (Kind)((int)value & ~(int)flags);
        }

        internal static void InflateRectangle(ref Rectangle rect, int dx, int dy)
        {
            // Flipping the sign for an inverted side keeps the growth outward: X=10, Width=-4
            // spans 6..10, and Inflate(-2, ...) yields X=12, Width=-8, spanning 4..12.
            rect.Inflate(((rect.Left <= rect.Right) ? dx : (-dx)), ((rect.Top <= rect.Bottom) ? dy : (-dy)));
        }

        internal static bool IsDegenerate(Rectangle rect)
        {
            return rect.Width == 0 || rect.Height == 0;
        }

        /// <summary>
        /// Returns false when both endpoints lie outside bounds. Otherwise each edge that an
        /// endpoint crosses moves that outside endpoint onto the crossing point, and the method
        /// returns true.
        /// </summary>
        internal static bool ClipLine(ref Point start, ref Point end, ref Rectangle bounds)
        {
            if (!bounds.Contains(start) && !bounds.Contains(end))
            {
                return false;
            }

            Point p;
            if (start.X < bounds.Left || end.X < bounds.Left)
            {
                p = IntersectAtX(ref start, ref end, ref bounds, bounds.Left);
                if (!p.IsEmpty)
                {
                    // Past the left edge, the endpoint with the smaller X is the one outside, so
                    // it is replaced.
                    if (start.X < end.X)
                    {
                        start = p;
                    }
                    else
                    {
                        end = p;
                    }
                }
            }
            if (start.X > bounds.Right || end.X > bounds.Right)
            {
                p = IntersectAtX(ref start, ref end, ref bounds, bounds.Right);
                if (!p.IsEmpty)
                {
                    // Past the right edge, the endpoint with the larger X is replaced.
                    if (start.X >= end.X)
                    {
                        start = p;
                    }
                    else
                    {
                        end = p;
                    }
                }
            }
            if (start.Y < bounds.Top || end.Y < bounds.Top)
            {
                p = IntersectAtY(ref start, ref end, ref bounds, bounds.Top);
                if (!p.IsEmpty)
                {
                    if (start.Y < end.Y)
                    {
                        start = p;
                    }
                    else
                    {
                        end = p;
                    }
                }
            }
            if (start.Y > bounds.Bottom || end.Y > bounds.Bottom)
            {
                p = IntersectAtY(ref start, ref end, ref bounds, bounds.Bottom);
                if (!p.IsEmpty)
                {
                    if (start.Y >= end.Y)
                    {
                        start = p;
                    }
                    else
                    {
                        end = p;
                    }
                }
            }
            return true;
        }

        private static Point IntersectAtX(ref Point start, ref Point end, ref Rectangle bounds, int x)
        {
            if (end.X != start.X)
            {
                // Linear interpolation in integer math that truncates toward zero: start (0,0),
                // end (10,20), x=5 gives y=10.
                int y = start.Y + (end.Y - start.Y) * (x - start.X) / (end.X - start.X);
                // A crossing outside the vertical span of bounds counts as no intersection.
                if (y >= bounds.Top && y <= bounds.Bottom)
                {
                    return new Point(x, y);
                }
            }
            return Point.Empty;
        }

        private static Point IntersectAtY(ref Point start, ref Point end, ref Rectangle bounds, int y)
        {
            if (end.Y != start.Y)
            {
                int x = start.X + (end.X - start.X) * (y - start.Y) / (end.Y - start.Y);
                if (x >= bounds.Left && x <= bounds.Right)
                {
                    return new Point(x, y);
                }
            }
            return Point.Empty;
        }

        internal static void SerializeRectangle(bool saving, IPersistBase persist, string prefix, ref Rectangle rect)
        {
            int left = 0;
            int top = 0;
            int width = 0;
            int height = 0;
            if (saving)
            {
                left = rect.X;
                top = rect.Y;
                width = rect.Width;
                height = rect.Height;
            }
            // The same four keys, each defaulting to 0, serve both saving and loading, so the
            // field order and names must match in both directions.
            persist.Serialize(prefix + "Left", ref left, 0);
            persist.Serialize(prefix + "Top", ref top, 0);
            persist.Serialize(prefix + "Width", ref width, 0);
            persist.Serialize(prefix + "Height", ref height, 0);
            if (!saving)
            {
                rect.X = left;
                rect.Y = top;
                rect.Width = width;
                rect.Height = height;
            }
        }

        internal static void ScaleRectangle(ref Rectangle rect, Point multiplier, Point divisor)
        {
            // IsEmpty is true only when both coordinates are zero, and the rectangle is then left
            // unchanged.
            if (multiplier.IsEmpty || divisor.IsEmpty)
            {
                return;
            }
            // Multiplying before dividing limits truncation loss: multiplier (3,2) and divisor
            // (2,1) turn X=10 into 15 and Y=10 into 20.
            rect.X = rect.X * multiplier.X / divisor.X;
            rect.Width = rect.Width * multiplier.X / divisor.X;
            rect.Y = rect.Y * multiplier.Y / divisor.Y;
            rect.Height = rect.Height * multiplier.Y / divisor.Y;
        }
    }
}
