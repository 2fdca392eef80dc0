using System;

using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	/// <summary>
	/// The settings of how the data array behaves under real-time scenarios.
	/// </summary>
	public class RealTimeSettings : IPersistable
	{
		private IDataEx m_values;
		private IDataAmbient m_ambient;
		private Line m_loopMarker;
		private int m_bufferSize;
		private RealTimeMode m_realTimeMode;
		private int m_bufferHead;
		private int m_addedPoints;
		private int m_dataOffset;
		private int m_labelOffset;
		private RealTimeFlags m_realTimeFlags;
		private int m_dataOldPoints;

		/// <summary>
		/// Creates a new instance of the <see cref="RealTimeSettings"/> class.
		/// </summary>
		public RealTimeSettings()
		{
		}
		#region Constructors
		internal RealTimeSettings(DataValues data)
		{
			this.Attach(data);
		}

		internal void Attach(DataValues data)
		{
			this.m_values = data;
			this.m_ambient = data.Ambient;
		}
		#endregion Constructors

		#region Implemented interfaces

		/// <summary>
		/// The same call sequence serves both loading and saving, so the key order and default
		/// values must stay identical in both directions.
		/// </summary>
		void IPersistable.Serialize(bool saving, IPersistBase persist)
		{
			persist.Serialize("BufferSize", ref this.m_bufferSize, 0);
			persist.Serialize("BufferHead", ref this.m_bufferHead, 0);
			persist.Serialize("AddedPoints", ref this.m_addedPoints, 0);
			persist.Serialize("DataOffset", ref this.m_dataOffset, 0);
			persist.Serialize("LabelOffset", ref this.m_labelOffset, 0);
			this.m_realTimeMode = (RealTimeMode)persist.Serialize("Mode", m_realTimeMode, RealTimeMode.Scroll);
			this.m_realTimeFlags = (RealTimeFlags)persist.Serialize("Flags", m_realTimeFlags, RealTimeFlags.None2);
			this.m_loopMarker = (Line)persist.Serialize("LoopMarker", this.m_loopMarker, "Line", ObjFlags.Default);
		}
		#endregion Implemented interfaces

		#region Private methods ///////////////////////////////////////////////
		/// <summary>
		/// Resets the buffer head and the offsets, and shifts out the inserted points
		/// when the buffer is not full.
		/// </summary>
		internal void ShiftBuffer()
		{
			this.m_bufferHead = 0;
			this.m_labelOffset = this.m_dataOffset = 0;
			if ((this.m_realTimeFlags & RealTimeFlags.Inserting) != 0 &&
				(this.m_realTimeFlags & RealTimeFlags.BufferFull) == 0)
				this.m_values.ShiftData(this.m_addedPoints);
			this.m_realTimeFlags &= ~RealTimeFlags.BufferFull;
		}

		/// <summary>
		/// Translates a given index into the buffer to the underlying data index.
		/// </summary>
		/// <param name="point">Specifies the index to translate.</param>
		/// <param name="scrollBacked">Whether the index is returned untranslated.</param>
		/// <returns>A zero-based index to the data.</returns>
		internal int ToBufferIndex(int point, bool scrollBacked)
		{
			if (scrollBacked)
				return point;
			else
				return (point + this.m_bufferHead) % this.m_bufferSize;
		}

		/// <summary>
		/// Maps a given point index to the underlying data index.
		/// </summary>
		/// <param name="index">Specifies the index to translate.</param>
		/// <returns>A zero-based index to the data.</returns>
		internal int MapPointIndex(int index)
		{
			// A zero buffer size means no circular buffer, so the index is simply moved past the
			// points that existed before this add.
			if (this.m_bufferSize == 0)
				return index + this.m_dataOldPoints;

			bool full = (this.m_realTimeFlags & RealTimeFlags.BufferFull) != 0;
			int position;
			// Wraps the index into the buffer range before the modes below reflect it.
			index %= this.m_bufferSize;

			if ((this.m_realTimeFlags & RealTimeFlags.Appending) != 0)
			{
				// Before the buffer fills, appended points are counted back from the end. For
				// example, with 5 points, index 0 maps to position 4.
				if (full)
					position = index;
				else
					position = m_values.Points - index - 1;
			}
			else if ((this.m_realTimeFlags & RealTimeFlags.Inserting) != 0 && full)
			{
				// Inserting into a full buffer reverses the order. With size 10, index 0 maps to 9
				// and then to 9 + head in ToBufferIndex.
				position = m_bufferSize - index - 1;
				if (position < 0)
					position += m_bufferSize;
			}
			else
				position = index;

			return this.ToBufferIndex(position, false);
		}


		#endregion Private methods ////////////////////////////////////////////

		#region Trivial properties, internal, using only internal fields //////
		/// <summary>
		/// Gets a value indicating whether points are being added.
		/// </summary>
		internal bool AddingValues
		{
			get { return (this.m_realTimeFlags & (RealTimeFlags.Appending | RealTimeFlags.Inserting)) != 0; }
		}

		/// <summary>
		/// Gets the current head of the circular buffer.
		/// </summary>
		internal int BufferHead
		{
			get { return this.m_bufferHead; }
		}

		/// <summary>
		/// Specifies how many points were offset from the beginning of the data source.
		/// </summary>
		internal int DataOffset
		{
			get { return this.m_dataOffset; }
		}

		/// <summary>
		/// Specifies how many points were offset from the beginning of the data source. This field
		/// applies to labels only.
		/// </summary>
		internal int LabelOffset
		{
			get { return this.m_labelOffset; }
		}
		#endregion Trivial properties, internal, using only internal fields ///

		#region Trivial methods, private, using only internal fields //////////

		void Repaint(RepaintFlags flags)
		{
			if (m_ambient != null)
				((IAmbient)m_ambient).Repaint(flags);
		}
		#endregion Trivial methods, private, using only internal fields /////

		#region Trivial properties, public, using only internal fields ////////

		/// <summary>
		/// Specifies maximum capacity of data that the data source can hold at any given time.
		/// </summary>
		/// <value>Default: 0 (infinite).</value>
		public int BufferSize
		{
			get { return this.m_bufferSize; }
			// Changing the size clears all data but keeps the series count, and trims the point
			// count to the new size unless the size is 0.
			set
			{
				this.m_bufferSize = value;
				int series = this.m_values.Series;
				int points = this.m_values.Points;
				this.m_values.SuspendUpdate();
				this.m_values.Clear();
				this.m_values.Series = series;
				this.m_values.Points = this.m_bufferSize == 0 ? points : Math.Min(points, this.m_bufferSize);
				this.m_values.ResumeUpdate();
				this.Repaint(
					RepaintFlags.Data |
					RepaintFlags.AxisY | RepaintFlags.AxisYScale);
			}
		}

		/// <summary>
		/// Specifies the action to take when data points are added at 
		/// which the data source is full.
		/// </summary>
		/// <seealso cref="RealTimeMode"/>
		/// <value>Default: <see cref="DravoTec.WinForms.RealTimeMode.Scroll"/>.</value>
		public RealTimeMode Mode
		{
			get { return this.m_realTimeMode; }
			set
			{
				this.m_realTimeMode = value;
				this.Repaint(RepaintFlags.Data);
			}
		}

		/// <summary>
		/// Specifies the appearance of the loop marker drawn when the <see cref="RealTimeMode"/>
		/// is <see cref="DravoTec.WinForms.RealTimeMode.Loop"/>.
		/// </summary>
		public Line LoopMarker
		{
			get
			{
				if (this.m_loopMarker == null)
					this.m_loopMarker = new Line((IAmbient)this.m_ambient, ElementColor.YAxis);
				return m_loopMarker;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the underlying data manager has reached the capacity.
		/// </summary>
		public bool IsBufferFull
		{
			get { return (this.m_realTimeFlags & RealTimeFlags.BufferFull) != 0; }
		}

		/// <summary>
		/// Specifies whether to draw real-time plots in a low quality, high speed mode.
		/// </summary>
		public bool FastScroll
		{
			get { return ((m_realTimeFlags & RealTimeFlags.FastScrolling) != 0); }
			set
			{
				if (value)
					this.m_realTimeFlags |= RealTimeFlags.FastScrolling;
				else
					this.m_realTimeFlags &= ~RealTimeFlags.FastScrolling;
				this.Repaint(RepaintFlags.Data | RepaintFlags.PortType);
			}
		}
		#endregion Trivial properties, public, using only internal fields //

		#region Methods that add data /////////////////////////////////////////

		/// <summary>
		/// Begins the adding of new values.
		/// </summary>
		/// <param name="points">Specifies the number of points being added.</param>
		/// <param name="action">Specifies whether points are being appended or inserted.</param>
		/// <exception cref="System.InvalidOperationException">BeginAddData and EndAddData
		/// ought to be used in closed pairs.</exception>
		public void BeginAddData(int points, RealTimeAction action)
		{
			// Either flag still set means an earlier BeginAddData was never closed.
			if ((this.m_realTimeFlags & (RealTimeFlags.Appending | RealTimeFlags.Inserting)) != 0)
				throw new InvalidOperationException("BeginAddData and EndAddData must be called in pairs");

			this.m_realTimeFlags = this.m_realTimeFlags |
				((action == RealTimeAction.Append) ?
					RealTimeFlags.Appending : RealTimeFlags.Inserting);
			this.m_dataOldPoints = this.m_values.Points;
			this.m_addedPoints = points;
			// From here on, points holds the total count. With 8 existing points and 5 added into
			// a buffer of 10, BufferFull is set and the total is capped at 10.
			points += this.m_dataOldPoints;

			if (this.m_bufferSize != 0)
			{
				if (points > this.m_bufferSize)
				{
					this.m_realTimeFlags |= RealTimeFlags.BufferFull;
					points = this.m_bufferSize;
				}
			}

			// Points is set before updates are suspended. EndAddData resumes them.
			m_values.Points = points;
			m_values.SuspendUpdate();
		}

		/// <summary>
		/// Ends the adding of new values.
		/// </summary>
		/// <param name="scrollLabels">Specifies whether to scroll labels with data.</param>
		/// <param name="scrollToEnd">Specifies whether to scroll the axis to the end, when 
		///   moving the plot area.</param>
		public void EndAddData(bool scrollLabels, bool scrollToEnd)
		{
			if ((this.m_realTimeFlags & (RealTimeFlags.Appending | RealTimeFlags.Inserting)) == 0)
				throw new InvalidOperationException("BeginAddData and EndAddData must be called in pairs");

			bool fill = (m_realTimeFlags & RealTimeFlags.BufferFull) != 0;
			bool appending = (m_realTimeFlags & RealTimeFlags.Appending) != 0;
			int bufferHead = m_bufferHead;

			// The head moves forward when appending and backward when inserting, modulo the size.
			// With size 10, head 3 and 4 inserted, the new head is (3+10-4)%10 = 9.
			if (fill)
			{
				if (appending)
					m_bufferHead = (bufferHead + m_addedPoints) % m_bufferSize;
				else
					m_bufferHead = (bufferHead + m_bufferSize - m_addedPoints) % m_bufferSize;
			}

			bool repaintAll = true;
			Axis axisX = m_ambient.GlobalAttributes.axisX;

			if (axisX.ScrollSize != 0 || fill)
			{
				repaintAll = false;
				// In loop mode only the overwritten points are invalidated, widened by the marker
				// size plus the loop marker width, or plus 1 when no loop marker exists.
				if (m_realTimeMode == RealTimeMode.Loop)
				{
					int markerWidth = 0;

					if ((m_ambient.GlobalAttributes.typeProp & GalleryProp.Marker) != 0)
					{
						markerWidth = m_ambient.GlobalAttributes.markerSize;
						if (m_loopMarker == null)
							markerWidth++;
						else
							markerWidth += m_loopMarker.Width;
					}

					// Appending overwrites starting at the old head, while inserting starts at the
					// new head.
					int index = appending ? bufferHead : m_bufferHead;
					for (int i = 0; i < m_addedPoints; i++)
					{
						// The index is not wrapped here, so it can run past the buffer size.
						m_ambient.InvalidatePoint(index, m_ambient.GlobalAttributes.typeProp,
							true, scrollLabels, markerWidth);
						index++;
					}
				}
				else if (fill)
				{
					// In scroll mode the plot area shifts by the added count, positive when
					// appending and negative when inserting.
					m_dataOffset += m_addedPoints;
					if (appending)
						m_ambient.ScrollPlotArea(m_addedPoints, scrollLabels, false);
					else
						m_ambient.ScrollPlotArea(-m_addedPoints, scrollLabels, false);

					if (scrollLabels)
						m_labelOffset = m_dataOffset;
					if (scrollToEnd)
						axisX.ScrollPosition = appending ? axisX.ScrollSize : 0;
				}
				else if (scrollToEnd)
				{
					axisX.ScrollPosition = appending ? axisX.ScrollSize + m_addedPoints : 0;
					repaintAll = true;
				}
			}

			// Clearing these flags ends the pair, so another BeginAddData is allowed afterwards.
			this.m_realTimeFlags &= ~(RealTimeFlags.Appending | RealTimeFlags.Inserting);
			this.m_addedPoints = 0;
			m_values.ResumeUpdate();
			if (repaintAll)
				Repaint(RepaintFlags.Data | RepaintFlags.AxisXScale);
			else
				Repaint(RepaintFlags.None);
		}
		#endregion Methods that add data ///////////////////////////////////////
	}
}
