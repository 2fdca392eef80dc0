/*
 * Represents one data point of a chart series, or a whole series or point column when an index is
 * -1, as a UI object that answers attribute queries, context-menu commands, highlighting and mouse
 * dragging. Attribute reads search point-level, then series-level overrides before falling back to
 * chart defaults; writes go to whichever override already holds the value. Dragging follows a
 * fixed order: SetGalleryTrack stores the hit rectangle, MouseTrack checks it, BeginMouseTrack
 * records the grab offset and suspends label auto-arrange, MouseTracking writes new values into
 * the shared data, and EndMouseTrack hides the tip and restores auto-arrange.
 */
namespace DravoTec.WinForms {
  using System;
  using System.Drawing;
  using System.Drawing.Design;
  using System.Windows.Forms;
  using System.Globalization;
  using System.Resources;
  using System.Runtime.CompilerServices;

internal sealed class SeriesPointUIObject : Internal.Highlight.IHighlightObject, Internal.IUIObjectTrack {

      /// <summary>
      /// Chart and ambient are the same object seen through two interfaces; both are assigned in
      /// the constructor.
      /// </summary>
      private Chart chart; // owner
      private Internal.IAmbient ambient;
    /// <summary>
    /// Attribute override sources in lookup order; null when the chart has neither point nor series
    /// collections.
    /// </summary>
    private PointAttributes[] attributes;
    private int seriesIndex;
    private int pointIndex;
    private HitType hitType;
    private bool addDataTip;
    /// <summary>
    /// Gallery properties, marker size and trackRect are set together by SetGalleryTrack and read
    /// during dragging and invalidation.
    /// </summary>
    private Internal.GalleryProp galleryProp;
    private int markerSize;
    private Rectangle trackRect;
    /// <summary>
    /// Offsets between the pointer's value and the point's stored value at grab time, so the point
    /// keeps its distance from the cursor instead of jumping to it.
    /// </summary>
    private double offsetY;
    private double offsetX;

      public SeriesPointUIObject(Chart which, int nSeries, int nPoint, bool bHighlight, bool bAddDataTip) {
            this.ambient = which;
            this.chart = which;
            SeriesAttributesCollection SC = which.Series;
            PointAttributesCollection PC = which.Points;
            seriesIndex = nSeries;
            pointIndex = nPoint;
            this.hitType = bHighlight ? HitType.Highlights : HitType.ToolTip;
            this.addDataTip = bAddDataTip;
            // Up to three entries are filled, in priority order: the attributes for this series
            // and point, the attributes for this point across all series, then the series
            // attributes. Slots whose index is -1 stay null.
            if (PC != null || SC != null) {
                  int nIndex = 0;
                  this.attributes = new PointAttributes[3];
                  if (PC != null && nPoint != -1) {
                        if (nSeries != -1)
                              this.attributes[nIndex++] = PC.GetAttributes(nSeries, nPoint);
                        this.attributes[nIndex++] = PC.GetAttributes(-1, nPoint);
                  }
                  if (SC != null && nSeries != -1)
                        this.attributes[nIndex++] = SC.GetAttributesAt(nSeries);
            }
      }

      private void Repaint(Internal.RepaintFlags flags) {
            this.chart?.RepaintFor(flags);
      }

      /// <summary>
      /// Returns the first non-null value among the override sources; if none sets the code, the
      /// chart's default for this series and point is used.
      /// </summary>
      public object GetAttribute(Internal.AttributeCode code) {
            object obj = null;
            if (this.attributes != null) {
                  foreach (PointAttributes PA in this.attributes)
                        if (PA != null && (obj = PA.GetAttribute(code, false)) != null)
                              return obj;
            }

            return this.chart.AllSeries.GetDefaultValue(code, this.seriesIndex, this.pointIndex, this);
      }

        /// <summary>
        /// Updates the first override source that already holds the code and repaints. Otherwise a
        /// color goes to the point when the chart uses per-bar colors and to the series if not, and
        /// any other code goes to the series.
        /// </summary>
        private void SetAttribute(Internal.AttributeCode code, object value) {
            if (this.attributes != null) {
                  foreach (var PA in this.attributes)
                        if (PA != null && PA.GetAttribute(code, false) != null) {
                              PA.SetAttribute(code, value);
                              this.Repaint(Internal.RepaintFlags.RepaintAll | Internal.RepaintFlags.AttributesDirty);
                              return;
                        }
            }

            if (code == Internal.AttributeCode.Color) {
                  if (this.chart.AllSeries.HasPerBarColors())
                        this.chart.Points[this.pointIndex].Color = (Color) value;
                  else
                        this.chart.Series[this.seriesIndex].Color = (Color) value;
            } else
                  this.chart.Series[this.seriesIndex].SetAttribute(code, value);
        }

        [SpecialName]
        public int SeriesIndex() {
            return seriesIndex;
        }

      /// <inheritdoc/>
      HitType Internal.IHitTestElement.HitType => this.hitType;

      /// <inheritdoc/>
      object Internal.IHitTestElement.ContextData => new Internal.SeriesPointIndex(this.seriesIndex, this.pointIndex);

      [SpecialName]
        public int PointIndex() {
            return pointIndex;
        }

      /// <inheritdoc/>
      int Internal.IUIObject.GetCommandMenu() {
            // Gallery is enabled only when series gallery changes are allowed, and the PointLabels
            // check mark mirrors the current label visibility.
            this.ambient.GetCommand(CommandId.Gallery).Enabled = this.ambient.ScaleInfo.IsChangeAllowed(AllowChanges.SeriesGallery);
            this.ambient.GetCommand(CommandId.PointLabels).Checked = (bool)this.GetAttribute(Internal.AttributeCode.PointLabels_Visible);
            return 33;
        }

      /// <inheritdoc/>
        void Internal.IUIObject.OnCommandEvent(object sender, CommandsEventArgs args, ref bool handled) {
            CommandId CI = (CommandId) args.nID;
            Color C;
            // Commands this object does not recognise set bContinue in the default branch so that
            // processing can go on elsewhere.
            switch (CI) {
                  case CommandId.BringSeriesToFront: this.chart.Series[this.seriesIndex].BringToFront(); break;
                  case CommandId.SendSeriesToBack: this.chart.Series[this.seriesIndex].SendToBack(); break;
                  case CommandId.Line: this.chart.ChangeGallery(this.seriesIndex, 29481 + args.nID2); break;
                  // The new palette color keeps the alpha of the current color; only its RGB comes
                  // from the palette entry selected by nID2.
                  case CommandId.Color: C = (Color) this.GetAttribute(Internal.AttributeCode.Color); this.SetAttribute(Internal.AttributeCode.Color, Color.FromArgb(C.A, this.ambient.GetPaletteColor(args.nID2))); break;
                  case CommandId.Font: {
                        Font oldFont = (Font) this.GetAttribute(Internal.AttributeCode.PointLabels_Font);
                        Font newFont = ChartHelpers.ChooseFont(oldFont, ref handled);
                        // Compared by reference, so the font is written only when the dialog
                        // returns a different Font object.
                        if (newFont != oldFont)
                              this.SetAttribute(Internal.AttributeCode.PointLabels_Font, newFont);
                        break;
                  }
                  // Toggles label visibility, then refreshes command states with the legend marked
                  // dirty.
                  case CommandId.PointLabels: this.SetAttribute(Internal.AttributeCode.PointLabels_Visible, !(bool) this.GetAttribute(Internal.AttributeCode.PointLabels_Visible)); this.chart.UpdateCommandStates(Internal.RepaintFlags.LegendDirty); break;
                  case CommandId.Options: handled = false; this.ambient.ShowPropertiesDialog(this, 1); break;
                  case CommandId.Gallery:
                        // Only a Select notification changes the gallery; other notifications for
                        // this command do nothing.
                        if (args.nNotify == CommandEventNotify.Select)
                              this.chart.ChangeGallery(this.seriesIndex, args.nID2);
                        break;
                  case CommandId.TextColor: {
                        Color c = (Color)this.GetAttribute(Internal.AttributeCode.PointLabels_TextColor);
                        this.SetAttribute(Internal.AttributeCode.PointLabels_TextColor, Color.FromArgb(c.A, this.ambient.GetPaletteColor(args.nID2)));
                        break;
                  }
                  default:
                        args.bContinue = true;
                        break;
            }
        }

      /// <inheritdoc/>
      object Internal.IUIObject.GetValue(Internal.UIValue value) {
            switch (value) {
                  // Sync state X is the point index and Y is the series index.
                  case Internal.UIValue.SyncStateX: return this.pointIndex;
                  case Internal.UIValue.SyncStateY: return this.seriesIndex;
                  case Internal.UIValue.Color: return (Color)this.GetAttribute(Internal.AttributeCode.Color);
                  case Internal.UIValue.Link: return (Link)this.GetAttribute(Internal.AttributeCode.Link);
                  default: return null;
            }
        }

      /// <inheritdoc/>
      string Internal.IUIObject.GetString(Internal.UIString value) {
            switch (value) {
                  // A title is built only when both indices are non-negative; otherwise the switch
                  // falls through and null is returned.
                  case Internal.UIString.Title: if (this.seriesIndex >= 0 && this.pointIndex >= 0) return this.chart.GetInfoString(this.chart.ToolTipFormat, this.hitType, this.seriesIndex, this.pointIndex, Internal.GetInfoStringFlag.Title); break;
                  case Internal.UIString.SyncState:
                        // Produces "P,series,point" in invariant culture, for example "P,2,5" for
                        // series 2, point 5.
                        return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", 'P', this.seriesIndex, this.pointIndex);
            }

            return null;
        }

      /// <inheritdoc/>
      public void SetGalleryTrack(Rectangle rect, Internal.GalleryProp prop, int marker) {
            this.trackRect = rect;
            this.galleryProp = prop;
            this.markerSize = marker;
        }

      /// <inheritdoc/>
      bool Internal.IUIObject.MouseTrack(int x, int y) {
            Internal.ScaleInfoBase SIB = this.ambient.ScaleInfo;
            // Dragging is possible only when the raw data is the displayed data, drag changes are
            // allowed, the gallery has axes, and the pointer lies inside the rectangle from
            // SetGalleryTrack.
            return SIB.m_dataRaw == SIB.m_data && SIB.IsChangeAllowed(AllowChanges.AllowDrag) && (this.galleryProp & Internal.GalleryProp.Axis) != 0 && this.trackRect.Contains(x, y);
      }
      
      /// <inheritdoc/>
      Internal.UITrackDirection Internal.IUIObjectTrack.BeginMouseTrack(int x, int y) {
          Internal.ScaleInfoBase SIB = this.ambient.ScaleInfo;

          // On a horizontal chart the screen axes are swapped, so x and y are exchanged before
          // mapping pixels to axis values.
          if ( SIB.m_bHorizontal ) {
              ChartHelpers.Swap( ref x, ref y );
          }

          AxisX axisX;
          AxisY axisY;
          this.ambient.GetSeriesAxes( this.seriesIndex, out axisX, out axisY );
          double pointX = axisX.PixelToValue( SIB, x );
          double pointY = axisY.PixelToValue( SIB, y );

          // Example: if the pointer maps to 52 and the stored Y is 50, offsetY becomes 2, and a
          // later pointer value of 60 stores 58. Log axes use no offset.
          if ( axisY.LogBase == 0 )
              this.offsetY = pointY - SIB.m_data.Y[this.seriesIndex, this.pointIndex];
          else
              this.offsetY = 0;

          // offsetX is only recalculated when X data is used; otherwise it keeps its previous
          // value.
          if ( SIB.m_bUseXData ) {
              if ( axisX.LogBase == 0 )
                  this.offsetX = pointX - SIB.m_data.X[this.seriesIndex, this.pointIndex];
              else
                  this.offsetX = 0;
          }

          // Auto-arrange stays off for the whole drag and is turned back on in EndMouseTrack.
          this.chart.AllSeries.PointLabelOrganizer.DisableAutoArrange();

          // With X data the point moves freely; without it, it moves only along the value axis,
          // whose screen direction depends on orientation.
          if ( SIB.m_bUseXData )
              return Internal.UITrackDirection.Movement;

          if ( SIB.m_bHorizontal )
              return Internal.UITrackDirection.Horizontal;
          else
              return Internal.UITrackDirection.Vertical;
      }
      
      /// <inheritdoc/>
      void Internal.IUIObjectTrack.MouseTracking(int x, int y) {
            Internal.ScaleInfoBase SIB = this.ambient.ScaleInfo;
            if (SIB.m_bHorizontal)
                  ChartHelpers.Swap(ref x, ref y);
            AxisX AX;
            AxisY AY;
            this.ambient.GetSeriesAxes(this.seriesIndex, out AX, out AY);
            // Both values subtract the offsets stored by BeginMouseTrack.
            var X = AX.PixelToValue(SIB, x) - this.offsetX;
            double Y = AY.PixelToValue(SIB, y) - this.offsetY;
            CultureInfo ALst = this.ambient.Culture;
            // The candidate value goes to OnDataChangedByUser as text in the ambient culture; if a
            // handler sets Handled, the stored value is kept and read back for the tip.
            var args = new PointLabelEventArgs(Y.ToString(ALst), this.seriesIndex, this.pointIndex, AY);
            this.chart.OnDataChangedByUser(args);
            var flag = false;
            // Suspend and resume bracket both writes so the Y and X changes are applied as one
            // update.
            SIB.m_data.SuspendUpdate();
            if (args.Handled)
                  Y = SIB.m_data.Y[this.seriesIndex, this.pointIndex];
            else
            {
                  SIB.m_data.Y[this.seriesIndex, this.pointIndex] = Y;
                  // The flag records that at least one value was written; without a write there is
                  // no tip update or repaint.
                  flag = true;
            }
            if (SIB.m_bUseXData)
            {
                  args = new PointLabelEventArgs(X.ToString(ALst), this.seriesIndex, this.pointIndex, AX);
                  this.chart.OnDataChangedByUser(args);
                  if (args.Handled)
                        X = SIB.m_data.X[this.seriesIndex, this.pointIndex];
                  else
                  {
                        SIB.m_data.X[this.seriesIndex, this.pointIndex] = X;
                        flag = true;
                  }
            }
            SIB.m_data.ResumeUpdate();
            if (flag)
            {
                  if (SIB.IsStyle(ChartStyles.ToolTips))
                  {
                        if (!SIB.m_bUseXData)
                        {
                              // Without X data the tip shows only Y; with X data it shows "X,Y",
                              // each formatted by its own axis.
                              string msg = AY.GetActiveValueFormat().FormatNumber(Y);
                              this.chart.DrawWindow.UpdateTip(msg);
                        }
                        else
                        {
                              string msg = string.Format(ALst, "{0},{1}", AX.GetActiveValueFormat().FormatNumber(X), AY.GetActiveValueFormat().FormatNumber(Y));
                              this.chart.DrawWindow.UpdateTip(msg);
                        }
                  }

                  // Without X data only this point is invalidated, passing the connected gallery
                  // flag when the point is not the scroll position, and the marker size only when
                  // markers are drawn. With X data the whole chart is repainted with data marked
                  // dirty.
                  if (!SIB.m_bUseXData)
                        ((Internal.IDataAmbient)this.ambient).InvalidatePoint(this.pointIndex, this.galleryProp, (this.galleryProp & Internal.GalleryProp.Connected) != 0 && this.pointIndex != SIB.m_nScrollPos, false, (this.galleryProp & Internal.GalleryProp.Marker) != 0 ? this.markerSize : 0);
                  else
                        this.Repaint(Internal.RepaintFlags.RepaintAll | Internal.RepaintFlags.DataDirty);
            }
      }

      /// <inheritdoc/>
      void Internal.IUIObjectTrack.EndMouseTrack(int x, int y) {
            Internal.ScaleInfoBase SIB = this.ambient.ScaleInfo;
            if (SIB.IsStyle(ChartStyles.ToolTips))
                  this.chart.DrawWindow.HideTip();
            // Clearing the rectangle means MouseTrack fails until SetGalleryTrack supplies a new
            // one.
            this.trackRect = Rectangle.Empty;
            this.chart.AllSeries.PointLabelOrganizer.RestoreAutoArrange();
      }

      /// <inheritdoc/>
      bool Internal.Highlight.IHighlightObject.IsHighlight(Chart sender, object context, Internal.Highlight.HighlightEventArgs e) {
          Internal.SeriesPointIndex spi = (Internal.SeriesPointIndex)context;
          int series = spi.series;
          int point = spi.point;

          // Explicit point attributes, unless the highlight settings ignore them, give a resolver
          // built on those attributes and skip the series and point choice below.
          if ( this.chart.ShouldSerializePoint( ) && !this.chart.Highlight.IgnorePointAttributes ) {
              PointAttributes pointAttr = this.chart.Points.GetAttributes( series, point );

              if ( pointAttr != null ) {
                  e.Resolver = new Internal.Highlight.PointAttributesResolver( this.chart, pointAttr );
              }
          }

          if ( e.Resolver == null ) {
              Pane pane = null;
              Internal.ScaleInfoBase SIB = this.ambient.ScaleInfo;

              // An index set to -1 widens the highlight. One-series galleries, charts with no more
              // series than required, and hits with no series highlight immediately, and only the
              // point is kept.
              if ( ( SIB.m_dwTypeProp & Internal.GalleryProp.OneSeries ) != 0 || SIB.m_seriesCount <= this.chart.AllSeries.RequiredSeries || series < 0 ) {
                  e.Mode = Internal.Highlight.HighlightModes.Immediate;
                  series = -1;
              }
              else if ( SIB.m_paneInfo != null ) {
                  pane = this.chart.Series[series].Pane;

                  // In panes, a pane holding a single series or a chart with per-bar attributes
                  // keeps the point; otherwise the point is dropped so the whole series is
                  // highlighted.
                  if ( SIB.m_paneInfo[pane.Index].seriesCount == 1 ) {
                      series = -1;
                  }
                  else if ( SIB.IsFlag( Internal.AttributesFlags.EachBar ) ) {
                      series = -1;
                  }
                  else {
                      point = -1;
                  }
              }
              else if ( SIB.IsFlag( Internal.AttributesFlags.EachBar ) ) {
                  series = -1;
              }
              else {
                  point = -1;
              }

              // The original hit point is always passed, even when point was set to -1, and the
              // method always reports a highlight.
              e.Resolver = new Internal.Highlight.SeriesPointResolver( this.chart, series, point, pane, this.hitType == HitType.ToolTip, this.addDataTip, spi.point );
          }

          return true;
      }
}
}
