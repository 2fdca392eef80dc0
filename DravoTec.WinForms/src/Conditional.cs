/*
 * Condition tests a number against a range from From to To, where either end may be open or
 * closed, and the result can be inverted. It picks the value to test from the Y, X or YFrom data,
 * and it reports each setting change to an owner. ConditionalAttributes holds one Condition plus
 * point attributes and matches a data point when the condition passes for the chosen series, or
 * for any series when Series is -1. Its edits are passed on to the owning collection, and the
 * chart is asked to repaint.
 */
using System;
using System.ComponentModel;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class Condition : MarshalByRefObject, DravoTec.WinForms.Internal.IPersistable
  {
    private double mFrom;
    private double mTo;
    private bool mFromOpen;
    private bool mToOpen;
    private bool mNegated;

    private bool mActive;
    private DravoTec.WinForms.Internal.DataElement mDataElement;

    /// <summary>
    /// The default range is closed from negative to positive infinity, so every number passes. NaN
    /// fails because each comparison with NaN is false, so with Inverse set NaN passes.
    /// </summary>
    public Condition()
      : this(double.NegativeInfinity, double.PositiveInfinity)
    {
    }

    /// <summary>
    /// FromOpen, ToOpen and Inverse keep their false defaults. The owner stays null until a caller
    /// assigns it, so changes made before that notify no one.
    /// </summary>
    internal Condition(double from, double to)
    {
      mFrom = from;
      mTo = to;
      mActive = true;
      mDataElement = DravoTec.WinForms.Internal.DataElement.YValue;
    }

    internal IConditionOwner owner;
    internal Condition(IConditionOwner owner)
      : this()
    {
      this.owner = owner;
    }

    /// <summary>
    /// One method serves both loading and saving through ref parameters. The negation flag is
    /// stored under the key "Inverse", and the enum goes through the object overload and is cast
    /// back.
    /// </summary>
    void IPersistable.Serialize(bool saving, Internal.IPersistBase serializer)
    {
      serializer.Serialize("From", ref mFrom, double.NegativeInfinity);
      serializer.Serialize("To", ref mTo, double.PositiveInfinity);
      serializer.Serialize("FromOpen", ref mFromOpen, false);
      serializer.Serialize("ToOpen", ref mToOpen, false);
      serializer.Serialize("Inverse", ref mNegated, false);
      serializer.Serialize("Active", ref mActive, true);
      mDataElement = (Internal.DataElement)serializer.Serialize("DataElement", mDataElement, Internal.DataElement.YValue);
    }

    public override string ToString()
    {
      return "Condition";
    }

    #region public members

    [DefaultValue(double.NegativeInfinity), Internal.EldevexDescription("Condition.From"), NotifyParentProperty(true)]
    public double From
    {
      get { return mFrom; }
      set
      {
        mFrom = value;
        Recalculate();
      }
    }

    [DefaultValue(false), NotifyParentProperty(true), Internal.EldevexDescription("Condition.FromOpen")]
    public bool FromOpen
    {
      get { return mFromOpen; }
      set
      {
        mFromOpen = value;
        Recalculate();
      }
    }

    [DefaultValue(double.PositiveInfinity), Internal.EldevexDescription("Condition.To"), NotifyParentProperty(true)]
    public double To
    {
      get { return mTo; }
      set
      {
        mTo = value;
        Recalculate();
      }
    }

    [DefaultValue(false), NotifyParentProperty(true), Internal.EldevexDescription("Condition.ToOpen")]
    public bool ToOpen
    {
      get { return mToOpen; }
      set
      {
        mToOpen = value;
        Recalculate();
      }
    }

    [DefaultValue(false), NotifyParentProperty(true), Internal.EldevexDescription("Condition.Inverse")]
    public bool Inverse
    {
      get { return mNegated; }
      set
      {
        mNegated = value;
        Recalculate();
      }
    }

    [DefaultValue(true), NotifyParentProperty(true), Internal.EldevexDescription("Condition.Active")]
    public bool Active
    {
      get { return mActive; }
      set { mActive = value; Recalculate(); }
    }

    [DefaultValue(Internal.DataElement.YValue), NotifyParentProperty(true), Internal.EldevexDescription("Condition.DataElement")]
    public Internal.DataElement DataElement
    {
      get { return mDataElement; }
      set { mDataElement = value; Recalculate(); }
    }
    #endregion

    /// <summary>
    /// The upper bound is tested only when the lower bound passes. For example, with From 0, To 10,
    /// FromOpen true and ToOpen false, 0 fails, 10 passes and 5 passes. With Inverse also set, 5
    /// fails and 0 passes.
    /// </summary>
    public bool Evaluate(double value)
    {
      bool bRes;
      if (mFromOpen)
        bRes = value > mFrom;
      else
        bRes = value >= mFrom;
      if (bRes)
      {
        if (mToOpen)
          bRes = value < mTo;
        else
          bRes = value <= mTo;
      }
      if (mNegated) return !bRes;
      return bRes;
    }

    private void Recalculate()
    {
      if (owner != null)
        owner.OnConditionChanged();
    }

    /// <summary>
    /// An inactive condition returns false no matter what Inverse is set to. Any DataElement
    /// outside the three named values falls back to the YFrom data.
    /// </summary>
    internal bool EvaluateData(DravoTec.WinForms.Internal.IData data, int idx, int subIdx)
    {
      IDataArray values;
      double value = double.NaN;
      DravoTec.WinForms.Internal.DataElement dataElement = mDataElement;
      if (mActive)
      {
        switch (dataElement)
        {
          case DravoTec.WinForms.Internal.DataElement.YValue:
            values = data.Y;
            break;
          case DravoTec.WinForms.Internal.DataElement.XValue:
            values = data.X;
            // This gives a position-based fallback: when no X data is present, subIdx 0 is tested
            // as 1, subIdx 4 as 5.
            value = subIdx + 1;
            break;
          default:
          case DravoTec.WinForms.Internal.DataElement.IniValue:
            values = data.YFrom;
            break;
        }
        // Stored data always replaces the fallback. Without data, Y and YFrom leave the value as
        // NaN and the point does not match, even when Inverse is set.
        if (values.HasData)
          value = values[idx, subIdx];
        else if (double.IsNaN(value))
          return false;
        return Evaluate(value);
      }
      return false;
    }
  }

  [TypeConverter(typeof(DravoTec.WinForms.InstanceDescriptorConverter))]
  public class ConditionalAttributes : PointAttributes, DravoTec.WinForms.Internal.IPersistable, IConditionOwner, DravoTec.WinForms.Internal.ILegendItem, DravoTec.WinForms.Internal.IRequiresIndex, ICollectionOwner
  {
    /// <summary>
    /// Series starts at -1. This constructor leaves the condition null until the Condition getter
    /// creates it.
    /// </summary>
    public ConditionalAttributes()
    {
      mSeries = -1;
    }

    public ConditionalAttributes(double from, double to, System.Drawing.Color color)
      : this()
    {
      mCondition = new Condition(from, to);
      mCondition.owner = this;
      Color = color;
    }

    /// <summary>
    /// The owner is reattached after loading so that later edits to the loaded condition reach this
    /// object. When saving, this step is skipped.
    /// </summary>
    void IPersistable.Serialize(bool saving, Internal.IPersistBase serializer)
    {
      SerializeAttributes(saving, serializer);
      serializer.Serialize("Series", ref mSeries, -1);
      mCondition = (Condition)serializer.Serialize("Condition", mCondition, "Condition", Internal.ObjFlags.None);
      if (!saving && mCondition != null)
        mCondition.owner = this;
    }

    /// <summary>
    /// Gets the condition object.
    /// </summary>
	[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content), Internal.EldevexDescription("ConditionalAttributes.Condition")]
    public Condition Condition
    {
      // The condition is created lazily and wired to this object as owner. Until then IsMatch
      // returns false, so a new instance matches nothing.
      get
      {
        if (mCondition == null)
          mCondition = new Condition(this);
        return mCondition;
      }
    }

    /// <summary>
    /// Gets or sets the index of the series the condition covers; -1 covers all series.
    /// </summary>
	[TypeConverter(typeof(DravoTec.WinForms.Internal.SeriesIndexConverter)), DefaultValue(-1), Internal.EldevexDescription("ConditionalAttributes.Series"), NotifyParentProperty(true)]
    public int Series
    {
      get { return mSeries; }
      // The value is stored both here and in the base attributes, then the owning collection
      // recalculates.
      set
      {
        mSeries = value;
        base.Series = value;
        Recalculate();
      }
    }

    /// <summary>
    /// Outside design mode the collection is not recalculated here, but a data-measure repaint is
    /// always requested.
    /// </summary>
    void IConditionOwner.OnConditionChanged()
    {
      if (Ambient != null && Ambient.DesignMode)
        Recalculate();
      Repaint(RepaintFlags.RepaintDataMeasure);
    }

    AttributeCollection mOwner;
    void ICollectionOwner.SetCollection(AttributeCollection owner)
    {
      mOwner = owner;
    }

    PointAttributes Internal.ILegendItem.Attributes
    {
      get { return this; }
    }

    int mCustomIndex;

    #region IRequiresIndex Members

    void Internal.IRequiresIndex.SetIndex(int index)
    {
      mCustomIndex = index;
    }

    #endregion

    /// <summary>
    /// The cast requires the owning collection to be a ConditionalAttributesCollection.
    /// </summary>
    private void Recalculate()
    {
      if (mOwner != null)
        ((ConditionalAttributesCollection)mOwner).Recalculate();
    }

    /// <summary>
    /// Text changes are also passed to the owning collection under the index it assigned through
    /// SetIndex. The base class then stores every attribute.
    /// </summary>
    protected internal override bool SetAttribute(AttributeCode attributeCode, object attributeValue)
    {
      if (mOwner != null && attributeCode == AttributeCode.Text)
        mOwner.UpdateText(mCustomIndex, (string)attributeValue);
      return base.SetAttribute(attributeCode, attributeValue);
    }

    /// <summary>
    /// With Series set to 2, a point in series 1 fails at once and its condition is never
    /// evaluated.
    /// </summary>
    internal bool IsMatch(DravoTec.WinForms.Internal.IData data, int idx, int subIdx)
    {
      if (mCondition != null)
      {
        if (mSeries != -1)
          if (idx != mSeries)
            return false;
        if (!mCondition.EvaluateData(data, idx, subIdx))
          return false;
        return true;
      }
      return false;
    }

    public override string ToString()
    {
      return Text;
    }

    private Condition mCondition;
    private int mSeries;

  }
}
