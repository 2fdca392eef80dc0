using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// A bitmap buffer. PaintBuffer draws the bitmap onto the target given to RequestBuffer (when
    /// there is one) and returns it; with detach the caller owns the bitmap and Dispose leaves it.
    /// </summary>
    public class BufferGraphics : GraphicsBuffer
    {
        private Bitmap bitmap;
        private Graphics graphics;
        private Graphics target;

        public override Graphics RequestBuffer(Graphics target, int width, int height)
        {
            ReleaseGraphics();
            if (bitmap == null || bitmap.Width != width || bitmap.Height != height)
            {
                if (bitmap != null)
                    bitmap.Dispose();
                bitmap = new Bitmap(Math.Max(width, 1), Math.Max(height, 1));
            }
            this.target = target;
            graphics = Graphics.FromImage(bitmap);
            return graphics;
        }

        public override Bitmap PaintBuffer(bool detach)
        {
            ReleaseGraphics();
            Bitmap painted = bitmap;
            if (target != null && painted != null)
                target.DrawImageUnscaled(painted, 0, 0);
            if (detach)
                bitmap = null;
            return painted;
        }

        public override void Dispose()
        {
            ReleaseGraphics();
            if (bitmap != null)
            {
                bitmap.Dispose();
                bitmap = null;
            }
        }

        private void ReleaseGraphics()
        {
            if (graphics != null)
            {
                graphics.Dispose();
                graphics = null;
            }
        }
    }
}
