/*
 * Computes stacked marker values, lays out and paints one pane or a grid of per-series panes,
 * builds percentage labels, and loads per-series and per-pane drawing attributes. PaintLabels
 * drives the painting: for each series it sizes a pane with ComputeGridColumns and LayoutPane,
 * then brackets PaintGallery with ResetEngine3D and RestoreEngine3D. LayoutPane also reloads
 * m_minY and m_maxY, which ComputeMarkerValues clamps against. The running totals m_dAcumMin and
 * m_dAcumMax are shared by ComputeMarkerValues, ResetAccumulators and LoadPaneInfo.
 */
using System;
using System.Drawing;
using System.Text;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	using RECT=DravoTec.WinForms.Internal.RECT;

	internal sealed partial class GalleryPaintMark: PaintMarkBase
	{
		void ComputeMarkerValues()
		{
			// The base value (m_iniValue) is chosen before the accumulators change, so it marks
			// where this point's stacked segment starts; an accumulator still at zero is replaced
			// by m_fZero.
			double yv = m_scaleInfo.m_data.YValues[m_currentSeries, m_currentPoint];

			if( m_scaleInfo.m_data.YFrom.HasData && ((m_dwTypeProp & GalleryProp.UseIniValues) != 0) )
				m_iniValue=m_scaleInfo.m_data.YFrom[m_currentSeries, m_currentPoint];
			else if( yv >= 0 )
			{
				m_iniValue=m_dAcumMax;
				if(m_iniValue==0)
					m_iniValue+=m_fZero;
			}
			else
			{
				m_iniValue=m_dAcumMin;
				if(m_iniValue==0)
					m_iniValue=m_fZero-m_iniValue;
			}

			// Clamping keeps the segment start inside the current Y scale range.
			if(m_iniValue>m_maxY)
				m_iniValue=m_maxY;
			else if(m_iniValue<m_minY)
				m_iniValue=m_minY;

			if((m_flags & PaintMarkFlags.UseXData)!=0)
				m_dXValue=m_scaleInfo.m_data.XValues[m_currentSeries, m_currentPoint];

			// With no accumulation the plotted value is the raw Y value and the accumulators stay
			// untouched.
			if(m_nAccumulate==0)
			{
				m_dValue=yv;
				return;
			}

			// Example: with m_dAcumMax at 3 and yv of 2, m_iniValue is 3 and m_dValue becomes 5,
			// so the segment runs from 3 to 5; negative values stack down from m_dAcumMin instead.
			m_dMarkerValue=DataValues.HiddenToZero(yv);
			if((m_dwTypeProp & GalleryProp.Percentage)!=0)
				m_dMarkerValue=Math.Abs(m_dMarkerValue);
			if((m_nAccumulate & ACCUMFLAG.ReplacePercentage)!=0 && m_dTotalValue!=0)
				m_dMarkerValue/=m_dTotalValue;

			if( m_dMarkerValue < 0 )
			{
				m_dAcumMin+=m_dMarkerValue;
				m_dValue=m_dAcumMin;
				return;
			}
			m_dAcumMax+=m_dMarkerValue;
			m_dValue=m_dAcumMax;
		}

		/// <summary>
		/// defaultEngine3D is non-null only when the engine was swapped here, which is how
		/// RestoreEngine3D knows whether to undo the swap.
		/// </summary>
		void ResetEngine3D()
		{
			defaultEngine3D=null;
			if( m_scaleInfo.m_data.XValues.HasData && ((m_dwTypeProp & GalleryProp.XY) != 0) )
				m_flags|=PaintMarkFlags.UseXData;
			else
				m_flags&=~PaintMarkFlags.UseXData;

			if( ((m_dwTypeProp & GalleryProp.No3D) != 0) && IsFlag(AttributesFlags.Show3D) )
			{
				defaultEngine3D=m_engine3D;
				m_engine3D=Renderer3D.CreateDefault();
				m_attributesThis.flags&=~AttributesFlags.Show3D;
			}
		}

		void RestoreEngine3D()
		{
			if(defaultEngine3D!=null)
			{
				m_attributesThis.flags|=AttributesFlags.Show3D;
				m_engine3D=defaultEngine3D;
			}
		}

		/// <summary>
		/// A grid of panes is used when more than one series is visible and the gallery wants one
		/// series per pane, or is a multi-gallery; otherwise all series share one full-size pane.
		/// </summary>
		public void PaintLabels()
		{
			ILabelCollection sl=null;
			Color color;
			DrawText drawText;
			int nColumns,nVolume=0,tVolume,voff,sc;

			if(m_scaleInfo.m_visibleSeriesCount==0)
				return;

			if(m_chart.HasMultiFlags())
				sl = m_chart.Series;

			if(IsStyle(ChartStyles.Monochrome))
				color=Color.Black;
			else
				color=GetColorOrDefault(ElementColor.MultiSeriesColor,Color.Empty);
				
			drawText=new DrawText(color,StringAlignment.Center,StringAlignment.Center);

			if(m_scaleInfo.m_visibleSeriesCount>1 &&
				(((m_scaleInfo.m_dwTypeProp & GalleryProp.OneSeries)!=0) || IsMulti(MultiFlag.Gallery)))
			{
				nColumns=ComputeGridColumns();
				m_currentSeries=m_scaleInfo.m_firstSeries;

				// Only series that are not hidden take a grid cell (nVolume), and the loop
				// advances by however many series the gallery consumes.
				while(m_currentSeries<=m_scaleInfo.m_lastSeries)
				{
					m_firstSeries=m_lastSeries=m_currentSeries;
					SelectSeries(m_currentSeries);

					if(!IsFlag(AttributesFlags.HideSeries))
					{
						// LayoutPane runs before ResetEngine3D, so its 3D sizing sees the Show3D
						// flag as SelectSeries left it.
						tVolume=LayoutPane(nColumns,nVolume,(int)m_attributesThis.volume);
						ResetEngine3D();
						PaintGallery(out voff,out sc);
						RestoreEngine3D();

						if(sl!=null && sl.Count>0)
						{
							string lb;
							Rectangle rclb;

							lb=sl[m_currentSeries];
							// The series name is centred in the strip above the pane, whose height
							// is the top inset returned by LayoutPane.
							rclb=new Rectangle(m_rcChart.X,m_rcChart.Y-tVolume,m_rcChart.Width,tVolume);
							drawText.DrawString(m_gx,m_labelFont,lb,ref rclb);
						}
						nVolume++;
					}
					m_currentSeries+=m_attributesThis.GetReqSeries();
				}
			}
			else
			{
				m_firstSeries=m_scaleInfo.m_firstSeries;
				m_currentSeries=m_firstSeries;
				m_lastSeries=m_scaleInfo.m_lastSeries;
				LayoutPane(1,-1,100);
				SelectSeries(m_currentSeries);
				ResetEngine3D();
				PaintGallery(out voff,out sc);
				RestoreEngine3D();
			}

			m_gx.CurrentObject=null;
			drawText.Dispose();
		}

		/// <summary>
		/// Example: a 400x200 area with 5 panes gives ratio 2, ceil(sqrt(10)) = 4 columns and 2
		/// rows; 2*3 &gt;= 5 drops it to 3 columns, while 2*2 &lt; 5 stops the loop, so 3 columns
		/// by 2 rows.
		/// </summary>
		int ComputeGridColumns()
		{
			double ratio=(double)m_scaleInfo.m_rcChart.Width/(double)m_scaleInfo.m_rcChart.Height;
			int volumenes=m_scaleInfo.m_visibleSeriesCount-m_scaleInfo.m_nDepth+1;
			int ncol=(int)Math.Ceiling(Math.Sqrt(volumenes*ratio));
			int nfil=(volumenes+ncol-1)/ncol;

			while(nfil*(ncol-1)>=volumenes)
			{
				ncol--;
			}

			return ncol;
		}
		
		/// <summary>
		/// A negative nVolumes selects the whole chart area. Otherwise nVolumes is a row-major cell
		/// index, clamped to the last cell, and volume is the percentage of the cell the pane
		/// fills.
		/// </summary>
		int LayoutPane(int nColVol,int nVolumes,int volume)
		{
			RECT rcControl;
			int rowVolumes=0;
			int tTop=0;

			int columnVolumes=m_scaleInfo.m_visibleSeriesCount-m_scaleInfo.m_nDepth+1;
			if(nVolumes<0)
			{
				rcControl=m_scaleInfo.m_rcControl;
				m_rcChart=(Rectangle)m_scaleInfo.m_rcChart;
			}
			else
			{
				rowVolumes=(columnVolumes+nColVol-1)/nColVol;
				if(nVolumes>=nColVol*rowVolumes)
					nVolumes=nColVol*rowVolumes-1;

				int width=m_scaleInfo.m_rcChart.Width;
				int height=m_scaleInfo.m_rcChart.Height;
				int remainingVol=(nVolumes%nColVol);
				int rowDelta=(nVolumes/nColVol);
				// The cell is shrunk evenly on both sides; for example a width of 600 with 3
				// columns and volume 80 gives 600*20/600 = 20 pixels per side.
				int tLeft=ChartHelpers.MulDiv(width,100-volume,200*nColVol);
				tTop=ChartHelpers.MulDiv(height,100-volume,200*rowVolumes);

				rcControl=new RECT(
					m_scaleInfo.m_rcChart.left+ChartHelpers.MulDiv(width,remainingVol,nColVol),
					m_scaleInfo.m_rcChart.top+ChartHelpers.MulDiv(height,rowDelta,rowVolumes),
					m_scaleInfo.m_rcChart.left+ChartHelpers.MulDiv(width,remainingVol+1,nColVol),
					m_scaleInfo.m_rcChart.top+ChartHelpers.MulDiv(height,rowDelta+1,rowVolumes)
					);
				m_rcChart=(Rectangle)rcControl;
				m_rcChart.Inflate(-tLeft,-tTop);
			}

			m_scaleInfo.m_zDesp=0;
			if(IsFlag(AttributesFlags.Show3D))
			{
				// Depth is m_nDepthVal percent of the pane width and at least one pixel; an
				// unrotated view shrinks it and turns a share of it into the m_zDesp offset.
				m_scaleInfo.m_zMax=ChartHelpers.AtLeastOnePixel(ChartHelpers.MulDiv(m_rcChart.Width,m_nDepthVal,100));
				if(!m_engine3D.Rotated)
				{
					m_scaleInfo.m_zMax=(int)(m_scaleInfo.m_zMax/1.35355);
					m_scaleInfo.m_zDesp=(int)(m_scaleInfo.m_zMax*0.35355);
				}
				RECT rcChart=new RECT(m_rcChart.Left,m_rcChart.Top,m_rcChart.Right,m_rcChart.Bottom);
				m_engine3D.SelectView(ref rcControl,ref rcChart,0,m_scaleInfo.m_zMax);
			}
			else
			{
				m_scaleInfo.m_zMax=0;
			}

			m_axisY.GetScaleRange(out m_minY,out m_maxY,true);
			return tTop;
		}

		/// <summary>
		/// The sample label is measured with value 1 and point -1, which gives the widest
		/// percentage text with no category prefix. When the legend is hidden, the widest category
		/// label is added to the width, because FormatLabelText then prefixes it.
		/// </summary>
		public override void InitPercentageLabel(out PercLabelInfo labelInfo)
		{
			SizeF sfLabel;
			Size szExtra;
			bool hasLabels;

			labelInfo=new PercLabelInfo();

			labelInfo.m_sb=new StringBuilder(128);
			labelInfo.m_sFormat="f"+m_axisY.GetActiveValueFormat().Decimals;

			labelInfo.m_pLabel = m_axisX.GetLabels();
			labelInfo.m_nLabelCount=labelInfo.m_pLabel.Count;

			SetupPointLabels(true);
			if(!m_attributesThis.pointLabels.visible)
				return;

			sfLabel=m_gx.MeasureString(FormatLabelText(labelInfo,1,-1),m_labelFont);
			labelInfo.m_szSizeLabel=sfLabel.ToSize();

			if(LegendVisible)
				return;

			szExtra=Size.Empty;
			if(labelInfo.m_nLabelCount!=0)
				szExtra = labelInfo.m_pLabel.GetTextExtent(m_gx,m_labelFont,false,out hasLabels);
			else if(m_scaleInfo.m_data.XValues.HasData && m_scaleInfo.m_data.XValues.Shared)
				szExtra=m_axisX.MeasureLabelSize(m_gx,m_labelFont,true);

			labelInfo.m_szSizeLabel.Width+=szExtra.Width;
		}

		public override string GetPercentageLabel(PercLabelInfo labelInfo,double value)
		{
			return FormatLabelText(labelInfo,value,m_currentPoint);
		}

		/// <summary>
		/// A custom format string wins and uses m_currentSeries and m_currentPoint, not the point
		/// argument. Otherwise, for value 0.256, one decimal and category North, the result is
		/// "North: 25.6%".
		/// </summary>
		string FormatLabelText(PercLabelInfo labelInfo,double value,int point)
		{
			if(m_attributesThis.pointLabels.format!=null)
				return m_chart.GetInfoString(m_attributesThis.pointLabels.format, HitType.Point, m_currentSeries, m_currentPoint, 0);

			StringBuilder sb=labelInfo.m_sb;
			// The StringBuilder is shared through labelInfo, so it is cleared before each use.
			sb.Length=0;

			if(point>=0 && !LegendVisible)
			{
				if(labelInfo.m_nLabelCount!=0)
					sb.Append(labelInfo.m_pLabel[point]);
				else if(m_scaleInfo.m_data.XValues.HasData && m_scaleInfo.m_data.XValues.Shared)
					sb.Append(m_axisX.GetActiveValueFormat().FormatNumber(m_scaleInfo.m_data.XValues[point]));
			}

			if(m_attributesThis.pointLabels.visible)
			{
				if(sb.Length!=0)
					sb.Append(": ");

				value*=100.0;
				sb.Append(value.ToString(labelInfo.m_sFormat,m_culture));
				sb.Append("%");
			}

			return sb.ToString();
		}

		/// <summary>
		/// Without the PerSeries flag the accumulators keep their totals, so values keep stacking
		/// on top of earlier series.
		/// </summary>
		void ResetAccumulators()
		{
			if((m_nAccumulate & ACCUMFLAG.PerSeries)!=0)
			{
				m_dAcumMin=m_dAcumMax=0;
				m_dTotalSeries=m_scaleInfo.m_data.GetSeriesTotal(m_currentSeries,out m_dTotalSeriesP,out m_dTotalSeriesN);
			}
		}

		void ApplySeriesAttributes(int seriesIndex)
		{
			if(m_chart.HasMultiFlags())
			{
				m_attributesOriginal=m_attribBase.Clone();
				// The cloned attributes are adopted only when the series collection reports that
				// it applied something; the accumulators are reset either way.
				if( m_chart.Series.ApplyAttributesAt(seriesIndex,m_attributesOriginal) )
				{
					m_attributesThis=m_attributesOriginal;
					ApplyGalleryProps(m_attributesThis.typeProp);
				}
			}
			ResetAccumulators();
		}

		void PrepareSeries(int seriesIndex)
		{
			// The old mask is read before m_attributesOriginal is replaced, so seriesMultiMask
			// combines the previous and the new series masks.
			MultiFlag multiMask=m_attributesOriginal.multiMask;
			// Series colors are skipped when EachBar is set, because then colors vary by point.
			bool applyColors=!IsFlag(AttributesFlags.EachBar);

			if(m_chart.HasMultiFlags())
			{
				m_attributesOriginal=m_attribBase.Clone();

				if(applyColors)
				{
					int nDim=seriesIndex;
					if(m_chart.Series.Count>0)
						nDim=m_chart.GetSeriesAttributes(seriesIndex).OriginalPosition;
					ApplySeriesColors(m_attributesOriginal,nDim);
				}

				m_chart.Series.ApplyAttributesAt(seriesIndex,m_attributesOriginal);
				m_attributesOriginal.markerSize=(short)m_scaleInfo.LogicalToPhysical(m_attributesOriginal.markerSize);

				if( (m_attributesOriginal.typeProp & GalleryProp.Stacked)==0)
					m_attributesOriginal.stacked=Stacked.No;
			}
			else
			{
				if( (m_flags & PaintMarkFlags.HighlightSeries)!=0)
					m_attributesOriginal=m_attribBase.Clone();

				if(applyColors)
					ApplySeriesColors(m_attributesOriginal,seriesIndex);
			}

			ApplyMonochromeStyle(m_attributesOriginal);
			m_attributesThis=m_attributesOriginal;
			m_attributesThis.seriesIndex=seriesIndex;

			if( (m_flags & PaintMarkFlags.HighlightSeries)!=0)
				DimOrHighlight(seriesIndex,-2,false);

			ApplyGalleryProps( m_attributesThis.typeProp);
			m_axisX=m_attributesThis.axisX;
			m_axisY=m_attributesThis.axisY;

			seriesMultiMask=multiMask | m_attributesOriginal.multiMask;
			m_currentSeriesAttributes=seriesIndex;
		}

		/// <summary>
		/// The side and cluster counters of the pane being left are saved first, so returning to
		/// that pane later resumes where it stopped.
		/// </summary>
		void LoadPaneInfo(int lastPane)
		{
			if(paneMarks==null)
				return;

			paneMarks[lastPane].nSide=m_nSide;
			paneMarks[lastPane].nCluster=m_nCluster;

			int pane=m_axisY.Pane.Index;
			if(pane==lastPane)
				return;

			// Switching panes restarts stacking; depth and side-by-side counts are at least 1, and
			// the Y pixel range is moved inward by the pane's offsets in the direction of m_ySign.
			m_dAcumMin=m_dAcumMax=0;
			m_nDepth=Math.Max(m_scaleInfo.m_paneInfo[pane].depth,1);
			m_nSideBySide=Math.Max(m_scaleInfo.m_paneInfo[pane].sideBySide,1);
			m_nSide=paneMarks[pane].nSide;
			m_nCluster=paneMarks[pane].nCluster;
			m_minYPix=m_scaleInfo.m_minYPix+m_scaleInfo.m_ySign*paneOffsets[pane].OffsetFromMin;
			m_maxYPix=m_scaleInfo.m_maxYPix-m_scaleInfo.m_ySign*paneOffsets[pane].OffsetFromMax;
			m_rcThisPane=m_scaleInfo.m_paneInfo[pane].bounds;

			SetClipRegion(m_rcThisPane);
		}

		public override void SelectSeriesPointUIObject(int seriesIndex,int pointIndex)
		{
		}

		public override void SelectSeriesPointUIObject(int seriesIndex,int pointIndex,bool inBetween)
		{
			SeriesPointIndex spindex = new SeriesPointIndex(seriesIndex, pointIndex);
			spindex.inBetween = inBetween;
			m_gx.CurrentObject=spindex;
		}

		public override void SelectSeriesUIObject(int seriesIndex)
		{
			object pv=null;

			if(m_chart.HasMultiFlags())
				pv = m_chart.Series.GetAttributesAt(seriesIndex);

			if(pv!=null)
				m_gx.CurrentObject=pv;
		}
		
		public override void SelectPointUIObject(int index)
		{
			object pv=null;
			// The incoming index is mapped through GetPointIndex before the attributes are looked
			// up; if nothing is found, the current object is left unchanged.
			index = m_scaleInfo.m_data.GetPointIndex(index);

			if(m_chart.ShouldSerializePoint())
				pv=m_chart.Points.GetAttributes(-1,index);
			if(pv!=null)
				m_gx.CurrentObject=pv;
		}		
	}
}
