using System;
using System.Collections;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	/// <summary>
	/// Defines visual attributes of a series cell.
	/// </summary>
    public class CellAttributes : MarshalByRefObject, IRequiresAmbient, IPersistable
    {
        /// <summary>
        /// An all-bits-set value marks "no font style set". It cannot be confused with
        /// FontStyle.Regular (0), which is a real override.
        /// </summary>
        const FontStyle FontStyleUndefined = ( FontStyle )(-1);

        #region Members
        private IAmbient m_Ambient = null;
		private Color m_BackColor = Color.Empty;
		private Color m_TextColor = Color.Empty;
		private Color m_BorderColor = Color.Empty;
		private FontStyle m_FontStyle = FontStyleUndefined;
        private int m_BorderWidth = -1;
        #endregion

        #region Constructors & Destructor
        /// <summary>
		/// Constructs and initializes a CellAttributes object.
		/// </summary>
		public CellAttributes()
		{
		}

        public CellAttributes( IAmbient ambient )
        {
            m_Ambient = ambient;
        }
        #endregion

        #region IRequiresAmbient_members
        void IRequiresAmbient.SetAmbient( IAmbient ambient )
        {
            m_Ambient = ambient;
        }
		#endregion

		#region IPersistable_members

        void IPersistable.Serialize( bool bSaving, IPersistBase persistOp )
		{
			persistOp.Serialize( "BackColor", ref m_BackColor );
			persistOp.Serialize( "TextColor", ref m_TextColor );
			persistOp.Serialize( "BorderColor", ref m_BorderColor );
			// -1 is the default, matching the field's unset value, so unset widths stay unset
			// after a save and restore.
			persistOp.Serialize( "BorderWidth", ref m_BorderWidth, -1 );
			// The enum round-trips through the boxed value, and FontStyleUndefined serves as the
			// default for unset styles.
			m_FontStyle = ( FontStyle )persistOp.Serialize( "FontStyle", ( Enum )m_FontStyle, ( Enum )FontStyleUndefined );
		}
        #endregion

		/// <summary>
		/// Copies only the fields the override actually sets, where Color.Empty, FontStyleUndefined
		/// and a non-positive width count as unset. It returns true whenever an override object
		/// exists, even if none of its fields were set.
		/// </summary>
		internal bool MergeFrom( CellAttributes overrideAttributes )
		{
			if( overrideAttributes != null )
			{
				if( overrideAttributes.BackColor != Color.Empty ) { m_BackColor = overrideAttributes.BackColor; }
				if( overrideAttributes.TextColor != Color.Empty ) { m_TextColor = overrideAttributes.TextColor; }
				if( overrideAttributes.BorderColor != Color.Empty ) { m_BorderColor = overrideAttributes.BorderColor; }
				if( overrideAttributes.FontStyle != FontStyleUndefined ) { m_FontStyle = overrideAttributes.FontStyle; }
				// Only a positive width overrides, so 0 and the -1 default both leave the merged
				// width as it is.
				if( overrideAttributes.BorderWidth > 0 ) { m_BorderWidth = overrideAttributes.BorderWidth; }
				return true;
			}
			return false;
		}
        #region Properties

        /// <summary>
		/// Gets or sets the background color of the cell.
		/// </summary>
		public Color BackColor
		{
			get
			{
				return m_BackColor;
			}
			set
			{
				m_BackColor = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the color of the text in the cell.
		/// </summary>
		public Color TextColor
		{
			get
			{
				return m_TextColor;
			}
			set
			{
				m_TextColor = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the color of the borders around the cells.
		/// </summary>
		public Color BorderColor
		{
			get
			{
				return m_BorderColor;
			}
			set
			{
				m_BorderColor = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the font style of the cell's text.
		/// </summary>
		public FontStyle FontStyle
		{
			get
			{
				return m_FontStyle;
			}
			set
			{
				m_FontStyle = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the width of the cell border, in pixels.
		/// This applies only when cells in a grid don't share borders.
		/// </summary>
		public int BorderWidth
		{
			get
			{
				return m_BorderWidth;
			}
			set
			{
				m_BorderWidth = value;
				OnPropertyChanged();
			}
		}
		#endregion

		#region Utils
		/// <summary>
		/// Every setter repaints the whole data area, even when the value does not change. Nothing
		/// repaints while no ambient is attached.
		/// </summary>
		private void OnPropertyChanged()
		{
			if( m_Ambient != null )
			{
				m_Ambient.Repaint( RepaintFlags.DataAreaAll );
			}
		}
		#endregion
	}

	
	/// <summary>
	/// Defines a collection of CellAttributes objects.
	/// </summary>
	public sealed class CellAttributesCollection : MarshalByRefObject, ICollection, IListPersist, IRequiresAmbient
	{
		#region Members
        private IAmbient m_Ambient;
        private System.Collections.Hashtable m_Items;
		#endregion

		#region Constructors & Destructor
		/// <summary>
		/// Constructs a CellAttributesCollection object.
		/// </summary>
		public CellAttributesCollection()
		{
			m_Items = new System.Collections.Hashtable();
		}

        public CellAttributesCollection( IAmbient ambient )
            : this()
        {
            m_Ambient = ambient;
        }
		#endregion

		#region Indexers
		/// <summary>
		/// Gets the attributes of the cell identified by the row and column. 
		/// </summary>
		public CellAttributes this[int row, int column]
		{
			get
			{
                // The getter creates and stores an empty entry on a miss. Merely reading a cell
                // therefore adds an item to Count, to enumeration and to what gets saved.
                SeriesPointIndex key = new SeriesPointIndex( row, column );
				CellAttributes selection = ( CellAttributes )m_Items[key];
                if( selection == null )
                {
					selection = new CellAttributes( m_Ambient );
					m_Items[key] = selection;
                }
				return selection;
			}
			set
			{
				SeriesPointIndex key = new SeriesPointIndex( row, column );
				// Assigning null removes the override and is the only way to drop a single entry.
				// Clear drops all of them.
				if( value == null )
				{
					m_Items.Remove( key );
					return;
				}
				// The assigned object is repointed to this collection's ambient so that its later
				// property changes repaint the owning control.
				AmbientUtils.SetAmbient( value, m_Ambient );
				m_Items[key] = value;				
			}
		}

		/// <summary>
		/// Gets/sets the attributes of a series identified by the series order (0 to n). 
		/// </summary>
		public CellAttributes this[int row]
		{
			get
			{
				// Column -1 marks a whole-row override. It is the key MergeForCell reads for the
				// row layer, and (-1, column) is the key it reads for a column.
				return this[row, -1];
			}
			set
			{
				this[row, -1] = value;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Removes all overrides. 
		/// </summary>
		public void Clear()
		{
			// No repaint is requested here, unlike the property setters.
			m_Items.Clear();
		}
		#endregion

		#region Methods
		internal bool MergeForCell( CellAttributes attributes, int row, int column )
		{
			bool modified = false;

			// Precedence is row, then column, then the exact cell, so a cell override wins over
			// its column and its row, and a column wins over a row. All three merges must run, so
			// the later ones use |= instead of short-circuiting.
			modified = attributes.MergeFrom( ( CellAttributes ) m_Items[new SeriesPointIndex( row, -1 )] );
            modified |= attributes.MergeFrom((CellAttributes)m_Items[new SeriesPointIndex(-1, column)]);
			modified |= attributes.MergeFrom( ( CellAttributes ) m_Items[new SeriesPointIndex( row, column )] );
			return modified;
		}
		#endregion

		#region IRequiresAmbient_members
		void IRequiresAmbient.SetAmbient( IAmbient ambient )
		{
			m_Ambient = ambient;
			// Every stored item is given the new ambient, so items created before the collection
			// was attached also start triggering repaints.
			foreach( System.Collections.DictionaryEntry element in m_Items )
			{
				( ( IRequiresAmbient )element.Value ).SetAmbient( ambient );
			}
		}
		#endregion

		#region IEnumerable_members
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return m_Items.GetEnumerator();
		}
		#endregion

		#region ICollection_members
		int System.Collections.ICollection.Count
		{
			get
			{
				return m_Items.Count;
			}
		}
		void System.Collections.ICollection.CopyTo( Array array, int index )
		{
			m_Items.CopyTo( array, index );
		}
		/// <summary>
		/// Copies the items of the collection to a one-dimensional array.
		/// </summary>
		/// <param name="items">CellAttributes array to receive the items.</param>
		/// <param name="index">Positioning in the destination array.</param>
		public void CopyTo( CellAttributes[] items, int index )
		{
			// Only the values are copied. The row and column keys are lost, so use enumeration to
			// get the keys.
			m_Items.Values.CopyTo( items, index );
		}
		object System.Collections.ICollection.SyncRoot
		{
			get
			{
				return m_Items.SyncRoot;
			}
		}
		bool System.Collections.ICollection.IsSynchronized
		{
			get
			{
				return m_Items.IsSynchronized;
			}
		}
		#endregion

		#region IListPersist members
		int IListPersist.GetIndexes( out string[] names )
		{
            // The two names are in the same order as the indexes that SetItem and ItemFromIndex
            // expect.
            names = new string[ 2 ] { "row", "column" };
			return 2;
		}

		void IListPersist.SetItem( int[] indexes, object item )
		{
            this[indexes[0], indexes[1]] = ( CellAttributes )item;
		}

		void IListPersist.EnumeratedItemToIndex( object item, out int[] indexes, out object objItem )
		{
			// A null item yields indexes {0, 0} and a null object.
			if( item == null )
			{
				objItem = null;
				indexes = new int[ 2 ];
				return;
			}
            System.Collections.DictionaryEntry entry = ( System.Collections.DictionaryEntry )item;
			objItem = entry.Value;
            SeriesPointIndex key = ( SeriesPointIndex )entry.Key;
			// Keys are stored as (series, point) and persisted as (row, column). SetItem reads
			// them back in the same order.
			indexes = new int[ 2 ] { key.series, key.point };
		}
        
		object IListPersist.ItemFromIndex( int[] indexes )
		{
			return this[indexes[0], indexes[1]];
		}
		#endregion
	}
}
