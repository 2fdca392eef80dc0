using System;
using System.Collections.Generic;
using System.Xml;

namespace SysaVo.WebForms.Internal.Vector
{
    /// <summary>
    /// Builds vector objects from markup. An element becomes an object of the class of that name
    /// (or of its markup alias, e.g. Ellipse, Grid, LinearGradientBrush); its attributes go to
    /// ParseValue, attached ones ("Grid.Row") to the parent's HandleChildValue, and its child
    /// elements to AddChild. A "Type.Property" element sets that property to each of its
    /// children; "Resources" fills a ResourceDictionary. Attribute values may be
    /// {StaticResource key}, {Binding name[, Converter={StaticResource key}][, ConverterParameter=value]}
    /// or {x:Null}.
    /// </summary>
    internal static class XamlParser
    {
        private static readonly Dictionary<string, Type> aliases = new Dictionary<string, Type>
        {
            { "Rectangle", typeof(RoundedRectShape) },
            { "Ellipse", typeof(EllipseShape) },
            { "Line", typeof(LineShape) },
            { "Polyline", typeof(PolyLineShape) },
            { "Path", typeof(PathShape2) },
            { "Grid", typeof(GridPanel) },
            { "StackPanel", typeof(PanelShape) },
            { "DockPanel", typeof(DockLayout) },
            { "Viewbox", typeof(ViewportShape) },
            { "Border", typeof(RoundedRectangleShape) },
            { "LinearGradientBrush", typeof(LinearGradient) },
            { "RadialGradientBrush", typeof(RadialGradient) },
            { "GradientStop", typeof(ColorStop) },
            { "DrawingBrush", typeof(ViewboxBrush) },
            { "TranslateTransform", typeof(TranslateTransform2) },
            { "ScaleTransform", typeof(ScaleTransform2) },
            { "ColumnDefinition", typeof(WidthElement) },
            { "RowDefinition", typeof(HeightElement) },
        };

        /// <summary>
        /// Reads the element the reader is on. root, when given, stands for that element instead
        /// of a new object; container receives bindings and answers StaticResource lookups.
        /// Returns the object built (or root).
        /// </summary>
        public static object Parse(XmlReader reader, IXamlObject root, IDrawableContainer container, object owner,
            ResourceDictionary.ResourceKeyParser keyParser, IXamlObject parent)
        {
            reader.MoveToContent();
            IXamlObject target = root != null ? root : CreateObject(reader.LocalName, keyParser);
            ParseElement(reader, target, container, keyParser, parent);
            return target;
        }

        private static IXamlObject CreateObject(string name, ResourceDictionary.ResourceKeyParser keyParser)
        {
            if (name == "ResourceDictionary")
                return keyParser != null ? new ResourceDictionary(keyParser) : new ResourceDictionary();
            Type type;
            if (!aliases.TryGetValue(name, out type))
            {
                string ns = typeof(XamlParser).Namespace + ".";
                type = typeof(XamlParser).Assembly.GetType(ns + name) ?? typeof(XamlParser).Assembly.GetType(ns + name + "Shape");
            }
            if (type == null || !typeof(IXamlObject).IsAssignableFrom(type) || type.IsAbstract)
                throw new XmlException(string.Format("Unknown element '{0}'.", name));
            // A polyline has no parameterless constructor; true keeps it open.
            if (type == typeof(PolyLineShape))
                return new PolyLineShape(true);
            return (IXamlObject)Activator.CreateInstance(type, true);
        }

        private static void ParseElement(XmlReader reader, IXamlObject target, IDrawableContainer container,
            ResourceDictionary.ResourceKeyParser keyParser, IXamlObject parent)
        {
            string elementName = reader.LocalName;
            bool empty = reader.IsEmptyElement;
            if (parent != null)
                target.Parent = parent;

            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    string name = reader.Name;
                    if (name == "xmlns" || name.StartsWith("xmlns:", StringComparison.Ordinal))
                        continue;
                    ApplyAttribute(target, parent, container, name, reader.Value);
                }
                while (reader.MoveToNextAttribute());
                reader.MoveToElement();
            }
            if (empty)
                return;

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                    return;
                if (reader.NodeType != XmlNodeType.Element)
                    continue;

                string childName = reader.LocalName;
                int dot = childName.IndexOf('.');
                if (dot > 0)
                {
                    ParsePropertyElement(reader, target, childName.Substring(dot + 1), container, keyParser);
                    continue;
                }
                object child = Parse(reader, null, container, null, keyParser, target);
                if (!AddChild(target, child))
                    throw new XmlException(string.Format("'{0}' does not take a '{1}' child.", elementName, childName));
            }
        }

        private static void ParsePropertyElement(XmlReader reader, IXamlObject target, string property,
            IDrawableContainer container, ResourceDictionary.ResourceKeyParser keyParser)
        {
            if (property == "Resources")
            {
                ResourceDictionary dictionary = keyParser != null ? new ResourceDictionary(keyParser) : new ResourceDictionary();
                ParseElement(reader, dictionary, container, keyParser, target);
                SetValue(target, property, dictionary);
                return;
            }
            if (reader.IsEmptyElement)
                return;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement)
                    return;
                if (reader.NodeType == XmlNodeType.Text)
                {
                    ApplyAttribute(target, null, container, property, reader.Value);
                    continue;
                }
                if (reader.NodeType != XmlNodeType.Element)
                    continue;
                object value = Parse(reader, null, container, null, keyParser, target);
                if (!SetValue(target, property, value) && !AddChild(target, value))
                    throw new XmlException(string.Format("Property '{0}' does not take a '{1}'.", property, value.GetType().Name));
            }
        }

        private static void ApplyAttribute(IXamlObject target, IXamlObject parent, IDrawableContainer container, string name, string value)
        {
            string trimmed = value.Trim();
            if (trimmed.StartsWith("{", StringComparison.Ordinal) && !trimmed.StartsWith("{}", StringComparison.Ordinal))
            {
                ApplyExtension(target, parent, container, name, trimmed.Substring(1, trimmed.Length - 2).Trim());
                return;
            }
            if (trimmed.StartsWith("{}", StringComparison.Ordinal))
                value = trimmed.Substring(2);

            // x:Key and attached properties belong to the parent.
            if (name == "x:Key" || name.IndexOf('.') > 0)
            {
                if (parent != null && HandleChildValue(parent, target, name, value))
                    return;
                if (name == "x:Key")
                    return;
            }
            if (ParseValue(target, name, value))
                return;
            if (parent != null)
                HandleChildValue(parent, target, name, value);
        }

        private static void ApplyExtension(IXamlObject target, IXamlObject parent, IDrawableContainer container, string name, string extension)
        {
            if (extension == "x:Null")
            {
                SetValue(target, name, null);
                return;
            }
            int space = extension.IndexOf(' ');
            string kind = space < 0 ? extension : extension.Substring(0, space);
            string argument = space < 0 ? string.Empty : extension.Substring(space + 1).Trim();
            switch (kind)
            {
                case "StaticResource":
                    object resource = container != null && container.Resources != null ? container.Resources[argument] : null;
                    if (resource == null)
                        throw new XmlException(string.Format("Resource '{0}' not found.", argument));
                    if (!SetValue(target, name, resource) && (parent == null || !HandleChildValue(parent, target, name, resource)))
                        throw new XmlException(string.Format("Property '{0}' does not take the resource '{1}'.", name, argument));
                    return;
                case "Binding":
                    ApplyBinding(target, container, name, argument);
                    return;
                default:
                    throw new XmlException(string.Format("Unknown markup extension '{0}'.", kind));
            }
        }

        private static void ApplyBinding(IXamlObject target, IDrawableContainer container, string name, string argument)
        {
            string path = null;
            IValueConverter converter = null;
            object parameter = null;
            foreach (string part in SplitArguments(argument))
            {
                int eq = part.IndexOf('=');
                if (eq < 0)
                {
                    path = part;
                    continue;
                }
                string key = part.Substring(0, eq).Trim();
                string val = part.Substring(eq + 1).Trim();
                switch (key)
                {
                    case "Path":
                        path = val;
                        break;
                    case "Converter":
                        if (val.StartsWith("{StaticResource", StringComparison.Ordinal) && container != null && container.Resources != null)
                            converter = container.Resources[val.Substring(15, val.Length - 16).Trim()] as IValueConverter;
                        break;
                    case "ConverterParameter":
                        parameter = val;
                        break;
                }
            }
            if (string.IsNullOrEmpty(path) || container == null)
                throw new XmlException(string.Format("Binding of '{0}' has no source name.", name));
            container.Bindings.Add(path).AddEntry(target, name, converter, parameter);
            Shape shape = target as Shape;
            if (shape != null)
                shape.HasBindings = true;
        }

        /// <summary>
        /// Splits on commas that are not inside braces.
        /// </summary>
        private static IEnumerable<string> SplitArguments(string s)
        {
            int depth = 0, start = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '{') depth++;
                else if (s[i] == '}') depth--;
                else if (s[i] == ',' && depth == 0)
                {
                    yield return s.Substring(start, i - start).Trim();
                    start = i + 1;
                }
            }
            if (start < s.Length)
                yield return s.Substring(start).Trim();
        }

        // XamlObject members are called through the class so that overrides are used even where a
        // subclass re-implements the interface by forwarding to the base.
        private static bool ParseValue(IXamlObject o, string name, string value)
        {
            XamlObject x = o as XamlObject;
            return x != null ? x.ParseValue(name, value) : o.ParseValue(name, value);
        }

        private static bool SetValue(IXamlObject o, string name, object value)
        {
            XamlObject x = o as XamlObject;
            return x != null ? x.SetValue(name, value) : o.SetValue(name, value);
        }

        private static bool AddChild(IXamlObject o, object child)
        {
            XamlObject x = o as XamlObject;
            return x != null ? x.AddChild(child) : o.AddChild(child);
        }

        private static bool HandleChildValue(IXamlObject o, object child, string name, object value)
        {
            XamlObject x = o as XamlObject;
            return x != null ? x.HandleChildValue(child, name, value) : o.HandleChildValue(child, name, value);
        }
    }
}
