using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms; 

using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Annotation;
using System.Security;

namespace DravoTec.WinForms.Annotation
{	
	/// <summary>
	/// Defines one or more annotation objects that can be added to the chart.
	/// </summary>
	[ToolboxItem(false)]
	[DefaultProperty("Chart")]
	[Designer(typeof(LinkedExtensionDesigner))]
	public class Annotations : Component, IExtensionX, IPaintX, IPersistable, IMouseX, IKeyboardX, ILinkedExtension
	{
#region implementation

	static internal string QualifyName(string name)
		{
			return typeof(Annotations).Namespace + "." + name;
		}

	static internal ResourceManager CreateResourceManager(string name, Type type)
		{
			return new ResourceManager(QualifyName(name), typeof(Annotations).Assembly, type); 
		}

		internal ResourceSet LoadResourceSet(string name, Type type) 
		{
			ResourceManager rm = CreateResourceManager(name, type);
			return rm.GetResourceSet(System.Globalization.CultureInfo.CurrentUICulture, true, true);
		}

		internal void EnsureResources()
		{
			if (resources == null)
				resources = LoadResourceSet("Strings", null);
		}

		internal string GetString(string name)
		{
			if (resources == null)
				EnsureResources();

			return resources.GetString(name); 
		}

		/// <summary>
		/// Settings are written with their build number stored in the file version while the list,
		/// colors, UI flag and toolbar state are handled, and the caller's version is put back at
		/// the end, so later serializers see the version they set.
		/// </summary>
		void IPersistable.Serialize(bool saving, IPersistBase p)
		{
			int _build = 0;
			int version = p.FileVersion;

			// The build entry is skipped when properties are stored as attributes, so the version
			// is then the default 0.
			if ((p.Flags & PersFlags.PropertyAsAttributes) == 0)
				p.Serialize("_Build", ref _build, 0);

			p.FileVersion = _build;

			FileContents fc = (FileContents)p.FileContents;
			// The annotation objects themselves are read or written only when the file contents
			// include custom data; colors, the UI flag and the toolbar state are always handled.
			if ((fc & FileContents.Custom) != 0)
				annotationsList = (AnnotationList)p.Serialize("List", annotationsList, null, ObjFlags.NotAsAttribute|ObjFlags.CreateInstance);

			p.Serialize("DefaultFillColor", ref annotationsList.FillColor);
			p.Serialize("DefaultBorderColor", ref annotationsList.BorderColor);
			// The UI flag is stored under the name "Enabled" with a default of false, the same
			// value exposed by EnableUI.
			p.Serialize("Enabled", ref annotationsList.IsDirty, false);

			toolbar.SerializeState(saving, p);

			p.FileVersion = version;

			// After a full load the list may be a newly created instance, so it is pointed back at
			// this component.
			if (!saving)
			{
				annotationsList.Annotations = this;
			}
		}

	/// <summary>
	/// A 1x1 bitmap gives a Graphics for text measuring when no paint Graphics is at hand; it is
	/// created on first use and released in Dispose.
	/// </summary>
	internal Graphics MeasureGraphics
		{
			get
			{
				if (g == null)
				{
					bmp = new Bitmap(1, 1);
					g = Graphics.FromImage(bmp);
				}
				return g;
			}
		}

	internal string CurrentIndexText()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", annotationsList.CurrentObjectIndex);
		}
		#region IExtension Members

	/// <summary>
	/// Attaching hosts the toolbar in the window and detaching removes it; every object is given
	/// this component as owner again either way. Returns true only on detach.
	/// </summary>
	bool IExtensionX.Attach(IContainerX window)
		{
			if (window != null)
			{
				toolbar.AttachToContainer(window);
			}
			else
			{
				toolbar.DetachFromContainer();
			}

			// A window that is not a Chart leaves the chart null, which turns off toolbar command
			// setup.
			chart = window as Chart;

			foreach (AnnotationObject a in List)
				a.SetOwner(this);

			return (window == null);
		}

	ExtensionInfo IExtensionX.ExtensionInfo
		{
			get 
			{
				ExtensionInfo ei = new ExtensionInfo();
				ei.Name = "Annotation";
				ei.Version = 0;
				return ei;
			}
		}

	bool IExtensionX.InitializeCommands(CommandCollection cc)
		{
			// The toggle command is added only when a chart is attached and the annotations UI is
			// on.
			if (chart != null)
			if (annotationsList.IsDirty)
			{
				toolbar.AddToggleCommand(cc);
			}

			return false;
		}

	/// <summary>
	/// A UI object path has exactly one part, the decimal index into the list, for example "3" for
	/// the fourth object; other lengths give null.
	/// </summary>
	IUIObject IExtensionX.GetUIObjectFromString(string[] ss)
		{
			if (ss.Length != 1)
				return null;

			int index = int.Parse(ss[0]);
			return this.List[index];
		}
	
	bool IPaintX.PaintBackground(IGraphicsEx gr, Rectangle r, bool printing, int dpiX, int dpiY)
		{
			return false;
		}
	
	bool IPaintX.PaintBefore(IGraphicsEx gr, Rectangle r, bool printing, int dpiX, int dpiY)
		{
			// Both paint passes run the same layout; the flag tells the list whether this is the
			// pass before or after the chart draws.
			annotationsList.LayoutAnnotations(gr, r, printing, true, dpiX, dpiY);
			return false;
		}
	
	bool IPaintX.PaintAfter(IGraphicsEx gr, Rectangle r, bool printing, int dpiX, int dpiY)
		{
			annotationsList.LayoutAnnotations(gr, r, printing, false, dpiX, dpiY);
			return false;
		}
	
	bool IPaintX.PaintRecalc(IGraphicsEx gr, Rectangle r, bool printing)
		{
			return false;
		}
	
	#endregion
	
	#region IMouse Members
	
	/// <summary>
	/// With the UI off, only a left click on an object with a non-empty link is handled, by
	/// following the link.
	/// </summary>
	bool IMouseX.MouseDown(MouseEventArgs mea)
		{
			if (annotationsList.IsDirty)
			{
				OnMouseDown(mea);
				Keys modKeys = Control.ModifierKeys;
				bool handler = false;
				// A double left click ends a capture or follows a link; a double right click is
				// handled when an object is hovered. Single left clicks select or begin creation,
				// single right clicks select the hovered object.
				if (mea.Clicks > 1)
				{
					if (mea.Button == MouseButtons.Left)
						handler = TryFinishDrag(mea.X, mea.Y, modKeys);
					else if (mea.Button == MouseButtons.Right)
						handler = HasSelectedObject(mea.X, mea.Y, modKeys);
				}
				else
				{
					if (mea.Button == MouseButtons.Left)
						handler = SelectAt(mea.X, mea.Y, modKeys);
					else if (mea.Button == MouseButtons.Right)
						handler = TryToggleSelection(mea.X, mea.Y, modKeys);
				}
				return handler;
			}

			if (mea.Button != MouseButtons.Left)
				return false;

			AnnotationObject clicked = HitTest(mea.X, mea.Y);
			return OnMouseMoveHyperLink(clicked, false);
		}
	
	/// <summary>
	/// On release, left finishes a create or select and right opens the context menu over a hovered
	/// object; both only while the UI is on.
	/// </summary>
	bool IMouseX.MouseUp(MouseEventArgs mea)
		{
			if (annotationsList.IsDirty)
			{
				Keys modKeys = Control.ModifierKeys;
				bool handler = false;
				OnMouseUp(mea);
				if (mea.Button == MouseButtons.Left)
					handler = TryCreateAt(mea.X, mea.Y, modKeys);
				else if (mea.Button == MouseButtons.Right)
					handler = TryBeginDrag(mea.X, mea.Y, modKeys);
				return handler;
			}
			return false;
		}

	bool IMouseX.MouseMove(MouseEventArgs mea)
		{
			AnnotationObject hovering = HitTest(mea.X, mea.Y);

			if (annotationsList.IsDirty)
			{
				// Objects that can be neither moved nor modified get no drag handling, so hovering
				// them falls through to link handling.
				if ((hovering == null) || hovering.AllowModify || hovering.AllowMove)
				{
					OnMouseMove(mea);
					Keys modKeys = Control.ModifierKeys;
					Point mp = new Point(mea.X, mea.Y);
					return annotationsList.HandleMouseMove(mp, (modKeys & Keys.Shift) == Keys.Shift);
				}
			}

			// A link under the mouse sets the hand cursor.
			if (OnMouseMoveHyperLink(hovering, true))
			{
				SetHoveringObject();
				return true;
			}
			return false;
		}

		void SetHoveringObject()
		{
			// The cursor change is skipped where the caller lacks permission, leaving the cursor
			// as it is.
			try
			{
				Control c = (Control)Container.Window;
				c.Cursor = Cursors.Hand;
			}
			catch (SecurityException)
			{
			}
		}

		/// <summary>
		/// An object in capture keeps the gesture and only its anchor and last point are reset.
		/// Otherwise, when a new object type is pending, a new object at zero size becomes the
		/// hovered one and is marked for selecting and resizing.
		/// </summary>
		internal bool SelectAt(int x, int y, Keys modKeys)
		{
			Point mp = new Point(x, y);

			if ((annotationsList.HoveredObject != null) && ((annotationsList.HitState & HitFlag.Capture) == HitFlag.Capture))
			{
				annotationsList.HoveredObject.HitTestCoordinates(x, y);
				annotationsList.AnchorPoint = mp;
				annotationsList.LastPoint = mp;
				return true;
			}

			AnnotationObject targetedAnn = annotationsList.CreateObject(annotationsList.AnnotationType, x, y, 0, 0);
			if (targetedAnn != null)
			{
				annotationsList.HoveredObject = targetedAnn;
				annotationsList.HitState = HitFlag.All | HitFlag.Select;
				annotationsList.HitState |= annotationsList.HoveredObject.HitTestCoordinates(x, y);
			}
			else
			{
				AnnotationObject current = annotationsList.HoveredObject;
				// A hovered object that can neither move nor be modified acts only as a link.
				if ((current != null) && (current.AllowModify == false) && (current.AllowMove == false))
				{
					if (OnMouseMoveHyperLink(current, false))
						return true;
				}
			}

			if (annotationsList.HandleMouseDown(mp, modKeys == Keys.Shift))
				return true;

			// A click without Shift that the list did not handle clears the selection.
			if ((modKeys & Keys.Shift) != Keys.Shift)
			{
				annotationsList.ClearActiveObject();
				OnSelectionChanged();
				toolbar.UpdateCommandStates();
			}
			return false;
		}

		/// <summary>
		/// Returns false when the list did not handle the release; creation is reported only when a
		/// type was pending, and the pending type is then cleared, so each tool creates one object.
		/// </summary>
		internal bool TryCreateAt(int x, int y, Keys modKeys)
		{
			Point mp = new Point(x, y);

			if (!annotationsList.HandleMouseUp(mp, modKeys == Keys.Shift))
				return false;

			if (annotationsList.AnnotationType != null)
				OnObjectCreated(new AnnotationEventArgs(annotationsList.HoveredObject));

			OnSelectionChanged();
			annotationsList.AnnotationType = null;
			toolbar.UpdateCommandStates();
			return true;
		}

		internal bool TryToggleSelection(int x, int y, Keys modKeys)
		{
			// Shift adds to the selection instead of replacing it.
			if ((annotationsList.HoveredObject != null) && ((annotationsList.HitState & HitFlag.Modify) == HitFlag.Modify))
			{
				annotationsList.SelectObject(annotationsList.HoveredObject, (modKeys & Keys.Shift) == Keys.Shift, true);
				OnSelectionChanged();

				return true;
			}

			return false;
		}
		
		/// <summary>
		/// The context menu opens only over a hovered object with any modify hit bit set.
		/// </summary>
		internal bool TryBeginDrag(int x, int y, Keys modKeys)
		{
			if ((annotationsList.HoveredObject != null) && ((annotationsList.HitState & HitFlag.Modify) != 0))
			{
				Point mp = new Point(x, y);

				toolbar.ShowContextMenu(mp, Mode.Mode9);
				toolbar.UpdateCommandStates();

				return true;
			}

			return false;
		}

		internal bool TryFinishDrag(int x, int y, Keys modKeys)
		{
			// Capture is cleared before finishing, so the completion runs once per double click.
			if ((annotationsList.HitState & HitFlag.Capture) == HitFlag.Capture)
			{
				annotationsList.HitState &= ~HitFlag.Capture;

				TryCreateAt(x, y, modKeys);

				return true;
			}
			else
			{
				return OnMouseMoveHyperLink(annotationsList.HoveredObject, false);
			}
		}

		internal bool HasSelectedObject(int x, int y, Keys modKeys)
		{
			return annotationsList.HoveredObject != null;
		}

		/// <summary>
		/// Empty or missing links are not followed. With hover true the link is only shown, not
		/// opened.
		/// </summary>
		bool OnMouseMoveHyperLink(AnnotationObject ao, bool hover)
		{
			Link link = null;
			if (ao != null)
				link = ao.Link;

			if ((link != null) && !((ILink)link).IsEmpty)
			{
				Container.NavigateToHyperlink(link, hover);
				return true;
			}
			return false;
		}
		
		#endregion
	
		#region IKeyboardX Members
	
		/// <summary>
		/// Keys are handled only while the UI is on. Copy, paste and cut return false so the key
		/// still reaches the chart.
		/// </summary>
		bool IKeyboardX.KeyDown(KeyEventArgs kea)
		{
			if (!annotationsList.IsDirty)
				return false;

			Keys keyData	= kea.KeyData;
			Keys keyCode	= kea.KeyCode;
			bool pressedControl = false;
			Point p = Point.Empty;

			if ((keyData & Keys.Control) == Keys.Control)
				pressedControl = true;

			switch (keyCode) 
			{
				// Escape releases any mouse gesture; the point is unused for cancelling.
				case Keys.Escape:
					p.Y = p.X = 0;
					return annotationsList.HandleMouseRelease(p, false, true);

				case Keys.Insert:
				{
					// Insert places a new 50x50 object of the pending type at the mouse position
					// in client coordinates; true is returned even when no object was made.
					System.Windows.Forms.Control c = (System.Windows.Forms.Control)Container.Window;
					p = c.PointToClient(Control.MousePosition);

					AnnotationObject ao = annotationsList.CreateObject(annotationsList.AnnotationType, p.X, p.Y, 50, 50);
					if (ao != null)
					{
						OnObjectCreated(new AnnotationEventArgs(ao));
						annotationsList.SelectObject(ao, false, false);
						OnSelectionChanged();
						toolbar.UpdateCommandStates();
					}
					return true;
				}

				case Keys.Delete:
					if (annotationsList.DeleteSelected())
					{
						OnSelectionDeleted();
						toolbar.UpdateCommandStates();
						return true;
					}
					return false;

				case Keys.C:
					if (pressedControl)
						annotationsList.CopySelection();
					return false;

				case Keys.V:
					if (pressedControl)
						annotationsList.PasteSelection();
					return false;

				// Cut reports deletion without checking whether anything was selected.
				case Keys.X:
					if (pressedControl)
					{
						annotationsList.CopySelection();
						annotationsList.DeleteSelected();
						OnSelectionDeleted();
					}
					return false;
			}
			return false;
		}
	bool IKeyboardX.KeyUp(KeyEventArgs kea)
		{
			return false;
		}
	bool IKeyboardX.SetFocus(bool hasFocus)
		{
			return false;
		}

		#endregion

		#region Serialization

		internal bool HasEvent
		{
			get { return Click != null; }
		}
		#endregion

		internal IContainerX Container
		{	get { return chart; } }

		#endregion
		
		#region public
		
		#region Properties

		/// <summary>
		/// Gets or sets the chart this extension is attached to.
		/// </summary>
		[Browsable(false)]
		public Chart Chart
		{
			get
			{
				return chart;
			}
			// The chart is changed only through its extension collection, which attaches and
			// detaches this component; the field itself is set in Attach.
			set
			{
				if (chart == value)
					return;

				if (chart != null)
				{
					chart.Extensions.Remove(this);
				}

				if (value != null)
				{
					value.Extensions.Add(this);
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of the annotation object created by the next mouse action.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Type NewObjectType
		{
			get 
			{
				return annotationsList.AnnotationType;
			}
			// Setting a type arms creation for the next click or Insert.
			set
			{
				annotationsList.AnnotationType = value;
				this.toolbar.UpdateCommandStates();
			}
		}
		
		/// <summary>
		/// Gets the list of annotation objects.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AnnotationList List
		{
			get 
			{ 
				return annotationsList;
			}
		}

		/// <summary>
		/// Gets a list containing all currently selected annotations.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AnnotationListBase SelectionList
		{
			get 
			{ 
				return annotationsList.Selection;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the annotations toolbar is active and enables annotations UI
		/// </summary>
		[DefaultValue(false)]
		public bool EnableUI
		{
			// This flag both enables the UI and gates all mouse and keyboard editing.
			get 
			{ 
				return annotationsList.IsDirty;
			}
			set
			{
				annotationsList.IsDirty = value;
				this.toolbar.UpdateCommandStates();
			}
		}

		/// <summary>
		/// Gets the toolbar that has all the annotations commands. You can customize this toolbar by assigning buttons and 
		/// images to each annotations command.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ToolBar ToolBar
		{
			get 
			{ 
				return toolbar.GetAnnotationBar();
			}
		}

		/// <summary>
		/// Gets the annotation commands.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CommandCollection Commands
		{
			get { return toolbar.GetCommands(); }
		}

		/// <summary>
		/// Gets or sets the fill color given to new annotation objects.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color DefaultFillColor
		{
			get 
			{
				return annotationsList.FillColor;
			}
			set
			{
				annotationsList.FillColor = value;
				toolbar.UpdateCommandStates();
			}
		}

		/// <summary>
		/// Gets or sets the border color given to new annotation objects.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color DefaultBorderColor
		{
			get 
			{
				return annotationsList.BorderColor;
			}
			set
			{
				annotationsList.BorderColor = value;
				toolbar.UpdateCommandStates();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the annotations have been modified.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDirty
		{
			// Separate from EnableUI; this reads the list's modified field, not its UI flag.
			get 
			{ 
				return annotationsList.isDirty; 
			}
			set
			{
				annotationsList.isDirty = value; 
			}
		}
	
		#endregion

		/// <summary>
		/// Returns the annotation object found at the specified point.
		/// </summary>
		/// <param name="x">The horizontal coordinate.</param>
		/// <param name="y">The vertical coordinate.</param>
		/// <returns>The annotation object at the point, or null.</returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AnnotationObject HitTest(int x, int y)
		{
			// The hit flag result is discarded; only the object matters here.
			HitFlag hit = HitFlag.NoHit;

			return List.HitTestSelectedFirst(new Point(x, y), ref hit);
		}

#region Events

	/// <summary>
	/// Occurs when the any Mouse key on the chart window is pressed (down).
	/// </summary>
		public event MouseEventHandler MouseDown;
	/// <summary>
	/// Occurs when the any Mouse key on the chart window is released (up).
	/// </summary>
		public event MouseEventHandler MouseUp;
	/// <summary>
	/// Occurs when the  mouse is moved on the chart window.
	/// </summary>
		public event MouseEventHandler MouseMove;

	/// <summary>
	/// Occurs when an object has been created.
	/// </summary>
		public event	AnnotationEventHandler ObjectCreated;
	/// <summary>
	///	Occurs when a object is selected or deselected.
	/// </summary>
		public event	EventHandler	SelectionChanged;
	/// <summary>
	///	Occurs when the selected objects have been deleted.
	/// </summary>
		public event	EventHandler	SelectionDeleted;
	/// <summary>
	///	Occurs when an annotation object has been clicked.
	/// </summary>
		private event AnnotationEventHandler Click;
	/// <summary>
	///	Occurs when an tool bar command is called.
	/// </summary>
		public event	AnnotationCommandEventHandler	InternalCommand;
	/// <summary>
	///	Occurs when an user defined command is called (like image commands).
	/// </summary>
		public event	AnnotationCommandEventHandler	UserCommand;

	/// <summary>
	///	Raises the <see cref="MouseDown"/> event.
	/// </summary>
		protected internal virtual void OnMouseDown(MouseEventArgs e) 
		{
			if (MouseDown != null)
				MouseDown(this, e);
		}

	/// <summary>
	///	Raises the <see cref="MouseUp"/> event.
	/// </summary>
		protected internal virtual void OnMouseUp(MouseEventArgs e) 
		{
			if (MouseUp != null) 
				MouseUp(this, e);
		}

	/// <summary>
	///	Raises the <see cref="MouseMove"/> event.
	/// </summary>
		protected internal virtual void OnMouseMove(MouseEventArgs e) 
		{
			if (MouseMove != null) 
				MouseMove(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ObjectCreated"/> event.
		/// </summary>
		protected internal virtual void OnObjectCreated(AnnotationEventArgs e) 
		{
			if (ObjectCreated != null) 
				ObjectCreated(this, e);
		}

	/// <summary>
	///	Raises the <see cref="SelectionChanged"/> event.
	/// </summary>
		protected internal virtual void OnSelectionChanged(EventArgs e) 
		{
			if (SelectionChanged != null) 
				SelectionChanged(this, e);
		}

	/// <summary>
	///	Raises the <see cref="SelectionChanged"/> event.
	/// </summary>
		protected internal virtual void OnSelectionChanged() 
		{
			OnSelectionChanged(EventArgs.Empty);
		}

		/// <summary>
		///	Raises the <see cref="SelectionDeleted"/> event.
		/// </summary>
		protected internal virtual void OnSelectionDeleted(EventArgs e) 
		{
			if (SelectionDeleted != null) 
				SelectionDeleted(this, e);
		}

		/// <summary>
		///	Raises the <see cref="SelectionDeleted"/> event.
		/// </summary>
		protected internal virtual void OnSelectionDeleted() 
		{
			OnSelectionDeleted(EventArgs.Empty);
		}

		/// <summary>
		///	Raises the <see cref="InternalCommand"/> event.
		/// </summary>
		protected internal virtual void OnInternalCommand(AnnotationCommandEventArgs e) 
		{
			if (InternalCommand != null)
				InternalCommand(this, e);
		}

		/// <summary>
		///	Raises the <see cref="UserCommand"/> event.
		/// </summary>
		protected internal virtual void OnUserCommand(AnnotationCommandEventArgs e) 
		{
			if (UserCommand != null)
				UserCommand(this, e);
		}

		/// <summary>
		///	Raises the Click event.
		/// </summary>
	protected internal virtual void OnClick(AnnotationEventArgs e) 
		{
			if (Click != null)
				Click(this, e);
		}

#endregion

#endregion

#region data
		// cache
		System.Drawing.Bitmap bmp = null;
		System.Drawing.Graphics g = null;

	const int beginIndex = 0;

		#endregion

#region constructors

/// <summary>
/// Constructor 
/// </summary>
	public Annotations()
		{
			annotationsList = new AnnotationList(this);
			toolbar = new AnnotationBarHost(this);
		}

	/// <summary>
	/// Objects are disposed before the list and selection are cleared, and the toolbar is released
	/// before the cached graphics and bitmap.
	/// </summary>
	protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Every list item must implement IDisposable, or the cast fails.
				foreach (IDisposable d in annotationsList)
					d.Dispose();

				annotationsList.Clear();
				annotationsList.Selection.Clear();

				if (resources != null)
				{
					resources.Dispose();
				}

				if (toolbar != null)
				{
					toolbar.Release();
					toolbar = null;
				}

				if (g != null)
				{
					g.Dispose();
					g = null;
				}

				if (bmp != null)
				{
					bmp.Dispose();
					bmp = null;
				}

				chart = null;
			}
		}

#endregion

		ResourceSet resources;
		AnnotationList annotationsList;
		AnnotationBarHost toolbar;
		Chart chart;

	}
}
