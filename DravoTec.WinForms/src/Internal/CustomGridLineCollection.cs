using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The custom grid lines of an axis.
    /// </summary>
    public class CustomGridLineCollection : LabelAwareCollection, IDisposable
    {
        private Axis axis;

        public CustomGridLineCollection()
            : this(null, null)
        {
        }

        internal CustomGridLineCollection(IAmbient ambient, Axis axis)
            : base(ambient, true, RepaintFlags.RepaintAxis | RepaintFlags.Size)
        {
            this.axis = axis;
        }

        void IDisposable.Dispose()
        {
            foreach (CustomGridLine line in this)
                ((IDisposable)line).Dispose();
        }

        protected override object NewItem()
        {
            return new CustomGridLine();
        }

        protected override void PrepareItemBeforeAdding(object item, int index)
        {
            base.PrepareItemBeforeAdding(item, index);
            ((CustomGridLine)item).Axis = this.axis;
        }

        /// <summary>
        /// Gets the axis the grid lines belong to.
        /// </summary>
        public Axis Axis
        {
            get { return this.axis; }
            internal set
            {
                this.axis = value;
                foreach (CustomGridLine line in this)
                    line.Axis = value;
            }
        }

        public new CustomGridLine this[int index]
        {
            get { return (CustomGridLine)base[index]; }
        }

        public void Add(CustomGridLine line)
        {
            base.Add(line);
        }

        public void AddRange(CustomGridLine[] lines)
        {
            base.AddRange(lines);
        }

        public void Insert(int index, CustomGridLine line)
        {
            base.Insert(index, line);
        }

        public void Remove(CustomGridLine line)
        {
            base.Remove(line);
        }

        public void CopyTo(CustomGridLine[] lines, int index)
        {
            base.CopyTo(lines, index);
        }

        /// <summary>
        /// Takes the room of the labels drawn outside the plot area out of the margins they go
        /// to, the widest label of each side.
        /// </summary>
        internal void MeasureBounds(ScaleInfoBase scaleInfo, Axis axis, RepaintFlags repaint, ref Rectangle bounds, IGraphicsEx gx)
        {
            int[] room = new int[4];
            RepaintFlags[] sides = { RepaintFlags.Left, RepaintFlags.Top, RepaintFlags.Right, RepaintFlags.Bottom };
            foreach (CustomGridLine line in this)
            {
                if ((line.ExtraStyle & CustomGridLineStyles.Hide) != 0)
                    continue;
                RepaintFlags side = line.GetRepaintFlags(scaleInfo, axis);
                if ((side & repaint) == 0)
                    continue;
                // The label runs across the margin, so its length is what the margin must hold,
                // plus the gap on both ends.
                int size = gx.MeasureString(line.BuildLabelText(axis), line.Font).ToSize().Width + 2 * scaleInfo.LogicalToPhysical(2);
                for (int i = 0; i < sides.Length; i++)
                {
                    if ((side & sides[i]) != 0)
                        room[i] = Math.Max(room[i], size);
                }
            }
            for (int i = 0; i < sides.Length; i++)
            {
                if (room[i] != 0)
                    ChartHelpers.ReserveMargin(ref bounds, sides[i], room[i]);
            }
        }

        /// <summary>
        /// Draws the lines and labels of the back (before the series) or the front pass.
        /// </summary>
        internal void UpdateItems(GalleryPaintMark paint, Axis axis, bool back)
        {
            foreach (CustomGridLine line in this)
                line.DrawLabel(paint, axis, back);
        }

        /// <summary>
        /// Returns the grid line under the detection point; the last one drawn wins.
        /// </summary>
        internal IUIObject FindUIObject(GalleryPaintMark paint, Axis axis, bool back)
        {
            for (int i = this.Count - 1; i >= 0; i--)
            {
                CustomGridLine line = this[i];
                paint.ResetDetect();
                line.DrawLabel(paint, axis, back);
                if (paint.DetectCheck())
                    return line;
            }
            return null;
        }

        public override string ToString()
        {
            return "CustomGridLines";
        }
    }
}
