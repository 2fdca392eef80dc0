/*
 * Holds XAML resources keyed by object, mapping string keys through a replaceable parser that
 * defaults to returning the string unchanged. During parsing, an x:Key value seen through
 * HandleChildValue becomes the pending key, and the next AddChild stores the child under it. That
 * means a key must arrive before its child. Its own indexers return null for missing keys instead
 * of throwing.
 */
using System.Collections.Generic;
using System.Drawing;
namespace SysaVo.WebForms.Internal.Vector
{
    public class ResourceDictionary : Dictionary<object, object>, IXamlObject
    {
        public delegate object ResourceKeyParser(string value);

        private object currentKey;

        private object parent;

        private ResourceKeyParser keyParser;

        private ResourceKeyParser defaultKeyParser;

        /// <summary>
        /// Shared by every instance and created on the first construction.
        /// </summary>
        private static ResourceKeyParser sharedKeyParser;

        public ResourceDictionary()
        {
            ResourceDictionary resourceDictionary = this;
            if (sharedKeyParser == null)
            {
                sharedKeyParser = new ResourceKeyParser(ParseKey);
            }
            resourceDictionary.defaultKeyParser = sharedKeyParser;
            keyParser = defaultKeyParser;
        }

        public ResourceDictionary(ResourceKeyParser parser)
            : this()
        {
            // Replaces the lookup parser; a null parser makes string lookups and x:Key handling
            // throw NullReferenceException.
            keyParser = parser;
        }

        private static object ParseKey(string value)
        {
            return value;
        }

        public ResourceKeyParser KeyParser
        {
            get
            {
                return keyParser;
            }
            set
            {
                keyParser = value;
            }
        }

        /// <summary>
        /// Hides the base indexer as get-only, returning null for a missing key instead of throwing
        /// KeyNotFoundException.
        /// </summary>
        public new object this[object key]
        {
            get
            {
                object value;
                if (TryGetValue(key, out value))
                {
                    return value;
                }
                return null;
            }
        }

        public object this[string key]
        {
            get
            {
                object value;
                // The string is mapped through keyParser first, so with the default parser
                // "Brush1" looks up the string key "Brush1".
                if (TryGetValue(keyParser(key), out value))
                {
                    return value;
                }
                return null;
            }
        }

        bool IXamlObject.ParseValue(string name, string value)
        {
            return false;
        }

        bool IXamlObject.SetValue(string name, object value)
        {
            return false;
        }

        bool IXamlObject.AddChild(object child)
        {
            // The pending key is not reset, so a second child without its own x:Key hits the same
            // key and Add throws ArgumentException; with no key yet, Add throws
            // ArgumentNullException.
            Add(currentKey, child);
            return true;
        }

        bool IXamlObject.HandleChildValue(object child, string name, object value)
        {
            if (name == "x:Key")
            {
                currentKey = keyParser(value.ToString());
                return true;
            }
            return false;
        }

        int IXamlObject.GetPropertyType(string name)
        {
            return 0;
        }

        object IXamlObject.Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }

        RectangleF IXamlObject.BoundsArrange
        {
            get
            {
                return RectangleF.Empty;
            }
        }
    }
}
