/*
 * Carries the state a handler needs to draw one command item: the Graphics surface, font, bounds,
 * draw state, item and sub-item index, and an extra integer. Every member has a public setter, so
 * a handler can change any value.
 */
using System;
using System.Drawing;

namespace SysaVo.WebForms.Internal
{
    public class DrawItemCmdEventArgs : EventArgs
    {
        private Graphics _graphics;
        private int _index;
        private Rectangle _rectBounds;

        /// <summary>
        /// DrawItemCmdState values are stored and returned unchanged; nothing here interprets them.
        /// </summary>
        private DrawItemCmdState _state;

        private int _iSubIndex;
        /// <summary>
        /// Param and SubIndex are stored without any meaning assigned to them by this class.
        /// </summary>
        private int _iParam;
        private Font _font;

        public Graphics Graphics
        {
            get { return _graphics; }
            set { _graphics = value; }
        }

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public Rectangle Bounds
        {
            get { return _rectBounds; }
            set { _rectBounds = value; }
        }

        public DrawItemCmdState State
        {
            get { return _state; }
            set { _state = value; }
        }

        public int SubIndex
        {
            get { return _iSubIndex; }
            set { _iSubIndex = value; }
        }

        public int Param
        {
            get { return _iParam; }
            set { _iParam = value; }
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        /// <summary>
        /// Copies each argument into its property without validation, so a null Graphics or Font is
        /// stored as given.
        /// </summary>
        public DrawItemCmdEventArgs(
            Graphics g,
            Font font,
            Rectangle r,
            int nIndex,
            DrawItemCmdState nState,
            int nSubIndex,
            int nParam
            )
        {
            Graphics = g;
            Index = nIndex;
            Bounds = r;
            State = nState;
            SubIndex = nSubIndex;
            Param = nParam;

            Font = font;

        }
    };
}
