/*
 * Reads one column's value from the XML data provider's current node and converts it to the
 * column's type. GetValue reads either the node's child elements, matched by name, or its
 * attributes. The choice follows whether the node has children, unless the provider's user setting
 * overrides it. The text is then parsed using the provider's culture and date format.
 */
using System;
using System.Collections;
using System.Xml.XPath;
using System.Collections.Generic;
using System.ComponentModel;
using DravoTec.WinForms.Internal;


namespace DravoTec.WinForms.DataProviders {
	internal class XmlValueDescriptor : TypedDescriptor {
		string name;
		string display;
		TypeCode typeCode;
		/// <summary>
		/// The type code is computed once here; types with no case in GetValue's switch, such as
		/// Decimal or Int64, come back as the raw string.
		/// </summary>
		public XmlValueDescriptor( string name, Type dataType, string display )
			: base( name, dataType ) {
			this.name = name;
			this.display = display;
			this.typeCode = Type.GetTypeCode( dataType );
		}

		public override string DisplayName {
			get {
				if( !String.IsNullOrEmpty( display ) )
					return display;
				return name;
			}
		}


		public override object GetValue( object source ) {
			XmlDataProvider parent = (XmlDataProvider)source;
			string svalue = null;
			XPathNavigator current = parent.CurrentNode;
			bool hasChildren = current.HasChildren;
			// An explicit user setting replaces the node's own HasChildren check, so a leaf node
			// read as elements finds no match and yields null.
			if( parent.RowsAsElementsSetByUser ) {
				hasChildren = parent.RowsAsElements;
			}
			if( hasChildren ) {
				XPathNodeIterator iter = current.SelectChildren( XPathNodeType.Element );
				IEnumerator enum1 = iter.GetEnumerator();
				try {
					// The first child with a matching name wins; later duplicates are ignored.
					while( enum1.MoveNext() ) {
						XPathNavigator navigator = (XPathNavigator)enum1.Current;
						if( navigator.Name == name ) {
							svalue = navigator.Value;
							break;
						}
					}
				} finally {
					IDisposable disposable = enum1 as IDisposable;
					if( disposable != null ) {
						disposable.Dispose();
					}
				}
				if( svalue == null ) {
					return null;
				}
			} else {
				// The attribute is looked up in no namespace first, then in the node's own
				// namespace. A missing attribute reads as empty, so missing and empty both give null.
				svalue = current.GetAttribute( name, String.Empty );
				if( string.IsNullOrEmpty( svalue ) ) {
					svalue = current.GetAttribute( name, current.NamespaceURI );
				}
				if( string.IsNullOrEmpty( svalue ) ) {
					return null;
				}
			}
			// Only the element path can reach here with empty text, so an empty element in a
			// non-string column gives null instead of a parse error.
			if( ( this.typeCode != TypeCode.String ) && svalue.Length == 0 ) {
				return null;
			}
			switch( this.typeCode ) {
			case TypeCode.Boolean:
				// bool.Parse accepts only "True" or "False", ignoring case, so "1" throws a
				// FormatException.
				return bool.Parse( svalue );

			case TypeCode.Byte:
				return byte.Parse( svalue, parent.Culture );

			case TypeCode.Int16:
				return short.Parse( svalue, parent.Culture );

			case TypeCode.Int32:
				return int.Parse( svalue, parent.Culture );

			case TypeCode.Single:
				return float.Parse( svalue, parent.Culture );

			case TypeCode.Double:
				return double.Parse( svalue, parent.Culture );

			case TypeCode.DateTime:
				// The text must match DateFormat exactly, or the call throws; nothing here catches
				// it.
				return DateTime.ParseExact( svalue, parent.DateFormat, parent.Culture );

			case TypeCode.String:
				return svalue;

			default:
				break;
			}
			return svalue;
		}
	}

}
