/*
 * Defines the base statistic that is attached to a chart's Statistics object. It packs its kind
 * and index into one integer id, keeps display settings (text, indentation, bold, decimal places)
 * in slots tracked by a property manager, and produces a formatted value for each series.
 * AttachStatistics stores the owner and, when a chart is present, calls UpdateCalculators, which
 * takes the shared calculators, sets the series count and ends in UpdateValue, which repaints by
 * default. GetValue returns the fixed value when one is set, and otherwise decodes the id and
 * queries the calculators; IStudy.GetValue formats that result. Save and Load persist the settings
 * and the id by name, and the static CreateStudy overloads map an analysis or test enum to a
 * matching subclass.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;

using DravoTec.WinForms.Internal;

using PM = SysaVo.WinForms.Internal.PropertyManager;
using SG = System.Globalization;
using DravoTec.WinForms.EditorSupport;
using SysaVo.WinForms.Internal;
using System.Windows.Forms;

namespace DravoTec.WinForms.Statistical
{
	/// <summary>
	/// Base class of all the Statistics used in charting.
	/// </summary>
	[TypeConverter(typeof(StudyInstanceDescriptorConverter))]
	public class Study : IPropertyManagerContainer, IStudy, IPersistable
	{
		/// <summary>
		/// Tracks which of the five slots have been set or changed; slot numbers come from
		/// SlotIndexes and line up with the positions in propertyNames.
		/// </summary>
		private PM propertyManager = new PM(propertyNames, new int[]
			{
				4
			});

		/// <summary>
		/// Multiplier that splits id into a type part and an index part, so an index must stay
		/// below 100 to decode correctly.
		/// </summary>
		internal const int TypeScale = 100;

		/// <summary>
		/// Persistence keys, indexed by SlotIndexes; the order here must match the slot constants.
		/// </summary>
		private static readonly string[] propertyNames = new [] 
		{ 
			"Text", 
			"Indented", 
			"Bold", 
			"Decimals", 
			"ID" 
		};

		private Statistics statistics;
		private int id;
		private string text;
		private bool indented;
		private bool bold;
		/// <summary>
		/// Filled only by UpdateCalculators; GetValue reads it whenever no fixed value is set.
		/// </summary>
		private CalculatorMulti calculators;
		private int seriesCount;
		private int decimals;
		/// <summary>
		/// NaN means no fixed value, so GetValue computes from the calculators instead.
		/// </summary>
		private double fixedValue;

		#region IPropertyManagerContainer Members

		/// <exclude/>
		[CLSCompliant(false)]
		protected virtual void ResolveNestedProperties(BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)
		{
			// State is written first, and only then are the set and dirty flags reported to the
			// caller.
			propertyManager.SaveState(savedPropertyManagers, level, index);
			isAnyPropertySet = propertyManager.IsAnySet;
			isAnyPropertyDirty = propertyManager.IsAnyDirty;
		}

		void IPropertyManagerContainer.ResolveNestedProperties(BinaryWriter writer, Int32 level, Int32 index, Boolean reverseOperations, out Boolean isAnyPropertySet, out Boolean isAnyPropertyDirty)
		{
			ResolveNestedProperties(writer, level, index, reverseOperations, out isAnyPropertySet, out isAnyPropertyDirty);
		}

		/// <exclude/>
		[CLSCompliant(false)]
		protected virtual void RestorePropertyManagers(BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
		{
			propertyManager.RestoreFromState(savedPropertyManagers, level, index);
		}

		void IPropertyManagerContainer.RestorePropertyManagers(BinaryReader reader, Int32 level, Int32 index, Boolean reverseOperations)
		{
			RestorePropertyManagers(reader, level, index, reverseOperations);
		}

		/// <exclude/>
		protected virtual void ResetDirty()
		{
			propertyManager.ResetDirty();
		}

		void IPropertyManagerContainer.ResetDirty()
		{
			ResetDirty();
		}

		/// <exclude/>
		protected virtual void MakeSetDirty()
		{
			propertyManager.MakeSetDirty();
		}

		void IPropertyManagerContainer.MakeSetDirty()
		{
			MakeSetDirty();
		}

		#endregion

		#region IPersistable Members

		void IPersistable.Save(IPersistWriter writer)
		{
			Save(writer);
		}

		/// <exclude/>
		[CLSCompliant(false)]
		protected virtual void Save(IPersistWriter writer)
		{
			propertyManager.Save(writer);

			// Each slot-backed setting is written only when the property manager reports that it
			// should be serialized, while the id below is always written.
			if (propertyManager.ShouldSerialize(writer, SlotIndexes.FirstSlot)) writer.Write(propertyNames[SlotIndexes.FirstSlot], text);

			if (propertyManager.ShouldSerialize(writer, SlotIndexes.SecondSlot)) writer.Write(propertyNames[SlotIndexes.SecondSlot], indented);

			if (propertyManager.ShouldSerialize(writer, SlotIndexes.ThirdSlot)) writer.Write(propertyNames[SlotIndexes.ThirdSlot], bold);

			if (propertyManager.ShouldSerialize(writer, SlotIndexes.FourthSlot)) writer.Write(propertyNames[SlotIndexes.FourthSlot], decimals);

			writer.Write(propertyNames[SlotIndexes.FifthSlot], id);
		}

		void IPersistable.Load(IPersistReader reader)
		{
			Load(reader);
		}

		/// <exclude/>
		[CLSCompliant(false)]
		protected virtual void Load(IPersistReader reader)
		{
			propertyManager.Load(reader);

			// When bit 0 of the reader style is clear, any setting that is absent or fails to read
			// is reset to its default; when the bit is set, the current value is left in place.
			bool isDefault = ((int)reader.Style & 1) == 0;
			bool success = false;

			if (propertyManager.ShouldSerialize(reader, SlotIndexes.FirstSlot))
			{
				string str = null;
				// Text #1
				success = reader.Read(propertyNames[SlotIndexes.FirstSlot], ref str);

				if (success)
					text = propertyManager.Set<string>(str, SlotIndexes.FirstSlot);
			}

			if (isDefault && !success) ResetText();

			success = false;

			if (propertyManager.ShouldSerialize(reader, SlotIndexes.SecondSlot))
			{
				bool value = false;
				// Indented #2
				success = reader.Read(propertyNames[SlotIndexes.SecondSlot], ref value);

				if (success)
					indented = propertyManager.Set<bool>(value, SlotIndexes.SecondSlot);
			}

			if (isDefault && !success) ResetIndented();

			success = false;

			if (propertyManager.ShouldSerialize(reader, SlotIndexes.ThirdSlot))
			{
				bool value = false;
				// Bold #3
				success = reader.Read(propertyNames[SlotIndexes.ThirdSlot], ref value);

				if (success)
					bold = propertyManager.Set<bool>(value, SlotIndexes.ThirdSlot);
			}

			if (isDefault && !success) ResetBold();

			success = false;

			if (propertyManager.ShouldSerialize(reader, SlotIndexes.FourthSlot))
			{
				int value = 0;
				// Decimals #4
				success = reader.Read(propertyNames[SlotIndexes.FourthSlot], ref value);

				if (success)
					decimals = propertyManager.Set<int>(value, SlotIndexes.FourthSlot);
			}

			if (isDefault && !success) ResetDecimals();

			success = false;

			if (propertyManager.ShouldSerialize(reader, SlotIndexes.FifthSlot))
			{
				int value = 0;
				// ID #5
				success = reader.Read(propertyNames[SlotIndexes.FifthSlot], ref value);

				// The id bypasses the property manager, so it never counts as a set or dirty slot.
				if (success)
					id = value;
			}

			// A missing id falls back to 0 here, not to the 500 that the parameterless constructor
			// uses.
			if (isDefault && !success)
				id = 0;
		}

		private bool ShouldSerializeText()
		{
			return propertyManager.IsSet(SlotIndexes.FirstSlot);
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetText()
		{
			// Stores null, so the next Text read fetches the text from the attached Statistics
			// again.
			text = propertyManager.Reset<string>(SlotIndexes.FirstSlot, null);
		}

		private bool ShouldSerializeIndented()
		{
			return propertyManager.IsSet(SlotIndexes.SecondSlot);
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetIndented()
		{
			indented = propertyManager.Reset<bool>(SlotIndexes.SecondSlot, true);
		}

		private bool ShouldSerializeBold()
		{
			return propertyManager.IsSet(SlotIndexes.ThirdSlot);
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBold()
		{
			bold = propertyManager.Reset<bool>(SlotIndexes.ThirdSlot, false);
		}

		private bool ShouldSerializeDecimals()
		{
			return propertyManager.IsSet(SlotIndexes.FourthSlot);
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetDecimals()
		{
			decimals = propertyManager.Reset<int>(SlotIndexes.FourthSlot, 4);
		}

		#endregion

		private static class SlotIndexes
		{
			public const int FirstSlot = 0x00000000;
			public const int SecondSlot = 0x00000001;
			public const int ThirdSlot = 0x00000002;
			public const int FourthSlot = 0x00000003;
			public const int FifthSlot = 0x00000004;
		}

		/// <exclude/>
		[HiddenAPI]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Study()
		{
			// These defaults match the Reset methods and DefaultValue attributes; bold stays false
			// from field initialization. An id of 500 decodes to type 5, index 0.
			indented = true;
			decimals = 4;
			seriesCount = 0;
			fixedValue = double.NaN;
			this.id = 500;
		}

		/// <exclude/>
		[HiddenAPI]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Study(int id) : this()
		{
			this.id = id;
		}

		/// <summary>
		/// Initializes a new instance of the Study class.
		/// </summary>
		/// <param name="studyType">StudyType</param>
		/// <param name="id">int</param>
		public Study(StudyType studyType, int id) : this()
		{
			// Example: if the study type converts to 2 and id is 7, the stored id is 2 * 100 + 7 =
			// 207, which later decodes back as 207 / 100 = 2 and 207 % 100 = 7.
			this.id = (int)studyType * TypeScale + id;
		}

		#region Non-Inlined

		internal bool IsBasicStudyType()
		{
			// Integer division recovers the type; for example, an id of 500 gives 5 (basic) and
			// 612 gives 6 (not basic).
			StudyType studyType = (StudyType)(this.id / TypeScale);
			return (int)studyType <= 5;
		}

		#endregion

		#region Static Methods

		#region Creation

		/// <summary>
		/// Creates Study object with specified Analysis
		/// </summary>
		/// <param name="analysis">Analysis param</param>
		public static Study CreateStudy(Analysis analysis)
		{
			// Cases that break, along with any value not listed, fall through to a plain Study
			// built at the end.
			switch (analysis)
			{
				case Analysis.ErrorBars: return new StudyErrorBars();
				case Analysis.RegressionLine: return new StudyLinearRegression(); // return a standard Linear Regression study
				case Analysis.Median:
				case Analysis.Mean:
				case Analysis.Mode:
				case Analysis.Usl:
				case Analysis.Lsl:
					return new StudyConstant(StudyType.Analysis, (int)analysis);
				case Analysis.Variance:	// for the following the default constructor is used everytime
				case Analysis.StandardDeviation:
				case Analysis.CoefficientOfVariation:
				case Analysis.StandardError:
				case Analysis.Ppk:
				case Analysis.Pp:
				case Analysis.Cpk:
				case Analysis.Cp:
				case Analysis.Weco:
					break;
				case Analysis.ZScores:
					return new StudyZScores();
				case Analysis.Sigma1:
				case Analysis.Sigma2:
				case Analysis.Sigma3:
					return new StudyStripe(StudyType.Analysis, (int)analysis, StripeType.Middle);
				case Analysis.Lowess:
					return new StudyLowess();
				case Analysis.PolynomialRegression:
					return new StudyPolynomialRegression();
				case Analysis.UpperQuartile:
					return new StudyStripe(StudyType.Analysis, (int)analysis, StripeType.Over);
				case Analysis.LowerQuartile:
					return new StudyStripe(StudyType.Analysis, (int)analysis, StripeType.Under);
			}

			return new Study(StudyType.Analysis, (int)analysis);
		}

		/// <summary>
		/// Creates Study object with specified AnalysisMulti
		/// </summary>
		/// <param name="analysis">AnalysisMulti param</param>
		public static Study CreateStudy(AnalysisMulti analysis)
		{
			// Only OverallMean gets a constant study; every other multi analysis becomes a plain
			// Study.
			if (analysis == AnalysisMulti.OverallMean)
				return new StudyConstant(StudyType.AnalysisMulti, (int)analysis); // return a StudyConstant(StudyType, AnalysisMulti)

			return new Study(StudyType.AnalysisMulti, (int)analysis);
		}

		/// <summary>
		/// BETA: Creates Test study with specified Test
		/// </summary>
		/// <param name="test">Test param</param>
		public static StudyTest CreateStudy(Test test)
		{
			return new StudyTest(StudyType.Test, (int)test);
		}

		/// <summary>
		/// BETA: Creates Test study with specified TestMulti
		/// </summary>
		/// <param name="test">TestMulti param</param>
		public static StudyTest CreateStudy(TestMulti test)
		{
			return new StudyTest(StudyType.TestMulti, (int)test);
		}

		/// <summary>
		/// BETA: Creates StudyFormula object with specified Formula
		/// </summary>
		/// <param name="distribution">Type of formula used to create distribution</param>
		public static StudyFormula CreateStudy(DistributionFormula distribution)
		{
			return new StudyDistribution(distribution);
		}

		#endregion

		#endregion

		#region Inlined

		internal virtual void AttachStatistics(Statistics stats)
		{
			statistics = stats;

			// Without a chart the owner is still stored, but the calculators and series count are
			// not refreshed.
			if (statistics != null && statistics.Chart != null)
			{
				statistics.m();

				UpdateCalculators();
			}
		}

		internal virtual void RefreshStudy()
		{
			RepaintStudy();
		}

		internal virtual void UpdateCalculators()
		{
			if (statistics != null)
			{
				calculators = statistics.Calculators;

				StudyType studyType = (StudyType)(id / TypeScale);

				// Analysis and Test studies count one series per calculator; every other type
				// counts as a single series.
				seriesCount = ((studyType == StudyType.Analysis || studyType == StudyType.Test) ? calculators.Count : 1);

				if (statistics.ShouldSerializeLegendBox())
					statistics.LegendBox.a(true);

				UpdateValue();
			}
		}

        #endregion

        #region Protected Members

        /// <exclude/>
        protected void RepaintStudy()
		{
			// Does nothing while the study is detached.
			if (statistics != null)
			{
				if (statistics.ShouldSerializeLegendBox())
					statistics.LegendBox.f();

				if (statistics.Ambient != null)
					((IDisplayAmbient)statistics.Ambient).Repaint();
			}
		}

		/// <exclude/>
		protected virtual double GetValue(int series)
		{
			// An explicitly set Value takes priority over anything the calculators return.
			if (double.IsNaN(fixedValue))
			{
				if (statistics == null)
				{
					return double.NaN;
				}

				if (calculators.Count == 0)
				{
					return double.NaN;
				}

				// -1 is treated as the sole series when exactly one calculator exists; with
				// several calculators an Analysis study returns NaN for -1.
				if (series == -1 && calculators.Count == 1)
				{
					series = 0;
				}
				
				StudyType studyType = (StudyType)(id / TypeScale);
				// Example: an id of 207 gives index 7, which is cast to the Analysis or
				// AnalysisMulti member to query.
				int index = id % TypeScale;

				switch(studyType)
				{
					case StudyType.Analysis:
						if (series == -1)
							return double.NaN;

						return calculators[series].Get((Analysis)index);

					case StudyType.Test:
						return double.NaN;

					case StudyType.AnalysisMulti:
						// Multi analyses are answered by the calculator collection as a whole
						// rather than by one series.
						return calculators.Get((AnalysisMulti)index);

					default: 
						return double.NaN;
				}
			}
			return fixedValue;
		}

		/// <exclude/>
		protected Statistics Statistics
		{ get { return statistics; } }

		/// <exclude/>
		protected CalculatorMulti Calculators
		{ get { return calculators; } }

		/// <exclude/>
		protected int SeriesCount
		{ get { return seriesCount; } }

		#endregion

		#region Properties

		/// <exclude/>
		[NotifyParentProperty(true)]
		public virtual string Text
		{
			get 
			{
				// A null text is looked up from the owner by id and cached without marking the
				// slot as set, so ShouldSerializeText stays false.
				if (text == null)
				{
					if (statistics != null) 
						text = statistics.c(id.ToString());
					else 
						return text;
				}
				return text; 
			}
			set 
			{ 
				// Setting through the property manager marks the slot as set, so Save persists it,
				// and the repaint shows the change at once.
				text = propertyManager.Set<string>(value, SlotIndexes.FirstSlot);
				RepaintStudy();
			}
		}

		/// <exclude/>
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool Indented
		{ 
			get 
			{ return indented; } 
			set 
			{
				indented = propertyManager.Set<bool>(value, SlotIndexes.SecondSlot);
				RepaintStudy();
			} 
		}

		/// <exclude/>
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		public bool Bold
		{ 
			get 
			{ return bold; } 
			set 
			{
				bold = propertyManager.Set<bool>(value, SlotIndexes.ThirdSlot);
				RepaintStudy();
			} 
		}

		/// <exclude/>
		[NotifyParentProperty(true)]
		[DefaultValue(4)]
		public int Decimals
		{ 
			get 
			{ return decimals; } 
			set 
			{
				decimals = propertyManager.Set<int>(value, SlotIndexes.FourthSlot);
				RepaintStudy();
			} 
		}

		/// <exclude/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double Value
		{
			get { return fixedValue; }
			set
			{ 
				// Assigning NaN switches the study back to values calculated by the calculators.
				fixedValue = value;
				UpdateValue();
			}
		}

		/// <exclude/>
		public int ID
		{ get { return id; } }

		/// <exclude/>
		public override string ToString()
		{
			return Text;
		}

		#endregion

		#region Overridable Methods

		/// <exclude/>
		protected virtual void UpdateValue()
		{
			RepaintStudy();
		}

		/// <exclude/>
		protected string FormatNumber(double d)
		{
			if (double.IsNaN(d))
			{
				StudyType studyType = (StudyType)(id / TypeScale);

				// NaN becomes padding for types below 5, for example four spaces when decimals is
				// 4; for other types it becomes null.
				if ((int)studyType < 5)
					return new string(' ', decimals);
				else
					return null;
			}
			
			// With decimals at 4 this is format N4, so 1234.56789 prints as 1,234.5679 in an en-US
			// culture; the owner's culture is used when one is attached.
			string format = "N" + decimals;
			return d.ToString(format, statistics == null ? SG.CultureInfo.CurrentCulture : statistics.Culture);
		}

		#endregion

		#region IStudy Members

		/// <summary>
		/// The base study is never interactive or visible, ignores attempts to set visibility, and
		/// paints nothing.
		/// </summary>
		bool IStudy.Interactive
		{ get { return false; } }

		bool IStudy.Visible
		{
			get { return false; }
			set { }
		}

		Color IStudy.Color
		{ get { return Color.Empty; } }

		string IStudy.GetValue(int series)
		{
			// Joins the numeric lookup to the formatting rules for NaN and decimals.
			return FormatNumber(GetValue(series));
		}

		bool IStudy.PaintBefore(IGraphicsEx graphics, Rectangle bounds, bool flag, int first, int second)
		{
			return false;
		}

		bool IStudy.PaintAfter(IGraphicsEx graphics, Rectangle bounds, bool flag, int first, int second)
		{
			return false;
		}

		#endregion
	}

}
