using System;
using System.Data;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Reads all current rows of a DataTable, whatever sort or filter its default view has.
    /// </summary>
    public class DataTableProvider : DataViewProvider
    {
        public DataTableProvider(DataTable table) : base(new DataView(table))
        {
        }
    }
}
