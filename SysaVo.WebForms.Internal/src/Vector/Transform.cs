using System.Drawing;
using System.Drawing.Drawing2D;


namespace SysaVo.WebForms.Internal.Vector
{
    /// <summary>
    /// Abstract base class that implements a single transformation that can be used by shapes
    /// so that it applies to the output of the shape, before it is drawn. Transforms affect
    /// the width and height of a given shape by default.
    /// </summary>
    public abstract class Transform : XamlObject
    {
        /// <summary>
        /// Provides custom transformation implementation.
        /// </summary>
        /// <param name="matrix">Matrix object.</param>
        /// <param name="bounds">Client area of the shape.</param>
        /// <param name="center">Center point.</param>
        public abstract void Apply(Matrix matrix, RectangleF bounds, PointF center);

        /// <summary>
        /// Retrieves the correct <see cref="Matrix"/> object based on type of the <see cref="Transform"/> object.
        /// </summary>
        /// <param name="matrixOperations">Matrix operation.</param>
        /// <param name="bounds">Client area of the shape.</param>
        /// <param name="center">Center point.</param>
        /// <returns>Returns <see cref="Matrix"/> object.</returns>
        public static Matrix GetMatrix(Transform matrixOperations, RectangleF bounds, PointF center)
        {
            // A null transform gives a null matrix, not an identity one, so callers must check for
            // null.
            if(matrixOperations != null)
            {
                // Each call builds a new Matrix, which holds a GDI+ resource and is the caller's
                // to dispose.
                Matrix matrix = new Matrix();
                matrixOperations.Apply(matrix, bounds, center);
                return matrix;
            } //	End if

            return null;
        } //	GetMatrix

    } //	End of class Transform

} //	End of namespace SysaVo.WebForms.Internal.Vector
