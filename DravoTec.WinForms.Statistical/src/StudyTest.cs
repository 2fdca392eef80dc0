/*
 * Runs a statistical test on the study's calculators and reports the outcome either as
 * passed/failed text or as a percentage. Calculate caches one value per series plus slot 0 for the
 * combined result (series -1), and IStudy.GetValue reads and formats that cache. GetValue decodes
 * the study kind from ID / 100 and the test from ID % 100. It returns 1 or 0 for pass or fail at
 * the Confidence level, or the raw test result when ShowConfidence is set. Setting Confidence or
 * ShowConfidence recalculates the cache.
 */
using DravoTec.WinForms.Internal;
using System.ComponentModel;

namespace DravoTec.WinForms.Statistical
{
	[TypeConverter(typeof(InstanceDescriptorConverter))]
	public class StudyTest : Study, IStudy
	{
		/// <summary>
		/// -1 means no level of its own; Confidence then follows Statistics.
		/// </summary>
		int confidenceLevel = -1;
		double[] values;
		bool showConfidence;

		/// <summary>
		/// Localized text shared by all instances and loaded on first use.
		/// </summary>
		static string passedText = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyTest()
		{
		}

		internal override void Calculate()
		{
			base.Calculate();

			// Indexes are shifted by one so series -1 maps to slot 0. Example: SeriesCount 2 gives
			// slot 0 for the combined result and slots 1 and 2 for the two series.
			values = new double[SeriesCount + 1];
			values[0] = GetValue(-1);
			for(int i = 0; i < SeriesCount; i++)
			{
				values[i + 1] = GetValue(i);
			}
		}

		string IStudy.GetValue(int series)
		{
			StudyType studyType = (StudyType)(ID / 100);

			// A multi-series test has a single result, so every series reads the combined slot.
			if(studyType == StudyType.TestMulti)
			{
				series = -1;
			}

			if(passedText == null)
			{
				passedText = Statistics.GetResourceString("passed");
			}

			if(failedText == null)
			{
				failedText = Statistics.GetResourceString("failed");
			}

			// Reads the cache filled by Calculate; series + 1 maps -1 to slot 0.
			double a = values[series + 1];
			if(double.IsNaN(a))
			{
				return string.Empty;
			}

			if(showConfidence)
			{
				// With ShowConfidence the cached value is a fraction shown as a percentage; 0.95
				// is multiplied to 95 before formatting.
				return FormatNumber(a * 100D) + "%";
			}

			// Otherwise the cached value is 1 or 0 from GetValue.
			if(a == 0)
			{
				return failedText;
			}

			return passedText;
		}

		static string failedText = null;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyTest(int id) : base(id)
		{
		}

		public StudyTest(StudyType studyType, int id) :
		  base(studyType, id)
		{
		}

		[NotifyParentProperty(true)]
		public int Confidence
		{
			get
			{
				// The stored -1 falls back to the Statistics level, but without Statistics it is
				// returned as is.
				if(Statistics != null && confidenceLevel == -1)
				{
					return Statistics.Confidence;
				}

				return confidenceLevel;
			}
			set
			{
				confidenceLevel = value;
				Calculate();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeConfidence()
		{
			return (confidenceLevel != -1);
		}

		[DefaultValue(false)]
		[NotifyParentProperty(true)]
		public bool ShowConfidence
		{
			get
			{
				return showConfidence;
			}
			set
			{
				showConfidence = value;
				Calculate();
				Repaint();
			}
		}

		protected override double GetValue(int series)
		{
			// NaN marks no result; IStudy.GetValue turns it into an empty string.
			if(Statistics == null || Calculators.Count == 0)
			{
				return double.NaN;
			}

			// With a single calculator, the combined result is the first series' result.
			if((series == -1) && (Calculators.Count == 1))
			{
				series = 0;
			}

			// Converts a percent to a fraction: 95 becomes 0.95.
			double confidence = Confidence / 100D;

			// ID packs kind and test together: ID 305 gives kind 3 and test 5.
			StudyType studyType = (StudyType)(ID / 100);
			int id = ID % 100;

			if(studyType == StudyType.Test)
			{
				Test test = (Test)id;

				// A single-series test has no combined result.
				if(series == -1)
				{
					return double.NaN;
				}
				else if(ShowConfidence)
				{
					return Calculators[series].PerformTest(test);
				}
				else
				{
					if(Calculators[series].PerformTest(test, confidence))
					{
						return 1;
					}
					else
					{
						return 0;
					}
				}
			}
			else if(studyType == StudyType.TestMulti)
			{
				TestMulti testMulti = (TestMulti)id;

				if(ShowConfidence)
				{
					return Calculators.PerformTest(testMulti);
				}
				else
				{
					if(Calculators.PerformTest(testMulti, confidence))
					{
						return 1;
					}
					else
					{
						return 0;
					}
				}
			}
			else
			{
				return double.NaN;
			}
		}

		/// <summary>
		/// Resets Confidence: the level follows the Statistics again.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetConfidence()
		{
			// Only clears the field; unlike the setter, it does not recalculate.
			confidenceLevel = -1;
		}

		/// <summary>
		/// Resets ShowConfidence to its default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetShowConfidence()
		{
			showConfidence = false;
		}

		protected override void Serialize(bool bSaving, IPersistBase pers)
		{
			base.Serialize(bSaving, pers);

			pers.Serialize("Confidence", ref confidenceLevel, -1);
			pers.Serialize("ShowConfidence", ref showConfidence, false);
		}
	}
}
