/*
 * Lays out child shapes in a grid of row and column definitions, then paints them or builds a path
 * from them. SetValue gathers the definitions in the order they are set. HandleChildValue stores
 * each child's row, column and spans from prefixed values. Before each paint or path build,
 * MeasureDefinitions gives every definition a size (OffsetX) and a start (OffsetY), rows first and
 * then columns. CalcTotalSize then turns a child's placement into its cell rectangle.
 */
namespace SysaVo.WebForms.Internal.Vector
{
	internal class GridPanel : ShapeContainer
	{
		/// <summary>
		/// Both lists stay null until the first definition of their kind arrives, and their order
		/// gives the indices that children refer to.
		/// </summary>
		private System.Collections.Generic.List<VectorElement> m_rowDefinitions;
		private System.Collections.Generic.List<VectorElement> m_columnDefinitions;

		// Define a class to encapsulate parent data for a child shape.
		class CellPlacement
		{
			/// <summary>
			/// Zero-based indices into the definition lists; a shape with no placement is treated
			/// as row 0, column 0.
			/// </summary>
			public int Row, Column;
			public int RowSpan, ColumnSpan;

			public CellPlacement()
			{
				// Spans default to 1, so a cell covers one definition unless told otherwise.
				RowSpan = ColumnSpan = 1;
			}
		}

		public override bool SetValue(string name, object o)
		{
			switch (name)
			{
				case "CD":
				case "ColumnDefinitions":
				{
					WidthElement column = o as WidthElement;
					// Values of another type are dropped, but the method still returns true for
					// the name.
					if (column == null) break;
					if (m_columnDefinitions == null)
						m_columnDefinitions = new System.Collections.Generic.List<VectorElement>();
					m_columnDefinitions.Add(column);
					break;
				}

				case "RD":
				case "RowDefinitions":
				{
					HeightElement row = o as HeightElement;
					if (row == null) break;
					if (m_rowDefinitions == null) 
						m_rowDefinitions = new System.Collections.Generic.List<VectorElement>();
					m_rowDefinitions.Add(row);
					break;
				}

				default: return base.SetValue(name, o);
			}

			return true;
		}

		public override bool HandleChildValue(object o, string name, object value)
		{
			// Only names with a g. or Grid. prefix are grid values; stripping the prefix lets
			// short and long spellings share one switch.
			if (name.StartsWith("g."))
				name = name.Substring(2);

			else if (name.StartsWith("Grid.")) 
				name = name.Substring(5);

			else 
				return base.HandleChildValue(o, name, value);

			Shape shape = o as Shape;
			if (shape == null)
				return false;

			// Placement is created on first use and kept on the shape, so later values for the
			// same child update the same object.
			CellPlacement data = shape.m_parentData as CellPlacement;
			if (data == null)
			{
				data = new CellPlacement();
				shape.m_parentData = data;
			}

			// A name not matched here leaves the placement unchanged, yet true is still returned.
			switch (name)
			{
				case "R": 
				case "Row": data.Row = System.Convert.ToInt32(value); break;
				case "C": 
				case "Column": data.Column = System.Convert.ToInt32(value); break;
				case "RowSpan": data.RowSpan = System.Convert.ToInt32(value); break;
				case "ColumnSpan": data.ColumnSpan = System.Convert.ToInt32(value); break;
			}

			return true;
		}

		/// <summary>
		/// Stores each definition's size in OffsetX and its start in OffsetY, along the height for
		/// rows or the width for columns.
		/// </summary>
		void MeasureDefinitions(IGraphicsEx graph, System.Collections.Generic.List<VectorElement> definitions, System.Drawing.SizeF size, bool isRow)
		{
			if (definitions == null || definitions.Count == 0) return;

			float totalStar = 0, totalUsed = 0;
			int index = 0;
			bool calcParentData = false;

			foreach (VectorElement definition in definitions)
			{
				float value = definition.Size.Value;

				switch (definition.Size.UnitType)
				{
					case UnitType.Pixel:
					{
						totalUsed += value;
						definition.OffsetX = value;
						break;
					}

					case UnitType.Auto:
					{
						float newSize = 0;
						// Only children whose starting row or column equals this index count, each
						// measured against the whole panel size; spans are ignored here.
						foreach (Shape shape in children)
						{
							CellPlacement data = shape.m_parentData as CellPlacement;
							if (data == null) 
								data = new CellPlacement();
							
							int defindex = isRow ? data.Row : data.Column;
							if (defindex != index) continue;

							System.Drawing.SizeF newsize = shape.Measure(graph, size);
							newSize = System.Math.Max(newSize, isRow ? newsize.Height : newsize.Width);
							// With no child in this row or column the loop never runs, so the size
							// stays 0 and MinSize is not applied.
							newSize = System.Math.Max(definition.MinSize, newSize);
						}

						totalUsed += newSize;
						definition.OffsetX = newSize;

						calcParentData = true;

						break;
					}

					case UnitType.Star:
					{
						// Star sizes need the total of the fixed and auto sizes, so they are
						// resolved in the second pass.
						totalStar += value;
						break;
					}
					
					default: break;
				}

				++index;
			}

			// The OffsetY start offsets are recalculated for every list, including one with only
			// Pixel definitions.

			float calcSize = (isRow ? size.Height : size.Width) - totalUsed;
			float sum = 0;

			// Example: width 300 with Pixel 100, Star 1, Star 2 leaves 200, giving sizes 100,
			// 66.67, 133.33 and starts 0, 100, 166.67.
			foreach (VectorElement definition in definitions)
			{
				if (definition.Size.UnitType == UnitType.Star)
					definition.OffsetX = calcSize * (definition.Size.Value / totalStar);

				definition.OffsetY = sum;
				sum += definition.OffsetX;
			}
		}

		float CalcTotalSize(System.Collections.Generic.List<VectorElement> definitions, int index, int count, ref float used)
		{
			// used enters as the panel origin and leaves as the cell start; with the example
			// above, origin 10, column 1 and span 2 give 110 and a width of 200.
			used += definitions[index].OffsetY;
			
			float sum = 0;
			for (int i = 0; i < count; i++)
			{
				VectorElement def = definitions[index + i];
				sum += def.OffsetX;
			}

			return sum;
		}

		public override void PaintChildren(IGraphicsEx graph, System.Drawing.RectangleF rect, float style, bool ignoreReferences, ShapePaintInfo paintinfo)
		{
			// The layout then starts at the origin instead of the given position.
			if (ignoreReferences)
			{
				rect.Y = rect.X = 0;
			}

			System.Drawing.SizeF size = rect.Size;

			// Definitions are remeasured on every call, so sizes follow the current rect.
			MeasureDefinitions(graph, m_rowDefinitions, size, true);
			MeasureDefinitions(graph, m_columnDefinitions, size, false);

			// resultrect keeps the panel origin, because rect is overwritten with each child's
			// cell.
			System.Drawing.RectangleF resultrect = rect;

			CellPlacement data = new CellPlacement();

			foreach (Shape shape in children)
			{
				CellPlacement parentdata = shape.m_parentData as CellPlacement;
				if (parentdata == null) parentdata = data;

				// With one definition or none, this axis is not split and the child gets rect as
				// it stands.
				if (m_columnDefinitions != null && m_columnDefinitions.Count > 1)
				{
					float used = resultrect.X;
					rect.Width = CalcTotalSize(m_columnDefinitions, parentdata.Column, parentdata.ColumnSpan, ref used);
					rect.X = used;
				}

				if (m_rowDefinitions != null && m_rowDefinitions.Count > 1)
				{
					float used = resultrect.Y;
					rect.Height = CalcTotalSize(m_rowDefinitions, parentdata.Row, parentdata.RowSpan, ref used);
					rect.Y = used;
				}

				// r2 keeps the bounds before the location offset and margins; Draw gets both.
				System.Drawing.RectangleF r = shape.Bounds(ref rect);
				System.Drawing.RectangleF r2 = r;
				System.Drawing.PointF pt = shape.m_location.ResolvePoint(rect.Size);
				r.Offset(pt);
				r = VectorUtils.ApplyMargin(r, shape.m_margins);

				shape.Draw(graph, ref r2, ref r, style, paintinfo);
			}
		}

		public override System.Drawing.Drawing2D.GraphicsPath CreateTransformedPath(IGraphicsEx graph, System.Drawing.RectangleF rect, bool ignoreReferences)
		{
			if (ignoreReferences)
			{
				rect.Y = rect.X = 0;
			}

			System.Drawing.SizeF size = rect.Size;

			MeasureDefinitions(graph, m_rowDefinitions, size, true);
			MeasureDefinitions(graph, m_columnDefinitions, size, false);

			System.Drawing.RectangleF resultrect = rect;

			System.Drawing.Drawing2D.GraphicsPath result = null;

			CellPlacement data = new CellPlacement();

			foreach (Shape shape in children)
			{
				// Each matching child overwrites result, so the last RoundedRectangleShape's path
				// is returned, or null if there is none.
				if (!(shape is RoundedRectangleShape)) continue;

				CellPlacement parentdata = shape.m_parentData as CellPlacement;
				if (parentdata == null) parentdata = data;

				if (m_columnDefinitions != null && m_columnDefinitions.Count > 1)
				{
					float used = resultrect.X;
					rect.Width = CalcTotalSize(m_columnDefinitions, parentdata.Column, parentdata.ColumnSpan, ref used);
					rect.X = used;
				}

				if (m_rowDefinitions != null && m_rowDefinitions.Count > 1)
				{
					float used = resultrect.Y;
					rect.Height = CalcTotalSize(m_rowDefinitions, parentdata.Row, parentdata.RowSpan, ref used);
					rect.Y = used;
				}

				System.Drawing.RectangleF r = shape.Bounds(ref rect);
				System.Drawing.RectangleF r2 = r;
				System.Drawing.PointF pt = shape.m_location.ResolvePoint(rect.Size);
				r.Offset(pt);
				r = VectorUtils.ApplyMargin(r, shape.m_margins);

				result = shape.GetPath(graph, ref r2, ref r);
			}

			return result;
		}
	}
}
