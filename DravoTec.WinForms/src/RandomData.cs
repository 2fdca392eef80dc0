using System;
using System.ComponentModel;

using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{	
	/// <summary>
	/// A class that governs the generation of random datasets.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[DisplayName("Data")]
	public class RandomData : IPersistable
	{
		private DataValues m_values;
		private RandomDataStyles m_style;

		/// <summary>
		/// Creates a new instance of the <see cref="RandomData"/> class.
		/// </summary>
		public RandomData()
		{
		}

		internal RandomData(DataValues values)
		{
			m_values = values;
		}

		#region Private methods

		/// <summary>
		/// Specifies whether design mode is on.
		/// </summary>
		bool DesignMode
		{
			get { return this.m_values.Ambient.DesignMode; }
		}

		#endregion Private methods

		#region Public

		/// <summary>
		/// Resets the data array and applies the <see cref="RandomDataStyles"/> options, if any, 
		/// specified for the series.
		/// </summary>
		public void Update()
		{
			this.RandomizeData(0, 0, RandomFlags.Invalidate);
		}

		/// <summary>
		/// Regenerates random data unless random data is disabled.
		/// </summary>
		/// <param name="series">The number of series to generate.</param>
		/// <param name="points">Points for each series.</param>
		/// <param name="flags">Whether to actually invalidate or not.</param>
		void RandomizeData(int series, int points, RandomFlags flags)
		{
			// When the Disabled style is set, every regeneration request is ignored, including
			// changes to Series, Points and Reset.
			if ((this.m_style & RandomDataStyles.Disabled) != 0)
				return;
			// A zero for series or points is passed unchanged to QueueRandomRange, which is how
			// Update requests regeneration without changing either count.
			this.m_values.QueueRandomRange(series, points, flags);
		}

		/// <summary>
		/// Attaches this instance to the specified data values.
		/// </summary>
		/// <param name="values">The underlying <see cref="DataValues"/> value.</param>
		internal void Attach(DataValues values)
		{
			m_values = values;
		}
		#endregion // Public

		/// <summary>
		/// Returns a string that represents the current instance.
		/// </summary>
		/// <returns>The text "Data Settings".</returns>
		public override string ToString()
		{
			return "Data Settings";
		}

		#region IPersistable Members

		void IPersistable.Serialize(bool saving, IPersistBase persist)
		{
			// Assigns the returned value, so one call both reads on load and writes on save.
			this.m_style = (RandomDataStyles)persist.Serialize("RandomDataStyles", this.m_style, RandomDataStyles.None);
		}
		#endregion

		#region Trivial Properties

		#region File type
		/// <summary>
		/// Specifies the data file to read series data from.
		/// </summary>
		/// <value>By default, this property is <b>null</b>.</value>
		[DefaultValue(null)]
		[NotifyParentProperty(true), Browsable(false)]
		public string File
		{
			get { return this.m_values.RandomDataFile; }
			set { this.m_values.RandomDataFile = value; }
		}
		#endregion

		#region Series
		/// <summary>
		/// Specifies the number of series.
		/// </summary>
		/// <value>By default, this property is <b>3</b>.</value>
		[EldevexDescription("Data.Series")]
		[DefaultValue(3)]
		[NotifyParentProperty(true)]
		public int Series
		{
			get { return this.m_values.Series; }
			// The setter does not store the value itself. It queues a regeneration, so if random
			// data is disabled the count does not change.
			set { this.RandomizeData(value, 0, RandomFlags.Invalidate); }
		}
		#endregion

		#region Points
		/// <summary>
		/// Specifies the number of points in each series.
		/// </summary>
		/// <value>By default, this property is <b>10</b>.</value>
		[EldevexDescription("Data.Points")]
		[DefaultValue(10)]
		[NotifyParentProperty(true)]
		public int Points
		{
			get { return this.m_values.Points; }
			// Like Series, this only queues a regeneration and is ignored while disabled.
			set { this.RandomizeData(0, value, RandomFlags.Invalidate); }
		}
		#endregion

		#region Style
		/// <summary>
		/// Specifies the style to apply when filling arrays.
		/// </summary>
		[DefaultValue(RandomDataStyles.None)]
		[Browsable(false)]
		[NotifyParentProperty(true)]
		public RandomDataStyles Style
		{
			get
			{
				return this.m_style;
			}
			set
			{
				RandomDataStyles old = this.m_style;
				this.m_style = value;

				// we don't need to randomize data if 
				// just disabling the Random Data class.
				if ((this.m_style ^ old) == RandomDataStyles.Disabled)
				{
					return;
				}
				this.RandomizeData(0, 0, RandomFlags.Invalidate);
			}
		}
		#endregion

		#region CompactedBy
		/// <summary>
		/// Specifies the value the data is compacted by.
		/// </summary>
		/// <value>Default: 0.</value>
		[NotifyParentProperty(true)]
		[EldevexDescription("Data.CompactedBy")]
		[DefaultValue(0d)]
		public double CompactedBy
		{
			get
			{
				return this.m_values.CompactedBy;
			}
			set
			{
				this.m_values.CompactedBy = value;
			}
		}
		#endregion

		/// <summary>
		/// Reset the displayed settings for the instance.
		/// </summary>
		public void Reset()
		{
			this.m_style = RandomDataStyles.None;
			// Clears the style first so that Disabled is off and the request for 3 series of 10
			// points, matching the default values, is not ignored.
			this.RandomizeData(3, 10, RandomFlags.Invalidate);
		}
		#endregion
	}
}
