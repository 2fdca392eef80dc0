using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// An off-screen buffer: RequestBuffer gives the graphics to paint into, PaintBuffer hands
    /// the painting back (the bitmap itself when detach is true).
    /// </summary>
    public abstract class GraphicsBuffer : IDisposable
    {
        public abstract Graphics RequestBuffer(Graphics target, int width, int height);

        public abstract Bitmap PaintBuffer(bool detach);

        public abstract void Dispose();
    }
}
