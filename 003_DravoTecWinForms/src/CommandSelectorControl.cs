namespace DravoTec.WinForms
{
	using DravoTec.WinForms.Internal;
	using System;
	using System.Drawing;
	using System.Security;
	using System.Windows.Forms;

	/// <summary>
	/// Drop-down selector: a click opens the command's menu, and the chosen id is shown and raised
	/// as CommandChanged.
	/// </summary>
	internal sealed class CommandSelectorControl : Control
	{
		private ICommandCollection commands;
		private ICommand command;
		private int commandIndex;
		private bool dropped;
		private int selectedId;
		private int ownerIndex;
		private event EventHandler commandChanged;

		public CommandSelectorControl(ICommandCollection A_0, int A_1, int A_2)
			: base()
		{
			this.commands = A_0;
			this.command = A_0.GetCommandFromIndex(A_1);
			this.commandIndex = A_1;
			this.selectedId = -1;
			this.ownerIndex = A_2;
		}

		private void PaintControl(Graphics A_0)
		{
			Rectangle cell;
			HiliteFlags flags;
			cell = this.ClientRectangle;
			cell = ChartHelpers.DrawSelectorCellFrame(A_0, cell, this.Enabled);
			if (this.Focused)
			{
				flags = HiliteFlags.On;
			}
			else
			{
				flags = HiliteFlags.Off;
			}
			CommandPaint paint = new CommandPaint();
			paint.brushBack = this.Enabled ? SystemBrushes.Window : SystemBrushes.Control;
			// Shrinks the cell inside the border so the painter stays within the control's edge.
			cell.Width--;
			cell.Inflate(-1, -1);
			IGraphicsEx graphics = new GraphicsEx(A_0);
			this.commands.Painter.Paint(this.commands, graphics, ref cell, CommandPaintFlags.NoSelector | CommandPaintFlags.NoListSel | CommandPaintFlags.ComboEdit | CommandPaintFlags.Combo, this.command, flags, ref paint, this.selectedId, this.ownerIndex, null);
		}

		protected override void OnPaint(PaintEventArgs A_0)
		{
			this.PaintControl(A_0.Graphics);
		}

		private void OnCommandSelected(object A_0, CommandsEventArgs A_1)
		{
			this.selectedId = A_1.nID;
			this.dropped = false;
			this.Refresh();
			this.RaiseCommandChanged(EventArgs.Empty);
		}

		protected override void OnMouseDown(MouseEventArgs A_0)
		{
			// Every mouse down toggles the drop-down state, so a second click while the menu is open
			// only resets it and opens nothing.
			this.dropped = !this.dropped;
			if (!this.dropped)
			{
				return;
			}
			// A SecurityException from Focus is ignored so the menu still opens.
			try
			{
				this.Focus();
			}
			catch (SecurityException)
			{
			}
			// Opens the menu just below the control; the chosen command comes back through
			// OnCommandSelected.
			this.commands.PushCommand(this, this.commandIndex, this.command, new Point(0, base.ClientSize.Height), base.ClientRectangle, new CommandEventHandler(this.OnCommandSelected), default(CommandMenuFlags), null, null);
		}

		private void Repaint()
		{
			// Repaints at once on a focus change so the highlight follows focus without waiting
			// for a paint message.
			Graphics graphics = this.CreateGraphics();
			this.PaintControl(graphics);
			graphics.Dispose();
		}

		protected override void OnLostFocus(EventArgs A_0)
		{
			this.Repaint();
		}

		protected override void OnGotFocus(EventArgs A_0)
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

		internal void AddCommandChanged(EventHandler A_0)
		{
			lock (this)
			{
				this.commandChanged += A_0;
			}
		}

		internal void RemoveCommandChanged(EventHandler A_0)
		{
			lock (this)
			{
				this.commandChanged -= A_0;
			}
		}

		internal void RaiseCommandChanged(EventArgs A_0)
		{
			if (this.commandChanged != null)
			{
				this.commandChanged(this, A_0);
			}
		}
	}
}
