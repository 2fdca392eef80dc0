/*
 * Plots an R control chart. Each point is the range of one raw subgroup, and the centre line is
 * the average range. Sigma is scaled from that average with the d2 and d3 factors chosen by sample
 * size. Install takes the Lines gallery from the statistics container as the drawing base, and
 * GetAttr answers gallery attribute queries, calling OnShowLimitsChanged when asked for IsValue.
 */
using System;
using System.Windows.Forms;

using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
    /// <summary>
    /// Implements an RChart.
    /// </summary>
	public sealed class RChart : SpcChart, IGalleryType
	{
		
		/// <summary>
		/// Default constructor
		/// </summary>		
		public RChart()	: base()
		{
			this.CurrentGallery = Galleries.Gallery.RChart;
		}

		#region Initialization Overrides

		/// <summary>
		/// Besides the base installation, makes the container's Lines gallery object the base
		/// gallery this chart draws with.
		/// </summary>
		internal override void	Install(Statistics stats)
		{
			base.Install(stats);
            // The base gallery is assigned after base.Install, which supplies the container.
            this.BaseGallery = stats.ContainerX.GetGalleryObj(Gallery.Lines);
        }

		#endregion Initialization Overrides

		#region IGalleryType Members

		object IGalleryType.GetAttr(int series, GalleryAttribute attr, object extra, Internal.PaintMarkBase mark)
		{
			switch (attr)
			{
				case GalleryAttribute.Label:
				{
					return new string[] {this.Statistics.GetResourceString("rchart")};
				}

				case GalleryAttribute.IsValue:
					OnShowLimitsChanged();
					return null;

				case GalleryAttribute.Legend:
					return LegendText.Get("RChart");

				case GalleryAttribute.IndexedPalette:
					return 1;
					
			}
			return null;
		}

		#endregion IGalleryType Members

		#region SpcChart overrides

		protected override double GetDataValue(IData dataRaw, int i)
		{
			// Point i is the range kept by the i-th raw calculator, so one plotted point stands
			// for one subgroup.
			return this.Statistics.CalculatorsRaw[i].Get(Analysis.Range);
		}

		protected override double GetMean()
		{
			return this.Statistics.CalculatorsRaw.Get(AnalysisMulti.AverageRange);
		}

		protected override double GetSigma()
		{
			double n = this.Statistics.CalculatorsRaw.Get(AnalysisMulti.SampleSize);
			int N = (int)n;
			// A single value has no range, and N = 1 would also give factor index -1.
			if(N<2)
				return 0;
			// The factor tables start with sample size 2 at index 0, and sizes above 25 reuse
			// index 23. For example, N = 5 gives index 3 and N = 40 gives index 23.
			int d = Math.Min(N, 25) - 2;
			double R = this.Statistics.CalculatorsRaw.Get(AnalysisMulti.AverageRange);
			double d2 = CalculatorMulti.d2Factors[d];
			double d3 = CalculatorMulti.d3Factors[d];

			// Example: an average range of 10 at N = 5 gives d3Factors[3]*10/d2Factors[3].
			return d3*R/d2;
		}

		protected override string GetMeanLabel() {return "R";}

		#endregion

        #region others stuf

		public override string ToString()
		{
            return "R-bar (SPC)";
        }

		#endregion

	}
}
