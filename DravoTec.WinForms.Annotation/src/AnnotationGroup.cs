/*
 * Groups annotation objects so they behave as one object. Members live in a SelectionList. Move,
 * resize, flip, rotate and set-bounds calls update the group's own geometry first and then pass
 * the same operation on to the members. Style attributes such as border, color and pattern are
 * read from and written to the member list rather than the group. Painting and hit testing are
 * handled through the members, and the group's bounds come either from RecalcBounds over all
 * members or from AddAnnotation growing the current bounds.
 */
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DravoTec.WinForms.Annotation
{
    /// <summary>
    /// Represents a group of annotation objects.
    /// </summary>
    public sealed class AnnotationGroup : AnnotationObject
    {
        /// <summary>
        /// Created with a null argument by the constructor, and replaced with the loaded list when
        /// the group is deserialized.
        /// </summary>
        internal SelectionList Members;

        /// <summary>
        /// Initializes a new instance of the AnnotationGroup class.
        /// </summary>
        public AnnotationGroup() => this.Members = new SelectionList(null);

        /// <summary>
        /// Initializes a new instance of the AnnotationGroup initialized with the given annotation objects list.
        /// </summary>
        public AnnotationGroup(AnnotationObject[] annotationObjects) : this()
        {
            // A null array throws here, because Length is read before any member is added.
            for (int i = 0; i < annotationObjects.Length; i++)
            {
                AnnotationObject member = annotationObjects[i];
                this.Members.Add(member);
            }
            // Bounds are computed once, after every member has been added.
            this.RecalcBounds();
        }

        /// <summary>
        /// Nothing is drawn for the group itself, because PaintObject draws the members instead.
        /// </summary>
        protected override void IntPaint(IGraphicsEx gx, bool hitTest, Rectangle r)
        {
        }

        internal override bool ResizeTo(Point multiplier, Point divisor)
        {
            // The non-short-circuit |= means every member is resized even after an earlier call
            // has already returned true.
            bool resized = base.ResizeTo(multiplier, divisor);
            foreach (AnnotationObject item in this.Members)
                resized |= item.ResizeTo(multiplier, divisor);
            return resized;
        }

        internal override void RestoreBounds()
        {
            base.RestoreBounds();
            foreach (AnnotationObject o in Members)
                o.RestoreBounds();
        }

        /// <summary>
        /// Adds the member and grows the group's base bounds to enclose it. For example, with
        /// bounds X 10, width 20 (right 30) and a member with left 5 and right 40, the width first
        /// becomes 25 with X 5, then 40 - 5 = 35.
        /// </summary>
        internal void AddAnnotation(AnnotationObject obj)
        {
            this.Members.Add(obj);
            Rectangle memberBounds = obj.Bounds;
            Rectangle bounds = this.BaseBounds;
            if (memberBounds.Left < bounds.Left)
            {
                // The width is widened before X moves because it depends on the old Left.
                bounds.Width += bounds.Left - memberBounds.Left;
                bounds.X = memberBounds.Left;
            }
            if (memberBounds.Right > bounds.Right)
            {
                bounds.Width = memberBounds.Right - bounds.Left;
            }
            if (memberBounds.Top < bounds.Top)
            {
                bounds.Height += bounds.Top - memberBounds.Top;
                bounds.Y = memberBounds.Top;
            }
            if (memberBounds.Bottom > bounds.Bottom)
            {
                bounds.Height = memberBounds.Bottom - bounds.Top;
            }
            // Display, reference and base bounds are all set to the same enlarged rectangle.
            this.DisplayBounds = this.ReferenceBounds = this.BaseBounds = bounds;
        }

        /// <summary>
        /// Indicates all annotation objects in the collection.
        /// </summary>
        public AnnotationListBase List => this.Members;

        public override Line Border
        {
            // The getter reads attribute index 0 through the member list, and the setter writes it
            // back through the same list.
            get => (Line) this.Members.GetAttribute(StdAttr.Border, 0);
            set => this.Members.SetAttribute(StdAttr.Border, 0, value);
        }

        public override Color Color
        {
            get => (Color) this.Members.GetAttribute(StdAttr.Color, 0);
            set => this.Members.SetAttribute(StdAttr.Color, 0, value);
        }

        public override HatchStyle Pattern
        {
            get => (HatchStyle) this.Members.GetAttribute(StdAttr.Pattern, 0);
            set => this.Members.SetAttribute(StdAttr.Pattern, 0, value);
        }

        public override Link Link
        {
            get
            {
                // Every read also pushes the group's own link into the member list.
                Link link1 = base.Link;
                this.Members.SetAttribute(StdAttr.Link, 0, link1);
                return link1;
            }
        }

        /// <summary>
        /// These attributes hide the property from the designer's property grid and from
        /// IntelliSense. The setter also hands the UI object on to the members.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override IUIObject ExternalUIObject
        {
            get => base.ExternalUIObject;
            set
            {
                base.ExternalUIObject = value;
                this.Members.SetUIObject(value);
            }
        }

        internal override object GetStandardAttribute(StdAttr attr, int index) => this.Members.GetAttribute(attr, index);
        internal override void SetStandardAttribute(StdAttr attr, int index, object value) => this.Members.SetAttribute(attr, index, value);

        /// <summary>
        /// A hidden group reports NoHit without testing its members. Otherwise the first member in
        /// list order whose result is above NoHit decides the result.
        /// </summary>
        internal override HitFlag HitTestPixels(Point cursor)
        {
            HitFlag hit;
            if (!this.IsVisible)
            {
                return HitFlag.NoHit;
            }
            foreach (AnnotationObject annotationObject in this.Members)
            {
                hit = annotationObject.HitTestPixels(cursor);
                if (hit > HitFlag.NoHit)
                {
                    return hit;
                }
            }
            return HitFlag.NoHit;
        }

        internal override void PaintObject(IGraphicsEx gx)
        {
            object currentObject = null;
            bool restoreCurrentObject = false;
            // The current object is swapped only when the group has a link or the owner collection
            // has an event. While members draw, gx.CurrentObject is the group, and the previous
            // value is put back afterward.
            if (this.LinkInstance != null || this.OwnerCollection.HasEvent)
            {
                currentObject = gx.CurrentObject;
                gx.CurrentObject = this;
                restoreCurrentObject = true;
            }
            if (this.IsVisible)
            {
                this.Members.Draw(gx);
            }
            if (restoreCurrentObject)
            {
                gx.CurrentObject = currentObject;
            }
        }

        internal override void DrawReversibleOutline(IGraphicsEx gx)
        {
            if (this.IsVisible)
            {
                this.Members.DrawSafe(gx);
            }
        }

        internal override bool CanUngroup() => true;

        internal override void MoveBy(int x, int y, bool commit, bool reAttach)
        {
            base.MoveBy(x, y, commit, reAttach);
            // Members are shifted by the same offsets as the group.
            this.Members.MoveBy(x, y, commit, reAttach);
        }

        internal override void ResizeBy(int x, int y, bool commit, HitFlag flag, bool reAttach)
        {
            // When commit is set the group's own resize is skipped and its current base bounds
            // are applied to the members as they are.
            if (!commit)
            {
                base.ResizeBy(x, y, commit, flag, reAttach);
            }
            // Passes the group's base bounds to SetBounds, which scales every member
            // proportionally.
            this.SetBounds(this.BaseBounds, commit);
        }

        internal override void FlipAround(bool horizontal, int axis)
        {
            Rectangle bounds;
            // The base call still receives -1 here, because the axis is computed only after it
            // returns.
            base.FlipAround(horizontal, axis);
            if (axis == -1)
            {
                bounds = this.BaseBounds;
                if (horizontal)
                {
                    // The axis is the sum of two edges, so Top 10 and Bottom 30 give 40. Members
                    // then flip around the group's bounds, not their own.
                    axis = bounds.Top + bounds.Bottom;
                }
                else
                {
                    axis = bounds.Left + bounds.Right;
                }
            }
            this.Members.FlipAround(horizontal, axis);
        }

        internal override void RotateAround(bool clockWise, Point position)
        {
            if (position.IsEmpty)
            {
                Rectangle bounds = this.BaseBounds;
                // An empty position means the centre of the base bounds. Left 10 and Right 31 give
                // X 20 through integer division. It is computed before the base call, so the group
                // and its members share one pivot.
                position.X = (bounds.Left + bounds.Right) / 2;
                position.Y = (bounds.Top + bounds.Bottom) / 2;
            }

            base.RotateAround(clockWise, position);
            this.Members.RotateAround(clockWise, position);
        }

        internal override void SetBounds(Rectangle bounds, bool commit)
        {
            Size newSize = Size.Empty;
            Point newOrigin = Point.Empty;
            Rectangle memberBounds = Rectangle.Empty;
            // The old position and size must be read before base.SetBounds replaces them, because
            // the member mapping below scales from them.
            Point oldOrigin = this.Position;
            Size oldSize = this.Size;
            base.SetBounds(bounds, commit);
            newSize.Width = bounds.Right - bounds.Left;
            newSize.Height = bounds.Bottom - bounds.Top;
            newOrigin.X = bounds.Left;
            newOrigin.Y = bounds.Top;
            foreach (AnnotationObject item in this.Members)
            {
                memberBounds = item.Rectangle;
                // Each edge is mapped proportionally: old X 0, width 100, new X 50, width 200,
                // member Left 10 becomes 70. All four edges are mapped from the member's original
                // rectangle. An old width or height of zero makes these divisions throw.
                memberBounds = Rectangle.FromLTRB(
                    ((newSize.Width * (memberBounds.Left - oldOrigin.X)) / oldSize.Width) + newOrigin.X,
                    ((newSize.Height * (memberBounds.Top - oldOrigin.Y)) / oldSize.Height) + newOrigin.Y,
                    ((newSize.Width * (memberBounds.Right - oldOrigin.X)) / oldSize.Width) + newOrigin.X,
                    ((newSize.Height * (memberBounds.Bottom - oldOrigin.Y)) / oldSize.Height) + newOrigin.Y);
                // Members receive the same commit flag as the group.
                item.SetBounds(memberBounds, commit);
            }
        }

        internal override void SetOwner(Annotations parent)
        {
            base.SetOwner(parent);
            ((AnnotationListBase) this.Members).Annotations = parent;
            foreach (AnnotationObject member in this.Members)
            {
                member.SetOwner(parent);
            }
        }

        /// <summary>
        /// Computes the bounds of the group automatically according to all annotations contained in it.
        /// </summary>
        public void RecalcBounds()
        {
            // Base bounds are replaced with the members' combined bounds, and then RefreshBounds
            // is called.
            this.BaseBounds = this.Members.GetBounds();
            this.RefreshBounds();
        }

        protected override void Serialize(bool saving, IPersistBase pers)
        {
            base.Serialize(saving, pers);
            // On load, the member list is replaced with the deserialized one, which is cast back
            // to SelectionList.
            this.Members = (SelectionList) pers.Serialize("List", this.Members, null, (ObjFlags.NoPresent | ObjFlags.Persist));
        }
    }
}
