/*
 * Base for studies that can be shown on the chart: it tracks whether the study is visible and
 * interactive, and which axis it uses. Setting Visible to a new value calls AttachToChart or
 * DetachFromChart before storing the flag. Derived classes override those two methods to add or
 * remove their chart objects; the base versions only repaint. Recalculate takes a visible study
 * off the chart before the base recalculation, and GetAxis picks the axis for a given series.
 */
using DravoTec.WinForms.Internal;
using System.ComponentModel;
using System.Drawing;

namespace DravoTec.WinForms.Statistical
{
	[TypeConverter(typeof(InstanceDescriptorConverter))]
	public abstract class StudyInteractive : Study, IPersistable, IStudy
	{
		bool interactive = true;
		bool visible = false;

		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool Interactive
		{
			get
			{
				return this.interactive;
			}
			set
			{
				this.interactive = value;
				Repaint();
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				// Setting the current value again does nothing, so attach or detach runs once per
				// change.
				if(value != visible)
				{
					if(value)
					{
						AttachToChart();
					}
					else
					{
						DetachFromChart();
					}

					// The flag is stored after attach or detach, so during those calls Visible
					// still returns the old value.
					visible = value;
				}
			}
		}

		Axis axis = null;
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Axis Axis
		{
			get
			{
				return axis;
			}
			set
			{
				axis = value;
				Repaint();
			}
		}

		internal override void Recalculate()
		{
			if(Visible)
			{
				// Removes chart objects before the base recalculation; nothing here attaches them
				// again.
				DetachFromChart();
			}

			base.Recalculate();
		}

		internal StudyInteractive()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyInteractive(int id) : base(id)
		{
		}

		internal StudyInteractive(StudyType studyType, int id) :
		  base(studyType, id)
		{
		}

		protected virtual void AttachToChart()
		{
			Repaint();
		}

		protected virtual void DetachFromChart()
		{
			Repaint();
		}

		/// <summary>
		/// Brings the chart in line with Visible; studies that add objects to the chart attach or
		/// detach them here.
		/// </summary>
		internal virtual void UpdateVisible()
		{
			Repaint();
		}

		protected virtual Color GetDefaultColor()
		{
			if(Statistics != null && Statistics.Ambient != null)
			{
				return Statistics.Ambient.GetDefaultSeriesColor(ID);
			}

			return Color.Empty;
		}

		protected Axis GetAxis(int series)
		{
			// Order of preference: the Statistics axis, then this study's own axis, then the Y
			// axis of the chart series at that index, else the chart's main Y axis. Example:
			// series 3 on a chart with two series falls through to Chart.AxisY.
			Axis axis = Statistics.Axis;

			if(axis == null)
			{
				if(this.axis != null)
				{
					axis = this.axis;
				}
				else if(((RequiresAmbientCollection)Statistics.Chart.Series).Count > series)
				{
					axis = Statistics.Chart.Series[series].AxisY;
				}
				else
				{
					axis = Statistics.Chart.AxisY;
				}
			}

			return axis;
		}

		/// <summary>
		/// Resets Interactive to its default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetInteractive()
		{
			interactive = true;
		}

		/// <summary>
		/// Resets Visible to its default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetVisible()
		{
			visible = false;
		}

		protected override void Serialize(bool bSaving, IPersistBase pers)
		{
			base.Serialize(bSaving, pers);

			pers.Serialize("Interactive", ref this.interactive, true);
			pers.Serialize("Visible", ref visible, false);

			// The axis reference is persisted as an object, with null as its default.
			axis = (Axis)pers.Serialize("Axis", (object)axis, null, ObjFlags.None);
		}
	}
}
