using System;
using DravoTec.WinForms.Internal;
using System.ComponentModel;

namespace DravoTec.WinForms.Statistical
{
	/// <summary>
	/// Calculates a curve using a probability distribution function.
	/// </summary>
	/// <remarks>
	/// The curve is defined by <see cref="P:DravoTec.WinForms.Statistical.StudyDistribution.From">From</see> and <see cref="P:DravoTec.WinForms.Statistical.StudyDistribution.To">To</see> properties 
	/// and by the distribution function. Make sure the function will return reasonable values (scaled appropriatelly to the graph) for specified
	/// range.
	/// </remarks>
	[TypeConverter(typeof(InstanceDescriptorConverter))]
    public sealed class StudyDistribution : StudyFormula, IStudy
	{
		double from;
		double to;
		double[] customParams;
		DistributionFormula distribution;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:DravoTec.WinForms.Statistical.StudyDistribution" /> class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyDistribution()
		{
			Init();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyDistribution(int id) : base(id) 
		{
			Init();
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="T:DravoTec.WinForms.Statistical.StudyDistribution" /> class.
		/// </summary>
		/// <param name="distribution">A distribution type.</param>
		public StudyDistribution(DistributionFormula distribution) : base(StudyType.Distribution, (int)distribution) 
		{
			Init();
		}
		void Init()
		{
			// The distribution constructor passes the distribution value as the ID, and the type
			// is recovered from the last two digits.
			distribution = (DistributionFormula)(ID % 100);
			// Sets default From/To for the type; serialized values loaded later can override them.
			GetRange(out from, out to);
			// Goes through the property setter, which marks the curve dirty.
			Formula = EvaluateDistribution;
			// Distribution values are small next to typical axis ranges, so they are stretched to
			// fill the visible Y range by default.
			Rescale = true;
			FillArea = true;
		}
		/// <inheritdoc/>
		protected override void Serialize(bool bSaving, DravoTec.WinForms.Internal.IPersistBase pers)
		{
			base.Serialize (bSaving, pers);
			pers.Serialize("From", ref from, double.NaN);
			pers.Serialize("To", ref to, double.NaN);
			customParams = (double[])pers.Serialize("CustomParams", customParams, null, ObjFlags.Array|ObjFlags.Double);
		}
		public double EvaluateDistribution(double x)
		{
			// Maps the visible X position onto the distribution's own domain: with XMin 0, XMax
			// 100, From -4 and To 4, x = 25 becomes -2.
			x = (x - XMin) / (XMax - XMin) * (to - from) + from;
			// Degrees of freedom default to 10. The first custom parameter sets the first, the
			// second sets the second, and fractional values are truncated.
			int freedomX = 10, freedomY = 10;
			if (customParams != null)
			{
				if (customParams.Length >= 2)
				{
					freedomX = (int)customParams[0];
					freedomY = (int)customParams[1];
				}
				else if (customParams.Length >= 1)
				{
					freedomX = (int)customParams[0];
				}
			}
			switch (distribution)
			{
				case DistributionFormula.Normal:
					return Distributions.Normal(x);
				case DistributionFormula.T:
					return Distributions.T(x, freedomX);
				case DistributionFormula.F:
					return Distributions.F(x, freedomX, freedomY);
				case DistributionFormula.ChiSquare:
					return Distributions.ChiSquare(x, freedomX);
				case DistributionFormula.CumulativeNormal:
					return Distributions.CumulativeNormal(x);
				case DistributionFormula.CumulativeT:
					return Distributions.CumulativeT(x, freedomX);
				case DistributionFormula.CumulativeF:
					return Distributions.CumulativeF(x, freedomX, freedomY);
				case DistributionFormula.CumulativeChiSquare:
					return Distributions.CumulativeChiSquare(x, freedomX);
				case DistributionFormula.InverseCumulativeNormal:
					return Distributions.InverseCumulativeNormal(x);
				case DistributionFormula.InverseCumulativeT:
					return Distributions.InverseCumulativeT(x, freedomX);
				case DistributionFormula.InverseCumulativeF:
					return Distributions.InverseCumulativeF(x, freedomX, freedomY);
				case DistributionFormula.InverseCumulativeChiSquare:
					return Distributions.InverseCumulativeChiSquare(x, freedomX);
			}
			// An unrecognized type plots the mapped x itself, which is a straight line.
			return x;
		}
		/// <summary>
		/// Internal-use method (not part of DravoTec API). Returns default values.
		/// </summary>
		public void GetRange(out double from, out double to)
		{
			switch (distribution)
			{
				case DistributionFormula.Normal:
				case DistributionFormula.CumulativeNormal:
					from = -4;
					to = 4;
					break;
				case DistributionFormula.T:
				case DistributionFormula.CumulativeT:
					from = -6;
					to = 6;
					break;
				case DistributionFormula.F:
				case DistributionFormula.CumulativeF:
					from = 0;
					to = 5;
					break;
				case DistributionFormula.ChiSquare:
				case DistributionFormula.CumulativeChiSquare:
					from = 0;
					to = 10;
					break;
				case DistributionFormula.InverseCumulativeNormal:
				case DistributionFormula.InverseCumulativeT:
				case DistributionFormula.InverseCumulativeF:
				case DistributionFormula.InverseCumulativeChiSquare:
					// Inverse functions take a probability, so the range stays inside 0 to 1 and
					// keeps away from the unbounded tails near the ends.
					from = .025;
					to = .975;
					break;
				default:
					from = 0;
					to = 1;
					break;
			}
		}
		/// <summary>
		/// Sets or gets the "begin" coordinate of the distribution curve.
		/// </summary>
		/// <remarks>
		/// The value is calulated automatically depending on function selected.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public double From
		{
			get { return from; }
			// Changing the domain changes every sample, so the curve is marked dirty.
			set { from = value; SetDirty(); }
		}
		/// <summary>
		/// Sets or gets the "end" coordinate of the distribution curve.
		/// </summary>
		/// <remarks>
		/// The value is calulated automatically depending on function selected.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public double To
		{
			get { return to; }
			set { to = value; SetDirty(); }
		}
		/// <summary>
		/// Sets or gets custom parameters for the distribution function.
		/// </summary>
		/// <remarks>
		/// Only some functions support parameters. Please see the documentation for details.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
        public double[] CustomParams
		{
			get { return customParams; }
			// Degrees of freedom feed every evaluation, so the curve is recalculated.
			set { customParams = value; SetDirty(); }
		}
	}
}
