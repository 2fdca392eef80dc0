/*
 * Validates component licenses and looks up the public keys they are checked against. GetLicense
 * picks by usage mode between a key saved in the LicenseContext and one fetched from the provider,
 * which is cast to ILicenseKeySource; at run time it can retry using the public key token of the
 * calling assembly, which GetCallerLicenseKey finds by walking the stack. ValidateLicenseFile
 * splits license text into a key and a signature and checks them with RsaSigner against a public
 * key held in the static ResourceSet. SetResourceSet must run before any lookup, because until
 * then every resource lookup returns null.
 */
using System;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.Diagnostics;
using System.ComponentModel;

namespace DravoTec.WinForms.Internal
{
	/// <summary>
	/// License validation and resource lookup helpers.
	/// </summary>
	internal struct LicenseHelper
	{
		/// <summary>
		/// Separates the key from the signature in license text; SplitLicense's offset of 2 depends
		/// on this length.
		/// </summary>
		internal const string NewLine = "\r\n";

		/// <summary>
		/// Chooses which public key resource ValidateLicenseFile reads, "LicenseJava.xml" or
		/// "License.xml".
		/// </summary>
		internal static bool UseJavaLicense = false;

		static private ResourceSet resourceSet;

		/// <summary>
		/// Returns the token as lowercase hex with two digits per byte, so bytes 0x0A 0xFF give
		/// "0aff"; returns null for a null assembly or a null token array.
		/// </summary>
		static internal string GetPublicKeyTokenText(Assembly assembly)
		{
			if (assembly == null)
				return null;

			try
			{
				AssemblyName assemblyName = assembly.GetName(); 
				byte[]	publickeyToken	= assemblyName.GetPublicKeyToken();
				if (publickeyToken == null)
					return null;

				StringBuilder sb = new StringBuilder(publickeyToken.Length);
				for (int i = 0; i < publickeyToken.Length; i++)
					sb.Append(publickeyToken[i].ToString("x2", CultureInfo.InvariantCulture));
				return sb.ToString();
			}
			catch(System.Security.SecurityException)
			{
				// When reading the name is denied, the token is cut out of the display name, from
				// after "PublicKeyToken=" to the next comma or the end, so "...,
				// PublicKeyToken=abc123" gives "abc123".
				string fullName = assembly.FullName;
				int index = fullName.IndexOf("PublicKeyToken=");
				if (index == -1)
					return null;
				index += "PublicKeyToken=".Length;
				int index2 = fullName.IndexOf(',', index);
				if (index2 == -1)
					index2 = fullName.Length;
				return fullName.Substring(index, index2 - index);
			}
		}

		/// <summary>
		/// Walks the stack to a constructor of the licensed type, past every later frame from that
		/// constructor's assembly, then through the remaining callers. With a null keyString it
		/// returns the first caller's token, or null if that caller has none; otherwise it returns
		/// a token only when it equals keyString. Returns null if no such constructor is on the
		/// stack.
		/// </summary>
		static internal string GetCallerLicenseKey(Type type, string keyString)
		{
			StackTrace trace = new StackTrace();

			// find the constructor of the licensed type
			int i = 0;
			while (i < trace.FrameCount)
			{
				MethodBase method = trace.GetFrame(i).GetMethod();

				if (method.DeclaringType.Equals(type) && method.IsConstructor)
					break;
				i++;
			}
			if (i >= trace.FrameCount)
				return null;

			Assembly ownAssembly = trace.GetFrame(i).GetMethod().DeclaringType.Assembly;
			i++;

			// skip the frames of the licensed type's assembly
			while (i < trace.FrameCount)
			{
				Assembly tmpA = trace.GetFrame(i).GetMethod().DeclaringType.Assembly;

				if (tmpA != ownAssembly)
					break;
				i++;
			}

			while (i < trace.FrameCount)
			{
				StackFrame sf = trace.GetFrame(i);
				Assembly assembly = sf.GetMethod().DeclaringType.Assembly;

				string caller = GetPublicKeyTokenText(assembly);

				if (caller == null)
				{
					if (keyString == null)
						return null;
				}
				else if (keyString == null || keyString == caller)
					return caller;
				i++;
			}
			return null;
		}

        public static ChartLicense GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions, LicenseProvider provider)
        {
            string key;
            string callerKey;
            LicenseFlags error;
            ChartLicense license;
            ILicenseKeySource keySource;

            bool fetchKey;
            bool checkCaller = false;

            LicenseUsageMode usageMode;

            // A null context is treated as run time.
            usageMode = LicenseUsageMode.Runtime;

            if (context != null)
                usageMode = context.UsageMode;

            // At design time the key is always fetched from the provider. At run time a saved key
            // is used first, and only when none is saved is the key fetched, with the caller check
            // enabled.
            fetchKey = usageMode == LicenseUsageMode.Designtime;
            key = null;

            if (!fetchKey)
            {
                // Get saved license key
                if (context != null && Assembly.GetEntryAssembly() != null)
                    key = context.GetSavedLicenseKey(type, null);

                if (key == null)
                {
                    checkCaller = usageMode == LicenseUsageMode.Runtime;
                    fetchKey = true;
                }
            }

            // A saved key is used as is, without asking the provider.
            if (!fetchKey)
                return new ChartLicense(type, key, false, LicenseFlags.OK);

            error = LicenseFlags.OK;
            keySource = (ILicenseKeySource)provider;
            key = keySource.GetLicenseKey(type, null, ref error);
            callerKey = null;

            // When the provider finds no key for the type alone, the calling assembly's token is
            // passed as an extra lookup argument.
            if (key == null && checkCaller)
            {
                callerKey = GetCallerLicenseKey(type, null);
                if (callerKey != null)
                    key = keySource.GetLicenseKey(type, callerKey, ref error);
            }

            if (key != null)
            {
                license = new ChartLicense(type, key, true, LicenseFlags.OK);

                // A key found through a caller token must contain "caller=<token>" in its extra
                // data, so token "0aff" needs "caller=0aff". On success InitializedM is added and
                // the key text is cleared.
                if (callerKey != null)
                {
                    string callerData = license.GetExtraData();
                    if (callerData == null || callerData.IndexOf("caller=" + callerKey) == -1)
                        return null;

                    license.SetActiveFlags(license.GetActiveFlags() | LicenseFlags.InitializedM);
                    license.ClearLicenseKey();
                    return license;
                }

                // A key found without a caller token is rejected if its extra data names any
                // caller, so caller-bound keys only pass through the branch above.
                string extraData = license.GetExtraData();
                if (extraData != null && extraData.IndexOf("caller=") != -1)
                    return null;

                // Only at run time can CallerRequired drop the license, which happens when the
                // stack check with an empty string returns null.
                if (usageMode == LicenseUsageMode.Runtime &&
                    (license.GetActiveFlags() & LicenseFlags.CallerRequired) != 0 &&
                    GetCallerLicenseKey(type, "") == null)
                    license = null;

                // Saving the key at design time lets later run-time requests take the saved-key
                // path.
                if (context != null && usageMode == LicenseUsageMode.Designtime)
                {
                    context.SetSavedLicenseKey(type, key);
                    if (license != null)
                        license.CheckSubscriptionExpiry();
                }

                if (license != null)
                    return license;
            }

            // Reached when no key was found or the license was dropped.
            if (!allowExceptions)
                return null;

            string designModeString = "Design Time";
            string runModeString = "Run Time";

            throw new LicenseException(type, instance, "Couldn't get " + (usageMode == LicenseUsageMode.Designtime ? designModeString : runModeString) + " license for '" + type.FullName + "'");
        }

        public static void SetResourceSet(ResourceSet value)
        {
            resourceSet = value;
        }

        ///<summary>
        /// Get a value defined in the helper's ResourceSet.
        ///</summary>	
        ///<param name="key">Name of the value to lookup.</param>
        ///<returns>Found object or null.</returns>
        public static object GetResourceObject(string key)
        {
            if (resourceSet == null)
                return null;
            return resourceSet.GetObject(key);
        }

        ///<summary>
        /// Look up a resource string whose name is composed with the given type.
        ///</summary>	
        ///<param name="type">Type to be used as a base for the name.</param>
        ///<param name="str">Name of the resource.</param>
        ///<returns>The found string or null.</returns>
        public static string GetResourceString(Type type, string str)
        {
            string text;
            // Builds the resource name, e.g. type A.B.Grid whose single ProductNameAttribute gives
            // "Chart" looks up "A.B.Chart.License.xml". Without exactly one such attribute it uses
            // "A.B.Grid.License.xml", and a null type uses str as is.
            if (type == null)
                text = str;
            else
            {
                object[] attrib = type.GetCustomAttributes(typeof(ProductNameAttribute), true);
                if (attrib != null && attrib.Length == 1)
                    text = type.Namespace + "." + ((ProductNameAttribute)attrib[0]).GetName() + "." + str;
                else
                    text = type.FullName + "." + str;
            }
            return (string)GetResourceObject(text);
        }

        private static bool LoadLicense(string publicKeyXml, string keyString, string signedHash, ref LicenseFlags licError)
        {
            // The 0 only selects the constructor that takes key XML, and Dispose clears the RSA
            // provider after this one check.
            RsaSigner rsaSigner = new RsaSigner(publicKeyXml, 0);
            bool result = rsaSigner.VerifySignature(keyString, signedHash, ref licError);
            rsaSigner.Dispose();
            return result;
        }

        internal static bool ValidateKey(string publicKeyXml, string license, out string keyString, ref LicenseFlags licError)
        {
            string signedHash;

            // keyString is set even when verification fails.
            SplitLicense(license, out keyString, out signedHash);
            return LoadLicense(publicKeyXml, keyString, signedHash, ref licError);
        }

        internal static bool ValidateLicenseFile(Type type, string license, out string keyString, out bool usedAlternate, ref LicenseFlags licError)
        {
            string signedHash;

            usedAlternate = false;
            SplitLicense(license, out keyString, out signedHash);

            // Text without a line break has no signature, so it fails as MissingLicense before any
            // key is loaded.
            if (signedHash == null)
            {
                licError = LicenseFlags.MissingLicense;
                return false;
            }

            string publicKeyXml = GetResourceString(type, UseJavaLicense ? "LicenseJava.xml" : "License.xml");
            if (LoadLicense(publicKeyXml, keyString, signedHash, ref licError))
                return true;

            // Only a signature mismatch triggers the retry with the alternate key. Other errors,
            // such as bad Base64, return false and keep their flag.
            if (licError != LicenseFlags.MismatchVerificationException)
                return false;

            // The error is reset so the second attempt reports its own result, and usedAlternate
            // tells the caller which key was tried.
            licError = LicenseFlags.OK;
            usedAlternate = true;
            return LoadLicense(GetResourceString(null, "SysaVo.AlternateLicense.xml"), keyString, signedHash, ref licError);
        }

        private static void SplitLicense(string license, out string keyString, out string signedHash)
        {
            int i = license.IndexOf(NewLine);
            if (i >= 0)
            {
                keyString = license.Substring(0, i);
                // Only the first CRLF splits the text, so any later line breaks stay in the
                // signature part.
                signedHash = license.Substring(i + 2);
            }
            else
            {
                keyString = license;
                signedHash = null;
            }
        }
    }
}
