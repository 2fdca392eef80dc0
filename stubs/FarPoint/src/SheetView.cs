// Stand-in for the outside spreadsheet control: one sheet, a sparse cell model. Only cells
// that hold a value or a style are stored, so a 600,000 x 512 sheet costs nothing until it is
// filled. Written from the callers in LorriRa.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace FarPoint.Win.Spread
{
    internal sealed class CellData
    {
        public object Value;
        public Font Font;
        public Color ForeColor = Color.Empty;
        public CellHorizontalAlignment Align = CellHorizontalAlignment.General;

        public bool IsBlank
        {
            get { return Value == null && Font == null && ForeColor.IsEmpty && Align == CellHorizontalAlignment.General; }
        }
    }

    /// <summary>
    /// One Font per (family, size, style, unit). Callers hand in a new Font for every cell and
    /// never dispose it, so the sheet keeps only the shared one.
    /// </summary>
    internal static class FontCache
    {
        private static readonly Dictionary<string, Font> fonts = new Dictionary<string, Font>();

        public static string KeyOf(Font font)
        {
            return font.FontFamily.Name + "|" + font.Size.ToString("R", CultureInfo.InvariantCulture) + "|" +
                   ((int)font.Style).ToString(CultureInfo.InvariantCulture) + "|" + ((int)font.Unit).ToString(CultureInfo.InvariantCulture);
        }

        public static Font Get(Font font)
        {
            if (font == null)
                return null;
            string key = KeyOf(font);
            lock (fonts)
            {
                Font shared;
                if (!fonts.TryGetValue(key, out shared))
                {
                    shared = new Font(font.FontFamily, font.Size, font.Style, font.Unit);
                    fonts[key] = shared;
                }
                return shared;
            }
        }

        public static Font Get(string key)
        {
            string[] parts = key.Split('|');
            if (parts.Length < 3)
                return null;
            float size = float.Parse(parts[1], CultureInfo.InvariantCulture);
            FontStyle style = (FontStyle)int.Parse(parts[2], CultureInfo.InvariantCulture);
            GraphicsUnit unit = parts.Length > 3 ? (GraphicsUnit)int.Parse(parts[3], CultureInfo.InvariantCulture) : GraphicsUnit.Point;
            lock (fonts)
            {
                Font shared;
                if (!fonts.TryGetValue(key, out shared))
                {
                    shared = new Font(parts[0], size, style, unit);
                    fonts[key] = shared;
                }
                return shared;
            }
        }
    }

    public partial class SheetView : ISupportInitialize
    {
        internal const int DefaultRowCount = 500;
        internal const int DefaultColumnCount = 50;
        internal const int DefaultColumnWidth = 64;
        internal const int DefaultRowHeaderWidth = 40;

        private readonly Dictionary<long, CellData> cells = new Dictionary<long, CellData>();
        private readonly Dictionary<long, object> headerLabels = new Dictionary<long, object>();
        private readonly Dictionary<long, Size> spans = new Dictionary<long, Size>();
        private readonly Dictionary<long, long> spanCover = new Dictionary<long, long>();
        private readonly Dictionary<int, int> columnWidths = new Dictionary<int, int>();

        private int rowCount;
        private int columnCount;
        private int columnHeaderRowCount;
        private int lastRow;
        private int lastColumn;
        private bool extentDirty;
        private int initCount;

        private readonly Cells dataCells;
        private readonly ColumnHeader columnHeader;
        private readonly RowHeader rowHeader;
        private readonly FarPoint.Win.Spread.Model.SheetViewModels models;
        private readonly PrintInfo printInfo = new PrintInfo();

        internal FpSpread Owner;

        public SheetView()
        {
            dataCells = new Cells(this, false);
            columnHeader = new ColumnHeader(this);
            rowHeader = new RowHeader(this);
            models = new FarPoint.Win.Spread.Model.SheetViewModels(this);
            Defaults();
        }

        private void Defaults()
        {
            SheetName = "Sheet1";
            rowCount = DefaultRowCount;
            columnCount = DefaultColumnCount;
            columnHeaderRowCount = 1;
            StartingColumnNumber = 1;
            columnHeader.AutoTextIndex = -1;
            columnHeader.AutoText = HeaderAutoText.Letters;
            RowHeaderWidth = DefaultRowHeaderWidth;
            RowHeaderResizable = true;
            Protect = false;
            lastRow = -1;
            lastColumn = -1;
            extentDirty = false;
            ActiveRowIndex = 0;
            ActiveColumnIndex = 0;
            SelectionAnchorRow = 0;
            SelectionAnchorColumn = 0;
        }

        /// <summary>Back to a new sheet's state: no data, labels, spans or styles, default counts. The owner stays.</summary>
        public void Reset()
        {
            cells.Clear();
            headerLabels.Clear();
            spans.Clear();
            spanCover.Clear();
            columnWidths.Clear();
            Defaults();
            LayoutChanged();
        }

        public void BeginInit()
        {
            initCount++;
        }

        public void EndInit()
        {
            if (initCount > 0)
                initCount--;
            LayoutChanged();
        }

        // ---------------------------------------------------------------- properties

        public string SheetName { get; set; }

        public int RowCount
        {
            get { return rowCount; }
            set { rowCount = Math.Max(0, value); LayoutChanged(); }
        }

        public int ColumnCount
        {
            get { return columnCount; }
            set { columnCount = Math.Max(0, value); LayoutChanged(); }
        }

        public int ColumnHeaderRowCount
        {
            get { return columnHeaderRowCount; }
            set { columnHeaderRowCount = Math.Max(0, value); LayoutChanged(); }
        }

        /// <summary>The number shown over column 0 when the header counts in numbers.</summary>
        public int StartingColumnNumber { get; set; }

        /// <summary>Kept for the callers; the stand-in lets every cell be edited.</summary>
        public bool Protect { get; set; }

        public ColumnHeader ColumnHeader
        {
            get { return columnHeader; }
        }

        public RowHeader RowHeader
        {
            get { return rowHeader; }
        }

        public Cells Cells
        {
            get { return dataCells; }
        }

        public Column ActiveColumn
        {
            get { return new Column(this, Column.Kind.Data, ActiveColumnIndex); }
        }

        public PrintInfo PrintInfo
        {
            get { return printInfo; }
        }

        public FarPoint.Win.Spread.Model.SheetViewModels Models
        {
            get { return models; }
        }

        internal int RowHeaderWidth { get; set; }
        internal bool RowHeaderResizable { get; set; }

        // Selection: the active cell plus a rectangle from the anchor to the active cell, or a
        // whole column/row when one was chosen from a header.
        internal int ActiveRowIndex { get; set; }
        internal int ActiveColumnIndex { get; set; }
        internal int SelectionAnchorRow { get; set; }
        internal int SelectionAnchorColumn { get; set; }

        internal Rectangle Selection
        {
            get
            {
                int r0 = Math.Min(SelectionAnchorRow, ActiveRowIndex), r1 = Math.Max(SelectionAnchorRow, ActiveRowIndex);
                int c0 = Math.Min(SelectionAnchorColumn, ActiveColumnIndex), c1 = Math.Max(SelectionAnchorColumn, ActiveColumnIndex);
                if (SelectionAnchorRow < 0) { r0 = 0; r1 = Math.Max(0, rowCount - 1); }
                if (SelectionAnchorColumn < 0) { c0 = 0; c1 = Math.Max(0, columnCount - 1); }
                return new Rectangle(c0, r0, c1 - c0 + 1, r1 - r0 + 1);
            }
        }

        internal void SetActiveCell(int row, int column, bool extend)
        {
            row = Math.Max(0, Math.Min(row, Math.Max(0, rowCount - 1)));
            column = Math.Max(0, Math.Min(column, Math.Max(0, columnCount - 1)));
            if (!extend || SelectionAnchorRow < 0 || SelectionAnchorColumn < 0)
            {
                SelectionAnchorRow = row;
                SelectionAnchorColumn = column;
            }
            ActiveRowIndex = row;
            ActiveColumnIndex = column;
        }

        internal void SelectColumn(int column)
        {
            SetActiveCell(0, column, false);
            SelectionAnchorRow = -1;
        }

        internal void SelectRow(int row)
        {
            SetActiveCell(row, 0, false);
            SelectionAnchorColumn = -1;
        }

        private void LayoutChanged()
        {
            if (initCount == 0 && Owner != null)
                Owner.SheetChanged(this);
        }

        // ---------------------------------------------------------------- cells

        internal static long Key(int row, int column)
        {
            return ((long)row << 32) | (uint)column;
        }

        internal static int RowOf(long key)
        {
            return (int)(key >> 32);
        }

        internal static int ColumnOf(long key)
        {
            return (int)(key & 0xFFFFFFFFL);
        }

        /// <summary>Writes past the end grow the sheet instead of failing.</summary>
        internal void Grow(int row, int column)
        {
            bool grew = false;
            if (row >= rowCount) { rowCount = row + 1; grew = true; }
            if (column >= columnCount) { columnCount = column + 1; grew = true; }
            if (grew)
                LayoutChanged();
        }

        internal CellData Find(int row, int column)
        {
            CellData data;
            cells.TryGetValue(Key(row, column), out data);
            return data;
        }

        internal CellData Get(int row, int column)
        {
            if (row < 0 || column < 0)
                throw new ArgumentOutOfRangeException(row < 0 ? "row" : "column");
            long key = Key(row, column);
            CellData data;
            if (!cells.TryGetValue(key, out data))
            {
                data = new CellData();
                cells[key] = data;
                Grow(row, column);
            }
            return data;
        }

        internal void Drop(int row, int column, CellData data)
        {
            if (data.IsBlank)
                cells.Remove(Key(row, column));
        }

        internal IEnumerable<KeyValuePair<long, CellData>> StoredCells
        {
            get { return cells; }
        }

        internal object GetValue(int row, int column)
        {
            CellData data = Find(row, column);
            return data == null ? null : data.Value;
        }

        public void SetValue(int row, int column, object value)
        {
            if (value == null)
            {
                CellData old = Find(row, column);
                if (old == null || old.Value == null)
                    return;
                old.Value = null;
                Drop(row, column, old);
                if (row >= lastRow || column >= lastColumn)
                    extentDirty = true;
            }
            else
            {
                Get(row, column).Value = value;
                if (!extentDirty)
                {
                    if (row > lastRow) lastRow = row;
                    if (column > lastColumn) lastColumn = column;
                }
            }
            Invalidate();
        }

        public object[,] GetArray(int row, int column, int rowCount, int columnCount)
        {
            // A count below zero (an empty sheet reports -1 as its last row) gives an empty array.
            rowCount = Math.Max(0, rowCount);
            columnCount = Math.Max(0, columnCount);
            object[,] values = new object[rowCount, columnCount];
            for (int i = 0; i < rowCount; i++)
                for (int j = 0; j < columnCount; j++)
                    values[i, j] = GetValue(row + i, column + j);
            return values;
        }

        public void SetArray(int row, int column, object[,] values)
        {
            int rows = values.GetLength(0), columns = values.GetLength(1);
            if (rows > 0 && columns > 0)
                Grow(row + rows - 1, column + columns - 1);
            for (int i = 0; i < rows; i++)
                for (int j = 0; j < columns; j++)
                    SetValue(row + i, column + j, values[i, j]);
        }

        private void UpdateExtent()
        {
            if (!extentDirty)
                return;
            lastRow = -1;
            lastColumn = -1;
            foreach (KeyValuePair<long, CellData> pair in cells)
            {
                if (pair.Value.Value == null)
                    continue;
                int r = RowOf(pair.Key), c = ColumnOf(pair.Key);
                if (r > lastRow) lastRow = r;
                if (c > lastColumn) lastColumn = c;
            }
            extentDirty = false;
        }

        /// <summary>The highest row holding a value, or -1 when the sheet holds none.</summary>
        public int GetLastNonEmptyRow(NonEmptyItemFlag flag)
        {
            UpdateExtent();
            return lastRow;
        }

        /// <summary>The highest column holding a value, or -1 when the sheet holds none.</summary>
        public int GetLastNonEmptyColumn(NonEmptyItemFlag flag)
        {
            UpdateExtent();
            return lastColumn;
        }

        /// <summary>Clears values (and, with styles, formatting) in a block; only stored cells are visited.</summary>
        internal void ClearRange(Rectangle range, bool styles)
        {
            List<long> keys = new List<long>();
            if ((long)range.Width * range.Height <= cells.Count)
            {
                for (int r = range.Top; r < range.Bottom; r++)
                    for (int c = range.Left; c < range.Right; c++)
                        if (cells.ContainsKey(Key(r, c)))
                            keys.Add(Key(r, c));
            }
            else
            {
                foreach (long key in cells.Keys)
                    if (range.Contains(ColumnOf(key), RowOf(key)))
                        keys.Add(key);
            }
            foreach (long key in keys)
            {
                CellData data = cells[key];
                data.Value = null;
                if (styles)
                {
                    data.Font = null;
                    data.ForeColor = Color.Empty;
                    data.Align = CellHorizontalAlignment.General;
                }
                Drop(RowOf(key), ColumnOf(key), data);
            }
            extentDirty = true;
            Invalidate();
        }

        /// <summary>Empties the sheet's cells, labels and spans, keeping its size and header settings.</summary>
        internal void ClearContents()
        {
            cells.Clear();
            headerLabels.Clear();
            spans.Clear();
            spanCover.Clear();
            lastRow = -1;
            lastColumn = -1;
            extentDirty = false;
            Invalidate();
        }

        internal void Invalidate()
        {
            if (initCount == 0 && Owner != null)
                Owner.SheetInvalidated(this);
        }

        // ---------------------------------------------------------------- values and text

        /// <summary>The text a cell shows: numbers in general format, strings as they are.</summary>
        internal static string FormatValue(object value)
        {
            if (value == null)
                return "";
            if (value is double)
                return ((double)value).ToString(CultureInfo.CurrentCulture);
            IFormattable formattable = value as IFormattable;
            if (formattable != null)
                return formattable.ToString(null, CultureInfo.CurrentCulture);
            return value.ToString();
        }

        /// <summary>
        /// How entered text is stored: nothing for a blank entry, a double where the text is a
        /// number, otherwise the text itself.
        /// </summary>
        internal static object ParseValue(string text)
        {
            if (text == null || text.Trim().Length == 0)
                return null;
            double number;
            string trimmed = text.Trim();
            if (double.TryParse(trimmed, NumberStyles.Float, CultureInfo.CurrentCulture, out number) ||
                double.TryParse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number;
            return text;
        }

        // ---------------------------------------------------------------- column header

        internal int AutoTextRow
        {
            get { return columnHeader.AutoTextIndex < 0 ? columnHeaderRowCount - 1 : columnHeader.AutoTextIndex; }
        }

        internal object GetHeaderValue(int headerRow, int column)
        {
            object value;
            headerLabels.TryGetValue(Key(headerRow, column), out value);
            return value;
        }

        internal void SetHeaderValue(int headerRow, int column, object value)
        {
            if (value == null)
                headerLabels.Remove(Key(headerRow, column));
            else
            {
                headerLabels[Key(headerRow, column)] = value;
                Grow(-1, column);
            }
            Invalidate();
        }

        internal IEnumerable<KeyValuePair<long, object>> HeaderLabels
        {
            get { return headerLabels; }
        }

        /// <summary>What a header cell shows: its label, or the automatic text in the auto-text row.</summary>
        internal string GetHeaderText(int headerRow, int column)
        {
            object value = GetHeaderValue(headerRow, column);
            if (value != null)
                return FormatValue(value);
            if (headerRow == AutoTextRow)
            {
                switch (columnHeader.AutoText)
                {
                    case HeaderAutoText.Numbers:
                        return (StartingColumnNumber + column).ToString(CultureInfo.CurrentCulture);
                    case HeaderAutoText.Letters:
                        return ColumnLetters(column);
                }
            }
            return "";
        }

        internal static string ColumnLetters(int column)
        {
            string letters = "";
            for (int n = column + 1; n > 0; n = (n - 1) / 26)
                letters = (char)('A' + (n - 1) % 26) + letters;
            return letters;
        }

        public string GetColumnLabel(int headerRow, int column)
        {
            return GetHeaderText(headerRow, column);
        }

        public void SetColumnLabel(int headerRow, int column, string label)
        {
            SetHeaderValue(headerRow, column, label);
        }

        // ---------------------------------------------------------------- spans

        /// <summary>
        /// Merges a block into its top-left cell. A span of a single cell (or a count of 0) only
        /// removes the span that started there before.
        /// </summary>
        public void AddSpanCell(int row, int column, int rowCount, int columnCount)
        {
            RemoveSpan(row, column);
            rowCount = Math.Max(1, rowCount);
            columnCount = Math.Max(1, columnCount);
            if (rowCount * columnCount < 2)
            {
                Invalidate();
                return;
            }
            for (int r = row; r < row + rowCount; r++)
                for (int c = column; c < column + columnCount; c++)
                {
                    long other;
                    if (spanCover.TryGetValue(Key(r, c), out other))
                        RemoveSpan(RowOf(other), ColumnOf(other));
                    else if (spans.ContainsKey(Key(r, c)))
                        RemoveSpan(r, c);
                }
            long anchor = Key(row, column);
            spans[anchor] = new Size(columnCount, rowCount);
            for (int r = row; r < row + rowCount; r++)
                for (int c = column; c < column + columnCount; c++)
                    if (r != row || c != column)
                        spanCover[Key(r, c)] = anchor;
            Grow(row + rowCount - 1, column + columnCount - 1);
            Invalidate();
        }

        private void RemoveSpan(int row, int column)
        {
            long anchor = Key(row, column);
            Size size;
            if (!spans.TryGetValue(anchor, out size))
                return;
            spans.Remove(anchor);
            for (int r = row; r < row + size.Height; r++)
                for (int c = column; c < column + size.Width; c++)
                    spanCover.Remove(Key(r, c));
        }

        /// <summary>The block a cell shows in: its span when it starts or lies in one, else the cell alone.</summary>
        internal Rectangle GetSpanRange(int row, int column)
        {
            long anchor;
            if (!spanCover.TryGetValue(Key(row, column), out anchor))
                anchor = Key(row, column);
            Size size;
            if (spans.TryGetValue(anchor, out size))
                return new Rectangle(ColumnOf(anchor), RowOf(anchor), size.Width, size.Height);
            return new Rectangle(column, row, 1, 1);
        }

        internal IEnumerable<KeyValuePair<long, Size>> Spans
        {
            get { return spans; }
        }

        // ---------------------------------------------------------------- column widths

        internal int GetColumnWidth(int column)
        {
            int width;
            return columnWidths.TryGetValue(column, out width) ? width : DefaultColumnWidth;
        }

        internal void SetColumnWidth(int column, int width)
        {
            if (width == DefaultColumnWidth)
                columnWidths.Remove(column);
            else
                columnWidths[column] = Math.Max(0, width);
            Invalidate();
        }

        internal IEnumerable<KeyValuePair<int, int>> ColumnWidths
        {
            get { return columnWidths; }
        }
    }
}
