/*
 * Resolves a width and height given as Units against a reference rectangle, and reports whether
 * both values are zero.
 */
using System;
using System.Drawing;

namespace SysaVo.WebForms.Internal.Vector
{
    internal struct SizeSpec
    {
        public Unit height;
        public Unit width;
        public float minHeight;
        public float minWidth;
        public float maxHeight;
        public float maxWidth;

        public SizeF Resolve(RectangleF contextRect)
        {
            float width = this.width.Value;

            if(this.width.UnitType == UnitType.Percentage)
            {
                width = width*contextRect.Width/100;

                // Zero means no cap, and the cap applies only to percentage widths. For example,
                // 50% of 400 with maxWidth 150 gives 150.
                if(maxWidth != 0)
                {
                    width = Math.Min(width, maxWidth);
                } //	End if
            } //	End if

            float height = this.height.Value;

            if(this.height.UnitType == UnitType.Percentage)
            {
                height = height*contextRect.Height/100;

                if(maxHeight != 0)
                {
                    height = Math.Min(height, maxHeight);
                } //	End if
            } //	End if

            return new SizeF(width, height);
        } //	Resolve

        /// <summary>
        /// Checks only the numeric values, so 0% by 0px also counts as empty. The min and max
        /// fields play no part here.
        /// </summary>
        public bool IsEmpty()
        {
            if((height.Value == 0) && (width.Value == 0))
            {
                return true;
            } //	End if

            return false;
        } //	IsEmpty
    }
}
