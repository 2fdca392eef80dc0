/*
 * Builds the ten entries of a statistical chart gallery, each pairing a name with a delegate that
 * reshapes a given Chart. Most delegates adjust the random sample data, look up the chart's
 * Statistics extension, clear its custom Y grid lines and studies, and then pick a statistical
 * gallery type. LineErrorBar instead switches the chart to lines and adds a visible error-bar
 * study. Each delegate expects a Statistics extension to be attached to the chart, and the
 * clearing steps stop grid lines or studies left by an earlier entry from staying on the chart.
 */
using System.Collections.Generic;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Galleries;
using DravoTec.WinForms.Statistical;
using StatisticalGallery = DravoTec.WinForms.Statistical.Galleries.Gallery;

namespace DravoTec.Designer.Statistical
{
	public class StatisticalGalleryPage
	{
		/// <summary>
		/// A new array and new items are built on every call. The declared length of 10 must match
		/// the ten initializers.
		/// </summary>
		public static IEnumerable<GalleryItem> GetItems()
		{
			return new GalleryItem[10]
			{
				new StatisticalGalleryItem("BoxPlot", delegate (Chart chart)
				{
					// Ten series of 50 points each give the box plot 500 random values.
					chart.RandomData.Series = 10;
					chart.RandomData.Points = 50;
					Statistics statistics = (Statistics)chart.Extensions.Find(typeof(Statistics));
					chart.AxisY.CustomGridLines.Clear();
					statistics.Studies.Clear();
					statistics.Gallery.Current = StatisticalGallery.BoxPlot;
				}),
				new StatisticalGalleryItem("Regression", delegate (Chart chart)
				{
					// Regression switches the sample data to random Y values instead of changing
					// series or point counts. (The chart names plain random Y values None: no
					// other style on top.)
					chart.RandomData.Style = RandomDataStyles.None;
					Statistics statistics = (Statistics)chart.Extensions.Find(typeof(Statistics));
					chart.AxisY.CustomGridLines.Clear();
					statistics.Studies.Clear();
					statistics.Gallery.Current = StatisticalGallery.Regression;
				}),
				new StatisticalGalleryItem("Histogram", delegate (Chart chart)
				{
					// One series of 100 points gives the histogram a single sample of 100 values.
					chart.RandomData.Series = 1;
					chart.RandomData.Points = 100;
					Statistics statistics = (Statistics)chart.Extensions.Find(typeof(Statistics));
					chart.AxisY.CustomGridLines.Clear();
					statistics.Studies.Clear();
					statistics.Gallery.Current = StatisticalGallery.Histogram;
				}),
				new StatisticalGalleryItem("LineErrorBar", delegate (Chart chart)
				{
					chart.RandomData.Series = 1;
					// No statistical gallery type is set here: the chart draws plain lines, and
					// the error-bar study added below supplies the statistics. The point count is
					// left as it was.
					chart.Gallery = Gallery.Lines;
					Statistics statistics = (Statistics)chart.Extensions.Find(typeof(Statistics));
					chart.AxisY.CustomGridLines.Clear();
					statistics.Studies.Clear();
					// Visible is set before the study is added to the cleared collection, so it is
					// the only study.
					StudyErrorBars studyErrorBars = new StudyErrorBars();
					studyErrorBars.Visible = true;
					statistics.Studies.Add(studyErrorBars);
				}),
				new StatisticalGalleryItem("FrequencyPolygon", delegate (Chart chart)
				{
					chart.RandomData.Series = 1;
					chart.RandomData.Points = 100;
					Statistics statistics = (Statistics)chart.Extensions.Find(typeof(Statistics));
					chart.AxisY.CustomGridLines.Clear();
					statistics.Studies.Clear();
					statistics.Gallery.Current = StatisticalGallery.FrequencyPolygon;
				}),
				new StatisticalGalleryItem("Ogive", delegate (Chart chart)
				{
					// Only the point count changes here, so the series count stays whatever the
					// chart already had.
					chart.RandomData.Points = 100;
					Statistics statistics = (Statistics)chart.Extensions.Find(typeof(Statistics));
					chart.AxisY.CustomGridLines.Clear();
					statistics.Studies.Clear();
					statistics.Gallery.Current = StatisticalGallery.Ogive;
				}),
				new StatisticalGalleryItem("xChart", delegate (Chart chart)
				{
					chart.RandomData.Series = 10;
					Statistics statistics = (Statistics)chart.Extensions.Find(typeof(Statistics));
					chart.AxisY.CustomGridLines.Clear();
					statistics.Studies.Clear();
					statistics.Gallery.Current = StatisticalGallery.XChart;
				}),
				new StatisticalGalleryItem("RChart", delegate (Chart chart)
				{
					chart.RandomData.Series = 10;
					Statistics statistics = (Statistics)chart.Extensions.Find(typeof(Statistics));
					chart.AxisY.CustomGridLines.Clear();
					statistics.Studies.Clear();
					statistics.Gallery.Current = StatisticalGallery.RChart;
				}),
				new StatisticalGalleryItem("pChart", delegate (Chart chart)
				{
					// pChart and npChart leave the random-data settings alone, so they show
					// whatever series and point counts the chart already had.
					Statistics statistics = (Statistics)chart.Extensions.Find(typeof(Statistics));
					chart.AxisY.CustomGridLines.Clear();
					statistics.Studies.Clear();
					statistics.Gallery.Current = StatisticalGallery.PChart;
				}),
				new StatisticalGalleryItem("npChart", delegate (Chart chart)
				{
					Statistics statistics = (Statistics)chart.Extensions.Find(typeof(Statistics));
					chart.AxisY.CustomGridLines.Clear();
					statistics.Studies.Clear();
					statistics.Gallery.Current = StatisticalGallery.NPChart;
				})
			};
		}
		/// <summary>
		/// Every entry uses this private type, which passes its name and delegate to the base with
		/// the fixed arguments false, -1 and Gallery.Area.
		/// </summary>
		private class StatisticalGalleryItem : GalleryItem
		{
			public StatisticalGalleryItem(string name, ApplyGalleryDelegate applyGallery)
				: base(name, false, -1, Gallery.Area, applyGallery)
			{
			}
			/// <summary>
			/// The override's body is empty.
			/// </summary>
			public override void ApplyGallery(Chart chart)
			{
			}
		}
	}
}
