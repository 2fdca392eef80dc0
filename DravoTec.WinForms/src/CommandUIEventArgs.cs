using System;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
    /// <summary>Provides data for the UserCommand and InternalCommand events.</summary>
    public class CommandUIEventArgs : EventArgs
    {
        private int commandId;
        private int subCommandId;
        private IHitTestElement hitElement;
        private bool handled;

        public CommandUIEventArgs(int commandId, IHitTestElement hitElement) : this(commandId, -1, hitElement)
        {
        }

        public CommandUIEventArgs(int commandId, int subCommandId, IHitTestElement hitElement)
        {
            this.commandId = commandId;
            this.subCommandId = subCommandId;
            this.hitElement = hitElement;
        }

        public int CommandId { get { return commandId; } }
        public int SubCommandId { get { return subCommandId; } }
        public object Object { get { return hitElement; } }
        public bool Handled { get { return handled; } set { handled = value; } }
    }
}
