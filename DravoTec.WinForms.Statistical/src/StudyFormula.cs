using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using DravoTec.WinForms.Internal;
using System.Drawing.Drawing2D;

namespace DravoTec.WinForms.Statistical
{
	/// <summary>
	/// Represents a mathematical curve described with a mathematical formula.
	/// </summary>
	/// <remarks>
	/// Once this class is instantiated, specify the formula using the <see cref="P:DravoTec.WinForms.Statistical.StudyFormula.Formula">Formula Property</see>. 
	/// The curve is calculated over the visible range of the X axis.
	/// </remarks>
	[TypeConverter(typeof(InstanceDescriptorConverter))]
	public class StudyFormula : StudyLine, IStudy
	{
		bool spline;
		int steps;
		bool fillArea;
		bool rescale;
		bool isDirty;
		double[][] curvePts;
		double curveMin;
		double curveMax;
		double xMin;
		double xMax;
		FormulaDelegate formula;
		bool perSeries;
		int currentSeries;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:DravoTec.WinForms.Statistical.StudyFormula" /> class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyFormula()
		{
			Init();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyFormula(int id) : base(id) 
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyFormula(StudyType studyType, int id) : base(studyType, id) 
		{
			Init();
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="T:DravoTec.WinForms.Statistical.StudyFormula" /> class.
		/// </summary>
		/// <param name="id">The unique ID.</param>
		/// <param name="formula">A mathematical formula.</param>
		public StudyFormula(int id, FormulaDelegate formula) : base(StudyType.Custom, id) 
		{
			Init();
			this.formula = formula;
		}
		void Init()
		{
			steps = 50;
			fillArea = false;
			spline = true;
			isDirty = true;
			rescale = false;
		}
		/// <summary>
		/// Resets Steps to its default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSteps()
		{
			steps = 50;
		}

		/// <summary>
		/// Resets FillArea to its default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFillArea()
		{
			fillArea = false;
		}

		/// <summary>
		/// Resets Spline to its default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSpline()
		{
			spline = true;
		}

		///<inheritdoc/>
		protected override void Serialize(bool bSaving, DravoTec.WinForms.Internal.IPersistBase pers)
		{
			base.Serialize (bSaving, pers);
			pers.Serialize("Steps", ref steps, 50);
			pers.Serialize("Steps", ref steps, 50);
			pers.Serialize("FillArea", ref fillArea, false);
			pers.Serialize("Spline", ref spline, true);
		}
		/// <inheritdoc/>
		internal override void OnRuntimeChanged()
		{
			base.OnRuntimeChanged ();
			SetDirty();
		}
		/// <summary>
		/// Calculates the curve.
		/// </summary>
		protected virtual void CalculateCurve()
		{
			if (formula == null)
				return;
			// Min and max start at the opposite extremes, so the first sampled y replaces both of
			// them.
			curveMin = double.MaxValue;
			curveMax = double.MinValue;

			double[][] curveValues;
			// When drawing per series, the formula runs once for each series. A single min/max is
			// shared across all of them, so rescaling keeps the curves comparable.
			int nseries = perSeries ? SeriesCount : 1;
			curveValues = new double[nseries][];
			for (int s = 0; s < nseries; ++s)
			{
				double[] curve = new double[steps];
				for (int i = 0; i < steps; ++i)
				{
					// Samples are spread evenly over the visible X range, both ends included: with
					// xMin 0, xMax 10 and 50 steps, point i sits at i * 10 / 49, so the last one
					// lands exactly on 10. Steps must be at least 2; with 1 the division is 0/0
					// and x becomes NaN.
					double x = xMin + i * (xMax - xMin) / (steps - 1);
					// Set before each call so the formula can read CurrentSeries and tell which
					// series it is computing.
					currentSeries = s;
					double y = formula(x);
					curve[i] = y;
					if (y < curveMin)
						curveMin = y;
					if (y > curveMax)
						curveMax = y;
				}
				curveValues[s] = curve;

			}
			curvePts = curveValues;
		}
		protected void CalculateCurveIfDirty()
		{
			// The sample range is the X axis scroll view. Scrolling or zooming changes it and
			// forces a recalculation.
			Axis axisY = Statistics.Chart.AxisX;
			double xMin, xMax;
			axisY.GetScrollView(out xMin , out xMax);
			if (this.xMin != xMin || this.xMax != xMax)
			{
				isDirty = true;
				this.xMin = xMin;
				this.xMax = xMax;
			}
			if (isDirty)
			{
				// The flag is cleared before calculating. A formula that reads XMin or XMax, which
				// call back into this method, then returns stored values instead of recalculating
				// again.
				isDirty = false;
				CalculateCurve();
			}
		}
		protected void SetDirty()
		{
			isDirty = true;
			Repaint();
		}
		/// <inheritdoc/>
		protected override bool Paint(IGraphicsEx gx, Rectangle r, bool printing, int logX, int logY)
		{
			CalculateCurveIfDirty();
			// Stays null until a formula is set, so nothing is drawn without one.
			if (curvePts == null)
				return false;
			if (perSeries)
			{
				for (int s = 0; s < SeriesCount; ++s)
				{
					Paint(gx, r, printing, logX, logY, null, curvePts[s]);
				}
			}
			else
				Paint(gx, r, printing, logX, logY, null, curvePts[0]);
			return false;
		}
		protected bool Paint(IGraphicsEx gx, Rectangle r, bool printing, int logX, int logY, double[] xValues, double[] yValues)
		{
			// The curve is not drawn when the 3D view is rotated.
			if (Statistics.Chart.View3D.Rotated)
				return false;
			// A curve needs at least two points; an empty or one-point series draws nothing.
			if (yValues == null || yValues.Length < 2)
				return false;

			int dataPoints = yValues.Length;
			Axis axisY;
			// Axis choice runs in order: the study's own axis, then the statistics axis, then the
			// chart's main Y axis.
			if (Axis != null)
				axisY = Axis;
			else if (Statistics.Axis != null)
				axisY = Statistics.Axis;
			else
				axisY = Statistics.Chart.AxisY;

			Axis axisX = Statistics.Chart.AxisX;
			double yMin, yMax;
			axisY.GetScrollView(out yMin , out yMax);

			Point[] points = new Point[dataPoints];
			if (xValues != null)
			{
				for (int i = 0; i < yValues.Length; ++i)
				{
					double x = xValues[i];
					double y = yValues[i];
					points[i].X = axisX.ValueToPixel(x);
					points[i].Y = axisY.ValueToPixel(AdjustValue(y, yMin, yMax));
				}
			}
			else
			{
				for (int i = 0; i < yValues.Length; ++i)
				{
					// Without explicit X values, this uses the same even spacing that
					// CalculateCurve used for sampling, so each y returns to its own x.
					double x = xMin + i * (xMax - xMin) / (dataPoints - 1);
					double y = yValues[i];
					points[i].X = axisX.ValueToPixel(x);
					points[i].Y = axisY.ValueToPixel(AdjustValue(y, yMin, yMax));
				}
			}

			// Clipped to the plot area so curve parts outside the axis range do not spill over the
			// chart.
			GraphicsRegion region = gx.CreateRegion(Statistics.ContainerX.PlotArea);
			gx.Clip = region;
			Pen pen = CreatePen();
			if (fillArea)
			{
				// The filled area is closed down to the bottom of the visible Y range rather than
				// to zero.
				int zeroPixel = axisY.ValueToPixel(yMin);
				pen.Alignment = PenAlignment.Inset;
				GraphicsPath gp = new GraphicsPath();
				if (spline)
					gp.AddCurve(points);
				else
					gp.AddLines(points);
				// Runs from the last point back to the first along that baseline; CloseFigure then
				// seals the shape.
				gp.AddLine(points[dataPoints - 1].X, zeroPixel, points[0].X, zeroPixel);
				gp.CloseFigure();

				// Alpha 128 makes the fill half transparent in the line colour.
				Brush brush = new SolidBrush(Color.FromArgb(128, pen.Color));
				gx.FillPath(brush, gp);
				gx.DrawPath(pen, gp);

				brush.Dispose();
				gp.Dispose();
			}
			else
				gx.DrawCurve(pen, points, 0, dataPoints - 1, spline ? 0.5f : 0f);
			pen.Dispose();
			gx.Clip = null;
			region.Dispose();
			return false;
		}
		double AdjustValue(double y, double from, double to)
		{
			if (!rescale)
				return y;
			// Maps the curve's range onto the visible Y range: with curveMin 0, curveMax 0.4, a
			// range of 0 to 100 and y 0.2, the result is 50. A flat curve, where min equals max,
			// gives a zero divisor.
			return (y - curveMin) / (curveMax - curveMin) * (to - from) + from;
		}
		protected bool Rescale
		{
			get
			{
				return rescale;
			}
			set
			{
				rescale = value;
				// Only the drawing changes, so the cached samples are kept and just a repaint is
				// requested.
				Repaint();
			}
		}
		protected bool PerSeries
		{
			get
			{
				return perSeries;
			}
			set
			{
				perSeries = value;
				// The number of curves changes, so the samples must be computed again.
				SetDirty();
			}
		}
		protected int CurrentSeries
		{
			get
			{
				return currentSeries;
			}
		}
		/// <summary>
		/// Sets or gets the number of steps.
		/// </summary>
		/// <remarks>
		/// Use higher values for more detailed, but slower curves. The default value is 50.
		/// </remarks>
		[DefaultValue(50)]
		[NotifyParentProperty(true)]
		public int Steps
		{
			get 
			{
				return steps;
			}
			set 
			{
				steps = value;
				// The sample count changes, so the curve is recalculated.
				SetDirty();
			}
		}
		/// <summary>
		/// Sets or gets whether the area below the curve gets filled; the default value is false.
		/// </summary>
		[NotifyParentProperty(true)]
		public bool FillArea
		{
			get 
			{
				return fillArea;
			}
			set 
			{
				fillArea = value;
				// The fill is applied at paint time, so a repaint is enough.
				Repaint();
			}
		}
		/// <summary>
		/// Sets or gets whether the curve is straight or spline; the default value is true.
		/// </summary>
		[DefaultValue(true)]
		[NotifyParentProperty(true)]
		public bool Spline
		{
			get 
			{
				return spline;
			}
			set 
			{
				spline = value;
				Repaint();
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public double CurveMin
		{
			get
			{
				// Reading the bounds brings the cache up to date first, so they match the current
				// scroll view.
				CalculateCurveIfDirty();
				return curveMin;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public double CurveMax
		{
			get
			{
				CalculateCurveIfDirty();
				return curveMax;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public double XMin
		{
			get
			{
				CalculateCurveIfDirty();
				return xMin;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public double XMax
		{
			get
			{
				CalculateCurveIfDirty();
				return xMax;
			}
		}
		/// <summary>
		/// Gets or sets the C# function used to calculate the study curve.
		/// </summary>
		/// <remarks>
		/// This function is given an X value between <see cref="P:DravoTec.WinForms.Statistical.StudyFormula.XMin">XMin</see> and <see cref="P:DravoTec.WinForms.Statistical.StudyFormula.XMax">XMax</see>
		/// and it should return the corresponding Y coordinate. The value is not automatically scaled, so return it in the correct coordinates.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FormulaDelegate Formula
		{
			get 
			{
				return formula;
			}
			set 
			{
				formula = value;
				SetDirty();
			}
		}
	}
}
