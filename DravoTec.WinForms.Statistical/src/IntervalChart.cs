using System;
using System.Drawing;
using System.ComponentModel;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
  /// <summary>
  /// The base class needed to create statistical charts.
  /// </summary>
  [ TypeConverter( typeof(ExpandableObjectConverter) )]
  public abstract class IntervalChart : IGalleryTypeEx {
    
    internal Statistics m_statistics;
    #region Serialized Fields
    int			m_nInterval;
    AxisX		m_axisX;													// axis for data scale
    #endregion
    #region Internal Fields
    internal IGalleryType	m_gallery;
    AxisX			m_axisXtmp;												// old axisX
    AxisY			m_axisYtmp;												// old axisY
    bool			m_bCumulative;											// cumulative behavior
    double			m_step;													// size of 1 interval
    Galleries.Gallery	m_cgallery;													// internal gallery id
    IDualData		m_dualData;							// data container
    double			m_oldMin, m_oldMax;											// old axis limits
    double			m_oldStep;
    double			m_oldMinStep;
    int			m_oldDecimals;
    double			m_minData;
    double			m_maxData;
    double			m_dataMin, m_dataMax;
    int			m_oldDecimalsX;
    #endregion

    /// <summary>
    /// Creates a new IntervalChart object
    /// </summary>
    public IntervalChart()
    {
      Init();
    }

    internal void Init()
    {
      m_nInterval = 20;
      // NaN means the limit is taken from the data rather than fixed.
      m_dataMin = m_dataMax = double.NaN;

      m_axisX = new AxisX();
      // The data axis should start at the data minimum, not at zero.
      m_axisX.ForceZero = false;
    }


    /// <summary>
    /// The statistics object is attaching.
    /// </summary>
    internal protected virtual void Attach(Statistics statistics)
    {
      m_statistics = statistics;
    }
    #region Serialization
    /// <summary>
    /// serialization
    /// </summary>
    /// <param name="saving">true when saving, false when loading</param>
    /// <param name="pb">Interface to serialize</param>
    internal void Serialize(bool saving, IPersistBase pb)
    {
      // The defaults here must match the values set in Init and the DefaultValue attributes,
      // because values equal to the default are treated as unset.
      pb.Serialize("Intervals", ref m_nInterval, 20);
      pb.Serialize("DataMin", ref m_dataMin, double.NaN);
      pb.Serialize("DataMax", ref m_dataMax, double.NaN);
      pb.Serialize("Decimals", ref m_oldDecimalsX, 0);
    }
    #endregion

    void IGalleryType.Reset()
    {
    }
    int IGalleryType.GetNumSeries(int index)
    {
      return 1;
    }
    GalleryProp IGalleryType.GetProperties(int index)
    {
      return (GalleryProp)0x401144C;
    }
    object IGalleryType.GetAttr(int index, GalleryAttribute attribute, object value, PaintMarkBase paintMark)
    {
      return null;
    }
    void IGalleryType.Paint(int index, PaintMarkBase paintMark, out int seriesStep, out int pointStep)
    {
      seriesStep = pointStep = 0;
    }
    void IGalleryTypeEx.Activate(int index, bool active, int series, IDualData dualData)
    {
      Chart ch = (Chart)dualData;					// It's OK to use this now
      m_axisYtmp = ch.AxisY;
      if ( active == false )						// Deactivate, reset defaults
      {
	m_statistics.Gallery.CurrentGallery = Galleries.Gallery.None;
	m_dualData = null;
	dualData.DualData = false;
	// ResetAxisYScale returns early when AutoScale is off, so the restored limits only take effect
	// while AutoScale is on. It must run before Step and the other values are put back.
	ResetAxisYScale();
	m_axisYtmp.Step = m_oldStep;
	m_axisYtmp.MinorStep = m_oldMinStep;
	m_axisYtmp.LabelsFormat.Decimals = m_oldDecimals;
	// Remembers the decimals chosen on the interval axis before it is removed, so the next
	// activation and serialization keep them.
	m_oldDecimalsX = m_axisX.LabelsFormat.Decimals;
	ch.AxesX.Remove( m_axisX );
	m_axisXtmp.Visible = true;
	m_statistics.MouseHandler = null;
	m_statistics.Axis = null;
	return;
      }
      m_statistics.Gallery.CurrentGallery = m_cgallery;
      ch.RecalculateScale();
      m_axisXtmp = ch.AxisX;
      m_axisXtmp.Visible = false;
      ch.AxesX.Add( m_axisX );
      m_axisX.LabelsFormat.Decimals = m_oldDecimalsX;
      m_axisX.Position = AxisPosition.Near;
      // This must run after RecalculateScale and before the Y axis is rescaled by ConvertData, so
      // that deactivation can restore the user's original limits.
      UpdateAxisYScale();						// Store AxisY limits in m_oldMin and m_oldMax

      m_oldStep = m_axisYtmp.Step;
      m_oldMinStep = m_axisYtmp.MinorStep;
      m_oldDecimals = m_axisYtmp.LabelsFormat.Decimals;
      // Counts are integers, so the Y labels show no decimals while this gallery is active.
      m_axisYtmp.LabelsFormat.Decimals = 0;

      m_statistics.MouseHandler = this as IMouseX;
      m_statistics.Axis = m_axisX;
      // ConvertData clears the data, which would lose the series labels, so they are saved here
      // and restored afterwards.
      string[] aOld = StudyHelpers.CreateLegend( (ILabelCollection)ch.Series );				// Save old labels
      dualData.DualData = true;
      m_dualData = dualData;
      ConvertData(dualData);
      StudyHelpers.ApplyLegend( (ILabelCollection)ch.Series, aOld);		// Restore old labels
    }
    private void UpdateAxisYScale()
    {
      m_oldMin = m_axisYtmp.Min;
      m_oldMax = m_axisYtmp.Max;
    }

    private void ResetAxisYScale()
    {
      if ( m_axisYtmp.AutoScale == false )
	return;
      m_axisYtmp.Min = m_oldMin;
      m_axisYtmp.Max = m_oldMax;
      m_axisYtmp.AutoScale = true;
    }
    bool IGalleryTypeEx.CanActivate(int currentGallery, int series)
    {
      // This gallery can be activated only for all series (series -1).
      return series == -1;
    }

    bool IGalleryTypeEx.ConvertData( int index)
    {
      // Returns false when the gallery is not active, because there is no data container to
      // convert.
      if ( m_dualData == null )
	return false;

      UpdateAxisYScale();
      ConvertData( m_dualData );
      return true;
    }
    bool IGalleryTypeEx.ScaleResize( int index, IGraphicsEx graphics, ref Rectangle bounds, bool printing) {
      double	dValue;
      dValue = m_axisX.Step;
      if ( dValue < 0 )
	m_axisX.Step = -Math.Ceiling( Math.Abs( dValue ) / m_step ) * m_step;
      return false;
    }
    void IGalleryTypeEx.OverrideWizardValidation(ValidationInfo validationInfo)
    {
    }

    void ConvertData(IDualData dd)
    {
      IData		d;					// Source
      IDataEx		dx;					// Target
      Chart		ch;
      Axis		axe;					// ScaleY
      int		nSeries;
      int		ns;
      int		i, j;
      double[]		pDataS;
      double		minStep;				// minimum value for current step
      double		maxStep;				// maximum value for current step
      double		count;					// # of points in current step
      double		element;

      d = dd.RawData;
      if ( d.Y.HasData == false )
	return;
      dd.RecalculateScaleIfNeeded();
      dx = dd.Data;
      ch = (Chart)dd;

      axe = ch.AxisY;
      int		pi;
      // If DataMin or DataMax is NaN, the overall minimum or maximum of all series is used
      // instead.
      m_minData = double.IsNaN( m_dataMin ) ? m_statistics.Calculators.Get( AnalysisMulti.OverallMin ) : m_dataMin;
      m_maxData = double.IsNaN(m_dataMax) ? m_statistics.Calculators.Get(AnalysisMulti.OverallMax) : m_dataMax;
      // Width of one interval. With MinData 0, MaxData 100 and 20 intervals, each interval is 5
      // wide. If MaxData equals MinData, the width is zero.
      m_step = (m_maxData-m_minData)/m_nInterval;
      nSeries = m_statistics.Calculators.Count;
      dx.Clear();
      dx.Series = nSeries;
      dx.Points = m_nInterval;
      // The Y scale is reset only when it scales automatically, so limits the user set by hand are
      // kept.
      if (axe.AutoScale==true)
      {
	axe.ResetScale();
      }
      m_axisX.Min = m_minData;
      m_axisX.Max = m_maxData;
      m_axisX.Visible = true;
      m_axisX.AutoScale = true;
      m_axisX.Style |= AxisStyles.FitLabels;
      UpdateLimits();
      for ( i = 0; i < nSeries; i++ )
      {
	Calculator s = (Calculator)m_statistics.Calculators[i];
	ns = s.N;
	pDataS = s.Data;

	// Skips leading values below MinData. The binning loop that follows walks the values in index
	// order and stops at the first one above MaxData, so it counts correctly only when the data is
	// in ascending order.
	for ( j = 0; j < ns; j++ )
	{
	  if ( pDataS[j] < m_minData )
	    continue;
	  break;
	}
	minStep = m_minData;
	maxStep = m_minData + m_step;
	count = 0.0;
	pi = 0;

	while ( j < ns )
	{
	  element = pDataS[j];

	  if ( element < minStep )
	  {
	    j++;	continue;
	  }
	  if ( element > m_maxData )
	    break;

	  // Both bounds are inclusive, so a value that falls exactly on a boundary is counted in the
	  // lower interval.
	  if ( (element >= minStep) &&
	    (element <= maxStep) )
	  {
	    j++;       count++;	continue;
	  }

	  dx.Y[i,pi] = count;
	  pi++;
	  // In cumulative mode the count is carried forward, so each point holds the running total up
	  // to that interval.
	  if ( m_bCumulative == false )
	    count = 0.0;
	  minStep = maxStep;

	  // The last interval ends exactly at MaxData rather than MinData + n*step, so floating-point
	  // rounding cannot push MaxData itself out of range.
	  if ( pi == m_nInterval - 1 )
	    maxStep = m_maxData;
	  else
	    maxStep = m_minData + ( pi + 1 ) * m_step;
	}
	// Fills the intervals after the last data value. In cumulative mode they repeat the final
	// total; otherwise they get 0, because the count was already reset.
	for ( ; pi < m_nInterval; pi++ )
	{
	  dx.Y[i,pi] = count;
	  if ( m_bCumulative == false )
	    count = 0.0;
	}
      }
      dx.CommitChanges();
      if ( axe.AutoScale )
      {
	// Raises the automatic maximum by one, so the tallest count does not sit on the top edge.
	axe.Max += 1.0;
	axe.AutoScale = true;
      }
    }
    /// <summary>
    /// Repaint
    /// </summary>
    protected void Repaint()
    {
      if ( Ambient != null )
	Ambient.Repaint();
    }
    /// <summary>
    /// Ambient
    /// </summary>
    protected IAmbient Ambient {
      get {return m_statistics==null ? null : m_statistics.Ambient; } }

    /// <summary>
    /// Interval size
    /// </summary>
    protected double IntervalSize {
      get {return m_step; } }
    /// <summary>
    /// Gallery
    /// </summary>
    protected Galleries.Gallery CurrentGallery { get {return m_cgallery;} set {m_cgallery = value; } }
    /// <summary>
    /// Minimum Data
    /// </summary>
    protected double MinData {get { return m_minData; } }
    /// <summary>
    /// Maximum Data
    /// </summary>
    protected double MaxData {get { return m_maxData; } }
    /// <summary>
    /// Cumulative
    /// </summary>
    protected bool Cumulative { get {return m_bCumulative;} set {m_bCumulative = value;} }

    /// <summary>
    /// Updates the internal limits
    /// </summary>
    protected virtual void UpdateLimits()
    {
    }

    /// <summary>
    /// The Axis of this chart
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public AxisX	AxisX {get {return m_axisX;} }
    /// <summary>
    /// The number of intervals
    /// </summary>
    [NotifyParentProperty (true)]
    [DefaultValue(20)]
    public int Intervals  {get {return m_nInterval;} set {m_nInterval = value; if ( m_dualData != null ) {ConvertData(m_dualData); Repaint();} } }
    /// <summary>
    /// Data Minimum
    /// </summary>
    [NotifyParentProperty (true)]
    [DefaultValue(Double.NaN)]
    public double DataMin  {get {return m_dataMin;} set {m_dataMin = value; if ( m_dualData != null ) {ConvertData(m_dualData); Repaint();} } }
    /// <summary>
    /// Data maximum
    /// </summary>
    [NotifyParentProperty (true)]
    [DefaultValue(Double.NaN)]
    public double DataMax  {get {return m_dataMax;} set {m_dataMax = value; if ( m_dualData != null ) {ConvertData(m_dualData); Repaint();} } }
    /// <summary>
    /// Resets Intervals to its default
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetIntervals() { m_nInterval = 20; }
    /// <summary>
    /// Resets DataMin: the minimum is taken from the data again
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetDataMin() { m_dataMin = double.NaN; }
    /// <summary>
    /// Resets DataMax: the maximum is taken from the data again
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetDataMax() { m_dataMax = double.NaN; }
  }
}
