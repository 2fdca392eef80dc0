/*
 * Builds the annotation toolbar and connects its commands to the Annotations object's list and
 * selection. The constructor calls Create, which first fills a command collection from the
 * "Commands" resource set and then builds a hidden toolbar over it. SerializeState can swap in a
 * toolbar read from a bag, together with its commands. AttachToContainer adds the bar to a host
 * whose palette the swatches and state sync read, AddToggleCommand puts a show/hide entry in the
 * host's "Annotation" submenu, and DetachFromContainer undoes both. Clicks go first to the owner
 * through OnSelfEvent, then through the switch in OnInternalCommand; many handlers end by calling
 * UpdateCommandStates to re-sync enabled, checked and selected-index states.
 */
namespace DravoTec.WinForms.Annotation
{
    using DravoTec.WinForms.Internal;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Resources;

    /// <summary>
    /// Implements the Annotation Toolbar
    /// </summary>
    internal class AnnotationBarHost
    {
        /// <summary>
        /// Placed in InitToolBar's button array between groups of command ids, where a real id
        /// would otherwise go.
        /// </summary>
        private const int SEP = -1;
        /// <summary>
        /// Looked up by id in the host's command collection, both when the toggle entry is added
        /// and when it is removed, so that collection must contain a command with this id.
        /// </summary>
        private const int AnnotationMenu = 29478;   // "Annotation" submenu of the main menu

        /// <summary>
        /// Replaced by SerializeState when reading, and VisibleChanged is hooked on every toolbar
        /// instance created or read here.
        /// </summary>
        private ToolBar m_tb;   // main toolbar
        /// <summary>
        /// Created in Create, may be swapped for the read toolbar's collection in SerializeState,
        /// and disposed in Release.
        /// </summary>
        private CommandCollection commands;    // toolbar commands
        private Annotations annotations;    // our business logic
        /// <summary>
        /// Set by AttachToContainer and cleared by DetachFromContainer, so null means not attached;
        /// it is still null when the constructor's CreateCommands passes it to Init.
        /// </summary>
        private DravoTec.WinForms.Internal.IContainerX container;
        /// <summary>
        /// Id that AddToggleCommand reserved for the show/hide entry; 0 means no entry is
        /// registered, and AttachToContainer checks this before syncing the check mark.
        /// </summary>
        private int toolbarid;
        /// <summary>
        /// Index i maps to command FirstCommand + i when UpdateCommandStates sets check marks, and
        /// to sub-index nID2 of FirstCommand when OnInternalCommand picks a type.
        /// </summary>
        private Type[] annottypes;  // kept in synch with list of commands

        public AnnotationBarHost(Annotations annotations)
        {
            // Slot 0 is null, so a FirstCommand event with nID2 = 0 sets the list's type to null,
            // while nID2 = 2 selects AnnotationCircle.
            annottypes = new Type[] {
                null,
                typeof(AnnotationRectangle),
                typeof(AnnotationCircle),
                typeof(AnnotationArrow),
                typeof(AnnotationArc),
                typeof(AnnotationPicture),
                typeof(AnnotationText),
                typeof(AnnotationBalloon),
                typeof(AnnotationPolygon)
            };
            this.annotations = annotations;
            // Must come after annotations is assigned, because CreateCommands loads its resources
            // and strings through it.
            Create();
            // No toggle entry exists until AddToggleCommand runs.
            toolbarid = 0;
        }

        internal ToolBar GetAnnotationBar()
        {
            return m_tb;
        }

        internal CommandCollection GetCommands()
        {
            return commands;
        }

        internal void SerializeState(bool write, IPersistBase bag)
        {
            CommandCollection prev;
            // main toolbar
            m_tb = (ToolBar)bag.Serialize("ToolBar", m_tb, null, 0);
            // Nothing more is needed when writing; a null result on read leaves no toolbar to set
            // up.
            if (write || m_tb == null)
                return;

            // A toolbar read back without items gets its commands rebuilt; handlers are
            // re-attached only when the Reading flag is clear or the collection object changed, so they are
            // not added twice.
            if (!((IToolBar)m_tb).HasItems)
            {
                prev = commands;
                commands = m_tb.Commands;
                if (commands != null && ((bag.Flags & PersFlags.Reading) == 0 || prev != commands))
                    CreateCommands();
                // Lays the button order out again on the toolbar that was read.
                InitToolBar();
            }
            // Hooked on every non-null toolbar that was read, whether or not it already had items.
            m_tb.VisibleChanged += new EventHandler(VisibleChanged);
        }

        internal void Release()
        {
            // Runs before the dispose, because detaching works on the container's collection and
            // the toggle handler registered there.
            DetachFromContainer();
            if (commands != null)
                commands.Dispose();
        }

        /// <summary>
        /// Creates the main toolbar
        /// </summary>
        private void Create()
        {
            // create container for the tools and the main toolbar
            commands = new CommandCollection();
            // Commands are built before the toolbar so the toolbar receives a collection that is
            // already initialised.
            CreateCommands();

            // create the toolbar
            m_tb = new ToolBar();
            ((IToolBar)m_tb).Commands = commands;
            InitToolBar();
            // Hidden before VisibleChanged is hooked, so this assignment does not raise EnableUI.
            m_tb.Visible = false;
            m_tb.VisibleChanged += new EventHandler(VisibleChanged);
        }

        /// <summary>
        /// Only a change to visible has an effect; hiding the bar leaves EnableUI as it is.
        /// </summary>
        private void VisibleChanged(object sender, EventArgs e)
        {
            if (m_tb.Visible)
                annotations.EnableUI = true;      // determine the ui of the current object
        }

        /// <summary>
        /// Creates all the commands necessary for the main toolbar
        /// and its tools
        /// </summary>
        private void CreateCommands()
        {
            ((ICommandCollection)commands).CommandEvent += new CommandEventHandler(OnInternalCommand);
            // Each call also adds another OnInternalCommand handler, which is why SerializeState
            // limits when it calls this.
            ResourceSet rs = annotations.LoadResourceSet("Commands", null);

            // init command container
            ICommandCollection y = commands;
            // Passes the resources, 16, the id range FirstCommand to LastCommand, Reserved, and
            // the container as ILinkHost, which is null when called from the constructor.
            y.Init(rs, 16, (int)AnnCommandID.FirstCommand,
                (int)AnnCommandID.LastCommand, (int)AnnCommandID.Reserved, (object)container as ILinkHost);
            // Owner-draw hooks let the color, width and style items be painted by OnDrawItem and
            // sized by OnMeasureItem.
            y.DrawItem += new DrawItemCmdEventHandler(OnDrawItem);
            y.MeasureItem += new MeasureItemCmdEventHandler (OnMeasureItem);
            y.Interactive = false;
        }

        private void InitToolBar()
        {
            // The array order is the order on the toolbar. Commands that are not listed, such as
            // Cut, Delete or Lock, still reach OnInternalCommand when raised from other UI of the
            // collection.
            int[] buttons = new int[] {
                                          (int)AnnCommandID.FirstCommand,
                                          (int)AnnCommandID.NewRectangle,
                                          (int)AnnCommandID.NewCircle,
                                          (int)AnnCommandID.NewArrow,
                                          (int)AnnCommandID.NewArc,
                                          (int)AnnCommandID.NewPicture,
                                          (int)AnnCommandID.NewText,
                                          (int)AnnCommandID.NewBalloon ,
                                          (int)AnnCommandID.NewPolygon ,
                                          SEP,
                                          (int)AnnCommandID.FillColor,
                                          (int)AnnCommandID.BorderColor,
                                          SEP,
                                          (int)AnnCommandID.Copy,
                                          (int)AnnCommandID.Paste,
                                          SEP,
                                          (int)AnnCommandID.BringToFront,
                                          (int)AnnCommandID.SendToBack,
                                          SEP,
                                          (int)AnnCommandID.Group,
                                          (int)AnnCommandID.Ungroup,
                                          SEP,
                                          (int)AnnCommandID.FlipVertical,
                                          (int)AnnCommandID.FlipHorizontal,
                                          (int)AnnCommandID.RotateRight,
                                          (int)AnnCommandID.RotateLeft
                                      };

            ((IToolBar)m_tb).Init(buttons);
        }

        /// <summary>
        /// inserts a Toolbar command into the command collection
        /// </summary>
        internal void AddToggleCommand(CommandCollection commands)
        {
            // The parameter hides the field: the entry goes into the host's collection that is
            // passed in, not into this toolbar's commands.
            ICommandCollection y = commands;

            // insert launch toolbar command
            int size = 1;
            // Reserves one id and keeps it, so the toggle handler and DetachFromContainer can
            // recognise and remove the entry.
            toolbarid = y.ReserveCommands(size);
            Command c;
            c = new Command(toolbarid);
            commands.Add(c);
            c.Text = annotations.GetString("Toolbar");
            c.Style = (CommandStyles)1;
            c.ImageIndex = -1;
            // The check mark starts out matching the bar's current visibility.
            c.Checked = m_tb.Visible;

            // insert into 'main menu', "Annotation" submenu
            Command sub1 = commands[AnnotationMenu];
            sub1.SubCommands.Add(toolbarid);

            // Registered on the host collection and removed again in DetachFromContainer.
            y.CommandEvent += new CommandEventHandler(OnToggleCommandEvent);
        }

        /// <summary>
        /// inserts the dockable toolbar into the parent.
        /// </summary>
        internal void AttachToContainer(DravoTec.WinForms.Internal.IContainerX par)
        {
            if (((ICommandCollection)commands).DelayedInit(true))
            {
                // in the case of a UI querying commands collection before we have time to do the init
                ((DravoTec.WinForms.Internal.IDockableBar)m_tb).BarEvent((DravoTec.WinForms.Internal.BarEvent)2, null);
            }

            // Stored before AddBar, so the later UpdateCommandStates can reach the host palette.
            container = par;
            container.AddBar(m_tb, false);

            // The check mark is found in par.Commands by the id AddToggleCommand reserved; it is
            // skipped when no entry was added.
            if (toolbarid != 0)
                par.Commands[toolbarid].Checked = m_tb.Visible;

            // With the container now set, this also syncs the palette selections for fill and
            // border color.
            UpdateCommandStates();
        }

        /// <summary>
        /// removes the dockable toolbar from the parent if required
        /// </summary>
        internal void DetachFromContainer()
        {
            // Returns at once when not attached, so a Release without an earlier attach still
            // works.
            if (container == null)
                return;

            CommandCollection c = container.Commands;
            ICommandCollection y = c;
            // The caller's IgnoreDirty setting is saved, forced true while the submenu and bar are
            // changed, and then restored.
            bool ignoreDirty = y.IgnoreDirty;
            y.IgnoreDirty = true;

            // find the annotations submenu and remove the command
            Command submenu = c[AnnotationMenu];

            // IndexOf returns -1 when the id is absent, for example when no toggle entry was
            // added, and the removal is then skipped.
            int i = submenu.SubCommands.IndexOf(toolbarid);
            if (i >= 0)
                submenu.SubCommands.RemoveAt(i);

            container.RemoveBar(m_tb);

            y.IgnoreDirty = ignoreDirty;

            container = null;

            // A new delegate for the same instance method compares equal, so this -= removes the
            // handler that AddToggleCommand added.
            y.CommandEvent -= new CommandEventHandler(OnToggleCommandEvent);

            // A later AttachToContainer then skips the check-mark sync until AddToggleCommand
            // reserves a new id.
            toolbarid = 0;
        }

        /// <summary>
        /// handles the command for launching the toolbar
        /// </summary>
        internal void OnToggleCommandEvent(object source, CommandsEventArgs e)
        {
            // Only notify code 0 toggles the bar; every other code is ignored.
            if (e.nNotify != 0)
                return;
            // The host collection raises events for all of its commands, so any other id is
            // ignored here.
            if (e.nID != toolbarid)
                return;

            m_tb.Visible = !m_tb.Visible;
        }

        /// <summary>
        /// gives the owner the first chance to handle a clicked command
        /// </summary>
        /// <returns>true when the command still has to be processed here</returns>
        private bool OnSelfEvent(CommandsEventArgs e)
        {
            // Non-zero notify codes skip the owner and return true, so OnInternalCommand still
            // handles them, as OnBorderStyle does for code 1.
            if (e.nNotify != 0)
                return true;

            // A positive sub-index is added to the id; for example nID = FirstCommand and nID2 = 3
            // are reported to the owner as FirstCommand + 3.
            int nActualId = e.nID;
            if (e.nID2 > 0)
                nActualId += e.nID2;

            AnnotationCommandEventArgs args = new AnnotationCommandEventArgs(nActualId);
            // Ids below FirstCommand go to OnUserCommand and are never processed here, whatever
            // the owner does.
            if (e.nID < (int)AnnCommandID.FirstCommand)
            {
                annotations.OnUserCommand(args);
                return false;
            }

            // For internal ids the owner can set Handled to stop this class from acting on the
            // command.
            annotations.OnInternalCommand(args);
            return !args.Handled;
        }

        /// <summary>
        /// handles the various commands sent from the toolbar
        /// </summary>
        private void OnInternalCommand(object source, CommandsEventArgs e)
        {
            // A null source skips the owner step and goes straight to the switch.
            if (source != null && !OnSelfEvent(e))
                return;

            // The switch uses nID alone; the handlers read nID2 as the sub-index, such as a
            // palette slot or a dash style.
            AnnCommandID id = (AnnCommandID)e.nID;
            switch (id)
            {
                case AnnCommandID.FirstCommand:
                    annotations.List.AnnotationType = annottypes[e.nID2];
                    break;
                case AnnCommandID.NewRectangle:
                case AnnCommandID.NewCircle:
                case AnnCommandID.NewArrow:
                case AnnCommandID.NewArc:
                case AnnCommandID.NewPicture:
                case AnnCommandID.NewText:
                case AnnCommandID.NewBalloon:
                case AnnCommandID.NewPolygon:
                    // The shape commands need no action in this switch.
                    break;
                case AnnCommandID.FillColor:
                case AnnCommandID.BorderColor:
                    OnColor(e, id);
                    break;
                case AnnCommandID.BorderWidth:
                case AnnCommandID.BorderStyle:
                    OnBorderStyle(e, id);
                    break;
                case AnnCommandID.Attach:
                case AnnCommandID.AttachCenter:
                case AnnCommandID.AttachElastic:
                    // No action for these ids here; only Detach applies an attach mode, taken from
                    // its sub-index.
                    break;
                case AnnCommandID.Detach:
                    OnDetach(e);
                    break;
                case AnnCommandID.Lock:
                    OnLock(e);
                    break;
                case AnnCommandID.Cut:
                    OnCut(e);
                    break;
                case AnnCommandID.Copy:
                    OnCopy(e);
                    break;
                case AnnCommandID.Paste:
                    OnPaste(e);
                    break;
                case AnnCommandID.BringToFront:
                    OnBringToFront(e);
                    break;
                case AnnCommandID.SendToBack:
                    OnSendToBack(e);
                    break;
                case AnnCommandID.Group:
                    OnGroup(e);
                    break;
                case AnnCommandID.Ungroup:
                    OnUngroup(e);
                    break;
                case AnnCommandID.FlipVertical:
                    OnFlipVertical(e);
                    break;
                case AnnCommandID.FlipHorizontal:
                    OnFlipHorizontal(e);
                    break;
                case AnnCommandID.RotateRight:
                    OnRotateRight(e);
                    break;
                case AnnCommandID.RotateLeft:
                    OnRotateLeft(e);
                    break;
                case AnnCommandID.Object:
                    break;
                case AnnCommandID.Delete:
                    OnDelete(e);
                    break;
                case AnnCommandID.ChangeFont:
                    OnChangeFont();
                    break;
                case AnnCommandID.LoadPicture:
                    OnLoadPicture();
                    break;
            }
        }

        private void OnColor(CommandsEventArgs e, AnnCommandID id)
        {
            // nID2 is the palette slot, and the flag tells the list whether to set the fill color
            // or the border color.
            if (e.nNotify == 0)
                annotations.List.SetPaletteColor(e.nID2, id == AnnCommandID.FillColor);
        }

        private void OnBorderStyle(CommandsEventArgs e, AnnCommandID id)
        {
            if (e.nNotify == 0)
            {
                // Width uses sub-index + 1, so item 0 sets width 1; style casts the sub-index to
                // DashStyle, so item 1 is Dash.
                if (id == AnnCommandID.BorderWidth)
                    annotations.List.Selection.SetAttribute(StdAttr.BorderWidth, 0, e.nID2 + 1);
                else
                    annotations.List.Selection.SetAttribute(StdAttr.BorderStyle, 0, (DashStyle)e.nID2);
                annotations.List.ClearSelection(true);
            }
            else if (e.nNotify == (CommandEventNotify)1)
            {
                // For notify code 1 the handler only reports a 5 by 1 size back through e.size.
                e.size = new Size(5, 1);
            }
        }

        private void OnDetach(CommandsEventArgs e)
        {
            // The sub-index is cast to AttachMode; UpdateCommandStates reverses this by checking
            // Detach + AttachedPosition.
            annotations.List.Selection.Attach((AttachMode)e.nID2);
        }

        private void OnCopy(CommandsEventArgs e)
        {
            annotations.List.CopySelection();
            // CanPaste then re-reads the clipboard so Paste is enabled right after copying; its
            // return value is not needed here.
            UpdateCommandStates();
            CanPaste();
        }

        private void OnLock(CommandsEventArgs e)
        {
            // Checked reflects the state before the click, so a checked Lock means unlocking;
            // Kind.Kind2 alone (locked) and Kind.Kind1 | Kind.Kind2 are the two Enable values written to the selection.
            Kind enable = commands[(int)AnnCommandID.Lock].Checked ? Kind.Kind1 | Kind.Kind2 : Kind.Kind2;
            // The same Enable bits are read back in UpdateCommandStates, which sets Lock's check
            // mark from them.
            annotations.List.Selection.SetAttribute(StdAttr.Enable, 0, enable);
            UpdateCommandStates();
        }

        private void OnGroup(CommandsEventArgs e)
        {
            annotations.List.GroupSelected();
            // The owner is told of the new selection before the command states are rebuilt from
            // it.
            annotations.OnSelectionChanged();
            UpdateCommandStates();
        }

        private void OnUngroup(CommandsEventArgs e)
        {
            annotations.List.UngroupSelected();
            annotations.OnSelectionChanged();
            UpdateCommandStates();
        }

        private void OnFlipVertical(CommandsEventArgs e)
        {
            annotations.List.ClearSelection(true);
            // false gives the vertical flip here and true the horizontal one; these handlers and
            // the rotate ones do not refresh the command states.
            annotations.List.Selection.FlipAround(false, -1);
            annotations.List.ClearSelection(false);
        }

        private void OnFlipHorizontal(CommandsEventArgs e)
        {
            annotations.List.ClearSelection(true);
            annotations.List.Selection.FlipAround(true, -1);
            annotations.List.ClearSelection(false);
        }

        private void OnRotateRight(CommandsEventArgs e)
        {
            annotations.List.ClearSelection(true);
            // true rotates right and false rotates left, both with Point.Empty.
            annotations.List.Selection.RotateAround(true, Point.Empty);
            annotations.List.ClearSelection(false);
        }

        private void OnRotateLeft(CommandsEventArgs e)
        {
            annotations.List.ClearSelection(true);
            annotations.List.Selection.RotateAround(false, Point.Empty);
            annotations.List.ClearSelection(false);
        }

        private void OnBringToFront(CommandsEventArgs e)
        {
            // Acts on the list directly with no state refresh.
            annotations.List.BringToFront();
        }

        private void OnDelete(CommandsEventArgs e)
        {
            annotations.List.DeleteSelected();
            // Reports a deletion rather than a selection change, and then the command states are
            // rebuilt.
            annotations.OnSelectionDeleted();
            UpdateCommandStates();
        }

        private void OnChangeFont()
        {
            try
            {
                // If nothing is selected or the first item is not AnnotationText, the cast or
                // index throws and the empty catch turns the command into a no-op.
                AnnotationText text = (AnnotationText)annotations.List.Selection[0];
                System.Windows.Forms.FontDialog fd = new System.Windows.Forms.FontDialog();
                fd.ShowColor = true;
                // The dialog opens preset to the text's current color and font, and both are
                // written back only on OK.
                fd.Color = text.TextColor;
                fd.Font = text.Font;
                if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    text.Font = fd.Font;
                    text.TextColor = fd.Color;
                    text.Refresh();
                }
            }
            catch
            {
            }
        }

        private void OnPaste(CommandsEventArgs e)
        {
            // CanPaste also refreshes Paste's Enabled state, so a stale enabled button does
            // nothing when the clipboard lacks the format.
            if (CanPaste())
            {
                annotations.List.PasteSelection();
                annotations.OnSelectionChanged();
                UpdateCommandStates();
            }
        }

        private void OnSendToBack(CommandsEventArgs e)
        {
            annotations.List.SendToBack();
        }

        private void OnCut(CommandsEventArgs e)
        {
            // Cut is copy followed by delete, with the same follow-up that Delete uses.
            annotations.List.CopySelection();
            annotations.List.DeleteSelected();
            annotations.OnSelectionDeleted();
            UpdateCommandStates();
        }

        private void OnLoadPicture()
        {
            try
            {
                // As with ChangeFont, a missing or non-picture selection, or a failing load, ends
                // in the empty catch.
                AnnotationPicture picture = (AnnotationPicture)annotations.List.Selection[0];
                System.Windows.Forms.OpenFileDialog fd = new System.Windows.Forms.OpenFileDialog();
                fd.Filter = annotations.GetString("PictureFilter");
                if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    picture.Refresh();
                    Stream st = fd.OpenFile();
                    picture.LoadPicture(st);
                    // Mode 0 makes the picture size itself to fit once the new image is loaded.
                    if (picture.Mode == 0)
                        picture.SizeToFit();
                    picture.Refresh();
                }
            }
            catch
            {
            }
        }

        internal void OnMeasureItem(object source, MeasureItemCmdEventArgs mea)
        {
            // The item index is treated as a command id; only the border width and style lists get
            // a custom width of 90.
            AnnCommandID id = (AnnCommandID)mea.Index;
            switch (id)
            {
                case AnnCommandID.BorderWidth:
                case AnnCommandID.BorderStyle:
                    {
                        mea.ItemWidth = 90;
                        break;
                    }
            }
        }

        internal void OnDrawItem(object source, DrawItemCmdEventArgs des)
        {
            // Other ids fall through and get no custom drawing.
            AnnCommandID id = (AnnCommandID)des.Index;
            switch (id)
            {
                case AnnCommandID.FillColor:
                case AnnCommandID.BorderColor:
                    DrawColorSwatch(des, id);
                    break;
                case AnnCommandID.BorderWidth:
                case AnnCommandID.BorderStyle:
                    DrawLineSample(des, id);
                    break;
            }
        }

        /// <summary>
        /// draws a color swatch
        /// </summary>
        internal void DrawColorSwatch(DrawItemCmdEventArgs des, AnnCommandID id)
        {
            Rectangle r = des.Bounds;
            int si = des.SubIndex;
            Color[] colors;
            Color c;

            // Reads the host palette, so this runs only after AttachToContainer has set container.
            colors = container.GetPaletteColors();
            // A negative sub-index falls back to palette slot 0.
            c = colors[si < 0 ? 0 : si];
            // Squares the box: for bounds 20 high the swatch is 20 by 20 before it is adjusted.
            r.Width = r.Height;

            // In a list item the square shrinks by 3 on each side, so 20 by 20 becomes 14 by 14 at
            // X+3, Y+3.
            if ((des.State & DrawItemCmdState.ComboBoxEdit) == 0)
                r.Inflate(-3, -3);
            else
            {
                // In the combo edit box it becomes a 5-pixel strip at the bottom instead; bounds
                // at Y=0, height 20 give Y=15 and width 16, starting at X+2.
                r.X += 2;
                r.Y = r.Bottom - 5;
                r.Width -= 4;
                r.Height = 5;
            }

            SolidBrush sb = new SolidBrush(c);
            des.Graphics.FillRectangle(sb, r);

            des.Graphics.DrawRectangle(SystemPens.ControlDark, r);
            sb.Dispose();
        }

        /// <summary>
        /// draws a line sample for the border width and style commands
        /// </summary>
        internal void DrawLineSample(DrawItemCmdEventArgs des, AnnCommandID id)
        {
            // A negative sub-index draws nothing, unlike the swatch, which falls back to slot 0.
            if (des.SubIndex < 0)
                return;

            Rectangle r = des.Bounds;

            Pen p;

            // In the combo edit box the sample is squared to the height.
            if ((des.State & DrawItemCmdState.ComboBoxEdit) != 0)
                r.Width = r.Height;
            if (id == AnnCommandID.BorderWidth)
            {
                // Pen width is sub-index + 1, the same mapping OnBorderStyle uses when it applies
                // a width.
                p = new Pen(Color.Black, des.SubIndex + 1);
            }
            else    // BorderStyle
            {
                p = new Pen(Color.Black, 2);
                // The sub-index is used as a DashStyle value, as in OnBorderStyle.
                p.DashStyle = (DashStyle)des.SubIndex;
            }

            // Midpoint of the rectangle: Y=10 and Bottom=30 give 20, and the line is inset 2
            // pixels at each end.
            int vcenter = (r.Y + r.Bottom) / 2;
            des.Graphics.DrawLine(p, r.X + 2, vcenter, r.Right - 2, vcenter);
            p.Dispose();
        }

        /// <summary>
        /// checks whether paste is possible and enables the paste command accordingly
        /// </summary>
        private bool CanPaste()
        {
            // Stays false unless EnableUI is on and the clipboard holds StreamRewinder data; any
            // exception also leaves it false.
            bool present = false;

            try
            {   // crashes for some reason on startup
                if (annotations.EnableUI)
                    present = System.Windows.Forms.Clipboard.GetDataObject().GetDataPresent(typeof(StreamRewinder));
            }
            catch
            {
            }

            // Paste's Enabled state is updated on every call, not only when the result changes.
            commands[(int)AnnCommandID.Paste].Enabled = present;

            return present;
        }

        /// <summary>
        /// figures out whether to change the
        /// toolbar by looking at the list
        /// </summary>
        internal void UpdateCommandStates()
        {
            // Array.IndexOf compares types, so a null type matches slot 0 and AnnotationArrow, at
            // index 3, checks FirstCommand + 3.
            int typeIndex = Array.IndexOf(annottypes, annotations.List.AnnotationType);
            if (typeIndex >= 0)
                commands[(int)AnnCommandID.FirstCommand + typeIndex].Checked = true;

            // Both bits start set and are ANDed over the selection, so the result keeps only bits
            // that every selected object has.
            Kind enable = Kind.Kind1 | Kind.Kind2;
            bool selected = annotations.List.HasSelectedObjects();
            if (selected)
            {
                foreach (AnnotationObject obj in annotations.List.Selection)
                {
                    Kind objEnable = (Kind)obj.GetStandardAttribute(StdAttr.Enable, 0);
                    enable &= objEnable;
                    // A selected object without Kind2 makes the whole selection count as not
                    // selected for the command states below.
                    if ((objEnable & Kind.Kind2) == 0)
                        selected = false;
                }
            }

            // Both id ranges are switched as a block; several of them are set again individually
            // further down.
            for (int id = (int)AnnCommandID.BringToFront; id <= (int)AnnCommandID.AttachElastic; id++)
                commands[id].Enabled = selected;
            for (int id = (int)AnnCommandID.Delete; id <= (int)AnnCommandID.LoadPicture; id++)
                commands[id].Enabled = selected;

            commands[(int)AnnCommandID.Delete].Enabled = selected;
            commands[(int)AnnCommandID.Cut].Enabled = selected;
            commands[(int)AnnCommandID.Copy].Enabled = selected;
            // With nothing selected, enable keeps both bits, so the color commands stay enabled
            // and act on the list's default colors.
            bool colorsEnabled = (enable & Kind.Kind2) != 0;
            commands[(int)AnnCommandID.FillColor].Enabled = colorsEnabled;
            commands[(int)AnnCommandID.BorderColor].Enabled = colorsEnabled;
            bool multiple = annotations.List.HasMultipleSelected();

            // A multiple selection skips the palette sync; otherwise the first selected object's
            // colors, or the list defaults, are matched.
            if (!selected || !multiple)
            {
                Color fillColor;
                Color borderColor;
                if (selected)
                {
                    AnnotationObject first = annotations.List.Selection[0];
                    fillColor = first.Color;
                    borderColor = first.Border.Color;
                }
                else
                {
                    fillColor = annotations.List.FillColor;
                    borderColor = annotations.List.BorderColor;
                }

                // Without a container there is no palette, so the selected indexes stay unchanged.
                if (container != null)
                {
                    Color[] palette = container.GetPaletteColors();
                    int index = Array.IndexOf(palette, fillColor);
                    // A color that is not in the palette leaves the current selection as it is.
                    if (index >= 0)
                        commands[(int)AnnCommandID.FillColor].SubCommands.SelectedIndex = index;
                    index = Array.IndexOf(palette, borderColor);
                    if (index >= 0)
                        commands[(int)AnnCommandID.BorderColor].SubCommands.SelectedIndex = index;
                }
            }

            // With no selection the method stops here, before the group, lock and per-object
            // states and the final OnCommandChange.
            if (!selected)
                return;

            bool group = annotations.List.CanUngroupSelection();
            // Group needs more than one selected object; Ungroup and Group's check mark both
            // follow CanUngroupSelection.
            commands[(int)AnnCommandID.Group].Enabled = multiple;
            commands[(int)AnnCommandID.Ungroup].Enabled = group;
            commands[(int)AnnCommandID.Group].Checked = group;
            // Checked when any selected object lacks Kind1, since enable holds only bits shared by
            // all of them.
            commands[(int)AnnCommandID.Lock].Checked = (enable & Kind.Kind1) == 0;

            if (!multiple)
            {
                AnnotationObject current = annotations.List.Selection[0];
                // Position is an offset from Detach, so position 2 checks Detach + 2.
                int position = (int)current.AttachedPosition;
                commands[(int)AnnCommandID.Detach + position].Checked = true;
                // Width 1 maps back to sub-index 0, the reverse of the + 1 used when a width is
                // applied.
                commands[(int)AnnCommandID.BorderWidth].SubCommands.SelectedIndex = current.Border.Width - 1;
                commands[(int)AnnCommandID.BorderStyle].SubCommands.SelectedIndex = (int)current.Border.Style;
                // These enable states limit ChangeFont and LoadPicture to a single text or picture
                // object, which their casts require.
                commands[(int)AnnCommandID.ChangeFont].Enabled = current is AnnotationText;
                commands[(int)AnnCommandID.LoadPicture].Enabled = current is AnnotationPicture;
            }

            ((ICommandCollection)commands).OnCommandChange(null, -1, -1, -1, -1, true);
        }

        internal void ShowContextMenu(Point pt, Mode mode)
        {
            // States are rebuilt before the menu opens, so enabled and checked items reflect the
            // current selection.
            UpdateCommandStates();
            ((ICommandCollection)commands).ShowCommandMenu(null, 28, container.Window, pt, null, 0, null);
        }
    }
}
