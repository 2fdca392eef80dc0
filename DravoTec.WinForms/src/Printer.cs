using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
#region Printer
    /// <summary>
    /// This class provides support for printing.
    /// </summary>
    public class Printer : IDisposable, IPersistable, IRequiresAmbient
    {
        public Printer()
        {
            m_margins = new PersistentMargins( 50, 50, 50, 50 );
        }
        internal Printer( Chart control ) : this()
        {
            m_control = control;
            m_ambient = control;
        }
/// <include file='IDisposable.xml' path='//method[@name="IDisposable.Dispose"]/*' />
        void IDisposable.Dispose()
        {
            if ( m_document != null )
                m_document.Dispose();
        }
        void IRequiresAmbient.SetAmbient( IAmbient ambient )
        {
            m_ambient = ambient;
            m_control = (Chart)ambient;
        }
        void IPersistable.Serialize( bool saving, IPersistBase serializer )
        {
            serializer.Serialize( "ForceColors", ref m_bForceColors, false );
            serializer.Serialize( "UsePrinterResolution", ref m_bUsePrinterResolution, false );
            serializer.Serialize( "Compress", ref m_bCompress, false );
            m_orientation = (PageOrientation)serializer.Serialize( "Orientation", m_orientation, PageOrientation.Default );
            m_margins = (PersistentMargins)serializer.Serialize( "Margins", m_margins, "MyMargins", ObjFlags.ShallowCopy );
            serializer.Serialize( "DrawBackground", ref m_bDrawing, false );
        }
/// <summary>
/// Creates a new instance of PrintDocument if it is not already iniitalized, that is, if it is null.
/// </summary>
/// <remarks>
/// Creates a new instance of PrintDocument, sets up
/// handlers for the BeginPrint, EndPrint and PrintPage events.
/// </remarks>
        void CheckDocument()
        {
            if ( m_document != null )
                return;
            m_document = new PrintDocument();
            // A rich-text or missing first title cannot serve as a plain document name, so the
            // localized "Chart" string is used instead.
            if ( ! m_control.ShouldSerializeTitles() || m_control.Titles[0] == null || m_control.Titles[0].RichText )
                m_document.DocumentName = m_ambient.GetStringFromTable( "Chart" );
            else
                m_document.DocumentName = m_control.Titles[0].Text;
            // Default leaves the printer's own orientation untouched.
            if ( m_orientation != PageOrientation.Default )
                m_document.DefaultPageSettings.Landscape = ( m_orientation == PageOrientation.Landscape );
            if ( (System.Drawing.Printing.Margins)m_margins != null )
                m_document.DefaultPageSettings.Margins = (System.Drawing.Printing.Margins)m_margins;
            m_document.BeginPrint += new PrintEventHandler( BeginPrint );
            m_document.EndPrint += new PrintEventHandler( EndPrint );
            m_document.PrintPage += new PrintPageEventHandler( Print );

            // Each new document starts as a page-range print; only Print(-1, -1) or choosing
            // Selection in the print dialog switches to region printing.
            m_bPrintingRegion = false;
        }
/// <summary>
/// Gets or sets the document to print.
/// </summary>
/// <value>
/// The <b>PrintDocument</b> for the printing operation.
/// </value>
/// <remarks>
/// Returns the current PrintDocument object. Note that this property returns null if nothing has been printed yet.
/// Setting this property to a new value, disposes the currently used document.
/// Note that the Document property can be set to null to force a new PrintDocument object to be created during the
/// next operation.
/// </remarks>
        public PrintDocument Document
        {
            get
            {
                CheckDocument();
                return m_document;
            }
            set
            {
                if ( m_document != null )
                    m_document.Dispose();
                m_document = value;
            }
        }
/// <summary>
/// Prints the whole chart.
/// </summary>
        public void Print()
        {
            Print( 0, 0 );
        }
/// <summary>
/// Prints part of the chart.
/// </summary>
/// <remarks>
/// When both parameters are 0, the whole chart will be printed.
/// The printed area can cover multiple pages. This function assigns the values to the 
/// <b>FromPage</b> and <b>ToPage</b> properties.
/// </remarks>
/// <param name="fromPage">
/// The number of the first page to print.
/// </param>
/// <param name="toPage">
/// The number of the last page to print.
/// </param>
        public void Print( int fromPage, int toPage )
        {
            CheckDocument();
            // -1 for both pages requests printing the visible region instead of a page range.
            if ( fromPage == -1 && toPage == -1 )
                m_bPrintingRegion = true;
            if ( fromPage >= 0 )
                m_document.PrinterSettings.FromPage = fromPage;
            if ( toPage >= 0 )
                m_document.PrinterSettings.ToPage = toPage;
            m_document.Print();
            // The document is dropped after every print, so the next operation builds a fresh one
            // from the current title, margins and orientation.
            m_document.Dispose();
            m_document = null;
        }
/// <summary>
/// Displays the standard Print dialog box.
/// </summary>
/// <remarks>
/// Displays a dialog box, which let the user to choose a printer, 
/// define the range of pages to print, adjust the number of copies, choose whether 
/// to collate the copies of the chart. If the user chooses the OK button to confirm
/// the printer settings, this method starts the printing as if the Print method was called.
/// </remarks>
/// <returns>
/// A member of the <see cref='System.Windows.Forms.DialogResult'/> enumeration. It specifies 
/// whether the dialog box was cancelled or OK was clicked.
/// </returns>
        public DialogResult PrintDialog()
        {
            return PrintDialog( false );
        }
/// <summary>
/// Displays the standard print dialog box.
/// </summary>
/// <remarks>
/// Same as the PrintDialog() function, but includes an additional parameter that allows 
/// the print range axis (from - to) to be not selectable.
/// </remarks>
/// <param name="fromTo">
/// Specifies whether it is possible to choose only a portion
/// of the pages to print in this dialog.
/// </param>
/// <returns>
/// A member of the <see cref='System.Windows.Forms.DialogResult'/> enumeration. It specifies 
/// whether the dialog box was canceled or the OK button was chosen.
/// </returns>
        public DialogResult PrintDialog( bool fromTo )
        {
            CheckDocument();
            DialogResult r;
            System.Windows.Forms.PrintDialog pd = new System.Windows.Forms.PrintDialog();
            pd.UseEXDialog = true;
            pd.Document = m_document;
			pd.AllowSomePages = fromTo;
			pd.AllowSelection = true;
            r = pd.ShowDialog();
            if ( r == DialogResult.OK )
            {
                m_document = pd.Document;
                // A Selection range prints only the visible region, as a single page.
                m_bPrintingRegion = ( pd.PrinterSettings.PrintRange == PrintRange.Selection );
                try
                {
                    m_document.Print();
                }
                catch {}
            }
            pd.Dispose();
            m_document.Dispose();
            m_document = null;
            return r;
        }
/// <summary>
/// Displays the standard Print Preview dialog box.
/// </summary>
/// <returns>
/// A member of the <see cref='System.Windows.Forms.DialogResult'/> enumeration. It specifies 
/// whether the dialog box was canceled or the OK button was chosen.
/// </returns>
///<remarks>
/// Displays a dialog box to let the user preview the document before printing takes place.
///</remarks>
        public DialogResult PrintPreview()
        {
            CheckDocument();
            DialogResult r;
            System.Windows.Forms.PrintPreviewDialog ppd = new System.Windows.Forms.PrintPreviewDialog();
            ppd.Document = m_document;
            r = ppd.ShowDialog();
            ppd.Dispose();
            m_document.Dispose();
            m_document = null;
            return r;
        }
/// <summary>
/// Displays the standard Page Setup dialog box.
/// </summary>
/// <returns>
/// A member of the <see cref='System.Windows.Forms.DialogResult'/> enumeration. It specifies 
/// whether the dialog box was canceled (DialogResult.Cancel) or the OK 
/// button was chosen (DialogResult.OK).
/// </returns>
        public DialogResult PageSetup()
        {
            DialogResult r;
            System.Windows.Forms.PageSetupDialog psd = new System.Windows.Forms.PageSetupDialog();

            // The dialog edits a fresh PageSettings, so cancelling leaves the stored margins and
            // orientation unchanged.
            PageSettings ps = new PageSettings();
            if ( (System.Drawing.Printing.Margins)m_margins != null ) 
                ps.Margins = (System.Drawing.Printing.Margins)m_margins;
			if(m_orientation != PageOrientation.Default)
			ps.Landscape = ( m_orientation == PageOrientation.Landscape );
            psd.PageSettings = ps;
            psd.AllowPaper = false;
            psd.AllowPrinter = false;
            r = psd.ShowDialog();
            if ( r == DialogResult.OK )
            {
                // Margins are copied out so later changes to the dialog's settings do not reach
                // the stored value.
                this.m_margins = new PersistentMargins( ps.Margins );
                m_orientation = ((psd.PageSettings.Landscape) ? PageOrientation.Landscape : PageOrientation.Portrait);
            }
            return r;
        }

        void BeginPrint( object sender, PrintEventArgs e )
        {
            ScaleInfoBase scaleInfo; 
            Axis[] axarr;
            int i;

            // These flags are passed to Frame.EndPaint in EndPrint, and the first PrintPage call
            // overwrites them with the flags returned by BeginPaint.
            m_layoutFlags = LayoutFlag.FullLayout | LayoutFlag.NoVisible;
            m_control.BeginUpdate();
            // Lowered here and raised again in EndPrint; the two calls must stay paired or later
            // layouts stay suppressed or enabled.
            m_control.Frame.IgnoreLayout--;

            // A selection print covers only the region already on screen, so it is always exactly
            // one page.
            if ( m_bPrintingRegion )
            {
                m_nStartPage = 1;
                m_nEndPage = 1;
            }
            else
            {
                m_nStartPage = m_document.PrinterSettings.FromPage;
                m_nEndPage = m_document.PrinterSettings.ToPage;
                // FromPage is 0 when no range was chosen; page numbers start at 1.
                if ( m_nStartPage <= 0 )
                    m_nStartPage = 1;
            }

            // Saved so EndPrint can undo the Compress and Monochrome changes made below.
            m_extraStyle = m_control.ExtraStyle;

            axarr = m_control.GetAxes( true );
            // Positions are stored in axis order, skipping null axes; EndPrint restores them by
            // walking GetAxes(true) the same way, so the axis list must not change during
            // printing.
            m_arrScrollPos = new int[axarr.Length];
            i = 0;
            foreach ( Axis ax in axarr )
            {
                if ( ax != null )
                    m_arrScrollPos[i++] = ax.ScrollPosition;
            }

            if ( m_bCompress )
                m_control.ExtraStyle &= ~ChartStyles.UseAnimation;

            // black and white printers get a monochrome chart
            if ( !m_document.PrinterSettings.SupportsColor && !m_bForceColors )
                m_control.ExtraStyle |= ChartStyles.Monochrome;

            scaleInfo = m_ambient.ScaleInfo;
            // Zero resolution turns LogicalToPhysical into a pass-through, so the chart prints at
            // logical size.
            if ( !m_bUsePrinterResolution )
            {
                scaleInfo.m_nLogY = 0;
                scaleInfo.m_nLogX = 0;
            }
            else
            {
                // The resolution is truncated to short to fit the scale fields.
                scaleInfo.m_nLogX = (short)m_document.DefaultPageSettings.PrinterResolution.X;
                scaleInfo.m_nLogY = (short)m_document.DefaultPageSettings.PrinterResolution.Y;
            }

            m_bRedraw = true;
        }

        void EndPrint( object sender, PrintEventArgs e )
        {
            ScaleInfoBase scaleInfo;
            Axis[] axarr;
            int i;

            // Resets the resolution so screen drawing after printing is not scaled to printer
            // dots.
            scaleInfo = m_ambient.ScaleInfo;
            scaleInfo.m_nLogX = 0;
            scaleInfo.m_nLogY = 0;
            m_control.ExtraStyle = m_extraStyle;
            i = 0;
            axarr = m_control.GetAxes( true );
            foreach ( Axis ax in axarr )
            {
                if ( ax != null )
                    ax.ScrollPosition = m_arrScrollPos[i++];
            }
            // EndPaint needs the flags from the first page's BeginPaint; if no page was printed it
            // gets the full-layout flags set in BeginPrint.
            m_control.Frame.EndPaint( null, m_layoutFlags );
            m_control.Frame.IgnoreLayout++;
            m_control.CancelUpdate();
        }

        void Print( object sender, PrintPageEventArgs e )
        {
            System.Drawing.Rectangle rcPage;
            IGraphicsEx graphics;
            PaintBar paintBar;
            int nPages;
            // Get bounds of page to be printed.
            rcPage = e.MarginBounds;
            ScaleInfoBase scaleInfo = m_ambient.ScaleInfo;

            // MarginBounds is in hundredths of an inch; switching to pixels means rescaling it by
            // dots per inch over 100. Example: 50 at 600 dpi becomes 300 pixels.
            if ( m_bUsePrinterResolution )
            {
                e.Graphics.PageUnit = GraphicsUnit.Pixel;

                System.Drawing.Rectangle rc = rcPage;
                rcPage.X = ChartHelpers.Scale( rc.X, scaleInfo.m_nLogX, 100 );
                rcPage.Width = ChartHelpers.Scale( rc.Width, scaleInfo.m_nLogX, 100 );
                rcPage.Y = ChartHelpers.Scale( rc.Y, scaleInfo.m_nLogY, 100 );
                rcPage.Height = ChartHelpers.Scale( rc.Height, scaleInfo.m_nLogY, 100 );
            }

            graphics = new GraphicsEx( e.Graphics );
            paintBar = PaintBar.NoEvent;
            if ( m_bDrawing )
                paintBar |= PaintBar.Background;

            // The first page lays out the chart and works out the page range
            if ( m_bRedraw )
            {
                m_bRedraw = false;
                m_control.RepaintFor( RepaintFlags.Print );
                // The first page lays out the chart once; later pages reuse the paint and layout
                // flags saved here, so m_bRedraw must be set again in BeginPrint before each print
                // job.
                m_control.Frame.BeginPaint( graphics, ref rcPage, paintBar,
                    out m_paintFlags, out m_layoutFlags );

                if ( scaleInfo.m_nNumMark != 0 )
                    nPages = ( m_control.AxisX.ScrollSize + scaleInfo.m_nNumMark - 1 ) / scaleInfo.m_nNumMark + 1;
                else
                    nPages = 0;

                // An end page of zero, negative or past the last page means print to the last
                // page; the start page is then clamped so the range is never reversed.
                if ( m_nEndPage <= 0 || m_nEndPage > nPages )
                    m_nEndPage = nPages;
                if ( m_nStartPage > m_nEndPage )
                    m_nStartPage = m_nEndPage;
                m_nPageNum = m_nStartPage;
            }

            // Scroll the chart to the part shown on this page
            if ( !m_bPrintingRegion )
                m_control.AxisX.ScrollPosition = (int)( ( m_nPageNum - 1 ) * scaleInfo.m_nNumMark / Math.Abs( m_control.AxisX.MinorStep ) );

            m_control.Frame.DoPaint( graphics, ref rcPage, paintBar, m_paintFlags );

            // Increment Page Count
            m_nPageNum++;
            // Determine whether we have printed all the pages to display.
            e.HasMorePages = ( m_nPageNum <= m_nEndPage );
        }

        public bool ForceColors
        {
            get { return m_bForceColors; }
            set { m_bForceColors = value; }
        }
        public bool Compress
        {
            get { return m_bCompress; }
            set { m_bCompress = value; }
        }
        public bool UsePrinterResolution
        {
            get { return m_bUsePrinterResolution; }
            set { m_bUsePrinterResolution = value; }
        }
        public PageOrientation Orientation
        {
            get { return m_orientation; }
            set { m_orientation = value; }
        }
        public System.Drawing.Printing.Margins Margins
        {
            get { return m_margins; }
            // A copy is stored, so changing the passed object afterwards has no effect.
            set { m_margins = new PersistentMargins( value ); }
        }
        public bool DrawBackground
        {
            get { return m_bDrawing; }
            set { m_bDrawing = value; }
        }
        /// <summary>
        /// During printing this is the next page to print, since it is advanced right after each
        /// page is drawn.
        /// </summary>
        public int CurrentPage { get { return m_nPageNum; } }

        Chart       m_control;
        IAmbient    m_ambient;
        bool m_bForceColors,
             m_bUsePrinterResolution, 
			 m_bCompress,
             m_bDrawing;
        PageOrientation m_orientation;
        PersistentMargins m_margins;

        LayoutFlag  m_paintFlags,
                    m_layoutFlags;
        ChartStyles m_extraStyle;
        int[]       m_arrScrollPos;
        int         m_nEndPage,
                    m_nStartPage,
                    m_nPageNum;
        PrintDocument m_document;
        bool        m_bRedraw;
        bool        m_bPrintingRegion;
    };
#endregion
}
