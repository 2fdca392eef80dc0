/*
 * Plots an X-bar control chart. Each point is the mean of one raw subgroup, and the centre line is
 * the overall mean. The sigma of a subgroup mean is estimated from the average range, divided by a
 * d2 factor and by the square root of the sample size. Install takes the Lines gallery from the
 * statistics container as the drawing base, and GetAttr answers gallery attribute queries, calling
 * OnShowLimitsChanged when asked for IsValue.
 */
using System;
using System.Windows.Forms;

using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
    /// <summary>
    /// Implements an XbarChart.
    /// </summary>
	public sealed class XChart : SpcChart, IGalleryType
	{
		
		/// <summary>
		/// Default constructor
		/// </summary>		
		public XChart() : base()
		{
			this.CurrentGallery = Galleries.Gallery.XChart;
		}

		#region Initialization Overrides


		internal override void	Install(Statistics stats)
		{
			base.Install(stats);
			// The base gallery is set after base.Install, because it needs the container that stats
			// provides.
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
					return new string[] {this.Statistics.GetResourceString("xchart")};
				}
					
				case GalleryAttribute.IsValue:
					OnShowLimitsChanged();
					return null;
					
				case GalleryAttribute.Legend:
					return LegendText.Get("xChart");

				case GalleryAttribute.IndexedPalette:
					return 1;
					
			}
			return null;
		}

		#endregion IGalleryType Members

		#region SpcChart overrides

		protected override double GetDataValue(IData dataRaw, int i)
		{
			// Point i is the mean kept by the i-th raw calculator; a NaN mean is returned as 1e108
			// rather than as NaN.
			double xbar = this.Statistics.CalculatorsRaw[i].Get(Analysis.Mean);
			if (double.IsNaN(xbar))
				return 1e108;
			return xbar;
		}

		protected override double GetMean()
		{
			return this.Statistics.CalculatorsRaw.Get(AnalysisMulti.OverallMean);
		}

		protected override double GetSigma()
		{
			double n = this.Statistics.CalculatorsRaw.Get(AnalysisMulti.SampleSize);
			int N = (int)n;
			// With fewer than two values per subgroup there is no range to estimate from, and N =
			// 1 would give factor index -1.
			if(N<2)
				return 0;
			// Index 0 of the d2 table is sample size 2, and sizes above 25 all use index 23. For
			// example, N = 4 gives index 2.
			int d = Math.Min(N, 25) - 2;
			double R = this.Statistics.CalculatorsRaw.Get(AnalysisMulti.AverageRange);
			double d2 = CalculatorMulti.d2Factors[d];
			// Example: an average range of 10 at N = 4 gives 10/d2Factors[2]/2.
			double vx = R/d2/Math.Sqrt(N);
			return vx;
		}

		protected override string GetMeanLabel() {return "x";}

		#endregion

        #region others stuf

		public override string ToString()
		{
            return "X-bar (SPC)";
        }


		#endregion
	}
}
