/*
 * Writes a chart's drawing as an SVG document, either into an HTML image-map writer (inline) or
 * into the output stream. Output starts in StartStream, which opens the root svg element, and ends
 * in EndStream, which closes and flushes it. Drawing calls in between reach the same writer
 * through IGraphicsEx, which this object implements itself. Handlers of AddContent are called at
 * fixed points around the root tag. Marker, clip and gradient ids are built from a per-control
 * prefix plus counters, so several charts on one page don't clash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Xml;
using System.Globalization;
using System.Threading;

namespace SysaVo.WebForms.Internal
{
    public sealed partial class SvgWriter:IMultiPartOutputWriter, IOutputWriter, IGraphicsEx, IDisposable
    {
        const int InitialValue = 0;

        /// <summary>
        /// Passed on to the owner of every child part whenever it is set, so all parts share one
        /// host.
        /// </summary>
        IPaintDCHost paintHost;
        /// <summary>
        /// Both writers target the same output that StartStream picked: the image-map writer if one
        /// is given, else the stream.
        /// </summary>
        XmlWriter writer;
        HtmlTextWriter htmlWriter;
        SmoothFlags smoothFlags;
        int gradientCounter;
        Dictionary<long, String> gradientIds;
        int imageCounter;
        Dictionary<String, String> imageCache;
        private int clipCounter;
        private int markerCounter;
        Dictionary<String, int> idCounts;
        int imageMapIndex;
        Bitmap scratchBitmap;
        int pageIndex;
        /// <summary>
        /// Copied from the control in StartStream and used for the viewport and, unless the size is
        /// in percent, the width and height.
        /// </summary>
        private Size canvasSize;
        bool isCapturing;
        private Point offsetPoint;
        private Graphics graphics;
        bool ajaxEnabled;
        bool ajaxInline;
        ClipRegion clipRegion;
        /// <summary>
        /// The top of the stack is what IGraphicsEx.CurrentObject returns, or null when the stack
        /// is empty.
        /// </summary>
        Stack<Object> hotSpotStack;
        private IMapHost mapHost;
        private IStyledControl styledControl;
        private Dictionary<String, OutputPart> childParts;
        private bool clipDisabled;
        /// <summary>
        /// Set by InitInstance to the control's ClientID plus "C", or through the ID property, and
        /// put into marker ids to keep them unique per chart.
        /// </summary>
        private string clipIdPrefix;
        private SvgContentEventHandler contentHandler;
        private CultureInfo culture;
        private string suffixText;

        public SvgWriter()
        {
            gradientIds = new Dictionary<long, string>();
            imageCache = new Dictionary<string, string>();
            // A 1x1 bitmap gives a Graphics object that needs no screen or printer. It is exposed
            // through IGraphicsEx.Graphics and freed in Dispose.
            scratchBitmap = new Bitmap(1, 1);
            hotSpotStack = new Stack<object>();
            graphics = Graphics.FromImage(scratchBitmap);
            pageIndex = InitialValue;
            clipCounter = -1;
        }

        [Obsolete("Setting this property will cause invalid SVG files in certain cultures")]
        public CultureInfo Culture
        {
            get { return culture; }
            set { culture = value; }
        }

        public string ID
        {
            get { return clipIdPrefix; }
            set { clipIdPrefix = value; }
        }

        public event SvgContentEventHandler AddContent 
        {
            add
            {
                SvgContentEventHandler current;
                SvgContentEventHandler updated;

                // Lock-free add: if another thread changed the field between the read and the
                // swap, CompareExchange returns a different delegate and the loop retries with the
                // new value.
                do
                {
                    current = contentHandler;
                    updated = (SvgContentEventHandler)Delegate.Combine(current, value);
                } while (Interlocked.CompareExchange(ref contentHandler, updated, current) != current);
            }

            remove
            {
                SvgContentEventHandler current;
                SvgContentEventHandler updated;

                do
                {
                    current = contentHandler;
                    // When the last handler is removed, Delegate.Remove returns null and the field
                    // goes back to having no handlers.
                    updated = (SvgContentEventHandler)Delegate.Remove(current, value);
                } while (Interlocked.CompareExchange(ref contentHandler, updated, current) != current);
            }
        }

        OutputWriterFlags IOutputWriter.Flags
        {
            get { return OutputWriterFlags.Paint | OutputWriterFlags.OwnStream | OutputWriterFlags.AjaxUI | OutputWriterFlags.NoStream | OutputWriterFlags.Cloneable; }
        }

        String IOutputWriter.Mime
        {
            get { return "image/svg+xml"; }
        }

        String IOutputWriter.FileExtension
        {
            get { return "svg"; }
        }

        IOutputWriter IOutputWriter.NextWriter
        {
            get { return null; }
            // The setter ignores its value, so no writer can be chained after this one.
            set { }
        }

        String IOutputWriter.Type
        {
            get { return "svg"; }
        }

        void IOutputWriter.StartStream(Stream stream, OutputInfo info)
        {
            bool widthInPercent, heightInPercent;

            ajaxEnabled = (info.flags & OutputInfoFlags.ContextMenus) != 0;
            ajaxInline = (info.flags & OutputInfoFlags.ToolTips) != 0;
            canvasSize = info.serverControl.SizeInPixels;
            // Throws InvalidCastException if the server control is not a WebControl.
            WebControl iControl = (WebControl)info.serverControl;

            XmlWriterSettings settings = new XmlWriterSettings();
            // With the check off, characters that are not valid in XML are written as they are
            // instead of raising an error.
            settings.CheckCharacters = false;
            // No XML declaration, so the SVG can be written straight into HTML.
            settings.OmitXmlDeclaration = true;

            if (info.imageMapWriter != null)
            {
                writer = XmlWriter.Create((TextWriter)info.imageMapWriter, settings);
                htmlWriter = info.imageMapWriter;
            }
            else
            {
                writer = XmlWriter.Create(stream, settings);
                htmlWriter = new HtmlTextWriter(new StreamWriter(stream));
            }

            widthInPercent = iControl.Width.Type == UnitType.Percentage;
            heightInPercent = iControl.Height.Type == UnitType.Percentage;

            // Handlers run here before the root element exists, so anything they write lands
            // outside the svg element.
            RaiseContentEvent(SvgContentPosition.BeforeOpenMainTag);
            writer.WriteStartElement("svg", "http://www.w3.org/2000/svg");
            writer.WriteAttributeString("xmlns", "xlink", null, "http://www.w3.org/1999/xlink");
            // For a 400x300 canvas this writes "0 0 400 300". Numbers use the invariant culture so
            // a comma decimal separator can't leak into the SVG.
            writer.WriteAttributeString("viewport", String.Format("0 0 {0} {1}", canvasSize.Width.ToString(CultureInfo.InvariantCulture), canvasSize.Height.ToString(CultureInfo.InvariantCulture)));
            // A width given in percent becomes "100%" so the SVG fills its container. Any other
            // unit becomes the pixel width.
            writer.WriteAttributeString("width", widthInPercent ? "100%" : canvasSize.Width.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("height", heightInPercent ? "100%" : canvasSize.Height.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("xml", "space", null, "preserve");
            writer.WriteAttributeString("id", info.controlId);
            writer.WriteAttributeString("class", info.controlId);
            writer.WriteAttributeString("overflow", "hidden");

            // Handlers raised here still see the open root element, after its attributes are
            // written and before any child content.
            RaiseContentEvent(SvgContentPosition.InsideMainTag);
            RaiseContentEvent(SvgContentPosition.AfterOpenMainTag);
        }

        void IOutputWriter.EndStream(Stream stream, OutputInfo info)
        {
            // If StartStream never ran there is nothing to close.
            if (writer == null)
                return;

            CheckStarted();
            PushObject(null);
            RaiseContentEvent(SvgContentPosition.BeforeCloseMainTag);

            // Closes the root svg element opened in StartStream. BeforeCloseMainTag handlers above
            // can still write inside it, while AfterCloseMainTag handlers write after it.
            writer.WriteEndElement();
            RaiseContentEvent(SvgContentPosition.AfterCloseMainTag);

            // The XmlWriter buffers, so without this flush the closing tags may never reach the
            // target.
            writer.Flush();
        }

        IOutputWriter IOutputWriter.InitInstance(IServerControl control)
        {
            // Both casts throw if the control doesn't implement the interface.
            mapHost = (IMapHost)control;
            styledControl = (IStyledControl)control;

            if (control is Control)
                clipIdPrefix = String.Format("{0}C", ((Control)control).ClientID);

            return this;
        }

        void IOutputWriter.OnPreRender()
        {
        }

        IGraphicsEx IOutputWriter.CreateGraphics(OutputInfo info)
        {
            return this;
        }

        IOutputWriter IOutputWriter.Clone()
        {
            // The copy gets none of this writer's state (prefix, host, counters), so InitInstance
            // and StartStream must be called on it again.
            SvgWriter res = new SvgWriter();
            return res;
        }

        String IOutputWriter.ScriptSufix
        {
            get { return "SVG"; }
        }

        Graphics IGraphicsEx.Graphics
        {
            get { return graphics; }
            set { graphics = value; }
        }

        object IGraphicsEx.CurrentObject
        {
            get { return hotSpotStack.Count > 0 ? hotSpotStack.Peek() : null; }
            set { PushObject(value); }
        }

        IPaintDCHost IGraphicsEx.CurrentHost
        {
            get { return paintHost; }

            set
            {
                paintHost = value;

                if (childParts != null)
                {
                    foreach (KeyValuePair<String, OutputPart> item in childParts)
                        item.Value.owner.paintHost = value;
                }
            }
        }

        void IDisposable.Dispose()
        {
            // Fields are nulled after disposal so a second Dispose call does nothing.
            if (graphics != null)
            {
                graphics.Dispose();
                graphics = null;
            }

            if (scratchBitmap != null)
            {
                scratchBitmap.Dispose();
                scratchBitmap = null;
            }
        }

        private void DrawLineWithCaps(Pen pen, float x1, float y1, float x2, float y2)
        {
            // An invisible pen writes nothing: no defs, no line, and no change to markerCounter.
            if (IsPenInvisible(pen))
                return;

            AdjustableArrowCap srcCap = null;
            AdjustableArrowCap dstCap = null;

            // A vertical line at x=10 moves to x=10.5. A 1-pixel stroke centred there covers one
            // pixel column rather than half of two. The same is done for horizontal lines below.
            if (x1 == x2)
            {
                x1 = x2 = x1 + 0.5f;
            }

            if (y1 == y2)
            {
                y1 = y2 = y1 + 0.5f;
            }

            // Only AdjustableArrowCap custom caps get a marker. Other custom caps turn into null
            // here and are not drawn.
            if (pen.StartCap == LineCap.Custom)
                srcCap = pen.CustomStartCap as AdjustableArrowCap;

            if (pen.EndCap == LineCap.Custom)
                dstCap = pen.CustomEndCap as AdjustableArrowCap;

            // The defs must come before the line that points at them through its marker-start
            // and marker-end urls. The ids carry the id prefix and a count, so each line, also in
            // a child part, points at its own arrows.
            String capSuffix = String.Format(CultureInfo.InvariantCulture, "{0}_{1}", clipIdPrefix, markerCounter);
            if (srcCap != null || dstCap != null)
            {
                writer.WriteStartElement("defs");
                if (srcCap != null)
                {
                    String id = "startCap" + capSuffix;
                    // Triangle with its tip at x=0. With Width 3 and Height 4 the path is "M 8 6 L
                    // 0 3 L 8 0 z". The end cap below mirrors it to "M 0 6 L 8 3 L 0 0 z", with
                    // its tip at x=8. The last argument passed each time is the x of that tip.
                    String path = String.Format(CultureInfo.InvariantCulture, "M {0} {1} L 0 {2} L {0} 0 z", srcCap.Height * 2f, srcCap.Width * 2f, srcCap.Width);
                    this.WriteArrowMarker(srcCap, pen, id, path, 0);
                }
                if (dstCap != null)
                {
                    String id = "endCap" + capSuffix;
                    String path = String.Format(CultureInfo.InvariantCulture, "M 0 {1} L {0} {2} L 0 0 z", dstCap.Height * 2f, dstCap.Width * 2f, dstCap.Width);
                    this.WriteArrowMarker(dstCap, pen, id, path, dstCap.Height * 2f);
                }
                writer.WriteEndElement();
            }

            writer.WriteStartElement("line");
            writer.WriteAttributeString("x1", x1.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("y1", y1.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("x2", x2.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("y2", y2.ToString(CultureInfo.InvariantCulture));
            if (srcCap != null)
                writer.WriteAttributeString("marker-start", "url(#startCap" + capSuffix + ")");
            if (dstCap != null)
                writer.WriteAttributeString("marker-end", "url(#endCap" + capSuffix + ")");
            // The counter moves only after a capped line has used it, so the next capped line gets
            // new marker ids.
            if (srcCap != null || dstCap != null)
                markerCounter++;
            WriteStyle(pen, null, null, true);
            writer.WriteEndElement();
        }
    }
}
