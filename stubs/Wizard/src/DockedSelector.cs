// Stand-in for the chart wizard assembly, which is not in the repo.
using System;
using System.Drawing;
using System.Windows.Forms;
using DravoTec.WinForms;

namespace DravoTec.Wizard
{
    /// <summary>
    /// Picks the side an element docks to: the gallery icon in the middle and a band on each
    /// offered side; clicking a band selects that side.
    /// </summary>
    public class DockedSelector : UserControl
    {
        const int BandWidth = 12;

        private Image m_icon;
        private int m_partitions = 1;
        private AnchorStyles m_visibleAnchors = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom;
        private DockArea m_currentAnchor = DockArea.Left;

        public event EventHandler SelectionChanged;

        public DockedSelector()
        {
            DoubleBuffered = true;
        }

        public Image Icon
        {
            get { return m_icon; }
            set
            {
                m_icon = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Cells each band is drawn in.
        /// </summary>
        public int Partitions
        {
            get { return m_partitions; }
            set
            {
                m_partitions = value;
                Invalidate();
            }
        }

        public AnchorStyles VisibleAnchors
        {
            get { return m_visibleAnchors; }
            set
            {
                m_visibleAnchors = value;
                Invalidate();
            }
        }

        public DockArea CurrentAnchor
        {
            get { return m_currentAnchor; }
            set
            {
                m_currentAnchor = value;
                Invalidate();
            }
        }

        private static AnchorStyles ToAnchor(DockArea side)
        {
            switch (side)
            {
                case DockArea.Left: return AnchorStyles.Left;
                case DockArea.Top: return AnchorStyles.Top;
                case DockArea.Right: return AnchorStyles.Right;
                default: return AnchorStyles.Bottom;
            }
        }

        private Rectangle GetBand(DockArea side)
        {
            Rectangle rect = ClientRectangle;
            switch (side)
            {
                case DockArea.Left: return new Rectangle(rect.Left, rect.Top + BandWidth, BandWidth, rect.Height - 2 * BandWidth);
                case DockArea.Top: return new Rectangle(rect.Left + BandWidth, rect.Top, rect.Width - 2 * BandWidth, BandWidth);
                case DockArea.Right: return new Rectangle(rect.Right - BandWidth, rect.Top + BandWidth, BandWidth, rect.Height - 2 * BandWidth);
                default: return new Rectangle(rect.Left + BandWidth, rect.Bottom - BandWidth, rect.Width - 2 * BandWidth, BandWidth);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (DockArea side in new DockArea[] { DockArea.Left, DockArea.Top, DockArea.Right, DockArea.Bottom })
            {
                if ((m_visibleAnchors & ToAnchor(side)) == 0)
                    continue;
                Rectangle band = GetBand(side);
                bool vertical = side == DockArea.Left || side == DockArea.Right;
                int cells = Math.Max(m_partitions, 1);
                for (int i = 0; i < cells; i++)
                {
                    Rectangle cell = vertical
                        ? new Rectangle(band.X, band.Y + i * band.Height / cells, band.Width, band.Height / cells)
                        : new Rectangle(band.X + i * band.Width / cells, band.Y, band.Width / cells, band.Height);
                    cell.Inflate(-1, -1);
                    e.Graphics.FillRectangle(side == m_currentAnchor && Enabled ? SystemBrushes.Highlight : SystemBrushes.ControlDark, cell);
                }
            }
            if (m_icon != null)
            {
                Rectangle rect = ClientRectangle;
                e.Graphics.DrawImage(m_icon, rect.Left + (rect.Width - m_icon.Width) / 2, rect.Top + (rect.Height - m_icon.Height) / 2, m_icon.Width, m_icon.Height);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            foreach (DockArea side in new DockArea[] { DockArea.Left, DockArea.Top, DockArea.Right, DockArea.Bottom })
            {
                if ((m_visibleAnchors & ToAnchor(side)) != 0 && GetBand(side).Contains(e.Location))
                {
                    CurrentAnchor = side;
                    if (SelectionChanged != null)
                        SelectionChanged(this, EventArgs.Empty);
                    return;
                }
            }
        }
    }
}
