using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The frame that docks the bars around the chart, holds its border and background
    /// adornments, lays them out and paints them (see DockableFrameCore).
    /// </summary>
    public interface IFrame : IDisposable
    {
        IAdornment Border { get; set; }
        IAdornment Background { get; set; }
        IFrameAmbient Ambient { get; }
        bool FullBorder { get; }
        bool HasSize { get; set; }
        int IgnoreLayout { get; set; }
        Point Origin { get; }
        Rectangle InsideRectangle { get; }
        RECT Gaps { get; }
        IEnumerable Bars { get; }
        Rectangle OutsideRectangle { get; set; }

        IAdornment GetAdornmentInfo(ref AdornmentInfo info);
        void RecalcLayout(IGraphicsEx gx, LayoutFlag flags);
        PaintBar Paint(IGraphicsEx gx, ref Rectangle r, PaintBar paintBarBase);
        PaintBar PaintInClient(IGraphicsEx gx, ref Rectangle r, PaintBar paint);
        void SendBarEvent(BarEvent barEvent, object objParam);
        void Add(IDockableBar bar, bool designMode);
        void PostAdd(IDockableBar bar);
        void RemoveBar(IDockableBar barImpl);
        void DeleteAll(bool disposing, object controlMain);
        void BeginPaint(IGraphicsEx gx, ref Rectangle r, PaintBar paintBar, out LayoutFlag layoutPaint, out LayoutFlag layoutReset);
        void DoPaint(IGraphicsEx gx, ref Rectangle r, PaintBar paintBar, LayoutFlag layoutPaint);
        void EndPaint(IGraphicsEx gx, LayoutFlag layoutReset);
        void AddObjectToShow(object objToShow);
        void PaintToGraphics(IGraphicsEx gx, ref Rectangle r, PaintBar paintBar);
        Bitmap PaintToBitmap(Size size, PaintBar paintBar);
        void PaintToMetafile(Metafile mf, Size size);
    }
}
