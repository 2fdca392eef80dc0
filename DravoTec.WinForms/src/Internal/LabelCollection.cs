using System;
using System.Collections;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The labels of an axis, one per position. Setting a label past the end adds empty labels up
    /// to it; reading past the end gives an empty label.
    /// </summary>
    public class LabelCollection : CollectionBase, ILabelCollection, IRequiresAmbient
    {
        private IAmbient ambient;
        private bool useData;

        public LabelCollection()
        {
        }

        internal LabelCollection(IAmbient ambient)
        {
            this.ambient = ambient;
        }

        void IRequiresAmbient.SetAmbient(IAmbient ambient)
        {
            this.ambient = ambient;
        }

        /// <summary>
        /// True when the labels go with the data points (the labels of the primary X axis).
        /// </summary>
        internal bool UseData
        {
            get { return this.useData; }
            set { this.useData = value; }
        }

        public string this[int index]
        {
            get
            {
                if (index < 0 || index >= this.InnerList.Count)
                    return string.Empty;
                string text = (string)this.InnerList[index];
                return text == null ? string.Empty : text;
            }
            set
            {
                while (this.InnerList.Count <= index)
                    this.InnerList.Add(string.Empty);
                this.InnerList[index] = value;
                this.Repaint();
            }
        }

        public void Add(string text)
        {
            this.InnerList.Add(text);
            this.Repaint();
        }

        public int CountNotEmpty
        {
            get
            {
                int count = 0;
                foreach (string text in this.InnerList)
                {
                    if (!string.IsNullOrEmpty(text))
                        count++;
                }
                return count;
            }
        }

        public bool IsEmpty
        {
            get { return this.CountNotEmpty == 0; }
        }

        /// <summary>
        /// Returns the width of the widest label and the height of the tallest one.
        /// </summary>
        public Size GetTextExtent(IGraphicsEx graphics, Font font, bool validateAll, out bool validatedAll)
        {
            Size extent = Size.Empty;
            foreach (string text in this.InnerList)
            {
                if (string.IsNullOrEmpty(text))
                    continue;
                Size size = graphics.MeasureString(text, font).ToSize();
                extent.Width = Math.Max(extent.Width, size.Width);
                extent.Height = Math.Max(extent.Height, size.Height);
            }
            validatedAll = true;
            return extent;
        }

        protected override void OnClearComplete()
        {
            this.Repaint();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            this.Repaint();
        }

        private void Repaint()
        {
            if (this.ambient != null)
                this.ambient.Repaint(RepaintFlags.RepaintAxis | RepaintFlags.Size);
        }
    }
}
