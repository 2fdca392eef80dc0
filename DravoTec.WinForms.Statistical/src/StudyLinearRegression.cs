using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
				/// <summary>
				/// Represents a linear regression line that can be added to a statistical chart.
				/// </summary>
				[TypeConverter(typeof(InstanceDescriptorConverter))]
	public sealed class StudyLinearRegression : StudyLine, IStudy
	{
		/// <summary>
		/// Initializes a new instance of the StudyLinearRegression class
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyLinearRegression() : base(StudyType.Analysis, (int)Analysis.RegressionLine) {}

		/// <summary>
		/// Initializes a new instance of the StudyLinearRegression class
		/// </summary>
		/// <param name="id">The identifier value</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyLinearRegression(int id) : base(id) {}

		#region Rendering

		/// <summary>
		/// Paints the study
		/// </summary>
		/// <param name="gx">Graphics context</param>
		/// <param name="r">Paint rectangle</param>
		/// <param name="printing">Printing or rendering</param>
		/// <param name="logX">Logical X coordinate</param>
		/// <param name="logY">Logical Y coordinate</param>
		/// <returns>true if the element has been handled; otherwise false</returns>
		protected override bool Paint(IGraphicsEx gx, Rectangle r, bool printing, int logX, int logY)
		{
			// Rotated 3D views are not drawn; returning false leaves the element unhandled.
			if (Statistics.Chart.View3D.Rotated)
				return false;
			double min, max;
			AxisX axisX = Statistics.Chart.AxisX;
			((Axis) axisX).GetScrollView(out min, out max);
			int x1 = ((Axis) axisX).ValueToPixel(min), x2 = ((Axis) axisX).ValueToPixel(max);
			// Clipping to the plot area keeps segments whose end points fall off the axis range
			// from spilling outside the plot.
			GraphicsRegion region = gx.CreateRegion(Statistics.ContainerX.PlotArea);
			gx.Clip = region;
			Pen pen = CreatePen();
			for (int i = 0; i < SeriesCount; i++)
			{
				Calculator calculator = Calculators[i];
				double value1 = calculator.CalculateRegression(min);
				double value2 = calculator.CalculateRegression(max);
				// Each series maps its y values through its own axis, so series on a secondary
				// axis are placed correctly.
				Axis axis = GetAxis(calculator.Series);
				int y1 = axis.ValueToPixel(value1), y2 = axis.ValueToPixel(value2);
				gx.DrawLine(pen, x1, y1, x2, y2);
			}
			pen.Dispose();
			// Clip and region are reset only after all series are drawn. An exception in the loop
			// would skip this reset.
			gx.Clip = null;
			region.Dispose();
			// Always false, so drawing the line never claims the element as handled.
			return false;
		}

		#endregion
	}
}
