using System.Collections;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Lists the panes of the chart, so a series can be moved to another pane from the property
    /// grid.
    /// </summary>
    public class PanesSelectionConverter : ChartItemSelectionConverter
    {
        protected override void AddItems(Chart chart, ArrayList items)
        {
            PaneCollection panes = chart.Panes;
            for (int i = 0; i < panes.Count; i++)
                items.Add(panes[i]);
        }
    }
}
