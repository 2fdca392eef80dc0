using System;
using System.Drawing;

namespace SysaVo.WebForms.Internal.Vector
{
    /// <summary>
    /// Panel that displays only the children whose switch value matches the <c>Property</c> index.
    /// Children without a switch value are displayed while nothing else has been displayed.
    /// </summary>
    internal class PanelShape : ShapeContainer
    {
        //	Child property value index
        int m_propertyIndex;

        /// <summary>
        /// Initializes new instance of <see cref="PanelShape"/> shape.
        /// </summary>
        public PanelShape(): base()
        {
            // Minus one matches no switch value unless a child sets it, so without a Property only
            // children lacking a switch value are drawn.
            m_propertyIndex = -1;
        }

        /// <summary>
        /// Paints the child shapes selected by the property index.
        /// </summary>
        /// <param name="graphics">Wrapper around <see cref="Graphics"/> class instance.</param>
        /// <param name="clientRectangle">Total area allocated by parent shape.</param>
        /// <param name="phase">Drawing phase.</param>
        /// <param name="flag">Painting option passed by the container.</param>
        /// <param name="paint_info">Specifies drawing information and/ pr contextual data for a data template being displayed.</param>
        public override void PaintChildren(IGraphicsEx graphics, RectangleF clientRectangle, float phase, bool flag, ShapePaintInfo paint_info)
        {
            // Stays true until any child is drawn; children without a switch value are only drawn
            // before that.
            bool _empty = true;

            foreach(Shape shape in children)
            {
                int _index;

                // Check if child shape has switch set
                if(shape.m_parentData != null)
                {
                    _index = (int)shape.m_parentData;
                }
                else
                {
                    // Draw it only if nothing has been drawn yet
                    if(!_empty)
                    {
                        continue;
                    }

                    // A child lacking a switch value is treated as matching the current index.
                    _index = m_propertyIndex;
                }

                // Draw only the shape with the correct value
                if(_index == m_propertyIndex)
                {
                    // Each drawn child gets its own bounds within the panel area.
                    RectangleF bounds = shape.Bounds(ref clientRectangle);
                    shape.Draw(graphics, ref bounds, ref bounds, phase, paint_info);
                    _empty = false;
                }
            } //	End foreach

        } //	PaintChildren

        /// <summary>
        /// Called when property setter with constant string value encountered while parsing the XAML.
        /// </summary>
        /// <param name="property">Property name.</param>
        /// <param name="sourceElement">Value to set.</param>
        /// <returns>Returns <c>true</c> if object was handled, <c>false</c> otherwise.</returns>
        public override bool SetValue(string property, object sourceElement)
        {
            switch(property)
            {
                case "P":
                // Convert.ToInt32 throws on values that are not numeric.
                case "Property": m_propertyIndex = Convert.ToInt32(sourceElement); return true;
                default: return base.SetValue(property, sourceElement);
            } //	switch
        } //	SetValue

        /// <summary>
        /// Called when child shape was added to this shape.
        /// </summary>
        /// <param name="child">Child shape.</param>
        /// <param name="property">Property name.</param>
        /// <param name="value">Value to set.</param>
        /// <returns><c>true</c> to absorb object, otherwise <c>false</c>.</returns>
        public override bool HandleChildValue(object child, string property, object value)
        {
            string _property;

            // "Switch." and its short form "S." are stripped the same way, leaving the attached
            // property name.
            if(property.StartsWith("Switch."))
            {
                _property = property.Substring(7);
            }
            else if(property.StartsWith("S."))
            {
                _property = property.Substring(2);
            }
            else
                return base.HandleChildValue(child, property, value);

            switch(_property)
            {
                case "V":
                case "Value": ((Shape)child).m_parentData = Convert.ToInt32(value); return true;
                // Unknown switch properties are rejected instead of passed to the base handler.
                default: return false;
            } //	switch
        }

    } //	End of class PanelShape

} //	End of namespace SysaVo.WebForms.Internal.Vector
