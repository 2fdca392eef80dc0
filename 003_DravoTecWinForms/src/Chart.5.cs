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
				return this.nj;
			}
			set {
				// Any value that includes a bit of AllowChanges.All is stored as int.MaxValue, so
				// every permission flag is set, not only the bits named in the value. Other values
				// are stored exactly as given.
				if((value & AllowChanges.All) != 0)
					this.nj = (AllowChanges)int.MaxValue;
				else
					this.nj = value;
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
				return this.nz;
			}
		}

		/// <summary>
		/// Allows defining a margin for the plot-area.
		/// </summary>
		[Category("Layout"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), EldevexDescription("Chart.PlotAreaMargin")]
		public Margins PlotAreaMargin {
			get {
				return this.nh;
			}
		}

		
		
		/// <summary>
		/// Specifies the background color of the whole chart.
		/// </summary>
		[Browsable(false)]
		public override Color BackColor {
			get {
				return this.nm.Get(this);
			}
			set {
				// base.BackColor is set first and the value is then stored in nm. The getter reads
				// nm.Get(this), so the value returned can differ from base.BackColor.
				base.BackColor = value;
				this.nm.Set(value);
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
				return this.no.Get(this);
			}
			set {
				// Follows the same order as BackColor. The remarks say an Empty color is worked
				// out from BackColor, and nm.Get/no.Get return that resolved color.
				base.ForeColor = value;
				this.no.Set(value);
				RepaintFor(RepaintFlags.Invalidate | RepaintFlags.Colors | RepaintFlags.Text | RepaintFlags.Background | RepaintFlags.PlotArea);
			}
		}

		/// <summary>
		/// Contains the the background color for the plot-area.
		/// </summary>
		[Category("Appearance"), EldevexDescription("Chart.PlotAreaColor")]
		public Color PlotAreaColor {
			get {
				return this.nn.Get(this);
			}
			set {
				// Unlike BackColor and ForeColor, this has no base property to update, and it
				// repaints only the plot area.
				this.nn.Set(value);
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
				return this.nq.Name;
			}
			set {
				// Each set builds a new Palette from the name. The getter returns that Palette's
				// Name, which may differ from the string passed in.
				this.nq = new Palette(value);
				RepaintFor(RepaintFlags.Invalidate | RepaintFlags.Colors | RepaintFlags.Text | RepaintFlags.Background | RepaintFlags.PlotArea);
				// oz can be null here, so the color-change event is sent to the bars only when oz
				// exists.
				if (oz != null)
					oz.SendBarEvent(BarEvent.ChangeColors, null);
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
				return (this.ns & ChartState.ChartStateRestorePending) != 0;
			}
			set {
				if(value)
					this.ns |= ChartState.ChartStateRestorePending;
				else
					this.ns &= ~ChartState.ChartStateRestorePending;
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
				return this.nu;
			}
			set{ 
				this.nu = value;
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
				return this.nv;
			}
			set{ 
				this.nv = value;
			}
		}
		
		/// <summary>
		/// Data binding settings of the component.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataSourceSettings DataSourceSettings{
			get {
				return this.ng ?? (this.ng = new DataSourceSettings(this));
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
				return (this.ng != null) ? this.ng.DataSource : null;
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
				if (os == null)
					os = new RandomData(this.ne);
				return os;
			}
		}

		/// <summary>
		/// Contains data-values.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		public DataValues Data {
			get {
				return ((DataValues)this.ne);
			}
		}
		/// <summary>
		/// A global attributes supplier.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Attributes"), EldevexDescription("Chart.AllSeries")]
		public GlobalAttributes AllSeries {
			get {
				return this.oj;
			}
		}
		/// <summary>
		/// Used to configure series attributes.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Attributes"), EldevexDescription("Chart.Series"), Editor("DravoTec.Designer.CfxCollectionEditor,DravoTec.Designer, Version=7.0.4721.17387", typeof(System.Drawing.Design.UITypeEditor))]
		public SeriesAttributesCollection Series {
			get {
				if (this.ok == null) {
					this.ok = new SeriesAttributesCollection(this);
					// SyncWithData is skipped while the chart is initializing from designer
					// output. It runs only when the collection is first created.
					if (!this.IsInitializingFromDesignerOutput)
						this.ok.SyncWithData(this.nf);
				}
				// Runs on every read of Series, not only when the collection is created.
				BindDataIfNeeded();
				return this.ok;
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
					(this.ol ?? (this.ol = new PointAttributesCollection(this)));
			}
		}
		/// <summary>
		/// Contains all the titles.
		/// </summary>
		[Category("Axes And Titles"), EldevexDescription("Chart.Titles"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Editor("DravoTec.Designer.CfxCollectionEditor,DravoTec.Designer, Version=7.0.4721.17387", typeof(System.Drawing.Design.UITypeEditor))]
		public TitleCollection Titles {
			get {
				if (this.om == null) {
					this.om = new TitleCollection();
					// The collection is linked to this chart as its ambient before it is first
					// returned.
					AmbientUtils.SetAmbient(this.om, this);
				}
				return this.om;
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
				return this.oq ?? (this.oq = new ConditionalAttributesCollection(this, this.Points));
			}
		}
		/// <summary>
		/// Contains all the panes.
		/// </summary>
		[Category("Axes And Titles"), EldevexDescription("Chart.Panes"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Editor("DravoTec.Designer.CfxCollectionEditor,DravoTec.Designer, Version=7.0.4721.17387", typeof(System.Drawing.Design.UITypeEditor))]
		public PaneCollection Panes {
			get {
				return this.oo;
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
				return this.oo[0];
			}
		}
		/// <summary>
		/// A direct reference to the main pane's y axes.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public AxisYCollection AxesY {
			get {
				return this.oo[0].Axes;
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
				return this.oi;
			}
		}

		/// <summary>
		/// Direct reference to the main pane's primary x Axis.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Axes And Titles"), EldevexDescription("Chart.AxisX")]
		public AxisX AxisX {
			get {
				return this.oi[0];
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
				return this.nr;
			}
			set{
				this.nr = value;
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
				return this.pa;
			}
		}

		/// <summary>
		/// Specifies whether users can drag points to change values.
		/// </summary>
		[DefaultValue(false)]
		[Category("User Interaction"), EldevexDescription("Chart.AllowDrag")]
		public bool AllowDrag{
			get {
				return !((this.nj & AllowChanges.AllowDrag) == 0);
			}
			set {
				if(value)
					this.nj |= AllowChanges.AllowDrag;
				else
					this.nj &= ~(AllowChanges.AllowDrag);
				// Copies the whole flag set into of.m_chartAllowChanges after the drag bit
				// changes, so both copies stay equal.
				this.of.m_chartAllowChanges = this.nj;
			}
		}

		/// <summary>
		/// Sets whether to show crosshair while hovering the plot-area.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Crosshairs{
			get {
				return !((this.ni & ChartStyles.Crosshairs) == 0);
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
				return !((this.ni & ChartStyles.ToolTips) == 0);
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
				return this.nt;
			}
			set {
				this.nt = value;
			}
		}
		/// <summary>
		/// Specifies whether to show context menus on right-mouse click.
		/// </summary>
		[DefaultValue(true)]
		[Category("User Interaction"), EldevexDescription("Chart.ContextMenus")]
		public bool ContextMenus{
			get {
				return !((this.ni & ChartStyles.MenusOnDemand) == 0);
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
				return this.op;
			}
		}
		/// <summary>
		/// Settings for saving and restoring user personalization.
		/// </summary>
		[Category("User Interaction"), EldevexDescription("Chart.Personalize")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PersonalizeAttributes Personalize{
			get {
				return this.ot;
			}
		}
		/// <summary>
		/// Direct reference to the main toolBar.
		/// </summary>
		[Category("User Interaction"), EldevexDescription("Chart.ToolBar")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ToolBar ToolBar {
			get {
				if (this.pb == null) {
					// Created on first read. It is registered as a dockable bar and bound to the
					// command collection, which this forces into existence.
					this.pb = new ToolBar(this);
					AddDockableBar(this.pb);
					CommandBinder.b(Commands, this.pb, false, this.InteractiveImage);
				}
				return this.pb;
			}
		}
		/// <summary>
		/// Direct reference to the chart menu.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolBar MenuBar {
			get {
				if (this.pc == null) {
					this.pc = new ToolBar(this);
					// Images are turned off before the bar is registered and bound. Binding passes
					// true for menu behaviour, where ToolBar passes false.
					this.pc.ShowImages = false;
					AddDockableBar(this.pc);
					CommandBinder.b(Commands, this.pc, true, this.InteractiveImage);
				}
				return this.pc;
			}
		}

		/// <summary>
		/// Direct reference to the legend and its settings.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("Attributes"), EldevexDescription("Chart.LegendBox")]
		public LegendBox LegendBox{
			get {
				if (this.ox == null) {
					// Created and registered as a dockable bar on first read, so any read of
					// LegendBox adds it to the bars.
					this.ox = new LegendBox(this);
					AddDockableBar(this.ox);
				}
				return this.ox;
			}
		}
		/// <summary>
		/// Direct reference to the data-grid.
		/// </summary>
		[Category("Attributes"), EldevexDescription("Chart.DataEditor"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public DataGrid DataGrid{
			get {
				if (this.oy == null) {
					// Created and registered as a dockable bar on first read, the same way as
					// LegendBox.
					this.oy = new DataGrid(this);
					AddDockableBar(this.oy);
				}
				return this.oy;
			}
		}
		/// <summary>
		/// Contains all of the user interface extensions for the chart.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ExtensionCollection Extensions {
			get {
				return this.ou ?? (this.ou = new ExtensionCollection(this));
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
				return oz.Border as IBorderAdornment;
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
				return oz.Background as IBackgroundAdornment;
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
				return this.oh;
			}
			set{
				this.oh = value;
				// The new adornment is attached before the plot area is repainted.
				AttachAdornment(this.oh);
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
				return this.nl;
			}
			set {
				if (value) {
					this.nl = true;
					RepaintFor(RepaintFlags.Zoom);
				} else {
					// Turning zoom off resets every axis from GetAxes(true) and resets qb's track.
					// Layout is included in the repaint because unzoomed axes can change the
					// plot-area size. Turning zoom on only sets the flag and repaints the zoom
					// state.
					foreach(Axis axis in this.GetAxes(true))
						axis.ZoomOff();
					this.nl = false;
					this.qb.ResetTrack();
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
				return this.ov ?? (this.ov = new Printer(this));
			}
		}

		/// <summary>
		/// The culture which should be used when displaying texts.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public System.Globalization.CultureInfo Culture {
			get {
				return this.nw.Get(null);
			}
			set {
				this.nw.Set(value);
				// The cached oe is disposed and cleared when the culture changes.
				if( this.oe != null) {
					this.oe.Dispose();
					this.oe = null;
				}
				// Commands are reloaded from the "Tools.Commands" resource set only if the
				// collection already exists. A collection created later goes through
				// EnsureCommands instead.
				if(this.pa != null){
					ResourceSet resource = this.LoadResourceSet("Tools.Commands", null);
					((ICommandCollection)this.pa).Init(resource, -1, -1, -1, -1, this);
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
				return ne.RealTime;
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
				return this.of.m_rcControl;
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
				if(!this.np.IsEmpty)
					return this.np;
				return this.DefaultPageColor;
			}
			set {
				this.np = value;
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
			of.m_pendingUpdates &= ~RepaintFlags.AxesInfoChanged;
			this.nf.RecalculateScale();
			RepaintFor(RepaintFlags.PlotArea | RepaintFlags.Layout);
		}
		/// <summary>
		/// This method indicates to the object that has begun to be initialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginUpdate(){
			// Every BeginUpdate must be matched by exactly one EndUpdate or CancelUpdate.
			// IgnoreLayout is a counter that each of them decrements.
			this.ns |= ChartState.ChartStateLocked;
			this.oz.IgnoreLayout++;
		}
		/// <summary>
		/// This method indicates to the object that way has completed initializing 
		/// it. Same object can now be used either programatically or at runtime.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndUpdate(){
			this.oz.IgnoreLayout--;
			{ this.ns &= ~ChartState.ChartStateLocked;}
			// Flushes the updates gathered while the chart was locked.
			RepaintFor(this.of.m_pendingUpdates);
		}
		/// <summary>
		/// Cancels pending updates.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void CancelUpdate() {
			this.oz.IgnoreLayout--;
			{ this.ns &= ~ChartState.ChartStateLocked;}
			// Unlike EndUpdate, this throws away the gathered updates without repainting.
			this.of.m_pendingUpdates = RepaintFlags.None;
		}
		#endregion
	}

	
	
}
