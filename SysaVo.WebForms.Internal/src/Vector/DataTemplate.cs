/*
 * Holds a drawing template parsed from a XAML string, keeping its top-level shapes and an optional
 * resource dictionary. Setting Template clears whatever an earlier parse left, then runs
 * XamlParser over the text with this instance as target; SetValue and AddChild are the overrides
 * that accept a "Resources" value and Shape children. Paint and GetBorderShape walk the shapes
 * against a caller's rectangle. ReleaseResources disposes shapes and recurses into templates
 * stored as resources, but a non-disposing release is skipped entirely while CacheResources is
 * set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Drawing.Drawing2D;
namespace SysaVo.WebForms.Internal.Vector
{
    public class DataTemplate : XamlObject, IDrawableContainer, IDisposable
    {
        private List<Shape> shapes;

        private BindingCollection bindings;

        private string template;

        private ResourceDictionary resources;

        private bool cacheResources;

        private ResourceDictionary.ResourceKeyParser keyParser;

        public DataTemplate()
        {
            shapes = new List<Shape>();
            cacheResources = false;
        }

        public DataTemplate(string template, ResourceDictionary.ResourceKeyParser keyParser)
            : this()
        {
            // A null parser leaves the field null, so the resource parse falls back to whatever
            // XamlParser does with a null key parser.
            if (keyParser != null)
            {
                this.keyParser = keyParser;
            }
            // Assigned last so the parse sees the key parser already in place.
            Template = template;
        }

        public override bool SetValue(string name, object value)
        {
            switch (name)
            {
                case "Resources":
                    // The cast throws if the value is not a ResourceDictionary; any other property
                    // name is reported as not handled.
                    resources = (ResourceDictionary)value;
                    return true;
            }
            return false;
        }

        public override bool AddChild(object child)
        {
            // Children must be Shape instances or the cast throws InvalidCastException.
            shapes.Add((Shape)child);
            return true;
        }

        public string Template
        {
            get
            {
                return template;
            }
            set
            {
                template = value;
                // Parsing happens inside the setter, so each assignment rebuilds the shapes and
                // resources synchronously.
                StringReader reader = new StringReader(template);
                ProcessReader(reader);
            }
        }

        internal bool CacheResources
        {
            get
            {
                return cacheResources;
            }
            set
            {
                cacheResources = value;
            }
        }

        public ResourceDictionary Resources
        {
            get
            {
                return resources;
            }
        }

        internal List<Shape> Shapes
        {
            get
            {
                return shapes;
            }
        }

        public BindingCollection Bindings
        {
            get
            {
                if (bindings == null)
                {
                    // Created lazily on first access, so the field stays null until something asks
                    // for bindings.
                    bindings = new BindingCollection();
                }
                return bindings;
            }
        }

        public object GetDefaultValue(object key)
        {
            if (resources != null)
            {
                if (resources.ContainsKey(key))
                {
                    // Goes through ResourceDictionary's object indexer, which yields null rather
                    // than throwing when the key is absent.
                    return resources[key];
                }
            }
            return null;
        }

        public IEnumerator GetDefaultValueKeys()
        {
            if (resources == null)
            {
                // Callers get null, not an empty enumerator, when no resources were parsed.
                return null;
            }
            return resources.Keys.GetEnumerator();
        }

        public void Paint(IGraphicsEx gx, RectangleF rect, float opacity, DataTemplatePaintFlags flags)
        {
            if (shapes == null)
            {
                return;
            }
            ShapePaintInfo info = new ShapePaintInfo();
            info.PaintFlags = flags;
            foreach (Shape shape in shapes)
            {
                // A resolved dimension of zero means "not specified": e.g. rect 100x50 with size
                // (20, 0) gives recttemp 20x50.
                SizeF size = shape.m_size.Resolve(rect);
                RectangleF recttemp = rect;
                if (size.Width != 0)
                {
                    recttemp.Width = size.Width;
                }
                if (size.Height != 0)
                {
                    recttemp.Height = size.Height;
                }
                // rect is passed by reference, so any change a shape makes to it carries over to
                // the shapes drawn after it.
                shape.Draw(gx, ref rect, ref recttemp, opacity, info);
            }
        }

        public object FindChild(string name)
        {
            foreach (Shape shape in shapes)
            {
                // Searches shapes in the order they were added and returns the first match,
                // including matches nested inside a shape.
                object child = shape.FindChild(name);
                if (child != null)
                {
                    return child;
                }
            }
            return null;
        }

        public GraphicsPath GetBorderShape(IGraphicsEx gx, RectangleF rect)
        {
            if (shapes == null)
            {
                return null;
            }
            GraphicsPath path = null;
            foreach (Shape shape in shapes)
            {
                // Each shape gets fresh copies of rect, so one shape's changes to them do not
                // affect the next.
                RectangleF boundsArrange = rect;
                RectangleF boundsRender = rect;
                path = shape.GetPath(gx, ref boundsArrange, ref boundsRender);
                if (path != null)
                {
                    // Only the first shape that yields a path defines the border; later shapes are
                    // not consulted.
                    return path;
                }
            }
            return null;
        }

        private void ProcessReader(TextReader reader)
        {
            // Releases shapes and resources from any previous parse so a reassigned template does
            // not accumulate old content.
            Dispose();
            XmlTextReader xmlReader = new XmlTextReader(reader);
            xmlReader.XmlResolver = new MemoryXmlResolver();
            // Skips the XML declaration, comments and whitespace so the parser starts on the root
            // element.
            xmlReader.MoveToContent();
            XamlParser.Parse(xmlReader, this, this, this, keyParser, null);
            xmlReader.Close();
        }

        private void ProcessFile(string filePath)
        {
            FileStream fs = null;
            TextReader reader = null;
            try
            {
                // FileShare.ReadWrite lets the file be read while another process still has it
                // open for writing.
                fs = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                reader = new StreamReader(fs);
                ProcessReader(reader);
            }
            finally
            {
                if (reader != null)
                {
                    // The reader is closed before the underlying stream.
                    reader.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }
        #region IDisposable 成员

        public void Dispose()
        {
            ReleaseResources(true);
        }

        internal void ReleaseResources(bool disposing)
        {
            // With caching on, only an explicit dispose (disposing true) releases anything.
            if (!disposing && cacheResources)
            {
                return;
            }
            if (shapes != null)
            {
                foreach (Shape shape in shapes)
                {
                    shape.Dispose(disposing);
                }
                if (disposing)
                {
                    // Shapes are cleared only on a full dispose; a non-disposing release leaves
                    // them in the list.
                    shapes.Clear();
                }
            }
            if (resources == null)
            {
                return;
            }
            foreach (object value in resources.Values)
            {
                DataTemplate t = value as DataTemplate;
                if (t != null)
                {
                    // Templates stored as resources are released with the same disposing flag, so
                    // nested templates follow the same caching rule.
                    t.ReleaseResources(disposing);
                }
            }
            if (disposing)
            {
                // The dictionary is emptied but kept, so Resources stays non-null after a dispose.
                resources.Clear();
            }
        }

        #endregion

        #region IDrawableContainer 成员

        ResourceDictionary IDrawableContainer.Resources
        {
            get
            {
                return resources;
            }
        }

        #endregion
    }
}
