// Stand-in for the outside spreadsheet control: the grid control. It draws only the visible
// cells of its active sheet, so sheet size costs nothing; it handles selection, typing into an
// in-place editor, keystroke maps, the clipboard, scrolling and column resizing. Written from
// the callers in LorriRa.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FarPoint.Win.Spread
{
    public sealed class SheetViewCollection
    {
        private readonly FpSpread owner;
        private readonly List<SheetView> sheets = new List<SheetView>();

        internal SheetViewCollection(FpSpread owner)
        {
            this.owner = owner;
        }

        public SheetView this[int index]
        {
            get { return sheets[index]; }
        }

        public int Count
        {
            get { return sheets.Count; }
        }

        public void AddRange(SheetView[] sheets)
        {
            foreach (SheetView sheet in sheets)
                Add(sheet);
        }

        internal void Add(SheetView sheet)
        {
            sheet.Owner = owner;
            sheets.Add(sheet);
            owner.SheetChanged(sheet);
        }

        internal void Clear()
        {
            foreach (SheetView sheet in sheets)
                sheet.Owner = null;
            sheets.Clear();
        }
    }

    public partial class FpSpread : Control, ISupportInitialize
    {
        private enum Area { None, Cell, ColumnHeader, RowHeader, Corner }

        private readonly SheetViewCollection sheets;
        private readonly InputMap focusedMap = new InputMap();
        private readonly InputMap ancestorMap = new InputMap();
        private readonly VScrollBar vScroll;
        private readonly HScrollBar hScroll;
        private readonly TextBox editor;

        private int topRow;
        private int leftColumn;
        private int rowHeight;
        private int initCount;

        private bool editing;
        private int editRow;
        private int editColumn;

        private bool selecting;
        private bool clicked;
        private int resizeColumn = -2;
        private int resizeStartX;
        private int resizeStartWidth;

        private static readonly Color GridColor = Color.FromArgb(208, 215, 229);
        private static readonly Color HeaderColor = Color.FromArgb(236, 236, 236);
        private static readonly Color HeaderActiveColor = Color.FromArgb(200, 210, 230);
        private static readonly Color SelectionColor = Color.FromArgb(210, 225, 250);

        public event ChangeEventHandler Change;
        public event CellClickEventHandler CellClick;

        /// <summary>A new grid has no sheets; the first one added becomes the active sheet.</summary>
        public FpSpread()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.Selectable | ControlStyles.ResizeRedraw, true);
            BackColor = SystemColors.Window;
            sheets = new SheetViewCollection(this);

            vScroll = new VScrollBar();
            vScroll.Dock = DockStyle.Right;
            vScroll.Scroll += delegate { SetTopRow(vScroll.Value); };
            hScroll = new HScrollBar();
            hScroll.Dock = DockStyle.Bottom;
            hScroll.Scroll += delegate { SetLeftColumn(hScroll.Value); };
            editor = new TextBox();
            editor.BorderStyle = BorderStyle.None;
            editor.Visible = false;
            editor.Leave += delegate { CommitEdit(); };
            editor.KeyDown += EditorKeyDown;
            Controls.Add(editor);
            Controls.Add(hScroll);
            Controls.Add(vScroll);
            rowHeight = Font.Height + 6;
        }

        public SheetViewCollection Sheets
        {
            get { return sheets; }
        }

        public SheetView ActiveSheet
        {
            get { return sheets.Count > 0 ? sheets[0] : null; }
        }

        /// <summary>Whether F2 or a double click selects the cell's text, so typing replaces it.</summary>
        public bool EditModeReplace { get; set; }

        public InputMap GetInputMap(InputMapMode mode)
        {
            return mode == InputMapMode.WhenAncestorOfFocused ? ancestorMap : focusedMap;
        }

        /// <summary>Scrolls so that the given row is the top one.</summary>
        public void SetViewportTopRow(int rowViewportIndex, int columnViewportIndex, int row)
        {
            SetTopRow(row);
        }

        public void BeginInit()
        {
            initCount++;
        }

        public void EndInit()
        {
            if (initCount > 0)
                initCount--;
            UpdateScrollBars();
            Invalidate();
        }

        // ---------------------------------------------------------------- notifications

        internal void SheetChanged(SheetView sheet)
        {
            if (initCount > 0 || sheet != ActiveSheet)
                return;
            UpdateScrollBars();
            Invalidate();
        }

        internal void SheetInvalidated(SheetView sheet)
        {
            if (initCount == 0 && sheet == ActiveSheet && IsHandleCreated)
                Invalidate();
        }

        internal void RaiseChange(int row, int column)
        {
            Invalidate();
            if (Change != null)
                Change(this, new ChangeEventArgs(row, column));
        }

        // ---------------------------------------------------------------- layout

        private int HeaderHeight
        {
            get { return ActiveSheet == null ? 0 : ActiveSheet.ColumnHeaderRowCount * rowHeight; }
        }

        private int RowHeaderWidth
        {
            get { return ActiveSheet == null ? 0 : ActiveSheet.RowHeaderWidth; }
        }

        private Rectangle DataArea
        {
            get
            {
                int right = ClientSize.Width - (vScroll.Visible ? vScroll.Width : 0);
                int bottom = ClientSize.Height - (hScroll.Visible ? hScroll.Height : 0);
                return Rectangle.FromLTRB(RowHeaderWidth, HeaderHeight, Math.Max(RowHeaderWidth, right), Math.Max(HeaderHeight, bottom));
            }
        }

        private int VisibleRowCount
        {
            get { return Math.Max(1, DataArea.Height / rowHeight); }
        }

        private int VisibleColumnCount(int from)
        {
            SheetView sheet = ActiveSheet;
            int width = DataArea.Width, n = 0;
            for (int c = from; c < sheet.ColumnCount && width > 0; c++, n++)
                width -= sheet.GetColumnWidth(c);
            return Math.Max(1, width < 0 ? n - 1 : n);
        }

        private void UpdateScrollBars()
        {
            SheetView sheet = ActiveSheet;
            if (sheet == null)
                return;
            int rows = Math.Max(1, sheet.RowCount), columns = Math.Max(1, sheet.ColumnCount);
            topRow = Math.Max(0, Math.Min(topRow, rows - VisibleRowCount));
            leftColumn = Math.Max(0, Math.Min(leftColumn, columns - 1));
            vScroll.Minimum = 0;
            vScroll.Maximum = rows - 1;
            vScroll.LargeChange = Math.Min(rows, VisibleRowCount);
            vScroll.SmallChange = 1;
            vScroll.Value = Math.Min(topRow, vScroll.Maximum);
            hScroll.Minimum = 0;
            hScroll.Maximum = columns - 1;
            hScroll.LargeChange = Math.Min(columns, VisibleColumnCount(leftColumn));
            hScroll.SmallChange = 1;
            hScroll.Value = Math.Min(leftColumn, hScroll.Maximum);
        }

        private void SetTopRow(int row)
        {
            SheetView sheet = ActiveSheet;
            if (sheet == null)
                return;
            int top = Math.Max(0, Math.Min(row, sheet.RowCount - VisibleRowCount));
            if (top != topRow)
            {
                CommitEdit();
                topRow = top;
            }
            UpdateScrollBars();
            Invalidate();
        }

        private void SetLeftColumn(int column)
        {
            SheetView sheet = ActiveSheet;
            if (sheet == null)
                return;
            int left = Math.Max(0, Math.Min(column, sheet.ColumnCount - 1));
            if (left != leftColumn)
            {
                CommitEdit();
                leftColumn = left;
            }
            UpdateScrollBars();
            Invalidate();
        }

        private int ColumnX(int column)
        {
            SheetView sheet = ActiveSheet;
            int x = RowHeaderWidth;
            if (column >= leftColumn)
                for (int c = leftColumn; c < column; c++)
                    x += sheet.GetColumnWidth(c);
            else
                for (int c = column; c < leftColumn; c++)
                    x -= sheet.GetColumnWidth(c);
            return x;
        }

        /// <summary>Screen bounds of a block of cells, which may reach outside the data area.</summary>
        private Rectangle CellBounds(Rectangle range)
        {
            SheetView sheet = ActiveSheet;
            int x = ColumnX(range.X), width = 0;
            for (int c = range.X; c < range.Right; c++)
                width += sheet.GetColumnWidth(c);
            return new Rectangle(x, HeaderHeight + (range.Y - topRow) * rowHeight, width, range.Height * rowHeight);
        }

        private void EnsureVisible(int row, int column)
        {
            SheetView sheet = ActiveSheet;
            if (row < topRow)
                topRow = row;
            else if (row >= topRow + VisibleRowCount)
                topRow = row - VisibleRowCount + 1;
            if (column < leftColumn)
                leftColumn = column;
            else
                while (leftColumn < column && ColumnX(column) + sheet.GetColumnWidth(column) > DataArea.Right)
                    leftColumn++;
            UpdateScrollBars();
            Invalidate();
        }

        private Area HitTest(Point p, out int row, out int column)
        {
            row = -1;
            column = -1;
            SheetView sheet = ActiveSheet;
            Rectangle data = DataArea;
            if (sheet == null || p.X >= data.Right || p.Y >= data.Bottom)
                return Area.None;
            if (p.X >= data.Left)
            {
                int x = data.Left;
                for (int c = leftColumn; c < sheet.ColumnCount && x <= p.X; c++)
                {
                    x += sheet.GetColumnWidth(c);
                    if (p.X < x)
                    {
                        column = c;
                        break;
                    }
                }
                if (column < 0)
                    return Area.None;
            }
            if (p.Y >= data.Top)
            {
                row = topRow + (p.Y - data.Top) / rowHeight;
                if (row >= sheet.RowCount)
                    return Area.None;
            }
            if (row < 0 && column < 0)
                return Area.Corner;
            if (row < 0)
                return Area.ColumnHeader;
            if (column < 0)
                return Area.RowHeader;
            return Area.Cell;
        }

        /// <summary>The column whose right edge is under the pointer in the header (-1: the row header), or -2.</summary>
        private int ResizeEdgeAt(Point p)
        {
            SheetView sheet = ActiveSheet;
            if (sheet == null || p.Y >= HeaderHeight)
                return -2;
            if (Math.Abs(p.X - RowHeaderWidth) <= 3)
                return sheet.RowHeaderResizable ? -1 : -2;
            int x = RowHeaderWidth;
            for (int c = leftColumn; c < sheet.ColumnCount && x < DataArea.Right; c++)
            {
                x += sheet.GetColumnWidth(c);
                if (Math.Abs(p.X - x) <= 3)
                    return c;
            }
            return -2;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateScrollBars();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            rowHeight = Font.Height + 6;
            UpdateScrollBars();
            Invalidate();
        }

        // ---------------------------------------------------------------- painting

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            SheetView sheet = ActiveSheet;
            if (sheet == null)
                return;
            Rectangle data = DataArea;
            Rectangle sel = sheet.Selection;

            List<int> columns = new List<int>();
            for (int c = leftColumn, x = data.Left; c < sheet.ColumnCount && x < data.Right; c++)
            {
                columns.Add(c);
                x += sheet.GetColumnWidth(c);
            }
            int lastVisibleRow = Math.Min(sheet.RowCount - 1, topRow + (data.Height + rowHeight - 1) / rowHeight - 1);

            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            using (Pen grid = new Pen(GridColor))
            using (Brush selectionBrush = new SolidBrush(SelectionColor))
            {
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.None;

                // Cells, each merged block once.
                g.SetClip(data);
                HashSet<long> drawn = new HashSet<long>();
                for (int r = topRow; r <= lastVisibleRow; r++)
                    foreach (int c in columns)
                    {
                        Rectangle range = sheet.GetSpanRange(r, c);
                        if ((range.Width > 1 || range.Height > 1) && !drawn.Add(SheetView.Key(range.Y, range.X)))
                            continue;
                        Rectangle bounds = CellBounds(range);
                        bool selected = sel.IntersectsWith(range) && !(sel.Width == 1 && sel.Height == 1);
                        if (selected)
                            g.FillRectangle(selectionBrush, bounds);
                        DrawCellText(g, sheet, range.Y, range.X, bounds, format);
                        g.DrawLine(grid, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                        g.DrawLine(grid, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                    }

                // Active cell.
                if (sheet.ActiveRowIndex >= topRow && sheet.ActiveRowIndex <= lastVisibleRow)
                {
                    Rectangle active = CellBounds(sheet.GetSpanRange(sheet.ActiveRowIndex, sheet.ActiveColumnIndex));
                    using (Pen pen = new Pen(Color.Black, 2))
                        g.DrawRectangle(pen, active.X, active.Y, active.Width - 1, active.Height - 1);
                }

                // Column header rows.
                format.Alignment = StringAlignment.Center;
                g.SetClip(Rectangle.FromLTRB(data.Left, 0, data.Right, data.Top));
                for (int h = 0; h < sheet.ColumnHeaderRowCount; h++)
                    foreach (int c in columns)
                    {
                        Rectangle bounds = new Rectangle(ColumnX(c), h * rowHeight, sheet.GetColumnWidth(c), rowHeight);
                        bool active = c >= sel.Left && c < sel.Right;
                        DrawHeaderCell(g, bounds, sheet.GetHeaderText(h, c), active, format);
                    }

                // Row header and corner.
                g.SetClip(Rectangle.FromLTRB(0, 0, data.Left, data.Bottom));
                for (int r = topRow; r <= lastVisibleRow; r++)
                {
                    Rectangle bounds = new Rectangle(0, data.Top + (r - topRow) * rowHeight, data.Left, rowHeight);
                    bool active = r >= sel.Top && r < sel.Bottom;
                    DrawHeaderCell(g, bounds, (r + 1).ToString(), active, format);
                }
                DrawHeaderCell(g, new Rectangle(0, 0, data.Left, data.Top), "", false, format);
                g.ResetClip();
            }
        }

        private void DrawCellText(Graphics g, SheetView sheet, int row, int column, Rectangle bounds, StringFormat format)
        {
            CellData cell = sheet.Find(row, column);
            if (cell == null || cell.Value == null)
                return;
            if (editing && row == editRow && column == editColumn)
                return;
            CellHorizontalAlignment align = cell.Align;
            if (align == CellHorizontalAlignment.General)
                align = cell.Value is string ? CellHorizontalAlignment.Left : CellHorizontalAlignment.Right;
            format.Alignment = align == CellHorizontalAlignment.Right ? StringAlignment.Far :
                               align == CellHorizontalAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
            Rectangle text = Rectangle.FromLTRB(bounds.Left + 2, bounds.Top, bounds.Right - 3, bounds.Bottom - 1);
            Color color = cell.ForeColor.IsEmpty ? ForeColor : cell.ForeColor;
            using (Brush brush = new SolidBrush(color))
                g.DrawString(SheetView.FormatValue(cell.Value), cell.Font ?? Font, brush, text, format);
        }

        private void DrawHeaderCell(Graphics g, Rectangle bounds, string text, bool active, StringFormat format)
        {
            using (Brush back = new SolidBrush(active ? HeaderActiveColor : HeaderColor))
                g.FillRectangle(back, bounds);
            g.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            if (text.Length > 0)
            {
                format.Alignment = StringAlignment.Center;
                using (Brush brush = new SolidBrush(SystemColors.ControlText))
                    g.DrawString(text, Font, brush, bounds, format);
            }
        }

        // ---------------------------------------------------------------- mouse

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            SheetView sheet = ActiveSheet;
            if (sheet == null || e.Button != MouseButtons.Left)
                return;
            Focus();
            CommitEdit();
            int edge = ResizeEdgeAt(e.Location);
            if (edge > -2)
            {
                resizeColumn = edge;
                resizeStartX = e.X;
                resizeStartWidth = edge < 0 ? sheet.RowHeaderWidth : sheet.GetColumnWidth(edge);
                return;
            }
            int row, column;
            bool extend = (ModifierKeys & Keys.Shift) != 0;
            switch (HitTest(e.Location, out row, out column))
            {
                case Area.Cell:
                    sheet.SetActiveCell(row, column, extend);
                    selecting = true;
                    clicked = true;
                    break;
                case Area.ColumnHeader:
                    sheet.SelectColumn(column);
                    clicked = true;
                    break;
                case Area.RowHeader:
                    sheet.SelectRow(row);
                    clicked = true;
                    break;
                case Area.Corner:
                    sheet.SetActiveCell(0, 0, false);
                    sheet.SelectionAnchorRow = -1;
                    sheet.SelectionAnchorColumn = -1;
                    break;
            }
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            SheetView sheet = ActiveSheet;
            if (sheet == null)
                return;
            if (resizeColumn > -2)
            {
                int width = Math.Max(resizeColumn < 0 ? 10 : 4, resizeStartWidth + e.X - resizeStartX);
                if (resizeColumn < 0)
                    sheet.RowHeaderWidth = width;
                else
                    sheet.SetColumnWidth(resizeColumn, width);
                UpdateScrollBars();
                Invalidate();
                return;
            }
            if (selecting)
            {
                int row, column;
                if (HitTest(e.Location, out row, out column) == Area.Cell &&
                    (row != sheet.ActiveRowIndex || column != sheet.ActiveColumnIndex))
                {
                    sheet.SetActiveCell(row, column, true);
                    Invalidate();
                }
                return;
            }
            Cursor = ResizeEdgeAt(e.Location) > -2 ? Cursors.VSplit : Cursors.Default;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            resizeColumn = -2;
            selecting = false;
            SheetView sheet = ActiveSheet;
            if (clicked && sheet != null)
            {
                clicked = false;
                if (CellClick != null)
                    CellClick(this, new CellClickEventArgs(sheet.ActiveRowIndex, sheet.ActiveColumnIndex));
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int row, column;
            if (HitTest(e.Location, out row, out column) == Area.Cell)
                StartEdit(null);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            SetTopRow(topRow - e.Delta / 120 * 3);
        }

        // ---------------------------------------------------------------- editing

        /// <summary>Opens the in-place editor on the active cell: with the typed text, or (null) the cell's own text.</summary>
        private void StartEdit(string typed)
        {
            SheetView sheet = ActiveSheet;
            if (sheet == null)
                return;
            CommitEdit();
            editRow = sheet.ActiveRowIndex;
            editColumn = sheet.ActiveColumnIndex;
            EnsureVisible(editRow, editColumn);
            Rectangle bounds = CellBounds(sheet.GetSpanRange(editRow, editColumn));
            CellData cell = sheet.Find(editRow, editColumn);
            editor.Font = cell != null && cell.Font != null ? cell.Font : Font;
            editor.Bounds = new Rectangle(bounds.X + 2, bounds.Y + 2, Math.Max(8, bounds.Width - 4), Math.Max(8, bounds.Height - 4));
            editing = true;
            editor.Text = typed ?? SheetView.FormatValue(sheet.GetValue(editRow, editColumn));
            editor.Visible = true;
            editor.Focus();
            if (typed == null && EditModeReplace)
                editor.SelectAll();
            else
                editor.Select(editor.Text.Length, 0);
            Invalidate();
        }

        /// <summary>Stores the editor's text (a number as a double, blank as empty) and raises Change.</summary>
        private void CommitEdit()
        {
            if (!editing)
                return;
            editing = false;
            SheetView sheet = ActiveSheet;
            object value = SheetView.ParseValue(editor.Text);
            editor.Visible = false;
            if (editor.Focused)
                Focus();
            if (sheet != null && !object.Equals(sheet.GetValue(editRow, editColumn), value))
            {
                sheet.SetValue(editRow, editColumn, value);
                RaiseChange(editRow, editColumn);
            }
            Invalidate();
        }

        private void CancelEdit()
        {
            if (!editing)
                return;
            editing = false;
            editor.Visible = false;
            Focus();
            Invalidate();
        }

        // ---------------------------------------------------------------- keyboard

        private void Move(int rows, int columns, bool extend)
        {
            SheetView sheet = ActiveSheet;
            Rectangle range = sheet.GetSpanRange(sheet.ActiveRowIndex, sheet.ActiveColumnIndex);
            int row = sheet.ActiveRowIndex, column = sheet.ActiveColumnIndex;
            if (rows > 0) row = range.Bottom - 1 + rows;
            if (rows < 0) row = range.Top + rows;
            if (columns > 0) column = range.Right - 1 + columns;
            if (columns < 0) column = range.Left + columns;
            sheet.SetActiveCell(row, column, extend);
            EnsureVisible(sheet.ActiveRowIndex, sheet.ActiveColumnIndex);
        }

        private void Perform(SpreadAction action)
        {
            SheetView sheet = ActiveSheet;
            if (action == SpreadActions.MoveToNextRow)
            {
                CommitEdit();
                Move(1, 0, false);
            }
            else if (action == SpreadActions.ClipboardCopy)
                sheet.ClipboardCopy();
            else if (action == SpreadActions.ClipboardCutDataOnly)
                sheet.ClipboardCutDataOnly();
            else if (action == SpreadActions.ClipboardPasteValues)
                sheet.ClipboardPaste();
            else if (action == SpreadActions.ClearCell)
                sheet.ClearSelection();
            Invalidate();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (editing ? HandleEditorKey(keyData) : Focused && HandleKey(keyData))
                return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        // Keys that reach the controls without passing ProcessCmdKey (messages the toolkit does
        // not preprocess) are handled the same way here.
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && !editing && HandleKey(e.KeyData))
                e.Handled = true;
        }

        private void EditorKeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Handled && editing && HandleEditorKey(e.KeyData))
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>Keys while the in-place editor is open: the ancestor map, then Escape, Enter and Tab.</summary>
        private bool HandleEditorKey(Keys keyData)
        {
            if (ActiveSheet == null)
                return false;
            SpreadAction mapped = ancestorMap.Get(keyData);
            if (mapped != null)
            {
                Perform(mapped);
                return true;
            }
            switch (keyData)
            {
                case Keys.Escape:
                    CancelEdit();
                    return true;
                case Keys.Return:
                    CommitEdit();
                    Move(1, 0, false);
                    return true;
                case Keys.Tab:
                    CommitEdit();
                    Move(0, 1, false);
                    return true;
                case Keys.Tab | Keys.Shift:
                    CommitEdit();
                    Move(0, -1, false);
                    return true;
            }
            return false;
        }

        /// <summary>Keys on the grid itself: the focused map first, then navigation and F2.</summary>
        private bool HandleKey(Keys keyData)
        {
            SheetView sheet = ActiveSheet;
            if (sheet == null)
                return false;
            SpreadAction action = focusedMap.Get(keyData);
            if (action != null)
            {
                Perform(action);
                return true;
            }
            bool extend = (keyData & Keys.Shift) != 0;
            bool control = (keyData & Keys.Control) != 0;
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: Move(-1, 0, extend); return true;
                case Keys.Down: Move(1, 0, extend); return true;
                case Keys.Left: Move(0, -1, extend); return true;
                case Keys.Right: Move(0, 1, extend); return true;
                case Keys.Return: Move(extend ? -1 : 1, 0, false); return true;
                case Keys.Tab: Move(0, extend ? -1 : 1, false); return true;
                case Keys.PageUp: Move(-VisibleRowCount, 0, extend); return true;
                case Keys.PageDown: Move(VisibleRowCount, 0, extend); return true;
                case Keys.Home:
                    sheet.SetActiveCell(control ? 0 : sheet.ActiveRowIndex, 0, extend);
                    EnsureVisible(sheet.ActiveRowIndex, 0);
                    return true;
                case Keys.End:
                    sheet.SetActiveCell(control ? Math.Max(0, sheet.GetLastNonEmptyRow(NonEmptyItemFlag.Data)) : sheet.ActiveRowIndex,
                                        Math.Max(0, sheet.GetLastNonEmptyColumn(NonEmptyItemFlag.Data)), extend);
                    EnsureVisible(sheet.ActiveRowIndex, sheet.ActiveColumnIndex);
                    return true;
                case Keys.F2:
                    StartEdit(null);
                    return true;
            }
            return false;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!editing && ActiveSheet != null && !char.IsControl(e.KeyChar))
            {
                StartEdit(e.KeyChar.ToString());
                e.Handled = true;
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                case Keys.Tab:
                case Keys.Return:
                    return true;
            }
            return base.IsInputKey(keyData);
        }
    }
}
