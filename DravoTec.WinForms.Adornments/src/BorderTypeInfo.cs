using System;
using System.Threading;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// An entry of ImageBorder's table of stock borders: the resource set the type is loaded from,
	/// the skin once loaded, and the mutex that serializes painting with the shared skin.
	/// </summary>
	internal struct BorderTypeInfo
	{
		internal ImageBorderType Type;
		internal Adornment Skin;
		internal Mutex Mutex;

		internal void SetSkin(Adornment skin)
		{
			this.Skin = skin;
			if (this.Mutex == null)
				this.Mutex = new Mutex();
		}
	}
}
