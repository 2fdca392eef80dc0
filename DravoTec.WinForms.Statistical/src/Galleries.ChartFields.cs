namespace DravoTec.WinForms.Statistical
{
    public partial class Galleries
    {
        #region Fields

        /// <summary>
        /// The option objects of the interval and control-chart galleries; the constructor creates
        /// them, Serialize and Attach may replace them.
        /// </summary>
        private Histogram pHistogram;
        private FrequencyPolygon pFrequencyPolygon;
        private Ogive pOgive;
        private XChart pXChart;
        private RChart pRChart;
        private PChart pPChart;
        private NPChart pNPChart;

        #endregion
    }
}
