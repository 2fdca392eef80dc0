/*
 * Declares the shared vocabulary of the statistical chart add-on: enumerations naming
 * single-series analyses, tests, multi-sample analyses and tests, distribution formulas, box plot
 * parts, study groups and kinds, and stripe positions, plus the IStudy contract and two delegates.
 * Apart from the aliases, no enum assigns explicit numbers, so each member's value is its position
 * counted from zero.
 */
namespace DravoTec.WinForms.Statistical
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Adding a member in the middle renumbers every later one and changes any value stored or
	/// compared as an integer; for example, RegressionLine is 30 now.
	/// </summary>
	public enum Analysis
	{
		N,
		Min,
		Max,
		Sum,
		Median,
		Mean,
		Mode,
		Variance,
		StandardDeviation,
		CoefficientOfVariation,
		StandardError,
		LowerQuartile,
		UpperQuartile,
		IQR,
		Skewness,
		Range,
		Kurtosis,
		Covariance,
		PearsonCorrelationCoefficient,
		LinearRegressionM,
		LinearRegressionB,
		CoefficientOfDetermination,
		StandardErrorOfEstimate,
		SSR,
		SSE,
		SST,
		MSR,
		MSE,
		LinearRegressionT,
		LinearRegressionF,
		RegressionLine,
		ZScores,
		ErrorBars,
		Lowess,
		Sigma3,
		Sigma2,
		Sigma1,
		Usl,
		Lsl,
		Ppk,
		Pp,
		Cpk,
		Cp,
		Weco,
		PolynomialRegression,
		/// <summary>
		/// The regression line under the names the program asks for.
		/// </summary>
		Line = RegressionLine,
		/// <summary>
		/// Regression, like Line, has the same value as RegressionLine, so all three compare equal
		/// and cannot be separate cases in one switch.
		/// </summary>
		Regression = RegressionLine,
	}

	public enum StatisticsCommandId
	{
		LegendBox
	}

	public enum StripeType
	{
		Middle,
		Under,
		Over
	}

	public enum StudyGroup
	{
		CentralTendencyMean,
		CentralTendencyMedian,
		XYCorrelation,
		TwoPopulations,
		MatchedPopulations,
		Anova,
		Spc
	}

	public enum StudyType
	{
		Analysis,
		Test,
		AnalysisMulti,
		TestMulti,
		Distribution,
		Custom,
		/// <summary>
		/// A legend row that shows a text and, optionally, a value the program sets.
		/// </summary>
		CustomStudy = Custom,
		/// <summary>
		/// Value is a third name for Custom, so CustomStudy, Custom and Value are one value.
		/// </summary>
		Value = Custom
	}

	public enum Test
	{
		RegressionTTest,
		RegressionFTest,
		Weco,
	}

	public enum BoxPlotSeries
	{
		LowWhisker,
		LowBox,
		Median,
		HighBox,
		HighWhisker,
		OutLiers,
	}

	public enum TestMulti
	{
		TTestMeans,
		TTestEqualVariances,
		TTestDifferentVariances,
		TTestMatched,
		FTestEqual,
		FTestGreater,
		AnovaF,
	}

	public enum AnalysisMulti
	{
		EqualVariancesZ,
		PooledEstimator,
		SameVariancesT,
		SameVariancesDF,
		DifferentVariancesT,
		DifferentVariancesDF,
		MatchedSamplesT,
		MatchedSamplesDF,
		VariaceRatio,
		DFNumerator,
		DFDenominator,
		AnovaMSTR,
		AnovaSSTR,
		AnovaSSE,
		AnovaSST,
		AnovaMSE,
		AnovaDFNumerator,
		AnovaDFDenominator,
		AnovaDFTotal,
		AnovaF,
		AverageRange,
		OverallMean,
		SampleSize,
		OverallMin,
		OverallMax,
	};

	/// <summary>
	/// Each paint method gets the graphics wrapper, a target rectangle, a printing flag and two
	/// integers. GetValue returns text for one series index. Only Visible, Indented and Bold can be
	/// set.
	/// </summary>
	public interface IStudy
	{
		bool Interactive{get;}
		Color Color {get;}
		string Text{get;}
		bool Visible{get; set;}
		bool Indented{get; set;}
		bool Bold{get;set;}
		string GetValue(int series);

		bool PaintBefore(IGraphicsEx gx, Rectangle r, bool printing, int logX, int logY);
		bool PaintAfter(IGraphicsEx gx, Rectangle r, bool printing, int logX, int logY);
	}

	public delegate void StudyChangedEventHandler(object sender, StudyChangedEventArgs e);

	public enum DistributionFormula
	{
		Normal,
		T,
		F,
		ChiSquare,
		CumulativeNormal,
		CumulativeT,
		CumulativeF,
		CumulativeChiSquare,
		InverseCumulativeNormal,
		InverseCumulativeT,
		InverseCumulativeF,
		InverseCumulativeChiSquare,
		Custom
	}

	/// <summary>
	/// Maps one double to another.
	/// </summary>
	public delegate double FormulaDelegate(double x);

}
