// Stand-in for the outside spreadsheet control: .wst/.ost files in the stand-in's own plain XML
// (one <Sheet> per sheet: size, header settings, labels, cells with type and style, spans,
// column widths). Files of the outside control do not open with it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace FarPoint.Win.Spread
{
    public partial class FpSpread
    {
        internal const string FileRoot = "SpreadStandIn";
        private const string FileVersion = "1";

        public void Save(string fileName, bool flag)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                Save(stream, flag);
        }

        /// <summary>Writes every sheet; the stream stays open.</summary>
        public void Save(Stream stream, bool flag)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = true;
            settings.IndentChars = " ";
            settings.CloseOutput = false;
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement(FileRoot);
                writer.WriteAttributeString("version", FileVersion);
                for (int i = 0; i < sheets.Count; i++)
                    WriteSheet(writer, sheets[i]);
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            stream.Flush();
        }

        /// <summary>
        /// Loads a file written by Save into the existing sheets (they keep their identity; counts
        /// only grow); sheets the grid lacks are added. False when the stream is not such a file.
        /// </summary>
        public bool Open(Stream stream)
        {
            List<SheetView> loaded;
            try
            {
                loaded = ReadSheets(stream);
            }
            catch (XmlException)
            {
                return false;
            }
            catch (FormatException)
            {
                return false;
            }
            if (loaded == null)
                return false;
            for (int i = 0; i < loaded.Count; i++)
            {
                if (i < sheets.Count)
                    sheets[i].LoadFrom(loaded[i]);
                else
                    sheets.Add(loaded[i]);
            }
            topRow = 0;
            leftColumn = 0;
            UpdateScrollBars();
            Invalidate();
            return true;
        }

        internal static bool IsNativeFile(string fileName)
        {
            byte[] head = new byte[512];
            int n;
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                n = stream.Read(head, 0, head.Length);
            return Encoding.UTF8.GetString(head, 0, n).Contains("<" + FileRoot);
        }

        private static string Invariant(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        private static void WriteSheet(XmlWriter writer, SheetView sheet)
        {
            writer.WriteStartElement("Sheet");
            writer.WriteAttributeString("name", sheet.SheetName ?? "");
            writer.WriteAttributeString("rows", Invariant(sheet.RowCount));
            writer.WriteAttributeString("columns", Invariant(sheet.ColumnCount));
            writer.WriteAttributeString("headerRows", Invariant(sheet.ColumnHeaderRowCount));
            writer.WriteAttributeString("autoTextIndex", Invariant(sheet.ColumnHeader.AutoTextIndex));
            writer.WriteAttributeString("autoText", sheet.ColumnHeader.AutoText.ToString());
            writer.WriteAttributeString("startingColumnNumber", Invariant(sheet.StartingColumnNumber));
            writer.WriteAttributeString("rowHeaderWidth", Invariant(sheet.RowHeaderWidth));
            writer.WriteAttributeString("protect", sheet.Protect ? "true" : "false");

            List<KeyValuePair<int, int>> widths = new List<KeyValuePair<int, int>>(sheet.ColumnWidths);
            widths.Sort((a, b) => a.Key.CompareTo(b.Key));
            foreach (KeyValuePair<int, int> width in widths)
            {
                writer.WriteStartElement("Width");
                writer.WriteAttributeString("c", Invariant(width.Key));
                writer.WriteAttributeString("w", Invariant(width.Value));
                writer.WriteEndElement();
            }

            List<KeyValuePair<long, object>> labels = new List<KeyValuePair<long, object>>(sheet.HeaderLabels);
            labels.Sort((a, b) => a.Key.CompareTo(b.Key));
            foreach (KeyValuePair<long, object> label in labels)
            {
                writer.WriteStartElement("Label");
                writer.WriteAttributeString("h", Invariant(SheetView.RowOf(label.Key)));
                writer.WriteAttributeString("c", Invariant(SheetView.ColumnOf(label.Key)));
                WriteValue(writer, label.Value);
                writer.WriteEndElement();
            }

            List<KeyValuePair<long, CellData>> cells = new List<KeyValuePair<long, CellData>>(sheet.StoredCells);
            cells.Sort((a, b) => a.Key.CompareTo(b.Key));
            foreach (KeyValuePair<long, CellData> cell in cells)
            {
                writer.WriteStartElement("Cell");
                writer.WriteAttributeString("r", Invariant(SheetView.RowOf(cell.Key)));
                writer.WriteAttributeString("c", Invariant(SheetView.ColumnOf(cell.Key)));
                if (cell.Value.Font != null)
                    writer.WriteAttributeString("font", FontCache.KeyOf(cell.Value.Font));
                if (!cell.Value.ForeColor.IsEmpty)
                    writer.WriteAttributeString("color", cell.Value.ForeColor.ToArgb().ToString("X8", CultureInfo.InvariantCulture));
                if (cell.Value.Align != CellHorizontalAlignment.General)
                    writer.WriteAttributeString("align", cell.Value.Align.ToString());
                WriteValue(writer, cell.Value.Value);
                writer.WriteEndElement();
            }

            List<KeyValuePair<long, Size>> spans = new List<KeyValuePair<long, Size>>(sheet.Spans);
            spans.Sort((a, b) => a.Key.CompareTo(b.Key));
            foreach (KeyValuePair<long, Size> span in spans)
            {
                writer.WriteStartElement("Span");
                writer.WriteAttributeString("r", Invariant(SheetView.RowOf(span.Key)));
                writer.WriteAttributeString("c", Invariant(SheetView.ColumnOf(span.Key)));
                writer.WriteAttributeString("rows", Invariant(span.Value.Height));
                writer.WriteAttributeString("columns", Invariant(span.Value.Width));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>A type tag (d double, i int, b bool, s text) and the value in invariant form.</summary>
        private static void WriteValue(XmlWriter writer, object value)
        {
            if (value == null)
                return;
            string type = value is double || value is float ? "d" : value is int ? "i" : value is bool ? "b" : "s";
            writer.WriteAttributeString("t", type);
            writer.WriteString(SheetView.RawText(value is float ? (double)(float)value : value));
        }

        private static object ReadValue(string type, string text)
        {
            switch (type)
            {
                case "d": return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
                case "i": return int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
                case "b": return bool.Parse(text);
                case "s": return text;
                default: return null;
            }
        }

        private static int IntAttribute(XmlReader reader, string name, int fallback)
        {
            string text = reader.GetAttribute(name);
            return text == null ? fallback : int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>Reads the file into new sheets, or null when the root is not the stand-in's.</summary>
        internal static List<SheetView> ReadSheets(Stream stream)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.CloseInput = false;
            settings.IgnoreWhitespace = false;
            List<SheetView> result = new List<SheetView>();
            using (XmlReader reader = XmlReader.Create(stream, settings))
            {
                reader.MoveToContent();
                if (reader.NodeType != XmlNodeType.Element || reader.Name != FileRoot)
                    return null;
                SheetView sheet = null;
                // ReadElementContentAsString leaves the reader on the next node already.
                bool advanced = false;
                while (advanced || reader.Read())
                {
                    advanced = false;
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "Sheet")
                    {
                        sheet.EndInit();
                        sheet = null;
                        continue;
                    }
                    if (reader.NodeType != XmlNodeType.Element)
                        continue;
                    switch (reader.Name)
                    {
                        case "Sheet":
                            sheet = new SheetView();
                            sheet.BeginInit();
                            sheet.SheetName = reader.GetAttribute("name") ?? "";
                            sheet.RowCount = IntAttribute(reader, "rows", SheetView.DefaultRowCount);
                            sheet.ColumnCount = IntAttribute(reader, "columns", SheetView.DefaultColumnCount);
                            sheet.ColumnHeaderRowCount = IntAttribute(reader, "headerRows", 1);
                            sheet.ColumnHeader.AutoTextIndex = IntAttribute(reader, "autoTextIndex", -1);
                            sheet.ColumnHeader.AutoText = (HeaderAutoText)Enum.Parse(typeof(HeaderAutoText), reader.GetAttribute("autoText") ?? "Letters");
                            sheet.StartingColumnNumber = IntAttribute(reader, "startingColumnNumber", 1);
                            sheet.RowHeaderWidth = IntAttribute(reader, "rowHeaderWidth", SheetView.DefaultRowHeaderWidth);
                            sheet.Protect = reader.GetAttribute("protect") == "true";
                            result.Add(sheet);
                            if (reader.IsEmptyElement)
                            {
                                sheet.EndInit();
                                sheet = null;
                            }
                            break;
                        case "Width":
                            sheet.SetColumnWidth(IntAttribute(reader, "c", 0), IntAttribute(reader, "w", SheetView.DefaultColumnWidth));
                            break;
                        case "Label":
                        {
                            int h = IntAttribute(reader, "h", 0), c = IntAttribute(reader, "c", 0);
                            string type = reader.GetAttribute("t");
                            string text = "";
                            if (!reader.IsEmptyElement)
                            {
                                text = reader.ReadElementContentAsString();
                                advanced = true;
                            }
                            sheet.SetHeaderValue(h, c, ReadValue(type, text));
                            break;
                        }
                        case "Cell":
                        {
                            int r = IntAttribute(reader, "r", 0), c = IntAttribute(reader, "c", 0);
                            string font = reader.GetAttribute("font");
                            string color = reader.GetAttribute("color");
                            string align = reader.GetAttribute("align");
                            string type = reader.GetAttribute("t");
                            string text = "";
                            if (!reader.IsEmptyElement)
                            {
                                text = reader.ReadElementContentAsString();
                                advanced = true;
                            }
                            CellData data = sheet.Get(r, c);
                            if (font != null)
                                data.Font = FontCache.Get(font);
                            if (color != null)
                                data.ForeColor = Color.FromArgb(int.Parse(color, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                            if (align != null)
                                data.Align = (CellHorizontalAlignment)Enum.Parse(typeof(CellHorizontalAlignment), align);
                            sheet.SetValue(r, c, ReadValue(type, text));
                            sheet.Drop(r, c, data);
                            break;
                        }
                        case "Span":
                            sheet.AddSpanCell(IntAttribute(reader, "r", 0), IntAttribute(reader, "c", 0),
                                              IntAttribute(reader, "rows", 1), IntAttribute(reader, "columns", 1));
                            break;
                    }
                }
            }
            return result;
        }
    }

    public partial class SheetView
    {
        /// <summary>Takes over another sheet's contents and settings; counts only grow.</summary>
        internal void LoadFrom(SheetView other)
        {
            cells.Clear();
            headerLabels.Clear();
            spans.Clear();
            spanCover.Clear();
            columnWidths.Clear();
            foreach (KeyValuePair<long, CellData> pair in other.cells)
                cells[pair.Key] = pair.Value;
            foreach (KeyValuePair<long, object> pair in other.headerLabels)
                headerLabels[pair.Key] = pair.Value;
            foreach (KeyValuePair<long, Size> pair in other.spans)
                spans[pair.Key] = pair.Value;
            foreach (KeyValuePair<long, long> pair in other.spanCover)
                spanCover[pair.Key] = pair.Value;
            foreach (KeyValuePair<int, int> pair in other.columnWidths)
                columnWidths[pair.Key] = pair.Value;
            SheetName = other.SheetName;
            rowCount = Math.Max(rowCount, other.rowCount);
            columnCount = Math.Max(columnCount, other.columnCount);
            columnHeaderRowCount = other.columnHeaderRowCount;
            columnHeader.AutoTextIndex = other.columnHeader.AutoTextIndex;
            columnHeader.AutoText = other.columnHeader.AutoText;
            StartingColumnNumber = other.StartingColumnNumber;
            RowHeaderWidth = other.RowHeaderWidth;
            Protect = other.Protect;
            extentDirty = true;
            SetActiveCell(0, 0, false);
            LayoutChanged();
        }
    }
}
