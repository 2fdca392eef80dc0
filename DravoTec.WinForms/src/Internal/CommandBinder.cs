using System;
using System.Resources;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Ties the chart's command collection to what uses it: the command table and the menu UI, the
    /// command handler, the toolbar and menu bar, and the commands of extension galleries.
    /// </summary>
    public static class CommandBinder
    {
        /// <summary>Width of one image in the command image strip.</summary>
        internal const int ImageWidth = 16;
        /// <summary>IDs handed out to extensions start above the chart's own (0x7300 to 0x75FF).</summary>
        internal const int FirstReservedId = 0x7600;
        /// <summary>Index of the File menu in the command table.</summary>
        internal const int FileMenu = 113;
        /// <summary>Index of the View menu in the command table.</summary>
        internal const int ViewMenu = 114;

        static readonly int[] toolBarItems = {
            (int)CommandId.Gallery, (int)CommandId.Color, (int)CommandId.PaletteSelector, -1,
            (int)CommandId.Show3D, (int)CommandId.Rotate, (int)CommandId.Cluster, (int)CommandId.Zoom, -1,
            (int)CommandId.AxisGrid, (int)CommandId.LegendBox, (int)CommandId.DataGrid, -1,
            (int)CommandId.EditTitle, (int)CommandId.Font, (int)CommandId.Options, -1,
            (int)CommandId.ExportBitmap, (int)CommandId.Print };

        static readonly int[] menuBarItems = {
            (int)CommandId.FirstPredefined + FileMenu, (int)CommandId.Gallery,
            (int)CommandId.FirstPredefined + ViewMenu, (int)CommandId.Settings };

        /// <summary>
        /// Makes sure the command menus have their UI (the chart's context menus).
        /// </summary>
        internal static void EnsureCommandUI()
        {
            if (CommandCollection.CmdUI == null)
                CommandCollection.CmdUI = new ContextMenuUI();
        }

        /// <summary>
        /// Binds the chart's command collection: a created one (new, or a loaded object) reads the
        /// command table "Tools.Commands", with IDs from 0x7300 and reserved IDs from
        /// FirstReservedId. The command handler is hooked once per collection, and the extensions
        /// add their commands to a created collection, or after a load (option).
        /// </summary>
        internal static void BindCommands(Chart chart, bool created, bool option)
        {
            EnsureCommandUI();
            CommandCollection commands = chart.Commands;
            if (created)
            {
                ResourceSet resources = chart.LoadResourceSet("Tools.Commands", null);
                ((ICommandCollection)commands).Init(resources, ImageWidth, (int)CommandId.FirstPredefined, -1, FirstReservedId, chart);
            }
            chart.EnsureCommandHandler(created);
            if (created || option)
                chart.Extensions.InitializeCommands(commands);
        }

        /// <summary>
        /// Binds a bar that may not exist (after a load): see BindBar.
        /// </summary>
        internal static void BindBarIfPresent(CommandCollection commands, ToolBar bar, bool menu, bool interactiveImage)
        {
            if (bar != null)
                BindBar(commands, bar, menu, interactiveImage);
        }

        /// <summary>
        /// Binds a toolbar (or, with menu, the menu bar) to the commands. A bar without items gets
        /// the default ones; interactiveImage tells whether the commands paint hot spots.
        /// </summary>
        internal static void BindBar(CommandCollection commands, ToolBar bar, bool menu, bool interactiveImage)
        {
            IToolBar toolBar = bar;
            if (toolBar.Commands != commands)
                toolBar.Commands = commands;
            ((ICommandCollection)commands).Interactive = interactiveImage;
            if (!toolBar.HasItems)
                toolBar.Init(menu ? menuBarItems : toolBarItems);
        }

        /// <summary>
        /// Adds the command of an extension gallery (its ID is the gallery value) to the gallery
        /// selector, when the chart has commands.
        /// </summary>
        internal static void AddGalleryCommand(Chart chart, IGalleryType galleryType)
        {
            if (!chart.ShouldSerializeCommands())
                return;
            int index;
            int gallery = chart.Extensions.GetGalleryTypeIndex(galleryType, out index);
            CommandCollection commands = chart.Commands;
            ICommandCollection collection = commands;
            if (collection.GetCommandIndexFromID(gallery) != -1)
                return;
            bool ignoreDirty = collection.IgnoreDirty;
            collection.IgnoreDirty = true;
            Command command = new Command(gallery);
            commands.Add(command);
            command.Text = galleryType.ToString();
            command.ImageIndex = -1;
            ICommand item = command;
            item.ParentIndex = collection.GetCommandIndexFromID((int)CommandId.Gallery);
            item.State |= CommandStates.SubItem;
            commands[CommandId.Gallery].SubCommands.Add(gallery);
            collection.IgnoreDirty = ignoreDirty;
        }

        /// <summary>
        /// Removes the command of an extension gallery from the selector and the collection.
        /// </summary>
        internal static void RemoveGalleryCommand(Chart chart, int gallery)
        {
            if (!chart.ShouldSerializeCommands())
                return;
            CommandCollection commands = chart.Commands;
            ICommandCollection collection = commands;
            bool ignoreDirty = collection.IgnoreDirty;
            collection.IgnoreDirty = true;
            ISubCommandList galleries = commands[CommandId.Gallery].SubCommands;
            int position = galleries.IndexOf(gallery);
            if (position != -1)
                galleries.RemoveAt(position);
            collection.Remove(gallery);
            collection.IgnoreDirty = ignoreDirty;
        }

        internal static bool IsVisible(DataGrid dataGrid)
        {
            return dataGrid != null && dataGrid.Visible;
        }

        internal static bool IsBarVisible(IDockableBar bar)
        {
            return bar != null && bar.Visible;
        }

        /// <summary>
        /// The command of a built-in gallery: Lines (1) is 0x7329 at index 41, Gantt 0x733C. None
        /// has none.
        /// </summary>
        internal static Command GetGalleryCommand(ICommandCollection commands, Gallery gallery)
        {
            if (gallery == Gallery.None)
                return null;
            return (Command)commands.GetCommandFromIndex(0x28 + (int)gallery);
        }
    }
}
