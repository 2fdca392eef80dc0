/*
 * Decides how each chart element is drawn (highlighted, dimmed or normal) while one value on one
 * axis is being highlighted, and carries that axis and value to the items it is asked about.
 * GetState and CanHighlight switch on the element kind and check pane, axis orientation and series
 * before any data comparison. Holding Shift when the resolver is built swaps a GreaterThan or
 * LessThan condition, and OnKey updates that swap as Shift changes. CustomGridLineResolver reuses
 * this logic for one grid line, can restrict it to a single series, and lights only its own line.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DravoTec.WinForms.Internal.Highlight
{
	/// <summary>
	/// Highlighting tester for Axis, AxisSection or AxisValue
	/// </summary>
	public class AxisValueResolver : IHighlightResolver
	{
		Axis axis;
		double value;
		Chart chart;
		/// <summary>
		/// Shift state at creation or after the last OnKey change; while true, GreaterThan and
		/// LessThan are swapped when data is compared.
		/// </summary>
		protected bool shiftHeld;
		DravoTec.WinForms.HighlightCondition values;
		/// <summary>
		/// Pane of the tested axis; series in another pane are left Normal.
		/// </summary>
		Pane pane;
		bool showValue;

		/// <summary>
		/// Constructs a AxisValueResolver object.
		/// </summary>
		public AxisValueResolver (Chart chart, Axis axis, double value, DravoTec.WinForms.HighlightCondition valuesTest, bool showAxisValue)
		{
			this.chart = chart;
			this.axis = axis;
			this.value = value;
			values = valuesTest;
			this.showValue = showAxisValue;
			this.shiftHeld = (Control.ModifierKeys & Keys.Shift) != 0;
			pane = axis.GetPane ();
		}

		/// <summary>
		/// Two resolvers are equal when value, axis and Shift state match; chart, condition and
		/// showValue are not compared.
		/// </summary>
		public override bool Equals (object obj)
		{
			AxisValueResolver other = obj as AxisValueResolver;
			if (other == null)
				return false;

			if (value != other.value)
				return false;
			if (axis != other.axis)
				return false;

			return shiftHeld == other.shiftHeld;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Only GreaterThan and LessThan are swapped; any other condition, such as None, comes back
		/// unchanged.
		/// </summary>
		static HighlightCondition Negate (HighlightCondition condition)
		{
			switch (condition)
			{
				case HighlightCondition.GreaterThan:
					return HighlightCondition.LessThan;
				case HighlightCondition.LessThan:
					return HighlightCondition.GreaterThan;
				default:
					break;
			}
			return condition;
		}

		/// <summary>
		/// Tests a data point for highlighting.
		/// </summary>
		protected virtual HighlightState CheckDataValue (double value)
		{
			// GreaterThan dims values below the threshold and any other condition dims values
			// above it, so a value equal to the threshold is always Highlighted. With threshold 10
			// and GreaterThan, 7 is Dimmed and 10 is Highlighted; with Shift held the test becomes
			// LessThan, so 7 is Highlighted and 12 is Dimmed.
			HighlightCondition tv = values;
			if (shiftHeld)
				tv = Negate (tv);
			switch (tv)
			{
				case HighlightCondition.GreaterThan:
					if (value < this.value)
						return HighlightState.Dimmed;
					break;
				default:
					if (value > this.value)
						return HighlightState.Dimmed;
					break;
			}
			return HighlightState.Highlighted;
		}

		/// <summary>
		/// Gets highlighting state of an element.
		/// </summary>
		public virtual DravoTec.WinForms.HighlightState GetState (HighlightType itemType, object item)
		{
			switch (itemType)
			{
				case DravoTec.WinForms.Internal.Highlight.HighlightType.Series:
				case DravoTec.WinForms.Internal.Highlight.HighlightType.SeriesPoint:
				{
					SeriesPointInfo spi = (SeriesPointInfo)item;
					int series = spi.Series;
					if (series < 0)
						return HighlightState.Normal;
					// When Series restricts the test to one series, every other series is Dimmed
					// before the axis is even checked.
					if ((Series >= 0) && (series != Series))
						return HighlightState.Dimmed;

					SeriesAttributes sa = chart.Series[spi.Series];
					if ((pane != null) && (pane != sa.Pane))
						return HighlightState.Normal;

					Axis xAxis;
					IDataArray xData;
					// Picks the axis and data array that match the orientation of the tested axis,
					// so a Y axis value is compared with Y data.
					if (axis.IsY ())
					{
						xAxis = sa.AxisY;
						xData = chart.Data.Y;
					}
					else
					{
						xAxis = sa.AxisX;
						xData = chart.Data.X;
					}
					// A series drawn against a different axis of the same orientation is Dimmed.
					if (xAxis != axis)
						return HighlightState.Dimmed;
					if (!xData.HasData)
						return HighlightState.Normal;
					if (values == HighlightCondition.None)
						return HighlightState.Normal;
					// A whole Series item that passes these checks stays Normal; only individual
					// points are compared with the value.
					if (itemType != HighlightType.SeriesPoint)
						return HighlightState.Normal;

					int point = spi.Point;
					if (point < 0)
						return HighlightState.Highlighted;

					HighlightState newState = CheckDataValue (xData[series, point]);
					// A segment between connected markers stays Highlighted only if the next point
					// also passes. With GreaterThan 10 and points valued 12 and 8, point 12 passes
					// but 8 fails, so the segment is Dimmed. The last point has no next point and
					// keeps its own state.
					if (spi.InBetween && spi.ConnectedMarkers && (newState == HighlightState.Highlighted))
					{
						int nextPoint = point + 1;
						if (nextPoint < chart.Data.Points)
							newState = CheckDataValue (xData[series, nextPoint]);
					}
					return newState;
				}
				case DravoTec.WinForms.Internal.Highlight.HighlightType.Point:
				case DravoTec.WinForms.Internal.Highlight.HighlightType.Attributes:
					break;
				case DravoTec.WinForms.Internal.Highlight.HighlightType.Axis:
				case DravoTec.WinForms.Internal.Highlight.HighlightType.AxisValue:
				{
					AxisValue av = (AxisValue) item;
					Axis tested = av.Axis;
					if (axis != tested)
					{
						// A different axis with another orientation or in another pane is Normal;
						// a sibling axis in the same pane is Dimmed.
						if (axis.IsY () != tested.IsY ())
							return HighlightState.Normal;
						if (axis.GetPane () != tested.GetPane ())
							return HighlightState.Normal;
						return HighlightState.Dimmed;
					}

					if (itemType != HighlightType.AxisValue)
						return HighlightState.Highlighted;

					if (!showValue)
						return HighlightState.Normal;

					// Axis labels match only by exact double equality with the tested value.
					if (this.value == av.Value)
						return HighlightState.Highlighted;

					return HighlightState.Dimmed;
				}
				case DravoTec.WinForms.Internal.Highlight.HighlightType.AxisSection:
					if (showValue)
						return HighlightState.Dimmed;
					return HighlightState.Normal;
				case DravoTec.WinForms.Internal.Highlight.HighlightType.AxisSectionText:
				{
					AxisSectionTest ast = (AxisSectionTest) item;
					if (ast.Axis == axis)
						return HighlightState.Normal;
					return HighlightState.Dimmed;
				}
				case DravoTec.WinForms.Internal.Highlight.HighlightType.CustomGridLine:
				{
					CustomGridLine cgl = (CustomGridLine)item;
					if (cgl.Axis.GetPane () == axis.GetPane ())
						return HighlightState.Dimmed;

					return HighlightState.Normal;
				}
				default:
					break;
			}

			return HighlightState.Normal;
		}

		/// <summary>
		/// Gets highlighting info used to determine condition for highlighting.
		/// </summary>
		/// <param name="itemType">Type of highlighted element.</param>
		/// <param name="item">Tested element.</param>
		/// <returns>A collection of <see cref="Highlightable"/> flags determining whether the element can be highlighted.</returns>
		public Highlightable CanHighlight (HighlightType itemType, object item)
		{
			AxisValue av;
			switch (itemType)
			{
				case DravoTec.WinForms.Internal.Highlight.HighlightType.Series:
					// Series can be highlighted unless a condition is set and no single series is
					// chosen.
					if (values == HighlightCondition.None)
						return Highlightable.Yes | Highlightable.Unknown;
					if (Series < 0)
						return Highlightable.No;
					return Highlightable.Yes | Highlightable.Unknown;
				case DravoTec.WinForms.Internal.Highlight.HighlightType.SeriesPoint:
					if (values == HighlightCondition.None)
						return Highlightable.No;
					return Highlightable.Yes | Highlightable.Unknown;
				case DravoTec.WinForms.Internal.Highlight.HighlightType.Axis:
				case DravoTec.WinForms.Internal.Highlight.HighlightType.AxisValue:
					if ((itemType == HighlightType.AxisValue) && !showValue)
						return Highlightable.No;

					// Writes this resolver's axis and value into the caller's AxisValue, so the
					// caller receives the value to show.
					av = (AxisValue) item;
					av.Axis = axis;
					av.Value = value;

					return Highlightable.Yes;
				default:
					return Highlightable.No;
			}
		}

		bool IHighlightResolver.OnKey (bool shiftState, KeyEventArgs e)
		{
			// Uses e.Shift and ignores shiftState; returns true only when the stored state changed
			// and the condition is one that Negate swaps.
			if (shiftHeld == e.Shift)
				return false;
			if (values != Negate (values))
			{
				shiftHeld = e.Shift;
				return true;
			}
			return false;
		}

		HighlightingEventArgs IHighlightResolver.GetHighlightingEventArgs ()
		{
			// Handlers receive the axis here; the grid line variant passes the grid line instead.
			return new DravoTec.WinForms.HighlightingEventArgs (axis);
		}

		/// <summary>
		/// Tested series if the test must to be restricted to single series, -1 otherwise
		/// </summary>
		protected virtual int Series
		{
			get { return -1; }
		}
	}

	/// <summary>
	/// Highlighting tester for CustomGridLine
	/// </summary>
	public sealed class CustomGridLineResolver : AxisValueResolver, IHighlightResolver
	{
		CustomGridLine gridLine;

		/// <summary>
		/// Constructor
		/// </summary>
		public CustomGridLineResolver (Chart chart, CustomGridLine gridLine)
			: base (chart, gridLine.Axis, gridLine.Value, gridLine.Highlight.Condition, false)
		{
			this.gridLine = gridLine;
		}

		HighlightState IHighlightResolver.GetState (HighlightType itemType, object item)
		{
			// Grid lines are compared by reference: only this resolver's line is Highlighted and
			// every other line is Dimmed, in place of the base rule that dims only lines in the
			// same pane.
			if (itemType == HighlightType.CustomGridLine)
			{
				if (item == gridLine)
					return HighlightState.Highlighted;
				return HighlightState.Dimmed;
			}
			else return base.GetState (itemType, item);
		}

		HighlightingEventArgs IHighlightResolver.GetHighlightingEventArgs ()
		{
			return new DravoTec.WinForms.HighlightingEventArgs (gridLine);
		}

		/// <summary>
		/// Tested series if the test must to be restricted to single series, -1 otherwise
		/// </summary>
		protected override int Series
		{
			// The series restriction comes from the grid line's Highlight settings; a value of 0
			// or more dims the other series.
			get { return gridLine.Highlight.Series; }
		}
	}
}
