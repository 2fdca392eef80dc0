using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Security.Permissions;
using System.IO;
using SysaVo.WinForms.Internal;
using DravoTec.WinForms;
using DravoTec.WinForms.Adornments;


namespace DravoTec.WinForms.Statistical
{
	/// <summary>
    /// A class that represents the base class for all Statistical Studies that may be represented on a graph.
	/// </summary>
	[TypeConverter(typeof(StudyInstanceDescriptorConverter))]
    public abstract class StudyInteractive : Study, IPropertyManagerContainer
	{
		private static readonly string[] propertyNames;

		static StudyInteractive()
		{
			// The order must match PropertyIndex: Interactive = 0, Visible = 1, Axis = 2.
			propertyNames = new string[]{"Interactive", "Visible", "Axis"};
		}

		internal StudyInteractive()
		{
		}

		private static class PropertyIndex
		{
			public const int Interactive2 = 0;
			public const int Visible2 = 1;
			public const int Axis2 = 2;
		}

		private PropertyManager propertyManager = new PropertyManager(propertyNames, new int[0]);
		private bool interactive = true;

		/// <summary>
		/// Default constructor
		/// </summary>
		[HiddenAPI]
		[EditorBrowsable(EditorBrowsableState.Never)]
        public StudyInteractive(int id)
			: base(id)
		{
		}

        internal StudyInteractive(StudyType studyType, int id)
			: base(studyType, id)
		{
		}

		/// <summary>
		/// This method is called to umpdate a statistical after the Series state or SeriesAttributes change.
		/// </summary>
        internal override void RefreshStudy()
		{
			// A visible study is detached before the base refresh runs. Anything that attaches it
			// again has to come after this point.
			if (Visible)
				DetachFromChart();
			base.RefreshStudy();
		}

        /// <summary>
        /// This method must be overriden in order to implemented on chart sercies interactive annotations
        /// </summary>
        protected virtual void AttachToChart()
        {
            RepaintStudy();
        }

        /// <summary>
        /// This method must be overriden in order to implemented on chart annotations interactive annotations
        /// </summary>
        protected virtual void DetachFromChart()
        {
            RepaintStudy();
        }

		/// <summary>
        /// Specifies if this Study is interactive on canvas, see Axis property to chose arbitrary axis to display cursor over
        /// </summary>
		/// <returns>
        /// <c>true</c> if the statistical is interactive, otherwise <c>false</c>.
		/// </returns>
        [DefaultValue(true), NotifyParentProperty(true)]
		public bool Interactive
		{
			get
			{
                return interactive;
			}
			set
			{
                // Set records the property as explicitly set, so ShouldSerializeInteractive
                // returns true even when the value equals the default.
                interactive = propertyManager.Set<bool>(value, PropertyIndex.Interactive2);
				RepaintStudy();
			}
		}
		private bool ShouldSerializeInteractive()
		{
			return propertyManager.IsSet(PropertyIndex.Interactive2);
		}
		/// <summary>
		/// This method is used to reset the Interactive property to this default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetInteractive()
		{
            // The default passed here must match DefaultValue(true) on the property and the field
            // initializer.
            interactive = propertyManager.Reset<bool>(PropertyIndex.Interactive2, true);
		}

		private bool visible = false;
		/// <summary>
        /// Specifies if this Study is visible, if false Chart is not used at all just the Get functions can be used
		/// </summary>
		/// <returns>
        /// <c>true</c> if the Statistical is visible, otherwise <c>false</c>.
		/// </returns>
        [NotifyParentProperty(true), DefaultValue(false)]
		public bool Visible {
			get {
				return visible;
			}
			set
			{
				// Setting the same value does nothing, so the chart is never attached twice or
				// detached when it is not attached.
				if (value != visible)
				{
					// Attach or detach runs before the field changes, so overrides still see the
					// old Visible value while they run.
					if (!value)
					{
						DetachFromChart();
					}
					else
					{
						AttachToChart();
					}
					visible = propertyManager.Set<bool>(value, PropertyIndex.Visible2);
				}
			}
		}
		private bool ShouldSerializeVisible()
		{
			return propertyManager.IsSet(PropertyIndex.Visible2);
		}
		/// <summary>
		/// This method is used to reset the Visible property to this default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetVisible()
		{
			// The default passed here must match DefaultValue(false) and the field initializer.
			visible = propertyManager.Reset<bool>(PropertyIndex.Visible2, false);
		}

		private Axis axis;

		private SysaVo.WinForms.Internal.PropertyManager.ContainerCollection GetContainers()
		{
			// Axis is the only nested container, stored at its property index so its state
			// persists with this study.
			return new SysaVo.WinForms.Internal.PropertyManager.ContainerCollection(1)
				{ { axis, PropertyIndex.Axis2 } };
		}

        /// <summary>
        /// Specifies the default series color if no Series is attached
        /// </summary>
        protected virtual Color GetDefaultColor()
        {
            // With no ambient provider the color is Color.Empty, so callers have to handle an
            // empty color.
            if (Statistics == null || Statistics.Ambient == null)
                return Color.Empty;
            else
                return Statistics.Ambient.GetDefaultSeriesColor(ID);
        }

		/// <summary>
        /// Specifies the Axis that is used to calculate interactive annotation position on
		/// </summary>
		/// <returns>
		/// Axis this Statistical requests from Chart engine.
		/// </returns>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Axis Axis
		{
			get
			{
				return axis;
			}
			set
			{
				axis = propertyManager.Set<Axis>(value, PropertyIndex.Axis2);
                // Changing the axis refreshes the whole study, because annotation positions depend
                // on it. Interactive only needs a repaint.
                RefreshStudy();
			}
		}

        /// <summary>
        /// Helped for access to the Axis (on the canvas) the interactive annotation is bound to.
        /// </summary>
        protected Axis GetAxis(int series)
        {
            // The Statistics axis takes priority over the study's own Axis. After that comes the
            // series' Y axis, and then the chart's main Y axis when the index is past the series
            // count. This needs Statistics and Statistics.Chart to be non-null.
            Axis axis = Statistics.Axis;
            if (axis == null)
            {
                // Only a non-negative series index is safe here. A negative index passes the Count
                // check.
                if (this.axis != null)
                    axis = this.axis;
                else if (series < Statistics.Chart.Series.Count)
                    axis = Statistics.Chart.Series[series].AxisY;
                else
                    axis = Statistics.Chart.AxisY;
            }
            return axis;
        }

		#region IPersistable

        [CLSCompliant(false)]
        protected override void ResolveNestedProperties(BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)
        {
            // Own property manager first, then the base class one level deeper in slot 0, then the
            // nested Axis in slot 1. RestorePropertyManagers reads them back in this same order.
            propertyManager.SaveState(savedPropertyManagers, level, index);
            base.ResolveNestedProperties(savedPropertyManagers, level + 1, 0, reverseOperations, out isAnyPropertySet, out isAnyPropertyDirty);
            GetContainers().ResolveNestedProperties(ref propertyManager, savedPropertyManagers, level + 1, 1, reverseOperations, ref isAnyPropertySet, ref isAnyPropertyDirty);
        }

        [CLSCompliant(false)]
        protected override void RestorePropertyManagers(BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
        {
            // Restore must read in the same order Save wrote: own state at this level and index,
            // the base class at level + 1 slot 0, then the Axis container at level + 1 slot 1.
            // Changing the order or the slots breaks charts saved with the old layout.
            propertyManager.RestoreFromState(savedPropertyManagers, level, index);
            base.RestorePropertyManagers(savedPropertyManagers, level + 1, 0, reverseOperations);
            GetContainers().RestorePropertyManagers(ref propertyManager, savedPropertyManagers, level + 1, 1, reverseOperations);
        }

        protected override void ResetDirty()
        {
            base.ResetDirty();
            // Dirty flags are cleared on the nested Axis as well as on the base class.
            GetContainers().ResetDirty(ref propertyManager);
        }

        protected override void MakeSetDirty()
        {
            base.MakeSetDirty();
            // Marks the nested Axis as set too, so it is written out along with the base state.
            GetContainers().MakeSetDirty(ref propertyManager);
        }

        /// <summary>
        /// Writes a persist structure to the specified <see cref="IPersistWriter"/> object.
        /// </summary>
        [CLSCompliant(false)]
        protected override void Save(IPersistWriter writer)
        {
            base.Save(writer);

            // The manager state is written first. Load reads it back before it tests
            // ShouldSerialize for each property.
            propertyManager.Save(writer);
            if (propertyManager.ShouldSerialize(writer, PropertyIndex.Interactive2))
                writer.Write("Interactive", interactive);
            if (propertyManager.ShouldSerialize(writer, PropertyIndex.Visible2))
                writer.Write("Visible", visible);
            if (propertyManager.ShouldSerialize(writer, PropertyIndex.Axis2))
                writer.WriteObject("Axis", axis, null);
        }

        /// <summary>
        /// Loads a persist structure from the specified <see cref="IPersistReader"/> object.
        /// </summary>
        [CLSCompliant(false)]
        protected override void Load(IPersistReader reader)
        {
            base.Load(reader);
            propertyManager.Load(reader);
            // Binary persistence (no Text style) writes a full record. In that case a value
            // missing from the stream means its default, so each property is reset, not kept.
            bool flagIsSubCollection = (((IPersistBase)reader).Style & PersistStyle.Text) == 0;

            bool flag = false;
            if (propertyManager.ShouldSerialize(reader, PropertyIndex.Interactive2))
            {
                bool interactiveValue = false;
                flag = reader.Read("Interactive", ref interactiveValue);
                if (flag)
                    interactive = propertyManager.Set<bool>(interactiveValue, PropertyIndex.Interactive2);
            }
            // In binary mode a missing Interactive resets it to true, so state left from before
            // the load does not survive.
            if (flagIsSubCollection && !flag)
                ResetInteractive();

            flag = false;
            if (propertyManager.ShouldSerialize(reader, PropertyIndex.Visible2))
            {
                bool visibleValue = false;
                flag = reader.Read("Visible", ref visibleValue);
                if (flag)
                    visible = propertyManager.Set<bool>(visibleValue, PropertyIndex.Visible2);
            }
            if (flagIsSubCollection && !flag)
                ResetVisible();

            flag = false;
            if (propertyManager.ShouldSerialize(reader, PropertyIndex.Axis2))
            {
                Axis axisValue = (Axis)reader.ReadObject("Axis", axis, null, out flag);
                if (flag)
                    axis = propertyManager.Set<Axis>(axisValue, PropertyIndex.Axis2);
            }
            // Axis falls back to null here, not through a Reset method, because it has none.
            if (flagIsSubCollection && !flag)
                axis = propertyManager.Reset<Axis>(PropertyIndex.Axis2, null);
        }

		#endregion
	}
}
