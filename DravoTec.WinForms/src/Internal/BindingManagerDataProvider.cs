using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Reads the items of a data source through the binding manager the chart's BindingContext
    /// keeps for it, so the fields are the ones the form's bindings see. Reading uses a cursor of
    /// its own and leaves the manager's current position alone.
    /// </summary>
    public class BindingManagerDataProvider : IDataProvider
    {
        private BindingManagerBase manager;
        private object dataSource;
        private int position;
        private DataChangedEventHandler dataChanged;

        public BindingManagerDataProvider(BindingManagerBase manager, object dataSource)
        {
            this.manager = manager;
            this.dataSource = dataSource;
            position = -1;
        }

        /// <summary>
        /// The object bound.
        /// </summary>
        public object DataSource
        {
            get { return dataSource; }
        }

        PropertyDescriptorCollection IDataProvider.GetItemProperties()
        {
            return manager.GetItemProperties();
        }

        object IDataProvider.Current
        {
            get
            {
                // A list has one item per position; any other object is its own single item.
                CurrencyManager currency = manager as CurrencyManager;
                if (currency != null)
                    return currency.List[position];
                return manager.Current;
            }
        }

        int IDataProvider.Position
        {
            get { return position; }
            set { position = value; }
        }

        int IDataProvider.Count
        {
            get { return manager.Count; }
        }

        bool IDataProvider.MoveNext()
        {
            if (position < manager.Count)
                position++;
            return position < manager.Count;
        }

        DataProviderFlags IDataProvider.Flags
        {
            get
            {
                // Only a list manager reports changes.
                if (manager is CurrencyManager)
                    return DataProviderFlags.ColumnNames | DataProviderFlags.ChangedEvent;
                return DataProviderFlags.ColumnNames;
            }
        }

        event DataChangedEventHandler IDataProvider.DataChanged
        {
            add
            {
                CurrencyManager currency = manager as CurrencyManager;
                if (dataChanged == null && currency != null)
                    currency.ListChanged += new ListChangedEventHandler(OnListChanged);
                dataChanged += value;
            }
            remove
            {
                dataChanged -= value;
                CurrencyManager currency = manager as CurrencyManager;
                if (dataChanged == null && currency != null)
                    currency.ListChanged -= new ListChangedEventHandler(OnListChanged);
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
