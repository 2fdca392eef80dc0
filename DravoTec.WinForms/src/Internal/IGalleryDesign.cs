using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IGalleryDesign
    {
        void GetRandomData(double[] p, Random generator, int seriesI, int seriesCount, int pointI, int pointCount);
        void SetRange(double min, double max);
        int DesiredSeries { get; }
        int DesiredPoints { get; }
        string GetLabel(int s);
    }
}
