// Stand-in for the outside spreadsheet control: the small types (enums, delegates, event
// arguments) and the namespaces the program imports. Written from the callers in LorriRa.
using System;

namespace FarPoint.Win
{
    /// <summary>Holds the namespace that the program imports; nothing in it is used.</summary>
    public static class SpreadInfo
    {
        public const string Description = "Stand-in for the outside spreadsheet control";
    }
}

namespace FarPoint.Win.Spread.CellType
{
    /// <summary>The plain cell type: text and numbers as they are. Every cell of the stand-in is of this type.</summary>
    public class GeneralCellType
    {
    }
}

namespace FarPoint.Excel.Serialization
{
    /// <summary>Holds the namespace that the program imports; nothing in it is used.</summary>
    public static class SerializationInfo
    {
        public const string Description = "Stand-in for the outside spreadsheet control";
    }
}

namespace FarPoint.Excel
{
    /// <summary>How SaveExcel writes: UseOOXMLFormat gives .xlsx, otherwise .xls.</summary>
    [Flags]
    public enum ExcelSaveFlags
    {
        None = 0,
        NoFormulas = 1,
        SaveAsViewed = 2,
        UseOOXMLFormat = 4
    }
}

namespace FarPoint.Win.Spread
{
    public enum InputMapMode
    {
        WhenFocused,
        WhenAncestorOfFocused
    }

    public enum NonEmptyItemFlag
    {
        Data
    }

    public enum HeaderAutoText
    {
        Blank,
        Numbers,
        Letters
    }

    public enum IncludeHeaders
    {
        None,
        ColumnHeadersCustomOnly
    }

    [Flags]
    public enum TextFileFlags
    {
        None = 0,
        ForceCellDelimiter = 1,
        Unformatted = 2
    }

    public enum CellHorizontalAlignment
    {
        General,
        Left,
        Center,
        Right
    }

    public class ChangeEventArgs : EventArgs
    {
        public ChangeEventArgs(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; private set; }
        public int Column { get; private set; }
    }

    public delegate void ChangeEventHandler(object sender, ChangeEventArgs e);

    public class CellClickEventArgs : EventArgs
    {
        public CellClickEventArgs(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; private set; }
        public int Column { get; private set; }
    }

    public delegate void CellClickEventHandler(object sender, CellClickEventArgs e);
}
