// chunk 6
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public enum FileFormat
    {
        BinaryTemplate,
        Binary,
        Text,
        Bitmap,
        Xml,
        Metafile
    }
}
