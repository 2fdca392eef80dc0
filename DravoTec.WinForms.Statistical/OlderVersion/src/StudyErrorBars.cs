using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using DravoTec.WinForms.Internal;
using SysaVo.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
	/// <summary>
	/// A study (derived from <see cref="StudyLine"/>) that draws error bars around every point of the
	/// selected series, or of all series when none is selected. The half-length of each bar is the
	/// result of the chosen <see cref="Analysis"/> on the series, or the study's fixed value when one is set.
	/// </summary>
	[TypeConverter(typeof(StudyInstanceDescriptorConverter))]
	public sealed class StudyErrorBars : StudyLine, IPropertyManagerContainer, IStudy
	{
		private const int DEFAULT_MARKER_SIZE = 4;
		private static readonly string[] PropertyNames;

		/// <summary>
		/// The order of PropertyNames must match PropertyIndexes: "Analysis" is index 0 and
		/// "MarkerSize" is index 1.
		/// </summary>
		private PropertyManager properties = new PropertyManager(PropertyNames, new int[0]);
		private Analysis analysisType = Analysis.StandardError;
		private int markerSize = DEFAULT_MARKER_SIZE;

		static StudyErrorBars()
		{
			PropertyNames = new string[] { "Analysis", "MarkerSize" };
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StudyErrorBars"/> class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[HiddenAPI]
		public StudyErrorBars() : base(StudyType.Analysis, 32) 
		{
		}

		/// <summary>
		/// This property is for internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[HiddenAPI]
		public StudyErrorBars(int id) : base(id)
		{
		}

		#region MarkerSize
		/// <summary>
		/// Determines the length of the flat marks drawn at both ends of each error bar.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(DEFAULT_MARKER_SIZE)]
		public int MarkerSize
		{
			get
			{
				return markerSize;
			}
			set
			{
				// Set records the property as explicitly set, so ShouldSerializeMarkerSize returns
				// true afterwards.
				markerSize = properties.Set(value, PropertyIndexes.MarkerSizeIndex);
				MakeSetDirty();
			}
		}

		private bool ShouldSerializeMarkerSize()
		{
			return properties.IsSet(PropertyIndexes.MarkerSizeIndex);
		}

		/// <summary>
		/// Resets <see cref="MarkerSize"/> to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetMarkerSize()
		{
			// Reset clears the set flag and returns the default that is stored.
			markerSize = properties.Reset(PropertyIndexes.MarkerSizeIndex, DEFAULT_MARKER_SIZE);
		}
		#endregion

		#region Analysis
		/// <summary>
		/// Determines the type of analysis that will apply on the important value in order to 
		/// determine the start and end of the error-bar segments.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(Analysis.StandardError)]
		public Analysis Analysis
		{
			get
			{
				return analysisType;
			}
			set
			{
				// Set records the property as explicitly set, so ShouldSerializeAnalysis returns
				// true afterwards.
				analysisType = properties.Set(value, PropertyIndexes.AnalysisIndex);
				MakeSetDirty();
			}
		}

		private bool ShouldSerializeAnalysis()
		{
			return properties.IsSet(PropertyIndexes.AnalysisIndex);
		}

		/// <summary>
		/// Resets <see cref="Analysis"/> to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAnalysis()
		{
			// Reset clears the set flag and returns the default that is stored.
			analysisType = properties.Reset(PropertyIndexes.AnalysisIndex, Analysis.StandardError);
		}
		#endregion

		#region PropertyManagement
		[CLSCompliant(false)]
		protected override void ResolveNestedProperties(BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)
		{
			// This object's state is written at (level, index) and the base state at (level + 1,
			// 0). RestorePropertyManagers must read them in the same order.
			properties.SaveState(savedPropertyManagers, level, index);
			base.ResolveNestedProperties(savedPropertyManagers, level + 1, 0, reverseOperations, out isAnyPropertySet, out isAnyPropertyDirty);
			isAnyPropertySet |= properties.IsAnySet;
			isAnyPropertyDirty |= properties.IsAnyDirty;
		}

		[CLSCompliant(false)]
		protected override void RestorePropertyManagers(BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
		{
			// Mirrors ResolveNestedProperties: own state first, then the base at level + 1.
			properties.RestoreFromState(savedPropertyManagers, level, index);
			base.RestorePropertyManagers(savedPropertyManagers, level + 1, 0, reverseOperations);
		}

		protected override void ResetDirty()
		{
			base.ResetDirty();
			properties.ResetDirty();
		}

		protected override void MakeSetDirty()
		{
			base.MakeSetDirty();
			properties.MakeSetDirty();
		}
		#endregion

		#region PaintingAndSerialization
		/// <summary>
		/// Paints this <see cref="StudyErrorBars"/> using the supplied graphic surface.
		/// </summary>
		/// <param name="gx">
		/// The <see cref="IGraphicsEx"/> object used for drawing.
		/// </param>
		/// <param name="r">
		/// The chart panel area. 
		/// </param>
		/// <param name="printing">
		/// Set to <see langword="true"/> if the chart is currently printing.
		/// </param>
		/// <param name="logX">
		/// Logical pitch for the x dimension.
		/// </param>
		/// <param name="logY">
		/// Logical pitch for the y dimension.
		/// </param>
		/// <returns>
		/// Always <see langword="false"/>.
		/// </returns>
		protected override bool Paint(IGraphicsEx gx, Rectangle r, bool printing, 
			int logX, int logY)
		{
			// We get the series to be actually displayed: the selected one, or all of them when none is selected.
			int selectedSeries = Statistics.SelectedSeries;
			int firstSeries;
			int lastSeries;

			// -1 means no series is selected, so all series are drawn. With SeriesCount 0,
			// lastSeries is -1 and the loop does not run.
			if (selectedSeries == -1)
			{
				firstSeries = 0;
				lastSeries = (SeriesCount - 1);
			}
			else
			{
				firstSeries = lastSeries = selectedSeries;
			}

			// We get references to useful variables necessary for calculations 
			IData data = ((IDualData)(object)Statistics.ContainerX).Data;
			IDataElement values = data.Y;
			int length = data.Points;

			// Create and initialize pen.
			Pen pen = CreatePen();
			// The marker size is converted from logical to physical units. Each cap spans twice
			// this width, centred on the point.
			int errorBarMarkerSize = Statistics.Ambient.ScaleInfo.LogicalToPhysical(markerSize);

			double thickness;
			int series;
			Axis axis;
			int j;
			
			for (int i = firstSeries; i <= lastSeries; i++)
			{
				// We get the exact series, and can proceed.
				thickness = GetValue(i);
				series = Calculators[i].Series;
				axis = GetAxis(series);

				j = 0;
				while (j < length)
				{
					int topBarY;
					int bottomBarY;

					Point point = Statistics.Chart.MarkerToPixel(series, j);
					// i indexes the data and the calculators, while series (from Calculators[i])
					// picks the marker and the axis. The two are not assumed equal.
					double value = values[i, j];
					topBarY = axis.ValueToPixel(value - thickness);
					bottomBarY = axis.ValueToPixel(value + thickness);
					// Half the pixel distance between value - thickness and value + thickness. For
					// example, if 8 maps to pixel 200 and 12 maps to pixel 160, then (200 - 160) /
					// 2 = 20. Integer division drops the odd pixel, and the result is negative
					// when the axis runs the other way.
					int barHeight = (topBarY - bottomBarY) / 2;

					// The bar is re-centred on the marker's pixel rather than the value's pixel,
					// so it lines up with the drawn point. In the example, it spans point.Y - 20
					// to point.Y + 20.
					topBarY = point.Y - barHeight;
					bottomBarY = point.Y + barHeight;

					gx.DrawLine(pen, point.X, topBarY, point.X, bottomBarY);
					gx.DrawLine(pen, point.X - errorBarMarkerSize, topBarY, point.X + errorBarMarkerSize, topBarY);
					gx.DrawLine(pen, point.X - errorBarMarkerSize, bottomBarY, point.X + errorBarMarkerSize, bottomBarY);

					j++;
				}
			}

			// We can dispose the pen now that drawing is done.
			pen.Dispose();
			// This method always returns false.
			return false;
		}

		[CLSCompliant(false)]
		protected override void Save(IPersistWriter writer)
		{
			base.Save(writer);
			// The property manager's own state is written before the individual values, and Load
			// reads it in the same order before checking ShouldSerialize.
			properties.Save(writer);
			if (properties.ShouldSerialize(writer, PropertyIndexes.AnalysisIndex))
			{
				writer.WriteEnum("Analysis", (ulong)analysisType, typeof(Analysis));
			}
			if (properties.ShouldSerialize(writer, PropertyIndexes.MarkerSizeIndex))
			{
				writer.Write("MarkerSize", markerSize);
			}
		}

		[CLSCompliant(false)]
		protected override void Load(IPersistReader reader)
		{
			base.Load(reader);
			properties.Load(reader);
			// If style bit 1 is clear, any property missing from the stream is reset to its
			// default. If it is set, missing properties keep their current values.
			bool resetMissing = ((int)((IPersistBase)reader).Style & 1) == 0;

			bool found = false;
			if (properties.ShouldSerialize(reader, PropertyIndexes.AnalysisIndex))
			{
				Analysis analysis = (Analysis)(int)reader.ReadEnum("Analysis", typeof(Analysis), out found);
				if (found)
				{
					analysisType = properties.Set(analysis, PropertyIndexes.AnalysisIndex);
				}
			}
			// found is still false here when Analysis was not eligible for serialization, so it is
			// reset too.
			if (resetMissing && !found)
			{
				ResetAnalysis();
			}

			// Cleared so that the Analysis lookup result cannot suppress the MarkerSize reset.
			found = false;
			if (properties.ShouldSerialize(reader, PropertyIndexes.MarkerSizeIndex))
			{
				int size = 0;
				found = reader.Read("MarkerSize", ref size);
				if (found)
				{
					markerSize = properties.Set(size, PropertyIndexes.MarkerSizeIndex);
				}
			}
			if (resetMissing && !found)
			{
				ResetMarkerSize();
			}
		}
		#endregion // PaintingAndSerialization

		#region Miscellaneous
		/// <devdoc>
		/// Returns the study's fixed value, or, when it is <see cref="Double.NaN"/>, the result of the selected
		/// analysis computed by the calculator at the given index.
		/// </devdoc>
		protected override double GetValue(int series)
		{
			// NaN means no fixed value is set, so the analysis result is used instead.
			if (Double.IsNaN(Value)) 
			{
				return Calculators[series].Get(analysisType);
			}
			return Value;
		}
		#endregion

		private static class PropertyIndexes
		{
			public const int AnalysisIndex = 0;
			public const int MarkerSizeIndex = 1;
		}
	}
}
