/*
 * Holds pen stroke settings: a miter limit plus line cap and join kinds from
 * System.Drawing.Drawing2D. The limit starts at -1.
 */
using System.Xml.Serialization;
using System.Drawing.Drawing2D;

namespace SysaVo.WebForms.Internal.Vector
{
    public class StrokeAttributes
    {
        public float MiterLimit;
        public PenLineCap StartLineCap;
        public PenLineCap EndLineCap;
        public PenLineJoin LineJoin;

        public StrokeAttributes()
        {
            MiterLimit = -1;
        }

    }
}
