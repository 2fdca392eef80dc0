namespace DravoTec.WinForms.DataProviders {
    using DravoTec.WinForms.Internal;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;
    

    /// <summary>
    /// A data provider for IList instances.
    /// 
    /// <para>
    /// When the first item of the list is itself an IList, each child IList or array is exposed as a
    /// field and its items are the values of that field. Otherwise each item is a row: the public
    /// properties of the item type are the fields, or the item itself is the only field when it is of
    /// a simple type.
    /// </para>
    /// 
    /// </summary>
    
    public sealed class ListProvider : IDataProvider
    {
        System.Collections.IList list;
        int position;
        int count;
        bool indexed;
        System.Globalization.CultureInfo culture;

        /// <summary>
        /// Constructs a new instance of ListProvider
        /// </summary>
        public ListProvider()
        {
        }

        /// <summary>
        /// Constructs a new instance of ListProvider
        /// </summary>
        public ListProvider(IList list)
        {
            culture = null;
            List = list;
        }

        object IDataProvider.Current
        {
            get
            {
                // For a list of lists the row object is the index itself, which ListItemDescriptor
                // reads from each child list.
                if (indexed)
                    return position;
                return list[position];
            }
        }

        PropertyDescriptorCollection IDataProvider.GetItemProperties()
        {
            int i, length;
            PropertyDescriptor[] descriptors;
            int max;
            IList nl;
            Type itemType;
            PropertyInfo[] properties;
            // Only the first item is tested; the later items are checked one by one and non-lists
            // are skipped.
            if (IsListOfLists)
            {
                // Sized by the outer count, so a skipped non-list item leaves a null slot at the
                // end of the array.
                descriptors = new PropertyDescriptor[list.Count];
                i = 0;
                max = 0;
                foreach (object obj in list)
                {
                    nl = obj as IList;
                    if (nl != null)
                    {
                        itemType = GetFieldType(nl);
                        // The pre-increment numbers the fields from one, so three child lists give
                        // Field1, Field2 and Field3.
                        descriptors[i] = new ListItemDescriptor(string.Format(Culture, "Field{0}", ++i), itemType, nl);
                        // Rows run to the longest child list; shorter lists yield null past their
                        // end.
                        max = Math.Max(max, nl.Count);
                    }
                }
                // Once set, Current returns the position and not an item; only the List setter
                // clears this flag.
                indexed = true;
                count = max;
                return new PropertyDescriptorCollection(descriptors);
            }
            else
            {
                // The first non-null value decides the type for every row, so a mixed list is
                // described by its first value.
                itemType = GetFieldType(list);
                // A simple type such as int or string has a type code other than Object and is
                // exposed as the single field Field0.
                if (Type.GetTypeCode(itemType) == TypeCode.Object)
                {
                    properties = itemType.GetProperties();
                    length = properties.Length;
                    descriptors = new PropertyDescriptor[length];
                    for (i = 0; i < length; i++)
                        descriptors[i] = new DataLookups(this, properties[i]);
                }
                else
                {
                    descriptors = new PropertyDescriptor[1];
                    descriptors[0] = new TypedDescriptor("Field0", itemType);
                }
                count = list.Count;
                return new PropertyDescriptorCollection(descriptors);
            }
        }

        /// <summary>
        /// Gets an approximate type of the field values
        /// </summary>
        private Type GetFieldType(IList values)
        {
            // The result is discarded; the call has no effect on the outcome.
            values.GetType();
            foreach (object value in values)
            {
                // Null and DBNull carry no type, so they are passed over.
                if (value != null && value != System.DBNull.Value)
                {
                    Type valueType = value.GetType();
                    return valueType;
                }
            }

            // An empty list or one with only null values falls back to object.
            return typeof(object);
        }

        private bool IsListOfLists
        {
            get
            {
                // An empty or unset list never counts as a list of lists.
                return list != null && list.Count > 0 && list[0] is IList;
            }
        }

        int IDataProvider.Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        int IDataProvider.Count
        {
            get
            {
                return Count;
            }
        }

        private int Count
        {
            get
            {
                int max;
                // Zero or less means not yet computed, so an empty source is recounted on every
                // call.
                if (count <= 0)
                {                    
                    if (IsListOfLists)
                    {
                        max = 0;
                        foreach (object obj in list as IList)
                        {
                            IList il = obj as IList;
                            if (il != null)
                                max = Math.Max(max, il.Count);
                        }
                        count = max;
                    }
                    else
                        count = list.Count;
                }
                return count;
        }
        }

        bool IDataProvider.MoveNext()
        {
            // The position starts at -1, so the first call moves to row 0; reaching Count ends the
            // walk.
            this.position++;
            if (this.position == this.Count)
            {
                return false;
            }
            return true;
        }

        DataProviderFlags IDataProvider.Flags
        {
            get
            {
                // A list of lists is column oriented, so HasSerie is not reported.
                if (IsListOfLists)
                    return 0;
                else
                    return DataProviderFlags.HasSerie;
            }
        }

        event DravoTec.WinForms.Internal.DataChangedEventHandler IDataProvider.DataChanged
        {
            add
            {
            }
            remove
            {
            }
        }

        /// <summary>
        /// Gets the culture used to name the fields and to read the property values.
        /// </summary>
        internal CultureInfo Culture
        {
            get
            {
                return culture;
            }
        }

        /// <summary>
        /// Gets or sets the collection that is being exposed to the chart. If the first item of the
        /// collection is derived from <see cref="IList"/>, each child list is exposed as a field and
        /// the items it contains are the values of that field.
        /// <para>Otherwise each item of the collection is considered to be a row.</para>
        ///  </summary>
        public IList List {
            get {
                return this.list;
            }
            set {
                this.list = value;
                // -1 sits before the first row, as MoveNext requires.
                this.position = -1;
                this.indexed = false;
                this.count = 0;
            }
        }
    }

    /// <summary>
    /// Property descriptor for a child list of a list of lists
    /// </summary>
    internal sealed class ListItemDescriptor : TypedDescriptor
    {
        IList items;

        /// <summary>
        /// Constructor
        /// </summary>
        public ListItemDescriptor(string name, Type type, IList items) :
            base(name, type)
        {
            this.items = items;
        }

        /// <summary>
        /// Gets the value of the property
        /// </summary>
        public override object GetValue(object component)
        {
            int index = ((int)(component));
            // A shorter child list yields null for rows beyond its end, since rows run to the
            // longest list.
            if (index >= this.items.Count)
            {
                return null;
            }
            return this.items[index];
        }
    }

    /// <summary>
    /// Property descriptor exposing a public property of a list item
    /// </summary>
    internal sealed class DataLookups : TypedDescriptor
    {
        PropertyInfo property;
        ListProvider provider;

        /// <summary>
        /// Constructor
        /// </summary>
        public DataLookups(ListProvider provider, PropertyInfo property) :
            base(property.Name, property.PropertyType)
        {
            this.property = property;
            this.provider = provider;
        }

        /// <summary>
        /// Gets the value of the property
        /// </summary>
        public override object GetValue(object component)
        {
            // Reads the property through reflection with the provider culture; an exception from
            // the getter is not caught here.
            return this.property.GetValue(component, BindingFlags.Default, null, null, this.provider.Culture);
        }
    }
}
