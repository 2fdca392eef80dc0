/*
 * Holds the scale and layout state for a chart as public fields: series and point counts and
 * iteration ranges, control and chart rectangles, pixel limits, 3D settings and several flag
 * masks. Derived classes supply XY data detection, the margins array, scrolling and series ranges
 * through the abstract members. The first constructor to get a Graphics object measures the screen
 * DPI once into a static field that every instance shares. LogicalToScreen and LogicalToPhysical
 * then rescale integer sizes from that DPI, the second only while printing.
 */
using System.Drawing;


namespace DravoTec.WinForms.Internal
{
#region ScaleInfo
    public abstract class ScaleInfoBase
    {
        public int                      m_visibleSeriesCount;
        public int                      m_seriesCount;
        public int                      m_pointCount;
        public bool                     m_multiStacked;
        public short                    m_ySign;
        public short                    m_xSign;
        public RECT                     m_rcControl; // screen rectangle
        public RECT                     m_rcChart; // chart rectangle (margins that scroll with the chart)
        public int                      m_zDesp;    // Z displacement (axis crossing)
        public bool                     m_bHorizontal;
        public int                      m_nDepth;    // 3d depth
        public int                      m_nSideBySide;
        public PaneScaleInfo[]          m_paneInfo;
        public short                    m_nRemainder;   // x mark number with value rounding
        public int                      m_nScrollPos;
        public int                      m_nNumMark;     // x number of marks with value rounding
        public bool                     m_bUseXData;
        // series iteration
        public int                      m_firstSeries;
        public int                      m_lastSeries;
        public short                    m_seriesSign;
        // point iteration
        public int                      m_firstPoint;
        public int                      m_lastPoint;
        public short                    m_pointSign;
        public short                    m_x3DSig;
        public short                    m_zSig;
        public bool                     m_rotatedView;
        public IEngine3D                m_engine3D;
        public short                    m_nLogX;
        public short                    m_nLogY;

        // Gallery type flags
        public GalleryProp              m_dwTypeProp;
        public IData                    m_data;                 // bound or unbound data
        public IData                    m_dataRaw;              // temp data if using a transform
        public UsedMargins              m_usedMargins;
        public ScaleFlags               m_flags;
        public RepaintFlags             m_pendingUpdates;          // chart structure changes
        public int                      m_minYPix,
                                        m_maxYPix,
                                        m_minXPix,
                                        m_maxXPix;              // pixel limits
        public int                      m_zMax;                 // max Z in pixels
        public int                      m_xyDist;               // pixel distance between X and Y coordinate systems

        public int                      m_xWall,
                                        m_zWall;
        public AllowChanges             m_chartAllowChanges;    // bit mask of interactive changes allowed
        public AttributesFlags          m_attributesFlags;
        public ChartStyles              m_chartStyleMask;

        public abstract bool HasXYData();
        /// <summary>
        /// Reads HasXYData on every access and never reads the m_bUseXData field, so the two can
        /// differ.
        /// </summary>
        public bool UseXData { get { return HasXYData(); } }

        public abstract Rectangle[] GetMarginsArray();
        public abstract void ScrollDataTo( int position );
        public abstract void GetSeriesRange( int seriesIndex, out int seriesStart, out int seriesCount );

        public int m_wallWidth; // 3D wall
        internal Axis2[] axes;

        /// <summary>
        /// Static and shared by all instances. A value of 0 means the DPI has not been measured yet
        /// or no Graphics could be created.
        /// </summary>
        static int s_screenDpi;

        protected ScaleInfoBase()
        {
            // Measures only while the value is still 0. If CreateGraphics returned null, the field
            // stays 0 and a later constructor tries again.
            if ( s_screenDpi == 0 )
            {
                // A temporary Label is used only to get a Graphics for reading DpiX. Both are
                // disposed once the value is read.
                System.Windows.Forms.Label label = new System.Windows.Forms.Label();
                Graphics gr = label.CreateGraphics();
                if ( gr == null )
                {
                    s_screenDpi = 0;
                }
                else
                {
                    s_screenDpi = (int)gr.DpiX;
                    gr.Dispose();
                }
                label.Dispose();
            }
        }
        public static int LogicalToScreen( int n )
        {
            // At 96 DPI, or when the DPI is unknown, logical units equal screen pixels, so n is
            // returned unchanged.
            if ( s_screenDpi == 96 || s_screenDpi == 0 )
                return n;
            // Multiplies before dividing so the integer division loses less. For example, at 120
            // DPI, n = 10 gives 1200 / 96 = 12.
            return n * s_screenDpi / 96;
        }
        public static int ScreenDpi { get { return s_screenDpi; } }
        public bool IsFlag( AttributesFlags flag )
        {
            // Returns true when any bit of the given mask is set. A combined mask therefore
            // matches if just one of its flags is on.
            return ( ( m_attributesFlags & flag ) != 0 );
        }
        public bool IsStyle( ChartStyles style )
        {
            return ( ( m_chartStyleMask & style ) != 0 );
        }
        public bool IsChangeAllowed( AllowChanges chartStyle )
        {
            return ( ( m_chartAllowChanges & chartStyle ) != 0 );
        }
        public int LogicalToPhysical( int n )
        {
            long l;
            // Converts only when the Print flag is set and m_nLogX is nonzero; in every other case
            // n passes through. For example, with m_nLogX = 600, a screen DPI of 96 and n = 10,
            // the result is 6000 / 96 = 62 after truncation.
            if ( m_nLogX != 0 && ( m_flags & ScaleFlags.Print ) != 0 )
            {
                l = n * m_nLogX;
                return (int)( l / s_screenDpi );
            }
            return n;
        }
        public double LogicalToPhysical( double d )
        {
            // Uses the same ratio as the integer overload without truncating, so 10 becomes 62.5
            // with the values above.
            if ( m_nLogX != 0 && ( m_flags & ScaleFlags.Print ) != 0 )
                return d * m_nLogX / s_screenDpi;
            return d;
        }
        public bool IsPrinting
        {
            get
            {
                return ( ( m_flags & ScaleFlags.Print ) != 0 );
            }
        }
        public bool HasFloor
        {
            get
            {
                return ( ( m_flags & ScaleFlags.Floor ) != 0 );
            }
        }
        public bool EvenSpacing
        {
            get
            {
                return ( ( m_flags & ScaleFlags.EvenSpacing ) != 0 );
            }
        }
    };
#endregion
}
