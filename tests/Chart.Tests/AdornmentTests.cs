using System;
using System.Drawing;
using DravoTec.WinForms;
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.Internal;
using SysaVo.WebForms.Internal;
using Xunit;

namespace Chart.Tests
{
    // Backgrounds and borders painted on their own (Draw wraps the Graphics in GraphicsEx) into a
    // white bitmap, then read back pixel by pixel.
    public class AdornmentTests
    {
        static Bitmap Paint(Action<Graphics> draw, int size)
        {
            Bitmap bitmap = new Bitmap(size, size);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                draw(g);
            }
            return bitmap;
        }

        static void Near(Color expected, Color actual, int tolerance)
        {
            Assert.True(Math.Abs(expected.R - actual.R) <= tolerance && Math.Abs(expected.G - actual.G) <= tolerance
                && Math.Abs(expected.B - actual.B) <= tolerance, "expected " + expected + ", was " + actual);
        }

        // The program's chart backgrounds (DiagonalRight, Diamond, from (163,185,209) to
        // (247,248,252)) and the other gradient types: ColorFrom where the gradient starts (for a
        // diagonal the top-left or top-right corner, for Diamond/Radial the outside, corners
        // included), ColorTo at the far end/centre. With the default EffectArea of 20 % the
        // gradient has reached ColorTo a fifth of the way along, so the centre is ColorTo too.
        [Theory]
        [InlineData(GradientType.DiagonalRight, 0, 0, true)]
        [InlineData(GradientType.DiagonalRight, 50, 50, false)]
        [InlineData(GradientType.DiagonalRight, 99, 99, false)]
        [InlineData(GradientType.Diamond, 0, 0, true)]
        [InlineData(GradientType.Diamond, 99, 99, true)]
        [InlineData(GradientType.Diamond, 50, 50, false)]
        [InlineData(GradientType.Radial, 99, 0, true)]
        [InlineData(GradientType.Radial, 50, 50, false)]
        [InlineData(GradientType.Vertical, 50, 0, true)]
        [InlineData(GradientType.Vertical, 50, 99, false)]
        [InlineData(GradientType.Horizontal, 0, 50, true)]
        [InlineData(GradientType.Horizontal, 99, 50, false)]
        [InlineData(GradientType.BackwardDiagonal, 99, 0, true)]
        [InlineData(GradientType.BackwardDiagonal, 0, 99, false)]
        public void GradientRunsFromColorFromToColorTo(GradientType type, int x, int y, bool atFrom)
        {
            Color from = Color.FromArgb(163, 185, 209), to = Color.FromArgb(247, 248, 252);
            GradientBackground background = new GradientBackground { ColorFrom = from, ColorTo = to, Type = type };

            Bitmap bitmap = Paint(g => background.Draw(g, new Rectangle(0, 0, 100, 100), Color.Empty), 100);

            Near(atFrom ? from : to, bitmap.GetPixel(x, y), 3);
        }

        // Red to blue, top to bottom, red channel at row y (pixel centre t = (y + 0.5) / 100). By
        // hand: EffectArea 100 is linear, 255 (1 - t): 127 at y 50, 190 at y 25. EffectArea 20
        // reaches blue at t = 0.2: 255 (1 - t / 0.2) = 185 at y 5, 0 at y 50. Three colours are
        // spread evenly: the middle one (lime) at y 50, halfway red-lime at t = 0.255 (125,130,0).
        [Theory]
        [InlineData(100, 50, 127, 0, 128)]
        [InlineData(100, 25, 190, 0, 65)]
        [InlineData(20, 5, 185, 0, 70)]
        [InlineData(20, 50, 0, 0, 255)]
        [InlineData(-1, 50, 0, 255, 0)]
        [InlineData(-1, 25, 125, 130, 0)]
        public void GradientBlendsAlongEffectAreaAndColors(int effectArea, int y, int r, int g, int b)
        {
            GradientBackground background = new GradientBackground(GradientType.Vertical);
            if (effectArea < 0)
            {
                background.Colors.Add(Color.Red);
                background.Colors.Add(Color.Lime);
                background.Colors.Add(Color.Blue);
            }
            else
            {
                background.ColorFrom = Color.Red;
                background.ColorTo = Color.Blue;
                background.EffectArea = effectArea;
            }

            Bitmap bitmap = Paint(gr => background.Draw(gr, new Rectangle(0, 0, 100, 100), Color.Empty), 100);

            Near(Color.FromArgb(r, g, b), bitmap.GetPixel(50, y), 4);
        }

        // A border round (10,10,20,20): light lines left and top, dark lines right and bottom (the
        // dark ones own the far corners), two-line types one ring further in. By hand (SimpleBorderCore
        // colours): ThinEmboss, the program's (219,219,217): light = min(255, c + c/3) = white,
        // dark = (c + 1) * 3/4 = (165,165,163). Sunken of 120: outer (121*3/4 = 90, 120 + 40 = 160),
        // inner ((121)/2 = 60, 120 + 120/7 = 137). Color: one line of the colour all round; with no
        // colour of its own the border takes the external colour. None draws nothing.
        [Theory]
        [InlineData(SimpleBorderType.ThinEmboss, 0xFFDBDBD9, false, 0xFFFFFFFF, 0xFFA5A5A3, 0xFFFFFFFF, 0xFFFFFFFF)]
        [InlineData(SimpleBorderType.Sunken, 0xFF787878, false, 0xFF5A5A5A, 0xFFA0A0A0, 0xFF3C3C3C, 0xFF898989)]
        [InlineData(SimpleBorderType.Color, 0xFF787878, true, 0xFF787878, 0xFF787878, 0xFFFFFFFF, 0xFFFFFFFF)]
        [InlineData(SimpleBorderType.None, 0xFF787878, false, 0xFFFFFFFF, 0xFFFFFFFF, 0xFFFFFFFF, 0xFFFFFFFF)]
        public void SimpleBorderShadesItsEdges(SimpleBorderType type, uint color, bool external, uint topLeft, uint bottomRight, uint innerTopLeft, uint innerBottomRight)
        {
            Color c = Color.FromArgb((int)color);
            SimpleBorder border = external ? new SimpleBorder(type) : new SimpleBorder(type, c);

            Bitmap bitmap = Paint(g => border.Draw(g, new Rectangle(10, 10, 20, 20), external ? c : Color.Red), 40);

            Assert.Equal((int)topLeft, bitmap.GetPixel(10, 10).ToArgb());
            Assert.Equal((int)topLeft, bitmap.GetPixel(20, 10).ToArgb());
            Assert.Equal((int)bottomRight, bitmap.GetPixel(29, 10).ToArgb());
            Assert.Equal((int)bottomRight, bitmap.GetPixel(20, 29).ToArgb());
            Assert.Equal((int)innerTopLeft, bitmap.GetPixel(11, 11).ToArgb());
            Assert.Equal((int)innerBottomRight, bitmap.GetPixel(28, 28).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(15, 15).ToArgb());
        }

        // The program's plot background: exactly the rectangle in the colour.
        [Fact]
        public void SolidBackgroundFillsItsRectangle()
        {
            SolidBackground background = new SolidBackground { Color = Color.Green };

            Bitmap bitmap = Paint(g => background.Draw(g, new Rectangle(5, 5, 10, 10), Color.Red), 20);

            Assert.Equal(Color.Green.ToArgb(), bitmap.GetPixel(5, 5).ToArgb());
            Assert.Equal(Color.Green.ToArgb(), bitmap.GetPixel(14, 14).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(15, 15).ToArgb());
        }

        // A 2x2 image (red, lime / blue, yellow) in (1,1,8,8) over a black back colour. By hand:
        // Tile anchors the tiles at the surface origin, pixel (x,y) = image[x % 2, y % 2]; Center
        // puts it at 1 + (8 - 2) / 2 = 4; Clipped at the rectangle's corner; Watermark at 40 %
        // over black (0.4 * 255 = 102). No image: the external colour fills the rectangle.
        [Theory]
        [InlineData(ImageMode.Tile, true, 1, 1, 0xFFFFFF00, 2, 1, 0xFF0000FF)]
        [InlineData(ImageMode.Tile, true, 4, 4, 0xFFFF0000, 5, 4, 0xFF00FF00)]
        [InlineData(ImageMode.Center, true, 4, 4, 0xFFFF0000, 3, 3, 0xFF000000)]
        [InlineData(ImageMode.Clipped, true, 1, 1, 0xFFFF0000, 1, 2, 0xFF0000FF)]
        [InlineData(ImageMode.Watermark, true, 5, 4, 0xFF006600, 1, 1, 0xFF000000)]
        [InlineData(ImageMode.Stretch, false, 1, 1, 0xFF808080, 8, 8, 0xFF808080)]
        public void ImageBackgroundPlacesItsImage(ImageMode mode, bool withImage, int x1, int y1, uint color1, int x2, int y2, uint color2)
        {
            Bitmap image = new Bitmap(2, 2);
            image.SetPixel(0, 0, Color.Red);
            image.SetPixel(1, 0, Color.Lime);
            image.SetPixel(0, 1, Color.Blue);
            image.SetPixel(1, 1, Color.Yellow);
            ImageBackground background = new ImageBackground { Mode = mode };
            if (withImage)
            {
                background.Image = image;
                background.BackColor = Color.Black;
            }

            Bitmap bitmap = Paint(g => background.Draw(g, new Rectangle(1, 1, 8, 8), Color.Gray), 10);

            Assert.Equal((int)color1, bitmap.GetPixel(x1, y1).ToArgb());
            Assert.Equal((int)color2, bitmap.GetPixel(x2, y2).ToArgb());
            Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
        }

        // A 4x4 image, red at (0,0), lime elsewhere, as a watermark in (1,1,2,2): centred at
        // 1 + (2 - 4) / 2 = 0, so one column and one row are cropped and the area shows image
        // (1,1)..(2,2), lime at 40 % over black, not the red corner.
        [Fact]
        public void WatermarkLargerThanItsAreaIsCroppedAtTheCentre()
        {
            Bitmap image = new Bitmap(4, 4);
            using (Graphics g = Graphics.FromImage(image)) g.Clear(Color.Lime);
            image.SetPixel(0, 0, Color.Red);
            ImageBackground background = new ImageBackground(image) { Mode = ImageMode.Watermark, BackColor = Color.Black };

            Bitmap bitmap = Paint(g => background.Draw(g, new Rectangle(1, 1, 2, 2), Color.Gray), 4);

            Assert.Equal(unchecked((int)0xFF006600), bitmap.GetPixel(1, 1).ToArgb());
        }

        // Clipped plot area, scrolled down past the image (offset 5 into a 2x4 image): nothing of
        // the image is left, so only the back colour is drawn, and nothing above the area.
        [Fact]
        public void ClippedScrolledPastTheImageDrawsNoImage()
        {
            Bitmap image = new Bitmap(2, 4);
            using (Graphics g = Graphics.FromImage(image)) g.Clear(Color.Red);
            IAdornment background = new ImageBackground(image) { Mode = ImageMode.Clipped };
            AdornmentInfo ainfo = new AdornmentInfo { clrBack = Color.Black, ptOffset = new Point(0, 5) };
            PaintInfo paintInfo = new PaintInfo { paintBar = PaintBar.Client };
            Rectangle r = new Rectangle(1, 1, 4, 4);

            Bitmap bitmap = Paint(g => background.Draw(AdornmentItem.Frame, new GraphicsEx(g), ref r, ref ainfo, ref paintInfo), 6);

            Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(1, 0).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(1, 1).ToArgb());
        }
    }
}
