/*
 * Lays out child shapes along the edges of a rectangle. HandleChildValue stores each child's
 * "DockPanel.Dock" setting on the child, and PaintChildren reads it back while walking the
 * children in list order. Each edge child takes a strip from the remaining area, which then
 * shrinks, while a Fill child takes whatever is left without shrinking it.
 */
using System.Drawing;
using System;
namespace SysaVo.WebForms.Internal.Vector
{
    internal class DockLayout : ShapeContainer
    {
        /// <summary>
        /// Values are bit sets: Fill is AdjustWidth|AdjustHeight, Left is AdjustHeight|Vertical,
        /// Top is AdjustWidth|Horizontal, and Right and Bottom add End to Left and Top.
        /// </summary>
        private enum Dock : int
        {
            Fill = 768,
            Left = 544,
            Top = 272,
            Right = 545,
            Bottom = 273,
            AdjustWidth = 256,
            AdjustHeight = 512,
            Horizontal = 16,
            Vertical = 32,
            End = 1
        }
        public DockLayout()
        {
        }
        /// <summary>
        /// Returns true only for "DockPanel.Dock". A string goes through Enum.Parse, which throws
        /// on an unknown name, and any other value is cast directly.
        /// </summary>
        public override bool HandleChildValue(object child, string name, object value)
        {
            if (name == "DockPanel.Dock")
            {
                if (value is string)
                {
                    ((Shape)child).m_parentData = (Dock)Enum.Parse(typeof(Dock), (string)value);
                }
                else
                {
                    ((Shape)child).m_parentData = (Dock)value;
                }
            }
            else
            {
                return false;
            }
            return true;
        }
        public override void PaintChildren(IGraphicsEx graphics, RectangleF bounds, float scale, bool measureOnly, ShapePaintInfo paintInfo)
        {
            Shape child;
            RectangleF childBounds = default(RectangleF);
            int index;
            Dock dock;
            SizeF size;
            float height, width;
            width = 0f;
            height = 0f;
            index = 0;
            // Earlier children claim edges first, and each size is resolved against the area still
            // left. For example, in (0,0,100,50) a Left child of width 20 gets (0,0,20,50) and
            // leaves (20,0,80,50); a Right child of width 30 then gets X = 100 - 30 = 70.
            for (; index < children.Count; index++)
            {
                child = children[index];
                dock = (Dock)child.m_parentData;
                childBounds = bounds;
                size = child.m_size.Resolve(bounds);
                if ((dock & Dock.Vertical) != 0)
                {
                    width = size.Width;
                    if (dock == Dock.Left)
                    {
                        bounds.X += width;
                    }
                    else
                    {
                        childBounds.X = bounds.Right - width;
                    }
                    bounds.Width -= width;
                    childBounds.Width = width;
                }
                else if ((dock & Dock.Horizontal) != 0)
                {
                    height = size.Height;
                    if (dock == Dock.Top)
                    {
                        bounds.Y += height;
                    }
                    else
                    {
                        childBounds.Y = bounds.Bottom - height;
                    }
                    bounds.Height -= height;
                    childBounds.Height = height;
                }
                // Margins apply only across the span the child fully covers: horizontal insets for
                // Top, Bottom and Fill, and vertical insets for Left, Right and Fill.
                if ((dock & Dock.AdjustWidth) != 0)
                {
                    if (child.m_margins.X != 0f)
                    {
                        childBounds.X += child.m_margins.X;
                        childBounds.Width -= child.m_margins.X;
                    }
                    childBounds.Width -= child.m_margins.Width;
                }
                if ((dock & Dock.AdjustHeight) != 0)
                {
                    if (child.m_margins.Y != 0f)
                    {
                        childBounds.Y += child.m_margins.Y;
                        childBounds.Height -= child.m_margins.Y;
                    }
                    childBounds.Height -= child.m_margins.Height;
                }
                // Both rectangles are passed by reference, so Draw may change the area left for
                // later children.
                child.Draw(graphics, ref bounds, ref childBounds, scale, paintInfo);
            }
        }
    }
}
