/*
 * Builds a machine identifier from WMI data and checks it against the identifier stored in a
 * license. BuildHardwareId runs queries in a fixed order, and each one appends '?'-terminated
 * values to one StringBuilder: the network adapter MAC addresses, the computer's manufacturer and
 * model, the OS serial number and install date, and the serial number of the volume that holds the
 * Windows directory. System.Management is reached through reflection by the nested wrapper
 * classes. ValidateLicenseFeatures passes when the two ids share any MAC address. Otherwise it
 * compares the remaining fields in order and records the first position that differs.
 */
using DravoTec.WinForms.Internal;
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace DravoTec.WinForms.Internal
{
	internal struct HardwareFingerprint
	{

		/// <summary>
		/// Always ends with a '?' terminator. If the read fails or the value is null, only the '?'
		/// is appended, so later fields keep their positions.
		/// </summary>
		private static void AppendValue(ManagementObjectWrapper item, string property, StringBuilder builder, QueryOptions options)
		{
			try
			{
				string text = (string)item.GetValue(property);
				if ((options & QueryOptions.TrimValues) != QueryOptions.Plain)
				{
					text = text.Trim();
				}
				builder.Append(text);
			}
			catch
			{
			}
			builder.Append("?");
		}

		/// <summary>
		/// Without MarkMissing, the loop stops after the first item the callback does not skip.
		/// With MarkMissing, every item is appended and one extra '?' follows, which leaves the
		/// empty field that ValidateLicenseFeatures treats as a separator. The callback reuses a
		/// single args object for all items, so the returned Value is whatever the callback stored
		/// last.
		/// </summary>
		private static object RunQuery(string query, string property, string secondProperty, StringBuilder builder, QueryOptions options, ResultCallback callback)
		{
			ManagementSearcher searcher = new ManagementSearcher("root\\cimv2", query);
			WmiQueryArgs args = null;
			if (callback != null)
			{
				args = new WmiQueryArgs();
			}
			IEnumerator enumerator = searcher.Results().GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					ManagementObjectWrapper item = (ManagementObjectWrapper)enumerator.Current;
					if (callback != null)
					{
						args.ManagementObject = item;
						callback(args);
						// Items that the callback marks as virtual add nothing to the identifier.
						if (args.IsVirtual)
						{
							continue;
						}
					}
					HardwareFingerprint.AppendValue(item, property, builder, options);
					if (secondProperty != null)
					{
						HardwareFingerprint.AppendValue(item, secondProperty, builder, options);
					}
					if ((options & QueryOptions.MarkMissing) == QueryOptions.Plain)
					{
						break;
					}
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			if ((options & QueryOptions.MarkMissing) != QueryOptions.Plain)
			{
				builder.Append("?");
			}
			searcher.Dispose();
			if (callback != null)
			{
				return args.Value;
			}
			return null;
		}

		/// <summary>
		/// Marks an adapter to be skipped when its manufacturer or MAC address is empty or can't be
		/// read, or when the manufacturer starts with a fixed vendor prefix.
		/// </summary>
		private static void CheckNetworkAdapter(WmiQueryArgs args)
		{
			string manufacturer;
			string macAddress;
			try
			{
				manufacturer = (string)args.ManagementObject.GetValue("Manufacturer");
				macAddress = (string)args.ManagementObject.GetValue("MACAddress");
			}
			catch
			{
				args.IsVirtual = true;
				return;
			}
			args.IsVirtual = (manufacturer == null) || (manufacturer.Length == 0) || (macAddress == null) || (macAddress.Length == 0) || manufacturer.StartsWith("VMware");
		}

		/// <summary>
		/// The directory stored in args.Value becomes RunQuery's return value. If the read fails,
		/// Value stays null and BuildHardwareId skips the volume query.
		/// </summary>
		private static void ReadWindowsDirectory(WmiQueryArgs args)
		{
			try
			{
				args.Value = (string)args.ManagementObject.GetValue("WindowsDirectory");
			}
			catch
			{
			}
		}

		/// <summary>
		/// ValidateLicenseFeatures uses this fixed tag in place of the hardware id when the s flag
		/// is set.
		/// </summary>
		internal static string GetProductTag()
		{
			return "Web";
		}

		/// <summary>
		/// Returns null if any query throws, so a partial identifier is never returned.
		/// </summary>
		internal static string BuildHardwareId()
		{
			string result = null;
			StringBuilder stringBuilder = new StringBuilder();
			try
			{
				// Example: adapters with MACs A and B, maker M, model N, serial S, install date D
				// and volume V produce "A?B??M?N?S?D?V?".
				HardwareFingerprint.RunQuery("select MACAddress,Manufacturer from win32_networkadapter where Manufacturer<>'Microsoft'", "MACAddress", null, stringBuilder, QueryOptions.MarkMissing, new ResultCallback(HardwareFingerprint.CheckNetworkAdapter));
				HardwareFingerprint.RunQuery("select Manufacturer,Model from win32_computersystem", "Manufacturer", "Model", stringBuilder, QueryOptions.TrimValues, null);
				result = (string)HardwareFingerprint.RunQuery("select WindowsDirectory,SerialNumber,InstallDate from win32_operatingsystem", "SerialNumber", "InstallDate", stringBuilder, QueryOptions.Plain, new ResultCallback(HardwareFingerprint.ReadWindowsDirectory));
				if (result != null)
				{
					// The first two characters of a directory such as "C:\Windows" give the drive
					// name "C:".
					string text = string.Format(CultureInfo.CurrentCulture, "select VolumeSerialNumber from win32_logicaldisk where DriveType=3 and Name='{0}{1}'", result[0], result[1]);
					HardwareFingerprint.RunQuery(text, "VolumeSerialNumber", null, stringBuilder, QueryOptions.Plain, null);
				}
			}
			catch
			{
				return null;
			}
			return stringBuilder.ToString();
		}

		internal static bool ValidateLicenseFeatures(LicenseFlags options, string licensedId, ref LicenseFlags result)
		{
			string machineId;
			if ((options & LicenseFlags.s) == 0)
			{
				machineId = HardwareFingerprint.BuildHardwareId();
			}
			else
			{
				machineId = HardwareFingerprint.GetProductTag();
			}
			if (machineId == null)
			{
				// When no id could be built, the check passes unless the t flag is set.
				return (options & LicenseFlags.t) == 0;
			}
			if (machineId == licensedId)
			{
				return true;
			}
			string[] licensedParts = licensedId.Split(new char[] { '?' });
			string[] machineParts = machineId.Split(new char[] { '?' });
			// A trailing '?' leaves an empty last element, and these counts leave it out. For
			// example, "A?B??M?N?" splits into 6 parts and its count is 5.
			int licensedCount = licensedParts.Length - 1;
			if (licensedParts[licensedCount].Length != 0)
			{
				licensedCount++;
			}
			int machineCount = machineParts.Length - 1;
			if (machineParts[machineCount].Length != 0)
			{
				machineCount++;
			}
			// The first empty part ends the MAC list; in the example above it is at index 2. If no
			// part is empty, the separator stays 0, the MAC comparison is skipped, and field
			// comparison starts at index 1.
			int licensedSeparator = 0;
			for (int index = 0; index < licensedCount; index++)
			{
				if (licensedParts[index].Length == 0)
				{
					licensedSeparator = index;
					break;
				}
			}
			int machineSeparator = 0;
			for (int index = 0; index < machineCount; index++)
			{
				if (machineParts[index].Length == 0)
				{
					machineSeparator = index;
					break;
				}
			}
			// Any MAC address found in both ids is enough to pass, whatever the other fields hold.
			for (int licensedIndex = 0; licensedIndex < licensedSeparator; licensedIndex++)
			{
				for (int machineIndex = 0; machineIndex < machineSeparator; machineIndex++)
				{
					if (licensedParts[licensedIndex] == machineParts[machineIndex])
					{
						return true;
					}
				}
			}
			// The remaining fields are compared in pairs, ignoring case, until either id runs out
			// of fields. Extra fields on the longer id are ignored.
			int position = 1;
			CultureInfo invariantCulture = CultureInfo.InvariantCulture;
			int licensedPart = licensedSeparator + 1;
			int machinePart = machineSeparator + 1;
			while ((licensedPart < licensedCount) && (machinePart < machineCount))
			{
				if (string.Compare(licensedParts[licensedPart], machineParts[machinePart], true, invariantCulture) != 0)
				{
					// The 1-based position of the first mismatch is shifted into the bits from 20
					// upward. A differing model (position 2) adds 2 << 20 = 0x200000.
					result = (LicenseFlags)((int)result | position << 20);
					return false;
				}
				licensedPart++;
				machinePart++;
				position++;
			}
			return true;
		}

		/// <summary>
		/// Carries one WMI result to a ResultCallback and back. The callback sets IsVirtual to skip
		/// the item, or sets Value to pass data out of RunQuery.
		/// </summary>
		private class WmiQueryArgs : EventArgs
		{
			internal ManagementObjectWrapper ManagementObject;

			internal bool IsVirtual;

			internal object Value;
		}

		/// <summary>
		/// Bit flags: MarkMissing makes RunQuery read every result and append a closing '?', and
		/// TrimValues trims each value.
		/// </summary>
		private enum QueryOptions
		{
			Plain = 0,
			MarkMissing = 1,
			TrimValues = 2
		}

		/// <summary>
		/// The ManagementObject type is loaded by reflection and cached in a static field the first
		/// time an instance is constructed.
		/// </summary>
		private class ManagementObjectWrapper
		{
			public ManagementObjectWrapper(object instance)
			{
				if (ManagementObjectWrapper.managementObjectType == null)
				{
					Assembly assembly = Assembly.Load("System.Management, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
					ManagementObjectWrapper.managementObjectType = assembly.GetType("System.Management.ManagementObject");
				}
				// A null instance is replaced by a new, empty ManagementObject.
				this.instance = ((instance != null) ? instance : Activator.CreateInstance(ManagementObjectWrapper.managementObjectType, null));
			}

			/// <summary>
			/// Reads a property through the ManagementObject indexer, which reflection exposes as
			/// "Item". Any error from the call reaches the caller.
			/// </summary>
			public object GetValue(string property)
			{
				Type type = ManagementObjectWrapper.managementObjectType;
				string name = "Item";
				BindingFlags bindingAttr = BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty;
				object target = this.instance;
				object[] args = new object[]
				{
					property
				};
				return type.InvokeMember(name, bindingAttr, null, target, args);
			}

			private static Type managementObjectType;

			private object instance;
		}

		/// <summary>
		/// Wraps a ManagementObjectSearcher for a scope and WQL query, with its type loaded and
		/// cached the same way.
		/// </summary>
		private class ManagementSearcher : IDisposable
		{
			public ManagementSearcher(string scope, string query)
			{
				if (ManagementSearcher.searcherType == null)
				{
					Assembly assembly = Assembly.Load("System.Management, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
					ManagementSearcher.searcherType = assembly.GetType("System.Management.ManagementObjectSearcher");
				}
				this.searcher = Activator.CreateInstance(ManagementSearcher.searcherType, new object[] { scope, query });
			}

			/// <summary>
			/// Because this is an iterator, nothing runs until the first MoveNext. Get then runs
			/// the query, and each result is wrapped as it is returned.
			/// </summary>
			public IEnumerable Results()
			{
				IEnumerable collection = (IEnumerable)ManagementSearcher.searcherType.InvokeMember("Get", BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, this.searcher, null);
				foreach (object item in collection)
				{
					yield return new ManagementObjectWrapper(item);
				}
			}

			public void Dispose()
			{
				((IDisposable)this.searcher).Dispose();
			}

			private static Type searcherType;

			private object searcher;
		}

		private delegate void ResultCallback(WmiQueryArgs args);
	}
}
