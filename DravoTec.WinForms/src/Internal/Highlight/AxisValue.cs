using System.Security.Permissions;
using System.Security;

namespace DravoTec.WinForms.Internal.Highlight {
    /// <summary>
    /// Associates a double value with an axis, for highlighting axis values.
    /// </summary>
    public sealed class AxisValue {
        /// <summary>
        /// The value stays 0 when the single-argument constructor is used.
        /// </summary>
        Axis axis;
        double value;

        /// <summary>
        /// Constructs a new AxisValue.
        /// </summary>
        /// <param name="axis">The Axis.</param>
        /// <param name="value">The value in axis coordinates.</param>
        public AxisValue(Axis axis, double value) {
            this.axis = axis;
            this.value = value;
            }

        /// <summary>
        /// Constructs a new AxisValue.
        /// </summary>
        /// <param name="axis">The Axis.</param>
        public AxisValue(Axis axis) {
            this.axis = axis;
            }

        /// <summary>
        /// Gets or sets the axis.
        /// </summary>
        public Axis Axis {
            get {
                return this.axis;
                }
            set {
                this.axis = value;
                }
            }

        /// <summary>
        /// Gets or sets the double value in axis coordinates.
        /// </summary>
        public double Value {
            get {
                return this.value;
                }
            set {
                this.value = value;
                }
            }
        }
}
