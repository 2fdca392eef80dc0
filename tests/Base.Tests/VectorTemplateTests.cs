using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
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
            using (Bitmap bmp = Paint("<Grid><Grid.ColumnDefinitions><ColumnDefinition Width=\"*\"/><ColumnDefinition Width=\"*\"/></Grid.ColumnDefinitions>" +
                "<Ellipse Fill=\"Red\" Grid.Column=\"1\"/><Rectangle Fill=\"#0000FF\" Width=\"50%\"/></Grid>"))
            {
                Assert.Equal(Color.FromArgb(255, 0, 0, 255), bmp.GetPixel(10, 25));
                Assert.Equal(0, bmp.GetPixel(40, 25).A);
                Assert.Equal(Color.FromArgb(255, 255, 0, 0), bmp.GetPixel(75, 25));
                Assert.Equal(0, bmp.GetPixel(99, 0).A);
            }
        }

        static Bitmap Paint(string shapes)
        {
            var template = new DataTemplate("<DataTemplate>" + shapes + "</DataTemplate>", null);
            IGraphicsExImage gx = GraphicsEx.CreateForImage(new Size(100, 50));
            template.Paint(gx, new RectangleF(0, 0, 100, 50), 1f, (DataTemplatePaintFlags)0);
            var ms = new MemoryStream();
            gx.SaveImage(ms, ImageFormat.Png);
            ms.Position = 0;
            return new Bitmap(ms);
        }

        [Fact]
        public void Grid_of_pixel_columns_places_each_child_in_its_own_column()
        {
            using (Bitmap bmp = Paint("<Grid><Grid.ColumnDefinitions><ColumnDefinition Width=\"50\"/><ColumnDefinition Width=\"50\"/></Grid.ColumnDefinitions>" +
                "<Ellipse Fill=\"Red\" Grid.Column=\"1\"/></Grid>"))
            {
                Assert.Equal(Color.FromArgb(255, 255, 0, 0), bmp.GetPixel(75, 25));
                Assert.Equal(0, bmp.GetPixel(25, 25).A);
            }
        }

        [Fact]
        public void Polyline_is_drawn_open()
        {
            using (Bitmap bmp = Paint("<Polyline Points=\"10,10 50,40 90,10\" Stroke=\"Blue\" StrokeThickness=\"3\"/>"))
            {
                Assert.Equal(Color.FromArgb(255, 0, 0, 255), bmp.GetPixel(30, 25));
                Assert.Equal(0, bmp.GetPixel(50, 10).A);
            }
        }

        [Fact]
        public void Path_and_point_lists_keep_fractional_coordinates()
        {
            using (var path = VectorUtils.ParsePath("M0.5,0.5 l2.25,1.5"))
                Assert.Equal(new[] { new PointF(0.5f, 0.5f), new PointF(2.75f, 2f) }, path.PathPoints);
            Assert.Equal(new[] { new PointF(1.5f, 2.25f) }, VectorUtils.ParsePointsF("1.5,2.25"));
        }

        // A swapped gradient mirrors its stops: red 0, lime 0.2, blue 0.6, white 1 becomes white 0,
        // blue 0.4, lime 0.8, red 1, plus the closing stop at 1, so the positions keep rising.
        [Fact]
        public void Swapped_gradient_blend_mirrors_the_inner_stops_in_rising_order()
        {
            Type brushType = typeof(VectorBrush).Assembly.GetType("SysaVo.WebForms.Internal.Vector.LinearGradient");
            object state = Activator.CreateInstance(brushType.BaseType.GetNestedType("GradientState", System.Reflection.BindingFlags.NonPublic),
                Activator.CreateInstance(brushType), PointF.Empty, new PointF(10, 0));
            state.GetType().GetField("Swapped").SetValue(state, true);
            state.GetType().GetField("Span").SetValue(state, 1f);
            state.GetType().GetField("Extent").SetValue(state, 1f);
            var source = new ColorBlend { Positions = new[] { 0f, 0.2f, 0.6f, 1f }, Colors = new[] { Color.Red, Color.Lime, Color.Blue, Color.White } };

            var blend = (ColorBlend)state.GetType().GetMethod("ComputeBlend").Invoke(state, new object[] { source, 1f, null });

            Assert.Equal(new[] { 0f, 0.4f, 0.8f, 1f, 1f }, blend.Positions.Select(p => (float)Math.Round(p, 4)));
            Assert.Equal(new[] { Color.White, Color.Blue, Color.Lime, Color.Red, Color.Red }, blend.Colors);
        }
    }
}
