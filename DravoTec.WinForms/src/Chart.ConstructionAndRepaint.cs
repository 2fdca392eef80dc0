/*
 * Builds the chart control, writes and reads its state for binary serialization, tells the
 * designer which properties to persist, and sends repaint requests to the plot canvas and the
 * docked bars. The constructor checks the license and keeps the result in layoutManager. It then
 * sets defaults and applies the background while layout is suspended. The deserialization
 * constructor runs that constructor first and then imports the saved bytes. RepaintFor queues the
 * requested flags and, unless the chart is locked, invalidates the canvas, notifies or repaints
 * the legend, data grid, toolbar and menu bar, and passes deferred flags to UpdateCommandStates.
 * stateFlags and scaleInfo.m_pendingUpdates are state that several handlers here read, set and
 * clear.
 */
namespace DravoTec.WinForms
{

   using System;
   using System.IO;
   using System.ComponentModel;
   using System.Windows.Forms;
   using System.Drawing;
   using System.Security;
   using System.Security.Permissions;
   using System.Runtime.Serialization;

   using DravoTec.WinForms.Internal;
   using DravoTec.WinForms.Adornments;

   /// <summary>
   ///  Chart/FX charting control.
   /// </summary>
   public partial class Chart : Control, IDeserializationCallback, IFrameClient, IAdornmentHost, IContainerX, IDualData, IDataAmbient, IPaintDCHost, IPersistable, ISerializable, ISupportInitialize, IChartConfig,
      SysaVo.WebForms.Internal.ILinkHost
   {

      /// <summary>
      /// Gallery values above this count as beyond the built-in range. RefreshLayout updates
      /// command states for such galleries, and ShouldSerializeGalleryAttributes returns true only
      /// for values at or below it. For example, gallery 20 can be persisted but 21 cannot.
      /// </summary>
      const int LastBuiltInGallery = 20;

      /// <exclude/>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public bool ShouldSerializeConditionalAttributes()
      {
         // An empty collection is treated like no collection, so attributes are written only when
         // at least one entry exists.
         return (this.conditionalAttributes != null) && (this.conditionalAttributes.Count > 0);
      }

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public bool ShouldSerializeCommands()
      {
         return (this.commands != null);
      }

      /// <exclude/>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public bool ShouldSerializePanes()
      {
         // Panes are written only when there are two or more, so the chart with a single pane is
         // not persisted.
         return (this.panes.Count > 1);
      }

      /// <exclude/>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public bool ShouldSerializeLegendBox()
      {
         return (this.legendBox != null);
      }

      /// <exclude/>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public bool ShouldSerializeDataGrid()
      {
         return (this.dataGrid != null);
      }

      /// <exclude/>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public bool ShouldSerializeToolBar()
      {
         return (this.toolBar != null);
      }

      /// <exclude/>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public bool ShouldSerializeMenuBar()
      {
         return (this.menuBar != null);
      }

      /// <exclude/>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public bool ShouldSerializePlotAreaMargin()
      {
         // Margins are written only when they are not automatic; ResetPlotAreaMargin below resets
         // the same margins object.
         return !this.chartMargins.Auto;
      }

      /// <exclude/>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public void ResetPlotAreaMargin()
      {
         this.chartMargins.Reset();
      }

      /// <exclude/>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public bool ShouldSerializeExtensions()
      {
         return (this.extensions != null);
      }

      // gallery

      /// <exclude/>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public bool ShouldSerializeGallery()
      {
         return globalAttributes.ShouldSerializeGallery();
      }

      /// <exclude/>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public bool ShouldSerializeGalleryAttributes()
      {
         Gallery gallery = globalAttributes.Gallery;
         // There are three outcomes. Without gallery attributes the result is false. Attributes
         // that do not implement IPersistable also give false. Otherwise the result is true only
         // when the gallery value is at or below LastBuiltInGallery.
         if (this.GalleryAttributes != null)
         {
            if (!(this.GalleryAttributes is IPersistable))
               return false;

            return (int)gallery <= LastBuiltInGallery;
         }

         return false;
      }

      /// <exclude/>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public bool ShouldSerializePalette()
      {
         return Internal.Palette.IsCustomPalette(Palette);
      }

      /// <summary>
      /// Constructs the <see cref="Chart"/> with default properties. 
      /// </summary>
      public Chart()
      {
         // Resources are initialized before layout is suspended and before the license check, so
         // they exist by the time defaults are applied.
         InitializeResources();

         SuspendLayout();

         // LicenseManager.Validate throws a LicenseException when no valid license is found, so
         // construction stops before any defaults are set. The returned license object is queried
         // later in RecalculateLayout.
         layoutManager = (ChartLicense)System.ComponentModel.LicenseManager.Validate(typeof(Chart), this);

         InitializeDefaults();
         ApplyBackground();

         ResumeLayout(); 
      }

      // de-serializationConstructor
      protected Chart( SerializationInfo info, StreamingContext context) : this()
      {
         // this() has already built a default chart, so the imported data is applied over freshly
         // initialized defaults. The bytes are the ones GetObjectData stored under "Data".
         Byte[] data = (Byte[])info.GetValue("Data", typeof(Byte[]));

         // The stream wraps the stored bytes as read-only, and the Binary import reads the whole
         // chart back from it.
         MemoryStream ms = new MemoryStream(data, false); 
         this.Import(FileFormat.Binary, ms);
      }

      [System.Diagnostics.Conditional("NEVER")]
      static void DetachUIObject(IUIObject uio)
      {
      }

      bool AllowEvents
      {
         get
         {
            return true;
         }
      }

      /// <summary>
      /// For galleries beyond the built-in range, command states are updated with the Scale flag
      /// before layout runs. Canvas tracking is reset only after the new layout is done.
      /// </summary>
      void RefreshLayout()
      {
         if ((int)globalAttributes.Attributes.gallery > LastBuiltInGallery)
            UpdateCommandStates(RepaintFlags.Scale);

         // refresh layout
         PerformLayout();

         this.canvas.ResetTrack();
      }

      /// <summary>
      /// BeginInit increments this depth and EndInit decrements it, so with nested pairs it reads
      /// false only after every BeginInit has had its matching EndInit.
      /// </summary>
      internal bool IsInitializingFromDesignerOutput
      {
          get { return initializingDepth != 0; }
      }

      [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
      protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         // The whole chart is stored as one Binary export under the key "Data", which the
         // protected deserialization constructor reads back.
         MemoryStream ms = new MemoryStream();
         Export(FileFormat.Binary, ms);
         Byte[] data = ms.ToArray();

         info.AddValue("Data", data);
      }

      [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
      void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
      {
         // The explicit interface member forwards to the protected virtual method, so derived
         // charts can override what gets serialized.
         this.GetObjectData(info, context);
      }

      [System.Diagnostics.Conditional("NEVER")]
      internal static void ApplyPersistBase(Internal.IPersistBase p, bool paint)
      {
      }

      [System.Diagnostics.Conditional("NEVER")]
      internal static void ApplyPersistBaseWithKey(bool paint, Internal.IPersistBase p, string name, LicenseFlags value)
      {
      }

      [System.Diagnostics.Conditional("NEVER")]
      internal static void NotifyDirty(bool flush)
      {
      }

      internal bool CanDrawGraphics(IGraphicsEx g)
      {
         return true;
      }

      [System.Diagnostics.Conditional("NEVER")]
      internal void ClearCachedState()
      {
      }

      [System.Diagnostics.Conditional("NEVER")]
      internal void HandleLink(ILink link)
      {
      }

      internal void RaiseChangedByUser()
      {
         OnChangedByUser(new ChangedByUserEventArgs());
      }

      internal string UniqueID
      {
         get
         {
            // Falls back to "Chart1" when Name is null or empty, then prefixes the parent's name
            // and a dot. A chart named "sales" inside a parent named "Main" gives "Main.sales".
            // Only a null parent name is skipped.
            string name = Name;
            if (string.IsNullOrEmpty(name))
               name = "Chart1";

            if (Parent != null)
            {
               string parentName = Parent.Name;
               if (parentName != null)
                  name = parentName + "." + name;
            }

            return name;
         }
      }

      protected override Size DefaultSize
      {
         get
         {
            return new Size(DefaultWidth, DefaultHeight);
         }
      }

      protected override bool IsInputKey(Keys keyData)
      {
         if (base.IsInputKey(keyData))
            return true;

         // Arrow, page and Home/End keys are claimed as input keys, so the control gets them in
         // its key events instead of the form using them to move focus.
         switch (keyData)
         {
            case Keys.Left:
            case Keys.Right:
            case Keys.Up:
            case Keys.Down:
            case Keys.PageDown:
            case Keys.PageUp:
            case Keys.End:
            case Keys.Home:
               return true;
         }

         return false;
      }

      protected override void OnBindingContextChanged(EventArgs e)
      {
         // The data provider is refreshed before the base raises BindingContextChanged, so
         // handlers of that event already see the provider for the new context.
         this.DataSourceSettings.RefreshDataProvider();
         base.OnBindingContextChanged(e);
      }

      protected override void OnHandleCreated(EventArgs e)
      {
         // When the frame has no size yet, OnResize is called directly so the layout gets a size
         // before handle creation is reported.
         if (!this.frame.HasSize)
            this.OnResize(e);

         base.OnHandleCreated(e);
      }

      protected override void OnVisibleChanged(EventArgs e)
      {
         base.OnVisibleChanged(e);

         // The base has already raised VisibleChanged by this point, so this flag suppresses only
         // the bar notification and the pending layout below.
         if ((this.stateFlags & ChartState.IgnoreVisibleChanged) != 0)
            return;

         frame.SendBarEvent(BarEvent.ParentVisible, this.Visible);

         // A layout request that came in while the chart was hidden stays in m_pendingUpdates and
         // is carried out once it becomes visible. It uses a temporary graphics object that is
         // disposed right afterwards, and RecalculateLayout clears the pending bit.
         if (Visible && (this.scaleInfo.m_pendingUpdates & RepaintFlags.SetupLayout) != 0)
         {
            IGraphicsEx dc = CreateGraphicsEx();
            this.RecalculateLayout(dc, false);
            ((IDisposable)dc).Dispose();
         }
      }

      protected override void OnEnabledChanged(EventArgs e)
      {
	      // In design mode the base handler is skipped, so EnabledChanged is not raised there.
	      if (!IsDesignMode)
          {
              base.OnEnabledChanged(e);
          }
      }

      void IContainerX.NavigateToHyperlink( ILink link, bool newWindow)
      {
      }

      string ILinkHost.ResolveUrl( string url)
      {
         // A desktop host has no page to resolve against, so URLs come back unchanged, and the
         // cross-post and postback URLs below are null.
         return url;
      }

      string ILinkHost.GetCrossPostUrl(string url, string name)
      {
         return null;
      }

      string ILinkHost.GetPostBackUrl(string eventName, bool asynchronous)
      {
         return null;
      }

      // The command collection (012) takes its link host in 012's shape; the chart answers it
      // through its own ILinkHost. Only UI objects carry the values the macros read.
      bool SysaVo.WebForms.Internal.ILinkHost.HasUrls
      {
         // Both accessors forward to the chart's own ILinkHost.HasUrls, so the two interfaces read
         // and write one value.
         get { return ((ILinkHost)this).HasUrls; }
         set { ((ILinkHost)this).HasUrls = value; }
      }

      string SysaVo.WebForms.Internal.ILinkHost.ExpandMacros(string url, SysaVo.WebForms.Internal.IHotSpot owner)
      {
         IUIObject uiObject = owner as IUIObject;
         // Owners that are not IUIObject get the URL back unchanged, with no macro expansion.
         return uiObject != null ? ((ILinkHost)this).ExpandMacros(url, uiObject) : url;
      }

      string SysaVo.WebForms.Internal.ILinkHost.ResolveUrl(string url)
      {
         return ((ILinkHost)this).ResolveUrl(url);
      }

      void ISupportInitialize.BeginInit()
      {
         this.initializingDepth++;
      }

      void ISupportInitialize.EndInit()
      {
         this.initializingDepth--;
      }

      public override Font Font
      {
         get
         {
            // A font set on the chart itself takes precedence. Otherwise the base Font, which can
            // be inherited from the parent, is returned.
            if( this.chartFont != null )
            {
               return this.chartFont;
            }

            return base.Font;
         }
         set
         {
            // ApplyFont runs before base.Font is assigned, so the chart has processed the new font
            // before the base property changes and raises its notification.
            this.ApplyFont( value );
            base.Font = value;
         }
      }

      /// <summary>
      /// Gets/sets a Base64 string with the chart's binary template.
      /// </summary>
      /// <value>Base64 string.</value>
      /// <exclude/>
      [EditorBrowsable(
          EditorBrowsableState.Never), 
          Bindable(true),
          Browsable(false),
          DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public String Template
      {
         get
         {
            // A chart that is not dirty reports null, so nothing is stored. Otherwise the
            // BinaryTemplate export is returned as Base64.
            if (!this.Dirty)
               return null;
            MemoryStream ms = new MemoryStream();
            this.Export(FileFormat.BinaryTemplate, ms);
            ms.Flush();
            Byte[] buffer = ms.ToArray();
            string str = System.Convert.ToBase64String(buffer);
            ms.Close();
            return str;
         }
         set
         {
            // Null is ignored, which matches the getter returning null for a clean chart. A string
            // that is not valid Base64 makes FromBase64String throw a FormatException before any
            // import starts.
            if (value == null)
               return;
            Byte[] buffer = System.Convert.FromBase64String(value);
            MemoryStream ms = new MemoryStream(buffer);
            this.Import(FileFormat.BinaryTemplate, ms);
            ms.Close();
         }
      }

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public bool ShouldSerializeFont()
      {
         // The font is persisted only while HasOwnFont is set; ResetFont below clears that flag.
         return ( this.stateFlags & ChartState.HasOwnFont ) != 0;
      }

      /// <exclude/>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public override void ResetFont()
      {
         // Disposes the chart's own font and clears HasOwnFont, so the Font getter falls back to
         // base.Font. It then requests a SetupLayout repaint, which invalidates the control and
         // its children.
         ChartHelpers.DisposeObject( ref this.chartFont, true );
         this.stateFlags &= ~ChartState.HasOwnFont;

         this.RepaintFor( RepaintFlags.SetupLayout );
      }

      #region Initialize

      void InitializeDrawSurface()
      {
         BackColor = this.ambientBackColor.Get(this);

         // Opaque together with AllPaintingInWmPaint means the control paints its whole area in
         // WM_PAINT, with no separate background erase. The canvas is added as a child control.
         SetStyle( ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

         this.canvas = new ChartSurface(this);
         this.Controls.Add(this.canvas);
      }
      #endregion

      void SetDrawSurfaceAttached(bool bReset)
      {
         // The frame removes its contents and is given the canvas as it does so. When not
         // resetting, the canvas is added back as a child control.
         if (this.frame != null)
            this.frame.DeleteAll(bReset, this.canvas);

         if (!bReset)
         {
            this.Controls.Add(this.canvas);
         }
      }

      internal void RepaintFor(RepaintFlags flags)
      {
         // Flags are queued first, even while the chart is locked, so the pending work is still
         // recorded. QueueRepaint takes the flags by ref and can change them before the checks
         // below.
         QueueRepaint(ref flags);

         if ((this.stateFlags & ChartState.ChartStateLocked) != 0)
            return;

         bool invalidatePlot = (flags & RepaintFlags.Plot) != 0;

         if ((flags & RepaintFlags.Resize) != 0)
         {
            // The plot bit becomes the 0 or 1 argument of the bars' SizeChanged event. When it is
            // set, the canvas and its children are also invalidated.
            int sizeChanged = invalidatePlot ? 1 : 0;

            if (this.canvas != null && invalidatePlot)
               this.canvas.Invalidate(true);

            // The legend box and data grid each receive SizeChanged only when the flags include
            // all bars, their own bar, or the plot.
            if ((flags & (RepaintFlags.AllBars | RepaintFlags.LegendBox | RepaintFlags.Plot)) != 0 && this.legendBox != null)
               ((IDockableBar)this.legendBox).BarEvent(BarEvent.SizeChanged, sizeChanged);

            if ((flags & (RepaintFlags.AllBars | RepaintFlags.DataGrid | RepaintFlags.Plot)) != 0 && this.dataGrid != null)
               ((IDockableBar)this.dataGrid).BarEvent(BarEvent.SizeChanged, sizeChanged);
         }
         else
         {
            // The IgnoreInvalDraw scale flag suppresses canvas invalidation on a plain repaint,
            // but not on a resize.
            if (invalidatePlot && this.canvas != null && (this.scaleInfo.m_flags & ScaleFlags.IgnoreInvalDraw) == 0)
               this.canvas.Invalidate();

            // When both the plot and all bars are requested, a single Repaint event is broadcast
            // through the frame instead of the individual bar repaints below.
            if (invalidatePlot && (flags & RepaintFlags.AllBars) != 0)
            {
               if (this.frame != null)
                  this.frame.SendBarEvent(BarEvent.Repaint, null);
            }
            else
            {
               if ((flags & RepaintFlags.LegendBox) != 0 && this.legendBox != null)
                  this.legendBox.Repaint();

               if ((flags & RepaintFlags.DataGrid) != 0 && this.dataGrid != null)
                  this.dataGrid.Repaint();

               if ((flags & RepaintFlags.ToolBar) != 0 && this.toolBar != null)
                  this.toolBar.Repaint();

               if ((flags & RepaintFlags.MenuBar) != 0 && this.menuBar != null)
                  this.menuBar.Repaint();
            }

            if ((flags & RepaintFlags.Control) != 0)
               Invalidate();
         }

         // SetupLayout invalidates the control and its children in both the resize and the plain
         // repaint branch.
         if ((flags & RepaintFlags.SetupLayout) != 0)
            Invalidate(true);

         if ((flags & RepaintFlags.Deferred) != 0)
            UpdateCommandStates(flags);
      }

      void UpdateOptimizedDoubleBuffer(){
         bool transparent = false;

         // The control's own double buffering is turned on only when the DoubleBuffer style is set
         // and the border is missing or has a transparent background. In every other case it is
         // turned off.
         if ((chartStyles & ChartStyles.DoubleBuffer) != 0)
         {
            IAdornment border = frame.Border;
            transparent = border == null
               || (border.Flags & AdornmentFlags.TransparentBackground) != 0;
         }

         SetStyle(ControlStyles.OptimizedDoubleBuffer, transparent);
      }

      void ApplyDoubleBuffer(){
         bool doubleBuffer = (chartStyles & ChartStyles.DoubleBuffer)!= 0;
         // Canvas buffering stays off while CacheImage is set, even with DoubleBuffer on. The bars
         // receive the plain DoubleBuffer setting through a frame event.
         this.canvas.SetControlStyle(
                                ControlStyles.OptimizedDoubleBuffer,
                                doubleBuffer && ! HasChartStyle(ChartStyles.CacheImage)
                               );
         frame.SendBarEvent(BarEvent.SetDoubleBuffer, doubleBuffer);

         UpdateOptimizedDoubleBuffer();
      }

      bool InteractiveImage
      {
         get
         {
            return false;
         }
      }

      /// <summary>
      /// Recalculates chart layout.
      /// </summary>
      void RecalculateLayout(IGraphicsEx g, bool fullLayout){
         // Clears SetupLayout and Layout from the pending updates, so OnVisibleChanged does not
         // repeat this work. The layout is always interactive, skips bars when the license object
         // reports a persisted flag, and is full only when the caller asks for it.
         this.scaleInfo.RefreshAll();
         this.scaleInfo.m_pendingUpdates &= ~(RepaintFlags.SetupLayout | RepaintFlags.Layout);

         LayoutFlag flags = Internal.LayoutFlag.Interactive;

         if (layoutManager.HasPersistedFlag()){
            flags |= Internal.LayoutFlag.IgnoreBars;
         }

         if (fullLayout)
            flags |= Internal.LayoutFlag.FullLayout;

         frame.RecalcLayout(g, flags);
      }

      Rectangle GetCanvasRectangle()
      {
         return canvas.ClientRectangle;
      }

      internal String GetInfoString( String inString, HitType type, int numericValue1, int numericValue2, GetInfoStringFlag flags )
      {
         return BuildInfoText( inString, type, numericValue1, numericValue2, flags, null );
      }

      internal bool IsDesignMode
      {
         get
         {
            return this.DesignMode;
         }
      }

      internal ChartSurface DrawWindow
      {
         get
         {
            return this.canvas;
         }
      }

      internal MessageBoxOptions GetMessageBoxOptions(){
         try {
            // Walks up through the parents until one has an explicit Yes or No, and continues past
            // Inherit. For example, chart Inherit, panel Inherit, form Yes gives right-aligned,
            // right-to-left reading. A chain of only Inherit, or a SecurityException while
            // reading, gives no options.
            Control control=this;
            while (control != null){
               RightToLeft rightToLeft = control.RightToLeft;
               if (rightToLeft == RightToLeft.Yes)
                  return MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
               if (rightToLeft == RightToLeft.No)
                  return 0;
               control = control.Parent;
            }
         }
         catch (SecurityException){
         }
         return 0;
      }

      /// <summary>
      /// Shows a message box.
      /// </summary>
      internal void ShowMessage( String text, String caption){
         // Always shows a single OK button with the hand icon and takes its reading direction from
         // the parent chain.
         MessageBox.Show( text, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand,
                          MessageBoxDefaultButton.Button1, GetMessageBoxOptions());
      }

      internal bool TryEnableUnmanagedCode()
      {
         try {
            // Demands permission to call unmanaged code. Success sets UnmanagedCode in stateFlags
            // and a SecurityException clears it, so the flag reflects the most recent check.
            SecurityPermission p = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
            p.Demand();
            stateFlags |= ChartState.UnmanagedCode;
            return true;
         }
         catch(SecurityException) {
            stateFlags &= ~ChartState.UnmanagedCode;
         }

         return false;
      }
   }
}
