// Writes the image border skins (ImageBorder, ResourceFile) in their plainest form: one
// .resources set per skin set, holding blank placeholder images and, per border type, a layout
// text that lays every piece on one blank 3x3 sprite. Run from this folder after changing it:
//   mcs -r:System.Drawing.dll MakeResources.cs && mono MakeResources.exe && rm MakeResources.exe
// The outputs are committed and embedded by 003's DravoTec.WinForms.csproj as
// DravoTec.WinForms.Adornments.Res.<set>.resources.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;
using System.Text;

static class MakeResources
{
    // ImageBorderType in value order; types 3-5 load from the Arch set, 7-13 from Solid and
    // 17-19 from Rounded (ImageBorder's static constructor), the others from their own set.
    static readonly string[] Types = {
        "Flat", "Bevel", "Glass", "Arch", "ArchShadow", "ArchLight", "Frame", "Solid",
        "SolidShadow", "SolidThin", "SolidThick", "SolidDouble", "SolidLight", "SolidDark",
        "Emboss", "Panel", "Tab", "Rounded", "RoundedShadow", "RoundedLight" };

    static string SetOf(int type)
    {
        if (type >= 3 && type <= 5) return "Arch";
        if (type >= 7 && type <= 13) return "Solid";
        if (type >= 17 && type <= 19) return "Rounded";
        return Types[type];
    }

    static void Main()
    {
        Dictionary<string, List<string>> sets = new Dictionary<string, List<string>>();
        for (int i = 0; i < Types.Length; i++)
        {
            string set = SetOf(i);
            if (!sets.ContainsKey(set))
                sets[set] = new List<string>();
            sets[set].Add(Types[i]);
        }

        foreach (KeyValuePair<string, List<string>> set in sets)
        {
            using (ResourceWriter w = new ResourceWriter("Res." + set.Key + ".resources"))
            {
                w.AddResource("ImgBorder.bmp", new Bitmap(3, 3, PixelFormat.Format32bppArgb));
                w.AddResource("ImgMask.bmp", new Bitmap(3, 3, PixelFormat.Format32bppArgb));
                foreach (string type in set.Value)
                    w.AddResource(type + ".txt", Layout(type));
            }
        }
    }

    // One value a line, in the order Adornment.LoadFrom and StockBorderAdornment.ReadExtras
    // read them.
    static string Layout(string caption)
    {
        StringBuilder sb = new StringBuilder();
        Line(sb, "None");                       // PainterFlags
        Line(sb, caption);                      // Caption
        Line(sb, "");                           // Description
        Rect(sb);                               // OuterBounds
        Rect(sb);                               // InnerBounds
        Rect(sb);                               // Margin
        Rect(sb);                               // ContentBounds
        Rect(sb);                               // TextMargin
        Line(sb, "0");                          // BorderWidth
        Rect(sb);                               // Padding
        Line(sb, "0");                          // ShadowWidth
        Rect(sb);                               // LabelPadding
        Rect(sb);                               // ShadowOffset
        Line(sb, "0");                          // Borders: no segments
        Rect(sb);                               // ClipBounds
        Line(sb, "0");                          // Entries: none
        // Border sprites: 23 slots (BorderPart), each the whole 3x3 image.
        Line(sb, "23");
        Line(sb, "23");
        for (int slot = 0; slot < 23; slot++)
        {
            Line(sb, slot.ToString());
            Line(sb, "0");
            Line(sb, "0");
            Line(sb, "3");
            Line(sb, "3");
        }
        // Mask sprites: the same layout as the border sprites.
        Line(sb, "-1");
        return sb.ToString();
    }

    static void Rect(StringBuilder sb)
    {
        for (int i = 0; i < 4; i++)
            Line(sb, "0");
    }

    static void Line(StringBuilder sb, string value)
    {
        sb.Append(value).Append('\n');
    }
}
