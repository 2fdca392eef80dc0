/*
 * Shared base for the P and NP charts: it draws through the container's Lines gallery, reports one
 * series, and can be activated only when exactly two raw calculators exist. CalculateData rebuilds
 * the single plotted series point by point through the subclass's GetDataValue. It then commits
 * the data, refreshes statistics, rescales and recalculates studies, in that order.
 */
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical {
	/// <summary>
	/// Represents a P or NP Chart.
	/// </summary>
	public abstract class ProportionChart : SpcChart, IGalleryTypeEx, IGalleryType
	{

		public ProportionChart() : base()
		{
		}

		internal override void AttachStatistics(Statistics statistics)
		{
			base.AttachStatistics(statistics);
			BaseGallery = statistics.ContainerX.GetGalleryObj(Gallery.Lines);
		}

		int IGalleryType.GetNumSeries(int series)
		{
			return 1;
		}

		bool IGalleryTypeEx.CanActivate(int index)
		{
			// Both the count series and the total series are required; any other count blocks
			// activation.
			return Statistics.CalculatorsRaw.Count == 2;
		}

		protected override void InitializeDualData(DravoTec.WinForms.Internal.IDualData dualData, Chart chart)
		{
			// Non-empty X labels are copied before dual data is switched on, then written back.
			string[] labels = ChartHelpers.CopyNonEmptyLabels(chart.AxisX.Labels as ILabelCollection);
			dualData.DualData = true;
			ChartHelpers.SetLabels(chart.AxisX.Labels as ILabelCollection, labels, true);
		}

		protected override void CalculateData(DravoTec.WinForms.Internal.IDualData dualData)
		{
			IData rawData = dualData.RawData;
			// Without raw Y values the previously computed data stays as it was.
			if (!rawData.Y.HasData)
				return;

			((Axis)AxisY).ResetScale(false);
			int points = rawData.Points;
			IDataEx data = dualData.Data;
			data.Clear();
			data.Series = 1;
			data.Points = points;

			// X values are copied only when the raw data has them.
			if (rawData.X.HasData)
			{
				for (int i = 0; i < points; i++)
					data.X[i] = rawData.X[i];
			}

			for (int i = 0; i < points; i++)
				data.Y[0, i] = GetDataValue(rawData, i);

			// The commit comes before the statistics refresh, the rescale and the studies, which
			// run afterwards.
			data.CommitChanges();
			Statistics.n();
			dualData.RecalculateScaleIfNeeded();
			CalculateStudies();
		}
	}
}
