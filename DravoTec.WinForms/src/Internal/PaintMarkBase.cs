using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using DravoTec.WinForms.Internal.Highlight;
using GraphicsRegion = SysaVo.WebForms.Internal.GraphicsRegion;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// State shared by everything that paints chart data: galleries, axes, panes, legend and data
    /// grid all receive the paint mark and read or change its current series, point, pens and
    /// brushes. The subclass walks the points (BeginLoop/EndLoop) and owns the GDI objects.
    /// </summary>
    public abstract class PaintMarkBase
    {
        // owner and graphics
        public Chart                    m_chart;
        public IAmbient                 m_ambient;                     // the chart seen as ambient
        public IGraphicsEx              m_gx;
        public IGraphicsEx              m_gxUtil;               // graphics of the detect bitmap
        public ScaleInfoBase            m_scaleInfo;
        public CultureInfo              m_culture;
        public IEngine3D                m_engine3D;
        public IEngine3D                defaultEngine3D;        // engine parked while a 2D-only gallery paints
        public PaintBar                 m_wPaintBar;
        public PaintMarkFlags           m_flags;
        public ChartStyles              m_dwTypeExVal;          // chart styles in force for this paint
        public AxesStyle                m_axesStyle;
        public bool                     m_bDetecting;           // hit testing instead of painting
        public bool                     m_fullPaint;            // ignore scrolling, paint every point
        public bool                     m_rotatedView;
        public bool                     m_topDownView;                     // contour: top-down 3D view
        public int                      m_nValidated;
        public int                      m_nDepthVal;            // 3D depth in percent of the plot width

        // attributes
        public AttributesBase           m_attributesThis;       // attributes of the current point
        public AttributesBase           m_attribBase;           // chart-wide attributes of this paint
        public AttributesBase           m_attributesOriginal;   // attributes of the current series
        public AttributesBase           m_currentAttrib;
        public GalleryProp              m_dwTypeProp;
        public MultiFlag                m_dwMultiMask;
        public MultiFlag                dwMultiMask;            // global multi mask, restored per loop
        public MultiFlag                dwMultiMaskApplied;
        public MultiFlag                seriesMultiMask;
        public MultiFlag                m_changedMask;
        public ACCUMFLAG                m_nAccumulate;
        public MarkerShape              m_nOriginalMarkerShape;
        public AxisX                    m_axisX;
        public AxisY                    m_axisY;
        public bool                     m_hasAxisAttributes;    // X axis sections carry point attributes
        public bool                     m_axisAttributesApplied;

        // series and point iteration
        public int                      m_currentSeries;
        public int                      m_currentPoint;
        public int                      m_firstSeries;
        public int                      m_lastSeries;
        public int                      m_firstPoint;
        public int                      m_lastPoint;
        public int                      m_seriesSign;
        public int                      m_pointSign;
        public int                      m_previousSeries;
        public int                      m_previousPoint;
        public int                      m_currentSeriesAttributes;
        public int                      m_nValues;              // marks left to paint
        public int                      m_hiddenCount;
        public bool                     m_hidden;
        public bool                     m_hiddenLast;
        public bool                     m_bConnected;
        public bool                     m_bSupportsMarkers;
        public bool                     m_bPaint;
        public bool                     m_bFirst;
        public bool                     m_bAxis;
        public bool                     m_bBorders;
        public bool                     m_bHitMarker;
        public bool                     m_bUniformSpacing;      // X axis is linear: equal distance between points
        public bool                     m_addDataTip;                     // add the data tip to hit objects
        public bool                     m_keepLoopingAfterHit;                     // stacked hit test keeps looping after a hit

        // values
        public double                   m_dValue;
        public double                   m_iniValue;
        public double                   m_dXValue;
        public double                   m_dMarkerValue;
        public double                   m_dAcumMin;
        public double                   m_dAcumMax;
        public double                   m_fZero;
        public double                   m_minY, m_maxY;
        public double                   m_minX, m_maxX;
        public double                   m_dTotalValue, m_dTotalValueP, m_dTotalValueN;
        public double                   m_dTotalSeries, m_dTotalSeriesP, m_dTotalSeriesN;

        // pixels
        public Rectangle                m_rcChart;
        public Rectangle                m_rcThisPane;
        public Point3D                  m_p3DMarker;
        public int                      m_xyIndex, m_xyValue;
        public int                      m_xyLastIndex, m_xyLastValue;
        public int                      m_xyZero;
        public int                      m_xyWidth;
        public int                      m_xyDist;
        public int                      m_zWidth;
        public int                      m_zDist;
        public int                      m_minYPix, m_maxYPix;
        public int                      m_minXPix, m_maxXPix;
        public int                      m_nCluster;
        public int                      m_nSide;
        public int                      m_nDepth;
        public int                      m_nSideBySide;
        public int                      m_nThisCluster;         // series left in the current group
        public Outside                  m_clippedFlags;
        public Outside                  m_clippedFlagsLast;
        public PaneCollection           paneOffsets;            // panes of an axis gallery, or null
        public PaneMarkInfo[]           paneMarks;              // cluster and side reached in each pane

        // pens, brushes and caches
        public Pen                      m_penBorder;
        public Pen                      m_penMarker;
        public Pen                      m_penMarkerLeft;
        public Brush                    m_brushFill;
        public Brush                    m_brushClipped;
        public Font                     m_markerFont;
        public FillMode                 cachedFillMode;                     // fill mode of the cached brush
        public Color                    clrFill;                // first color of the cached brush
        public Color                    clrBorder;              // second color of the cached brush
        public HatchStyle               nHatchStyle;            // pattern of the cached brush
        public LineInfo                 line;                   // line settings of the cached border pen
        public Bitmap                   m_bitmapDetect;
        public GraphicsRegion           m_regionClip;
        public GraphicsRegion           m_regionFull;
        public static Image             watermarkImage;                     // watermark
        public int                      m_xDetect, m_yDetect;

        // point labels
        public Font                     m_labelFont;
        public Brush                    m_labelBackBrush;
        public Pen                      m_labelBorderPen;
        public StringAlignment          m_labelsAlignment;
        public StringAlignment          m_labelsLineAlignment;
        public Point                    m_labelOffset;
        public Point                    m_labelOffsetUser;
        public int                      m_cyLabel;
        public DrawText                 m_udtLabels;
        public DrawText                 m_udtLabelsInvert;
        public DrawText                 m_hookLabels;
        public DrawText                 m_hookLabelsInvert;
        public PointLabelOrganizer      m_pointLabelOrganizer;
        /// <summary>
        /// Owner of the label brush and pen once labels go to the organizer, which disposes them.
        /// </summary>
        public object m_sharedLabelObjects
        {
            get { return m_pointLabelOrganizer; }
        }

        // highlighting
        public IHighlightManager        m_highlightManager;
        public HighlightModes           m_modeHighlight;
        public HighlightState           m_highlightState;
        public SeriesPointInfo          m_highlightItemCav;
        public int                      m_highlightedSeries;

        public bool IsFlag( AttributesFlags flag )
        {
            return ( m_attributesThis.flags & flag ) != 0;
        }
        public bool IsStyle( ChartStyles style )
        {
            return ( m_dwTypeExVal & style ) != 0;
        }
        public bool IsMulti( MultiFlag flag )
        {
            return ( m_dwMultiMask & flag ) != 0;
        }
        /// <summary>
        /// The chart-wide attributes; a change made before InitializePaint reaches every series.
        /// </summary>
        public AttributesBase AttributesGlobal
        {
            get { return m_attribBase; }
        }
        public Color BackColor
        {
            get { return ( (IAmbientDisplay)m_ambient ).GetElementColor( ElementColor.BackColor ); }
        }
        /// <summary>
        /// The plot-area color.
        /// </summary>
        public Color InsideColor
        {
            get { return ( (IAmbientDisplay)m_ambient ).GetElementColor( ElementColor.ForeColor ); }
        }

        // point and series loop
        public abstract int SelectSeries( int series );
        public abstract bool SelectPoint( int series, int internalPoint, bool paint );
        public abstract void BeginLoop();
        public abstract void EndLoop( int scaleY, int index );
        public abstract int GetReqSeries( int series );
        public abstract AttributesBase GetAttributes();
        public abstract int GetMarkerPos( int series, int point, out double value );
        public abstract void GetPointPos();

        // pens, brushes and markers
        public abstract void CreateGDIObjects( bool updateOnly );
        public abstract Pen CreatePen( Line line, ElementColor elementColor );
        public abstract Pen CreatePenWithDimming( Line line, HighlightState state );
        public abstract Pen CreateBorderPen( Color color, BorderEffect effect, out bool drawing );
        public abstract void DrawMarker( int x, int y, int z );
        public abstract void DrawMarker( int x, int y, int z, int nHalfSize );
        public abstract Color PrimaryColor { get; }
        public abstract Color SecondaryColor { get; }

        // highlighting
        public abstract void ApplyHighlight( HighlightState state );
        public abstract bool DimOrHighlight( int iSeries, int iPoint, bool bInBetween );
        public abstract Color DimmedColor( Color color );

        // labels
        public abstract void InitPercentageLabel( out PercLabelInfo labelInfo );
        public abstract string GetPercentageLabel( PercLabelInfo labelInfo, double value );
        public abstract void PaintCurrentPointLabel( Point point, bool previous );
        public abstract void PaintPointLabel( DrawText drawText, string text, Point position );
        public abstract string GetPointLabelFromEvent( Axis axis, string text, int series, int point );
        public abstract string GetAxisLabelFromEvent( Axis axis, string text );

        // hit detection
        public abstract bool DetectCheck();
        public abstract void ResetDetect();
        public abstract void SelectSeriesPointUIObject( int seriesIndex, int pointIndex );
        public abstract void SelectSeriesPointUIObject( int seriesIndex, int pointIndex, bool inBetween );
        public abstract void SelectSeriesUIObject( int seriesIndex );
        public abstract void SelectPointUIObject( int index );
    }
}
