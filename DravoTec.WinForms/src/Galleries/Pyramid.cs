/*
 * Draws one data series as a pyramid or cone cut into horizontal slices, one per nonzero, visible
 * point. Each slice's edge is placed so the area above it (or, with DistributeHeight, the height)
 * matches the point's running share of the series total. Paint works out the slice edges from the
 * accumulated value kept on PaintMarkBase and passes each slice to the 3D engine's Pyramid or Cone
 * routine. It then either runs hit detection or calls PaintLabel to place a percentage label
 * beside the slice. Paint, PaintLabel and Serialize all read the same setting fields, and every
 * property setter asks for a full repaint through the ambient object given to SetAmbient.
 */
namespace DravoTec.WinForms.Galleries
{
    using DravoTec.WinForms.Internal;
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing;

    [DesignerSerializer("DravoTec.Designer.GalleryObjSerializer,DravoTec.Designer, Version=7.0.4721.17387", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
    public sealed class Pyramid : IGalleryType, IRequiresAmbient, IPersistable
    {
        /// <summary>
        /// Stays null until SetAmbient is called; while it is null, property changes trigger no
        /// repaint.
        /// </summary>
        private IAmbient m_ambient;
        private int m_faces;
        private bool m_shadow2d;
        private bool m_bInverted;
        private bool m_conic;
        /// <summary>
        /// Pixel gap left between neighbouring slices, which is also removed from the height used
        /// to compute the total area.
        /// </summary>
        private int m_nSeparation;
        private bool m_bDistribute;

        /// <summary>
        /// These starting values match the defaults passed to Serialize for Faces and Separation.
        /// </summary>
        public Pyramid()
        {
            this.m_faces = 4;
            this.m_nSeparation = 5;
        }

        void IRequiresAmbient.SetAmbient(IAmbient ambient)
        {
            this.m_ambient = ambient;
        }

        /// <summary>
        /// The same calls run in both directions, and each passes the value taken when the entry is
        /// absent or default.
        /// </summary>
        void IPersistable.Serialize(bool bSerializing, IPersistBase persistBase)
        {
            persistBase.Serialize("Faces", ref this.m_faces, 4);
            persistBase.Serialize("Shadow2D", ref this.m_shadow2d, false);
            persistBase.Serialize("Conic", ref this.m_conic, false);
            persistBase.Serialize("Inverted", ref this.m_bInverted, false);
            persistBase.Serialize("Separation", ref this.m_nSeparation, 5);
            // Files older than format version 9 carry no DistributeHeight entry, so the field
            // keeps its current value when such files are read.
            if (persistBase.FileVersion >= 9)
            {
                persistBase.Serialize("DistributeHeight", ref this.m_bDistribute, false);
            }
        }

        void IGalleryType.Reset()
        {
        }

        int IGalleryType.GetNumSeries(int nSeries)
        {
            return 1;
        }

        GalleryProp IGalleryType.GetProperties(int nSeries)
        {
            // The chart is flagged as a single, percentage-based, accumulated series that is not
            // clustered.
            return (((GalleryProp.NoDetect | GalleryProp.Percentage) | GalleryProp.NoCluster) | GalleryProp.OneSeries) | GalleryProp.AcumSeries;
        }

        object IGalleryType.GetAttr(int nSeries, GalleryAttribute attribute, object defaultValue, PaintMarkBase pmb)
        {
            // Highlight reuses the Pie gallery's point attributes; every other attribute returns
            // null.
            if (attribute == GalleryAttribute.Highlight)
            {
                return Chart.GetPointAttributes(Gallery.Pie, defaultValue);
            }
            return null;
        }

        void IGalleryType.Paint(int nSeries, PaintMarkBase pmb, out int nPanels, out int nSeriesIterated)
        {
            // Every point is drawn into one panel; the out values drop to zero if hit detection
            // finds a match.
            nPanels = 1;
            nSeriesIterated = 0;
            PercLabelInfo pli;
            pmb.InitPercentageLabel(out pli);
            IData data = pmb.m_scaleInfo.m_data;
            int points = data.Points;
            Rectangle rcChart = pmb.m_rcChart;
            // The depth offset is taken off the width and the top so the 3D extrusion fits inside
            // the chart rectangle.
            rcChart.Width -= pmb.m_scaleInfo.m_zDesp;
            rcChart.Y += pmb.m_scaleInfo.m_zDesp;
            rcChart.Height -= pmb.m_scaleInfo.m_zDesp;
            int height = rcChart.Height;
            int width = rcChart.Width;
            // Area of the triangle that remains once all gaps are taken out, e.g. height 200,
            // width 100, 2 points, separation 0 gives (200 - 0) * 100 / 2 = 10000.
            double area = (((double)height) - ((double)(this.m_nSeparation * (points - 1)))) * rcChart.Width / 2.0;
            // A slice edge lying h pixels from the apex encloses area h * h / (2 * ratio), and the
            // square roots below invert this relation.
            double ratio = ((double)height) / ((double)width);
            Face defaultFace = (Face)(983040 | (int)pmb.m_attributesThis.borderEffect);
            if (!pmb.IsFlag(AttributesFlags.Show3D))
            {
                defaultFace |= Face.NoShadows;
            }
            // With gaps between slices, every slice gets Top and Bottom faces; without gaps, only
            // the slice painted last gets them, in the loop.
            if (this.m_nSeparation != 0)
            {
                defaultFace |= Face.Top | Face.Bottom;
            }
            int direction;
            int sign;
            int baseY;
            int startY;
            // Inverted puts the apex (baseY) at the bottom and flips the sign of every vertical
            // offset and of the direction passed to the engine.
            if (this.m_bInverted)
            {
                direction = -height;
                sign = -1;
                baseY = rcChart.Bottom;
                startY = rcChart.Y;
            }
            else
            {
                direction = height;
                sign = 1;
                baseY = rcChart.Y;
                startY = rcChart.Bottom;
            }
            // Starts out one separation beyond each end, so that the first step in either loop
            // order lands exactly on baseY or startY.
            Point3D point3d = new Point3D();
            point3d.x = rcChart.Left;
            point3d.y = startY + (sign * this.m_nSeparation);
            point3d.z = 0;
            Point3D p = new Point3D();
            p.x = rcChart.Right;
            p.y = baseY - (sign * this.m_nSeparation);
            p.z = pmb.m_scaleInfo.m_zMax;
            bool detected = false;
            int center = (rcChart.Right + rcChart.Left) / 2;
            // Slices are walked from last to first whenever Inverted equals "view angle X above
            // 90", and from first to last otherwise.
            if (this.m_bInverted == (pmb.m_engine3D.AngleX > 90))
            {
                pmb.m_pointSign = -1;
                pmb.m_firstPoint = pmb.m_currentPoint = points - 1;
                pmb.m_lastPoint = 0;
            }
            else
            {
                pmb.m_pointSign = 1;
                pmb.m_firstPoint = pmb.m_currentPoint = 0;
                pmb.m_lastPoint = points - 1;
            }
            // In 2D the pyramid is always drawn with 4 faces; only 3D uses the Faces setting.
            int faces = pmb.IsFlag(AttributesFlags.Show3D) ? this.m_faces : 4;
            int size = 0;
            for (int i = 0; i < points; i++)
            {
                pmb.BeginLoop();
                // Zero and hidden values draw nothing, and the loop moves straight to the next
                // point.
                if ((pmb.m_dMarkerValue == 0.0) || DataValues.IsHiddenValue(pmb.m_dMarkerValue))
                {
                    continue;
                }
                // In forward order, size is the distance from the apex to the far edge of the area
                // accumulated so far.
                if (pmb.m_pointSign >= 0)
                {
                    if (this.m_bDistribute)
                    {
                        // In height mode a slice's edge is placed at the running share of the total
                        // height rather than of the area.
                        size = (int)((pmb.m_dAcumMax / pmb.m_dTotalSeries) * height);
                    }
                    else
                    {
                        double acumArea = (pmb.m_dAcumMax * area) / pmb.m_dTotalSeries;
                        // With the numbers above and an accumulated share of 0.25: acumArea =
                        // 2500, size = sqrt(2 * 2500 * 2) = 100, so the first quarter of the area
                        // fills half the height.
                        size = (int)Math.Sqrt(Math.Abs((double)((2.0 * acumArea) * ratio)));
                    }
                    // The new slice begins one gap past the previous slice's far edge; on the
                    // first pass this gives baseY exactly.
                    point3d.y = p.y + (sign * this.m_nSeparation);
                    p.y = baseY + (sign * size);
                }
                else
                {
                    // In reverse order, size is measured from the apex using the share still left
                    // after the accumulated value, so slices move from the wide end toward the
                    // apex.
                    if (this.m_bDistribute)
                    {
                        size = height - ((int)((pmb.m_dAcumMax / pmb.m_dTotalSeries) * height));
                    }
                    else
                    {
                        double restArea = area - ((pmb.m_dAcumMax * area) / pmb.m_dTotalSeries);
                        size = (int)Math.Sqrt(Math.Abs((double)((2.0 * restArea) * ratio)));
                    }
                    // The near edge lies one gap before the previous slice's start; on the first
                    // pass this gives startY, the wide end.
                    p.y = point3d.y - (sign * this.m_nSeparation);
                    point3d.y = baseY + (sign * size);
                }
                // Signed distance from the slice edge p to the wide end of the pyramid; it is
                // negative when the pyramid is inverted.
                int depth;
                if (this.m_bInverted)
                {
                    depth = rcChart.Y - p.y;
                }
                else
                {
                    depth = rcChart.Bottom - p.y;
                }
                Flag3D p_flag = Flag3D.None;
                if (!pmb.IsFlag(AttributesFlags.Show3D) && !this.m_shadow2d)
                {
                    p_flag |= Flag3D.NoShadow;
                }
                if (pmb.IsFlag(AttributesFlags.InternalBorder))
                {
                    p_flag |= Flag3D.InternalBorder;
                }
                pmb.SelectPoint(pmb.m_currentSeries, pmb.m_currentPoint, false);
                pmb.CreateGDIObjects(true);
                Face p_face = defaultFace;
                // The slice painted last is always closed with top and bottom faces.
                if (i == points - 1)
                {
                    p_face |= Face.Top | Face.Bottom;
                }
                if (!this.m_conic)
                {
                    pmb.m_engine3D.Pyramid(pmb.m_gx, point3d, p, pmb.m_brushFill, pmb.m_penBorder, null, p_face, p_flag, direction, depth, faces);
                }
                else
                {
                    pmb.m_engine3D.Cone(pmb.m_gx, point3d, p, pmb.m_brushFill, pmb.m_penBorder, null, p_face, p_flag, direction, depth);
                }
                // The point's share of the series total, e.g. 30 out of 120 gives 0.25.
                double percentage = pmb.m_dMarkerValue / pmb.m_dTotalSeries;
                if (pmb.m_bDetecting)
                {
                    // A detection hit stops the loop at once, so the later points are not visited.
                    if (pmb.DetectCheck())
                    {
                        detected = true;
                        break;
                    }
                }
                else if (pmb.m_attributesThis.pointLabels.visible)
                {
                    this.PaintLabel(pmb, ref pli, width, height, ref point3d, ref p, center, baseY, percentage);
                }
                pmb.EndLoop(0, 1);
            }
            // The early return after a hit skips the point and value-count adjustments below.
            if (detected)
            {
                nSeriesIterated = nPanels = 0;
                return;
            }
            // The value count is cut by points - 1 (by 4 for 5 points), and the current point is
            // left at the point where the walk ended.
            pmb.m_nValues -= points - 1;
            pmb.m_currentPoint = pmb.m_lastPoint;
        }

        /// <summary>
        /// top and bottom are the slice's start and end edges as set in Paint; the label goes at
        /// one of them or at their midpoint.
        /// </summary>
        private void PaintLabel(PaintMarkBase pmb, ref PercLabelInfo pli, int width, int height, ref Point3D top, ref Point3D bottom, int center, int baseY, double percentage)
        {
            Point3D wp = new Point3D();
            StringAlignment alignment = pmb.m_attributesThis.pointLabels.alignment;
            StringAlignment lineAlignment = pmb.m_attributesThis.pointLabels.lineAlignment;
            // In 3D a horizontally centred label is moved to Near, placing it beside the slice
            // instead of across it.
            if (pmb.IsFlag(AttributesFlags.Show3D) && (alignment == StringAlignment.Center))
            {
                alignment = StringAlignment.Near;
            }
            switch (lineAlignment)
            {
                case StringAlignment.Near:
                    wp.y = this.m_bInverted ? bottom.y : top.y;
                    break;
                case StringAlignment.Far:
                    wp.y = this.m_bInverted ? top.y : bottom.y;
                    break;
                default:
                    wp.y = (top.y + bottom.y) / 2;
                    break;
            }
            if (alignment == StringAlignment.Center)
            {
                wp.x = center;
            }
            else
            {
                // Half the pyramid width at the label's height, scaled from its distance to the
                // apex; e.g. distance 100, width 100, height 200 gives 25. The value is negative
                // when inverted.
                int halfWidth = ChartHelpers.MulDiv(wp.y - baseY, width / 2, height);
                bool leftSide;
                // Swapping sides when inverted cancels the negative halfWidth, so Near always ends
                // right of the centre and Far left of it.
                if (this.m_bInverted)
                {
                    leftSide = alignment == StringAlignment.Near;
                }
                else
                {
                    leftSide = alignment == StringAlignment.Far;
                }
                if (leftSide)
                {
                    wp.x = center - halfWidth;
                }
                else
                {
                    wp.x = center + halfWidth;
                }
                // Then the label is pushed half a label height further out, past the slanted edge.
                if (alignment == StringAlignment.Far)
                {
                    wp.x -= pmb.m_cyLabel / 2;
                }
                else
                {
                    wp.x += pmb.m_cyLabel / 2;
                }
            }
            // The label sits halfway through the depth before it is projected to screen
            // coordinates.
            wp.z = pmb.m_scaleInfo.m_zMax / 2;
            Point point = pmb.m_engine3D.Project(ref wp);
            string percentageLabel = pmb.GetPercentageLabel(pli, percentage);
            // The axis-label event may replace the formatted percentage text before it is drawn.
            percentageLabel = pmb.GetAxisLabelFromEvent(pmb.m_axisY, percentageLabel);
            DrawTextStyles none = DrawTextStyles.None;
            if (pmb.m_attributesThis.pointLabels.richText)
            {
                none = DrawTextStyles.RichText;
            }
            DrawText dt = new DrawText(pmb.m_attributesThis.pointLabels.textColor, alignment, lineAlignment, none);
            pmb.PaintPointLabel(dt, percentageLabel, point);
            dt.Dispose();
        }

        private void OnPropertyChanged()
        {
            if (this.m_ambient != null)
            {
                this.m_ambient.Repaint(RepaintFlags.RecalcAll | RepaintFlags.ClearCache);
            }
        }

        public override string ToString()
        {
            return "Pyramid";
        }

        [System.ComponentModel.DefaultValue(4), EldevexDescription("Pyramid.Faces"), NotifyParentProperty(true)]
        public int Faces
        {
            get
            {
                return this.m_faces;
            }
            set
            {
                // Values under 3 are raised to 3, e.g. 2 becomes 3.
                this.m_faces = Math.Max(value, 3);
                this.OnPropertyChanged();
            }
        }


        [DefaultValue(false), NotifyParentProperty(true), EldevexDescription("Pyramid.Shadow2D")]
        public bool Shadow2D
        {
            get
            {
                return this.m_shadow2d;
            }
            set
            {
                this.m_shadow2d = value;
                this.OnPropertyChanged();
            }
        }


        [EldevexDescription("Pyramid.Inverted"), NotifyParentProperty(true), DefaultValue(false)]
        public bool Inverted
        {
            get
            {
                return this.m_bInverted;
            }
            set
            {
                this.m_bInverted = value;
                this.OnPropertyChanged();
            }
        }

        [DefaultValue(false), EldevexDescription("Pyramid.Conic"), NotifyParentProperty(true)]
        public bool Conic
        {
            get
            {
                return this.m_conic;
            }
            set
            {
                this.m_conic = value;
                this.OnPropertyChanged();
            }
        }


        [EldevexDescription("Pyramid.Separation"), DefaultValue(5), NotifyParentProperty(true)]
        public int Separation
        {
            get
            {
                return this.m_nSeparation;
            }
            set
            {
                this.m_nSeparation = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Hidden from the property browser and from IntelliSense, but it is still saved when the
        /// file version is 9 or later.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false), NotifyParentProperty(true), DefaultValue(false)]
        public bool DistributeHeight
        {
            get
            {
                return this.m_bDistribute;
            }
            set
            {
                this.m_bDistribute = value;
                this.OnPropertyChanged();
            }
        }
    }
}
