/*
 * Turns a list of colour stops into a GDI+ ColorBlend, scales it by an opacity factor, and has a
 * subclass build the concrete Brush from it. On the first CreateObject call the stops are padded
 * so they reach 0 and 1, and the result is cached as BaseBlend; an alpha-scaled copy is cached
 * separately. CreateObject then asks the subclass for per-shape GradientState through CreateState
 * and for the brush through the abstract CreateBrush, and wraps the brush in a Pen when a pen
 * width is given. Stops arrive through AddChild before CreateObject reads them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace SysaVo.WebForms.Internal.Vector
{
	internal abstract class GradientBrush : VectorBrush, IXamlObject
	{
		/// <summary>
		/// Holds the geometry and colours for one use of the brush; ComputeBlend maps the brush's
		/// blend onto the Span/Extent/Offset window it describes.
		/// </summary>
		internal class GradientState
		{
			public PointF OriginalStart;
			public PointF OriginalEnd;
			public PointF CurrentStart;
			public PointF CurrentEnd;
			public float Span;
			public float Extent;
			public float Offset;
			public Color FirstColor;
			public Color SecondColor;
			public bool Swapped;
			public bool Dirty;
			public bool IsActive;

			/// <summary>
			/// Current points begin equal to the originals and the colours are copied from the
			/// brush at construction, so later changes to the brush do not reach this state.
			/// </summary>
			public GradientState(GradientBrush brush, PointF start, PointF end)
			{
				OriginalStart = start;
				this.OriginalEnd = end;
				this.FirstColor = brush.StartColor;
				this.SecondColor = brush.EndColor;
				this.CurrentStart = OriginalStart;
				this.CurrentEnd = this.OriginalEnd;
				this.Swapped = false;
			}

			public GradientState(GradientBrush brush)
				: this(brush, brush.StartPoint, brush.EndPoint)
			{
			}

			/// <summary>
			/// Scales each position by Span/Extent, shifts it by Offset/Extent and pads the ends.
			/// Example: positions {0,0.5,1}, Span 50, Extent 100, Offset 25 give shift 0.25 and
			/// output {0,0.25,0.5,0.75,1}. The outer colours repeat the end colours, so the area
			/// outside the span stays flat.
			/// </summary>
			public ColorBlend ComputeBlend(ColorBlend source, float alpha, bool[] keepAlpha)
			{
				float shift;
				int extra;
				int first;
				int count;
				float[] positions;
				float position;
				Color[] colors;
				Color color;
				Color[] result;
				ColorBlend blend;

				// The swap is undone at the end of the method, so the caller's
				// CurrentStart/CurrentEnd are the same afterwards.
				if (this.Swapped)
				{
					VectorUtils.Swap(ref this.CurrentStart, ref this.CurrentEnd);
				}
				shift = this.Offset / this.Extent;
				extra = 2;
				first = 1;
				// With no offset there is no leading pad: the first source position lands at index
				// 0 and only a trailing 1 is added.
				if (this.Offset == 0f)
				{
					extra = 1;
					first = 0;
				}
				count = source.Positions.Length;
				positions = new float[count + extra];
				positions[0] = 0f;
				for (int n = 0; n < count; n++)
				{
					position = source.Positions[n] * this.Span;
					// Only the inner stops are mirrored, taken from the far end so they match the
					// reversed colours; the first and last positions stay where they are, so the
					// output array remains in ascending order.
					if (this.Swapped && n != 0 && n != count - 1)
					{
						position = this.Span - source.Positions[count - n - 1] * this.Span;
					}
					positions[n + first] = position / this.Extent + shift;
				}
				positions[positions.Length - 1] = 1f;
				colors = source.Colors;
				// Works on a copy so the source colours stay unscaled; a true entry in keepAlpha
				// keeps that stop's alpha, and a null keepAlpha scales every stop.
				if (alpha != 1f)
				{
					colors = new Color[count];
					Array.Copy(source.Colors, colors, count);
					for (int n = 0; n < count; n++)
					{
						color = colors[n];
						if (keepAlpha == null || !keepAlpha[n])
						{
							colors[n] = Color.FromArgb((int)(color.A * alpha), (int)color.R, (int)color.G, (int)color.B);
						}
					}
				}
				result = new Color[count + extra];
				if (!this.Swapped)
				{
					result[0] = colors[0];
					result[result.Length - 1] = colors[count - 1];
					Array.Copy(colors, 0, result, first, count);
				}
				else
				{
					// Reversing the colours together with the mirrored inner positions keeps the
					// array ascending while the gradient runs backwards.
					result[0] = colors[count - 1];
					result[result.Length - 1] = colors[0];
					for (int n = 0; n < count; n++)
					{
						result[n + first] = colors[count - n - 1];
					}
				}
				blend = new ColorBlend();
				blend.Colors = result;
				blend.Positions = positions;
				if (this.Swapped)
				{
					VectorUtils.Swap(ref this.CurrentStart, ref this.CurrentEnd);
				}
				return blend;
			}
		}

		/// <summary>
		/// Alpha that AlphaBlend was built with; starting at 1 means the first alpha other than 1
		/// triggers a build.
		/// </summary>
		protected float CurrentAlpha;
		protected ColorBlend AlphaBlend;
		/// <summary>
		/// Built once from the stops and cached; null until the first CreateObject.
		/// </summary>
		protected ColorBlend BaseBlend;
		public PointF StartPoint;
		public PointF EndPoint;
		public Color StartColor;
		public Color EndColor;
		protected bool Reverse;
		protected Transform RelativeTransform;
		private List<ColorStop> stops;
		private Brush cachedBrush;
		private Pen cachedPen;

		public GradientBrush()
		{
			CurrentAlpha = 1f;
		}

		public abstract Brush CreateBrush(IGraphicsEx graphics, ColorBlend blend, GradientState state, Matrix matrix, float alpha);

		/// <summary>
		/// The default returns null, and with a null state CreateObject passes BaseBlend on
		/// unscaled.
		/// </summary>
		protected virtual GradientState CreateState(IGraphicsEx graphics, Shape shape, ref RectangleF bounds)
		{
			return null;
		}

		/// <summary>
		/// Also called from CreateObject when a stop reports IsComplete, so the caches are dropped
		/// before the blend is rebuilt.
		/// </summary>
		public override void Dispose()
		{
			if ((cachedBrush != null))
			{
				this.cachedBrush.Dispose();
				this.cachedBrush = null;
			}
			if ((cachedPen != null))
			{
				this.cachedPen.Dispose();
				this.cachedPen = null;
			}
		}

		/// <summary>
		/// Each result keeps its own alpha and takes the given RGB.
		/// </summary>
		private Color[] ReplaceRgb(Color[] colors, byte red, byte green, byte blue)
		{
			Color[] array = new Color[colors.Length];
			for (int i = 0; i < colors.Length; i++)
			{
				array[i] = Color.FromArgb((int)colors[i].A, (int)red, (int)green, (int)blue);
			}
			return array;
		}

		/// <summary>
		/// Returns the same instance when alpha is 1; otherwise the copy shares the Positions
		/// array. Alpha is truncated, e.g. 0.5 × 255 = 127.5 becomes 127.
		/// </summary>
		private ColorBlend ApplyAlpha(ColorBlend blend, float alpha)
		{
			Color[] colors;
			ColorBlend colorBlend;
			Color[] array;
			int i;
			Color color;

			if (alpha == 1f)
			{
				return blend;
			}
			colors = blend.Colors;
			colorBlend = new ColorBlend(colors.Length);
			colorBlend.Positions = blend.Positions;
			array = new Color[colors.Length];
			for (i = 0; i < array.Length; i++)
			{
				color = colors[i];
				array[i] = Color.FromArgb((int)(byte)(alpha * color.A), (int)color.R, (int)color.G, (int)color.B);
			}
			colorBlend.Colors = array;
			return colorBlend;
		}

		/// <summary>
		/// When reverse is set, positions are mirrored as 1 − p in reverse order, e.g. {0,0.3,1}
		/// becomes {0,0.7,1}, and the ends are pinned to 0 and 1. The end colours are returned for
		/// StartColor/EndColor.
		/// </summary>
		private ColorBlend BuildBlend(List<ColorStop> stopList, bool reverse, out Color firstColor, out Color lastColor)
		{
			Color[] reversedColors;
			float[] reversedPositions;
			int i;
			int count;
			ColorBlend colorBlend;
			ColorStop[] stops;
			Color[] colors;
			float[] positions;
			stops = stopList.ToArray();
			ColorStop.SplitStops(stops, out colors, out positions);
			count = colors.Length;
			if (reverse)
			{
				reversedColors = new Color[count];
				reversedPositions = new float[count];
				for (i = 0; i < count; i++)
				{
					reversedPositions[i] = 1f - positions[count - i - 1];
					reversedColors[i] = colors[count - i - 1];
				}
				colors = reversedColors;
				positions = reversedPositions;
				positions[0] = 0f;
				positions[count - 1] = 1f;
			}
			firstColor = colors[0];
			lastColor = colors[count - 1];
			colorBlend = new ColorBlend(colors.Length);
			colorBlend.Positions = positions;
			colorBlend.Colors = colors;
			return colorBlend;
		}

		public override object CreateObject(IGraphicsEx graphics, Shape shape, float alpha, ref RectangleF bounds, float penWidth, StrokeAttributes stroke, ref bool cached, ref bool disposable)
		{
			bool ascending;
			GradientState state;
			ColorBlend colorBlend;
			Brush brush;
			Pen result;

			// Direction is judged from the first two stops only when there are more than two, so a
			// pair of stops always counts as ascending. Missing end stops copy the nearest colour;
			// in the descending case the 1 stop goes in at index 1, after the first stop.
			if (BaseBlend == null && this.stops != null)
			{
				ascending = true;
				if (this.stops.Count > 2)
				{
					ascending = this.stops[0].Offset < this.stops[1].Offset;
				}
				if (ascending)
				{
					if (this.stops[0].Offset != 0f)
					{
						this.stops.Insert(0, new ColorStop(0f, this.stops[0].Color));
					}
					if (this.stops[this.stops.Count - 1].Offset != 1f)
					{
						this.stops.Add(new ColorStop(1f, this.stops[this.stops.Count - 1].Color));
					}
				}
				else
				{
					if (this.stops[0].Offset != 1f)
					{
						this.stops.Insert(1, new ColorStop(1f, this.stops[0].Color));
					}
					if (this.stops[this.stops.Count - 1].Offset != 0f)
					{
						this.stops.Add(new ColorStop(0f, this.stops[this.stops.Count - 1].Color));
					}
				}
				BaseBlend = this.BuildBlend(this.stops, this.Reverse, out this.StartColor, out this.EndColor);
			}
			disposable = true;
			// A single complete stop is enough to rebuild the base blend and clear the alpha
			// blend.
			foreach (ColorStop stop in this.stops)
			{
				if (stop.IsComplete)
				{
					this.Dispose();
					BaseBlend = this.BuildBlend(this.stops, this.Reverse, out this.StartColor, out this.EndColor);
					AlphaBlend = null;
					break;
				}
			}
			state = this.CreateState(graphics, shape, ref bounds);
			colorBlend = BaseBlend;
			// AlphaBlend is rebuilt only when alpha differs from the one it was built with.
			if (state != null && alpha != 1f)
			{
				if (CurrentAlpha != alpha)
				{
					CurrentAlpha = alpha;
					AlphaBlend = this.ApplyAlpha(BaseBlend, alpha);
				}
				if (AlphaBlend != null)
				{
					colorBlend = AlphaBlend;
				}
			}
			brush = this.CreateBrush(graphics, colorBlend, state, bounds, alpha);
			// A pen width of −1 asks for a fill brush, so no Pen is made.
			if (penWidth == -1f)
			{
				return brush;
			}
			if (this.cachedPen != null)
			{
				return this.cachedPen;
			}
			// The new Pen takes its colours from the brush, and the stroke attributes are applied
			// after it is created.
			result = new Pen(brush, penWidth);
			if (stroke != null)
			{
				VectorUtils.ApplyStrokeAttributes(result, stroke);
			}
			return result;
		}

		/// <summary>
		/// Turns the bounds and RelativeTransform into a matrix, then passes it to the subclass
		/// overload.
		/// </summary>
		public Brush CreateBrush(IGraphicsEx graphics, ColorBlend blend, GradientState state, RectangleF bounds, float alpha)
		{
			RectangleF rect = bounds;
			Matrix matrix = Transform.GetMatrix(this.RelativeTransform, rect, PointF.Empty);
			return this.CreateBrush(graphics, blend, state, matrix, alpha);
		}

		/// <summary>
		/// Accepts either the short or the long name; false tells the caller the property was not
		/// handled here.
		/// </summary>
		public override bool SetProperty(string name, object value)
		{
			string text = name;
			if (text != null)
			{
				if (text == "RT" || text == "RelativeTransform")
				{
					this.RelativeTransform = (Transform)value;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The list is created on the first child, and each child is cast to ColorStop.
		/// </summary>
		public override bool AddChild(object child)
		{
			if ((this.stops == null))
			{
				stops = new List<ColorStop>();
			}
			stops.Add((ColorStop)child);
			return true;
		}

		bool IXamlObject.AddChild(object child)
		{
			return AddChild(child);
		}
	}
}
