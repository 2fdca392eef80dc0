/*
 * Drops or rebuilds parts of the chart's state according to a set of change flags, and queues
 * repaint work by widening requested repaint flags with the flags they imply. It also turns a
 * user's zoom rectangle into per-axis zooms between BeginUpdate and EndUpdate, and attaches
 * background and border adornments to the frame. A shared palette-name array is built once under a
 * lock. The Antialiasing, GalleryAttributes and ExtraStyle setters change state and then request a
 * repaint with one of the fixed flag masks declared at the top.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.Serialization;
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
  public partial class Chart : Control, IDeserializationCallback, IFrameClient, IAdornmentHost, IContainerX, IDualData, IDataAmbient, IPaintDCHost, IPersistable, ISerializable, ISupportInitialize, IChartConfig
  {
    /// <summary>
    /// Fixed repaint masks used by the setters below; the Trigger/Implied pairs are read only by
    /// QueueRepaint to widen a request.
    /// </summary>
    private const RepaintFlags BackgroundRepaintFlags = (RepaintFlags)0x102020;
    private const RepaintFlags AntialiasingRepaintFlags = (RepaintFlags)0x110020;
    private const RepaintFlags GalleryChangeResetFlags = (RepaintFlags)0xF0000;
    private const RepaintFlags GalleryChangeRepaintFlags = (RepaintFlags)0x1F003F;
    private const RepaintFlags ExtraStyleRepaintFlags = (RepaintFlags)0x30;
    private const RepaintFlags NotifyAttributesFlag = RepaintFlags.Attribute;
    private const RepaintFlags LayoutTriggerFlags = (RepaintFlags)0x204000;
    private const RepaintFlags LayoutFlag = RepaintFlags.Layout;
    private const RepaintFlags LayoutImpliedFlags = (RepaintFlags)0x2F;
    private const RepaintFlags PaintTriggerFlags = (RepaintFlags)0xCF;
    private const RepaintFlags PaintImpliedFlag = RepaintFlags.Size;

    /// <summary>
    /// The Antialiasing getter masks out TextSmoothingFlag, so only the remaining bits of
    /// AllSmoothingFlags count as antialiasing being on.
    /// </summary>
    private const SmoothFlags TextSmoothingFlag = (SmoothFlags)8;
    private const SmoothFlags AllSmoothingFlags = (SmoothFlags)11;

    /// <summary>
    /// ExtraStyle compares only these two bits before and after a change to decide whether
    /// buffering must be reapplied.
    /// </summary>
    private const ChartStyles BufferingStyles = ChartStyles.DoubleBuffer | ChartStyles.CacheImage;

    private const GradientType DefaultGradientType = GradientType.Angled;
    private const ImageBorderType DefaultImageBorderType = ImageBorderType.RoundedShadow;

    /// <summary>
    /// Each set bit selects one piece of state to drop or rebuild. State bit m ("releasing")
    /// decides whether objects are disposed for good or replaced with defaults. The frame's
    /// IgnoreLayout counter is raised on entry and lowered on exit around all the changes.
    /// </summary>
    private void ApplyChangeFlags(ChartChangeFlags flags)
    {
      bool releasing = (this.stateFlags & ChartState.m) != 0;

      if (this.frame != null)
        this.frame.IgnoreLayout += 1;

      if ((flags & ChartChangeFlags.a) != 0)
      {
        // One new instance is assigned to both fields, so afterwards they refer to the same
        // object.
        DataValues values = new DataValues(this);
        this.dataValues2 = values;
        this.dataValues = values;
      }

      if ((flags & ChartChangeFlags.g) != 0)
      {
        // Collections here are disposed, cleared and then nulled; null is what later checks such
        // as HasMultiFlags test for.
        if (this.seriesAttributes != null)
        {
          ((IDisposable) this.seriesAttributes).Dispose();
          this.seriesAttributes.Clear();
          this.seriesAttributes = null;
        }

        // Forcing o on here means clearing series attributes always clears point attributes too in
        // the next block.
        flags |= ChartChangeFlags.o;

        // Resetting MultiMask makes HasMultiFlags return false even if series attributes are later
        // recreated.
        if (this.globalAttributes != null)
          this.globalAttributes.MultiMask = default(MultiFlag);
      }

      if ((flags & ChartChangeFlags.o) != 0)
      if (this.pointAttributes != null)
      {
        ((IDisposable) this.pointAttributes).Dispose();
        this.pointAttributes.Clear();
        this.pointAttributes = null;
      }

      if ((flags & ChartChangeFlags.d) != 0)
      if (this.conditionalAttributes != null)
      {
        ((IDisposable) this.conditionalAttributes).Dispose();
        this.conditionalAttributes.Clear();
        this.conditionalAttributes = null;
      }

      if ((flags & ChartChangeFlags.e) != 0)
      {
        this.panes.Clear();
        this.axisXCollection.Clear();
      }

      // A single pass over the axes serves both b and c, whichever are set.
      if ((flags & (ChartChangeFlags.b | ChartChangeFlags.c)) != 0)
      {
        Axis[] axisArray = this.GetAxes(true);
        for (int i = 0; i < axisArray.Length; i++)
        {
          Axis axis = axisArray[i];
          if ((flags & ChartChangeFlags.b) != 0)
            axis.DisposeSections();
          if ((flags & ChartChangeFlags.c) != 0)
            axis.DisposeCustomGridLines();
        }
      }

      if ((flags & ChartChangeFlags.i) != 0)
      if (this.titles != null)
      {
        ((IDisposable) this.titles).Dispose();
        this.titles.Clear();
        this.titles = null;
      }

      // If g was also set, seriesAttributes is already null at this point, so only the axis label
      // collections are cleared.
      if ((flags & ChartChangeFlags.h) != 0)
      {
        if (this.seriesAttributes != null)
          this.seriesAttributes.ClearText();

        Axis[] axisArray = this.GetAxes(true);
        for (int i = 0; i < axisArray.Length; i++)
          axisArray[i].ClearLabelCollections();
      }

      // The UI references are dropped in every case, but personalizeAttributes is disposed only
      // when releasing; otherwise it is kept.
      if ((flags & ChartChangeFlags.k) != 0)
      {
        this.toolBar = null;
        this.menuBar = null;
        this.dataGrid = null;
        this.legendBox = null;

        if (this.personalizeAttributes != null && releasing)
          this.personalizeAttributes.Dispose();

        this.commandHandler = null;
        this.SetDrawSurfaceAttached(releasing);
      }

      // When releasing, background, border and adornment are disposed and nulled. Otherwise the
      // default border and then the default gradient background are installed through the same
      // setters used elsewhere.
      if ((flags & ChartChangeFlags.p) != 0)
      {
        if (releasing)
        {
          DravoTec.WinForms.ChartHelpers.DisposeObject(this.Background);
          this.Background = null;
          DravoTec.WinForms.ChartHelpers.DisposeObject(this.Border);
          this.Border = null;
          DravoTec.WinForms.ChartHelpers.DisposeObject(this.adornment);
          this.adornment = null;
        }
        else
        {
          this.ApplyDefaultBorder();
          this.ApplyDefaultBackground();
        }
      }

      // When not releasing, commands are rebuilt and handed to the toolbar and menu bar. If k was
      // set in the same call, both bars are already null, so no reassignment happens.
      if ((flags & ChartChangeFlags.m) != 0)
      {
        if (this.commands != null)
        {
          this.commands.Dispose();
          this.commands = null;
        }

        if (!releasing)
        {
          this.EnsureCommands(false, false, false);

          if (this.toolBar != null)
            ((IToolBar) this.toolBar).Commands = this.commands;

          if (this.menuBar != null)
            ((IToolBar) this.menuBar).Commands = this.commands;
        }
      }

      // Applies only when extensions exist. When releasing, a snapshot is taken before
      // ResetAll(false), and that snapshot is what gets disposed. In both cases the collection
      // reference is dropped.
      if (this.extensions != null)
      if ((flags & ChartChangeFlags.l) != 0)
      {
        if (releasing)
        {
          object[] items = new object[this.extensions.Count];
          this.extensions.CopyTo(items, 0);
          this.extensions.ResetAll(false);

          for (int i = 0; i < items.Length; i++)
          {
            IDisposable disposable = items[i] as IDisposable;
            if (disposable != null)
              disposable.Dispose();
          }
        }
        else
        {
          this.extensions.ResetAll(true);
        }

        this.extensions = null;
      }

      // The configuration is disposed only when releasing, but the reference is cleared either
      // way.
      if ((flags & ChartChangeFlags.q) != 0)
      {
        if (releasing)
          DravoTec.WinForms.ChartHelpers.DisposeObject(this.dataSourceConfig);
        this.dataSourceConfig = null;
      }

      if (this.frame != null)
        this.frame.IgnoreLayout -= 1;
    }

    /// <summary>
    /// Widens the caller's flags in place through ref. The order matters: layout triggers add
    /// LayoutFlag, LayoutFlag adds LayoutImpliedFlags, and only then is PaintTriggerFlags tested.
    /// Because 0x2F &amp; 0xCF is nonzero, any layout request also ends up carrying
    /// PaintImpliedFlag.
    /// </summary>
    private void QueueRepaint(ref RepaintFlags flags)
    {
      // The attributes-changed event is raised synchronously, before any widening happens.
      if ((flags & NotifyAttributesFlag) != 0)
        this.OnAttributesChanged(EventArgs.Empty);

      if ((flags & LayoutTriggerFlags) != 0)
        flags |= LayoutFlag;

      if ((flags & LayoutFlag) != 0)
        flags |= LayoutImpliedFlags;

      if ((flags & PaintTriggerFlags) != 0)
        flags |= PaintImpliedFlag;

      ChartScaleInfo scaleInfo = this.scaleInfo;
      scaleInfo.m_pendingUpdates |= flags;
    }

    /// <summary>
    /// Skipped while loading designer output or serializing. Otherwise random data is filled in if
    /// needed before the series attributes are synced, so the sync sees the filled data.
    /// </summary>
    private void BindDataIfNeeded()
    {
      if (IsInitializingFromDesignerOutput || IsSerializing) return;
      ((IDataEx)this.dataValues).RandomIfNeeded(RandomFlags.None);
      this.seriesAttributes.SyncWithData(this.dataValues2);
    }

    /// <summary>
    /// Zoom into a rectangle.
    /// </summary>
    /// <param name="left">Left horizontal value.</param>
    /// <param name="top">Top vertical value.</param>
    /// <param name="right">Right horizontal value.</param>
    /// <param name="bottom">Bottom vertical value.</param>
    internal void ApplyUserZoom(int left, int top, int right, int bottom)
    {
      // A UserZooming handler can set Handled to cancel; then no axis changes and UserZoom is not
      // raised.
      UserZoomingEventArgs e = new UserZoomingEventArgs(left, top, right, bottom);
      OnUserZooming(e);
      if (e.Handled)
        return;

      // On a horizontal chart, x and y are swapped and then ordered so left >= right and top >=
      // bottom. On a vertical chart they are ordered ascending: (50,80,10,20) becomes left 10, top
      // 20, right 50, bottom 80.
      if (scaleInfo.m_bHorizontal)
      {
        DravoTec.WinForms.ChartHelpers.Swap(ref left, ref top);
        DravoTec.WinForms.ChartHelpers.Swap(ref right, ref bottom);

        if (left < right)
          DravoTec.WinForms.ChartHelpers.Swap(ref left, ref right);
        if (top < bottom)
          DravoTec.WinForms.ChartHelpers.Swap(ref top, ref bottom);
      }
      else
      {
        if (left > right)
          DravoTec.WinForms.ChartHelpers.Swap(ref left, ref right);
        if (top > bottom)
          DravoTec.WinForms.ChartHelpers.Swap(ref top, ref bottom);
      }

      // All axis zooms are applied inside one BeginUpdate/EndUpdate pair.
      BeginUpdate();

      Axis[] axisArray = this.GetAxes(true);
      foreach (Axis axis in axisArray)
      {
        if (axis == null)
          continue;

        double minValue;
        double maxValue;
        if (axis.YAxis)
        {
          // For Y axes the bottom pixel yields the minimum and the top pixel the maximum.
          minValue = axis.PixelToValue(bottom);
          maxValue = axis.PixelToValue(top);
        }
        else
        {
          minValue = axis.PixelToValue(left);
          maxValue = axis.PixelToValue(right);

          // Unless X values come from X data or the labels are dates, bounds are rounded inward to
          // whole values: 2.3..7.8 becomes 3..7.
          if (!scaleInfo.m_bUseXData && !axis.LabelsFormat.IsDateTime)
          {
            minValue = DravoTec.WinForms.GeometryHelper.CeilingTolerant(minValue);
            maxValue = DravoTec.WinForms.GeometryHelper.FloorTolerant(maxValue);
          }
        }

        axis.Zoom(minValue, maxValue);
      }

      EndUpdate();
      OnUserZoom(EventArgs.Empty);
    }

    /// <summary>
    /// Raw access to every state bit, including bit k that IgnoreBackground reads.
    /// </summary>
    internal ChartState InternalFlag
    {
      get { return this.stateFlags; }
      set { this.stateFlags = value; }
    }

    /// <summary>
    /// Reads and writes only bit k of stateFlags, leaving the other bits unchanged.
    /// </summary>
    internal bool IgnoreBackground
    {
      get { return (this.stateFlags & ChartState.k) != 0; }
      set
      {
        if (value)
          this.stateFlags |= ChartState.k;
        else
          this.stateFlags &= ~ChartState.k;
      }
    }

    /// <summary>
    /// The adornment is set on the frame before its Host is assigned, then a background repaint is
    /// requested. The border setter below refreshes double buffering instead of repainting.
    /// </summary>
    internal void SetBackgroundAdornment(DravoTec.WinForms.Internal.IAdornment value)
    {
      this.frame.Background = value;
            if ( value != null )
      value.Host = this;
      this.RepaintFor(BackgroundRepaintFlags);
    }

    internal void SetBorderAdornment(DravoTec.WinForms.Internal.IAdornment value)
    {
      this.frame.Border = value;
            if ( value != null )
      value.Host = this;
      this.UpdateOptimizedDoubleBuffer();
    }

    void ApplyDefaultBackground()
    {
      this.SetBackgroundAdornment(new DravoTec.WinForms.Adornments.GradientBackground(DefaultGradientType));
    }

    void ApplyDefaultBorder()
    {
      this.SetBorderAdornment(new DravoTec.WinForms.Adornments.ImageBorder(DefaultImageBorderType));
    }

    /// <summary>
    /// The shared name array is built once, under a lock on the Chart type, and every instance then
    /// refers to that same array. Each GetSubPalettes call receives the shared array and its own
    /// index array.
    /// </summary>
    void InitializePalettes()
    {
      if (this.paletteNames == null)
      {
        lock (typeof(Chart))
        {
          if (Chart.sharedStrings == null)
          {
            Chart.sharedStrings = new string[10];
              Chart.sharedPalette.GetSubPalettes("Default", Chart.sharedStrings, new int[1]);
              Chart.sharedPalette.GetSubPalettes("Schemes", Chart.sharedStrings, new int[4]{-1, 1, 6, 8});
              Chart.sharedPalette.GetSubPalettes("Schemes2", Chart.sharedStrings, new int[3]{-1, 2, 5});
          Chart.sharedPalette.GetSubPalettes("DravoTec6", Chart.sharedStrings, new int[4]{-1, -1, 4, 3});
              Chart.sharedPalette.GetSubPalettes("Schemes3", Chart.sharedStrings, new int[1] { 7 });
              Chart.sharedPalette.GetSubPalettes("HighContrast", Chart.sharedStrings, new int[1] { 9 });
          }
          this.paletteNames = Chart.sharedStrings;
        }
      }
    }      

    /// <summary>
    /// True only while series attributes exist and the global MultiMask differs from its default.
    /// </summary>
    internal bool HasMultiFlags()
    {
      return this.seriesAttributes != null && this.globalAttributes.MultiMask != default(MultiFlag);
    }

    /// <summary>
    /// Setting true selects all smoothing. Setting false keeps text smoothing unless the
    /// NoTextSmoothing style is set, in which case all smoothing is cleared. In either false case
    /// the getter then returns false.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool Antialiasing
    {
      get
      {
        return (this.smoothFlags & ~TextSmoothingFlag) != 0;
      }

      set
      {
        if (value)
          this.smoothFlags = AllSmoothingFlags;
        else if (this.HasChartStyle(ChartStyles.NoTextSmoothing))
          this.smoothFlags = default(SmoothFlags);
        else
          this.smoothFlags = TextSmoothingFlag;

        this.RepaintFor(AntialiasingRepaintFlags);
      }
    }

    /// <summary>
    /// Forwards to globalAttributes; RefreshProperties.All makes a designer refresh all properties
    /// after a change.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [RefreshProperties(RefreshProperties.All)]
    public Gallery Gallery
    {
      get { return this.globalAttributes.Gallery; }
      set { this.globalAttributes.Gallery = value; }
    }

    /// <summary>
    /// The getter returns the active gallery type. The setter accepts a Gallery value, forwarded to
    /// Gallery, or an IGalleryType; any other value is ignored.
    /// </summary>
    [Browsable(false)]
    [Editor("DravoTec.Designer.ExternalEditor,DravoTec.Designer, Version=7.0.4721.17387", typeof(UITypeEditor))]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [EldevexDescription("Chart.GalleryAttributes")]
    [Category("Attributes")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public object GalleryAttributes
    {
      get
      {
        return this.globalAttributes.GalleryType;
      }

      set
      {
        if (typeof(Gallery).IsInstanceOfType(value))
        {
          this.Gallery = (Gallery)value;
          return;
        }

        IGalleryType galleryType = value as IGalleryType;
        if (galleryType == null)
          return;

        int subIndex;
        // A nonzero index from InsertExtension is used with sub-index 0. When it returns 0, both
        // the index and the sub-index are looked up from the existing extensions.
        int galleryIndex = this.Extensions.InsertExtension(galleryType);
        if (galleryIndex != 0)
          subIndex = 0;
        else
          galleryIndex = this.extensions.GetGalleryTypeIndex(galleryType, out subIndex);

        // WarnOfGalleryChange is switched off only for the activation and is set back to true
        // afterwards, whatever its earlier value.
        this.globalAttributes.WarnOfGalleryChange = false;
        this.globalAttributes.ActivateGalleryType((Gallery)galleryIndex, subIndex, galleryType, value as IGalleryTypeEx, false);
        this.globalAttributes.WarnOfGalleryChange = true;
        this.UpdateCommandStates(GalleryChangeResetFlags);
        this.RepaintFor(GalleryChangeRepaintFlags);

        // In design mode the random data is updated after the gallery change.
        if (IsDesignMode)
          this.RandomData.Update();
      }
    }

    /// <summary>
    /// The buffering bits are compared after SetChartStyles has stored the new styles.
    /// ApplyDoubleBuffer runs only when DoubleBuffer or CacheImage actually changed; for example,
    /// toggling an unrelated style skips it. A repaint is always requested.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public ChartStyles ExtraStyle
    {
      get
      {
        return this.chartStyles;
      }

      set
      {
        ChartStyles oldStyles = this.chartStyles;
        this.SetChartStyles(value);

        if ((this.chartStyles & BufferingStyles) != (oldStyles & BufferingStyles))
          this.ApplyDoubleBuffer();

        this.RepaintFor(ExtraStyleRepaintFlags);
      }
    }
  }
}
