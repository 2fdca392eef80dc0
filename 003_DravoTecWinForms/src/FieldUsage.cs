// chunk 6
using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    public enum FieldUsage
    {
        Label,
        Value,
        XValue,
        FromValue,
        NotUsed,
        Default,
        ColumnHeading,
        RowHeading,
        KeyLabel
    }
}
