using System;
using System.Drawing;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms
{
    /// <summary>
    /// The titles of the chart or of a bar. Titles docked on the same side are stacked outwards
    /// in the order of the collection.
    /// </summary>
    public class TitleCollection : RequiresAmbientCollection, IRequiresFrameAmbient, IDisposable
    {
        private IFrameAmbient frameAmbient;

        public TitleCollection()
            : base(null, true, RepaintFlags.UpdateMargin)
        {
        }

        /// <summary>
        /// Titles of a bar get the bar as frame ambient: they measure and repaint through it.
        /// </summary>
        void IRequiresFrameAmbient.SetAmbient(IFrameAmbient newAmbient)
        {
            frameAmbient = newAmbient;
            foreach (object title in this)
                AmbientUtils.SetFrameAmbient(title, newAmbient);
        }

        protected override void PrepareItemBeforeAdding(object item, int index)
        {
            base.PrepareItemBeforeAdding(item, index);
            if (frameAmbient != null)
                AmbientUtils.SetFrameAmbient(item, frameAmbient);
        }

        void IDisposable.Dispose()
        {
            foreach (object title in this)
            {
                IDisposable disposable = title as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
        }

        /// <summary>Gets the title at the specified index.</summary>
        public new Title this[int index]
        {
            get { return (Title)base[index]; }
        }

        /// <summary>Adds a title to the collection.</summary>
        public int Add(Title title)
        {
            return base.Add(title);
        }

        /// <summary>Inserts a title at the specified index.</summary>
        public void Insert(int index, Title title)
        {
            base.Insert(index, title);
        }

        /// <summary>Removes the specified title.</summary>
        public void Remove(Title title)
        {
            base.Remove(title);
        }

        public override string ToString()
        {
            return "Titles";
        }

        /// <summary>
        /// The first title on the given side that carries the flag, or else the first title on
        /// that side.
        /// </summary>
        internal Title FindByDock(DockArea dock, TitleFlags flag)
        {
            Title found = null;
            for (int i = 0; i < Count; i++)
            {
                Title title = this[i];
                if (title.Dock != dock)
                    continue;
                if ((title.Flags & flag) != 0)
                    return title;
                if (found == null)
                    found = title;
            }
            return found;
        }

        /// <summary>
        /// Adds the room the titles docked on the sides in rflags need to rect (one side each in
        /// X, Y, Width and Height) and returns the widest title.
        /// </summary>
        internal int MeasureTitles(IGraphicsEx gx, RepaintFlags rflags, ref Rectangle rect)
        {
            int width = 0;
            for (int i = 0; i < Count; i++)
                this[i].ArrangeTitle(gx, rflags, ref rect, ref width);
            return width;
        }

        /// <summary>
        /// Draws every title in the strips of rects (one per dock side). Titles an adornment has
        /// drawn already are left out. While a highlight dims the chart, the titles are dimmed too.
        /// </summary>
        internal void PaintTitles(GalleryPaintMark paint, Rectangle[] rects)
        {
            HighlightState state = HighlightState.Normal;
            if ((paint.m_modeHighlight & (HighlightModes.On | HighlightModes.Dimmed)) == (HighlightModes.On | HighlightModes.Dimmed))
                state = HighlightState.Dimmed;
            for (int i = 0; i < Count; i++)
            {
                Title title = this[i];
                if ((title.Flags & TitleFlags.AdornmentDrawn) != 0)
                    continue;
                Rectangle r = Rectangle.Empty;
                title.DrawTitle(paint, rects, ref r, true, state);
            }
        }

        /// <summary>
        /// The title under the point the detecting paint mark tests, or null.
        /// </summary>
        internal IUIObject HitTest(GalleryPaintMark paint, Rectangle[] rects)
        {
            for (int i = 0; i < Count; i++)
            {
                Title title = this[i];
                Rectangle r = Rectangle.Empty;
                title.DrawTitle(paint, rects, ref r, true, HighlightState.Normal);
                if (paint.DetectCheck())
                    return title;
            }
            return null;
        }
    }
}
