using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SysaVo.Designer
{
    /// <summary>
    /// Borderless dialog of the designers: a drop shadow, an optional caption drawn by the form
    /// itself, and a top band the user drags to move the form.
    /// </summary>
    public class ShadowedForm : Form
    {
        const int CS_DROPSHADOW = 0x20000;
        const int CaptionPadding = 4;

        bool m_moveable;
        bool m_captionVisible = true;
        int m_movingHandleHeight;
        bool m_moving;
        Point m_movingOffset;
        Font m_captionFont;

        public ShadowedForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            DoubleBuffered = true;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= CS_DROPSHADOW;
                return cp;
            }
        }

        /// <summary>
        /// Whether dragging the top band (MovingHandleHeight pixels) moves the form.
        /// </summary>
        public bool Moveable
        {
            get { return m_moveable; }
            set { m_moveable = value; }
        }

        public bool CaptionVisible
        {
            get { return m_captionVisible; }
            set
            {
                m_captionVisible = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Height of the drag band; 0 takes the caption height.
        /// </summary>
        public int MovingHandleHeight
        {
            get { return m_movingHandleHeight != 0 ? m_movingHandleHeight : CaptionHeight; }
            set { m_movingHandleHeight = value; }
        }

        protected virtual Font CaptionFont
        {
            get
            {
                if (m_captionFont == null)
                    m_captionFont = new Font(Font, FontStyle.Bold);
                return m_captionFont;
            }
        }

        protected int CaptionHeight
        {
            get { return m_captionVisible ? CaptionFont.Height + 2 * CaptionPadding : 0; }
        }

        /// <summary>
        /// The light vertical gradient the designer dialogs and wizard pages are painted with.
        /// </summary>
        public static Brush CreateBackgroundBrush(Rectangle rect)
        {
            // A gradient needs a non-empty rectangle.
            rect.Width = Math.Max(rect.Width, 1);
            rect.Height = Math.Max(rect.Height, 1);
            return new LinearGradientBrush(rect, Color.White, Color.FromArgb(226, 226, 226), LinearGradientMode.Vertical);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (m_moveable && e.Button == MouseButtons.Left && e.Y < MovingHandleHeight)
            {
                m_moving = true;
                m_movingOffset = e.Location;
                Capture = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_moving)
                Location = new Point(Left + e.X - m_movingOffset.X, Top + e.Y - m_movingOffset.Y);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (m_moving)
            {
                m_moving = false;
                Capture = false;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (Brush brush = CreateBackgroundBrush(ClientRectangle))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle rect = ClientRectangle;
            if (m_captionVisible)
            {
                Rectangle caption = new Rectangle(rect.X, rect.Y, rect.Width, CaptionHeight);
                using (Brush brush = new SolidBrush(SystemColors.ActiveCaption))
                    e.Graphics.FillRectangle(brush, caption);
                caption.Inflate(-CaptionPadding, 0);
                TextRenderer.DrawText(e.Graphics, Text, CaptionFont, caption, SystemColors.ActiveCaptionText,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
            rect.Width -= 1;
            rect.Height -= 1;
            e.Graphics.DrawRectangle(SystemPens.ControlDark, rect);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_captionFont != null)
            {
                m_captionFont.Dispose();
                m_captionFont = null;
            }
            base.Dispose(disposing);
        }
    }
}
