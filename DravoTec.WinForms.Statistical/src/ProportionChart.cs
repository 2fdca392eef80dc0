using System.Windows.Forms;

using DravoTec.WinForms.Internal;
using DravoTec.WinForms;


namespace DravoTec.WinForms.Statistical 
{
	/// <summary>
	/// This class is a base chart for ProportionCharts. Proportion charts follow the same spc styles as standard spc charts, except that the chart type
	/// must take a sample size and a standard (e.g. one called 'p' for defective statistic). This class is abstract, and must be specialized to function properly.
	/// </summary>
	public abstract class ProportionChart: SpcChart, IGalleryTypeEx
	{
		/// <summary>
		/// Initializer
		/// </summary>
		public ProportionChart()
		{
		}


		internal override void Install(Statistics stat)
		{
			base.Install(stat);

			BaseGallery=stat.ContainerX.GetGalleryObj(Gallery.Lines);
		}

		int IGalleryType.GetNumSeries(int index) 
		{
			return 1;
		}

		bool IGalleryTypeEx.CanActivate(int currentGallery, int series) 
		{
			// Two raw calculators are required, one for the counts and one for the sample sizes.
			return Statistics.CalculatorsRaw.Count==2;
		}


		/// <summary>
		/// This method should be overridden to initialize the dual data given to the chart. Users will also want to call this method in their overridden
		/// methods to make sure the dual data is initialized properly.
		/// </summary>
		/// <param name="dualData">The dual data associated with the chart.</param>
		/// <param name="chart">The chart the dual data belongs to.</param>
		protected override void InitializeDualData(IDualData dualData, Chart chart)
		{
			// The existing X-axis labels are kept, unlike the base class, which takes its labels
			// from the series.
			string[] values=StudyHelpers.CreateLegend(chart.AxisX.Labels);

			dualData.DualData=true;

			StudyHelpers.ApplyLegend(chart.AxisX.Labels, values);
		}

		/// <summary>
		/// This method should be overridden to calculate the dual data based on the mean value. All studies and custom lines are calculated
		/// in each implementing class, but it may be beneficial to modify the dual data again based on the statistic being calculated.
		/// </summary>
		/// <param name="dualData"></param>
		protected override void CalculateData(IDualData dualData)
		{
			int numPoints;
			IDataEx data;

			IData rawData=dualData.RawData;

			if (!rawData.Y.HasData)
				return;

			if (AxisY.AutoScale)
				AxisY.ResetScale();
			
			if (rawData.X.HasData) 
			{
				numPoints=Statistics.CalculatorsRaw.Count;
				// The number of points comes from the raw point count; the calculator count just
				// read is not used.
				numPoints=rawData.Points;
				data=dualData.Data;
				data.Clear();

				data.Series=1;
				data.Points=numPoints;
				// When the raw data has X values, they are copied so that the points keep their X
				// positions.
				for(int i=0;i<numPoints;i++) 
					data.X[i]=rawData.X[i];
			} 
			else 
			{
				numPoints=Statistics.CalculatorsRaw.Count;
				numPoints=rawData.Points;
				data=dualData.Data;
				data.Clear();

				data.Series=1;
				data.Points=numPoints;
			}

			for(int i=0; i<numPoints; i++) 
				data.Y[0, i]=GetDataValue(rawData, i);

			

			data.CommitChanges();
			Statistics.CalcOnVisiblity();

			dualData.RecalculateScaleIfNeeded();

			CalculateStudies();
		}
	}
}
