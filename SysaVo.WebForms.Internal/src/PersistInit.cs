namespace SysaVo.WebForms.Internal
{
	#region Using Directives

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Drawing;
	using System.Runtime.CompilerServices;

	using Image = System.Drawing.Image;

	#endregion

	/// <summary>
	/// Walks the objects of a graph and resets them without reading stored values.
	/// </summary>
	[CLSCompliant(false)]
	public sealed class PersistInit : SerializerBase, IPersistReader
	{
		#region Members

		/// <summary>
		/// Objects already visited, grouped by their identity hash code, so each graph node is reset only once
		/// and cycles end.
		/// </summary>
		Dictionary<long, object> visited;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Creates an instance of the PersistInit class.
		/// </summary>
		public PersistInit() : this(PersistableStyle.None)
		{
		}

		/// <summary>
		/// Creates an instance of the PersistInit class.
		/// </summary>
		public PersistInit(PersistableStyle flags)
		{
			// The style flags go to the base class; this reader never reads them itself.
			this.Style = flags;
			this.visited = new Dictionary<long, object>();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public bool Read(string propertyName, ref byte value)
		{
			{
				// Every simple value is reported as not read, so the property keeps its default.
				// The same holds for all the typed overloads below.
				return false;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public bool Read(string propertyName, ref bool value)
		{
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public bool Read(string propertyName, ref short value)
		{
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public bool Read(string propertyName, ref ushort value)
		{
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public bool Read(string propertyName, ref int value)
		{
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public bool Read(string propertyName, ref uint value)
		{
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public bool Read(string propertyName, ref long value)
		{
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public bool Read(string propertyName, ref ulong value)
		{
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public bool Read(string propertyName, ref double value)
		{
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public bool Read(string propertyName, ref float value)
		{
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public bool Read(string propertyName, ref string value)
		{
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public bool Read(string propertyName, ref Font value)
		{
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public bool Read(string propertyName, ref DateTime value)
		{
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public bool Read(string propertyName, ref Color value)
		{
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public bool Read(string propertyName, ref Point value)
		{
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public bool Read(string propertyName, ref Size value)
		{
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public bool Read(string propertyName, ref Image value)
		{
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public bool Read(string propertyName, ref CultureInfo value)
		{
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public bool Read(string propertyName, ref Type value)
		{
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public ulong ReadEnum(string propertyName, Type enumType, out bool wasRead)
		{
			{
				// The enum is reported as not read, so the caller keeps its current value and the
				// returned zero goes unused.
				wasRead = false;
				return 0;
			}
		}

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public object ReadObject(string propertyName, object reference, Type type, out bool wasRead)
		{
			
			object value;

			// Even a visited or loaded object is reported as not read. Only its own members are
			// reset.
			wasRead = false;

			if(reference == null)
			{
				// A null reference has nothing to reset, so null is returned and nothing is
				// recorded.
				return null;
			}
			else
			{
				// The object is recorded before Load is called. A child that refers back to it
				// then returns early instead of recursing.
				long key = RuntimeHelpers.GetHashCode(reference);
				List<object> seen;

				if(this.visited.TryGetValue(key, out value))
				{
					seen = (List<object>)value;
					foreach(object o in seen)
					{
						if(object.ReferenceEquals(o, reference)) return o;
					}
				}
				else
				{
					seen = new List<object>();
					this.visited.Add(key, seen);
				}

				seen.Add(reference);

				IPersistable p = reference as IPersistable;

				if(p != null)
				{
					// Load calls back into this reader, so nested objects, collections and arrays
					// are walked the same way.
					p.Load(this);
				}
			}

			return reference;
		}

        /// <summary>
        /// Reads the value of the property.
        /// </summary>
        public System.Collections.ICollection ReadCollection(string propertyName, System.Collections.ICollection collection, Type collectionType, Type itemType, out bool wasRead)
        {
            wasRead = false;

            if(collection != null)
            {
                IListPersist p2 = collection as IListPersist;

                if(p2 != null)
                {
                    // A persistable list clears itself. Any other collection is cleared through
                    // IList, so items loaded earlier never stay behind.
                    p2.Clear();
                }
                else
                {
                    ((IList)collection).Clear();
                }
            }

            // The collection itself is not recorded as visited. Reaching it twice clears and loads
            // it twice.
            IPersistable p = collection as IPersistable;

            if(p != null)
            {
                // Clearing comes first, then loading, so the collection's own members are reset
                // after its items are gone.
                p.Load(this);
            }

            return collection;
        }

		/// <summary>
		/// Reads the value of the property.
		/// </summary>
		public Array ReadArray(string propertyName, Array array, Type arrayType, Type itemType, out bool wasRead)
		{
			wasRead = false;

			if(array != null)
			{
				// The array keeps its length and its items. Each item is visited so that
				// persistable items are reset where they stand.
				IEnumerator i = array.GetEnumerator();

				try
				{
					while(i.MoveNext())
					{
						object value = i.Current;

						// The item's own object type is not passed on; only the array's item type
						// is.
						this.ReadObject(propertyName, value, itemType, out wasRead);
					}
				}
				finally
				{
					// The array enumerator is disposed only if it implements IDisposable.
					IDisposable d = i as IDisposable;
					if(d != null) d.Dispose();
				}
			}

			return array;
		}

		/// <summary>
		/// Starts reading.
		/// </summary>
		public bool Start(object mainObject, string signature)
		{
			{
				// Any object and signature are accepted, since no stored data is checked.
				return true;
			}
		}

		/// <summary>
		/// Opens the element.
		/// </summary>
		public bool OpenElement(string name)
		{
			{
				// Every element counts as present, so callers keep walking into nested members.
				return true;
			}
		}

		/// <summary>
		/// Closes the element.
		/// </summary>
		public void CloseElement()
		{
			{
			}
		}

		/// <summary>
		/// Disposes the object.
		/// </summary>
		public void Dispose()
		{
		}

		#endregion
	}
}
