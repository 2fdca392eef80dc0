/*
 * Part of a Windows Forms chart control that builds its default state, shares process-wide
 * resources and a palette, handles license keys, commands, painting, layout and series lookups,
 * and releases its resources. InitializeDefaults must run before the rest, because most methods
 * read scaleInfo, globalAttributes and frame, which it creates. scaleInfo is the hub the methods
 * share: it holds the chart rectangle, pixel mapping, pending update flags and a copy of the style
 * mask. globalAttributes serves as the fallback whenever no per-series attributes exist. The
 * stateFlags bits link methods together: ChartStateLocked, set during disposal, stops new bars
 * from being post-added, and flag i records whether the current font came through ApplyFont.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.Serialization;
using System.Security;
using System.Windows.Forms;

using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	/// <include file='refdoc/doc_Dummy.xml' path='//Dummy'/>
	[Serializable()]
	[Designer("DravoTec.Designer.WinFormsDesigner,DravoTec.Designer, Version=7.0.4721.17387")]
	[DefaultProperty("AllSeries")]
	[LicenseProvider(typeof(ChartLicenseProvider))]
	public partial class Chart : Control, IDeserializationCallback, IFrameClient, IAdornmentHost, IContainerX, IDualData, IDataAmbient, IPaintDCHost,
		IPersistable, ISerializable, ISupportInitialize, IChartConfig
	{
		// constants
		internal const int	InnerMargin = 10;
		/// <summary>
		/// Adds 5 to InnerMargin, so it is 15.
		/// </summary>
		private const int	OuterMargin = InnerMargin + 5;
		internal const int	DefaultWidth = 375;
		internal const int	DefaultHeight = 250;

		internal const Gallery GanttGallery = Gallery.Gantt;

		internal const string DefaultMask	= "Mask.Default";
		internal const int ExtraStyleFlag	= 8388608;

		/// <include file='refdoc/doc_Dummy.xml' path='//Dummy'/>
		public const double Hidden = 1e+108;

		/// <include file='refdoc/doc_Dummy.xml' path='//Dummy'/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const Gallery DefaultGallery = Gallery.Lines;

		internal const ChartState DefaultFlagSet = ChartState.b;
		internal const string DesignerAssemblyName = "DravoTec.Designer, Version=7.0.4721.17387";

		#region _*_ Static access methods
		/// <summary>
		/// Uses double-checked locking so that only one thread builds the shared resource manager.
		/// The first null test avoids taking the lock once setup is done.
		/// </summary>
		internal static void InitializeResources()
		{
			if (resourceManager == null)
			{
				lock (syncLock)
				{
					// This second test is needed because another thread may have finished setup
					// while this one waited for the lock.
					if (resourceManager == null)
					{
						string namespaceName = typeof(Chart).Namespace;
						ResourceManager manager = CreateResourceManager("Res." + namespaceName, (Type) null);
						resourceSet = manager.GetResourceSet(CultureInfo.InvariantCulture, true, true);
						LicenseHelper.SetResourceSet(resourceSet);
						// resourceManager is assigned last because it is the gate the null checks
						// test. A thread that sees it non-null also finds resourceSet already
						// filled in and handed to LicenseHelper.
						resourceManager = manager;
					}
				}
			}
		}
		internal static object GetResourceObject(string name, bool option)
		{
			// Reads from the shared resourceSet, so InitializeResources has to run first or the
			// set passed on is still null.
			return ChartHelpers.GetResourceObject(resourceSet, name, option);
		}

		private static DravoTec.WinForms.Internal.Palette DefaultPalette
		{
			get
			{
				// Lazily builds a single "Default" palette that every Chart instance shares, with
				// the same double-checked locking as InitializeResources.
				if (sharedPalette == null)
				{
					lock (syncLock)
					{
						if (sharedPalette == null)
						{
							sharedPalette = new DravoTec.WinForms.Internal.Palette("Default");
						}
					}
				}
				return sharedPalette;
			}
		}

		/// <include file='refdoc/doc_Dummy.xml' path='//Dummy'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static DravoTec.WinForms.Internal.IFrame CreateFrame(DravoTec.WinForms.Internal.IFrameClient client)
		{
			return new DockableFrame(client);
		}
		#endregion

		#region _*_ Static members

		static private DravoTec.WinForms.Internal.Palette sharedPalette;
		static private string[] sharedStrings;

		#endregion

		#region _*_ Private members

		private DataValues	dataValues;
		private DataValues	dataValues2;
		private DataSourceSettings dataSourceConfig;
		private Margins chartMargins;

		private ChartStyles chartStyles;
		private AllowChanges allowChanges;

		private SmoothFlags smoothFlags;
		private bool isInitialized;
		private AmbientColor ambientBackColor;
		private AmbientColor ambientForeColor;
		private AmbientColor ambientBorderColor;
		private Color pageColor;
		private DravoTec.WinForms.Internal.Palette palette;
		private AxesStyle axesLook;

		private ChartState stateFlags;
		private string templateText;

		private FileContents dataFileContents;
		private FileContents templateFileContents;

		private AmbientCulture ambientCulture;

		private Attributes3D attributes3D;
		private ChartLicense layoutManager;

		static private ResourceManager resourceManager;
		static private ResourceSet resourceSet;
		private ResourceSet localResources;

		private IAdornment adornment;
		private AxisXCollection axisXCollection;

		private GlobalAttributes globalAttributes;
		private SeriesAttributesCollection seriesAttributes;
		private PointAttributesCollection pointAttributes;
		private TitleCollection titles;

		private PaneCollection panes;
		private HighlightAttributes highlightAttributes;
		private ConditionalAttributesCollection conditionalAttributes;
		private RandomData randomData;

		private PersonalizeAttributes personalizeAttributes;
		private ExtensionCollection extensions;
		private Printer printer;
		private Font chartFont;
		private LegendBox legendBox;
		private DataGrid dataGrid;
		private IFrame frame;

		private CommandCollection commands;
		private ToolBar toolBar;
		private ToolBar menuBar;
		private ChartCommandHandler commandHandler;
		private string[] paletteNames;
		private Hashtable messages;
		private int codePage;

		private ChartCollections dualModeState;
		private ILegendItemCollection[] legendBoxItems;

		private CustomPaintEventHandler customPaintBeforeHandler;
		private CustomPaintEventHandler customPaintAfterHandler;
		private AxisLabelEventHandler axisLabelHandler;
		private PointLabelEventHandler pointLabelHandler;
		private PaintMarkerEventHandler paintMarkerHandler;
		private PaintMarkerEventHandler paintMarkerAfterHandler;
		private ConditionalAttributesEventHandler conditionalAttributesHandler;
		private CommandUIEventHandler commandUiHandler;
		private CommandUIEventHandler commandUiAfterHandler;
		private ChangedByUserEventHandler changedByUserHandler;
		private AxisEventHandler axisHandler;
		private EventHandler changeHandler;
		private UserZoomingEventHandler userZoomingHandler;
		private EventHandler attributesChangedHandler;

		private int initializingDepth;

		private Size clientSize;
		private bool highlightShown;
		private Control parentControl;

		#endregion

		#region _*_ Internal members

		private ChartSurface canvas;
		private ChartScaleInfo scaleInfo;
		private bool zoomEnabled;
		private GalleryPaintMark currentPaintMark;

		#endregion

		#region _*_ Static fields
		internal static PointAttributes linePointAttributes;
		internal static PointAttributes barPointAttributes;
		internal static PointAttributes piePointAttributes;
		internal static PointAttributes areaPointAttributes;
		#endregion

		private EventHandler				backColorChangedHandler;

		private ProcessUrlEventHandler processUrlHandler;
		private HitTestEventHandler hitTestHandler;
		private HitTestEventHandler hitTestSeriesHandler;
		private HitTestEventHandler hitTestPointHandler;
		private HitTestEventHandler hitTestAxisHandler;
		private HitTestEventHandler hitTestLegendHandler;
		private GetTipEventHandler getTipHandler;
		private PointLabelEventHandler dataChangedByUserHandler;

		#region _*_ Private & Internal methods

		/// <summary>
		/// Order matters here: scaleInfo is created before SetChartStyles, because that method
		/// writes scaleInfo.m_chartStyleMask and would throw on a null scaleInfo.
		/// </summary>
		internal void InitializeDefaults()
		{
			this.chartMargins = new Margins(this);
			this.frame = new DockableFrame(this);
			this.attributes3D = new Attributes3D(this);
			scaleInfo = new ChartScaleInfo(this);

			this.dataFileContents = FileContents.Default;
			this.templateFileContents = FileContents.Template;

			panes = new PaneCollection(this);
			axisXCollection = new AxisXCollection(this);

			globalAttributes = new GlobalAttributes(this);
			// Starts the chart as a Lines gallery, which matches the public DefaultGallery
			// constant.
			globalAttributes.ActivateGalleryType(Gallery.Lines, 1, null, null, true);

			palette = DefaultPalette;
			allowChanges = AllowChanges.Default;

			this.SetChartStyles(ChartStyles.Default);
			smoothFlags = SmoothFlags.Default;
			// dataValues and dataValues2 begin as one shared instance. The next line,
			// scaleInfo.RefreshData, runs only after the data object exists.
			dataValues2 = dataValues = new DataValues(this);

			scaleInfo.RefreshData();
			axesLook = AxesStyle.FlatFrame;
			chartFont = null;

			highlightAttributes = new HighlightAttributes(this);
			personalizeAttributes = new PersonalizeAttributes(this);

			this.InitializeDrawSurface();

			ambientBackColor = new AmbientColor(ElementColor.Back);
			ambientForeColor = new AmbientColor(ElementColor.Text);
			ambientBorderColor = new AmbientColor(ElementColor.NoData);
			ambientCulture = new AmbientCulture();
			this.ApplyDefaultBorder();
			this.ApplyDefaultBackground();
			this.LegendBox.Visible = true;
		}
		/// <summary>
		/// ChartStateLocked is set first, so that AddDockableBar skips frame.PostAdd for any bar
		/// added while teardown runs.
		/// </summary>
		private void DisposeResources()
		{
			stateFlags |= ChartState.ChartStateLocked | ChartState.m;
			if (localResources != null)
			{
				localResources.Dispose();
				localResources = null;
			}
			// The second argument is true only when flag i is clear, that is, when the current
			// font was not supplied through ApplyFont.
			ChartHelpers.DisposeFont(ref chartFont, (stateFlags & ChartState.i) == 0);
			if (globalAttributes != null) { ((IDisposable) globalAttributes).Dispose(); }
			if (frame != null) { frame.Dispose(); }
			// Of the objects released here, only the adornment and localResources are set back to
			// null.
			if ((object) this.adornment != null) { ((IDisposable) this.adornment).Dispose(); this.adornment = null; }
			ApplyChangeFlags(ChartChangeFlags.r);
			if (scaleInfo.m_engine3D != null) { ((IDisposable) scaleInfo.m_engine3D).Dispose(); }
			((IDisposable) axisXCollection).Dispose();
			((IDisposable) panes).Dispose();
			ChartHelpers.DisposeObject(toolBar);
			ChartHelpers.DisposeObject(menuBar);
			ChartHelpers.DisposeObject(legendBox);
			ChartHelpers.DisposeObject(dataGrid);
			ChartHelpers.DisposeObject(highlightAttributes);
			ChartHelpers.DisposeObject(printer);
		}
		#endregion

		#region _*_ License access
		/// <include file='refdoc/doc_Dummy.xml' path='//Dummy'/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetLicenseString(string licenseString)
		{
			// Resources are loaded before any license work because InitializeResources hands the
			// resource set to LicenseHelper.
			InitializeResources();
			// A null string clears the current license. A non-null string takes effect only when
			// no license exists yet. If one is already set, the string is ignored.
			if (licenseString == null)
			{
				ChartLicenseProvider.CurrentLicense = null;
				return;
			}
			ChartLicense license = ChartLicenseProvider.CurrentLicense;
			if (license == null)
			{
				license = new ChartLicense(typeof(Chart));
				license.ApplyLicenseKey(licenseString);
				ChartLicenseProvider.CurrentLicense = license;
			}
		}
		/// <summary>
		/// Applies the key, then ORs the given flags into the stored flags. The throttle branch
		/// runs only when a persisted flag exists and the throttle is active. Then ShouldSkipCheck
		/// either turns the throttle off and returns, or the persistent flag is cleared.
		/// </summary>
		private static void ValidateLicense(ChartLicense license, string key, LicenseFlags flags)
		{
			license.ApplyLicenseKey(key);
			license.SetStoredFlags(license.GetStoredFlags() | flags);
			if (license.HasPersistedFlag())
			{
				if (ChartLicense.IsThrottleActive())
				{
					if (license.ShouldSkipCheck())
					{
						ChartLicense.SetThrottleActive(false);
						return;
					}
					license.ClearPersistentFlag();
				}
			}
		}

		internal ChartLicense License { get {return layoutManager;}}
		#endregion

		#region _*_ Internal frame wrappers
		internal IFrame Frame { get {return frame;}}
		internal void ApplyFont(Font font)
		{
			// The old font is released only when a different font replaces it. Passing the current
			// font again keeps it and only updates the flag and repaints.
			if (this.chartFont != font)
			{
				ChartHelpers.DisposeFont(ref chartFont, (stateFlags & ChartState.i) == 0);
			}
			if (font != null)
			{
				this.chartFont = font;
				// Flag i marks the font as set through this method, which changes the argument
				// later passed to DisposeFont.
				stateFlags |= ChartState.i;
			}
			else
			{
				chartFont = null;
				stateFlags &= ~ChartState.i;
			}
			// Every font change, including a reset to null, forces a full recalculation and
			// repaint.
			this.RepaintFor(RepaintFlags.RecalcAll);
		}
		#endregion

		/// <summary>
		/// A newly created command handler is always initialized, whatever the argument says.
		/// </summary>
		internal void EnsureCommandHandler(bool initialize)
		{
			if (commandHandler == null)
			{
				commandHandler = new ChartCommandHandler();
				initialize = true;
			}
			if (initialize)
			{
				commandHandler.Initialize(this);
			}
		}
		/// <summary>
		/// Works like EnsureCommandHandler: a newly created collection forces both bind and created
		/// to true, so the first call always binds.
		/// </summary>
		internal void EnsureCommands(bool bind, bool created, bool option)
		{
			if (commands == null)
			{
				commands = new CommandCollection();
				bind = true;
				created = true;
			}
			if (bind)
			{
				CommandBinder.BindCommands(this, created, option);
			}
		}


		/// <summary>
		/// Command state updates are dropped until the command handler exists.
		/// </summary>
		internal void UpdateCommandStates(RepaintFlags flags) { if (commandHandler != null) commandHandler.UpdateCommandStates(flags); }

		internal void HandleCommand(object sender, CommandsEventArgs e)
		{
			// The helper is created on demand, so command events never hit a null handler.
			EnsureCommandHandler(false);
			commandHandler.HandleCommandEvent(sender, e);
		}

		/// <summary>
		/// Ids 29481 to 29500 map to gallery values 1 to 20. For example, 29483 - 29481 + 1 = 3.
		/// Any other id is cast to Gallery directly.
		/// </summary>
		internal void ChangeGallery(int series, int commandId)
		{
			Gallery gallery;
			if (commandId >= 29481 && commandId <= 29500)
			{
				gallery = (Gallery) (commandId - 29481 + 1);
			}
			else
			{
				gallery = (Gallery) commandId;
			}
			SeriesAttributes attributes;
			// Series -1 means the global attributes, whose Gallery property is not set here. The
			// change is left to ApplyGalleryChange.
			if (series == -1)
			{
				attributes = globalAttributes;
			}
			else
			{
				attributes = Series[series];
				attributes.Gallery = gallery;
			}
			// When the change is rejected, the command states are refreshed and a system beep
			// plays. A SecurityException from the beep is swallowed so the rejection itself never
			// throws.
			if (!globalAttributes.ApplyGalleryChange(attributes, gallery, true))
			{
				this.UpdateCommandStates(RepaintFlags.RecreateScene);
				try
				{
					System.Media.SystemSounds.Beep.Play();
				}
				catch (System.Security.SecurityException)
				{
				}
			}
		}

		/// <summary>
		/// The bar is always added to the frame. Double buffering is turned off on the bar when the
		/// chart's DoubleBuffer style is clear, and PostAdd is skipped while the chart is locked.
		/// </summary>
		private void AddDockableBar(IDockableBar bar)
		{
			frame.Add(bar, IsDesignMode);
			if ((chartStyles & ChartStyles.DoubleBuffer) == 0)
			{
				bar.BarEvent(BarEvent.SetDoubleBuffer, false);
			}
			if ((stateFlags & ChartState.ChartStateLocked) == 0)
			{
				frame.PostAdd(bar);
			}
		}

		/// <summary>
		/// Runs extensions' background painting first, then builds a paint mark, stores it as
		/// currentPaintMark and paints the gallery through the frame. A border paint with a full
		/// frame border is widened to RenderAll.
		/// </summary>
		internal GalleryPaintMark CreatePaintContext(PaintBar paintBar, IGraphicsEx gx)
		{
			if ((paintBar & PaintBar.Background) != 0)
			{
				if (extensions != null)
				{
					extensions.InvokeExtensionMethod(ExtensionKind.Paint, IPaintXMethod.PaintBackground,
						new object[] { gx, (Rectangle) scaleInfo.m_rcControl, scaleInfo.IsPrinting, scaleInfo.m_nLogX, scaleInfo.m_nLogY });
				}
				if ((paintBar & PaintBar.Border) != 0 && frame.FullBorder)
				{
					paintBar |= PaintBar.RenderAll;
				}
			}
			GalleryPaintMark mark = new GalleryPaintMark(this, false, true);
			// A full render stretches the chart rectangle to the whole length of the X axis, max
			// minus min times pixels per unit. It stretches the height for a vertical axis and the
			// width otherwise. The rectangle and its pixel mapping are restored after painting, so
			// this change must not outlive the call.
			if ((paintBar & PaintBar.RenderMask) == PaintBar.RenderFull)
			{
				mark.m_fullPaint = true;
			}
			RECT saved = scaleInfo.m_rcChart;
			if (mark.m_fullPaint)
			{
				Axis axis = AxisX;
				// Example: an axis from 0 to 50 at 4 pixels per unit gives length 200, so a
				// horizontal axis sets right = left + 200. The int cast truncates any fraction.
				int length = (int)((axis.ValidatedMax - axis.ValidatedMin) * axis.PixelsPerUnit);
				if (axis.IsHorizontal(scaleInfo) == false)
				{
					scaleInfo.m_rcChart.bottom = scaleInfo.m_rcChart.top + length;
				}
				else
				{
					scaleInfo.m_rcChart.right = scaleInfo.m_rcChart.left + length;
				}
				scaleInfo.UpdatePixelMapping();
			}
			mark.m_wPaintBar = paintBar;
			mark.m_gx = gx;

			currentPaintMark = mark;
			int paintedCount;
			mark.PaintGallery(frame, paintBar, out paintedCount);
			if (mark.m_fullPaint)
			{
				// Restores the rectangle saved before the stretch and rebuilds the pixel mapping,
				// so later hit tests and paints use the normal geometry.
				scaleInfo.m_rcChart = saved;
				scaleInfo.UpdatePixelMapping();
			}
			return mark;
		}

		#region _*_ Layout

		/// <summary>
		/// Does nothing while frame.IgnoreLayout is positive. If no graphics is passed, it creates
		/// one and disposes it at the end. A pending layout update runs before a pending size
		/// update, because rendering depends on the recalculated layout.
		/// </summary>
		private void ComputeChartBounds(IGraphicsEx gx, bool printing, ref System.Drawing.Rectangle bounds)
		{
			if (frame.IgnoreLayout > 0)
			{
				return;
			}
			bool ownsGraphics = false;
			if (gx == null)
			{
				gx = ChartHelpers.CreateGraphics(this);
				ownsGraphics = true;
			}
			if ((scaleInfo.m_pendingUpdates & RepaintFlags.Layout) != 0)
			{
				this.RecalculateLayout(gx, false);
			}
			if ((scaleInfo.m_pendingUpdates & RepaintFlags.Size) != 0)
			{
				// An empty rectangle means the caller gave no bounds, so the canvas rectangle is
				// used instead. ComputeDefaultBounds and ComputeBounds always pass an empty one.
				if (bounds.IsEmpty)
				{
					bounds = GetCanvasRectangle();
				}
				scaleInfo.Render(gx, printing, ref bounds);
			}
			if (ownsGraphics)
			{
				((IDisposable) gx).Dispose();
			}
		}
		private void ComputeDefaultBounds()
		{
			Rectangle bounds = Rectangle.Empty;
			ComputeChartBounds(null, scaleInfo.IsPrinting, ref bounds);
		}
		private void ComputeBounds(IGraphicsEx gx, bool printing)
		{
			Rectangle bounds = Rectangle.Empty;
			ComputeChartBounds(gx, printing, ref bounds);
		}
		#endregion

		#region _*_ Drawing options

		private void SetChartStyles(ChartStyles styles)
		{
			chartStyles = styles;
			scaleInfo.m_chartStyleMask = styles;
		}
		/// <summary>
		/// Sets or clears the given bits and copies the result to scaleInfo, so the two style
		/// copies never drift apart.
		/// </summary>
		private void UpdateChartStyles(ChartStyles styles, bool value)
		{
			if(value)
				chartStyles |= styles;
			else
				chartStyles &= ~styles;
			scaleInfo.m_chartStyleMask = chartStyles;
		}

		/// <summary>
		/// Returns true if any of the given bits is set, not only when all of them are.
		/// IsChangeAllowed below works the same way.
		/// </summary>
		internal bool HasChartStyle(ChartStyles styles) {return ((chartStyles & styles) != 0 ? true : false);}

		internal bool IsChangeAllowed(AllowChanges changes) {return (allowChanges & changes) != 0;}

		#endregion

		#region _*_ metamethods

		/// <summary>
		/// Index -1 returns the global attributes. Otherwise a per-series entry wins, and if none
		/// exists the global attributes supply one for that index.
		/// </summary>
		internal SeriesAttributes GetSeriesAttributes(int index)
		{
			if (index == -1)
			{
				return globalAttributes;
			}
			SeriesAttributes attributes = null;
			if (seriesAttributes != null)
			{
				attributes = seriesAttributes.GetAttributesAt(index);
			}
			if (attributes == null)
			{
				attributes = globalAttributes.GetSeriesAttributes(index);
			}
			return attributes;
		}
		internal void GetSeriesRange(int index, out int first, out int count)
		{
			// In mixed-gallery mode, series are walked in consecutive groups, each as wide as its
			// gallery's paint series count. Example: groups of 2 and 3 with index 3. The first
			// group covers 0 and 1, so start becomes 2, and 2 + 3 > 3 gives first = 2, count = 3.
			// An index past every group leaves first = -1 and count = 1.
			if (globalAttributes.HasMultiFlag(MultiFlag.Gallery) && this.HasMultiFlags())
			{
				int start = 0;
				count = 1;
				first = -1;
				while (start < scaleInfo.m_seriesCount)
				{
					SeriesAttributes attributes = Series[start];
					IGalleryType galleryType = attributes.GalleryType;
					int galleryIndex = attributes.GalleryIndex;
					// An int NumSeriesPaint attribute overrides the gallery's own series count.
					object value = galleryType.GetAttr(galleryIndex, GalleryAttribute.NumSeriesPaint, null, null);
					int numSeries;
					if (value is int)
					{
						numSeries = (int) value;
					}
					else
					{
						numSeries = galleryType.GetNumSeries(galleryIndex);
					}
					if (start + numSeries > index)
					{
						count = numSeries;
						first = start;
						return;
					}
					start += numSeries;
				}
				return;
			}

			SeriesAttributes seriesAttr = globalAttributes;
			if (seriesAttributes != null)
			{
				seriesAttr = seriesAttributes.GetAttributesAt(index) ?? globalAttributes;
			}
			count = seriesAttr.GetPaintSeriesCount();

			if (count == 1)
			{
				first = index;
				return;
			}

			// Rounds the index down to the start of its group. For example, with count 2, index 5
			// gives first = 4.
			int i = index / count;
			first = i * count;
		}

		#endregion

		#region _*_ String encapsulation
		/// <summary>
		/// Prefixes the name with the namespace of DataFlags and a dot.
		/// </summary>
		static internal string GetQualifiedName(string name) {return typeof (DataFlags).Namespace + "." + name;}
		#endregion
	}
}
