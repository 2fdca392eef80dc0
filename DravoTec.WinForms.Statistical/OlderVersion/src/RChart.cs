/*
 * Builds an R chart by plotting the range of each raw calculator, so every raw calculator stands
 * for one sample and point i comes from calculator i. It draws through the container's Lines
 * gallery. The center line is the average range. Sigma is scaled from that average range through
 * the D3 and D2 constant tables, indexed by sample size. Gallery attributes supply icon strip
 * entry 8 and a fixed name when no Statistics is attached.
 */
using System;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Galleries;
using DravoTec.WinForms.Statistical;

namespace DravoTec.WinForms.Statistical {
	/// <summary>
	/// Represents an R Chart. Inherits from SpcChart.
	/// </summary>
	public sealed class RChart : SpcChart, IGalleryType
	{
		public RChart():base()
		{
			CurrentGallery = Galleries.Gallery.RChart;
		}

		internal override void AttachStatistics(Statistics statistics)
		{
			base.AttachStatistics(statistics);
			BaseGallery = statistics.ContainerX.GetGalleryObj(Gallery.Lines);
		}

		object IGalleryType.GetAttr(int series, GalleryAttribute attribute, object parameter, DravoTec.WinForms.Internal.PaintMarkBase paintMark)
		{
			switch (attribute)
			{
			case GalleryAttribute.Initialize:
				Initialize();
				return null;
			case GalleryAttribute.ImageNormal:
				return ChartHelpers.LoadIconStrip("GalleryStrip", 8);
			case GalleryAttribute.Type:
			case GalleryAttribute.Description:
				if (Statistics == null)
					return "R Chart";
				return Statistics.c("rchart");
			default:
				return null;
			}
		}

		protected override double GetDataValue(DravoTec.WinForms.Internal.IData dataRaw, int i)
		{
			// The range comes from raw calculator i, not from the data columns of dataRaw.
			return Statistics.CalculatorsRaw[i].Get(Analysis.Range);
		}

		protected override double GetMean()
		{
			return Statistics.CalculatorsRaw.Get(AnalysisMulti.AverageRange);
		}

		protected override double GetSigma()
		{
			int sampleSize = (int)Statistics.CalculatorsRaw.Get(AnalysisMulti.SampleSize);
			// A sample of fewer than two values has no range, so sigma is zero.
			if (sampleSize < 2)
				return 0.0;

			// The tables start at sample size 2, and sizes above 25 are capped: size 5 gives index
			// 3, and size 40 gives index 23.
			int index = Math.Min(sampleSize, 25) - 2;
			double averageRange = Statistics.CalculatorsRaw.Get(AnalysisMulti.AverageRange);
			// Sigma of the range is D3 × R-bar / D2, using the table entries at the same index.
			return CalculatorMulti.D3Constants[index] * averageRange / CalculatorMulti.D2Constants[index];
		}

		protected override string GetMeanLabel()
		{
			return "R";
		}

		public override string ToString()
		{
			return "R-bar (SPC)";
		}
	}
}
