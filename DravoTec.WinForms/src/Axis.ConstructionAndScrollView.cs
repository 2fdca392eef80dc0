/*
 * Sets up a chart axis and handles its settings, scrolling, zooming, saving and layout. The
 * constructor sets the defaults. Property setters store values and call Repaint with flags that
 * say what must be worked out again. SetScrollView limits a requested range to the validated range
 * and stores it as the view bounds; Zoom and ZoomOff save and restore the pixels-per-unit value
 * around it. IPersistable.Serialize reads or writes groups of fields chosen by the FileContents
 * flags. LayoutAxis runs the layout sequence each time: it builds axis data, applies margins, then
 * computes steps, scale factor and scroll bar.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;

using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

#endregion

namespace DravoTec.WinForms
{
    public abstract partial class Axis : AxisSectionBase, IPersistable, ILegendItemCollection, IScrollBarContainer, IUIObjPaint, IUIObjectTrack, IHighlightObject, IRequiresAmbient, IRequiresIndex, IDisposable
    {
        #region Constructor

        internal Axis(bool isYAxis, bool isMain)
        {
            this.isYAxis = isYAxis;
            this.valueFormat = new ValueFormat(Ambient);
            this.baseLine = this.labelValue = 1.0;
            this.axisStyles = AxisStyles.Default;
            // The validated range and the data range both start reversed, with min at
            // double.MaxValue and max at double.MinValue. SetScrollView detects this state with
            // its rangeMin > rangeMax test.
            this.rangeMin = this.dataMin = double.MaxValue;
            this.rangeMax = this.dataMax = double.MinValue;
            this.pixelsPerUnit = 1.0;
            this.separation = 4;
            // A main axis starts on the near side and any other axis on the far side. Serialize
            // uses the same rule for its Position default, based on IsFirstIndex.
            this.position = isMain ? AxisPosition.Near : AxisPosition.Far;
            this.ambientFont = default(AmbientFont);
            this.axisLine = new Line(ElementColor.AxisLine);
            // Stays -1 until IRequiresIndex.SetIndex assigns a position. Serialize reads and
            // writes it as "Index" whatever content flags are set.
            this.axisIndex = -1;
            this.heightFactor = 1.5;
            this.contextValue = double.NaN;
            this.gridCount = 100;
            this.labelTrimming = StringTrimming.None;
            // Y axes show their major grid lines unless told otherwise.
            this.Grids.Major.Visible = isYAxis;
        }

        #endregion

        #region (prop) Font

        /// <summary>
        /// This method is used by VisualStudio to determine whether the Font property should be serialized.
        /// </summary>
        /// <returns>In System.Boolean.true, if the property should be serialized, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFont()
        {
            // Returns true only when the font was set directly on this axis, so a font inherited
            // from the ambient is left out of designer code.
            return !this.ambientFont.IsFromAmbient;
        }

        #endregion

        #region (prop) Style

        /// <summary>
        /// True when any bit of style is set in axisStyles. A mask of several flags therefore
        /// passes if just one of them is on.
        /// </summary>
        private bool HasStyle(AxisStyles style)
        {
            return ((this.axisStyles & style) != 0);
        }
        /// <summary>
        /// Sets or clears only the bits in style and leaves the other flags alone. For example,
        /// clearing AutoScale from AutoScale|Staggered leaves Staggered set.
        /// </summary>
        private void SetStyle(AxisStyles style, bool value)
        {
            if (value)
            {
                this.axisStyles = (this.axisStyles | style);
                return;
            }
            this.axisStyles = (this.axisStyles & (~style));
        }

        #endregion

        #region (prop) LineSpacing

        ///<summary>
        /// Spacing to be added between the labels (expressed as factor/multiplier).
        ///</summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)
        ]
        public double LineSpacing
        {
            get
            {
                return (this.heightFactor);
            }
            set
            {
                this.heightFactor = value;
                // Keeps the flags already pending in repaintFlags and adds Size. The value 1.5 is
                // both the constructor default and the persistence default.
                this.Repaint(this.repaintFlags | RepaintFlags.Size);
            }
        }

        #endregion

        #region (prop) MaxSizePercentage

        ///<summary>
        /// Axis maximum length in percentage
        ///</summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)
        ]
        public int MaxSizePercentage
        {
            get
            {
                return (this.gridCount);
            }
            set
            {
                // The value is stored in gridCount, which defaults to 100 in both the constructor
                // and Serialize. A Size repaint is added to the pending flags.
                this.gridCount = value;
                this.Repaint((RepaintFlags)(this.repaintFlags | RepaintFlags.Size));
            }
        }

        #endregion

        #region (prop) LabelTrimming

        /// <summary>
        /// Label trimming
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public StringTrimming LabelTrimming
        {
            get
            {
                return (labelTrimming);
            }
            set
            {
                labelTrimming = value;
                // Unlike LineSpacing and MaxSizePercentage, this setter asks only for a Size
                // repaint and does not merge in the pending repaintFlags.
                this.Repaint(RepaintFlags.Size);
            }			
        }

        #endregion

        #region (prop) CustomGridLines

        ///<summary>
        /// Customized visual lines marking a particular spot on the Chart panel.
        /// Adding CustomGridLines to this collection
        /// using its Add method you can point out important position in the chart graphic (as a line or as a range) and modify
        /// its look using the methods and properties of the <see cref="CustomGridLine"/> class.
        /// 
        /// #Sample Custom GridLines creation:#
        /// 
        /// CustomGridLine vt = AxisY.CustomGridLines.Add(0, 0, 0, 0);
        /// 
        ///</summary>
        [
        Editor("DravoTec.Designer.BratetoCollectionEditor,DravoTec.Designer, Version=7.0.4721.17387", typeof(System.Drawing.Design.UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        EldevexDescription("Axis.CustomGridLines")
        ]
        public CustomGridLineCollection CustomGridLines
        {
            get
            {
                // The collection is created on first read, bound to the current ambient and to
                // this axis, so the getter never returns null.
                if (this.customGridLines == null)
                    this.customGridLines = new CustomGridLineCollection(this.Ambient, this);
                return (this.customGridLines);
            }
        }

        /// <summary>
        /// This method is used by VisualStudio to determine whether the CustomGridLines property should be serialized.
        /// </summary>
        /// <returns>In System.Boolean.true, if the property should be serialized, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeCustomGridLines()
        {
            // Written only when the collection exists, holds at least one entry, and the ambient
            // is either absent or reports no extensions. A collection that was never read stays
            // null and is skipped.
            return (this.customGridLines != null) && (this.customGridLines.Count > 0) && (Ambient == null ? true : !Ambient.HasExtensions);
        }

        /// <summary>
        /// Disposes the collection and clears the reference, so the next read of CustomGridLines
        /// builds a new empty one. A second call with nothing held does nothing.
        /// </summary>
        internal void DisposeCustomGridLines()
        {
            if (this.customGridLines != null)
            {
                ((IDisposable)this.customGridLines).Dispose();
                this.customGridLines = null;
            }
        }
        #endregion

        #region (prop) LabelAngle

        /// <summary>
        /// This method is used by VisualStudio to determine whether the LabelAngle property should be serialized.
        /// </summary>
        /// <returns>In System.Boolean.true, if the property should be serialized, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeLabelAngle()
        {
            // A nonzero angle is written only while AutoLabelLayout is off. With that style set,
            // the angle is never serialized.
            return this.labelAngle != 0 && !this.HasStyle(AxisStyles.AutoLabelLayout);
        }

        #endregion

        #region (prop) Staggered

        /// <summary>
        /// This method is used by VisualStudio to determine whether the Staggered property should be serialized.
        /// </summary>
        /// <returns>In System.Boolean.true, if the property should be serialized, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeStaggered()
        {
            // Follows the same rule as LabelAngle: staggering is written only when it is on and
            // AutoLabelLayout is off.
            return this.Staggered && !this.HasStyle(AxisStyles.AutoLabelLayout);
        }

        #endregion

        #region (prop) CustomSteps

        /// <summary>
        /// The custom steps.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double[] CustomSteps
        {
            // Returns the stored array itself, so edits made through the returned reference change
            // the axis without causing a repaint.
            get { return this.customGridValues; }
            set
            {
                if (value == null)
                    this.customGridValues = null;
                else
                {
                    // The setter copies the input, so later edits to the caller's array do not
                    // reach the axis. Null removes custom steps, and CreateAxisData then falls
                    // back to its other calculators.
                    this.customGridValues = new double[value.Length];
                    value.CopyTo(this.customGridValues, 0);
                }
                // Custom steps affect both the scale and the room labels need, so both Scale and
                // Size are requested.
                this.Repaint(RepaintFlags.Scale | RepaintFlags.Size);
            }
        }

        #endregion

        #region (prop) Sections

        /// <summary>
        /// A collection of AxisSection objects which can be used to have colored zone of special significance on the Chart axis.
        /// </summary>
        [
        Editor("DravoTec.Designer.BratetoCollectionEditor,DravoTec.Designer, Version=7.0.4721.17387", typeof(System.Drawing.Design.UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        EldevexDescription("Axis.Sections")
        ]
        public AxisSectionCollection Sections
        {
            get
            {
                // Created on first read, the same way as CustomGridLines.
                if (this.sections == null)
                    this.sections = new AxisSectionCollection(this.Ambient, this);
                return this.sections;
            }
        }

        /// <summary>
        /// This method is used by VisualStudio to determine whether the Sections property should be serialized.
        /// </summary>
        /// <returns>In System.Boolean.true, if the property should be serialized, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSections()
        {
            // Uses the same rule as ShouldSerializeCustomGridLines: the collection must be
            // non-empty and the ambient must be absent or without extensions.
            return this.sections != null && this.sections.Count > 0 && (Ambient == null ? true : !Ambient.HasExtensions);
        }
        #endregion

        #region Scroll view and zoom

        /// <summary>
        /// Sets the range of values currently visible on this axis.
        /// </summary>
        public void SetScrollView(double min, double max)
        {
            // Refreshes the shared scale info before reading it, so the wall check below sees the
            // current data settings.
            Ambient.UpdateScaleInfo(null, false, Rectangle.Empty);
            ScaleInfoBase scaleInfo = Ambient.ScaleInfo;
            // When the wall is shown, the request is widened by half a unit at each end. For
            // example, 2..5 becomes 1.5..5.5 before clamping.
            if (this.IsWallVisible(scaleInfo.m_bUseXData))
            {
                min -= 0.5;
                max += 0.5;
            }
            // With a reversed validated range, the request is widened by Min/Max and kept only if
            // min still ends up above max. Otherwise it is clamped inside rangeMin..rangeMax and
            // dropped if nothing is left. Example with range 0..100: 120..150 becomes 120..100 and
            // is dropped, while -10..50 becomes 0..50 and is kept.
            if (this.rangeMin > this.rangeMax)
            {
                min = Math.Min(min, this.rangeMin);
                max = Math.Max(max, this.rangeMax);
                if (min <= max)
                    return;
            }
            else
            {
                min = Math.Max(min, this.rangeMin);
                max = Math.Min(max, this.rangeMax);
                if (min >= max)
                    return;
            }
            // The accepted bounds pass through ToLogValue before they are stored as the view
            // bounds.
            this.adjustedMin = this.ToLogValue(min);
            this.adjustedMax = this.ToLogValue(max);
            // Clears autoScrollExtent and sets calculateScrollFromMinMax. The next layout then
            // takes the scroll from these bounds instead of from a fixed pixels-per-unit value.
            this.autoScrollExtent = 0.0;
            this.calculateScrollFromMinMax = true;
            RepaintFlags flags = RepaintFlags.Scale | RepaintFlags.Size;
            // A legend repaint is added only for the primary X axis when it is shown in the
            // legend.
            if (this.IsPrimaryX() && ((ILegendItemCollection)this).ShowInLegend)
                flags |= RepaintFlags.Legend;
            this.Repaint(flags);
        }

        /// <summary>
        /// Gets the range of values currently visible on this axis.
        /// </summary>
        public void GetScrollView(out double min, out double max)
        {
            // Gets the current range from GetScaleRange. For an X axis that does not use X data,
            // each bound moves half a unit inward, so -0.5..9.5 is reported as 0..9.
            this.GetScaleRange(out min, out max, false);
            if (!this.isYAxis && !Ambient.ScaleInfo.UseXData)
            {
                min = min + 0.5;
                max = max - 0.5;
            }
        }

        /// <summary>
        /// Zooms the axis to the given range of values.
        /// </summary>
        public void Zoom(double min, double max)
        {
            // Only the first zoom saves autoScrollExtent, so after several zooms ZoomOff still
            // returns to the pre-zoom value. The flag is set before SetScrollView runs, so it
            // stays set even if that call drops the range.
            if (!this.zoomed)
            {
                this.zoomed = true;
                this.pixelsPerUnitBeforeZoom = this.autoScrollExtent;
            }
            this.SetScrollView(min, max);
            // AlignRangeToSteps runs after SetScrollView has stored the new view bounds.
            this.AlignRangeToSteps();
        }

        /// <summary>
        /// Restores the axis to the state it had before zooming.
        /// </summary>
        public void ZoomOff()
        {
            // Does nothing unless Zoom has been called since the last ZoomOff.
            if (!this.zoomed)
                return;
            // Restores only the saved pixels-per-unit; adjustedMin and adjustedMax are left as
            // they are. The repaint asks for AxisScroll, Scale and Size work, and the primary X
            // axis also asks for AxisLabels.
            this.autoScrollExtent = this.pixelsPerUnitBeforeZoom;
            this.zoomed = false;
            RepaintFlags flags = RepaintFlags.AxisScroll | RepaintFlags.Scale | RepaintFlags.Size;
            if (this.IsPrimaryX())
                flags |= RepaintFlags.AxisLabels;
            this.Repaint(flags);
        }

        #endregion

        /// <summary>
        /// Handles both saving and loading. Each persist.Serialize call takes the current value and
        /// a default and either writes the field or assigns the result back. Blocks run only when
        /// their FileContents bit is set. The styles captured on entry are used later to restore
        /// the Hide bit.
        /// </summary>
        void  DravoTec.WinForms.Internal.IPersistable.Serialize(bool saving, IPersistBase persist)
        {
            FileContents contents = (FileContents)persist.FileContents;
            AxisStyles previousStyles = this.axisStyles;

            persist.Serialize("Index", ref this.axisIndex, this.axisIndex);

            if ((contents & FileContents.General) != 0)
            {
                this.axisStyles = ((AxisStyles)persist.Serialize("Style", (System.Enum)this.axisStyles, AxisStyles.Default));
                // On import, legacy per-flag entries are folded into the style bits one at a time.
                // They are applied on top of what the Style entry supplied.
                if ((persist.Flags & PersFlags.Importing) != 0)
                {
                    uint num = (uint)this.axisStyles;
                    num = ChartHelpers.SerializeFlag(persist, "AutoScale", num, (uint)AxisStyles.AutoScale, true, true);
                    num = ChartHelpers.SerializeFlag(persist, "Notify", num, (uint)AxisStyles.Notify, false, true);
                    num = ChartHelpers.SerializeFlag(persist, "Visible", num, (uint)AxisStyles.Hide, true, false);
                    num = ChartHelpers.SerializeFlag(persist, "ForceZero", num, (uint)AxisStyles.ForceZero, true, true);
                    num = ChartHelpers.SerializeFlag(persist, "Staggered", num, (uint)AxisStyles.Staggered, false, true);
                    num = ChartHelpers.SerializeFlag(persist, "Inverted", num, (uint)AxisStyles.Inverted, false, true);
                    this.axisStyles = (AxisStyles)num;
                }
                // LabelsFormat and DataFormat go through persist.Serialize as ValueFormat objects,
                // and its result replaces the current valueFormat and altValueFormat.
                this.valueFormat = ((ValueFormat)persist.Serialize("LabelsFormat", this.valueFormat, "ValueFormat", ObjFlags.None));
                this.altValueFormat = ((ValueFormat)persist.Serialize("DataFormat", this.altValueFormat, "ValueFormat", ObjFlags.None));
                persist.Serialize("LogBase", ref this.logBase, 0.0);
                persist.Serialize("LabelAngle", ref this.labelAngle, (short)0);
                this.SerializeSectionBase(persist);
                persist.Serialize("FirstLabel", ref this.firstLabel, 0);
                this.axisLine = (Line)persist.Serialize("Line", this.axisLine, "Line", ObjFlags.Existing);
                this.position = ((AxisPosition)persist.Serialize("Position", (System.Enum)this.position, this.IsFirstIndex()
                    ? AxisPosition.Near : AxisPosition.Far));
                persist.Serialize("Separation", ref this.separation, 4);
                persist.Serialize("LineSpacing", ref this.heightFactor, 1.5);
                // MaxSizePercentage and LabelTrimming are handled only for file version 5 or
                // later. For older versions these fields are not touched.
                if (persist.FileVersion >= 5)
                {
                    persist.Serialize("MaxSizePercentage", ref this.gridCount, 100);
                    this.labelTrimming = ((StringTrimming)persist.Serialize("LabelTrimming", (System.Enum)this.labelTrimming, StringTrimming.None));
                }
            }
            if ((contents & FileContents.Text) != 0)
            {
                this.customLabels = (ILabelCollection)persist.Serialize("Labels", this.customLabels, "LabelCollection", ObjFlags.Collection);
                this.keyLabelCollection = (ILabelCollection)persist.Serialize("KeyLabels", this.keyLabelCollection, "LabelCollection", ObjFlags.Collection);
                // After loading, both label collections use data only when this axis is the
                // primary X axis.
                if (!saving)
                {
                    if (this.customLabels != null)
                        ((LabelCollection)this.customLabels).UseData = this.IsPrimaryX();
                    if (this.keyLabelCollection != null)
                        ((LabelCollection)this.keyLabelCollection).UseData = this.IsPrimaryX();
                }
            }
            if ((contents & FileContents.Fonts) != 0)
            {
                this.ambientFont.Serialize("Font", persist);
            }
            if ((contents & FileContents.Scale) != 0)
            {
                // With AutoScale on, the current Min and Max are passed as their own defaults.
                // Otherwise the defaults are the reversed double.MaxValue/double.MinValue pair the
                // constructor uses.
                if ((axisStyles & AxisStyles.AutoScale) != 0)
                {
                    persist.Serialize("Min", ref dataMin, dataMin);
                    persist.Serialize("Max", ref dataMax, dataMax);
                }
                else
                {
                    persist.Serialize("Min", ref dataMin, double.MaxValue);
                    persist.Serialize("Max", ref dataMax, double.MinValue);
                }
                // Step and MinorStep default to 0 when the current value is zero or positive, and
                // to the current value itself when it is negative.
                persist.Serialize("Step", ref labelOffset, labelOffset >= 0 ? 0.0 : labelOffset);
                persist.Serialize("MinorStep", ref minorStep, minorStep >= 0 ? 0.0 : minorStep);
                persist.Serialize("ScaleUnit", ref this.baseLine, 1.0);
                persist.Serialize("LabelValue", ref this.labelValue, 1.0);
                persist.Serialize("PixelsPerUnit", ref this.autoScrollExtent, 0.0);
                // On import with no custom steps, an empty array is supplied first. Any empty
                // array is turned back into null afterwards, so CreateAxisData never builds a
                // cyclic scale from zero values.
                if (!saving && customGridValues == null && (persist.Flags & PersFlags.Importing) != 0)
                {
                    customGridValues = new double[0];
                }
                customGridValues = (double[])persist.Serialize("CustomSteps", customGridValues, string.Empty, ObjFlags.Element);
                if (customGridValues != null && customGridValues.Length == 0)
                {
                    customGridValues = null;
                }
            }
            else if (!saving)
            {
                // When loading without scale content, the Hide bit is put back to its value on
                // entry. A Style value read from General content therefore cannot change
                // visibility here.
                axisStyles &= ~AxisStyles.Hide;
                axisStyles |= previousStyles & AxisStyles.Hide;
            }
            if ((contents & FileContents.ScrollZoomInfo) != 0)
            {
                // The scroll position is stored in minLabelSpan.
                persist.Serialize("ScrollPosition", ref this.minLabelSpan, 0);
                persist.Serialize("Zoomed", ref this.zoomed, false);
                persist.Serialize("PixelsPerUnitBeforeZoom", ref this.pixelsPerUnitBeforeZoom, 0.0);
            }
            if ((contents & FileContents.Titles) != 0)
            {
                this.title = (Title)persist.Serialize("Title", this.title, "Title", ObjFlags.None);
            }
            if ((contents & FileContents.AxisSections) != 0)
            {
                this.sections = (AxisSectionCollection)persist.Serialize("Sections", this.sections, "AxisSectionCollection", ObjFlags.Collection);
                // Loaded sections get their Axis reference set back to this axis.
                if (!saving && this.sections != null)
                    this.sections.Axis = this;
            }
            if ((contents & FileContents.CustomGridLines) != 0)
            {
                this.customGridLines = (CustomGridLineCollection)persist.Serialize("CustomGridlines", this.customGridLines, "CustomGridLineCollection", ObjFlags.Collection);
                // Loaded custom grid lines also get their Axis reference set back to this axis.
                if (!saving && this.customGridLines != null)
                    this.customGridLines.Axis = this;
            }
        }

        /// <summary>
        /// The title is released twice, so ChartHelpers.DisposeObject must accept a title that has already been
        /// released.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            // Label collections, sections and custom grid lines are released first, then the
            // title, the ambient font and the scroll bar.
            this.ClearLabelCollections();
            this.DisposeSections();
            this.DisposeCustomGridLines();
            ChartHelpers.DisposeObject(this.title);
            ambientFont.Dispose();
            ChartHelpers.DisposeObject(this.scrollBar);
            ChartHelpers.DisposeObject(this.title);
        }

        void DravoTec.WinForms.Internal.IRequiresAmbient.SetAmbient(IAmbient ambient)
        {
            // Sets this axis's own ambient first, then passes the ambient to each owned child
            // object. Finally the title is linked back to this axis as its owner.
            this.SetAmbient(ambient);

            AmbientUtils.SetAmbient(this.customGridLines, ambient);
            AmbientUtils.SetAmbient(this.customLabels, ambient);
            AmbientUtils.SetAmbient(this.keyLabelCollection, ambient);
            AmbientUtils.SetAmbient(this.title, ambient);
            AmbientUtils.SetAmbient(this.axisLine, ambient);
            AmbientUtils.SetAmbient(this.valueFormat, ambient);
            AmbientUtils.SetAmbient(this.altValueFormat, ambient);
            AmbientUtils.SetAmbient(this.sections, ambient);
            if (this.title != null)
                this.title.Owner = this;
        }

        void DravoTec.WinForms.Internal.IRequiresIndex.SetIndex(int index)
        {
            // Stores the position later written under "Index" by Serialize.
            this.axisIndex = index;
        }

        #region (prop) MinValidated

        // double
        protected double MinValidated
        {
            // Exposes rangeMin, the lower validated bound that SetScrollView clamps against.
            get { return this.rangeMin; }
            set { this.rangeMin = value; }
        }

        #endregion

        #region (prop) MaxValidated

        // double
        protected double MaxValidated
        {
            // Exposes rangeMax, the upper validated bound.
            get { return this.rangeMax; }
            set { this.rangeMax = value; }
        }

        #endregion

        #region (prop) MinView

        // double
        protected double MinView
        {
            // Exposes adjustedMin, the view bound that SetScrollView fills after ToLogValue.
            get { return (this.adjustedMin); }
            set { this.adjustedMin = value; }
        }

        #endregion

        #region (prop) MaxView

        // double
        protected double MaxView
        {
            // Exposes adjustedMax, paired with MinView.
            get { return (this.adjustedMax); }
            set { this.adjustedMax = value; }
        }

        #endregion

        #region (prop) CalculatedPixelsPerUnit

        // double
        protected double CalculatedPixelsPerUnit
        {
            // Wraps pixelsPerUnit, which starts at 1.0. This is separate from autoScrollExtent,
            // which Zoom saves and ZoomOff restores.
            get { return this.pixelsPerUnit; }
            set { this.pixelsPerUnit = value; }
        }

        #endregion

        #region (prop) PaneOffsetFromMin

        protected int PaneOffsetFromMin
        {
            get
            {
                // Returns bottomPadding, the same margin LayoutAxis subtracts from the available
                // length.
                return (this.bottomPadding);
            }
        }

        #endregion

        #region $ UpdateScrollSize

        protected void UpdateScrollSize(int value)
        {
            // Only stores the value in scrollSize; nothing is repainted.
            this.scrollSize = value;
        }

        #endregion

        #region (ref) UpdateScale

        /// <summary>
        /// Order matters here. Scale bounds, title docking, axis data and margins are all set
        /// before the usable length is computed. Step calculation and the scroll bar then depend on
        /// that length.
        /// </summary>
        internal void LayoutAxis(ScaleInfoBase scaleInfo, IGraphicsEx graphics, int width, int height, int nearMargin, int farMargin)
        {
            int dx;

            this.ApplyScaleBounds(scaleInfo);
            this.ApplyTitleDock(scaleInfo);
            this.UpdateAxisData(scaleInfo);
            this.SetMargins(nearMargin, farMargin);

            if (isYAxis)
            {
                // The usable length is the height for a Y axis and the width otherwise, minus
                // bottomPadding and endInset. For example, height 400 with 30 and 10 gives 360.
                dx = height -
                    (this.bottomPadding + 
                    this.endInset	// margins
                    );
            }
            else
            {
                dx = width -
                    (this.bottomPadding + 
                    this.endInset	// margins
                    );
            }

            // A hidden axis skips step calculation and resets its scroll range. The scale factor
            // is still updated afterwards.
            if (this.Visible)
            {
                this.CalculateStep(scaleInfo, graphics, dx, false);
                this.Recalculate(scaleInfo, dx, false);
            }
            else
                this.ResetScrollRange();

            this.UpdateScaleFactor(dx, false);
            // The scroll bar is updated only when HasScrollBar allows it. After that, the repaint
            // flags are cast to UsedMargins and merged into the shared scale info.
            if (this.HasScrollBar(scaleInfo))
                this.UpdateScrollBar(scaleInfo, dx);

            // used margins
            scaleInfo.m_usedMargins |= (UsedMargins)this.repaintFlags;
        }

        private void UpdateAxisData(ScaleInfoBase scaleInfo)
        {
            // Rebuilt on every layout without explicit data, so it follows the current custom
            // steps, label format and point count.
            this.axisData = this.CreateAxisData(scaleInfo, null);
        }

        internal AxisData CreateAxisData(ScaleInfoBase scaleInfo, IData data)
        {
            IDataArray xa;
            int num;
            // Custom steps take priority over everything else. Any non-null array, which Serialize
            // guarantees is non-empty, produces a CyclicAxisScale.
            if (this.customGridValues != null)
            {
                return new CyclicAxisScale(this, this.customGridValues);
            }
            if (data != null)
            {
                xa = data.X;
                num = data.Points;
            }
            else
            {
                // With no data passed in, only the primary X axis whose scale info has m_bUseXData
                // false takes X values from scaleInfo.m_data. Every other axis gets null.
                if (this.IsPrimaryX() && !scaleInfo.m_bUseXData)
                    xa = scaleInfo.m_data.X;
                else
                    xa = null;
                // The point count comes from Ambient.ScaleInfo, not from the scaleInfo argument.
                num = Ambient.ScaleInfo.m_pointCount;
            }
            // When the format's numeric value is 5 or more and no labels are set, a
            // DateTimeAxisLabeler is used. In all other cases an AxisTickCalculator is used.
            if ((int)this.valueFormat.Format >= 5)
            {
                ILabelCollection labels = this.GetLabels();
                if (labels.IsEmpty)
                {
                    return new DateTimeAxisLabeler(this, xa, num);
                }
            }
            return new AxisTickCalculator(this, xa, num);
        }

        #endregion

        /// <summary>
        /// Stores the value in labelSpacing and requests no repaint.
        /// </summary>
        internal void SetRenderOffset(double value) { this.labelSpacing = value; }
    }
}
