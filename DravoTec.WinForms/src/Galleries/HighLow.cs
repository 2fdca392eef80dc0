/*
 * Paints high-low charts (high-low-close with three or four series, open-high-low-close and
 * candlestick), drawing each point as a group of thin bars and ticks. For each series of a group,
 * GetAttr with DynamicSeries runs first and fixes the group's start, end and first series, whether
 * the group is invalid and m_bLowUp. Paint then reads that shared state, turns the series' value
 * into a pixel and draws from the previous series' pixel kept in m_yPrev. Reset marks the next
 * call as the start of a new chart.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Galleries {
	/// <summary>
	/// HighLow gallery type.
	/// </summary>
	public sealed class HighLow : IGalleryType, IPersistable, IRequiresAmbient
	{
		/// <summary>
		/// True when the next DynamicSeries request must open a new group; set by the constructor,
		/// Reset, an invalid group or reaching the group's end series.
		/// </summary>
		bool m_bFirst;

		/// <summary>
		/// Group bounds in painting order: end is start minus or plus the group size less one,
		/// depending on direction.
		/// </summary>
		int m_startSeries, m_endSeries;

		/// <summary>
		/// Clip state of the previous series' value, which decides whether the opening tick is
		/// drawn.
		/// </summary>
		bool m_bClipped;
		/// <summary>
		/// Pixel y of the previous series' value, so each bar runs from the last value to the
		/// current one.
		/// </summary>
		int m_yPrev;
		/// <summary>
		/// Lowest series index of the group; Paint reads data as offsets from it.
		/// </summary>
		int m_firstSeries;
		/// <summary>
		/// True when the value at offset 2 from the group start is at least the one at offset 1; it
		/// picks which side each tick goes.
		/// </summary>
		bool m_bLowUp;
		/// <summary>
		/// Set when the group does not fit the series; Paint then draws nothing.
		/// </summary>
		bool m_bInvalid;

		bool HiLowClose4Ser;

		/// <summary>
		/// Text given with DesignString; ToString returns it when set.
		/// </summary>
		string cachedFormat;

		/// <summary>
		/// Supplies the string table for InfoString, so SetAmbient must run before that request.
		/// </summary>
		IAmbient m_ambient;

		/// <include file='DravoTec.WinForms_ClassDoc.xml' path='/DOC/DirectivesGallery/Galleries/HighLowClose4Series/*' />
		[
		Browsable( false ),
		DefaultValue( false )
		]
		public bool HighLowClose4Series {
			get {
				return HiLowClose4Ser;
			}
			set {
				HiLowClose4Ser = value;
			}
		}

		/// <summary>
		/// Parameterless constructor.
		/// </summary>
		public HighLow() {
			m_bFirst = true;
		}

		// IPersistable implementation
		#region IPersistable Implementation
		void IPersistable.Serialize( bool saving, IPersistBase persistTo ) {
			// One ref call serves both loading and saving, so saving is not checked.
			persistTo.Serialize( "HiLowClose4Series", ref this.HiLowClose4Ser, false );
		}
		#endregion IPersistable Implementation

		#region IRequiresAmbient implementation

		void IRequiresAmbient.SetAmbient( IAmbient ambient ) {
			this.m_ambient = ambient;
		}

		#endregion

		#region IGalleryType implementation
		void IGalleryType.Reset() {
			// sets flags for beginning to paint of the whole chart
			m_bFirst = true;
		}

		int IGalleryType.GetNumSeries( int numSeries ) {
			return GetNumSeries( numSeries );
		}

		GalleryProp IGalleryType.GetProperties( int numSeries ) {
			return GalleryProp.Horz | GalleryProp.SideBySide | GalleryProp.Cylinder | GalleryProp.Axis | GalleryProp.InfoString;
		}

		object IGalleryType.GetAttr( int numSeries, GalleryAttribute attr, object param, PaintMarkBase pmbt ) {
			switch( attr) {
				case GalleryAttribute.DesignObject: {
													// Passes the four-series choice so sample data uses
													// the same layout as painting.
													return new HighLowDesign( numSeries, HiLowClose4Ser );
												}
				case GalleryAttribute.DynamicSeries: {
													 bool down = pmbt.m_firstSeries > pmbt.m_lastSeries;

													 int inc = GetNumSeries( (int)pmbt.m_attributesThis.gallery );

													 // Opens a group, e.g. going up with size 4 from
													 // series 4 gives start 4, end 7, first 4; going down
													 // from 7 gives end 4, first 4.
													 if( m_bFirst || pmbt.m_bFirst) {
														 m_startSeries = pmbt.m_currentSeries;
														 m_endSeries = ( down) ? m_startSeries - ( inc - 1) : m_startSeries + ( inc - 1);
														 m_bFirst = false;
														 m_firstSeries = System.Math.Min( m_startSeries, m_endSeries);
														 m_bLowUp = true;
														 m_bInvalid = false;
													 } else if( pmbt.m_currentSeries == m_endSeries) {
														 if( pmbt.m_currentPoint == pmbt.m_lastPoint || !pmbt.IsFlag( AttributesFlags.Cluster))
															 m_bFirst = true;
													 }

													 // High-low-close returns before the validity check,
													 // so m_bInvalid keeps the value set at the group
													 // start.
													 if( (Gallery)numSeries == Gallery.HighLowClose)
														 return System.Math.Min( m_firstSeries, pmbt.m_scaleInfo.m_seriesCount - 1);

													 IData data = pmbt.m_scaleInfo.m_data;
													 IDataArray yData = data.Y;

													 // The group must fit the series count; without multi
													 // gallery it must also start at a multiple of its
													 // size, e.g. first 4, size 4, 8 series is valid,
													 // first 2 is not.
													 if( pmbt.IsMulti( MultiFlag.Gallery))
														 m_bInvalid = m_firstSeries + inc > pmbt.m_scaleInfo.m_seriesCount;
													 else
														 m_bInvalid = ( m_firstSeries + inc > pmbt.m_scaleInfo.m_seriesCount) || ( m_firstSeries % inc != 0);

													 if( m_bInvalid)
														 m_bFirst = true;
													 else
														 m_bLowUp = (yData[ 2 + m_firstSeries, pmbt.m_currentPoint] >= yData[ 1 + m_firstSeries, pmbt.m_currentPoint]);

													 int res = m_firstSeries;
													 // Offset 2 going up, or 1 going down, becomes offset
													 // 1 or 2 by m_bLowUp; every other series maps to the
													 // group's first. The result is capped at the last
													 // series.
													 if( pmbt.m_currentSeries == ( down ? m_firstSeries + 1 : m_firstSeries + 2))
														 res = m_bLowUp ? m_firstSeries + 1 : m_firstSeries + 2;

													 return System.Math.Min( res, pmbt.m_scaleInfo.m_seriesCount - 1);
												 }
				case GalleryAttribute.Highlight: {
												 return Chart.GetPointAttributes( Gallery.Bar, param);
											 }
				case GalleryAttribute.DesignString: {
													cachedFormat = param as string;
													return null;
												}
				case GalleryAttribute.InfoString: {
												  string mask;
												  switch( (Gallery)numSeries) {
													  case Gallery.OpenHighLowClose:
													  case Gallery.Candlestick:
														  mask = "Mask.OHLC";
														  break;
													  case Gallery.HighLowClose:
														  mask = HighLowClose4Series ? "Mask.HLC_O" : "Mask.HLC";
														  break;
													  default:
														  mask = "Mask.Default";
														  break;
												  }
												  return m_ambient.GetStringFromTable( mask );
											  }
			}

			return null;
		}

		void IGalleryType.Paint( int gal, PaintMarkBase pmbt, out int side, out int cluster ) {
			// An invalid group paints nothing and keeps the cluster at one series.
			if( m_bInvalid) {
				pmbt.m_nThisCluster = 1;
				side = 1;
				cluster = 0;
				return;
			}

			IData data = pmbt.m_scaleInfo.m_data;
			IDataArray yData = data.Y;

			int p3DZ = 0;
			int sidyWidth = pmbt.m_zWidth;
			int xCluster;

			if( pmbt.m_hidden) {
				xCluster = pmbt.m_xyIndex;
			} else {
				int numSeries = this.GetNumSeries( (int)pmbt.m_attributesThis.gallery);

				bool down = ( pmbt.m_firstSeries > pmbt.m_lastSeries);

				int series = pmbt.m_currentSeries - m_firstSeries;

				bool reversed = pmbt.m_bDetecting ? !down : down;
				int angle = pmbt.m_scaleInfo.m_bHorizontal ? pmbt.m_engine3D.AngleY : pmbt.m_engine3D.AngleX;
				bool rotatedBack = pmbt.m_engine3D.Rotated && angle > 180;

				// When direction and rotation agree the offset is mirrored, e.g. with four series
				// offset 1 becomes 2, and the direction flips.
				if( reversed == rotatedBack) {
					series = numSeries - 1 - series;
					down = !down;
				}

				int index0 = m_firstSeries;
				int index1 = 1 + m_firstSeries;
				int index2 = 2 + m_firstSeries;
				int index3;

				bool isHighLowClose = pmbt.m_attributesThis.gallery == Gallery.HighLowClose;

				// Three-series high-low-close has no fourth value: indices shift down one and
				// offset 2 is treated as 3.
				if( isHighLowClose && !HiLowClose4Ser) {
					index3 = index2;
					index2 = index1;
					if( series == 2)
						series = 3;
				} else {
					index3 = 3 + m_firstSeries;
				}

				// Offsets alternate between thin lines and bars; which ones are lines depends on
				// direction.
				bool isLine;
				if( isHighLowClose)
					isLine = down ? series != 1 : series != 3;
				else
					isLine = down ? ( series & 1) == 0 : series % 2 != 0;

				int sideBySide = pmbt.m_xyWidth / pmbt.m_nSideBySide;

				// Centre x of the group: clustered points use half the slot distance, others also
				// step by this side's share.
				if( pmbt.IsFlag( AttributesFlags.Cluster)) {
					xCluster = pmbt.m_xyIndex + pmbt.m_scaleInfo.m_xSign * ( ( pmbt.m_scaleInfo.m_xyDist + 1) / 2);
				} else {
					xCluster = pmbt.m_xyIndex + pmbt.m_scaleInfo.m_xSign * ( ( pmbt.m_scaleInfo.m_xyDist - pmbt.m_xyWidth + sideBySide + 1) / 2 + sideBySide * pmbt.m_nSide);
				}

				// Apart from candlestick bodies, width and depth shrink to a third and the bar
				// moves one third deeper, centring it.
				if( isLine || pmbt.m_attributesThis.gallery != Gallery.Candlestick) {
					sideBySide /= 3;
					sidyWidth /= 3;
					p3DZ += sidyWidth;
				}

				bool fourSeries = isHighLowClose && HiLowClose4Ser;

				// In four-series high-low-close offset 2 draws nothing and offset 1 reads index 2.
				if( !( fourSeries && series == 2)) {
					if( fourSeries)
						index1 = index2;

					// Each offset takes the max or min of a pair, so the bar reaches the right end
					// whatever the order; any other offset ends the call.
					switch(series) {
						case ((int)OpenHighLowClose.Low):
							pmbt.m_dValue = Math.Max( yData[ index3, pmbt.m_currentPoint], yData[ index0, pmbt.m_currentPoint]);
							break;
						case ((int)OpenHighLowClose.Open): {
															   pmbt.m_dValue = Math.Max( yData[ index1, pmbt.m_currentPoint], yData[ index2, pmbt.m_currentPoint]);
														   }break;
						case ((int)OpenHighLowClose.Close): {
																pmbt.m_dValue = Math.Min( yData[ index2, pmbt.m_currentPoint], yData[ index1, pmbt.m_currentPoint]);
															}break;
						case ((int)OpenHighLowClose.High): {
															   pmbt.m_dValue = Math.Min( yData[ index3, pmbt.m_currentPoint], yData[ index0, pmbt.m_currentPoint]);
														   }break;
						default: {
									 // Do not paint nothing
									 side = 1;
									 cluster = 0;
									 return;
								 }
					}

					bool clipped;
					// Values outside the axis are pinned to its edge and flagged, which suppresses
					// ticks.
					if( pmbt.m_dValue > pmbt.m_maxY) {
						pmbt.m_dValue = pmbt.m_maxY;
						clipped = true;
					} else if( pmbt.m_dValue < pmbt.m_minY) {
						pmbt.m_dValue = pmbt.m_minY;
						clipped = true;
					} else {
						clipped = false;
					}

					int y = pmbt.m_axisY.ValueToPixel( pmbt.m_scaleInfo, pmbt.m_dValue);

					// The start series has no previous y, so it only records its pixel.
					if( pmbt.m_bPaint && pmbt.m_currentSeries != m_startSeries) {
						// Draw
						int xBar = xCluster - pmbt.m_scaleInfo.m_xSign * sideBySide / 2;
						int barsWidth = Math.Max( sideBySide, (int)pmbt.m_attributesThis.markerSize);

						// Open-high-low-close draws a flat tick, left of the bar when m_bLowUp and
						// right otherwise, unless the previous value was clipped.
						if( !m_bClipped && !isLine && pmbt.m_attributesThis.gallery == Gallery.OpenHighLowClose) {
							int yTick = down ? m_yPrev : y;
							Bar.DrawBar( pmbt, m_bLowUp ? xBar - barsWidth : xBar + sideBySide, yTick, barsWidth, yTick, pmbt.m_p3DMarker.z + p3DZ, sidyWidth, Face.Top | Face.Bottom);
						}

						// A line whose ends share a pixel is skipped unless 3D is shown.
						if( !isLine || m_yPrev != y || pmbt.IsFlag( AttributesFlags.Show3D))
							Bar.DrawBar( pmbt, xBar, y, sideBySide, m_yPrev, pmbt.m_p3DMarker.z + p3DZ, sidyWidth, Face.All);

						// A second tick on the opposite side; without borders one end moves by a
						// pixel.
						if( !clipped && !isLine && pmbt.m_attributesThis.gallery != Gallery.Candlestick) {
							int yEnd = down ? ( pmbt.m_bBorders ? y : y + 1) : m_yPrev;
							int yStart = down ? y : ( pmbt.m_bBorders ? m_yPrev : m_yPrev - 1);
							Bar.DrawBar( pmbt, m_bLowUp ? xBar + sideBySide : xBar - barsWidth, yStart, barsWidth, yEnd, pmbt.m_p3DMarker.z + p3DZ, sidyWidth, Face.Top | Face.Bottom);
						}
					}

					m_yPrev = y;
					m_bClipped = clipped;
				}
			}

			int currentSeries = pmbt.m_currentSeries;
			// At the group's clustered end series, painting rewinds to the start series for the
			// next point and reports one cluster step.
			if( pmbt.IsFlag( AttributesFlags.Cluster) && currentSeries == m_endSeries) {
				if( pmbt.m_currentPoint != pmbt.m_lastPoint) {
					pmbt.m_currentSeries = m_startSeries;
					pmbt.m_nThisCluster = pmbt.GetReqSeries( currentSeries);
				}
				side = 0;
				cluster = 1;
				return;
			}

			// Otherwise the marker is placed at the group's x and pushed back by the third-depth
			// offset.
			pmbt.m_xyIndex = xCluster;
			pmbt.GetPointPos();
			pmbt.m_p3DMarker.z = pmbt.m_p3DMarker.z + p3DZ;
			side = 1;
			cluster = 0;
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Three series only for high-low-close without the four-series option; all other galleries
		/// use four.
		/// </summary>
		int GetNumSeries( int numSeries) {
			if( numSeries != (int)Gallery.HighLowClose)
				return 4;
			if( HighLowClose4Series)
				return 4;
			return  3;
		}

		#endregion

		#region Overridden System.Object methods

		public override string ToString() {
			if( cachedFormat != null)
				return cachedFormat;
			return "HighLow";
		}

		#endregion
	}
}
