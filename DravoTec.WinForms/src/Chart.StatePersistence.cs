/*
 * Saves and loads the chart's whole state through an IPersistBase, and rebuilds the chart's
 * internal links after a load. SerializeState runs one sequence of pb.Serialize calls for both
 * directions, assigning each returned value back to its field, so keys must stay in the same order
 * for saving and loading. Which sections run depends on the FileContents bits and the template
 * flag. While it runs, layout is suppressed and global attributes are switched off. After a load,
 * the deserialization callback re-binds the child objects, re-enables everything and repaints. The
 * same type also hosts adornments, drawing the chart title for them, and loads localized strings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Windows.Forms;
using System.Globalization;

using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	public partial class Chart : Control, IDeserializationCallback, IFrameClient, IAdornmentHost, IContainerX, IDualData, IDataAmbient, IPaintDCHost, IPersistable, ISerializable, ISupportInitialize, IChartConfig
	{
		/// <summary>
		/// Bits tested against pb.Flags: merge makes a load keep the current global attributes (see
		/// the reset below), and template skips the build header, license, string table and data.
		/// </summary>
		private const int PersistMergeFlag = 1;
		private const int PersistTemplateFlag = 2;
		/// <summary>
		/// Bits 0xE0 are copied from stateFlags into pb.Flags on load and cleared from stateFlags
		/// before a save.
		/// </summary>
		private const int PersistFormatMask = 0xE0;
		/// <summary>
		/// Written as "_Build" on save; loading rejects any file whose stored build is above this
		/// value.
		/// </summary>
		private const int CurrentBuild = 10;

		static internal ResourceManager CreateResourceManager(string name, Type t) { return new ResourceManager(GetQualifiedName(name), typeof (Chart).Assembly, t); }
		/// <summary>
		/// For example "Title" gives "_Title_pers"; the invariant culture keeps keys the same under
		/// every locale.
		/// </summary>
		static internal string FormatPersistKey(string name) { return string.Format (CultureInfo.InvariantCulture, "_{0}_pers", name); }

		/// <summary>
		/// If the culture is inherited from the ambient, the current UI culture is used; otherwise
		/// the stored culture is used.
		/// </summary>
		internal CultureInfo CultureResource { get { return ambientCulture.IsFromAmbient ? CultureInfo.CurrentUICulture : ambientCulture.Get(null); } }

		internal ResourceSet LoadResourceSet(String name, Type t)
		{
			ResourceManager rm = CreateResourceManager(name, t);
			// Both flags set means the set is created if needed and parent cultures are tried as
			// fallbacks.
			return rm.GetResourceSet(this.CultureResource, true, true);
		}

		/// <summary>
		/// Loads the strings only once, so later culture changes do not reload them.
		/// </summary>
		internal void EnsureStrings()
		{
			if (localResources == null)
				localResources = LoadResourceSet("CfxStrings", null);
		}

		/// <summary>
		/// Any stored flag other than None counts as an error.
		/// </summary>
		internal bool HasLicenseError { get { return layoutManager.GetStoredFlags () != LicenseFlags.None; } }

		internal bool IsSerializing { get { return (stateFlags & ChartState.Serializing) != 0; } }

		/// <summary>
		/// Only ChartTitle maps to a title (the top-docked primary one); every other element, or a
		/// missing collection, gives null.
		/// </summary>
		private Title FindTitle(AdornmentElement element)
		{
			if (titles == null)
				return null;

			switch (element)
			{
				case AdornmentElement.ChartTitle:
					return titles.FindByDock (DockArea.Top, TitleFlags.Primary);
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns the boxed text height of the chart title, or null when there is no such title.
		/// </summary>
		object IAdornmentHost.GetElementInfo(IGraphicsEx g, AdornmentElement element)
		{
			if (element == AdornmentElement.ChartTitle)
			{
				Title title = FindTitle (element);
				if (title != null)
					return title.GetTextHeight (g);
			}
			return null;
		}

		/// <summary>
		/// Only Background is handled: a Color is set directly, and any other value is taken as an
		/// ElementColor.
		/// </summary>
		void IAdornmentHost.SetElementInfo(AdornmentElement element, object value)
		{
			switch (element)
			{
				case AdornmentElement.Background:
					if (value is Color) ambientBackColor.Set ((Color)value);
					else ambientBackColor.Element = (ElementColor)value;
					break;
			}
		}

		/// <summary>
		/// With a graphics object the title is drawn and marked AdornmentDrawn; with null it is
		/// only marked AdornmentPending. In both cases the frame is asked to show it.
		/// </summary>
		void IAdornmentHost.DrawElement(IGraphicsEx g, AdornmentElement element, ref Rectangle rc)
		{
			Title title = FindTitle (element);
			if (title == null)
				return;

			if (g != null)
			{
				GalleryPaintMark p = new GalleryPaintMark (g);
				title.DrawTitle (p, null, ref rc, true, HighlightState.Normal);
				title.Flags |= TitleFlags.AdornmentDrawn;
			}
			else
				title.Flags |= TitleFlags.AdornmentPending;

			frame.AddObjectToShow (title);
		}

		/// <summary>
		/// Uses the frame's background and the control's BackColor; does nothing while there is no
		/// frame.
		/// </summary>
		void IAdornmentHost.PaintBackground(ref PaintInfo pi, ref Rectangle rc, DockBorder iDockBorderVisible)
		{
			if (frame != null)
				ChartHelpers.PaintBackground (ref pi, ref rc, frame.Background, this.BackColor);
		}

		IFrameAmbient IAdornmentHost.FrameAmbient { get { return this; } }

		/// <summary>
		/// Runs at the end of every load. Global attributes are bound first so the horizontal flag
		/// can be computed before the children are re-parented to this chart.
		/// </summary>
		void IDeserializationCallback.OnDeserialization (object sender)
		{
			globalAttributes.BindChart (this);
			scaleInfo.m_bHorizontal = globalAttributes.ComputeHorizontal ();
			(this as IAmbient).ReloadLegendBox ();

			AmbientUtils.SetAmbient (titles, this);
			AmbientUtils.SetAmbient (dataValues, this);
			AmbientUtils.SetAmbient (seriesAttributes, this);
			AmbientUtils.SetAmbient (pointAttributes, this);
			AmbientUtils.SetAmbient (printer, this);
			AmbientUtils.SetAmbient (conditionalAttributes, this);
			AmbientUtils.SetAmbient (panes, this);
			AmbientUtils.SetAmbient (axisXCollection, this);
			AmbientUtils.SetAmbient (dataGrid, this);
			AmbientUtils.SetAmbient (legendBox, this);
			AmbientUtils.SetAmbient (toolBar, this);
			AmbientUtils.SetAmbient (menuBar, this);
			AmbientUtils.SetAmbient (chartMargins, this);
			AmbientUtils.SetAmbient (attributes3D, this);

			// Adornments need this chart as their host before layout runs.
			this.AttachAdornment (adornment);
			this.AttachAdornment (frame.Border);
			this.AttachAdornment (frame.Background);

			if (dataSourceConfig != null)
				dataSourceConfig.SetChart (this);

			if (personalizeAttributes != null) personalizeAttributes.AttachChart (this);

			// Reattaches extensions and activates the gallery that DisableGlobalAttributes
			// switched off.
			EnableGlobalAttributes ();

			// A nonzero CompactedBy read with the data makes the loaded values compact again.
			if (dataValues.CompactedBy != 0d)
				dataValues.Compact (dataValues.CompactedBy);

			ApplyDoubleBuffer ();
			RefreshLayout ();

			if (conditionalAttributes != null)
				conditionalAttributes.Recalculate();

			RepaintFor((RepaintFlags)6230271);
		}

		private void AttachAdornment (IAdornment adornment)
		{
			if (adornment != null)
				adornment.Host = this;
		}

		void IPersistable.Serialize (bool bSaving, IPersistBase pb)
		{
			this.SerializeState (bSaving, pb);
		}

		/// <summary>
		/// bSaving selects the direction; the header check and version check throw FormatException.
		/// </summary>
		private void SerializeState(bool bSaving, IPersistBase pb)
		{
			int nBuild = CurrentBuild;
			bool bTemplate = ((int)pb.Flags & PersistTemplateFlag) != 0;

			// Fails on a bad header before any chart state has been touched.
			if (!pb.Start(scaleInfo, "CFX7", PersFlags.None))
				throw new FormatException(this.LookupResource ("InvalidFileFormat"));

			// Blocks layout for the whole pass; it is decremented on the version error and again
			// near the end.
			frame.IgnoreLayout++;

			// When saving a template, an empty conditional collection is dropped so it is not
			// written, and the legend box is reloaded to match.
			if (bSaving && ((int)pb.Flags & PersistTemplateFlag) != 0 && conditionalAttributes != null && conditionalAttributes.Count == 0)
			{
				conditionalAttributes = null;
				(this as IAmbient).ReloadLegendBox ();
			}

			// Sets Serializing and detaches the gallery and extensions. A save undoes this at the
			// end, and a load undoes it through the deserialization callback.
			DisableGlobalAttributes ();
			// For templates fi stays at pb's value, because the header block below is skipped.
			FileContents fi = (FileContents)pb.FileContents;

			if (!bTemplate)
			{
				// Saving writes 10; loading replaces nBuild with the stored build. A newer file
				// restores layout and global attributes before throwing.
				pb.Serialize ("_Build", ref nBuild, nBuild);
				if (nBuild > CurrentBuild)
				{
					frame.IgnoreLayout--;
					EnableGlobalAttributes ();
					throw new FormatException(this.LookupResource ("InvalidFileVersion"));
				}

				pb.Serialize ("CodePage", ref codePage, 0);
				// The contents mask round-trips; on load it is stored back on pb.
				fi = (FileContents) pb.Serialize (null, (Enum)fi, (Enum)fi);
				if (!bSaving)
					pb.FileContents = (int) fi;

				if (bSaving)
				{
					// Saving clears bits 0xE0 and marks the state Persisted before it is written.
					stateFlags = (ChartState)((int)stateFlags & ~PersistFormatMask);
					stateFlags |= ChartState.Persisted;
				}

				ChartState loadedFlags = (ChartState) pb.Serialize ("InternalFlags", (Enum)stateFlags, (Enum)stateFlags);
				if (!bSaving)
				{
					// For example, loaded flags with 0xA0 in the low byte add 0xA0 to pb.Flags.
					pb.Flags |= (PersFlags)((int)loadedFlags & PersistFormatMask);
					// The low 16 bits come from the file and bits 16–30 are kept from the live
					// state. Loaded 0x000300A5 with current 0x00050010 gives 0x000500A5.
					stateFlags = (ChartState)(((int)loadedFlags & 0xFFFF) | ((int)stateFlags & 0x7FFF0000));
				}
			}

			// Templates never read a build, so they report CurrentBuild.
			pb.FileVersion = nBuild;

			// License data is never part of a template.
			if ((fi & FileContents.License) != 0 && !bTemplate)
				this.SerializeLicense (bSaving, pb);

			if ((fi & FileContents.General) != 0)
			{
				// The third argument is the default that goes with each key.
				smoothFlags = (SmoothFlags) pb.Serialize ("Antialiasing", (Enum)smoothFlags, (Enum)(SmoothFlags)11);
				templateFileContents = (FileContents) pb.Serialize ("TemplateMask", (Enum)templateFileContents, (Enum)FileContents.Template);
				chartMargins = (Margins)pb.Serialize ("Margins", chartMargins, "Margins", (ObjFlags)128);
				attributes3D = (Attributes3D) pb.Serialize ("View3D", attributes3D, "Attributes3D", ObjFlags.None);
				axesLook = (AxesStyle) pb.Serialize ("AxesStyle", (Enum)axesLook, (Enum)AxesStyle.FlatFrame);
				this.SerializeFlags (bSaving, pb, bTemplate);
				pb.Serialize ("ToolTipFormat", ref templateText);
				personalizeAttributes = (PersonalizeAttributes) pb.Serialize ("Personalize", personalizeAttributes, "PersonalizeAttributes", ObjFlags.None);

				if (!bTemplate)
					this.SerializeStringTable (bSaving, pb);

				ambientCulture.Serialize ("Culture", bSaving, pb);
				highlightAttributes = (HighlightAttributes) pb.Serialize ("Highlight", highlightAttributes, "HighlightAttributes", ObjFlags.ForceLoad);
			}

			if ((fi & FileContents.ColorsAndStyles) != 0)
			{
				ambientBackColor.Serialize ("BackColor", pb);
				ambientForeColor.Serialize ("PlotAreaColor", pb);
				ambientBorderColor.Serialize ("ForeColor", pb);
				pb.Serialize ("PageColor", ref pageColor);
				adornment = (IAdornment) pb.Serialize ("InsideBackObject", adornment, null, (ObjFlags)64);
			}

			if ((fi & FileContents.Fonts) != 0)
				pb.Serialize ("Font", ref chartFont);

			// Data is excluded from templates. On load, dataValues2 refers to the loaded values
			// and random data is attached to them. Scale data is refreshed in both directions.
			if ((fi & FileContents.Data) != 0 && !bTemplate)
			{
				dataValues = (DataValues) pb.Serialize ("Data", dataValues, "DataValues", ObjFlags.None);
				randomData = (RandomData) pb.Serialize ("RandomData", randomData, "RandomData", ObjFlags.None);
				if (!bSaving)
				{
					dataValues2 = dataValues;
					if (randomData != null)
						randomData.Attach (dataValues);
				}
				scaleInfo.RefreshData ();
			}

			// Panes and X axes are handled whatever the contents mask says.
			panes = (PaneCollection) pb.Serialize ("Panes", panes, "PaneCollection", ObjFlags.Nullable | ObjFlags.ForceLoad);
			axisXCollection = (AxisXCollection) pb.Serialize ("AxesX", axisXCollection, "AxisXCollection", ObjFlags.Nullable | ObjFlags.ForceLoad);

			// Files before build 2 have no Zoom key, so isInitialized is left unchanged.
			if ((fi & FileContents.ScrollZoomInfo) != 0 && nBuild >= 2)
				pb.Serialize ("Zoom", ref isInitialized, false);

			// Read before the per-point block, because its count decides whether points are
			// handled at all.
			conditionalAttributes = (ConditionalAttributesCollection) pb.Serialize ("ConditionalAttributes", conditionalAttributes, "ConditionalAttributesCollection", ObjFlags.Nullable);

			// A plain load resets global attributes to their defaults before reading. A merge load
			// keeps the current values, so the file overlays them.
			if (!bSaving && ((int)pb.Flags & PersistMergeFlag) == 0)
			{
				ChartHelpers.Release (globalAttributes);
				globalAttributes.InitializeAttributes (this);
			}

			globalAttributes = (GlobalAttributes) pb.Serialize ("AllSeries", globalAttributes, "GlobalAttributes", ObjFlags.None);

			if ((fi & FileContents.SeriesAttributes) != 0)
			{
				// On load the collection is created only if the stream holds the key, and it is
				// sized to the data before reading.
				if (!bSaving && seriesAttributes == null && pb.CanSerialize ("series"))
				{
					seriesAttributes = new SeriesAttributesCollection(this);
					seriesAttributes.SyncWithData (dataValues2);
				}
				seriesAttributes = (SeriesAttributesCollection) pb.Serialize ("Series", seriesAttributes, "SeriesAttributesCollection", ObjFlags.Nullable);
			}

			if ((fi & FileContents.PerPointAttributes) != 0)
			{
				// When conditional attributes exist, per-point attributes are not handled; a load
				// clears them.
				if (conditionalAttributes != null && conditionalAttributes.Count != 0)
				{
					if (!bSaving)
						pointAttributes = null;
				}
				else
				{
					if (!bSaving && pointAttributes == null && pb.CanSerialize ("Points"))
						pointAttributes = new PointAttributesCollection(this);

					pointAttributes = (PointAttributesCollection) pb.Serialize ("Points", pointAttributes, "PointAttributesCollection", ObjFlags.Nullable);
				}
			}

			if ((fi & FileContents.Titles) != 0)
				titles = (TitleCollection) pb.Serialize ("Titles", titles, "TitleCollection", ObjFlags.Nullable);

			if ((fi & FileContents.ColorsAndStyles) != 0)
				this.SerializePalette (bSaving, pb, bTemplate);

			if ((fi & FileContents.PrinterInfo) != 0)
			{
				printer = (Printer) pb.Serialize ("Printer", printer, "Printer", ObjFlags.None);
			}

			if ((fi & FileContents.Extensions) != 0)
			{
				// The ReuseExtensions bit is passed through as a flag.
				bool hasReusableExtensions = (fi & FileContents.ReuseExtensions) != 0;
				this.SerializeExtensions (bSaving, pb, hasReusableExtensions);
			}

			if ((fi & FileContents.DockableBars) != 0)
				this.SerializeLayout (bSaving, pb, bTemplate);

			if ((fi & FileContents.DataBind) != 0)
				dataSourceConfig = (DataSourceSettings) pb.Serialize ("DataSourceSettings", dataSourceConfig, "DataSourceSettings", ObjFlags.None);

			// Layout is unblocked and pb is disposed before the chart is re-bound, so pb cannot be
			// used after this call.
			frame.IgnoreLayout--;
			((IDisposable)pb).Dispose();

			// Saving only re-enables the attributes; loading hands off to the callback, which also
			// repaints.
			if (bSaving)
			{
				EnableGlobalAttributes ();
				return;
			}

			((IDeserializationCallback)this).OnDeserialization (null);

			// Templates, and files without scale data, also get a resize repaint.
			if (bTemplate || (fi & FileContents.Scale) == 0)
				RepaintFor(RepaintFlags.Resize);
		}

		/// <summary>
		/// Paired with EnableGlobalAttributes, which restores these in the reverse order.
		/// </summary>
		private void DisableGlobalAttributes ()
		{
			stateFlags |= ChartState.Serializing;
			globalAttributes.ActivateGallery (false);
			if (extensions != null)
				extensions.AttachToChart (null);
		}

		private void EnableGlobalAttributes ()
		{
			stateFlags &= ~ChartState.Serializing;
			if (extensions != null)
				extensions.AttachToChart (this);
			globalAttributes.ActivateGallery (true);
		}

		/// <summary>
		/// The key and the stored flags go through pb under empty names, in that order, with None
		/// as the flags' default.
		/// </summary>
		private void SerializeLicense (bool writing, IPersistBase pb)
		{
			string key = layoutManager.LicenseKey;
			pb.Serialize ("", ref key);
			LicenseFlags flags = layoutManager.GetStoredFlags();
			flags = (LicenseFlags) pb.Serialize ("", (Enum)flags, (Enum)LicenseFlags.None);
		}
	}
}
