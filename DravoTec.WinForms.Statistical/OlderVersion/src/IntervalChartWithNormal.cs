/*
 * Extends the interval chart with a fitted normal curve drawn behind the bars and two draggable
 * limit lines that split the x range into a left tail, an inner area and a right tail. Each limit
 * is stored as an interval index whose x value is MinData plus the index times IntervalSize. The
 * share of the normal distribution beyond each limit comes from the first calculator's z-score and
 * is cached in m_percentageLeft and m_percentageRight. Painting draws the curve, lets the gallery
 * host draw the bars, then draws the limit lines and percentage labels and records the plot area
 * that later mouse events hit-test against. The five persisted properties go through one property
 * manager, which tracks set and dirty state for saving, loading and resetting.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Statistical;
using SysaVo.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
    /// <summary>
    /// Base class for interval graphs with normal curves.
    /// </summary>
    public abstract class IntervalChartWithNormal : IntervalChart, IPropertyManagerContainer, IGalleryType, IGallery, IExtension, IMouseX
    {
        //
        #region Constants

        // Static
        private static class LimitPropertyIds
        {
            /// <summary>
            /// Indexes into s_propertyNames and the property manager; the accessors below pass the
            /// same numbers as literals, so both must stay aligned if a property is added or
            /// reordered.
            /// </summary>
            public const int
                ShowNormalId = 0,
                ShowLimitsId = 1,
                LimitsColorId = 2,
                LimitLeftId = 3,
                LimitRightId = 4;
        }

        // Hit testing tokens
        private enum LimitHit
        {
            /// <summary>
            /// Hit state while no limit line is grabbed; MouseMove then only updates the cursor.
            /// </summary>
            None = 0,
            /// <summary>
            /// Returned by Split_HitTest for the left-limit line; in MouseMove this state drags
            /// LimitLeft.
            /// </summary>
            Right = 1,
            /// <summary>
            /// Returned by Split_HitTest for the right-limit line; in MouseMove this state drags
            /// LimitRight.
            /// </summary>
            Left = 2
        }

        /// <summary>
        /// Property names in id order; the position in this array is the id the property manager
        /// uses for each property.
        /// </summary>
        private static readonly string[] s_propertyNames = new string[] {
			/* 0*/ "ShowNormal", 
			/* 1*/ "ShowLimits", 
			/* 2*/ "LimitsColor", 
			/* 3*/ "LimitLeft", 
			/* 4*/ "LimitRight"};
        #endregion
        //

        #region Fields

        private bool m_showNormal;
        /// <summary>
        /// Raw stored color; the LimitsColor getter reads it through the property manager together
        /// with Get_LimitsColor, so painting uses the property rather than this field.
        /// </summary>
        private Color m_limitsColor;
        private bool m_showLimits;
        /// <summary>
        /// Share of the normal distribution left of LimitLeft, from 0 to 1, cached by UpdateLimits,
        /// the limit setters and dragging; it stays 0 until one of them runs with a calculator
        /// present.
        /// </summary>
        private double m_percentageLeft;
        /// <summary>
        /// Share of the normal distribution right of LimitRight, stored as one minus the cumulative
        /// value at the limit.
        /// </summary>
        private double m_percentageRight;
        /// <summary>
        /// Limits are interval indexes, not data values; index k maps to MinData + k *
        /// IntervalSize, so with MinData 10 and IntervalSize 2, index 3 lies at 16.
        /// </summary>
        private int m_limitLeft;
        private int m_limitRight;
        /// <summary>
        /// Which line is being dragged between MouseDown and MouseUp.
        /// </summary>
        private LimitHit m_hitState;
        /// <summary>
        /// Plot area bounds captured by the last PaintLimits call; until the limits are first
        /// painted it is an empty rectangle, so Split_HitTest finds nothing to grab.
        /// </summary>
        private Rectangle m_hotArea;

        #endregion

        //
        #region Property Managers

        private PropertyManager m_propertyManager = new PropertyManager(s_propertyNames, new int[0]);

        #endregion

        #region IPM: Saving
        /// <summary>
        /// Writes this class's manager state at the given level, then lets the base class write its
        /// own one level deeper at index 0, and ORs the set and dirty flags so callers see changes
        /// from either level.
        /// </summary>
        [CLSCompliant(false)]
        protected override void ResolveNestedProperties(System.IO.BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)
        {
            m_propertyManager.SaveState(savedPropertyManagers, level, index);
            base.ResolveNestedProperties(savedPropertyManagers, level + 1, 0, reverseOperations, out isAnyPropertySet, out isAnyPropertyDirty);
            isAnyPropertySet = isAnyPropertySet || m_propertyManager.IsAnySet;
            isAnyPropertyDirty = isAnyPropertyDirty || m_propertyManager.IsAnyDirty;
        }
        /// <summary>
        /// Restores in the same level order that ResolveNestedProperties wrote; the two must stay
        /// mirrored or state lands in the wrong manager.
        /// </summary>
        [CLSCompliant(false)]
        protected override void RestorePropertyManagers(System.IO.BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
        {
            m_propertyManager.RestoreFromState(savedPropertyManagers, level, index);
            base.RestorePropertyManagers(savedPropertyManagers, level + 1, 0, reverseOperations);
        }
        #endregion
        #region IPM: ResetDirty
        /// <summary>
        /// Clears dirty flags on the base chain first, then on this class's manager.
        /// </summary>
        protected override void ResetDirty()
        {
            base.ResetDirty();
            m_propertyManager.ResetDirty();
        }

        #endregion
        #region IPM: MakeSetDirty
        /// <summary>
        /// Marks the base chain and this class's manager together, so both levels report the same
        /// state.
        /// </summary>
        protected override void MakeSetDirty()
        {
            base.MakeSetDirty();
            m_propertyManager.MakeSetDirty();
        }
        #endregion

        #region Save & Load
        /// <summary>
        /// Writes base data, then manager data, then each property only when the manager says it
        /// should be serialized for this writer; the names must match those read in Load.
        /// </summary>
        [CLSCompliant(false)]
        protected override void Save ( IPersistWriter writer )
        {
            base.Save ( writer );
            m_propertyManager.Save(writer);
            if ( m_propertyManager.ShouldSerialize ( writer, LimitPropertyIds.ShowNormalId ) )
                writer.Write ( "ShowNormal", m_showNormal );
            if ( m_propertyManager.ShouldSerialize ( writer, LimitPropertyIds.ShowLimitsId ) )
                writer.Write ( "ShowLimits", m_showLimits );
            if ( m_propertyManager.ShouldSerialize ( writer, LimitPropertyIds.LimitsColorId ) )
                writer.Write ( "LimitsColor", m_limitsColor );
            if ( m_propertyManager.ShouldSerialize ( writer, LimitPropertyIds.LimitLeftId ) )
                writer.Write ( "LimitLeft", m_limitLeft );
            if ( m_propertyManager.ShouldSerialize ( writer, LimitPropertyIds.LimitRightId ) )
                writer.Write ( "LimitRight", m_limitRight );
        }
        [CLSCompliant(false)]
        protected override void Load ( IPersistReader reader )
        {
            base.Load ( reader );
            m_propertyManager.Load(reader);
            // Every property below follows one pattern: read it if the manager wants it, store it
            // through Set, and when nothing was read reset it to its default unless the reader is
            // a serialize stream, in which case the current value is kept.
            bool isSerializeStream = (reader.Style & PersistStyle.SerializeStream) == PersistStyle.SerializeStream,
                val, b0;
            Color c0;
            int i0;

            // val must be cleared before each block, since it alone decides whether the default is
            // applied.
            val = false;
            if(m_propertyManager.ShouldSerialize(reader, LimitPropertyIds.ShowNormalId))
            {
                b0 = false;
                val = reader.Read ( "ShowNormal", ref b0 );
                if(val)
                    m_showNormal = m_propertyManager.Set<bool>(b0, LimitPropertyIds.ShowNormalId);
            }
            if(!isSerializeStream && !val)
            {
                ResetShowNormal();
            }

            val = false;
            if(m_propertyManager.ShouldSerialize(reader, LimitPropertyIds.ShowLimitsId))
            {
                b0 = false;
                val = reader.Read ( "ShowLimits", ref b0 );
                if(val)
                    m_showLimits = m_propertyManager.Set<bool>(b0, LimitPropertyIds.ShowLimitsId);
            }
            if(!isSerializeStream && !val)
            {
                ResetShowLimits();
            }

            val = false;
            if(m_propertyManager.ShouldSerialize(reader, LimitPropertyIds.LimitsColorId))
            {
                c0 = Color.Empty;
                val = reader.Read ( "LimitsColor", ref c0 );
                if(val)
                    m_limitsColor = m_propertyManager.Set<Color>(c0, LimitPropertyIds.LimitsColorId);
            }
            if(!isSerializeStream && !val)
            {
                ResetLimitsColor();
            }

            val = false;
            if(m_propertyManager.ShouldSerialize(reader, LimitPropertyIds.LimitLeftId))
            {
                i0 = 0;
                val = reader.Read ( "LimitLeft", ref i0 );
                if(val)
                    m_limitLeft = m_propertyManager.Set<int>(i0, LimitPropertyIds.LimitLeftId);
            }
            if(!isSerializeStream && !val)
            {
                ResetLimitLeft();
            }

            val = false;
            if(m_propertyManager.ShouldSerialize(reader, LimitPropertyIds.LimitRightId))
            {
                i0 = 0;
                val = reader.Read ( "LimitRight", ref i0 );
                if(val)
                    m_limitRight = m_propertyManager.Set<int>(i0, LimitPropertyIds.LimitRightId);
            }
            if(!isSerializeStream && !val)
            {
                ResetLimitRight();
            }
        }

        #endregion
        #region Public Properties

        #region ShowNormal

        /// <summary>
        /// Designer hook found by the ShouldSerialize naming convention; the property is written
        /// only when the manager marks id 0 as set.
        /// </summary>
        private bool ShouldSerializeShowNormal()
        {
            return m_propertyManager.IsSet(0);
        }

        /// <summary>
        /// Resets the ShowNormal to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetShowNormal ()
        {
            // Stores the default true, the same value as the DefaultValue attribute.
            m_showNormal = m_propertyManager.Reset(0, true);
        }

        /// <summary>
        /// Specifies whether to show the normal curve.
        /// <para>Gets or sets the value of the ShowNormal.</para>
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        public bool ShowNormal
        {
            get { return m_showNormal; }
            set
            {
                // Set returns the value it stores, so the field follows the manager; every change
                // repaints.
                m_showNormal = m_propertyManager.Set<bool>(value, 0);
                RepaintChart();
            }
        }
        #endregion

        #region ShowLimits
        /// <summary>
        /// Written only when the manager marks id 1 as set.
        /// </summary>
        private bool ShouldSerializeShowLimits() { return m_propertyManager.IsSet(1); }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetShowLimits() { m_showLimits = m_propertyManager.Reset(1, true); }

        /// <summary>
        /// Specifies whether to show the limits.
        /// <para>Gets or sets the value of the ShowLimits.</para>
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(true)]
        public bool ShowLimits
        {
            get { return m_showLimits; }
            set
            {
                m_showLimits = m_propertyManager.Set<bool>(value, 1);
                RepaintChart();
            }
        }
        #endregion
        #region LimitsColor

        private bool ShouldSerializeLimitsColor()
        {
            return m_propertyManager.IsSet(2);
        }

        /// <summary>
        /// Resets the LimitsColor to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetLimitsColor()
        {
            // The default is Color.Empty; the getter then hands the manager Get_LimitsColor, which
            // supplies the ambient control-text color.
            m_limitsColor = m_propertyManager.Reset<Color>(2, Color.Empty);
        }

        /// <summary>
        /// Specifies the color of the limit lines and of the percentage labels.
        /// <para>Gets or sets the value of the LimitsColor.</para>
        /// </summary>
        [NotifyParentProperty(true)]
        public Color LimitsColor
        {
            get {
                // Reads through the manager rather than the field, passing Get_LimitsColor as the
                // source of the ambient control-text color.
                return m_propertyManager.Get<Color>(
                    m_limitsColor,
                    2,
                    Get_LimitsColor
                    ); 
            }
            set
            {
                m_limitsColor = m_propertyManager.Set<Color>(value, 2);
                RepaintChart();
            }
        }
        #endregion
        #region LimitLeft

        private bool ShouldSerializeLimitLeft()
        {
            return m_propertyManager.IsSet(3);
        }

        /// <summary>
        /// Resets the LimitLeft to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetLimitLeft()
        {
            // Default 0 puts the left line at the first interval edge, leaving an empty left tail.
            m_limitLeft = m_propertyManager.Reset<int>(3, 0);
        }

        /// <summary>
        /// Specifies the limit between the left tail area and the inner area.
        /// <para>Gets or sets the value of the LimitLeft.</para>
        /// </summary>
        [DefaultValue(0)]
        [NotifyParentProperty(true)]
        public int LimitLeft
        {
            get { return m_limitLeft; }
            set
            {
                // Stored without a range check; MouseMove only passes non-negative indexes here.
                m_limitLeft = m_propertyManager.Set<int>(value, 3);
                // The setter reads Calculators[0], so before any calculator exists only the limit
                // is stored, as in UpdateLimits.
                if(StatisticsSource.Calculators.Count > 0)
                    m_percentageLeft = Distributions.CumulativeNormal(StatisticsSource.Calculators[0].CalculateZScore(MinData + m_limitLeft * IntervalSize));
                RepaintChart();
            }
        }
        #endregion

        #region LimitRight

        private bool ShouldSerializeLimitRight()
        {
            return m_propertyManager.IsSet(4);
        }

        /// <summary>
        /// Resets the LimitRight to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetLimitRight()
        {
            // Reset writes 20, while the constructor starts the field at Intervals; the two agree
            // only when there are 20 intervals.
            m_limitRight = m_propertyManager.Reset<int>(4, 20);
        }

        /// <summary>
        /// Specifies the limit between the inner area and the right tail area.
        /// <para>Gets or sets the value of the LimitRight.</para>
        /// </summary>
        [DefaultValue(20)]
        [NotifyParentProperty(true)]
        public int LimitRight
        {
            get { return m_limitRight; }
            set
            {
                // Clamped to Intervals, so a value of 25 with 20 intervals is stored as 20. The
                // share is one minus the cumulative value: a limit at z = 1 gives about 0.159.
                m_limitRight = m_propertyManager.Set<int>(System.Math.Min(value, Intervals), 4);
                if(StatisticsSource.Calculators.Count > 0)
                    m_percentageRight = 1.0 - Distributions.CumulativeNormal(StatisticsSource.Calculators[0].CalculateZScore(MinData + m_limitRight * IntervalSize));
                RepaintChart();
            }
        }

        #endregion

        #region PercentageLeft & PercentageRight
        /// <summary>
        /// Read-only results, hidden from the property grid and the designer; they hold whatever
        /// the last recompute produced.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        public double PercentageLeft
        {
            get { return m_percentageLeft; }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        public double PercentageRight
        {
            get { return m_percentageRight; }
        }
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the IntervalChartWithNormal class.
        /// </summary>
        public IntervalChartWithNormal()
        {
            // Fields are assigned directly rather than through the setters, so no repaint or
            // percentage computation runs here; the right limit starts at the last interval edge,
            // putting the whole range in the inner area.
            m_limitRight = Intervals;

            m_showLimits =
                true;

            m_showNormal = true;
        }

        #endregion
        
        //
        #region Protected Instance Methods

        protected override void UpdateLimits()
        {
            // Recomputes both tail shares from the first calculator only. Example: limits one
            // standard deviation either side of the mean give z = -1 and z = 1, about 0.159 per
            // tail and 0.682 for the inner area.
            if(StatisticsSource.Calculators.Count > 0)
            {
                m_percentageLeft = Distributions.CumulativeNormal(StatisticsSource.Calculators[0].CalculateZScore(MinData + m_limitLeft * IntervalSize));
                m_percentageRight = 1.0 - Distributions.CumulativeNormal(StatisticsSource.Calculators[0].CalculateZScore(MinData + m_limitRight * IntervalSize));
            }
        }
        #endregion
        //
        #region IGalleryType Methods

        void IGalleryType.Paint(PaintMarkBase paintMark, AttributesBase[] attributes, LogicalItem[][] infos)
        {
            // Only the first attribute set is used. Drawing order matters: the curve is painted
            // before GalleryHost.Paint so the bars cover it, and the limits afterwards so they
            // stay on top; both extras are skipped during hit testing.
            AttributesBase attr = attributes[0];

            if(!paintMark.m_hitTesting)
            {
                if(m_showNormal)
                {
                    // The curve takes its baseline and depth from the first logical item, so a
                    // series with no items draws no curve.
                    if(infos[0].Length > 0)
                        PaintNormal(paintMark, StatisticsSource.Calculators[attr.seriesIndex], attr, infos[0][0]);
                }
            }

            GalleryHost.Paint(paintMark, attributes, infos);

            if(!paintMark.m_hitTesting)
            {
                // Limits are drawn only on an unrotated chart with exactly one visible series;
                // their percentages come from Calculators[0] alone.
                if(m_showLimits &&
                    !paintMark.m_scaleInfo.m_rotatedView &&
                    paintMark.m_scaleInfo.m_visibleSeriesCount == 1)
                    PaintLimits(paintMark, attr);
            }
        }

        private void PaintNormal(
            PaintMarkBase paintMark,
            Calculator calculator,
            AttributesBase attr,
            LogicalItem point)
        {
            // step is the data width of one interval; zero means MaxData equals MinData and there
            // is nothing to draw.
            double step = ( MaxData - MinData ) / Intervals;
            if ( step == 0 )
                return;
            // With fewer than two values or zero variance no normal density can be formed, so no
            // curve is drawn.
            if ( ( calculator.N < 2 ) || ( calculator.Get ( Analysis.Variance ) == 0 ) )
                return;
            {
                // Calculate points for the normal curve.
                double increment = (double)attr.axisY.Max;
                // One point per interval edge, Intervals + 1 in all; each density is multiplied by
                // the y-axis maximum before conversion to pixels and is placed at the back depth
                // zMax before projection.
                Point[] normalPoints = new Point[Intervals + 1];
                int j = 0;

                // The loop is bounded by the counter j, not by i, so floating-point drift in i
                // cannot add or drop a point or overrun the array.
                for ( double i = MinData; j <= Intervals; i += step )
                {
                    double y = calculator.CalculateNormal ( i );

                    Point3D point3D = new Point3D();
                    point3D.x = AxisX.ValueToPixel( i );
                    point3D.y = attr.axisY.ValueToPixel( y*increment ) ;
                    point3D.z = paintMark.m_scaleInfo.m_zMax;

                    normalPoints[j] = paintMark.m_engine3D.Project(ref point3D);

                    j++;
                }
                //
                object sourceObject = paintMark.m_gx.CurrentObject;
                // The graphics object's current object is cleared while the curve is drawn and
                // restored at the end of the method.
                paintMark.m_gx.CurrentObject = null;
                // Shade the tails
                Color highlightTailColor = Color.FromArgb(attr.color.A / 5, attr.color);
                // Alpha is scaled from the series color: with alpha 255 the fill is 51, the
                // outline 191, and the tail shade below 8.
                Color normalCurveColor = Color.FromArgb(attr.color.A * 3 / 4, attr.color);

                // Paint the remaining points
                {
                    // With limits shown, the curve is split at the limit indexes into faint tails
                    // and a stronger inner area; otherwise one area spans every interval.
                    if ( m_showLimits )
                    {
                        Color shadeColor = Color.FromArgb(attr.color.A / 30, attr.color);
                        Paint_Normal_AddPathSegment ( paintMark, normalPoints, 0, LimitLeft, shadeColor, normalCurveColor, m_percentageLeft, point);
                        Paint_Normal_AddPathSegment ( paintMark, normalPoints, LimitLeft, LimitRight,
                            highlightTailColor, normalCurveColor, 1 - ( m_percentageLeft + m_percentageRight ), point);
                        Paint_Normal_AddPathSegment ( paintMark, normalPoints, LimitRight, Intervals, shadeColor, normalCurveColor, m_percentageRight, point);
                    }
                    else
                        Paint_Normal_AddPathSegment ( paintMark, normalPoints, 0, Intervals, highlightTailColor, normalCurveColor, 1, point);
                }
                paintMark.m_gx.CurrentObject = sourceObject;
            }
        }

        // Paints an area under the normal curve.
        private void Paint_Normal_AddPathSegment (
            PaintMarkBase paintMark,
            Point[] normalPoints, int start, int end,
            Color brushColor, Color penColor, double percentage,
            LogicalItem point)
        {
            // Indexes are clamped to Intervals because normalPoints has Intervals + 1 entries; an
            // empty segment, such as the left tail with LimitLeft at 0, draws nothing.
            if ( start > Intervals )
                start = Intervals;
            if ( end > Intervals )
                end = Intervals;

            if ( start == end )
                return;

            Point3D point3D;
            Point start1, start2;
            // The baseline corners use the logical item's y pixel and front depth, so each area
            // closes on the bar baseline.
            point3D.x = AxisX.ValueToPixel( start * IntervalSize );
            point3D.y = point.yFromValuePixel;
            point3D.z = point.zPixel + point.slotDepth;

            start1 = paintMark.m_engine3D.Project(ref point3D);

            point3D.x = AxisX.ValueToPixel( end * IntervalSize );
            start2 = paintMark.m_engine3D.Project(ref point3D);

            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath ();
            // AddCurve draws a cardinal spline with tension 0.5 through the points from start over
            // end - start segments; the line runs back along the baseline, and CloseFigure joins
            // it to the curve's first point.
            path.AddCurve (normalPoints, start, Math.Abs (end - start), 0.5f);
            path.AddLine ( normalPoints[end].X, start2.Y, normalPoints[start].X, start1.Y );
            path.CloseFigure();

            Brush brush = new SolidBrush ( brushColor );
            Pen pen = new Pen ( penColor, 2 );
            // Fills with brushColor and outlines with a 2-pixel pen.
            paintMark.m_gx.PaintPath ( brush, pen, path );
            brush.Dispose();
            pen.Dispose();
            path.Dispose();
        }

        // Paints the percentage label centered between two pixel positions.
        private void PaintPercentage
        (
            PaintMarkBase paintMark,
            int fromPix,
            int toPix,
            double percentage,
            AttributesBase attr
        )
        {
            // Centers a label between two pixels above the plot: the box is the text size plus 2
            // pixels of padding per side, filled with LimitsColor and outlined in the point-label
            // text color. Example: a share of 0.1587 passes 15.87 to the y-axis label format,
            // followed by %.
            int centerX = ( fromPix + toPix ) / 2;
            int top = paintMark.m_scaleInfo.m_maxYPix;
            string text = attr.axisY.LabelsFormat.FormatNumber ( percentage * 100 ) + "%";
            Size textSize = paintMark.m_gx.MeasureString ( text, attr.axisY.Font, 0, false ).ToSize();
            Rectangle rc = new Rectangle ( centerX - textSize.Width / 2 - 2, top + textSize.Height - 2, textSize.Width + 4, textSize.Height + 4 );

            using ( Brush brush = new SolidBrush ( LimitsColor ) )
            {
                paintMark.m_gx.PaintRectangle ( brush, (Pen)null, rc );
            }

            Pen pen = new Pen ( attr.pointLabels.textColor );
            paintMark.m_gx.PaintRectangle ( (Brush)null, pen, rc );
            pen.Dispose();

            using ( Brush textBrush = new SolidBrush ( attr.pointLabels.textColor ) )
            {
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                paintMark.m_gx.DrawString ( text, attr.axisY.Font, textBrush, centerX, top + textSize.Height + 2, format );
                format.Dispose();
            }
        }

        private void PaintLimits
        (
            PaintMarkBase paintMark,
            AttributesBase attr
        )
        {
            // Limit pixels include MinData, matching how the percentages are computed.
            int limitLeftPix = AxisX.ValueToPixel ( MinData + m_limitLeft * IntervalSize );

            int limitRightPix = AxisX.ValueToPixel ( MinData + m_limitRight * IntervalSize );

            // Kept for Split_HitTest, which later checks mouse events against this painted area.
            m_hotArea = paintMark.m_scaleInfo.m_plotAreaBounds;

            Brush brush = new SolidBrush ( LimitsColor );
            // Each line is 2 pixels wide: the left one starts at its pixel and the right one ends
            // at its pixel, so equal limits show side by side.
            paintMark.m_gx.PaintRectangle ( brush, (Pen)null, limitLeftPix, m_hotArea.Top, 2, m_hotArea.Height );
            paintMark.m_gx.PaintRectangle ( brush, (Pen)null, limitRightPix - 2, m_hotArea.Top, 2, m_hotArea.Height );
            brush.Dispose();

            // A label is drawn only for a non-empty area: the left tail when LimitLeft > 0, the
            // right tail when LimitRight < Intervals, and the inner area only when the limits
            // differ and at least one tail exists; limits at 0 and Intervals give no label.
            if ( m_limitLeft > 0 )
                PaintPercentage ( paintMark, m_hotArea.Left, limitLeftPix, m_percentageLeft, attr );
            if ( m_limitLeft != m_limitRight && ( m_limitLeft > 0 || m_limitRight < Intervals ) )
                PaintPercentage ( paintMark, limitLeftPix, limitRightPix, 1 - ( m_percentageLeft + m_percentageRight ), attr );
            if ( m_limitRight < Intervals )
                PaintPercentage ( paintMark, limitRightPix, m_hotArea.Right, m_percentageRight, attr );
        }

        private LimitHit Split_HitTest ( MouseEventArgs e )
        {
            // Each grab band is 4 pixels wide, centered on the limit pixel and as tall as the plot
            // area. The left line is tested first, so it wins where the bands overlap; it returns
            // the Right token, and the right line returns Left.
            int limitLeftPix = AxisX.ValueToPixel ( MinData + m_limitLeft * IntervalSize );

            int limitRightPix = AxisX.ValueToPixel ( MinData + m_limitRight * IntervalSize );

            Rectangle rc;
            rc = new Rectangle(limitLeftPix - 2, m_hotArea.Top, 4, m_hotArea.Height);
            if ( rc.Contains ( e.X, e.Y ) )
                return LimitHit.Right;
            rc = new Rectangle(limitRightPix - 2, m_hotArea.Top, 4, m_hotArea.Height);
            if ( rc.Contains ( e.X, e.Y ) )
                return LimitHit.Left;
            return LimitHit.None;
        }
        
        bool IMouseX.MouseDown ( MouseEventArgs e )
        {
            // No dragging on cumulative charts or with hidden limits; the result is true only when
            // a line is grabbed.
            if ( Cumulative )
                return false;
            if ( !m_showLimits )
                return false;

            m_hitState = Split_HitTest ( e );
            return m_hitState != LimitHit.None;
        }

        bool IMouseX.MouseUp ( MouseEventArgs e )
        {
            // Ends any drag without reporting the event handled.
            m_hitState = LimitHit.None;
            return false;
        }

        bool IMouseX.MouseMove ( MouseEventArgs e )
        {

            switch ( m_hitState )
            {
                // With nothing grabbed, only the container's cursor changes, to a vertical split
                // while over a line.
                case LimitHit.None:
                    {
                        LimitHit ht = Split_HitTest ( e );
                        Control container = (Control)StatisticsSource.ContainerX.Window;
                        container.Cursor =
                            ( ht != LimitHit.None ) ?
                            Cursors.VSplit :
                            Cursors.Arrow;
                        return false;
                    }
                case LimitHit.Right:
                    {
                        // Converts the pointer to the nearest interval index: with MinData 10,
                        // IntervalSize 2 and 17.2 under the pointer, (17.2 - 10) / 2 = 3.6 rounds
                        // to 4. maxValue is the index of the axis maximum.
                        int testValue = ( int )Math.Round( (
                            ( double )AxisX.PixelToValue ( e.X )
                            - MinData ) / IntervalSize );

                        int maxValue = ( int )Math.Round( (
                            ( double )AxisX.Max
                             - MinData ) / IntervalSize );

                        // Dragging the left line past the right one, while the limits are in order,
                        // hands the drag over to the right line and reruns the move.
                        if ( testValue > m_limitRight && m_limitLeft <= m_limitRight )
                        {
                            m_hitState = LimitHit.Left;
                            return ( ( IMouseX )this ).MouseMove ( e );
                        }
                        // A pointer left of MinData leaves the limit unchanged but still repaints
                        // and returns true.
                        if ( testValue < 0 )
                            break;
                        // No change, so no repaint and the event is not reported handled.
                        if ( testValue == m_limitLeft )
                            return false;

                        LimitLeft = testValue;
                        m_percentageLeft = Distributions.CumulativeNormal( StatisticsSource.Calculators[0].CalculateZScore ( MinData + testValue * IntervalSize ) );
                        // Shift mirrors the drag: the right limit moves to maxValue - testValue
                        // but never left of the new left limit. With maxValue 20, dragging to 5
                        // sets it to 15 and dragging to 12 sets it to 12; the LimitRight setter
                        // then clamps to Intervals.
                        if ( ( Control.ModifierKeys & Keys.Shift ) != 0 )
                        {
                            LimitRight = Math.Max(maxValue - testValue, testValue);
                            m_percentageRight = 1 - Distributions.CumulativeNormal ( StatisticsSource.Calculators[0].CalculateZScore ( MinData + m_limitRight * IntervalSize ) );
                        }

                        break;
                    }
                case LimitHit.Left:
                    {
                        int testValue = ( int )Math.Round( (
                            ( double )AxisX.PixelToValue ( e.X )
                            - MinData ) / IntervalSize );

                        int maxValue = ( int )Math.Round( (
                            ( double )AxisX.Max
                             - MinData ) / IntervalSize );

                        // An index past the last interval leaves the limit unchanged. Dropping
                        // below the left limit hands the drag to the left line and reruns; it
                        // cannot bounce back, since the value then lies below LimitRight.
                        if ( testValue > Intervals )
                            break;
                        if ( testValue < m_limitLeft )
                        {
                            m_hitState = LimitHit.Right;
                            return ( ( IMouseX )this ).MouseMove ( e );
                        }
                        if ( testValue == m_limitRight )
                            return false;

                        LimitRight = testValue;
                        m_percentageRight = 1 - Distributions.CumulativeNormal( StatisticsSource.Calculators[0].CalculateZScore( MinData + testValue * IntervalSize ) );
                        // Shift mirrors onto the left limit as maxValue - testValue: with maxValue
                        // 20, moving the right line to 14 sets the left one to 6.
                        if ( ( Control.ModifierKeys & Keys.Shift ) != 0 )
                        {
                            LimitLeft = maxValue - testValue;
                            m_percentageLeft = Distributions.CumulativeNormal ( StatisticsSource.Calculators[0].CalculateZScore ( MinData + m_limitLeft * IntervalSize ) );
                        }

                        break;
                    }
            }
            // Every drag path that reaches here repaints and reports the event handled, even when
            // a range edge left the limit unchanged.
            RepaintChart();
            return true;
        }
        #endregion

        //
        #region Private Instance Methods

        private Color Get_LimitsColor ()
        {
            // Supplies the ambient control-text color of the statistics source for LimitsColor.
            return ( (IDisplayAmbient)StatisticsSource.Ambient ).GetElementColor ( DravoTec.WinForms.Internal.ElementColor.ControlText );
        }
        #endregion
    }
}
