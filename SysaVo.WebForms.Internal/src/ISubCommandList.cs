using System.Collections;

namespace SysaVo.WebForms.Internal
{
    // Provides an enumeration over command ID's that can then be used to 
    // render a sub-set of the commands and define the order of render
    public interface ISubCommandList : IEnumerable
    {
        /// <summary>
        /// Number of command IDs in the sub-list.
        /// </summary>
        int Count { get; }

        // Obtains the commandID for the location specified by the index
        int this[int n] { get; set;  }
        /// <summary>
        /// Position of the selected command in this list, not a command ID.
        /// </summary>
        int SelectedIndex { get; set; }
        /// <summary>
        /// Finds the position of a command ID in the list.
        /// </summary>
        int IndexOf(int commandId);
        void Insert(int index, int commandId);
        void Add(int commandId);
        /// <summary>
        /// Appends in array order, which is also render order.
        /// </summary>
        void AddRange(int[] commands);
        void RemoveAt(int index);
    }

}
