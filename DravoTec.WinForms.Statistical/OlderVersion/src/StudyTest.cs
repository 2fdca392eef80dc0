/*
 * Runs a statistical test on a study's series and reports each result either as passed/failed or,
 * when ShowConfidence is on, as a percentage. A single test runs per series, and a multi-series
 * test gives one combined result. The two properties, Confidence and ShowConfidence, sit at
 * indexes 0 and 1 of a PropertyManager, which drives their serialization, reset, dirty tracking
 * and saved nested state. Setting either property recomputes the cached values array through
 * UpdateCalculators. The IStudy text accessor reads only from that cache, so values must be filled
 * before it is called.
 */
namespace DravoTec.WinForms.Statistical
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using SysaVo.WinForms.Internal;
	using TypeConverterAttribute = System.ComponentModel.TypeConverterAttribute;

	[TypeConverter(typeof(StudyInstanceDescriptorConverter))]
	public class StudyTest : Study, IPropertyManagerContainer, IStudy
	{
		int confidence;
		double[] values;
		bool showConfidence;
		PropertyManager propertyManager;
		static string passedText;
		static string failedText;

		static readonly string[] propertyNames;

		static StudyTest()
		{
			propertyNames = new string[] { "Confidence", "ShowConfidence" };
		}

		[EditorBrowsable(EditorBrowsableState.Never), HiddenAPIAttribute]
		public StudyTest()
			: base()
		{
			// -1 marks Confidence as unset, so the getter falls back to the Statistics default.
			confidence = -1;
			propertyManager = new PropertyManager(propertyNames, new int[0]);
		}

		[EditorBrowsable(EditorBrowsableState.Never), HiddenAPIAttribute]
		public StudyTest(int id)
			: base(id)
		{
			confidence = -1;
			propertyManager = new PropertyManager(propertyNames, new int[0]);
		}

		public StudyTest(StudyType studyType, int id)
			: base(studyType, id)
		{
			confidence = -1;
			propertyManager = new PropertyManager(propertyNames, new int[0]);
		}

		[CLSCompliant(false)]
		protected override void ResolveNestedProperties(System.IO.BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)
		{
			// This level is saved at the given index before the base classes are saved at level +
			// 1, index 0; RestorePropertyManagers reads back in the same order, so the two must
			// stay in step.
			propertyManager.SaveState(savedPropertyManagers, level, index);
			base.ResolveNestedProperties(savedPropertyManagers, level + 1, 0,
				reverseOperations, out isAnyPropertySet, out isAnyPropertyDirty);
			// The base reports its own flags, and this level's manager flags are OR-ed in.
			isAnyPropertySet = isAnyPropertySet | propertyManager.IsAnySet;
			isAnyPropertyDirty = isAnyPropertyDirty | propertyManager.IsAnyDirty;
		}

		[CLSCompliant(false)]
		protected override void RestorePropertyManagers(System.IO.BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
		{
			propertyManager.RestoreFromState(savedPropertyManagers, level, index);
			base.RestorePropertyManagers(savedPropertyManagers, level + 1, 0,
				reverseOperations);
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

		[CLSCompliant(false)]
		protected override void Save(IPersistWriter writer)
		{
			base.Save(writer);
			propertyManager.Save(writer);

			// Indexes 0 and 1 follow the order of propertyNames.
			if (propertyManager.ShouldSerialize(writer, 0))
				writer.Write("Confidence", confidence);

			if (propertyManager.ShouldSerialize(writer, 1))
				writer.Write("ShowConfidence", showConfidence);
		}

		[CLSCompliant(false)]
		protected override void Load(IPersistReader reader)
		{
			base.Load(reader);
			propertyManager.Load(reader);

			// When bit 1 of the reader style is clear, properties missing from the stream are
			// reset to their defaults; when it is set, they keep their current values.
			bool resetMissing = ((int)((IPersistBase)reader).Style & 1) == 0;
			bool bExists = false;

			if (propertyManager.ShouldSerialize(reader, 0))
			{
				int iValue = 0;
				bExists = reader.Read("Confidence", ref iValue);

				if (bExists)
					confidence = propertyManager.Set<int>(iValue, 0);
			}

			if (resetMissing && !bExists)
				ResetConfidence();

			// Cleared so that ShowConfidence is not judged by whether Confidence was found.
			bExists = false;

			if (propertyManager.ShouldSerialize(reader, 1))
			{
				bool bValue = false;
				bExists = reader.Read("ShowConfidence", ref bValue);

				if (bExists)
					showConfidence = propertyManager.Set<bool>(bValue, 1);
			}

			if (resetMissing && !bExists)
				ResetShowConfidence();
		}

		private bool ShouldSerializeConfidence()
		{
			return propertyManager.IsSet(0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetConfidence()
		{
			confidence = propertyManager.Reset<int>(0, -1);
		}

		private bool ShouldSerializeShowConfidence()
		{
			return propertyManager.IsSet(1);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetShowConfidence()
		{
			showConfidence = propertyManager.Reset<bool>(1, false);
		}

		[NotifyParentProperty(true)]
		[DefaultValue(-1)]
		public int Confidence
		{
			get
			{
				// Example: confidence left at -1 with Statistics.Confidence of 95 returns 95; with
				// no Statistics it returns -1.
				if (confidence != -1)
					return confidence;

				if (Statistics != null)
					return Statistics.Confidence;

				return confidence;
			}
			set
			{
				confidence = propertyManager.Set<int>(value, 0);

				UpdateCalculators();
			}
		}

		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		public bool ShowConfidence
		{
			get { return showConfidence; }
			set
			{
				showConfidence = propertyManager.Set<bool>(value, 1);
				UpdateCalculators();
				RepaintStudy();
			}
		}

		protected override double GetValue(int series)
		{
			if (Statistics == null)
				return double.NaN;

			if (Calculators.Count == 0)
				return double.NaN;

			// With only one calculator, the combined slot -1 is served by series 0.
			if ((series == -1) && (Calculators.Count == 1))
				series = 0;

			// A percentage becomes a fraction, so 95 gives 0.95.
			double confidence = Confidence / 100.0;
			// ID packs the study type and the test number, so an ID of 1203 gives type value 12
			// and test number 3.
			StudyType siType = (StudyType)(ID / 100);
			int id = ID % 100;

			switch (siType)
			{
				case StudyType.Test: {
					Test test = (Test)id;

					// A single-series test has no combined result.
					if (series == -1)
						return double.NaN;

					// With ShowConfidence on, the raw test value is returned; otherwise the test
					// is judged at the confidence level and stored as 1.0 or 0.0.
					if (showConfidence)
						return Calculators[series].PerformTest(test);
					return Calculators[series].PerformTest(test, confidence) ? 1.0 : 0.0;
				}
				case StudyType.TestMulti: {
					if (showConfidence)
						return Calculators.PerformTest((TestMulti)id);
					return Calculators.PerformTest((TestMulti)id, confidence) ? 1.0 : 0.0;
				}
			}

			return double.NaN;
		}

		internal override void UpdateCalculators()
		{
			base.UpdateCalculators();
			// Slot 0 holds the combined result for series -1, and slot i + 1 holds series i, so
			// two series give three slots.
			values = new double[SeriesCount + 1];
			values[0] = GetValue(-1);

			for (int i = 0; i < SeriesCount; i++)
				values[i + 1] = GetValue(i);
		}

		string IStudy.GetValue(int series)
		{
			// A multi-series test has only the combined result, so every series reads slot 0.
			if ((StudyType)(ID / 100) == StudyType.TestMulti)
				series = -1;

			// The localized texts are fetched once and shared by all instances.
			if (passedText == null)
				passedText = Statistics.c("passed");

			if (failedText == null)
				failedText = Statistics.c("failed");

			double result = values[series + 1];

			if (double.IsNaN(result))
				return String.Empty;

			// Example: a result of 0.953 becomes FormatNumber(95.3) followed by "%".
			if (showConfidence)
				return (FormatNumber(result * 100.0) + "%");

			// Any nonzero result counts as passed.
			return result == 0.0 ? failedText : passedText;
		}

		/// <summary>
		/// Names the manager indexes that the code above writes as the literals 0 and 1.
		/// </summary>
		private static class PropertyIndexes
		{
			public const int ConfidenceIndex = 0;
			public const int ShowConfidenceIndex = 1;
		}
	}
}
