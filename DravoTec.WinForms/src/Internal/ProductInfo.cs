/*
 * Supplies the product's name and version and finds its install folder. The folder is read from
 * the PathName value under a registry key in HKEY_LOCAL_MACHINE. When that key cannot be opened, a
 * default persister is used instead, and paths are then built from an empty base.
 */
using System;
using System.Globalization;
using System.IO;
using DravoTec.WinForms;
using Microsoft.Win32;

namespace DravoTec.WinForms.Internal;

public sealed class ProductInfo
{
	public const string Version = "7.0";

	public const string VirtualFolder = "dravotec70";

	public const string Name = "DravoTec for .NET";

	internal static string basePath;

	public static string RegistryPath => string.Format(CultureInfo.InvariantCulture, "Software\\SysaVo, Inc.\\{0}\\{1}", Name, Version);

	private ProductInfo()
	{
	}

	public static string GetSubdirectory(string folder)
	{
		string text = null;
		// The persister is disposed straight after the single read.
		IPersistBase persistBase = ReadMachineConfiguration(null);
		persistBase.Serialize("PathName", ref text);
		((IDisposable)persistBase).Dispose();
		if (text == null)
		{
			text = string.Empty;
		}
		if (folder != null)
		{
			text = Path.Combine(text, folder);
		}
		return text;
	}

	public static IPersistBase ReadMachineConfiguration(string value)
	{
		string text = RegistryPath;
		if (value != null)
		{
			// A subkey given without a leading backslash gets one, so "Wizard" and "\Wizard" open
			// the same key.
			if (value[0] != '\\')
			{
				text += "\\";
			}
			text += value;
		}
		IPersistBase persistBase = new RegistryPersist(Registry.LocalMachine, text);
		if (!persistBase.Start(null, null, PersFlags.Read))
		{
			// Used when the machine key cannot be opened for reading, so callers always get a
			// persister back.
			persistBase = new DefaultPersister(PersFlags.SubKey);
		}
		return persistBase;
	}

	internal static string GetInstallPath(string fileName)
	{
		// A basePath set in code takes precedence over the registry, and the registry is then not
		// read.
		string text = basePath ?? GetSubdirectory("bin");
		return Path.Combine(text, fileName);
	}

	internal static string GetInstallPath(string fileName, bool asUrl)
	{
		string text = GetInstallPath(fileName);
		if (asUrl)
		{
			return "file:///" + text.Replace("\\", "/");
		}
		return text;
	}
}

/// <summary>
/// The product information the designer's About box and wizard loader read: found by name
/// (&lt;component namespace&gt;.Internal.ProductInfoExternal) and through its static
/// GetProductInfo. The base library's ProductInfoBase under the name and version above.
/// </summary>
public sealed class ProductInfoExternal : SysaVo.WebForms.Internal.ProductInfoBase<ProductInfoExternal>
{
	public ProductInfoExternal()
	{
		Name = ProductInfo.Name;
		Version = ProductInfo.Version;
	}

	public static ProductInfoExternal GetProductInfo()
	{
		return Instance;
	}
}
