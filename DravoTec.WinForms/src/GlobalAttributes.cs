/*
 * Holds the chart-wide attribute values in an AttributesBase record and exposes them as a
 * SeriesAttributes whose series index is -1, alongside one reusable handle for reading individual
 * series. The constructor fills defaults and then binds the chart's axes. Serialize both saves and
 * loads: colors and styles in either a named-element or a compact layout, then point labels, then
 * general settings, and on load it re-activates the gallery. Gallery switching goes through
 * ResolveGalleryType, which finds or creates and caches a gallery object, and ApplyGalleryChange,
 * which checks series counts, applies the change chart-wide or to a run of series, and repaints.
 * SetAttribute may ask for confirmation in design mode unless warningSuppressCount is raised.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using DravoTec.WinForms;
using DravoTec.WinForms.Galleries;
using DravoTec.WinForms.Internal;

#pragma warning disable 1591
namespace DravoTec.WinForms {
  /// <summary>
  /// Extends <see cref="SeriesAttributes"/> with attributes that are more suited for global information, like series labels or point labels.
  /// <para>
  ///  Accessible through <see cref="DravoTec.WinForms.Chart.GlobalAttributes"/>.
  /// </para>
  /// </summary>
  public sealed class GlobalAttributes : SeriesAttributes, IDisposable, IPersistable {
    /// <summary>
    /// Bit of persist.Flags that selects the named-element layout in Serialize; when it is clear,
    /// the flags word, border and line are persisted in compact form, and extension galleries also
    /// persist their index and attributes object.
    /// </summary>
    private const int XmlFormatFlag = 2;

    /// <summary>
    /// Chart-wide storage behind GetAttribute, SetAttribute and most properties here; Attributes
    /// hands the same instance to other code.
    /// </summary>
    private AttributesBase baseAttributes;
    /// <summary>
    /// One SeriesAttributes handle shared by every GetSeriesAttributes call; each call overwrites
    /// its Series, so a returned reference only describes the series from the latest call.
    /// </summary>
    private SeriesAttributes seriesAttributes;
    private Chart chart;
    /// <summary>
    /// Gallery objects cached by slot (int)gallery-1, allocated with 20 slots on the first
    /// StoreGalleryType and also filled by Serialize.
    /// </summary>
    private IGalleryType[] galleryTypes;
    /// <summary>
    /// While nonzero, SetAttribute skips both the design-mode prompt and chart.RemoveAttribute; it
    /// is a counter so nested increments and decrements stay balanced.
    /// </summary>
    private int warningSuppressCount;
    /// <summary>
    /// When false, SetAttribute stores values in design mode without asking.
    /// </summary>
    private bool warnOfGalleryChange;
    /// <summary>
    /// Null until the PointLabelOrganizer getter creates it or Serialize loads one.
    /// </summary>
    private PointLabelOrganizer pointLabelOrganizer;

    /// <summary>
    /// InitializeAttributes must run first, because BindChart writes the axes into the
    /// baseAttributes record it creates.
    /// </summary>
    internal GlobalAttributes(Chart chart) : base(chart,-1) {
      this.InitializeAttributes(chart);
      this.BindChart(chart);
    }

    /// <summary>
    /// Resets to a fresh AttributesBase; the Link is built from the Ambient property rather than
    /// from the ambient argument.
    /// </summary>
    internal void InitializeAttributes(IAmbient ambient) {
      // Default values
      baseAttributes = new AttributesBase();
      baseAttributes.source = this;
      seriesAttributes = new SeriesAttributes(ambient,-1);
      baseAttributes.markerFont = new Font("Wingdings",8);
      baseAttributes.pointLabels.borderWidth = 1;
      baseAttributes.link = new Link(this,(ILinkHost)Ambient,Ambient.HasEvent);
      // None until a gallery is loaded or set; Serialize uses Lines as its default instead.
      baseAttributes.gallery = Gallery.None;
      warnOfGalleryChange = true;
    }

    internal void BindChart(Chart chart) {
      this.chart = chart;
      baseAttributes.axisX = chart.AxisX;
      baseAttributes.axisY = chart.AxisY;
      // Passes the organizer as it stands, which is null unless it was already created or loaded.
      AmbientUtils.SetAmbient(this.pointLabelOrganizer,chart);
    }

    internal AttributesBase Attributes {
      get {
        return baseAttributes;
      }
    }

    /// <summary>
    /// Disposes the base first, then the shared series handle and both fonts; the cached gallery
    /// objects are only dropped, not disposed.
    /// </summary>
    void IDisposable.Dispose() {
      base.Dispose();
      if( seriesAttributes != null )
        ((IDisposable)seriesAttributes).Dispose();
      ChartHelpers.DisposeFont(ref baseAttributes.pointLabels.font,false);
      ChartHelpers.DisposeFont(ref baseAttributes.markerFont,true);
      galleryTypes = null;
    }

    /// <summary>
    /// One routine serves saving and loading: each persist.Serialize call writes the current value
    /// or returns the loaded one, with its last argument as the default. Sections are chosen by the
    /// FileContents bits, and point labels are handled whenever their element opens.
    /// </summary>
    void IPersistable.Serialize(bool saving,IPersistBase persist) {
      FileContents fileContents = (FileContents)persist.FileContents;

      if( (fileContents&FileContents.ColorsAndStyles) != 0 ) {
        if( ((int)persist.Flags&XmlFormatFlag) != 0 ) {
          // Flags are gathered in a local word so each named boolean element maps to one bit; the
          // word is stored back only after Border and Line are done.
          uint newFlags = (uint)baseAttributes.flags;
          newFlags = ChartHelpers.SerializeFlag(persist,"Horizontal",newFlags,(uint)AttributesFlags.Horizontal,false,true);
          newFlags = ChartHelpers.SerializeFlag(persist,"MultipleColors",newFlags,(uint)AttributesFlags.EachBar,false,true);
          if( persist.OpenElement("Border") ) {
            persist.Serialize("Width",ref baseAttributes.border.width,1);
            persist.Serialize("Color",ref baseAttributes.border.color);
            baseAttributes.border.dashStyle = (DashStyle)persist.Serialize("Style",baseAttributes.border.dashStyle,DashStyle.Solid);
            baseAttributes.borderEffect = (BorderEffect)persist.Serialize("Effect",baseAttributes.borderEffect,BorderEffect.Dark);
            newFlags = ChartHelpers.SerializeFlag(persist,"Visible",newFlags,(uint)AttributesFlags.Border,true,false);
            newFlags = ChartHelpers.SerializeFlag(persist,"UseForLines",newFlags,(uint)AttributesFlags.OutlineAsLine,false,true);
            newFlags = ChartHelpers.SerializeFlag(persist,"BetweenSegments",newFlags,(uint)AttributesFlags.BorderBetweenSegments,false,true);
            persist.CloseElement();
          }
          if( persist.OpenElement("Line") ) {
            persist.Serialize("Width",ref baseAttributes.line.width,2);
            baseAttributes.line.dashStyle = (DashStyle)persist.Serialize("Style",baseAttributes.line.dashStyle,DashStyle.Solid);
            baseAttributes.line.startCap = (LineCap)persist.Serialize("StartCap",baseAttributes.line.startCap,LineCap.Flat);
            baseAttributes.line.endCap = (LineCap)persist.Serialize("EndCap",baseAttributes.line.endCap,LineCap.Flat);
            persist.CloseElement();
          }
          baseAttributes.flags = (AttributesFlags)newFlags;
        }
        else {
          // The compact layout persists the whole flags word at once, and multiMask only when
          // series or per-point attributes are part of the content.
          baseAttributes.flags = (AttributesFlags)persist.Serialize(null,baseAttributes.flags,AttributesFlags.None);
          if( (fileContents&(FileContents.SeriesAttributes|FileContents.PerPointAttributes)) != 0 )
            baseAttributes.multiMask = (MultiFlag)persist.Serialize(null,baseAttributes.multiMask,default(MultiFlag));
          baseAttributes.border.Serialize(saving,persist);
          baseAttributes.borderEffect = (BorderEffect)persist.Serialize(null,baseAttributes.borderEffect,BorderEffect.Dark);
          baseAttributes.line.Serialize(saving,persist);
        }
        // Color and FillMode are persisted the same way in both layouts.
        persist.Serialize("Color",ref baseAttributes.color);
        baseAttributes.fillMode = (FillMode)persist.Serialize("FillMode",baseAttributes.fillMode,FillMode.Solid);
      }

      if( persist.OpenElement("PointLabels") ) {
        baseAttributes.pointLabels.Serialize(saving,persist);
        persist.CloseElement();
      }

      if( (fileContents&FileContents.General) != 0 ) {
        // The cache of gallery objects is persisted as an array with element types, so loading can
        // rebuild each slot.
        galleryTypes = (IGalleryType[])persist.Serialize("GalleryArray",galleryTypes,null,ObjFlags.Array|ObjFlags.ElementType);
        persist.Serialize("Volume",ref baseAttributes.volume,75);
        persist.Serialize("MarkerSize",ref baseAttributes.markerSize,3);
        baseAttributes.markerShape = (MarkerShape)persist.Serialize("MarkerShape",baseAttributes.markerShape,MarkerShape.Marble);
        baseAttributes.barShape = (BarShape)persist.Serialize("BarShape",baseAttributes.barShape,BarShape.Rectangle);
        persist.Serialize("Picture",ref baseAttributes.image);
        baseAttributes.link = Link.SerializeLink(persist,baseAttributes.link);
        baseAttributes.stacked = (Stacked)persist.Serialize("Stacked",baseAttributes.stacked,Stacked.No);
        persist.Serialize("MarkerStep",ref baseAttributes.markerStep,1);

        // Lines is the default passed here, although InitializeAttributes starts with None.
        Gallery gallery = (Gallery)persist.Serialize("Gallery",baseAttributes.gallery,Gallery.Lines);
        pointLabelOrganizer = (PointLabelOrganizer)persist.Serialize("PointLabelOrganizer",pointLabelOrganizer,"PointLabelOrganizer",ObjFlags.None);
        IGalleryType galleryBefore = null;

        // Values above Gantt are extension galleries; built-in galleries leave galleryBefore null,
        // so ActivateGalleryType receives no object for them.
        if( gallery > Gallery.Gantt ) {
          if( ((int)persist.Flags&XmlFormatFlag) == 0 ) {
            persist.Serialize("GalleryIndex",ref baseAttributes.galleryIndex,0);
            baseAttributes.galleryType = (IGalleryType)persist.Serialize("GalleryAttributes",baseAttributes.galleryType,null,ObjFlags.Internal);
          }
          galleryBefore = baseAttributes.galleryType;
        }

        // On load only: activation runs with skipActivation true, so no Activate callbacks fire,
        // and with the counter raised, so no prompt appears and no overrides are removed. The
        // active type gets its ambient first, and the loop then binds every other cached type.
        if( !saving ) {
          warningSuppressCount++;
          ActivateGalleryType(gallery,(int)gallery,galleryBefore,galleryBefore as IGalleryTypeEx,true);
          AmbientUtils.SetAmbient(baseAttributes.galleryType,Ambient);
          warningSuppressCount--;
          for( int i = 0; i < galleryTypes.Length; ++i ) {
            IGalleryType type = galleryTypes[i];
            if( type != baseAttributes.galleryType )
              AmbientUtils.SetAmbient(type,Ambient);
          }
        }
      }
    }

    /// <summary>
    /// SetAttribute resets this whole mask to 0 when the chart reports it removed something;
    /// HasMultiFlag tests single bits.
    /// </summary>
    internal MultiFlag MultiMask {
      get {
        return baseAttributes.multiMask;
      }
      set {
        baseAttributes.multiMask = value;
      }
    }

    /// <exclude/>
    protected internal override object GetAttribute(AttributeCode attributeCode,bool fallback) {
      // With fallback set, the stored value is ignored and the default for series -1 and point -1
      // is returned.
      if( fallback )
        return GetDefaultValue(attributeCode,-1,-1,this);
      return baseAttributes.GetAttribute(attributeCode);
    }

    /// <exclude/>
    protected internal override bool SetAttribute(AttributeCode attributeCode,object attributeValue) {
      // Checks run only when the counter is zero and designer output is not loading. In design
      // mode, with warnings on and the attribute's MultiFlag bit set in MultiMask, the user is
      // asked; any answer but Yes returns false and stores nothing.
      if( warningSuppressCount == 0 && !chart.IsInitializingFromDesignerOutput ) {
        if( Ambient.DesignMode && warnOfGalleryChange && HasMultiFlag(AttributesBase.AttributeCodeToMultiFlag(attributeCode)) ) {
          string Message = Ambient.GetStringFromTable("ChangeGlobalProp");
          Message = String.Format(Ambient.Culture,Message,attributeCode);
          string Title = Ambient.GetStringFromTable("Warning");

          if( MessageBox.Show(Message,Title,MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1,chart.GetMessageBoxOptions()) != DialogResult.Yes )
            return false;
        }
        if( chart.RemoveAttribute(attributeCode) )
          MultiMask = 0;
      }

      // Reached in every case except a declined prompt, including while warnings are suppressed.
      baseAttributes.SetAttribute(attributeCode,attributeValue);
      return true;
    }

    /// <exclude/>
    internal void ActivateGalleryType(Gallery gallery,int galleryIndex,IGalleryType galleryType,IGalleryTypeEx galleryTypeEx,bool skipActivation) {
      if( !skipActivation && GalleryTypeEx != null )
        GalleryTypeEx.Activate(galleryIndex,false,-1,chart);

      ApplyGalleryState(gallery,galleryIndex,galleryType,galleryTypeEx);
      // Copies the state that ApplyGalleryState set on the base into baseAttributes, so readers of
      // Attributes see the new gallery.
      SyncGalleryState();

      if( !skipActivation && GalleryTypeEx != null )
        GalleryTypeEx.Activate(galleryIndex,true,-1,chart);
    }

    /// <exclude/>
    internal void StoreGalleryType(Gallery gallery,IGalleryType galleryType,bool apply) {
      // Slots are (int)gallery-1, so only gallery values 1 through 20 fit the array.
      if( galleryTypes == null )
        galleryTypes = new IGalleryType[20];

      AmbientUtils.SetAmbient(galleryType,Ambient);
      galleryTypes[(int)gallery-1] = galleryType;

      // ResolveGalleryType passes apply false, so it only caches and never switches the active
      // gallery.
      if( apply ) {
        ApplyGalleryState(gallery,(int)gallery,galleryType,galleryType as IGalleryTypeEx);
        SyncGalleryState();
      }
    }

    private void SyncGalleryState() {
      baseAttributes.galleryType = GalleryType;
      baseAttributes.galleryTypeEx = GalleryTypeEx;
      baseAttributes.galleryIndex = GalleryIndex;
      baseAttributes.typeProp = TypeProp;
    }

    /// <summary>
    /// Lookup order: the active object if gallery is the current one, then the cached slot, and
    /// otherwise a new object from the switch, cached without being applied. Related galleries such
    /// as Pie and Doughnut each get their own Pie instance in their own slot.
    /// </summary>
    internal void ResolveGalleryType(Gallery gallery,out IGalleryType galleryType,out IGalleryTypeEx galleryTypeEx) {
      galleryTypeEx = null;
      if( gallery == baseAttributes.gallery && GalleryType != null ) {
        galleryType = GalleryType;
        galleryTypeEx = GalleryTypeEx;
        return;
      }

      if( galleryTypes != null ) {
        galleryType = GetGalleryType(gallery);
        if( galleryType != null ) {
          galleryTypeEx = galleryType as IGalleryTypeEx;
          return;
        }
      }

      switch( gallery ) {
        case Gallery.Lines:
        case Gallery.Step:
          galleryType = new Galleries.Line();
          break;
        case Gallery.Area:
          galleryType = new Area();
          break;
        case Gallery.Scatter:
          galleryType = new Scatter();
          break;
        case Gallery.Pie:
        case Gallery.Doughnut:
          galleryType = new Pie();
          break;
        case Gallery.Curve:
        case Gallery.CurveArea:
          galleryType = new Curve();
          break;
        case Gallery.Radar:
          galleryType = new Radar();
          break;
        case Gallery.Pareto:
          galleryType = new Pareto();
          break;
        case Gallery.Surface:
        case Gallery.Contour:
          galleryType = new Surface();
          break;
        case Gallery.Bubble:
          galleryType = new Bubble();
          break;
        case Gallery.Pyramid:
          galleryType = new Pyramid();
          break;
        case Gallery.HighLowClose:
        case Gallery.OpenHighLowClose:
        case Gallery.Candlestick:
          galleryType = new HighLow();
          break;
        case Gallery.Bar:
        case Gallery.Cube:
        case Gallery.Gantt:
        // Bar, Cube, Gantt and every unlisted value, including an extension gallery reaching this
        // point, get a Bar.
        default:
          galleryType = new Bar();
          break;
      }

      StoreGalleryType(gallery,galleryType,false);
      galleryTypeEx = galleryType as IGalleryTypeEx;
    }

    /// <summary>
    /// Switches attributes (this object for the whole chart, or one series) to newGallery. perSeries asks for a
    /// per-series change; it is forced off while designer output loads and whenever the change
    /// falls back to the whole chart (series == -1). Returns false, with nothing changed, when the
    /// gallery cannot fit the available series.
    /// </summary>
    internal bool ApplyGalleryChange(SeriesAttributes attributes,Gallery newGallery,bool perSeries) {
      IGalleryType galleryType1 = null;
      IGalleryTypeEx galleryTypeEx1;
      int galleryIndex;

      if( chart.IsInitializingFromDesignerOutput )
        perSeries = false;

      // Extension galleries come from chart.Extensions, which also supplies their galleryIndex;
      // built-in ones use the enum value as the index. If the extension lookup yields null,
      // ResolveGalleryType supplies the object instead.
      if( newGallery > Gallery.Gantt )
        galleryType1 = chart.Extensions.FindGalleryType((int)newGallery,out galleryIndex);
      else
        galleryIndex = (int)newGallery;

      int availableSeries = 1;
      if( galleryType1 != null )
        galleryTypeEx1 = galleryType1 as IGalleryTypeEx;
      else
        ResolveGalleryType(newGallery,out galleryType1,out galleryTypeEx1);

      // Number of series the new gallery consumes as one unit.
      int newPts = galleryType1.GetNumSeries((int)newGallery);
      GalleryProp props = galleryType1.GetProperties((int)newGallery);
      int series = attributes.Series;

      // Per-series checks: the chart's Data series count is used for a single series and RawData
      // for the whole chart. Example: 5 series chart-wide with a gallery needing 2 gives 5%2 = 1,
      // so it fails. The change then widens to the whole chart when the gallery has NoMulti, when
      // it would take every series while no extension is active, or when its SeriesLayout bit
      // differs from the current one.
      if( perSeries ) {
        if( galleryTypeEx1 != null && !galleryTypeEx1.CanActivate((int)attributes.Gallery,series) )
          return false;
        if( series != -1 )
          availableSeries = ((IDualData)chart).Data.Series;
        else
          availableSeries = ((IDualData)chart).RawData.Series;
        if( newPts > availableSeries )
          return false;
        if( series == -1 && (availableSeries%newPts) != 0 )
          return false;
        if( (props&GalleryProp.NoMulti) != 0
          || (newPts == availableSeries && GalleryTypeEx == null)
          || (props&GalleryProp.SeriesLayout) != (TypeProp&GalleryProp.SeriesLayout) )
          series = -1;
      }

      Gallery gallery = attributes.Gallery;
      IGalleryType galleryType = attributes.GalleryType;
      GalleryProp oldProps = galleryType.GetProperties((int)gallery);
      RepaintFlags paintPoints = RepaintFlags.RedrawAll;

      // Chart-wide path: axes are reset and points re-sorted only when the series or scale layout
      // bits differ between old and new.
      if( series == -1 ) {
        perSeries = false;
        if( (oldProps&(GalleryProp.SeriesLayout|GalleryProp.ScaleLayout)) != (props&(GalleryProp.SeriesLayout|GalleryProp.ScaleLayout)) )
          paintPoints |= RepaintFlags.ResetAxes|RepaintFlags.Sort;
        ActivateGalleryType(newGallery,galleryIndex,galleryType1,galleryTypeEx1,false);
      }

      // Walks back at most OldPts-1 steps, and never past series 0, to the start of the run
      // sharing the old gallery. Example: OldPts 3, series 5, with series 4 and 3 on the same
      // gallery, gives first = 3.
      if( perSeries ) {
        int OldPts = galleryType.GetNumSeries((int)gallery);
        int first = series;
        for( int i = 1; i < OldPts && i <= series && chart.GetSeriesAttributes(series-i).Gallery == gallery; ++i )
          first--;

        if( (first+newPts) > availableSeries )
          return false;

        // Shrinking keeps a whole multiple: OldPts 3 and newPts 2 give 2, so the third series
        // falls to Lines below. Growing requires every needed series to still use the old gallery.
        if( newPts <= OldPts )
          newPts = OldPts-OldPts%newPts;
        else {
          for( int i = 0; i < newPts; ++i ) {
            if( chart.GetSeriesAttributes(first+i).Gallery != gallery )
              return false;
          }
        }

        // The first newPts series take the new gallery; any left up to OldPts revert to Lines with
        // index 1 and no object.
        int seriesIndex = first;
        int count = 0;
        for( ; count < newPts; ++count )
          chart.GetSeriesAttributes(seriesIndex++).ApplyGalleryState(newGallery,galleryIndex,galleryType1,galleryTypeEx1);
        for( ; count < OldPts; ++count )
          chart.GetSeriesAttributes(seriesIndex++).ApplyGalleryState(Gallery.Lines,1,null,null);

        // If X data exists and the new gallery is not XY while the chart-wide one is, the whole
        // chart is switched as well, without prompts.
        if( chart.Data.X.HasData && (props&GalleryProp.XY) == 0 && (TypeProp&GalleryProp.XY) != 0 ) {
          warningSuppressCount++;
          ActivateGalleryType(newGallery,galleryIndex,galleryType1,galleryTypeEx1,false);
          warningSuppressCount--;
        }
      }
      else if( series != -1 )
        attributes.ApplyGalleryState(newGallery,galleryIndex,galleryType1,galleryTypeEx1);

      // Orientation is recomputed after the switch, and an orientation repaint is added only if it
      // changed.
      bool hBefore = Ambient.ScaleInfo.m_bHorizontal;
      Ambient.ScaleInfo.m_bHorizontal = ComputeHorizontal();
      if( hBefore != Ambient.ScaleInfo.m_bHorizontal )
        paintPoints |= RepaintFlags.Orientation;
      if( !perSeries )
        paintPoints |= RepaintFlags.ZPos;
      // GalleryType now holds the new object on the chart-wide path, so this compares the
      // Stackable bit of the old and new galleries.
      if( series == -1 && baseAttributes.stacked != Stacked.No
        && (oldProps&GalleryProp.Stackable) != (GalleryType.GetProperties((int)newGallery)&GalleryProp.Stackable) )
        paintPoints |= RepaintFlags.UpdateWithLegend;

      Ambient.Repaint(paintPoints);
      Ambient.ReloadLegendBox();
      return true;
    }

    /// <exclude/>
    internal IGalleryType GetGalleryType(Gallery gallery) {
      // No null or range check; ResolveGalleryType tests galleryTypes before calling.
      return galleryTypes[(int)gallery-1];
    }

    /// <exclude/>
    internal bool ComputeHorizontal() {
      // The explicit flag wins; otherwise only an AlwaysHorz gallery is horizontal, and only while
      // the Gallery bit is clear in MultiMask.
      if( baseAttributes.IsFlag(AttributesFlags.Horizontal) )
        return true;
      if( (baseAttributes.typeProp&GalleryProp.AlwaysHorz) == 0 )
        return false;
      return !HasMultiFlag(MultiFlag.Gallery);
    }

    /// <exclude/>
    internal bool HasMultiFlag(MultiFlag flag) {
      return (MultiMask & flag) != 0;
    }

    /// <exclude/>
    internal SeriesAttributes GetSeriesAttributes(int series) {
      // Mutates and returns the shared handle.
      seriesAttributes.Series = series;
      return seriesAttributes;
    }

    /// <exclude/>
    internal void ActivateGallery(bool activate) {
      if( GalleryTypeEx != null )
        GalleryTypeEx.Activate(GalleryIndex,activate,-1,chart);
    }

    /// <exclude/>
    internal bool WarnOfGalleryChange {
      get {
        return warnOfGalleryChange;
      }
      set {
        warnOfGalleryChange = value;
      }
    }

    /// <exclude/>
    public override string ToString() {
      return "Global Attributes";
    }

    /// <summary>
    /// Hidden from the designer; a change of value recomputes the scale orientation and resets the
    /// axes.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool Horizontal {
      get {
        return baseAttributes.IsFlag(AttributesFlags.Horizontal);
      }
      set {
        if( Horizontal != value ) {
          baseAttributes.SetFlag(AttributesFlags.Horizontal,value);
          Ambient.ScaleInfo.m_bHorizontal = ComputeHorizontal();
          Repaint(RepaintFlags.RedrawAll|RepaintFlags.ResetAxes);
        }
      }
    }

    [DefaultValue(Stacked.No)]
    [EldevexDescription("GlobalAttributes.Stacked")]
    [NotifyParentProperty(true)]
    public Stacked Stacked {
      get {
        return baseAttributes.stacked;
      }
      set {
        // Goes through SetAttribute, so the design-mode prompt and override removal apply to
        // Stacked.
        if( baseAttributes.stacked != value ) {
          SetAttribute(AttributeCode.Stacked,value);
          Repaint(RepaintFlags.UpdateWithLegend|RepaintFlags.Regenerate);
        }
      }
    }

    [RefreshProperties(RefreshProperties.All)]
    [NotifyParentProperty(true)]
    [EldevexDescription("GlobalAttributes.Gallery")]
    public new Gallery Gallery {
      get {
        return baseAttributes.gallery;
      }
      // SetAttribute writes the new gallery into baseAttributes; the old value is put back so
      // ApplyGalleryChange performs the switch from the previous gallery. Its result is ignored,
      // and in design mode the random data is refreshed.
      set {
        Gallery galleryBefore = baseAttributes.gallery;
        if( SetAttribute(AttributeCode.Gallery,value) ) {
          baseAttributes.gallery = galleryBefore;
          ApplyGalleryChange(this,value,false);
          if( Ambient.DesignMode )
            chart.RandomData.Update();
        }
      }
    }

    [DefaultValue(false)]
    [EldevexDescription("GlobalAttributes.MultipleColors")]
    [NotifyParentProperty(true)]
    public bool MultipleColors {
      get {
        return baseAttributes.IsFlag(AttributesFlags.EachBar);
      }
      set {
        // Sets the EachBar flag directly, bypassing SetAttribute, then reloads the legend and
        // repaints colors, data and legend.
        baseAttributes.SetFlag(AttributesFlags.EachBar,value);
        Ambient.ReloadLegendBox();
        Repaint(RepaintFlags.UpdateData|RepaintFlags.Regenerate|RepaintFlags.UpdateColors|RepaintFlags.UpdateLegend|RepaintFlags.Sort);
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public PointLabelOrganizer PointLabelOrganizer {
      // Created on first access and bound to the chart at once.
      get {
        if( pointLabelOrganizer == null ) {
          pointLabelOrganizer = new PointLabelOrganizer();
          AmbientUtils.SetAmbient(pointLabelOrganizer,chart);
        }
        return pointLabelOrganizer;
      }
    }

    /// <summary>
    /// This and the following re-declarations only hide base members from the property grid and
    /// designer serialization; each forwards unchanged to the base.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new string Text {
      get {
        return base.Text;
      }
      set {
        base.Text = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new Color Color {
      get {
        return base.Color;
      }
      set {
        base.Color = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new Color AlternateColor {
      get {
        return base.AlternateColor;
      }
      set {
        base.AlternateColor = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new HatchStyle Pattern {
      get {
        return base.Pattern;
      }
      set {
        base.Pattern = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new AxisX AxisX {
      get {
        return base.AxisX;
      }
      set {
        base.AxisX = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new AxisY AxisY {
      get {
        return base.AxisY;
      }
      set {
        base.AxisY = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new Pane Pane {
      get {
        return base.Pane;
      }
      set {
        base.Pane = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public new bool Visible {
      get {
        return base.Visible;
      }
      set {
        base.Visible = value;
      }
    }

    /// <summary>
    /// Each ShouldSerialize override returns true only when the stored value differs from the
    /// default used in Serialize or InitializeAttributes. Extension galleries, above Gantt, are
    /// never emitted through this property.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool ShouldSerializeGallery() {
      Gallery gallery = baseAttributes.gallery;
      return gallery != Gallery.Lines && gallery <= Gallery.Gantt;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool ShouldSerializeMarkerStep() {
      return baseAttributes.markerStep != 1;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool ShouldSerializeBarShape() {
      return baseAttributes.barShape != BarShape.Rectangle;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool ShouldSerializeMarkerShape() {
      return baseAttributes.markerShape != MarkerShape.Marble;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool ShouldSerializeMarkerSize() {
      return baseAttributes.markerSize != 3;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool ShouldSerializePattern() {
      return baseAttributes.pattern != (HatchStyle)(-1);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool ShouldSerializeFillMode() {
      return baseAttributes.fillMode != FillMode.Solid;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool ShouldSerializeVolume() {
      return baseAttributes.volume != 75;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool ShouldSerializeAlternateColor() {
      // Empty colors are left out of designer output.
      return !baseAttributes.alternateColor.IsEmpty;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool ShouldSerializeColor() {
      return !baseAttributes.color.IsEmpty;
    }
  }
}
