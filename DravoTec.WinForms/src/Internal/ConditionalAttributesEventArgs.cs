using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Raised for each point a condition matched while the conditional attributes are
    /// recalculated. The handler may replace the attributes, or set null to leave the point as
    /// it is.
    /// </summary>
    public class ConditionalAttributesEventArgs : EventArgs
    {
        private int series;
        private int point;
        private ConditionalAttributes attributes;

        public ConditionalAttributesEventArgs(int series, int point, ConditionalAttributes attributes)
        {
            this.series = series;
            this.point = point;
            this.attributes = attributes;
        }

        public int Series
        {
            get { return series; }
        }

        public int Point
        {
            get { return point; }
        }

        public ConditionalAttributes Attributes
        {
            get { return attributes; }
            set { attributes = value; }
        }
    }
}
