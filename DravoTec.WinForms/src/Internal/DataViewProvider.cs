using System;
using System.ComponentModel;
using System.Data;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Reads the rows of a DataView: one DataRowView per row, one field per column.
    /// </summary>
    public class DataViewProvider : IDataProvider
    {
        private DataView view;
        private int position;
        private DataChangedEventHandler dataChanged;

        public DataViewProvider(DataView view)
        {
            this.view = view;
            position = -1;
        }

        PropertyDescriptorCollection IDataProvider.GetItemProperties()
        {
            return ((ITypedList)view).GetItemProperties(null);
        }

        object IDataProvider.Current
        {
            get { return view[position]; }
        }

        int IDataProvider.Position
        {
            get { return position; }
            set { position = value; }
        }

        int IDataProvider.Count
        {
            get { return view.Count; }
        }

        bool IDataProvider.MoveNext()
        {
            if (position < view.Count)
                position++;
            return position < view.Count;
        }

        DataProviderFlags IDataProvider.Flags
        {
            get { return DataProviderFlags.ColumnNames | DataProviderFlags.ChangedEvent; }
        }

        /// <summary>
        /// Raised when the rows of the view change; the view is watched only while someone listens.
        /// </summary>
        event DataChangedEventHandler IDataProvider.DataChanged
        {
            add
            {
                if (dataChanged == null)
                    view.ListChanged += new ListChangedEventHandler(OnListChanged);
                dataChanged += value;
            }
            remove
            {
                dataChanged -= value;
                if (dataChanged == null)
                    view.ListChanged -= new ListChangedEventHandler(OnListChanged);
            }
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            DataChangedEventHandler handler = dataChanged;
            if (handler != null)
                handler(this, new DataChangedEventArgs());
        }
    }
}
