using System;
using System.ComponentModel;
using System.Collections;

namespace DravoTec.WinForms
{
	/// <summary>
	/// Represents a collection of <see cref="FieldMap"/> objects.
	/// </summary>
	public sealed class FieldMapCollection : ICollection
	{
		private ArrayList m_List;
		private DataSourceSettings m_DataSourceSettings;

		/// <summary>
		/// Initializes a new instance of the FieldMapCollection class.
		/// </summary>
		public FieldMapCollection()
		{
			m_List = new ArrayList();
		}

		/// <summary>
		/// Initializes a new instance of the FieldMapCollection class to the specified
		/// <see cref="DataSourceSettings"/>
		/// </summary>
		/// <param name="dataSourceSettings">The data source settings that own this collection</param>
		public FieldMapCollection(DataSourceSettings dataSourceSettings) : this()
		{
			m_DataSourceSettings = dataSourceSettings;
		}

		internal DataSourceSettings DataSourceSettings
		{
			get
			{
				return m_DataSourceSettings;
			}
		}

		/// <summary>
		/// Rebuilds the whole list from the descriptors, in descriptor order. Existing maps,
		/// including ones edited by callers, are discarded. This needs an owning
		/// DataSourceSettings, because Style is read even when descs is empty.
		/// </summary>
		internal void LoadFromDescriptors(PropertyDescriptorCollection descs)
		{
			int actualCount = descs.Count;
			this.m_List.Clear();
			// The list ends up holding exactly one map per descriptor, so setting the capacity
			// first avoids regrowing the list while it is filled.
			this.m_List.Capacity = actualCount;
			DataSourceStyles dss = this.m_DataSourceSettings.Style;
			
			int totalValues = 0, totalXValues = 0, totalLabels = 0;

			for (int counter = 0; counter < actualCount; counter ++)
			{
				PropertyDescriptor pd = descs[counter];

				TypeCode tc = Type.GetTypeCode(pd.PropertyType);					
				FieldUsage fu = GetUsageFromTypeCode(tc);

				if (fu == FieldUsage.XValue)
				{
					// Only the first date field is used as X value
					totalXValues++;
					if (totalXValues > 1)
						fu = FieldUsage.NotUsed;
				}
				else if (fu == FieldUsage.Label)
				{
					// Only the first label field is used
					totalLabels++;
					if (totalLabels > 1)
						fu = FieldUsage.NotUsed;
				}
				else if (fu == FieldUsage.Value)
				{
					if ((dss & DataSourceStyles.ReadXValues) != 0)
					{
						// Every other value field is read as X value
						if ((totalValues & 1) == 0)
							fu = FieldUsage.XValue;
					}
					else if ((dss & DataSourceStyles.ReadYFromValues) != 0)
					{
						// Every other value field is read as From value
						if ((totalValues & 1) == 0)
							fu = FieldUsage.FromValue;
					}
					// The counter counts every numeric field, including those just turned into X
					// or From values, so the parity keeps alternating. Only the numeric fields
					// count; label and date fields in between do not shift it.
					totalValues++;
				}

				FieldMap fm = new FieldMap();
				fm.Usage = fu;
				fm.Name = pd.Name;
				fm.DisplayName = pd.DisplayName;
				
				this.m_List.Add(fm);
			}

			// The count includes fields that were turned into X or From values. So this branch is
			// taken only when the source has no numeric column at all.
			if (totalValues == 0)
			{
				// Nothing to plot: no field is used
				if ((totalLabels > 0) || (totalXValues > 0))
				{
					// A source of only dates and strings ends up with every field NotUsed, not
					// just a label or an X axis.
					foreach(FieldMap fm in this.m_List)
						fm.Usage = FieldUsage.NotUsed;
				}
				return;
			}

			// The X and label counts include duplicates that were already set to NotUsed, so both
			// being nonzero means at least one field of each kind was assigned.
			if ((totalLabels > 0) && (totalXValues > 0))
			{
				// X values take precedence over labels
				foreach(FieldMap fm in this.m_List)
				{
					// Only date-derived label or X fields reach here. Numeric fields never become
					// labels, so those promoted to X values by ReadXValues are kept.
					if (fm.Usage == FieldUsage.Label)
						fm.Usage = FieldUsage.NotUsed;
				}
			}
		}

		private FieldUsage GetUsageFromTypeCode(TypeCode typeCode)
		{
			switch(typeCode)
			{
				// Boolean is treated as numeric, so a bool column is plotted as a value.
				case TypeCode.Boolean:
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal: 
					return FieldUsage.Value;

				case TypeCode.DateTime: 
					// The DatesAsLabels choice is made here, before the counting in
					// LoadFromDescriptors. A date field mapped this way competes with string
					// fields for the single label slot.
					if ((this.m_DataSourceSettings.Style & DataSourceStyles.DatesAsLabels) != 0)
						return FieldUsage.Label; 
					return FieldUsage.XValue;

				case TypeCode.Char:
				case TypeCode.String:	
					return FieldUsage.Label;
				default: 
					// Object, DBNull, Empty and any unrecognised type code are ignored by default.
					return FieldUsage.NotUsed;
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="FieldMap"/> object at the given index
		/// </summary>
		public FieldMap this[int n]
		{
			get
			{
				return (FieldMap)this.m_List[n];
			}
			set
			{
				// No null or type check is made here, so any value, including null, is stored as
				// given.
				this.m_List[n] = value;
			}
		}

		/// <summary>
		/// Fills a collection from schema
		/// </summary>
		public void FillFromSchema()
		{
			// Both checks throw the same resource message. A collection built with the
			// parameterless constructor cannot fill itself.
			if (this.m_DataSourceSettings == null)
				throw new InvalidOperationException(Chart.GetResourceString("ErrNoDataSource"));

			if (this.m_DataSourceSettings.DataProvider == null)
				throw new InvalidOperationException(Chart.GetResourceString("ErrNoDataSource"));

			this.LoadFromDescriptors(this.m_DataSourceSettings.DataProvider.GetItemProperties());
		}

		/// <summary>
		/// Gets the number of <see cref="FieldMap"/> objects in the <see cref="FieldMapCollection"/>
		/// </summary>
		public int Count
		{
			get 
			{ 
				return this.m_List.Count;
			}
		}

		/// <summary>
		/// Removes all elements from the collection
		/// </summary>
		public void Clear()
		{
			this.m_List.Clear();
		}

		/// <summary>
		/// Gets a value indicating whether the specified FieldMapCollection is null or empty
		/// </summary>
		/// <param name="fields">FieldMapCollection to check</param>
		/// <returns>true if the specified FieldMapCollection is null or empty; false otherwise</returns>
		public static bool IsNullOrEmpty(FieldMapCollection fields)
		{
			return (fields == null || fields.Count == 0);
		}

		#region ICollection Members
		void ICollection.CopyTo(Array array, int index)
		{
			this.m_List.CopyTo(array, index);
		}

		object ICollection.SyncRoot
		{
			get { return this.m_List.SyncRoot; }
		}

		bool ICollection.IsSynchronized
		{
			get 
			{
				return this.m_List.IsSynchronized;
			}
		}

		#endregion		

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.m_List.GetEnumerator();
		}

		#endregion
		/// <summary>
		/// Removes the FieldMap object at the specified index
		/// </summary>
		/// <param name="index">The index of the FieldMap object to remove</param>
		public void RemoveAt(int index)
		{
			this.m_List.RemoveAt(index);
		}

		/// <summary>
		/// Gets the index of the specified FieldMap object
		/// </summary>
		/// <param name="obj">The FieldMap object to locate</param>
		/// <returns>The index of the object, or -1 if it is not found</returns>
		public int IndexOf(DravoTec.WinForms.FieldMap obj)
		{
			return this.m_List.IndexOf(obj);
		}

		/// <summary>
		/// Checks whether the specified FieldMap object is included into this collection
		/// </summary>
		/// <param name="item">The FieldMap object to locate</param>
		/// <returns>true if the object is found; false otherwise</returns>
		public bool Contains(DravoTec.WinForms.FieldMap item)
		{
			return this.m_List.Contains(item);
		}

		/// <summary>
		/// Removes the specified FieldMap object
		/// </summary>
		/// <param name="item">The FieldMap object to remove</param>
		public void Remove(DravoTec.WinForms.FieldMap item)
		{
			this.m_List.Remove(item);
		}

		/// <summary>
		/// Appends the specified DravoTec.WinForms.FieldMap array to the end of the collection 
		/// </summary>
		/// <param name="items">The FieldMap objects to append</param>
		public void AddRange(DravoTec.WinForms.FieldMap[] items)
		{
			this.m_List.AddRange(items);
		}

		/// <summary>
		/// Appends the specified FieldMap object to the end of the collection 
		/// </summary>
		/// <param name="item">The FieldMap object to append</param>
		public void Add(DravoTec.WinForms.FieldMap item)
		{
			this.m_List.Add(item);
		}

		/// <summary>
		/// Inserts the specified FieldMap object to the specified position 
		/// </summary>
		/// <param name="index">The index position where FieldMap object will be inserted</param>
		/// <param name="item">The FieldMap object to insert in the collection</param>
		public void Insert(int index, DravoTec.WinForms.FieldMap item)
		{
			this.m_List.Insert(index, item);
		}

		/// <summary>
		/// Copies the items from the specified collection
		/// </summary>
		/// <param name="items">Source collection</param>
		/// <param name="index">The starting index in the destination collection</param>
		public void CopyTo(DravoTec.WinForms.FieldMap[] items, int index)
		{
			this.m_List.CopyTo(items, index);
		}

	}
}        
