/*
 * Reads persisted settings from a registry subtree opened read-only, with subkeys acting as
 * elements and named values serving both ReadAttribute and ReadValue. Element tokens are plain
 * subkey name strings. EnterElement swaps in the opened child key and hands back the parent, and
 * ExitElement closes the child and restores that parent.
 */
using Microsoft.Win32;
using System.Collections;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms {
	sealed class RegistryPersist : PersistenceBase2 {
		RegistryKey registryKey;

		/// <summary>
		/// If the subkey is missing, registryKey stays null and Start then returns false instead of
		/// reading.
		/// </summary>
		public RegistryPersist(RegistryKey parent, string subKeyName) {
			registryKey = parent.OpenSubKey(subKeyName);
		}

		protected override object ReadElement(string name) {
			return name;
		}

		protected override string ReadAttribute(string name) {
			object val = registryKey.GetValue(name);
			return val == null ? null : val.ToString();
		}

		/// <summary>
		/// Returns null without moving when the subkey does not exist; otherwise the returned
		/// parent key must come back through ExitElement.
		/// </summary>
		protected override object EnterElement(object element) {
			RegistryKey key = registryKey.OpenSubKey((string) element);
			if(key == null) return null;
			RegistryKey old = registryKey;
			registryKey = key;
			return old;
		}

		protected override void ExitElement(object element) {
			registryKey.Close();
			registryKey = (RegistryKey) element;
		}

		protected override string GetElementName(object element) {
			return (string) element;
		}

		protected override string ReadValue(string name) {
			return ReadAttribute(name);
		}

		protected override IEnumerable GetChildren() {
			return registryKey.GetSubKeyNames();
		}

		protected override void WriteObject(object obj) {
			RegistryKey k = obj as RegistryKey;
			if(k != null) k.Close();
		}

		public override void FlushStack() {
			base.FlushStack();
			registryKey.Close();
		}

		public override bool Start(object obj, string name, PersFlags flags) {
			if(registryKey == null) return false;
			return base.Start(obj, name, flags);
		}
	}
}
