/*
 * Small static helpers for chart code that keep no state between calls: disposing a font on
 * request, letting the user pick a font, creating pens, moving labels between an ILabelCollection
 * and a string array, and cutting a 48-pixel square icon out of an embedded PNG strip.
 */
namespace DravoTec.WinForms.Statistical
{
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using DravoTec.WinForms.Internal;

    internal class ChartHelpers
    {
        internal static void Swap(ref int a, ref int b)
        {
            int t = a;
            a = b;
            b = t;
        }

        // disposes the font and clears the reference when requested
        internal static void DisposeFont(ref Font font, bool dispose)
        {
            if (dispose && (font != null))
            {
                font.Dispose();
                // The reference is nulled through ref so the caller is left without the disposed
                // font; when dispose is false the font is left untouched.
                font = null;
            }
        }

        // lets the user pick a font, starting from the given one
        internal static Font ChooseFont(Font font)
        {
            FontDialog d;
            d = new FontDialog();
            d.Font = font;
            // On any result other than OK, the font passed in is returned unchanged.
            if (d.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                font = d.Font;
            return font;
        }

        internal static Pen CreatePen(Color color, float thickness)
        {
            return new Pen(color, thickness);
        }

        internal static string[] CopyNonEmptyLabels(ILabelCollection labels)
        {
            string[] result;
            int c, i;
            // CountNotEmpty sets how many entries are copied, read from index 0 upward; a count of
            // zero or less yields null rather than an empty array.
            c = labels.CountNotEmpty;
            if (c <= 0)
                return null;
            result = new string[c];
            for (i = 0; i < c; i++)
                result[i] = labels[i];
            return result;
        }

        internal static void SetLabels(ILabelCollection labels, string[] strings, bool useStringsLength)
        {
            int c, i;
            // Clearing comes first, so a null strings array leaves the collection empty.
            labels.Clear();
            if (strings == null)
                return;
            // When useStringsLength is false the count is labels.Count, read after Clear.
            c = useStringsLength ? strings.Length : labels.Count;
            for (i = 0; i < c; i++)
                labels[i] = strings[i];
        }

        // creates a new bitmap from resources
        internal static Bitmap LoadIconStrip(string name, int row)
        {
            Bitmap bmp;
            int size;
            Stream s;
            size = 48;
            using (s = typeof(Statistics).Assembly.GetManifestResourceStream("Ajax.Cmd." + name + ".png"))
            {
                bmp = new Bitmap(s);
                if (row >= 0)
                    bmp = bmp.Clone(new Rectangle(row * size, 0, size, size), bmp.PixelFormat);
                bmp.Tag = name;
            }
            return bmp;
        }
    }
}
