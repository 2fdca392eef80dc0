using System;
using System.IO;
using System.Security.Cryptography;
using System.Globalization;


namespace DravoTec.WinForms.Internal
{
	/// <summary>
	/// Signs and verifies data with an RSA key pair
	/// </summary>
	internal sealed class RsaSigner : IDisposable
	{
		internal static string KeyContainerName = "SysaVo_DravoTec";

		RSACryptoServiceProvider rsa;
		static bool useKeyContainer = false;

		#region IDisposable	Members

		public void Dispose()
		{
			if (rsa != null)
			{
				rsa.Clear();
				rsa = null;
			}
		}

		#endregion

		#region Constructors

		// Create a new RSA key pair.
		public RsaSigner()
		{
			rsa = RestoreKeyMakerProvider();
		}

		// Restore a previously saved RSA key pair from an XML file.
		public RsaSigner(string filename)
		{
			rsa = RestoreKeyMakerFromFile(filename);
		}

		// Restore the key from an XML string.
		public RsaSigner(string keyString, int keyType)
		{
			rsa = RestoreKeyMaker(keyString);
		}

		static RSACryptoServiceProvider RestoreKeyMakerProvider()
		{
            CspParameters cspParams = new CspParameters();
			cspParams.KeyContainerName = KeyContainerName;
			cspParams.Flags = CspProviderFlags.UseMachineKeyStore;

			RSACryptoServiceProvider provider;
            if (useKeyContainer)
			{
				try
				{
					provider = new RSACryptoServiceProvider(cspParams);
				}
				catch
				{
					try
					{
						// Create a container that does not persist the key
						provider = new RSACryptoServiceProvider();
					}
					catch
					{
						return null;
					}
				}
			}
			else
			{
				try
				{
					// Create a container that does not persist the key
					provider = new RSACryptoServiceProvider();
				}
				catch
				{
					try
					{
						provider = new RSACryptoServiceProvider(cspParams);
					}
					catch
					{
						return null;
					}
				}
			}

			try
			{
				provider.PersistKeyInCsp = false;
			}
			catch {}
			return provider;
		}

		static string LoadXMLFile(string filename)
		{
            StreamReader sr = File.OpenText(filename);
            string content = sr.ReadToEnd();
            sr.Close();

            return content;
		}

		static RSACryptoServiceProvider RestoreKeyMaker(string xmlKeyString)
		{
			RSACryptoServiceProvider rsa = RestoreKeyMakerProvider();
			try
			{
				// Restore the keys.
				rsa.FromXmlString(xmlKeyString);
            
				return rsa;
			}
			catch
			{
				return null;
			}
		}

		// Restore a previously saved RSA key pair from an XML file.
		static RSACryptoServiceProvider RestoreKeyMakerFromFile(string filename)
		{
            string xmlKeyString = LoadXMLFile(filename);

            return RestoreKeyMaker(xmlKeyString);
		}

        // Write the RSA key pair in XML files.
		static void CreateKeyMakerToFile(RSACryptoServiceProvider rsa, string publicKeyPath, string privateKeyPath)
		{
			StreamWriter sw;

			// Save the public key.
			sw = File.CreateText(publicKeyPath);
			sw.Write(rsa.ToXmlString(false));
			sw.Close();

			// Save the public and private keys.
			sw = File.CreateText(privateKeyPath);
			sw.Write(rsa.ToXmlString(true));
			sw.Close();
		}


		#endregion
		#region Operations

		public void	SaveKeys(string publicKeyPath, string privateKeyPath)
		{
			// Save the public and private keys to the individual XML files.
			CreateKeyMakerToFile(rsa, publicKeyPath, privateKeyPath);
		}
		public string SignToBase64(byte[] data, bool includeData)
		{
			SHA1CryptoServiceProvider sha1Provider = new SHA1CryptoServiceProvider();

			byte[] signature = rsa.SignData(data, sha1Provider);

			StringWriter sw = new StringWriter(CultureInfo.CurrentCulture);
			string base64 = System.Convert.ToBase64String(signature);
			if (includeData)
			{
				sw.Write(System.Convert.ToBase64String(data));
				sw.Write("\r\n");
			}
			sw.Write(base64);
			sw.Close();

			sha1Provider.Clear();
			return sw.ToString();
		}
		public string SignStream(System.IO.Stream str, bool includeData)
		{
			int strLen = (int)str.Length;
			byte[] strBuffer = new byte[strLen];
			str.Position = 0;
			str.Read(strBuffer, 0, strLen);

			return SignToBase64(strBuffer, includeData);
		}
		public bool VerifySignature(string signedKey, string signedHash, ref LicenseFlags error)
		{
			byte[] keyBuffer;
			byte[] hashBuffer;

			try
			{
				keyBuffer = System.Convert.FromBase64String(signedKey);
				hashBuffer = System.Convert.FromBase64String(signedHash);
			}
			catch
			{
				error = LicenseFlags.UnknownException;
				return false;
			}

			SHA1CryptoServiceProvider sha1Provider;
			try
			{
				sha1Provider = new SHA1CryptoServiceProvider();
			}
			catch
			{
				error = LicenseFlags.MissingCryptoProvider;
				return false;
			}

			bool result = false;
			if (rsa != null)
			{
				try
				{
					byte[] computedHash = sha1Provider.ComputeHash(keyBuffer);
					bool verified = rsa.VerifyHash(computedHash, null, hashBuffer);
					if (verified)
					{
						result = true;
					}
					else
					{
						error = LicenseFlags.MismatchVerificationException;
					}
				}
				catch
				{
					error = LicenseFlags.SecurityException;
				}
			}

			sha1Provider.Clear();
			return result;
		}
		#endregion


	}
}
