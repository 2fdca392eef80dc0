/*
 * Draws one constant grid line per series at the value the base study computes, and keeps those
 * lines in step with the chart. EnsureCustomGridLines sizes the line array to SeriesCount and
 * GenerateLine builds each new line. UpdateStyle copies color, dash style, width, label text and
 * label flag onto the lines, and UpdateValue moves each line to its series value. AttachToChart
 * adds each line to the grid line collection of the axis for its series and hides its legend
 * entry, and DetachFromChart removes them again. While the study is visible, Calculate takes the
 * lines off the chart before the base calculation and puts them back after it.
 */
using System;
using System.Drawing;
using System.Collections;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace DravoTec.WinForms.Statistical
{
	[TypeConverter(typeof(InstanceDescriptorConverter))]
	public sealed class StudyConstant : StudyInteractive, IStudy
	{
		/// <summary>
		/// One line per series, indexed by series number; stays null until EnsureCustomGridLines
		/// first builds it.
		/// </summary>
		CustomGridLine[] linesInternal;

		Color colorLine;
		DashStyle penStyle = DashStyle.Solid;
		int penWidth = 1;
		bool showLabel = false;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyConstant()
		{
		}

		public StudyConstant(StudyType studyType, int id) :
		  base(studyType, id)
		{
		}

		[NotifyParentProperty(true)]
		public System.Drawing.Color Color
		{
			get
			{
				// A color set explicitly wins. Without one, the lines take the default series
				// color, unless the label is shown, in which case Color.Empty is returned.
				if(colorLine.IsEmpty == false)
				{
					return colorLine;
				}

				if(showLabel == false)
				{
					return GetDefaultColor();
				}

				return Color.Empty;
			}
			set
			{
				colorLine = value;
				UpdateStyle();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeColor()
		{
			// Only an explicitly set color is saved; the derived default is not.
			return (colorLine.IsEmpty == false);
		}

		[DefaultValue(DashStyle.Solid)]
		[NotifyParentProperty(true)]
		public DashStyle LineStyle
		{
			get
			{
				return penStyle;
			}
			set
			{
				penStyle = value;
				UpdateStyle();
			}
		}

		[DefaultValue(1)]
		[NotifyParentProperty(true)]
		public int LineWidth
		{
			get
			{
				return penWidth;
			}
			set
			{
				penWidth = value;
				UpdateStyle();
			}
		}

		[NotifyParentProperty(true)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
				UpdateStyle();
			}
		}

		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool ShowLabel
		{
			get
			{
                return showLabel;
			}
			set
			{
                showLabel = value;
				UpdateStyle();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ICollection CustomGridLines
		{
			get
			{
				// Reading the collection first resizes the line array to the current series count.
				EnsureCustomGridLines();
				return linesInternal;
			}
		}

		void EnsureCustomGridLines()
		{
			// Rebuilds only when the array is missing or its length differs from SeriesCount.
			// Example: with 2 lines and SeriesCount 3, both old lines are copied and a line for
			// series 2 is generated; with SeriesCount 1, only the first line is kept.
			if(linesInternal == null || linesInternal.Length != SeriesCount)
			{
				if(linesInternal != null)
				{
					CustomGridLine[] oldLines = linesInternal;
					int oldLineCount = oldLines.Length;

					linesInternal = new CustomGridLine[SeriesCount];
					Array.Copy(oldLines, 0, linesInternal, 0, Math.Min(SeriesCount, oldLineCount));

					for(int i = oldLineCount; i < SeriesCount; i++)
					{
						linesInternal[i] = GenerateLine(i);
					}

					// Lines from GenerateLine carry no color, width or text until they are styled
					// here.
					UpdateStyle();
				}
				else
				{
					linesInternal = new CustomGridLine[SeriesCount];

					for(int i = 0; i < SeriesCount; i++)
					{
						linesInternal[i] = GenerateLine(i);
					}

					UpdateStyle();
					// UpdateValue calls back into this method, which then does nothing because the
					// array length already equals SeriesCount.
					UpdateValue();
				}
			}
		}

		void UpdateStyle()
		{
			if(linesInternal != null)
			{
				// Styles every line the array currently holds; EnsureCustomGridLines restyles
				// after a resize.
				for(int i = 0; i < linesInternal.Length; i++)
				{
					CustomGridLine line = linesInternal[i];

					// This reads the Color property rather than the field, so the lines pick up
					// the derived default when no color is set.
					line.Color = Color;
					line.Style = penStyle;
					line.Width = penWidth;
					line.Text = Text;
					line.ShowText = showLabel;
				}
			}
		}

		internal override void Calculate()
		{
			// Lines leave the chart before the base calculation and are added again afterwards, so
			// the attached set follows any change in the series count.
			if(Visible)
			{
				DetachFromChart();
			}

			base.Calculate();

			if(Visible)
			{
				AttachToChart();
			}
		}

		protected override void AttachToChart()
		{
			if(Statistics != null)
			{
				EnsureCustomGridLines();

				CustomGridLine[] myLines = linesInternal;

				for(int i = 0; i < myLines.Length; i++)
				{
					CustomGridLine line = myLines[i];

					// Each line goes on the axis GetAxis picks for the series that line
					// highlights.
					CustomGridLineCollection lines = GetAxis(line.Highlight.Series).CustomGridLines;

					// A line already in the collection is not added twice; its existing position
					// is reused to hide its legend entry.
					int pos = lines.IndexOf(line);

					if(pos < 0)
					{
						// The count before Add is the index the new line will take.
						pos = ((RequiresAmbientCollection)lines).Count;
						lines.Add(line);
					}

					// Hides the legend entry at that position, so the study's lines do not show as
					// legend items.
					Statistics.Chart.LegendBox.ItemAttributes[(ILegendBoxItemCollection)lines, pos].Visible = false;
				}
			}
		}

		protected override void DetachFromChart()
		{
			if(Statistics != null && linesInternal != null)
			{
				CustomGridLine[] myLines = linesInternal;

				for(int i = 0; i < myLines.Length; i++)
				{
					CustomGridLine line = myLines[i];

					// A line that was never attached has no axis and is skipped, as is a line not
					// found in its axis collection.
					if(line.Axis != null)
					{
						CustomGridLineCollection lines = line.Axis.CustomGridLines;

						int pos = lines.IndexOf(line);

						if(pos >= 0)
						{
							// The legend entry is removed before the line, while pos still points
							// at that line.
							Statistics.Chart.LegendBox.ItemAttributes.RemoveItemFromList((ILegendBoxItemCollection)lines, pos);
							lines.RemoveAt(pos);
						}
					}
				}
			}
		}

		protected override void UpdateValue()
		{
			base.UpdateValue();

			if(linesInternal != null)
			{
				// Brings the array to SeriesCount before it is indexed by series.
				EnsureCustomGridLines();

				for(int i = 0; i < SeriesCount; i++)
				{
					CustomGridLine line = linesInternal[i];

					double value = GetValue(i);

					// A NaN value leaves the line at its previous position.
					if(double.IsNaN(value))
					{
						continue;
					}

					line.Value = value;
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyConstant(int id) : base(id)
		{
		}

		CustomGridLine GenerateLine(int series)
		{
			CustomGridLine l = new CustomGridLine();

			// Each line is shown and highlights its series, with its label at the far end and
			// vertically centered on the line.
			l.ExtraStyle = CustomGridLineStyles.ShowAt | CustomGridLineStyles.Highlight;

			l.Alignment = StringAlignment.Far;
			l.LineAlignment = StringAlignment.Center;

			l.Highlight.Series = series;

			return l;
		}

		protected override void Serialize(bool bSaving, IPersistBase pers)
		{
			base.Serialize(bSaving, pers);

			// The same routine loads or saves depending on bSaving; the fields passed by ref
			// receive the values on load.
			pers.Serialize("Color", ref colorLine);

			pers.Serialize("LineWidth", ref penWidth, 2);
			// LineStyle goes through a value-returning overload, so its result is assigned back to
			// the field.
			penStyle = (DashStyle)pers.Serialize("LineStyle", penStyle, DashStyle.Solid);

			pers.Serialize("ShowLabel", ref showLabel, false);
		}
	}
}
