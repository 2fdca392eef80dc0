using System;
using System.ComponentModel;
using SysaVo.WinForms.Internal;
using DravoTec.WinForms.Adornments;

namespace DravoTec.WinForms.Statistical
{
	/// <summary>
	/// Provides support for the DravoTec distribution studies.
	/// </summary>
	/// <remarks>This class cannot be inherited.</remarks>
	[TypeConverter(typeof(StudyInstanceDescriptorConverter))]
	public sealed class StudyDistribution : StudyFormula, IPropertyManagerContainer, IStudy
	{

		private static readonly string[] managedPropertyNames = { "From", "To", "CustomParams" };
		private static class PropertyIndexes
		{
			public const int    FromIndex            = 0; // double
			public const int    ToIndex              = 1; // double
			public const int    CustomParamsIndex    = 2; // double[]
		}
		private PropertyManager propertyManager = new PropertyManager(managedPropertyNames, new int[] {PropertyIndexes.FromIndex, PropertyIndexes.ToIndex, PropertyIndexes.CustomParamsIndex});
		
		/// <summary>
		/// Creates a distribution study.
		/// </summary>
		/// <remarks>This constructor is provided for serialization support.  Use <see cref="StudyDistribution(DistributionFormula)"/> instead.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[HiddenAPI]
		public StudyDistribution()
		{
			Init();
		}

		/// <summary>
		/// Creates a distribution study with a specified ID.
		/// </summary>
		/// <param name="id">The ID of the study.</param>
		/// <remarks>This constructor is provided for serialization support.  Use <see cref="StudyDistribution(DistributionFormula)"/> instead.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[HiddenAPI]
		public StudyDistribution(int id) : base(id)
		{
			Init();
		}
				
		/// <summary>
		/// Creates a distribution study using the formula specified by the <see cref="DistributionFormula"/> parameter.
		/// </summary>
		/// <param name="distribution">An enumerated value that specifies the distribution formula to use to calculate the study.</param>
		public StudyDistribution(DistributionFormula distribution)
			: base(StudyType.Distribution, (int)distribution)
		{
			Init();
		}
				
		private void Init()
		{
			// The constructor taking a DistributionFormula passes it to the base as the ID, so ID
			// % 100 recovers it. This must run before GetRange, which switches on
			// distributionFormula.
			distributionFormula = (DistributionFormula)(ID % 100);
			// From and To start at the default range of the chosen formula. Setting them through
			// the properties instead would mark them as set in the property manager.
			GetRange(out this.rangeFrom, out rangeTo);
			Formula = new FormulaDelegate(EvaluateDistribution);
			Rescale = true;
			FillArea = true;
		}

		/// <summary>
		/// Calculates the value of the distribution function.
		/// </summary>
		/// <param name="x">X value.</param>
		/// <returns>The Value member of a distribution data point at <c>x</c>.</returns>
		public double EvaluateDistribution(double x)
		{
			// Maps a chart X between XMin and XMax linearly onto From..To, so the curve always
			// spans the full chart width. For example, with XMin 0, XMax 100 and a range of -4..4,
			// x = 25 becomes -2.
			x = (x - XMin) / (XMax - XMin) * (rangeTo - this.rangeFrom) + this.rangeFrom;
			// Both degrees of freedom default to 10 when CustomParams is null or too short. The
			// first element feeds T, chi-square and F. The second is used only by F.
			int df1 = 10;
			int df2 = 10;
			if (customParams != null)
			{
				if (customParams.Length >= 1)
					df1 = (int)customParams[0];
				if (customParams.Length >= 2)
					df2 = (int)customParams[1];
			}
			switch (distributionFormula)
			{
				// A formula with no matching case plots the mapped X itself, a straight line over
				// From..To.
				default:
					return x;
				case DistributionFormula.Normal:
					return Distributions.Normal(x);
				case DistributionFormula.T:
					return Distributions.StudentTDensity(x, df1);
				case DistributionFormula.F:
					return Distributions.FDistributionDensity(x, df1, df2);
				case DistributionFormula.ChiSquare:
					return Distributions.ChiSquare(x, df1);
				case DistributionFormula.CumulativeNormal:
					return Distributions.CumulativeNormal(x);
				case DistributionFormula.CumulativeT:
					return Distributions.CumulativeT(x, df1);
				case DistributionFormula.CumulativeF:
					return Distributions.CumulativeF(x, df1, df2);
				case DistributionFormula.CumulativeChiSquare:
					return Distributions.CumulativeChiSquare(x, df1);
				case DistributionFormula.InverseCumulativeNormal:
						return Distributions.InverseCumulativeNormal(x);
				case DistributionFormula.InverseCumulativeT:
					return Distributions.InverseCumulativeT(x, df1);
				case DistributionFormula.InverseCumulativeF:
					return Distributions.InverseCumulativeF(x, df1, df2);
				case DistributionFormula.InverseCumulativeChiSquare:
					return Distributions.InverseCumulativeChiSquare(x, df1);
			}
		}

		/// <summary>
		/// Gets the default range of <see cref="From"/> and <see cref="To"/> properties.
		/// </summary>
		/// <param name="from">Default value for <see cref="From"/> property.</param>
		/// <param name="to">Default value for <see cref="To"/> property.</param>
		public void GetRange(out double from, out double to)
		{
			switch (distributionFormula)
			{
				// Formulas not listed fall back to the unit interval.
				default:
					from = 0; to = 1;
					break;
				case DistributionFormula.Normal:
				case DistributionFormula.CumulativeNormal:
					from = -4; to = 4;
					break;
				case DistributionFormula.T:
				case DistributionFormula.CumulativeT:
					from = -6; to = 6;
					break;
				case DistributionFormula.F:
				case DistributionFormula.CumulativeF:
					from = 0; to = 5;
					break;
				case DistributionFormula.ChiSquare:
				case DistributionFormula.CumulativeChiSquare:
					from = 0; to = 10;
					break;
				case DistributionFormula.InverseCumulativeNormal:
				case DistributionFormula.InverseCumulativeT:
				case DistributionFormula.InverseCumulativeF:
				case DistributionFormula.InverseCumulativeChiSquare:
					// Inverse cumulative forms take a probability as input, so the range stays
					// inside (0, 1). At 0 and 1 the inverse is infinite.
					from = 0.025; to = 0.975;
					break;
			}
		}

		/// <summary>
		/// Gets or sets the starting value for the X axis range of the distribution.
		/// </summary>
		/// <value>The minimum X axis value of the distribution.  The default value depends on the distribution formula.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double From
		{
			get
			{
				return rangeFrom;
			}
			set
			{
				// The property manager records that From was set explicitly, and its return value
				// is what gets stored. SetDirty follows so the study is recalculated.
				rangeFrom = propertyManager.Set<double>(value, PropertyIndexes.FromIndex);
				SetDirty();
			}
		}

		/// <summary>
		/// Gets or sets the upper X axis value of the distribution.
		/// </summary>
		/// <value>The maximum X axis value of the distribution.  The default value depends on the distribution formula.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double To
		{
			get
			{
				return rangeTo;
			}
			set
			{
				rangeTo = propertyManager.Set<double>(value, PropertyIndexes.ToIndex);
				SetDirty();
			}
		}

		/// <summary>
		/// Gets or sets distribution parameters as an array of values.
		/// </summary>
		/// <value>Array of values specifying degrees of freedom for distribution.  The default value is <c>null</c>.</value>
		/// <remarks>If this property contains at least one member, it is interpreted as the degrees of freedom number of the T- distribution.
		/// If it contains two members, they are interpreted as the first and second degrees of freedom numbers of the F distribution.</remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public double[] CustomParams
		{
			get
			{
				return customParams;
			}
			set
			{
				customParams = propertyManager.Set<double[]>(value, PropertyIndexes.CustomParamsIndex);
				SetDirty();
			}
		}

		private double rangeFrom;
		private double rangeTo;
		private double[] customParams;
		private DistributionFormula distributionFormula;

		#region IPropertyManagerContainer Members

		PropertyManager.ContainerCollection IPropertyManagerContainer.ChildContainers
		{
		  get
		  {
			return null;
		  }
		}

		[CLSCompliant(false)] protected override void ResolveNestedProperties(System.IO.BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations,
		  out bool isAnyPropertySet, out bool isAnyPropertyDirty)
		{
			// This container's own state is written at the given level and index, and the base
			// then writes at level + 1, index 0. RestorePropertyManagers must read in this same
			// order and with the same level numbering.
			propertyManager.SaveState(savedPropertyManagers, level, index);
			base.ResolveNestedProperties(savedPropertyManagers, level + 1, 0, reverseOperations, out isAnyPropertySet, out isAnyPropertyDirty);
			// The base sets both out flags first, and this container's flags are then OR-ed in.
			// Either source alone makes the result true.
			isAnyPropertySet = isAnyPropertySet || propertyManager.IsAnySet;
			isAnyPropertyDirty = isAnyPropertyDirty || propertyManager.IsAnyDirty;
		}

		[CLSCompliant(false)] protected override void RestorePropertyManagers(System.IO.BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
		{
		  // Mirrors ResolveNestedProperties: this container's state first, then the base at level
		  // + 1.
		  propertyManager.RestoreFromState(savedPropertyManagers, level, index);
		  base.RestorePropertyManagers(savedPropertyManagers, level + 1, 0, reverseOperations);
		}

		protected override void ResetDirty()
		{
			base.ResetDirty();
			propertyManager.ResetDirty();
		}

		protected override void MakeSetDirty()
		{
			base.MakeSetDirty();
			propertyManager.MakeSetDirty();
		}

		[CLSCompliant(false)] protected override void Save(IPersistWriter writer)
		{
			base.Save(writer);

			// The property manager's data is written before the values, because Load reads it
			// first to decide which values to read.
			propertyManager.Save(writer);

			writer.Write("From", rangeFrom);
			writer.Write("To", this.rangeTo);
			writer.WriteArray("CustomParams", this.customParams, typeof(double[]), (System.Type)null);
		}

		[CLSCompliant(false)] protected override void Load(IPersistReader reader)
		{
			base.Load(reader);
			propertyManager.Load(reader);
			// A reader without the Split style is treated as the older format. In that format, a
			// value that is absent or unread is reset instead of keeping its current value.
			bool isBkwCompat = (reader.Style & PersistStyles.Split) == 0;
			bool success = false;

			// The value is read only when the property manager says it was serialized. Otherwise
			// rangeFrom keeps whatever it held before Load.
			if (propertyManager.ShouldSerialize(reader, PropertyIndexes.FromIndex))
			{
				double from = 0;
				success = reader.Read("From", ref from);
				if (success)
					rangeFrom = from;
			}
			if (isBkwCompat && !success)
				rangeFrom = 0; // backward compatibility -- we don't call GetRange() since it depends on ID which could be set after this

			// The flag is cleared so that a failed or skipped read of To is not hidden by a
			// successful read of From.
			success = false;
			if (propertyManager.ShouldSerialize(reader, PropertyIndexes.ToIndex))
			{
				double to = 0;
				success = reader.Read("To", ref to);
				if (success)
					rangeTo = to;
			}
			if (isBkwCompat && !success)
				rangeTo = 0; // backward compatibility

			// The flag is cleared for the same reason before CustomParams is read.
			success = false;
			if (propertyManager.ShouldSerialize(reader, PropertyIndexes.CustomParamsIndex))
			{
				// The array read reports success through its out parameter. customParams is
				// replaced only when that read succeeds.
				double[] values = (double[])reader.ReadArray("CustomParams", null, typeof(double[]), (System.Type)null, out success);
				if (success)
					customParams = values;
			}
			if (isBkwCompat && !success)
				customParams = null; // backward compatibility -- set to null by default
		}
		#endregion	
	}
}
