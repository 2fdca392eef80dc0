namespace SysaVo.WebForms.Internal
{
	#region Using Directives

	using System;
	using System.Drawing;

	using SysImage = System.Drawing.Image;

	#endregion

	/// <summary>
	/// Contains the base functionality of the binary serializer.
	/// </summary>
	public class PersistBinaryBase : SerializerBase
	{
		#region Constants

		/// <summary>
		/// Empty key value.
		/// </summary>
		protected const long NullKey = 0L;

		/// <summary>
		/// Null object.
		/// </summary>
		protected const byte TagNull = 0;

		/// <summary>
		/// Value marker.
		/// </summary>
		protected const byte TagValue = 1;

		/// <summary>
		/// Object marker.
		/// </summary>
		protected const byte TagObject = 2;

		/// <summary>
		/// End marker.
		/// </summary>
		protected const byte TagEnd = 3;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Creates an instance of the PersistBinaryBase class.
		/// </summary>
		public PersistBinaryBase()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Opens the element.
		/// </summary>
		public virtual bool OpenElement(string name)
		{
			{
				// By default every element is reported as present and closing does nothing.
				// Derived readers and writers override these when the format needs element
				// boundaries.
				return true;
			}
		}

		/// <summary>
		/// Closes opened element.
		/// </summary>
		public virtual void CloseElement()
		{
			{
			}
		}

		#endregion
	}
}
