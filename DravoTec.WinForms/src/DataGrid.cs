/*
 * Lays out and paints the host chart's data as a table, with series as rows and points as columns
 * (swapped on vertical charts), plus an optional header row, a label column, scrollbars and an
 * in-place cell editor. LayoutGridWithBounds pulls scale info and data from the ambient host, then
 * measures cells, counts rows and columns, and sizes the visible window and scrollbars.
 * PaintClient then draws through PaintBody. Mouse handlers drive scrollbar dragging, highlighting
 * and double-click editing. A TextBox editor made by BeginEdit moves with the arrow and Tab keys
 * and commits through SetCellValue when it loses focus. Nearly all state lives in the two
 * ScrollState structs and the cell sizes. Layout has to run before painting or hit testing,
 * because cellWidth, cellHeight and the bounds come from it, and needsRefresh marks when it must
 * run again.
 */
namespace DravoTec.WinForms
{
	using DravoTec.WinForms.Internal;
	using DravoTec.WinForms.Internal.Highlight;
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Security;
	using System.Windows.Forms;

	/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/*' />
	/// <exclude />
	[ToolboxItem(false)]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed partial class DataGrid : DockableBar, IRequiresAmbient, IPersistable, IUIObject, IScrollBarContainer, IDockableBarMouse, IHitTest, IHighlightSource, HighlightOwner
	{
		/// <summary>
		/// Logical padding above and below the text. MeasureCells converts it with
		/// LogicalToPhysical and adds it twice to the cell height.
		/// </summary>
		private const int TextPadding = 2;
		/// <summary>
		/// Logical grid border. It is counted twice in the cell width and four times in the header
		/// and label widths.
		/// </summary>
		private const int BorderWidth = 1;
		/// <summary>
		/// Default share of the total bar area that BestSize may claim. With 25, an 800x600 area is
		/// limited to 200x150.
		/// </summary>
		private const int DefaultMaxSizePercentage = 25;

		/// <summary>
		/// Host that supplies scale info, data, colors and focus. It is null until set, and most
		/// methods dereference it without checking.
		/// </summary>
		private IAmbient ambient;
		/// <summary>
		/// Either the raw or the processed data of the host's scale info, as chosen by UseRawData
		/// on every layout.
		/// </summary>
		private IDataEx dataSource;
		/// <summary>
		/// Set whenever a layout input changes. PaintClient and GetCompactDisplaySizeAndLayout
		/// rerun the layout while it is set, and LayoutGridWithBounds clears it.
		/// </summary>
		private bool needsRefresh;
		/// <summary>
		/// Per-axis state for the columns. ScrollState is a mutable struct, so it is always changed
		/// through the field itself or passed by ref.
		/// </summary>
		private ScrollState columnScroll;
		/// <summary>
		/// Per-axis state for the rows. selectedIndex here doubles as the "editor open" flag that
		/// the mouse handlers test.
		/// </summary>
		private ScrollState rowScroll;
		/// <summary>
		/// True when the column legend items reported a non-empty useful extent. The header
		/// painters then show item names instead of texts.
		/// </summary>
		private bool labelsMeasured;
		/// <summary>
		/// True when dataSource is the raw data. Double-click editing is refused otherwise.
		/// </summary>
		private bool usesOriginalData;
		/// <summary>
		/// True when columns follow the chart's own point spacing and scroll position instead of
		/// measured widths.
		/// </summary>
		private bool useChartSize;
		/// <summary>
		/// Leftover pixels when the width does not divide evenly among the visible columns.
		/// GetCellBounds spreads them across the columns.
		/// </summary>
		private int scrollRemainder;
		/// <summary>
		/// True for vertical charts, where points become rows and series become columns after
		/// SwapScrollState.
		/// </summary>
		private bool isVerticalChart;
		/// <summary>
		/// True when each series takes two rows: an even row of X values and an odd row of Y
		/// values.
		/// </summary>
		private bool hasAxisLabels;
		/// <summary>
		/// True when all series share one set of X values. Those values then appear as column
		/// headers via AxisLabels instead of as extra rows.
		/// </summary>
		private bool sharedXValues;
		/// <summary>
		/// Width of one data column. It is measured first, then possibly replaced by the chart's
		/// point spacing or widened to fill the width.
		/// </summary>
		private int cellWidth;
		private int cellHeight;
		/// <summary>
		/// Cell width before chart-size and spread widening. Compute uses it for the natural bar
		/// size.
		/// </summary>
		private int lastCellWidth;
		/// <summary>
		/// Area of the data cells only, below the header row and right of the label column.
		/// </summary>
		private Rectangle contentBounds;
		/// <summary>
		/// Whole grid area, including the header row and the label column.
		/// </summary>
		private Rectangle frameBounds;
		/// <summary>
		/// Font state that falls back to the ambient font when no font has been set.
		/// </summary>
		private AmbientFont fontState;
		/// <summary>
		/// Each color state below falls back to its ambient ElementColor until a value is set.
		/// </summary>
		private AmbientColor backColorDataState;
		private AmbientColor textColorDataState;
		private AmbientColor backColorAlternateState;
		private AmbientColor textColorAlternateState;
		private AmbientColor backColorHeaderState;
		private AmbientColor textColorHeaderState;
		private AmbientColor verticalGridState;
		private AmbientColor horizontalGridState;
		private bool useRawDataValue;
		/// <summary>
		/// Per-cell styling. It is created lazily by Cells, and PaintCell does nothing while it is
		/// null.
		/// </summary>
		private CellAttributesCollection cellAttributes;
		/// <summary>
		/// Series and point found by the last IHitTest.HitTest call, exposed as ContextData.
		/// </summary>
		private SeriesPointIndex seriesPointIndex;
		/// <summary>
		/// Text loaded into the editor. SetCellValue compares against it to skip unchanged commits,
		/// and the Tab key-up restores it.
		/// </summary>
		private string editorText;
		/// <summary>
		/// Scrollbar being dragged. While set, highlighting and hover handling are suppressed.
		/// </summary>
		private EmbeddedScrollBar activeScrollBar;
		/// <summary>
		/// The three editor handlers are kept so OnEditorLostFocus can detach the same delegate
		/// instances.
		/// </summary>
		private EventHandler lostFocusHandler;
		private KeyEventHandler keyDownHandler;
		private KeyEventHandler keyUpHandler;

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Method[@name="DataGrid"]/*' />
		public DataGrid()
			: this(null)
		{
		}

		/// <summary>
		/// Sets the defaults that Serialize also uses as its absent values, and docks the bar at
		/// the bottom. Highlight attributes are wired only when a host is given here; otherwise
		/// IRequiresAmbient.SetAmbient does it later.
		/// </summary>
		internal DataGrid(IAmbient source)
			: base(ElementColor.TextLegend)
		{
			ambient = source;
			showMarkers = true;
			showHeader = true;
			interlacedStyle = Interlaced.None;
			// A visible count of -1 marks that no layout has run yet. ComputeScrollLayout later
			// forces at least 1.
			rowScroll.visibleCount = columnScroll.visibleCount = -1;
			xValuesAsHeadersValue = true;
			// -1 means no cell is selected or being edited.
			rowScroll.selectedIndex = columnScroll.selectedIndex = -1;
			maxSizePercentageValue = DefaultMaxSizePercentage;
			backColorDataState = new AmbientColor(ElementColor.BackColorData);
			textColorDataState = new AmbientColor(ElementColor.TextColorData);
			backColorAlternateState = new AmbientColor(ElementColor.BackColorDataAlternate);
			textColorAlternateState = new AmbientColor(ElementColor.TextColorDataAlternate);
			backColorHeaderState = new AmbientColor(ElementColor.BackColorHeader);
			textColorHeaderState = new AmbientColor(ElementColor.TextColorHeader);
			verticalGridState = new AmbientColor(ElementColor.GridLinesData);
			horizontalGridState = new AmbientColor(ElementColor.GridLinesData);
			fontState = new AmbientFont();
			readOnlyValue = true;
			contentLayoutValue = ContentLayout.Spread;
			needsRefresh = true;
			AutoSize = true;
			Dock = DockArea.Bottom;
			// The bar base paints its own background for this bar.
			Flags |= BarFlags.PaintBackground;
			Border = DockBorder.Thin;
			ExternalGap = 5;
			ZOrder = 20;

			// ApplyHighlightSettings needs a host, so without one the highlight attributes stay
			// null until SetAmbient.
			if (ambient != null)
			{
				ApplyHighlightSettings();
			}
		}

		/// <summary>
		/// Runs on BarEvent.Init and only syncs the Compact flag to the content layout.
		/// </summary>
		private void ApplyLayoutUpdate()
		{
			UpdateCompactMode();
		}

		/// <summary>
		/// Reuses attributes that already exist, such as ones restored by Serialize, and points
		/// them at this grid; otherwise it creates new ones. Either way it then gives them the host
		/// and the control.
		/// </summary>
		private void ApplyHighlightSettings()
		{
			HighlightOwner owner = this;
			if (highlightAttributes != null)
			{
				((HighlightLegendAttributes)highlightAttributes).Target = owner;
			}
			else
			{
				highlightAttributes = new HighlightDataGridAttributes(owner);
			}

			AmbientUtils.SetAmbient(highlightAttributes, ambient);
			highlightAttributes.Control = Control;
		}

		/// <summary>
		/// Every layout other than Spread makes the bar compact.
		/// </summary>
		private void UpdateCompactMode()
		{
			this.Compact = !(contentLayoutValue == ContentLayout.Spread);
		}

		/// <summary>
		/// Disposes the base bar first, then the owned font state, and drops the data reference.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			fontState.Dispose();
			dataSource = null;
		}

		/// <summary>
		/// A new host invalidates the cell styles, the highlight wiring and the measured layout, so
		/// all three are refreshed.
		/// </summary>
		void IRequiresAmbient.SetAmbient(IAmbient source)
		{
			ambient = source;
			AmbientUtils.SetAmbient(cellAttributes, source);
			ApplyHighlightSettings();
			needsRefresh = true;
		}

		/// <summary>
		/// Each call reads or writes depending on bStoring, and the third argument is the value
		/// used when the key is absent. The key names form the stored format.
		/// </summary>
		void IPersistable.Serialize(bool bStoring, IPersistBase iPersistBase)
		{
			Serialize(bStoring, (IPersistBase)iPersistBase);
			fontState.Serialize("Font", iPersistBase);
			contentLayoutValue = (ContentLayout)iPersistBase.Serialize("ContentLayout", (System.Enum)contentLayoutValue, (System.Enum)ContentLayout.Spread);
			interlacedStyle = (Interlaced)iPersistBase.Serialize("Interlaced", (System.Enum)interlacedStyle, (System.Enum)Interlaced.None);
			backColorDataState.Serialize("BackColorData", iPersistBase);
			textColorDataState.Serialize("TextColorData", iPersistBase);
			backColorAlternateState.Serialize("BackColorDataAlternate", iPersistBase);
			textColorAlternateState.Serialize("TextColorDataAlternate", iPersistBase);
			verticalGridState.Serialize("VerticalGridColor", iPersistBase);
			horizontalGridState.Serialize("HorizontalGridColor", iPersistBase);
			backColorHeaderState.Serialize("BackColorHeader", iPersistBase);
			textColorHeaderState.Serialize("TextColorHeader", iPersistBase);
			iPersistBase.Serialize("ShowMarkers", ref showMarkers, true);
			iPersistBase.Serialize("ShowHeader", ref showHeader, true);
			iPersistBase.Serialize("ShowHiddenSeries", ref showHiddenSeriesValue, false);
			iPersistBase.Serialize("MaxSizePercentage", ref maxSizePercentageValue, (short)DefaultMaxSizePercentage);
			iPersistBase.Serialize("ReadOnly", ref readOnlyValue, true);
			iPersistBase.Serialize("UseRawData", ref useRawDataValue, false);
			iPersistBase.Serialize("XValuesAsHeaders", ref xValuesAsHeadersValue, true);
			// Cell attributes are created when loading. Highlight attributes are replaced by
			// whatever was stored.
			cellAttributes = (CellAttributesCollection)iPersistBase.Serialize("Cells", cellAttributes, "CellAttributesCollection", ObjFlags.New);
			highlightAttributes = (HighlightDataGridAttributes)iPersistBase.Serialize("Highlight", highlightAttributes, "HighlightDataGridAttributes", ObjFlags.None);
			// First visible column and row are restored. ComputeScrollLayout clamps them on the
			// next layout.
			iPersistBase.Serialize("FirstColumn", ref columnScroll.firstIndex, 0);
			iPersistBase.Serialize("FirstRow", ref rowScroll.firstIndex, 0);
			// HideXValues exists only in file version 8 and later, so older files keep the current
			// value.
			if (iPersistBase.FileVersion >= 8)
			{
				iPersistBase.Serialize("HideXValues", ref hideXValuesValue, false);
			}

			// Loaded settings may change orientation and layout mode, so both are recomputed here.
			isVerticalChart = this.IsVertical;

			UpdateCompactMode();
		}

		/// <summary>
		/// Does nothing while no host is set.
		/// </summary>
		private void RepaintAmbient(RepaintFlags flags)
		{
			if (ambient != null)
			{
				ambient.Repaint(flags);
			}
		}

		#region Mouse admin
		/// <summary>
		/// Called by an embedded scrollbar while it moves. Only firstIndex changes, so a repaint
		/// suffices without a relayout.
		/// </summary>
		void IScrollBarContainer.UpdateScrollPosition(EmbeddedScrollBar bar)
		{
			if (bar.Horizontal)
			{
				columnScroll.firstIndex = bar.Position;
			}
			else
			{
				rowScroll.firstIndex = bar.Position;
			}

			Repaint();
		}

		/// <summary>
		/// Decides whether the pointer is over something highlightable and, if so, builds a
		/// resolver for the series and point of that cell. Data cells obey the DataCells style.
		/// None blocks the highlight, Series widens it to the whole series (point -1), and Auto
		/// also widens it unless the gallery is one-series. A data cell in Immediate mode returns
		/// false. Header cells already carry -1 for one index, so they fall through and highlight a
		/// whole series or point.
		/// </summary>
		bool IHighlightSource.IsHighlight(Chart chart, Point pt, HighlightEventArgs args)
		{
			// No highlighting while a scrollbar is being dragged.
			if (activeScrollBar != null)
				return false;

			int nSeriesIndex, nPointIndex;
			if (!this.HitTestCell(pt.X, pt.Y, out nSeriesIndex, out nPointIndex))
				return false;

			int nSeries, nPoint;

			GalleryProp typeProp;
			bool bConnected;

			GetVisibleRange(nSeriesIndex, nPointIndex, out nSeries, out nPoint);

			if (nSeries != -1 && nPoint != -1)
			{
				if ((args.Mode & HighlightModes.Immediate) != 0)
					return false;

				DataGridHighlightStyle nHighlight = this.highlightAttributes.DataCells;
				switch (nHighlight)
				{
					case DataGridHighlightStyle.None:
						return false;
					case DataGridHighlightStyle.Auto:
						if ((this.ambient.ScaleInfo.m_dwTypeProp & GalleryProp.OneSeries) == 0)
							nPoint = -1;
						break;
					case DataGridHighlightStyle.Marker:
						break;
					case DataGridHighlightStyle.Series:
						nPoint = -1;
						break;
				}
			}

			// Immediate mode is added only when the grid's own highlight settings ask for it.
			if (this.highlightAttributes.Immediate)
				args.Mode |= HighlightModes.Immediate;

			// A point header has no series, so the global gallery properties decide whether the
			// item counts as connected.
			if (nSeries >= 0)
				typeProp = chart.Series[nSeries].TypeProp;
			else
				typeProp = this.ambient.GlobalAttributes.typeProp;

			bConnected = (typeProp & GalleryProp.Connected) != 0;
			args.Resolver = new SeriesPointResolver(chart, nSeries, nPoint, (Pane)null, false, bConnected);
			return true;
		}

		void IHighlightSource.ResetMouse()
		{
			ResetMouseEventArgs();
		}

		/// <summary>
		/// Converts a pixel position into grid indices. Column 0 is the label column and row 0 is
		/// the header row; data indices are absolute, with firstIndex added. Example: frame X 0,
		/// label width 60, cellWidth 50, first column 3. x = 175 gives (175 - 60) / 50 + 1 = 3,
		/// then 3 + 3 = 6. The method divides by cellWidth and cellHeight, so a layout must have
		/// run first.
		/// </summary>
		private bool HitTestCell(int nX, int nY, out int nSeriesIndex, out int nPointIndex)
		{
			nX -= this.frameBounds.X;
			nY -= this.frameBounds.Y;

			if (nX < rowScroll.sizeOffset)
				nPointIndex = 0;
			else
				nPointIndex = (nX - rowScroll.sizeOffset) / cellWidth + 1;

			nSeriesIndex = nY / cellHeight;

			// An empty grid has no cells to hit.
			if (rowScroll.totalCount == 0 || columnScroll.totalCount == 0)
				return false;

			// The header row occupies one more row of pixels above the visible data rows.
			int nRows = showHeader ? rowScroll.visibleCount + 1 : rowScroll.visibleCount;

			// Positions past the visible cells are misses and get -1 indices. The corner cell (0,
			// 0) with the header shown is left for the final check.
			if (nPointIndex > columnScroll.visibleCount || nSeriesIndex >= nRows)
			{
				if (nPointIndex + nSeriesIndex > 0 || !showHeader)
				{
					nSeriesIndex = nPointIndex = -1;
					return false;
				}
			}

			// Without a header every row is data, so row 0 is scrolled too. With a header, row 0
			// stays the header.
			if (!showHeader || nSeriesIndex > 0)
				nSeriesIndex += rowScroll.firstIndex;

			if (nPointIndex > 0)
				nPointIndex += columnScroll.firstIndex;

			// With the header shown, the top-left corner is neither a label nor a header and is
			// rejected.
			if (nSeriesIndex != 0 || nPointIndex != 0 || !showHeader)
				return true;

			return false;
		}

		/// <summary>
		/// Inverse of HitTestCell. It turns absolute grid indices into the pixel rectangle inside
		/// the grid lines, inset one pixel on the left and top. Column 0 maps to the label column;
		/// row 0 stays at the frame top.
		/// </summary>
		private Rectangle GetCellBounds(int nSeries, int nPoint)
		{
			Rectangle rectangle = this.frameBounds;

			if (nPoint == 0)
			{
				rectangle.Width = this.rowScroll.sizeOffset - 1;
			}
			else
			{
				// Data columns are placed relative to the first visible column. With label width
				// 60, cellWidth 50, first 2 and column 4, X is 60 + (4 - 1 - 2) * 50 + 1 = 111.
				rectangle.X += this.rowScroll.sizeOffset + (nPoint - 1 - this.columnScroll.firstIndex) * this.cellWidth + 1;
				rectangle.Width = this.cellWidth - 1;
			}

			if (nSeries != 0)
			{
				rectangle.Y += (nSeries - this.rowScroll.firstIndex) * this.cellHeight + 1;
			}

			rectangle.Height = cellHeight - 1;
			// Each column is shifted by its share of the remainder. A remainder of 6 over 4
			// visible columns, 3 columns after the first, shifts by 6 * 3 / 4 = 4 px.
			// ComputeScrollLayout keeps visibleCount at least 1, so the division is defined.
			rectangle.Offset(this.scrollRemainder * (nPoint - columnScroll.firstIndex) / columnScroll.visibleCount, 0);

			return rectangle;
		}

		/// <summary>
		/// Builds the editor text for the selected cell. The label column gives a row label, the
		/// header row gives a column label, and any other cell gives its value formatted on its
		/// axis after dividing by ScaleUnit. A hidden value and a null label both become an empty
		/// string.
		/// </summary>
		private string GetCellText(out Axis axis)
		{
			axis = null;
			string text;
			if (columnScroll.selectedIndex == 0)
			{
				// When series take two rows, labels are indexed per series. Example with a header:
				// selected row 5 gives data row 4, and 4 / 2 = 2 picks the label of series 2.
				int nStep = (hasAxisLabels && !isVerticalChart) ? 2 : 1;
				ILabelCollection coll = this.GetLabelCollection(!isVerticalChart);
				text = coll[this.MapSeriesIndex(this.showHeader ? rowScroll.selectedIndex - 1 : rowScroll.selectedIndex, true) / nStep];
			}
			else if (rowScroll.selectedIndex == 0 && this.showHeader)
			{
				int nStep = (hasAxisLabels && isVerticalChart) ? 2 : 1;
				ILabelCollection coll = this.GetLabelCollection(isVerticalChart);
				text = coll[this.MapSeriesIndex(columnScroll.selectedIndex - 1, false) / nStep];
			}
			else
			{
				double val = this.GetCellValue(this.showHeader ? rowScroll.selectedIndex - 1 : rowScroll.selectedIndex, columnScroll.selectedIndex - 1, out axis, true);
				if (DataValues.IsHiddenValue(val))
					text = null;
				else
					text = axis.GetActiveValueFormat().FormatNumberInternal(val / axis.ScaleUnit);
			}

			if (text == null)
				return string.Empty;
			return text;
		}

		/// <summary>
		/// Returns row labels when the flag differs from isVerticalChart, otherwise column labels.
		/// Shared X values on an X axis are wrapped so that reading and writing go to the data X
		/// values.
		/// </summary>
		private ILabelCollection GetLabelCollection(bool bX)
		{
			ILegendItemCollection coll = bX != isVerticalChart ? rowScroll.legendItems : columnScroll.legendItems;
			if (sharedXValues && coll is AxisX)
				return new AxisLabels(coll as Axis, dataSource);
			return coll.Labels;
		}

		/// <summary>
		/// Arrows and Tab move between cells. Return sends focus back to the host, which commits
		/// through OnEditorLostFocus. Escape clears the selection first, so the lost-focus commit
		/// finds no selection and the typed text is dropped.
		/// </summary>
		private void OnEditorKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			TextBox textbox = (TextBox)sender;
			Keys code = e.KeyCode;
			switch (code)
			{
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
				case Keys.Tab:
					e.Handled = HandleEditorNavigation(textbox, e.KeyCode, e.Modifiers);
					break;
				case Keys.Return:
					e.Handled = true;
					ambient.SetFocus();
					break;
				case Keys.Escape:
					e.Handled = true;
					// Unlocks the highlight locked by BeginEdit. Once the selection is cleared,
					// OnEditorLostFocus skips its own unlock.
					if (rowScroll.selectedIndex != -1)
					{
						highlightAttributes.LockHighlight(-1);
					}
					rowScroll.selectedIndex = columnScroll.selectedIndex = -1;
					this.ambient.SetFocus();
					break;
			}
		}

		/// <summary>
		/// After a Tab has moved the editor, the box text is overwritten with editorText and
		/// selected again. Anything the Tab key put into the multiline box is discarded.
		/// </summary>
		private void OnEditorKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Tab)
			{
				TextBox textbox = (TextBox)sender;
				textbox.Text = editorText;
				textbox.SelectAll();
				e.Handled = true;
			}
			else
			{
				e.Handled = false;
			}
		}

		/// <summary>
		/// Moves the edit to a neighbouring cell, committing the current text first, and returns
		/// whether the key was consumed. Rows are counted from 1 for the first data row whether or
		/// not a header is shown. Columns count from 1 for the first data column, with 0 as the
		/// label column. Left and Right act only with Ctrl, so plain arrows keep moving the caret
		/// inside the text.
		/// </summary>
		private bool HandleEditorNavigation(TextBox box, Keys code, Keys modifierKeys)
		{
			int curRow = this.rowScroll.selectedIndex;
			int curColumn = this.columnScroll.selectedIndex;
			if (!showHeader)
				curRow++;

			int startRow = curRow;
			int startColumn = curColumn;
			int deltaColumn = 0;
			int deltaRow = 0;

			// Tab acts as Ctrl+Right, and Shift+Tab as Ctrl+Left.
			if (code == Keys.Tab)
			{
				modifierKeys |= Keys.Control;
				code = (modifierKeys & Keys.Shift) != 0 ? Keys.Left : Keys.Right;
			}

			switch (code)
			{
				case Keys.Left:
					if ((modifierKeys & Keys.Control) == 0)
						return false;
					deltaColumn = -1;
					// Left from the first data column wraps to the last column of the previous
					// row. With 5 columns, the column delta is +4 and the row delta is -1.
					if (curColumn == 1)
					{
						deltaColumn = columnScroll.totalCount - 1;
						deltaRow = -1;
					}
					break;
				case Keys.Up:
					deltaRow = -1;
					break;
				case Keys.Right:
					if ((modifierKeys & Keys.Control) == 0)
						return false;
					// Right does nothing from the label column. From the last data column it wraps
					// to column 1 of the next row.
					if (columnScroll.selectedIndex > 0)
					{
						deltaColumn = 1;
						if (curColumn == columnScroll.totalCount)
						{
							deltaColumn = -(columnScroll.totalCount - 1);
							deltaRow = 1;
						}
					}
					break;
				case Keys.Down:
					// Down from the header row is ignored while a header is shown.
					if (rowScroll.selectedIndex > 0 || !showHeader)
						deltaRow = 1;
					break;
				default:
					return false;
			}

			curRow += deltaRow;
			curColumn += deltaColumn;

			// A move out of the grid is consumed without changing anything. Staying on row 0 or
			// column 0 is allowed when the edit started there.
			if (curRow < 1 && curRow != startRow)
				return true;
			if (curRow > rowScroll.totalCount)
				return true;
			if (curColumn < 1 && curColumn != startColumn)
				return true;
			if (curColumn > columnScroll.totalCount)
				return true;

			this.SetCellValue(box.Text);
			rowScroll.selectedIndex += deltaRow;
			columnScroll.selectedIndex += deltaColumn;

			// A data row is visible when firstIndex < row <= firstIndex + visibleCount. With first
			// 2 and 4 visible, rows 3 to 6 show, and moving to row 7 scrolls first to 3. The new
			// first index is kept within 0 to total - visible.
			if (deltaRow != 0 && (curRow <= rowScroll.firstIndex || curRow > rowScroll.firstIndex + rowScroll.visibleCount))
			{
				rowScroll.firstIndex += deltaRow;
				rowScroll.firstIndex = Math.Max(rowScroll.firstIndex, 0);
				rowScroll.firstIndex = Math.Min(rowScroll.firstIndex, rowScroll.totalCount - rowScroll.visibleCount);
				rowScroll.UpdatePosition();
				Repaint();
			}

			if (deltaColumn != 0 && (curColumn <= columnScroll.firstIndex || curColumn > columnScroll.firstIndex + columnScroll.visibleCount))
			{
				columnScroll.firstIndex += deltaColumn;
				columnScroll.firstIndex = Math.Max(columnScroll.firstIndex, 0);
				columnScroll.firstIndex = Math.Min(columnScroll.firstIndex, columnScroll.totalCount - columnScroll.visibleCount);
				columnScroll.UpdatePosition();
				Repaint();
			}

			Axis axis;
			// The editor now shows the new cell's text, and editorText is refreshed so the next
			// commit can detect changes.
			this.editorText = this.GetCellText(out axis);

			box.Text = this.editorText;
			this.PositionEditor(box);
			box.SelectAll();

			this.UpdateEditorHighlight(true);
			return true;
		}

		/// <summary>
		/// Moves and sizes the box over the selected cell. It leaves the box alone when the
		/// selection is -1 or past the grid.
		/// </summary>
		private void PositionEditor(TextBox box)
		{
			Rectangle rectangle;
			if (rowScroll.selectedIndex < 0
				|| rowScroll.selectedIndex > rowScroll.totalCount
				|| columnScroll.selectedIndex < 0
				|| columnScroll.selectedIndex > columnScroll.totalCount)
				return;

			rectangle = GetCellBounds(rowScroll.selectedIndex, columnScroll.selectedIndex);
			box.Location = rectangle.Location;
			box.Size = rectangle.Size;
		}

		/// <summary>
		/// Ends an edit: commits the text, drops the highlight and its lock, clears the selection,
		/// detaches the handlers, returns focus to the host and removes the box. SetCellValue runs
		/// before the selection is cleared because it needs the selected indices. SecurityException
		/// from detaching or removing is swallowed, and the rest still runs.
		/// </summary>
		private void OnEditorLostFocus(object sender, System.EventArgs e)
		{
			if (dataSource == null)
				return;

			TextBox textbox = (TextBox)sender;
			this.SetCellValue(textbox.Text);
			this.UpdateEditorHighlight(false);
			this.highlightAttributes.HighlightManager.Ignore((IHighlightSource)this);

			if (rowScroll.selectedIndex != -1)
			{
				this.highlightAttributes.LockHighlight(-1);
			}

			rowScroll.selectedIndex = columnScroll.selectedIndex = -1;

			try
			{
				textbox.LostFocus -= this.lostFocusHandler;
				textbox.KeyDown -= this.keyDownHandler;
				textbox.KeyUp -= this.keyUpHandler;
			}
			catch (SecurityException)
			{
			}

			ambient.SetFocus();

			try
			{
				textbox.Hide();
				textbox.Parent.Controls.Remove(textbox);
			}
			catch (SecurityException)
			{
			}
		}

		/// <summary>
		/// Highlights the series and point of the selected cell, or clears the highlight. It does
		/// nothing while the host's highlight manager is disabled.
		/// </summary>
		private void UpdateEditorHighlight(bool bChange)
		{
			if (!this.ambient.HighlightManager.Enabled)
				return;

			if (bChange)
			{
				int nSeries, nPoint;
				this.GetVisibleRange(this.rowScroll.selectedIndex, this.columnScroll.selectedIndex, out nSeries, out nPoint);
				this.highlightAttributes.HighlightSeriesPoint(this.ambient as Chart, nSeries, nPoint);
			}
			else
			{
				this.highlightAttributes.ClearHighlightItem();
			}
		}

		/// <summary>
		/// Opens a borderless TextBox over the selected cell. It needs both selected indices to be
		/// 0 or more. LockHighlight(1) here is paired with LockHighlight(-1) in the Escape and
		/// lost-focus paths. If wiring the events throws SecurityException, the box is disposed and
		/// false is returned.
		/// </summary>
		private bool BeginEdit()
		{
			if (rowScroll.selectedIndex < 0)
				return false;

			if (columnScroll.selectedIndex < 0)
				return false;

			this.highlightAttributes.LockHighlight(1);

			Axis axis;
			TextBox textbox = new TextBox();
			this.editorText = this.GetCellText(out axis);
			textbox.Text = this.editorText;
			textbox.BorderStyle = BorderStyle.None;

			Color backColor;
			Color foreColor;
			// The header row gets header colors. Every other cell, the label column included, gets
			// data colors.
			if (rowScroll.selectedIndex == 0 && this.showHeader)
			{
				backColor = this.BackColorHeader;
				foreColor = this.TextColorHeader;
			}
			else
			{
				foreColor = this.TextColorData;
				backColor = this.BackColorData;
			}

			Color solidBackColor;
			Color otherColor;
			ChartHelpers.GetShadeColors(backColor, out solidBackColor, out otherColor);
			textbox.CausesValidation = false;
			textbox.ForeColor = foreColor;
			// Only a fully opaque shade is used as the box background.
			if (solidBackColor.A == 255)
			{
				textbox.BackColor = solidBackColor;
			}

			// Multiline lets the box take the full cell height set by PositionEditor, and no word
			// wrap keeps the value on one line.
			textbox.Multiline = true;
			textbox.WordWrap = false;
			textbox.Font = this.Font;
			this.PositionEditor(textbox);

			textbox.Parent = Control;
			textbox.Show();

			this.lostFocusHandler = new System.EventHandler(this.OnEditorLostFocus);
			this.keyDownHandler = new KeyEventHandler(this.OnEditorKeyDown);
			this.keyUpHandler = new KeyEventHandler(this.OnEditorKeyUp);

			try
			{
				textbox.LostFocus += this.lostFocusHandler;
				textbox.KeyDown += this.keyDownHandler;
				textbox.KeyUp += this.keyUpHandler;
				textbox.AcceptsTab = true;

				textbox.Focus();
				textbox.SelectAll();
			}
			catch (SecurityException)
			{
				textbox.Dispose();
				return false;
			}

			this.UpdateEditorHighlight(true);
			return true;
		}

		/// <summary>
		/// Converts grid indices to data series and point: it removes the header row, maps past
		/// hidden series, swaps for vertical charts and halves for two-row series. Example
		/// (horizontal, header, axis-label rows, none hidden): row 4, column 3 gives series 3 then
		/// 1 and point 2. The label column gives point -1. The header row gives series -1 when no
		/// series are hidden; the -1 is not halved.
		/// </summary>
		private void GetVisibleRange(int nSeriesIndex, int nPointIndex, out int nSeries, out int nPoint)
		{
			int nRow = this.showHeader ? nSeriesIndex - 1 : nSeriesIndex;
			nSeries = this.MapSeriesIndex(nRow, true);
			nPoint = this.MapSeriesIndex(nPointIndex - 1, false);

			if (isVerticalChart)
			{
				ChartHelpers.Swap(ref nPoint, ref nSeries);
			}

			if (hasAxisLabels && nSeries > 0)
			{
				nSeries = nSeries / 2;
			}
		}

		/// <summary>
		/// Inverse of GetVisibleRange: series and point to grid row and column. Hidden series
		/// before the given one are subtracted, the index is doubled for two-row series (landing on
		/// the X row), and rows and columns are swapped for vertical charts. Then 1 is added for
		/// the label column and for the header row. Example: series 3 with series 1 hidden, no axis
		/// labels, horizontal, header shown, point 4 gives row 3, column 5.
		/// </summary>
		private void GetCellIndices(int nSeries, int nPoint, out int nSeriesIndex, out int nPointIndex)
		{
			if (this.HasHiddenSeries)
			{
				int nCount = nSeries;
				for (int i = 0; i < nCount; i++)
				{
					if (!this.IsSeriesShown(i))
						nSeries--;
				}
			}

			if (this.hasAxisLabels)
				nSeries *= 2;

			if (this.isVerticalChart)
				ChartHelpers.Swap(ref nPoint, ref nSeries);

			nPointIndex = nPoint + 1;
			nSeriesIndex = this.showHeader ? nSeries + 1 : nSeries;
		}

		/// <summary>
		/// Writes the editor text back. Nothing happens without a selection or when the text equals
		/// editorText. Label and header cells change a label, then mark the layout stale and
		/// repaint. Data cells parse the text on the cell's axis and store it in X or Y, then call
		/// CommitChanges. The DataChanged event can take over either path.
		/// </summary>
		private void SetCellValue(string str)
		{
			int nSeries;
			int nPoint;
			if (this.rowScroll.selectedIndex < 0 || this.columnScroll.selectedIndex < 0)
				return;
			if (this.editorText.Equals(str))
				return;

			this.GetVisibleRange(rowScroll.selectedIndex, columnScroll.selectedIndex, out nSeries, out nPoint);
			// One index of -1 means a label or header cell rather than a value.
			if (nSeries == -1 || nPoint == -1)
			{
				if (this.RaiseDataChanged(ref str, nSeries, nPoint, (Axis)null))
					return;

				ILabelCollection coll = this.GetLabelCollection(nPoint == -1);
				// The index that is not -1 selects the label.
				int nIndex = Math.Max(nSeries, nPoint);
				coll[nIndex] = str;
				needsRefresh = true;
				Repaint();
				return;
			}

			Axis axis;
			// Resolves again so that nSeries and nPoint refer to the stored series (halved for
			// axis-label rows) and so the cell's axis is known.
			double val = this.ResolveCellValue(this.showHeader ? rowScroll.selectedIndex - 1 : rowScroll.selectedIndex, columnScroll.selectedIndex - 1, out axis, out nSeries, out nPoint, true);
			if (this.RaiseDataChanged(ref str, nSeries, nPoint, axis))
				return;

			double v;
			// Empty text stores the value Chart.Hidden instead of failing to parse.
			if (str.Length == 0)
			{
				v = Chart.Hidden;
			}
			else
			{
				try
				{
					v = axis.GetActiveValueFormat().Parse(str);
					// Text that parses to the current value is not written.
					if (v == val)
						return;
				}
				catch (FormatException)
				{
					return;
				}
			}

			// The axis decides whether the cell belongs to the Y or the X value array.
			if (axis.YAxis)
			{
				dataSource.Y[nSeries, nPoint] = v;
			}
			else
			{
				dataSource.X[nSeries, nPoint] = v;
			}
			dataSource.CommitChanges();
		}

		/// <summary>
		/// Offers the edit to the host chart's DataChanged handling. It returns true when a handler
		/// marked it handled, copying back any replacement text. A host that is not a Chart always
		/// returns false.
		/// </summary>
		private bool RaiseDataChanged(ref string text, int nSeriesIndex, int nPointIndex, Axis axis)
		{
			var chart = ambient as Chart;
			if (chart != null)
			{
				var args = new PointLabelEventArgs(text, nSeriesIndex, nPointIndex, axis);
				chart.OnDataChangedByUser(args);
				if (args.Handled)
				{
					if (args.TextChanged)
					{
						text = args.Text;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A left single click starts dragging a hit scrollbar and returns true even when none was
		/// hit. A left double click opens the editor, but only for editable raw data and a cell
		/// hit. Other buttons and click counts return false.
		/// </summary>
		bool IDockableBarMouse.OnMouseDown(MouseEventArgs e)
		{
			int x, y;

			this.ambient.SetFocus();

			x = e.X;
			y = e.Y;

			if (e.Button != System.Windows.Forms.MouseButtons.Left)
				return false;

			int clicks = ChartHelpers.ClickCount(e);
			if (clicks == 1)
			{
				if (columnScroll.scrollBar != null && columnScroll.scrollBar.IsHit(x, y))
				{
					activeScrollBar = columnScroll.scrollBar;
					activeScrollBar.BeginTrack(x, y);
				}
				else if (rowScroll.scrollBar != null && rowScroll.scrollBar.IsHit(x, y))
				{
					activeScrollBar = rowScroll.scrollBar;
					activeScrollBar.BeginTrack(x, y);
				}
				return true;
			}

			if (clicks != 2)
				return false;

			if (this.readOnlyValue)
				return false;

			if (!usesOriginalData)
				return false;

			// HitTestCell writes the selection directly, so a miss resets selectedIndex to -1
			// here.
			if (!this.HitTestCell(x, y, out rowScroll.selectedIndex, out columnScroll.selectedIndex))
			{
				rowScroll.selectedIndex = columnScroll.selectedIndex = -1;
				return false;
			}

			return BeginEdit();
		}

		/// <summary>
		/// Drags the active scrollbar, otherwise passes the move to highlighting unless an edit is
		/// open. It always returns false.
		/// </summary>
		bool IDockableBarMouse.OnMouseMove(MouseEventArgs e)
		{
			if (this.activeScrollBar != null)
			{
				this.activeScrollBar.Track(e.X, e.Y);
				return false;
			}

			if (rowScroll.selectedIndex != -1)
				return false;

			this.highlightAttributes.HandleMouseMove(e, (IHighlightSource)this);
			return false;
		}

		/// <summary>
		/// Ends any scrollbar drag, then passes the click to highlighting unless an edit is open.
		/// </summary>
		bool IDockableBarMouse.OnMouseUp(MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return false;

			if (this.activeScrollBar != null)
			{
				this.activeScrollBar.EndTrack();
				activeScrollBar = null;
			}

			if (rowScroll.selectedIndex != -1)
				return false;

			this.highlightAttributes.HandleClick(e, (IHighlightSource)this);
			return false;
		}

		/// <summary>
		/// Highlight leave handling is skipped during a drag or an edit, so neither state loses its
		/// highlight.
		/// </summary>
		void IDockableBarMouse.OnMouseLeave()
		{
			if (this.activeScrollBar != null)
				return;

			if (rowScroll.selectedIndex != -1)
				return;
			this.highlightAttributes.HandleMouseLeave((IHighlightSource)this);
		}

		void IDockableBarMouse.OnMouseEnter()
		{
			if (rowScroll.selectedIndex == -1)
				((HighlightLegendAttributes)this.highlightAttributes).HandleMouseEnter((IHighlightSource)this);
		}

		void IDockableBarMouse.OnMouseHover()
		{
			if (rowScroll.selectedIndex == -1)
				this.highlightAttributes.HandleMouseHover((IHighlightSource)this);
		}

		/// <summary>
		/// Aborts a scrollbar drag when the host cancels mouse capture.
		/// </summary>
		void IDockableBarMouse.OnCancel()
		{
			if (activeScrollBar != null)
			{
				activeScrollBar.EndTrack();
				activeScrollBar = null;
			}
		}
		#endregion

		#region Events on DockableBar
		// DockableBar
		protected override int OnBarEvent(BarEvent barEvent, object param)
		{
			// Handles the bar events this grid needs and always returns 0.
			switch (barEvent)
			{
				case BarEvent.Init:
					ApplyLayoutUpdate();
					break;
				// Computes the preferred size. The total area is limited by MaxSizePercentage,
				// where 0 means no limit. Horizontally docked bars use the available width with
				// the limited height, and vertical docks do the reverse. Example: total 800x600 at
				// 25% with 700 px available gives a 700x150 layout. Then 8 px is added per
				// scrollbar.
				case BarEvent.BestSize:
					{
						int cx, cy;
						BarBestSize barBestSize = (BarBestSize)param;
						bool horz = ChartHelpers.IsHorizontalDock(barBestSize.nDockPos);
						bool vert = ChartHelpers.IsVertical(barBestSize.nDockPos);
						cx = barBestSize.rTotal.Width;
						cy = barBestSize.rTotal.Height;

						if (maxSizePercentageValue != 0)
						{
							cx = cx * maxSizePercentageValue / 100;
							cy = cy * maxSizePercentageValue / 100;
						}

						Rectangle rect;
						if (horz)
						{
							rect = new Rectangle(0, 0, barBestSize.sizeAvail.Width, cy);
						}
						else if (vert)
						{
							rect = new Rectangle(0, 0, cx, barBestSize.sizeAvail.Height);
						}
						else
						{
							rect = new Rectangle(0, 0, barBestSize.sizeAvail.Width, barBestSize.sizeAvail.Height);
						}

						// The printing flag is passed on as the third argument and reaches
						// UpdateScaleInfo.
						this.LayoutGrid(barBestSize.Graphics, ref rect, barBestSize.printing);
						barBestSize.size = this.Compute();
						if (this.CanScrollColumns())
						{
							barBestSize.size.Height += 8;
						}
						if (this.CanScrollRows())
						{
							barBestSize.size.Width += 8;
						}
						// The measured layout was for a trial rectangle, so painting must lay out
						// again with the real bounds.
						needsRefresh = true;
					}
					break;
				case BarEvent.PrepareGraphics:
					if (ambient != null)
					{
						ambient.PrepareGraphics(param as IGraphicsEx);
					}
					break;
				// Any size change makes the layout stale. Only a nonzero parameter asks for an
				// immediate repaint.
				case BarEvent.SizeChanged:
					needsRefresh = true;
					if ((int)param != 0)
					{
						Repaint();
					}
					break;
				case BarEvent.ChangeClient:
					if ((bool)param)
					{
						needsRefresh = true;
					}
					break;
				// Visibility affects the host's layout, so the whole host is relaid out, and the
				// highlight control follows the bar.
				case BarEvent.VisibleChanged:
					if (this.highlightAttributes != null)
					{
						this.highlightAttributes.SetControlVisibility((bool)param);
					}
					RepaintAmbient(RepaintFlags.Layout);
					break;
				case BarEvent.ChangeDock:
				case BarEvent.SetDoubleBuffer:
				case BarEvent.ShowContextMenu:
				case BarEvent.ParentVisible:
					break;
			}
			return 0;
		}

		/// <summary>
		/// Lays out only when stale, then reports the natural size plus 8 px per scrollbar and the
		/// current content layout.
		/// </summary>
		protected override System.Drawing.Size GetCompactDisplaySizeAndLayout(IGraphicsEx gx, Rectangle r, out ContentLayout layout)
		{
			Size size;
			if (needsRefresh)
			{
				this.LayoutGrid(gx, ref r, false);
			}

			size = this.Compute();
			if (this.CanScrollRows())
			{
				size.Width += 8;
			}
			if (this.CanScrollColumns())
			{
				size.Height += 8;
			}

			layout = contentLayoutValue;
			return size;
		}

		/// <summary>
		/// Lays out with the real client rectangle when stale, passing rMain for the host to
		/// invalidate, then paints. It always returns true.
		/// </summary>
		protected override bool PaintClient(PaintBar paint, ref PaintInfo paintInfo)
		{
			bool print = ((int)paint & (int)(PaintBar.Printing)) != 0;

			Chart chart = this.ambient as Chart;
			GalleryPaintMark paintMark = new GalleryPaintMark(chart, paintInfo.gx);
			paintMark.InitializePaint(false);

			if (this.needsRefresh)
			{
				this.LayoutGridWithBounds(paintInfo.gx, ref paintInfo.rClient, print, ref paintInfo.rMain);
			}

			this.PaintBody(paintMark, paintInfo.rClient, print);
			paintMark.ReleaseResources();
			return true;
		}

		/// <summary>
		/// Natural size from the last layout: label column plus visible columns at the measured
		/// width, plus 1 px for the closing line. Example: label 60, width 50, 4 columns gives 261.
		/// Five rows of 20 with a header give 6 * 20 + 1 = 121.
		/// </summary>
		private Size Compute()
		{
			int tmpWidth = rowScroll.sizeOffset + lastCellWidth * columnScroll.visibleCount + 1;
			int tmpHeight;

			if (this.showHeader)
			{
				tmpHeight = cellHeight * (rowScroll.visibleCount + 1);
			}
			else
			{
				tmpHeight = cellHeight * (rowScroll.visibleCount);
			}

			return new Size(tmpWidth, tmpHeight + 1);
		}
		#endregion

		/// <summary>
		/// Records the series and point under the pointer for the host's hit-test consumers and
		/// returns this grid as the element.
		/// </summary>
		DravoTec.WinForms.Internal.IHitTestElement DravoTec.WinForms.Internal.IHitTest.HitTest(int nX, int nY)
		{
			int nSeriesIndex, nPointIndex;
			this.HitTestCell(nX, nY, out nSeriesIndex, out nPointIndex);
			int nSeries = -1;
			int nPoint = -1;
			this.GetVisibleRange(nSeriesIndex, nPointIndex, out nSeries, out nPoint);
			seriesPointIndex = new SeriesPointIndex(nSeries, nPoint);
			return this;
		}

		/// <summary>
		/// DataMarker is reported only before any hit test has stored an index; Object is reported
		/// after that.
		/// </summary>
		HitType DravoTec.WinForms.Internal.IHitTestElement.HitType
		{
			get
			{
				if (seriesPointIndex == null)
					return HitType.DataMarker;
				return HitType.Object;
			}
		}

		object DravoTec.WinForms.Internal.IHitTestElement.ContextData
		{
			get
			{
				return seriesPointIndex;
			}
		}

		/// <summary>
		/// Checks the dock command for the current position, computed as ToolLeft plus the dock
		/// value, and returns menu id 99.
		/// </summary>
		int IUIObject.GetCommandMenu()
		{
			CommandId commandId = CommandId.ToolLeft + (int)this.Dock;
			ICommand command = ambient.GetCommand(commandId);
			command.Checked = true;
			return 99;
		}

		/// <summary>
		/// ToolLeft carries the chosen dock area in nID2. Font opens a font chooser with the
		/// current font.
		/// </summary>
		void IUIObject.OnCommandEvent(object sender, CommandsEventArgs e, ref bool handled)
		{
			CommandId cid = (CommandId)e.nID;
			switch (cid)
			{
				case CommandId.ToolLeft:
					Dock = (DockArea)e.nID2;
					break;

				case CommandId.Font:
					Font = ChartHelpers.ChooseFont(Font, ref handled);
					break;
			}
		}

		string IUIObject.GetString(UIString what)
		{
			switch (what)
			{
				case UIString.Name:
					return GetId();
			}

			return null;
		}

		object IUIObject.GetValue(UIValue what)
		{
			return null;
		}

		bool IUIObject.MouseTrack(int X, int Y)
		{
			return false;
		}

#pragma warning disable 618 // Marked as obsolete
		/// <summary>
		/// Paints in a fixed order: bounds, background, row stripes, column stripes, row labels,
		/// column headers, then cell values, so later layers draw over earlier ones. Smoothing is
		/// turned off for the one-pixel lines and restored afterwards. When printing, the layout is
		/// marked stale and scrollbars are skipped, so the next screen paint lays out again.
		/// </summary>
		private void PaintBody(GalleryPaintMark r, Rectangle rClient, bool print)
#pragma warning restore 618
		{
			this.SetContentBounds(rClient);
			IGraphicsEx gx = r.m_gx;
			r.m_flags |= PaintMarkFlags.NoHighlightAttr;
			this.PaintBackground(r);
			GridCellState cellState = new GridCellState(this, r, gx);

			SmoothFlags flags = gx.Smooth;
			gx.Smooth = flags & ~SmoothFlags.All;

			this.PaintHorizontalStripes(r.m_gx, ref cellState);
			this.PaintVerticalStripes(r.m_gx, ref cellState);
			this.PaintHeaders(r, ref cellState);
			if (showHeader)
			{
				this.PaintSeriesHeaders(r, ref cellState);
			}

			this.PaintGridLines(ref cellState);
			gx.Smooth = flags;
			cellState.DisposeResources();

			if (print)
			{
				needsRefresh = true;
				return;
			}

			this.PaintSections(gx);
		}

		/// <summary>
		/// Monochrome output draws only the header rule and no fills. Otherwise the header strip is
		/// filled when shown, then the data area including the label column.
		/// </summary>
		private void PaintBackground(GalleryPaintMark r)
		{
			if (r.IsStyle(ChartStyles.Monochrome))
			{
				r.m_gx.DrawLine(Pens.Black, contentBounds.X, frameBounds.Y, contentBounds.Right, frameBounds.Y);
				return;
			}

			if (showHeader)
			{
				using (Brush b2 = new SolidBrush(this.BackColorHeader))
				{
					Rectangle rectangle = new Rectangle(contentBounds.X, frameBounds.Y, contentBounds.Width, cellHeight);
					r.m_gx.FillRectangle(b2, rectangle);
				}
			}

			using (Brush b1 = new SolidBrush(BackColorData))
			{
				r.m_gx.FillRectangle(b1, frameBounds.X, contentBounds.Y, contentBounds.Width + rowScroll.sizeOffset, contentBounds.Height);
			}
		}

		/// <summary>
		/// Draws the one-pixel horizontal rule at the top of each visible row and one at the
		/// content bottom. Boundaries are computed in proportion to the content height, so the last
		/// one lands exactly on the bottom. Horizontal interlacing fills rows whose absolute index
		/// is odd, so the stripes stay with their rows while scrolling.
		/// </summary>
		private void PaintHorizontalStripes(IGraphicsEx gx, ref GridCellState localContext)
		{
			Color lineColor = localContext.monochrome ? Color.Black : this.HorizontalGridColor;
			Brush b = new SolidBrush(lineColor);
			Brush bLine = null;
			if (this.interlacedStyle == Interlaced.Horizontal)
			{
				Color backColor = localContext.monochrome ? Color.LightGray : BackColorDataAlternate;
				bLine = new SolidBrush(backColor);
			}

			Rectangle rseries = new Rectangle(frameBounds.X, 0, contentBounds.Width + (contentBounds.X - frameBounds.X), 1);
			Rectangle rlbl = new Rectangle(frameBounds.X, contentBounds.Y, rowScroll.sizeOffset, cellHeight);

			// The header gets its own top rule spanning the data columns only.
			if (showHeader)
			{
				gx.FillRectangle(b, contentBounds.X, frameBounds.Y, contentBounds.Width, 1);
			}

			int nPoints = 0;
			while (nPoints < rowScroll.visibleCount)
			{
				rlbl.Height = contentBounds.Y + ChartHelpers.MulDiv(nPoints + 1, contentBounds.Height, rowScroll.visibleCount) - rlbl.Y;
				rseries.Y = rlbl.Y;

				bool bPaintLines = this.interlacedStyle == Interlaced.Horizontal && (nPoints + rowScroll.firstIndex) % 2 == 1;
				if (bPaintLines)
				{
					gx.FillRectangle(bLine, rseries.X + 1, rseries.Y + 1, rseries.Width - 1, cellHeight);
				}

				gx.FillRectangle(b, rseries);
				rlbl.Y = rlbl.Bottom;
				nPoints++;
			}

			rseries.Y = contentBounds.Bottom;
			gx.FillRectangle(b, rseries);
			b.Dispose();

			if (bLine != null)
				bLine.Dispose();
		}

		/// <summary>
		/// Draws the left frame rule, one rule at the left of each visible column and the right
		/// edge. The first rule covers data rows only; later ones run up through the header.
		/// Vertical interlacing fills columns whose absolute index is even.
		/// </summary>
		private void PaintVerticalStripes(IGraphicsEx gx, ref GridCellState localContext)
		{
			Color lineColor = localContext.monochrome ? Color.Black : this.VerticalGridColor;
			Brush b = new SolidBrush(lineColor);
			Brush bLine = null;
			if (this.interlacedStyle == Interlaced.Vertical)
			{
				Color lbl = localContext.monochrome ? Color.LightGray : BackColorDataAlternate;
				bLine = new SolidBrush(lbl);
			}

			Rectangle rseries = new Rectangle(this.frameBounds.X, contentBounds.Y, 1, contentBounds.Height + 1);
			gx.FillRectangle(b, rseries);
			rseries.Y = this.frameBounds.Y;
			rseries.Height = contentBounds.Height + (contentBounds.Y - this.frameBounds.Y);
			Rectangle rlbl = new Rectangle(contentBounds.X, this.frameBounds.Y, this.cellWidth, cellHeight);

			int nSeries = 0;
			while (nSeries < columnScroll.visibleCount)
			{
				rlbl.Width = contentBounds.X + ChartHelpers.MulDiv(nSeries + 1, contentBounds.Width, columnScroll.visibleCount) - rlbl.X;
				rseries.X = rlbl.X;

				if (this.interlacedStyle == Interlaced.Vertical && (nSeries + columnScroll.firstIndex) % 2 == 0)
				{
					gx.FillRectangle(bLine, rseries.X + 1, contentBounds.Y + 1, cellWidth, contentBounds.Height - 1);
				}

				gx.FillRectangle(b, rseries);
				rlbl.X = rlbl.Right;
				nSeries++;
			}

			// When the window reaches past the last column, another rule is drawn where the loop
			// ended.
			if (columnScroll.firstIndex + columnScroll.visibleCount > columnScroll.totalCount)
			{
				rseries.X = rlbl.X;
				gx.FillRectangle(b, rseries);
			}

			rseries.X = contentBounds.Right;
			rseries.Height += 1;

			gx.FillRectangle(b, rseries);
			b.Dispose();

			if (bLine != null)
				bLine.Dispose();
		}

		/// <summary>
		/// Paints the label column: series labels on horizontal charts and point labels on vertical
		/// charts. With two-row series, only even rows (the X row of each pair) get a label. The
		/// first label index is rounded up, because an odd first row means that pair's label row is
		/// scrolled away. Example: first row 3 gives label index 2, painted at row 4. The paint
		/// mark is advanced so that NextItem starts at that label, and the loop stops when NextItem
		/// returns false.
		/// </summary>
		private void PaintHeaders(GalleryPaintMark r, ref GridCellState localContext)
		{
			bool bDouble = hasAxisLabels && !isVerticalChart;
			int nMax = Math.Min(rowScroll.firstIndex + rowScroll.visibleCount, rowScroll.totalCount);
			int nStart = this.MapSeriesIndex(rowScroll.firstIndex, true);
			if (bDouble)
			{
				nStart = (nStart + 1) / 2;
			}

			bool bUnused = false;
			rowScroll.legendItems.BeforeLoop(r, false, false, ref bUnused);
			bool drawLine = rowScroll.legendItems.DrawLine(r);

			StringAlignment alignment = ambient.RightToLeft ? StringAlignment.Far : StringAlignment.Near;
			Color alternateColor = this.interlacedStyle == Interlaced.Horizontal ? TextColorDataAlternate : Color.Empty;
			localContext.SetTextStyle(isVerticalChart ? HighlightType.Point : HighlightType.Series, TextColorData, alternateColor, alignment);

			if (!isVerticalChart)
			{
				r.m_currentSeries += r.m_seriesSign * nStart;
			}
			else
			{
				r.m_currentPoint += r.m_pointSign * nStart;
			}

			int nRow = rowScroll.firstIndex;
			Rectangle rect = new Rectangle(frameBounds.X, contentBounds.Y, rowScroll.sizeOffset, cellHeight);
			while (nRow < nMax)
			{
				rect.Height = contentBounds.Y + ChartHelpers.MulDiv(nRow - rowScroll.firstIndex + 1, contentBounds.Height, rowScroll.visibleCount) - rect.Y;

				if (!bDouble || (nRow & 1) == 0)
				{
					string name;
					string text;
					ILegendBoxItem item;
					int nIndex;
					if (!rowScroll.legendItems.NextItem(r, this.showHiddenSeriesValue || isVerticalChart, out name, out text, out item, out nIndex))
						break;

					string label = (labelsMeasured && isVerticalChart) ? name : text;
					// Labels take the alternate text color on odd rows when rows are interlaced.
					bool alternate = this.interlacedStyle == Interlaced.Horizontal && nRow % 2 == 1;
					localContext.PaintHighlightedText(true, nIndex, nIndex, nRow, -1, ref rect, label, ref rowScroll, alternate, drawLine);
				}

				nRow++;
				rect.Y = rect.Bottom;
			}

			rowScroll.legendItems.AfterLoop(r);
		}

		/// <summary>
		/// Paints the header row with centered labels, mirroring PaintHeaders for columns. Two-row
		/// series affect columns here only on vertical charts.
		/// </summary>
		private void PaintSeriesHeaders(GalleryPaintMark r, ref GridCellState localContext)
		{
			bool bDouble = hasAxisLabels && isVerticalChart;
			int nMax = Math.Min(columnScroll.firstIndex + columnScroll.visibleCount, columnScroll.totalCount);
			int nStart = this.MapSeriesIndex(columnScroll.firstIndex, false);
			if (bDouble)
			{
				nStart = (nStart + 1) / 2;
			}

			bool bUnused = false;
			columnScroll.legendItems.BeforeLoop(r, false, false, ref bUnused);
			bool drawLine = columnScroll.legendItems.DrawLine(r);
			int nColumn = columnScroll.firstIndex;

			localContext.SetTextStyle(isVerticalChart ? HighlightType.Series : HighlightType.Point, TextColorHeader, Color.Empty, StringAlignment.Center);

			if (!isVerticalChart)
			{
				r.m_currentPoint += r.m_pointSign * nStart;
			}
			else
			{
				r.m_currentSeries += r.m_seriesSign * nStart;
			}

			Rectangle rect = new Rectangle(this.contentBounds.X, this.frameBounds.Y, this.cellWidth, this.cellHeight);
			while (nColumn < nMax)
			{
				rect.Width = contentBounds.X + ChartHelpers.MulDiv(nColumn - columnScroll.firstIndex + 1, contentBounds.Width, columnScroll.visibleCount) - rect.X;

				if (!bDouble || (nColumn & 1) == 0)
				{
					string name;
					string text;
					ILegendBoxItem item;
					int nIndex;
					if (!columnScroll.legendItems.NextItem(r, this.showHiddenSeriesValue || !isVerticalChart, out name, out text, out item, out nIndex))
						break;

					string label = (labelsMeasured && !isVerticalChart) ? name : text;
					localContext.PaintHighlightedText(true, nIndex, nIndex, -1, nColumn, ref rect, label, ref columnScroll, false, drawLine);
				}

				nColumn++;
				rect.X = rect.Right;
			}

			rowScroll.legendItems.AfterLoop(r);
		}

		/// <summary>
		/// Paints the value text of every visible cell. It skips rows and columns left of or above
		/// the frame and stops past it. Hidden series are skipped by stepping the data index until
		/// a shown series is reached, along rows on horizontal charts and columns on vertical ones.
		/// The step is 2 for two-row series, so the X/Y parity is kept.
		/// </summary>
		private void PaintGridLines(ref GridCellState localContext)
		{
			int width = contentBounds.Width;
			int height = contentBounds.Height;
			int nMaxColumn = Math.Min(columnScroll.firstIndex + columnScroll.visibleCount, columnScroll.totalCount);
			int nFirstColumn = this.MapSeriesIndex(columnScroll.firstIndex, false);
			int nMaxRow = Math.Min(rowScroll.firstIndex + rowScroll.visibleCount, rowScroll.totalCount);
			int nFirstRow = this.MapSeriesIndex(rowScroll.firstIndex, true);

			Color alternateColor = this.interlacedStyle != Interlaced.None ? TextColorDataAlternate : Color.Empty;
			localContext.SetTextStyle(HighlightType.SeriesPoint, TextColorData, alternateColor, StringAlignment.Far);

			int nRowIndex = nFirstRow;
			Rectangle rect = contentBounds;
			for (int nRow = rowScroll.firstIndex; nRow < nMaxRow; nRow++, nRowIndex++, rect.Y = rect.Bottom)
			{
				rect.Height = contentBounds.Y + ChartHelpers.MulDiv(nRow - rowScroll.firstIndex + 1, height, rowScroll.visibleCount) - rect.Y;
				if (rect.Bottom < frameBounds.Y)
					continue;

				if (rect.Y > frameBounds.Bottom)
					return;

				if (!isVerticalChart && this.HasHiddenSeries)
				{
					int nStep = hasAxisLabels ? 2 : 1;
					while (!this.IsSeriesShown(nRowIndex / nStep))
						nRowIndex += nStep;
				}

				int nColumnIndex = nFirstColumn;
				rect.X = contentBounds.X;
				for (int nColumn = columnScroll.firstIndex; nColumn < nMaxColumn; nColumn++, nColumnIndex++, rect.X = rect.Right)
				{
					rect.Width = contentBounds.X + ChartHelpers.MulDiv(nColumn - columnScroll.firstIndex + 1, width, columnScroll.visibleCount) - rect.X;

					// Looking for first visible column
					if (rect.Right < frameBounds.X)
						continue;

					if (rect.X > frameBounds.Right)
						break;

					if (isVerticalChart && this.HasHiddenSeries)
					{
						int nStep = hasAxisLabels ? 2 : 1;
						while (!this.IsSeriesShown(nColumnIndex / nStep))
							nColumnIndex += nStep;
					}

					Axis axis;
					int nSeries, nPoint;
					// Indices are already mapped past hidden series here, so no further mapping is
					// asked for.
					double val = this.ResolveCellValue(nRowIndex, nColumnIndex, out axis, out nSeries, out nPoint, false);
					string str;
					if (DataValues.IsHiddenValue(val))
						str = null;
					else
						str = axis.GetActiveValueFormat().FormatNumber(val / axis.ScaleUnit);

					bool alternate = (this.interlacedStyle == Interlaced.Horizontal && nRow % 2 != 0)
						|| (this.interlacedStyle == Interlaced.Vertical && nColumn % 2 != 0);

					localContext.PaintHighlightedText(false, nSeries, nPoint, nRow, nColumn, ref rect, str, ref columnScroll, alternate, false);
				}
			}
		}

		/// <summary>
		/// Always false when hidden series are shown. Otherwise the host's total and visible series
		/// counts are compared.
		/// </summary>
		private bool HasHiddenSeries
		{
			get
			{
				if (this.showHiddenSeriesValue)
				{
					return false;
				}
				return this.ambient.ScaleInfo.m_seriesCount != this.ambient.ScaleInfo.m_visibleSeriesCount;
			}
		}

		/// <summary>
		/// Maps a visible index along the series direction to its absolute data index, skipping
		/// hidden series. It is returned unchanged when column equals isVerticalChart, which is the
		/// point direction, or when nothing is hidden. Example (step 1, series 1 hidden): index 2
		/// gives 3. With step 2 and series 0 hidden, index 3 counts series 1 and 2, then returns 2
		/// * 2 + 1 = 5, the Y row of series 2.
		/// </summary>
		private int MapSeriesIndex(int iPoint, bool column)
		{
			if (column == isVerticalChart)
				return iPoint;

			if (!this.HasHiddenSeries)
				return iPoint;

			int nStep = hasAxisLabels ? 2 : 1;
			int nPoints = 0;
			int nIndex = -1;

			while (nPoints <= iPoint)
			{
				nIndex++;
				if (this.IsSeriesShown(nIndex))
				{
					nPoints += nStep;
				}
			}

			return nIndex * nStep + iPoint % nStep;
		}

		/// <summary>
		/// Paints whichever scrollbars are needed and drops any that are not, so OnMouseDown stops
		/// hit-testing a bar that is gone.
		/// </summary>
		private void PaintSections(IGraphicsEx gx)
		{
			gx.CurrentObject = this;
			if (this.CanScrollColumns())
			{
				this.PaintHorizontalScrollBar(gx);
			}
			else
			{
				columnScroll.scrollBar = null;
			}

			if (this.CanScrollRows())
			{
				this.PaintVerticalScrollBar(gx);
			}
			else
			{
				rowScroll.scrollBar = null;
			}
			gx.CurrentObject = null;
		}

		/// <summary>
		/// Columns scroll only when some are hidden. On horizontal charts that follow the chart
		/// size, the chart's own scrolling moves the columns instead.
		/// </summary>
		private bool CanScrollColumns()
		{
			if (columnScroll.visibleCount >= columnScroll.totalCount)
			{
				return false;
			}
			if (this.isVerticalChart)
			{
				return true;
			}
			return !useChartSize;
		}

		/// <summary>
		/// Rows scroll only when some are hidden. On vertical charts that follow the chart size,
		/// the chart's own scrolling moves the rows instead.
		/// </summary>
		private bool CanScrollRows()
		{
			if (rowScroll.visibleCount >= rowScroll.totalCount)
			{
				return false;
			}
			if (!this.isVerticalChart)
			{
				return true;
			}
			return !this.useChartSize;
		}

		/// <summary>
		/// The bar is an 8 px strip under the data cells, matching the 8 px added by the size
		/// calculations.
		/// </summary>
		private void PaintHorizontalScrollBar(IGraphicsEx gx)
		{
			Rectangle rectangle = new Rectangle(contentBounds.X, contentBounds.Bottom, contentBounds.Width, 8);
			this.columnScroll.scrollBar.Paint(gx, this.BackColorData, this.HorizontalGridColor, ref rectangle);
		}

		private void PaintVerticalScrollBar(IGraphicsEx gx)
		{
			Rectangle rectangle = new Rectangle(contentBounds.Right, contentBounds.Y, 8, contentBounds.Height);
			this.rowScroll.scrollBar.Paint(gx, this.BackColorData, this.VerticalGridColor, ref rectangle);
		}

		/// <summary>
		/// Applies user cell attributes over a default of a 1 px border in the horizontal grid
		/// color. It returns false when no attributes exist or none match the cell. A background
		/// fill or border is drawn only when the merged values call for one. Text color and font
		/// style overrides come back through the refs, with a new Font created for any non-regular
		/// style.
		/// </summary>
		private bool PaintCell(IGraphicsEx gx, int idx, int which, Rectangle rect, ref Font font, ref Color color)
		{
			Pen pen = null;
			Brush brush = null;

			CellAttributes cell = new CellAttributes();
			cell.BorderWidth = 1;
			cell.BorderColor = this.HorizontalGridColor;

			if (this.cellAttributes == null)
				return false;

			if (!this.cellAttributes.MergeForCell(cell, idx, which))
				return false;

			if (cell.BorderColor != Color.Empty || cell.BorderWidth != 1)
			{
				pen = new Pen(cell.BorderColor, (float)cell.BorderWidth);
			}

			if (cell.BackColor != Color.Empty)
			{
				brush = new SolidBrush(cell.BackColor);
			}

			PaintCellFrame(gx, rect, brush, pen);

			if (brush != null)
				brush.Dispose();
			if (pen != null)
				pen.Dispose();

			if (cell.TextColor != Color.Empty)
			{
				color = cell.TextColor;
			}
			if (cell.FontStyle != FontStyle.Regular)
				font = new Font(font, cell.FontStyle);
			return true;
		}

		/// <summary>
		/// Takes font, text color, fill and border from a highlight paint state.
		/// </summary>
		private static void PaintStyledCell(IGraphicsEx gx, Rectangle r, ref Font f, ref Color color, HighlightPaintState v)
		{
			f = v.font;
			color = v.textColor;
			PaintCellFrame(gx, r, v.brush, v.pen);
		}

		/// <summary>
		/// Fills inside the top and left grid lines by offsetting 1 px, then draws the border over
		/// the full rectangle.
		/// </summary>
		private static void PaintCellFrame(IGraphicsEx gx, Rectangle rect, Brush brush, Pen pen)
		{
			Rectangle rectangle = rect;
			Rectangle rectangle2 = rect;
			rectangle2.X += 1;
			rectangle2.Y += 1;
			rectangle2.Height -= 1;
			rectangle2.Width -= 1;
			if (brush != null)
			{
				gx.FillRectangle(brush, rectangle2);
			}
			if (pen != null)
			{
				gx.DrawRectangle(pen, rectangle);
			}
		}

		/// <summary>
		/// Draws the current marker, sized to a third of the cell height, centred vertically and
		/// offset right by iSeries plus half of the cell height and marker size.
		/// </summary>
		private void DrawMarkerAt(GalleryPaintMark r,
			Rectangle rect, int iSeries,
			bool column)
		{
			int len = cellHeight / 3;
			r.m_attributesThis.markerSize = (short)len;
			r.DrawCurrentMarker(
			rect.Left + iSeries + (cellHeight + len) / 2,
			(rect.Top + rect.Bottom) / 2,
			len,
			0,
			column);
		}

		/// <summary>
		/// Same as ResolveCellValue, with the resolved series and point discarded.
		/// </summary>
		private double GetCellValue(int iSeries, int iPoint, out Axis axis, bool column)
		{
			int ser, pt;
			return this.ResolveCellValue(iSeries, iPoint, out axis, out ser, out pt, column);
		}

		/// <summary>
		/// Reads one cell value from 0-based data row and column indices. Mapping past hidden
		/// series is applied only when column is true. Vertical charts swap the indices; with
		/// two-row series, even rows read X and odd rows read Y, and the row is halved to the
		/// series. Example: row 5, column 2 on a horizontal chart gives the Y value of series 2 at
		/// point 2, on that series' Y axis.
		/// </summary>
		private double ResolveCellValue(int iSeries, int iPoint, out Axis axis, out int iseries, out int ipoint, bool column)
		{
			AxisX xAx;
			AxisY yAx;
			if (column)
			{
				iSeries = this.MapSeriesIndex(iSeries, true);
				iPoint = this.MapSeriesIndex(iPoint, false);
			}

			iseries = iSeries;
			ipoint = iPoint;
			if (isVerticalChart)
			{
				ChartHelpers.Swap(ref iseries, ref ipoint);
			}

			bool bXValue = false;
			if (hasAxisLabels)
			{
				bXValue = (iseries & 1) == 0;
				iseries = iseries / 2;
			}

			this.ambient.GetSeriesAxes(iseries, out xAx, out yAx);
			if (bXValue)
			{
				axis = xAx;
				return this.dataSource.X[iseries, ipoint];
			}

			axis = yAx;
			return this.dataSource.Y[iseries, ipoint];
		}

		/// <summary>
		/// Layout with no invalidation rectangle for the host.
		/// </summary>
		private void LayoutGrid(IGraphicsEx gx, ref Rectangle r, bool columns)
		{
			Rectangle empty = Rectangle.Empty;
			LayoutGridWithBounds(gx, ref r, columns, ref empty);
		}

		/// <summary>
		/// Runs the whole layout in order. It gets scale info and picks the data, decides how X
		/// values show, counts rows and columns, measures cells, loads legend items, swaps axes for
		/// vertical charts, measures labels, checks chart alignment and finally sizes the visible
		/// window. Without a host nothing runs and needsRefresh stays set.
		/// </summary>
		private void LayoutGridWithBounds(IGraphicsEx gx, ref Rectangle r, bool columns, ref Rectangle invalidate)
		{
			ScaleInfoBase iScaleInfo;

			if (this.ambient == null)
				return;

			this.ambient.UpdateScaleInfo(gx, columns, invalidate);
			iScaleInfo = this.ambient.ScaleInfo;

			dataSource = (IDataEx)(object)(this.useRawDataValue ? iScaleInfo.m_dataRaw : iScaleInfo.m_data);
			usesOriginalData = ((object)this.dataSource == (object)iScaleInfo.m_dataRaw);
			this.needsRefresh = false;

			var font = this.Font;

			// A graphics object made here is disposed after text measuring, before the scroll
			// layout, which needs none.
			bool runtimeCreatedGraphics = false;
			if (gx == null)
			{
				gx = CreateGraphics();
				runtimeCreatedGraphics = true;
			}

			this.isVerticalChart = IsVertical;

			// X values are shown only when present and not hidden. Shared ones become column
			// headers; otherwise every series gets an X row, which sets hasAxisLabels.
			bool bSx = this.dataSource.X.HasData && !this.hideXValuesValue;
			this.sharedXValues = this.xValuesAsHeadersValue && bSx && dataSource.X.Shared;
			this.hasAxisLabels = bSx && !this.sharedXValues;

			int seriesCount = this.showHiddenSeriesValue ? dataSource.Series : iScaleInfo.m_visibleSeriesCount;
			int pointsCount = dataSource.Points;

			// Example: 3 shown series with X rows make 6 data rows.
			this.rowScroll.totalCount = seriesCount;
			if (this.hasAxisLabels)
			{
				this.rowScroll.totalCount *= 2;
			}

			this.columnScroll.totalCount = pointsCount;

			this.MeasureCells(gx, font, iScaleInfo, seriesCount);

			this.rowScroll.legendItems = this.GetSeriesItems(true);
			this.columnScroll.legendItems = this.GetSeriesItems(false);
			// The swap comes after cell measuring but before text measuring, so label widths are
			// taken for the orientation as displayed.
			if (this.isVerticalChart)
				this.SwapScrollState();

			this.MeasureText(gx, iScaleInfo, font);
			this.UpdateScrollState(iScaleInfo);

			if (runtimeCreatedGraphics)
			{
				((IDisposable)gx).Dispose();
			}

			this.ComputeScrollLayout(iScaleInfo, ref r);
		}

		/// <summary>
		/// Finds the widest Y label, and X label when X rows exist, over the given number of shown
		/// series, skipping hidden ones. Cell width is that width plus two borders and 1. Cell
		/// height is font height plus twice the padding plus 1; font 13 with padding 2 gives 18.
		/// When markers are shown, room is reserved beside the row labels, or in the header cells
		/// when markers belong to points (one-series gallery or EachBar). The room is cellHeight +
		/// border + cellHeight / 3; 18 + 1 + 6 gives 25.
		/// </summary>
		private void MeasureCells(IGraphicsEx gx, Font font, ScaleInfoBase info, int numSeries)
		{
			Size ptSize = new Size(0, 0);

			int index = 0;
			int nLblIndex = 0;

			while (nLblIndex < numSeries)
			{
				if (!this.IsSeriesShown(index))
				{
					// Skip unused series
					index++;
					continue;
				}

				AxisX axisX;
				AxisY axisY;
				this.ambient.GetSeriesAxes(index, out axisX, out axisY);
				Size size = axisY.MeasureLabelSize(gx, font, true);
				ChartHelpers.GrowToInclude(size, ref ptSize);

				if (this.hasAxisLabels)
				{
					size = axisX.MeasureLabelSize(gx, font, true);
					ChartHelpers.GrowToInclude(size, ref ptSize);
				}

				index++;
				nLblIndex++;
			}

			int padding = info.LogicalToPhysical(TextPadding);
			int border = info.LogicalToPhysical(BorderWidth);
			int fontHeight = (int)gx.GetFontHeight(font);
			this.cellWidth = ptSize.Width + border * 2 + 1;
			this.cellHeight = fontHeight + padding * 2 + 1;

			if (!this.showMarkers)
			{
				this.columnScroll.pixelOffset = this.rowScroll.pixelOffset = 0;
				return;
			}

			bool markersOnPoints;
			if ((info.m_dwTypeProp & GalleryProp.OneSeries) != 0)
				markersOnPoints = true;
			else
				markersOnPoints = info.IsFlag(AttributesFlags.EachBar);

			int markerWidth = this.cellHeight + border + this.cellHeight / 3;
			this.rowScroll.pixelOffset = !markersOnPoints ? markerWidth : 0;
			this.columnScroll.pixelOffset = markersOnPoints ? markerWidth : 0;
		}

		/// <summary>
		/// Sets the label column width from the widest row label plus marker room and four borders.
		/// Column headers are measured the same way, using the useful extent when one is given. The
		/// header widths can widen the cells, but only while the header row is shown.
		/// </summary>
		private void MeasureText(IGraphicsEx gx, ScaleInfoBase info, Font font)
		{
			int border = info.LogicalToPhysical(BorderWidth);
			bool bUnused;
			Size useful;
			Size ptSize = columnScroll.legendItems.GetTextExtent(gx, font, out bUnused, out useful);
			labelsMeasured = !useful.IsEmpty;
			if (labelsMeasured)
			{
				ptSize = useful;
			}

			int headerWidth = ptSize.Width;
			ptSize = rowScroll.legendItems.GetTextExtent(gx, font, out bUnused, out useful);
			rowScroll.sizeOffset = ptSize.Width;
			headerWidth += columnScroll.pixelOffset + border * 4;
			rowScroll.sizeOffset += rowScroll.pixelOffset + border * 4;

			if (this.showHeader)
			{
				this.cellWidth = Math.Max(headerWidth, this.cellWidth);
			}
		}

		/// <summary>
		/// Decides whether columns align with the chart's points. That needs processed data, Spread
		/// layout, an axis gallery without XY data, a non-rotated horizontal chart, a label column
		/// that fits left of the plot, and point spacing at least as wide as a cell. When it holds,
		/// the label column is stretched to the plot's left edge and each column takes the point
		/// spacing and the chart's remainder.
		/// </summary>
		private void UpdateScrollState(ScaleInfoBase info)
		{
			lastCellWidth = this.cellWidth;
			scrollRemainder = 0;

			if ((object)dataSource != (object)info.m_data
				|| this.contentLayoutValue != ContentLayout.Spread
				|| (info.m_dwTypeProp & GalleryProp.Axis) == 0
				|| info.m_bUseXData)
			{
				useChartSize = false;
			}
			else if (isVerticalChart || info.m_bHorizontal)
			{
				useChartSize = false;
			}
			else
			{
				useChartSize = rowScroll.sizeOffset <= info.m_rcChart.left - info.m_rcControl.left;
			}

			if (!useChartSize)
				return;

			if (info.m_xyDist < this.cellWidth)
			{
				useChartSize = false;
				return;
			}

			scrollRemainder = info.m_nRemainder;
			rowScroll.sizeOffset = info.m_rcChart.left - info.m_rcControl.left + 1;
			this.cellWidth = info.m_xyDist;
		}

		/// <summary>
		/// Fits rows and columns: the overflow measured in cells, rounded up, becomes the hidden
		/// count, and firstIndex is clamped to it. Example: 10 points of 50 plus 60 label in 400 px
		/// gives 160 / 50 = 3.2, so 4 are hidden and 6 show. A second pass subtracts 8 px for each
		/// needed scrollbar. When chart alignment is on, the chart's mark count and scroll position
		/// win along the points direction after one pass.
		/// </summary>
		private void ComputeScrollLayout(ScaleInfoBase info, ref Rectangle r)
		{
			bool bAdjusted = false;
			var width = r.Width;
			var height = r.Height;

			while (true)
			{
				int nRows = this.showHeader ? rowScroll.totalCount + 1 : rowScroll.totalCount;
				double v1 = ((double)(columnScroll.totalCount * this.cellWidth + rowScroll.sizeOffset) - (double)width) / this.cellWidth,
					v2 = ((double)(nRows * cellHeight) - (double)height) / cellHeight;
				v1 = Math.Max(v1, 0d);
				v2 = Math.Max(v2, 0d);

				int nxArg = (int)Math.Ceiling(v1);
				columnScroll.firstIndex = Math.Min(nxArg, columnScroll.firstIndex);
				columnScroll.visibleCount = columnScroll.totalCount - nxArg;

				int nyArg = (int)Math.Ceiling(v2);
				rowScroll.firstIndex = Math.Min(nyArg, rowScroll.firstIndex);
				rowScroll.visibleCount = rowScroll.totalCount - nyArg;

				if (this.useChartSize)
				{
					if (isVerticalChart)
					{
						rowScroll.visibleCount = info.m_nNumMark;
						rowScroll.firstIndex = info.m_nScrollPos;
					}
					else
					{
						columnScroll.visibleCount = info.m_nNumMark;
						columnScroll.firstIndex = info.m_nScrollPos;
					}
					break;
				}

				if (bAdjusted)
					break;

				bAdjusted = true;
				if (this.CanScrollColumns())
				{
					height -= 8;
				}
				if (this.CanScrollRows())
				{
					width -= 8;
				}
			}

			// At least one row and column stay visible, which the divisions in painting and bounds
			// rely on.
			rowScroll.visibleCount = Math.Max(1, rowScroll.visibleCount);
			columnScroll.visibleCount = Math.Max(1, columnScroll.visibleCount);

			if (!this.useChartSize && this.contentLayoutValue == ContentLayout.Spread)
			{
				// Spread widens cells to fill the width, but never narrows them below the measured
				// width. Example: 400 - 60 - 1 = 339 over 6 columns gives 56 with a remainder of
				// 3.
				this.cellWidth = Math.Max(this.cellWidth, (width - rowScroll.sizeOffset - 1) / columnScroll.visibleCount);
				scrollRemainder = (width - rowScroll.sizeOffset - 1) % columnScroll.visibleCount;
			}

			this.SetContentBounds(r);

			if (this.CanScrollColumns())
			{
				columnScroll.InitializeScrollBar(this, contentBounds.Width, EmbeddedScrollBar.Flags.Horz | EmbeddedScrollBar.Flags.DrawBox);
			}

			if (this.CanScrollRows())
			{
				rowScroll.InitializeScrollBar(this, contentBounds.Height, EmbeddedScrollBar.Flags.DrawBox | EmbeddedScrollBar.Flags.Top2Bottom);
			}
		}

		/// <summary>
		/// The frame is the full rectangle. The content area starts below the header row and right
		/// of the label column and is exactly the visible cells plus the remainder.
		/// </summary>
		private void SetContentBounds(Rectangle r)
		{
			this.contentBounds = this.frameBounds = r;

			if (this.showHeader)
			{
				contentBounds.Y += cellHeight;
			}

			contentBounds.Height = rowScroll.visibleCount * cellHeight;
			contentBounds.X += rowScroll.sizeOffset;
			contentBounds.Width = columnScroll.visibleCount * this.cellWidth + scrollRemainder;
		}

		/// <summary>
		/// Row items come from the processed data's series attributes, and column items from the
		/// global X axis. They are assigned before any vertical swap.
		/// </summary>
		private ILegendItemCollection GetSeriesItems(bool bY)
		{
			if (bY)
			{
				return ambient.ScaleInfo.m_data.GetSeriesAttributes();
			}

			return ambient.GlobalAttributes.axisX;
		}

		/// <summary>
		/// Every series counts as shown while hidden series are displayed.
		/// </summary>
		private bool IsSeriesShown(int series)
		{
			return this.showHiddenSeriesValue || ambient.IsSeriesVisible(series);
		}

		/// <summary>
		/// Exchanges marker room, totals and legend items between rows and columns. First indices,
		/// selection and scrollbars stay in place.
		/// </summary>
		private void SwapScrollState()
		{
			ChartHelpers.Swap(ref columnScroll.pixelOffset, ref rowScroll.pixelOffset);
			ChartHelpers.Swap(ref columnScroll.totalCount, ref rowScroll.totalCount);

			var temp = rowScroll.legendItems;
			rowScroll.legendItems = columnScroll.legendItems;
			columnScroll.legendItems = temp;
		}

		internal bool UseChartSize
		{
			get
			{
				return useChartSize;
			}
		}

		protected override DockBorder DefaultDockBorder
		{
			get
			{
				return DockBorder.Thin;
			}
		}

		protected override DockArea DefaultDock
		{
			get
			{
				return DockArea.Bottom;
			}
		}

		public override string ToString()
		{
			return "Data Grid";
		}
        
#pragma warning disable 618 // Marked as obsolete

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="Font"]/*' />
		[Browsable(false)]
		public System.Drawing.Font Font
		{
			// Returns the explicitly set font or the ambient one. Setting it relays out the frame,
			// since the cell sizes depend on it.
			get
			{
				return fontState.Get(ambient);
			}
			set
			{

				fontState.Set(value);
				RecalcFrameLayout(true);
			}
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="BackColorData"]/*' />
		[EldevexDescription("DataGrid.BackColorData")]
		[NotifyParentProperty(true)]
		public Color BackColorData
		{
			get
			{
				return backColorDataState.Get(ambient);
			}
			// Color changes only repaint, because they leave the sizes unchanged. The other color
			// properties follow the same pattern.
			set
			{
				backColorDataState.Set(value);
				Repaint();
			}
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="TextColorData"]/*' />
		[EldevexDescription("DataGrid.TextColorData")]
		[NotifyParentProperty(true)]
		public Color TextColorData
		{
			get
			{
				return textColorDataState.Get(ambient);
			}
			set
			{
				textColorDataState.Set(value);
				Repaint();
			}
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="BackColorDataAlternate"]/*' />
		[EldevexDescription("DataGrid.BackColorDataAlternate")]
		[NotifyParentProperty(true)]
		public Color BackColorDataAlternate
		{
			get
			{
				return backColorAlternateState.Get(ambient);
			}
			set
			{
				backColorAlternateState.Set(value);
				Repaint();
			}
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="TextColorDataAlternate"]/*' />
		[EldevexDescription("DataGrid.TextColorDataAlternate")]
		[NotifyParentProperty(true)]
		public Color TextColorDataAlternate
		{
			get
			{
				return textColorAlternateState.Get(ambient);
			}
			set
			{
				textColorAlternateState.Set(value);
				Repaint();
			}
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="BackColorHeader"]/*' />
		[EldevexDescription("DataGrid.BackColorHeader")]
		[NotifyParentProperty(true)]
		public Color BackColorHeader
		{
			get
			{
				return backColorHeaderState.Get(ambient);
			}
			set
			{
				backColorHeaderState.Set(value);
				Repaint();
			}
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="TextColorHeader"]/*' />
		[EldevexDescription("DataGrid.TextColorHeader")]
		[NotifyParentProperty(true)]
		public Color TextColorHeader
		{
			get
			{
				return textColorHeaderState.Get(ambient);
			}
			set
			{
				textColorHeaderState.Set(value);
				Repaint();
			}
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="VerticalGridColor"]/*' />
		[EldevexDescription("DataGrid.VerticalGridColor")]
		[NotifyParentProperty(true)]
		public Color VerticalGridColor
		{
			get
			{
				return verticalGridState.Get(ambient);
			}
			set
			{
				verticalGridState.Set(value);
				Repaint();
			}
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="HorizontalGridColor"]/*' />
		[EldevexDescription("DataGrid.HorizontalGridColor")]
		[NotifyParentProperty(true)]
		public Color HorizontalGridColor
		{
			get
			{
				return horizontalGridState.Get(ambient);
			}
			set
			{
				horizontalGridState.Set(value);
				Repaint();
			}
		}

		/// <summary>
		/// Spread widens cells to fill the width; any other value makes the bar compact.
		/// </summary>
		private ContentLayout contentLayoutValue; // fill to client by width or height
		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="ContentLayout"]/*' />
		[EldevexDescription("DataGrid.ContentLayout")]
		[NotifyParentProperty(true)]
		[DefaultValue(ContentLayout.Spread)]
		public ContentLayout ContentLayout
		{
			get
			{
				return contentLayoutValue;
			}
			// Changing the layout updates the compact flag and forces a relayout.
			set
			{
				this.contentLayoutValue = value;
				this.UpdateCompactMode();
				needsRefresh = true;
				Repaint();
			}
		}

		private Interlaced interlacedStyle; // colors for alternating cell background
		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="Interlaced"]/*' />
		[EldevexDescription("DataGrid.Interlaced")]
		[NotifyParentProperty(true)]
		[DefaultValue(Interlaced.None)]
		public Interlaced Interlaced
		{
			get
			{
				return interlacedStyle;
			}
			set
			{
				this.interlacedStyle = value;
				Repaint();
			}
		}

		/// <summary>
		/// Marker room changes cell widths, so changing this forces a relayout.
		/// </summary>
		private bool showMarkers; // show marks?
		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="ShowMarkers"]/*' />
		[DefaultValue(true)]
		[EldevexDescription("DataGrid.ShowMarkers")]
		[NotifyParentProperty(true)]
		public bool ShowMarkers
		{
			get
			{
				return showMarkers;
			}
			set
			{
				this.showMarkers = value;
				needsRefresh = true;
				Repaint();
			}
		}

		/// <summary>
		/// The header row changes the grid height, so the setter relays out the whole frame.
		/// </summary>
		private bool showHeader; // show headings?
		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="ShowHeader"]/*' />
		[DefaultValue(true)]
		[EldevexDescription("DataGrid.ShowHeader")]
		[NotifyParentProperty(true)]
		public bool ShowHeader
		{
			get
			{
				return showHeader;
			}
			set
			{
				this.showHeader = value;
				RecalcFrameLayout(true);
			}
		}

		/// <summary>
		/// When true, hidden series get rows and the hidden-series mapping is switched off.
		/// </summary>
		private bool showHiddenSeriesValue; // show all series or only the visible ones?
		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="ShowHiddenSeries"]/*' />
		[EldevexDescription("DataGrid.ShowHiddenSeries")]
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		public bool ShowHiddenSeries
		{
			get
			{
				return showHiddenSeriesValue;
			}
			set
			{
				this.showHiddenSeriesValue = value;
				RecalcFrameLayout(true);
			}
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="ScrollPosition"]/*' />
		[EldevexDescription("DataGrid.ScrollPosition")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int ScrollPosition
		{
			// Scroll position along the points direction: columns on horizontal charts and rows on
			// vertical ones. The setter moves the scrollbar without clamping the value.
			get
			{
				if (!isVerticalChart)
				{
					return columnScroll.firstIndex;
				}
				return rowScroll.firstIndex;
			}
			set
			{
				if (isVerticalChart)
				{
					rowScroll.firstIndex = value;
					rowScroll.UpdatePosition();
				}
				else
				{
					columnScroll.firstIndex = value;
					columnScroll.UpdatePosition();
				}
				Repaint();
			}
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="ScrollSize"]/*' />
		[EldevexDescription("DataGrid.ScrollSize")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int ScrollSize
		{
			// Refreshes the host's scale info, then returns how many cells along the points
			// direction the last layout left hidden.
			get
			{
				ambient.UpdateScaleInfo(null, false, Rectangle.Empty);
				if (!isVerticalChart)
				{
					return this.columnScroll.totalCount - columnScroll.visibleCount;
				}
				return this.rowScroll.totalCount - rowScroll.visibleCount;
			}
		}

		/// <summary>
		/// Percentage of the total area that BestSize may use; 0 removes the limit. Setting it only
		/// repaints.
		/// </summary>
		private short maxSizePercentageValue; // maximum percentage of graph size
		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="MaxSizePercentage"]/*' />
		[EldevexDescription("DataGrid.MaxSizePercentage")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public short MaxSizePercentage
		{
			get
			{
				return maxSizePercentageValue;
			}
			set
			{
				this.maxSizePercentageValue = value;
				Repaint();
			}
		}

		private bool hideXValuesValue; // hide xvalues
		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="HideXValues"]/*' />
		[EldevexDescription("DataGrid.HideXValues")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HideXValues
		{
			get
			{
				return hideXValuesValue;
			}
			set
			{
				hideXValuesValue = value;
				RecalcFrameLayout(true);
			}
		}

		/// <summary>
		/// Takes effect only when the X values are shared by all series.
		/// </summary>
		private bool xValuesAsHeadersValue; // use shared x values as headers
		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="XValuesAsHeaders"]/*' />
		[EldevexDescription("DataGrid.XValuesAsHeaders")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool XValuesAsHeaders
		{
			get
			{
				return xValuesAsHeadersValue;
			}
			set
			{
				xValuesAsHeadersValue = value;
				RecalcFrameLayout(true);
			}
		}

		/// <summary>
		/// Created by ApplyHighlightSettings or restored by Serialize. It stays null until a host
		/// is set, and the mouse handlers use it without checking.
		/// </summary>
		private HighlightDataGridAttributes highlightAttributes;
		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="HighlightElements"]/*' />
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public HighlightDataGridAttributes Highlight
		{
			get
			{
				return highlightAttributes;
			}

		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="UseRawData"]/*' />
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool UseRawData
		{
			get
			{
				return this.useRawDataValue;
			}
			set
			{
				this.useRawDataValue = value;
				RecalcFrameLayout(true);
			}
		}

		/// <summary>
		/// When true, double clicks do not open the editor.
		/// </summary>
		private bool readOnlyValue; // readonly
		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="ReadOnly"]/*' />
		[EldevexDescription("DataGrid.ReadOnly")]
		[NotifyParentProperty(true)]
		[DefaultValue(true)]
		public bool ReadOnly
		{
			get
			{
				return readOnlyValue;
			}
			set
			{
				readOnlyValue = value;
			}
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Property[@name="Cells"]/*' />
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public CellAttributesCollection Cells
		{
			// Created on first access with the current host.
			get
			{
				if (cellAttributes == null)
				{
					cellAttributes = new CellAttributesCollection(ambient);
				}
				return cellAttributes;
			}
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Method[@name="ShouldSerializeFont"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFont()
		{
			// Follows the designer ShouldSerialize convention. It returns true only when the value
			// was set explicitly rather than taken from the ambient host, and the methods below do
			// the same for each color.
			return !fontState.IsFromAmbient;
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Method[@name="ShouldSerializeBackColorData"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackColorData()
		{
			return !backColorDataState.IsFromAmbient;
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Method[@name="ShouldSerializeTextColorData"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTextColorData()
		{
			return !textColorDataState.IsFromAmbient;
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Method[@name="ShouldSerializeBackColorDataAlternate"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackColorDataAlternate()
		{
			return !backColorAlternateState.IsFromAmbient;
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Method[@name="ShouldSerializeTextColorDataAlternate"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTextColorDataAlternate()
		{
			return !textColorAlternateState.IsFromAmbient;
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Method[@name="ShouldSerializeBackColorHeader"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackColorHeader()
		{
			return !backColorHeaderState.IsFromAmbient;
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Method[@name="ShouldSerializeTextColorHeader"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTextColorHeader()
		{
			return !textColorHeaderState.IsFromAmbient;
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Method[@name="ShouldSerializeVerticalGridColor"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeVerticalGridColor()
		{
			return !verticalGridState.IsFromAmbient;
		}

		/// <include file='DravoTec.WinForms.xdoc' path='DravoTecDoc/Dock[@name="DataGrid"]/Method[@name="ShouldSerializeHorizontalGridColor"]/*' />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHorizontalGridColor()
		{
			return !horizontalGridState.IsFromAmbient;
		}

		/// <summary>
		/// Repaints the grid for a highlight change. Global mode changes are only recorded. pt
		/// starts at series -1, point -1 with ForcePoint set and is handed to the resolver; the
		/// code afterwards reads pt.Series and pt.Point as the item to show. When nothing can be
		/// determined, the whole grid repaints. A specific item outside the window scrolls it into
		/// view and repaints fully; otherwise only its cell area is invalidated.
		/// </summary>
		void HighlightOwner.HandleHighlight(object sender, HighlightEventArgs args)
		{
			IHighlightResolver resolver;
			SeriesPointInfo pt;
			Highlightable status;
			bool canHighlight, update;
			int nRow, nCol;
			Rectangle rectangle;

			HighlightModes mode = args.Mode;
			if ((mode & HighlightModes.GlobalChange) != 0)
			{
				this.highlightAttributes.SetHighlightMode(mode);
				return;
			}

			resolver = this.highlightAttributes.HighlightManager.Resolver;
			if ((args.Mode & HighlightModes.Transition) != 0)
			{
				// During a transition, the item comes from the event rather than from the
				// manager's current resolver.
				resolver = args.Resolver;
			}

			pt = new SeriesPointInfo();
			pt.Series = -1;
			pt.Point = -1;
			pt.ForcePoint = true;
			status = resolver.CanHighlight(HighlightType.SeriesPoint, pt);
			if (status == Highlightable.No)
			{
				bool seriesKnown = (resolver.CanHighlight(HighlightType.Series, pt) & Highlightable.Unknown) == 0;
				bool pointKnown = (resolver.CanHighlight(HighlightType.Point, pt) & Highlightable.Unknown) == 0;
				canHighlight = pointKnown || seriesKnown;
			}
			else
			{
				canHighlight = (status & Highlightable.Unknown) == 0;
			}

			if (!canHighlight)
			{
				Repaint();
				return;
			}

			this.GetCellIndices(pt.Series, pt.Point, out nRow, out nCol);

			if (pt.Series != -1 || pt.Point != -1)
			{
				int deltaColumn = 0;
				if (nCol != 0)
				{
					deltaColumn = ComputeAlignedPosition(columnScroll.firstIndex, columnScroll.visibleCount, columnScroll.totalCount, nCol);
				}

				int deltaRow = 0;
				// Row 0 with a header is the header row, which never scrolls.
				if (nRow != 0 || !this.showHeader)
				{
					deltaRow = ComputeAlignedPosition(rowScroll.firstIndex, rowScroll.visibleCount, rowScroll.totalCount, nRow);
				}

				if (deltaColumn != 0 || deltaRow != 0)
				{
					columnScroll.firstIndex += deltaColumn;
					columnScroll.UpdatePosition();
					rowScroll.firstIndex += deltaRow;
					rowScroll.UpdatePosition();
					Repaint();
					return;
				}
			}

			update = false;
			rectangle = this.GetCellBounds(nRow, nCol);
			// A whole point or series stretches the repaint area to the bar edge along its line
			// and forces an immediate update.
			if (pt.Series == -1)
			{
				if (this.isVerticalChart)
				{
					rectangle.Width = Width - rectangle.Left;
				}
				else
				{
					rectangle.Height = Height - rectangle.Top;
				}
				update = true;
			}
			else if (pt.Point == -1)
			{
				if (this.isVerticalChart)
				{
					rectangle.Height = Height - rectangle.Top;
				}
				else
				{
					rectangle.Width = Width - rectangle.Left;
				}
				update = true;
			}

			// The area grows by a pixel on each side so the grid lines around the cell repaint
			// too.
			rectangle.X -= 1;
			rectangle.Width += 1;
			rectangle.Inflate(1, 1);

			// Two-row series cover both the X and the Y row.
			if (this.hasAxisLabels)
			{
				if (this.isVerticalChart)
				{
					rectangle.Width *= 2;
				}
				else
				{
					rectangle.Height *= 2;
				}
			}

			this.Repaint(rectangle);

			if (update)
			{
				Control.Update();
			}
		}

		/// <summary>
		/// Returns the scroll delta that brings a 1-based index into the window first &lt; index
		/// &lt;= first + visible, centred, or 0 when it is already inside. Example: first 0,
		/// visible 5, total 20, index 9 gives 9 - 5 + 2 = 6, so rows 7 to 11 show. Backwards: first
		/// 10, index 4 gives 4 - 10 - 1 - 2 = -9, so first becomes 1. The result is kept within 0
		/// to total - visible.
		/// </summary>
		private static int ComputeAlignedPosition(int first, int visible, int total, int index)
		{
			int last = first + visible;
			if (index > first || first <= 0)
			{
				if (index <= last)
					return 0;
			}

			int delta;
			if (index <= first)
			{
				delta = index - first - 1;
			}
			else
			{
				delta = index - last;
			}

			if (index > last)
			{
				delta += visible / 2;
				if (delta + first + visible > total)
					delta = total - first - visible;
			}
			else
			{
				delta -= visible / 2;
				if (delta + first < 0)
					delta = -first;
			}

			return delta;
		}

		/// <summary>
		/// Scroll and selection state for one grid direction, shared by layout, painting, hit
		/// testing and editing.
		/// </summary>
		internal struct ScrollState
		{
			/// <summary>
			/// Number of data rows or columns, without the header or label column.
			/// </summary>
			public int totalCount;
			/// <summary>
			/// Number of data cells scrolled off before the window.
			/// </summary>
			public int firstIndex;
			/// <summary>
			/// Number of data cells in the window: -1 before layout and at least 1 after.
			/// </summary>
			public int visibleCount;
			/// <summary>
			/// On rowScroll, the width of the label column including marker room and borders.
			/// </summary>
			public int sizeOffset;
			public ILegendItemCollection legendItems;
			/// <summary>
			/// Marker room added to the labels of this direction.
			/// </summary>
			public int pixelOffset;
			/// <summary>
			/// Null whenever this direction does not scroll.
			/// </summary>
			public EmbeddedScrollBar scrollBar;
			/// <summary>
			/// Selected grid index, where 0 is the header or label cell, or -1 for no selection.
			/// </summary>
			public int selectedIndex;

			/// <summary>
			/// Creates the bar once, then sets its position and its thumb proportion and range.
			/// Example: 6 of 10 visible gives a proportion of 0.6 and a range of 4.
			/// </summary>
			public void InitializeScrollBar(IScrollBarContainer container, int size, EmbeddedScrollBar.Flags flags)
			{
				if (this.scrollBar == null)
				{
					this.scrollBar = new EmbeddedScrollBar(container);
				}

				this.scrollBar.Position = this.firstIndex;
				this.scrollBar.Initialize(size, (double)this.visibleCount / (double)totalCount, totalCount - this.visibleCount, flags);
			}

			public void UpdatePosition()
			{
				if (this.scrollBar != null)
				{
					this.scrollBar.Position = this.firstIndex;
				}
			}
		}

		/// <summary>
		/// Presents the shared X values as a label collection, so the header row shows them
		/// formatted and edits write them back into X.
		/// </summary>
		private class AxisLabels : ILabelCollection
		{
			private IData data;
			private ValueFormat valueFormat;

			public AxisLabels(Axis axis, IData data)
			{
				valueFormat = axis.GetActiveValueFormat();
				this.data = data;
			}

			string ILabelCollection.this[int index]
			{
				get
				{
					double value = data.X[index];
					if (!DataValues.IsHiddenValue(value))
					{
						return valueFormat.FormatNumber(value);
					}
					return string.Empty;
				}
				// A negative index is folded back, for example -1 becomes 0 and -3 becomes 2.
				// Empty text stores Chart.Hidden. Text that fails to parse, or a value equal to the old
				// one, is ignored.
				set
				{
					if (index < 0)
					{
						index = -(index + 1);
					}

					double newValue;
					try
					{
						double oldValue = data.X[index];
						if (string.IsNullOrEmpty(value))
						{
							newValue = Chart.Hidden;
						}
						else
						{
							newValue = valueFormat.Parse(value);
						}

						if (newValue == oldValue)
						{
							return;
						}
					}
					catch (FormatException)
					{
						return;
					}

					// The value goes straight into X; SetCellValue, which calls this, then marks
					// the layout stale and repaints.
					data.X[index] = newValue;
				}
			}

			/// <summary>
			/// Counts every point, hidden values included.
			/// </summary>
			int ILabelCollection.CountNotEmpty
			{
				get
				{
					return data.Points;
				}
			}

			int ILabelCollection.Count
			{
				get
				{
					return data.Points;
				}
			}

			bool ILabelCollection.IsEmpty
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// Reports an empty size and no multiline text.
			/// </summary>
			public Size GetTextExtent(IGraphicsEx gx, Font font, bool measureAll, out bool multiline)
			{
				multiline = false;
				return Size.Empty;
			}

			public void Clear()
			{
			}
		}
	}
}
