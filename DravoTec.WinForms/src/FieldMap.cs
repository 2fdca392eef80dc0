using DravoTec.WinForms.Internal;
using System.ComponentModel;

namespace DravoTec.WinForms
{
	/// <summary>
	/// Maps a data field to the way it is used by the chart.
	/// </summary>
	[TypeConverter(typeof(InstanceDescriptorConverter))]
	public class FieldMap : IPersistable
	{
		private string m_FieldName, m_DisplayName;
		FieldUsage m_Usage;

		#region FieldMap constructors
		/// <summary>
		/// Initializes a new instance of the FieldMap class
		/// </summary>
		public FieldMap()
		{ }

		/// <summary>
		/// Initializes a new instance of the FieldMap class to
		/// the specified FieldName and FieldUsage
		/// </summary>
		public FieldMap(string fieldName, FieldUsage usage)
		{
			// This constructor leaves DisplayName unset, so it reports the field name.
			m_FieldName = fieldName;
			m_Usage = usage;
		}
		#endregion

		void IPersistable.Serialize(bool saving, IPersistBase writer)
		{
			writer.Serialize("Name", ref m_FieldName);
			writer.Serialize("DisplayName", ref m_DisplayName);
			// Passing Default as the fallback presumably lets the writer skip unchanged values and
			// restore Default when the entry is absent.
			m_Usage = (FieldUsage)writer.Serialize("Usage", m_Usage, FieldUsage.Default);
		}

		/// <summary>
		/// Gets or sets a name of column 
		/// </summary>
		public string Name
		{
			get
			{
				return m_FieldName;
			}
			set
			{
				m_FieldName = value;
			}
		}

		/// <summary>
		/// Gets/sets the display name of the field.
		/// </summary>
		public string DisplayName
		{
			get
			{
				// An unset display name falls back to the field name. Setting it to null restores
				// that fallback, and the getter can still return null if Name is null too.
				if (m_DisplayName == null)
					return m_FieldName;
				return m_DisplayName;
			}
			set
			{
				m_DisplayName = value;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="DravoTec.WinForms.FieldUsage"/> of the field
		/// </summary>
		public FieldUsage Usage
		{
			get
			{
				return m_Usage;
			}
			set
			{
				m_Usage = value;
			}
		}
	}
}
