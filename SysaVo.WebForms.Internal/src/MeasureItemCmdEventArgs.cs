/*
 * Passes a Graphics, font, item index and sub-index to a measuring handler. ItemWidth and
 * ItemHeight are not set by the constructor and stay 0 until set, so they serve as the values the
 * handler reports back.
 */
using System;
using System.Drawing;

namespace SysaVo.WebForms.Internal
{
    public sealed class MeasureItemCmdEventArgs : EventArgs
    {
        private Graphics _graphics;
        private int _index;
        private int _iItemWidth;
        private int _iItemHeight;
        private Font _font;

        private int _iSubIndex;

        /// <summary>
        /// Width and height are not parameters here. Graphics, Index and SubIndex have private
        /// setters and are fixed after construction, while Font stays publicly settable.
        /// </summary>
        public MeasureItemCmdEventArgs(
            Graphics g,
            Font font,
            int nIndex,
            int nSubIndex
            )
        {
            Graphics = g;
            Index = nIndex;
            Font = font;
            SubIndex = nSubIndex;
        }

        public Graphics Graphics
        {
            get { return _graphics; }
            private set { _graphics = value; }
        }

        public int Index
        {
            get { return _index; }
            private set { _index = value; }
        }

        public int ItemWidth
        {
            get { return _iItemWidth; }
            set { _iItemWidth = value; }
        }

        public int ItemHeight
        {
            get { return _iItemHeight; }
            set { _iItemHeight = value; }
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        public int SubIndex
        {
            get { return _iSubIndex; }
            private set { _iSubIndex = value; }
        }
    };
}
