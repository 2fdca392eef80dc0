/*
 * Clips a polygon to a rectangle one edge at a time, in the order top, bottom, left, right,
 * feeding each pass's output into the next. Each pass keeps vertices inside that edge, drops
 * segments wholly outside it, and replaces crossings with intersection points from Clip, using
 * Code's outcodes masked to the current edge.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SysaVo.WebForms.Internal {
  internal static class PolygonClipper {
    public static Point[] ClipPolygon(Point[] points, Rectangle rect) {
      points = ClipToEdge(points, rect, ClipEdges.Top);
      points = ClipToEdge(points, rect, ClipEdges.Bottom);
      points = ClipToEdge(points, rect, ClipEdges.Left);
      points = ClipToEdge(points, rect, ClipEdges.Right);
      return points;
    }

    private enum ClipEdges {
      Inside = 0x0,
      Bottom = 0x1,
      Top = 0x2,
      Right = 0x4,
      Left = 0x8
    }

    private static Point[] ClipToEdge(Point[] points, Rectangle rect, ClipEdges edge) {
      List<Point> result = null;
      if (points.Length < 1) return points;

      result = new List<Point>(points.Length);

      // Starting from the last point closes the ring, so the segment from the last vertex back to
      // the first is clipped too.
      Point previous = points[points.Length - 1];
      int index;

      for (index = 0; index < points.Length; index++) {
        Point current = points[index];
        ClipEdges previousCode = Code(previous, rect) & edge;
        ClipEdges currentCode = Code(current, rect) & edge;

        if ((previousCode | currentCode) == 0) {//не пересекает
          result.Add(previous);
        } else if ((previousCode & currentCode) == 0) {//один внутри другой снаружи
          // Going out, the inside start and the clipped exit point are both added; coming in, only
          // the clipped entry point is, since the inside end is added as the next segment's start.
          if (previousCode != 0) {
            Clip(ref previous, current, rect, edge);
            result.Add(previous);
          }
          if (currentCode != 0) {
            Clip(ref current, previous, rect, edge);
            result.Add(previous);
            result.Add(current);
          }
        }
        // Reloads the unclipped vertex, because Clip may have moved previous or current.
        previous = points[index];
      }

      return result.ToArray();
    }

    /// <summary>
    /// Moves point along the segment to other onto the edge line, truncating to int; for example,
    /// point (0,20) and other (10,0) against bottom 10 give slope 2, offset 20 and the new point
    /// (5,10).
    /// </summary>
    private static void Clip(ref Point point, Point other, Rectangle rect, ClipEdges edge) {
      double slope, offset;
      int x, y;

      if ((edge & (ClipEdges.Left | ClipEdges.Right)) != 0) {
        if ((edge & ClipEdges.Left) != 0) {x = rect.Left;} else {x = rect.Right;}
        slope = ((double)point.Y - (double)other.Y) / (double)(other.X - point.X);
        offset = -(point.X * slope + point.Y);
        point.Y = -((int)(slope * x + offset));
        point.X = x;
      }
      if ((edge & (ClipEdges.Top | ClipEdges.Bottom)) != 0) {
        if ((edge & ClipEdges.Top) != 0) {y = rect.Top;} else {y = rect.Bottom;}
        slope = ((double)point.Y - (double)other.Y) / (double)(other.X - point.X);
        offset = point.X * slope + point.Y;
        if (other.X != point.X) point.X = (int)((offset - y) / slope);
        point.Y = y;
      }
    }

    /// <summary>
    /// Comparisons are strict, so points on the border count as inside; Top means a smaller Y.
    /// </summary>
    private static ClipEdges Code(Point point, Rectangle rect) {
      ClipEdges result = ClipEdges.Inside;

      if (point.X < rect.Left) result |= ClipEdges.Left;
      if (point.X > rect.Right) result |= ClipEdges.Right;

      if (point.Y < rect.Top) result |= ClipEdges.Top;
      if (point.Y > rect.Bottom) result |= ClipEdges.Bottom;

      return result;
    }
  }
}
