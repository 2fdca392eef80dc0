using System;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;

using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
	/// <summary>
	/// Summary description for Study.
	/// </summary>
	[TypeConverter(typeof(InstanceDescriptorConverter))]
	public class Study : IStudy, IPersistable
	{
		#region Constants
		/// <summary>
		/// A study ID packs the study type and the per-type id as type * IdStep + id, so each
		/// per-type id has to stay below 100. For example, a StudyType with value 2 and an id of 7
		/// gives ID 207.
		/// </summary>
		internal const int IdStep = 100;
		#endregion

		#region Fields
		private Statistics pStatistics;
		private int pID;
		private string pText;
		private bool pIndented;
		private bool pBold;
		private CalculatorMulti pCalculators;
		private int pCalculatorsCount;
		private int pDecimals;
		private double pValue;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates an empty instance of Study.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Study()
		{
			// unknown or custom
			pIndented = true;
			pDecimals	= 4;
			pCalculatorsCount = 0;
			pValue = Double.NaN;
			// 500 is the ID used for an unknown or custom study. Decoded with IdStep it gives type
			// 5 and id 0.
			pID = 500;
		}

		/// <summary>
		/// Creates an instance of Study with specified id, unknown or custom type.
		/// </summary>
		/// <param name="id">Study identifier.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Study(int id) : this()
		{
			pID = id;
		}

		/// <summary>
		/// Creates an instance of Study with specified type and identifier.
		/// </summary>
		/// <param name="studyType">Study type.</param>
		/// <param name="id">Study identifier.</param>
		public Study(StudyType studyType, int id)
			: this()
		{
			// See IdStep. The id is not range-checked here, so an id of 100 or more would spill
			// into the next type.
			pID = (int) studyType * IdStep + id;
		}

		/// <summary>
		/// Creates an instance of Study with specified type and the identifier 0.
		/// </summary>
		/// <param name="studyType">Study type.</param>
		public Study(StudyType studyType)
			: this(studyType, 0)
		{
		}
		#endregion

		#region Methods

        internal bool IsAnalysis()
        {
            // This relies on the StudyType order: every type whose value is at most AnalysisMulti
            // counts as an analysis.
            StudyType studyType = (StudyType) (pID / Study.IdStep);
            return (studyType <= StudyType.AnalysisMulti);
        }

        void IPersistable.Serialize(bool bSaving, IPersistBase pers)
        {
            Serialize(bSaving, pers);
        }

        #region Serialize
        /// <summary>
		/// Serializes a study.
		/// </summary>
		/// <param name="bSaving">Indicates whether serialization is in progress.</param>
		/// <param name="pers">Serialization helper.</param>
        protected virtual void Serialize(bool bSaving, IPersistBase pers)
		{
			pers.Serialize("Text", ref pText);
			// The ID is persisted, so a changed IdStep or StudyType numbering would misread saved
			// studies.
			pers.Serialize("Id", ref pID, -1);
			pers.Serialize("Indented", ref pIndented, true);
			pers.Serialize("Bold", ref pBold, false);
			pers.Serialize("Decimals", ref pDecimals, 4);
			
			// A custom Value is only stored from file version 2 on; older files keep the NaN set
			// by the constructor.
			if (pers.FileVersion >= 2)
				pers.Serialize("Value", ref pValue, Double.NaN);
		}
		#endregion

		#region CreateStudy
		/// <summary>
		/// Creates a known regression analysis of a given type.
		/// </summary>
		/// <param name="analysis">Analysis type.</param>
		/// <returns>Regression analysis instance.</returns>
		public static Study CreateStudy(Analysis analysis)
		{
			switch (analysis)
			{
				case Analysis.Median:
				case Analysis.Mean:
				case Analysis.Mode:
					// Median, mean and mode map to StudyConstant, as do Usl and Lsl below.
					// Variance and the other statistics shown only as numbers use the plain Study.
					return new StudyConstant(StudyType.Analysis, (int) analysis);
				case Analysis.Variance:
				case Analysis.StandardDeviation:
				case Analysis.CoefficientOfVariation:
				case Analysis.StandardError:
				case Analysis.Ppk:
				case Analysis.Pp:
				case Analysis.Cpk:
				case Analysis.Cp:
				case Analysis.Weco:
					return new Study(StudyType.Analysis, (int) analysis);
				case Analysis.LowerQuartile:
					return new StudyStripe(StudyType.Analysis, (int) analysis, StripeType.Under);
				case Analysis.UpperQuartile:
					return new StudyStripe(StudyType.Analysis, (int) analysis, StripeType.Over);
				case Analysis.RegressionLine:
					return new StudyLinearRegression();
				case Analysis.ZScores:
					return new StudyZScores();
				case Analysis.ErrorBars:
					return new StudyErrorBars();
				case Analysis.Lowess:
					return new StudyLowess();
                case Analysis.PolynomialRegression:
                    return new StudyPolynomialRegression();
                case Analysis.Sigma3:
				case Analysis.Sigma2:
				case Analysis.Sigma1:
					return new StudyStripe(StudyType.Analysis, (int) analysis, StripeType.Middle);
				case Analysis.Usl:
				case Analysis.Lsl:
					return new StudyConstant(StudyType.Analysis, (int) analysis);
			}
            // Any analysis not listed above falls back to a plain value-only Study.
            return new Study(StudyType.Analysis, (int) analysis);
        }

        /// <summary>
        /// Creates a know multiseries analysis of a given type.
        /// </summary>
        /// <param name="analysis">Analysis type.</param>
        /// <returns>Multiseries analysis instance.</returns>
        public static Study CreateStudy(AnalysisMulti analysis)
		{
			switch (analysis)
			{
				case AnalysisMulti.OverallMean: return new StudyConstant(StudyType.AnalysisMulti, (int) analysis);
			}
			return new Study(StudyType.AnalysisMulti, (int) analysis);
		}

		/// <summary>
		/// Creates a known statistical test of a given type.
		/// </summary>
		/// <param name="test">Test type.</param>
		/// <returns>Statistical test instance.</returns>
		public static StudyTest CreateStudy(Test test)
		{
			return new StudyTest(StudyType.Test, (int) test);
		}

		/// <summary>
		/// Creates a known multiseries statistical test of a given type.
		/// </summary>
		/// <param name="test">Test type.</param>
		/// <returns>Statistical test instance.</returns>
		public static StudyTest CreateStudy(TestMulti test)
		{
			return new StudyTest(StudyType.TestMulti, (int) test);
		}

		/// <summary>
		/// Creates a new instance of a formula to evaluate using statistical distributions.
		/// </summary>
		/// <param name="distribution">Distribution function.</param>
		/// <returns>Formula instance.</returns>
		public static StudyFormula CreateStudy(DistributionFormula distribution)
		{
			return new StudyDistribution(distribution);
		}
		#endregion

		#region Repaint
		/// <summary>
		/// Repaints control that display study.
		/// </summary>
		protected void Repaint()
		{
			if (pStatistics == null)
				return;
			// The legend box is repainted only when the statistics object would serialize one, so
			// it is not touched when none is in use.
			if (pStatistics.ShouldSerializLegendBox())
				pStatistics.LegendBox.Repaint();
			if (pStatistics.Ambient == null)
				return;
			((IAmbientDisplay) pStatistics.Ambient).Repaint();
		}
		#endregion

		#region GetValue
		/// <summary>
		/// Gets the calculated value.
		/// </summary>
		/// <param name="series">The zero-based index of the known series or -1 for averaged values.</param>
		/// <returns>The value of the calculated statistic or math.NaN.</returns>
		protected virtual double GetValue(int series)
		{
			// test for a custom definition
			if (!Double.IsNaN(pValue))
				return pValue;
			// test data availability
			if (pStatistics == null)
				return Double.NaN;
			// pCalculators is set by Calculate(); calling this before Calculate() while
			// pStatistics is already set would dereference null.
			if (pCalculators.Count == 0)
				return Double.NaN;
			// test for single-series analysis
			if (series == -1 && pCalculators.Count == 1)
				series = 0;
			// get analysis
			StudyType ptype = (StudyType) (pID / Study.IdStep);
			int pctid = pID % Study.IdStep;
			switch (ptype)
			{
				case StudyType.Analysis:
					// Single-series analyses need a concrete series. -1 asks for averaged values
					// and yields NaN unless there is exactly one calculator, which was mapped to
					// series 0 above.
					if (series != -1)
						return pCalculators[series].Get((Analysis) pctid);
					return Double.NaN;
				case StudyType.AnalysisMulti:
					// Multiseries analyses ignore the series index and use the whole calculator
					// collection.
					return pCalculators.Get((AnalysisMulti) pctid);
				case StudyType.Test:
					// Tests produce no value here; derived study classes supply their own.
					return Double.NaN;
			}
            return Double.NaN;
		}
		#endregion

		#region Attach/Detach/Calculate
		internal virtual void Attach(Statistics statistics)
		{
			pStatistics = statistics;
			if (pStatistics == null)
				return;
			if (pStatistics.Chart == null)
				return;
			// The statistics are recalculated before this study reads its calculators, so
			// Calculate() sees current data.
			pStatistics.CalcOnChange();
			Calculate();
		}

		internal virtual void Recalculate()
		{
			Repaint();
		}

		internal virtual void Calculate()
		{
			if (pStatistics == null)
				return;
			pCalculators = pStatistics.Calculators;
			StudyType t = (StudyType) (pID / Study.IdStep);
			// For Analysis and Test studies there is one value per series; every other type,
			// including multiseries ones, counts as a single value.
			pCalculatorsCount = ((t == StudyType.Analysis || t == StudyType.Test) ? pCalculators.Count : 1);
			if (pStatistics.ShouldSerializLegendBox())
				pStatistics.LegendBox.SetValuesChanged(true);
			UpdateValue();
		}

		/// <summary>
		/// Indicates that a study's value has changed. Shall be overriden in the derived classes
		/// to make sure that a visible representation is updated as well.
		/// </summary>
		protected virtual void UpdateValue()
		{
			Repaint();
		}
		#endregion

		/// <summary>
		/// Formats a study value using the configured number of decimal places.
		/// </summary>
		/// <param name="d">Value to format.</param>
		/// <returns>Formatted value, blanks or null when the value is not available.</returns>
		protected string FormatNumber(double d)
		{
			if (!Double.IsNaN(d))
                return d.ToString("N" + pDecimals, (pStatistics != null) ? pStatistics.Culture : System.Globalization.CultureInfo.CurrentCulture);
            StudyType studyType = (StudyType) (pID / IdStep);
            // When the value is NaN, types from AnalysisMulti upward return null; lower types
            // return pDecimals spaces, for example four blanks with the default, as a blank cell
            // in the legend.
            if (studyType >= StudyType.AnalysisMulti)
                return null;
            return new string(' ', pDecimals);
        }

		#endregion	
	
		#region Properties

		/// <summary>
		/// Returns the statistics instance that owns a study.
		/// </summary>
		protected Statistics Statistics {get { return pStatistics; }}

		/// <summary>
		/// Returns the collection of calculators for a statistics instance.
		/// </summary>
		protected CalculatorMulti Calculators {get { return pCalculators; }}

		/// <summary>
		/// Returns the precalculated calculators count depending on the associated analysis type.
		/// </summary>
		protected int SeriesCount {get { return pCalculatorsCount; }}

		#region IStudy Members

		bool IStudy.Interactive
		{
			get { return false; }
		}

		bool IStudy.Visible
		{
			get { return false; }
			set { }
		}

		Color IStudy.Color
		{
			get { return Color.Empty; }
		}

		string IStudy.GetValue(int series)
		{
			return FormatNumber(GetValue(series));
		}

		bool IStudy.PaintBefore(IGraphicsEx gx, Rectangle r, bool printing, int logX, int logY)
		{
			return false;
		}

		bool IStudy.PaintAfter(IGraphicsEx gx, Rectangle r, bool printing, int logX, int logY)
		{
			return false;
		}

		#endregion

		/// <summary>
		/// Specifies a text displayed by the study. Note that if a text is not specified by user,
		/// it is supplied by the library using standard label.
		/// </summary>
		[NotifyParentProperty(true)]
		public virtual string Text
		{
			get
			{
				// A null text is filled lazily from the locale string keyed by the numeric ID, and
				// it is cached. After that ShouldSerializeText() reports true even though the user
				// never set a text.
				if (pText == null)
					if (pStatistics != null)
						pText = pStatistics.GetResourceString(pID.ToString());
				return pText;
			}
            set
            {
                pText = value;
                this.Repaint();
            }
        }

        /// <summary>
		/// Specifies whether study displays label inside legend box.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool Indented
		{
			get { return pIndented; }
			set { pIndented = value; Repaint(); }
		}

		/// <summary>
		/// Specifies whether study displays label with bold font.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		public bool Bold
		{
			get { return pBold; }
			set { pBold = value; Repaint(); }
		}

		/// <summary>
		/// Specifies a number of decimal places to display in the statistical legend. Note 
		/// that statistical legend displays alway the exact number of places.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(4)]
		public int Decimals
		{
			get { return pDecimals; }
			set { pDecimals = value; Repaint(); }
		}

		/// <summary>
		/// Specifies a custom study value.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double Value
		{
			get { return pValue; }
			// NaN clears a custom value, and GetValue then falls back to the calculated statistic.
			set { pValue = value; UpdateValue(); }
		}

		/// <summary>
		/// Return the identifier of a study.
		/// </summary>
		public int ID {get { return pID; }}

		/// <summary>
		/// Returns a string representing the current study content.
		/// </summary>
		/// <returns>Study's text.</returns>
		public override string ToString() 
		{
			return Text;
		}

		/// <summary>
		/// Determines whether a study's name shall be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeText()
		{
			// This pairs with the Text property by the ShouldSerialize naming convention, so
			// designer code writes the text only when it is non-null.
			return pText != null;
		}

		/// <summary>
		/// Resets Text to the standard label.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetText()
		{
			pText = null;
		}

		/// <summary>
		/// Resets Indented to its default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetIndented()
		{
			pIndented = true;
		}

		/// <summary>
		/// Resets Bold to its default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBold()
		{
			pBold = false;
		}

		/// <summary>
		/// Resets Decimals to its default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetDecimals()
		{
			pDecimals = 4;
		}
		#endregion
	}
}
