using System;
using System.Drawing;
using System.ComponentModel;

namespace DravoTec.WinForms.Internal
{
    public interface IDataProvider
    {
        PropertyDescriptorCollection GetItemProperties();
        object Current { get; }
        int Position { get; set; }
        int Count { get; }
        bool MoveNext();
        DataProviderFlags Flags { get; }
        event DataChangedEventHandler DataChanged;
    }
}
