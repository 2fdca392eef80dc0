using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace SysaVo.WebForms.Internal.Vector
{
  /// <summary>
  /// Tiles a drawing rendered once into a bitmap the size of the view box, and caches the resulting
  /// texture between calls.
  /// </summary>
  internal sealed class ViewboxBrush : VectorBrush, IXamlObject
  {
    private RectangleF viewbox;
    private PathShape brush;
    private Brush viewport;
    private float alpha;
    private Brush fill;

    public override object CreateObject(IGraphicsEx gx, Shape shape, float alpha, ref RectangleF bounds, float thickness,
      StrokeAttributes strokeAttr, ref bool changedItem, ref bool shouldDispose)
    {
      // The cached texture bakes in alpha and the drawing's fill, so a change to either forces a
      // rebuild. The fill is compared by reference.
      if (viewport != null && (this.alpha != alpha || this.fill != brush.Fill))
      {
        viewport.Dispose();
        viewport = null;
      }

      if (viewport == null)
      {
        this.alpha = alpha;
        fill = brush.Fill;

        SizeF sz = viewbox.Size;
        // ToSize truncates, so a 10.7 by 4.2 view box gives a 10 by 4 bitmap. A zero width or
        // height makes the Bitmap constructor throw.
        Size size = sz.ToSize();

        Image result = null;
        Bitmap viewportBitmap = new Bitmap(size.Width, size.Height);
        IGraphicsEx vgGraphics = GraphicsEx.FromImage(viewportBitmap);
        try
        {
          if (vgGraphics != null)
          {
            // Clear to transparent first so areas the drawing leaves untouched tile as
            // transparent.
            vgGraphics.PaintRectangle(Brushes.Transparent, Pens.Transparent, 0, 0, size.Width, size.Height);
            brush.DrawBounds(vgGraphics, new RectangleF(PointF.Empty, size));
            result = viewportBitmap;
          }

          viewport = new TextureBrush(result, WrapMode.Tile);
        }
        finally
        {
          if (vgGraphics != null)
          {
            vgGraphics.Dispose();
          }
        }
        // The bitmap is disposed straight after the brush is built. This relies on the
        // TextureBrush keeping its own copy of the image.
        result.Dispose();
      }
      // The brush owns the cached object, so callers must not dispose it. It is released only by
      // Dispose.
      shouldDispose = false;
      return viewport;
    }

    public override void Dispose()
    {
      if (viewport != null)
      {
        viewport.Dispose();
        viewport = null;
      }
    }

    public override bool ParseValue(string propertyName, string value)
    {
      switch (propertyName)
      {
        case "Viewbox":
          viewbox = VectorUtils.ParseRectangleF(value);
          return true;

        default:
          return false;
      }
    }

    bool IXamlObject.ParseValue(string propertyName, string value)
    {
      return base.ParseValue(propertyName, value);
    }

    public override bool SetValue(string propertyName, object value)
    {
      switch (propertyName)
      {
        case "Drawing":
          brush = (PathShape)value;
          return true;

        default:
          return false;
      }
    }

    bool IXamlObject.SetValue(string propertyName, object value)
    {
      return base.SetValue(propertyName, value);
    }
  }

  internal sealed class ImageBrush : VectorBrush, IXamlObject
  {
    private TextureBrush imageBrush;
    private string imageFile;

    public override object CreateObject(IGraphicsEx gx, Shape shape, float alpha, ref RectangleF bounds, float thickness, 
      StrokeAttributes strokeAttr, ref bool changedItem, ref bool shouldDispose)
    {
      if (imageBrush == null)
      {
        // The image is loaded lazily and only once. Setting a new Source has no effect until
        // Dispose clears the cache.
        imageBrush = new TextureBrush(Image.FromFile(imageFile));
      }
      shouldDispose = false;
      return imageBrush;
    }

    public override void Dispose()
    {
      if (imageBrush != null)
      {
        imageBrush.Dispose();
        imageBrush = null;
      }
    }

    public override bool ParseValue(string propertyName, string value)
    {
      switch (propertyName)
      {
        case "Source":
          imageFile = value;
          return true;

        default:
          return base.ParseValue(propertyName, value);
      }
    }

    bool IXamlObject.ParseValue(string propertyName, string value)
    {
      return base.ParseValue(propertyName, value);
    }

    public override bool SetValue(string propertyName, object value)
    {
      switch (propertyName)
      {
        case "Source":
          imageFile = value.ToString();
          return true;

        default:
          return base.SetValue(propertyName, value);
      }
    }

    bool IXamlObject.SetValue(string propertyName, object value)
    {
      return base.SetValue(propertyName, value);
    }

    public override int GetPropertyType(string propertyName)
    {
      switch (propertyName)
      {
        case "Source":
          // Source reports type 1 and every other property reports 0.
          return 1;

        default:
          return 0;
      }
    }

    int IXamlObject.GetPropertyType(string propertyName)
    {
      return base.GetPropertyType(propertyName);
    }
  }

  public sealed class SolidColorBrush : VectorBrush
  {
    private Color color;
    private object brush;
    private float prevAlpha;
    private float prevThickness;

    public SolidColorBrush()
    {
      prevThickness = -2;
    }

    public SolidColorBrush(Color color)
    {
      this.color = color;
    }

    /// <summary>
    /// Caches a single pen or brush, keyed on alpha and thickness. A change to either disposes the
    /// old object and builds a new one.
    /// </summary>
    public override object CreateObject(IGraphicsEx gx, Shape shape, float alpha, ref RectangleF bounds, float thickness, 
      StrokeAttributes strokeAttr, ref bool changedItem, ref bool shouldDispose)
    {
      shouldDispose = false;
      if (brush != null)
      {
        if ((prevAlpha == alpha) && (prevThickness == thickness))
        {
          return brush;
        }
        Dispose();
      }
      prevAlpha = alpha;
      prevThickness = thickness;

      Pen pen = null;
      // A thickness of -1 asks for a fill brush. Any other value asks for a pen of that width.
      if (thickness != -1)
      {
        // Alpha scales the colour's own alpha and is truncated, so 0.5 × 255 gives 127. FromArgb
        // throws if the product falls outside 0 to 255.
        pen = new Pen(Color.FromArgb((int)(alpha * color.A), color.R, color.G, color.B), thickness);
        if (strokeAttr != null)
        {
          VectorUtils.ApplyStrokeAttributes(pen, strokeAttr);
        }
        this.brush = pen;
      }
      else
      {
        this.brush = new SolidBrush(Color.FromArgb((int)(alpha * color.A), color.R, color.G, color.B));
      }
      return brush;
    }

    public override void Dispose()
    {
      IDisposable dis = brush as IDisposable;
      if (dis != null)
      {
        dis.Dispose();
      }
      brush = null;
    }
  }

  internal class MultiplyConverter : XamlObject, IValueConverter
  {
    object IValueConverter.Convert(object value1, object value2)
    {
      // The factor is parsed with the invariant culture, so 2 with "1.5" gives 3 whatever the
      // current culture's decimal separator.
      return ((float)value1) * float.Parse(value2.ToString(), CultureInfo.InvariantCulture);
    }
  }
}
