/*
 * Bundles the brushes, pens, font and spacing used to paint command items, fills an item's
 * background with either a painter or a brush, and releases some of the drawing objects it holds.
 */
using System;
using System.Drawing;

namespace SysaVo.WebForms.Internal
{
    public struct CommandPaint : IDisposable
    {
        public IPainter painterBack;
        public Brush brushBack;
        public Pen penSeparatorDark;
        public Pen penSeparatorLight;
        public Brush brushText;
        public SolidBrush brushTextDisabled;
        public Font fontText;
        public int xGapText;
        public CommandStyles cmdStyle;
        public int imageGap;

        public void DrawBackground(IGraphicsEx gx, Rectangle r)
        {
            // A painter, when set, takes priority; otherwise the background brush fills it.
            if (painterBack != null)
                painterBack.Paint(gx, r);
            else
                gx.FillRectangle(brushBack, r);

        }

        /// <summary>
        /// Only brushBack, the two separator pens and brushTextDisabled are disposed; painterBack,
        /// brushText and fontText are left alone. Because this is a struct, the nulling affects
        /// only the instance Dispose is called on, and copies keep their references.
        /// </summary>
        public void Dispose()
        {
            if (brushBack != null)
                brushBack.Dispose(); brushBack = null;
            if (penSeparatorDark != null)
                penSeparatorDark.Dispose(); penSeparatorDark = null;
            if (penSeparatorLight != null)
                penSeparatorLight.Dispose(); penSeparatorLight = null;
            if (brushTextDisabled != null)
                brushTextDisabled.Dispose(); brushTextDisabled = null;
        }
    }
}
