using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    public interface IDataEx : IData
    {
        new int Points { get; set; }
        new int Series { get; set; }
        void Clear();
        bool CommitChanges();
        void RandomIfNeeded(RandomFlags flags);
        DataValues CompactedData { get; }
        void RecalculateScale();
        void ReorderSeries(int[] order);
        void ShiftData(int count);
    }
}
