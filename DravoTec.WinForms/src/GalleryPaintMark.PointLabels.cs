/*
 * Draws the label for the current chart point and supplies helpers for marker positions and
 * segment clipping. PaintCurrentPointLabel decides whether the point gets a label and builds its
 * text, optionally through a notification event via GetPointLabelFromEvent. It places the label
 * from the offsets, the marker size, the rotation and, for baseline-based galleries, the projected
 * zero baseline, then passes it to PaintPointLabel. PaintPointLabel either queues the label with a
 * point-label organizer or draws its background, border and text itself. The methods share
 * instance state: m_currentPoint is stepped back for a while and then restored, and both DrawText
 * objects are built on first use and reused after that.
 */
namespace DravoTec.WinForms {
    internal sealed partial class GalleryPaintMark : DravoTec.WinForms.Internal.PaintMarkBase {
        /// <summary>
        /// Mask applied to both Outside codes in ClipSegmentToRect to compare the start and end of
        /// a segment.
        /// </summary>
        private const int SideMask = 12;

        public override void PaintCurrentPointLabel(System.Drawing.Point point, bool previous) {
            if (!m_attributesThis.pointLabels.visible) {
                return;
            }
            // The previous point is checked against m_clippedFlagsLast and the current one against
            // m_clippedFlags; any nonzero flag suppresses the label.
            if (previous) {
                if (m_clippedFlagsLast != 0) {
                    return;
                }
            } else {
                if (m_clippedFlags != 0) {
                    return;
                }
            }
            if (m_bDetecting) {
                return;
            }

            // m_currentPoint is shared state that GetInfoString and the event below read. It is
            // stepped back by m_pointSign for the previous point, so each exit after this restores
            // it.
            int savedPoint = m_currentPoint;
            if (previous) {
                m_currentPoint -= m_pointSign;
            }
            double value = m_scaleInfo.m_data.Y[m_currentSeries, m_currentPoint];
            if (DataValues.IsHiddenValue(value)) {
                m_currentPoint = savedPoint;
                return;
            }

            System.Drawing.Point offset = m_labelOffset;
            // The angle is held in tenths of a degree here, and the marker code divides by 10
            // again before converting to radians: 90 becomes 900, then 90 degrees.
            int angle = m_attributesThis.pointLabels.angle * 10;
            DravoTec.WinForms.Internal.DrawTextStyles styles = DravoTec.WinForms.Internal.DrawTextStyles.NoClipping;
            if (m_attributesThis.pointLabels.richText) {
                styles |= DravoTec.WinForms.Internal.DrawTextStyles.RichText;
            }

            DravoTec.WinForms.Internal.DrawText drawText;
            // Values below the origin use a mirrored DrawText and a negated horizontal offset, so
            // the label lands on the other side of the point. Both DrawText objects are created
            // once and cached, so their colour, alignments, styles and angle are fixed at first
            // use.
            if (m_dValue < m_iniValue) {
                if (m_udtLabelsInvert == null) {
                    System.Drawing.StringAlignment alignment = m_labelsAlignment;
                    System.Drawing.StringAlignment lineAlignment = m_labelsLineAlignment;
                    // A vertical chart at angle 0 has m_bHorizontal false and angle == 0 true, so
                    // the line alignment is flipped. A horizontal chart at angle 0 has both true,
                    // so the plain alignment is flipped instead.
                    if (m_scaleInfo.m_bHorizontal != (angle == 0)) {
                        lineAlignment = FlipAlignment(lineAlignment);
                    } else {
                        alignment = FlipAlignment(alignment);
                    }
                    m_udtLabelsInvert = new DravoTec.WinForms.Internal.DrawText(m_attributesThis.pointLabels.textColor, alignment, lineAlignment, styles, angle);
                }
                drawText = m_udtLabelsInvert;
                offset.X = -offset.X;
            } else {
                if (m_udtLabels == null) {
                    m_udtLabels = new DravoTec.WinForms.Internal.DrawText(m_attributesThis.pointLabels.textColor, m_labelsAlignment, m_labelsLineAlignment, styles, angle);
                }
                drawText = m_udtLabels;
            }

            // Marker clearance is applied here only without an organizer; with one,
            // PaintPointLabel passes the clearance to the organizer instead.
            if (m_pointLabelOrganizer == null
                && (m_dwTypeProp & DravoTec.WinForms.Internal.GalleryProp.Marker) != 0
                && m_attributesThis.markerShape != MarkerShape.None) {
                int markerDx, markerDy;
                // The clearance is markerSize + 1, rotated with the text. With size 4 at angle 0
                // it gives dy = -5 and dx = 0. At 900 (90 degrees) it gives dx = -5, and dy
                // truncates to 0.
                if (angle == 0) {
                    markerDx = 0;
                    markerDy = -(m_attributesThis.markerSize + 1);
                } else {
                    double radians = GeometryHelper.ToRadians(angle / 10d);
                    markerDy = (int)(-System.Math.Cos(radians) * (m_attributesThis.markerSize + 1));
                    markerDx = (int)(-System.Math.Sin(radians) * (m_attributesThis.markerSize + 1));
                }
                // Near moves the label by the clearance one way and Far the other way; Center
                // leaves the offset unchanged.
                if (m_labelsLineAlignment == System.Drawing.StringAlignment.Near) {
                    offset.Y -= markerDy;
                    offset.X -= markerDx;
                } else if (m_labelsLineAlignment == System.Drawing.StringAlignment.Far) {
                    offset.Y += markerDy;
                    offset.X += markerDx;
                }
            }

            string text;
            // Without a format string, the Y value is divided by the axis ScaleUnit and formatted
            // with the axis's active format; otherwise the chart builds the text from the format
            // for this series and point.
            if (m_attributesThis.pointLabels.format == null) {
                text = m_axisY.GetActiveValueFormat().FormatNumber(value / m_axisY.ScaleUnit);
            } else {
                text = m_chart.GetInfoString(m_attributesThis.pointLabels.format, HitType.Point, m_currentSeries, m_currentPoint, DravoTec.WinForms.Internal.GetInfoStringFlag.None);
            }
            // A null result means a handler marked the label handled, and then nothing is drawn
            // below.
            text = GetPointLabelFromEvent(m_axisY, text, m_currentSeries, m_currentPoint);
            offset.Offset(m_labelOffsetUser.X, m_labelOffsetUser.Y);

            // For unconnected galleries that use initial values, with fully centered labels, the
            // label moves halfway between the point and the zero baseline. The baseline reuses
            // m_p3DMarker's z and index coordinate, with the value coordinate set to m_xyZero, and
            // is projected. Only the value-direction coordinate is averaged: point.Y 40 and
            // baseline 100 give 70.
            if (!m_bConnected
                && (m_dwTypeProp & DravoTec.WinForms.Internal.GalleryProp.UseIniValues) != 0
                && m_attributesThis.pointLabels.alignment == System.Drawing.StringAlignment.Center
                && m_attributesThis.pointLabels.lineAlignment == System.Drawing.StringAlignment.Center) {
                DravoTec.WinForms.Internal.Point3D center = default(DravoTec.WinForms.Internal.Point3D);
                center.z = m_p3DMarker.z;
                System.Drawing.Point projected;
                if (m_scaleInfo.m_bHorizontal) {
                    center.y = m_p3DMarker.y;
                    center.x = m_xyZero;
                    projected = m_engine3D.Project(ref center);
                    projected.X = (point.X + projected.X) / 2;
                } else {
                    center.x = m_p3DMarker.x;
                    center.y = m_xyZero;
                    projected = m_engine3D.Project(ref center);
                    projected.Y = (point.Y + projected.Y) / 2;
                }
                point.X = projected.X;
                point.Y = projected.Y;
            }

            // Offsets are added after centering, so the user offset still shifts centered labels.
            point.Y += offset.Y;
            point.X += offset.X;
            if (text != null) {
                PaintPointLabel(drawText, text, point);
            }
            // Undoes the step back taken for a previous point.
            m_currentPoint = savedPoint;
        }

        /// <summary>
        /// With m_pointLabelOrganizer set, the label goes to the organizer together with the marker
        /// clearance (markerSize + 1, or 0 without a marker), the font, the background and the
        /// border, and nothing is drawn here.
        /// </summary>
        public override void PaintPointLabel(DravoTec.WinForms.Internal.DrawText drawText, string text, System.Drawing.Point position) {
            if (m_pointLabelOrganizer != null) {
                int markerOffset;
                if ((m_dwTypeProp & DravoTec.WinForms.Internal.GalleryProp.Marker) != 0
                    && m_attributesThis.markerShape != MarkerShape.None) {
                    markerOffset = m_attributesThis.markerSize + 1;
                } else {
                    markerOffset = 0;
                }
                m_pointLabelOrganizer.AddLabel(drawText, text, position, markerOffset, m_labelFont, m_labelBackBrush, m_labelBorderPen);
                return;
            }

            // CurrentObject is cleared while the label is drawn and put back afterwards, so the
            // caller's value survives.
            object currentObject = m_gx.CurrentObject;
            m_gx.CurrentObject = null;
            if (m_labelBackBrush != null || m_labelBorderPen != null) {
                System.Drawing.Rectangle bounds;
                // GetTextBounds returns either a polygon or null, with the rectangle in bounds.
                // The fill is drawn before the border so the border stays on top.
                System.Drawing.Point[] polygon = drawText.GetTextBounds(m_gx, m_labelFont, text, position, out bounds);
                if (polygon != null) {
                    if (m_labelBackBrush != null) {
                        m_gx.FillPolygon(m_labelBackBrush, polygon);
                    }
                    if (m_labelBorderPen != null) {
                        m_gx.DrawPolygon(m_labelBorderPen, polygon);
                    }
                } else {
                    if (m_labelBackBrush != null) {
                        m_gx.FillRectangle(m_labelBackBrush, bounds);
                    }
                    if (m_labelBorderPen != null) {
                        m_gx.DrawRectangle(m_labelBorderPen, bounds);
                    }
                }
            }
            drawText.DrawString(m_gx, m_labelFont, text, position);
            m_gx.CurrentObject = currentObject;
        }

        /// <summary>
        /// Raises the chart's point-label event only for axes with the Notify style. Changed text
        /// replaces the input, but Handled wins and returns null, which PaintCurrentPointLabel
        /// treats as no label.
        /// </summary>
        public override string GetPointLabelFromEvent(Axis axis, string text, int series, int point) {
            if ((axis.Style & AxisStyles.Notify) == 0) {
                return text;
            }
            PointLabelEventArgs args = new PointLabelEventArgs(text, series, point, axis);
            m_chart.OnGetPointLabel(args);
            if (args.TextChanged) {
                text = args.Text;
            }
            if (args.Handled) {
                return null;
            }
            return text;
        }

        /// <summary>
        /// Works like GetPointLabelFromEvent but without a Handled check: it returns the handler's
        /// text if that changed, and otherwise the input.
        /// </summary>
        public override string GetAxisLabelFromEvent(Axis axis, string text) {
            if ((axis.Style & AxisStyles.Notify) == 0) {
                return text;
            }
            AxisLabelEventArgs args = new AxisLabelEventArgs(axis, text);
            m_chart.OnGetAxisLabel(args);
            if (!args.TextChanged) {
                return text;
            }
            return args.Text;
        }

        /// <summary>
        /// Returns the X pixel of a point and passes its X-axis value out through value. With
        /// UseXData the X data is used; otherwise the index is offset from the axis limits.
        /// Centered galleries add 0.5, so min 0 and point 2 give 2.5. On an inverted axis the value
        /// is ValidatedMax + point + 1, less 0.5 when centered, so max 10 and point 2 give 12.5.
        /// </summary>
        public override int GetMarkerPos(int series, int point, out double value) {
            Axis axis = m_axisX;
            if ((m_flags & DravoTec.WinForms.Internal.PaintMarkFlags.UseXData) != 0) {
                value = m_scaleInfo.m_data.X[series, point];
            } else if ((axis.Style & AxisStyles.Inverted) != 0) {
                value = axis.ValidatedMax + point + 1d;
                if ((m_dwTypeProp & DravoTec.WinForms.Internal.GalleryProp.Centered) != 0) {
                    value = value - 0.5;
                }
            } else {
                value = point + axis.ValidatedMin;
                if ((m_dwTypeProp & DravoTec.WinForms.Internal.GalleryProp.Centered) != 0) {
                    value = value + 0.5;
                }
            }
            return axis.ValueToPixel(value);
        }

        /// <summary>
        /// Adds where the segment, taken as (left, top) to (right, bottom), meets the vertical line
        /// at x, interpolating y from x - left over the width. Nothing is added once two points are
        /// stored, for a zero-width segment (which would divide by zero), or when y lies outside
        /// clip.top..clip.bottom. Segment (0,0)-(10,20) at x 5 gives y 10.
        /// </summary>
        private static void AddTopBottomCrossing(ref DravoTec.WinForms.Internal.RECT segment, ref DravoTec.WinForms.Internal.RECT clip, ref System.Drawing.Point[] points, ref int count, int x) {
            if (count >= 2) {
                return;
            }
            if (segment.right == segment.left) {
                return;
            }
            int y = segment.top + ChartHelpers.MulDiv(segment.bottom - segment.top, x - segment.left, segment.right - segment.left);
            if (y < clip.top || y > clip.bottom) {
                return;
            }
            points[count++] = new System.Drawing.Point(x, y);
        }

        /// <summary>
        /// Counterpart for the horizontal line at y: x is interpolated from y - top over the
        /// height. A zero-height segment is skipped, and x must lie within clip.left..clip.right.
        /// </summary>
        private static void AddLeftRightCrossing(ref DravoTec.WinForms.Internal.RECT segment, ref DravoTec.WinForms.Internal.RECT clip, ref System.Drawing.Point[] points, ref int count, int y) {
            if (count >= 2) {
                return;
            }
            if (segment.top == segment.bottom) {
                return;
            }
            int x = segment.left + ChartHelpers.MulDiv(segment.right - segment.left, y - segment.top, segment.bottom - segment.top);
            if (x < clip.left || x > clip.right) {
                return;
            }
            points[count++] = new System.Drawing.Point(x, y);
        }

        /// <summary>
        /// Writes into points the crossings found (at most two), then the segment end, and leaves
        /// the total in count, so points needs room for count + 1 entries. bounds and segment are
        /// ref parameters and stay multiplied by scaleX and scaleY for the caller.
        /// </summary>
        private static void ClipSegmentToRect(ref DravoTec.WinForms.Internal.RECT bounds, ref DravoTec.WinForms.Internal.RECT segment, int scaleX, int scaleY, bool clipHorizontal, bool clipVertical, DravoTec.WinForms.Internal.Outside outsideStart, DravoTec.WinForms.Internal.Outside outsideEnd, ref System.Drawing.Point[] points, ref int count) {
            bounds.left = bounds.left * scaleX;
            bounds.top = bounds.top * scaleY;
            bounds.right = bounds.right * scaleX;
            bounds.bottom = bounds.bottom * scaleY;
            segment.left = segment.left * scaleX;
            segment.top = segment.top * scaleY;
            segment.right = segment.right * scaleX;
            segment.bottom = segment.bottom * scaleY;

            if (clipHorizontal) {
                // These two returns write nothing, not even the end point. The first fires when
                // any horizontal flag is set and both ends share the same SideMask bits. The
                // second fires when both codes are identical and no vertical flag is set.
                DravoTec.WinForms.Internal.Outside outside = outsideStart | outsideEnd;
                if ((outside & DravoTec.WinForms.Internal.Outside.Horizontal) != 0
                    && ((int)outsideStart & SideMask) == ((int)outsideEnd & SideMask)) {
                    return;
                }
                if (outsideStart == outsideEnd && (outside & DravoTec.WinForms.Internal.Outside.Vertical) == 0) {
                    return;
                }

                int segmentTop = System.Math.Min(segment.top, segment.bottom);
                int segmentBottom = System.Math.Max(segment.top, segment.bottom);
                // clip is the overlap of bounds with the segment's bounding box, widened by 1 on
                // the right and bottom so crossings on the far edges still count.
                DravoTec.WinForms.Internal.RECT clip = default(DravoTec.WinForms.Internal.RECT);
                clip.left = System.Math.Max(bounds.left, System.Math.Min(segment.left, segment.right));
                clip.top = System.Math.Max(bounds.top, segmentTop);
                clip.right = System.Math.Min(bounds.right, System.Math.Max(segment.left, segment.right)) + 1;
                clip.bottom = System.Math.Min(bounds.bottom, segmentBottom) + 1;

                if (!clip.IsEmpty()) {
                    if ((outside & DravoTec.WinForms.Internal.Outside.Up) != 0) {
                        AddLeftRightCrossing(ref segment, ref clip, ref points, ref count, bounds.top);
                    }
                    if ((outside & DravoTec.WinForms.Internal.Outside.Down) != 0) {
                        AddLeftRightCrossing(ref segment, ref clip, ref points, ref count, bounds.bottom);
                    }
                }

                // When an end lies outside vertically, left/right crossings are tested against the
                // segment's full height rather than the bounds.
                if (clipVertical) {
                    if ((outside & DravoTec.WinForms.Internal.Outside.Vertical) != 0) {
                        clip.top = segmentTop;
                        clip.bottom = segmentBottom + 1;
                    }
                    if ((outside & DravoTec.WinForms.Internal.Outside.Left) != 0) {
                        AddTopBottomCrossing(ref segment, ref clip, ref points, ref count, bounds.left);
                    }
                    if ((outside & DravoTec.WinForms.Internal.Outside.Right) != 0) {
                        AddTopBottomCrossing(ref segment, ref clip, ref points, ref count, bounds.right);
                    }
                }
            }

            // Puts the crossing nearer the segment start, in X, first.
            if (count == 2
                && System.Math.Abs(points[0].X - segment.left) > System.Math.Abs(points[1].X - segment.left)) {
                ChartHelpers.Swap(ref points[0], ref points[1]);
            }

            // The end point is appended here, giving at most three points.
            points[count].X = segment.right;
            points[count].Y = segment.bottom;
            count = count + 1;

            // Each point is clamped into the scaled bounds and then multiplied by the scale
            // factors again; for a factor of -1 this second multiplication restores the original
            // sign.
            for (int i = 0; i < count; i++) {
                if (points[i].X < bounds.left) {
                    points[i].X = bounds.left;
                } else if (points[i].X > bounds.right) {
                    points[i].X = bounds.right;
                }
                if (points[i].Y < bounds.top) {
                    points[i].Y = bounds.top;
                } else if (points[i].Y > bounds.bottom) {
                    points[i].Y = bounds.bottom;
                }
                points[i].X *= scaleX;
                points[i].Y *= scaleY;
            }
        }

        /// <summary>
        /// Fills x and y of m_p3DMarker from m_xyValue and m_xyIndex, swapped for horizontal
        /// charts, and leaves z untouched. PaintCurrentPointLabel reads this z and the index
        /// coordinate when it centers labels.
        /// </summary>
        public override void GetPointPos() {
            if (m_scaleInfo.m_bHorizontal) {
                m_p3DMarker.x = m_xyValue;
                m_p3DMarker.y = m_xyIndex;
                return;
            }
            m_p3DMarker.x = m_xyIndex;
            m_p3DMarker.y = m_xyValue;
        }
    }
}
