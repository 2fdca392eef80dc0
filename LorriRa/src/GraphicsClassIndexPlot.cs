/*
 * Index plot that forwards its arguments to GraphicsClassBase and adds no behavior; objYData is
 * passed where the GOF plot passes x data.
 */
using DravoTec.WinForms;

using System.Windows.Forms;

namespace LorriRa
{
    public class GraphicsClassIndexPlot : GraphicsClassBase
    {
        public GraphicsClassIndexPlot(Chart chart1, string title, string xLabel, string yLabel, string[] varNames, 
                                      object[] objYData, object[] objXData)
            : base(chart1, title, xLabel, yLabel, varNames, objYData, objXData)
        {

        }
    }
}
