using System;
using System.Drawing;
using System.Text;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// What percentage labels (pie, pyramid) need: the point labels, the number format and the
    /// size of the widest label.
    /// </summary>
    public struct PercLabelInfo
    {
        public StringBuilder m_sb;
        public string m_sFormat;
        public ILabelCollection m_pLabel;
        public int m_nLabelCount;
        public Size m_szSizeLabel;
    }
}
