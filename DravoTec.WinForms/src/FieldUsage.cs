using System;
using System.Drawing;

namespace DravoTec.WinForms
{
    // Default first: a FieldMap that was never given a usage (FieldMap(), CrosstabDescriptor)
    // holds Default, which no reader treats as a value, label or heading.
    public enum FieldUsage
    {
        Default,
        Label,
        Value,
        XValue,
        FromValue,
        NotUsed,
        ColumnHeading,
        RowHeading,
        KeyLabel
    }
}
