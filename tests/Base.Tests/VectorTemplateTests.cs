using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using SysaVo.WebForms.Internal;
using SysaVo.WebForms.Internal.Vector;
using Xunit;

namespace Base.Tests
{
    // The vector/markup engine: markup parsed into a template and painted through
    // GraphicsEx. A 100 x 50 grid with two star columns gives each column 50 px; the circle
    // fills the right cell (centre 75, 25, radius 25) and the rectangle is 50 % of the left
    // cell, i.e. x 0..25.
    public class VectorTemplateTests
    {
        [Fact]
        public void Markup_template_lays_out_and_paints_its_shapes()
        {
            var template = new DataTemplate(
                "<DataTemplate><Grid><Grid.ColumnDefinitions><ColumnDefinition Width=\"*\"/><ColumnDefinition Width=\"*\"/></Grid.ColumnDefinitions>" +
                "<Ellipse Fill=\"Red\" Grid.Column=\"1\"/><Rectangle Fill=\"#0000FF\" Width=\"50%\"/></Grid></DataTemplate>", null);
            IGraphicsExImage gx = GraphicsEx.CreateForImage(new Size(100, 50));
            template.Paint(gx, new RectangleF(0, 0, 100, 50), 1f, (DataTemplatePaintFlags)0);
            var ms = new MemoryStream();
            gx.SaveImage(ms, ImageFormat.Png);
            ms.Position = 0;
            using (var bmp = new Bitmap(ms))
            {
                Assert.Equal(Color.FromArgb(255, 0, 0, 255), bmp.GetPixel(10, 25));
                Assert.Equal(0, bmp.GetPixel(40, 25).A);
                Assert.Equal(Color.FromArgb(255, 255, 0, 0), bmp.GetPixel(75, 25));
                Assert.Equal(0, bmp.GetPixel(99, 0).A);
            }
        }
    }
}
