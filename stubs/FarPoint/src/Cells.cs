// Stand-in for the outside spreadsheet control: light accessors over a sheet's cells, column
// header, row header and data model. They store nothing themselves; every read and write goes
// to the owning SheetView.
using System.Drawing;

namespace FarPoint.Win.Spread
{
    public sealed class Cells
    {
        private readonly SheetView sheet;
        private readonly bool header;

        internal Cells(SheetView sheet, bool header)
        {
            this.sheet = sheet;
            this.header = header;
        }

        public Cell this[int row, int column]
        {
            get { return new Cell(sheet, header, row, column); }
        }
    }

    /// <summary>One cell of the data area, or of the column header when reached through ColumnHeader.Cells.</summary>
    public sealed class Cell
    {
        private readonly SheetView sheet;
        private readonly bool header;
        private readonly int row;
        private readonly int column;

        internal Cell(SheetView sheet, bool header, int row, int column)
        {
            this.sheet = sheet;
            this.header = header;
            this.row = row;
            this.column = column;
        }

        public int Row
        {
            get { return row; }
        }

        public int Column
        {
            get { return column; }
        }

        public object Value
        {
            get { return header ? sheet.GetHeaderValue(row, column) : sheet.GetValue(row, column); }
            set
            {
                if (header)
                    sheet.SetHeaderValue(row, column, value);
                else
                    sheet.SetValue(row, column, value);
            }
        }

        public string Text
        {
            get { return header ? sheet.GetHeaderText(row, column) : SheetView.FormatValue(sheet.GetValue(row, column)); }
            set
            {
                if (header)
                    sheet.SetHeaderValue(row, column, value);
                else
                    sheet.SetValue(row, column, SheetView.ParseValue(value));
            }
        }

        public Font Font
        {
            get
            {
                CellData data = header ? null : sheet.Find(row, column);
                return data == null ? null : data.Font;
            }
            set
            {
                if (header)
                    return;
                CellData data = sheet.Get(row, column);
                data.Font = FontCache.Get(value);
                sheet.Drop(row, column, data);
                sheet.Invalidate();
            }
        }

        public Color ForeColor
        {
            get
            {
                CellData data = header ? null : sheet.Find(row, column);
                return data == null ? Color.Empty : data.ForeColor;
            }
            set
            {
                if (header)
                    return;
                CellData data = sheet.Get(row, column);
                data.ForeColor = value;
                sheet.Drop(row, column, data);
                sheet.Invalidate();
            }
        }

        public CellHorizontalAlignment HorizontalAlignment
        {
            get
            {
                CellData data = header ? null : sheet.Find(row, column);
                return data == null ? CellHorizontalAlignment.General : data.Align;
            }
            set
            {
                if (header)
                    return;
                CellData data = sheet.Get(row, column);
                data.Align = value;
                sheet.Drop(row, column, data);
                sheet.Invalidate();
            }
        }
    }

    public sealed class ColumnHeader
    {
        private readonly Cells cells;

        internal ColumnHeader(SheetView sheet)
        {
            cells = new Cells(sheet, true);
        }

        /// <summary>Header cells: [header row, column].</summary>
        public Cells Cells
        {
            get { return cells; }
        }

        /// <summary>The header row that shows automatic text; -1 means the last header row.</summary>
        public int AutoTextIndex { get; set; }

        public HeaderAutoText AutoText { get; set; }
    }

    public sealed class RowHeader
    {
        private readonly Columns columns;

        internal RowHeader(SheetView sheet)
        {
            columns = new Columns(sheet, Column.Kind.RowHeader);
        }

        public Columns Columns
        {
            get { return columns; }
        }
    }

    public sealed class Columns
    {
        private readonly SheetView sheet;
        private readonly Column.Kind kind;

        internal Columns(SheetView sheet, Column.Kind kind)
        {
            this.sheet = sheet;
            this.kind = kind;
        }

        public Column this[int index]
        {
            get { return new Column(sheet, kind, index); }
        }
    }

    public sealed class Column
    {
        internal enum Kind { Data, RowHeader }

        private readonly SheetView sheet;
        private readonly Kind kind;
        private readonly int index;

        internal Column(SheetView sheet, Kind kind, int index)
        {
            this.sheet = sheet;
            this.kind = kind;
            this.index = index;
        }

        public int Index
        {
            get { return index; }
        }

        /// <summary>Width in pixels.</summary>
        public int Width
        {
            get { return kind == Kind.RowHeader ? sheet.RowHeaderWidth : sheet.GetColumnWidth(index); }
            set
            {
                if (kind == Kind.RowHeader)
                {
                    sheet.RowHeaderWidth = value;
                    sheet.Invalidate();
                }
                else
                    sheet.SetColumnWidth(index, value);
            }
        }

        /// <summary>Whether the user may drag the column's right edge; data columns always may.</summary>
        public bool Resizable
        {
            get { return kind == Kind.RowHeader ? sheet.RowHeaderResizable : true; }
            set
            {
                if (kind == Kind.RowHeader)
                    sheet.RowHeaderResizable = value;
            }
        }
    }

    public sealed class PrintInfo
    {
        /// <summary>When set, PrintSheet shows a preview window instead of printing.</summary>
        public bool Preview { get; set; }
    }
}

namespace FarPoint.Win.Spread.Model
{
    public interface ISheetDataModel
    {
        object GetValue(int row, int column);
        void SetValue(int row, int column, object value);
        bool IsEmpty();
    }

    /// <summary>The data model of a sheet: a view on the same cell store.</summary>
    public sealed class DefaultSheetDataModel : ISheetDataModel
    {
        private readonly SheetView sheet;

        internal DefaultSheetDataModel(SheetView sheet)
        {
            this.sheet = sheet;
        }

        public object GetValue(int row, int column)
        {
            return sheet.GetValue(row, column);
        }

        public void SetValue(int row, int column, object value)
        {
            sheet.SetValue(row, column, value);
        }

        /// <summary>True when no cell holds a value.</summary>
        public bool IsEmpty()
        {
            return sheet.GetLastNonEmptyRow(NonEmptyItemFlag.Data) < 0;
        }
    }

    public sealed class SheetViewModels
    {
        private readonly DefaultSheetDataModel data;

        internal SheetViewModels(SheetView sheet)
        {
            data = new DefaultSheetDataModel(sheet);
        }

        public ISheetDataModel Data
        {
            get { return data; }
        }
    }
}
