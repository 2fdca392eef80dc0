/*
 * Holds the studies shown by a Statistics owner and keeps each one tied to it. Inserting a study
 * attaches it, removing one or clearing the list calls Recalculate on the studies, and each change
 * raises the owner's item-changed notice. The typed Add overloads build a study through
 * Study.CreateStudy and pass it to Add(Study). Add(StudyGroup) builds a titled block of related
 * studies in a fixed order.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
	#region StudyChangedEventArgs class
	/// <summary>
	/// Carries the changed study to event handlers; only code inside this assembly can create one.
	/// </summary>
	public sealed class StudyChangedEventArgs : System.EventArgs
	{
		Study study;

		internal StudyChangedEventArgs (Study study)
		{
			this.study = study;
		}
		public Study Study
		{
			get {return study;}
		}
	}
	#endregion

	#region StudiesCollection class
	public sealed class StudiesCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// The owner that inserted studies attach to. It is null after the parameterless
		/// constructor, and then insert, remove and clear skip the change notice.
		/// </summary>
		Statistics statistics;

		public StudiesCollection ()
		{
		}

		internal StudiesCollection (Statistics statistics)
		{
			this.statistics = statistics;
		}

		internal void UpdateAll ()
		{
			foreach (Study study in List)
				study.Calculate ();
		}

		internal void DetachAll ()
		{
			foreach (Study study in List)
				study.Recalculate ();
		}

		/// <summary>
		/// Stores the new owner first so that later inserts use it, then attaches each existing
		/// study to it.
		/// </summary>
		internal void SetStatistics (Statistics statistics)
		{
			this.statistics = statistics;
			foreach (Study study in List)
				study.Attach (statistics);
		}

		/// <summary>
		/// CollectionBase calls this before the item enters the inner list, so the owner is
		/// notified while Count still excludes it. Items that are not a Study are stored without
		/// attaching.
		/// </summary>
		protected override void OnInsert (int index, object item)
		{
			base.OnInsert (index, item);
			Study study = item as Study;
			if (study != null)
				study.Attach (statistics);
			if (statistics != null)
				statistics.OnItemsChanged ();
		}

		/// <summary>
		/// Also runs before the item leaves the inner list, so the study is recalculated while it
		/// is still present.
		/// </summary>
		protected override void OnRemove (int index, object item)
		{
			Study study = item as Study;
			if (study != null)
				study.Recalculate ();
			base.OnRemove (index, item);
			if (statistics != null)
				statistics.OnItemsChanged ();
		}

		protected override void OnClear ()
		{
			base.OnClear ();
			// OnClear runs before CollectionBase empties the inner list, so DetachAll still
			// reaches every study.
			DetachAll ();
			if (statistics != null && statistics.ShouldSerializLegendBox ())
				statistics.LegendBox.SetValuesChanged (true);
			if (statistics != null)
				statistics.OnItemsChanged ();
		}

		/// <summary>
		/// Studies whose ID is -1 are dropped without notice, so the typed overloads can return a
		/// study that never entered the list.
		/// </summary>
		public void Add (Study study)
		{
			if (study.ID != -1)
				List.Add (study);
		}

		public StudyCustom AddTitle (string text)
		{
			StudyCustom study = new StudyCustom (0, text);
			Add (study);
			return study;
		}
		/// <summary>
		/// Each group starts with a title row and then its studies in display order. The title text
		/// comes from the owner's resources, so the owner must be set first. An unmatched group
		/// adds nothing.
		/// </summary>
		public void Add (StudyGroup group)
		{
			switch (group)
			{
				case StudyGroup.CentralTendencyMean:
					AddTitle (statistics.GetResourceString ("ct"));
					Add (Analysis.Mean);
					Add (Analysis.Range);
					Add (Analysis.StandardDeviation);
					Add (Analysis.Variance);
					Add (Analysis.StandardError);
					Add (Analysis.Skewness);
					Add (Analysis.Kurtosis);
					Add (Analysis.ZScores);
					Add (Analysis.ErrorBars);
					break;
				case StudyGroup.CentralTendencyMedian:
					AddTitle (statistics.GetResourceString ("ct"));
					Add (Analysis.Median);
					Add (Analysis.Range);
					Add (Analysis.LowerQuartile);
					Add (Analysis.UpperQuartile);
					Add (Analysis.IQR);
					break;
				case StudyGroup.Spc:
					AddTitle (statistics.GetResourceString ("spc"));
					Add (Analysis.Mean);
					Add (Analysis.Sigma1);
					Add (Analysis.Sigma2);
					Add (Analysis.Sigma3);
					Add (Analysis.Usl);
					Add (Analysis.Lsl);
					Add (Analysis.Cpk);
					Add (Test.Weco);
					break;
				case StudyGroup.XYCorrelation:
					AddTitle (statistics.GetResourceString ("xy"));
					Add (Analysis.RegressionLine);
					Add (Analysis.PearsonCorrelationCoefficient);
					Add (Analysis.CoefficientOfDetermination);
					Add (Analysis.StandardErrorOfEstimate);
					Add (Test.RegressionFTest);
					Add (Test.RegressionTTest);
					break;
				case StudyGroup.TwoPopulations:
					AddTitle (statistics.GetResourceString ("2p"));
					Add (TestMulti.FTestEqual);
					Add (TestMulti.TTestMeans);
					break;
				case StudyGroup.MatchedPopulations:
					AddTitle (statistics.GetResourceString ("mp"));
					Add (TestMulti.FTestEqual);
					Add (TestMulti.TTestMatched);
					break;
				case StudyGroup.Anova:
					AddTitle (statistics.GetResourceString ("anova"));
					AddTitle (statistics.GetResourceString ("sos"));
					// Anova lays out three titled sections: sums of squares, degrees of freedom
					// and mean squares. Each row is relabelled as treatments, error or total, and
					// the two F rows that close the block are not indented.
					Study s = Add (AnalysisMulti.AnovaSSTR);
					s.Text = statistics.GetResourceString ("treatments");
					s = Add (AnalysisMulti.AnovaSSE);
					s.Text = statistics.GetResourceString ("error");
					s = Add (AnalysisMulti.AnovaSST);
					s.Text = statistics.GetResourceString ("total");
					AddTitle (statistics.GetResourceString ("dof"));
					s = Add (AnalysisMulti.AnovaDFNumerator);
					s.Text = statistics.GetResourceString ("treatments");
					s = Add (AnalysisMulti.AnovaDFDenominator);
					s.Text = statistics.GetResourceString ("error");
					s = Add (AnalysisMulti.AnovaDFTotal);
					s.Text = statistics.GetResourceString ("total");
					AddTitle (statistics.GetResourceString ("ms"));
					s = Add (AnalysisMulti.AnovaMSTR);
					s.Text = statistics.GetResourceString ("treatments");
					s = Add (AnalysisMulti.AnovaMSE);
					s.Text = statistics.GetResourceString ("error");
					s = Add (AnalysisMulti.AnovaF);
					s.Indented = false;
					s = Add (TestMulti.AnovaF);
					s.Indented = false;
					break;
			}
		}

		public Study Add (Analysis analysis)
		{
			Study study = Study.CreateStudy (analysis);
			Add (study);
			return study;
		}
		public Study Add (AnalysisMulti analysis)
		{
			Study study = Study.CreateStudy (analysis);
			Add (study);
			return study;
		}
		public StudyTest Add (Test test)
		{
			StudyTest study = Study.CreateStudy (test);
			Add (study);
			return study;
		}
		public StudyTest Add (TestMulti test)
		{
			StudyTest study = Study.CreateStudy (test);
			Add (study);
			return study;
		}
		public StudyFormula Add (DistributionFormula distribution)
		{
			StudyFormula study = Study.CreateStudy (distribution);
			Add (study);
			return study;
		}

		public Study this[int n]
		{
			get {return (Study)(List[n]);}
		}
		public void Insert (int index, Study obj)
		{
			List.Insert (index, obj);
		}
		public void Remove (Study obj)
		{
			List.Remove (obj);
		}
		public bool Contains (Study obj)
		{
			return List.Contains (obj);
		}
		public void CopyTo (Study[] array, int index)
		{
			List.CopyTo (array, index);
		}
		public int IndexOf (Study obj)
		{
			return List.IndexOf (obj);
		}
		public Study Find (StudyType studyType, int id)
		{
			// All study types share one ID space in which each type owns a block of 100: a
			// StudyType with value 2 and id 5 looks up ID 205.
			id += (int)studyType * 100;
			return FindById (id);
		}
		/// <summary>
		/// Linear scan that returns the first study with a matching ID, or null when none matches.
		/// </summary>
		internal Study FindById (int id)
		{
			foreach (Study study in List)
			{
				if (study.ID == id)
					return study;
			}
			return null;
		}
		[EditorBrowsable (EditorBrowsableState.Never)]
		public void AddRange (Study[] items)
		{
			// Routes through Add(Study), so items with ID -1 are skipped here too.
			foreach (Study study in items)
				Add (study);
		}
	}
	#endregion
}
