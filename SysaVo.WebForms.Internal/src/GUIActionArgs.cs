/*
 * Holds one GUI command action: the owner control, an opaque context and the parent command and
 * menu item ids go in, and handlers report back by adding to the InvalidCommands and
 * RemovedClientControls collections and by setting Close. The constructor creates both collections
 * empty, so handlers can add to them without null checks.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Drawing.Design;

namespace SysaVo.WebForms.Internal
{	
	public sealed class GUIActionArgs
	{
		private int _parentCommandID;
		private int _menuItemID;
		private ICollection<int> _invalidCommands;
		private object context;
		private Control _owner;
		private ICollection<string> _removedClientControls;
		private bool _close;
			
		public GUIActionArgs(Control owner, object context, int parentCommandID, int menuItemID)
		{
			InvalidCommands = new List<int>();
			Context = context;
			Owner = owner;
			ParentCommandID = parentCommandID;
			MenuItemID = menuItemID;
			RemovedClientControls = new List<string>();
		}
		
		public int ParentCommandID
		{
			get
			{
				return _parentCommandID;
			}
			set
			{
				_parentCommandID = value;
			}
		}
		
		public int MenuItemID
		{
			get
			{
				return _menuItemID;
			}
			set
			{
				_menuItemID = value;
			}
		}
		
		public ICollection<int> InvalidCommands
		{
			get
			{
				return _invalidCommands;
			}
			// With a private setter, callers can add to or clear this list but cannot replace it,
			// so a reference taken earlier sees every later change.
			private set
			{
				_invalidCommands = value;
			}
		}
		
		public object Context
		{
			get
			{
				return context;
			}
			set
			{
				context = value;
			}
		}
		
		public Control Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = value;
			}
		}
		
		public ICollection<string> RemovedClientControls
		{
			get
			{
				return _removedClientControls;
			}
			private set
			{
				_removedClientControls = value;
			}
		}
		
		/// <summary>
		/// Stays false unless a handler sets it, because the constructor never assigns it.
		/// </summary>
		public bool Close
		{
			get
			{
				return _close;
			}
			set
			{
				_close = value;
			}
		}
	}
}
