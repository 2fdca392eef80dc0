/*
 * Reads persisted values from an XML stream by loading it once into an XmlDocument and moving a
 * single cursor node through it. ExpandNode moves the cursor to a given node and returns the
 * previous one, and CollapseNode sets the cursor to whatever node it is given, so passing back
 * ExpandNode's result returns to the parent. Name lookups search only the cursor's direct
 * children. If the stream fails to parse, the document stays null, so Start returns false and
 * FindNode returns null.
 */
using System;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Collections;

namespace SysaVo.WebForms.Internal
{
	// NOTE: Assumes no namespaces are being used
	/// <exclude />
	internal sealed class XmlDocumentTextReader : PersistTextRead
	{
		private Stream input;
		private XmlDocument doc;
		private XmlNode current;

		public XmlDocumentTextReader(Stream input, CultureInfo culture)
		{
			this.input = input;
			XmlDocument doc = new XmlDocument();
			try
			{
				doc.Load(input);
				current = doc.DocumentElement;
			}
			catch (XmlException)
			{
				// A parse failure is not rethrown; the null document is the signal that Start and
				// FindNode check.
				doc = null;
			}
			this.doc = doc;
			Culture = culture;
		}

		public override bool Start(object document, string description)
		{
			if (doc != null)
			{
				if (base.Start(document, description))
				{
					// Resets the cursor to the root so every successful start begins at the top.
					current = doc.DocumentElement;
					return true;
				}
			}
			return false;
		}

		protected override object FindNode(string name)
		{
			if (doc == null)
				return null;

			foreach (XmlNode match in current)
			{
				// Case-insensitive under Culture, and the first matching child wins, so "Width"
				// matches a width element.
				if (String.Compare(name, match.Name, true, Culture) == 0)
					return match;
			}
			return null;
		}

		protected override string GetElementValue(string name)
		{
			XmlNode node = current;
			// A null name reads the cursor's own text instead of a child's.
			if (name != null)
				node = (XmlNode)FindNode(name);
			if (node == null)
				return null;

			// InnerText joins the text of all descendants before trimming.
			return node.InnerText.Trim();
		}

		protected override object ExpandNode(object node)
		{
			object old = current;
			current = (XmlNode)node;
			return old;
		}

		protected override void CollapseNode(object node)
		{
			current = (XmlNode)node;
		}

		protected override string GetNodeName(object node)
		{
			return ((XmlNode)node).Name;
		}

		protected override string GetAttributeValue(string name)
		{
			// Unlike FindNode, this lookup is case-sensitive.
			XmlAttribute attribute = current.Attributes[name];
			if (attribute != null)
				return attribute.Value;

			return null;
		}

		protected override IEnumerable Childs
		{
			get { return new ChildNodeEnumerator(current); }
		}

		protected override void CloseValue(object node)
		{
			// do nothing
		}

		public override void Close()
		{
			base.Close();
			// Closes the stream handed to the constructor.
			input.Close();
			input.Dispose();
		}

		/// <summary>
		/// GetEnumerator returns the same instance, and the index starts at -1 so the first
		/// MoveNext lands on child 0.
		/// </summary>
		internal sealed class ChildNodeEnumerator : IEnumerator, IEnumerable
		{
			private int index;
			private XmlNodeList wrapped;

			public ChildNodeEnumerator(XmlNode parent)
			{
				index = -1;
				wrapped = parent.ChildNodes;
			}

			object IEnumerator.Current
			{
				get
				{
					return wrapped[index];
				}
			}

			bool IEnumerator.MoveNext()
			{
				index++;
				return index < wrapped.Count;
			}

			void IEnumerator.Reset()
			{
				index = -1;
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this;
			}
		}
	}
}
