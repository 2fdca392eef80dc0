using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DravoTec.WinForms.Internal;
using System.ComponentModel;

namespace DravoTec.WinForms.Annotation
{
	#region AnnotationObject
	/// <summary>
	/// Represents an Annotation object. This abstract class is the base class from which all annotation types derive.
	/// </summary>
	public abstract partial class AnnotationObject : System.MarshalByRefObject, IPersistable, IDisposable, IUIObject
	{
		#region Consts
		/// <summary>
		/// Size of the selection handles
		/// </summary>
		protected const int HandleSize=3;
		#endregion
		#region Fields
		/// <summary>
		/// BaseBounds may hold a negative width or height after a flip or rotate; DisplayBounds is
		/// its normalized copy, and ReferenceBounds is the start point that MoveBy and ResizeBy
		/// offset from.
		/// </summary>
		internal Rectangle BaseBounds; // logical rectangle
		internal Rectangle DisplayBounds; // physical rectangle
		internal Rectangle ReferenceBounds; // physical dragging rectangle
		internal Rectangle SavedBounds; // saved state
		internal bool Selected; // hit selected
		internal bool IsVisible;
		internal Annotations OwnerCollection;
		internal IContainerX ContainerHost; //null if not attached to a CX control
		internal object UserTag;
		internal Link LinkInstance;
		private IUIObject externalUIObject; //external IUIObject, provider of "hit", color, cursor, menu, and so on UI activities
		internal Pen OutlinePen;
		internal Brush FillBrush;
		internal Kind Permissions; // enable behavior
		internal Color FillColor;
		internal Line BorderLine;
		/// <summary>
		/// -1 selects a solid brush in CreateFillBrush; any other value is cast to HatchStyle.
		/// </summary>
		internal int HatchPattern; // hatch style, -1 if none
		private string smartText;
		internal bool PaintFirst; // drawn behind related series
		internal bool ClipToPlotArea; //drawn inside/outside of plot area
		// this property needs to be serialized
		internal AnchorStyles AnchorValue;
		/// <summary>
		/// Two entries (dx, dy) in Point mode, four (left-top then right-bottom pairs) in Elastic
		/// mode, null when detached.
		/// </summary>
		internal double[] AttachValues; // extra attachment info
		internal AttachMode AttachState; // attach mode
		internal StringAlignment HorizontalAnchor; //attach mode horizontal
		internal StringAlignment VerticalAnchor; //attach mode vertical
		#endregion

		#region AnnotationObject

		/// <summary>
		/// Required by the serializer.
		/// </summary>
		protected AnnotationObject()
		{
			Selected = false;
			AttachValues = null;
			// Kind1 gates dragging (AllowMove) and Kind2 gates resizing (AllowModify); both start
			// enabled, matching the serialization default.
			Permissions = Kind.Kind1 | Kind.Kind2;
			FillColor = Color.Transparent;
			BorderLine = new Line(ElementColor.LinesAndBorders);
			BorderLine.Color=Color.Black;
			AttachState = AttachMode.None;
			IsVisible=true;
			HatchPattern = -1;
			AnchorValue = AnchorStyles.Top | AnchorStyles.Left;
			VerticalAnchor = HorizontalAnchor = StringAlignment.Center;
		}

		/// <summary>
		/// Creates an instance of the <see cref="AnnotationObject"/> class defined by the specified <see cref="Rectangle"/>.
		/// </summary>
		/// <param name="rc">The object boundaries.</param>
		protected AnnotationObject(Rectangle rc) : this()
		{
			BaseBounds=rc;
			// Solves the attachment and sets ReferenceBounds and DisplayBounds from BaseBounds.
			RefreshBounds(); // commit bounds
		}

		#endregion

		#region Serialized

		/// <summary>
		/// Gets or sets the Border line element.
		/// </summary>
		public virtual Line Border
		{
			get { return BorderLine; }
			set { BorderLine=value; }
		}

		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		public virtual Color Color
		{
			get { return FillColor; }
			set { FillColor=value; }
		}

		/// <summary>
		/// Gets or sets the left coordinate of the annotation. 
		/// </summary>
		/// <value>An integer representing the left coordinate, in pixels.</value>
		public int Left
		{
			get { return DisplayBounds.Left; }	
			// Moves relative to the normalized left edge, without re-solving the attachment.
			set { MoveBy(value - DisplayBounds.Left,0,true,false); }
		}

		/// <summary>
		/// Gets or sets the top coordinate of the annotation. 
		/// </summary>
		/// <value>An integer representing the top coordinate, in pixels.</value>
		public int Top
		{
			get { return DisplayBounds.Top; }	
			set { MoveBy(0,value - DisplayBounds.Top,true,false); }
		}

		/// <summary>
		/// Gets or sets the width of the annotation.
		/// </summary>
		/// <value>An integer representing the width, in pixels.</value>
		public int Width
		{
			get { return DisplayBounds.Width; }
			// Grows or shrinks only the right edge; a value below the current width can make
			// BaseBounds negative-width, which DisplayBounds then normalizes.
			set { ResizeBy(value-DisplayBounds.Width,0,true,HitFlag.SizeRight,false); }
		}

		/// <summary>
		/// Gets or sets the height of the annotation.
		/// </summary>
		/// <value>An integer representing the height, in pixels.</value>
		public int Height
		{
			get { return DisplayBounds.Height; }
			set { ResizeBy(0,value-DisplayBounds.Height,true,HitFlag.SizeDown,false); }
		}

		/// <summary>
		/// Gets or sets user information associated with the object. 
		/// </summary>
		public object Tag
		{
			get { return UserTag; }
			set { UserTag=value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether user can drag the annotation.
		/// </summary>
		/// <value>true if the user can drag the annotation; otherwise, false.</value>
		public bool AllowMove
		{
			get { return (Permissions & Kind.Kind1) == Kind.Kind1; }
			set { Permissions=GeometryHelper.ApplyFlags(Permissions, Kind.Kind1, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether user can adjust the annotation.
		/// </summary>
		/// <value>true if the user can adjust the annotation; otherwise, false.</value>
		public bool AllowModify
		{
			get { return (Permissions & Kind.Kind2) == Kind.Kind2; }
			set { Permissions=GeometryHelper.ApplyFlags(Permissions, Kind.Kind2, value); }
		}

		/// <summary>
		/// Get or sets the pattern style
		/// </summary>
		public virtual HatchStyle Pattern
		{
			get { return (HatchStyle)HatchPattern; }
			set {  HatchPattern=(int)value; }
		}

		/// <summary>
		/// Virtual.Gets or sets a value indicating whether the annotation will be displayed in the chart.
		/// </summary>
		/// <value>true if the annotation is hidden; otherwise, false.</value>
		public virtual bool Visible
		{
			get { return this.IsVisible; }
			set { this.IsVisible=value; }
		}

		#endregion

		#region Functions

		/// <summary>
		/// Rotates the annotation 90 degrees around its center.
		/// </summary>
		/// <param name="clockWise">True if the rotation is clock wise, otherwise false.</param>
		public void Rotate(bool clockWise)
		{
			// The empty point makes RotateAround use the center of BaseBounds.
			RotateAround(clockWise, new Point(0,0));
		}

		/// <summary>
		/// Flips the annotation with respect to the top-left corner.
		/// </summary>
		/// <param name="horizontal">If true, the annotation will be flipped horizontally.</param>
		public void Flip(bool horizontal)
		{
			// -1 tells FlipAround to swap edges in place instead of mirroring across an axis.
			FlipAround(horizontal,-1);
		}

		/// <summary>
		/// Gets the Link object that belongs to this annotation.
		/// </summary>
		public virtual Link Link
		{
			get
			{
				// Created lazily so annotations without links carry no Link object; Init binds it
				// to the current host, which may be null when not yet owned.
				if(LinkInstance==null)
				{
					LinkInstance=new Link();
					LinkInstance.Init(this,ContainerHost as ILinkHost);
				}
				return LinkInstance;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the annotation will be drawn over
		/// or under related series. If true, the annotation will be drawn behind
		/// related series. If false, the annotation will be drawn in front of
		/// related series. The default value is false.
		/// </summary>
		public bool PaintBefore
		{
			get { return PaintFirst; }
			set { PaintFirst=value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the annotation will be drawn in
		/// the plot area only.
		/// </summary>
		public bool PlotAreaOnly
		{
			get { return ClipToPlotArea; }
			set { ClipToPlotArea=value; }
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets a value indicating how an annotation is anchored to its 
		/// parent container. True if the position of the object is fixed with
		/// respect to the parent container. False if the position of the object
		/// auto-moves such that the proportion of empty space between the object and the container remain fixed.
		/// </summary>
		public AnchorStyles Anchor
		{
			get { return AnchorValue; }
			// Any anchor change drops a point or elastic attachment, since the two positioning
			// schemes are not combined.
			set { AnchorValue=value; Detach(); }
		}

		#endregion

		#region U
		/// <summary>
		/// Gets or sets the shape of the annotation, using a user-defined object
		/// that implements the <see cref="IUIObject"/> interface. Set this property to null
		/// to revert to the standard behavior.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IUIObject ExternalUIObject
		{
			get { return externalUIObject; }
			set { externalUIObject=value; }
		}
		#endregion

		#region Detach/Attach/Refresh/Size/Position

		/// <summary>
		/// Detaches the annotation, releasing its fixed location in a pixel position in the chart.
		/// </summary>
		public void Detach()
		{                      
			SetAttach(AttachMode.None, null);
		}

		/// <summary>
		/// Attaches the upper-left corner of the annotation to a single point, using the specified position and offset. 
		/// </summary>
		/// <param name="horizontalAlignment">Specifies relative horizontal alignment for the object.</param>
		/// <param name="dx">A number that specifies a horizontal offset from the 
		/// relative position, in pixels.</param>
		/// <param name="verticalAlignment">Specifies relative vertical alignment for the object.</param>
		/// <param name="dy">A number that specifies a vertical offset from the 
		/// relative position, in pixels.</param>
		public void Attach(StringAlignment horizontalAlignment, double dx, StringAlignment verticalAlignment, double dy)
		{                      
			HorizontalAnchor = horizontalAlignment;
			VerticalAnchor = verticalAlignment;
			SetAttach(AttachMode.Point, new double[]{dx,dy});
		}

		/// <summary>
		/// Attaches the annotation to a single point, using center
		/// alignment in both directions.
		/// </summary>
		/// <param name="dx">A number that specifies a horizontal offset from the 
		/// relative position, in pixels.</param>
		/// <param name="dy">A number that specifies a vertical offset from the 
		/// relative position, in pixels.</param>
		public void Attach(double dx, double dy)
		{
			VerticalAnchor = HorizontalAnchor = StringAlignment.Center;
			SetAttach(AttachMode.Point,new double[]{dx,dy});
		}

		/// <summary>
		/// Attaches the upper-left corner of the annotation to a single point, then 
		/// stretches and resizes the annotation relative to that 
		/// point, keeping the right and bottom margins fixed.
		/// </summary>
		/// <param name="dxLeft">A number that specifies a horizontal offset from the 
		/// upper-left corner, in pixels.</param>
		/// <param name="dyTop">A number that specifies a vertical offset from the 
		/// upper-left corner, in pixels.</param>
		/// <param name="dxRight">A number that specifies a horizontal offset from the 
		/// lower-right corner, in pixels.</param>
		/// <param name="dyBottom">A number that specifies a vertical offset from the 
		/// lower-right corner, in pixels.</param>
		public void Attach(double dxLeft, double dyTop, double dxRight, double dyBottom)
		{
			SetAttach(AttachMode.Elastic, new double[]{dxLeft,dyTop,dxRight,dyBottom});
		}

		/// <summary>
		/// Refreshes appearance of the annotation object. Call this function after 
		/// you change internal settings of the object.
		/// </summary>
		public void Refresh()
		{
			switch(AttachState)
			{
				case AttachMode.None:
					break;
				default:
					// Zero points make ResizeTo skip scaling, so only the attached bounds are
					// recomputed from the host.
					ResizeTo(new Point(0,0), new Point(0,0));
					break;
			}
			InvalidateView();
		}

		/// <summary>
		/// Gets the current size of the annotation.
		/// </summary>
		/// <value>A Size structure representing the size of the annotation, 
		/// in pixels.</value>
		internal Size Size
		{
			get { return new Size(DisplayBounds.Right - DisplayBounds.Left, DisplayBounds.Bottom - DisplayBounds.Top); }
		}

		/// <summary>
		/// Gets the start location of the upper-left corner of the annotation. 
		/// </summary>
		/// <value>A Point structure representing an x,y coordinate, in pixels.</value>
		internal Point Position
		{
			get { return new Point(DisplayBounds.Left, DisplayBounds.Top); }				
		}

		/// <summary>
		/// Solve positions of anchors
		/// </summary>
		internal void ApplyAttachment()
		{
			int x1=0;
			int y1=0;
			switch(AttachState)
			{
				case AttachMode.None:
					return;
				case AttachMode.Point:
				{
					// The anchor point is taken from BaseBounds; for example Center on X=10,
					// Right=50 gives x1=30.
					switch(HorizontalAnchor)
					{
						case StringAlignment.Near :
							x1 = this.BaseBounds.X;
							break;
						case StringAlignment.Center:
							x1 = (this.BaseBounds.X + this.BaseBounds.Right)/2;
							break;
						case StringAlignment.Far :
							x1 = this.BaseBounds.Right;
							break;
					}
					switch(VerticalAnchor)
					{
						case StringAlignment.Near :
							y1 = this.BaseBounds.Y;
							break;
						case StringAlignment.Center:
							y1 = (this.BaseBounds.Y + this.BaseBounds.Bottom)/2;
							break;
						case StringAlignment.Far :
							y1 = this.BaseBounds.Bottom;
							break;
					}
					// Converts the pixel anchor into logical attach values stored in AttachValues;
					// on failure the object falls back to detached instead of keeping stale
					// values.
					if(ContainerHost.SolveAttach(AttachOperation.PhysicalToLogical,ref x1,ref y1,ref AttachValues[0],ref AttachValues[1]) == false)
					{
						AttachState=AttachMode.None;
					}
					break;
				}
				case AttachMode.Elastic:
				{
					x1 = this.BaseBounds.Left;
					y1 = this.BaseBounds.Top;
					// Elastic solves the top-left and bottom-right corners separately; a failure
					// on either detaches the whole object.
					if(ContainerHost.SolveAttach(AttachOperation.PhysicalToLogical,ref x1,ref y1,ref AttachValues[0],ref AttachValues[1]) == false)
					{
						AttachState=AttachMode.None;
						return;
					}
					x1 = this.BaseBounds.Right;
					y1 = this.BaseBounds.Bottom;
					if(ContainerHost.SolveAttach(AttachOperation.PhysicalToLogical,ref x1,ref y1,ref AttachValues[2],ref AttachValues[3]) == false)
					{
						AttachState=AttachMode.None;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Computes the physical boundaries of the specified rectangle according to the attach mode.
		/// </summary>
		/// <param name="bounds">The rectangle to map.</param>
		/// <returns>The mapped rectangle</returns>
		internal Rectangle ComputeAttachedBounds(Rectangle bounds)
		{
			int x1=0,x2=0;
			int y1=0,y2=0;
			
			Rectangle rectangle = bounds;
			if (ContainerHost == null)
			{
				return rectangle;
			}

			switch(AttachState)
			{
				case AttachMode.Point:
				{
					// LogicalToPhysical writes the pixel position into x1, y1 from the stored values;
					// if it cannot be solved the input rectangle comes back unchanged.
					if(ContainerHost.SolveAttach(AttachOperation.LogicalToPhysical,ref x1,ref y1,ref AttachValues[0],ref AttachValues[1]) == false)
					{
						return rectangle;
					}
					switch(HorizontalAnchor)
					{
						case StringAlignment.Near :
							rectangle.X=x1;
							break;
						case StringAlignment.Center:
							// Centers the rectangle on the anchor; for example x1=100 with width
							// 40 gives X=80.
							rectangle.X=x1-rectangle.Width/2;
							break;
						case StringAlignment.Far :
							rectangle.X=x1-rectangle.Width;
							break;
					}
					switch(VerticalAnchor)
					{
						case StringAlignment.Near :
							rectangle.Y=y1;
							break;
						case StringAlignment.Center:
							rectangle.Y=y1-rectangle.Height/2;
							break;
						case StringAlignment.Far :
							rectangle.Y=y1-rectangle.Height;
							break;
					}
					break;
				}
				case AttachMode.Elastic:
				{
					if(ContainerHost.SolveAttach(AttachOperation.LogicalToPhysical,ref x1,ref y1,ref AttachValues[0],ref AttachValues[1]) == false)
					{
						return rectangle;
					}
					// Only when both corners resolve is the rectangle replaced; if the second
					// fails, the input rectangle is kept.
					if (ContainerHost.SolveAttach(AttachOperation.LogicalToPhysical,ref x2,ref y2,ref AttachValues[2],ref AttachValues[3]))
					{
						rectangle.X=x1;
						rectangle.Y=y1;
						rectangle.Width=x2-x1;
						rectangle.Height=y2-y1;
					}
					break;
				}
			}

			return rectangle;
		}
		/// <summary>
		/// Swaps two values.
		/// </summary>
		/// <param name="first"></param>
		/// <param name="second"></param>
		internal void SwapValues(ref int first, ref int second)
		{
			int order;
			order=second;
			second=first;
			first=order;
		}

		/// <summary>
		/// Draws a handle at the specified location. This function is for custom render routines.
		/// </summary>
		/// <param name="gx">Render surface</param>
		/// <param name="rect">upper left corner of the handle</param>
		internal void DrawHandles(IGraphicsEx gx, Rectangle rect)
		{
			this.DrawHandles(gx,rect,HandleSize);
		}
		/// <summary>
		/// Draws a handle at the specified location. This function is for custom render routines.
		/// </summary>
		/// <param name="gx">Render surface</param>
		/// <param name="rect">upper left corner of the handle</param>
		/// <param name="dimension">size of the handle</param>
		internal void DrawHandles(IGraphicsEx gx, Rectangle rect, int dimension)
		{
			// The handle offsets split an odd size so the last handle lands on the far edge; for
			// example width 7 gives steps of 3 then 4.
			int halfWidth=rect.Width/2;
			int halfHeight=rect.Height/2;
			int left=halfWidth+rect.Width%2;
			int top=halfHeight+rect.Height%2;
			
			// Each handle is a square of side 2*dimension centered on a corner or edge midpoint;
			// they are drawn clockwise from top-left.
			rect.Y =rect.Top-dimension;
			rect.X = rect.Left-dimension;
			rect.Width = 2 * dimension;
			rect.Height = 2 * dimension;
			
			gx.FillRectangle(Brushes.Black,rect);
			rect.Offset(halfWidth,0);
			gx.FillRectangle(Brushes.Black,rect);
			rect.Offset(left,0);
			gx.FillRectangle(Brushes.Black,rect);
			rect.Offset(0,halfHeight);
			gx.FillRectangle(Brushes.Black,rect);
			rect.Offset(0,top);
			gx.FillRectangle(Brushes.Black,rect);
			rect.Offset(-left,0);
			gx.FillRectangle(Brushes.Black,rect);
			rect.Offset(-halfWidth,0);
			gx.FillRectangle(Brushes.Black,rect);
			rect.Offset(0,-top);
			gx.FillRectangle(Brushes.Black,rect);
		}

		#endregion

		#region Private
		/// <summary>
		/// Commits all bounds.
		/// </summary>
		internal void RefreshBounds()
		{
			CommitBounds(true);
		}

		/// <summary>
		/// Commit the boundaries of the object. This virtual function is called when the logical, physical or control rectangle changes.
		/// This function re-solves all the coordinates and boundaries of the annotation object.
		/// </summary>
		/// <param name="reAttach">True if the object is attached to the node.</param>
		protected virtual void CommitBounds(bool reAttach)
		{
			// Attachment is solved only when requested, attached and owned; ApplyAttachment
			// dereferences ContainerHost.
			if(reAttach && AttachState != AttachMode.None && this.ContainerHost != null)
			{
				ApplyAttachment();
			}
			// ReferenceBounds becomes the new drag origin, so an unequal BaseBounds later signals
			// an unfinished drag.
			ReferenceBounds=BaseBounds;
			DisplayBounds=this.NormalizeRectangle(BaseBounds);
		}

		/// <summary>
		/// Normalises the specified rectangle.
		/// </summary>
		/// <param name="rect">The rectangle to normalise.</param>
		/// <returns>The normalised rectangle</returns>
		internal Rectangle NormalizeRectangle(Rectangle rect)
		{
			int width;
			int height;
			// Moves the origin to the smaller edge; for example X=50, Width=-20 becomes X=30,
			// Width=20.
			if (rect.Width < 0)
			{
				width = rect.Width;
				rect.Width = -width;
				rect.X=(rect.X + width);
			}
			if (rect.Height >= 0)
			{
				return rect;
			}
			height = rect.Height;
			rect.Height = -height;
			rect.Y=(rect.Y + height);
			return rect;
		}
		
		/// <summary>
		/// Creates a hatch brush if specified in the Pattern member, otherwise makes a solidbrush
		/// </summary>
		/// <returns>Return a new brush</returns>
		internal Brush CreateFillBrush()
		{
			if (HatchPattern != -1)
			{
				// The hatch uses the border color as foreground and the fill color as background.
				return new HatchBrush((HatchStyle) HatchPattern, BorderLine.Color, FillColor);
			}
			Color color;
			// Transparent fill is painted with Color.Empty instead of Color.Transparent.
			if (FillColor == Color.Transparent)
			{
				color = Color.Empty;
			}
			else
			{
				color = FillColor;
			}
			return new SolidBrush(color);
		}
		
		/// <summary>
		/// Returns a new instance of Pens based on the border styles
		/// </summary>
		internal Pen CreateBorderPen()
		{
			Pen pen;
			if (BorderLine.Color == Color.Transparent)
			{
				return new Pen(Color.Transparent);
			}
			pen = BorderLine.CreatePen(Color.Empty);
			// Inset keeps the stroke inside the shape's outline.
			pen.Alignment = PenAlignment.Inset;
			return pen;
		}

		/// <summary>
		/// Sets the attach mode and the attach information of the object.
		/// </summary>
		/// <param name="mode">New attach mode</param>
		/// <param name="info">Attach information</param>
		internal void SetAttach(AttachMode mode, double[] info)
		{
			bool reAttach = false;
			
			// Detaching always discards attach values, even if some were passed.
			if (mode == AttachMode.None)
			{
				info = null;
			}
			else if (info == null)
			{
				if (mode == AttachMode.Point)
				{
					info = new double[2];
				}
				else if (mode == AttachMode.Elastic)
				{
					info = new double[4];
				}
				// Only freshly created arrays need solving from the current bounds; given values
				// are kept as they are and bounds are recomputed from them without re-solving.
				reAttach = true;
			}
			AttachValues = info;
			AttachState = mode;
			CommitBounds(reAttach);
		}
		
		#endregion
		#region AnnotationObject
		#region Abstract
		/// <summary>
		/// The object is drawn first by clearing the area inside
		/// the rectangle, then drawing the border
		/// </summary>
		protected abstract void IntPaint(IGraphicsEx gx, bool hitTest, Rectangle r);

		#endregion
		#region Override

		/// <summary>
		/// Gets or sets the boundaries of the object.
		/// </summary>
		public Rectangle ObjectBounds
		{
			get {return BaseBounds;}
			set {BaseBounds=value; RefreshBounds();}
		}

		/// <summary>
		/// Gets the attach mode of the object. The attach mode specifies the relation between this object and the nodes.
		/// </summary>
		protected virtual AttachMode ObjectAttachMode
		{
			get {return this.AttachState;}
		}
		/// <summary>
		/// Gets the attach information array of the object. The layout of this array depends on the attach mode of the object.
		/// </summary>
		protected virtual double[] GetObjectAttachInfo()
		{
			return this.AttachValues;
		}

		/// <summary>
		/// Virtual. Gets a value form the specified attribute.		
		/// </summary>
		/// <param name="sa">Attribute</param>
		/// <param name="index">Attribute index</param>
		internal virtual object GetStandardAttribute(StdAttr sa, int index)
		{
			object result=null;
			switch(sa)
			{
				case StdAttr.Color:
					result=FillColor;
					break;
				case StdAttr.Border:
					result=BorderLine;
					break;
				case StdAttr.BorderColor:
				case StdAttr.BorderWidth:
				case StdAttr.BorderStyle:
				case StdAttr.Attach:
					break;
				case StdAttr.Enable:
					result=Permissions;
					break;
				case StdAttr.Link:
					result=LinkInstance;
					break;
				case StdAttr.Visible:
					result=IsVisible;
					break;
				case StdAttr.Pattern:
					result=HatchPattern;
					break;
			}
			return result;
		}

		/// <summary>
		/// Set an attribute on the object.
		/// </summary>
		/// <param name="sa">Various attributes</param>
		/// <param name="index">Attribute index</param>
		/// <param name="value">Attribute value</param>
		internal virtual void SetStandardAttribute(StdAttr sa, int index, object value)
		{
			switch(sa)
			{
				case StdAttr.Color:
					FillColor=(Color)value;
					break;
				case StdAttr.Border:
					BorderLine=(Line)value;
					break;
				case StdAttr.BorderColor:
					BorderLine.Color=(Color)value;
					break;
				case StdAttr.BorderWidth:
					BorderLine.Width=(int)value;
					break;
				case StdAttr.BorderStyle:
					BorderLine.Style=(DashStyle)value;
					break;
				case StdAttr.Attach: /* its not relevent */
					break;
				case StdAttr.Enable:
					Permissions=(Kind)value;
					break;
				case StdAttr.Link:
					LinkInstance=(Link)value;
					break;
				case StdAttr.Visible:
					IsVisible=(bool)value;
					break;
				case StdAttr.Pattern:
					HatchPattern=(int)value;
					break;
			}
		}
		internal virtual HitFlag HitTestPixels(Point point)
		{
			// Cheap rectangle rejection before the pixel test; Bounds includes the handle margin
			// while selected.
			if (!IsVisible || !this.Bounds.Contains(point))
			{
				return HitFlag.NoHit;
			}
			bool returnFlag;
			// Renders only the pixel under the cursor into a 1x1 white bitmap; any non-white
			// result counts as a hit.
			using(Bitmap bitmap = new Bitmap(1,1))
			{
				bitmap.SetPixel(0,0,Color.White);
				using(Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.TranslateTransform(-point.X, -point.Y);
					using(GraphicsEx gx=new GraphicsEx(graphics))
					{
						int penWidth;
						if ((FillColor == Color.Transparent))
						{
							// With transparent fill only the outline can be hit, so it is widened
							// to at least 5 pixels to stay clickable.
							penWidth=Math.Max(BorderLine.Width,5);
							FillBrush = new SolidBrush(Color.Transparent);
						}
						else
						{
							penWidth=BorderLine.Width;
							FillBrush = new SolidBrush(Color.Black);
						}
						OutlinePen=new Pen(Color.Black,penWidth);
						// FillBrush and OutlinePen are swapped in for this render and released
						// afterwards, so they are null outside painting.
						IntPaint(gx,true,ReferenceBounds);
						Color pixel=bitmap.GetPixel(0,0);
						returnFlag = pixel.R != 255 || pixel.G != 255 || pixel.B != 255;
						FillBrush.Dispose();
						FillBrush=null;
						OutlinePen.Dispose();
						OutlinePen=null;
					}
				}
			}
			if (!returnFlag)
			{
				return HitFlag.NoHit;
			}
			// The hit flags are built from bits: 32 is always set, 17 is added when moving is
			// allowed and 16384 when modifying is allowed.
			int num=32;
			if ((AllowMove == true))
			{
				num |= 17;
			}
			if ((AllowModify == true))
			{
				num |= 16384;
			}
			return (HitFlag)num;
		}
		internal virtual HitFlag HitTest(Point point)
		{
			// Handles exist only on a visible, selected object with Kind1 set.
			if (!this.IsVisible || !this.Selected || (Permissions & Kind.Kind1) != Kind.Kind1)
			{
				return HitFlag.NoHit;
			}
			Rectangle rect = Rectangle.Empty;
			int dx=(BaseBounds.Right - BaseBounds.Left) / 2;
			int dy=(BaseBounds.Bottom - BaseBounds.Top) / 2;
			int x=4;
			int y=5;
			// When width and height have opposite signs the shape is mirrored, so the diagonal
			// corner flags are swapped.
			if ((dx < 0 && dy > 0) || (dx > 0 && dy < 0))
			{
				this.SwapValues(ref x, ref y);
			}
			// Handles are tested as 6x6 squares walked in the same clockwise order as DrawHandles,
			// using half-size steps from BaseBounds.
			rect.Y=BaseBounds.Top-3;
			rect.X=BaseBounds.Left-3;
			rect.Width=6;
			rect.Height=6;
			if (rect.Contains(point))
			{
				return (HitFlag)(0x540 | x);
			}
			rect.Offset(dx,0);
			if (rect.Contains(point))
			{
				return (HitFlag)0x143;
			}
			rect.Offset(dx,0);
			if (rect.Contains(point))
			{
				return (HitFlag)(0x940 | y);
			}
			rect.Offset(0,dy);
			if (rect.Contains(point))
			{
				return (HitFlag)0x842;
			}
			rect.Offset(0,dy);
			if (rect.Contains(point))
			{
				return (HitFlag)(0xa40 | x);
			}
			rect.Offset(-dx,0);
			if (rect.Contains(point))
			{
				return (HitFlag)0x243;
			}
			rect.Offset(-dx,0);
			if (rect.Contains(point))
			{
				return (HitFlag)(0x640 | y);
			}
			rect.Offset(0,-dy);
			if (rect.Contains(point))
			{
				return (HitFlag)0x442;
			}
			return HitFlag.NoHit;
		}
		/// <summary>
		/// Virtual. Retrieves the boundaries of the object.
		/// </summary>
		internal virtual Rectangle Bounds
		{
			get
			{
				Rectangle rect = this.DisplayBounds;
				if (this.Selected)
				{
					rect.Inflate(4,4);
				}
				return rect;
			}
		}
		/// <summary>
		/// Draws the annotation
		/// </summary>
		internal virtual void PaintObject(IGraphicsEx gx)
		{
			if (!this.IsVisible)
			{
				return;
			}
			object currentObject = null;
			bool restoreCurrentObject = false;
		
			// The smart text and current-object swap are set up only when something can consume
			// them: a link, an external UI object or an owner event.
			if (LinkInstance != null || externalUIObject != null || OwnerCollection.HasEvent == true)
			{
				smartText = OwnerCollection.CurrentIndexText(); // request for new SmartText
				currentObject = gx.CurrentObject;
				gx.CurrentObject = externalUIObject ?? this;
				restoreCurrentObject = true;
			}
			FillBrush = CreateFillBrush();
			OutlinePen = CreateBorderPen();
			IntPaint(gx,false, ReferenceBounds);
			FillBrush.Dispose();
			FillBrush=null;
			OutlinePen.Dispose();
			OutlinePen=null;
			// The two rectangles differ while a drag is in progress, so the outline preview is
			// drawn as well.
			if (!BaseBounds.Equals(ReferenceBounds))
			{
				DrawReversibleOutline(gx);
			}
			if (restoreCurrentObject)
			{
				gx.CurrentObject = currentObject;
			}
		}
		/// <summary>
		/// Draws the outline of the object while it is being dragged.
		/// </summary>
		/// <param name="gx"></param>
		internal virtual void DrawReversibleOutline(IGraphicsEx gx)
		{
			if (!this.IsVisible)
			{
				return; 
			}
			Rectangle bounds = this.NormalizeRectangle(BaseBounds);
		
			// Needs an owner whose Window is a Control; it is not checked here.
			Control control = (Control)(object)ContainerHost.Window;
			Color backColor = control.BackColor;
			Rectangle rect = new Rectangle(0, 0, control.Bounds.Width, control.Bounds.Height);
			Rectangle intersectingRectangle = Rectangle.Intersect(bounds, rect);
			if (GeometryHelper.IsDegenerate(intersectingRectangle))
			{
				return;
			}
			// Below major version 6 the outline is XOR-drawn on screen; edges clipped by the
			// control are skipped so that repeating the call erases them.
			if (System.Environment.OSVersion.Version.Major < 6)
			{
				intersectingRectangle = control.RectangleToScreen(intersectingRectangle);
				if (bounds.X >= rect.X)
				{
					System.Windows.Forms.ControlPaint.DrawReversibleLine(new Point(intersectingRectangle.X, intersectingRectangle.Top), new Point(intersectingRectangle.X, intersectingRectangle.Bottom), backColor);
				}
				if (bounds.Right <= rect.Right)
				{
					System.Windows.Forms.ControlPaint.DrawReversibleLine(new Point(intersectingRectangle.Right, intersectingRectangle.Top), new Point(intersectingRectangle.Right, intersectingRectangle.Bottom), backColor);
				}
				if (bounds.Y >= rect.Y)
				{
					System.Windows.Forms.ControlPaint.DrawReversibleLine(new Point(intersectingRectangle.Left, intersectingRectangle.Y), new Point(intersectingRectangle.Right, intersectingRectangle.Y), backColor);
				}
				if (bounds.Bottom <= rect.Bottom)
				{
					System.Windows.Forms.ControlPaint.DrawReversibleLine(new Point(intersectingRectangle.Left, intersectingRectangle.Bottom), new Point(intersectingRectangle.Right, intersectingRectangle.Bottom), backColor);
				}
			}
			else
			{
				// From major version 6 on, reversible drawing is not used; the control is
				// repainted and the outline drawn plainly.
				control.Refresh();
				gx.DrawRectangle(Pens.Black, bounds);
			}
		}
		/// <summary>
		/// Virtual. Draws the selection handles of the object.
		/// </summary>
		/// <param name="gx">The surface the handles are drawn on.</param>
		internal virtual void PaintHandles(IGraphicsEx gx)
		{
			this.DrawHandles(gx, this.DisplayBounds);
		}		

		/// <summary>
		/// Virtual. Does nothing by default.
		/// </summary>
		/// <param name="selected"></param>
		internal virtual void OnSelectedChanged(bool selected)
		{
		}

		/// <summary>
		/// Tellse if the object is selected.
		/// </summary>
		/// <returns>True if the object is selected, otherwise false.</returns>
		internal virtual bool IsSelected()
		{
			return this.Selected;
		}
		internal virtual void SetSelected(bool selected)
		{
			if (selected == this.Selected)
			{
				return;
			}
			// Invalidate before deselecting so that the larger selected bounds, handles included,
			// are repainted.
			if (this.Selected)
			{
				this.InvalidateView();
			}
			this.Selected = selected;
			if (selected)
			{
				this.InvalidateView();
			}
		}

		/// <summary>
		/// Virtual. Returns false unless overridden by a derived class.
		/// </summary>
		internal virtual bool CanUngroup()
		{
			return false;
		}
		/// <summary>
		/// Moves the current rectangle
		/// </summary>
		/// <param name="dx">x axis - no. of pixels to move</param>
		/// <param name="dy">y axis - no. of pixels to move</param>
		/// <param name="commit">if true, reattach to control's node, provided the object is already attached</param>
		internal void MoveBy(int dx, int dy, bool commit)
		{
			this.MoveBy(dx,dy,commit,true);
		}
		internal virtual void MoveBy(int dx, int dy, bool commit, bool reAttach)
		{
			// Offsets are always from ReferenceBounds, not accumulated, so repeated calls during a
			// drag give the total movement from the start.
			BaseBounds=this.ReferenceBounds;
			BaseBounds.Offset(dx, dy);
			if (commit)
			{
				CommitBounds(reAttach);
			}
		}
		internal virtual void MoveBy(int dx, int dy)
		{
			this.MoveBy(dx,dy,true,false);
		}
		/// <summary>
		/// Sizes the current rectangle
		/// </summary>
		/// <param name="dx">x axis - no. of pixels to move</param>
		/// <param name="dy">y axis - no. of pixels to move</param>
		/// <param name="commit">if true, reattach to control's node, provided the object is already attached</param>
		/// <param name="hit">the edges to move</param>
		internal void ResizeBy(int dx, int dy, bool commit, HitFlag hit)
		{
			ResizeBy(dx, dy, commit, hit, true);
		}
		internal virtual void ResizeBy(int dx, int dy, bool commit, HitFlag hit, bool reAttach)
		{
			// Resizes from ReferenceBounds like MoveBy; dragging past the opposite edge leaves a
			// negative size, which only DisplayBounds normalizes.
			BaseBounds = this.ReferenceBounds;
			if ((hit & HitFlag.SizeUp) == HitFlag.SizeUp)
			{
				BaseBounds.Y=(BaseBounds.Y + dy);
				BaseBounds.Height=(BaseBounds.Height - dy);
			}
			if ((hit & HitFlag.SizeDown) == HitFlag.SizeDown)
			{
				BaseBounds.Height=(BaseBounds.Height + dy);
			}
			if ((hit & HitFlag.SizeLeft) == HitFlag.SizeLeft)
			{
				BaseBounds.X=(BaseBounds.X + dx);
				BaseBounds.Width=(BaseBounds.Width - dx);
			}
			if ((hit & HitFlag.SizeRight) == HitFlag.SizeRight)
			{
				BaseBounds.Width=(BaseBounds.Width + dx);
			}
			if (commit)
			{
				CommitBounds(reAttach);
			}
		}
		/// <summary>
		/// Flips an Annotation around horizontally or vertically
		/// </summary>
		/// <param name="horizontal">If true, flip around horizontally, otherwise vertically</param>
		/// <param name="axis">
		/// The coordinate of the flip axis, or -1 to flip the annotation in place.</param>
		internal virtual void FlipAround(bool horizontal, int axis)
		{
			Rectangle rectangle;
			rectangle=BaseBounds;
			if (horizontal)
			{
				if (axis == -1)
				{
					// Swapping top and bottom gives a negative height, keeping the mirrored
					// orientation in BaseBounds.
					BaseBounds = Rectangle.FromLTRB(rectangle.Left, rectangle.Bottom, rectangle.Right, rectangle.Top);
				}
				else
				{
					BaseBounds = Rectangle.FromLTRB(rectangle.Left, axis - rectangle.Bottom, rectangle.Right, axis - rectangle.Top);
				}
			}
			else
			{
				if (axis == -1)
				{
					BaseBounds = Rectangle.FromLTRB(rectangle.Right, rectangle.Top, rectangle.Left, rectangle.Bottom);
				}
				else
				{
					BaseBounds = Rectangle.FromLTRB(axis - rectangle.Right, rectangle.Top, axis - rectangle.Left, rectangle.Bottom);
				}
			}
			RefreshBounds();
		}
		/// <summary>
		/// Rotates Annotation points around a point
		/// </summary>
		/// <param name="clockWise">True if rotating clock wise</param>
		/// <param name="point">Rotation point (see below)</param>
		/// 
		/// <remarks>
		/// "point" parameter should have one of the following values:
		/// <list type="block">
		/// <item>The empty point: rotates around the center of the annotation</item>
		/// <item>An arbitrary point: rotates around the specified point</item>
		/// </list></remarks>
		internal virtual void RotateAround(bool clockWise, Point point)
		{
			if (point.IsEmpty)
			{
				// The +1 rounds the center up; for example Left=0, Right=9 gives 5.
				point.X=(BaseBounds.Left + BaseBounds.Right + 1)/2;
				point.Y=(BaseBounds.Top + BaseBounds.Bottom + 1)/2;
			}
			BaseBounds.Offset(-point.X, -point.Y);
			if (clockWise)
			{
				// Maps (x, y) to (-y, x) about the center; with y pointing down this turns the
				// shape clockwise on screen.
				BaseBounds = Rectangle.FromLTRB(-BaseBounds.Top, BaseBounds.Left, -BaseBounds.Bottom, BaseBounds.Right);
			}
			else
			{
				BaseBounds = Rectangle.FromLTRB(BaseBounds.Top, -BaseBounds.Left, BaseBounds.Bottom, -BaseBounds.Right);
			}
			BaseBounds.Offset(point.X, point.Y);
			RefreshBounds();
		}
		internal virtual void SetBounds(Rectangle bounds, bool commit)
		{
			BaseBounds=bounds;
			if (commit)
			{
				RefreshBounds();
			}
		}
		/// <summary>
		/// Returns current rectangle
		/// </summary>
		internal virtual Rectangle Rectangle
		{
			get {return this.ReferenceBounds;}
		}
		/// <summary>
		///  Redraws the control that is under this object
		/// </summary>
		internal virtual void InvalidateView()
		{
			Rectangle bounds;
			if (this.ContainerHost != null)
			{
				bounds = this.Bounds;
				// Grows by the border width so strokes drawn past the bounds are repainted too.
				bounds.Inflate(this.BorderLine.Width, this.BorderLine.Width);
				ContainerHost.Invalidate(bounds);
			}
		}

		/// <summary>
		/// Scales the object by multiplier / divisor, as when painting at another resolution.
		/// </summary>
		/// <param name="multiplier">the scale numerator, such as the target resolution</param>
		/// <param name="divisor">the scale denominator, such as the screen resolution</param>
		/// <returns>True if the points differ, otherwise false</returns>
		internal virtual bool ResizeTo(Point multiplier, Point divisor)
		{
			// SavedBounds lets RestoreBounds undo this resize.
			this.SavedBounds = this.BaseBounds;

			bool flag = multiplier.X != divisor.X || multiplier.Y != divisor.Y;
			// During a drag the bounds are left alone and only the change flag is reported.
			if (!this.BaseBounds.Equals(this.ReferenceBounds))
			{
				return flag;
			}
			if (this.AttachState == AttachMode.None)
			{
				if (flag)
				{
					GeometryHelper.ScaleRectangle(ref this.BaseBounds, multiplier, divisor);
					this.CommitBounds(false);
				}
				return flag;
			}
			this.BaseBounds = this.ComputeAttachedBounds(this.BaseBounds);
			if (flag && this.AttachState != AttachMode.Elastic)
			{
				// Point-attached objects scale both sides by the same X ratio to keep their
				// proportions; for example width 40 with 200 to 100 gives 80. divisor.X must not
				// be zero.
				int width = this.BaseBounds.Width * multiplier.X / divisor.X;
				int height = this.BaseBounds.Height * multiplier.X / divisor.X;
				int centerX = (this.BaseBounds.Right + this.BaseBounds.Left) / 2;
				int centerY = (this.BaseBounds.Bottom + this.BaseBounds.Top) / 2;
				this.BaseBounds.X=(centerX - width / 2);
				this.BaseBounds.Width=width;
				this.BaseBounds.Y=(centerY - height / 2);
				this.BaseBounds.Height=(height);
			}
			this.CommitBounds(false);
			return flag;
		}
		internal virtual void RestoreBounds()
		{
			this.ReferenceBounds = this.BaseBounds = this.SavedBounds;
			this.DisplayBounds=this.NormalizeRectangle(this.SavedBounds);
		}
		internal virtual AttachMode AttachedPosition
		{
			get {return this.AttachState;}
		}
		internal virtual void SetOwner(Annotations owner)
		{
			this.OwnerCollection = owner;
			if (owner == null)
			{
				this.ContainerHost = null;
			}
			else
			{
				this.ContainerHost = owner.Container;
			}
			if (this.LinkInstance != null)
			{
				this.LinkInstance.Init(this,this.ContainerHost as ILinkHost);
			}
		}
		internal virtual HitFlag HitTestCoordinates(int x, int y)
		{
			return HitFlag.NoHit;
		}
		internal virtual int HandleCustomCommand(object first, object second, AnnObjCustCmd command)
		{
			return -1;
		}
		#endregion
		void IPersistable.Serialize(bool saving, IPersistBase pers)
		{
			Serialize(saving, pers);
		}
		/// <summary>
		/// Serializes the object.
		/// </summary>
		/// <param name="saving">True if serializing, otherwise false.</param>
		/// <param name="pers">The storage object.</param>
		protected virtual void Serialize(bool saving, IPersistBase pers)
		{
			GeometryHelper.SerializeRectangle(saving, pers, string.Empty, ref BaseBounds);
			AttachState = (AttachMode)pers.Serialize("Attached", AttachState, AttachMode.None);
			if ((AttachState == AttachMode.None))
			{
				AttachValues=null;
			}
			else
			{
				if (!saving)
				{
					// An empty array gives the reader the element type when loading.
					AttachValues = new double[0];
				}
				AttachValues = (double[])pers.Serialize("LogicalPosition",AttachValues,null,ObjFlags.ArrayDouble);
			}
			pers.Serialize("BackColor", ref FillColor);
			BorderLine = (Line)pers.Serialize("Border", BorderLine, null, ObjFlags.None);
			Permissions = (Kind) pers.Serialize("Enable", Permissions, Kind.Kind1 | Kind.Kind2);
			LinkInstance = (Link)pers.Serialize("Link",LinkInstance,null,ObjFlags.None);
			pers.Serialize("Visible", ref this.IsVisible, true);
			pers.Serialize("PaintBefore", ref this.PaintFirst, false);
			pers.Serialize("PlotAreaOnly", ref this.ClipToPlotArea, false);
			this.AnchorValue = (AnchorStyles) pers.Serialize("Anchor", this.AnchorValue, AnchorStyles.Top | AnchorStyles.Left);
			this.HorizontalAnchor = (StringAlignment) pers.Serialize("AttachHorizontal", this.HorizontalAnchor, StringAlignment.Center);
			this.VerticalAnchor = (StringAlignment) pers.Serialize("AttachVertical", this.VerticalAnchor, StringAlignment.Center);
			if (!saving)
			{
				// On load the bounds and attachment are solved again from the restored values.
				RefreshBounds();
			}
		}

		/// <summary>
		/// Releases the drawing resources held by the object.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Releases the drawing resources held by the object.
		/// </summary>
		/// <param name="disposing">True if called from Dispose.</param>
		protected virtual void Dispose(bool disposing)
		{
			// Brushes and pens are normally released after each paint; this catches any left over
			// from an interrupted paint.
			if (FillBrush != null)
			{
				FillBrush.Dispose();
			}
			if (OutlinePen != null)
			{
				OutlinePen.Dispose();
			}
		}
		#endregion
	}
	#endregion
}
