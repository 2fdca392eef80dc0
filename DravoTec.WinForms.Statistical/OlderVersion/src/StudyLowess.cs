namespace DravoTec.WinForms.Statistical
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;

	using SysaVo.WinForms.Internal;

	/// <summary>Trendline study that fits a locally weighted curve of first degree to the plotted data.</summary>
	/// <seealso cref="T:DravoTec.WinForms.IChartArea" />
	/// <seealso cref="T:DravoTec.WinForms.IChart" />
	/// <seealso cref="T:DravoTec.WinForms.ISeries" />
	/// <seealso cref="T:DravoTec.WinForms.ISeriesAttributes" />
	/// <seealso cref="T:DravoTec.WinForms.Statistical.IStudy" />
	[TypeConverter(typeof(StudyInstanceDescriptorConverter))]
	public sealed class StudyLowess : StudyFormula, IPropertyManagerContainer, IStudy
	{
		private const double DefaultTension = 0.2;

		private static readonly string[] PropertyNames;

		private double[][] curves;
		private double[][] curvesX;
		private double[][] weights;
		private double[][] residuals;
		private double tension;

		/// <summary>Reference to container of <see cref="PropertyManager" />s.</summary>
		PropertyManager.ContainerCollection IPropertyManagerContainer.PropertyManagers
		{
			get
			{
				return null;
			}
		}

		/// <summary>Called from <see cref="M:SysaVo.WinForms.Internal.PropertyManager.SaveState(System.IO.BinaryWriter, System.Int32, System.Int32, Boolean, out Boolean, out Boolean)" /> when the parent has no users so <see cref="PropertyManager" />s of children need to be checked manually.</summary>
		/// <param name="savedPropertyManagers">Reference to writer.</param>
		/// <param name="level">Numeric level.</param>
		/// <param name="index">Zero-based index.</param>
		/// <param name="reverseOperations">Whether to reverse the state-saving operation, i.e. state was saved by calling <see cref="M:SysaVo.WinForms.Internal.PropertyManager.ContainerCollection.SaveState(System.IO.BinaryWriter, System.Int32, System.Int32)" />.</param>
		/// <param name="isAnyPropertySet">Any <see cref="PropertyManager" /> has set.</param>
		/// <param name="isAnyPropertyDirty">Any <see cref="PropertyManager" /> is dirty.</param>
		[CLSCompliant(false)]
		protected override void ResolveNestedProperties(
			BinaryWriter savedPropertyManagers,
			int level,
			int index,
			bool reverseOperations,
			out bool isAnyPropertySet,
			out bool isAnyPropertyDirty
		)
		{
			// Saves this study's own managers first, then the base ones at the next level.
			propertyManager.SaveState(savedPropertyManagers, level, index);

			base.ResolveNestedProperties(savedPropertyManagers,
					level + 1, 0, reverseOperations,
					out isAnyPropertySet, out isAnyPropertyDirty
				);

			isAnyPropertySet |= propertyManager.IsAnySet;
			isAnyPropertyDirty |= propertyManager.IsAnyDirty;
		}

		/// <summary>Restores state from <see cref="PropertyManager" />s.</summary>
		/// <param name="savedPropertyManagers">Reference to reader.</param>
		/// <param name="level">Numeric level.</param>
		/// <param name="index">Zero-based index.</param>
		/// <param name="reverseOperations">Whether to reverse the state-restoring operation, i.e. state was restored by calling <see cref="M:SysaVo.WinForms.Internal.PropertyManager.ContainerCollection.RestoreFromState(System.IO.BinaryReader, System.Int32, System.Int32)" />.</param>
		[CLSCompliant(false)]
		protected override void RestorePropertyManagers(
			BinaryReader savedPropertyManagers,
			int level,
			int index,
			bool reverseOperations
		)
		{
			propertyManager.RestoreFromState(savedPropertyManagers, level, index);

			base.RestorePropertyManagers(savedPropertyManagers,
					level + 1, 0, reverseOperations
				);
		}

		/// <summary>Sets child properties to &quot;not dirty&quot; state.</summary>
		protected override void ResetDirty()
		{
			base.ResetDirty();
			propertyManager.ResetDirty();
		}

		/// <summary>Sets child properties to &quot;dirty&quot; state.</summary>
		protected override void MakeSetDirty()
		{
			base.MakeSetDirty();
			propertyManager.MakeSetDirty();
		}

		/// <summary>Saves state to stream.</summary>
		/// <param name="writer">Reference to writer.</param>
		/// <include file='XmlRemarks.xml' path='Class[@type="WinForms.Base.Persisting.IPersistBase"]/Save/Description/*' />
		[CLSCompliant(false)]
		protected override void Save(IPersistWriter writer)
		{
			base.Save(writer);
			
			propertyManager.Save(writer);
			
			// Tension is written only when its property manager says it should be serialized.
			if (propertyManager.ShouldSerialize(writer, LowessConstants.Value))
			{
				writer.Write("Tension", tension);
			}
		}

		/// <summary>Loads state from stream.</summary>
		/// <param name="reader">Reference to reader.</param>
		/// <include file='XmlRemarks.xml' path='Class[@type="WinForms.Base.Persisting.IPersistBase"]/Load/Description/*' />
		[CLSCompliant(false)]
		protected override void Load(IPersistReader reader)
		{
			base.Load(reader);
			
			propertyManager.Load(reader);

			// Bit 1 of the reader style set means a missing Tension keeps its current value. When
			// the bit is clear, a missing Tension is reset to the default.
			bool resetIfMissing = ((int)((IPersistBase)reader).Style & 1) == 0;
			bool isRead = false;

			if (propertyManager.ShouldSerialize(reader, LowessConstants.Value))
			{
				double readTension = 0.0;
				isRead = reader.Read("Tension", ref readTension);
				if (isRead)
				{
					tension = propertyManager.Set<double>(readTension, LowessConstants.Value);
				}
			}

			if (resetIfMissing && !isRead)
			{
				ResetTension();
			}
		}

		/// <summary>Gets whether <see cref="Tension" /> that usually equals the value of the parent container if its property is not set, is set itself.</summary>
		/// <returns>Whether <see cref="Tension" /> is set.</returns>
		private bool ShouldSerializeTension()
		{
			return propertyManager.IsSet(0);
		}

		/// <summary>Resets <see cref="Tension" /> to 0.2 value.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetTension()
		{
			tension = propertyManager.Reset<double>(0, DefaultTension);
			SetDirty();
		}

		private PropertyManager propertyManager = new PropertyManager(PropertyNames, new int[0]);
		/// <summary>Initializes a new instance of the <see cref="T:DravoTec.WinForms.Statistical.StudyLowess" /> class.</summary>
		public StudyLowess()
			:
			base(StudyType.Analysis, 33)
		{
			tension = DefaultTension;
		}

		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never),
		HiddenAPI]
		public StudyLowess(int id)
			:
			base(id)
		{
			tension = DefaultTension;
		}

		/// <summary>Calculates the trendline when the study is dirty.</summary>
		protected override void CalculateCurve()
		{
			curves = new double[SeriesCount][];
			curvesX = new double[SeriesCount][];
			weights = new double[SeriesCount][];
			residuals = new double[SeriesCount][];

			for (int index = 0; index < SeriesCount; ++index)
			{
				int n = Calculators[index].Data.Length;
				curves[index] = new double[n];
				weights[index] = new double[n];
				residuals[index] = new double[n];

				double[] sortedX = new double[n];
				double[] sortedY = new double[n];

				Calculators[index].DataX.CopyTo(sortedX, 0);
				Calculators[index].Data.CopyTo(sortedY, 0);

				// Sorts Y together with X. The smoother relies on ascending X.
				Array.Sort(sortedX, sortedY);
				// The curve comes out in ascending X order, so it is painted against these X values.
				curvesX[index] = sortedX;

				// The weights array is reused as sort scratch space before it holds robustness
				// weights, so it ends up in point order.
				if (n > 0)
				{
					Calculate(sortedX, sortedY, n, tension, 0, 0.0, curves[index], weights[index], residuals[index]);
				}
			}
		}

		private static bool Calculate(double[] x, double[] y, int n, double fraction, int iterations, double delta, double[] smoothed, double[] robustnessWeights, double[] work)
		{
			// A single point returns as it is and is reported as not smoothed. Callers must not
			// pass n = 0, because y[0] is read anyway.
			if (n < 2)
			{
				smoothed[0] = y[0];
				return false;
			}

			// Above 100 points, delta becomes 1/50 of the X range. Points closer than delta to the
			// last fitted one are interpolated rather than fitted. With delta 0, every distinct X
			// is fitted.
			if (n > 100)
			{
				delta = (x[n - 1] - x[0]) / 50.0;
			}

			// Window size in points: the tension share of n, capped at n and never below 2. With n
			// = 30 and tension 0.2 the span is 6; with n = 5 it is 2.
			int span = Math.Max(Math.Min((int)(fraction * n), n), 2);

			for (int iteration = 0; iteration <= iterations; ++iteration)
			{
				int left = 0;
				int right = span - 1;
				int last = -1;
				int i = 0;

				do
				{
					// Slides the window of span points to the right while the point right of it is
					// closer to x[i] than the left end. The window keeps its size and stays within
					// the array.
					while (right < n - 1)
					{
						double distanceLeft = x[i] - x[left];
						double distanceRight = x[right + 1] - x[i];
						if (distanceLeft <= distanceRight)
						{
							break;
						}
						++left;
						++right;
					}

					// Robustness weights are only applied when iteration is above 1.
					// CalculateCurve passes 0 iterations, so only the plain fit runs there.
					bool fitted = CalculatePoint(x, y, n, x[i], out smoothed[i], left, right, work, iteration > 1, robustnessWeights);
					if (!fitted)
					{
						smoothed[i] = y[i];
					}

					// Points skipped by the delta step get a linear blend of the two fitted
					// neighbours. With x[last]=0, x[i]=4 and x[j]=1, alpha is 0.25.
					if (last < i - 1)
					{
						double gap = x[i] - x[last];
						for (int j = last + 1; j < i; ++j)
						{
							double alpha = (x[j] - x[last]) / gap;
							smoothed[j] = alpha * smoothed[i] + (1.0 - alpha) * smoothed[last];
						}
					}

					last = i;
					double cut = x[last] + delta;

					for (i = last + 1; i < n; ++i)
					{
						if (x[i] > cut)
						{
							break;
						}

						// Duplicate X values copy the fitted value and advance last, so each X
						// value is fitted only once.
						if (x[i] == x[last])
						{
							smoothed[i] = smoothed[last];
							last = i;
						}
					}

					// Steps back one point so the point beyond the cut is still fitted, but always
					// moves forward by at least one point.
					i = Math.Max(last + 1, i - 1);
				}
				while (last < n - 1);

				for (i = 0; i < n; ++i)
				{
					work[i] = y[i] - smoothed[i];
				}

				for (i = 0; i < n; ++i)
				{
					robustnessWeights[i] = Math.Abs(work[i]);
				}

				Array.Sort(robustnessWeights);

				// With even n, middle and other are the same index, so scale is 6 times that
				// median residual. With odd n, the two indices are adjacent.
				int middle = n / 2;
				int other = n - middle;
				double scale = 3.0 * (robustnessWeights[middle] + robustnessWeights[other]);
				double upper = 0.999 * scale;
				double lower = 0.001 * scale;

				for (i = 0; i < n; ++i)
				{
					double residual = Math.Abs(work[i]);
					if (residual <= lower)
					{
						robustnessWeights[i] = 1.0;
					}
					else if (residual > upper)
					{
						robustnessWeights[i] = 0.0;
					}
					else
					{
						// Bisquare weight. A residual of half the scale gives (1 - 0.25)^2 =
						// 0.5625.
						double h = 1.0 - residual / scale * (residual / scale);
						robustnessWeights[i] = h * h;
					}
				}
			}

			return true;
		}

		private static bool CalculatePoint(double[] x, double[] y, int n, double xs, out double ys, int left, int right, double[] pointWeights, bool useRobustness, double[] robustnessWeights)
		{
			double range = x[n - 1] - x[0];
			// The bandwidth is the distance to the farther end of the window. Points within 0.1%
			// of it get weight 1, and points beyond 99.9% of it get weight 0.
			double h = Math.Max(xs - x[left], x[right] - xs);
			double upper = 0.999 * h;
			double lower = 0.001 * h;
			double sum = 0.0;

			ys = 0.0;

			int i;
			for (i = left; i < n; ++i)
			{
				pointWeights[i] = 0.0;
				double distance = Math.Abs(x[i] - xs);
				if (distance <= upper)
				{
					if (distance > lower)
					{
						// Tricube weight. At distance h/2 it is (1 - 0.125)^3, about 0.67.
						pointWeights[i] = Math.Pow(1.0 - Math.Pow(distance / h, 3.0), 3.0);
					}
					else
					{
						pointWeights[i] = 1.0;
					}

					if (useRobustness)
					{
						pointWeights[i] = robustnessWeights[i] * pointWeights[i];
					}

					sum += pointWeights[i];
				}
				else if (x[i] > xs)
				{
					break;
				}
			}

			int last = i - 1;

			// With no positive weight, no fit is possible. The caller falls back to the raw y
			// value.
			if (sum <= 0.0)
			{
				return false;
			}

			for (i = left; i <= last; ++i)
			{
				pointWeights[i] = pointWeights[i] / sum;
			}

			if (h > 0.0)
			{
				double mean = 0.0;
				for (i = left; i <= last; ++i)
				{
					mean += pointWeights[i] * x[i];
				}

				double slope = xs - mean;
				double spread = 0.0;
				for (i = left; i <= last; ++i)
				{
					spread += pointWeights[i] * (x[i] - mean) * (x[i] - mean);
				}

				// The slope term is applied only when the weighted X spread is not tiny relative
				// to the full X range. Otherwise the result is the weighted mean of y.
				if (Math.Sqrt(spread) > 0.001 * range)
				{
					slope /= spread;
					for (i = left; i <= last; ++i)
					{
						// Turns the weights into the weights of a local linear fit evaluated at
						// xs. The result stays a weighted sum of y.
						pointWeights[i] = pointWeights[i] * (1.0 + slope * (x[i] - mean));
					}
				}
			}

			for (i = left; i <= last; ++i)
			{
				ys = ys + pointWeights[i] * y[i];
			}

			return true;
		}

		/// <exclude />
		protected override bool Paint(
			IGraphicsEx gx,
			Rectangle r,
			bool printing,
			int logX, int logY
		)
		{

			CalculateCurveIfDirty();

			for (int n = 0; n < SeriesCount; ++n)
			{
				// Draws each series' fitted values against its X data in ascending order.
				Paint(gx, r, printing, logX, logY, curvesX[n], curves[n]);
			}

			return false;
		}

		/// <summary>Gets or sets the fraction of data points that has the local influence at calculation of the smoothed value. Expected value is in the range (0.0, 1.0). Greater value means a smoother curve.</summary>
		/// <value>The fraction being sought.</value>
		[NotifyParentProperty(true)]
		[DefaultValue(0.2)]
		public double Tension
		{
			get
			{
				return tension;
			}
			set
			{
				tension = propertyManager.Set<double>(value, LowessConstants.Value);
				// Marks the study dirty so the curve is recalculated on the next paint.
				SetDirty();
			}
		}

		/// <summary>Used by bottom level to access calculated weights to calculate local squared residuals.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double[][] Weights
		{
			get
			{
				return weights;
			}
		}

		/// <summary>Used by bottom level to access calculated residuals.</summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double[][] Residuals
		{
			get
			{
				return residuals;
			}
		}

		static StudyLowess()
		{
			PropertyNames = new string[] { "Tension" };
		}

		private static class LowessConstants
		{
			public const int Value = 0;
		}
	}
}
