/*
 * Reads persisted settings from an XML document loaded from a stream, walking it through a current
 * node that EnterElement and ExitElement move. Child elements act as named values, matched
 * case-insensitively by name, while real XML attributes serve ReadValue. XmlNodeEnumerator
 * supplies the child nodes for GetChildren, and WriteObject does nothing.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms {
	sealed class XmlNodeEnumerator :
		System.Collections.IEnumerator,
		System.Collections.IEnumerable
	{
		int position;
		System.Xml.XmlNodeList nodes;

		/// <summary>
		/// Starts before the first child, so MoveNext must run before Current; GetEnumerator
		/// returns this same instance, so a second pass continues from the current position unless
		/// Reset is called.
		/// </summary>
		public XmlNodeEnumerator(System.Xml.XmlNode parent)
		{
			position = -1;
			nodes = parent.ChildNodes;
		}

		object System.Collections.IEnumerator.Current
		{
			get{return nodes[position];}
		}
		bool System.Collections.IEnumerator.MoveNext()
		{
			++position;
			return position < nodes.Count;
		}
		void System.Collections.IEnumerator.Reset()
		{
			position = -1;
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this;
		}
	}

	sealed class XmlNodePersist : PersistenceBase2, IPersistBase
	{
		System.Xml.XmlDocument document;
		System.Xml.XmlNode node;

		public XmlNodePersist(Stream stream, object obj, CultureInfo culture) :
			base(obj, culture)
		{
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			// Stops external resources such as DTDs from being fetched while loading.
			doc.XmlResolver = null;
			try
			{
				doc.Load(stream);

				node = doc.DocumentElement;
			}
			catch(System.Xml.XmlException)
			{
				// Malformed XML leaves document null, after which ReadElement returns null for
				// every name.
				doc = null;
			}
			document = doc;
		}

		protected override object ReadElement(string name)
		{
			if(document == null)
				return null;

			// Prepends the base class's current element name, so with CurrentElementName BORDER a
			// request for Width matches a child named BORDERWIDTH in any letter case.
			string fullName = CurrentElementName;
			if(fullName == null)
				fullName = name;
			else
				fullName += name;

			foreach(System.Xml.XmlNode child in node)
			{
				if(string.Compare(fullName, child.Name, true, ((IPersistBase)this).Culture) == 0)
					return child;
			}
			return null;
		}

		/// <summary>
		/// A null name reads the trimmed text of the current node itself rather than of a child.
		/// </summary>
		protected override string ReadAttribute(string name)
		{
			System.Xml.XmlNode target = node;
			if(name != null)
			{
				target = (System.Xml.XmlNode) ReadElement(name);
				if(target == null)
					return null;
			}
			return target.InnerText.Trim();
		}

		protected override object EnterElement(object element)
		{
			System.Xml.XmlNode old = node;
			node = (System.Xml.XmlNode) element;
			return old;
		}

		protected override void ExitElement(object element)
		{
			node = (System.Xml.XmlNode) element;
		}

		protected override string GetElementName(object element)
		{
			return ((System.Xml.XmlNode) element).Name;
		}

		protected override string ReadValue(string name)
		{
			System.Xml.XmlAttribute attribute = node.Attributes[name];
			if(attribute != null)
				return attribute.Value;
			return null;
		}

		protected override System.Collections.IEnumerable GetChildren()
		{
			return new XmlNodeEnumerator(node);
		}

		protected override void WriteObject(object obj)
		{
		}
	}
}
