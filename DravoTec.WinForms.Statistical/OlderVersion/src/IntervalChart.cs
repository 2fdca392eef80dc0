/*
 * Turns the values held by an attached Statistics object into per-interval counts (a histogram)
 * and writes them into the chart as its data. When activated as a gallery, it hides the chart's X
 * axis and adds its own interval axis. ReLoadData then rebuilds every series as Intervals points,
 * each the number of values in one bin between the effective minimum and maximum. Setting
 * Intervals, DataMin or DataMax while active reloads and repaints the chart. Settings persist
 * through a PropertyManager that records which properties were set, and Attach must supply
 * StatisticsSource before activation.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using DravoTec.WinForms.Adornments;
using DravoTec.WinForms.Internal;
using SysaVo.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public abstract class IntervalChart : SysaVo.WinForms.Internal.IPropertyManagerContainer, DravoTec.WinForms.Internal.IGalleryTypeEx, DravoTec.WinForms.Internal.IGalleryType, IGallery, IExtension, SysaVo.WinForms.Internal.IPersistable
  {
    // Fields...
    static readonly string[] propertyNames = new string[] {
      "Decimals",
      "Intervals",
      "DataMin",
      "DataMax"
    };

    /// <summary>
    /// Tracks set and dirty state for the four persisted properties; PropertyIndex positions match
    /// the order of propertyNames.
    /// </summary>
    PropertyManager propertyManager = new PropertyManager(propertyNames, new int[1]);

    //-----------------------------------------------------------------------
    // Serialization methods...

    SysaVo.WinForms.Internal.PropertyManager.ContainerCollection IPropertyManagerContainer.TextNestedProperties
    {
      get
      {
        // This container exposes no nested text properties.
        return null;
      }
    }

    [CLSCompliant(false)]
    protected virtual void ResolveNestedProperties(BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)
    {
      // Writes the manager's state at the given level and index, then reports whether any property
      // was set or changed; reverseOperations does not affect the result.
      propertyManager.SaveState(savedPropertyManagers, level, index);
      isAnyPropertySet = propertyManager.IsAnySet;
      isAnyPropertyDirty = propertyManager.IsAnyDirty;
    }

    void IPropertyManagerContainer.ResolveNestedProperties(BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)
    {
      ResolveNestedProperties(savedPropertyManagers, level, index, reverseOperations, out isAnyPropertySet, out isAnyPropertyDirty);
    }

    [CLSCompliant(false)]
    protected virtual void RestorePropertyManagers(BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
    {
      // Reads back the state that ResolveNestedProperties wrote at the same level and index.
      propertyManager.RestoreFromState(savedPropertyManagers, level, index);
    }

    void IPropertyManagerContainer.RestorePropertyManagers(BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
    {
      RestorePropertyManagers(savedPropertyManagers, level, index, reverseOperations);
    }

    protected virtual void ResetDirty()
    {
      propertyManager.ResetDirty();
    }

    void IPropertyManagerContainer.ResetDirty()
    {
      ResetDirty();
    }

    protected virtual void MakeSetDirty()
    {
      propertyManager.MakeSetDirty();
    }

    void IPropertyManagerContainer.MakeSetDirty()
    {
      MakeSetDirty();
    }

    void IPersistable.Save(IPersistWriter writer)
    {
      Save(writer);
    }

    [CLSCompliant(false)]
    protected virtual void Save(IPersistWriter writer)
    {
      // Decimals is always written, while the other three are written only when the manager says
      // they should be serialized.
      propertyManager.Save(writer);
      writer.Write("Decimals", axisDecimals);

      if (propertyManager.ShouldSerialize(writer, PropertyIndex.IntervalsIndex))
        writer.Write("Intervals", intervalCount);
      if (propertyManager.ShouldSerialize(writer, PropertyIndex.DataMinIndex))
        writer.Write("DataMin", userMin);
      if (propertyManager.ShouldSerialize(writer, PropertyIndex.DataMaxIndex))
        writer.Write("DataMax", userMax);
    }

    void IPersistable.Load(IPersistReader reader)
    {
      Load(reader);
    }

    [CLSCompliant(false)]
    protected virtual void Load(IPersistReader reader)
    {
      propertyManager.Load(reader);
      // When writing by name, a property missing from the reader falls back to its default; when
      // writing by index, a missing property keeps its current value.
      bool readByName = (reader.Style & PersistenceMode.WriteUsingIndices) == 0;

      bool ok = false;
      if (propertyManager.ShouldSerialize(reader, PropertyIndex.DecimalsIndex))
      {
        int decimals = 0;
        ok = reader.Read("Decimals", ref decimals);
        if (ok)
          axisDecimals = decimals;
      }
      // Decimals falls back to 0 directly, without going through the property manager.
      if (readByName && !ok)
        axisDecimals = 0;

      ok = false;
      if (propertyManager.ShouldSerialize(reader, PropertyIndex.IntervalsIndex))
      {
        int intervals = 0;
        ok = reader.Read("Intervals", ref intervals);
        if (ok)
          intervalCount = propertyManager.Set(intervals, PropertyIndex.IntervalsIndex);
      }
      if (readByName && !ok)
        ResetIntervals();

      ok = false;
      if (propertyManager.ShouldSerialize(reader, PropertyIndex.DataMinIndex))
      {
        double min = 0.0;
        ok = reader.Read("DataMin", ref min);
        if (ok)
          userMin = propertyManager.Set(min, PropertyIndex.DataMinIndex);
      }
      if (readByName && !ok)
        ResetDataMin();

      ok = false;
      if (propertyManager.ShouldSerialize(reader, PropertyIndex.DataMaxIndex))
      {
        double max = 0.0;
        ok = reader.Read("DataMax", ref max);
        if (ok)
          userMax = propertyManager.Set(max, PropertyIndex.DataMaxIndex);
      }
      if (readByName && !ok)
        ResetDataMax();
    }

    private bool ShouldSerializeIntervals()
    {
      return propertyManager.IsSet(PropertyIndex.IntervalsIndex);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetIntervals()
    {
      // Stores whatever Reset returns for the default of 20, which is the same value
      // InitializeDefaults uses.
      intervalCount = propertyManager.Reset(PropertyIndex.IntervalsIndex, 20);
    }

    private bool ShouldSerializeDataMin()
    {
      return propertyManager.IsSet(PropertyIndex.DataMinIndex);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetDataMin()
    {
      // NaN means automatic: ReLoadData then takes the overall minimum from the calculators.
      userMin = propertyManager.Reset(PropertyIndex.DataMinIndex, Double.NaN);
    }

    private bool ShouldSerializeDataMax()
    {
      return propertyManager.IsSet(PropertyIndex.DataMaxIndex);
    }

    //-----------------------------------------------------------------------
    // Surface methods...

    public IntervalChart()
    {
      InitializeDefaults();
    }

    //-----------------------------------------------------------------------
    // Common methods...

    internal void InitializeDefaults()
    {
      // Assigns defaults directly, bypassing the property manager, so nothing is marked as set.
      intervalCount = 20;
      userMin = Double.NaN;
      userMax = Double.NaN;

      intervalAxis = new AxisX();
      intervalAxis.ForceBaseline = false;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetDataMax()
    {
      userMax = propertyManager.Reset(PropertyIndex.DataMaxIndex, Double.NaN);
    }

    //-----------------------------------------------------------------------
    // Implementation...

    internal Statistics StatisticsSource;

    protected internal virtual void Attach(Statistics statistics)
    {
      // Must run before activation, because Activate and ReLoadData dereference StatisticsSource.
      this.StatisticsSource = statistics;
    }

    int IGalleryType.GetNumSeries(int type)
    {
      return 1;
    }

    GalleryProp IGalleryType.GetProperties(int type)
    {
      return (GalleryProp) 0x0401144C;
    }

    object IGalleryType.GetAttr(int type, GalleryAttribute attr, object value, PaintMarkBase pmb)
    {
      return null;
    }

    void IGalleryType.Paint(PaintMarkBase pb, AttributesBase[] gc, LogicalItem[][] li)
    {
      // The statistical gallery is non-painting.
    }

    internal DravoTec.WinForms.Internal.IGalleryType GalleryHost;

    void IGalleryTypeEx.Activate(bool activated, int subtype, DravoTec.WinForms.Internal.IDualData dual)
    {
      // The dual-data host passed in must be a Chart, or this cast throws.
      Chart c = (Chart) dual;
      axisY = c.AxisY;
      if (activated)
      {
        StatisticsSource.Gallery.CurrentGallery = currentGallery;

        // Keeps the chart's own X axis so that deactivation can make it visible again.
        savedAxisX = c.AxisX;
        savedAxisX.Visible = false;
        c.AxesX.Add(intervalAxis);
        intervalAxis.LabelsFormat.Decimals = axisDecimals;
        intervalAxis.Position = 0;

        StatisticsSource.MouseHandler = this as IMouseX;
        StatisticsSource.Axis = intervalAxis;

        // Labels are copied before ReLoadData clears the data and are restored afterwards, so
        // non-empty point labels survive the rebuild.
        string[] labels = ChartHelpers.CopyNonEmptyLabels(c.Series as ILabelCollection);
        dual.DualData = true;
        dualData = dual;
        ReLoadData(dual);
        ChartHelpers.SetLabels(c.Series as ILabelCollection, labels, false);
        c.RecalculateScale();
      }
      else
      {
        StatisticsSource.Gallery.CurrentGallery = Galleries.Gallery.None;
        dualData = null;
        dual.DualData = false;
        // Reads the decimals back from the axis, so an edit made while active is kept for the next
        // activation and for saving.
        axisDecimals = intervalAxis.LabelsFormat.Decimals;
        c.AxesX.Remove(intervalAxis);
        savedAxisX.Visible = true;

        StatisticsSource.MouseHandler = null;
        StatisticsSource.Axis = null;
      }
    }

    bool IGalleryTypeEx.CanActivate(int subtype)
    {
      // Only the subtype -1 can be activated.
      return (subtype == -1);
    }

    bool IGalleryTypeEx.ConvertData()
    {
      // dualData is non-null only while activated, so conversion happens only in that state.
      if (dualData == null)
        return false;
      ReLoadData(dualData);
      return true;
    }

    bool IGalleryTypeEx.ScaleResize(IGraphicsEx ex, ref Rectangle workingRect, bool isCompleteRedraw)
    {
      double step = (double) intervalAxis.Scale.Step;
      // A negative step is treated as a magnitude and rounded up to a whole number of intervals,
      // keeping its sign; for example, a step of -0.7 with an interval size of 0.5 gives ceil(1.4)
      // = 2, so the step becomes -1.0.
      if (step < 0.0)
        intervalAxis.Step = (DataUnit) (-Math.Ceiling(Math.Abs(step) / intervalSize) * intervalSize);
      return false;
    }

    void IGalleryTypeEx.OverrideWizardValidation(ValidationInfo vi)
    {
    }

    void ReLoadData(DravoTec.WinForms.Internal.IDualData data)
    {
      IData data2 = data.RawData;
      // Without Y data, the chart's current data is left untouched.
      if (!data2.Y.HasData)
        return;

      data.RecalculateScaleIfNeeded();
      IDataEx dataEx = data.Data;
      Chart c = (Chart) data;
      AxisY y = c.AxisY;

      // NaN user limits select the calculators' overall minimum and maximum; otherwise the user's
      // values clip the range.
      minData = (Double.IsNaN(userMin)) ? StatisticsSource.Calculators.Get(AnalysisMulti.OverallMin) : userMin;
      maxData = (Double.IsNaN(userMax)) ? StatisticsSource.Calculators.Get(AnalysisMulti.OverallMax) : userMax;

      // Example: a minimum of 0, a maximum of 10 and 20 intervals give a width of 0.5.
      intervalSize = (maxData - minData) / intervalCount;

      int seriesCount = StatisticsSource.Calculators.Count;
      // Replaces the data with one series per calculator and one point per interval.
      dataEx.Clear();
      dataEx.Series = seriesCount;
      dataEx.Points = intervalCount;

      // The Y scale is reset unless its From is set and its To is not.
      if (!y.Scales[0].ShouldSerializeFrom() || y.Scales[0].ShouldSerializeTo())
        y.ResetScale();

      intervalAxis.Min = minData;
      intervalAxis.Max = maxData;
      intervalAxis.Visible = true;

      intervalAxis.Style |= (AxisStyles) 0x20000000;

      // Hook for derived classes, called after the range and interval width are known and before
      // counting.
      UpdateLimits();
      for (int series = 0; series < seriesCount; ++series)
      {
        Calculator calc = StatisticsSource.Calculators[series];
        int N = calc.N;
        double[] terms = calc.Data;

        int i = 0;
        // The counting loop walks calc.Data in order and relies on it being ascending; values
        // below the range are skipped first.
        while (i < N && terms[i] < minData)
          ++i;

        // The first bin is [minData, minData + intervalSize]; later bins exclude their lower
        // bound, so a value on a boundary counts in the lower bin (0.5 with width 0.5 goes to bin
        // 0).
        double min = minData;
        double max = minData + intervalSize;
        double cap = 0.0;
        int k = 0;

        while (i < N)
        {
          double value = terms[i];
          if (value >= min)
          {
            // Because the data is ascending, the first value above maxData ends counting for this
            // series.
            if (value > maxData)
              break;

            if (value <= max)
            {
              cap++;
              ++i;
            }
            else
            {
              // The value is beyond the current bin, so the bin's count is stored and the bin
              // advances without advancing i; the same value is tested against the next bin, and
              // bins it passes over get 0, or the running total when cumulative.
              dataEx.Y[series, k] = cap;
              ++k;

              if (!cumulative)
                cap = 0.0;

              min = max;
              // The last bin ends exactly at maxData, so rounding in the multiplication cannot
              // leave the top value outside every bin.
              if (k != intervalCount - 1)
                max = minData + (k + 1) * intervalSize;
              else
                max = maxData;
            }
          }
          else
            ++i;
        }

        // The first remaining bin receives the pending count; later ones get 0, or when cumulative
        // they repeat the full total.
        while (k < intervalCount)
        {
          dataEx.Y[series, k] = cap;
          if (!cumulative)
            cap = 0.0;
          ++k;
        }
      }
      dataEx.CommitChanges();
    }

    AxisY axisY;

    /// <summary>
    /// savedAxisX is the chart's original X axis while activated; intervalAxis is this object's own
    /// axis, created once in InitializeDefaults.
    /// </summary>
    AxisX savedAxisX, intervalAxis;

    int intervalCount;

    protected double IntervalSize
    {
      get
      {
        return intervalSize;
      }
    }

    protected Galleries.Gallery CurrentGallery
    {
      get
      {
        return currentGallery;
      }

      set
      {
        currentGallery = value;
      }
    }

    /// <summary>
    /// When true, counts carry across bins, so each bin holds the number of values up to its upper
    /// bound.
    /// </summary>
    bool cumulative;
    /// <summary>
    /// Width of one bin, set by ReLoadData and used by ScaleResize to round the axis step.
    /// </summary>
    double intervalSize;

    Galleries.Gallery currentGallery;

    /// <summary>
    /// userMin and userMax are the persisted user limits, where NaN means automatic; minData and
    /// maxData are the effective limits computed by ReLoadData.
    /// </summary>
    double userMin;
    double userMax;
    double minData;
    double maxData;
    int axisDecimals;

    protected double MinData
    {
      get
      {
        return this.minData;
      }
    }

    protected double MaxData
    {
      get
      {
        return this.maxData;
      }
    }

    protected bool Cumulative
    {
      get
      {
        return this.cumulative;
      }
      set
      {
        this.cumulative = value;
      }
    }

    protected virtual void UpdateLimits()
    {
    }

    [DefaultValue(double.NaN)]
    [NotifyParentProperty(true)]
    public double DataMin
    {
      get
      {
        return userMin;
      }
      set
      {
        // Marks the property as set and, while activated, rebuilds the counts and repaints.
        userMin = propertyManager.Set(value, PropertyIndex.DataMinIndex);
        if (dualData != null)
        {
          ReLoadData(dualData);
          RepaintChart();
        }
      }
    }

    [DefaultValue(double.NaN)]
    [NotifyParentProperty(true)]
    public double DataMax
    {
      get
      {
        return userMax;
      }
      set
      {
        userMax = propertyManager.Set(value, PropertyIndex.DataMaxIndex);
        if (dualData != null)
        {
          ReLoadData(dualData);
          RepaintChart();
        }
      }
    }

    /// <summary>
    /// Non-null only between activation and deactivation, so the property setters use it to decide
    /// whether to reload.
    /// </summary>
    DravoTec.WinForms.Internal.IDualData dualData;

    private int Decimals
    {
      get
      {
        return axisDecimals;
      }
    }

    public AxisX AxisX
    {
      get
      {
        return intervalAxis;
      }
    }

    [DefaultValue(20)]
    [NotifyParentProperty(true)]
    public int Intervals
    {
      get
      {
        return intervalCount;
      }
      set
      {
        intervalCount = propertyManager.Set(value, PropertyIndex.IntervalsIndex);
        if (dualData != null)
        {
          ReLoadData(dualData);
          RepaintChart();
        }
      }
    }

    protected DravoTec.WinForms.Internal.IAmbient Ambient
    {
      get
      {
        // Returns null until Attach supplies a Statistics object, so RepaintChart does nothing
        // before then.
        if (StatisticsSource != null)
          return StatisticsSource.Ambient;
        else
          return null;
      }
    }

    protected void RepaintChart()
    {
      if (Ambient != null)
        Ambient.Repaint();
    }

    /// <summary>
    /// These constants index both propertyNames and the PropertyManager's slots, so all three must
    /// stay in the same order.
    /// </summary>
    private static class PropertyIndex
    {
      public const int DecimalsIndex = 0;
      public const int IntervalsIndex = 1;
      public const int DataMinIndex = 2;
      public const int DataMaxIndex = 3;
    }
  }
}
