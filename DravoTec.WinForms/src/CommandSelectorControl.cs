/*
 * Shows one command as a combo-style cell and remembers the item chosen for it. A mouse down
 * pushes the command to the collection with OnCommandSelected as callback. That callback stores
 * the chosen nID, clears the dropped state, repaints and raises commandChanged, which callers join
 * through AddCommandChanged and RemoveCommandChanged. Painting passes the framed cell, focus
 * highlight and selected ID to the collection's Painter.
 */
namespace DravoTec.WinForms
{
	using DravoTec.WinForms.Internal;
	using System;
	using System.Drawing;
	using System.Security;
	using System.Windows.Forms;

	internal sealed class CommandSelectorControl : Control
	{
		private ICommandCollection commands;
		private ICommand command;
		private int commandIndex;
		private bool dropped;
		private int selectedId;
		private int ownerIndex;
		private event EventHandler commandChanged;

		public CommandSelectorControl(ICommandCollection commands, int commandIndex, int ownerIndex)
			: base()
		{
			this.commands = commands;
			this.command = commands.GetCommandFromIndex(commandIndex);
			this.commandIndex = commandIndex;
			// -1 means nothing chosen yet; SelectedId returns it until the first selection.
			this.selectedId = -1;
			this.ownerIndex = ownerIndex;
		}

		private void PaintControl(Graphics g)
		{
			Rectangle cell;
			HiliteFlags flags;
			cell = this.ClientRectangle;
			cell = ChartHelpers.DrawSelectorCellFrame(g, cell, this.Enabled);
			if (this.Focused)
			{
				flags = HiliteFlags.On;
			}
			else
			{
				flags = HiliteFlags.Off;
			}
			CommandPaint paint = new CommandPaint();
			// A disabled control gets the Control background, and the cell loses one pixel on the
			// right and one inside on every side before painting.
			paint.brushBack = this.Enabled ? SystemBrushes.Window : SystemBrushes.Control;
			cell.Width--;
			cell.Inflate(-1, -1);
			IGraphicsEx graphics = new GraphicsEx(g);
			this.commands.Painter.Paint(this.commands, graphics, ref cell, CommandPaintFlags.NoSelector | CommandPaintFlags.NoListSel | CommandPaintFlags.ComboEdit | CommandPaintFlags.Combo, this.command, flags, ref paint, this.selectedId, this.ownerIndex, null);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			this.PaintControl(e.Graphics);
		}

		private void OnCommandSelected(object sender, CommandsEventArgs e)
		{
			this.selectedId = e.nID;
			this.dropped = false;
			this.Refresh();
			this.RaiseCommandChanged(EventArgs.Empty);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Every mouse down toggles the drop-down state, so a second click while the menu is open
			// only resets it and opens nothing.
			this.dropped = !this.dropped;
			if (!this.dropped)
			{
				return;
			}
			// A SecurityException from Focus is ignored so the push below still happens.
			try
			{
				this.Focus();
			}
			catch (SecurityException)
			{
			}
			// The push gets the bottom-left client point and the client rectangle, and
			// OnCommandSelected receives the choice.
			this.commands.PushCommand(this, this.commandIndex, this.command, new Point(0, base.ClientSize.Height), base.ClientRectangle, new CommandEventHandler(this.OnCommandSelected), default(CommandMenuFlags), null, null);
		}

		private void Repaint()
		{
			// Focus changes repaint at once on a temporary Graphics, disposed afterwards, instead
			// of waiting for an invalidation.
			Graphics graphics = this.CreateGraphics();
			this.PaintControl(graphics);
			graphics.Dispose();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			this.Repaint();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			this.Repaint();
		}

		public int SelectedId()
		{
			return this.selectedId;
		}

		public int OwnerIndex()
		{
			return this.ownerIndex;
		}

		internal void AddCommandChanged(EventHandler handler)
		{
			// Subscription changes are serialized by locking on the control itself.
			lock (this)
			{
				this.commandChanged += handler;
			}
		}

		internal void RemoveCommandChanged(EventHandler handler)
		{
			lock (this)
			{
				this.commandChanged -= handler;
			}
		}

		internal void RaiseCommandChanged(EventArgs e)
		{
			if (this.commandChanged != null)
			{
				this.commandChanged(this, e);
			}
		}
	}
}
