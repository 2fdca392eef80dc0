using System;

namespace DravoTec.WinForms.Adornments
{
	internal enum ResourceKind
	{
		Text
	}
}
