namespace DravoTec.WinForms {
	using System;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Resources;
	using System.Runtime.Serialization;
	using System.Security.Permissions;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.IO.Compression;
	using DravoTec.WinForms.Adornments;
	using DravoTec.WinForms.Internal;

	/// <summary>
	/// Dynamic, interactive and configurable charting tool.
	/// Create 2D or 3D multi-pane combination charts containing one or more axes.
	/// </summary>
	public partial class Chart : 
			 Control
		, ISerializable, ISupportInitialize, IDeserializationCallback
		, IAdornmentHost, IPersistable, IDataAmbient
		, IDualData, IPaintDCHost, IContainerX, IFrameClient, IChartConfig		{

		#region Properties
		
		#region S / I.R. / NoDoc
		/// <summary>
		/// Allows to configure what modifications are allowed by users.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AllowChanges AllowChanges {
			get {
				return this.allowChanges;
			}
			set {
				// Any value that includes a bit of AllowChanges.All is stored as int.MaxValue, so
				// every permission flag is set, not only the bits named in the value. Other values
				// are stored exactly as given.
				if((value & AllowChanges.All) != 0)
					this.allowChanges = (AllowChanges)int.MaxValue;
				else
					this.allowChanges = value;
				// Permissions affect the grid, legend, toolbar, zoom and plot area, so all of them
				// are repainted along with the layout.
				RepaintFor(RepaintFlags.Invalidate | RepaintFlags.DataGrid | RepaintFlags.Legend | RepaintFlags.ToolBar | RepaintFlags.Zoom | RepaintFlags.PlotArea | RepaintFlags.Layout);
			}
		}
		/// <summary>
		/// Contains the view3D attributes.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Attributes"), EldevexDescription("Chart.Attributes3D")]
		public Attributes3D View3D {
			get {
				return this.attributes3D;
			}
		}

		/// <summary>
		/// Allows defining a margin for the plot-area.
		/// </summary>
		[Category("Layout"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), EldevexDescription("Chart.PlotAreaMargin")]
		public Margins PlotAreaMargin {
			get {
				return this.chartMargins;
			}
		}

		
		
		/// <summary>
		/// Specifies the background color of the whole chart.
		/// </summary>
		[Browsable(false)]
		public override Color BackColor {
			get {
				return this.ambientBackColor.Get(this);
			}
			set {
				// base.BackColor is set first and the value is then stored in ambientBackColor. The getter
				// reads ambientBackColor.Get(this), so the value returned can differ from base.BackColor.
				base.BackColor = value;
				this.ambientBackColor.Set(value);
				RepaintFor(RepaintFlags.Invalidate | RepaintFlags.Colors | RepaintFlags.Text | RepaintFlags.Background | RepaintFlags.PlotArea);
			}
		}
		/// <summary>
		/// Contains the default text's color for all texts of the chart.
		/// </summary>
		/// <remarks>Indicates a color for all of the text displayed within the chart. The default is Empty, by default the color is calculated relative to the BackColor.</remarks>
		[EldevexDescription("Chart.ForeColor"), Category("Appearance") ]
		public override Color ForeColor {
			get {
				return this.ambientBorderColor.Get(this);
			}
			set {
				// Follows the same order as BackColor. The remarks say an Empty color is worked
				// out from BackColor, and ambientBorderColor.Get returns that resolved color.
				base.ForeColor = value;
				this.ambientBorderColor.Set(value);
				RepaintFor(RepaintFlags.Invalidate | RepaintFlags.Colors | RepaintFlags.Text | RepaintFlags.Background | RepaintFlags.PlotArea);
			}
		}

		/// <summary>
		/// Contains the the background color for the plot-area.
		/// </summary>
		[Category("Appearance"), EldevexDescription("Chart.PlotAreaColor")]
		public Color PlotAreaColor {
			get {
				return this.ambientForeColor.Get(this);
			}
			set {
				// Unlike BackColor and ForeColor, this has no base property to update, and it
				// repaints only the plot area.
				this.ambientForeColor.Set(value);
				RepaintFor(RepaintFlags.PlotArea);
			}
		}

		/// <summary>
		/// Contains palette.
		/// </summary>
		[Category("Appearance")]
		[EldevexDescription("Chart.Palette"), Editor("DravoTec.Designer.ExternalEditor,DravoTec.Designer, Version=7.0.4721.17387", typeof(System.Drawing.Design.UITypeEditor))]
		public string Palette {
			get {
				return this.palette.Name;
			}
			set {
				// Each set builds a new Palette from the name. The getter returns that Palette's
				// Name, which may differ from the string passed in.
				this.palette = new Palette(value);
				RepaintFor(RepaintFlags.Invalidate | RepaintFlags.Colors | RepaintFlags.Text | RepaintFlags.Background | RepaintFlags.PlotArea);
				// oz can be null here, so the color-change event is sent to the bars only when oz
				// exists.
				if (frame != null)
					frame.SendBarEvent(BarEvent.ChangeColors, null);
			}
		}
		
		/// <summary>
		/// Specifies whether the chart definition (data-bound elements) 
		/// is dirty.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool Dirty {
			get {
				// Dirty is the ChartStateRestorePending bit of ns. Setting it changes only that
				// bit.
				return (this.stateFlags & ChartState.ChartStateRestorePending) != 0;
			}
			set {
				if(value)
					this.stateFlags |= ChartState.ChartStateRestorePending;
				else
					this.stateFlags &= ~ChartState.ChartStateRestorePending;
			}
		}
		
		/// <summary>
		/// Contains the optional resource file associated with the chart.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public FileContents FileContents {
			get{ 
				return this.dataFileContents;
			}
			set{ 
				this.dataFileContents = value;
			}
		}

		/// <summary>
		/// Contains the optional resource file associated with the chart template file loaded.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public FileContents TemplateContents {
			get{ 
				return this.templateFileContents;
			}
			set{ 
				this.templateFileContents = value;
			}
		}
		
		/// <summary>
		/// Data binding settings of the component.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataSourceSettings DataSourceSettings{
			get {
				return this.dataSourceConfig ?? (this.dataSourceConfig = new DataSourceSettings(this));
			}
		}
		
		/// <summary>
		/// Data source that supplies binding information to the chart component.
		/// </summary>
		[
		Category("Data"), EldevexDescription("Chart.DataSource"),
		DefaultValue(null), AttributeProvider(typeof(IListSource)),
		RefreshProperties(RefreshProperties.Repaint),
		TypeConverter("System.Windows.Forms.Design.DataSourceConverter"),
		]
		public object DataSource{
			get {
				// Reading DataSource never creates the settings object and returns null until one
				// exists. Setting it creates the settings through DataSourceSettings.
				return (this.dataSourceConfig != null) ? this.dataSourceConfig.DataSource : null;
			}
			set {
				this.DataSourceSettings.DataSource = value;
			}
		}
		
		/// <summary>
		/// Internal random data generator.
		/// </summary>
		[EldevexDescription("Chart.RandomData")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Category("Data")]
		public RandomData RandomData{ 
			get{ 
				if (randomData == null)
					randomData = new RandomData(this.dataValues);
				return randomData;
			}
		}

		/// <summary>
		/// Contains data-values.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public DataValues Data {
			get {
				return ((DataValues)this.dataValues);
			}
		}
		/// <summary>
		/// A global attributes supplier.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Attributes"), EldevexDescription("Chart.AllSeries")]
		public GlobalAttributes AllSeries {
			get {
				return this.globalAttributes;
			}
		}
		/// <summary>
		/// Used to configure series attributes.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Attributes"), EldevexDescription("Chart.Series"), Editor("DravoTec.Designer.CfxCollectionEditor,DravoTec.Designer, Version=7.0.4721.17387", typeof(System.Drawing.Design.UITypeEditor))]
		public SeriesAttributesCollection Series {
			get {
				if (this.seriesAttributes == null) {
					this.seriesAttributes = new SeriesAttributesCollection(this);
					// SyncWithData is skipped while the chart is initializing from designer
					// output. It runs only when the collection is first created.
					if (!this.IsInitializingFromDesignerOutput)
						this.seriesAttributes.SyncWithData(this.dataValues2);
				}
				// Runs on every read of Series, not only when the collection is created.
				BindDataIfNeeded();
				return this.seriesAttributes;
			}
		}
		/// <summary>
		/// Provides a convenient way to configure attributes of specific points.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public PointAttributesCollection Points {
			get {
				return (PointAttributesCollection) 
					(this.pointAttributes ?? (this.pointAttributes = new PointAttributesCollection(this)));
			}
		}
		/// <summary>
		/// Contains all the titles.
		/// </summary>
		[Category("Axes And Titles"), EldevexDescription("Chart.Titles"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Editor("DravoTec.Designer.CfxCollectionEditor,DravoTec.Designer, Version=7.0.4721.17387", typeof(System.Drawing.Design.UITypeEditor))]
		public TitleCollection Titles {
			get {
				if (this.titles == null) {
					this.titles = new TitleCollection();
					// The collection is linked to this chart as its ambient before it is first
					// returned.
					AmbientUtils.SetAmbient(this.titles, this);
				}
				return this.titles;
			}
		}
		/// <summary>
		/// Used to configure attributes applied to points that match conditions.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Attributes"), EldevexDescription("Chart.ConditionalAttributes"), Editor("DravoTec.Designer.CfxCollectionEditor,DravoTec.Designer, Version=7.0.4721.17387", typeof(System.Drawing.Design.UITypeEditor))]
		public ConditionalAttributesCollection ConditionalAttributes {
			get {
				// Creating this collection also creates Points, because it is built over the point
				// attributes.
				return this.conditionalAttributes ?? (this.conditionalAttributes = new ConditionalAttributesCollection(this, this.Points));
			}
		}
		/// <summary>
		/// Contains all the panes.
		/// </summary>
		[Category("Axes And Titles"), EldevexDescription("Chart.Panes"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Editor("DravoTec.Designer.CfxCollectionEditor,DravoTec.Designer, Version=7.0.4721.17387", typeof(System.Drawing.Design.UITypeEditor))]
		public PaneCollection Panes {
			get {
				return this.panes;
			}
		}
		
		/// <summary>
		/// Direct reference to the default first pane.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Pane MainPane{ 
			get{ 
				// Assumes the pane collection always holds at least one pane. AxesY and AxisY
				// depend on the same pane 0.
				return this.panes[0];
			}
		}
		/// <summary>
		/// A direct reference to the main pane's y axes.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public AxisYCollection AxesY {
			get {
				return this.panes[0].Axes;
			}
		}
		/// <summary>
		/// A direct reference to the main pane's x axes.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public AxisXCollection AxesX {
			get {
				// Unlike AxesY, this comes from oi and not from oo[0].
				return this.axisXCollection;
			}
		}

		/// <summary>
		/// Direct reference to the main pane's primary x Axis.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Axes And Titles"), EldevexDescription("Chart.AxisX")]
		public AxisX AxisX {
			get {
				return this.axisXCollection[0];
			}
		}
		/// <summary>
		/// Direct reference to the main pane's primary y Axis.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Axes And Titles"), EldevexDescription("Chart.AxisY")]
		public AxisY AxisY {
			get {
				return this.AxesY[0];
			}
		}
		/// <summary>
		/// Direct reference to the main pane's secondary y Axis.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Axes And Titles"), EldevexDescription("Chart.AxisY2")]
		public AxisY AxisY2{
			get {
				// Reading this property has a side effect. If the main pane has fewer than two y
				// axes, a new AxisY is added, so index 1 always exists when it is returned.
				if (this.AxesY.Count < 2)
					this.AxesY.Add(new AxisY());
				return this.AxesY[1];
			}
		}

		/// <summary>
		/// Describes how axes are painted.
		/// </summary>
		[DefaultValue(AxesStyle.FlatFrame), Category("Axes And Titles"), EldevexDescription("Chart.AxesStyle")]
		public AxesStyle AxesStyle {
			get {
				return this.axesLook;
			}
			set{
				this.axesLook = value;
				RepaintFor(RepaintFlags.PlotArea);
			}
		}

		/// <summary>
		/// Command collection.
		/// </summary>
		[NoDocCollection, Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CommandCollection Commands{
			get{
				// Makes sure the command collection exists before pa is returned.
				EnsureCommands(false, false, false);
				return this.commands;
			}
		}

		/// <summary>
		/// Specifies whether users can drag points to change values.
		/// </summary>
		[DefaultValue(false)]
		[Category("User Interaction"), EldevexDescription("Chart.AllowDrag")]
		public bool AllowDrag{
			get {
				return !((this.allowChanges & AllowChanges.AllowDrag) == 0);
			}
			set {
				if(value)
					this.allowChanges |= AllowChanges.AllowDrag;
				else
					this.allowChanges &= ~(AllowChanges.AllowDrag);
				// Copies the whole flag set into of.m_chartAllowChanges after the drag bit
				// changes, so both copies stay equal.
				this.scaleInfo.m_chartAllowChanges = this.allowChanges;
			}
		}

		/// <summary>
		/// Sets whether to show crosshair while hovering the plot-area.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Crosshairs{
			get {
				return !((this.chartStyles & ChartStyles.Crosshairs) == 0);
			}
			set {
				UpdateChartStyles(ChartStyles.Crosshairs, value);
			}
		}
		/// <summary>
		/// Specifies whether displayed texts contain tool-tips or not.
		/// </summary>
		[DefaultValue(true)]
		[Category("User Interaction"), EldevexDescription("Chart.ToolTips")]
		public bool ToolTips{
			get {
				return !((this.chartStyles & ChartStyles.ToolTips) == 0);
			}
			set {
				UpdateChartStyles(ChartStyles.ToolTips, value);
			}
		}
		/// <summary>
		/// Indicates format for tooltips.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ToolTipFormat {
			get {
				return this.templateText;
			}
			set {
				this.templateText = value;
			}
		}
		/// <summary>
		/// Specifies whether to show context menus on right-mouse click.
		/// </summary>
		[DefaultValue(true)]
		[Category("User Interaction"), EldevexDescription("Chart.ContextMenus")]
		public bool ContextMenus{
			get {
				return !((this.chartStyles & ChartStyles.MenusOnDemand) == 0);
			}
			set {
				UpdateChartStyles(ChartStyles.MenusOnDemand, value);
			}
		}
		/// <summary>
		/// Settings related to highlight.
		/// </summary>
		[Category("User Interaction"), EldevexDescription("Chart.Highlight")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public HighlightAttributes Highlight{
			get {
				return this.highlightAttributes;
			}
		}
		/// <summary>
		/// Settings for saving and restoring user personalization.
		/// </summary>
		[Category("User Interaction"), EldevexDescription("Chart.Personalize")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PersonalizeAttributes Personalize{
			get {
				return this.personalizeAttributes;
			}
		}
		/// <summary>
		/// Direct reference to the main toolBar.
		/// </summary>
		[Category("User Interaction"), EldevexDescription("Chart.ToolBar")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ToolBar ToolBar {
			get {
				if (this.toolBar == null) {
					// Created on first read. It is registered as a dockable bar and bound to the
					// command collection, which this forces into existence.
					this.toolBar = new ToolBar(this);
					AddDockableBar(this.toolBar);
					CommandBinder.BindBar(Commands, this.toolBar, false, this.InteractiveImage);
				}
				return this.toolBar;
			}
		}
		/// <summary>
		/// Direct reference to the chart menu.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolBar MenuBar {
			get {
				if (this.menuBar == null) {
					this.menuBar = new ToolBar(this);
					// Images are turned off before the bar is registered and bound. Binding passes
					// true for menu behaviour, where ToolBar passes false.
					this.menuBar.ShowImages = false;
					AddDockableBar(this.menuBar);
					CommandBinder.BindBar(Commands, this.menuBar, true, this.InteractiveImage);
				}
				return this.menuBar;
			}
		}

		/// <summary>
		/// Direct reference to the legend and its settings.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Attributes"), EldevexDescription("Chart.LegendBox")]
		public LegendBox LegendBox{
			get {
				if (this.legendBox == null) {
					// Created and registered as a dockable bar on first read, so any read of
					// LegendBox adds it to the bars.
					this.legendBox = new LegendBox(this);
					AddDockableBar(this.legendBox);
				}
				return this.legendBox;
			}
		}
		/// <summary>
		/// Direct reference to the data-grid.
		/// </summary>
		[Category("Attributes"), EldevexDescription("Chart.DataEditor"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataGrid DataGrid{
			get {
				if (this.dataGrid == null) {
					// Created and registered as a dockable bar on first read, the same way as
					// LegendBox.
					this.dataGrid = new DataGrid(this);
					AddDockableBar(this.dataGrid);
				}
				return this.dataGrid;
			}
		}
		/// <summary>
		/// Contains all of the user interface extensions for the chart.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ExtensionCollection Extensions {
			get {
				return this.extensions ?? (this.extensions = new ExtensionCollection(this));
			}
		}
		/// <summary>
		/// Defines the border surrounding the chart.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Category("Appearance"), EldevexDescription("Chart.Border")]
		[Editor("DravoTec.Designer.ExternalEditor,DravoTec.Designer, Version=7.0.4721.17387", typeof(System.Drawing.Design.UITypeEditor))]
		public IBorderAdornment Border {
			get{
				// Returns null when the current border adornment does not implement
				// IBorderAdornment.
				return frame.Border as IBorderAdornment;
			}
			set{
				// A value that is not an IAdornment arrives here as null.
				SetBorderAdornment(value as IAdornment);
			}
		}

		/// <summary>
		/// Allows to custom paint background on the chart.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Category("Appearance"), EldevexDescription("Chart.Background")]
		[Editor("DravoTec.Designer.ExternalEditor,DravoTec.Designer, Version=7.0.4721.17387", typeof(System.Drawing.Design.UITypeEditor))]
		public DravoTec.WinForms.Adornments.IBackgroundAdornment Background {
			get{
				return frame.Background as IBackgroundAdornment;
			}
			set{
				// A value that is not an IAdornment arrives here as null, the same as with Border.
				SetBackgroundAdornment(value as IAdornment);
			}
		}

		/// <summary>
		/// Allows to custom paint background of the plot area of the chart.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EldevexDescription("Chart.PlotAreaBackground")]
		[Browsable(false)]
		public IAdornment PlotAreaBackground {
			get {
				return this.adornment;
			}
			set{
				this.adornment = value;
				// The new adornment is attached before the plot area is repainted.
				AttachAdornment(this.adornment);
				RepaintFor(RepaintFlags.PlotArea);
			}
		}

		/// <summary>
		/// Indicates whether the current zoom mode is on.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool Zoom {
			get {
				return this.zoomEnabled;
			}
			set {
				if (value) {
					this.zoomEnabled = true;
					RepaintFor(RepaintFlags.Zoom);
				} else {
					// Turning zoom off resets every axis from GetAxes(true) and resets qb's track.
					// Layout is included in the repaint because unzoomed axes can change the
					// plot-area size. Turning zoom on only sets the flag and repaints the zoom
					// state.
					foreach(Axis axis in this.GetAxes(true))
						axis.ZoomOff();
					this.zoomEnabled = false;
					this.canvas.ResetTrack();
					RepaintFor(RepaintFlags.Zoom | RepaintFlags.PlotArea | RepaintFlags.Layout);
				}
			}
		}

		/// <summary>
		/// Useful to detail printing settings, also to print chart.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Printer Printer {
			get {
				return this.printer ?? (this.printer = new Printer(this));
			}
		}

		/// <summary>
		/// The culture which should be used when displaying texts.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public System.Globalization.CultureInfo Culture {
			get {
				return this.ambientCulture.Get(null);
			}
			set {
				this.ambientCulture.Set(value);
				// The cached oe is disposed and cleared when the culture changes.
				if( this.localResources != null) {
					this.localResources.Dispose();
					this.localResources = null;
				}
				// Commands are reloaded from the "Tools.Commands" resource set only if the
				// collection already exists. A collection created later goes through
				// EnsureCommands instead.
				if(this.commands != null){
					ResourceSet resource = this.LoadResourceSet("Tools.Commands", null);
					((ICommandCollection)this.commands).Init(resource, -1, -1, -1, -1, this);
				}
				RepaintFor(RepaintFlags.Invalidate | RepaintFlags.PlotArea);
			}
		}
		/// <summary>
		/// Settings pertaining to a real-time implementation.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public RealTimeSettings RealTime {
			get {
				return dataValues.RealTime;
			}
		}
		/// <summary>
		/// Chart's area rectangle.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Rectangle ChartAreaRectangle {
			get {
				// The size is updated first so the rectangle matches the control's current size.
				UpdateSizeNow();
				return this.scaleInfo.m_rcControl;
			}
		}

		/// <summary>
		/// Specifies page color.
		/// </summary>
		[EldevexDescription("Chart.PageColor")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Color PageColor {
			get {
				// An Empty np means the page color was never set. Setting Color.Empty therefore
				// switches back to DefaultPageColor.
				if(!this.pageColor.IsEmpty)
					return this.pageColor;
				return this.DefaultPageColor;
			}
			set {
				this.pageColor = value;
				RepaintFor(RepaintFlags.PlotArea);
			}
		}
		
		#endregion
		#endregion Properties

		#region RecalculateScale() BeginUpdate() EndUpdate() CancelUpdate()
		/// <summary>
		/// Forces an immediate recalculation of scale for all axis.
		/// </summary>
		public void RecalculateScale(){
			// The pending AxesInfoChanged flag is cleared because the scale is recalculated right
			// here. Otherwise a later RepaintFor of the pending updates, as in EndUpdate, would
			// recalculate it again.
			scaleInfo.m_pendingUpdates &= ~RepaintFlags.AxesInfoChanged;
			this.dataValues2.RecalculateScale();
			RepaintFor(RepaintFlags.PlotArea | RepaintFlags.Layout);
		}
		/// <summary>
		/// This method indicates to the object that has begun to be initialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginUpdate(){
			// Every BeginUpdate must be matched by exactly one EndUpdate or CancelUpdate.
			// IgnoreLayout is a counter that each of them decrements.
			this.stateFlags |= ChartState.ChartStateLocked;
			this.frame.IgnoreLayout++;
		}
		/// <summary>
		/// This method indicates to the object that way has completed initializing 
		/// it. Same object can now be used either programatically or at runtime.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndUpdate(){
			this.frame.IgnoreLayout--;
			{ this.stateFlags &= ~ChartState.ChartStateLocked;}
			// Flushes the updates gathered while the chart was locked.
			RepaintFor(this.scaleInfo.m_pendingUpdates);
		}
		/// <summary>
		/// Cancels pending updates.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CancelUpdate() {
			this.frame.IgnoreLayout--;
			{ this.stateFlags &= ~ChartState.ChartStateLocked;}
			// Unlike EndUpdate, this throws away the gathered updates without repainting.
			this.scaleInfo.m_pendingUpdates = RepaintFlags.None;
		}
		#endregion
	}

	
	
}
