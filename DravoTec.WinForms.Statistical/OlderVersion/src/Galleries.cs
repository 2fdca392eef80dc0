/*
 * Keeps one settings object for each statistical gallery kind, plus which kind is current, and
 * pushes the current one into the attached chart as its GalleryAttributes. Save writes the
 * current-gallery enum, when the property manager allows it, and then every gallery object by
 * name; Load reads them back in the same order. Nested property-manager state reaches only the box
 * plot gallery. AttachStatistics, called directly or from RestoreFromExtensions, records the
 * chart, so ApplyGalleryAttributes does nothing until it has run.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ComponentModel;

using SysaVo.WinForms.Internal;
using SysaVo;
using System.IO;

namespace DravoTec.WinForms.Statistical
{
	/// <summary>
	/// ExpandableObjectConverter lets a property grid expand this object into its public
	/// properties; the row itself shows the ToString text.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Galleries : IPropertyManagerContainer, IPersistable
	{
		/// <summary>
		/// Positions in this table are the property-manager slots: 0 is CurrentGallery and 1 to 9
		/// are the galleries, matching PropertyIndex and the literal slots Load passes to
		/// ShouldSerialize, so reordering entries desynchronises them.
		/// </summary>
		private static readonly string[] propertyNames = new string[] { "CurrentGallery", "BoxPlot", "Histogram", "FrequencyPolygon", "Ogive", "Regression", "XChart", "RChart", "PChart", "NPChart" };

		private BoxPlot boxPlot;
		private Histogram histogram;
		private FrequencyPolygon frequencyPolygon;
		private Ogive ogive;
		private Regression regression;
		private XChart xChart;
		private RChart rChart;
		private PChart pChart;
		private NPChart npChart;
		private Gallery currentGallery;
		private Chart chart;
		/// <summary>
		/// Above zero only while AddExtensions runs; ApplyGalleryAttributes skips its work whenever
		/// it is nonzero.
		/// </summary>
		private int addingCount;

		private PropertyManager propertyManager = new PropertyManager(propertyNames, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 });

		/// <summary>
		/// Save stores the numeric value of this enum, so reordering members changes what saved
		/// data means. None is 0, the field's initial value, and the only member
		/// ApplyGalleryAttributes maps to null attributes.
		/// </summary>
		public enum Gallery
		{
			None,
			BoxPlot,
			Histogram,
			FrequencyPolygon,
			Ogive,
			Regression,
			XChart,
			RChart,
			PChart,
			NPChart,
		}

		/// <summary>
		/// Only CurrentGallery2 is referenced by name, in the CurrentGallery setter; elsewhere the
		/// same slots appear as literals.
		/// </summary>
		private static class PropertyIndex
		{
			public const int CurrentGallery2 = 0;
			public const int BoxPlot2 = 1;
			public const int Histogram2 = 2;
			public const int FrequencyPolygon2 = 3;
			public const int Ogive2 = 4;
			public const int Regression2 = 5;
			public const int XChart2 = 6;
			public const int RChart2 = 7;
			public const int PChart2 = 8;
			public const int NPChart2 = 9;
		} 

		/// <summary>
		/// Built fresh on each call with capacity 1 and holding only boxPlot at slot 1, so resolve,
		/// restore and dirty operations on nested containers reach no other gallery.
		/// </summary>
		private PropertyManager.ContainerCollection GetContainers()
		{
			PropertyManager.ContainerCollection containers = new PropertyManager.ContainerCollection(1);
			containers.Add((IPropertyManagerContainer)boxPlot, 1);
			return containers;
		}

		[CLSCompliant(false)]
		protected virtual void ResolveNestedProperties(BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)
		{
			propertyManager.SaveState(savedPropertyManagers, level, index);
			isAnyPropertyDirty = (isAnyPropertySet = false);
			this.GetContainers().ResolveNestedProperties(ref propertyManager, savedPropertyManagers, level + 1, 0, reverseOperations, ref isAnyPropertySet, ref isAnyPropertyDirty);
		}

		/// <summary>
		/// Each explicit interface member forwards to a protected virtual one, so subclasses change
		/// behaviour by overriding the virtual method.
		/// </summary>
		void SysaVo.WinForms.Internal.IPropertyManagerContainer.ResolveNestedProperties(System.IO.BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)
		{
			this.ResolveNestedProperties(savedPropertyManagers, level, index, reverseOperations, out isAnyPropertySet, out isAnyPropertyDirty);
		}

		[CLSCompliant(false)]
		protected virtual void RestorePropertyManagers(BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
		{
			// Mirrors ResolveNestedProperties: own state first, then the children starting at
			// level + 1, index 0.
			propertyManager.RestoreFromState(savedPropertyManagers, level, index);
			this.GetContainers().RestorePropertyManagers(ref propertyManager, savedPropertyManagers, level + 1, 0, reverseOperations);
		}

		void SysaVo.WinForms.Internal.IPropertyManagerContainer.RestorePropertyManagers(System.IO.BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
		{
			this.RestorePropertyManagers(savedPropertyManagers, level, index, reverseOperations);
		}

		protected virtual void ResetDirty()
		{
			this.GetContainers().ResetDirty(ref propertyManager);
		}

		void SysaVo.WinForms.Internal.IPropertyManagerContainer.ResetDirty()
		{
			this.ResetDirty();
		}

		protected virtual void MakeSetDirty()
		{
			this.GetContainers().MakeSetDirty(ref propertyManager);
		}

		void SysaVo.WinForms.Internal.IPropertyManagerContainer.MakeSetDirty()
		{
			this.MakeSetDirty();
		}

		void SysaVo.WinForms.Internal.IPersistable.Save(SysaVo.WinForms.Internal.IPersistWriter writer)
		{
			this.Save(writer);
		}

		[CLSCompliant(false)]
		protected virtual void Save(SysaVo.WinForms.Internal.IPersistWriter writer)
		{
			// The manager's own data is written before any value; only CurrentGallery is gated by
			// its slot, while all nine gallery objects are written without a check.
			propertyManager.Save(writer);
			if (propertyManager.ShouldSerialize(writer, 0))
			{
				writer.WriteEnum("CurrentGallery", (ulong)currentGallery, typeof(Gallery));
			}
			writer.WriteObject("BoxPlot", boxPlot, typeof(BoxPlot));
			writer.WriteObject("Histogram", histogram, typeof(Histogram));
			writer.WriteObject("FrequencyPolygon", frequencyPolygon, typeof(FrequencyPolygon));
			writer.WriteObject("Ogive", ogive, typeof(Ogive));
			writer.WriteObject("Regression", regression, typeof(Regression));
			writer.WriteObject("XChart", xChart, typeof(XChart));
			writer.WriteObject("RChart", rChart, typeof(RChart));
			writer.WriteObject("PChart", pChart, typeof(PChart));
			writer.WriteObject("NPChart", npChart, typeof(NPChart));
		}

		void SysaVo.WinForms.Internal.IPersistable.Load(SysaVo.WinForms.Internal.IPersistReader reader)
		{
			this.Load(reader);
		}

		[CLSCompliant(false)]
		protected virtual void Load(SysaVo.WinForms.Internal.IPersistReader reader)
		{
			propertyManager.Load(reader);
			// True when the reader's style lacks the Persistent flag; in that mode any entry that
			// is not read falls back to its default.
			bool resetMissing = (reader.Style & PersistOptions.Persistent) == 0;
			// Reset to false before each entry because a skipped read leaves it untouched, and a
			// stale true from the previous entry would wrongly suppress the reset.
			bool found = false;

			if (propertyManager.ShouldSerialize(reader, 0))
			{
				// Going through Set marks slot 0, so ShouldSerializeCurrentGallery reports it
				// afterwards.
				Gallery gallery = (Gallery)(int)reader.ReadEnum("CurrentGallery", typeof(Gallery), out found);
				if (found)
				{
					currentGallery = propertyManager.Set(gallery, 0);
				}
			}
			if (resetMissing && !found)
			{
				ResetCurrentGallery();
			}

			found = false;
			if (propertyManager.ShouldSerialize(reader, 1))
			{
				// The current instance is passed in, but the field is replaced only when the entry
				// was found.
				BoxPlot loadedBoxPlot = (BoxPlot)reader.ReadObject("BoxPlot", boxPlot, typeof(BoxPlot), out found);
				if (found)
				{
					boxPlot = loadedBoxPlot;
				}
			}
			// In a non-persistent load a missing entry sets the gallery field to a new instance,
			// so the matching public property never returns null afterwards.
			if (resetMissing && !found)
			{
				boxPlot = new BoxPlot ();
			}

			found = false;
			if (propertyManager.ShouldSerialize(reader, 2))
			{
				Histogram loadedHistogram = (Histogram)reader.ReadObject("Histogram", histogram, typeof(Histogram), out found);
				if (found)
				{
					histogram = loadedHistogram;
				}
			}
			if (resetMissing && !found)
			{
				histogram = new Histogram ();
			}

			found = false;
			if (propertyManager.ShouldSerialize(reader, 3))
			{
				FrequencyPolygon loadedFrequencyPolygon = (FrequencyPolygon)reader.ReadObject("FrequencyPolygon", frequencyPolygon, typeof(FrequencyPolygon), out found);
				if (found)
				{
					frequencyPolygon = loadedFrequencyPolygon;
				}
			}
			if (resetMissing && !found)
			{
				frequencyPolygon = new FrequencyPolygon ();
			}

			found = false;
			if (propertyManager.ShouldSerialize(reader, 4))
			{
				Ogive loadedOgive = (Ogive)reader.ReadObject("Ogive", ogive, typeof(Ogive), out found);
				if (found)
				{
					ogive = loadedOgive;
				}
			}
			if (resetMissing && !found)
			{
				ogive = new Ogive ();
			}

			found = false;
			if (propertyManager.ShouldSerialize(reader, 5))
			{
				Regression loadedRegression = (Regression)reader.ReadObject("Regression", regression, typeof(Regression), out found);
				if (found)
				{
					regression = loadedRegression;
				}
			}
			if (resetMissing && !found)
			{
				regression = new Regression ();
			}

			found = false;
			if (propertyManager.ShouldSerialize(reader, 6))
			{
				XChart loadedXChart = (XChart)reader.ReadObject("XChart", xChart, typeof(XChart), out found);
				if (found)
				{
					xChart = loadedXChart;
				}
			}
			if (resetMissing && !found)
			{
				xChart = new XChart ();
			}

			found = false;
			if (propertyManager.ShouldSerialize(reader, 7))
			{
				RChart loadedRChart = (RChart)reader.ReadObject("RChart", rChart, typeof(RChart), out found);
				if (found)
				{
					rChart = loadedRChart;
				}
			}
			if (resetMissing && !found)
			{
				rChart = new RChart ();
			}

			found = false;
			if (propertyManager.ShouldSerialize(reader, 8))
			{
				PChart loadedPChart = (PChart)reader.ReadObject("PChart", pChart, typeof(PChart), out found);
				if (found)
				{
					pChart = loadedPChart;
				}
			}
			if (resetMissing && !found)
			{
				pChart = new PChart ();
			}

			found = false;
			if (propertyManager.ShouldSerialize(reader, 9))
			{
				NPChart loadedNPChart = (NPChart)reader.ReadObject("NPChart", npChart, typeof(NPChart), out found);
				if (found)
				{
					npChart = loadedNPChart;
				}
			}
			if (resetMissing && !found)
			{
				npChart = new NPChart ();
			}
		}

		/// <summary>
		/// Designer serialization pattern: reports whether slot 0 is marked in the manager, which
		/// Set marks for CurrentGallery.
		/// </summary>
		private bool ShouldSerializeCurrentGallery()
		{
			return propertyManager.IsSet (0);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetCurrentGallery()
		{
			// The field takes whatever Reset returns for slot 0, with None supplied as the
			// default.
			currentGallery = propertyManager.Reset<Gallery>(0, Gallery.None);
		}

		/// <summary>
		/// Every gallery is created here, so the public properties are non-null from construction;
		/// currentGallery starts as None and chart stays null until AttachStatistics.
		/// </summary>
		public Galleries()
		{
			boxPlot = new BoxPlot ();
			regression = new Regression ();
			histogram = new Histogram ();
			frequencyPolygon = new FrequencyPolygon ();
			ogive = new Ogive ();
			xChart = new XChart ();
			rChart = new RChart ();
			pChart = new PChart ();
			npChart = new NPChart ();
		}

		/// <summary>
		/// Unlike Current, setting this only stores the value through slot 0 and does not update
		/// the chart.
		/// </summary>
		internal Gallery CurrentGallery
		{
			get
			{
				return currentGallery;
			}
			set
			{
				currentGallery = propertyManager.Set (value, PropertyIndex.CurrentGallery2);
			}
		}

		internal void AddExtensions(ExtensionCollection extensions)
		{
			// A counter, not a flag, so an overlapping call cannot end the guard early; while it
			// is above zero ApplyGalleryAttributes does nothing.
			addingCount++;
			extensions.Add (boxPlot);
			extensions.Add (histogram);
			extensions.Add (frequencyPolygon);
			extensions.Add (ogive);
			extensions.Add (regression);
			extensions.Add (xChart);
			extensions.Add (rChart);
			extensions.Add (pChart);
			extensions.Add (npChart);
			addingCount--;
		}	

		internal void RemoveExtensions(ExtensionCollection extensions)
		{
			// Removes the same nine objects in the reverse of the order AddExtensions added them.
			extensions.Remove (npChart);
			extensions.Remove (pChart);
			extensions.Remove (rChart);
			extensions.Remove (xChart);
			extensions.Remove (regression);
			extensions.Remove (ogive);
			extensions.Remove (frequencyPolygon);
			extensions.Remove (histogram);
			extensions.Remove (boxPlot);
		}

		internal void AttachStatistics(Statistics statistics)
		{
			// Each gallery receives the same Statistics object; the P and NP charts are called
			// through their SpcChart base type.
			regression.AttachStatistics (statistics);
			histogram.Attach (statistics);
			frequencyPolygon.Attach (statistics);
			ogive.Attach (statistics);
			boxPlot.AttachStatistics (statistics);
			xChart.AttachStatistics (statistics);
			rChart.AttachStatistics (statistics);
			((SpcChart)pChart).AttachStatistics (statistics);
			((SpcChart)npChart).AttachStatistics (statistics);
			// Captured last; from here on ApplyGalleryAttributes can write to this chart.
			chart = statistics.Chart;
		}

		internal void RestoreFromExtensions(ExtensionCollection extensions, Statistics statistics)
		{
			// Every field is replaced by whatever the collection returns for that exact type, and
			// then all are re-attached, which also refreshes chart.
			regression = (Regression)extensions.Find (typeof (Regression));
			histogram = (Histogram)extensions.Find (typeof (Histogram));
			frequencyPolygon = (FrequencyPolygon)extensions.Find (typeof (FrequencyPolygon));
			ogive = (Ogive)extensions.Find (typeof (Ogive));
			boxPlot = (BoxPlot)extensions.Find (typeof (BoxPlot));
			xChart = (XChart)extensions.Find (typeof (XChart));
			rChart = (RChart)extensions.Find (typeof (RChart));
			pChart = (PChart)extensions.Find (typeof (PChart));
			npChart = (NPChart)extensions.Find (typeof (NPChart));
			this.AttachStatistics (statistics);
		}

		internal void ApplyGalleryAttributes()
		{
			// Does nothing before AttachStatistics or while AddExtensions is running.
			if (chart != null && addingCount == 0)
			{
				// Example: with Current set to Ogive the chart gets the ogive object; with None,
				// or any value not listed, it gets null.
				switch (CurrentGallery)
				{
					case Gallery.BoxPlot:
						chart.GalleryAttributes = boxPlot;
						break;
					case Gallery.Regression:
						chart.GalleryAttributes = regression;
						break;
					case Gallery.Histogram:
						chart.GalleryAttributes = histogram;
						break;
					case Gallery.FrequencyPolygon:
						chart.GalleryAttributes = frequencyPolygon;
						break;
					case Gallery.Ogive:
						chart.GalleryAttributes = ogive;
						break;
					case Gallery.XChart:
						chart.GalleryAttributes = xChart;
						break;
					case Gallery.RChart:
						chart.GalleryAttributes = rChart;
						break;
					case Gallery.PChart:
						chart.GalleryAttributes = pChart;
						break;
					case Gallery.NPChart:
						chart.GalleryAttributes = npChart;
						break;
					default:
						chart.GalleryAttributes = null;
						break;
				}
			}
		}

		/// <summary>
		/// Matches exact types only, so a type derived from Histogram falls to None; the chart is
		/// not updated here.
		/// </summary>
		internal void SetGalleryFromType(Type galleryType)
		{
			if (galleryType == typeof(BoxPlot))
			{
				CurrentGallery = Gallery.BoxPlot;
			}
			else if (galleryType == typeof(Regression))
			{
				CurrentGallery = Gallery.Regression;
			}
			else if (galleryType == typeof(Histogram))
			{
				CurrentGallery = Gallery.Histogram;
			}
			else if (galleryType == typeof(FrequencyPolygon))
			{
				CurrentGallery = Gallery.FrequencyPolygon;
			}
			else if (galleryType == typeof(Ogive))
			{
				CurrentGallery = Gallery.Ogive;
			}
			else if (galleryType == typeof(XChart))
			{
				CurrentGallery = Gallery.XChart;
			}
			else if (galleryType == typeof(RChart))
			{
				CurrentGallery = Gallery.RChart;
			}
			else if (galleryType == typeof(PChart))
			{
				CurrentGallery = Gallery.PChart;
			}
			else if (galleryType == typeof(NPChart))
			{
				CurrentGallery = Gallery.NPChart;
			}
			else
			{
				CurrentGallery = Gallery.None;
			}
		}
	
		public override string ToString()
		{
			return "Gallery Types";
		}

		/// <summary>
		/// The public setter both records the choice and applies it to the chart at once.
		/// </summary>
		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.DefaultValue(Gallery.None)]
		public Gallery Current
		{
			get
			{
				return CurrentGallery;
			}
			set
			{
				CurrentGallery = value;
				this.ApplyGalleryAttributes();
			}
		}

		/// <summary>
		/// Read-only, with content serialization, so designers edit the existing object; a
		/// non-persistent Load can replace the field, leaving earlier references stale.
		/// </summary>
		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.DesignerSerializationVisibility (DesignerSerializationVisibility.Content)]
		public BoxPlot BoxPlot
		{
			get
			{
				return boxPlot;
			}
		}

		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.DesignerSerializationVisibility (DesignerSerializationVisibility.Content)]
		public Histogram Histogram
		{
			get
			{
				return histogram;
			}
		}
						
		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.DesignerSerializationVisibility (DesignerSerializationVisibility.Content)]
		public FrequencyPolygon FrequencyPolygon
		{
			get
			{
				return frequencyPolygon;
			}
		}

		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.DesignerSerializationVisibility (DesignerSerializationVisibility.Content)]
		public Ogive Ogive
		{
			get
			{
				return ogive;
			}
		}

		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.DesignerSerializationVisibility (DesignerSerializationVisibility.Content)]
		public Regression Regression
		{
			get
			{
				return regression;
			}
		}
	
		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.DesignerSerializationVisibility (DesignerSerializationVisibility.Content)]
		public XChart XChart
		{
			get
			{
				return xChart;
			}
		}

		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.DesignerSerializationVisibility (DesignerSerializationVisibility.Content)]
		public RChart RChart
		{
			get
			{
				return rChart;
			}
		}

		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.DesignerSerializationVisibility (DesignerSerializationVisibility.Content)]
		public PChart PChart
		{
			get
			{
				return pChart;
			}
		}

		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.DesignerSerializationVisibility (DesignerSerializationVisibility.Content)]
		public NPChart NPChart
		{
			get
			{
				return npChart;
			}
		}
	}
}
