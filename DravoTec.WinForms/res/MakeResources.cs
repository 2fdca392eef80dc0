// Writes the chart's embedded resources in their plainest form: the keys the code reads, plain
// values and blank placeholder images. Run from this folder after changing it:
//   mcs -r:System.Drawing.dll MakeResources.cs && mono MakeResources.exe && rm MakeResources.exe
// The outputs are committed and embedded by DravoTec.WinForms.csproj.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;

static class MakeResources
{
    static void Main()
    {
        // Main resource set, DravoTec.WinForms.Internal.Res.DravoTec.WinForms (Chart.InitializeResources).
        using (ResourceWriter w = new ResourceWriter("Res.DravoTec.WinForms.resources"))
        {
            // Name of the registry key under HKCR\Licenses that holds the licence key.
            w.AddResource("DravoTec.WinForms.Chart.License.txt", "DravoTec.WinForms.Chart");
            w.AddResource("Default.pal", DefaultPalette());
            foreach (string name in new string[] { "Watermark", "Rotate", "RotateBalls", "Logo", "LogoSmall", "DevStudio", "DevStudioSmall" })
                w.AddResource(name + ".png", new Bitmap(16, 16, PixelFormat.Format32bppArgb));
        }

        // String table, DravoTec.WinForms.Internal.CfxStrings (IAmbient.GetStringFromTable, exception texts).
        using (ResourceWriter w = new ResourceWriter("CfxStrings.resources"))
        {
            foreach (KeyValuePair<string, string> entry in Strings())
                w.AddResource(entry.Key, entry.Value);
        }

        // Zoom cursor (ChartSurface) and menu check glyphs, 7x6 each: arrow, check (PaintXP).
        File.WriteAllBytes("ZoomCursor.ico", BlankCursor());
        using (Bitmap check = new Bitmap(14, 6, PixelFormat.Format32bppArgb))
            check.Save("Check.png", ImageFormat.Png);
    }

    // 49 RGB colors, then one sub-palette: a separator, its name, '.', 16 series color indexes and
    // 28 element color indexes (ElementColor order; 242-255 name system colors, see Palette).
    static byte[] DefaultPalette()
    {
        int[] rgb = {
            0x2E86C1, 0xE67E22, 0x27AE60, 0xC0392B, 0x8E44AD, 0x16A085, 0xF1C40F, 0x7F8C8D,
            0x34495E, 0xD35400, 0x1ABC9C, 0x9B59B6, 0x2C3E50, 0xE74C3C, 0x95A5A6, 0xF39C12,
            0xFFFFFF, 0x000000, 0x808080, 0x404040, 0xC0C0C0, 0xE0E0E0, 0xF0F0F0 };
        MemoryStream s = new MemoryStream();
        for (int i = 0; i < 49; i++)
        {
            int c = i < rgb.Length ? rgb[i] : 0x808080;
            s.WriteByte((byte)(c >> 16)); s.WriteByte((byte)(c >> 8)); s.WriteByte((byte)c);
        }
        s.WriteByte(0);
        foreach (char ch in "Default.") s.WriteByte((byte)ch);
        for (int i = 0; i < 16; i++) s.WriteByte((byte)i);
        byte[] elements = {
            16, 17, 18, 19, 253, 20, 18, 18, 21, 20, 20, 17, 17, 17, 16, 254,
            251, 22, 251, 253, 250, 0, 19, 18, 16, 19, 17, 17 };
        s.Write(elements, 0, elements.Length);
        return s.ToArray();
    }

    static Dictionary<string, string> Strings()
    {
        Dictionary<string, string> d = new Dictionary<string, string>();
        d["AllSeries"] = "All Series";
        d["Auto"] = "Auto";
        d["Border"] = "Border";
        d["Line"] = "Line";
        d["Chart"] = "Chart";
        d["ChangeGlobalProp"] = "This change applies to all series. Continue?";
        d["DevStudioLink"] = "More information";
        d["DevStudioMsg"] = "This feature is not available in this edition.";
        d["DevStudioUse"] = "Use";
        d["ErrAttrCode"] = "Invalid attribute code.";
        d["ErrInvalidSeries"] = "Invalid series index.";
        d["ErrNoDataSource"] = "No data source has been set.";
        d["ErrRead"] = "The file could not be read.";
        d["ErrSerializeClass"] = "The class {0} cannot be serialized.";
        d["ErrWrite"] = "The file could not be written.";
        d["ImportFilter"] = "Chart files (*.cfx)|*.cfx|Text files (*.txt)|*.txt|XML files (*.xml)|*.xml";
        d["ExportFilter"] = "Chart files (*.cfx)|*.cfx|Text files (*.txt)|*.txt|XML files (*.xml)|*.xml|Bitmap files (*.bmp)|*.bmp|Metafiles (*.emf)|*.emf";
        d["GalleryInconsistency"] = "The data cannot be shown with this gallery.";
        d["General"] = "General";
        d["InvalidFileFormat"] = "Invalid file format.";
        d["InvalidFileVersion"] = "Invalid file version.";
        d["LegMask.Series"] = "Series #{0}";
        d["LegMask.Values"] = "{0}";
        d["LicInvalid"] = "Invalid license";
        d["LicExpired"] = "License expired";
        d["LicError"] = "License error";
        d["Mask.Default"] = "%s\n%l: %v";
        d["Mask.XY"] = "%s\n%x: %v";
        d["Mask.Ini"] = "%s\n%l: %i - %v";
        d["Mask.Percentage"] = "%s\n%l: %v (%p%%)";
        d["Mask.Between"] = "%s\n%l";
        d["Mask.OHLC"] = "%s\n%l\nOpen: %v\nHigh: %v\nLow: %v\nClose: %v";
        d["Mask.HLC"] = "%s\n%l\nHigh: %v\nLow: %v\nClose: %v";
        d["Mask.HLC_O"] = "%s\n%l\nHigh: %v\nLow: %v\nClose: %v\nOpen: %v";
        d["NoData"] = "No data to display";
        d["NoPermission"] = "This operation is not allowed.";
        d["Serial"] = "Serial: {0}";
        d["Series"] = "Series";
        d["TemplateMask"] = "Chart templates (*.cft)|*.cft";
        d["Title"] = "Title";
        d["Warning"] = "Warning";
        d["XAxis"] = "X Axis";
        d["YAxis"] = "Y Axis";
        d["Label0"] = "Horizontal";
        d["Label1"] = "Diagonal";
        d["Label2"] = "Vertical";
        // Enum values shown in the axis and series pages.
        foreach (string name in new string[] { "None", "Number", "Currency", "Scientific", "Percentage", "Date", "LongDate", "Time", "DateTime",
                                                "Inside", "Outside", "Raised", "Opposite", "Dark", "Shadow" })
            d[name] = name;
        return d;
    }

    // A 32x32 monochrome .cur file: AND mask all set (transparent), XOR mask clear.
    static byte[] BlankCursor()
    {
        MemoryStream s = new MemoryStream();
        BinaryWriter w = new BinaryWriter(s);
        int imageSize = 40 + 8 + 32 * 4 + 32 * 4;
        w.Write((short)0); w.Write((short)2); w.Write((short)1);
        w.Write((byte)32); w.Write((byte)32); w.Write((byte)2); w.Write((byte)0);
        w.Write((short)16); w.Write((short)16);
        w.Write(imageSize); w.Write(6 + 16);
        w.Write(40); w.Write(32); w.Write(64); w.Write((short)1); w.Write((short)1);
        w.Write(0); w.Write(32 * 4 * 2); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
        w.Write(0); w.Write(0xFFFFFF);
        for (int i = 0; i < 32; i++) w.Write(0);
        for (int i = 0; i < 32; i++) w.Write(-1);
        w.Flush();
        return s.ToArray();
    }
}
