/*
 * Carries one menu item action to its handler. Owner, context and MenuItemActionData are fixed at
 * construction because their setters are private. The handler reports back through the
 * InvalidCommands list and the settable Close flag.
 */
using System.Web.UI;
using SysaVo.WebForms.Internal.Ajax;
using System.Collections.Generic;

namespace SysaVo.WebForms.Internal
{
	public sealed class MenuItemActionArgs
	{
		private object context;
		private Control _owner;
		private MenuItemActionData _data;
		private ICollection<int> _invalidCommands;
		private bool _close;
		
		public MenuItemActionArgs(Control owner, object context, MenuItemActionData data)
		{
			// Starts empty, so handlers can add ids straight away.
			InvalidCommands = new List<int>();
			Data = data;
			Context = context;
			Owner = owner;
		}
		
		public object Context
		{
			get
			{
				return context;
			}
			private set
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
			private set
			{
				_owner = value;
			}
		}
		
		public MenuItemActionData Data
		{
			get
			{
				return _data;
			}
			private set
			{
				_data = value;
			}
		}
		
		public ICollection<int> InvalidCommands
		{
			get
			{
				return _invalidCommands;
			}
			private set
			{
				_invalidCommands = value;
			}
		}
		
		/// <summary>
		/// Stays false unless a handler sets it.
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
