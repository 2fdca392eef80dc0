/*
 * Plots a p control chart. Each point is a subgroup's count divided by its size, both taken from
 * two raw series, and the Y axis shows these fractions as percentages. The centre line is the mean
 * of the plotted proportions, and sigma also uses the average subgroup size. GetAttr answers
 * gallery attribute queries and calls OnShowLimitsChanged when asked for IsValue.
 */
using System;
using System.Windows.Forms;

using DravoTec.WinForms;
using DravoTec.WinForms.Internal;


namespace DravoTec.WinForms.Statistical
{
	/// <summary>
	/// Summary description for PChart.
	/// </summary>
	public sealed class PChart : ProportionChart, IGalleryType
	{
		/// <summary>
		/// Default constructor
		/// </summary>		
		public PChart()	: base()
		{
			this.CurrentGallery = Galleries.Gallery.PChart;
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
					return LegendText.Get("pChart");

				case GalleryAttribute.IndexedPalette:
					return 1;
					
				case GalleryAttribute.Label:
				{
					return new string[] {this.Statistics.GetResourceString("pchart")};
				}
			}
			return null;
		}


		protected override void InitializeDualData(IDualData dualData, Chart chart)
		{
			((Axis)this.AxisY).LabelsFormat.Format = AxisFormat.Percentage;
			base.InitializeDualData (dualData, chart);
		}

		#endregion IGalleryType Members

		#region Statistics

		protected override double GetDataValue(IData dataRaw, int i)
		{
			double d = dataRaw.Y[0,i];
			double c = dataRaw.Y[1,i];

			// A 1e108 in either raw series is returned unchanged instead of being divided.
			if(d==1e108 || c==1e108)
				return 1e108;

			// Example: 3 defects in a subgroup of 60 give 0.05.
			return d/c;
		}

		protected override double GetMean()
		{
			return Statistics.Calculators[0].Get(Analysis.Mean);
		}

		protected override double GetSigma()
		{
			double n = this.Statistics.CalculatorsRaw[1].Get(Analysis.Mean);
			// An average subgroup size below 1 gives sigma 0, so p*(1-p)/n never divides by zero.
			if(n<1)
				return 0;
			double p = this.Statistics.Calculators[0].Get(Analysis.Mean);
			
			// Example: p = 0.1 with an average size of 100 gives sqrt(0.09/100) = 0.03.
			double vp = Math.Sqrt(p*(1-p)/n);
			return vp;
		}

		protected override string GetMeanLabel() {return "p";}

		#endregion

        #region others stuf

		public override string ToString()
		{
            return "p-Chart (SPC)";
        }


        #endregion
	}
}
