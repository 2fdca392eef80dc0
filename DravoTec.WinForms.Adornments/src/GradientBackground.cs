using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Adornments
{
	/// <summary>
	/// <para>
	/// Represents a background gradient painter that provides gradient background fill functionality
	/// </para>
	/// </summary>
	[TypeConverter(typeof(InstanceDescriptorConverter))]
	public class GradientBackground : MarshalByRefObject, IAdornment, IPersistable, IBackgroundAdornment
	{
		const int DefEffectArea = 20;
		const float DefAngle = 45.0f;

		ColorCollection layers = new ColorCollection();
		FloatCollection position;
		FloatCollection factor;
		Rectangle rcColor = Rectangle.Empty;
		IAdornmentHost host = null;

		GradientType type;
		float angle;
		int effectArea;

		/// <summary>
		/// <para>
		/// Initializes a new instance of the <see cref="GradientBackground"/> class
		/// </para>
		/// </summary>
		public GradientBackground()
			: this(GradientType.Vertical)
		{
		}

		/// <summary>
		/// <para>
		/// Initializes a new instance of the <see cref="GradientBackground"/> class
		/// </para>
		/// </summary>
		/// <param name="type"></param>
		public GradientBackground(GradientType type)
		{
			this.type = type;
			this.angle = DefAngle;
			this.effectArea = DefEffectArea;
		}

		/// <summary>
		/// <para>
		/// Converts into the represented textual form
		/// </para>
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return "Gradient";
		}

		#region IPersistable implementation

		void IPersistable.Serialize(bool saving, IPersistBase pStorage)
		{
			// One routine both loads and saves: each call returns the stored value when loading
			// and writes the current one when saving. Null and empty collections are masked so
			// they are not written.
			this.type = (GradientType) pStorage.Serialize("Type", (Enum) this.type, (Enum) GradientType.Vertical);
			pStorage.Serialize("Angle", ref this.angle, DefAngle);
			pStorage.Serialize("EffectArea", ref this.effectArea, DefEffectArea);
			this.layers = (ColorCollection) pStorage.Serialize("Colors", this.layers, null, ObjFlags.NullMask | ObjFlags.EmptyMask);
			this.position = (FloatCollection) pStorage.Serialize("Position", this.position, null, ObjFlags.NullMask | ObjFlags.EmptyMask);
			this.factor = (FloatCollection) pStorage.Serialize("Factor", this.factor, null, ObjFlags.NullMask | ObjFlags.EmptyMask);
		}

		#endregion

		/// <summary>
		/// <para>
		/// Draws the shape of the gradient into the specified graphics object
		/// </para>
		/// </summary>
		/// <param name="g"></param>
		/// <param name="r"></param>
		/// <param name="clrExternal"></param>
		public void Draw(Graphics g, Rectangle r, Color clrExternal)
		{
			GraphicsEx gx = new GraphicsEx(g);
			AdornmentInfo info = new AdornmentInfo();
			info.clrExternal = clrExternal;

			PaintInfo pi = new PaintInfo();
			pi.adornment = this;
			pi.gx = gx;
			((IAdornment) this).Draw(AdornmentItem.NonText, gx, ref r, ref info, ref pi);
			// Detaches the caller's Graphics from the wrapper so the caller keeps ownership of it.
			gx.Graphics = null;
		}

		AdornmentFlags IAdornment.Draw(AdornmentItem item, IGraphicsEx gx, ref Rectangle rc, ref AdornmentInfo info, ref PaintInfo pi)
		{
			Rectangle r;
			Blend blend = null;
			ColorBlend cblend = null;
			float[] positions = null;
			Color[] colors = null;
			float spanFactor = 0;
			int i = 0;
			float[] factors = null;
			Brush theBrush = null;
			Color ca, cb;
			bool penCreated = false;
			LinearGradientMode linGradMode = LinearGradientMode.Horizontal;

			LinearGradientBrush linGradBrush = null, linGradBrushB = null;
			GraphicsPath graphicsPath;
			PathGradientBrush pathGrad;
			// rcColor comes from RecalcLayout; when it is empty the gradient spans the rectangle
			// being painted.
			if (rcColor.IsEmpty)
				r = rc;
			else
			{
				r = rcColor;
				// Unless the client is painted clipped, the layout rectangle is shifted into the
				// painted rectangle's coordinates so the gradient stays anchored while scrolled.
				// When clipped, it falls back to the painted rectangle unless the client bar
				// itself is painted.
				if ((pi.paintBar & PaintBarType.CLIPPED_CLIENT) == 0)
				{
					r.X = rcColor.X - (rc.X + info.ptOffset.X);
					r.Y = rcColor.Y - (rc.Y + info.ptOffset.Y);
				}
				else if ((pi.paintBar & PaintBarType.CLIENT) == 0)
					r = rc;
			}

			// Gradient brushes cannot be built on a zero-sized rectangle, so nothing is drawn but
			// the item is still reported as handled.
			if (r.Width == 0 ||
				r.Height == 0)
				return AdornmentFlags.HANDLED;

			// With three or more colours the gradient uses a ColorBlend; with two or fewer it uses
			// an optional Blend of positions and factors instead. The Position collection serves
			// both paths, while Factor is only read on the two-colour path.
			if (layers.Count > 2)
			{
				colors = new Color[layers.Count];
				layers.CopyTo(colors, 0);
				// Explicit positions are used only when there is exactly one per colour; otherwise
				// the even spacing below replaces them.
				if (this.position != null &&
					this.position.Count == colors.Length)
				{
					positions = new float[this.position.Count];
					this.position.CopyTo(positions, 0);
				}
				else
				{
					positions = new float[colors.Length];
					// Evenly spaced default positions, e.g. four colours give a step of 1/3 and
					// positions 0, 0.333, 0.667, 1.
					spanFactor = 1.0f / (positions.Length - 1);
					for (i = 0; i < positions.Length; positions[i] = i * spanFactor, ++i);
					// GDI+ requires the last ColorBlend position to be exactly 1.0; forcing it
					// avoids a rounding error from the running product leaving it slightly below
					// 1.
					positions[positions.Length - 1] = 1.0f;
				}

				cblend = new ColorBlend(colors.Length);
				cblend.Colors = colors;
				cblend.Positions = positions;
			}
			else
			{
				positions = null;
				factors = null;

				if (this.position != null)
				{
					positions = new float[this.position.Count];
					this.position.CopyTo(positions, 0);
				}
				else if (this.effectArea != 100)
				{
					positions = new float[3];
					positions[1] = this.effectArea / 100.0f;
					positions[2] = 1.0f;
				}

				if (this.factor != null)
				{
					factors = new float[this.factor.Count];
					this.factor.CopyTo(factors, 0);
				}
				else if (this.effectArea != 100)
				{
					factors = new float[3];
					factors[1] = 1.0f;
					factors[2] = 1.0f;
				}

				// A Blend is applied only when positions and factors have matching lengths; a
				// mismatch silently drops the blend rather than letting GDI+ reject it.
				if (positions != null &&
					factors != null &&
					factors.Length == positions.Length)
				{
					blend = new Blend(positions.Length);
					blend.Factors = factors;
					blend.Positions = positions;
				}
			}

			theBrush = null;
			// These go through the properties so that empty end colours fall back to the theme's
			// foreground and background colours.
			ca = ColorFrom;
			cb = ColorTo;
			penCreated = false;
			switch (this.type)
			{
				case GradientType.Angled:
				{
					// The scaleable angle is measured relative to the rectangle's proportions, so
					// 45 degrees runs corner to corner on non-square areas.
					linGradBrush = new LinearGradientBrush(r, ca, cb, Angle, isAngleScaleable: true);
					if (blend != null)
						linGradBrush.Blend = blend;
					if (cblend != null)
						linGradBrush.InterpolationColors = cblend;
					theBrush = linGradBrush;
					break;
				}
				case GradientType.Horizontal:
				case GradientType.Vertical:
				case GradientType.BackwardDiagonal:
				case GradientType.ForwardDiagonal:
					{
						linGradMode = LinearGradientMode.Horizontal;
						if (this.type == GradientType.Vertical)
							linGradMode = LinearGradientMode.Vertical;
						else if (this.type == GradientType.BackwardDiagonal)
							linGradMode = LinearGradientMode.BackwardDiagonal;
						else if (this.type == GradientType.ForwardDiagonal)
							linGradMode = LinearGradientMode.ForwardDiagonal;
						linGradBrushB = new LinearGradientBrush(r, ca, cb, linGradMode);
						if (blend != null)
							linGradBrushB.Blend = blend;
						if (cblend != null)
							linGradBrushB.InterpolationColors = cblend;
						theBrush = linGradBrushB;
						break;
					}
				case GradientType.Radial:
				{
					graphicsPath = new GraphicsPath();
					graphicsPath.AddEllipse(r);
					pathGrad = new PathGradientBrush(graphicsPath);
					if (blend != null)
						pathGrad.Blend = blend;
					if (cblend != null)
						pathGrad.InterpolationColors = cblend;
					theBrush = pathGrad;
					// Radial gradients run from the outer colour (ColorFrom) at the ellipse edge
					// to ColorTo at the centre. The path is disposed once the brush has been built
					// from it.
					pathGrad.SurroundColors = new Color[] { ca };
					pathGrad.CenterColor = cb;
					graphicsPath.Dispose();
					// An ellipse leaves the rectangle's corners uncovered, so they are first
					// filled with the outer colour.
					penCreated = true;
					break;
				}
				case GradientType.Diamond:
				{
					// Built like Radial, on the diamond whose corners are the middles of the
					// rectangle's sides.
					graphicsPath = new GraphicsPath();
					graphicsPath.AddPolygon(new Point[] { new Point(r.Left + r.Width / 2, r.Top), new Point(r.Right, r.Top + r.Height / 2), new Point(r.Left + r.Width / 2, r.Bottom), new Point(r.Left, r.Top + r.Height / 2) });
					pathGrad = new PathGradientBrush(graphicsPath);
					if (blend != null)
						pathGrad.Blend = blend;
					if (cblend != null)
						pathGrad.InterpolationColors = cblend;
					theBrush = pathGrad;
					pathGrad.SurroundColors = new Color[] { ca };
					pathGrad.CenterColor = cb;
					graphicsPath.Dispose();
					penCreated = true;
					break;
				}
				default:
					break;
			}
			if (theBrush == null)
				return AdornmentFlags.HANDLED;
			if (penCreated)
			{
				SolidBrush sb = new SolidBrush(ca);
				gx.FillRectangle((Brush) sb, rc);
				sb.Dispose();
			}
			// The brush is laid out over r but fills rc, so with a layout rectangle set the
			// gradient is positioned by layout and clipped to the painted area.
			gx.FillRectangle(theBrush, rc);
			theBrush.Dispose();
			return AdornmentFlags.HANDLED;
		}

		void IAdornment.RecalcLayout(AdornmentItem item, ref Rectangle rcClient, ref Rectangle rect, int scrollBarSize)
		{
			// Remembers the layout rectangle so Draw can position the gradient independently of
			// the painted rectangle.
			this.rcColor = rect;
		}

		void IAdornment.GetInternalOffset(IAdornment adornment, DockArea dockArea, out int left, out int top)
		{
			left = top = 0;
		}

		AdornmentFlags IAdornment.Flags
		{
			get
			{
				return AdornmentFlags.NONE;
			}
		}

		IAdornmentHost IAdornment.Host
		{
			get 
			{
				return this.host;
			}
			set
			{
				this.host = value;
				// The colour collection shares the host.
				this.layers.host = value;
			}
		}

		Color IAdornment.Color
		{
			get { return this.layers.ColorFrom; }
			// The getter reads the first colour but the setter writes the last one.
			set { this.layers.ColorTo = value; }
		}

		/// <summary>
		/// <para>
		/// Provides automation support for a color background, this string is always
		/// <b>DravoTec.WinForms.Adornments</b>
		/// </para>
		/// </summary>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public string AssemblyName
		{
			get { return this.GetType().Assembly.GetName().Name; }
			set { }
		}

		/// <summary>
		/// <para>
		/// Used to get/set the initial color of a color background
		/// </para>
		/// </summary>
		[NotifyParentProperty(true)]
		[EldevexDescription("GradientBackground.ColorFrom")]
		public Color ColorFrom
		{
			get
			{
				Color c = this.layers.ColorFrom;
				if (c.IsEmpty && this.host != null && this.host.FrameAmbient != null)
					return ((IAmbientDisplay) this.host.FrameAmbient).GetElementColor(ElementColor.Foreground);
				return c;
			}
			set
			{ 
				this.layers.ColorFrom = value;
				if (this.host != null) 
					this.host.OnAdornmentDirty(false, false);
			}
		}

		/// <summary>
		/// <para>
		/// Used to get/set the final color of a color background
		/// </para>
		/// </summary>
		[NotifyParentProperty(true)]
		[EldevexDescription("GradientBackground.ColorTo")]
		public Color ColorTo
		{
			get
			{
				Color c = this.layers.ColorTo;
				if (c.IsEmpty && this.host != null && this.host.FrameAmbient != null)
					return ((IAmbientDisplay) this.host.FrameAmbient).GetElementColor(ElementColor.Background);
				return c;
			}
			set
			{
				this.layers.ColorTo = value;
				if (this.host != null)
					this.host.OnAdornmentDirty(false, false);
			}
		}

		/// <summary>
		/// <para>
		/// Used to get/set the colors used in the intermediate steps of the gradient.
		/// </para>
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public ColorCollection Colors { get { return layers; } }
	
		/// <summary>
		/// <para>
		/// Used to get/set the positions of the colors in the effect area
		/// </para>
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public FloatCollection Position 
		{
			get 
			{
				// Created lazily on first access; Draw treats a null collection as "use defaults",
				// so merely reading this property changes how the two-colour gradient is built.
				if (this.position == null)
					this.position = new FloatCollection();
				return this.position;
			}
		}

		/// <summary>
		/// <para>
		/// Used to get/set the blend factors of the colors in the effect area
		/// </para>
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public FloatCollection Factor 
		{
			get 
			{
				if (this.factor == null)
					this.factor = new FloatCollection();
				return this.factor;
			}
		}

		/// <summary>
		/// <para>
		/// Used to get/set the angle of the gradient.
		/// </para>
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(45.0f)]
		[EldevexDescription("GradientBackground.Angle")]
		public float Angle
		{
			get { return this.angle; }
			set
			{ 
				this.angle = value;
				if (this.host != null) 
					this.host.OnAdornmentDirty(false, false);
			}
		}

		/// <summary>
		/// <para>
		/// Used to get/set the type of the gradient.
		/// </para>
		/// </summary>
		[DefaultValue(GradientType.Vertical)]
		[NotifyParentProperty(true)]
		[EldevexDescription("GradientBackground.Type")]
		public GradientType Type
		{
			get { return this.type; }
			set
			{ 
				this.type = value;
				if (this.host != null) 
					this.host.OnAdornmentDirty(false, false);
			}
		}

		/// <summary>
		/// <para>
		/// Used to get/set the area that propagates the color in a gradient.
		/// </para>
		/// </summary>
		[DefaultValue(DefEffectArea)]
		[NotifyParentProperty(true)]
		[EldevexDescription("GradientBackground.Type")]
		public int EffectArea
		{
			get { return this.effectArea; }
			set
			{
				// Clamped to the range 0 to 100 because Draw uses it as a percentage position.
				this.effectArea = Math.Min(value, 100);
				this.effectArea = Math.Max(this.effectArea, 0);
				if (this.host != null)
					this.host.OnAdornmentDirty(false, false);
			}
		}

		#region ShouldSerialize / Reset support for property editors

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeColorFrom() 
		{
			// The first colour is the start colour; it is persisted only when it has been set.
			if (layers.Count == 0)
				return false;
			else
				return !layers[0].IsEmpty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetColorFrom()
		{
			if (layers.Count >  0)
				layers[0] = System.Drawing.Color.Empty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeColorTo() 
		{
			int nTo = layers.Count;
			// A single colour counts only as the start colour, so an end colour needs at least two
			// entries.
			if (layers.Count <= 1)
				return false;
			else
				return !layers[nTo - 1].IsEmpty;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetColorTo()
		{
			int nTo = layers.Count;
			if (nTo > 1)
				layers[nTo - 1] = System.Drawing.Color.Empty;
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAssemblyName() { return false; }

		#endregion

		void IDisposable.Dispose()
		{
		}

		/// <summary>
		/// <para>Represents a collection of colors for a adornment color
		/// </para>
		/// </summary>
		public class ColorCollection : ICollection
		{
			internal IAdornmentHost host;
			internal ArrayList items = new ArrayList();

			/// <summary>
			/// <para>
			/// Initializes a new instance of the <see cref="ColorCollection"/> class
			/// </para>
			/// </summary>
			public ColorCollection()
			{
			}

			/// <summary>
			/// <para>
			/// Used to get/set a specified color in collection
			/// </para>
			/// </summary>
			public Color this[int n]
			{
				// Reading past the end returns Color.Empty instead of throwing, which the theme
				// fallback treats as unset.
				get { return n < this.items.Count? (Color) this.items[n]: Color.Empty; }
				set
				{ 
					// Writing past the end pads with empty colours up to the index.
					while (this.items.Count <= n)
						this.items.Add(Color.Empty);
					this.items[n] = value;
				}
			}

			internal Color ColorFrom
			{
				get 
				{
					return items.Count >  0? (Color) this.items[0]: Color.Empty;
				}
				set 
				{ 
					if (items.Count > 0)
						items[0] = value;
					else
						items.Add(value);
				}
			}
			
			internal Color ColorTo
			{
				get 
				{
					// With fewer than two colours there is no end colour, even if a start colour
					// is set.
					return items.Count >  1? (Color) this.items[items.Count - 1]: Color.Empty;
				}
				set 
				{ 
					int nTo = items.Count;
					// Setting the end colour on a short list pads an empty start colour so the new
					// value lands at index 1 and never overwrites ColorFrom.
					if (nTo <= 1)
					{
						if (this.items.Count == 0)
							this.items.Add(Color.Empty);
						this.items.Add(value);
					}
					else
						this.items[this.items.Count - 1] = value;
				}
			}

			internal Color[] Array
			{
				get 
				{
					return (Color[]) this.items.ToArray(typeof(Color));
				}
			}

			/// <summary>
			/// <para>
			/// Clears the collection
			/// </para>
			/// </summary>
			public void Clear()
			{
				this.items.Clear();
			}

			/// <summary>
			/// <para>
			/// Adds a color to the collection
			/// </para> 
			/// </summary>
			/// <param name="color"></param>
			public void Add(Color color)
			{
				this.items.Add(color);
			}

			void ICollection.CopyTo(System.Array array, int index)
			{
				this.items.CopyTo(array, index);
			}

			/// <summary>
			/// <para>
			/// Gets the number of items in the collection
			/// </para>
			/// </summary>
			public int Count
			{
				get { return this.items.Count; }
			}

			bool ICollection.IsSynchronized
			{
				get { return this.items.IsSynchronized; }
			}

			object ICollection.SyncRoot
			{
				get { return this.items.SyncRoot; }
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this.items.GetEnumerator();
			}

			/// <summary>
			/// <para>
			/// Copies the items from the collection into an array starting from a specified position
			/// </para>
			/// </summary>
			/// <param name="array"></param>
			/// <param name="index"></param>
			public void CopyTo(Color[] array, int index)
			{
				this.items.CopyTo(array, index);
			}
		}

        /// <summary>
        /// <para>
        /// Represents a collection of floats used for positions and factors for gradient colors
        /// </para>
        /// </summary>
        public class FloatCollection : ICollection
        {
            internal ArrayList items = new ArrayList();

            /// <summary>
            /// <para>
            /// Initializes a new instance of the <see cref="FloatCollection"/> class
            /// </para>
            /// </summary>
            public FloatCollection()
            {
            }

            /// <summary>
            /// <para>
            /// Used to get/set a specified float in the collection
            /// </para>
            /// </summary>
            public float this[int n]
            {
                // Out-of-range reads return 0, and out-of-range writes pad with zeros, in the same
                // way as ColorCollection.
                get { return n < this.items.Count ? (float) this.items[n] : 0; }
                set
                {
                    while (this.items.Count <= n)
                        this.items.Add(0f);
                    this.items[n] = value;
                }
            }

            /// <summary>
            /// <para>
            /// Clears the collection
            /// </para>
            /// </summary>
            public void Clear()
            {
                this.items.Clear();
            }

            /// <summary>
            /// <para>
            /// Adds a <see cref="Single"/> value to the collection
            /// </para>
            /// </summary>
            /// <param name="f"></param>
            public void Add(float f)
            {
                this.items.Add(f);
            }

            void ICollection.CopyTo(Array array, int index)
            {
                this.items.CopyTo(array, index);
            }

            /// <summary>
            /// <para>
            /// Gets the number of items in the collection
            /// </para>
            /// </summary>
            public int Count
            {
                get { return this.items.Count; }
            }

            bool ICollection.IsSynchronized
            {
                get { return this.items.IsSynchronized; }
            }

            object ICollection.SyncRoot
            {
                get { return this.items.SyncRoot; }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.items.GetEnumerator();
            }

            /// <summary>
            /// <para>
            /// Copies the items from the collection into an array starting from a specified position
            /// </para>
            /// </summary>
            /// <param name="array"></param>
            /// <param name="index"></param>
            public void CopyTo(float[] array, int index)
            {
                this.items.CopyTo(array, index);
            }
        }
    }
}
