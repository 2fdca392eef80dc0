// Writes Tools.Commands.resources, the chart's command table (CommandCollection.Init, read by
// Command through DataReader): "Commands" holds an Int32 count, then one 16-byte record per
// command (image index, style, offset and count of its sub-command list), then the sub-command
// lists (command indexes, -1 for a separator; the reader adds the first ID, 0x7300). "Image" is
// the image strip (16 pixels per image; the commands use none) and the entry named by a command's
// index is its text. A command's ID is 0x7300 plus its index: see CommandId.
// Build and run: mcs -r:System.Drawing MakeCommands.cs && mono MakeCommands.exe
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Resources;

static class MakeCommands
{
    const int TwoState = 0x1, Group = 0x2, GroupHead = 0x6, Selector = 0x8;

    sealed class Entry
    {
        public string Text;
        public int Style;
        public int[] Subs;
    }

    static readonly SortedDictionary<int, Entry> table = new SortedDictionary<int, Entry>();

    static void Add(int index, string text, int style, params int[] subs)
    {
        table.Add(index, new Entry { Text = text, Style = style, Subs = subs });
    }

    static int[] Range(int first, int count)
    {
        int[] r = new int[count];
        for (int i = 0; i < count; i++)
            r[i] = first + i;
        return r;
    }

    static void Block(int first, int style, params string[] texts)
    {
        for (int i = 0; i < texts.Length; i++)
            Add(first + i, texts[i], i == 0 && style == Group ? GroupHead : style);
    }

    static void Main()
    {
        Add(0, "&Open...", 0);
        Add(1, "Save &As...", 0);
        Add(2, "P&rint...", 0);
        Add(3, "&Print", 0);
        Add(4, "Page Set&up...", 0);
        Add(5, "&3D", TwoState);
        Add(6, "&Rotate...", 0);
        Add(7, "&Cluster", TwoState);
        Add(8, "&Zoom", TwoState);
        Add(9, "&Gallery", Selector, Range(41, 20));
        Add(10, "Edit &Title", 0);
        Add(11, "Back &Color", 0);
        Add(12, "&Text Color", 0);
        Add(13, "&Palette", 0);
        Add(14, "P&roperties...", 0);
        Add(15, "&Toolbar", TwoState);
        Add(16, "&Menu Bar", TwoState);
        Add(17, "&Copy", 0);
        Add(18, "&Data Editor", TwoState);
        Add(19, "&Legend Box", TwoState);
        Add(20, "Copy &Data", 0);
        Add(21, "Copy &Metafile", 0);
        Add(22, "&Lines", 0);
        Add(23, "Color", 0);
        Add(24, "Color", 0);
        Add(25, "&Font...", 0);
        Add(26, "Point &Labels", TwoState);
        Add(27, "Show &Text", TwoState);
        Add(28, "Legend &Font...", 0);
        Block(29, Group, "Dock &Left", "Dock &Top", "Dock &Right", "Dock &Bottom");
        Add(33, "Series", 0, 9, 11, -1, 26, 25, 12, -1, 14);
        Add(34, "Chart", 0, 9, 11, 13, -1, 26, 5, 7, 8, -1, 15, 19, 18, -1, 17, 14);
        Add(35, "Axis", 0, 83, 84, 85, 86, 87, 88, -1, 25, 12, -1, 82);
        Add(36, "Title", 0, 10, 25, 12);
        Add(37, "Legend", 0, 29, 30, 31, 32, -1, 25, 12, -1, 19);
        Add(38, "Section", 0);
        Add(39, "Grid Line", 0, 11, 12, 25);
        Add(40, "Galleries", 0);
        string[] galleries = { "Lines", "Bar", "Area", "Scatter", "Pie", "Curve", "Pareto", "Step",
            "High-Low-Close", "Surface", "Radar", "Cube", "Doughnut", "Pyramid", "Bubble",
            "Open-High-Low-Close", "Candlestick", "Contour", "Curve Area", "Gantt" };
        for (int i = 0; i < galleries.Length; i++)
            Add(41 + i, galleries[i], TwoState);
        Block(61, Group, "&None", "&Stacked", "Stacked &100%");
        Block(64, Group, "&None", "&Math", "&Flat Frame", "Frame &3D");
        Block(68, Group, "&Solid", "&Gradient", "&Monochrome", "&Pattern");
        Add(72, "&Stacked", 0, 61, 62, 63);
        Add(73, "&Fill Mode", 0, 68, 69, 70, 71);
        Add(74, "&Load Settings", 0);
        Add(75, "&Save Settings", 0);
        Add(76, "&Restore Defaults", 0);
        Add(77, "&Antialiasing", TwoState);
        Add(78, "&Settings", 0, 14, 82, -1, 72, 73, 96, -1, 77, -1, 74, 75, 76);
        Add(79, "Rotate &X", 0);
        Add(80, "Rotate &Y", 0);
        Add(81, "&Rotated View", TwoState);
        Add(82, "&Axes...", 0);
        string[] axis = { "&Grid", "&Interlaced", "&Visible", "Show &Labels", "&Vertical Labels", "&Two Levels" };
        for (int i = 0; i < axis.Length; i++)
        {
            Add(83 + i, axis[i], TwoState);
            Add(89 + i, axis[i], TwoState);
        }
        Add(95, "&Y Axis", 0, Range(83, 6));
        Add(96, "Axes &Style", 0, Range(64, 4));
        Add(97, "Bring to &Front", 0);
        Add(98, "Send to &Back", 0);
        Add(99, "Data Editor", 0, 29, 30, 31, 32, -1, 25, -1, 18);
        Add(100, "Zoom 100%", 0);
        Add(101, "Zoom 150%", 0);
        Add(102, "Zoom 200%", 0);
        Add(103, "Zoom 400%", 0);
        Add(104, "Print Pre&view...", 0);
        for (int i = 105; i < 113; i++)
            Add(i, "", 0);
        Add(113, "&File", 0, 0, 1, -1, 17, 20, 21, -1, 4, 104, 2);
        Add(114, "&View", 0, 15, 16, 19, 18, -1, 8, 100, 101, 102, 103);
        Add(115, "&X Axis", 0, Range(89, 6));
        Add(116, "", 0);
        Add(117, "", 0);
        Add(118, "Co&mpact", 0, Range(119, 6));
        Block(119, Group, "&None", "&Day", "&Week", "&Month", "&Quarter", "&Year");

        int count = table.Count;
        MemoryStream s = new MemoryStream();
        BinaryWriter w = new BinaryWriter(s);
        w.Write(count);
        int offset = 4 + count * 16;
        for (int i = 0; i < count; i++)
        {
            Entry e = table[i];
            w.Write(-1);
            w.Write(e.Style);
            w.Write(e.Subs.Length > 0 ? offset : 0);
            w.Write(e.Subs.Length);
            offset += 4 * e.Subs.Length;
        }
        for (int i = 0; i < count; i++)
            foreach (int sub in table[i].Subs)
                w.Write(sub);
        w.Flush();

        using (ResourceWriter rw = new ResourceWriter("Tools.Commands.resources"))
        {
            rw.AddResource("Commands", s.ToArray());
            rw.AddResource("Image", new Bitmap(16, 16, PixelFormat.Format32bppArgb));
            for (int i = 0; i < count; i++)
                rw.AddResource(i.ToString(CultureInfo.InvariantCulture), table[i].Text);
        }
    }
}
