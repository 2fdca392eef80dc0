/*
 * Connects named values to properties of XAML objects and supplies an XML resolver backed by
 * memory. A BindingCollection hands out one Binding per name, and AddEntry registers target
 * properties on it. Assigning Binding.Value stores the value and pushes it, through an optional
 * converter, into each registered target. A target that rejects the property passes it to its
 * parent, and a value that neither accepts raises FormatException. MemoryXmlResolver answers every
 * entity request with the one stream it created when constructed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;
using SysaVo.WebForms.Internal.Vector;

namespace SysaVo.WebForms.Internal
{
    #region Binding BindingCollection

    namespace Vector
    {
        /// <summary>
        /// Binding 
        /// </summary>
        public sealed class Binding
        {
            #region Member Field

            /// <summary>
            /// Holds the last value assigned through Value. Entries never write back to it.
            /// </summary>
            private object currentValue;

            private string bindingName;

            /// <summary>
            /// Created in the constructor, so the Value setter can iterate it without a null check.
            /// </summary>
            private List<BindingEntry> entries;

            #endregion Member Field

            #region Property

            /// <summary>
            /// Name of the bound property
            /// </summary>
            public string Name
            {
                get
                {
                    return bindingName;
                }
                set
                {
                    bindingName = value;
                }
            }

            /// <summary>
            /// body
            /// </summary>
            public object Value
            {
                get
                {
                    return currentValue;
                }
                set
                {
                    // The value is stored before it is pushed. If an entry throws, Value already
                    // reports the new value, and entries after the failing one keep their old
                    // value.
                    currentValue = value;

                    // Entries are applied in the order AddEntry registered them.
                    foreach (BindingEntry entry in entries)
                    {
                        entry.Apply(value);
                    }
                }
            }

            #endregion Property

            #region Constructor

            ///<summary>
            /// Binding 
            ///</summary>
            public Binding()
            {
                entries = new List<BindingEntry>();
            }

            #endregion Constructor

            #region Method

            /// <summary>
            /// Duplicates are not checked, so registering the same target and property twice
            /// applies the value twice.
            /// </summary>
            internal void AddEntry(IXamlObject target, string propertyName, IValueConverter converter, object parameter)
            {
                entries.Add(new BindingEntry(target, propertyName, converter, parameter));
            }

            #endregion Method

            #region InnerClass

            internal class BindingEntry
            {
                private IXamlObject target;

                private string propertyName;

                private IValueConverter converter;

                private object parameter;

                #region Method

                /// <summary>
                /// handle bindings
                /// </summary>
                /// <param name="value">object</param>
                public void Apply(object value)
                {
                    // Without a converter the value passes through unchanged. The parameter is
                    // used only by the converter.
                    if (converter != null)
                    {
                        value = converter.Convert(value, parameter);
                    }

                    // A false result means the target did not accept this property name or value.
                    // The parent then gets a chance to handle it.
                    if (!target.SetValue(propertyName, value))
                    {
                        bool hv = false;
                        // If Parent is null or not an IXamlObject, the as cast yields null. hv
                        // then stays false and the exception below is thrown.
                        IXamlObject parent = target.Parent as IXamlObject;
                        if (parent != null)
                        {
                            hv = parent.HandleChildValue(target, propertyName, value);
                        }

                        if (!hv)
                            throw new FormatException();
                    }
                }
                #endregion

                #region Constructor+Destructor

                public BindingEntry(IXamlObject target, string propertyName, IValueConverter converter, object parameter)
                {
                    this.target = target;
                    this.propertyName = propertyName;
                    this.converter = converter;
                    this.parameter = parameter;
                }

                #endregion
            }

            #endregion InnerClass
        }

        /// <summary>
        /// BindingCollection 
        /// </summary>
        public sealed class BindingCollection : System.Collections.CollectionBase
        {
            #region Property

            /// <summary>
            /// Binding
            /// </summary>
            /// <param name="name">Name of the bound property</param>
            /// <returns>
            /// null if no binding has that name
            /// </returns>
            public Binding this[string name]
            {
                get
                {
                    Binding bd = null;

                    // Linear scan where the first match wins. String == compares ordinally and
                    // case-sensitively, and a null name matches a binding whose Name is null.
                    foreach (Binding b in List)
                    {
                        if (b.Name == name)
                        {
                            bd = b;
                            break;
                        }
                    }

                    return bd;
                }
            }

            public Binding this[int index]
            {
                get
                {
                    // An index outside 0..Count-1 makes the underlying list throw
                    // ArgumentOutOfRangeException.
                    return ((Binding)List[index]);
                }
            }

            #endregion Property

            #region Method

            /// <summary>
            /// Binding 
            /// </summary>
            /// <param name="name">Name of the bound property</param>
            /// <returns>Binding </returns>
            public Binding Add(string name)
            {
                // Calling Add("Width") twice returns the same instance. Names stay unique only
                // while no caller changes a Binding's Name afterwards through its public setter.
                Binding bd = this[name];
                if (bd == null)
                {
                    bd = new Binding();
                    bd.Name = name;
                    List.Add(bd);
                }

                return bd;
            }

            #endregion Method
        }

        internal class MemoryXmlResolver : XmlResolver
        {
            #region Member Field

            /// <summary>
            /// Created once per resolver. Every GetEntity call returns this same instance, so its
            /// position is shared by all callers.
            /// </summary>
            Stream stream;

            #endregion

            #region Access 

            public override System.Net.ICredentials Credentials
            {
                // Assigned credentials are discarded, because no URI is ever fetched.
                set { return; }
            }

            #endregion

            #region Method

            /// <summary>
            /// The URI, role and requested type are ignored. For example, any external DTD or
            /// entity reference resolves to this stream, which starts empty.
            /// </summary>
            public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
            {
                return stream;
            }

            #endregion

            #region Constructor+Destructor

            public MemoryXmlResolver()
            {
                stream = new MemoryStream();
            }

            #endregion
        }
    }

    #endregion Binding BindingCollection

}
