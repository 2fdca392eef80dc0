/*
 * Draws radar and polar charts: series values become radii along spokes spread evenly around a
 * centre, over a background of sectors and value rings. Six on/off options live in one flag word,
 * RadarOptions, which the public properties read and write. Setting an option asks the ambient
 * host to repaint. Paint first shrinks the plot area for X-axis labels, then calls PaintSectors
 * for the background and spokes, then PaintValueAxis for the rings. It then walks each series
 * point by point and hands every segment to PaintSegment. The same pass also does hit-testing when
 * paint.m_bDetecting is set: drawing is skipped and the first hit series and point are recorded.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Galleries
{
   #region Gallery type
   //=========================================================================================
   [DesignerSerializer("DravoTec.Designer.GalleryObjSerializer,DravoTec.Designer, Version=7.0.4721.17387", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
   public sealed class Radar : IGalleryType, IRequiresAmbient, IPersistable
   {
      /// <summary>
      /// Bit set of RadarOptions; every public property below reads and writes one bit of it.
      /// </summary>
      RadarOptions   m_flags;
      /// <summary>
      /// Host set through IRequiresAmbient; stays null until then, and Repaint does nothing while
      /// it is null.
      /// </summary>
      IAmbient       m_ambient;

      public Radar()
      {
         Init();
      }

      /// <summary>
      /// Shared by the constructor and the Reset attribute in GetAttr, so both return all options
      /// to RadarOptions.Default.
      /// </summary>
      void Init()
      {
         m_flags = RadarOptions.Default;
      }

      void IPersistable.Serialize(bool bSave, IPersistBase persist)
      {
         // Older persisted data stores each option as its own named flag, so the word is rebuilt
         // bit by bit instead of in one value.
         if ((persist.Flags & PersFlags.EarlyVersion) != 0) 
         {
            uint v = (uint) m_flags;
            // Each call reads or writes one named bit of v and returns the updated word, so the
            // calls chain in order.
            v = ChartHelpers.SerializeFlag(persist, "ShowLines", v, (uint) RadarOptions.ShowLines, true, true);
            v = ChartHelpers.SerializeFlag(persist, "FillArea", v, (uint) RadarOptions.FillArea, false, true);
            v = ChartHelpers.SerializeFlag(persist, "Circular", v, (uint) RadarOptions.Circular, false, true);
            v = ChartHelpers.SerializeFlag(persist, "Closed", v, (uint) RadarOptions.Closed, true, true);
            v = ChartHelpers.SerializeFlag(persist, "Clockwise", v, (uint) RadarOptions.Clockwise, true, true);
            v = ChartHelpers.SerializeFlag(persist, "Shadows", v, (uint) RadarOptions.Shadows, false, true);
            m_flags = (RadarOptions) v;
            return;
         }
         
         // Newer data persists the whole flag word in one entry, with RadarOptions.Default as its
         // default value.
         m_flags = (RadarOptions) persist.Serialize(null, m_flags, RadarOptions.Default);
      }

      /// <summary>
      /// Empty because options are reset through GetAttr with GalleryAttribute.Reset.
      /// </summary>
      void IGalleryType.Reset()
      {
      }

      int IGalleryType.GetNumSeries(int chartType)
      {
         return 1;
      }

      GalleryProp IGalleryType.GetProperties(int chartType)
      {
         return GalleryProp.NeedPen 
            | GalleryProp.Connected 
            | GalleryProp.Marker 
            | GalleryProp.XY 
            | GalleryProp.No3D 
            | GalleryProp.NoCluster
            | GalleryProp.NoCrossTab;
      }

      /// <summary>
      /// Reset returns null after restoring defaults; Highlight borrows the point attributes of the
      /// Lines gallery; any other attribute yields null.
      /// </summary>
      object IGalleryType.GetAttr(int chartType, GalleryAttribute attr, object value, PaintMarkBase paint)
      {
         switch (attr)
         {
            case GalleryAttribute.Reset:
               Init();
               break;

            case GalleryAttribute.Highlight:
               return Chart.GetPointAttributes(Gallery.Lines, value);
         }

         return null;
      }

      /// <summary>
      /// On success numStart is 1 and numSeries 0; on a hit both are 0 and the current series and
      /// point name the hit.
      /// </summary>
      void IGalleryType.Paint(int chartType, PaintMarkBase paint, out int numStart, out int numSeries)
      {
         numStart = 1;
         numSeries = 0;

         IData data = paint.m_scaleInfo.m_data;
         int points = data.Points;
         Rectangle rcChart = paint.m_rcChart;

         // Insets the plot by one label's width and height on every side so sector labels drawn at
         // the rim stay inside the chart rectangle.
         if (paint.m_axisX.Visible)
         {
            ILabelCollection labels = paint.m_axisX.GetLabels();
            Size sFull;
            if (labels.Count != 0)
            {
               bool multiLine;
               sFull = labels.GetTextExtent(paint.m_gx, paint.m_axisX.Font, false, out multiLine);
            }
            else
            {
               // With no label collection, the point count is formatted and measured as a sample
               // of the numeric labels' size.
               String s = String.Format(paint.m_culture, "{0}", points);
               SizeF sz = paint.m_gx.MeasureString(s, paint.m_axisX.Font);
               sFull = sz.ToSize();
            }
            rcChart.Inflate(-sFull.Width, -sFull.Height);
         }

         int eX, eY, eSX, eSY;
         ChartHelpers.GetCenterAndRadius(ref rcChart, out eX, out eY, out eSX, out eSY, true);
         // Keeps the radii at least 1 so the value factor and the ring radii never come from a
         // zero radius.
         eSX = Math.Max(eSX, 1);
         eSY = Math.Max(eSY, 1);

         bool     inXData    = !((paint.m_flags & PaintMarkFlags.UseXData) == 0);
         // One spoke per point, e.g. 5 points give 72 degrees.
         double   dAngleStep = 360.0 / points;
         double   dAxisStep;

         // With X data the automatic step is 45 degrees (8 sectors); otherwise there is one sector
         // per point.
         if (paint.m_axisX.IsAutoStep)
            dAxisStep = inXData ? 45 : dAngleStep;
         else
            dAxisStep = paint.m_axisX.Step;

         // Negating both steps turns the spokes and the data points counterclockwise together, so
         // the points keep lining up with the spokes.
         if (!Clockwise)
         {
            dAngleStep = -dAngleStep;
            dAxisStep = -dAxisStep;
         }

         int sectors = PaintSectors(paint, eX, eY, eSX, eSY, rcChart, dAxisStep);
         // A false result means minY is at least maxY, so no radius can be scaled and nothing more
         // is painted.
         if (!PaintValueAxis(paint, eX, eY, eSX, eSY, dAxisStep, sectors, Circular))
            return;

         // -90 normalises to 270, the start angle used by PaintSectors, so the first point lies on
         // the first spoke.
         double dAngle = inXData ? 0 : -90;
         bool   detected = false;
         bool   stop = false;
         int    detectSeries = 0;
         int    detectPoint = 0;

         for (int series = paint.m_firstSeries; series <= paint.m_lastSeries; series++)
         {
            paint.m_currentSeries = series;
            paint.SelectSeries(series);
            if (paint.IsFlag(AttributesFlags.HideSeries))
               continue;

            bool   firstHidden = false;
            int    posX = 0, posY = 0;
            int    lastX = 0, lastY = 0;
            int    firstX = 0, firstY = 0;
            double lastValue = 0;
            double minY = paint.m_minY;
            double maxY = paint.m_maxY;
            // Radius per value unit, e.g. minY 0, maxY 100, radius 200 gives 2, so a value of 50
            // lands 100 pixels from the centre.
            double factor = eSX / (maxY - minY);

            for (int i = 0; i < points; i++)
            {
               paint.m_currentPoint = i;
               paint.BeginLoop();
               paint.CreateGDIObjects(true);
               // After a line hit, one more point is processed, and its segment may move the hit
               // onto a marker before the break below.
               stop = detected;
               double dValue = paint.m_dValue;

               // In X-data mode the point's X value is its angle in degrees, negated when
               // counterclockwise.
               if (inXData)
                  dAngle = Clockwise ? paint.m_dXValue : -paint.m_dXValue;

               GeometryHelper.NormalizeAngle(ref dAngle);

               // A hidden value ends the line; the previous point still gets its marker through a
               // marker-only call.
               if (DataValues.IsHiddenValue(dValue))
               {
                  if (i == 0)
                     firstHidden = true;
                  else if (!DataValues.IsHiddenValue(lastValue) &&
                           !PaintSegment(paint, lastX, lastY, posX, posY, series, i, i - 1, true, eX, eY, ref detectSeries, ref detectPoint))
                  {
                     detected = true;
                     if ((paint.m_flags & PaintMarkFlags.InBetween) == 0)
                        stop = true;
                     if (stop)
                        break;
                  }
               }
               else
               {
                  // Out-of-range values leave posX and posY at the previous point's position.
                  if (dValue <= maxY && dValue >= minY)
                  {
                     dValue -= minY;
                     int radius = (int) (dValue * factor);
                     GeometryHelper.PolarToCartesianRounded(dAngle, radius, radius, eX, eY, out posX, out posY);

                     // Each segment runs from the previous point to this one and draws the
                     // previous point's marker, so markerPoint is i - 1.
                     if (i != 0 && !DataValues.IsHiddenValue(lastValue))
                     {
                        if (!PaintSegment(paint, lastX, lastY, posX, posY, series, i, i - 1, false, eX, eY, ref detectSeries, ref detectPoint))
                        {
                           detected = true;
                           if ((paint.m_flags & PaintMarkFlags.InBetween) == 0)
                              stop = true;
                           if (stop)
                              break;
                        }
                     }
                     else if (i == 0)
                     {
                        // Kept so the closing segment can return to the first point.
                        firstX = posX;
                        firstY = posY;
                     }
                  }

                  lastX = posX;
                  lastY = posY;
                  if (stop)
                     break;
               }

               // Stored even when out of range, so the hidden checks for the next point and for
               // closing see this value.
               lastValue = dValue;
               dAngle += dAngleStep;
               paint.EndLoop(0, 0);
            }

            if (stop)
               break;

            // A series ending on a hidden value gets no closing segment.
            if (DataValues.IsHiddenValue(lastValue))
               continue;

            // closing segment
            paint.m_bConnected = false;
            paint.BeginLoop();
            paint.CreateGDIObjects(true);

            // When open, the closing segment has zero length and only draws the last point's
            // marker and label.
            if (!Closed)
            {
               firstX = posX;
               firstY = posY;
            }

            if (!PaintSegment(paint, posX, posY, firstX, firstY, series, paint.m_currentPoint, paint.m_currentPoint, firstHidden, eX, eY, ref detectSeries, ref detectPoint))
            {
               detected = true;
               break;
            }

            paint.EndLoop(0, 0);

            // The first point's marker is redrawn only for a closed, drawn series whose first
            // value is visible.
            if (firstHidden || paint.m_bDetecting || !Closed)
               continue;

            // marker of the first point
            paint.m_currentPoint = 0;
            paint.m_bConnected = false;
            paint.BeginLoop();
            paint.CreateGDIObjects(true);
            // Drawn after the closing line so it sits on top; markerPoint -1 stops PaintSegment
            // from painting its point label again.
            PaintSegment(paint, firstX, firstY, firstX, firstY, series, 0, -1, true, eX, eY, ref detectSeries, ref detectPoint);
            paint.EndLoop(0, 0);
         }

         // Restores the series and point of the recorded hit after the loops have overwritten
         // them.
         if (detected)
         {
            paint.m_currentSeries = detectSeries;
            paint.m_currentPoint = detectPoint;
            numStart = numSeries = 0;
            return;
         }

         paint.m_nValues -= points - 1;
         paint.m_currentPoint = paint.m_lastPoint;
      }

      /// <summary>
      /// Draws the background sectors, spokes and rim labels, and returns the sector count, which
      /// PaintValueAxis uses for its polygon rings.
      /// </summary>
      int PaintSectors (PaintMarkBase paint, int eX, int eY, int eSX, int eSY, Rectangle rcChart, double step)
      {
         Axis axisX = paint.m_axisX;
         bool monochrome = paint.IsStyle (ChartStyles.Monochrome);
         Point[] pts = new Point[3];
         pts[0].X = eX;
         pts[0].Y = eY;
         bool circular = Circular;
         bool shadows = Shadows;
         Color insideColor = paint.InsideColor;
         // Sector count from the step in degrees, e.g. 45 gives 8 and -72 gives 5.
         int count = (int) Math.Abs (360.0 / step);

         int deltaR, deltaG, deltaB;
         // Shading applies only to a visible inside colour in colour mode; each channel steps by a
         // share of its value, e.g. R 200 over 8 sectors gives 22.
         if (shadows && insideColor.A != 0 && !monochrome)
         {
            deltaR = insideColor.R / (count + 1);
            deltaG = insideColor.G / (count + 1);
            deltaB = insideColor.B / (count + 1);
         }
         else
         {
            shadows = false;
            deltaR = deltaG = deltaB = 0;
         }

         Brush brushInside = new SolidBrush (insideColor);
         Pen penAxisX = paint.m_axisX.Line.CreatePen (Color.Empty);
         Pen penAxisY = paint.m_axisY.Line.CreatePen (Color.Empty);

         // Without shading, a circular chart is filled once as a whole ellipse, and the per-sector
         // fills below are skipped.
         if (circular && !paint.m_bDetecting)
         {
            if (!shadows)
               paint.m_gx.FillEllipse (brushInside, rcChart.Left, rcChart.Top, eSX * 2, eSY * 2);
            paint.m_gx.DrawEllipse (penAxisX, rcChart.Left, rcChart.Top, eSX * 2, eSY * 2);
         }

         GridLine gridMajor = axisX.Grids.Major;
         bool gridVisible = gridMajor.Visible;
         Pen penGrid = null;
         if (gridVisible)
            penGrid = paint.CreatePen (gridMajor, ElementColor.Grid);

         ILabelCollection labels = axisX.GetLabels();
         int labelCount = labels.Count;
         Font font = axisX.Font;
         Color textColor = monochrome ? Color.Black : axisX.TextColor;

         // 270 is the first spoke for point data and 0 for X data, matching the start angles in
         // Paint.
         double dAngle = ((paint.m_flags & PaintMarkFlags.UseXData) != 0) ? 0 : 270;
         Color sectorColor = insideColor;
         Brush brush = brushInside;
         paint.m_gx.CurrentObject = null;

         int x, y, nextX, nextY;
         GeometryHelper.PolarToCartesianRounded (dAngle, eSX, eSY, eX, eY, out x, out y);

         // Each pass treats the wedge between the spoke at (x, y) and the next spoke.
         for (int i = 0; i < count; i++)
         {
            bool showLabels = !paint.m_bDetecting && axisX.Visible;
            if (showLabels)
               PaintSectorLabel (paint, count, labels, labelCount, font, textColor, x, y, dAngle, i);

            dAngle += step;
            GeometryHelper.NormalizeAngle (ref dAngle);
            GeometryHelper.PolarToCartesianRounded (dAngle, eSX, eSY, eX, eY, out nextX, out nextY);
            pts[1].X = x;
            pts[1].Y = y;
            pts[2].X = nextX;
            pts[2].Y = nextY;
            // Swapping the outer corners keeps the triangle's vertex order the same in both
            // directions.
            if (Clockwise)
               ChartHelpers.Swap (ref pts[1], ref pts[2]);

            if (!paint.m_bDetecting)
            {
               if (shadows)
                  brush = new SolidBrush (sectorColor);

               // Polygon charts fill each wedge as a triangle from the centre and draw its outer
               // edge; circular charts with shading fill a pie slice instead.
               if (!circular)
               {
                  paint.m_gx.FillPolygon (brush, pts);
                  paint.m_gx.DrawLine (penAxisX, pts[1].X, pts[1].Y, pts[2].X, pts[2].Y);
               }
               else if (shadows)
                  paint.m_gx.FillPie (brush, rcChart, dAngle - step, step);

               if (shadows)
                  brush.Dispose();

               // Spokes appear only when the X axis is visible; the first spoke uses the Y-axis
               // pen because the value labels sit along it.
               if ((i == 0 || gridVisible) && showLabels)
                  paint.m_gx.DrawLine (i == 0 ? penAxisY : penGrid, eX, eY, x, y);
            }

            x = nextX;
            y = nextY;

            // Colours darken for the first half of the sectors and lighten again afterwards, e.g.
            // R 200 steps 178, 156, 134, 112, then 134, 156, 178.
            if (shadows)
            {
               if (i < (count + 1) / 2)
                  sectorColor = ColorHelper.FromArgbClamped (insideColor.A, sectorColor.R - deltaR, sectorColor.G - deltaG, sectorColor.B - deltaB);
               else if (i != count)
                  sectorColor = ColorHelper.FromArgbClamped (insideColor.A, sectorColor.R + deltaR, sectorColor.G + deltaG, sectorColor.B + deltaB);
               else
                  sectorColor = insideColor;
            }
         }

         penAxisX.Dispose();
         penAxisY.Dispose();
         if (penGrid != null)
            penGrid.Dispose();
         brushInside.Dispose();

         return count;
      }

      /// <summary>
      /// Places each rim label on the outer side of its spoke and picks its text from the label
      /// collection, the angle, or the point number.
      /// </summary>
      static void PaintSectorLabel (PaintMarkBase paint, int count, ILabelCollection labels, int labelCount, Font font, Color color, int x, int y, double dAngle, int index)
      {
         StringAlignment alignment = StringAlignment.Near;
         StringAlignment lineAlignment;

         // Text to the left of the vertical axis ends at the point, text to the right starts
         // there, and the top and bottom spokes centre it.
         if (dAngle == 270 || dAngle == 90)
            alignment = StringAlignment.Center;
         else if (dAngle >= 90 && dAngle <= 270)
            alignment = StringAlignment.Far;

         // Labels on the upper half sit above the point and on the lower half below it.
         lineAlignment = (dAngle >= 180) ? StringAlignment.Far : StringAlignment.Near;

         String s;
         // X-data labels show degrees, e.g. index 3 of 8 gives 135°; otherwise an automatic step
         // numbers points from 1.
         if (labelCount != 0)
            s = labels[index];
         else if ((paint.m_flags & PaintMarkFlags.UseXData) != 0)
            s = paint.m_axisX.LabelsFormat.FormatNumber (index * 360.0 / count) + "°";
         else
         {
            ValueFormat formatter = paint.m_axisX.LabelsFormat;
            double value = paint.m_axisX.IsAutoStep ? index + 1 : index * paint.m_axisX.CurrentStep;
            s = formatter.FormatNumber (value);
         }

         // Lets the axis label event replace the text before it is drawn.
         s = paint.GetAxisLabelFromEvent (paint.m_axisX, s);
         using (DrawText dt = new DrawText (color, alignment, lineAlignment))
         {
            dt.DrawString (paint.m_gx, font, s, new Point (x, y));
         }
      }

      /// <summary>
      /// Draws the value rings and their labels along the first spoke; returns false only when the
      /// value range is empty, which stops Paint.
      /// </summary>
      static bool PaintValueAxis (PaintMarkBase paint, int eX, int eY, int eSX, int eSY, double step, int count, bool circular)
      {
         double minY = paint.m_minY;
         double maxY = paint.m_maxY;
         if (minY >= maxY)
            return false;

         Axis axisY = paint.m_axisY;
         AxisStyles axisStyle = axisY.Style;
         // A hidden axis or a hit-test still returns true, so the series are processed.
         if ((axisStyle & AxisStyles.Hide) != 0 || paint.m_bDetecting)
            return true;

         if (axisY.IsAutoStep)
            axisY.CalculateStep (paint.m_scaleInfo, paint.m_gx, eSY, true);

         double axisStep = axisY.CurrentStep;
         bool showText = (axisStyle & AxisStyles.HideText) == 0;
         // The negated test also rejects a NaN step, leaving the axis undrawn.
         if (!(axisStep > 0))
            return true;

         ValueFormat formatter = axisY.LabelsFormat;
         Font font = axisY.Font;
         bool monochrome = paint.IsStyle (ChartStyles.Monochrome);
         ILabelCollection labels = axisY.GetLabels();
         int labelCount = labels.Count;
         Color textColor = monochrome ? Color.Black : axisY.TextColor;

         GridLine gridMajor = axisY.Grids.Major;
         bool gridVisible = gridMajor.Visible;
         Pen penGrid = paint.CreatePen (gridMajor, ElementColor.Grid);
         DrawText dt = new DrawText (textColor, StringAlignment.Near, StringAlignment.Near);
         double factor = eSX / (maxY - minY);
         // Height of the widest expected label, used to centre each ring label on its ring.
         int textHeight = paint.m_gx.MeasureString (formatter.FormatNumber (paint.m_maxY), font).ToSize().Height;
         int lastX = 0;
         int lastY = 0;

         // Rings start one step above minY, e.g. 0 to 100 by 25 gives rings at 25, 50, 75 and 100.
         for (double value = minY + axisStep; value <= maxY; value += axisStep)
         {
            double dAngle = 270;
            int radius = (int) ((value - minY) * factor);

            if (gridVisible && circular)
               paint.m_gx.DrawEllipse (penGrid, eX - radius, eY - radius, radius * 2, radius * 2);

            // count + 1 passes return to the first spoke, so a polygon ring closes.
            for (int i = 0; i <= count; i++)
            {
               int x, y;
               GeometryHelper.PolarToCartesianRounded (dAngle, radius, radius, eX, eY, out x, out y);

               if (i == 0)
               {
                  if (showText)
                  {
                     String s;
                     // Labels are indexed by value over LabelValue, with 0.1 added so rounding
                     // error just below a whole step does not fall to the lower label.
                     if (labelCount == 0)
                        s = formatter.FormatNumber (value);
                     else
                        s = labels[(int) GeometryHelper.FloorTolerant ((value - minY) / axisY.LabelValue + 0.1)];

                     s = paint.GetAxisLabelFromEvent (axisY, s);
                     dt.DrawString (paint.m_gx, font, s, new Point (x + 4, y - textHeight / 2));
                  }

                  // A short tick marks the ring on the first spoke even when grid lines are
                  // hidden.
                  paint.m_gx.DrawLine (penGrid, x - 2, y, x + 2, y);
               }
               else
               {
                  // Circular rings are already drawn as ellipses, so only polygon grids connect
                  // the spokes.
                  if (!gridVisible || circular)
                     break;

                  paint.m_gx.DrawLine (penGrid, lastX, lastY, x, y);
               }

               dAngle += step;
               lastX = x;
               lastY = y;
            }
         }

         dt.Dispose();
         penGrid.Dispose();
         return true;
      }

      /// <summary>
      /// Draws one segment plus the marker at its start; returns false on a hit while detecting,
      /// after storing the hit series and point.
      /// </summary>
      bool PaintSegment (PaintMarkBase paint, int x1, int y1, int x2, int y2, int series, int point, int markerPoint, bool markerOnly,
                         int eX, int eY, ref int detectSeries, ref int detectPoint)
      {
         bool detected = false;
         bool detecting = paint.m_bDetecting;

         // The fill is a triangle from both ends to the centre, giving the area its wedge pieces.
         if (!markerOnly)
         {
            if (FillArea)
            {
               Point[] pts = new Point[3];
               pts[0].X = x1;
               pts[0].Y = y1;
               pts[1].X = x2;
               pts[1].Y = y2;
               pts[2].X = eX;
               pts[2].Y = eY;
               paint.m_gx.FillPolygon (paint.m_brushFill, pts);
            }

            if (ShowLines)
               paint.m_gx.DrawLine (paint.m_penBorder, x1, y1, x2, y2);

            // A line hit sets InBetween and goes on, so a marker hit below can still claim the
            // point.
            if (detecting && paint.DetectCheck())
            {
               detectSeries = series;
               detectPoint = markerPoint;
               paint.m_flags |= PaintMarkFlags.InBetween;
               detected = true;
               paint.ResetDetect();
            }
         }

         // A positive markerStep marks every Nth point from 0, e.g. 3 gives 0, 3, 6; a negative
         // one shifts the start, e.g. -3 gives 1, 4, 7.
         int index = point;
         int markerStep;
         if (paint.m_attributesThis.markerStep >= 0)
            markerStep = Math.Max (paint.m_attributesThis.markerStep, (short) 1);
         else
         {
            markerStep = -paint.m_attributesThis.markerStep;
            index += markerStep - 1;
         }

         // With highlighting on, reselecting the marker's point rebuilds the pens and brushes in
         // its highlight style.
         if (paint.m_attributesThis.markerShape != MarkerShape.None && index % markerStep == 0)
         {
            if ((paint.m_flags & (PaintMarkFlags.HighlightPoint | PaintMarkFlags.HighlightMarker)) != 0 &&
                paint.SelectPoint (paint.m_currentSeries, markerPoint, false))
               paint.CreateGDIObjects (true);

            paint.DrawMarker (x1, y1, 0);

            // A marker hit clears InBetween, so Paint stops at once with the hit on this point.
            if (detecting && paint.DetectCheck())
            {
               paint.m_flags &= ~PaintMarkFlags.InBetween;
               detectSeries = series;
               detectPoint = markerPoint;
               return false;
            }
         }

         // While detecting, no labels are painted and the result only reports whether the line was
         // hit.
         if (detecting)
            return !detected;

         paint.m_gx.CurrentObject = null;
         // The second argument is true when the label belongs to the previous point rather than
         // this one.
         if (paint.m_attributesThis.pointLabels.visible && markerPoint != -1)
            paint.PaintCurrentPointLabel (new Point (x1, y1), markerPoint != point);

         return true;
      }

      #region -- IRequiresAmbient interface stuff --
      void IRequiresAmbient.SetAmbient (IAmbient ambient)
      {
         m_ambient = ambient;
      }
      #endregion

      /// <summary>
      /// Sets or clears one option bit, then asks the host for a repaint, so every property change
      /// shows at once.
      /// </summary>
      void Set (RadarOptions flag, bool set)
      {
         switch (set)
         {
            case true:
               m_flags |= flag;
               break;

            case false:
               m_flags &= ~flag;
               break;
         }
         Repaint();
      }

      /// <summary>
      /// Repaints both the chart and its plot area through the host, if one has been set.
      /// </summary>
      void Repaint()
      {
         if (m_ambient != null)
            m_ambient.Repaint (RepaintFlags.RepaintPaintMark | RepaintFlags.RepaintChart);
      }
      public override string ToString()
      {
         return "Radar / Polar";
      }

      #region -- Properties --
      /// <summary>
      /// Each property maps to one RadarOptions bit; its DefaultValue matches the default flag used
      /// by the early-format serialization.
      /// </summary>
      [EldevexDescription ("Radar.ShowLines")]
      [NotifyParentProperty(true)]
      [DefaultValue(true)]
      public bool ShowLines
      {
         get {return (m_flags & RadarOptions.ShowLines) != 0;}
         set {Set (RadarOptions.ShowLines, value);}
      }

      [NotifyParentProperty(true)]
      [EldevexDescription ("Radar.FillArea")]
      [DefaultValue(false)]
      public bool FillArea
      {
         get {return (m_flags & RadarOptions.FillArea) != 0;}
         set {Set (RadarOptions.FillArea, value);}
      }

      [DefaultValue(false)]
      [NotifyParentProperty(true)]
      public bool Circular
      {
         get {return (m_flags & RadarOptions.Circular) != 0;}
         set {Set (RadarOptions.Circular, value);}
      }

      [NotifyParentProperty(true)]
      [DefaultValue(true)]
      public bool Closed
      {
         get {return (m_flags & RadarOptions.Closed) != 0;}
         set {Set (RadarOptions.Closed, value);}
      }

      [NotifyParentProperty(true)]
      [DefaultValue(false)]
      public bool Shadows
      {
         get {return (m_flags & RadarOptions.Shadows) != 0;}
         set {Set (RadarOptions.Shadows, value);}
      }
      
      [NotifyParentProperty(true)]
      [DefaultValue(true)]
      public bool Clockwise
      {
         get {return (m_flags & RadarOptions.Clockwise) != 0;}
         set {Set (RadarOptions.Clockwise, value);}
      }
      #endregion
   }
   #endregion
}
