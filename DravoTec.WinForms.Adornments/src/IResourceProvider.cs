using System;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// Reads the resources of a skin: text entries, read one value a line after OpenKey, and
	/// images.
	/// </summary>
	internal interface IResourceProvider : IDisposable
	{
		/// <summary>Name of the text entry of the given kind; null if there is none.</summary>
		string LoadText(string folder, string name, string extension, ResourceKind kind);

		/// <summary>Starts reading the text entry; false if there is none.</summary>
		bool OpenKey(string name);

		void CloseKey();

		string ReadString();

		int ReadInt32();

		/// <summary>Reads the number of an element.</summary>
		int InstanceCreate();

		/// <summary>The image (or other object) entry of that name; null if there is none.</summary>
		object GetObject(string name);
	}
}
