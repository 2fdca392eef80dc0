using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using DravoTec.WinForms;
using DravoTec.WinForms.DataProviders;
using DravoTec.WinForms.Internal;
using Xunit;

namespace DataProviders.Tests
{
    public class CrosstabTests
    {
        // What a chart keeps of one binding pass: values and from-values per (series, point),
        // labels or X values per point, series names.
        private class Read
        {
            public Dictionary<(int, int), double> Values = new Dictionary<(int, int), double>();
            public Dictionary<(int, int), object> FromValues = new Dictionary<(int, int), object>();
            public Dictionary<int, object> Labels = new Dictionary<int, object>();
            public Dictionary<int, object> XValues = new Dictionary<int, object>();
            public List<string> SeriesNames = new List<string>();
            public FieldMapCollection Fields;
        }

        // Reads the provider the way the chart's DataSourceSettings binds one: the field map
        // goes through TransformFieldMap, the provider is rewound, every row is read through
        // the item properties, ColumnHeading places the series and RowHeading the point; the
        // series names come from PostColumnItems afterwards.
        private static Read ReadAsChart(IDataProviderEx provider, params FieldMap[] maps)
        {
            FieldMapCollection fields = new FieldMapCollection();
            foreach (FieldMap map in maps)
                fields.Add(map);
            Read read = new Read();
            read.Fields = provider.TransformFieldMap(fields);
            provider.Position = -1;
            Assert.True(provider.MoveNext());
            PropertyDescriptorCollection props = provider.GetItemProperties();
            do
            {
                object current = provider.Current;
                int series = 0, point = 0;
                foreach (FieldMap fm in read.Fields)
                {
                    object val = props.Find(fm.Name, true).GetValue(current);
                    switch (fm.Usage)
                    {
                        case FieldUsage.ColumnHeading: series = (int)val; break;
                        case FieldUsage.RowHeading: point = (int)val; break;
                        case FieldUsage.Value: read.Values[(series, point)] = (double)val; break;
                        case FieldUsage.FromValue: read.FromValues[(series, point)] = val; break;
                        case FieldUsage.Label: read.Labels[point] = val; break;
                        case FieldUsage.XValue: read.XValues[point] = val; break;
                    }
                }
            }
            while (provider.MoveNext());
            foreach (PropertyDescriptor pd in provider.PostColumnItems())
                read.SeriesNames.Add(pd.DisplayName);
            return read;
        }

        private static DataTable Table(params object[][] rows)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Month", typeof(string));
            table.Columns.Add("Region", typeof(string));
            table.Columns.Add("Sales", typeof(double));
            table.Columns.Add("Target", typeof(double));
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        // Pivot by hand: regions in first-seen order are the series (North 0, South 1), months
        // the points (Jan 0, Feb 1, Mar 2); each row's sales land in their cell, March has no
        // South row, so that cell stays empty; the point labels are the months.
        [Fact]
        public void TableBecomesSeriesAndPoints()
        {
            DataTable table = Table(
                new object[] { "Jan", "North", 10.0, 0.0 },
                new object[] { "Jan", "South", 20.0, 0.0 },
                new object[] { "Feb", "North", 30.0, 0.0 },
                new object[] { "Feb", "South", 40.0, 0.0 },
                new object[] { "Mar", "North", 50.0, 0.0 });
            IDataProviderEx provider = new CrosstabDataProvider(table);

            Read read = ReadAsChart(provider,
                new FieldMap("Month", FieldUsage.RowHeading),
                new FieldMap("Region", FieldUsage.ColumnHeading),
                new FieldMap("Sales", FieldUsage.Value));

            Assert.Equal(new[] { "North", "South" }, read.SeriesNames);
            Assert.Equal(new Dictionary<(int, int), double> {
                { (0, 0), 10 }, { (1, 0), 20 }, { (0, 1), 30 }, { (1, 1), 40 }, { (0, 2), 50 } }, read.Values);
            Assert.Equal(new Dictionary<int, object> { { 0, "Jan" }, { 1, "Feb" }, { 2, "Mar" } }, read.Labels);
        }

        // A FromValue field is handed on as the provider's own FromValue column, row by row
        // (targets 8, 25 by hand); a row without one reads as null.
        [Fact]
        public void FromValueFollowsItsRow()
        {
            DataTable table = Table(
                new object[] { "Jan", "North", 10.0, 8.0 },
                new object[] { "Jan", "South", 20.0, DBNull.Value },
                new object[] { "Feb", "North", 30.0, 25.0 });
            IDataProviderEx provider = new CrosstabDataProvider(table);

            Read read = ReadAsChart(provider,
                new FieldMap("Month", FieldUsage.RowHeading),
                new FieldMap("Region", FieldUsage.ColumnHeading),
                new FieldMap("Sales", FieldUsage.Value),
                new FieldMap("Target", FieldUsage.FromValue));

            Assert.Equal(new Dictionary<(int, int), object> {
                { (0, 0), 8.0 }, { (1, 0), null }, { (0, 1), 25.0 } }, read.FromValues);
        }

        // A chart reads its data again (rewind, read) on every rebind. With compressed X values
        // the points count rows per series, so each pass starts again at point 0: North's two
        // rows are points 0 and 1 both times.
        [Fact]
        public void CompressedPointsRestartOnEveryPass()
        {
            CrosstabDataProvider crosstab = new CrosstabDataProvider(Table(
                new object[] { "Jan", "North", 10.0, 0.0 },
                new object[] { "Feb", "North", 30.0, 0.0 }));
            crosstab.RowHeadingSettings = RowHeadingSettings.CompressedXValues;
            FieldMap[] maps = {
                new FieldMap("Month", FieldUsage.RowHeading),
                new FieldMap("Region", FieldUsage.ColumnHeading),
                new FieldMap("Sales", FieldUsage.Value) };

            ReadAsChart(crosstab, maps);
            Read read = ReadAsChart(crosstab, maps);

            Assert.Equal(new Dictionary<(int, int), double> { { (0, 0), 10 }, { (0, 1), 30 } }, read.Values);
        }

        // Switching the provider to another table: the chart then reads that table's rows.
        [Fact]
        public void NewDataSourceIsRead()
        {
            CrosstabDataProvider crosstab = new CrosstabDataProvider(Table(new object[] { "Jan", "North", 10.0, 0.0 }));
            crosstab.DataSource = Table(new object[] { "Jan", "North", 99.0, 0.0 });

            Read read = ReadAsChart(crosstab,
                new FieldMap("Month", FieldUsage.RowHeading),
                new FieldMap("Region", FieldUsage.ColumnHeading),
                new FieldMap("Sales", FieldUsage.Value));

            Assert.Equal(99.0, read.Values[(0, 0)]);
        }

        // Rows without a column heading form their own series, named from the string table
        // ("Other") after the named ones.
        [Fact]
        public void MissingColumnHeadingIsOther()
        {
            DataTable table = Table(
                new object[] { "Jan", "North", 10.0, 0.0 },
                new object[] { "Jan", DBNull.Value, 5.0, 0.0 });
            IDataProviderEx provider = new CrosstabDataProvider(table);

            Read read = ReadAsChart(provider,
                new FieldMap("Month", FieldUsage.RowHeading),
                new FieldMap("Region", FieldUsage.ColumnHeading),
                new FieldMap("Sales", FieldUsage.Value));

            Assert.Equal(new[] { "North", "Other" }, read.SeriesNames);
            Assert.Equal(5.0, read.Values[(1, 0)]);
        }

        // Dates as row headings are X values in Auto mode, labels with DatesAsLabels. The X value
        // is the row's date itself (the chart turns it into an OLE date).
        [Theory]
        [InlineData(RowHeadingSettings.Auto, FieldUsage.XValue)]
        [InlineData(RowHeadingSettings.DatesAsLabels, FieldUsage.Label)]
        public void DateHeadingUsage(RowHeadingSettings settings, FieldUsage expected)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Day", typeof(DateTime));
            table.Columns.Add("Site", typeof(string));
            table.Columns.Add("Level", typeof(double));
            table.Rows.Add(new DateTime(2020, 1, 2), "A", 1.5);
            CrosstabDataProvider crosstab = new CrosstabDataProvider(table);
            crosstab.RowHeadingSettings = settings;

            Read read = ReadAsChart(crosstab,
                new FieldMap("Day", FieldUsage.RowHeading),
                new FieldMap("Site", FieldUsage.ColumnHeading),
                new FieldMap("Level", FieldUsage.Value));

            Assert.Equal(expected, read.Fields[3].Usage);
            object heading = expected == FieldUsage.XValue ? read.XValues[0] : read.Labels[0];
            Assert.Equal(new DateTime(2020, 1, 2), heading);
        }

        // A field map without a value field is refused with the string table's message.
        [Fact]
        public void ValueFieldIsRequired()
        {
            IDataProviderEx provider = new CrosstabDataProvider(Table(new object[] { "Jan", "North", 1.0, 0.0 }));
            FieldMapCollection fields = new FieldMapCollection();
            fields.Add(new FieldMap("Month", FieldUsage.RowHeading));
            fields.Add(new FieldMap("Region", FieldUsage.ColumnHeading));

            Exception e = Assert.Throws<Exception>(() => provider.TransformFieldMap(fields));
            Assert.Equal("No field of the field map is used as value.", e.Message);
        }
    }
}
