/*
 * Abstract base for vector shapes. Their properties come either from attribute strings
 * (ParseValue) or from ready objects (SetValue), and they are drawn through IGraphicsEx. Draw and
 * the outer GetPath wrap the subclass hooks Paint and GetPath(gx, ref target) in the same
 * sequence: optional translation relative to the parent target, PrePaint, render transform, clip,
 * the hook call, then restoring everything in reverse order. Draw also turns VectorBrush
 * descriptions into a brush, pen and opacity mask for each call and disposes the ones it created.
 * m_flags holds the visibility, own-pen and paint-always bits, and Measure and Bounds resolve
 * m_size against the space available.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.ComponentModel.Design.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SysaVo.WebForms.Internal.Vector
{
    public abstract class Shape : XamlObject
    {
        /// <summary>
        /// When false, PrePaint installs a new FixedStyleObject as gx.CurrentObject and PostPaint
        /// releases it; when true both steps are skipped.
        /// </summary>
        bool m_hasBindings;
        public bool HasBindings
        {
            get { return m_hasBindings; }
            set { m_hasBindings = value; }
        }

        #region Fields and members
        /// <summary>
        /// Clip path in local coordinates. When a render transform applies, a clone is transformed,
        /// so the stored path is never modified; Dispose(true) disposes it.
        /// </summary>
        protected GraphicsPath m_clip;
        /// <summary>
        /// Relative origin of the render transform, defaulting to (0.5, 0.5). Draw and GetPath
        /// subtract 0.5 from each axis before calling Transform.GetMatrix, so the default passes
        /// (0, 0) and an origin of (0, 0) passes (-0.5, -0.5).
        /// </summary>
        protected PointF m_renderTransformOrigin;
        /// <summary>
        /// m_brush and m_pen hold ready GDI+ objects given through SetValue. m_drawBrush and
        /// m_drawPen hold VectorBrush descriptions that Draw turns into objects on each call, and
        /// when set they replace the ready ones for that call.
        /// </summary>
        protected Brush m_brush;
        public VectorBrush m_drawBrush;
        protected Pen m_pen;
        public VectorBrush m_drawPen;
        protected string m_name;
        /// <summary>
        /// Last target rectangle passed to Draw or the outer GetPath, exposed through
        /// BoundsArrange.
        /// </summary>
        protected RectangleF m_arrrange;
        /// <summary>
        /// Created by the first stroke attribute that is parsed; null means no miter, cap or join
        /// settings.
        /// </summary>
        StrokeAttributes m_strokeAttr;

        internal Flags m_flags;
        [System.Flags]
        public enum Flags
        {
            None                     = 0x00,
            /// <summary>
            /// When set, Draw and GetPath translate gx by the offset of target from parentTarget.
            /// </summary>
            NeedsTransform           = 0x02,
            /// <summary>
            /// Set when Draw built m_pen itself, which lets DisposePen dispose it; cleared when
            /// SetValue receives a Pen from outside.
            /// </summary>
            OwnPen                   = 0x10,
            Visible                  = 0x20,
            /// <summary>
            /// Makes Draw call Paint even when there is neither a brush nor a pen.
            /// </summary>
            PaintAlways              = 0x40,
            Open                     = 0x80
        }

        /// <summary>
        /// Multiplied by the opacity passed to Draw; starts at 1.
        /// </summary>
        protected float m_alpha;
        internal PointSpec m_location = new PointSpec();
        internal SizeSpec m_size;
        internal Transform m_matrixOperations;

        internal System.Drawing.Drawing2D.DashStyle m_dashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

        internal object m_parentData;
        internal RectangleF m_margins;
        internal float m_strokeThickness;

        BitmapEffect m_effect;
        VectorBrush m_opacityMask;
        HorizontalAlignment m_horizontalAlignment;
        VerticalAlignment m_verticalAlignment;
        #endregion

        /// <summary>
        /// Visible is always added to the given flags. The size defaults to 100% by 100%, and
        /// margins start empty.
        /// </summary>
        protected Shape(Flags flags)
        {
            m_alpha = 1.0f;
            m_flags = flags | Flags.Visible;
            m_size.width.Value = 100;
            m_size.width.UnitType = UnitType.Percentage;
            m_size.height.Value = 100;
            m_size.height.UnitType = UnitType.Percentage;
            m_margins = RectangleF.Empty;
            m_strokeThickness = 0;
            
            m_renderTransformOrigin = new PointF(0.5f, 0.5f);
        }

        #region Parsing
        /// <summary>
        /// Maps each attribute name, in both its long and short form, to a field parsed from the
        /// string. Returns false for unknown names, leaving the attribute to the caller. Enum
        /// values go through Enum.Parse, which throws on a name that does not match.
        /// </summary>
        public override bool ParseValue(string name, string value)
        {
            switch (name)
            {
                case "RenderTransformOrigin":
                case "rTO":
                    m_renderTransformOrigin = VectorUtils.ParsePointF(value);
                    break;

                    #region Basic properties
                case "N":
                case "x:Name":
                    m_name = value;
                    break;
                case "A":
                case "Opacity":
                    m_alpha = VectorUtils.ParseFloat(value);
                    break;
                case "W":
                case "Width":
                    m_size.width = Unit.Parse(value);
                    break;
                case "MaxWidth":
                    m_size.maxWidth = VectorUtils.ParseFloat(value);
                    break;
                case "MinWidth":
                    m_size.minWidth = VectorUtils.ParseFloat(value);
                    break;
                case "H":
                case "Height":
                    m_size.height = Unit.Parse(value);
                    break;
                case "MaxHeight":
                    m_size.maxHeight = VectorUtils.ParseFloat(value);
                    break;
                case "MinHeight":
                    m_size.minHeight = VectorUtils.ParseFloat(value);
                    break;
                case "M":
                case "Margin":
                    m_margins = VectorUtils.ParseRectangleF(value);
                    break;
                case "F":
                case "Fill":
                    // Disposing with true clears both m_drawBrush and m_brush, so the new solid
                    // colour becomes the only fill.
                    DisposeBrush(true);
                    m_drawBrush = new SolidColorBrush(VectorUtils.ParseColor(value));
                    break;
                case "S":
                case "Stroke":
                    // Disposing with true clears m_drawPen, and disposes m_pen only when the
                    // OwnPen flag marks it as built here.
                    DisposePen(true);
                    m_drawPen = new SolidColorBrush(VectorUtils.ParseColor(value));
                    break;

                case "ST":
                case "StrokeThickness":
                    m_strokeThickness = VectorUtils.ParseFloat(value);
                    break;

                case "StrokeMiterLimit":
                    // Every stroke attribute case creates the shared StrokeAttributes object on
                    // first use and sets just its own member.
                    if (m_strokeAttr == null) m_strokeAttr = new StrokeAttributes();
                    m_strokeAttr.MiterLimit = VectorUtils.ParseFloat(value);
                    break;

                case "HA":
                case "HorizontalAlignment":
                    m_horizontalAlignment = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), value);
                    break;

                case "VA":
                case "VerticalAlignment":
                    m_verticalAlignment = (VerticalAlignment)Enum.Parse(typeof(VerticalAlignment), value);
                    break;

                case "SSC":
                case "StrokeStartLineCap":
                    if (m_strokeAttr == null) m_strokeAttr = new StrokeAttributes();
                    m_strokeAttr.StartLineCap = (PenLineCap)Enum.Parse(typeof(PenLineCap), value);
                    break;

                case "SEC":
                case "StrokeEndLineCap":
                    if (m_strokeAttr == null) m_strokeAttr = new StrokeAttributes();
                    m_strokeAttr.EndLineCap = (PenLineCap)Enum.Parse(typeof(PenLineCap), value);
                    break;

                case "SJ":
                case "StrokeLineJoin":
                    if (m_strokeAttr == null) m_strokeAttr = new StrokeAttributes();
                    m_strokeAttr.LineJoin = (PenLineJoin)Enum.Parse(typeof(PenLineJoin), value);
                    break;

                case "DS":
                case "DashStyle":
                    m_dashStyle = (System.Drawing.Drawing2D.DashStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle), value);
                    break;
                #endregion

                default:
                    return false;
            }
            return true;
        }
        #endregion

        #region Setting Object Model
        /// <summary>
        /// Object-model counterpart of ParseValue. Values are cast directly, so a value of the
        /// wrong type throws InvalidCastException, and unknown names return false.
        /// </summary>
        public override bool SetValue(string name, object value)
        {
            Brush brush;
            Pen pen;

            switch (name)
            {
                case "c":
                case "Clip":
                    m_clip = (GraphicsPath)value;
                    break;
                case "RenderTransform":
                case "rT":
                    m_matrixOperations = (Transform)value;
                    break;
                case "RenderTransformOrigin":
                case "rTO":
                    m_renderTransformOrigin = (PointF)value;
                    break;
                case "A":
                case "Opacity":
                    m_alpha = (float)value;
                    break;
                case "W":
                case "Width":
                    // A Unit is taken as it is. Any other value is converted with Convert.ToSingle
                    // and treated as pixels, so 40 becomes 40px.
                    if (value is Unit)
                        m_size.width = (Unit)value;
                    else
                    {
                        m_size.width.Value = Convert.ToSingle(value);
                        m_size.width.UnitType = UnitType.Pixel;
                    }
                    break;
                case "H":
                case "Height":
                    if (value is Unit)
                        m_size.height = (Unit)value;
                    else
                    {
                        m_size.height.Value = Convert.ToSingle(value);
                        m_size.height.UnitType = UnitType.Pixel;
                    }
                    break;
                case "M":
                case "Margin":
                    // Accepts either a RectangleF or any value whose ToString form ParseRectangleF
                    // can read.
                    if (value is RectangleF)
                        m_margins = (RectangleF)value;
                    else
                        m_margins = VectorUtils.ParseRectangleF(value.ToString());
                    break;
                case "F":
                case "Fill":
                    DisposeBrush(true);
                    // A GDI+ Brush goes to m_brush; anything else must be a VectorBrush and goes
                    // to m_drawBrush. DisposeBrush(true) cleared both beforehand, so only one of
                    // them is set afterwards.
                    if ((brush = value as Brush) != null)
                        m_brush = brush;
                    else
                        m_drawBrush = (VectorBrush)value;
                    break;
                case "S":
                case "Stroke":
                    DisposePen(true);
                    if ((pen = value as Pen) != null)
                    {
                        m_pen = pen;
                        // A pen handed in from outside is not flagged as owned, so DisposePen will
                        // not dispose it.
                        m_flags &= ~Flags.OwnPen;
                    }
                    else
                        m_drawPen = (VectorBrush)value;
                    break;

                case "ST":
                case "StrokeThickness":
                    m_strokeThickness = (float)value;
                    break;

                case "BE":
                case "BitmapEffect":
                    m_effect = (BitmapEffect)value;
                    break;

                case "OM":
                case "OpacityMask":
                    m_opacityMask = (VectorBrush)value;
                    break;
                case "HA":
                case "HorizontalAlignment":
                    m_horizontalAlignment = (HorizontalAlignment)value;
                    break;

                case "VA":
                case "VerticalAlignment":
                    m_verticalAlignment = (VerticalAlignment)value;
                    break;

                case "V":
                case "Visible":
                    // Goes through the Visible property, which only toggles the Visible bit in
                    // m_flags.
                    Visible = (Boolean)value;
                    break;

                case "DS":
                case "DashStyle":
                    m_dashStyle = (System.Drawing.Drawing2D.DashStyle)value;
                    break;
                default:
                    return false;
            }

            return true;
        }
        #endregion

        #region Members
        /// <summary>
        /// Returns only m_brush, so the result is null when the fill comes from a VectorBrush.
        /// </summary>
        public System.Drawing.Brush Fill
        {
            get { return m_brush; }
        }
        public HorizontalAlignment HorizontalAlignment
        {
            get { return m_horizontalAlignment; }
        }
        public VerticalAlignment VerticalAlignment
        {
            get { return m_verticalAlignment; }
        }

        #region Placement properties
        public Unit Width
        {
            get { return m_size.width; }
        }
        public Unit Height
        {
            get { return m_size.height; }
        }
        public RectangleF Margin
        {
            get { return m_margins; }
        }
        #endregion
        #endregion

        #region Work
        /// <summary>
        /// Returns false for an invisible shape, and callers then skip painting and restoring
        /// altogether. When it returns true, PostPaint must follow to end the effect and release
        /// the current object. The effect is started under the name of its runtime type.
        /// </summary>
        protected bool PrePaint(IGraphicsEx gx)
        {
            if (!Visible)
                return false;

            if (m_effect != null)
                gx.StartEffect(m_effect.GetType().Name);

            if (!HasBindings)
            {
                gx.CurrentObject = new FixedStyleObject();
            }

            return true;
        }

        protected void PostPaint(IGraphicsEx gx)
        {
            if (m_effect != null)
                gx.EndEffect();

            if (!HasBindings)
                gx.ReleaseObject();
        }

        /// <summary>
        /// Same state handling as Draw, but collects the path from the inner GetPath instead of
        /// painting. With a null gx no state is touched, and the inner GetPath gets target
        /// directly.
        /// </summary>
        public virtual System.Drawing.Drawing2D.GraphicsPath GetPath(IGraphicsEx gx, ref RectangleF parentTarget, ref RectangleF target)
        {
            m_arrrange = target;
            GraphicsPath result = null;

            if (gx == null)
                return GetPath(null, ref target);

            Matrix oldMatrix = null; bool matrixChanged = false;
            GraphicsRegion oldRegion = null;

            // Translates only when the flag is set and the two top-left corners differ. For
            // example, parent (10,10) and target (30,15) give a translation of (20,5), appended to
            // the current transform; the previous matrix is put back at the end.
            if ((m_flags & Flags.NeedsTransform) != 0 &&
                (parentTarget.Left != target.Left || parentTarget.Top != target.Top))
            {
                oldMatrix = gx.Transform;
                matrixChanged = true;

                gx.TranslateTransform(target.Left - parentTarget.Left, target.Top - parentTarget.Top, MatrixOrder.Append);
            }

            if (PrePaint(gx))
            {
                Matrix gxMatrix = null;
                // A null matrix means there is no render transform, and gx.Transform is left
                // untouched.
                Matrix matrix = Transform.GetMatrix(m_matrixOperations, target, new PointF(m_renderTransformOrigin.X - 0.5f, m_renderTransformOrigin.Y - 0.5f));

                if (matrix != null)
                {
                    gxMatrix = gx.Transform;
                    // Appending the current gx transform means the shape's own transform is
                    // applied first and the outer transform after it; gxMatrix keeps the old value
                    // for restoring.
                    matrix.Multiply(gxMatrix, MatrixOrder.Append);
                    gx.Transform = matrix;
                }

                if (m_clip != null)
                {
                    GraphicsPath path = m_clip;
                    if (matrix != null)
                    {
                        // Cloning keeps m_clip unchanged; the clone is disposed as soon as the
                        // region has been created from it.
                        path = (GraphicsPath)path.Clone();
                        path.Transform(matrix);
                    }

                    oldRegion = gx.Clip;
                    gx.Clip = gx.CreateRegion(path);

                    if (path != m_clip)
                        path.Dispose();
                }

                // The inner GetPath may replace gx.CurrentObject, so the value seen before the
                // call is put back afterwards when it was not null and has changed.
                object currentObject = gx.CurrentObject;
                result = GetPath(gx, ref target);
                if (currentObject != null && gx.CurrentObject != currentObject)
                    gx.CurrentObject = currentObject;

                // Restores in reverse order: the transform first, then PostPaint, then the clip
                // region.
                if (matrix != null)
                    gx.Transform = gxMatrix;

                PostPaint(gx);

                if (m_clip != null)
                {
                    // The region created above is disposed before the previous clip, which may be
                    // null, is reinstated.
                    gx.Clip.Dispose();
                    gx.Clip = oldRegion;
                }
            }

            if (matrixChanged)
                gx.Transform = oldMatrix;

            return result;
        }

        /// <summary>
        /// Builds the brush, opacity mask and pen for this call with alpha applied, calls Paint,
        /// then restores the gx state and disposes what was created. With a null gx, Paint gets
        /// null for the graphics, brush and pen.
        /// </summary>
        public virtual void Draw(IGraphicsEx gx, ref RectangleF parentTarget, ref RectangleF target, float opacity, ShapePaintInfo paintInfo)
        {
            m_arrrange = target;

            if (gx == null)
            {
                Paint(null, ref target, null, null, paintInfo);
                return;
            }

            Matrix oldMatrix = null; bool matrixChanged = false;
            GraphicsRegion oldRegion = null;

            #region Apply state
            if ((m_flags & Flags.NeedsTransform) != 0 &&
                (parentTarget.Left != target.Left || parentTarget.Top != target.Top))
            {
                oldMatrix = gx.Transform;
                matrixChanged = true;

                gx.TranslateTransform(target.Left - parentTarget.Left, target.Top - parentTarget.Top, MatrixOrder.Append);
            }
            #endregion

            if (PrePaint(gx))
            {
                bool dispBrush = false, dispPen = false, dispPenBrush = false;
                bool hasOpacityMask = false, dispOpacityMask = false;
                Brush brush = m_brush;
                Brush penBrush = null;
                Brush opacityMask = null;
                Pen pen = m_pen;
                // For example, m_alpha 0.5 and opacity 0.8 give 0.4, which is passed to every
                // CreateObject call.
                float appliedAlpha = m_alpha * opacity;

                if (m_drawBrush != null)
                {
                    bool ownBrush = false;
                    // A fill uses thickness -1 and no stroke attributes. dispBrush reports whether
                    // the created brush belongs to this call and must be disposed after painting.
                    brush = (Brush)m_drawBrush.CreateObject(gx, this, appliedAlpha, ref target,
                        -1.0f, null, ref ownBrush, ref dispBrush);
                }

                if (m_opacityMask != null)
                {
                    bool ownMask = false;
                    opacityMask = (Brush)m_opacityMask.CreateObject(gx, this, appliedAlpha, ref target,
                        -1.0f, null, ref ownMask, ref dispOpacityMask);

                    // The mask is used only when it was created and the target has a positive
                    // area. Its bounds are truncated to integers, so (10.7, 3.2, 50.9, 20.5)
                    // becomes (10, 3, 50, 20).
                    hasOpacityMask = opacityMask != null && target.Width > 0 && target.Height > 0;
                    if (hasOpacityMask)
                    {
                        GraphicsEx.OpacityMaskInfo oMask = new GraphicsEx.OpacityMaskInfo();
                        oMask.Brush = opacityMask;
                        oMask.Bounds = new Rectangle((int)target.X, (int)target.Y, (int)target.Width, (int)target.Height);
                        gx.ChangeItem(GraphicsItem.OpacityMask, oMask);
                    }
                }

                bool penOwnsBrush = false;
                if (m_drawPen != null)
                {
                    // A pen from a VectorBrush uses m_strokeThickness and m_strokeAttr.
                    // penOwnsBrush reports whether the pen's brush has to be released after
                    // painting.
                    pen = (System.Drawing.Pen)m_drawPen.CreateObject(gx, this, appliedAlpha, ref target,
                        m_strokeThickness, m_strokeAttr, ref penOwnsBrush, ref dispPen);
                }
                else if ((m_strokeAttr != null && VectorUtils.ShouldApplyStrokeAttributes(m_strokeAttr, m_pen)) ||
                    (m_pen != null && m_strokeThickness != m_pen.Width && m_strokeThickness > 0))
                {
                    m_pen = new Pen(m_pen.Brush, m_strokeThickness);

                    if (m_strokeAttr != null)
                        VectorUtils.ApplyStrokeAttributes(m_pen, m_strokeAttr);

                    pen = m_pen;
                    m_flags |= Flags.OwnPen;
                }
                else
                {
                    m_flags &= ~Flags.OwnPen;
                }

                if (pen != null)
                {
                    // The parsed dash style is applied to whichever pen is used, including a pen
                    // handed in through SetValue; it is written only when it differs.
                    if (pen.DashStyle != m_dashStyle)
                        pen.DashStyle = m_dashStyle;
                }

                Matrix gxMatrix = null;
                Matrix matrix = Transform.GetMatrix(m_matrixOperations, target, new PointF(m_renderTransformOrigin.X - 0.5f, m_renderTransformOrigin.Y - 0.5f));

                if (matrix != null)
                {
                    gxMatrix = gx.Transform;
                    matrix.Multiply(gxMatrix, MatrixOrder.Append);
                    gx.Transform = matrix;
                }

                if (m_clip != null)
                {
                    GraphicsPath path = m_clip;
                    if (matrix != null)
                    {
                        path = (GraphicsPath)path.Clone();
                        path.Transform(matrix);
                    }

                    oldRegion = gx.Clip;
                    gx.Clip = gx.CreateRegion(path);

                    if (path != m_clip)
                        path.Dispose();
                }

                #region Paint
                // Paint runs only when there is something to fill or stroke, unless PaintAlways is
                // set.
                if (brush != null || pen != null || (m_flags & Flags.PaintAlways) != 0)
                    Paint(gx, ref target, brush, pen, paintInfo);
                #endregion

                #region Restore
                if (matrix != null)
                    gx.Transform = gxMatrix;

                // Only brushes that CreateObject marked for disposal are disposed; m_brush is left
                // alone.
                if (brush != null && dispBrush)
                    brush.Dispose();

                if (hasOpacityMask)
                {
                    if (dispOpacityMask)
                        opacityMask.Dispose();
                    gx.ChangeItem(GraphicsItem.OpacityMask, null);
                }

                if (pen != null)
                {
                    // The pen's brush is read before the pen is disposed and is disposed after it,
                    // and BrushForPen is cleared on gx in between.
                    if (penOwnsBrush)
                    {
                        dispPenBrush = true;
                        penBrush = pen.Brush;
                        gx.ChangeItem(GraphicsItem.BrushForPen, null);
                    }

                    if (dispPen)
                        pen.Dispose();

                    if (dispPenBrush)
                        penBrush.Dispose();
                }

                PostPaint(gx);

                if (m_clip != null)
                {
                    gx.Clip.Dispose();
                    gx.Clip = oldRegion;
                }
                #endregion
            }

            // The parent-relative translation was applied first, so it is undone last.
            if (matrixChanged)
                gx.Transform = oldMatrix;
        }

        /// <summary>
        /// Places the size resolved against target at target's top-left corner; margins are not
        /// included.
        /// </summary>
        public virtual RectangleF Bounds(ref RectangleF target)
        {
            SizeF s = m_size.Resolve(target);
            return new RectangleF(target.Location, s);
        }

        /// <summary>
        /// Drawing hook for subclasses; the base draws nothing. g can be null, and brush and pen
        /// may both be null when PaintAlways is set.
        /// </summary>
        public virtual void Paint(IGraphicsEx g, ref RectangleF target, Brush brush, Pen pen, ShapePaintInfo paintInfo)
        {
        }
        /// <summary>
        /// Path hook for subclasses; the base has no geometry and returns null.
        /// </summary>
        public virtual System.Drawing.Drawing2D.GraphicsPath GetPath(IGraphicsEx g, ref RectangleF target)
        {
            return null;
        }

        /// <summary>
        /// Resolves the size against a rectangle at the origin with the available size, then adds
        /// Left plus Width of the margins horizontally and Top plus Height vertically. For example,
        /// a resolved 100x50 with X=5, Width=5, Y=2, Height=2 gives 110x54.
        /// </summary>
        public virtual System.Drawing.SizeF Measure(IGraphicsEx gx, System.Drawing.SizeF target)
        {
            SizeF ret = m_size.Resolve(new RectangleF(0, 0, target.Width, target.Height));

            ret.Width += m_margins.Left + m_margins.Width;
            ret.Height += m_margins.Top + m_margins.Height;

            return ret;
        }
        #endregion

        #region Find Methods
        public override System.Drawing.RectangleF BoundsArrange
        {
            get { return m_arrrange; }
        }

        /// <summary>
        /// Matches only this shape's own name and returns null on any other name.
        /// </summary>
        public virtual object FindChild(string name)
        {
            return m_name == name ? this : null;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// The VectorBrush is disposed in both cases, but references are cleared only when
        /// disposing is true; m_brush is dropped without being disposed.
        /// </summary>
        public void DisposeBrush(bool disposing)
        {
            if (m_drawBrush != null)
            {
                m_drawBrush.Dispose();
                if (disposing)
                    m_drawBrush = null;
            }

            if (disposing)
            {
                m_brush = null;
            }
        }

        /// <summary>
        /// m_pen is disposed and cleared only when it is flagged as owned; a pen handed in from
        /// outside keeps its reference.
        /// </summary>
        void DisposePen(bool disposing)
        {
            if (m_drawPen != null)
            {
                m_drawPen.Dispose();
                if (disposing)
                    m_drawPen = null;
            }

            if (disposing)
            {
                if (m_pen != null && (m_flags & Flags.OwnPen) != 0)
                {
                    m_pen.Dispose();
                    m_pen = null;
                }
            }
        }

        /// <summary>
        /// Releases the brush, then the pen, and with disposing true also the clip path.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            this.DisposeBrush(disposing);
            this.DisposePen(disposing);

            if (disposing && m_clip != null)
            {
                m_clip.Dispose();
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Reads and writes only the Visible bit of m_flags; PrePaint checks it before any drawing.
        /// </summary>
        public bool Visible
        {
            get { return (m_flags & Flags.Visible) != 0 ? true : false; }
            set {
                if (value)
                    m_flags |= Flags.Visible;
                else
                    m_flags &= ~Flags.Visible; 
            }
        }
        #endregion
    }
}
