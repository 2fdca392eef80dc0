// Stand-in for the outside spreadsheet control: .xls and .xlsx files through NPOI. Every sheet
// of a workbook is read and written, with values, merged cells, fonts, colours and alignment.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using NpoiCellType = NPOI.SS.UserModel.CellType;
using NpoiAlignment = NPOI.SS.UserModel.HorizontalAlignment;

namespace FarPoint.Win.Spread
{
    public partial class FpSpread
    {
        private const int XlsMaxRows = 65536;
        private const int XlsMaxColumns = 256;
        private const int XlsMaxStyles = 3900;

        /// <summary>
        /// Replaces the grid's sheets with every sheet of the workbook; the first becomes active.
        /// A file written by Save (the stand-in's XML) is loaded too, whatever its extension.
        /// </summary>
        public bool OpenExcel(string fileName)
        {
            List<SheetView> loaded = new List<SheetView>();
            if (IsNativeFile(fileName))
            {
                using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    loaded = ReadSheets(stream);
                if (loaded == null)
                    return false;
            }
            else
            {
                using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    IWorkbook workbook = WorkbookFactory.Create(stream);
                    for (int i = 0; i < workbook.NumberOfSheets; i++)
                        loaded.Add(ReadSheet(workbook, workbook.GetSheetAt(i)));
                    workbook.Close();
                }
            }
            sheets.Clear();
            foreach (SheetView sheet in loaded)
                sheets.Add(sheet);
            topRow = 0;
            leftColumn = 0;
            UpdateScrollBars();
            Invalidate();
            return true;
        }

        private static SheetView ReadSheet(IWorkbook workbook, ISheet source)
        {
            SheetView sheet = new SheetView();
            sheet.SheetName = source.SheetName;
            IFont defaultFont = workbook.GetFontAt(0);
            for (int r = source.FirstRowNum; r <= source.LastRowNum; r++)
            {
                IRow row = source.GetRow(r);
                if (row == null)
                    continue;
                foreach (ICell cell in row.Cells)
                {
                    object value = ReadCellValue(cell, cell.CellType);
                    ICellStyle style = cell.CellStyle;
                    Font font = null;
                    Color color = Color.Empty;
                    CellHorizontalAlignment align = CellHorizontalAlignment.General;
                    if (style != null && style.Index != 0)
                    {
                        IFont cellFont = style.GetFont(workbook);
                        if (cellFont.FontName != defaultFont.FontName || cellFont.FontHeightInPoints != defaultFont.FontHeightInPoints ||
                            cellFont.IsBold || cellFont.IsItalic || cellFont.IsStrikeout || cellFont.Underline != FontUnderlineType.None)
                            font = ToFont(cellFont);
                        color = ReadFontColor(workbook, cellFont);
                        switch (style.Alignment)
                        {
                            case NpoiAlignment.Left: align = CellHorizontalAlignment.Left; break;
                            case NpoiAlignment.Center: align = CellHorizontalAlignment.Center; break;
                            case NpoiAlignment.Right: align = CellHorizontalAlignment.Right; break;
                        }
                    }
                    if (value == null && font == null && color.IsEmpty && align == CellHorizontalAlignment.General)
                        continue;
                    CellData data = sheet.Get(cell.RowIndex, cell.ColumnIndex);
                    data.Font = font;
                    data.ForeColor = color;
                    data.Align = align;
                    sheet.SetValue(cell.RowIndex, cell.ColumnIndex, value);
                    sheet.Drop(cell.RowIndex, cell.ColumnIndex, data);
                }
            }
            for (int i = 0; i < source.NumMergedRegions; i++)
            {
                CellRangeAddress region = source.GetMergedRegion(i);
                sheet.AddSpanCell(region.FirstRow, region.FirstColumn,
                                  region.LastRow - region.FirstRow + 1, region.LastColumn - region.FirstColumn + 1);
            }
            return sheet;
        }

        /// <summary>Numbers and dates as doubles, numeric text as doubles, booleans as text, formulas by their cached result.</summary>
        private static object ReadCellValue(ICell cell, NpoiCellType type)
        {
            switch (type)
            {
                case NpoiCellType.Numeric:
                    return cell.NumericCellValue;
                case NpoiCellType.String:
                    return SheetView.ParseValue(cell.StringCellValue);
                case NpoiCellType.Boolean:
                    return cell.BooleanCellValue ? "TRUE" : "FALSE";
                case NpoiCellType.Formula:
                    return ReadCellValue(cell, cell.CachedFormulaResultType);
                default:
                    return null;
            }
        }

        private static Font ToFont(IFont font)
        {
            FontStyle style = FontStyle.Regular;
            if (font.IsBold) style |= FontStyle.Bold;
            if (font.IsItalic) style |= FontStyle.Italic;
            if (font.IsStrikeout) style |= FontStyle.Strikeout;
            if (font.Underline != FontUnderlineType.None) style |= FontStyle.Underline;
            using (Font made = new Font(font.FontName, (float)Math.Max(1.0, font.FontHeightInPoints), style, GraphicsUnit.Point))
                return FontCache.Get(made);
        }

        private static Color ReadFontColor(IWorkbook workbook, IFont font)
        {
            byte[] rgb = null;
            XSSFFont xssfFont = font as XSSFFont;
            HSSFFont hssfFont = font as HSSFFont;
            if (xssfFont != null)
            {
                XSSFColor color = xssfFont.GetXSSFColor();
                if (color != null && !color.IsAuto)
                    rgb = color.RGB;
            }
            else if (hssfFont != null && font.Color != HSSFColor.Automatic.Index && font.Color != 0x7FFF)
            {
                HSSFColor color = hssfFont.GetHSSFColor((HSSFWorkbook)workbook);
                if (color != null)
                    rgb = color.RGB;
            }
            if (rgb == null || rgb.Length < 3)
                return Color.Empty;
            return Color.FromArgb(rgb[0], rgb[1], rgb[2]);
        }

        /// <summary>
        /// Writes every sheet's cells to .xlsx (UseOOXMLFormat) or .xls. False when the file
        /// cannot be written, or when a sheet is past the .xls limits of 65,536 rows or 256 columns.
        /// </summary>
        public bool SaveExcel(string fileName, FarPoint.Excel.ExcelSaveFlags flags)
        {
            bool xlsx = (flags & FarPoint.Excel.ExcelSaveFlags.UseOOXMLFormat) != 0;
            try
            {
                IWorkbook workbook = xlsx ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
                Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();
                HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < sheets.Count; i++)
                {
                    SheetView sheet = sheets[i];
                    if (!xlsx && (sheet.GetLastNonEmptyRow(NonEmptyItemFlag.Data) >= XlsMaxRows ||
                                  sheet.GetLastNonEmptyColumn(NonEmptyItemFlag.Data) >= XlsMaxColumns))
                        return false;
                    WriteSheet(workbook, sheet, SheetNameFor(sheet, i, names), styles, xlsx);
                }
                if (sheets.Count == 0)
                    workbook.CreateSheet("Sheet1");
                using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                    workbook.Write(stream);
                workbook.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string SheetNameFor(SheetView sheet, int index, HashSet<string> used)
        {
            string name = string.IsNullOrEmpty(sheet.SheetName) ? "Sheet" + (index + 1) : sheet.SheetName;
            name = WorkbookUtil.CreateSafeSheetName(name);
            string unique = name;
            for (int n = 2; used.Contains(unique); n++)
            {
                string suffix = " (" + n + ")";
                unique = (name.Length + suffix.Length > 31 ? name.Substring(0, 31 - suffix.Length) : name) + suffix;
            }
            used.Add(unique);
            return unique;
        }

        private static void WriteSheet(IWorkbook workbook, SheetView sheet, string name, Dictionary<string, ICellStyle> styles, bool xlsx)
        {
            int maxRows = xlsx ? int.MaxValue : XlsMaxRows, maxColumns = xlsx ? int.MaxValue : XlsMaxColumns;
            ISheet target = workbook.CreateSheet(name);
            List<KeyValuePair<long, CellData>> cells = new List<KeyValuePair<long, CellData>>(sheet.StoredCells);
            cells.Sort((a, b) => a.Key.CompareTo(b.Key));
            IRow row = null;
            foreach (KeyValuePair<long, CellData> pair in cells)
            {
                int r = SheetView.RowOf(pair.Key), c = SheetView.ColumnOf(pair.Key);
                if (r >= maxRows || c >= maxColumns)
                    continue;
                if (row == null || row.RowNum != r)
                    row = target.GetRow(r) ?? target.CreateRow(r);
                ICell cell = row.CreateCell(c);
                object value = pair.Value.Value;
                if (value is double)
                    cell.SetCellValue((double)value);
                else if (value is int || value is float || value is long || value is short || value is decimal)
                    cell.SetCellValue(Convert.ToDouble(value));
                else if (value is bool)
                    cell.SetCellValue((bool)value);
                else if (value != null)
                    cell.SetCellValue(SheetView.RawText(value));
                ICellStyle style = StyleFor(workbook, pair.Value, styles, xlsx);
                if (style != null)
                    cell.CellStyle = style;
            }
            foreach (KeyValuePair<long, Size> span in sheet.Spans)
            {
                int r = SheetView.RowOf(span.Key), c = SheetView.ColumnOf(span.Key);
                int lastR = Math.Min(r + span.Value.Height, maxRows) - 1, lastC = Math.Min(c + span.Value.Width, maxColumns) - 1;
                if (lastR > r || lastC > c)
                    target.AddMergedRegion(new CellRangeAddress(r, lastR, c, lastC));
            }
            foreach (KeyValuePair<int, int> width in sheet.ColumnWidths)
                if (width.Key < maxColumns)
                    target.SetColumnWidth(width.Key, Math.Min(255 * 256, width.Value * 256 / 7));
        }

        /// <summary>One style per (font, colour, alignment), shared by every cell that has it.</summary>
        private static ICellStyle StyleFor(IWorkbook workbook, CellData data, Dictionary<string, ICellStyle> styles, bool xlsx)
        {
            if (data.Font == null && data.ForeColor.IsEmpty && data.Align == CellHorizontalAlignment.General)
                return null;
            string key = (data.Font == null ? "" : FontCache.KeyOf(data.Font)) + "/" + data.ForeColor.ToArgb() + "/" + data.Align;
            ICellStyle style;
            if (styles.TryGetValue(key, out style))
                return style;
            if (!xlsx && styles.Count >= XlsMaxStyles)
                return null;

            style = workbook.CreateCellStyle();
            switch (data.Align)
            {
                case CellHorizontalAlignment.Left: style.Alignment = NpoiAlignment.Left; break;
                case CellHorizontalAlignment.Center: style.Alignment = NpoiAlignment.Center; break;
                case CellHorizontalAlignment.Right: style.Alignment = NpoiAlignment.Right; break;
            }
            if (data.Font != null || !data.ForeColor.IsEmpty)
            {
                IFont font = workbook.CreateFont();
                IFont basis = workbook.GetFontAt(0);
                font.FontName = data.Font != null ? data.Font.FontFamily.Name : basis.FontName;
                font.FontHeightInPoints = data.Font != null ? Math.Round(data.Font.SizeInPoints * 2) / 2 : basis.FontHeightInPoints;
                if (data.Font != null)
                {
                    font.IsBold = data.Font.Bold;
                    font.IsItalic = data.Font.Italic;
                    font.IsStrikeout = data.Font.Strikeout;
                    if (data.Font.Underline)
                        font.Underline = FontUnderlineType.Single;
                }
                if (!data.ForeColor.IsEmpty)
                {
                    Color c = data.ForeColor;
                    if (xlsx)
                        ((XSSFFont)font).SetColor(new XSSFColor(new byte[] { c.R, c.G, c.B }));
                    else
                    {
                        HSSFColor similar = ((HSSFWorkbook)workbook).GetCustomPalette().FindSimilarColor(c.R, c.G, c.B);
                        if (similar != null)
                            font.Color = similar.Indexed;
                    }
                }
                style.SetFont(font);
            }
            styles[key] = style;
            return style;
        }
    }
}
