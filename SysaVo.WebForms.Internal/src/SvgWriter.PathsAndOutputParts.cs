/*
 * Writes SVG path elements for polylines, smooth quadratic chains, elliptical arcs and GDI+
 * GraphicsPath objects, and manages child output parts that each buffer their own SVG group. Each
 * path writer first writes the brush's gradient definition, then opens a path element, writes its
 * style and builds the d attribute one command at a time before closing the element. Child parts
 * are created on demand per id through CreateChildGraphics, each backed by a new SvgWriter that
 * copies this writer's host settings. ConsolidateStreams later closes each part's open elements
 * and copies its buffered markup into this writer in the order of the ids given.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Web.UI;
using System.Xml;

namespace SysaVo.WebForms.Internal
{
  public sealed partial class SvgWriter : IMultiPartOutputWriter, IOutputWriter, IGraphicsEx, IDisposable
  {
    /// <summary>
    /// Needs at least one point, because points[0] is read unguarded. Axis-aligned segments shrink
    /// to V or H commands, so (0,0),(0,5),(3,5) with close gives "M0,0V5H3z". Invariant culture
    /// keeps the decimal separator a dot in the path data.
    /// </summary>
    private void WritePolylinePath(PointF[] points, bool close, Pen pen, Brush brush)
    {
      this.WriteGradientDefinition(brush);
      this.writer.WriteStartElement("path");
      this.WriteStyle(pen, brush, (Font) null, true);
      PointF previous = points[0];
      this.writer.WriteStartAttribute("d");
      this.writer.WriteString(string.Format(CultureInfo.InvariantCulture, "M{0},{1}", (object) previous.X, (object) previous.Y));
      int count = points.Length;

      for (int index = 1; index < count; ++index)
      {
        PointF current = points[index];
        // Floats are compared exactly. A repeated point matches the X test first and emits a
        // zero-length V segment.
        if (current.X == previous.X)
          this.writer.WriteString(string.Format(CultureInfo.InvariantCulture, "V{0}", (object) current.Y));
        else if (current.Y == previous.Y)
          this.writer.WriteString(string.Format(CultureInfo.InvariantCulture, "H{0}", (object) current.X));
        else
          this.writer.WriteString(string.Format(CultureInfo.InvariantCulture, "L{0},{1}", (object) current.X, (object) current.Y));
        // Each point is compared with the point written just before it, not with the start point.
        previous = current;
      }
      if (close)
        this.writer.WriteString("z");
      this.writer.WriteEndAttribute();
      this.writer.WriteEndElement();
    }

    /// <summary>
    /// Every point after the first becomes a T command. Under SVG rules, a T with no preceding Q or
    /// T uses the current point as its control point, so the first segment renders straight and
    /// later segments reflect the previous control point.
    /// </summary>
    private void WriteQuadraticPath(System.Drawing.Point[] points, bool close, Pen pen, Brush brush)
    {
      this.WriteGradientDefinition(brush);
      this.writer.WriteStartElement("path");
      this.WriteStyle(pen, brush, (Font) null, true);
      System.Drawing.Point point = points[0];
      this.writer.WriteStartAttribute("d");
      this.writer.WriteString(string.Format("M{0},{1}", (object) point.X, (object) point.Y));
      int length = points.Length;
      for (int index = 1; index < length; ++index)
      {
        point = points[index];
        this.writer.WriteString(string.Format("T{0},{1}", (object) point.X, (object) point.Y));
      }
      if (close)
        this.writer.WriteString("z");
      this.writer.WriteEndAttribute();
      this.writer.WriteEndElement();
    }

    /// <summary>
    /// Converts degrees to radians and rounds half up with Floor(v + 0.5). For center (50,50),
    /// radii 40,20 and angle 90: sin is 1 and cos is about 6e-17, so x = 50 and y = 50 +
    /// Floor(20.5) = 70. Because screen y grows downward, positive angles turn clockwise.
    /// </summary>
    private Point RotatePoint(int centerX, int centerY, double angle, int radiusX, int radiusY)
    {
      angle = angle * Math.PI / 180.0;
      double sin = Math.Sin(angle);
      double cos = Math.Cos(angle);
      // Only reached if sin and cos are both exactly zero; the angle then falls back to the
      // 0-degree direction.
      if (sin == 0.0 && cos == 0.0)
      {
        sin = 0.0;
        cos = 1.0;
      }
      int y = centerY + (int) Math.Floor(radiusY * sin + 0.5);
      int x = centerX + (int) Math.Floor(radiusX * cos + 0.5);
      return new Point(x, y);
    }

    /// <summary>
    /// The ellipse comes from the bounding box, and integer division halves the size, so width 101
    /// gives radius 50. For box 0,0,100,100, start 0 and sweep 90, a pie writes
    /// "M50,50L100,50A50,50 0 0,1 50,100". A fill closes the wedge back to the center.
    /// </summary>
    private void WriteArcPath(bool openArc, int x, int y, int width, int height, double startAngle, double sweepAngle, Pen pen, Brush brush)
    {
      this.WriteGradientDefinition(brush);
      int radiusX = width / 2;
      int radiusY = height / 2;
      int centerX = x + radiusX;
      int centerY = y + radiusY;
      this.writer.WriteStartElement("path");
      this.WriteStyle(pen, brush, (Font) null, true);
      System.Drawing.Point point = this.RotatePoint(centerX, centerY, startAngle, radiusX, radiusY);
      this.writer.WriteStartAttribute("d");
      // An open arc starts on the ellipse itself. Otherwise the path starts at the center and
      // draws a line to the arc start, forming a pie slice.
      if (openArc)
        this.writer.WriteString(string.Format("M{0},{1}", (object) point.X, (object) point.Y));
      else
        this.writer.WriteString(string.Format("M{0},{1}L{2},{3}", (object) centerX, (object) centerY, (object) point.X, (object) point.Y));
      point = this.RotatePoint(centerX, centerY, startAngle + sweepAngle, radiusX, radiusY);
      int sweepFlag = sweepAngle > 0.0 ? 1 : 0;
      // The large-arc flag is set when the sweep magnitude is at least 180 degrees. The sweep flag
      // is set only for positive sweeps.
      int largeArcFlag = sweepAngle <= -180.0 || sweepAngle >= 180.0 ? 1 : 0;
      this.writer.WriteString(string.Format("A{0},{1} 0 {2},{3} {4},{5}", (object) radiusX, (object) radiusY, (object) largeArcFlag, (object) sweepFlag, (object) point.X, (object) point.Y));
      this.writer.WriteEndAttribute();
      this.writer.WriteEndElement();
    }

    /// <summary>
    /// Walks GDI+ PathTypes in step with PathPoints. Type 0 writes M, 1 writes L and 3 writes C
    /// from three consecutive points. Type 129, a line with the close-subpath bit, writes L and
    /// then Z unless the whole path has exactly two points. Type 2 and every other type code write
    /// nothing for that point.
    /// </summary>
    private void WriteGraphicsPath(GraphicsPath path, Pen pen, Brush brush)
    {
      PointF[] pointFs = path.PathPoints;
      byte[] pathTypes = path.PathTypes;
      this.WriteGradientDefinition(brush);
      this.writer.WriteStartElement("path");
      this.WriteStyle(pen, brush, (Font) null, true);
      int length = pointFs.Length;
      this.writer.WriteStartAttribute("d");
      int index = 0;
      while (index < length)
      {
        byte type = pathTypes[index];
        switch (type)
        {
          case 0:
            this.writer.WriteString(string.Format(CultureInfo.InvariantCulture, "M{0},{1}", (object) pointFs[index].X, (object) pointFs[index].Y));
            break;
          case 1:
            this.writer.WriteString(string.Format(CultureInfo.InvariantCulture, "L{0},{1}", (object) pointFs[index].X, (object) pointFs[index].Y));
            break;
          case 2:
            break;
          case 3:
            this.writer.WriteString(string.Format(CultureInfo.InvariantCulture, "C{0},{1} ", (object) pointFs[index].X, (object) pointFs[index].Y));
            // These two increments, plus the loop's own increment, move past all three Bezier
            // points.
            ++index;
            this.writer.WriteString(string.Format(CultureInfo.InvariantCulture, "{0},{1} ", (object) pointFs[index].X, (object) pointFs[index].Y));
            ++index;
            this.writer.WriteString(string.Format(CultureInfo.InvariantCulture, "{0},{1}", (object) pointFs[index].X, (object) pointFs[index].Y));
            break;
          default:
            if (type == 129)
            {
              this.writer.WriteString(string.Format(CultureInfo.InvariantCulture, "L{0},{1}", (object) pointFs[index].X, (object) pointFs[index].Y));
              if (length != 2)
                this.writer.WriteString("Z");
            }
            break;
        }
        ++index;
      }
      this.writer.WriteEndAttribute();
      this.writer.WriteEndElement();
    }

    /// <summary>
    /// Appends "name:value;" to the open attribute. When the styled control does not use styles,
    /// every property is written. Otherwise a property is written only if the current object is an
    /// IStyledComponent whose FixedStyles starts with "*" or lists the name. Null or empty
    /// FixedStyles writes nothing, and a name listed twice is written twice.
    /// </summary>
    private void WriteStyle(string name, string value)
    {
      IStyledComponent styledComponent = ((IGraphicsEx) this).CurrentObject as IStyledComponent;
      if (!this.styledControl.UseStyles)
      {
        this.writer.WriteString(string.Format("{0}:{1};", (object) name, (object) value));
        return;
      }
      if (styledComponent == null || styledComponent.FixedStyles == null)
        return;
      if (styledComponent.FixedStyles.Length > 0 && styledComponent.FixedStyles[0] == "*")
      {
        this.writer.WriteString(string.Format("{0}:{1};", (object) name, (object) value));
        return;
      }
      string[] fixedStyles = styledComponent.FixedStyles;
      for (int index = 0; index < fixedStyles.Length; ++index)
      {
        if (fixedStyles[index] == name)
          this.writer.WriteString(string.Format("{0}:{1};", (object) name, (object) value));
      }
    }

    /// <summary>
    /// Does nothing without a handler. A handler receives this writer's XmlWriter and can insert
    /// markup at the given position.
    /// </summary>
    internal void RaiseContentEvent(SvgContentPosition position)
    {
      if (this.contentHandler == null)
        return;
      this.contentHandler(this, new SvgContentEventArgs(position, this.writer));
    }

    /// <summary>
    /// A null or empty id returns null. A repeated id returns the existing part's graphics, and the
    /// clip, offset and disableClip of later calls are ignored.
    /// </summary>
    IGraphicsEx IMultiPartOutputWriter.CreateChildGraphics(string id, Rectangle clip, Point offset, bool disableClip)
    {
      IGraphicsEx graphicsEx;
      if (string.IsNullOrEmpty(id))
      {
        graphicsEx = null;
      }
      else
      {
        if (this.childParts == null)
          this.childParts = new Dictionary<string, OutputPart>();
        if (!this.childParts.ContainsKey(id))
          this.childParts.Add(id, this.CreateChildPart(id, clip, offset, disableClip));
        graphicsEx = this.childParts[id].owner;
      }
      return graphicsEx;
    }

    /// <summary>
    /// Buffers the child's output in a MemoryStream. ConformanceLevel.Auto and the omitted
    /// declaration let the buffer hold a bare fragment. The child gets a fresh idCounts table and
    /// uses the part id as its clip id prefix.
    /// </summary>
    private OutputPart CreateChildPart(string id, Rectangle clip, Point offset, bool disableClip)
    {
      MemoryStream memoryStream = new MemoryStream();
      XmlWriterSettings settings = new XmlWriterSettings();
      settings.CheckCharacters = false;
      settings.ConformanceLevel = ConformanceLevel.Auto;
      settings.OmitXmlDeclaration = true;
      XmlWriter childWriter = XmlWriter.Create(memoryStream, settings);
      SvgWriter child = new SvgWriter() { clipIdPrefix = id, ajaxEnabled = this.ajaxEnabled, paintHost = this.paintHost, ajaxInline = this.ajaxInline, mapHost = this.mapHost, styledControl = this.styledControl, canvasSize = this.canvasSize, pageIndex = this.pageIndex, idCounts = new Dictionary<string, int>(), clipCounter = this.clipCounter, writer = childWriter, htmlWriter = new HtmlTextWriter(new StreamWriter(memoryStream)) };
      IGraphicsEx graphics = child;
      // The clip region is set only for a non-empty rectangle, before the group element is opened.
      if (!clip.IsEmpty)
      {
        GraphicsRegion region = graphics.CreateRegion(new RectangleF((float) clip.X, (float) clip.Y, (float) clip.Width, (float) clip.Height));
        graphics.Clip = region;
      }
      // This g element is left open and is closed later by ConsolidateStreams.
      childWriter.WriteStartElement("g");
      childWriter.WriteAttributeString("id", id);
      if (!string.IsNullOrEmpty(((IGraphicsEx) this).ExtraClass))
        childWriter.WriteAttributeString("class", ((IGraphicsEx) this).ExtraClass);
      if (!offset.IsEmpty)
      {
        childWriter.WriteAttributeString("transform", string.Format("translate({0} {1})", offset.X, offset.Y));
        // The offset is also stored in eldevex_x and eldevex_y so that it can be read without parsing the
        // transform.
        childWriter.WriteAttributeString("eldevex_x", string.Format("{0}", offset.X));
        childWriter.WriteAttributeString("eldevex_y", string.Format("{0}", offset.Y));
      }
      // clipDisabled is assigned after the clip region has already been set on the child.
      child.clipDisabled = disableClip;
      return new OutputPart()
      {
        stream = memoryStream,
        owner = child,
        writer = childWriter
      };
    }

    /// <summary>
    /// A null ids array does nothing, and ids with no part are skipped. Output follows the order of
    /// ids, not the order in which the parts were created. Closing the StreamReader also closes the
    /// part's MemoryStream, so each part can be consolidated only once.
    /// </summary>
    void IMultiPartOutputWriter.ConsolidateStreams(string[] ids)
    {
      if (ids != null)
      {
        int index = 0;
        while (index < ids.Length)
        {
          string key = ids[index];
          if (this.childParts.ContainsKey(key))
          {
            OutputPart part = this.childParts[key];
            // Ends elements until the writer reports Prolog, which closes the g element opened in
            // CreateChildPart and anything the child left open.
            while (part.writer.WriteState != WriteState.Prolog)
              part.writer.WriteEndElement();
            part.writer.Flush();
            // Rewinds the buffer so that ReadToEnd returns everything the child wrote.
            part.stream.Seek(0L, SeekOrigin.Begin);
            StreamReader streamReader = new StreamReader(part.stream);
            string end = streamReader.ReadToEnd();
            streamReader.Close();
            this.writer.WriteRaw(end);
          }
          ++index;
        }
      }
    }

    /// <summary>
    /// True only after at least one child part has been created.
    /// </summary>
    bool IMultiPartOutputWriter.IsMultipart
    {
      get
      {
        if (this.childParts != null)
          return this.childParts.Count > 0;
        return false;
      }
    }

    /// <summary>
    /// Holds either a rectangle or a path, depending on which constructor was used. The other field
    /// keeps its default: an empty RectangleF or null.
    /// </summary>
    private class ClipRegion : GraphicsRegion
    {
      private RectangleF bounds;
      private System.Drawing.Drawing2D.GraphicsPath path;

      public ClipRegion(RectangleF bounds)
      {
        this.SetBounds(bounds);
      }

      public ClipRegion(System.Drawing.Drawing2D.GraphicsPath path)
      {
        this.SetPath(path);
      }

      public RectangleF GetBounds()
      {
        return this.bounds;
      }

      private void SetBounds(RectangleF value)
      {
        this.bounds = value;
      }

      public System.Drawing.Drawing2D.GraphicsPath GetPath()
      {
        return this.path;
      }

      private void SetPath(System.Drawing.Drawing2D.GraphicsPath value)
      {
        this.path = value;
      }
    }

    /// <summary>
    /// Groups a child's buffer stream, the XmlWriter that writes into it, and the SvgWriter that
    /// callers draw on.
    /// </summary>
    internal class OutputPart
    {
      public XmlWriter writer;
      public Stream stream;
      public SvgWriter owner;
    }
  }
}
