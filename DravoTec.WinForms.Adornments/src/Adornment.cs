/*
 * Loads an adornment's layout and styling from an IResourceProvider and keeps it in fields for
 * subclasses. LoadFrom opens a key, reads the values in one fixed order, calls the ReadExtras hook
 * and then closes the key, so the stored data must follow the same order. Some blocks are read
 * only when their PainterFlags bit is set. ReadFlags opens a key just to read its flags. The
 * static helpers turn sequential reads or strings into rectangles, colors, segment arrays and enum
 * values.
 */
namespace DravoTec.WinForms.Adornments
{
	using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    using DravoTec.WinForms;
    using DravoTec.WinForms.Adornments;
    using DravoTec.WinForms.Internal;

	internal abstract class Adornment : IDisposable
	{
		internal Rectangle ContentBounds;
		internal Rectangle OuterBounds;
		internal Rectangle InnerBounds;
		internal Rectangle ClipBounds;
		internal Rectangle Margin;
		internal Rectangle Padding;
		internal Rectangle TextMargin;
		internal int BorderWidth;
		internal int ShadowWidth;
		internal string Description;
		internal string Caption;
		internal PainterFlags Flags;
		internal AdornmentElementRenderer[] Entries;
		internal BorderSegment[] Borders;
		internal Rectangle LabelPadding;
		internal Rectangle ShadowOffset;
		internal SimpleBorderType BorderType;
		internal BorderSegment[] Frames;
		internal LinearGradientMode GradientMode;
		internal ElementColor GradientColor;
		internal Color Color;
		internal ElementColor ColorSource;

		public abstract void Dispose();

		public abstract AdornmentPainter GetState();

		public Adornment()
		{
			// The default stays in place unless the BorderColor flag is set and its value names an
			// ElementColor instead of giving a comma-separated color.
			this.ColorSource = ElementColor.Window;
        }

        /// <summary>
        /// Reads four Int32 values as X, Y, Width, Height, so the reads 1, 2, 3, 4 give a 3 by 4
        /// rectangle at (1, 2). Margin, Padding and the other inset fields are stored in this same
        /// four-value form.
        /// </summary>
        internal static Rectangle ReadRectangle(IResourceProvider resources)
        {
            int nX = resources.ReadInt32();
            int nY = resources.ReadInt32();
            int nWidth = resources.ReadInt32();
            int nHeight = resources.ReadInt32();
            return new Rectangle(nX, nY, nWidth, nHeight);
        }

        /// <summary>
        /// Null or empty gives Transparent. "r,g,b" gives alpha 255 and "a,r,g,b" gives alpha first,
        /// so "255,10,20,30" is opaque. Any other part count gives Color.Empty. A non-numeric part
        /// makes int.Parse throw, and a value outside 0..255 makes FromArgb throw.
        /// </summary>
        internal static Color ParseColor(string s)
        {
            if (s != null)
            {
                if (s.Length == 0)
                    return Color.Transparent;
                string[] parts = s.Split(',');
                int pos;
                int alpha;
                if (parts.Length == 3)
                {
                    pos = 0;
                    alpha = 255;
                }
                else if (parts.Length == 4)
                {
                    pos = 0;
                    // With four parts the alpha comes first and pos moves to 1, so "128,1,2,3"
                    // gives alpha 128 and red, green and blue from parts 1 to 3.
                    alpha = int.Parse(parts[pos++]);
                }
                else
                    return Color.Empty;
                int r = int.Parse(parts[pos++]);
                int g = int.Parse(parts[pos++]);
                int b = int.Parse(parts[pos++]);
                return Color.FromArgb(alpha, r, g, b);
            }
            return Color.Transparent;
        }

        internal static Color ReadColor(IResourceProvider resources)
        {
            string sColor = resources.ReadString();
            return ParseColor(sColor);
        }

        /// <summary>
        /// A count of zero gives null rather than an empty array, so callers must check Borders and
        /// Frames for null. Each segment takes five Int32 reads in the order Edge, X, Y, Width,
        /// Height. A negative count makes the array allocation throw.
        /// </summary>
        internal static BorderSegment[] ReadSegments(IResourceProvider resources)
        {
            int nCount = resources.ReadInt32();
            if (nCount == 0)
                return null;
            BorderSegment[] segments = new BorderSegment[nCount];
            for (int i = 0; i < nCount; i++)
            {
                segments[i].Edge = (BorderEdge)resources.ReadInt32();
                segments[i].X = resources.ReadInt32();
                segments[i].Y = resources.ReadInt32();
                segments[i].Width = resources.ReadInt32();
                segments[i].Height = resources.ReadInt32();
            }
            return segments;
        }

        /// <summary>
        /// Enum.Parse ignores case here, accepts comma-separated flag names, and throws when a name
        /// is not defined.
        /// </summary>
        private static Enum ParseEnum(IResourceProvider resources, Type tEnum)
        {
            string str = resources.ReadString();
            return (Enum)Enum.Parse(tEnum, str, true);
        }

        protected void LoadFrom(IResourceProvider resources, string strName, string strText)
        {
            if (resources != null)
            {
                // With no key text given, the key name is looked up as a text resource named by
                // strName.
                if (strText == null)
                    strText = resources.LoadText(null, strName, ".txt", ResourceKind.Text);
                // If the key cannot be opened, nothing is read and every field keeps its earlier
                // value.
                if (resources.OpenKey(strText))
                {
                    Flags = (PainterFlags)ParseEnum(resources, typeof(PainterFlags));
                    if ((Flags & PainterFlags.InternalRectObj) != 0)
                        BorderType = (SimpleBorderType)ParseEnum(resources, typeof(SimpleBorderType));
                    if ((Flags & PainterFlags.BorderColor) != 0)
                    {
                        string str = resources.ReadString();
                        // A comma marks a literal color, which sets Color. Otherwise the string is
                        // parsed as an ElementColor name into ColorSource. Only one of the two is
                        // set.
                        if (str.IndexOf(',') != -1)
                            Color = ParseColor(str);
                        else
                            ColorSource = (ElementColor)Enum.Parse(typeof(ElementColor), str, true);
                    }
                    Caption = resources.ReadString();
                    Description = resources.ReadString();
                    OuterBounds = ReadRectangle(resources);
                    InnerBounds = ReadRectangle(resources);
                    Margin = ReadRectangle(resources);
                    ContentBounds = ReadRectangle(resources);
                    TextMargin = ReadRectangle(resources);
                    BorderWidth = resources.ReadInt32();
                    Padding = ReadRectangle(resources);
                    ShadowWidth = resources.ReadInt32();
                    LabelPadding = ReadRectangle(resources);
                    ShadowOffset = ReadRectangle(resources);
                    Borders = ReadSegments(resources);
                    ClipBounds = ReadRectangle(resources);
                    int nCount = resources.ReadInt32();
                    // When the count is zero, Entries stays null. Each AdornmentElementRenderer
                    // constructor reads its own data from the same provider, so those reads come
                    // between ClipBounds and the gradient block.
                    if (nCount != 0)
                    {
                        Entries = new AdornmentElementRenderer[nCount];
                        for (int i = 0; i < nCount; i++)
                            Entries[i] = new AdornmentElementRenderer(resources);
                    }
                    // The gradient mode, gradient color and frame segments are present in the data
                    // only when GradientList is set.
                    if ((Flags & PainterFlags.GradientList) != 0)
                    {
                        GradientMode = (LinearGradientMode)ParseEnum(resources, typeof(LinearGradientMode));
                        GradientColor = (ElementColor)ParseEnum(resources, typeof(ElementColor));
                        Frames = ReadSegments(resources);
                    }
                    // Subclasses read their trailing values here, while the key is still open.
                    ReadExtras(resources);
                    resources.CloseKey();
                }
            }
        }

        protected virtual void ReadExtras(IResourceProvider resources)
        {
        }

        /// <summary>
        /// Returns 0 when the key cannot be opened. The border type string is read and thrown away,
        /// and strText is set to null.
        /// </summary>
        public static PainterFlags ReadFlags(IResourceProvider resources, string strName, out string strText)
        {
            PainterFlags f = 0;
            strText = null;
            if (resources.OpenKey(strName))
            {
                f = (PainterFlags)ParseEnum(resources, typeof(PainterFlags));
                if ((f & PainterFlags.InternalRectObj) != 0)
                    resources.ReadString();
                resources.CloseKey();
            }
            return f;
        }
    }
}
