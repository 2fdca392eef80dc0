using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    [Flags]
    public enum DataProviderFlags
    {
        None = 0,
        ColumnNames = 0x1,
        ChangedEvent = 0x2,
        DatasourceInInnerScope = 0x4,
        PublicProperties = 0x8,
        RequiredDataSize = 0x10,
        DelayReadToBind = 0x20,
        NotifyChanges = 0x40,
        RandomAccess = 0x80,
        HasSerie = 0x100
    }
}
