// Stand-in for the outside spreadsheet control: printing a sheet's used range with its header
// rows and gridlines, paged down and then across, or showing it in a preview window.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace FarPoint.Win.Spread
{
    public partial class FpSpread
    {
        /// <summary>Prints the sheet, or previews it when its PrintInfo.Preview is set.</summary>
        public void PrintSheet(int sheetIndex)
        {
            CommitEdit();
            SheetView sheet = sheets[Math.Max(0, sheetIndex)];
            using (PrintDocument document = new PrintDocument())
            {
                document.DocumentName = sheet.SheetName;
                SheetPrinter printer = new SheetPrinter(this, sheet);
                document.BeginPrint += printer.BeginPrint;
                document.PrintPage += printer.PrintPage;
                try
                {
                    // Without a printer the preview has no page to lay out either.
                    if (!document.PrinterSettings.IsValid)
                        throw new InvalidPrinterException(document.PrinterSettings);
                    if (sheet.PrintInfo.Preview)
                    {
                        using (PrintPreviewDialog preview = new PrintPreviewDialog())
                        {
                            preview.Document = document;
                            preview.ShowDialog(FindForm());
                        }
                    }
                    else
                        document.Print();
                }
                catch (InvalidPrinterException ex)
                {
                    MessageBox.Show(ex.Message, "Print");
                }
                catch (Win32Exception ex)
                {
                    MessageBox.Show(ex.Message, "Print");
                }
            }
        }

        private sealed class SheetPrinter
        {
            private readonly FpSpread spread;
            private readonly SheetView sheet;
            private int lastRow;
            private int lastColumn;
            private int pageRow;
            private int pageColumn;

            public SheetPrinter(FpSpread spread, SheetView sheet)
            {
                this.spread = spread;
                this.sheet = sheet;
            }

            public void BeginPrint(object sender, PrintEventArgs e)
            {
                lastRow = sheet.GetLastNonEmptyRow(NonEmptyItemFlag.Data);
                lastColumn = sheet.GetLastNonEmptyColumn(NonEmptyItemFlag.Data);
                foreach (KeyValuePair<long, Size> span in sheet.Spans)
                {
                    lastRow = Math.Max(lastRow, SheetView.RowOf(span.Key) + span.Value.Height - 1);
                    lastColumn = Math.Max(lastColumn, SheetView.ColumnOf(span.Key) + span.Value.Width - 1);
                }
                foreach (KeyValuePair<long, object> label in sheet.HeaderLabels)
                    lastColumn = Math.Max(lastColumn, SheetView.ColumnOf(label.Key));
                lastRow = Math.Max(0, lastRow);
                lastColumn = Math.Max(0, lastColumn);
                pageRow = 0;
                pageColumn = 0;
            }

            public void PrintPage(object sender, PrintPageEventArgs e)
            {
                Graphics g = e.Graphics;
                Rectangle page = e.MarginBounds;
                int rowHeight = spread.rowHeight;
                int headerHeight = sheet.ColumnHeaderRowCount * rowHeight;

                // The columns that fit across the page (at least one), from pageColumn.
                List<int> xs = new List<int>();
                int endColumn = pageColumn, x = page.Left;
                while (endColumn <= lastColumn && (endColumn == pageColumn || x + sheet.GetColumnWidth(endColumn) <= page.Right))
                {
                    xs.Add(x);
                    x += sheet.GetColumnWidth(endColumn);
                    endColumn++;
                }
                xs.Add(x);
                int rowsPerPage = Math.Max(1, (page.Height - headerHeight) / rowHeight);
                int endRow = Math.Min(lastRow + 1, pageRow + rowsPerPage);

                using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
                using (Pen grid = new Pen(Color.Gray))
                {
                    format.LineAlignment = StringAlignment.Center;
                    Rectangle area = Rectangle.FromLTRB(page.Left, page.Top, x + 1, page.Top + headerHeight + (endRow - pageRow) * rowHeight + 1);
                    g.SetClip(area);
                    for (int h = 0; h < sheet.ColumnHeaderRowCount; h++)
                        for (int c = pageColumn; c < endColumn; c++)
                        {
                            Rectangle bounds = new Rectangle(xs[c - pageColumn], page.Top + h * rowHeight, xs[c - pageColumn + 1] - xs[c - pageColumn], rowHeight);
                            g.FillRectangle(Brushes.Gainsboro, bounds);
                            g.DrawRectangle(grid, bounds);
                            format.Alignment = StringAlignment.Center;
                            g.DrawString(sheet.GetHeaderText(h, c), spread.Font, Brushes.Black, bounds, format);
                        }

                    HashSet<long> drawn = new HashSet<long>();
                    for (int r = pageRow; r < endRow; r++)
                        for (int c = pageColumn; c < endColumn; c++)
                        {
                            Rectangle range = sheet.GetSpanRange(r, c);
                            if ((range.Width > 1 || range.Height > 1) && !drawn.Add(SheetView.Key(range.Y, range.X)))
                                continue;
                            int left = xs[c - pageColumn];
                            for (int k = range.X; k < c; k++)
                                left -= sheet.GetColumnWidth(k);
                            int width = 0;
                            for (int k = range.X; k < range.Right; k++)
                                width += sheet.GetColumnWidth(k);
                            Rectangle bounds = new Rectangle(left, page.Top + headerHeight + (range.Y - pageRow) * rowHeight, width, range.Height * rowHeight);
                            spread.DrawCellText(g, sheet, range.Y, range.X, bounds, format);
                            g.DrawRectangle(grid, bounds);
                        }
                    g.ResetClip();
                }

                // Down first, then across.
                if (endRow <= lastRow)
                    pageRow = endRow;
                else
                {
                    pageRow = 0;
                    pageColumn = endColumn;
                }
                e.HasMorePages = pageColumn <= lastColumn;
            }
        }
    }
}
