using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IGalleryType
    {
        void Reset();
        int GetNumSeries(int index);
        GalleryProp GetProperties(int index);
        object GetAttr(int index, GalleryAttribute attribute, object value, PaintMarkBase paintMark);
        void Paint(int index, PaintMarkBase paintMark, out int seriesStep, out int pointStep);
    }
}
