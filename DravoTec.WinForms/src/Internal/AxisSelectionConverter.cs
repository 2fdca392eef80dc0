using System.Collections;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Lists the Y axes of every pane of the chart, so a series can be moved to another axis from
    /// the property grid.
    /// </summary>
    public class AxisSelectionConverter : ChartItemSelectionConverter
    {
        protected override void AddItems(Chart chart, ArrayList items)
        {
            PaneCollection panes = chart.Panes;
            for (int i = 0; i < panes.Count; i++)
            {
                AxisYCollection paneAxes = panes[i].Axes;
                for (int j = 0; j < paneAxes.Count; j++)
                    items.Add(paneAxes[j]);
            }
        }
    }
}
