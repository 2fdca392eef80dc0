using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Hands out count colors running evenly from one color to another, one per call to
    /// NextColor; StartBlending goes back to the first one.
    /// </summary>
    public class ColorBlender
    {
        Color from;
        Color to;
        int count;
        int index;

        public ColorBlender(Color from, Color to, int count)
        {
            this.from = from;
            this.to = to;
            this.count = count;
        }

        public void StartBlending()
        {
            this.index = 0;
        }

        /// <summary>
        /// With 3 colors from black to white: black, gray (127), white, then white again.
        /// </summary>
        public Color NextColor()
        {
            int i = Math.Min(this.index, Math.Max(this.count - 1, 0));
            this.index++;
            if (this.count <= 1)
                return this.from;
            int steps = this.count - 1;
            return Color.FromArgb(
                Blend(this.from.A, this.to.A, i, steps),
                Blend(this.from.R, this.to.R, i, steps),
                Blend(this.from.G, this.to.G, i, steps),
                Blend(this.from.B, this.to.B, i, steps));
        }

        static int Blend(int a, int b, int i, int steps)
        {
            return a + (b - a) * i / steps;
        }
    }
}
