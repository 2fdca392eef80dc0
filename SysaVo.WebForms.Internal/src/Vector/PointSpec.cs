/*
 * Turns a pair of Unit offsets into a point. Percentage offsets are scaled by the reference width
 * or height, and every other unit type uses its raw value.
 */
using System.Drawing;

namespace SysaVo.WebForms.Internal.Vector
{
    internal struct PointSpec
    {
        public Unit offsetX;
        public Unit offsetY;

        /// <summary>
        /// Adds the rectangle's origin after scaling. For example, 50% with X = 10 and Width = 200
        /// gives 50*200/100 + 10 = 110.
        /// </summary>
        public PointF ResolvePoint(RectangleF contextRect)
        {
            float x = offsetX.Value;
            if(offsetX.UnitType == UnitType.Percentage)
            {
                x = x*contextRect.Width/100;
            } //	End if

            x += contextRect.X;

            float y = offsetY.Value;
            if(offsetY.UnitType == UnitType.Percentage)
            {
                y = y*contextRect.Height/100;
            } //	End if

            y += contextRect.Y;

            return new PointF(x, y);
        } //	ResolvePoint

        /// <summary>
        /// Scales the same way against a bare size but adds no origin, so the point stays relative
        /// to (0,0).
        /// </summary>
        public PointF ResolvePoint(SizeF size)
        {
            float y = offsetY.Value;
            
            float x = offsetX.Value;
            if(offsetX.UnitType == UnitType.Percentage)
            {
                x = x*size.Width/100;
            } //	End if

            if(offsetY.UnitType == UnitType.Percentage)
            {
                y = y*size.Height/100;
            } //	End if

            return new PointF(x, y);
        } //	ResolvePoint

    } //	End of struct
    
} //	End of namespace SysaVo.WebForms.Internal.Vector
