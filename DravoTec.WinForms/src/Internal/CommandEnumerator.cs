using System;
using System.Collections;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Enumerates the commands of a CommandCollection by index, building resource commands on
    /// first use and skipping removed (null) slots.
    /// </summary>
    public class CommandEnumerator : IEnumerator
    {
        private CommandCollection commands;
        private int index;
        private Command current;

        public CommandEnumerator(CommandCollection commands)
        {
            this.commands = commands;
            index = -1;
        }

        public object Current
        {
            get { return current; }
        }

        public bool MoveNext()
        {
            while (++index < commands.Count)
            {
                current = commands.LoadCommand(index);
                if (current != null)
                    return true;
            }
            current = null;
            return false;
        }

        public void Reset()
        {
            index = -1;
            current = null;
        }
    }
}
