using System;
using System.Collections;
using System.Xml.XPath;
using System.Collections.Generic;
using System.ComponentModel;
using DravoTec.WinForms.Internal;


namespace DravoTec.WinForms.DataProviders {
	/// <summary>
	/// Describes an XML column in XML source.
	/// </summary>
	public class XmlColumn {
		/// <summary>
		/// Creates a new instance of the XmlColumn class using the specified column name and data type.
		/// </summary>
		/// <param name="name">A string representing the name to be assigned to the XmlColumn.</param>
		/// <param name="type">A Type that represents the type of data to be stored in the XmlColumn.</param>
		public XmlColumn( string name, Type type ) {
			// Neither argument is checked, so a null name or type is stored unchanged.
			this.m_Name = name;
			this.m_Type = type;
		}
		/// <summary>
		/// Creates a new instance of the XmlColumn class using the specified column name, data type and
		/// descriptive text.
		/// </summary>
		/// <param name="name">A string representing the name to be assigned to the XmlColumn.</param>
		/// <param name="type">A Type that represents the type of data to be stored in the XmlColumn.</param>
		/// <param name="description">A string that specifies a short description of the XmlColumn.</param>
		public XmlColumn( string name, Type type, string description ) {
			// Unlike the two-argument constructor, this one also sets Description, which otherwise
			// stays null.
			this.m_Name = name;
			this.m_Type = type;
			this.m_Description = description;
		}

		string m_Name;
		/// <summary>
		/// Gets or sets the name of the column.
		/// </summary>
		public string Name {
			get { return m_Name; }
			set { m_Name = value; }
		}

		string m_Description;
		/// <summary>
		/// Gets or sets the description associated with the column.
		/// </summary>
		public string Description {
			get { return m_Description; }
			set { m_Description = value; }
		}

		Type m_Type;
		/// <summary>
		/// Gets or sets the data type stored in this column.
		/// </summary>
		public Type Type {
			get { return m_Type; }
			set { m_Type = value; }
		}
	}

	/// <summary>
	/// Represents a collection of XmlColumn objects . 
	/// </summary>
	/// <remarks>
	/// This collection is created automatically when an XmlDataProvider is created. It contains the XmlColumn
	/// objects that comprise the XML source of an XmlDataProvider.
	/// </remarks>
	public sealed class XmlColumnCollection : ICollection {
		/// <summary>
		/// The untyped ArrayList lets Add and Insert take nulls and duplicate names; items are only
		/// cast back to XmlColumn when read.
		/// </summary>
		System.Collections.ArrayList list;

		/// <summary>
		/// Internal, so only this assembly can create a collection.
		/// </summary>
		internal XmlColumnCollection() {
			list = new System.Collections.ArrayList();
		}

		/// <summary>
		/// Returns an XmlColumn from the XmlColumnCollection that corresponds to the specified index.
		/// </summary>
		public XmlColumn this[int n] {
			get {
				// An index outside 0 to Count-1 throws ArgumentOutOfRangeException.
				return (XmlColumn)list[n];
			}
		}
		/// <summary>
		/// Inserts an XmlColumn object into the XmlColumnCollection at the specified index.
		/// </summary>
		/// <param name="index">A zero-based index value that represents the position in the XmlColumnCollection at which the XmlColumn is inserted.</param>
		/// <param name="xmlColumn">An XmlColumn object to be inserted into the XmlColumnCollection.</param>
		public void Insert( int index, XmlColumn xmlColumn ) {
			// An index equal to Count appends; anything larger throws.
			list.Insert( index, xmlColumn );
		}
		/// <summary>
		/// Adds an XmlColumn object to the end of the XmlColumnCollection.
		/// </summary>
		public void Add( XmlColumn xmlColumn ) {
			list.Add( xmlColumn );
		}

		#region ICollection Members
		/// <summary>
		/// Gets a value indicating whether the XmlColumnCollection is synchronized (thread-safe).
		/// </summary>
		public bool IsSynchronized { get { return list.IsSynchronized; } }
		/// <summary>
		/// Gets the number of XmlColumn objects in the XmlColumnCollection.
		/// </summary>
		public int Count { get { return list.Count; } }
		/// <summary>
		/// Copies the entire XmlColumnCollection to a compatible one-dimensional System.Array, starting at the
		/// specified index of the target array.
		/// </summary>
		public void CopyTo( Array array, int index ) {
			// The target array needs Count free slots starting at index.
			list.CopyTo( array, index );
		}
		/// <summary>
		/// Gets an object that can be used to synchronize access to the XmlColumnCollection.
		/// </summary>
		public object SyncRoot { get { return list.SyncRoot; } }
		#endregion

		#region IEnumerable Members
		/// <summary>
		/// Returns an enumerator for the XmlColumnCollection.
		/// </summary>
		/// <returns>An IEnumerator for the XmlColumnCollection.</returns>
		public IEnumerator GetEnumerator() {
			return list.GetEnumerator();
		}
		#endregion
	}
}
