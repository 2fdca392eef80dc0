using System;

namespace DravoTec.WinForms.Internal
{
	/// <summary>
	/// Disables a recursive enumeration to DocFX help generation. This attribute can help
	/// for <c>System.ComponentModel.Editor</c>s whose default contructor create class
	/// members that also implement IEditor or alike and hit an stack overflow error in
	/// DocFX.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class NoDocCollectionAttribute : Attribute
	{
		/// <summary>
		/// CTor.
		/// </summary>
		public NoDocCollectionAttribute()
		{
		}
	}
}
