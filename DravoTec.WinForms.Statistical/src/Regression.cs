/*
 * Draws a scatter chart and adds a straight linear-regression line to each series. Attach must run
 * before painting, because it stores the statistics object and fetches the scatter gallery object
 * that Paint hands the points to. Paint then uses each series' calculator to work out the line's
 * end points and draws it over the scatter. Activating the chart only switches the current
 * gallery; the data and the scale are left as they are.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
  /// <summary>
  /// Regression chart
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public sealed class Regression: IGalleryTypeEx, IPersistable {

    internal Statistics	m_statistics;
    IGalleryType	m_gallery;

    /// <summary>
    /// Creates a new Regression chart
    /// </summary>
    public Regression()
    {
      Init();
    }

    void Init()
    {
    }

    internal void Attach( Statistics statistics)
    {
      m_statistics = statistics;
      // Paint passes all point drawing to this scatter gallery object, so it must be set before
      // any paint happens.
      m_gallery = statistics.ContainerX.GetGalleryObj( Gallery.Scatter );
    }
    
    /* begin IPersistable */
    void IPersistable.Serialize(bool saving, IPersistBase persist)
    {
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
      return (GalleryProp)0x3662;
    }
    object IGalleryType.GetAttr(int index, GalleryAttribute attribute, object value, PaintMarkBase paintMark)
    {
      GalleryAttrFlag	flag;
      HitType	type;

      switch ( attribute )
      {
      case GalleryAttribute.Name:
	return StudyHelpers.CreateBitmap("Regression" );
      case GalleryAttribute.Init:
	Init();
	break;
      case GalleryAttribute.Detect:
	flag = (GalleryAttrFlag)value;
	// The low byte of the flag holds the hit type; only a hit on the graph gets the
	// series-and-value tooltip format.
	type = (HitType)(((int)flag)&0xFF);
	if ( type != HitType.Graph )
	  return null;
	return "%s\n%v";
      case GalleryAttribute.LabelCount:
	return 1;
      case GalleryAttribute.Labels:
	string[] labels = new string[1];
	labels[0] = m_statistics.GetResourceString("regression");
	return labels;
      }
      return null;
    }
    void IGalleryType.Paint(int index, PaintMarkBase paintMark, out int seriesStep, out int pointStep)
    {
      int		currentSeries;
      Calculator	calc;

      m_gallery.Paint( (int)Gallery.Scatter, paintMark, out seriesStep, out pointStep );

      // The line is drawn only after the last point of a series has been painted, and never during
      // hit detection, so each series gets one line per paint.
      if ( paintMark.m_bDetecting || (paintMark.m_currentPoint != paintMark.m_lastPoint) )
	return;
      // A negative index means this view series has no original series to map to, so no line is
      // drawn.
      currentSeries = m_statistics.ViewToOriginal( paintMark.m_currentSeries );
      if ( currentSeries < 0 )
	return;
      calc = m_statistics.Calculators[currentSeries];
      // A NaN slope is taken to mean there is no regression for this series.
      if ( double.IsNaN( calc.Get( Analysis.LinearRegressionM )) )
	return;
      // The line is clipped to the paint mark's region, and the clip is cleared once the line is
      // drawn.
      paintMark.m_gx.Clip = paintMark.m_regionClip;
      // The line spans the paint mark's x range; for example, a range of 0 to 10 gives end points
      // at x=0 and x=10, with each y from CalculateRegression.
      double leftValueX = paintMark.m_minX;
      double rightValueX = paintMark.m_maxX;
      double leftValueY = calc.CalculateRegression( leftValueX );
      double rightValueY = calc.CalculateRegression( rightValueX );

      int leftPixelX = paintMark.m_axisX.ValueToPixel( leftValueX );
      int leftPixelY = paintMark.m_axisY.ValueToPixel( leftValueY );
      int rightPixelX = paintMark.m_axisX.ValueToPixel( rightValueX );
      int rightPixelY = paintMark.m_axisY.ValueToPixel( rightValueY );

      paintMark.m_gx.DrawLine( paintMark.m_penBorder, leftPixelX, leftPixelY, rightPixelX, rightPixelY );
      paintMark.m_gx.Clip = null;
    }
    /* end IGalleryType */

    /* begin IGalleryTypeEx */
    void IGalleryTypeEx.Activate(int index, bool active, int series, IDualData dualData)
    {
      // Deactivating changes nothing.
      if ( active == false )
	return;
      m_statistics.Gallery.CurrentGallery = Galleries.Gallery.Regression;
    }
    bool IGalleryTypeEx.CanActivate(int currentGallery, int series)
    {
      return true;
    }

    bool IGalleryTypeEx.ConvertData( int index)
    {
      return false;
    }
    bool IGalleryTypeEx.ScaleResize( int index, IGraphicsEx graphics, ref Rectangle bounds, bool printing)
    {
      return	false;
    }
    void IGalleryTypeEx.OverrideWizardValidation(ValidationInfo validationInfo)
    {
    }
    /* end IGalleryTypeEx */
    /// <summary>
    /// Overriden. Returns "Linear Regression".
    /// </summary>
    public override string ToString()
    {
      return "Linear Regression";
    }
  }
}
