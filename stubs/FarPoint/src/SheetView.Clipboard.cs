// Stand-in for the outside spreadsheet control: cut, copy and paste of the sheet's selection
// as tab-separated text, and the comma-separated text files.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace FarPoint.Win.Spread
{
    public partial class SheetView
    {
        // The last copied text, used when the system clipboard cannot be reached (no display
        // owner, a headless X server).
        private static string lastCopied;

        /// <summary>The selection cut down to the cells that hold something.</summary>
        private Rectangle UsedSelection()
        {
            Rectangle sel = Selection;
            int lastR = Math.Max(GetLastNonEmptyRow(NonEmptyItemFlag.Data), sel.Top);
            int lastC = Math.Max(GetLastNonEmptyColumn(NonEmptyItemFlag.Data), sel.Left);
            return Rectangle.FromLTRB(sel.Left, sel.Top, Math.Min(sel.Right, lastC + 1), Math.Min(sel.Bottom, lastR + 1));
        }

        public void ClipboardCopy()
        {
            Rectangle range = UsedSelection();
            StringBuilder text = new StringBuilder();
            for (int r = range.Top; r < range.Bottom; r++)
            {
                for (int c = range.Left; c < range.Right; c++)
                {
                    if (c > range.Left)
                        text.Append('\t');
                    text.Append(FormatValue(GetValue(r, c)));
                }
                text.Append("\r\n");
            }
            lastCopied = text.ToString();
            try
            {
                if (lastCopied.Length > 0)
                    Clipboard.SetText(lastCopied);
            }
            catch (Exception)
            {
                // The in-process copy above still serves the next paste.
            }
        }

        /// <summary>Copies the selection, then clears its values and formatting.</summary>
        public void ClipboardCut()
        {
            ClipboardCopy();
            ClearRange(Selection, true);
            RaiseChange();
        }

        /// <summary>Copies the selection, then clears its values and keeps its formatting.</summary>
        internal void ClipboardCutDataOnly()
        {
            ClipboardCopy();
            ClearRange(Selection, false);
            RaiseChange();
        }

        internal void ClearSelection()
        {
            ClearRange(Selection, false);
            RaiseChange();
        }

        /// <summary>Pastes the clipboard's values from the top-left selected cell; numbers become doubles.</summary>
        public void ClipboardPaste()
        {
            string text = null;
            try
            {
                if (Clipboard.ContainsText())
                    text = Clipboard.GetText();
            }
            catch (Exception)
            {
                text = null;
            }
            if (string.IsNullOrEmpty(text))
                text = lastCopied;
            if (string.IsNullOrEmpty(text))
                return;

            Rectangle sel = Selection;
            string[] lines = text.Split('\n');
            int count = lines.Length;
            if (count > 0 && lines[count - 1].TrimEnd('\r').Length == 0)
                count--;
            for (int i = 0; i < count; i++)
            {
                string[] fields = lines[i].TrimEnd('\r').Split('\t');
                for (int j = 0; j < fields.Length; j++)
                    SetValue(sel.Top + i, sel.Left + j, ParseValue(fields[j]));
            }
            RaiseChange();
        }

        private void RaiseChange()
        {
            if (Owner != null)
                Owner.RaiseChange(ActiveRowIndex, ActiveColumnIndex);
        }

        // ---------------------------------------------------------------- text files

        /// <summary>The header rows that hold labels, not automatic text.</summary>
        private List<int> CustomHeaderRows()
        {
            List<int> rows = new List<int>();
            for (int h = 0; h < columnHeaderRowCount; h++)
                if (h != AutoTextRow || columnHeader.AutoText == HeaderAutoText.Blank)
                    rows.Add(h);
            return rows;
        }

        private static string[] SplitFields(string line, string columnDelimiter, string cellDelimiter)
        {
            string[] fields = line.Split(new string[] { columnDelimiter }, StringSplitOptions.None);
            if (!string.IsNullOrEmpty(cellDelimiter))
                for (int i = 0; i < fields.Length; i++)
                {
                    string f = fields[i];
                    if (f.Length >= 2 * cellDelimiter.Length && f.StartsWith(cellDelimiter) && f.EndsWith(cellDelimiter))
                        fields[i] = f.Substring(cellDelimiter.Length, f.Length - 2 * cellDelimiter.Length);
                }
            return fields;
        }

        /// <summary>
        /// Replaces the sheet's contents with a delimited text file. With custom headers the
        /// first lines go to the label rows; the rest fill the cells from row 0.
        /// </summary>
        public void LoadTextFile(string fileName, TextFileFlags flags, IncludeHeaders headers,
                                 string rowDelimiter, string columnDelimiter, string cellDelimiter)
        {
            string text = File.ReadAllText(fileName);
            string[] lines = text.Split(new string[] { rowDelimiter }, StringSplitOptions.None);
            int count = lines.Length;
            if (count > 0 && lines[count - 1].TrimEnd('\r').Length == 0)
                count--;

            ClearContents();
            int line = 0;
            if (headers == IncludeHeaders.ColumnHeadersCustomOnly)
            {
                foreach (int h in CustomHeaderRows())
                {
                    if (line >= count)
                        break;
                    string[] labels = SplitFields(lines[line++].TrimEnd('\r'), columnDelimiter, cellDelimiter);
                    for (int c = 0; c < labels.Length; c++)
                        SetHeaderValue(h, c, labels[c].Length == 0 ? null : labels[c]);
                }
            }
            for (int r = 0; line < count; line++, r++)
            {
                string[] fields = SplitFields(lines[line].TrimEnd('\r'), columnDelimiter, cellDelimiter);
                for (int c = 0; c < fields.Length; c++)
                {
                    object value = ParseValue(fields[c]);
                    if (value != null)
                        SetValue(r, c, value);
                }
            }
        }

        /// <summary>
        /// Writes the label rows (with custom headers) and the rows up to the last one holding a
        /// value. Unformatted writes raw values, numbers in invariant form.
        /// </summary>
        public void SaveTextFile(string fileName, TextFileFlags flags, IncludeHeaders headers,
                                 string rowDelimiter, string columnDelimiter, string cellDelimiter)
        {
            int lastR = GetLastNonEmptyRow(NonEmptyItemFlag.Data);
            int lastC = GetLastNonEmptyColumn(NonEmptyItemFlag.Data);
            List<int> headerRows = headers == IncludeHeaders.ColumnHeadersCustomOnly ? CustomHeaderRows() : new List<int>();
            foreach (KeyValuePair<long, object> label in headerLabels)
                if (headerRows.Contains(RowOf(label.Key)))
                    lastC = Math.Max(lastC, ColumnOf(label.Key));

            bool raw = (flags & TextFileFlags.Unformatted) != 0;
            string quote = cellDelimiter ?? "";
            using (StreamWriter writer = new StreamWriter(fileName, false, new UTF8Encoding(false)))
            {
                foreach (int h in headerRows)
                {
                    for (int c = 0; c <= lastC; c++)
                    {
                        if (c > 0)
                            writer.Write(columnDelimiter);
                        object label = GetHeaderValue(h, c);
                        writer.Write(quote + (label == null ? "" : raw ? RawText(label) : FormatValue(label)) + quote);
                    }
                    writer.Write(rowDelimiter);
                }
                for (int r = 0; r <= lastR; r++)
                {
                    for (int c = 0; c <= lastC; c++)
                    {
                        if (c > 0)
                            writer.Write(columnDelimiter);
                        object value = GetValue(r, c);
                        writer.Write(quote + (raw ? RawText(value) : FormatValue(value)) + quote);
                    }
                    writer.Write(rowDelimiter);
                }
            }
        }

        internal static string RawText(object value)
        {
            if (value == null)
                return "";
            if (value is double)
                return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            IFormattable formattable = value as IFormattable;
            if (formattable != null)
                return formattable.ToString(null, CultureInfo.InvariantCulture);
            return value.ToString();
        }
    }
}
