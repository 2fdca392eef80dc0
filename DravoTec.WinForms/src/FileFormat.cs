using System;
using System.Drawing;

// Binary first: default(FileFormat) is the chart's own binary format (ChartCommandHandler).
namespace DravoTec.WinForms
{
    public enum FileFormat
    {
        Binary,
        BinaryTemplate,
        Text,
        Xml,
        Bitmap,
        Metafile,
        /// <summary>Same as <see cref="Bitmap"/>.</summary>
        BMP = Bitmap,
        /// <summary>The chart's own file (.gr2): same as <see cref="Binary"/>.</summary>
        GR2 = Binary
    }
}
