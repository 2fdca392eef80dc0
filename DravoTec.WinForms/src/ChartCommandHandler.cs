/*
 * Keeps a chart's menu and toolbar commands in step with the chart's state, and carries out those
 * commands when the user picks them. Initialize binds the handler to one chart and hooks the
 * command collection's command, measure and draw events, so it must run before any other method.
 * UpdateCommandStates reads the chart and its gallery flags and sets the Checked and Enabled marks
 * on commands found by fixed indices, or by ID minus 0x7300. HandleCommandEvent passes each event
 * through RouteCommand and then, if nothing handled it, through ExecuteCommand and
 * ExecuteDialogCommand, which change the chart and report whether the user changed it.
 * OnMeasureItem and OnDrawItem size and paint the color swatch and palette items.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Security;
using System.Windows.Forms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	internal class ChartCommandHandler 
	{
		internal const DravoTec.WinForms.CommandId ToggleCommandOne = (DravoTec.WinForms.CommandId)29951;
		internal const DravoTec.WinForms.CommandId ToggleCommandTwo = (DravoTec.WinForms.CommandId)29952;
		private const int RotationStep = 15;
		/// <summary>
		/// Galleries with a value up to this limit have their command found through CommandBinder;
		/// higher values are looked up as command IDs.
		/// </summary>
		private const int LastBuiltInGallery = 20;

		private Chart chart;
		private IAmbient ambient;
		/// <summary>
		/// When set, the next Up notification that reaches RouteCommand releases the chart's
		/// highlight lock and clears this flag.
		/// </summary>
		internal bool isPending;
		/// <summary>
		/// Day counts shared by the two compaction paths: ExecuteCommand passes entry subId to
		/// Compact, and UpdateCommandStates checks the first entry that is not below the current
		/// CompactedBy.
		/// </summary>
		private double[] compactSteps = new double[] { 0d, 1d, 7d, 30d, 90d, 365d };

		// Constructor
		internal ChartCommandHandler() : base() {}

		/// <summary>
		/// Stores the owner both as Chart and as IAmbient, so the owner must implement IAmbient or
		/// the cast throws, and then subscribes the handlers to its command collection.
		/// </summary>
		internal void Initialize(Chart owner) {
			this.chart = owner;
			this.ambient = (IAmbient) owner;
			ICommandCollection commands = this.chart.Commands;
			commands.CommandEvent += new CommandEventHandler(this.HandleCommandEvent);
			commands.MeasureItem += new MeasureItemCmdEventHandler(this.OnMeasureItem);
			this.HookDrawItem(commands);
		}

		/// <summary>
		/// Walks six consecutive command IDs, starting at AxisGrid for the Y axis or AxisXGrid for
		/// the X axis: grid, interlaced, visible, labels, label angle, two levels. Each ID minus
		/// 0x7300 gives its index, so the enum values must stay consecutive. All six are enabled
		/// only when the current gallery has the Axis property.
		/// </summary>
		internal void UpdateAxisCommands(ICommandCollection commands, bool mainAxis) {
			Axis axis;
			DravoTec.WinForms.CommandId id;
			if (mainAxis) {
				axis = this.chart.AxisY;
				id = DravoTec.WinForms.CommandId.AxisGrid;
			} else {
				axis = this.chart.AxisX;
				id = DravoTec.WinForms.CommandId.AxisXGrid;
			}
			bool hasAxis = (this.ambient.GlobalAttributes.typeProp & GalleryProp.Axis) != 0L;
			Command command;
			command = (Command)commands.GetCommandFromIndex((int)id - 0x7300);
			command.Checked = axis.Grids.Major.Visible;
			command.Enabled = hasAxis;
			id = (DravoTec.WinForms.CommandId)((int)id + 1);
			command = (Command)commands.GetCommandFromIndex((int)id - 0x7300);
			command.Checked = axis.Grids.Interlaced;
			command.Enabled = hasAxis;
			id = (DravoTec.WinForms.CommandId)((int)id + 1);
			command = (Command)commands.GetCommandFromIndex((int)id - 0x7300);
			command.Checked = axis.Visible;
			command.Enabled = hasAxis;
			id = (DravoTec.WinForms.CommandId)((int)id + 1);
			command = (Command)commands.GetCommandFromIndex((int)id - 0x7300);
			command.Checked = (axis.Style & AxisStyles.HideText) == 0;
			command.Enabled = hasAxis;
			id = (DravoTec.WinForms.CommandId)((int)id + 1);
			command = (Command)commands.GetCommandFromIndex((int)id - 0x7300);
			// Any label angle other than zero counts as checked.
			command.Checked = (axis.LabelAngle != 0);
			command.Enabled = hasAxis;
			id = (DravoTec.WinForms.CommandId)((int)id + 1);
			command = (Command)commands.GetCommandFromIndex((int)id - 0x7300);
			command.Checked = (axis.Style & AxisStyles.Show2Levels) != 0;
			command.Enabled = hasAxis;
		}

		/// <summary>
		/// The bar may be null, because callers pass null when the chart reports that bar as not
		/// serialized. The return value is the visibility that was written to Checked.
		/// </summary>
		internal static bool SetBarChecked(ICommandCollection commands, IDockableBar bar, DravoTec.WinForms.CommandId id) {
			Command command = (Command)commands.GetCommandFromIndex((int)id - 0x7300);
			bool visible = CommandBinder.IsBarVisible(bar);
			command.Checked = visible;
			return visible;
		}

		/// <summary>
		/// Each RepaintFlags bit refreshes one group of commands, so callers can update just the
		/// part that changed. Nothing happens unless the chart reports that its commands should be
		/// serialized.
		/// </summary>
		internal void UpdateCommandStates(RepaintFlags flags) {
			if (!this.chart.ShouldSerializeCommands())
				return;
			ICommandCollection commands = this.chart.Commands;
			Command command;
			if ((flags & RepaintFlags.RepaintMenus) != 0) {
				Gallery gallery = this.ambient.GlobalAttributes.gallery;
				// A custom gallery whose ID is not in the collection gives index -1, and no
				// command is checked.
				if ((int) gallery <= LastBuiltInGallery) {
					command = CommandBinder.GetGalleryCommand(commands, gallery);
				} else {
					int index = commands.GetCommandIndexFromID((int) this.ambient.GlobalAttributes.gallery);
					command = (index == -1) ? null : (Command)commands.GetCommandFromIndex(index);
				}
				if (command != null) {
					command.Checked = true;
				}
			}
			bool hasAxis = (this.ambient.GlobalAttributes.typeProp & GalleryProp.Axis) != 0L;
			// The numbers below are fixed indices into the command collection, not command IDs.
			if ((flags & RepaintFlags.RepaintCommands) != 0) {
				command = (Command)commands.GetCommandFromIndex(25);
				command.Enabled = this.chart.IsChangeAllowed(AllowChanges.Fonts);
				bool allowed = this.chart.IsChangeAllowed(AllowChanges.Clipboard);
				command = (Command)commands.GetCommandFromIndex(17);
				command.Enabled = allowed;
				// One Print permission enables the four print and export commands at indices 2, 3,
				// 104 and 4.
				allowed = this.chart.IsChangeAllowed(AllowChanges.Print);
				command = (Command)commands.GetCommandFromIndex(2);
				command.Enabled = allowed;
				command = (Command)commands.GetCommandFromIndex(3);
				command.Enabled = allowed;
				command = (Command)commands.GetCommandFromIndex(104);
				command.Enabled = allowed;
				command = (Command)commands.GetCommandFromIndex(4);
				command.Enabled = allowed;
				// The enum value is added to the first index of its block; for example Stacked
				// value 1 checks index 62. AxesStyle uses the block at 64 and fill mode the block
				// at 68.
				command = (Command)commands.GetCommandFromIndex(61 + (int) this.chart.AllSeries.Stacked);
				command.Checked = true;
				command = (Command)commands.GetCommandFromIndex(64 + (int) this.chart.AxesStyle);
				command.Checked = true;
				command = (Command)commands.GetCommandFromIndex(68 + (int) this.ambient.GlobalAttributes.fillMode);
				command.Checked = true;
				command = (Command)commands.GetCommandFromIndex(77);
				command.Checked = this.chart.Antialiasing;
				command = (Command)commands.GetCommandFromIndex(82);
				command.Enabled = hasAxis;
				command = (Command)commands.GetCommandFromIndex(95);
				command.Enabled = hasAxis;
				command = (Command)commands.GetCommandFromIndex(26);
				command.Checked = this.ambient.GlobalAttributes.pointLabels.visible;
				SetBarChecked(commands, (IDockableBar)(this.chart.ShouldSerializeToolBar() ? this.chart.ToolBar : null), DravoTec.WinForms.CommandId.ToolBar);
				SetBarChecked(commands, (IDockableBar)(this.chart.ShouldSerializeMenuBar() ? this.chart.MenuBar : null), DravoTec.WinForms.CommandId.MenuBar);
				SetBarChecked(commands, (IDockableBar)(this.chart.ShouldSerializeDataGrid() ? this.chart.DataGrid : null), DravoTec.WinForms.CommandId.DataGrid);
				SetBarChecked(commands, (IDockableBar)(this.chart.ShouldSerializeLegendBox() ? this.chart.LegendBox : null), DravoTec.WinForms.CommandId.LegendBox);
				command = (Command)commands.GetCommandFromIndex(76);
				command.Enabled = this.chart.Personalize.CanRestore;
				command = (Command)commands.GetCommandFromIndex(75);
				command.Enabled = this.chart.Personalize.Enabled;
				command = (Command)commands.GetCommandFromIndex(74);
				command.Enabled = this.chart.Personalize.Enabled;
				command = (Command)commands.GetCommandFromIndex(10);
				// Title editing is refused when the first title holds rich text; with no titles it
				// depends only on the Titles permission.
				command.Enabled = this.chart.IsChangeAllowed(AllowChanges.Titles) && (this.chart.Titles.Count == 0 || !this.chart.Titles[0].RichText);
				// Commands 97 and 98 are always both disabled and hidden here.
				command = (Command)commands.GetCommandFromIndex(97); ((ICommand) command).State = CommandStates.Disabled | CommandStates.Hidden;
				command = (Command)commands.GetCommandFromIndex(98); ((ICommand) command).State = CommandStates.Disabled | CommandStates.Hidden;
			}
			if ((flags & RepaintFlags.RepaintZAxes) != 0) {
				this.UpdateAxisCommands(commands, true);
				this.UpdateAxisCommands(commands, false);
				if (this.chart.AxisX.LabelsFormat.IsDate) {
					double compactedBy = this.chart.Data.CompactedBy;
					int selected = 0;
					// Picks the first step that is at least CompactedBy. With CompactedBy 10 the
					// loop stops at 30, index 3, and checks command 122. If no step is large
					// enough, for example 400, selected stays 0 and command 119 is checked.
					for (int i = 0; i < this.compactSteps.Length; i++) {
						if (this.compactSteps[i] >= compactedBy) {
							selected = i;
							break;
						}
					}
					command = (Command)commands.GetCommandFromIndex(119 + selected);
					command.Checked = true;
				}
			}
			if ((flags & RepaintFlags.RepaintManagers) != 0) {
				bool enabled3D = this.chart.View3D.Enabled;
				command = (Command)commands.GetCommandFromIndex(5);
				command.Checked = enabled3D;
				command.Enabled = (this.ambient.GlobalAttributes.typeProp & GalleryProp.No3D) == 0 && this.chart.IsChangeAllowed(AllowChanges.View3D);
				// Rotation needs 3D on, the Rotate permission, and a gallery with neither No3D nor
				// No3DView.
				bool canRotate = enabled3D && this.chart.IsChangeAllowed(AllowChanges.Rotate) && (this.ambient.GlobalAttributes.typeProp & (GalleryProp.No3D | GalleryProp.No3DView)) == 0L;
				command = (Command)commands.GetCommandFromIndex(81);
				command.Enabled = canRotate;
				command.Checked = this.chart.View3D.Rotated;
				// Commands 80 and 79 also need the view to be rotated already.
				canRotate &= this.chart.View3D.Rotated;
				command = (Command)commands.GetCommandFromIndex(80);
				command.Enabled = canRotate;
				command = (Command)commands.GetCommandFromIndex(79);
				command.Enabled = canRotate;
				command = (Command)commands.GetCommandFromIndex(7);
				command.Checked = this.chart.View3D.Cluster;
				// Clustering can be toggled only in 3D and only when the gallery neither forces it
				// nor forbids it.
				command.Enabled = enabled3D && (this.ambient.GlobalAttributes.typeProp & (GalleryProp.MustCluster | GalleryProp.NoCluster)) == 0;
			}
			// Zoom depends on both axis presence and rotation, so it is refreshed when either
			// group is requested.
			if ((flags & (RepaintFlags.RepaintCommands | RepaintFlags.RepaintManagers)) != 0) {
				command = (Command)commands.GetCommandFromIndex(8);
				// Zoom is allowed on axis galleries or galleries flagged ForcesZoom, and never
				// while the 3D view is rotated.
				command.Enabled = (hasAxis || (this.ambient.GlobalAttributes.typeProp & GalleryProp.ForcesZoom) != 0) && !this.chart.View3D.Rotated;
				command.Checked = this.chart.Zoom;
			}
		}

		// Handles command UI events
		internal bool RouteCommand(CommandsEventArgs args, out bool changed) {
			// Returning true means the event was fully handled and the caller stops. Returning
			// false sends it on to the built-in actions with the changed value set here.
			changed = true;
			// Notifications other than Up, such as Measure and Count, return false with changed
			// cleared. ExecuteCommand can then answer them, as PaletteSelector does, without
			// raising a user-change event.
			if (args.nNotify != CommandEventNotify.Up) {
				changed = false;
				return(false);
			}
			if (this.isPending) {
				this.chart.SetHighlightLock(false);
				this.isPending = false;
			}
			// IDs above 0x75FF are not dispatched at all; the chart only runs ApplyRestore and the
			// event falls through to ExecuteCommand in HandleCommandEvent.
			if (args.nID > 0x75FF) {
				this.chart.ApplyRestore();
				return(false);
			}
			CommandUIEventArgs uiArgs = new CommandUIEventArgs(args.nID, args.nID2, (IHitTestElement) args.uiObject);
			// IDs below 0x7300 are application commands. Once they are passed to OnUserCommand, no
			// built-in action runs for them.
			if (args.nID < 0x7300) {
				this.chart.OnUserCommand(uiArgs);
				return(true);
			}
			this.chart.OnInternalCommand(uiArgs);
			// An internal command that no handler marks as Handled returns false, so
			// HandleCommandEvent goes on to run the built-in action for it.
			if (!uiArgs.Handled) {
				this.chart.ApplyRestore();
				return(false);
			}
			return(true);
		}

		// Handles command events
		internal void HandleCommandEvent(object sender, CommandsEventArgs args) {
			IUIObject uiObject = args.uiObject as IUIObject;
			bool changed;
			// A routed command returns before RaiseChangedByUser, so handling it never raises the
			// changed event from here.
			if (this.RouteCommand(args, out changed))
				return;
			// Events with no target object, or aimed at the draw window, go straight to the
			// chart's own actions.
			if (uiObject == null || (object) uiObject == (object) this.chart.DrawWindow) {
				this.ExecuteCommand(sender, args, ref changed);
			}
			else {
				// The target object gets the first chance. bContinue is cleared beforehand, so the
				// chart's default action runs only if the object sets it back to true.
				args.bContinue = false;
				uiObject.OnCommandEvent(sender, args, ref changed);
				if (args.bContinue)
					this.ExecuteCommand(sender, args, ref changed);
			}
			if (changed)
				this.chart.RaiseChangedByUser();
		}

		/// <summary>
		/// Switches on the command ID. Most cases toggle or set one chart property, and any ID not
		/// listed here goes to ExecuteDialogCommand. Cases that leave the chart as it was set
		/// changed to false, so no user-change event is raised.
		/// </summary>
		internal void ExecuteCommand(object sender, CommandsEventArgs args, ref bool changed) {
			DravoTec.WinForms.CommandId id = (DravoTec.WinForms.CommandId)args.nID;
			int subId = args.nID2;
			int angle;
			switch (id) {
				case DravoTec.WinForms.CommandId.Show3D:
					this.chart.View3D.Enabled = !this.chart.View3D.Enabled;
					break;
				case DravoTec.WinForms.CommandId.Cluster:
					this.chart.View3D.Cluster = !this.chart.View3D.Cluster;
					break;
				case DravoTec.WinForms.CommandId.Zoom:
					this.chart.Zoom = !this.chart.Zoom;
					break;
				case DravoTec.WinForms.CommandId.DataGrid:
					this.chart.DataGrid.Visible = !this.chart.DataGrid.Visible;
					break;
				case DravoTec.WinForms.CommandId.ToolBar:
					this.chart.ToolBar.Visible = !this.chart.ToolBar.Visible;
					break;
				case DravoTec.WinForms.CommandId.MenuBar:
					this.chart.MenuBar.Visible = !this.chart.MenuBar.Visible;
					break;
				case DravoTec.WinForms.CommandId.LegendBox:
					this.chart.LegendBox.Visible = !this.chart.LegendBox.Visible;
					break;
				case DravoTec.WinForms.CommandId.PointLabels:
					this.chart.AllSeries.PointLabels.Visible = !this.chart.AllSeries.PointLabels.Visible;
					break;
				case DravoTec.WinForms.CommandId.Gallery:
					// Gallery and Color act only on Up; other notifications leave the chart as it
					// is.
					if (args.nNotify == CommandEventNotify.Up)
						this.chart.ChangeGallery(-1, subId);
					break;
				case DravoTec.WinForms.CommandId.Color:
					if (args.nNotify == CommandEventNotify.Up)
						this.chart.BackColor = this.ambient.GetPaletteColor(subId);
					break;
				case DravoTec.WinForms.CommandId.Line:
					this.chart.ChangeGallery(-1, 0x7329 + subId);
					break;
				case DravoTec.WinForms.CommandId.Zoom100:
					this.chart.Zoom = false;
					break;
				case DravoTec.WinForms.CommandId.Zoom150:
					this.chart.ZoomToPercentage(150);
					break;
				case DravoTec.WinForms.CommandId.Zoom200:
					this.chart.ZoomToPercentage(200);
					break;
				case DravoTec.WinForms.CommandId.Zoom400:
					this.chart.ZoomToPercentage(400);
					break;
				case DravoTec.WinForms.CommandId.CompactNone:
					// subId 0 undoes compaction. Other values index compactSteps, so subId 2
					// compacts by 7.
					if (subId == 0) { this.chart.Data.UndoCompact(); break; }
					this.chart.Data.Compact(this.compactSteps[subId]);
					break;
				case DravoTec.WinForms.CommandId.StackedNo:
					// subId is cast straight to the enum, matching the index blocks that
					// UpdateCommandStates checks for these three settings.
					this.chart.AllSeries.Stacked = (Stacked) subId;
					break;
				case DravoTec.WinForms.CommandId.AxesNone:
					this.chart.AxesStyle = (AxesStyle) subId;
					break;
				case DravoTec.WinForms.CommandId.FillModeSolid:
					this.chart.AllSeries.FillMode = (FillMode) subId;
					break;
				case DravoTec.WinForms.CommandId.LoadPersonalized:
					this.chart.Personalize.Load();
					break;
				case DravoTec.WinForms.CommandId.SavePersonalized:
					this.chart.Personalize.Save();
					changed = false;
					break;
				case DravoTec.WinForms.CommandId.RestoreDefaults:
					this.chart.Personalize.RestoreDefault();
					break;
				case DravoTec.WinForms.CommandId.Antialiasing:
					this.chart.Antialiasing = !this.chart.Antialiasing;
					break;
				case DravoTec.WinForms.CommandId.PaletteSelector:
					// One command serves three notifications: Up selects the palette by position,
					// Measure reports one column per palette in a single row, and Count writes the
					// number of palettes back into nID2.
					string[] paletteNames = ((IContainerX) this.chart).PaletteNames;
					switch (args.nNotify) {
						case CommandEventNotify.Up:
							this.chart.Palette = paletteNames[subId];
							break;
						case CommandEventNotify.Measure:
							args.size = new Size(paletteNames.Length, 1);
							break;
						case CommandEventNotify.Count:
							args.nID2 = paletteNames.Length;
							break;
					}
					break;
				case DravoTec.WinForms.CommandId.RotateX:
					angle = this.chart.View3D.AngleX;
					// Shift turns the other way. X rotation jumps from 90 straight to 270, or back
					// from 270 to 90, but only when the angle is exactly that value; for example
					// 75 goes to 90, then 270, then 285.
					if (this.IsShiftPressed) {
						if (angle == 270) angle = 90; else angle -= RotationStep;
					} else {
						if (angle == 90) angle = 270; else angle += RotationStep;
					}
					this.chart.View3D.AngleX = angle;
					break;
				case DravoTec.WinForms.CommandId.RotateY:
					angle = this.chart.View3D.AngleY;
					// Y rotation steps by 15 degrees either way, with no wrapping here.
					if (this.IsShiftPressed) angle -= RotationStep; else angle += RotationStep;
					this.chart.View3D.AngleY = angle;
					break;
				case DravoTec.WinForms.CommandId.View3D:
					this.chart.View3D.Rotated = !this.chart.View3D.Rotated;
					break;
				case DravoTec.WinForms.CommandId.AxisXGrid:
				case DravoTec.WinForms.CommandId.AxisXInterlaced:
				case DravoTec.WinForms.CommandId.AxisXVisible:
				case DravoTec.WinForms.CommandId.AxisXShowLabels:
				case DravoTec.WinForms.CommandId.AxisXVertical:
				case DravoTec.WinForms.CommandId.AxisX2Levels:
					// The ID is lowered by 0x7359 minus 0x7353, which is 6, before it goes to the
					// X axis, so the axis receives an ID six below the X command. args.nID is
					// overwritten in place.
					args.nID = (int) id - 0x7359 + 0x7353;
					((IUIObject) this.chart.AxisX).OnCommandEvent(sender, args, ref changed);
					break;
				case DravoTec.WinForms.CommandId.AxisGrid:
				case DravoTec.WinForms.CommandId.AxisInterlaced:
				case DravoTec.WinForms.CommandId.AxisVisible:
				case DravoTec.WinForms.CommandId.AxisShowLabels:
				case DravoTec.WinForms.CommandId.AxisVertical:
				case DravoTec.WinForms.CommandId.Axis2Levels:
					((IUIObject) this.chart.AxisY).OnCommandEvent(sender, args, ref changed);
					break;
				default:
					this.ExecuteDialogCommand(args, ref changed);
					break;
			}
		}

		internal void OnMeasureItem(object sender, MeasureItemCmdEventArgs args) {
			DravoTec.WinForms.CommandId id = (DravoTec.WinForms.CommandId) args.Index;
			if (id != DravoTec.WinForms.CommandId.PaletteSelector)
				return;
			// Only the palette selector gets a custom size: 90 by 20 logical units, scaled to
			// screen pixels.
			args.ItemWidth = ScaleInfoBase.LogicalToScreen(90);
			args.ItemHeight = ScaleInfoBase.LogicalToScreen(20);
		}

		private void HookDrawItem(ICommandCollection commands) {
			commands.DrawItem += new DrawItemCmdEventHandler(this.OnDrawItem);
		}

		/// <summary>
		/// Reads the keyboard state at the moment the command is handled, not when the event was
		/// raised.
		/// </summary>
		private bool IsShiftPressed {
			get {
				return (Control.ModifierKeys & Keys.Shift) != 0;
			}
		}

		/// <summary>
		/// Handles commands that open dialogs or files. Print, export and options commands clear
		/// changed because they leave the chart as it was. Printer and permission errors become
		/// message boxes instead of escaping to the caller.
		/// </summary>
		private void ExecuteDialogCommand(CommandsEventArgs args, ref bool changed) {
			DravoTec.WinForms.CommandId id = (DravoTec.WinForms.CommandId) args.nID;
			switch (id) {
				case DravoTec.WinForms.CommandId.FirstPredefined:
					this.ImportFile();
					break;
				case DravoTec.WinForms.CommandId.ExportFile:
					changed = false;
					this.ExportFile();
					break;
				// Page setup leaves changed true, so closing it raises the user-change event.
				case DravoTec.WinForms.CommandId.PageSetup:
					try
					{
						this.chart.Printer.PageSetup();
					}
					catch (InvalidPrinterException ex)
					{
						this.chart.ShowMessage(ex.Message, null);
					}
					break;
				case DravoTec.WinForms.CommandId.PrintDialog:
					changed = false;
					try {
						this.chart.Printer.PrintDialog();
					}
					catch (SecurityException ex)
					{
						this.ShowPermissionError(ex);
					}
					break;
				case DravoTec.WinForms.CommandId.Print:
					changed = false;
					try {
						this.chart.Printer.Print();
					}
					catch (SecurityException ex)
					{
						this.ShowPermissionError(ex);
					}
					catch (InvalidPrinterException ex)
					{
						this.chart.ShowMessage(ex.Message, null);
					}
					break;
				case DravoTec.WinForms.CommandId.PrintPreview:
					changed = false;
					try {
						this.chart.Printer.PrintPreview();
					}
					catch (InvalidPrinterException ex)
					{
						this.chart.ShowMessage(ex.Message, null);
					}
					break;
				case DravoTec.WinForms.CommandId.ExportData:
					changed = false;
					try {
						this.chart.Export(FileFormat.Text);
					}
					catch (SecurityException ex)
					{
						this.ShowPermissionError(ex);
					}
					break;
				case DravoTec.WinForms.CommandId.ExportBitmap:
					changed = false;
					try {
						this.chart.Export(FileFormat.Bitmap);
					}
					catch (SecurityException ex)
					{
						this.ShowPermissionError(ex);
					}
					break;
				case DravoTec.WinForms.CommandId.ExportMetafile:
					changed = false;
					// If writing a metafile throws SecurityException, a bitmap export is tried
					// instead. An error is shown only if that also fails.
					try {
						this.chart.Export(FileFormat.Metafile);
					}
					catch (SecurityException)
					{
						try {
							this.chart.Export(FileFormat.Bitmap);
						}
						catch (SecurityException ex)
						{
							this.ShowPermissionError(ex);
						}
					}
					break;
				case DravoTec.WinForms.CommandId.Rotate:
				// Rotate and Options both open page 0 of the properties dialog.
				case DravoTec.WinForms.CommandId.Options:
					changed = false;
					((IAmbient) this.chart).ShowPropertiesDialog(null, 0);
					break;
				case DravoTec.WinForms.CommandId.AxesOptionsDialog:
					// Page 2 counts as a change only when the dialog reports one.
					if (!((IAmbient) this.chart).ShowPropertiesDialog(null, 2))
						changed = false;
					break;
				case DravoTec.WinForms.CommandId.EditTitle:
					changed = false;
					// If there is no title, an empty one is added so that editing has something to
					// start on.
					if (this.chart.Titles.Count == 0)
						this.chart.Titles.Add(new TitleDockable());
					this.chart.Titles[0].StartEditing();
					break;
				case DravoTec.WinForms.CommandId.Font:
					// ChooseFont can clear changed, for example when the user cancels.
					this.chart.Font = ChartHelpers.ChooseFont(this.chart.Font, ref changed);
					break;
			}
		}

		// Reports a missing permission.
		internal void ShowPermissionError(System.Exception exception) {
			// The exception's details are not shown; the user sees only the localized NoPermission
			// text.
			this.chart.ShowMessage(this.ambient.GetStringFromTable("NoPermission"), null);
		}
	
		/* 
			Paint the specified item.
		*/
		internal void OnDrawItem(object sender, DrawItemCmdEventArgs args) {
			// Only the four color commands and the palette selector are owner-drawn; any other
			// item is left unpainted.
			DravoTec.WinForms.CommandId id = (DravoTec.WinForms.CommandId) args.Index;
			switch (id) {
				case DravoTec.WinForms.CommandId.ColorSelector:
				case DravoTec.WinForms.CommandId.Color:
				case DravoTec.WinForms.CommandId.TextColor:
				case DravoTec.WinForms.CommandId.ColorCombo:
					this.DrawCustomItem(args, id);
					break;
				case DravoTec.WinForms.CommandId.PaletteSelector:
					this.DrawPaletteItem(args);
					break;
				default:
					return;
			}
		}

		// Paint the specified item.
		internal void DrawCustomItem(DrawItemCmdEventArgs args, DravoTec.WinForms.CommandId id) {
			// Paints a palette color swatch. A negative subIndex reads palette entry 0.
			Rectangle bounds = args.Bounds;
			int subIndex = args.SubIndex;
			Color color = this.ambient.GetPaletteColor(subIndex < 0 ? 0 : subIndex);
			IUIObject uiObject = this.chart.DrawWindow.ActiveObject();
			// Except in the color combo, the swatch is made square by setting its width to its
			// height.
			if (id != DravoTec.WinForms.CommandId.ColorCombo) {
				bounds.Width = bounds.Height;
			}
			// The swatch is shrunk on every side. If LogicalToScreen(3) returns 3, a 16 by 16
			// bound becomes 10 by 10.
			int inflate = -ScaleInfoBase.LogicalToScreen(3);
			bounds.Inflate(inflate, inflate);
			bool disabled = (args.State & DrawItemCmdState.Disabled) != 0;
			if (disabled) {
				color = Color.Transparent;
			} else if ((args.State & DrawItemCmdState.ComboBoxEdit) != 0) {
				if (id == DravoTec.WinForms.CommandId.Color) {
					color = (Color) uiObject.GetValue(UIValue.BackColor);
				} else if (id == DravoTec.WinForms.CommandId.TextColor) {
					color = (Color) uiObject.GetValue(UIValue.TextColor);
				} else if (subIndex < 0) {
					color = Color.FromArgb(args.Param);
				}
			}
			Pen pen;
			Brush brush;
			if (disabled) {
				pen = SystemPens.ControlDark;
			} else {
				pen = new Pen(SystemColors.InactiveBorder);
			}
			brush = new SolidBrush(color);
			args.Graphics.FillRectangle(brush, bounds);
			args.Graphics.DrawRectangle(pen, bounds);
			// SystemPens gives a shared pen that must not be disposed, so only the pen created
			// here is disposed.
			if (!disabled) pen.Dispose();
			brush.Dispose();
		}

		// Paint the specified item.
		internal void DrawPaletteItem(DrawItemCmdEventArgs args) {
			// comboboxex edit
			if ((args.State & DrawItemCmdState.ComboBoxEdit) != 0) return;
	
			// SubIndex picks the palette name, which is drawn highlighted when the item is
			// selected.
			ChartHelpers.DrawPalette(args.Graphics, args.Bounds, ((IContainerX) this.chart).PaletteNames[args.SubIndex], (args.State & DrawItemCmdState.Selected) != 0);
		}

		internal void ImportFile() {
			OpenFileDialog dialog = new OpenFileDialog();
			// The dialog's filter text comes from the string table, and its order must match the
			// formats array.
			dialog.Filter = this.ambient.GetStringFromTable("ImportFilter");
			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				// FilterIndex starts at 1, so one is subtracted. Filter 1 maps to the default
				// FileFormat, 2 to Text and 3 to Xml.
				FileFormat[] formats = new FileFormat[] { default(FileFormat), FileFormat.Text, FileFormat.Xml };
				System.IO.Stream stream = dialog.OpenFile();
				try {
					this.chart.Import(formats[dialog.FilterIndex - 1], stream);
				}
				catch (System.Exception ex) {
					this.chart.ShowMessage(this.ambient.GetStringFromTable("ErrRead"), ex.Message);
				}
				stream.Close();
			}
		}

		internal void ExportFile() {
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = this.ambient.GetStringFromTable("ExportFilter");
			if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				// Same one-based mapping as ImportFile, with Bitmap and Metafile added as filters
				// 4 and 5.
				FileFormat[] formats = new FileFormat[] { default(FileFormat), FileFormat.Text, FileFormat.Xml, FileFormat.Bitmap, FileFormat.Metafile };
				System.IO.Stream stream = dialog.OpenFile();
				try {
					this.chart.Export(formats[dialog.FilterIndex - 1], stream);
				}
				catch (System.Exception ex) {
					this.chart.ShowMessage(this.ambient.GetStringFromTable("ErrWrite"), ex.Message);
				}
				stream.Close();
			}
		}
	}
}
