using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

namespace SysaVo.WebForms.Internal.Vector
{
    /// <summary>
    /// Collection of <see cref="Transform"/> objects.
    /// </summary>
    internal class TransformGroup : Transform, IXamlObject
    {
        List<Transform> transforms;

        /// <summary>
        /// Initializes new instance of <see cref="TransformGroup"/> class.
        /// </summary>
        public TransformGroup()
        {
            transforms = new List<Transform>();
        }

        /// <summary>
        /// Provides custom transformation implementation.
        /// </summary>
        /// <param name="matrix">Matrix object.</param>
        /// <param name="bounds">Client area of the shape.</param>
        /// <param name="center">Center point.</param>
        public override void Apply(Matrix matrix, RectangleF bounds, PointF center)
        {	
            // Children are applied in the order they were added, all to the same matrix, bounds
            // and center; an empty group leaves the matrix unchanged.
            foreach (Transform transform in transforms)
            {
                transform.Apply(matrix, bounds, center);
            }
        }

        /// <summary>
        /// Adds new child element to this transform group.
        /// </summary>
        /// <param name="obj">Child element.</param>
        public void AddTransform(Transform obj)
        {
            transforms.Add(obj);
        }

        /// <summary>
        /// Called when child object is encountered while parsing the XAML.
        /// </summary>
        /// <param name="obj">Child XAML object.</param>
        /// <returns>Returns <c>true</c> if object was handled, <c>false</c> otherwise.</returns>
        public override bool AddChild(object obj)
        {
            // A child that is not a Transform makes the cast throw rather than return false.
            AddTransform((Transform)obj);
            return true;
        }

        /// <summary>
        /// Explicit implementation forwards to the override, so both call paths add the transform
        /// the same way.
        /// </summary>
        bool IXamlObject.AddChild(object obj)
        {
 	        return AddChild(obj);
        }
    }
}
