/*
 * Reads persisted values from a registry subtree, treating both elements and attributes as named
 * values of the current key, and child nodes as subkeys. The constructor opens the starting
 * subkey, and Start returns false if it was not found. ExpandNode moves down by making the opened
 * subkey current and returning the previous key. CollapseNode takes that key back, closes the
 * child and restores the parent, so the two calls must pair in nested order.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace SysaVo.WebForms.Internal
{
	[System.CLSCompliant(false)]
	public sealed class PersistRegistryRead : PersistTextRead
	{
		private RegistryKey _parentKey;
		public PersistRegistryRead(RegistryKey parentKey, string value)
		{
			this._parentKey = parentKey.OpenSubKey(value);
			
		}

		protected override object FindNode(string name)
		{
			// A node is only the subkey name; the key itself is opened in ExpandNode.
			return name;
		}

		protected override string GetElementValue(string name)
		{
			object val = _parentKey.GetValue(name);
			if (val == null)
				return null;
			return val.ToString();

		}

		protected override object ExpandNode(object node)
		{
			RegistryKey subkey = _parentKey.OpenSubKey((string)node);
			if (subkey == null)
				return null;
			RegistryKey oldkey = _parentKey;
			_parentKey = subkey;
			return oldkey;
		}

		protected override void CollapseNode(object oldValue)
		{
			// Closes the child key that ExpandNode opened before the parent becomes current again.
			_parentKey.Close();
			_parentKey = (RegistryKey)oldValue;
		}

		protected override string GetNodeName(object node)
		{
			return (string) node;
		}

		protected override string GetAttributeValue(string name)
		{
			return GetElementValue(name);
		}

		protected override System.Collections.IEnumerable Childs
		{
			get
			{
				return _parentKey.GetSubKeyNames();
			}
		}

		protected override void CloseValue(object value)
		{
			RegistryKey rk = value as RegistryKey;
			if (rk != null)
				rk.Close();
		}

		public override void Close()
		{
			base.Close();
			if (_parentKey != null)
				_parentKey.Close();
		}

		public override bool Start(object mainObject, string signature)
		{
			if (_parentKey == null)
				return false;
			return base.Start(mainObject, signature);
		}
	}
}
