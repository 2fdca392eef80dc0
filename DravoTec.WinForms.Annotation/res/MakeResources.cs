// Writes the annotation part's embedded resources in their plainest form: the keys the code reads,
// plain values and a blank placeholder image strip. Run from this folder after changing it:
//   mcs -r:System.Drawing.dll MakeResources.cs && mono MakeResources.exe && rm MakeResources.exe
// The outputs are committed and embedded by DravoTec.WinForms.Annotation.csproj.
//
// Commands.resources (DravoTec.WinForms.Annotation.Commands, AnnotationBarHost.CreateCommands, read
// by the chart's CommandCollection.Init): "Commands" holds an Int32 count, then one 16-byte record
// per command (image index, style, offset and count of its sub-command list; a negative count
// reserves that many owner-drawn items), then the sub-command lists (command indexes, -1 for a
// separator; the reader adds the first ID). A command's ID is AnnCommandID.FirstCommand (25856)
// plus its index. "Image" is the image strip (16 pixels per image) and the entry named by a
// command's index is its text.
// Strings.resources (DravoTec.WinForms.Annotation.Strings, Annotations.GetString).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Resources;

static class MakeResources
{
    const int TwoState = 0x1, Group = 0x2, GroupHead = 0x6, Selector = 0x8, OwnerDraw = 0x20;

    sealed class Entry
    {
        public string Text;
        public int Style;
        public int[] Subs;
        public int Reserve;
    }

    static readonly SortedDictionary<int, Entry> table = new SortedDictionary<int, Entry>();

    static void Add(int index, string text, int style, params int[] subs)
    {
        table.Add(index, new Entry { Text = text, Style = style, Subs = subs });
    }

    // An owner-drawn picker: the items are drawn by AnnotationBarHost.OnDrawItem and the chosen
    // item's index comes back as the sub-command index.
    static void Picker(int index, string text, int items)
    {
        table.Add(index, new Entry { Text = text, Style = Selector | OwnerDraw, Subs = new int[0], Reserve = items });
    }

    static void Main()
    {
        // The drawing tools are one radio group headed by the selection tool: a press reports
        // FirstCommand with the tool's offset, which indexes AnnotationBarHost.annottypes.
        string[] tools = { "Select", "Rectangle", "Circle", "Arrow", "Arc", "Picture", "Text", "Balloon", "Polygon" };
        for (int i = 0; i < tools.Length; i++)
            Add(i, tools[i], i == 0 ? GroupHead : Group);
        // Palette pickers (16 palette colors), border width and style pickers (5 items each).
        Picker(9, "Fill Color", 16);
        Picker(10, "Border Color", 16);
        Add(11, "Cu&t", 0);
        Add(12, "&Copy", 0);
        Add(13, "&Paste", 0);
        Add(14, "Bring to &Front", 0);
        Add(15, "Send to &Back", 0);
        Add(16, "&Group", 0);
        Add(17, "&Ungroup", 0);
        Add(18, "Flip &Vertical", 0);
        Add(19, "Flip &Horizontal", 0);
        Add(20, "Rotate &Right", 0);
        Add(21, "Rotate &Left", 0);
        // The attach modes are a radio group headed by Detach: a press reports Detach with the
        // AttachMode as offset (None, Point, Elastic).
        Add(22, "&Attach", 0, 23, 24, 25);
        Add(23, "&Detach", GroupHead);
        Add(24, "Attach to &Point", Group);
        Add(25, "Attach &Elastic", Group);
        Add(26, "&Lock", TwoState);
        Add(27, "&Delete", 0);
        // The object's context menu (AnnotationBarHost.ShowContextMenu).
        Add(28, "Object", 0, 11, 12, 13, 27, -1, 14, 15, -1, 16, 17, -1, 22, 26, -1, 18, 19, 20, 21, -1, 29, 30, -1, 31, 32);
        Picker(29, "Border &Width", 5);
        Picker(30, "Border &Style", 5);
        Add(31, "&Font...", 0);
        Add(32, "&Picture...", 0);

        int count = table.Count;
        MemoryStream s = new MemoryStream();
        BinaryWriter w = new BinaryWriter(s);
        w.Write(count);
        int offset = 4 + count * 16;
        for (int i = 0; i < count; i++)
        {
            Entry e = table[i];
            w.Write(i);
            w.Write(e.Style);
            w.Write(e.Subs.Length > 0 ? offset : 0);
            w.Write(e.Reserve > 0 ? -e.Reserve : e.Subs.Length);
            offset += 4 * e.Subs.Length;
        }
        for (int i = 0; i < count; i++)
            foreach (int sub in table[i].Subs)
                w.Write(sub);
        w.Flush();

        using (ResourceWriter rw = new ResourceWriter("Commands.resources"))
        {
            rw.AddResource("Commands", s.ToArray());
            rw.AddResource("Image", new Bitmap(16 * count, 16, PixelFormat.Format32bppArgb));
            for (int i = 0; i < count; i++)
                rw.AddResource(i.ToString(CultureInfo.InvariantCulture), table[i].Text);
        }

        using (ResourceWriter rw = new ResourceWriter("Strings.resources"))
        {
            // Text of the command that shows and hides the annotation toolbar.
            rw.AddResource("Toolbar", "Annotation &Toolbar");
            // File filter of the picture dialog (AnnotationBarHost.OnLoadPicture).
            rw.AddResource("PictureFilter", "Pictures (*.bmp;*.gif;*.jpg;*.png)|*.bmp;*.gif;*.jpg;*.jpeg;*.png|All files (*.*)|*.*");
        }
    }
}
