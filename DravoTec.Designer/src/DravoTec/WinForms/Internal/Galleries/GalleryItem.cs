namespace DravoTec.WinForms.Internal.Galleries
{
    /// <summary>
    /// One entry of the wizard's gallery page: a named chart type, applied to the chart by ApplyGallery
    /// (the gallery and its 3D setting) and then by the item's delegate.
    /// </summary>
    public class GalleryItem
    {
        public delegate void ApplyGalleryDelegate(Chart chart);

        private string m_text;
        private bool m_is3D;
        private int m_imageIndex;
        private Gallery m_gallery;
        private ApplyGalleryDelegate m_applyDelegate;

        public GalleryItem(string text, bool is3D, int imageIndex, Gallery gallery, ApplyGalleryDelegate applyDelegate)
        {
            m_text = text;
            m_is3D = is3D;
            m_imageIndex = imageIndex;
            m_gallery = gallery;
            m_applyDelegate = applyDelegate;
        }

        public string Text
        {
            get { return m_text; }
        }

        public bool Is3D
        {
            get { return m_is3D; }
        }

        /// <summary>
        /// Index in the page's image list; -1 for none.
        /// </summary>
        public int ImageIndex
        {
            get { return m_imageIndex; }
        }

        public Gallery Gallery
        {
            get { return m_gallery; }
        }

        /// <summary>
        /// Applies the item to the chart: its gallery and 3D setting, then its delegate.
        /// </summary>
        public void Apply(Chart chart)
        {
            ApplyGallery(chart);
            if (m_applyDelegate != null)
                m_applyDelegate(chart);
        }

        public virtual void ApplyGallery(Chart chart)
        {
            chart.Gallery = m_gallery;
            chart.View3D.Enabled = m_is3D;
        }
    }
}
