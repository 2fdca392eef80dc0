using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>
    /// Small helpers shared by the whole chart. Several are called under more than one name; each
    /// name is kept as its callers write it.
    /// </summary>
    internal static class ChartHelpers
    {
        /// <summary>How DrawFadedImage places the image: e centres it.</summary>
        internal enum ImagePlacement
        {
            e
        }

        #region Swapping and ordering

        internal static void Swap<T>(ref T first, ref T second)
        {
            T temp = first;
            first = second;
            second = temp;
        }

        internal static void SwapValues(ref int first, ref int second)
        {
            Swap(ref first, ref second);
        }

        internal static void SwapDimensions(ref Rectangle r)
        {
            r = new Rectangle(r.X, r.Y, r.Height, r.Width);
        }

        internal static void SwapDimensions(ref Size size)
        {
            size = new Size(size.Height, size.Width);
        }

        internal static void SortMinMax(ref double min, ref double max)
        {
            if (min > max)
                Swap(ref min, ref max);
        }

        /// <summary>Puts a reversed range back in order.</summary>
        internal static void FixValues(ref double min, ref double max)
        {
            SortMinMax(ref min, ref max);
        }

        internal static double ClampValue(double value, double min, double max)
        {
            if (value < min)
                return min;
            if (value > max)
                return max;
            return value;
        }

        #endregion

        #region Integer arithmetic

        /// <summary>value * numerator / denominator, rounded, computed in 64 bits (0 for a zero denominator).</summary>
        internal static int MulDiv(int value, int numerator, int denominator)
        {
            if (denominator == 0)
                return 0;
            long product = (long)value * numerator;
            long half = Math.Abs((long)denominator) / 2;
            long rounded = ((product < 0) != (denominator < 0)) ? product - half * Math.Sign(denominator) : product + half * Math.Sign(denominator);
            return (int)(rounded / denominator);
        }

        /// <summary>Scales a value given in hundredths by the device resolution.</summary>
        internal static int Scale(int value, short resolution, int unit)
        {
            return MulDiv(value, resolution, unit);
        }

        /// <summary>Offset of the index-th of count side-by-side slots sharing width.</summary>
        internal static int SideBySidePos(int index, int width, int count)
        {
            return MulDiv(index, width, count);
        }

        /// <summary>A distance in pixels, never below one.</summary>
        internal static int AtLeastOnePixel(int distance)
        {
            return Math.Max(distance, 1);
        }

        internal static double LogBase(double value, double logBase)
        {
            return Math.Log(value, logBase);
        }

        #endregion

        #region Dates

        internal static DateTime a(double oleDate)
        {
            return DateTime.FromOADate(oleDate);
        }

        internal static double ToDateValue(DateTime date)
        {
            return date.ToOADate();
        }

        /// <summary>Parses with the given format when there is one, otherwise with the culture's formats.</summary>
        internal static bool TryParseDate(string text, string format, CultureInfo culture, out DateTime date)
        {
            if (!string.IsNullOrEmpty(format))
                return DateTime.TryParseExact(text, format, culture, DateTimeStyles.AllowWhiteSpaces, out date);
            return DateTime.TryParse(text, culture, DateTimeStyles.AllowWhiteSpaces, out date);
        }

        #endregion

        #region Strings and parsing

        internal static bool c(string text)
        {
            return string.IsNullOrEmpty(text);
        }

        internal static bool NullOrEmpty(string text)
        {
            return string.IsNullOrEmpty(text);
        }

        internal static bool IsRightToLeft(CultureInfo culture)
        {
            return culture != null && culture.TextInfo.IsRightToLeft;
        }

        /// <summary>Text put into an info string; in a URL it is escaped.</summary>
        internal static string FormatInfoText(CultureInfo culture, string text, GetInfoStringFlag flags)
        {
            if (flags == GetInfoStringFlag.Url)
                return Uri.EscapeDataString(text);
            return text;
        }

        internal static void ParseBool(string text, out bool value)
        {
            text = text.Trim();
            if (!bool.TryParse(text, out value))
                value = text == "1";
        }

        /// <summary>Reads a color as written by the XML persistence: a known name or "#" and the ARGB hex digits.</summary>
        internal static Color ParseColor(string text)
        {
            text = text.Trim();
            if (text.StartsWith("#", StringComparison.Ordinal))
                return Color.FromArgb(int.Parse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
            return Color.FromName(text);
        }

        internal static Color StringToColor(string text)
        {
            if (string.IsNullOrEmpty(text))
                return Color.Empty;
            text = text.Trim();
            if (text.StartsWith("#", StringComparison.Ordinal))
            {
                string hex = text.Substring(1);
                int value = int.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                // Six digits are RGB, opaque; eight carry the alpha too.
                return hex.Length <= 6 ? Color.FromArgb(255, Color.FromArgb(value)) : Color.FromArgb(value);
            }
            return Color.FromName(text);
        }

        /// <summary>Reads a point as Point.ToString writes it ("{X=1,Y=2}") or as "1,2".</summary>
        internal static Point ParsePoint(string text)
        {
            string[] parts = text.Trim('{', '}', ' ').Split(',');
            int[] values = new int[2];
            for (int i = 0; i < 2 && i < parts.Length; i++)
            {
                string part = parts[i];
                int eq = part.IndexOf('=');
                if (eq >= 0)
                    part = part.Substring(eq + 1);
                values[i] = int.Parse(part.Trim(), CultureInfo.InvariantCulture);
            }
            return new Point(values[0], values[1]);
        }

        internal static object GetResourceObject(ResourceSet resources, string name, bool ignoreCase)
        {
            if (resources == null)
                return null;
            return resources.GetObject(name, ignoreCase);
        }

        internal static Version GetAssemblyVersion()
        {
            return typeof(Chart).Assembly.GetName().Version;
        }

        #endregion

        #region Colors

        internal static Color FromArgbClamped(int alpha, int red, int green, int blue)
        {
            return Color.FromArgb(Clamp255(alpha), Clamp255(red), Clamp255(green), Clamp255(blue));
        }

        private static int Clamp255(int value)
        {
            return value < 0 ? 0 : (value > 255 ? 255 : value);
        }

        internal static Color FromArgbClamped(int alpha, Color color)
        {
            return Color.FromArgb(Clamp255(alpha), color);
        }

        /// <summary>The color with the given alpha, e.g. a palette color keeping the current transparency.</summary>
        internal static Color WithAlpha(byte alpha, Color color)
        {
            return Color.FromArgb(alpha, color);
        }

        /// <summary>Moves the color toward white by factor (0 leaves it, 1 gives white).</summary>
        internal static Color Lighten(Color color, float factor)
        {
            if (factor == 0f)
                return color;
            return Color.FromArgb(color.A,
                Clamp255((int)(color.R + (255 - color.R) * factor)),
                Clamp255((int)(color.G + (255 - color.G) * factor)),
                Clamp255((int)(color.B + (255 - color.B) * factor)));
        }

        /// <summary>The color of a border drawn with the effect.</summary>
        internal static Color GetEffectColor(BorderEffect effect, Color color)
        {
            switch (effect)
            {
                case BorderEffect.Dark:
                    return Color.FromArgb(color.A, ControlPaint.Dark(color));
                case BorderEffect.Raised:
                    return Color.FromArgb(color.A, ControlPaint.Light(color));
                case BorderEffect.Shadow:
                    return Color.FromArgb(color.A, ControlPaint.DarkDark(color));
                case BorderEffect.Opposite:
                    // A dark color gets a light border and a light one a dark border.
                    return Color.FromArgb(color.A, color.GetBrightness() < 0.5f ? ControlPaint.Light(color) : ControlPaint.Dark(color));
                default:
                    return color;
            }
        }

        internal static Color ApplyBorderEffect(BorderEffect effect, Color color)
        {
            return GetEffectColor(effect, color);
        }

        /// <summary>Four shades from darkest to lightest, for 3D edges.</summary>
        internal static void GetFourShades(Color color, out Color shade0, out Color shade1, out Color shade2, out Color shade3)
        {
            shade0 = Color.FromArgb(color.A, ControlPaint.DarkDark(color));
            shade1 = Color.FromArgb(color.A, ControlPaint.Dark(color));
            shade2 = Color.FromArgb(color.A, ControlPaint.Light(color));
            shade3 = Color.FromArgb(color.A, ControlPaint.LightLight(color));
        }

        internal static void GetShadeColors(Color color, out Color dark, out Color light)
        {
            dark = Color.FromArgb(color.A, ControlPaint.Dark(color));
            light = Color.FromArgb(color.A, ControlPaint.Light(color));
        }

        /// <summary>True in the system's high-contrast mode.</summary>
        internal static bool IsHighContrast()
        {
            return SystemInformation.HighContrast;
        }

        #endregion

        #region Pens

        internal static Pen CreatePen(Color color, float width)
        {
            return new Pen(color, width);
        }

        internal static Pen CreatePenFromBrush(Brush brush)
        {
            SolidBrush solid = brush as SolidBrush;
            return new Pen(solid != null ? solid.Color : Color.Black);
        }

        internal static Pen ClonePen(Pen pen)
        {
            return pen == null ? null : (Pen)pen.Clone();
        }

        internal static Pen CloneWithEffectColor(Pen pen, Color color, BorderEffect effect)
        {
            Pen result = (Pen)pen.Clone();
            result.Color = GetEffectColor(effect, color);
            return result;
        }

        internal static bool IsDashed(Pen pen)
        {
            return pen != null && pen.DashStyle != DashStyle.Solid;
        }

        #endregion

        #region Rectangles and geometry

        internal static void CopyRectangle(out Rectangle target, ref Rectangle source)
        {
            target = source;
        }

        internal static void GrowToInclude(Size size, ref Size largest)
        {
            largest.Width = Math.Max(largest.Width, size.Width);
            largest.Height = Math.Max(largest.Height, size.Height);
        }

        /// <summary>Each target rectangle grows to take in the matching source one.</summary>
        internal static void UnionEach(Rectangle[] target, Rectangle[] source)
        {
            for (int i = 0; i < target.Length && i < source.Length; i++)
            {
                if (target[i].IsEmpty)
                    target[i] = source[i];
                else if (!source[i].IsEmpty)
                    target[i] = Rectangle.Union(target[i], source[i]);
            }
        }

        /// <summary>
        /// Places size inside r with the two alignments. rotated swaps the alignments' axes (text
        /// turned 90 degrees), mirror swaps near and far horizontally.
        /// </summary>
        internal static Rectangle AlignInRectangle(ref Rectangle r, ref Size size, StringAlignment alignment, StringAlignment lineAlignment, bool rotated, bool mirror)
        {
            if (rotated)
                Swap(ref alignment, ref lineAlignment);
            if (mirror && alignment != StringAlignment.Center)
                alignment = alignment == StringAlignment.Near ? StringAlignment.Far : StringAlignment.Near;
            int x = Align(r.X, r.Width, size.Width, alignment);
            int y = Align(r.Y, r.Height, size.Height, lineAlignment);
            return new Rectangle(x, y, size.Width, size.Height);
        }

        private static int Align(int start, int available, int length, StringAlignment alignment)
        {
            switch (alignment)
            {
                case StringAlignment.Center:
                    return start + (available - length) / 2;
                case StringAlignment.Far:
                    return start + available - length;
                default:
                    return start;
            }
        }

        internal static void GetCenterAndRadius(ref Rectangle r, out int centerX, out int centerY, out int radiusX, out int radiusY, bool square)
        {
            radiusX = r.Width / 2;
            radiusY = r.Height / 2;
            if (square)
                radiusX = radiusY = Math.Min(radiusX, radiusY);
            centerX = r.X + r.Width / 2;
            centerY = r.Y + r.Height / 2;
        }

        /// <summary>
        /// The four strips between outer and inner, in DockArea order (left, top, right, bottom);
        /// the bottom strip leaves out reserved pixels at the very bottom.
        /// </summary>
        internal static Rectangle[] GetBorderRectangles(ref Rectangle outer, ref Rectangle inner, int reserved)
        {
            return new Rectangle[] {
                Rectangle.FromLTRB(outer.Left, outer.Top, inner.Left, outer.Bottom),
                Rectangle.FromLTRB(outer.Left, outer.Top, outer.Right, inner.Top),
                Rectangle.FromLTRB(inner.Right, outer.Top, outer.Right, outer.Bottom),
                Rectangle.FromLTRB(outer.Left, inner.Bottom, outer.Right, Math.Max(inner.Bottom, outer.Bottom - reserved))
            };
        }

        internal static Rectangle[] GetBorderRectangles(ref RECT outer, ref RECT inner, int reserved)
        {
            Rectangle o = Rectangle.FromLTRB(outer.left, outer.top, outer.right, outer.bottom);
            Rectangle i = Rectangle.FromLTRB(inner.left, inner.top, inner.right, inner.bottom);
            return GetBorderRectangles(ref o, ref i, reserved);
        }

        /// <summary>Takes size pixels off each side of r whose margin flag is set.</summary>
        internal static void ReserveMargin(ref Rectangle r, RepaintFlags sides, int size)
        {
            if ((sides & RepaintFlags.MarginLeft) != 0)
            {
                r.X += size;
                r.Width -= size;
            }
            if ((sides & RepaintFlags.MarginTop) != 0)
            {
                r.Y += size;
                r.Height -= size;
            }
            if ((sides & RepaintFlags.MarginRight) != 0)
                r.Width -= size;
            if ((sides & RepaintFlags.MarginBottom) != 0)
                r.Height -= size;
        }

        internal static bool IsVertical(DockArea dock)
        {
            return dock == DockArea.Left || dock == DockArea.Right;
        }

        internal static bool IsHorizontalDock(DockArea dock)
        {
            return dock == DockArea.Top || dock == DockArea.Bottom;
        }

        #endregion

        #region Mouse

        /// <summary>The click that opens the credits: Control, Shift and Alt held together.</summary>
        internal static bool IsCreditsClick(MouseEventArgs e)
        {
            Keys keys = Control.ModifierKeys;
            return (keys & (Keys.Control | Keys.Shift | Keys.Alt)) == (Keys.Control | Keys.Shift | Keys.Alt);
        }

        internal static int ClickCount(MouseEventArgs e)
        {
            return e.Clicks;
        }

        #endregion

        #region Persistence

        /// <summary>
        /// Reads or writes one bit of a flag set as a boolean attribute. When bitMeansTrue is false
        /// the attribute is the opposite of the bit (e.g. "Visible" stored from a Hide bit).
        /// </summary>
        internal static uint SerializeFlag(IPersistBase persist, string name, uint flags, uint flag, bool defaultValue, bool bitMeansTrue)
        {
            bool value = ((flags & flag) != 0) == bitMeansTrue;
            if (persist.Serialize(name, ref value, defaultValue))
            {
                if (value == bitMeansTrue)
                    flags |= flag;
                else
                    flags &= ~flag;
            }
            return flags;
        }

        #endregion

        #region Disposing

        internal static void DisposeObject(object obj)
        {
            IDisposable disposable = obj as IDisposable;
            if (disposable != null)
                disposable.Dispose();
        }

        internal static void DisposeObj(IGalleryType galleryType)
        {
            DisposeObject(galleryType);
        }

        internal static void Release(GlobalAttributes attributes)
        {
            DisposeObject(attributes);
        }

        /// <summary>Clears the reference; the font is disposed only when owned.</summary>
        internal static void DisposeObject(ref Font font, bool owned)
        {
            if (owned && font != null)
                font.Dispose();
            font = null;
        }

        internal static void DisposeFont(ref Font font, bool owned)
        {
            DisposeObject(ref font, owned);
        }

        internal static void Dispose(ref Font font, bool owned)
        {
            DisposeObject(ref font, owned);
        }

        #endregion

        #region Fonts

        internal static Font GetDefaultFont()
        {
            return Control.DefaultFont;
        }

        /// <summary>Lets the user pick a font; changed tells whether one was picked.</summary>
        internal static Font ChooseFont(Font font, ref bool changed)
        {
            using (FontDialog dialog = new FontDialog())
            {
                dialog.Font = font;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    changed = true;
                    return dialog.Font;
                }
            }
            return font;
        }

        #endregion

        #region Combo boxes

        internal static void FillWithEnum(ComboBox combo, Type enumType)
        {
            combo.Items.Clear();
            foreach (object value in Enum.GetValues(enumType))
                combo.Items.Add(value);
        }

        internal static void FillWithRange(ComboBox combo, int first, int last)
        {
            combo.Items.Clear();
            for (int i = first; i <= last; i++)
                combo.Items.Add(i);
        }

        /// <summary>Adds count strings from the chart's table, keyed format with 0..count-1.</summary>
        internal static void FillWithTableStrings(ComboBox combo, IAmbient ambient, string format, int count)
        {
            combo.Items.Clear();
            for (int i = 0; i < count; i++)
                combo.Items.Add(ambient.GetStringFromTable(string.Format(CultureInfo.InvariantCulture, format, i)));
        }

        #endregion

        #region Painting

        internal static IGraphicsEx CreateGraphics(IAmbient ambient)
        {
            IContainerX container = ambient as IContainerX;
            Graphics graphics = container != null ? container.CreateGraphics() : Graphics.FromImage(new Bitmap(1, 1));
            IGraphicsEx gx = new GraphicsEx(graphics);
            if (ambient != null)
                ambient.PrepareGraphics(gx);
            return gx;
        }

        /// <summary>Paints a background: the adornment when there is one, otherwise the plain color.</summary>
        internal static void PaintBackground(ref PaintInfo paintInfo, ref Rectangle r, IAdornment adornment, Color color)
        {
            if (adornment != null)
            {
                AdornmentInfo info = paintInfo.adornmentInfo;
                info.clrBack = color;
                adornment.Draw(AdornmentItem.None, paintInfo.gx, ref r, ref info, ref paintInfo);
                return;
            }
            if (color.IsEmpty || color.A == 0)
                return;
            using (Brush brush = new SolidBrush(color))
                paintInfo.gx.FillRectangle(brush, r);
        }

        internal static void FillBackground(ref PaintInfo paintInfo, ref Rectangle r, IAdornment adornment, Color color)
        {
            PaintBackground(ref paintInfo, ref r, adornment, color);
        }

        internal static void DrawBackground(IGraphicsEx gx, ref Rectangle r, IAdornment adornment, Color color)
        {
            PaintInfo paintInfo = new PaintInfo();
            paintInfo.gx = gx;
            paintInfo.r = r;
            PaintBackground(ref paintInfo, ref r, adornment, color);
        }

        /// <summary>Draws the image centred in r, faded to opacity (0..1).</summary>
        internal static void DrawFadedImage(IGraphicsEx gx, ref Rectangle r, Image image, ImagePlacement placement, Color backColor, float opacity)
        {
            Rectangle target = new Rectangle(r.X + (r.Width - image.Width) / 2, r.Y + (r.Height - image.Height) / 2, image.Width, image.Height);
            ColorMatrix matrix = new ColorMatrix();
            matrix.Matrix33 = opacity;
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                gx.DrawImage(image, target, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
            }
        }

        /// <summary>Draws a sunken frame around a selector cell and returns the area inside it.</summary>
        internal static Rectangle DrawSelectorCellFrame(Graphics graphics, Rectangle cell, bool enabled)
        {
            ControlPaint.DrawBorder3D(graphics, cell, enabled ? Border3DStyle.Sunken : Border3DStyle.Flat);
            cell.Inflate(-2, -2);
            return cell;
        }

        /// <summary>Swatches of the palette's series colors, framed when selected.</summary>
        internal static void DrawPalette(Graphics graphics, Rectangle bounds, string paletteName, bool selected)
        {
            graphics.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Window, bounds);
            Color[] colors = new Internal.Palette(paletteName).Colors;
            if (colors == null)
                return;
            Rectangle inner = Rectangle.Inflate(bounds, -2, -2);
            const int count = 8;
            int width = inner.Width / count;
            for (int i = 0; i < count; i++)
            {
                Rectangle swatch = new Rectangle(inner.X + i * width, inner.Y, width - 1, inner.Height - 1);
                using (Brush brush = new SolidBrush(new Internal.Palette(paletteName).GetSeriesColor(i)))
                    graphics.FillRectangle(brush, swatch);
                graphics.DrawRectangle(SystemPens.WindowFrame, swatch);
            }
        }

        internal static void DrawPaletteNameItem(Graphics graphics, Rectangle bounds, string paletteName, bool selected)
        {
            graphics.FillRectangle(selected ? SystemBrushes.Highlight : SystemBrushes.Window, bounds);
            TextRenderer.DrawText(graphics, paletteName, Control.DefaultFont, bounds, selected ? SystemColors.HighlightText : SystemColors.WindowText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.SingleLine);
        }

        /// <summary>Scrolls the surface's rectangle by repainting it; ScrollRepaintFlags.Immediate paints at once.</summary>
        internal static void RepaintScrolledArea(ChartSurface surface, int dx, int dy, Rectangle r, ScrollRepaintFlags flags)
        {
            surface.Invalidate(r, (flags & ScrollRepaintFlags.EraseBackground) != 0);
            if ((flags & ScrollRepaintFlags.Immediate) != 0)
                surface.Update();
        }

        #endregion

        #region Command painting

        internal static DrawItemCmdEventArgs CreateDrawItemCmdArgs(DrawItemEventArgs e, Font font, int commandIndex)
        {
            DrawItemCmdState state = 0;
            if ((e.State & DrawItemState.Selected) != 0)
                state |= DrawItemCmdState.Selected;
            if ((e.State & DrawItemState.Disabled) != 0)
                state |= DrawItemCmdState.Disabled;
            if ((e.State & DrawItemState.Checked) != 0)
                state |= DrawItemCmdState.Checked;
            return new DrawItemCmdEventArgs(e.Graphics, font ?? e.Font, e.Bounds, commandIndex, state, e.Index, 0);
        }

        internal static MeasureItemCmdEventArgs CreateMeasureItemCmdArgs(MeasureItemEventArgs e, Font font, int commandIndex, int subIndex)
        {
            return new MeasureItemCmdEventArgs(e.Graphics, font ?? Control.DefaultFont, commandIndex, subIndex);
        }

        #endregion

        #region Clipboard

        [DllImport("user32.dll")]
        private static extern bool OpenClipboard(IntPtr owner);

        [DllImport("user32.dll")]
        private static extern bool EmptyClipboard();

        [DllImport("user32.dll")]
        private static extern IntPtr SetClipboardData(int format, IntPtr handle);

        [DllImport("user32.dll")]
        private static extern bool CloseClipboard();

        /// <summary>Puts a native handle (e.g. an enhanced metafile, format 14) on the clipboard.</summary>
        internal static void SetClipboardData(Chart chart, int format, IntPtr handle)
        {
            if (!OpenClipboard(chart.Handle))
                return;
            try
            {
                EmptyClipboard();
                SetClipboardData(format, handle);
            }
            finally
            {
                CloseClipboard();
            }
        }

        #endregion
    }

    /// <summary>How ChartHelpers.RepaintScrolledArea repaints a scrolled area.</summary>
    [Flags]
    internal enum ScrollRepaintFlags
    {
        Immediate = 0x1,
        EraseBackground = 0x2
    }
}
