/*
 * These Chart members write or read the chart's persisted state through an IPersistBase, one
 * section at a time: flags and styles, a key/value string table, the palette, extensions, and the
 * bars and frame layout. Each section method takes a saving flag so one code path serves both
 * directions, and a legacy flag that selects an older layout. On load, values are pushed back into
 * the chart through its setters (SetChartStyles, SetMessageText, dockable bar and command binding)
 * rather than only into fields. Two helpers strip an attribute code from every attribute set and
 * gather axes from all panes.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Runtime.Serialization;
using System.Drawing.Printing;
using System.Windows.Forms;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	public partial class Chart : Control, IDeserializationCallback, IFrameClient, IAdornmentHost, IContainerX, IDualData, IDataAmbient, IPaintDCHost, IPersistable, ISerializable, ISupportInitialize
	{
		#region Methods

		/// <summary>
		/// The current layout stores each enum whole, with its default; the legacy layout stores
		/// single bits under their own names, and ChartHelpers.SerializeFlag merges each mask into
		/// the running value.
		/// </summary>
		private void SerializeFlags(bool saving, IPersistBase persist, bool legacy)
		{
			ChartStyles styles = chartStyles;

			if (!legacy)
			{
				allowChanges = (AllowChanges)persist.Serialize("AllowChanges", (Enum)allowChanges, (Enum)DravoTec.WinForms.AllowChanges.Default);
				styles = (ChartStyles)persist.Serialize("ExtraStyle", (Enum)chartStyles, (Enum)ChartStyles.Default);
			}
			else
			{
				// The legacy layout has no ExtraStyle key, so styles starts from the current
				// chartStyles and only the listed masks are changed.
				uint bits = (uint)allowChanges;
				bits = ChartHelpers.SerializeFlag(persist, "AllowDrag", bits, 1u, false, true);
				allowChanges = (AllowChanges)bits;

				bits = (uint)styles;
				bits = ChartHelpers.SerializeFlag(persist, "CrossHairs", bits, 65536u, false, true);
				bits = ChartHelpers.SerializeFlag(persist, "ContextMenus", bits, 262144u, true, true);
				bits = ChartHelpers.SerializeFlag(persist, "ToolTips", bits, 131072u, true, true);
				bits = ChartHelpers.SerializeFlag(persist, "Monochrome", bits, 512u, false, true);
				styles = (ChartStyles)bits;
			}

			if (!saving)
			{
				// Loaded styles go through SetChartStyles instead of being written to chartStyles
				// directly; on save, styles came from chartStyles, so nothing needs applying.
				SetChartStyles(styles);
			}
		}


		/// <summary>
		/// The stream holds a presence flag, then Key/Value pairs, closed by an empty Key that the
		/// reader treats as the end.
		/// </summary>
		private void SerializeStringTable(bool saving, IPersistBase persist)
		{
			bool hasTable = (messages != null);
			persist.Serialize("StringTable", ref hasTable, false);
			if (!hasTable)
			{
				return;
			}

			string value;
			if (saving)
			{
				foreach (string key in messages.Keys)
				{
					value = key;
					persist.Serialize("Key", ref value);

					value = (string)messages[key];
					persist.Serialize("Value", ref value);
				}

				value = string.Empty;
				persist.Serialize("Key", ref value);
				return;
			}

			value = string.Empty;
			string name = string.Empty;
			while (true)
			{
				// A null or empty key ends the loop, which matches the empty terminator written on
				// save.
				persist.Serialize("Key", ref name);

				if (name == null || name.Length == 0)
				{
					return;
				}

				persist.Serialize("Value", ref value);

				SetMessageText(name, value);
			}
		}


		/// <summary>
		/// Legacy files keep only the palette name; a palette named "Default" is not written, and a
		/// missing name on load falls back to "Default".
		/// </summary>
		private void SerializePalette(bool saving, IPersistBase persist, bool legacy)
		{
			if (legacy)
			{
				string name = palette.Name;
				if (!saving || name != "Default")
				{
					persist.Serialize("Palette", ref name);

					if (!saving)
					{
						if (name == null)
						{
							name = "Default";
						}
						palette = new DravoTec.WinForms.Internal.Palette(name);
					}
				}
				return;
			}

			if (!saving)
			{
				// A fresh Palette is created before reading so Serialize has an instance to fill.
				palette = new DravoTec.WinForms.Internal.Palette();
			}
			palette = (DravoTec.WinForms.Internal.Palette)persist.Serialize("Palette", (object)palette, (string)null, ObjFlags.None);
		}


		private void SerializeExtensions(bool saving, IPersistBase persist, bool legacy)
		{
			if (saving)
			{
				persist.Serialize("Extensions", extensions, "ExtensionCollection", ObjFlags.None);
				return;
			}

			// On a legacy load with an existing collection, the persist's CreateObjectDelegate is
			// swapped for the collection's handler, which keeps the previous delegate; it is
			// restored once Extensions is read.
			EventHandler previous = null;
			bool hooked = false;

			if (legacy && extensions != null)
			{
				previous = persist.CreateObjectDelegate;
				hooked = true;
				extensions.CreateObjectDelegate = previous;
				persist.CreateObjectDelegate = new EventHandler(extensions.OnCreateSerializedObject);
			}
			else
			{
				ApplyChangeFlags(ChartChangeFlags.l);
			}

			extensions = (ExtensionCollection)persist.Serialize("Extensions", extensions, "ExtensionCollection", ObjFlags.None);

			if (hooked)
			{
				persist.CreateObjectDelegate = previous;
			}
		}


		/// <summary>
		/// Order matters: commands are read before the bars so the bars can be bound to them at the
		/// end, and bit 0x800000 of FileContents skips the data grid.
		/// </summary>
		private void SerializeLayout(bool saving, IPersistBase persist, bool legacy)
		{
			if (!legacy)
			{
				CommandCollection previous = commands;
				commands = (CommandCollection)persist.Serialize(null, commands, "CommandCollection", ObjFlags.None);

				if (!saving && commands != null)
				{
					// The second argument reports whether reading replaced the command collection
					// instance.
					EnsureCommands(true, previous != commands, true);
				}
			}

			toolBar = (ToolBar)persist.Serialize("ToolBar", toolBar, "ToolBar", ObjFlags.None);

			menuBar = (ToolBar)persist.Serialize("MenuBar", menuBar, "ToolBar", ObjFlags.None);

			legendBox = (LegendBox)persist.Serialize("LegendBox", legendBox, "LegendBox", ObjFlags.None);

			if ((persist.FileContents & 0x800000) == 0)
			{
				dataGrid = (DataGrid)persist.Serialize("DataGrid", dataGrid, "DataGrid", ObjFlags.None);
			}

			if (legacy)
			{
				if (saving)
				{
					persist.Serialize("Border", frame.Border, null, (DravoTec.WinForms.Internal.ObjFlags)64);

					persist.Serialize("Background", frame.Background, null, (DravoTec.WinForms.Internal.ObjFlags)64);
				}
				else
				{
					IAdornment adornment = (IAdornment)persist.Serialize("Border", frame.Border, null, (DravoTec.WinForms.Internal.ObjFlags)64);
					// When the read adornment is null and bit 1 of persist.Flags is set, the
					// current adornment is kept.
					if (adornment != null || ((int)persist.Flags & 1) == 0)
					{
						frame.Border = adornment;
					}

					adornment = (IAdornment)persist.Serialize("Background", frame.Background, null, (DravoTec.WinForms.Internal.ObjFlags)64);
					if (adornment != null || ((int)persist.Flags & 1) == 0)
					{
						frame.Background = adornment;
					}

					ApplyDockableBar(toolBar);
					ApplyDockableBar(menuBar);
					ApplyDockableBar(legendBox);
					ApplyDockableBar(dataGrid);
				}
			}
			else
			{
				if (!saving)
				{
					// The draw surface is detached before the frame object is replaced.
					SetDrawSurfaceAttached(false);
				}
				frame = (DockableFrame)persist.Serialize(null, frame, null, ObjFlags.None);
			}

			if (!saving)
			{
				EnsureCommands(false, false, false);

				CommandBinder.BindBarIfPresent(commands, toolBar, false, this.InteractiveImage);
				CommandBinder.BindBarIfPresent(commands, menuBar, true, this.InteractiveImage);
			}
		}

		/// <summary>
		/// A bar already in a frame has Visible reassigned to its own value; a bar with no frame is
		/// added as a new dockable bar.
		/// </summary>
		private void ApplyDockableBar(IDockableBar bar)
		{
			if (bar == null)
			{
				return;
			}

			if (bar.Frame != null)
			{
				bar.Visible = bar.Visible;
			}
			else
			{
				AddDockableBar(bar);
			}
		}


		/// <summary>
		/// Returns true only when neither the series nor the point attribute set exists and there
		/// are no conditional attributes left.
		/// </summary>
		internal bool RemoveAttribute(AttributeCode code)
		{
			if (seriesAttributes != null)
			{
				seriesAttributes.RemoveAttributeFromAll(code);
			}

			if (pointAttributes != null)
			{
				pointAttributes.RemoveAttributeFromAll(code);
			}

			// Clears the code's multi flag from the global mask with AND NOT.
			globalAttributes.MultiMask = (DravoTec.WinForms.Internal.MultiFlag)((long)globalAttributes.MultiMask & ~(long)DravoTec.WinForms.Internal.AttributesBase.AttributeCodeToMultiFlag(code));

			if (pointAttributes != null || seriesAttributes != null)
			{
				return false;
			}

			return conditionalAttributes == null || conditionalAttributes.Count == 0;
		}

		/// <summary>
		/// Axes from each pane come first, in pane order, then the X axes if requested.
		/// </summary>
		internal Axis[] GetAxes(bool includeAxesX)
		{
			ArrayList list = new ArrayList();

			foreach (Pane pane in panes)
			{
				list.AddRange(pane.Axes);
			}

			if (includeAxesX)
			{
				list.AddRange(axisXCollection);
			}

			Axis[] axes = new Axis[list.Count];
			list.CopyTo(axes);
			return axes;
		}

		#endregion Methods 
	}
}
