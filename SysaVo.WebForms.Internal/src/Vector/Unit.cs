using System;
using System.Xml.Serialization;

namespace SysaVo.WebForms.Internal.Vector
{
    /// <summary>
    /// Describes length units, specified by <see cref="UnitType"/>. 
    /// </summary>
    public struct Unit
    {
        /// <summary>
        /// A default Unit is zero pixels, since Pixel is the type assigned when no suffix matches.
        /// </summary>
        float uValue;
        UnitType unitType;

        /// <summary>
        /// Initializes new instance of <see cref="Unit"/> structure.
        /// </summary>
        /// <param name="value">Unit value.</param>
        /// <param name="unitType">Unit type.</param>
        public Unit(float value, UnitType unitType)
        {
            uValue = value;
            this.unitType = unitType;
        } //	constructor

        /// <summary>
        /// Unit value, which is measured in units of <see cref="UnitType"/> type. 
        /// </summary>
        public float Value
        {
            get
            {
                return uValue;
            }
            set
            {
                uValue = value;
            }
        } //	Value

        /// <summary>
        /// Unit type. Can be <c>Pixel</c>, <c>Percentage</c>, <c>Star</c> or <c>Auto</c>.
        /// </summary>
        /// <seealso cref="UnitType"/>
        public UnitType UnitType
        {
            get
            {
                return unitType;
            }
            set
            {
                unitType = value;
            }
        } //	UnitType

        /// <summary>
        /// Parses <see cref="Unit"/> structure from string value.
        /// </summary>
        /// <param name="value">String representation of the unit.</param>
        /// <returns>Returns resulting instance of <see cref="Unit"/> structure.</returns>
        public static Unit Parse(string value)
        {
            UnitType resultType = UnitType.Pixel;

            // Only a trailing suffix is checked, and "Auto" must match case exactly; any other
            // text goes to ParseFloat unchanged.
            if(value.EndsWith("%"))
            {
                resultType = UnitType.Percentage;
                value = value.Substring(0, value.Length-1);
            } //	End if
            else if(value.EndsWith("*"))
            {
                resultType = UnitType.Star;
                value = value.Substring(0, value.Length-1);

                // A bare "*" means one star, so "*" and "1*" parse alike.
                if(value.Length == 0)
                {
                    value = "1";
                } //	End if
            } //	End if
            else if(value == "Auto")
            {
                resultType = UnitType.Auto;
                // Auto carries a value of 1 so it can be weighed like a single star.
                value = "1";
            } //	End if

            return new Unit(VectorUtils.ParseFloat(value), resultType);
        } //	Parse

        /// <summary>
        /// Converts <see cref="Unit" /> to a <see cref="string" /> that represents the value of the current <see cref="Unit" />.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents the value of the current <see cref="Unit" />.
        /// </returns>
        public override string ToString()
        {
            // The number is formatted with the current culture, so the text may not parse back
            // with the same decimal separator.
            string result = Value.ToString();

            if(unitType == UnitType.Pixel)
            {
                return result+"px";
            } //	End if

            if(unitType == UnitType.Percentage)
            {
                return result+"%";
            } //	End if

            // Every type other than Pixel, Percentage and Auto prints as stars.
            if(unitType != UnitType.Auto)
            {
                return result+"*";
            } //	End if

            return "Auto";
        } //	ToString

    } // class Unit

} //	End of namespace SysaVo.WebForms.Internal.Vector
