using System;
using System.Drawing;

namespace SysaVo.WebForms.Internal
{
    public sealed class CommandsEventArgs : EventArgs
    {
        /// <summary>
        /// Command ID value reserved for plain click notifications.
        /// </summary>
        public const int ClickCommandId = -1;

        /// <summary>
        /// Notification code <see cref="CommandEventNotify"/>
        /// </summary>
        public CommandEventNotify nNotify;

        /// <summary>
        /// main command position index in the commandset
        /// </summary>
        public int nPos;

        /// <summary>
        /// main command ID
        /// </summary>
        public int CommandId;

        /// <summary>
        /// submenu command index
        /// </summary>
        public int nPos2;

        /// <summary>
        /// submenu command ID
        /// </summary>
        public int SubCommandId;

        /// <summary>
        /// Control spawned the command
        /// </summary>
        public object control;

        /// <summary>
        /// Command size
        /// </summary>
        public Size size;

        /// <summary>
        /// current selection/cursor state <see cref="ICommandContext"/>
        /// </summary>
        public ICommandContext context;

        /// <summary>
        /// Left false by both constructors; handlers set it themselves.
        /// </summary>
        public bool bContinue;

        /// <summary>
        /// Left false by both constructors; a handler sets it when the item needs painting again.
        /// </summary>
        public bool repaintRequired;

        /// <summary>
        /// The chart's names for CommandId, SubCommandId and control.
        /// </summary>
        public int nID
        {
            get { return CommandId; }
            set { CommandId = value; }
        }

        public int nID2
        {
            get { return SubCommandId; }
            set { SubCommandId = value; }
        }

        public object uiObject
        {
            get { return control; }
            set { control = value; }
        }

        /// <summary>
        /// Constructs an instance of the event args supplied to commandsset user
        /// to process the event.
        /// </summary>
        /// <param name="commandId">see <see cref="CommandId"/></param>
        /// <param name="subCommandIdex">see <see cref="SubCommandId"/></param>
        public CommandsEventArgs(int commandId, int subCommandIdex)
        {
            nNotify = CommandEventNotify.Click;
            CommandId = commandId;
            SubCommandId = subCommandIdex;
            nPos = nPos2 = -1;
            control = null;
        }

        /// <summary>
        /// Used when the positions and the spawning control are known; notification is still Click.
        /// </summary>
        public CommandsEventArgs(object source, int commandPosition, int commandId,
            int subCommandPosition, int subCommandId)
        {
            nNotify = CommandEventNotify.Click;
            CommandId = commandId;
            SubCommandId = subCommandId;
            nPos = commandPosition;
            nPos2 = subCommandPosition;
            control = source;
        }
    }
}
