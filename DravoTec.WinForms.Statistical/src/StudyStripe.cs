using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
				/// <summary>
				/// Represents a stripe that can be added to a statistical chart.
				/// </summary>
				[TypeConverter(typeof(InstanceDescriptorConverter))]
	public sealed class StudyStripe : DravoTec.WinForms.Statistical.StudyInteractive, DravoTec.WinForms.Statistical.IStudy
	{
		/// <summary>
		/// Initializes a new instance of the StudyStripe class
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyStripe() {}

		/// <summary>
		/// Initializes a new instance of the StudyStripe class
		/// </summary>
		/// <param name="id">The identifier value</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyStripe(int id) : base(id) {}

		/// <summary>
		/// Initializes a new instance of the StudyStripe class
		/// </summary>
		/// <param name="studyType">The type of the study</param>
		/// <param name="id">The identifier value</param>
		/// <param name="stripeType">The type of the stripe</param>
		public StudyStripe(StudyType studyType, int id, StripeType stripeType) : base(studyType, id)
		{
			this.stripeType = stripeType;
		}

		/// <summary>
		/// Serialize the state of the class
		/// </summary>
		/// <param name="bSaving">A flag indicating whether saving or loading is to be done</param>
		/// <param name="pers">The persistance object used to perform the action</param>
		protected override void Serialize(bool bSaving, IPersistBase pers)
		{
			base.Serialize(bSaving, pers);
			pers.Serialize("Color", ref this.color);
			this.stripeType = (StripeType) pers.Serialize("StripeType", (Enum) this.stripeType, (Enum) StripeType.Middle);
		}

		#region Runtime

		private AxisSection[] sections;

		private void CreateSections()
		{
			if (sections == null)
			{
				sections = new AxisSection[SeriesCount];
				for (int i = 0; i < SeriesCount; i++)
					sections[i] = new AxisSection();
				UpdateColor();
				// Values are computed only once sections exist; UpdateValue returns early while
				// sections is null.
				UpdateValue();
			}
			else if (sections.Length != SeriesCount)
			{
				AxisSection[] tmp = sections;

				sections = new AxisSection[SeriesCount];
				int length = tmp.Length;
				// Only the first min(new, old) sections survive a resize; on a shrink the trailing
				// sections are dropped, and any still held by an axis stay there.
				Array.Copy(tmp, 0, sections, 0, Math.Min(SeriesCount, tmp.Length));
				// Grow case: slots from the old length upward get fresh sections. On a shrink the
				// loop starts past SeriesCount and runs zero times.
				for (int i = length; i < SeriesCount; i++)
					sections[i] = new AxisSection();
				UpdateColor();
			}
		}

		private void UpdateColor()
		{
			if (sections != null)
				for (int i = 0; i < sections.Length; i++)
					sections[i].BackColor = Color;
		}

		internal override void UpdateVisible()
		{
			if (Visible)
				AttachToChart();
			else
				DetachFromChart();
			base.UpdateVisible();
		}

		/// <summary>
		/// Attaches the resources to the chart.
		/// </summary>
		protected override void AttachToChart()
		{
			if (Statistics == null)
				return;
			CreateSections();
			foreach (AxisSection section in sections)
			{
				AxisSectionCollection axisSections = GetAxis(section.Series).Sections;
				// A section already on the axis is skipped, so attaching twice adds no duplicates.
				if (axisSections.IndexOf(section) >= 0)
					continue;
				int index = -1, i = 0;
				double from = section.From, to = section.To;
				foreach (AxisSection ssection in axisSections)
				{
					double sfrom = ssection.From, sto = ssection.To;
					// Insert before the first existing section that this one strictly contains, so
					// the wider band comes earlier in the list. Otherwise it goes to the end.
					if (from < sfrom && to > sto)
					{
						index = i;
						break;
					}
					i++;
				}
				if (index == -1)
					axisSections.Add(section);
				else
					axisSections.Insert(index, section);
			}
		}

		/// <summary>
		/// Detaches the resources from the chart.
		/// </summary>
		protected override void DetachFromChart()
		{
			if (Statistics != null && sections != null)
				foreach (AxisSection section in sections)
					if (section.Axis != null)
					{
						AxisSectionCollection axisSections = section.Axis.Sections;
						int index = axisSections.IndexOf(section);
						if (index >= 0)
							axisSections.RemoveAt(index);
					}
		}

		/// <summary>
		/// Updates the state of the class
		/// </summary>
		protected override void UpdateValue()
		{
			base.UpdateValue();
			if (sections != null)
			{
				CreateSections();
				// The category is taken from the hundreds of ID, so an ID of 1234 gives study type
				// 12.
				StudyType studyType = (StudyType) (ID / 100);
				for (int i = 0; i < SeriesCount; i++)
				{
					double value = GetValue(i);
					// A NaN value leaves the section's previous From, To and Series untouched
					// instead of clearing it.
					if (double.IsNaN(value))
						continue;
					AxisSection section = sections[i];
					int series = Calculators[i].Series;
					section.Series = series;
					switch (stripeType)
					{
						case StripeType.Middle:
						{
							double mean;
							// For a multi-series analysis every band is centred on the overall
							// mean, not on its own series' mean.
							if (studyType == StudyType.AnalysisMulti)
								mean = Calculators.Get(AnalysisMulti.OverallMean);
							else
								mean = Calculators[i].Get(Analysis.Mean);
							// Middle band: with mean 10 and value 3 the section spans 7 to 13.
							section.From = mean - value;
							section.To = mean + value;
							break;
						}
						case StripeType.Under:
							section.From = Calculators[i].Get(Analysis.Min);
							section.To = value;
							break;
						case StripeType.Over:
							section.From = value;
							section.To = Calculators[i].Get(Analysis.Max);
							break;
					}
				}
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the color
		/// </summary>
		[NotifyParentProperty(true)]
		public Color Color
		{
			get
			{
				// An empty color means not set, so the default color is returned and
				// ShouldSerializeColor reports false.
				if (color.IsEmpty)
					return GetDefaultColor();
				return color;
			}
			set
			{
				color = value;
				// Pushes the new color into every existing section right away.
				UpdateColor();
			}
		}

		/// <summary>
		/// Gets or sets the stripe type
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(StripeType.Middle)]
		public StripeType Type
		{
			get { return stripeType; }
			set
			{
				stripeType = value;
				UpdateValue();
			}
		}

		/// <summary>
		/// Gets the collection of the axis sections associated with the stripe
		/// </summary>
		public ICollection AxisSections
		{
			get
			{
				// Reading this property builds or resizes the sections, so the collection always
				// matches SeriesCount.
				CreateSections();
				return sections;
			}
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Retrieves a value indicating whether the Color should be serialized
		/// </summary>
		/// <returns>true if the Color should be serialized; otherwise, false</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeColor()
		{
			return !color.IsEmpty;
		}

		/// <summary>
		/// Resets Color: the stripe takes the default color again.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetColor()
		{
			color = Color.Empty;
		}

		/// <summary>
		/// Resets Type to its default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetType()
		{
			stripeType = StripeType.Middle;
		}

		#endregion

		#region Data members

		private Color color;

		private StripeType stripeType;

		#endregion
	}
}
