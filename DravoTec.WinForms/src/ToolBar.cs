namespace DravoTec.WinForms
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Collections;
	using System.Windows.Forms;
	using DravoTec.WinForms.Internal;

	#region ToolBar

	/// <summary>
	/// Representation of a tool-bar with customizable items in DravoTec
	/// </summary>
	[TypeConverter( typeof( ExpandableObjectConverter ) )]
	[ToolboxItem( false )]
	public sealed class ToolBar : DockableBar, IDockableBarMouse, IToolBar, IPersistable, IHitTest, IEnumerable, IPainter, IHitTestElement, ITipProvider
	{
		const int BarSize = 28;
		ICommandCollection commands;
		ToolBarItem[] items;
		ToolBarFlags flags = 0;
		int hotIndex	= -1;
		int tipIndex	= -1;
		int pressedIndex	= -1;

		HiliteFlags hilite;
		Rectangle itemsRect;
		Size spaceSize;

		/// <summary>
		/// Runs when a command in the shared collection changes. Does nothing while IgnoreLayout is
		/// non-zero. An nID of -1 repaints the whole bar. Otherwise the items for nID and nID2 are
		/// repainted.
		/// </summary>
		void OnCommandChange(object sender, CommandsEventArgs e)
		{
			if ( IgnoreLayout != 0 )
			{
				return;
			}

			if ( e.nID == -1 )
			{
				Repaint();
				return;
			}

			// LargeImages also enables sub-command matching in FindItem. Under that flag, a change
			// raised by this bar itself is still handled, so a selector can pick up the chosen
			// sub-command.
			bool onDemand = ( flags & ToolBarFlags.LargeImages ) != 0;
			if( ( (object)this != e.control ) || onDemand )
			{
				int subIndex;
				int nPos = FindItem( e.nPos, e.nID, out subIndex );
				if( nPos != -1 )
				{
					if ( onDemand )
					{
						ICommand command = items[ nPos ].Command;
						// A subIndex of 0 or more means nID matched a sub-command of a selector,
						// not the item's own command index. That sub-command becomes the selected
						// one before the repaint.
						if ( ( command.Style & CommandStyles.Selector ) != 0 && subIndex >= 0 )
						{
							SelectSubCommand( command, subIndex );
						}
						else if ( (object)this == e.control )
						{
							// This bar raised the change itself and no selector sub-command
							// matched, so nothing needs repainting here.
							return;
						}
					}
					RepaintItem( nPos );
				}
			}

			// nID2 is -1 when a second command is not involved.
			if ( e.nID2 == -1 )
			{
				return;
			}

			int subIndex2;
			int nPos2 = FindItem( e.nPos2, e.nID2, out subIndex2 );
			if( nPos2 != -1 )
			{
				RepaintItem( nPos2 );
			}
		}

		///<summary>
		/// Constructor
		///</summary>
		public ToolBar() : base( ElementColor.ToolBar )
		{
			Flags |= BarFlags.PaintBackground | BarFlags.AdornmentGrabber | BarFlags.InteractiveOnly;

			Border	= 0;
			ZOrder	= 10;
			AutoSize= true;
		}

		internal ToolBar(IFrameAmbient ambient) : this()
		{
			((IRequiresFrameAmbient)this).SetAmbient(ambient);
		}

		///<summary>Returns a string representation of chart bar.</summary>
		///<returns>A string representation of chart bar.</returns>
		public override string ToString()
		{
			return "ToolBar";
		}

		void ApplyVisibility()
		{
			if( ( flags & ToolBarFlags.Hidden ) != 0 )
			{
				Visible = false;
			}
		}

		void IPersistable.Serialize(bool save, IPersistBase persist)
		{
			// The base bar state is serialized first. When dynamic defaults in a collection are
			// serialized, only that base state is written.
			Serialize( save, persist );

			// Flags

			if ( ( persist.Flags & PersFlags.SeriailizeDynamicDefaultsInCollection ) != 0 )
			{
				return;
			}

			flags = (ToolBarFlags)persist.Serialize( "Flags", flags, default( ToolBarFlags ) );
			commands = (ICommandCollection)persist.Serialize( "Commands", commands, null, ObjFlags.None );

			// Items are stored only once the layout is marked Dirty. Otherwise they are left to be
			// rebuilt through IToolBar.Init.
			if ( ( flags & ToolBarFlags.Dirty ) != 0 )
			{
				items = (ToolBarItem[])persist.Serialize( "Items", items, null, ObjFlags.CallAddOnNewItem );
				if ( !save && items != null )
				{
					// Loaded items carry no back-reference, so each one is pointed at this bar.
					foreach ( ToolBarItem item in items )
					{
						item.ToolBar = this;
					}
				}
			}

			if ( !save )
			{
				// A saved Executing bit would make OnMouseUp and OnMouseLeave ignore all input, so
				// it is cleared on load.
				flags &= ~( ToolBarFlags.Executing );
				// After a load, the change handler is attached to the deserialized collection and
				// the items are laid out again.
				commands.CommandChange += new CommandEventHandler( OnCommandChange );
				Reposition();
			}
		}

		/// <summary>
		/// Necessary to implement the IEnumerable interface.
		/// It supports the foreach construct as defined by the IEnumerator type.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			if ( items == null )
				return new ToolBarItem[ 0 ].GetEnumerator();
			return items.GetEnumerator();
		}

		IHitTestElement IHitTest.HitTest(int x, int y)
		{
			return this;
		}

		HitType IHitTestElement.HitType
		{
			get
			{
				return HitType.ToolBar;
			}
		}

		object IHitTestElement.ContextData
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Paints each item that has laid-out bounds. Bounds are relative to the items area, so
		/// they are offset by the paint origin r. Hot and pressed indices set the On and Pushed
		/// hilite bits. Both can be set at once.
		/// </summary>
		void PaintItems(IGraphicsEx gx, Rectangle r)
		{
			if ( items != null )
			{
				CommandPaint		paint;
				ICommandPaint		painter = commands.Painter;
				CommandPaintFlags	paintFlags = GetPaintFlags( out paint );

				painter.SyncSystem( false, CommandStyles.None );
			
				int i = 0;
				foreach( ToolBarItem item in items )
				{
					Rectangle r1 = item.bounds;
					if ( !r1.IsEmpty )
					{
						HiliteFlags	hl = HiliteFlags.None;
						if ( i == hotIndex )
						{
							hl |= HiliteFlags.On;
						}
						if ( i == pressedIndex )
						{
							hl |= HiliteFlags.Pushed;
						}
						r1.Offset( r.Location );
						painter.Paint( commands, gx, ref r1, paintFlags, item.Command, hl, ref paint, item.CommandIndex, 0, null );
					}
					i++;
				}
				// The brushes created in GetPaintFlags are released through paint.Dispose.
				paint.Dispose();
			}
		}

		///<summary>Called by the framework to paint the client area of this object.</summary>
		///<param name="paint">Paint type, see <see cref="T:DravoTec.WinForms.Internal.PaintBar">PaintBar</see> for more details.</param>
		///<param name="paintInfo">Paint information, see <see cref="T:DravoTec.WinForms.Internal.PaintInfo">PaintInfo</see> for more details.</param>
		///<returns>If <b>true</b> does not allow for  standard paint components to paint, else (if <b>false</b>) standard components (like background). This result is not always used by the calling process - it is just a suggestion depending on the implementation (i.e. may be ignored). Please refer to DravoTec samples to learn why and how this is used.</returns>
		protected override bool PaintClient(PaintBar paint, ref PaintInfo paintInfo)
		{
			PaintItems( paintInfo.gx, paintInfo.r );
			return true;
		}

		/// <summary>
		/// Handles an event in a bar that occure on a call to an interface of IPersistable.
		/// </summary>
		protected override int OnBarEvent( BarEvent barEvent, object param )
		{
			switch (barEvent)
			{
				case BarEvent.ChangeClient : Reposition(); break;

				case BarEvent.VisibleChanged :
				{
					IAmbient ambient = this.Ambient as IAmbient;
					if (ambient != null)
					{
						// A visibility change alters the space the frame gives to the bars, so the
						// frame asks for a layout recalculation.
						ambient.Repaint(RepaintFlags.RecalcLayout); 
					}
					break;
				}

				case BarEvent.Init : ApplyVisibility(); break;

				case BarEvent.ChangeDock:

					if (!IsHorizontal)
					{
						// The Vertical flag drives layout, hit testing and the paint direction. It
						// has to follow the dock side before Reposition runs.
						flags |= ToolBarFlags.Vertical;
					}
					else
						flags &= ~(ToolBarFlags.Vertical);

					// it is important to return size
					return BarSize;
			}

			return 0;
		}

		bool ITipProvider.CheckMouse()
		{
			// Only a bar that shows images cancels select-object mode.
			return ( flags & ToolBarFlags.TextOnly ) == 0;
		}

		string ITipProvider.GetToolTip(Point point)
		{
			// tipIndex keeps the hovered item even when a disabled command has cleared hotIndex,
			// so disabled items still show a tip.
			if ( tipIndex >= 0 )
			{
				ICommand cmd = items[ tipIndex ].Command;
				if ( cmd != null )
				{
					return cmd.Text;
				}
			}
			return null;
		}

		internal void EnableLargeImages()
		{
			flags |= ToolBarFlags.LargeImages;
		}

		internal void SelectSubCommand(ICommand cmd, int nSubCmdIndex)
		{
			// The selected index is not set for a virtual list selector.
			if ( ( cmd.Style & CommandStyles.VirtualList ) != 0 )
			{
				return;
			}

			ISubCommandList subCommands = cmd.SubCommands;
			subCommands.SelectedIndex = nSubCmdIndex;

			// For a ChildImage selector, the selected sub-command's image is copied to the parent
			// command.
			if ( ( cmd.Style & CommandStyles.ChildImage ) != 0 )
			{
				cmd.ImageIndex = this.commands[ subCommands[ nSubCmdIndex ] ].ImageIndex;
			}
		}

		/// <summary>
		/// Builds one item per command ID, in array order, and lays them out. The previous items
		/// are replaced.
		/// </summary>
		void IToolBar.Init(int[] aCmdIDs)
		{
			int commandsCount = aCmdIDs.Length;
			this.items		= new ToolBarItem[ commandsCount ];
			for( int i = 0; i < commandsCount; i++ )
			{
				items[ i ] = new ToolBarItem( this, aCmdIDs[ i ] );
			}

			Reposition();
		}

		bool IToolBar.HasItems
		{
			get
			{
				return this.items != null;
			}
		}

		ICommandCollection IToolBar.Commands
		{
			get
			{
				return this.commands;
			}
			set
			{
				commands = value;
				// Each assignment adds another handler. Assigning the same collection twice makes
				// every change get handled twice.
				commands.CommandChange += new CommandEventHandler( OnCommandChange );
			}
		}

		bool IToolBar.Dirty
		{
			get
			{
				return ( flags & ToolBarFlags.Dirty ) != 0;
			}
			set
			{
				if ( value )
				{
					flags |= ToolBarFlags.Dirty;
				}
				else
				{
					flags &= ~( ToolBarFlags.Dirty );
				}
			}
		}

		System.Collections.ICollection IToolBar.Items
		{
			get
			{
				return items;
			}
		}

		Font Font
		{
			get
			{
				Font pFont = this.commands.Font;
				// The commands' own font is used if it has one. Otherwise the ambient font is
				// used.
				return pFont != null ? pFont : Ambient.AmbientFont;
			}
		}

		void SetItems(ToolBarItem[] newItems)
		{
			// Any structural change marks the bar Dirty so that the items are serialized with it.
			flags |= ToolBarFlags.Dirty;
			items = newItems;
			Reposition();
			Repaint();
		}

		void IPainter.Paint(IGraphicsEx gx, Rectangle r)
		{
			PaintBackground( gx, r );
		}

		CommandPaintFlags GetPaintFlags(out CommandPaint paintArgs)
		{
			CommandPaintFlags paintFlags;

			Color backColor = BackColor;
			Color dark, light;
			ChartHelpers.GetShadeColors( backColor, out dark, out light );
			paintArgs.painterBack = this;
			// Both SolidBrush objects are new on every call. The caller has to dispose them
			// through paintArgs.
			paintArgs.brushBack = new SolidBrush( backColor );
			paintArgs.penSeparatorDark = null;
			paintArgs.penSeparatorLight = null;
			paintArgs.fontText = Font;
			// This is half the width of a space, as measured in the last Reposition. It is 0 until
			// text has been measured.
			paintArgs.xGapText = spaceSize.Width / 2;
			paintArgs.brushText = SystemBrushes.ControlText;
			paintArgs.brushTextDisabled = new SolidBrush( SystemColors.GrayText );
			paintArgs.cmdStyle = CommandStyles.None;
			paintArgs.imageGap = 0;

			if ( ( flags & ToolBarFlags.TextOnly ) != 0 )
			{
				paintArgs.cmdStyle |= CommandStyles.ShowTextOnly;
			}

			paintFlags = CommandPaintFlags.ComboEdit | CommandPaintFlags.Toolbar;
			if ( ( flags & ToolBarFlags.Vertical ) == 0 )
			{
				paintFlags |= CommandPaintFlags.Horz;
			}

			return paintFlags;
		}

		/// <summary>
		/// Centers the item strip across the bar and indents it by the painter gap along the bar.
		/// For example, with a height of 28 and a SizeFull height of 22, d is 3.
		/// </summary>
		void AlignItemsRect(ref Rectangle r)
		{
			Size szAll	= commands.Painter.SizeFull;
			Size szGap	= commands.Painter.SizeGap;
			if ( ( flags & ToolBarFlags.Vertical ) != 0 )
			{
				int d = ( r.Width - szAll.Width ) / 2;
				r.X += d;
				r.Y += szGap.Height;
			}
			else
			{
				int d = ( r.Height - szAll.Height ) / 2;
				r.X += szGap.Width;
				r.Y += d;
			}
			r.Size = szAll;
		}

		/// <summary>
		/// Computes each item's bounds along the bar. Each item starts one pixel after the previous
		/// one. The method returns early when there are no items, no ambient, or an empty display
		/// area. In those cases the old bounds stay as they are.
		/// </summary>
		void Reposition()
		{
			Rectangle r;
			int		extent = 0, imageIndex;

			Graphics pGraph = null;
			int selectorWidth = 0;

			if ( items == null )
			{
				return;
			}

			if ( Ambient == null )
			{
				return;
			}

			itemsRect = DisplayRectangle;
			if ( itemsRect.Width == 0 || itemsRect.Height == 0 )
			{
				return;
			}

			AlignItemsRect( ref itemsRect );
			r = itemsRect;

			try
			{
				int separatorGap = this.commands.Painter.SeparatorGap;
				int selectorBox = this.commands.Painter.SelectorBox;
				bool	textOnly = ( ( flags & ToolBarFlags.TextOnly ) != 0 );
				Font	pFont = null;

				foreach ( ToolBarItem item in items )
				{
					ICommand cmd = item.Command;
					if ( cmd == null )
					{
						// A null command is laid out as a separator of the painter's SeparatorGap.
						extent = separatorGap;
					}
					else
					{
						imageIndex = cmd.ImageIndex;
						if ( textOnly )
						{
							imageIndex = -1;
						}

						if ( ( imageIndex != -1 || ( cmd.Style & CommandStyles.PreferImage ) != 0 ) &&
							( cmd.Style & CommandStyles.ShowTextOnly ) == 0 )
						{
							// An image button is square. Its extent is the bar's cross size.
							extent = ( flags & ToolBarFlags.Vertical ) != 0 ? r.Height : r.Width;
						}
						else
						{
							// A Graphics object is created only when some item needs text
							// measured. It is disposed in the finally block.
							if ( pGraph == null )
							{
								pGraph = CreateGraphics().Graphics;
								pFont = Font;
								spaceSize = pGraph.MeasureString( " ", pFont ).ToSize();
								selectorWidth = pGraph.MeasureString( "W", pFont ).ToSize().Width;
								// Text padding is the width of "W". With images shown, it is
								// halved.
								if ( !textOnly )
								{
									selectorWidth /= 2;
								}
							}

							if( ( cmd.Style & CommandStyles.OwnerDraw ) != 0 )
							{
								int id = cmd.ID;
								if ( ( cmd.Style & CommandStyles.ChildImage ) != 0 )
								{
									// For a ChildImage owner-draw command, the measure uses the
									// selected sub-command's ID.
									id = cmd.SubCommands[ cmd.SubCommands.SelectedIndex ];
								}

								MeasureItemCmdEventArgs e = new MeasureItemCmdEventArgs( pGraph, pFont, id, 0 );
								this.commands.OnMeasureItem( e );
								extent = ( flags & ToolBarFlags.Vertical ) != 0 ? e.ItemHeight : e.ItemWidth;
							}
							else
							{
								SizeF szs = pGraph.MeasureString( cmd.Text, pFont );
								Size sz = szs.ToSize();
								extent = sz.Width + selectorWidth;
							}
						}

						// The drop-down arrow area is added only when images are shown.
						if ( ( cmd.Style & CommandStyles.Selector ) != 0 && !textOnly )
						{
							extent += selectorBox;
						}
					}

					if ( ( flags & ToolBarFlags.Vertical ) != 0 )
					{
						item.bounds = new Rectangle( r.X, r.Y, r.Width, extent );
						r.Y = item.bounds.Bottom + 1;
					}
					else
					{
						item.bounds = new Rectangle( r.X, r.Y, extent, r.Height );
						r.X = item.bounds.Right + 1;
					}
				}
			}
			finally
			{
				if ( pGraph != null )
				{
					pGraph.Dispose();
				}
			}
		}

		void FillEmpty( ToolBarItem[] newItems, int position, int count )
		{
			for( int i = 0; i < count; i++, position++ )
			{
				newItems[ position ] = new ToolBarItem( this, -1 );
			}
		}

		void RepaintItem(int nPos)
		{
			ToolBarItem it = items[ nPos ];
			Rectangle r1 = it.bounds;
			// The area is inflated by 1 so that hilite edges drawn just outside the bounds are
			// cleared too.
			r1.Inflate( 1, 1 );
			Repaint( r1 );
		}

		/// <summary>
		/// Returns the position of the first item whose command index is nCmdIndex. With
		/// LargeImages set, it also returns a selector item whose sub-commands contain nID, and
		/// gives that sub-command's index in nSubIndex. Items with command index -1 are skipped.
		/// The method returns -1 if nothing matches.
		/// </summary>
		int FindItem( int nCmdIndex, int nID, out int nSubIndex )
		{
			int commandsCount = 0;

			nSubIndex = -1;
			if ( items == null )
			{
				return -1;
			}

			commandsCount = items.Length;
			bool bChkOnDemand = ( ( flags & ToolBarFlags.LargeImages ) != 0 );
			if ( !bChkOnDemand )
			{
				nID = -1;
			}

			for( int nPos = 0; nPos < commandsCount; nPos++ )
			{
				int itemCmdIndex = items[ nPos ].CommandIndex;
				if ( itemCmdIndex == -1 )
				{
					continue;
				}

				if ( itemCmdIndex == nCmdIndex )
				{
					return nPos;
				}

				if( bChkOnDemand )
				{
					ICommand command2 = commands.GetCommandFromIndex( itemCmdIndex );
					if ( ( command2.Style & CommandStyles.Selector ) != 0 )
					{
						ISubCommandList subCommands = command2.SubCommands;
						int subIndex = subCommands.IndexOf( nID );
						if ( subIndex != -1 )
						{
							nSubIndex = subIndex;
							return nPos;
						}
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Items are laid out in order along one axis, so the search starts at the current hot item
		/// and walks toward the pointer. It stops at the first item lying beyond the pointer. With
		/// no hot item, it scans linearly.
		/// </summary>
		int HitTestItem(int x, int y)
		{
			int		n;
			ToolBarItem	it;

			int itemsCount = items.Length;
			bool vertical = ( flags & ToolBarFlags.Vertical ) != 0;
			int pos = vertical ? y : x;

			if ( hotIndex == -1 )
			{
				for ( n = 0; n < itemsCount; n++ )
				{
					if ( items[ n ].bounds.Contains( x, y ) )
					{
						return n;
					}
				}
				return -1;
			}

			n = hotIndex;
			it = items[ n ];
			if ( it.bounds.Contains( x, y ) )
			{
				return n;
			}

			bool backward = vertical ? ( pos < it.bounds.Top ) : ( pos < it.bounds.Left );
			for ( ;; )
			{
				if ( backward )
				{
					if ( --n < 0 )
					{
						return -1;
					}
				}
				else if ( ++n >= itemsCount )
				{
					return -1;
				}

				it = items[ n ];
				if ( it.bounds.Contains( x, y ) )
				{
					return n;
				}

				if ( backward )
				{
					if ( vertical ? ( pos >= it.bounds.Bottom ) : ( pos >= it.bounds.Right ) )
					{
						return -1;
					}
				}
				else if ( vertical ? ( pos < it.bounds.Top ) : ( pos < it.bounds.Left ) )
				{
					return -1;
				}
			}
		}

		void UpdateHilite( int nPos, HiliteFlags eOldHilite )
		{
			// Nothing is repainted when neither the hot item nor its hilite has changed. Otherwise
			// both the old and the new hot items are repainted.
			if ( ( nPos == hotIndex ) && ( hilite == eOldHilite ) )
			{
				return;
			}

			if ( nPos != -1 )
			{
				RepaintItem( nPos );
			}

			if ( hotIndex != -1 )
			{
				RepaintItem( hotIndex );
			}
		}

		bool IDockableBarMouse.OnMouseMove(MouseEventArgs e)
		{
			Rectangle	r;
			HiliteFlags	uOldFlags;
			int	nOldPos, x, y;
			bool inside;

			x = e.X;
			y = e.Y;
			r = DisplayRectangle;
			// While a button is held, tracking continues outside the bar so the pressed item can
			// lose and regain its pushed look.
			if ( pressedIndex == -1 && !r.Contains( x, y ) )
			{
				return false;
			}

			if ( items == null )
			{
				return false;
			}

			if ( ( flags & ToolBarFlags.Vertical ) != 0 )
			{
				// Only the cross-axis position is checked against itemsRect. Position along the
				// bar is resolved by HitTestItem.
				inside = x >= itemsRect.Left && x < itemsRect.Right;
			}
			else
			{
				inside = y >= itemsRect.Top && y < itemsRect.Bottom;
			}

			nOldPos = hotIndex;
			uOldFlags = hilite;
			hilite = HiliteFlags.On;

			if ( inside && pressedIndex == -1 )
			{
				hotIndex = HitTestItem( x, y );
			}
			else
			{
				if ( inside && items[ pressedIndex ].bounds.Contains( x, y ) )
				{
					hilite |= HiliteFlags.Pushed;
				}
				// During a press, the hot item stays on the pressed one. It shows as Pushed only
				// while the pointer is over it.
				hotIndex = pressedIndex;
			}

			tipIndex = hotIndex;
			if ( hotIndex != -1 && hotIndex != pressedIndex )
			{
				ICommand cmd = items[ hotIndex ].Command;
				if ( cmd != null && !cmd.Enabled )
				{
					// A disabled command gets no hot hilite and cannot be pressed. tipIndex still
					// keeps it for the tooltip.
					hotIndex = -1;
				}
			}

			UpdateHilite( nOldPos, uOldFlags );
			return true;
		}

		bool IDockableBarMouse.OnMouseDown(MouseEventArgs e)
		{
			if ( e.Button != System.Windows.Forms.MouseButtons.Left )
			{
				return false;
			}

			Rectangle r = DisplayRectangle;
			if ( r.Contains(e.X, e.Y) == false )
			{
				return false;
			}

			if ( hotIndex == -1 )
			{
				return false;
			}

			pressedIndex = hotIndex;
			hilite = HiliteFlags.On | HiliteFlags.Pushed;
			RepaintItem( hotIndex );
			return true;
		}

		bool IDockableBarMouse.OnMouseUp(MouseEventArgs e)
		{
			if ( ( flags & ToolBarFlags.Executing ) != 0 )
			{
				return false;
			}
			if ( pressedIndex == -1 )
			{
				return false;
			}

			if ( ( hilite & HiliteFlags.Pushed ) != 0 && hotIndex != -1 )
			{
				CommandMenuFlags cmef = 0;
				ToolBarItem item = items[ hotIndex ];

				// Executing blocks re-entrant mouse-up and leave handling while PushCommand runs.
				// A command can show a menu or a modal UI during that call.
				flags |= ToolBarFlags.Executing;
				if ( ( flags & ToolBarFlags.TextOnly ) != 0 )
				{
					cmef |= CommandMenuFlags.TopMenu;
				}

				commands.PushCommand(
					Control,
					item.CommandIndex,
					item.Command,
					new Point( item.bounds.Left, item.bounds.Bottom ),
					item.bounds,
					null,
					cmef,
					null,
					null );

				RepaintItem( hotIndex );
				flags &= ~( ToolBarFlags.Executing );
			}
			else if ( hotIndex != -1 )
			{
				RepaintItem( hotIndex );
			}

			// Any release ends the press, even if the command did not run.
			pressedIndex = -1;
			hotIndex = -1;
			return true;
		}

		void IDockableBarMouse.OnMouseLeave()
		{
			if ( ( flags & ToolBarFlags.Executing ) != 0 )
			{
				return;
			}

			if ( hotIndex != -1 )
			{
				RepaintItem( hotIndex );
				hotIndex = -1;
			}
		}

		void IDockableBarMouse.OnMouseEnter()
		{
		}
		void IDockableBarMouse.OnMouseHover()
		{
		}

		void IDockableBarMouse.OnCancel()
		{
		}

		#region Public Interface

		///<summary>Gets or sets the default dock location.</summary>
		///<value>The default dock location.</value>
		protected override DockBorder DefaultDockBorder
		{
			get { return DockBorder.None; }
		}

		///<summary>Gets or sets the default dock area.</summary>
		///<value>The default dock area.</value>
		protected override DockArea DefaultDock
		{
			get { return DockArea.Top; }
		}

		///<summary>Returns the number of tool-bar items.</summary>
		///<value>The number of tool-bar items.</value>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Length
		{
			get
			{
				return items.Length;
			}
		}

		///<summary>Determines if images are shown along the command text.</summary>
		///<value>If <b>true</b> images are shown along the command text, else (if <b>false</b>) or if there are no images, then only the text is shown.</value>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowImages
		{
			get
			{
				return ( flags & ToolBarFlags.TextOnly ) == 0;
			}
			set
			{
				if( value )
				{
					flags &= ~( ToolBarFlags.TextOnly );
				}
				else
				{
					flags |= ToolBarFlags.TextOnly;
				}
			}
		}

		///<summary>Returns or sets a tool-bar item at zero-based index <paramref name="n"/>.</summary>
		///<param name="n">The zero-based index.</param>
		///<value>The tool-bar item.</value>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ToolBarItem this[int n]
		{
			get { return items[ n ]; }
			set
			{
				this.items[ n ] = value;
				value.ToolBar = this;
				Reposition();
				flags |= ToolBarFlags.Dirty;
			}
		}
		
		///<summary>Returns the collection of commands belonging to this tool-bar.</summary>
		///<value>A collection of commands, <see cref="CommandCollection">CommandCollection</see> class.</value>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CommandCollection Commands
		{
			get { return commands as CommandCollection; }
		}

		///<summary>Clears all the items in the tool-bar.</summary>
		public void Clear()
		{
			SetItems( null );
		}

		///<summary>Removes a specified number of items in the tool-bar at a position <paramref name="position"/>.</summary>
		///<param name="position">The item index position.</param>
		///<param name="count">The items count.</param>
		public void RemoveAt(int position, int count)
		{
			int length = items.Length;
			if (position >= length)
			{
				return;
			}

			// count is clamped so the range stops at the end of the array. A position at or past
			// the length does nothing.
			int end = position + count;
			if (end > length)
			{
				end = length;
			}

			count = end - position;
			ToolBarItem[] newItems = new ToolBarItem[ length - count ];
			Array.Copy( items, 0, newItems, 0, position );
			Array.Copy( items, end, newItems, position, length - end );
			this.SetItems( newItems );
		}

		///<summary>Removes an item in the tool-bar at a position <paramref name="position"/>.</summary>
		///<param name="position">The item index position.</param>
		public void RemoveAt(int position)
		{
			RemoveAt( position, 1 );
		}

		///<summary>Inserts an item at a position <paramref name="position"/> in the tool-bar.</summary>
		///<param name="position">The item index position where to insert the new item at.</param>
		///<param name="item">The item to insert.</param>
		public void Insert(int position, ToolBarItem item)
		{
			int length;
			ToolBarItem[] newItems;

			item.ToolBar = this;

			if (items != null)
			{
				length = items.Length;
				// A position past the end appends the item.
				position = Math.Min( position, length );

				newItems = new ToolBarItem[ length + 1 ];
				Array.Copy( items, 0, newItems, 0, position );
				if ( position < length )
				{
					Array.Copy( items, position, newItems, position + 1, length - position );
				}
				newItems[ position ] = item;
				item.ToolBar = this;
				SetItems( newItems );
				return;
			}

			// With no items yet, the array is sized to fit the position. Empty items with command
			// -1 fill the slots before it. The layout is not recomputed here.
			items = new ToolBarItem[ position + 1 ];
			FillEmpty( items, 0, position + 1 );
			items[ position ] = item;
			return;
		}

		///<summary>Searches for the first command specified with the value of <paramref name="id"/> in the collection of commands and returns its zero-based index.</summary>
		///<param name="id">The command identifier.</param>
		///<returns>The zero-based index of the command whose ID matches the command specified.</returns>
		/// <remarks>Because this method should quickly search the collection of commands and return the zero-based index, the returned value is only valid within the collection of commands. If the collection gets changed, the index must be retrieved again.</remarks>
		public int FindCommand(CommandId id)
		{
			return FindCommand( (int)id );
		}
		
		///<summary>Searches for the first command specified with the value of <paramref name="id"/> in the collection of commands and returns its zero-based index.</summary>
		///<param name="id">The command identifier.</param>
		///<returns>The zero-based index of the command whose ID matches the command specified.</returns>
		/// <remarks>Because this method should quickly search the collection of commands and return the zero-based index, the returned value is only valid within the collection of commands. If the collection gets changed, the index must be retrieved again.</remarks>
		public int FindCommand(int id)
		{
			// i and j advance together, so the result is the item's position in the bar.
			int i = 0;

			if ( items != null )
			{
				for ( int j = 0; j < items.Length; i++, j++ )
				{
					ToolBarItem item = items[ j ];

					if ( item.CommandId != id )
						continue;

					return i;
				}
			}

			return -1;
		}

		#endregion
	}

	#endregion
}
