/*
 * Draws a pie or doughnut chart for one series, finds the slice under a screen point, and holds
 * the pie's user settings. Paint and HitTest both begin with CalcChartArea, which shrinks the
 * chart rectangle for point labels, exploded slices and 3D depth, so both work from the same
 * center and radii. Settings are a bit set plus a few integers. Property setters repaint through
 * the ambient that SetAmbient supplies. Serialize reads or writes the same fields under fixed
 * keys, with defaults that match Reset.
 */
namespace DravoTec.WinForms.Galleries {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Runtime.CompilerServices;
	using DravoTec.WinForms.Adornments;
	using DravoTec.WinForms.Internal;
	using GraphicsRegion = SysaVo.WebForms.Internal.GraphicsRegion;



	[DesignerSerializer ("DravoTec.Designer.GalleryObjSerializer,DravoTec.Designer, Version=7.0.4721.17387", "System.ComponentModel.Design.Serialization.CodeDomSerializer")]
	public sealed class Pie : IGalleryType, IGalleryTypeHitTest, IPersistable, IRequiresAmbient
	{
		/// <summary>
		/// Set by SetAmbient. While it is still null, Refresh and the Stacked setter change the
		/// settings but request no repaint.
		/// </summary>
		IAmbient ambient;
		/// <summary>
		/// Set from the DesignString attribute in GetAttr. When it is non-null, ToString returns it
		/// instead of the fixed name.
		/// </summary>
		string description;
		/// <summary>
		/// Percent (0–100) of the chart width and height that point labels may reserve.
		/// CalcChartArea always leaves the remaining percent for the pie itself.
		/// </summary>
		private int maximumLabelMargin;

		/// <summary>
		/// These bit values must stay equal to the masks 1u through 16u used by the early-version
		/// branch of Serialize. Defaults is 0x000D: square, labels inside and leader lines on;
		/// shadows and stacking off.
		/// </summary>
		private enum PieOptions
		{
			Square2 = 0x0001,
			Shadows2 = 0x0002,
			LabelsInside2 = 0x0004,
			ShowLines2 = 0x0008,
			Stacked2 = 0x0010,

			Defaults = Square2 | LabelsInside2 | ShowLines2
		}

		private PieOptions flags;
		private ExplodingMode explodingMode;
		/// <summary>
		/// Percent of the radius that a slice is pushed outward when ExplodingMode selects it and
		/// the point has no separation of its own.
		/// </summary>
		private int sliceSeparation;
		/// <summary>
		/// Percent of each radius removed to form the hole. For example, rx 100 with 50 leaves a
		/// hole of radius 50. The setter clamps it to 0–100.
		/// </summary>
		private int doughnutThickness;
		/// <summary>
		/// Added to the label size when CalcChartArea reserves label room. Paint also converts it
		/// to physical units and uses it as the leader-line gap.
		/// </summary>
		private int labelLineBreak;
		/// <summary>
		/// Degrees where the first slice begins. Paint starts at its negative and adds sweeps;
		/// HitTest starts at it and subtracts sweeps, so the two agree.
		/// </summary>
		private int startAngle;

		[EldevexDescription("Pie.MaximumLabelMargin")]
		[DefaultValue(70)]
        [NotifyParentProperty(true)]
		public int MaximumLabelMargin {
			get {
				return maximumLabelMargin;
			}
			set {
				// Clamped to 0–100. For example, 150 is stored as 100 and -5 as 0.
				maximumLabelMargin = Math.Max(0, Math.Min(value, 100));
			}
		}

		/// <summary>
		/// Starts from the same values that Serialize treats as defaults, so a freshly built pie
		/// persists nothing extra.
		/// </summary>
		public Pie ()
		{
			Reset();
		}

		private void Reset()
		{
			maximumLabelMargin = 70;

			flags = PieOptions.Defaults;
			explodingMode = ExplodingMode.None;
			sliceSeparation = 20;
			doughnutThickness = 50;
			labelLineBreak = 10;
			startAngle = 90;
		}

		void IPersistable.Serialize(bool saving, IPersistBase persist) {
			// In early-version mode each option is a separate named boolean, mapped bit by bit
			// onto the flag set. Otherwise the whole enum is stored under one key.
			if ((persist.Flags & DravoTec.WinForms.Internal.PersFlags.EarlyVersion) != 0) {
				uint options = (uint)flags;
				options = ChartHelpers.SerializeFlag(persist, "Square", options, 1u, true, true);
				options = ChartHelpers.SerializeFlag(persist, "Shadows", options, 2u, false, true);
				options = ChartHelpers.SerializeFlag(persist, "LabelsInside", options, 4u, true, true);
				options = ChartHelpers.SerializeFlag(persist, "ShowLines", options, 8u, true, true);
				options = ChartHelpers.SerializeFlag(persist, "Stacked", options, 16u, false, true);
				flags = (PieOptions)options;
			}
			else {
				flags = (PieOptions)persist.Serialize ("Flags", (Enum)flags, (Enum)PieOptions.Defaults);
			}

			// Each default passed here matches Reset, so the persistence layer can tell which
			// values differ from the defaults.
			persist.Serialize ("MaximumLabelMargin", ref maximumLabelMargin, 70);

			persist.Serialize ("SliceSeparation", ref sliceSeparation, 20);

			explodingMode = (ExplodingMode)persist.Serialize ("ExplodingMode", (Enum)explodingMode, (Enum)ExplodingMode.None);

			persist.Serialize ("DoughnutThickness", ref doughnutThickness, 50);

			persist.Serialize ("LabelLineBreak", ref labelLineBreak, 10);

			persist.Serialize ("StartAngle", ref startAngle, 90);
		}

		#region IGalleryType Members

		void IGalleryType.Reset()
		{
		}

		int IGalleryType.GetNumSeries(int index)
		{
			// A pie always shows a single series.
			return 1;
		}

		GalleryProp IGalleryType.GetProperties(int index) {
			// Stacked decides between CanReverseLegend and GridLayout. This is why the Stacked
			// setter recomputes the global typeProp after it changes.
			return (GalleryProp.CanUseSubGallery | GalleryProp.IsPolar | GalleryProp.CanOverrideLegend | GalleryProp.IsPie) | (Stacked ? GalleryProp.CanReverseLegend : GalleryProp.GridLayout);
		}

		/// <summary>
		/// Only Highlight returns a value. Reset restores the defaults, DesignString stores the
		/// text for ToString, and every other attribute returns null.
		/// </summary>
		object IGalleryType.GetAttr(int index, GalleryAttribute attribute, object param, PaintMarkBase pmb) {
			switch (attribute) {
				case GalleryAttribute.Reset:
					Reset();
					break;

				case GalleryAttribute.Highlight: {
						return Chart.GetPointAttributes (Gallery.Pie, param);
					}

				case GalleryAttribute.NumSeriesPaint:
					break;

				case GalleryAttribute.DesignString:
					description = param as string;
					break;
			}
			return null;
		}

		#region Paint
		/// <summary>
		/// Shrinks rc to make room for exploded slices and 3D depth, then derives the center (cx,
		/// cy) and radii (rx, by) from the final rectangle. Whatever cx and cy held on entry is
		/// overwritten.
		/// </summary>
		private void LoopRect (PaintMarkBase paint, ref Rectangle rc, out int bias, ref int cx, ref int cy, ref int rx, ref int by, out int nSliceSeparation) {
			nSliceSeparation = 0;
			// The separation is the point's own value, or else the pie-wide one when any exploding
			// mode is on.
			if ( ( paint.m_attributesThis.sliceSeparation != 0 ) || paint.IsMulti( MultiFlag.SeparateSlice ) || ( explodingMode != ExplodingMode.None ) ) {
				nSliceSeparation = paint.m_attributesThis.sliceSeparation;
				if ( ( nSliceSeparation == 0 ) && ( explodingMode != ExplodingMode.None ) ) {
					nSliceSeparation = sliceSeparation;
				}

				// With per-slice separations, every point is visited once to find the largest one.
				// The previous point and series are then reset to -1, so the paint loop starts
				// fresh.
				if ( paint.IsMulti( MultiFlag.SeparateSlice ) ) {
					int nPoints = paint.m_scaleInfo.m_data.Points;
					for ( int i = 0; i < nPoints; i++ ) {
						paint.BeginLoop();
						int sep = paint.m_attributesThis.sliceSeparation;
						if ( sep > nSliceSeparation ) {
							nSliceSeparation = sep;
						}
						paint.EndLoop( 0, 1 );
					}
					paint.m_previousPoint = -1;
					paint.m_previousSeries = -1;
				}

				if ( nSliceSeparation != 0 ) {
					int width = rc.Width / 2;
					int height = rc.Height / 2;

					// Shrinks each half-size so that the radius plus the exploded offset still
					// fits. For example, a width of 200 with separation 20 gives 20*100/120 = 16
					// pixels trimmed from each side.
					int ddx = nSliceSeparation * width / (100 + nSliceSeparation);
					int ddy = nSliceSeparation * height / (100 + nSliceSeparation);

					rc.Inflate( - ddx, - ddy );
				}
			}

			bias = 0;

			if( paint.IsFlag( AttributesFlags.Show3D ) ) {
				// Folds the tilt into the range below 90 degrees, using 40 when the view is not
				// rotated. For example, 300 becomes 60 and 120 becomes 60. Both 90 and 270 fold to
				// 90, which is then capped at 85.
				int an = paint.m_engine3D.Rotated ? paint.m_engine3D.AngleX : 40;

				if ( an > 180 ) {
					an = 360 - an;
				}

				if ( an >= 90 ) {
					an = 180 - an;
				}

				if ( an >= 90 ) {
					an = 85;
				}

				// Height shrinks in proportion to the tilt, and bias is the depth band. For
				// example, height 180 at 40 degrees loses 80 pixels, bias is about 26, and the top
				// moves down by half the difference.
				int incv0 = ChartHelpers.MulDiv( rc.Height, an, 90 );
				bias = ChartHelpers.MulDiv( rc.Height / 3, an, 90 );
				rc.Height -= incv0;
				rc.Y += ( incv0 - bias ) / 2;
			}

			rx = rc.Width / 2;
			by = rc.Height / 2;
			cx = ( rc.Left + rc.Right ) / 2;
			cy = ( rc.Top + rc.Bottom ) / 2;
		}

		/// <summary>
		/// Reserves label room first, then squares the rectangle if the Square option is set, then
		/// calls LoopRect for separation and 3D. BorderRect is the untrimmed chart area plus one
		/// pixel in each dimension. splitBorder reports that the label room had to be cut.
		/// </summary>
		private Rectangle CalcChartArea( PaintMarkBase paint, out PercLabelInfo label, out int cx, out int cy, out int rx, out int by, out Rectangle BorderRect, out bool splitBorder, out int bias, out int nSliceSeparation ) {
			Rectangle rc = paint.m_rcChart;
			paint.InitPercentageLabel( out label );

			splitBorder = false;

			BorderRect = rc;
			BorderRect.Width += 1;
			BorderRect.Height += 1;

			if( paint.m_attributesThis.pointLabels.visible ) {
				// Each label band is the measured label size plus labelLineBreak, taken from both
				// sides.
				int hx = label.m_szSizeLabel.Width + labelLineBreak;
				int hy = label.m_szSizeLabel.Height + labelLineBreak;
				int RX = rc.Width * ( 100 - maximumLabelMargin ) / 100;

				// The bands are capped so that the pie keeps (100 - maximumLabelMargin)% of the
				// size. For example, width 400 with margin 70 keeps 120; a band of 160 exceeds
				// this, so it becomes 140 and splitBorder is set.
				if ( rc.Width - hx * 2 < RX ) {
					hx = ( rc.Width - RX ) / 2;
					splitBorder = true;
				}
				rc.Width -= hx * 2;
				rc.X += hx;

				int RY = rc.Height * ( 100 - maximumLabelMargin ) / 100;

				if ( rc.Height - hy * 2 < RY ) {
					hy = ( rc.Height - RY ) / 2;
					splitBorder = true;
				}
				rc.Height -= hy * 2;
				rc.Y += hy;
			}

			ChartHelpers.GetCenterAndRadius( ref rc, out cx, out cy, out rx, out by, ( flags & PieOptions.Square2 ) != 0 );
			LoopRect( paint, ref rc, out bias, ref cx, ref cy, ref rx, ref by, out nSliceSeparation );

			return rc;
		}

		/// <summary>
		/// A non-zero separation on the point itself always wins. Otherwise the exploding mode
		/// applies the pie-wide separation to the first point, the last point (lastPoint is the
		/// point count), or all points, and returns 0 for everything else.
		/// </summary>
		private int GetSliceSeparation( int sepSlice, int currentPoint, int lastPoint) {
			if ( sepSlice != 0 ) {
				return sepSlice;
			}

			switch ( explodingMode ) {
				case ExplodingMode.First:
					if ( currentPoint == 0 ) {
						return sliceSeparation;
					}
					break;

				case ExplodingMode.Last:
					if ( currentPoint == lastPoint - 1 ) {
						return sliceSeparation;
					}
					break;

				case ExplodingMode.All:
					return sliceSeparation;
			}

			return sepSlice;
		}

		/// <summary>
		/// Draws each slice with the 3D engine in angle order, then places its label inside the
		/// slice, beside it, or at the end of a leader line. Point labels use lastRect and the
		/// per-side Y slots to avoid the label drawn just before them. Any clip set for the labels
		/// is restored at the end.
		/// </summary>
		void IGalleryType.Paint( int index, PaintMarkBase pmb, out int numSeries, out int numSeriesPrecedingMe )
		{
			int cx, cy, rx, by, bias, sepSlice;

			Rectangle rc;
			Rectangle BorderRect = Rectangle.Empty;
			Flag3D Flag = Flag3D.None;
			bool BorderOnOuterOnly = false;

			PercLabelInfo Label;
			int leftLabelY = 0, rightLabelY = 0;

			numSeries = 1;
			numSeriesPrecedingMe = 0;

			bool is3D = pmb.IsFlag( AttributesFlags.Show3D );
			bool isSep = ( pmb.m_attributesThis.sliceSeparation != 0 ) || pmb.IsMulti( MultiFlag.SeparateSlice ) || ( explodingMode != ExplodingMode.None );

			rc = CalcChartArea( pmb, out Label, out cx, out cy, out rx, out by, out BorderRect, out BorderOnOuterOnly, out bias, out sepSlice );

			// Nothing is drawn when a radius is zero or the series total is not positive. The
			// total is also the divisor for every slice's share.
			if ( ( rx == 0 ) || ( by == 0 ) || ( pmb.m_dTotalSeries <= 0 ) ) {
				return;
			}

			// With no depth band left after trimming, the slices are drawn flat.
			if ( bias <= 0 ) {
				is3D = false;
			}

			IData pData = pmb.m_scaleInfo.m_data;
			int nPoints = pData.Points;
			int direction = 1;
			// Separated 3D pies always start at -90 degrees and ignore startAngle and rotation.
			double angle = ( isSep && is3D ) ? -90 : -startAngle;
			int firstPoint = 0;

			int angleY = 0;
			if ( !isSep && is3D && pmb.m_engine3D.Rotated ) {
				angleY = pmb.m_engine3D.AngleY;
			}

			// Rotation turns the pie by angleY degrees' worth of data and starts at the slice that
			// crosses the total. For example, total 100, angleY 90, values 30/40/30 and startAngle
			// 90 give accum 25, 55, 95, then 125, so firstPoint is 2 and the angle is -90 + 342 =
			// 252.
			if ( angleY != 0 ) {
				double accum = angleY * pmb.m_dTotalSeries / 360;
				for ( int i = 0; i < nPoints; i++ ) {
					double value = Math.Abs( DataValues.HiddenToZero( pData.Y[pmb.m_currentSeries, i] ) );
					accum += value;
					if ( accum > pmb.m_dTotalSeries ) {
						angle = -startAngle + ( accum - value ) / pmb.m_dTotalSeries * 360;
						firstPoint = i;
						break;
					}
				}
			}

			double firstAngle = angle;

			Rectangle holeRect;
			// The hole shrinks each radius by doughnutThickness percent and is offset together
			// with its slice.
			if ( pmb.m_attributesThis.gallery == Gallery.Doughnut ) {
				holeRect = rc;
				holeRect.Inflate( -( rx * doughnutThickness / 100 ), -( by * doughnutThickness / 100 ) );
				Flag |= Flag3D.PieHole;
			}
			else {
				holeRect = Rectangle.Empty;
			}

			Rectangle lastRect = Rectangle.Empty;
			Rectangle labelRect = Rectangle.Empty;

			GraphicsRegion oldClip = null;
			GraphicsRegion clipRegion = null;
			// When the label room was cut, drawing is clipped to the original chart area so that
			// labels cannot spill past it.
			if ( BorderOnOuterOnly ) {
				clipRegion = pmb.m_gx.CreateRegion( BorderRect );
				oldClip = pmb.m_gx.Clip;
				pmb.m_gx.Clip = clipRegion;
			}

			int point = firstPoint;
			int count = 0;

			// Each point is visited once; point is wrapped because the walk starts at firstPoint
			// and may also run backward.
			while ( count < nPoints ) {
				point %= nPoints;
				pmb.m_currentPoint = point;
				pmb.BeginLoop();

				if ( pmb.m_dAcumMax > pmb.m_dTotalSeries ) {
					pmb.m_dAcumMax -= pmb.m_dTotalSeries;
				}

				double percentage = pmb.m_dMarkerValue / pmb.m_dTotalSeries;

				// Slices with a zero or negative share draw nothing and leave the angle unchanged.
				if ( percentage <= 0 ) {
					pmb.EndLoop( 0, 0 );
				}
				else {
					double sweep = direction * ( percentage * 360 );
					double endAngle = angle + sweep;
					double midAngle = angle + sweep / 2;
					GeometryHelper.NormalizeAngle( ref endAngle );
					GeometryHelper.NormalizeAngle( ref midAngle );

					// A forward slice that would end strictly between 90 and 270 degrees is not
					// drawn. Instead, the walk restarts from firstPoint and firstAngle with
					// direction -1 and negative sweeps. count-- cancels the count++ below, and
					// point += nPoints + direction lands on the point before firstPoint, so the
					// rest are drawn backward.
					if ( ( direction > 0 ) && ( endAngle > 90 ) && ( endAngle < 270 ) ) {
						direction = -1;
						point = firstPoint;
						angle = firstAngle;
						pmb.m_dAcumMax = 0;
						count--;
						pmb.EndLoop( 0, 0 );
					}
					else {
						int dx = GetSliceSeparation( pmb.m_attributesThis.sliceSeparation, point, nPoints );
						pmb.SelectPoint( pmb.m_currentSeries, point, false );
						pmb.CreateGDIObjects( true );

						Rectangle sliceRect = rc;
						Rectangle sliceHole = holeRect;
						int offsetX = 0, offsetY = 0;

						// The explode offset points along midAngle, with the vertical radius
						// scaled by by/rx. For example, separation 20, rx 100 and by 60 give radii
						// of 20 and 12.
						if ( dx != 0 ) {
							int radius = dx * rx / 100;
							GeometryHelper.PolarToCartesianRounded( midAngle, radius, radius * by / rx, 0, 0, out offsetX, out offsetY );
							sliceRect.Offset( offsetX, offsetY );
							sliceHole.Offset( offsetX, offsetY );
						}

						if ( pmb.IsFlag( AttributesFlags.InternalBorder ) || isSep ) {
							Flag |= Flag3D.InternalBorder;
						}
						else {
							Flag &= ~Flag3D.InternalBorder;
						}

						double drawAngle, drawSweep, labelAngle;

						// On an ellipse, the angles are mapped through ResolveAngleToTarget. The
						// sweep is then corrected by 360 so that its sign follows the walk
						// direction, and a full 360 sweep stays whole.
						if ( rx == by ) {
							drawSweep = sweep;
							drawAngle = angle;
							labelAngle = midAngle;
						}
						else {
							drawAngle = GeometryHelper.ResolveAngleToTarget( angle, rx, by );

							if ( sweep != 360 ) {
								drawSweep = GeometryHelper.ResolveAngleToTarget( angle + sweep, rx, by ) - drawAngle;
							}
							else {
								drawSweep = 360;
							}

							if ( ( direction < 0 ) && ( drawSweep > 0 ) ) {
								drawSweep -= 360;
							}

							if ( ( direction > 0 ) && ( drawSweep < 0 ) ) {
								drawSweep += 360;
							}

							labelAngle = GeometryHelper.ResolveAngleToTarget( midAngle, rx, by );
						}

						bool shadows;
						// Shadows apply only to solid and gradient fills.
						switch ( pmb.m_attributesThis.fillMode ) {
							case FillMode.Solid:
							case FillMode.Gradient:
								shadows = ( flags & PieOptions.Shadows2 ) != 0;
								break;

							default:
								shadows = false;
								break;
						}

						pmb.m_engine3D.PieSlice( pmb.m_gx, ref sliceRect,
												drawAngle, drawSweep,
												pmb.m_brushFill, pmb.m_penBorder,
												Flag, bias, ref sliceHole,
												isSep, shadows );

						string szLabel = null;

						#region Point Labels

						// The event handler may replace the percentage text, or return null to
						// suppress the label.
						if ( pmb.m_attributesThis.pointLabels.visible ) {
							szLabel = pmb.GetPercentageLabel( Label, percentage );
							szLabel = pmb.GetPointLabelFromEvent( pmb.m_axisY, szLabel, pmb.m_currentSeries, pmb.m_currentPoint );
						}

						if ( szLabel != null ) {
							StringAlignment bAlignHorz = StringAlignment.Near;
							StringAlignment bAlignVert = StringAlignment.Near;
							int x = 0, y = 0;
							bool showLines = ( flags & PieOptions.ShowLines2 ) != 0;
							Size szLabelSize = pmb.m_gx.MeasureString( szLabel, pmb.m_labelFont ).ToSize();
							Pen pPen = new Pen( pmb.m_attributesThis.pointLabels.textColor );
							bool placed = false;

							// Inside labels are tried only on pies without a hole. Each branch
							// below picks a formula from the quadrants of the start and end
							// angles. Using the tangents of both edges, it finds an offset from
							// the center that fits the label box between the edges. Very wide
							// slices keep the center.
							if ( holeRect.IsEmpty && ( ( flags & PieOptions.LabelsInside2 ) != 0 ) ) {
								double sa = drawAngle;
								double ea = drawAngle + drawSweep;
								GeometryHelper.NormalizeAngle( ref sa );
								GeometryHelper.NormalizeAngle( ref ea );

								if ( sweep < 0 ) {
									ChartHelpers.Swap( ref sa, ref ea );
								}

								double tanStart = Math.Tan( GeometryHelper.ToRadians( sa ) );
								double tanEnd = Math.Tan( GeometryHelper.ToRadians( ea ) );
								double offX, offY;

								if ( Math.Abs( sweep ) > 270 ) {
									offX = offY = 0;
								}
								else if ( ( sa >= 270 ) && ( ea >= 270 ) ) {
									offY = ( szLabelSize.Width * tanStart * tanEnd - szLabelSize.Height * tanStart ) / ( tanStart - tanEnd );
									offX = offY / tanStart;
								}
								else if ( ( sa >= 270 ) && ( ea <= 90 ) ) {
									offX = szLabelSize.Height / ( tanEnd - tanStart );
									offY = offX * tanStart;
								}
								else if ( sa >= 270 ) {
									offX = offY = 0;
								}
								else if ( ( sa <= 90 ) && ( ea <= 90 ) ) {
									offX = ( szLabelSize.Width * tanStart + szLabelSize.Height ) / ( tanEnd - tanStart );
									offY = offX * tanEnd - szLabelSize.Height;
								}
								else if ( ( sa <= 90 ) && ( ea <= 180 ) ) {
									offX = -( szLabelSize.Width * tanStart ) / ( tanStart - tanEnd );
									offY = offX * tanEnd;
								}
								else if ( sa <= 90 ) {
									offX = -szLabelSize.Width;
									offY = 0;
								}
								else if ( ( sa <= 180 ) && ( ea <= 180 ) ) {
									offX = ( szLabelSize.Height - szLabelSize.Width * tanStart ) / ( tanStart - tanEnd );
									offY = offX * tanEnd;
								}
								else if ( ( sa <= 180 ) && ( ea <= 270 ) ) {
									offY = -( szLabelSize.Height * tanEnd ) / ( tanEnd - tanStart );
									offX = offY / tanEnd - szLabelSize.Width;
								}
								else if ( sa <= 180 ) {
									offX = -szLabelSize.Width;
									offY = -szLabelSize.Height;
								}
								else if ( ea <= 180 ) {
									offX = 0;
									offY = -szLabelSize.Height;
								}
								else {
									offY = -( ( szLabelSize.Width * tanStart + szLabelSize.Height ) * tanEnd ) / ( tanEnd - tanStart );
									offX = ( offY + szLabelSize.Height ) / tanStart;
								}

								// The inside box moves with the exploded slice.
								labelRect.X = (int)offX + cx + offsetX;
								labelRect.Y = (int)offY + cy + offsetY;
								labelRect.Size = szLabelSize;

								// If TryResolveOverlap fails, placed stays false and the label
								// uses the outside placement below.
								if ( GeometryHelper.TryResolveOverlap( ref labelRect, ref sliceRect, GeometryHelper.ToRadians( labelAngle ) ) ) {
									x = labelRect.X;
									y = labelRect.Y;
									placed = true;
								}
							}

							if ( !placed ) {
								if ( !showLines ) {
									GeometryHelper.PolarToCartesianRounded( midAngle, rx, by, cx + offsetX, cy + offsetY, out x, out y );
									labelRect.Size = szLabelSize;

									// The anchor is the rim point at midAngle. Between 90 and 270
									// degrees the text is right-aligned to the anchor, and above
									// 180 it is bottom-aligned.
									if ( ( midAngle > 90 ) && ( midAngle < 270 ) ) {
										bAlignHorz = StringAlignment.Far;
										labelRect.X = x - szLabelSize.Width;
									}
									else {
										bAlignHorz = StringAlignment.Near;
										labelRect.X = x;
									}

									if ( midAngle > 180 ) {
										bAlignVert = StringAlignment.Far;
										labelRect.Y = y - szLabelSize.Height;
									}
									else {
										bAlignVert = StringAlignment.Near;
										labelRect.Y = y;
									}

									// In 3D, labels anchored on the side where midAngle is under
									// 180 move down past the depth band.
									if ( is3D && ( midAngle < 180 ) ) {
										labelRect.Y += bias + 1;
										y += bias + 1;
									}

									// Only the previous label is checked. An overlap pushes this
									// label clear in the direction of its quadrant. For example,
									// at midAngle 100 with lastRect.Bottom 50 and Top 40, the
									// label moves down by 11.
									if ( !Rectangle.Intersect( lastRect, labelRect ).IsEmpty ) {
										int shift;

										if ( ( midAngle >= 45 ) && ( midAngle < 135 ) ) {
											shift = Math.Abs( lastRect.Bottom - labelRect.Top ) + 1;
											y += shift;
											labelRect.Y += shift;
										}
										else if ( ( midAngle >= 135 ) && ( midAngle < 225 ) ) {
											shift = Math.Abs( lastRect.Left - labelRect.Right ) + 1;
											x -= shift;
											labelRect.X -= shift;
										}
										else if ( ( midAngle >= 225 ) && ( midAngle < 315 ) ) {
											shift = Math.Abs( lastRect.Top - labelRect.Bottom ) + 1;
											y -= shift;
											labelRect.Y -= shift;
										}
										else {
											shift = Math.Abs( lastRect.Right - labelRect.Left ) + 1;
											x += shift;
											labelRect.X += shift;
										}
									}

									lastRect = labelRect;
								}
								else {
									// gapY scales the gap to the vertical radius. For example, rx
									// 100, by 60 and gap 10 give 6.
									int gap = pmb.m_scaleInfo.LogicalToPhysical( labelLineBreak );
									int gapY = by * gap / rx;
									int dirY = ( midAngle > 180 ) ? 1 : -1;
									bool leftSide = ( midAngle > 90 ) && ( midAngle < 270 );
									int edge;

									bAlignVert = StringAlignment.Center;

									// The text sits outside the trimmed rectangle, beyond the gap
									// plus the largest slice separation. Its Y is the next free
									// slot on that side, which starts at 0.
									if ( leftSide ) {
										bAlignHorz = StringAlignment.Far;
										x = rc.Left - gap - sepSlice;
										y = leftLabelY;
										edge = rc.Left;
									}
									else {
										bAlignHorz = StringAlignment.Near;
										x = rc.Right + gap + sepSlice;
										y = rightLabelY;
										edge = rc.Right;
									}

									int x1, y1, x2, y2;
									GeometryHelper.PolarToCartesianRounded( midAngle, rx - gap, by - gapY, cx + offsetX, cy + offsetY, out x1, out y1 );
									GeometryHelper.PolarToCartesianRounded( midAngle, rx + gap, by + gapY, cx + offsetX, cy + offsetY, out x2, out y2 );

									// If the leader's outer end lies above the side's next free
									// slot, the label is moved down to the slot and the leader
									// bends to reach it. Otherwise the label sits at y2.
									if ( y2 < y ) {
										int elbowX, elbowY;
										GeometryHelper.PolarToCartesianRounded( midAngle, rx + 2, by + 2, cx, cy, out elbowX, out elbowY );

										// The elbow sits just outside the unexploded rim. It is
										// used only when the slot lies past the elbow in the
										// slice's vertical direction.
										if ( dirY * y >= dirY * elbowY ) {
											pmb.m_gx.DrawLine( pPen, x1, y1, elbowX, elbowY );

											// A small drop, at most a third of the label height,
											// gets a straight horizontal line. A larger one runs
											// to the rectangle edge first and then angles to the
											// label.
											if ( y - elbowY <= szLabelSize.Height / 3 ) {
												pmb.m_gx.DrawLine( pPen, elbowX, elbowY, x, elbowY );
											}
											else {
												pmb.m_gx.DrawLine( pPen, elbowX, elbowY, edge, elbowY );
												pmb.m_gx.DrawLine( pPen, edge, elbowY, x, y );
											}
										}
										else {
											int lineX, lineY;

											// Finds where the ray from the center through (x2, y2)
											// reaches row y. When y2 equals cy, that form would
											// divide by zero, so column x is used instead.
											if ( y2 == cy ) {
												lineY = ( x - cx ) * ( y2 - cy ) / ( x2 - cx ) + cy;
												lineX = x;
											}
											else {
												lineX = ( y - cy ) * ( x2 - cx ) / ( y2 - cy ) + cx;
												lineY = y;
											}

											// The crossing is clamped to the rectangle edge,
											// keeping the bend outside the pie.
											if ( leftSide ? ( lineX < edge ) : ( lineX > edge ) ) {
												lineX = edge;
												lineY = ( lineX - cx ) * ( y2 - cy ) / ( x2 - cx ) + cy;
											}

											pmb.m_gx.DrawLine( pPen, x1, y1, lineX, lineY );
											pmb.m_gx.DrawLine( pPen, lineX, lineY, x, y );
										}
									}
									else {
										y = y2;
										pmb.m_gx.DrawLine( pPen, x1, y1, x2, y2 );
										pmb.m_gx.DrawLine( pPen, x2, y2, x, y );
									}

									// The slot moves below this label, so later labels on the same
									// side stack under it.
									if ( leftSide ) {
										leftLabelY = y + szLabelSize.Height;
									}
									else {
										rightLabelY = y + szLabelSize.Height;
									}
								}
							}

							pPen.Dispose();

							DrawTextStyles text = DrawTextStyles.None;

							if ( pmb.m_attributesThis.pointLabels.richText ) {
								text = DrawTextStyles.RichText;
							}

							DrawText ExtLabel = new DrawText( pmb.m_attributesThis.pointLabels.textColor, bAlignHorz, bAlignVert, text );
							pmb.PaintPointLabel( ExtLabel, szLabel, new Point( x, y ) );
							ExtLabel.Dispose();
						}
						#endregion

						angle += sweep;
						pmb.EndLoop( 0, 0 );
					}
				}

				count++;
				point += nPoints + direction;
			}

			if ( clipRegion != null ) {
				pmb.m_gx.Clip = oldClip;
				clipRegion.Dispose();
			}

			pmb.m_nValues -= nPoints - 1;
			pmb.m_currentPoint = pmb.m_lastPoint;
		}
		#endregion Paint

		/// <summary>
		/// Returns true and sets the current point when (X, Y) falls inside a slice's ring. The
		/// slice is found by angle first; only that one slice then gets the radial test.
		/// </summary>
		bool IGalleryTypeHitTest.HitTest( int index, PaintMarkBase pmb, int X, int Y, out IUIObject io )
		{
			double ang_test;
			IData ppData;
			int ix, cx, cy, rx, by;
			bool BorderOnOuterOnly;
			Rectangle BorderRect;
			PercLabelInfo Label;

			int bias;
			int nSliceSeparation;

			io = null;
			if ( pmb.m_dTotalSeries == 0 ) {
				return false;
			}

			bool is3D = pmb.IsFlag( DravoTec.WinForms.Internal.AttributesFlags.Show3D );

			CalcChartArea( pmb, out Label, out cx, out cy, out rx, out by, out BorderRect, out BorderOnOuterOnly, out bias, out nSliceSeparation );

			if ( ( rx == 0 ) || ( by == 0 ) ) {
				return false;
			}

			bool isSep = ( pmb.m_attributesThis.sliceSeparation != 0 ) || pmb.IsMulti( MultiFlag.SeparateSlice ) || ( explodingMode != ExplodingMode.None );

			// RY flips screen Y so that angles grow counterclockwise. The angle uses the vector
			// divided by each radius, so an ellipse maps like a circle, while rr stays the raw
			// pixel distance.
			int RY = cy - Y;
			int RX = X - cx;
			int rr = (int)Math.Sqrt( (double)( RX * RX ) + (double)( RY * RY ) );
			double ang = GeometryHelper.AngleFromVector( (double)RX / (double)rx, (double)RY / (double)by );
			GeometryHelper.NormalizeAngle( ref ang );

			ppData = pmb.m_scaleInfo.m_data;

			int angleY = 0;
			if ( !isSep && is3D && pmb.m_engine3D.Rotated ) {
				angleY = pmb.m_engine3D.AngleY;
			}

			// Matches the rotation Paint applies.
			ang_test = startAngle - angleY;
			GeometryHelper.NormalizeAngle( ref ang_test );

			ix = 0;

			// Past the start angle, the walk wraps: sweeps are subtracted until the angle goes
			// negative, the walk steps back one slice, and 360 is added. For example, start 90,
			// sweeps 36/72/252 and ang 120 give 414, then 342, then 90, which is below 120, so
			// slice 2 is hit.
			if ( ang > ang_test ) {
				while ( ang_test >= 0 ) {
					ang_test -= Math.Abs( DataValues.HiddenToZero( ppData.Y[pmb.m_currentSeries, ix] ) / pmb.m_dTotalSeries * 360 );
					ix++;
				}

				ix--;
				ang_test += Math.Abs( DataValues.HiddenToZero( ppData.Y[pmb.m_currentSeries, ix] ) / pmb.m_dTotalSeries * 360 );
				ang_test += 360;
			}

			for ( ; ix < ppData.Points; ix++ ) {
				double value = DataValues.HiddenToZero( ppData.Y[pmb.m_currentSeries, ix] );
				ang_test -= Math.Abs( value / pmb.m_dTotalSeries * 360 );

				// The first slice whose trailing edge falls below ang contains it.
				if ( ang_test < ang ) {
					int outer = 0;
					int inner = 0;
					int offX = 0;
					int offY = 0;

					pmb.SelectPoint( pmb.m_currentSeries, ix, false );
					int sep = GetSliceSeparation( pmb.m_attributesThis.sliceSeparation, ix, ppData.Points );

					// The offsets are the slice's explode distance, which widens the outer radius.
					// They are also the inner radius when no hole is added.
					if ( sep != 0 ) {
						offX = sep * rx / 100;
						offY = sep * by / 100;
					}

					int px, py;
					GeometryHelper.PolarToCartesianRounded( ang, rx + offX, by + offY, 0, 0, out px, out py );
					outer = (int)Math.Sqrt( (double)( px * px + py * py ) );

					if ( index == 13 ) {
						offX += rx * doughnutThickness / 100;
						offY += by * doughnutThickness / 100;
					}

					if ( ( offX != 0 ) || ( offY != 0 ) ) {
						int hx, hy;
						GeometryHelper.PolarToCartesianRounded( ang, offX, offY, 0, 0, out hx, out hy );
						inner = (int)Math.Sqrt( (double)( hx * hx + hy * hy ) );
					}

					// A hit lies between the inner and outer distance at this angle.
					if ( ( rr <= outer ) && ( rr >= inner ) ) {
						pmb.m_currentPoint = ix;
						return true;
					}

					// In 3D, for angles of 180 degrees or more, a miss on the face is decided by
					// the bias depth band instead.
					if ( is3D && ( ang >= 180 ) ) {
						pmb.m_currentPoint = ix;
						return Y + ( py - cy ) <= bias;
					}

					return false;
				}
			}

			return false;
		}

		#endregion IGalleryType Members

		/// <summary>
		/// Asks the ambient, if one is set, to rebuild and recalculate.
		/// </summary>
		private void Refresh() {
			if ( ambient != null ) {
				ambient.Repaint( DravoTec.WinForms.Internal.RepaintFlags.Rebuild | DravoTec.WinForms.Internal.RepaintFlags.Recalculate );
			}
		}

		void IRequiresAmbient.SetAmbient(DravoTec.WinForms.Internal.IAmbient amb) {
			ambient = amb;
		}

		/// <summary>
		/// Every flag change goes through here, so each one triggers a repaint.
		/// </summary>
		private void SetFlag( PieOptions flag, bool on ) {
			if ( on ) {
				flags |= flag;
			} else {
				flags &= ~flag;
			}

			Refresh();
		}

		public override string ToString() {
			if ( description != null ) {
				return description;
			}
			return "Pie/Doughnut";
		}

		#region Flags

		[DefaultValue( true )]
		[EldevexDescription( "Pie.Square" )]
		[NotifyParentProperty( true )]
		public bool Square {
			get {
				return ( ( flags & PieOptions.Square2 ) != 0 );
			}
			set {
				SetFlag( PieOptions.Square2, value );
			}
		}

		[DefaultValue( false )]
		[EldevexDescription( "Pie.Shadows" )]
		[NotifyParentProperty( true )]
		public bool Shadows {
			get {
				return ( ( flags & PieOptions.Shadows2 ) != 0 );
			}
			set {
				SetFlag( PieOptions.Shadows2, value );
			}
		}

		[DefaultValue( true )]
		[EldevexDescription( "Pie.LabelsInside" )]
		[NotifyParentProperty( true )]
		public bool LabelsInside {
			get {
				return ( ( flags & PieOptions.LabelsInside2 ) != 0 );
			}
			set {
				SetFlag( PieOptions.LabelsInside2, value );
			}
		}

		[DefaultValue( true )]
		[EldevexDescription( "Pie.ShowLines" )]
		[NotifyParentProperty( true )]
		public bool ShowLines {
			get {
				return ( ( flags & PieOptions.ShowLines2 ) != 0 );
			}
			set {
				SetFlag( PieOptions.ShowLines2, value );
			}
		}

		[DefaultValue( ExplodingMode.None )]
		[EldevexDescription( "Pie.ExplodingMode" )]
		[NotifyParentProperty( true )]
		public ExplodingMode ExplodingMode {
			get {
				return explodingMode;
			}
			set {
				explodingMode = value;
				Refresh();
			}
		}

		[DefaultValue( 20 )]
		[EldevexDescription( "Pie.SliceSeparation" )]
		[NotifyParentProperty( true )]
		public int SliceSeparation {
			get {
				return sliceSeparation;
			}
			set {
				sliceSeparation = value;
				Refresh();
			}
		}

		[DefaultValue( false )]
		[EldevexDescription( "Pie.Stacked" )]
		[NotifyParentProperty( true )]
		public bool Stacked {
			get {
				return ( ( flags & PieOptions.Stacked2 ) != 0 );
			}
			set {
				SetFlag( PieOptions.Stacked2, value );

				// GetProperties depends on Stacked, so the cached typeProp is recomputed before
				// the repaint, which also raises a change notification.
				if ( ambient != null ) {
					AttributesBase att = ambient.GlobalAttributes;

					att.typeProp = att.galleryType.GetProperties( (int)att.gallery );
                    ambient.Repaint(DravoTec.WinForms.Internal.RepaintFlags.Rebuild | DravoTec.WinForms.Internal.RepaintFlags.Recalculate | DravoTec.WinForms.Internal.RepaintFlags.NotifyOnChange);
				}
			}
		}

		#endregion Flags

		[DefaultValue( 50 )]
		[EldevexDescription( "Pie.DoughnutThickness" )]
		[NotifyParentProperty( true )]
		public int DoughnutThickness {
			get {
				return doughnutThickness;
			}
			set {
				// Clamped to 0–100, unlike SliceSeparation, LabelLineBreak and StartAngle, which
				// are stored as given.
				doughnutThickness = Math.Max( 0, Math.Min( value, 100 ) );
				Refresh();
			}
		}

		[DefaultValue( 10 )]
		[EldevexDescription( "Pie.LabelLineBreak" )]
		[NotifyParentProperty( true )]
		public int LabelLineBreak {
			get {
				return labelLineBreak;
			}
			set {
				labelLineBreak = value;
				Refresh();
			}
		}

		[DefaultValue( 90 )]
		[EldevexDescription( "Pie.StartAngle" )]
		[NotifyParentProperty( true )]
		public int StartAngle {
			get {
				return startAngle;
			}
			set {
				startAngle = value;
				Refresh();
			}
		}
	}
}
