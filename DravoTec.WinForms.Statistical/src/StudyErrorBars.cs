/*
 * Draws a vertical error bar with end caps at every data point of the selected series, or of all
 * series when none is selected. The half-length of each bar is a fixed Value when one is set;
 * otherwise it is a statistic from the series' calculator, StandardError unless Analysis is
 * changed. Setting Analysis or MarkerSize reruns Calculate.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Statistical;

namespace DravoTec.WinForms.Statistical
{
	[TypeConverter (typeof (InstanceDescriptorConverter))]
	public sealed class StudyErrorBars : StudyLine, IStudy
	{
		/// <summary>
		/// Half-width of the end caps, in logical units.
		/// </summary>
		const int DefaultMarkerSize = 4;
		Analysis 	analysisType = DravoTec.WinForms.Statistical.Analysis.StandardError;
		int			markerSize = DefaultMarkerSize;

		[EditorBrowsable (EditorBrowsableState.Never)]
		public StudyErrorBars () : base (StudyType.Analysis, (int)DravoTec.WinForms.Statistical.Analysis.ErrorBars)
		{
		}

		[EditorBrowsable (EditorBrowsableState.Never)]
		public StudyErrorBars (int id) : base (id)
		{
		}

		/// <summary>
		/// Resets Analysis to its default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAnalysis()
		{
			analysisType = DravoTec.WinForms.Statistical.Analysis.StandardError;
		}

		/// <summary>
		/// Resets MarkerSize to its default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetMarkerSize()
		{
			markerSize = DefaultMarkerSize;
		}

		protected override void Serialize (bool bSaving, DravoTec.WinForms.Internal.IPersistBase pers)
		{
			base.Serialize (bSaving, pers);

			pers.Serialize ("MarkerSize", ref markerSize, DefaultMarkerSize);
			analysisType = (DravoTec.WinForms.Statistical.Analysis)pers.Serialize ("Analysis", (Enum)analysisType, (Enum) Analysis.StandardError);
		}

		protected override bool Paint (IGraphicsEx gx, Rectangle r, bool printing, int logX, int logY)
		{
			// A SelectedSeries of -1 means no selection, so the loop covers series 0 through
			// SeriesCount - 1.
			int s = Statistics.SelectedSeries;
			int series1;
			int series2;
			if (s != -1)
			{
				series1 = series2 = s;
			}
			else
			{
				series1 = 0;
				series2 = SeriesCount - 1;
			}

			IData data = ((IDualData) Statistics.ContainerX).Data;
			IDataArray y = data.Y;
			int points = data.Points;
			Pen pen = CreatePen ();
			// Cap half-width converted to device pixels, so each cap spans 2 × half pixels.
			int half = Statistics.Ambient.ScaleInfo.LogicalToPhysical (markerSize);
			for (int series = series1; series <= series2; ++series)
			{
				double dev = GetValue (series);
				// The calculator's Series gives the chart series index used for the axis and for
				// the marker position.
				int index1 = Calculators [series].Series;
				Axis axis = GetAxis (index1);
				for (int point = 0; point < points; ++point)
				{
					// locate the marker
					Point pt = Statistics.Chart.MarkerToPixel (index1, point);

					// draw the error bar
					double value = y [series, point];
					int bot = axis.ValueToPixel (value - dev);
					int top = axis.ValueToPixel (value + dev);
					// Only the pixel length of value ± dev is taken from the axis, and the bar is
					// then centred on the marker. If the axis maps the two ends to 300 and 260,
					// delta is 20 and the bar runs from pt.Y - 20 to pt.Y + 20.
					int delta = (bot - top) / 2;
					bot = pt.Y - delta;
					top = pt.Y + delta;
					gx.DrawLine (pen, pt.X, bot, pt.X, top);
					gx.DrawLine (pen, pt.X - half, bot, pt.X + half, bot);
					gx.DrawLine (pen, pt.X - half, top, pt.X + half, top);
				}
			}
			pen.Dispose ();
			return false;
		}

		protected override double GetValue (int series)
		{
			// NaN in Value means no fixed deviation was set, so the calculator's statistic for the
			// series is used.
			if (double.IsNaN (Value))
				return Calculators [series].Get (analysisType);
			else
				return Value;
		}

		#region Public Properties
		[NotifyParentProperty (true), DefaultValue (Analysis.StandardError)]
		public DravoTec.WinForms.Statistical.Analysis Analysis
		{
			get {return analysisType;}
			set {analysisType = value; Calculate ();}
		}
		[NotifyParentProperty (true), DefaultValue (DefaultMarkerSize)]
		public int MarkerSize
		{
			get {return markerSize;}
			set {markerSize = value; Calculate ();}
		}
		#endregion
	}
}
