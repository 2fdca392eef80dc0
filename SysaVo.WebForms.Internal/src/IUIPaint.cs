/*
 * Paints an image by index with highlight and command state, updating r and cmdPaint through ref.
 * CalcSize gives the space needed for a given image gap.
 */
using System;

using System.Drawing;

namespace SysaVo.WebForms.Internal
{
    public interface IUIPaint : IDisposable
    {
        void SetImage(Image image, int width, int height);
        void PaintImage(IGraphicsEx gx, int imageIndex, HiliteFlags hiliteFlags, CommandStates commandState, ref Rectangle r, ref CommandPaint cmdPaint);

        Size CalcSize(int imageGap);
    }

}
