/*
 * Reads persisted values from an XML stream by walking one forward-only XmlReader, implementing
 * the lookup hooks that PersistTextRead calls. The expand flag means the reader still sits on a
 * start element whose content has not been entered yet. FindNode, GetElementValue, ExpandNode and
 * CollapseNode each set or use that flag before moving the reader, so the calls must follow
 * document order. ChildEnumerator shares the same reader, so enumerating children also moves the
 * position the other methods see.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Globalization;
using System.Collections;

namespace SysaVo.WebForms.Internal
{
    [CLSCompliant(false)]
    public sealed class PersistXmlRead : PersistTextRead
    {
        private XmlReader reader;
        /// <summary>
        /// True when the reader is on a matched or expanded element that must be stepped past with
        /// one Read before the next lookup.
        /// </summary>
        private bool expand;

        public PersistXmlRead(Stream stream, CultureInfo culture)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;
            settings.CheckCharacters = false;
            // Closing the reader then closes the stream as well, so Close releases both.
            settings.CloseInput = true;

            this.reader = XmlReader.Create(stream, settings);
            Culture = culture;
        }

        public override bool Start(object mainObject, string signature)
        {
            if (!base.Start(mainObject, signature))
                return false;

            // MoveToContent skips the XML declaration and lands on the root element. A non-empty
            // Culture attribute there replaces the culture given to the constructor, and Read then
            // steps inside the root.
            reader.MoveToContent();
            string culture = reader.GetAttribute("Culture");
            if (!string.IsNullOrEmpty(culture))
                Culture = new CultureInfo(culture);

            reader.Read();
            return true;
        }

        /// <summary>
        /// Checks only the element at the current position, ignoring case, and never searches its
        /// siblings. A mismatch returns null and leaves the reader where it is. Example: on
        /// &lt;Width&gt;, FindNode("width") returns "width" and sets expand.
        /// </summary>
        protected override object FindNode(string name)
        {
            if (expand)
            {
                expand = false;
                if (!reader.Read())
                    return null;
            }

            if (reader.MoveToContent() != XmlNodeType.Element)
                return null;

            if (!string.Equals(name, reader.Name, StringComparison.OrdinalIgnoreCase))
                return null;

            expand = true;
            return name;
        }

        protected override string GetElementValue(string name)
        {
            // A null name reads the current element without checking its name.
            if (name != null && FindNode(name) == null)
                return null;

            reader.MoveToContent();
            // An empty element such as <A/> yields null rather than an empty string.
            if (reader.IsEmptyElement)
                return null;

            reader.Read();
            expand = false;
            XmlNodeType nodetype = reader.MoveToContent();
            // Only a text node directly inside the element counts, so nested child elements give
            // null.
            if (nodetype != XmlNodeType.Text)
                return null;

            string value = reader.Value;
            if (name != null)
            {
                // After a named match, reads past the closing tag so the next lookup starts at the
                // following sibling.
                while (reader.Read())
                {
                    if (reader.MoveToContent() == XmlNodeType.EndElement)
                    {
                        reader.Read();
                        break;
                    }
                }
            }
            return value;
        }

        protected override object ExpandNode(object node)
        {
            // An empty element has no content to enter, so expand stays false.
            expand = !reader.IsEmptyElement;
            return node;
        }

        protected override void CollapseNode(object oldValue)
        {
            if (oldValue == null)
                return;

            if (expand)
            {
                expand = false;
                if (!reader.Read())
                    return;
            }

            // Skips nodes until it reaches a start element or an end tag. expand is then set only
            // if that node's name matches oldValue.
            while (reader.MoveToContent() != XmlNodeType.EndElement && !reader.IsStartElement() && !reader.IsEmptyElement)
            {
                if (!reader.Read())
                    return;
            }

            expand = string.Equals((string)oldValue, reader.Name, StringComparison.OrdinalIgnoreCase);
        }

        protected override string GetNodeName(object node)
        {
            return (string)node;
        }

        protected override string GetAttributeValue(string name)
        {
            return reader.GetAttribute(name);
        }

        protected override IEnumerable Childs
        {
            get { return new ChildEnumerator(reader); }
        }

        /// <summary>
        /// No cleanup is needed per value.
        /// </summary>
        protected override void CloseValue(object oldValue)
        {
            return;
        }

        public override void Close()
        {
            if (reader != null)
                reader.Close();
            base.Close();
        }

        private sealed class ChildEnumerator : IEnumerable, IEnumerator
        {
            private XmlReader reader;

            public ChildEnumerator(XmlReader reader)
            {
                this.reader = reader;
            }

            object IEnumerator.Current
            {
                get { return this.reader.Name; }
            }

            bool IEnumerator.MoveNext()
            {
                // Each call reads forward. An end tag ends the children, and empty elements
                // without attributes are skipped because they hold no data.
                while (reader.Read())
                {
                    XmlNodeType node = reader.MoveToContent();
                    if (node == XmlNodeType.EndElement)
                        return false;

                    if (!reader.IsEmptyElement)
                        return true;

                    if (reader.AttributeCount > 0)
                        return true;
                }
                return false;
            }

            void IEnumerator.Reset()
            {
                // The shared reader is forward-only and cannot go back.
                throw new NotSupportedException();
            }

            public IEnumerator GetEnumerator()
            {
                return (IEnumerator)this;
            }
        }
    }
}
