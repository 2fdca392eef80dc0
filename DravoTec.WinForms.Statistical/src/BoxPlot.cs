using System;
using System.Drawing;
using System.ComponentModel;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
  /// <summary>
  /// Box-and-whisker plot: one box per series of the chart.
  /// </summary>
  /// <remarks>
  /// While the gallery is active the chart shows, in place of its data, one point per analysed
  /// series and one series per part of the box (see BoxPlotSeries): the box runs from the lower
  /// to the upper quartile around the median, the whiskers reach the farthest values within 1.5
  /// interquartile ranges of the box, and the values beyond them are outliers.
  /// </remarks>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public sealed class BoxPlot : IGalleryTypeEx, IPersistable {

    internal Statistics	m_statistics;
    IDualData		m_dualData;							// data container while active
    AxisY		m_axisY;
    double		m_oldMin, m_oldMax;						// Y scale before activation
    bool		m_bNotched;
    bool		m_bMonochrome;
    bool		m_bShowOutliers;

    /// <summary>
    /// Creates a new BoxPlot chart
    /// </summary>
    public BoxPlot()
    {
      Init();
    }

    void Init()
    {
      m_bNotched = false;
      m_bMonochrome = false;
      m_bShowOutliers = true;
    }

    internal void Attach( Statistics statistics )
    {
      m_statistics = statistics;
    }

    /* begin IPersistable */
    void IPersistable.Serialize(bool saving, IPersistBase persist)
    {
      persist.Serialize( "Notched", ref m_bNotched, false );
      persist.Serialize( "Monochrome", ref m_bMonochrome, false );
      persist.Serialize( "ShowOutliers", ref m_bShowOutliers, true );
    }
    /* end IPersistable */

    /* begin IGalleryType */
    void IGalleryType.Reset()
    {
    }
    int IGalleryType.GetNumSeries(int index)
    {
      return 1;
    }
    GalleryProp IGalleryType.GetProperties(int index)
    {
      return GalleryProp.Axis | GalleryProp.Centered;
    }
    object IGalleryType.GetAttr(int index, GalleryAttribute attribute, object value, PaintMarkBase paintMark)
    {
      return null;
    }
    void IGalleryType.Paint(int index, PaintMarkBase paintMark, out int seriesStep, out int pointStep)
    {
      seriesStep = 1;
      pointStep = 0;

      // The whole box of a point is drawn with its first part; the other parts only carry the
      // values (and their point labels).
      if ( paintMark.m_currentSeries != (int)BoxPlotSeries.LowWhisker || paintMark.m_hidden || !paintMark.m_bPaint )
	return;
      if ( m_statistics == null || paintMark.m_scaleInfo.m_bHorizontal )
	return;

      IDataArray y = paintMark.m_scaleInfo.m_data.Y;
      int point = paintMark.m_currentPoint;
      double lowWhisker = y[(int)BoxPlotSeries.LowWhisker, point];
      double lowBox = y[(int)BoxPlotSeries.LowBox, point];
      double median = y[(int)BoxPlotSeries.Median, point];
      double highBox = y[(int)BoxPlotSeries.HighBox, point];
      double highWhisker = y[(int)BoxPlotSeries.HighWhisker, point];
      if ( DataValues.IsHiddenValue( median ) || DataValues.IsHiddenValue( lowBox ) || DataValues.IsHiddenValue( highBox ) )
	return;

      Axis axisY = paintMark.m_axisY;
      int x = paintMark.m_xyIndex;
      int half = Math.Max( paintMark.m_xyWidth, 6 ) / 2;
      int yLowWhisker = axisY.ValueToPixel( lowWhisker );
      int yLowBox = axisY.ValueToPixel( lowBox );
      int yMedian = axisY.ValueToPixel( median );
      int yHighBox = axisY.ValueToPixel( highBox );
      int yHighWhisker = axisY.ValueToPixel( highWhisker );

      // Monochrome boxes all take the series colour; otherwise each box takes its own palette
      // colour.
      Color color = paintMark.m_attributesThis.color;
      if ( !m_bMonochrome && m_statistics.Ambient != null )
	color = m_statistics.Ambient.GetDefaultSeriesColor( point );
      Pen pen = (paintMark.m_penBorder != null) ? (Pen)paintMark.m_penBorder.Clone() : new Pen( Color.Black );

      Calculator calc = (m_statistics.CalculatorsRaw.Count > point) ? m_statistics.CalculatorsRaw[point] : null;

      paintMark.m_gx.Clip = paintMark.m_regionClip;

      // Whiskers: a line from each end of the box to the whisker, capped half as wide as the box.
      paintMark.m_gx.DrawLine( pen, x, yHighBox, x, yHighWhisker );
      paintMark.m_gx.DrawLine( pen, x, yLowBox, x, yLowWhisker );
      paintMark.m_gx.DrawLine( pen, x - half / 2, yHighWhisker, x + half / 2, yHighWhisker );
      paintMark.m_gx.DrawLine( pen, x - half / 2, yLowWhisker, x + half / 2, yLowWhisker );

      Point[] box;
      if ( m_bNotched && calc != null && calc.N > 0 )
      {
	// The notch spans median +/- 1.57 IQR / sqrt(N), the approximate 95% interval of the
	// median; the box narrows to half its width at the median.
	double notch = 1.57 * (highBox - lowBox) / Math.Sqrt( calc.N );
	int yNotchHigh = axisY.ValueToPixel( Math.Min( median + notch, highBox ) );
	int yNotchLow = axisY.ValueToPixel( Math.Max( median - notch, lowBox ) );
	box = new Point[] {
	  new Point( x - half, yHighBox ), new Point( x + half, yHighBox ),
	  new Point( x + half, yNotchHigh ), new Point( x + half / 2, yMedian ), new Point( x + half, yNotchLow ),
	  new Point( x + half, yLowBox ), new Point( x - half, yLowBox ),
	  new Point( x - half, yNotchLow ), new Point( x - half / 2, yMedian ), new Point( x - half, yNotchHigh ) };
      }
      else
      {
	box = new Point[] {
	  new Point( x - half, yHighBox ), new Point( x + half, yHighBox ),
	  new Point( x + half, yLowBox ), new Point( x - half, yLowBox ) };
      }

      Brush brush = new SolidBrush( color );
      paintMark.m_gx.FillPolygon( brush, box );
      paintMark.m_gx.DrawPolygon( pen, box );
      brush.Dispose();

      int medianHalf = m_bNotched ? half / 2 : half;
      paintMark.m_gx.DrawLine( pen, x - medianHalf, yMedian, x + medianHalf, yMedian );

      // Outliers: every value beyond the whiskers, as a small circle.
      if ( m_bShowOutliers && calc != null )
      {
	double[] values = calc.Data;
	for ( int i = 0; i < values.Length; i++ )
	{
	  if ( values[i] >= lowWhisker && values[i] <= highWhisker )
	    continue;
	  int yOutlier = axisY.ValueToPixel( values[i] );
	  paintMark.m_gx.DrawEllipse( pen, x - 3, yOutlier - 3, 6, 6 );
	}
      }

      paintMark.m_gx.Clip = null;
      pen.Dispose();
    }
    /* end IGalleryType */

    /* begin IGalleryTypeEx */
    void IGalleryTypeEx.Activate(int index, bool active, int series, IDualData dualData)
    {
      Chart ch = (Chart)dualData;
      m_axisY = ch.AxisY;
      if ( active == false )						// Deactivate, reset defaults
      {
	m_statistics.Gallery.CurrentGallery = Galleries.Gallery.None;
	m_dualData = null;
	dualData.DualData = false;
	// The Y scale is put back only while it scales automatically.
	if ( m_axisY.AutoScale )
	{
	  m_axisY.Min = m_oldMin;
	  m_axisY.Max = m_oldMax;
	  m_axisY.AutoScale = true;
	}
	return;
      }
      m_statistics.Gallery.CurrentGallery = Galleries.Gallery.BoxPlot;
      m_oldMin = m_axisY.Min;
      m_oldMax = m_axisY.Max;
      dualData.DualData = true;
      m_dualData = dualData;
      ConvertData( dualData );
    }
    bool IGalleryTypeEx.CanActivate(int currentGallery, int series)
    {
      return series == -1;
    }
    bool IGalleryTypeEx.ConvertData( int index)
    {
      // Nothing to convert while the gallery is not active.
      if ( m_dualData == null )
	return false;
      ConvertData( m_dualData );
      return true;
    }
    bool IGalleryTypeEx.ScaleResize( int index, IGraphicsEx graphics, ref Rectangle bounds, bool printing)
    {
      return false;
    }
    void IGalleryTypeEx.OverrideWizardValidation(ValidationInfo validationInfo)
    {
    }
    /* end IGalleryTypeEx */

    /// <summary>
    /// Builds the shown data from the raw calculators: point i holds the parts of the box of
    /// analysed series i. Outliers are not values of the shown data; the Y scale is widened to
    /// them when they are shown.
    /// </summary>
    void ConvertData( IDualData dd )
    {
      IData d = dd.RawData;
      if ( d.Y.HasData == false )
	return;

      CalculatorMulti calcs = m_statistics.CalculatorsRaw;
      int nSeries = calcs.Count;
      IDataEx dx = dd.Data;
      dx.Clear();
      dx.Series = Enum.GetValues( typeof(BoxPlotSeries) ).Length;
      dx.Points = nSeries;

      double min = double.PositiveInfinity, max = double.NegativeInfinity;
      for ( int i = 0; i < nSeries; i++ )
      {
	Calculator calc = calcs[i];
	double lowBox = calc.Get( Analysis.LowerQuartile );
	double highBox = calc.Get( Analysis.UpperQuartile );
	double lowWhisker, highWhisker;
	Whiskers( calc.Data, lowBox, highBox, out lowWhisker, out highWhisker );

	dx.Y[(int)BoxPlotSeries.LowWhisker, i] = lowWhisker;
	dx.Y[(int)BoxPlotSeries.LowBox, i] = lowBox;
	dx.Y[(int)BoxPlotSeries.Median, i] = calc.Get( Analysis.Median );
	dx.Y[(int)BoxPlotSeries.HighBox, i] = highBox;
	dx.Y[(int)BoxPlotSeries.HighWhisker, i] = highWhisker;
	dx.Y[(int)BoxPlotSeries.OutLiers, i] = Chart.Hidden;

	if ( calc.N > 0 )
	{
	  min = Math.Min( min, calc.Get( Analysis.Min ) );
	  max = Math.Max( max, calc.Get( Analysis.Max ) );
	}
      }
      dx.CommitChanges();

      if ( m_axisY.AutoScale )
	m_axisY.ResetScale();
      dd.RecalculateScaleIfNeeded();

      if ( m_bShowOutliers && m_axisY.AutoScale && min <= max && (min < m_axisY.Min || max > m_axisY.Max) )
      {
	m_axisY.Min = Math.Min( m_axisY.Min, min );
	m_axisY.Max = Math.Max( m_axisY.Max, max );
	m_axisY.AutoScale = true;
	m_axisY.AdjustScale();
      }
    }

    /// <summary>
    /// The whiskers reach the lowest and highest values within 1.5 interquartile ranges of the
    /// box (Tukey). For 1..9 and 30 the box is 3.25 to 7.75 and reaches up to 14.5, so the high
    /// whisker stops at 9 and 30 is an outlier.
    /// </summary>
    static void Whiskers( double[] sorted, double lowBox, double highBox, out double lowWhisker, out double highWhisker )
    {
      double reach = 1.5 * (highBox - lowBox);
      lowWhisker = highWhisker = double.NaN;
      for ( int i = 0; i < sorted.Length; i++ )
      {
	if ( sorted[i] >= lowBox - reach )
	{
	  lowWhisker = Math.Min( sorted[i], lowBox );
	  break;
	}
      }
      for ( int i = sorted.Length - 1; i >= 0; i-- )
      {
	if ( sorted[i] <= highBox + reach )
	{
	  highWhisker = Math.Max( sorted[i], highBox );
	  break;
	}
      }
    }

    /// <summary>
    /// Draws each box with a notch around the median.
    /// </summary>
    [NotifyParentProperty(true)]
    [DefaultValue(false)]
    public bool Notched { get { return m_bNotched; } set { m_bNotched = value; Repaint(); } }

    /// <summary>
    /// Draws every box in the series colour instead of one palette colour per box.
    /// </summary>
    [NotifyParentProperty(true)]
    [DefaultValue(false)]
    public bool Monochrome { get { return m_bMonochrome; } set { m_bMonochrome = value; Repaint(); } }

    /// <summary>
    /// Shows the values beyond the whiskers.
    /// </summary>
    [NotifyParentProperty(true)]
    [DefaultValue(true)]
    public bool ShowOutliers
    {
      get { return m_bShowOutliers; }
      set
      {
	m_bShowOutliers = value;
	// The Y scale depends on the outliers.
	if ( m_dualData != null )
	  ConvertData( m_dualData );
	Repaint();
      }
    }

    void Repaint()
    {
      if ( m_statistics != null && m_statistics.Ambient != null )
	m_statistics.Ambient.Repaint();
    }

    /// <summary>
    /// Overriden. Returns "Box Plot".
    /// </summary>
    public override string ToString()
    {
      return "Box Plot";
    }
  }
}
