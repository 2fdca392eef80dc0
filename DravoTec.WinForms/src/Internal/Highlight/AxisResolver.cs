/*
 * Highlights one chosen axis. GetState lights that exact axis instance and dims other axes whose
 * IsY result matches the chosen one's. Other axes stay normal, and so does every item type other
 * than Axis. CanHighlight accepts only Axis items and writes the chosen axis into the AxisValue it
 * receives, and GetHighlightingEventArgs reports that same axis.
 */
#define DEBUG

using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Security;
using System.Security.Permissions;

namespace DravoTec.WinForms.Internal.Highlight
{
    /// <summary>
    /// Resolves an axis by taking in acccount the axis that where passed in the constructor. Use
    /// this axis resolve for handling highlighting of an axis.
    /// </summary>
    public class AxisResolver : IHighlightResolver {
        /// <summary>
        /// The axis to highlight; equality between resolvers rests on this reference.
        /// </summary>
        Axis axis;
        
        /// <summary>
        /// Constructs a new AxisResolver object.
        /// </summary>
        /// <param name="axis">The axis to resolve the value at.</param>
        public AxisResolver(Axis axis) {
            this.axis = axis;
            }

        public override bool Equals(object obj) {
            AxisResolver x = obj as AxisResolver;
            if (x == null)
                return false;
            // Two resolvers are equal only when they hold the very same axis object, not merely
            // equal-looking axes.
            return Object.ReferenceEquals(axis, x.axis);
            }

        public override int GetHashCode() {
            return base.GetHashCode();
            }

        #region IHighlightResolver Members
        HighlightState IHighlightResolver.GetState(HighlightType highType, object item) {
            Axis a;
            switch (highType) {
                case HighlightType.Axis: {
                    // For Axis requests the item must be an AxisValue; any other type throws
                    // InvalidCastException here.
                    a = ((AxisValue)item).Axis;
                    return Object.ReferenceEquals(a, axis)
                        ? HighlightState.Highlighted
                        : (a.IsY() == axis.IsY())
                            ? HighlightState.Dimmed
                            : HighlightState.Normal;                    
                }
                default: {
                    return HighlightState.Normal;
                }
            }
        }
        
        Highlightable IHighlightResolver.CanHighlight(HighlightType highType, object item) {
            if (highType == HighlightType.Axis) {
                AxisValue av = (AxisValue)item;
                // Overwrites the caller's AxisValue with this resolver's axis so the caller learns
                // which axis is targeted.
                av.Axis = axis;
            return Highlightable.Yes;
            }
            return Highlightable.No;
        }

        bool IHighlightResolver.OnKey(bool down, KeyEventArgs e) {
            return false;
        }

        HighlightingEventArgs IHighlightResolver.GetHighlightingEventArgs() {
            return new HighlightingEventArgs(axis);
        }
        #endregion
    }
}
