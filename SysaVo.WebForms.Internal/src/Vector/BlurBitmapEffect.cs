/*
 * Describes a Gaussian blur effect that is filled from named XAML properties and then read back,
 * one slot at a time, as the parts of an SVG feGaussianBlur filter element. ParseValue stores the
 * radius, offsets, merge flag and source in private fields. EffectString reads those fields back
 * according to an integer selector, and for the radius a flag chooses between the attribute name
 * and its value. The base effect returns an empty string for every selector.
 */
using System.Globalization;
using SysaVo.WebForms.Internal;

namespace SysaVo.WebForms.Internal.Vector
{
    internal class BitmapEffect:XamlObject
    {
        protected virtual string EffectString(bool returnName,int param)
        {
            return "";
        }
    }

    /// <summary>
    /// BlurEffect
    /// </summary>
    internal sealed class BlurBitmapEffect : BitmapEffect
    {
        #region InnerField

        private double m_radius;
        private double m_offsetX;
        private double m_offsetY;
        private bool m_merge;
        private string m_source;

        #endregion

        /// <summary>
        /// Selector 0 gives the element name and 1 gives the stdDeviation attribute. Negative
        /// selectors give the offset, merge and source values. Only selector 1 looks at returnName.
        /// </summary>
        protected override string EffectString(bool returnName,int param)
        {
            switch (param)
            {
                case 0:
                    return "feGaussianBlur";
                case 1:
                    if (returnName) return "stdDeviation";
                    // ToString uses the invariant culture, so the decimal separator does not depend
                    // on the thread culture.
                    return m_radius.ToString(CultureInfo.InvariantCulture);
                case -1:
                    // OffsetX=2 and OffsetY=0 give "2,0". Null is returned only when both offsets
                    // are zero.
                    if (m_offsetX == 0.0 && m_offsetY == 0.0) return null;
                    return m_offsetX.ToString(CultureInfo.InvariantCulture) + "," + m_offsetY.ToString(CultureInfo.InvariantCulture);
                case -2:
                    // The empty string and null are distinct results, so callers can tell a set
                    // merge flag from an unset one.
                    if (m_merge) return "";
                    return null;
                case -3:
                    return m_source;
            }

            // Any selector not handled above, such as 2 or -4, yields null.
            return null;
        }

        #region Method X

        /// <summary>
        /// XamlProperty
        /// </summary>
        /// <param name="name">Name of the XAML property</param>
        /// <param name="value">Value of the XAML property</param>
        /// <returns>
        /// True if the property was handled, false if the name is not known
        /// </returns>
        public override bool ParseValue(string name, string value)
        {
            switch (name)
            {
                // "R" is a short alias that sets the same radius field as "Radius".
                case "R":
                case "Radius":
                    m_radius = VectorUtils.ParseDouble(value);
                    break;
                case "OffsetX":
                    m_offsetX = VectorUtils.ParseDouble(value);
                    break;
                case "OffsetY":
                    m_offsetY = VectorUtils.ParseDouble(value);
                    break;
                case "Merge":
                    // bool.Parse accepts "true" or "false" in any letter case and throws
                    // FormatException for other text.
                    m_merge = bool.Parse(value);
                    break;
                case "Source":
                    m_source = value;
                    break;
                // An unknown name leaves every field unchanged and reports false to the caller.
                default:
                    return false;
            }

            return true;
        }

        #endregion
    }
}
