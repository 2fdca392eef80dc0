namespace DravoTec.WinForms.DataProviders {
    using DravoTec.WinForms.Internal;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Xml;
    using System.Xml.XPath;
    
    
    /// <summary>
    /// A data provider for Xml data.
    /// 
    /// Define an Xml string like the following:
    /// &lt;ROOT>
    ///		&lt;COLUMNS>
    ///			&lt;COLUMN NAME="col1" TYPE="string"/>
    ///			&lt;COLUMN NAME="col2" TYPE="integer"/>
    ///			&lt;COLUMN NAME="col3" TYPE="double"/>
    ///			&lt;COLUMN NAME="col4" TYPE="date"/>
    ///			&lt;COLUMN NAME="col5" TYPE="boolean"/>
    ///		&lt;/COLUMNS>
    ///		&lt;ROW>
    ///			&lt;col1>a&lt;/col1>
    ///			&lt;col2>3&lt;/col2>
    ///			&lt;col3>5.4&lt;/col3>
    ///			&lt;col4>24/05/2003&lt;/col4>
    ///			&lt;col5>false&lt;/col5>
    ///		&lt;/ROW>
    ///	&lt;/ROOT>
    /// 
    /// Columns must have the attributes "NAME" and "TYPE" and may have a "DESCRIPTION" attribute; supported types are:
    /// string, integer, double, short, float, boolean, byte and date.
    /// Columns added to the Columns collection take precedence over the COLUMNS node.
    /// </summary>
    public class XmlDataProvider : IDataProvider
    {
        private XmlDocument document;
        private XmlNode currentNode;
        private CultureInfo culture;
        private string dateFormat;
        private bool rowsAsElements;
        private bool rowsAsElementsSet;
        private System.Xml.XPath.XPathNavigator columnsNavigator;
        private System.Collections.IEnumerator rows;
        private XmlColumnCollection columns;
        
        /// <summary>
        /// Constructs a new instance of XmlDataProvider
        /// </summary>
        public XmlDataProvider()
        {
            this.document = new XmlDocument();
            // With no resolver, the document does not fetch external entities or DTDs referenced
            // by the loaded XML.
            this.document.XmlResolver = null;
            // Fixed en-US culture by default; type names are lowercased with it and the date
            // pattern is taken from it.
            this.culture = new CultureInfo("en-US");
            this.dateFormat = null;
            this.rows = null;
            this.rowsAsElementsSet = false;
        }

        /// <summary>
        /// Gets or sets the date format, in the .NET date format, to adopt when reading
        /// date and time data.
        /// </summary>
        public string DateFormat {
            get {
                return this.dateFormat;
            }
            set {
                this.dateFormat = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the culture, could be <see cref="CultureInfo.InvariantCulture"/>,
        /// to use to refine type conversions of the data source values.
        /// </summary>
        public CultureInfo Culture {
            get {
                return this.culture;
            }
            set {
                this.culture = value;
            }
        }

        internal bool RowsAsElementsSetByUser {
            get {
                return this.rowsAsElementsSet;
            }
        }

        /// <summary>
        /// Gets or sets whether each element is a row or whether a single row is provided as
        /// the whole element.
        /// </summary>
        public bool RowsAsElements {
            get {
                return this.rowsAsElements;
            }
            set {
                this.rowsAsElements = value;
                // Records that the value came from the caller, so a default can be told apart from
                // an explicit false.
                this.rowsAsElementsSet = true;
            }
        }

        internal System.Xml.XPath.XPathNavigator CurrentNode {
            get {
                object current;
                // Rows loaded from a node list or enumerable take priority over the walk of the
                // document's ROW elements.
                if (this.rows != null) {
                    current = this.rows.Current;
                    if ((current is XPathNavigator))
                        return ((XPathNavigator)(current));
                    if ((current is XmlNode))
                        return ((XmlNode)(current)).CreateNavigator();
                    // An item that is neither a navigator nor a node yields no navigator.
                    return null;
                }
                if (this.currentNode != null)
                    return ((IXPathNavigable)(this.currentNode)).CreateNavigator();
                return null;
            }
        }
        
        /// <summary>
        /// Loads an xml string buffer into the data provider
        /// </summary>
        public void LoadXml(string xml) {
            this.document.LoadXml(xml);
        }

        /// <summary>
        /// Loads a file containing an Xml buffer into the data provider
        /// </summary>
        public void Load(string fileName) {
            this.document.Load(fileName);
        }

        /// <summary>
        /// Loads an Xml buffer coming from a stream into the data provider
        /// </summary>
        public void Load(System.IO.Stream stream) {
            this.document.Load(stream);
        }

        /// <summary>
        /// Loads a list of xml nodes to serve as rows in a table model
        /// </summary>
        public void Load(XmlNodeList nodeList) {
            // Replaces any earlier row source; the document and its ROW walk are no longer used
            // while this is set.
            this.rows = nodeList.GetEnumerator();
        }
        
        /// <summary>
        /// Loads a list of xml nodes to serve as rows in a table model. Nodes named ROW are the rows and
        /// a node named COLUMNS provides the schema; any other node is ignored. Providing a schema, either
        /// with a COLUMNS node or with the <see cref="Columns"/> collection, is required. See
        /// <see cref="XmlDataProvider"/> class notes.
        /// </summary>
        public void Load(IEnumerable enumerable) {
            List<XPathNavigator> list;
            IXPathNavigable nav;
            XPathNavigator nodeNav;

            list = new List<XPathNavigator>();
            foreach (object o in enumerable) {
                // Every item must implement IXPathNavigable, or this cast throws.
                nav = (IXPathNavigable)o;
                nodeNav = nav.CreateNavigator();
                // Names are compared without case, so Columns or row are accepted too; a later
                // COLUMNS node replaces an earlier one.
                if (nodeNav.Name.Equals("COLUMNS", StringComparison.OrdinalIgnoreCase)) {
                    // the node is the columns node, keep it as the schema
                    this.columnsNavigator = nodeNav;
                }
                else if (nodeNav.Name.Equals("ROW", StringComparison.OrdinalIgnoreCase)) {
                    // the node is a row
                    list.Add(nodeNav);
                }
            }
            
            // With no ROW node, the earlier row source stays in effect.
            if (list.Count <= 0)
                return;
            
            this.rows = (IEnumerator)list.GetEnumerator();
        }

        /// <summary>
        /// Gets the collection of columns defining the schema. When it is not empty, it is used
        /// instead of the COLUMNS node of the XML data.
        /// </summary>
        public XmlColumnCollection Columns {
            get {
                if (this.columns == null)
                    this.columns = new XmlColumnCollection();
                return this.columns;
            }
        }

        object IDataProvider.Current
        {
            get
            {
                return this;
            }
        }

        PropertyDescriptorCollection IDataProvider.GetItemProperties()
        {
            int index;
            PropertyDescriptor[] descriptors;
            XPathNodeIterator iterator;
            XmlElement element;
            XPathNavigator navigator;
            string name;
            string type;
            string description;
            index = 0;
            descriptors = null;
            // The date pattern is fixed on the first call; a later Culture change does not alter
            // it.
            if ((this.dateFormat == null))
                this.dateFormat = this.culture.DateTimeFormat.ShortDatePattern;
            // A non-empty Columns collection wins over any COLUMNS node.
            if ((this.columns != null) && (this.columns.Count > 0))
            {
                descriptors = new PropertyDescriptor[this.columns.Count];
                foreach (XmlColumn column in this.columns)
                    descriptors[index++] = new XmlValueDescriptor(column.Name, column.Type, column.Description);
            }
            else
            {
                iterator = null;
                // get the schema from the columns node
                if ((this.columnsNavigator != null)) {
                    iterator = this.columnsNavigator.SelectChildren("COLUMN", this.columnsNavigator.NamespaceURI);
                }
                else if ((this.document.DocumentElement != null)) {
                    // Only a direct child of the root named exactly COLUMNS is found; this lookup
                    // is case-sensitive.
                    element = this.document.DocumentElement["COLUMNS"];
                    if ((element != null)) {
                        navigator = element.CreateNavigator();
                        iterator = navigator.SelectChildren("COLUMN", navigator.NamespaceURI);
                    }
                }
                if ((iterator != null)) {
                    descriptors = new PropertyDescriptor[iterator.Count];
                    // spec is: <COLUMN NAME="col1" TYPE="integer" DESCRIPTION="description">
                    foreach (XPathNavigator navCurCol in iterator) {
                        name = GetColumnAttribute(navCurCol, "NAME");
                        type = GetColumnAttribute(navCurCol, "TYPE");
                        description = GetColumnAttribute(navCurCol, "DESCRIPTION");
                        // Both NAME and TYPE are required; DESCRIPTION may be empty.
                        if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(type)) {
                            descriptors[index++] = new XmlValueDescriptor(name, this.ParseColumnType(type), description);
                            continue;
                        }
                        throw new Exception(DravoTec.WinForms.DataProviders.ResourceStrings.GetString("InvalidColumnAttrs"));
                    }
                }
            }
            // With no schema at all, or an empty COLUMNS node, loading fails.
            if ((descriptors == null) || (descriptors.Length == 0))
                throw new Exception(DravoTec.WinForms.DataProviders.ResourceStrings.GetString("InvalidXmlFile"));
            return new PropertyDescriptorCollection(descriptors);
        }

        /// <summary>
        /// Unprefixed attributes are in no namespace, so that is tried first, then the node's own.
        /// </summary>
        private static string GetColumnAttribute(XPathNavigator column, string name) {
            string value = column.GetAttribute(name, String.Empty);
            return (value.Length != 0) ? value : column.GetAttribute(name, column.NamespaceURI);
        }

        int IDataProvider.Position {
            get {
                // A fixed -1 position and count mean the rows are read forward only, until
                // MoveNext returns false.
                return -1;
            }
            set {
            }
        }
        
        int IDataProvider.Count {
            get {
                return -1;
            }
        }
        
        bool IDataProvider.MoveNext() {
            try {
                if ((this.rows != null))
                    return this.rows.MoveNext();
                // Goes on with the next sibling of whatever kind, so nodes after the first ROW are
                // taken as rows whatever their name.
                if ((this.currentNode != null))
                    this.currentNode = this.currentNode.NextSibling;
                else
                    this.currentNode = this.document.DocumentElement["ROW"];
                return (this.currentNode != null);
            }
            catch
            {
                return false;
            }
        }

        DataProviderFlags IDataProvider.Flags
        {
            get
            {
                return DataProviderFlags.HasSerie;
            }
        }
        
        event DravoTec.WinForms.Internal.DataChangedEventHandler IDataProvider.DataChanged {
            add {
            }
            remove {
            }
        }
        
        /// <summary>
        /// Converts a type read as a string to a real type
        /// </summary>
        private Type ParseColumnType(string typeName) {
            // Type names are lowercased, so Integer and INTEGER are accepted; unknown names throw.
            switch (typeName.ToLower(this.culture)) {
                case "string":
                    return typeof(string);
                case "integer":
                    return typeof(int);
                case "double":
                    return typeof(double);
                case "short":
                    return typeof(short);
                case "float":
                    return typeof(float);
                case "boolean":
                    return typeof(bool);
                case "byte":
                    return typeof(byte);
                case "date":
                    return typeof(DateTime);
            }
            throw new Exception(DravoTec.WinForms.DataProviders.ResourceStrings.GetString("InvalidColumnType"));
        }
    }
}
