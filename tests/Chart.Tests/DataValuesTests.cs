using System.ComponentModel;
using System.IO;
using System.Text;
using DravoTec.WinForms;
using DravoTec.WinForms.DataProviders;
using DravoTec.WinForms.Internal;
using Xunit;

namespace Chart.Tests
{
    // The chart's data store, used here without a chart (new Chart() is refused on this machine).
    public class DataValuesTests
    {
        // LorriRa's way: clear, then write values by series and point without setting the counts.
        // Writing Y[1,4] into empty data needs 2 series of 5 points; the 9 cells never written
        // are hidden (Chart.Hidden), and NaN also counts as hidden.
        [Fact]
        public void WritingPastTheSize_GrowsTheData_AndLeavesOtherCellsHidden()
        {
            DataValues data = new DataValues();
            data.Clear();
            data.Y[1, 4] = 7;
            data.Series++;
            data.X[2, 0] = double.NaN;

            Assert.Equal(3, data.Series);
            Assert.Equal(5, data.Points);
            Assert.Equal(7, data[1, 4]);
            Assert.True(DataValues.IsHiddenValue(data.Y[0, 0]));
            Assert.True(DataValues.IsHiddenValue(data.Y[2, 4]));
            Assert.True(DataValues.IsHiddenValue(data.X[2, 0]));
            Assert.Equal(0d, DataValues.HiddenToZero(data.Y[0, 0]));
        }

        // Points dropped by a smaller count read as hidden when the count grows again.
        [Fact]
        public void ShrinkingThenGrowing_HidesTheDroppedPoints()
        {
            DataValues data = new DataValues();
            data.Y[0, 3] = 2;
            data.Points = 2;
            data.Points = 4;
            Assert.True(DataValues.IsHiddenValue(data.Y[0, 3]));
        }

        // Series 0 holds 1, 2, hidden, -4: total 1 + 2 - 4 = -1, min -4, max 2 (hidden skipped).
        [Fact]
        public void SeriesTotal_SkipsHiddenValues()
        {
            DataValues data = new DataValues();
            data.Y[0, 0] = 1;
            data.Y[0, 1] = 2;
            data.Y[0, 3] = -4;
            double min, max;
            double total = ((IData)data).GetSeriesTotal(0, out min, out max);
            Assert.Equal(-1d, total);
            Assert.Equal(-4d, min);
            Assert.Equal(2d, max);
        }

        // Compacting by a step: without X values the step counts points. 1..5 by 2 gives the
        // averages (1+2)/2 = 1.5, (3+4)/2 = 3.5 and 5. With X values 0, 2, ..., 18 and a step of 7
        // a group ends before the first X at least 7 past its start: points 0-3 (X 0..6),
        // 4-7 (X 8..14), 8-9 (X 16, 18); the first group's Y average is (0+1+2+3)/4 = 1.5.
        [Theory]
        [InlineData(false, 2d, 3, 1.5, 3.5)]
        [InlineData(true, 7d, 3, 1.5, 5.5)]
        public void Compact_AveragesEachGroup(bool withX, double by, int groups, double first, double second)
        {
            DataValues data = new DataValues();
            int count = withX ? 10 : 5;
            for (int i = 0; i < count; i++)
            {
                data.Y[0, i] = withX ? i : i + 1;
                if (withX)
                    data.X[0, i] = 2 * i;
            }
            data.Compact(by);
            DataValues compacted = ((IDataEx)data).CompactedData;
            Assert.Equal(groups, compacted.Points);
            Assert.Equal(first, compacted.Y[0, 0]);
            Assert.Equal(second, compacted.Y[0, 1]);
            Assert.Equal(by, data.CompactedBy);

            data.UndoCompact();
            Assert.Null(((IDataEx)data).CompactedData);
            Assert.Equal(0d, data.CompactedBy);
        }

        // Text export: a heading line starting with the separator (so the first column is read
        // back as labels), then one line per point; a hidden value is an empty cell.
        [Fact]
        public void ExportText_WritesTabSeparatedLinesWithEmptyHiddenCells()
        {
            DataValues data = new DataValues();
            data.Y[0, 0] = 1.5;
            data.Y[1, 0] = 2;
            data.Y[0, 1] = 3;
            MemoryStream stream = new MemoryStream();
            data.ExportText(stream, new UTF8Encoding(false), false);
            string[] lines = Encoding.UTF8.GetString(stream.ToArray()).Replace("\r\n", "\n").Split('\n');
            Assert.Equal(new[] { "\t\t", "\t1.5\t2", "\t3\t", "" }, lines);
        }

        // A text file holding only its heading line: the columns are named from it, and there
        // are no rows.
        [Fact]
        public void TextProvider_HeadingOnly_GivesColumnsAndNoRows()
        {
            IDataProvider provider = new TextProvider(new StringReader("Sample,Result\n"));
            PropertyDescriptorCollection columns = provider.GetItemProperties();
            Assert.Equal(2, columns.Count);
            Assert.Equal("Sample", columns[0].Name);
            Assert.Equal("Result", columns[1].Name);
            Assert.False(provider.MoveNext());
        }
    }
}
