/*
 * Searches the files in a configured folder that match a file mask, loading each as an assembly,
 * and returns the first exported type that implements a named interface and carries an attribute
 * of a given type whose text equals a given name. Folder and mask come from the constructor and
 * can be replaced through LoadSettings before searching.
 */
using System;

using System.IO;
namespace SysaVo.WebForms.Internal
{
	internal sealed class ComponentLocator
	{
		private string _folder;

		private string _fileMask;

		public ComponentLocator(string folder, string fileMask)
		{
			this._folder = folder;
			this._fileMask = fileMask;
		}

		public void LoadSettings(IPersistReader reader)
		{
			// The fields are passed by reference so the reader can replace the values given to the
			// constructor.
			reader.Read("Folder", ref this._folder);
			reader.Read("FileMask", ref this._fileMask);
		}

		public Type FindImplementingType(string interfaceName, string name, Type attributeType)
		{
			if (this._folder != null && Directory.Exists(this._folder))
			{
				string[] files = Directory.GetFiles(this._folder, this._fileMask);
				for (int i = 0; i < files.Length; i++)
				{
					string text = files[i];
					try
					{
						System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFrom(text);
						Type[] types = assembly.GetExportedTypes();
						foreach (Type type in types)
						{
							// The interface is matched by name string, not by Type identity.
							Type iface = type.GetInterface(interfaceName);
							if (iface != null)
							{
								Attribute[] attributes = Attribute.GetCustomAttributes(type);
								foreach (Attribute att in attributes)
								{
									// Only an exact type match counts; an attribute derived from
									// attributeType is not checked.
									if (att.GetType() == attributeType)
									{
										if (string.Compare(att.ToString(), name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
										{
											Type foundType = type;
											return foundType;
										}
										// Only the first attribute of the requested type is
										// compared, so if its text differs from name the whole
										// type is rejected.
										break;
									}
								}
							}
						}
					}
					catch (IOException)
					{
					}
					catch (UnauthorizedAccessException)
					{
					}
					catch (System.Security.SecurityException)
					{
					}
					catch (BadImageFormatException)
					{
					}
				}
			}
			// Reached when the folder is null or missing or nothing matches; files that fail to
			// load are skipped by the catch blocks above.
			return null;
		}
	}
}
