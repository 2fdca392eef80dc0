using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The GDI+-style call the chart makes on 012's IGraphicsEx that the interface only has with
    /// more arguments.
    /// </summary>
    internal static class GraphicsExExtensions
    {
        /// <summary>Size of the text on one line, unbounded in width.</summary>
        internal static SizeF MeasureString(this IGraphicsEx gx, string text, Font font)
        {
            return gx.MeasureString(text, font, 0, false);
        }
    }
}
