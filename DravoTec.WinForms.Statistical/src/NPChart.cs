/*
 * Plots an np control chart for counts in subgroups of varying size. Each point rescales a
 * subgroup's count-to-size ratio by the average subgroup size, and the centre line and sigma come
 * from the mean of those points. The overrides of ProportionChart supply these values. GetAttr
 * answers gallery attribute queries and calls OnShowLimitsChanged when asked for IsValue.
 */
using System;
using System.Windows.Forms;

using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
	/// <summary>
	/// Summary description for NPChart.
	/// </summary>
	public sealed class NPChart : ProportionChart, IGalleryType
	{
		/// <summary>
		/// Default constructor
		/// </summary>		
		public NPChart()	: base()
		{
			this.CurrentGallery = Galleries.Gallery.NPChart;
		}

		#region IGalleryType Members

		object IGalleryType.GetAttr(int series, GalleryAttribute attr, object extra, Internal.PaintMarkBase mark)
		{
			switch (attr)
			{
				case GalleryAttribute.DualData:
					return new IGalleryDesignImpl();

				case GalleryAttribute.IsValue:
					OnShowLimitsChanged();
					return null;

				case GalleryAttribute.Legend:
					return LegendText.Get("npChart");

				case GalleryAttribute.IndexedPalette:
					return 1;
					
				case GalleryAttribute.Label:
				{
					return new string[] {this.Statistics.GetResourceString("npchart")};
				}
			}
			return null;
		}

		#endregion IGalleryType Members

		#region Statistics

		protected override double GetDataValue(IData dataRaw, int i)
		{
			double d = dataRaw.Y[0,i];
			double c = dataRaw.Y[1,i];

			// A 1e108 in either raw series is returned unchanged instead of being used in the
			// ratio.
			if(d==1e108 || c==1e108)
				return 1e108;

			double p = this.Statistics.CalculatorsRaw[1].Get(Analysis.Mean);
			// The mean of the second raw series is the average subgroup size. Example: a count of
			// 3 in a subgroup of 50, with an average size of 40, gives 3/50*40 = 2.4.
			return d/c*p;
		}

		protected override double GetMean()
		{
			return Statistics.Calculators[0].Get(Analysis.Mean);
		}

		protected override double GetSigma()
		{
			double n = this.Statistics.CalculatorsRaw[1].Get(Analysis.Mean);
			// An average size below 1 gives sigma 0, which also keeps d/n from dividing by zero.
			if(n<1)
				return 0;
			double d = this.Statistics.Calculators[0].Get(Analysis.Mean);
			double p = d/n;
			
			// Example: a mean np of 4 with an average size of 50 gives p = 0.08 and sigma =
			// sqrt(4*0.92) ≈ 1.92.
			double vnp = Math.Sqrt(d*(1-p));
			return vnp;
		}

		protected override string GetMeanLabel() {return "np";}

		#endregion

        #region others stuf
		public override string ToString()
		{
            return "np-Chart (SPC)";
        }

        #endregion
    }
}
