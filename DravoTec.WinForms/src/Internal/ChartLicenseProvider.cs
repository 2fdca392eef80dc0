/*
 * Supplies one license object for the whole process through the .NET licensing model, keeping it
 * in a static field once loaded. GetLicense returns the cached license without locking when it
 * can, and otherwise enters a lock and builds a new one with LicenseHelper, passing itself as the
 * ILicenseKeySource. Its GetLicenseKey reads the key from the registry under
 * HKEY_CLASSES_ROOT\Licenses.
 */
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using Microsoft.Win32;
using System;
using System.ComponentModel;

namespace DravoTec.WinForms.Internal
{
	internal sealed class ChartLicenseProvider : LicenseProvider, ILicenseKeySource
	{

		/// <summary>
		/// Null until the first load; after that, GetLicense hands this object to every caller.
		/// </summary>
		internal static ChartLicense CurrentLicense;

		private static object SyncRoot = new object();

		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			if (CurrentLicense != null)
			{
				// When the y flag is set on the cached license and the request is at design time,
				// the cache is skipped and the license is loaded again under the lock below.
				bool reload = ((CurrentLicense.GetActiveFlags() & LicenseFlags.y) != 0) && (context.UsageMode == LicenseUsageMode.Designtime);
				if (!reload)
				{
					if ((context != null) && (context.UsageMode == LicenseUsageMode.Designtime))
					{
						// At design time the key is saved into the license context so it can be
						// stored for later run-time use.
						context.SetSavedLicenseKey(type, CurrentLicense.LicenseKey);
					}
					else if ((CurrentLicense.GetActiveFlags() & LicenseFlags.u) != 0)
					{
						ChartLicense license = CurrentLicense;
						// The aa flag is set on the current object before the cache is replaced by
						// the copy from CopyForValidation.
						license.SetActiveFlags(license.GetActiveFlags() | LicenseFlags.aa);
						CurrentLicense = CurrentLicense.CopyForValidation(true, false);
					}
					CurrentLicense.ResolveCaller(type);
					return CurrentLicense;
				}
			}
			lock (SyncRoot)
			{
				// The condition is tested again inside the lock because another thread may have
				// loaded the license while this one was waiting.
				if ((CurrentLicense == null) || (((CurrentLicense.GetActiveFlags() & LicenseFlags.y) != 0) && (context.UsageMode == LicenseUsageMode.Designtime)))
				{
					CurrentLicense = LicenseHelper.GetLicense(context, type, instance, allowExceptions, this);
				}
			}
			CurrentLicense.ResolveCaller(type);
			return CurrentLicense;
		}

		string ILicenseKeySource.GetLicenseKey(Type type, string keyName, ref LicenseFlags flags)
		{
			// The registry name comes from a "License.txt" resource tied to the type, and keyName
			// picks an optional subkey.
			string name = LicenseHelper.GetResourceString(type, "License.txt");
			return ChartLicenseProvider.ReadLicenseFromRegistry(name, keyName, type, ref flags);
		}

		internal static string ReadLicenseFromRegistry(string name, string subKey, Type type, ref LicenseFlags flags)
		{
			// For example, name "X" with subKey "Y" opens Licenses\X\Y, and a null subKey opens
			// only Licenses\X.
			string path = string.Concat("Licenses\\", name);
			RegistryKey key = null;
			if (subKey != null)
			{
				path = string.Concat(path, "\\", subKey);
			}
			try
			{
				key = Registry.ClassesRoot.OpenSubKey(path);
			}
			catch (Exception ex)
			{
				// Each failure returns null and reports its cause in flags: ae for a security
				// exception, al for any other open error, u for a missing key, am for a missing
				// default value and an for a failing read.
				if (ex is System.Security.SecurityException)
				{
					flags = LicenseFlags.ae;
				}
				else
				{
					flags = LicenseFlags.al;
				}
				return null;
			}
			if ((key == null) && (type != null))
			{
				flags = LicenseFlags.u;
				return null;
			}
			try
			{
				// GetValue(null) reads the key's default (unnamed) value.
				string value = (string)key.GetValue(null);
				key.Close();
				if (value == null)
				{
					flags = LicenseFlags.am;
				}
				return value;
			}
			catch
			{
				flags = LicenseFlags.an;
				return null;
			}
		}
	}
}
