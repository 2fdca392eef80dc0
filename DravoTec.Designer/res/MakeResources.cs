// Writes the about box images in their plainest form: flat placeholders of the size the layout
// expects (a header band and a 1-pixel strip repeated to its right). Run from this folder:
//   mcs -r:System.Drawing.dll MakeResources.cs && mono MakeResources.exe && rm MakeResources.exe
// The outputs are committed and embedded by DravoTec.Designer.csproj as DravoTec.Designer.Res.*.
using System.Drawing;
using System.Drawing.Imaging;

static class MakeResources
{
    static void Main()
    {
        Write("AboutHeader.png", 592, 60);
        Write("AboutHorizontalRepeater.png", 1, 60);
    }

    static void Write(string name, int width, int height)
    {
        using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb))
        {
            using (Graphics g = Graphics.FromImage(bitmap))
                g.Clear(Color.FromArgb(90, 90, 90));
            bitmap.Save(name, ImageFormat.Png);
        }
    }
}
