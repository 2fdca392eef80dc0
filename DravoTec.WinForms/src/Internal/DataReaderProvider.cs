using System;
using System.ComponentModel;
using System.Data;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Reads an IDataReader forward, once: the row count is unknown (-1) and the position cannot
    /// be set, so the data grows as rows are read.
    /// </summary>
    public class DataReaderProvider : IDataProvider
    {
        private IDataReader reader;
        private PropertyDescriptorCollection properties;

        public DataReaderProvider(IDataReader reader)
        {
            this.reader = reader;
        }

        PropertyDescriptorCollection IDataProvider.GetItemProperties()
        {
            if (properties == null)
            {
                PropertyDescriptor[] fields = new PropertyDescriptor[reader.FieldCount];
                for (int i = 0; i < fields.Length; i++)
                    fields[i] = new FieldDescriptor(i, reader.GetName(i), reader.GetFieldType(i));
                properties = new PropertyDescriptorCollection(fields);
            }
            return properties;
        }

        object IDataProvider.Current
        {
            get { return reader; }
        }

        int IDataProvider.Position
        {
            get { return -1; }
            set { }
        }

        int IDataProvider.Count
        {
            get { return -1; }
        }

        bool IDataProvider.MoveNext()
        {
            return reader.Read();
        }

        DataProviderFlags IDataProvider.Flags
        {
            get { return DataProviderFlags.ColumnNames; }
        }

        event DataChangedEventHandler IDataProvider.DataChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// A column of the current record.
        /// </summary>
        private sealed class FieldDescriptor : TypedDescriptor
        {
            private int index;

            public FieldDescriptor(int index, string name, Type type) : base(name, type)
            {
                this.index = index;
            }

            public override object GetValue(object component)
            {
                return ((IDataRecord)component).GetValue(index);
            }
        }
    }
}
