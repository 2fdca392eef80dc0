/*
 * Adds a second Y axis to the chart that labels the reference axis in standard deviations from the
 * mean of one series. The axis is created on the first attach and reused afterwards. It is
 * rescaled on every Calculate while the study is visible. DetachFromChart removes it and drops the
 * reference, so a later attach builds a new one.
 */
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Statistical;

namespace DravoTec.WinForms.Statistical
{
	[TypeConverter (typeof(InstanceDescriptorConverter))]
	public sealed class StudyZScores : StudyInteractive, IStudy
	{
		AxisY zAxis;
		Color color;
		/// <summary>
		/// Index into Calculators of the series whose mean and deviation scale the axis; the attach
		/// code checks only that Calculators is not empty.
		/// </summary>
		int series;

		[EditorBrowsable (EditorBrowsableState.Never)]
		public StudyZScores () : base (StudyType.Analysis, (int)Analysis.ZScores)
		{
		}

		[EditorBrowsable (EditorBrowsableState.Never)]
		public StudyZScores (int id) : base (id)
		{
		}

		protected override void Serialize (bool bSaving, DravoTec.WinForms.Internal.IPersistBase pers)
		{
			base.Serialize (bSaving, pers);
		}

		protected override void AttachToChart ()
		{
			if (Statistics != null)
			{
				if (Calculators.Count > 0)
				{
					if (zAxis == null)
					{
						zAxis = new AxisY ();
						Statistics.Chart.AxesY.Add (zAxis);
					}
					// The statistics object's own axis is preferred, and the chart's main Y axis
					// is used when none is set.
					Axis axisReference = Statistics.Axis;
					if (axisReference == null)
						axisReference = Statistics.Chart.AxisY;
					Axis axis = axisReference;
					zAxis.Grids.Major.Visible = true;
					zAxis.Grids.Major.Color = Color;
					Calculator calc = Calculators [series];
					double dev = calc.Get (Analysis.StandardDeviation);
					zAxis.LabelsFormat.Decimals = 0;
					// Maps the reference axis limits to z-scores: with limits 0 to 100, mean 50
					// and deviation 10, the axis runs from -5 to 5 in steps of 1.
					zAxis.Min = (axis.Min - calc.Get (Analysis.Mean)) / dev;
					zAxis.Max = (axis.Max - calc.Get (Analysis.Mean)) / dev;
					zAxis.Step = 1;
					zAxis.Visible = true;
					zAxis.Title.Text = Text;
				}
			}
		}

		protected override void DetachFromChart ()
		{
			if (zAxis != null && Statistics != null)
			{
				Statistics.Chart.AxesY.Remove (zAxis);
				zAxis = null;
			}
		}

		internal override void Calculate ()
		{
			base.Calculate ();
			if (Visible)
				AttachToChart ();
		}

		#region IStudy
		Color IStudy.Color
		{
			get {return Color;}
		}

		/// <summary>
		/// This study shows no per-series value text, so none is returned.
		/// </summary>
		string IStudy.GetValue (int series)
		{
			return null;
		}
		#endregion

		#region Public Properties
		[NotifyParentProperty (true)]
		public Color Color
		{
			get {return (color.IsEmpty) ? GetDefaultColor () : color;}
			set {color = value;}
		}
		[NotifyParentProperty (true), DefaultValue (0)]
		public int Series
		{
			get {return series;}
			set {series = value; Calculate ();}
		}
		#endregion

		#region Public Methods
		[EditorBrowsable (EditorBrowsableState.Never)]
		public bool ShouldSerializeColor ()
		{
			return !color.IsEmpty;
		}

		/// <summary>
		/// Resets Color: the axis takes the default color again.
		/// </summary>
		[EditorBrowsable (EditorBrowsableState.Never)]
		public void ResetColor()
		{
			color = Color.Empty;
		}

		/// <summary>
		/// Resets Series to its default.
		/// </summary>
		[EditorBrowsable (EditorBrowsableState.Never)]
		public void ResetSeries()
		{
			series = 0;
		}
		#endregion
	}
}
