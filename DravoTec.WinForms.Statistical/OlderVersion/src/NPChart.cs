/*
 * Turns paired raw series (series 0 read as counts, series 1 as totals) into np-chart points by
 * scaling each count/total ratio by the mean of raw series 1. The center line is the mean from
 * calculator 0 over those points. Sigma is sqrt(np(1 − p)), where p is that mean divided by the
 * mean total. The gallery attributes supply the random design, icon strip entry 10 and a fixed
 * name when no Statistics is attached.
 */
using System;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms;

namespace DravoTec.WinForms.Statistical {
	/// <summary>
	/// Represents an NP Chart.
	/// </summary>
	public sealed class NPChart : ProportionChart, IGalleryType
	{
		public NPChart() : base()
		{
			CurrentGallery = Galleries.Gallery.NPChart;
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
				return ChartHelpers.LoadIconStrip("GalleryStrip", 10);
			case GalleryAttribute.Type:
			case GalleryAttribute.Description:
				if (Statistics == null)
					return "NP Chart";
				return Statistics.c("npchart");
			default:
				return null;
			}
		}

		protected override double GetDataValue(DravoTec.WinForms.Internal.IData dataRaw, int i)
		{
			double value = dataRaw.Y[0, i];
			double total = dataRaw.Y[1, i];
			if (double.IsNaN(value) || double.IsNaN(total))
				return double.NaN;
			// The mean of raw series 1 is the common sample size, so 3 of 50 with totals averaging
			// 100 plots 3/50 × 100 = 6.
			double sampleSize = Statistics.CalculatorsRaw[1].Get(Analysis.Mean);
			return value / total * sampleSize;
		}

		protected override double GetMean()
		{
			return Statistics.Calculators[0].Get(Analysis.Mean);
		}

		protected override double GetSigma()
		{
			double num = Statistics.CalculatorsRaw[1].Get(Analysis.Mean);
			// A mean sample size below one yields zero sigma and keeps the division below from
			// running on it.
			if (num < 1.0)
				return 0.0;

			double num2 = Statistics.Calculators[0].Get(Analysis.Mean);
			// With np 6 and n 100, p is 0.06 and sigma is sqrt(6 × 0.94) ≈ 2.37.
			double num3 = num2 / num;
			return Math.Sqrt(num2 * (1.0 - num3));
		}

		protected override string GetMeanLabel()
		{
			return "np";
		}

		public override string ToString()
		{
			return "np-Chart (SPC)";
		}
	}
}
