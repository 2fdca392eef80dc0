/*
 * Keeps one options object for each statistics gallery kind, remembers which gallery is current,
 * and publishes that gallery's options object to a chart as its GalleryAttributes. Add and Remove
 * put the options objects into, or take them out of, an extension collection, and the two-argument
 * Attach adopts the instances found there by type. Attach binds every options object to a
 * Statistics and stores its chart, and Register does nothing until then. Register() maps the
 * current enum value to an object on the chart, and Register(Type) maps an object's type back to
 * the enum.
 */
using System;
using System.ComponentModel;

using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
    #region Galleries

    /// <summary>
    /// Summary description for Galleries.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public partial class Galleries : IPersistable
    {
        #region Gallery

        /// <summary>
        /// Current statistics gallery.
        /// </summary>
        public enum Gallery
        {
            /// <summary>
            /// None.
            /// </summary>
            None,
            /// <summary>
            /// Box-and-whisker plots.
            /// </summary>
            BoxPlot,
            /// <summary>
            /// Interval charts.
            /// </summary>
            Histogram,
            /// <summary>
            /// Frequency polygon.
            /// </summary>
            FrequencyPolygon,
            /// <summary>
            /// Cumulative ogive.
            /// </summary>
            Ogive,
            /// <summary>
            /// Linear regression analysis.
            /// </summary>
            Regression,
            /// <summary>
            /// X-charts.
            /// </summary>
            XChart,
            /// <summary>
            /// R-chart.
            /// </summary>
            RChart,
            /// <summary>
            /// P-chart.
            /// </summary>
            PChart,
            /// <summary>
            /// NP-chart.
            /// </summary>
            NPChart
        };

        #endregion

        #region Fields

        private BoxPlot pBoxPlot;
        private Regression pRegression;
        /// <summary>
        /// Current gallery kind; it is what Register() reads to pick the options object for the
        /// chart.
        /// </summary>
        private Gallery pGallery;
        /// <summary>
        /// Null until Attach(Statistics) runs, and while it is null Register() returns at once.
        /// </summary>
        private Chart pChart;
        /// <summary>
        /// Above zero only while Add is running, so Register() leaves the chart alone during that
        /// time.
        /// </summary>
        private int lockCount;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a galleries instance with default gallery options.
        /// </summary>
        public Galleries()
        {
            // Every options object is created up front, so the public properties return instances
            // before any Attach or Serialize has run.
            pBoxPlot = new BoxPlot();
            pRegression = new Regression();
            pHistogram = new Histogram();
            pFrequencyPolygon = new FrequencyPolygon();
            pOgive = new Ogive();
            pXChart = new XChart();
            pRChart = new RChart();
            pPChart = new PChart();
            pNPChart = new NPChart();
        }

        #endregion

        #region Methods

        void IPersistable.Serialize(bool bSaving, IPersistBase pers)
        {
            // Two passes share this method, chosen by the Gallery flag: without it the options
            // objects are persisted, and with it only the current gallery choice is.
            if ((pers.Flags & PersFlags.Gallery) == 0)
            {
                pBoxPlot = (BoxPlot) pers.Serialize("BoxPlot", pBoxPlot, null, ObjFlags.RefGlobal);
                // The Histogram options are stored under the key "IntervalCharts", not under the
                // type name, so reading and writing must keep using this key.
                pHistogram = (Histogram) pers.Serialize("IntervalCharts", pHistogram, null, ObjFlags.RefGlobal);
                pFrequencyPolygon = (FrequencyPolygon) pers.Serialize("FrequencyPolygon", pFrequencyPolygon, null, ObjFlags.RefGlobal);
                pOgive = (Ogive) pers.Serialize("Ogive", pOgive, null, ObjFlags.RefGlobal);
                pRegression = (Regression) pers.Serialize("Regression", pRegression, null, ObjFlags.RefGlobal);
                pXChart = (XChart) pers.Serialize("XChart", pXChart, null, ObjFlags.RefGlobal);
                pRChart = (RChart) pers.Serialize("RChart", pRChart, null, ObjFlags.RefGlobal);
                pPChart = (PChart) pers.Serialize("PChart", pPChart, null, ObjFlags.RefGlobal);
                pNPChart = (NPChart) pers.Serialize("NPChart", pNPChart, null, ObjFlags.RefGlobal);
            }
            else
            {
                // Before saving, pGallery is rebuilt from the chart's live GalleryAttributes, so
                // the saved value matches what the chart shows. For example, an Ogive instance
                // there gives Gallery.Ogive, and null gives Gallery.None.
                if (bSaving && pChart != null)
                    Register((pChart.GalleryAttributes != null) ? pChart.GalleryAttributes.GetType() : null);

                // On loading only the field is set; the chart is not updated here, and a later
                // Register() or Current assignment is needed for that.
                pGallery = (Gallery) pers.Serialize("Current", pGallery, Gallery.None);
            }
        }

        /// <summary>
        /// Unlike the public Current setter, this setter changes only the field and does not call
        /// Register().
        /// </summary>
        internal Gallery CurrentGallery {get { return pGallery; } set { pGallery = value; }}

        internal void Add(ExtensionCollection extendedAttributes)
        {
            // The counter is raised around the adds, so any Register() call made while they run
            // returns without assigning GalleryAttributes.
            lockCount++;
            extendedAttributes.Add(pBoxPlot);
            extendedAttributes.Add(pHistogram);
            extendedAttributes.Add(pFrequencyPolygon);
            extendedAttributes.Add(pOgive);
            extendedAttributes.Add(pRegression);
            extendedAttributes.Add(pXChart);
            extendedAttributes.Add(pRChart);
            extendedAttributes.Add(pPChart);
            extendedAttributes.Add(pNPChart);
            lockCount--;
        }

        internal void Remove(ExtensionCollection extendedAttributes)
        {
            // Objects are removed in the reverse of the order Add inserted them.
            extendedAttributes.Remove(pNPChart);
            extendedAttributes.Remove(pPChart);
            extendedAttributes.Remove(pRChart);
            extendedAttributes.Remove(pXChart);
            extendedAttributes.Remove(pRegression);
            extendedAttributes.Remove(pOgive);
            extendedAttributes.Remove(pFrequencyPolygon);
            extendedAttributes.Remove(pHistogram);
            extendedAttributes.Remove(pBoxPlot);
        }

        internal void Attach(Statistics statistics)
        {
            // The five analysis galleries are bound with Attach, and the four control-chart
            // galleries are bound with Install.
            pRegression.Attach(statistics);
            pHistogram.Attach(statistics);
            pFrequencyPolygon.Attach(statistics);
            pOgive.Attach(statistics);
            pBoxPlot.Attach(statistics);
            pXChart.Install(statistics);
            pRChart.Install(statistics);
            pPChart.Install(statistics);
            pNPChart.Install(statistics);
            // The chart is stored last. Register() is not called here, so the chart picks up the
            // current gallery only on a later Register() or Current assignment.
            pChart = statistics.Chart;
        }

        internal void Attach(ExtensionCollection extendedAttributes, Statistics statistics)
        {
            // Each field is replaced by the instance of that exact type found in the collection.
            // Every type must be present, because the following Attach(statistics) calls into
            // every field.
            pRegression = (Regression) extendedAttributes.Find(typeof(Regression));
            pHistogram = (Histogram) extendedAttributes.Find(typeof(Histogram));
            pFrequencyPolygon = (FrequencyPolygon) extendedAttributes.Find(typeof(FrequencyPolygon));
            pOgive = (Ogive) extendedAttributes.Find(typeof(Ogive));
            pBoxPlot = (BoxPlot) extendedAttributes.Find(typeof(BoxPlot));
            pXChart = (XChart) extendedAttributes.Find(typeof(XChart));
            pRChart = (RChart) extendedAttributes.Find(typeof(RChart));
            pPChart = (PChart) extendedAttributes.Find(typeof(PChart));
            pNPChart = (NPChart) extendedAttributes.Find(typeof(NPChart));
            Attach(statistics);
        }

        /// <summary>
        /// Register() needs both a chart and an unlocked state. For example, with Current set to
        /// Histogram, an attached chart and lockCount at 0, the chart's GalleryAttributes becomes
        /// pHistogram.
        /// </summary>
        internal void Register()
        {
            if (pChart == null)
                return;
            if (lockCount != 0)
                return;
            switch (pGallery)
            {
                case Gallery.BoxPlot: pChart.GalleryAttributes = pBoxPlot; break;
                case Gallery.Histogram: pChart.GalleryAttributes = pHistogram; break;
                case Gallery.FrequencyPolygon: pChart.GalleryAttributes = pFrequencyPolygon; break;
                case Gallery.Ogive: pChart.GalleryAttributes = pOgive; break;
                case Gallery.Regression: pChart.GalleryAttributes = pRegression; break;
                case Gallery.XChart: pChart.GalleryAttributes = pXChart; break;
                case Gallery.RChart: pChart.GalleryAttributes = pRChart; break;
                case Gallery.PChart: pChart.GalleryAttributes = pPChart; break;
                case Gallery.NPChart: pChart.GalleryAttributes = pNPChart; break;
                // None and any value outside the enum both clear the chart's GalleryAttributes.
                case Gallery.None:
                default:
                    pChart.GalleryAttributes = null;
                    break;
            }
        }

        /// <summary>
        /// Register(Type) is the inverse of Register(). It compares types for exact equality, so a
        /// subclass or a null type sets Gallery.None.
        /// </summary>
        internal void Register(Type type)
        {
            if (type == typeof(BoxPlot)) pGallery = Gallery.BoxPlot;
            else if (type == typeof(Histogram)) pGallery = Gallery.Histogram;
            else if (type == typeof(FrequencyPolygon)) pGallery = Gallery.FrequencyPolygon;
            else if (type == typeof(Ogive)) pGallery = Gallery.Ogive;
            else if (type == typeof(Regression)) pGallery = Gallery.Regression;
            else if (type == typeof(XChart)) pGallery = Gallery.XChart;
            else if (type == typeof(RChart)) pGallery = Gallery.RChart;
            else if (type == typeof(PChart)) pGallery = Gallery.PChart;
            else if (type == typeof(NPChart)) pGallery = Gallery.NPChart;
            else pGallery = Gallery.None;
        }

        /// <summary>
        /// Stringizes the galleries.
        /// </summary>
        /// <returns>Name.</returns>
        public override string ToString() 
        {
            // The property grid shows this fixed label as the collapsed value of the expandable
            // Galleries property.
            return "Gallery Types"; 
        }

        #endregion

        #region Properties

        /// <summary>
        /// Current gallery.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(Gallery.None)]
        public Gallery Current {get { return pGallery; } set { pGallery = value; Register(); }}

        /// <summary>
        /// Box-and-whisker plots options.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public BoxPlot BoxPlot {get { return pBoxPlot; }}

        /// <summary>
        /// Interval charts options.
        /// </summary>
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Histogram Histogram {get { return pHistogram; }}

        /// <summary>
        /// Frequency polygon options.
        /// </summary>
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FrequencyPolygon FrequencyPolygon {get { return pFrequencyPolygon; }}

        /// <summary>
        /// Cumulative ogive options.
        /// </summary>
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Ogive Ogive {get { return pOgive; }}

        /// <summary>
        /// Linear regression analysis options.
        /// </summary>
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Regression Regression {get { return pRegression; }}

        /// <summary>
        /// X-chart options.
        /// </summary>
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public XChart XChart {get { return pXChart; }}

        /// <summary>
        /// R-chart options.
        /// </summary>
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RChart RChart {get { return pRChart; }}

        /// <summary>
        /// P-chart options.
        /// </summary>
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PChart PChart {get { return pPChart; }}

        /// <summary>
        /// NP-chart options.
        /// </summary>
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public NPChart NPChart {get { return pNPChart; }}

        #endregion
    }

    #endregion
}
