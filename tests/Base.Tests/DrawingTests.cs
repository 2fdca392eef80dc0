using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using SysaVo.WebForms.Internal;
using Xunit;

namespace Base.Tests
{
    // The drawing surface of the base library and its SVG writer: the same calls
    // painted into a bitmap through GDI+ and written as SVG. Expected positions are the call
    // arguments worked out by hand.
    public class DrawingTests
    {
        static void PaintScene(IGraphicsEx gx)
        {
            gx.FillRectangle(Brushes.Red, 10, 10, 30, 20);                // covers x 10..39, y 10..29
            using (Pen blue = new Pen(Color.Blue, 3f))
                gx.DrawLine(blue, 0, 50, 99, 50);                           // row 50, 3 px thick
            gx.FillEllipse(Brushes.Lime, 60, 5, 30, 30);                    // centre (75, 20), radius 15
            using (Font font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold, GraphicsUnit.Pixel))
                gx.DrawString("WWW", font, Brushes.Black, new RectangleF(5, 32, 60, 16), StringFormat.GenericDefault);
        }

        static Bitmap Render(Action<IGraphicsEx> paint, int w = 100, int h = 60)
        {
            IGraphicsExImage gx = GraphicsEx.CreateForImage(new Size(w, h));
            paint(gx);
            MemoryStream ms = new MemoryStream();
            gx.SaveImage(ms, ImageFormat.Png);
            gx.Dispose();
            ms.Position = 0;
            return new Bitmap(ms);
        }

        static bool IsColor(Color c, Color expected) =>
            c.A == 255 && Math.Abs(c.R - expected.R) < 8 && Math.Abs(c.G - expected.G) < 8 && Math.Abs(c.B - expected.B) < 8;

        [Fact]
        public void GraphicsEx_paints_shapes_and_text_where_they_belong()
        {
            using (Bitmap bmp = Render(PaintScene))
            {
                Assert.True(IsColor(bmp.GetPixel(20, 15), Color.Red));
                Assert.True(IsColor(bmp.GetPixel(39, 29), Color.Red));
                Assert.Equal(0, bmp.GetPixel(41, 15).A);                  // right of the rectangle
                Assert.True(IsColor(bmp.GetPixel(50, 50), Color.Blue));
                Assert.Equal(0, bmp.GetPixel(50, 54).A);                  // below the 3 px line
                Assert.True(IsColor(bmp.GetPixel(75, 20), Color.Lime));
                Assert.Equal(0, bmp.GetPixel(61, 6).A);                   // bounding-box corner, outside the circle
                Assert.Equal(0, bmp.GetPixel(5, 5).A);

                // The text leaves dark pixels inside its layout box and none outside it.
                int dark = 0;
                for (int x = 5; x < 65; x++)
                    for (int y = 32; y < 48; y++)
                        if (bmp.GetPixel(x, y).A > 128 && bmp.GetPixel(x, y).R < 100 && bmp.GetPixel(x, y).B < 100)
                            dark++;
                Assert.True(dark > 20, "text pixels: " + dark);
            }
        }

        [Fact]
        public void Clip_region_limits_painting_and_null_clears_it()
        {
            using (Bitmap bmp = Render(gx =>
            {
                gx.Clip = gx.CreateRegion(new RectangleF(0, 0, 50, 60));
                gx.FillRectangle(Brushes.Red, 0, 0, 100, 30);
                gx.Clip = null;
                gx.FillRectangle(Brushes.Blue, 0, 30, 100, 30);
            }))
            {
                Assert.True(IsColor(bmp.GetPixel(25, 10), Color.Red));
                Assert.Equal(0, bmp.GetPixel(75, 10).A);
                Assert.True(IsColor(bmp.GetPixel(75, 45), Color.Blue));
            }
        }

        // A mask brush of alpha 128 multiplies the alpha of what is painted under it:
        // 255 * 128 / 255 = 128 (integer division as in the mask code). Outside the mask bounds
        // nothing from the masked painting shows.
        [Fact]
        public void Opacity_mask_scales_alpha_inside_its_bounds()
        {
            using (Bitmap bmp = Render(gx =>
            {
                using (Brush mask = new SolidBrush(Color.FromArgb(128, Color.White)))
                {
                    var info = new GraphicsEx.OpacityMaskInfo { Brush = mask, Bounds = new Rectangle(0, 0, 50, 60) };
                    gx.ChangeItem(GraphicsItem.OpacityMask, info);
                    gx.FillRectangle(Brushes.Red, 0, 0, 100, 60);
                    gx.ChangeItem(GraphicsItem.OpacityMask, null);
                }
            }))
            {
                Color c = bmp.GetPixel(20, 20);
                Assert.InRange((int)c.A, 126, 130);
                Assert.Equal(255, (int)c.R);
                Assert.Equal(0, bmp.GetPixel(75, 20).A);
            }
        }

        // Turned by 90 degrees about the centre of a tall box (as for a vertical axis title), a
        // line of text runs down the page: its dark pixels span more rows than columns.
        [Fact]
        public void DrawStringAngle_turns_the_text()
        {
            using (Bitmap bmp = Render(gx =>
            {
                using (Font font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold, GraphicsUnit.Pixel))
                using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap) { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                    gx.DrawStringAngle("WWWWW", font, Brushes.Black, new RectangleF(40, 0, 20, 100), sf, 90f);
            }, 100, 100))
            {
                int minX = 100, maxX = -1, minY = 100, maxY = -1;
                for (int x = 0; x < 100; x++)
                    for (int y = 0; y < 100; y++)
                        if (bmp.GetPixel(x, y).A > 128)
                        {
                            minX = Math.Min(minX, x); maxX = Math.Max(maxX, x);
                            minY = Math.Min(minY, y); maxY = Math.Max(maxY, y);
                        }
                Assert.True(maxY - minY > 2 * (maxX - minX), $"box {minX},{minY}-{maxX},{maxY}");
            }
        }

        class TestControl : WebControl, IServerControl, IMapHost, IStyledControl
        {
            public IPersistReader GetConfigReader(string nodeTag) => null;
            public string GetStringFromTable(string key) => key;
            public IStateAndOutputHandler StateAndOutputHandler => null;
            public bool SavingToWebForm { get; set; }
            public new string ResolveUrl(string relativeUrl) => relativeUrl;
            public Size SizeInPixels => new Size(100, 60);
            public bool ContextMenus => false;
            public bool ToolTips => false;
            public bool IsCallback => false;
            public bool StreamlineResponse => true;
            public ICommandContext RenderToolBarCommand(int commandId, ICommandContext context, Rectangle bounds) => null;
            public bool UseStyles => false;
            public string StylePrefix => "Chart";
        }

        [Fact]
        public void SvgWriter_writes_the_same_calls_as_svg_elements()
        {
            var control = new TestControl { ID = "Chart1", Width = Unit.Pixel(100), Height = Unit.Pixel(60) };
            IOutputWriter writer = new SvgWriter();
            writer.InitInstance(control);
            var info = new OutputInfo { serverControl = control, controlId = "Chart1" };
            var stream = new MemoryStream();
            writer.StartStream(stream, info);
            IGraphicsEx gx = writer.CreateGraphics(info);
            gx.CurrentObject = new FixedStyleObject();
            PaintScene(gx);
            writer.EndStream(stream, info);

            XNamespace svg = "http://www.w3.org/2000/svg";
            XDocument doc = XDocument.Parse(System.Text.Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF'));
            Assert.Equal(svg + "svg", doc.Root.Name);
            Assert.Equal("100", (string)doc.Root.Attribute("width"));

            XElement rect = doc.Descendants(svg + "rect").Single(e => e.Parent.Name != svg + "clipPath");
            Assert.Equal(new[] { "10", "10", "30", "20" }, new[] { "x", "y", "width", "height" }.Select(a => (string)rect.Attribute(a)));
            Assert.Contains("fill:rgb(255,0,0)", ((string)rect.Attribute("style")).Replace(" ", ""));

            // A horizontal line is moved half a unit down so its stroke is centred on the pixel row.
            XElement line = doc.Descendants(svg + "line").Single();
            Assert.Equal("50.5", (string)line.Attribute("y1"));
            Assert.Contains("stroke-width:3", (string)line.Attribute("style"));

            XElement ellipse = doc.Descendants(svg + "ellipse").Single();
            Assert.Equal(new[] { "75", "20", "15", "15" }, new[] { "cx", "cy", "rx", "ry" }.Select(a => (string)ellipse.Attribute(a)));

            Assert.Equal("WWW", doc.Descendants(svg + "text").Single().Value);

            // The shapes sit in a group clipped to the whole canvas, written before it.
            string clipId = (string)doc.Descendants(svg + "clipPath").First().Attribute("id");
            Assert.Contains("url(#" + clipId + ")", (string)rect.Parent.Attribute("style"));
        }

        // A server whose culture writes a decimal comma (de-DE) still gets SVG numbers with a
        // point: alpha 128 is an opacity of 128 / 255 = 0.50196..., and a dashed pen 1.5 wide
        // turns the GDI+ dash pattern {3, 1} into "4.5,1.5".
        [Fact]
        public void SvgWriter_writes_decimal_points_under_a_comma_culture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            string rectStyle, lineStyle;
            try
            {
                var control = new TestControl { ID = "Chart1", Width = Unit.Pixel(100), Height = Unit.Pixel(60) };
                IOutputWriter writer = new SvgWriter();
                writer.InitInstance(control);
                var info = new OutputInfo { serverControl = control, controlId = "Chart1" };
                var stream = new MemoryStream();
                writer.StartStream(stream, info);
                IGraphicsEx gx = writer.CreateGraphics(info);
                gx.CurrentObject = new FixedStyleObject();
                using (Brush halfRed = new SolidBrush(Color.FromArgb(128, Color.Red)))
                    gx.FillRectangle(halfRed, 10, 10, 30, 20);
                using (Pen dashed = new Pen(Color.Blue, 1.5f) { DashStyle = DashStyle.Dash })
                    gx.DrawLine(dashed, 0, 50, 99, 50);
                writer.EndStream(stream, info);

                XNamespace svg = "http://www.w3.org/2000/svg";
                XDocument doc = XDocument.Parse(System.Text.Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF'));
                rectStyle = ((string)doc.Descendants(svg + "rect").Single(e => e.Parent.Name != svg + "clipPath").Attribute("style")).Replace(" ", "");
                lineStyle = ((string)doc.Descendants(svg + "line").Single().Attribute("style")).Replace(" ", "");
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.Contains("fill-opacity:0.50196", rectStyle);
            Assert.Contains("stroke-width:1.5;", lineStyle);
            Assert.Contains("stroke-dasharray:4.5,1.5;", lineStyle);
        }

        // The set flags of a property manager are saved as one record and restored from it. The
        // record is the last one in the stream and matches level 0, index 0, so property 2 comes
        // back set.
        [Fact]
        public void Property_flags_are_restored_from_the_last_saved_record()
        {
            var saved = new PropertyManager(new string[4], new int[0]);
            saved.Set(2);
            var stream = new MemoryStream();
            saved.SaveState(new BinaryWriter(stream), 0, 0);
            stream.Position = 0;

            var restored = new PropertyManager(new string[4], new int[0]);
            restored.RestoreFromState(new BinaryReader(stream), 0, 0);

            Assert.True(restored.IsSet(2));
            Assert.False(restored.IsSet(1));
        }

        // The binary stream stores the items of a typed string array bare, with no room for null:
        // a null item is saved as an empty string rather than stopping the save.
        [Fact]
        public void Binary_persist_saves_a_string_array_holding_null()
        {
            var stream = new MemoryStream();
            var writer = new PersistBinaryWrite(stream);
            writer.Start(stream, "TEST");
            writer.WriteArray("Labels", new[] { "a", null, "b" }, typeof(string[]), typeof(string));
            writer.Dispose();
            stream.Position = 0;

            var reader = new PersistBinaryRead(stream);
            Assert.True(reader.Start(stream, "TEST"));
            bool wasRead;
            Assert.Equal(new[] { "a", "", "b" }, reader.ReadArray("Labels", null, typeof(string[]), typeof(string), out wasRead));
        }

        // A culture in a text file is its name; the number format settings are those of the
        // named culture unless an element of their own gives them.
        [Fact]
        public void Text_persist_reads_a_culture_by_its_name()
        {
            const string xml = "<Settings><Culture>de-DE</Culture><Size>3</Size></Settings>";
            var readers = new IPersistReader[]
            {
                new PersistXmlRead(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)), CultureInfo.InvariantCulture),
                (IPersistReader)Activator.CreateInstance(typeof(PersistXmlRead).Assembly.GetType("SysaVo.WebForms.Internal.XmlDocumentTextReader"),
                    new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)), CultureInfo.InvariantCulture),
            };
            foreach (IPersistReader reader in readers)
            {
                reader.Start(null, null);
                CultureInfo culture = null;
                int size = 0;
                Assert.True(reader.Read("Culture", ref culture));
                Assert.True(reader.Read("Size", ref size));
                Assert.Equal("de-DE", culture.Name);
                Assert.Equal(".", culture.NumberFormat.NumberGroupSeparator);
                Assert.Equal("\u20ac", culture.NumberFormat.CurrencySymbol);
                Assert.Equal(new CultureInfo("de-DE").NumberFormat.NumberNegativePattern, culture.NumberFormat.NumberNegativePattern);
                Assert.Equal(3, size);
            }
        }
    }
}
