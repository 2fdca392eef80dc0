/*
 * Plots each sample's proportion, raw series 0 divided by raw series 1, with the Y axis labelled
 * as percentages. The center line is the mean of those proportions from calculator 0. Sigma is
 * sqrt(p(1 − p)/n), with n taken as the mean of raw series 1. Gallery attributes match the NP
 * chart's, except for icon strip entry 9 and the name.
 */
using System;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical {
	/// <summary>
	/// Represents a P Chart.
	/// </summary>
	public sealed class PChart : ProportionChart, IGalleryType
	{

		public PChart() : base()
		{
			CurrentGallery = Galleries.Gallery.PChart;
		}

		object IGalleryType.GetAttr(int series, GalleryAttribute attribute, object parameter, DravoTec.WinForms.Internal.PaintMarkBase paintMark)
		{
			switch (attribute)
			{
			case GalleryAttribute.Design:
				return new RandomGalleryDesign();
			case GalleryAttribute.Initialize:
				Initialize();
				return null;
			case GalleryAttribute.ImageNormal:
				return ChartHelpers.LoadIconStrip("GalleryStrip", 9);
			case GalleryAttribute.Type:
			case GalleryAttribute.Description:
				if (Statistics == null)
					return "P Chart";
				return Statistics.c("pchart");
			default:
				return null;
			}
		}

		protected override void InitializeDualData(DravoTec.WinForms.Internal.IDualData dualData, Chart chart)
		{
			((Axis)AxisY).LabelsFormat.Format = AxisFormat.Percentage;
			// Y values are fractions such as 0.06, so the percentage format is set before the base
			// turns on dual data and reapplies the X labels.
			base.InitializeDualData(dualData, chart);
		}

		protected override double GetDataValue(DravoTec.WinForms.Internal.IData dataRaw, int i)
		{
			double value = dataRaw.Y[0, i];
			double total = dataRaw.Y[1, i];
			// A missing count or total yields a NaN point rather than a proportion.
			if (double.IsNaN(value) || double.IsNaN(total))
				return double.NaN;
			return value / total;
		}

		protected override double GetMean()
		{
			return Statistics.Calculators[0].Get(Analysis.Mean);
		}

		protected override double GetSigma()
		{
			double sampleSize = Statistics.CalculatorsRaw[1].Get(Analysis.Mean);
			// A mean sample size below one yields zero sigma and keeps the division below from
			// running on it.
			if (sampleSize < 1.0)
				return 0.0;

			double mean = Statistics.Calculators[0].Get(Analysis.Mean);
			// With p 0.06 and n 100, sigma is sqrt(0.06 × 0.94 / 100) ≈ 0.0237.
			return Math.Sqrt(mean * (1.0 - mean) / sampleSize);
		}

		protected override string GetMeanLabel()
		{
			return "p";
		}

		public override string ToString()
		{
			return "p-Chart (SPC)";
		}
	}
}
