/*
 * Moves chart state and images in and out of files and streams, paints the chart onto
 * caller-supplied surfaces, and answers the colour, scale, series and axis queries that child
 * elements make through the ambient interfaces. Export and import choose a persister or reader by
 * FileFormat and route it through SerializeState. Text, bitmap and metafile output skip
 * SerializeState and write directly to the stream. Painting, marker projection and zoom all rely
 * on the shared scaleInfo, which must be refreshed through ComputeDefaultBounds or RefreshAll
 * before its rectangles are read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using DravoTec.WinForms.DataProviders;
using DravoTec.WinForms.Internal;
namespace DravoTec.WinForms;

public partial class Chart : Control, IDeserializationCallback, IFrameClient, IAdornmentHost, IContainerX, IDualData, IDataAmbient, IPaintDCHost, IPersistable, ISerializable, ISupportInitialize, IChartConfig
{
	/// <summary>
	/// The message table is created on first use; a null message removes the key instead of storing
	/// null, and every call schedules a size update because message text can change layout.
	/// </summary>
	public void SetMessageText(string key, string message)
	{
		if (messages == null)
		{
			messages = new System.Collections.Hashtable();
		}
		if (message != null)
		{
			messages[key] = message;
		}
		else
		{
			messages.Remove(key);
		}
		RepaintFor(RepaintFlags.UpdateSize);
	}

	public string GetMessageText(string key)
	{
		return ((IAmbient)this).GetStringFromTable(key);
	}

	public string ExpandMacros(string mask, int series, int point, bool inPoint)
	{
		string str = mask;
		// inPoint picks whether macros resolve against a single point or the whole series.
		HitType hit = (inPoint ? HitType.Point : HitType.Series);
		return GetInfoString(str, hit, series, point, GetInfoStringFlag.None);
	}

	private Bitmap RenderToBitmap(Stream stream, Size size, ImageFormat format)
	{
		Bitmap bitmap = null;
		PaintBar paintBar = PaintBar.Background | PaintBar.Border;
		// Antialiasing is on unless the chart state carries NoAntialias.
		if ((stateFlags & ChartState.NoAntialias) == 0)
		{
			paintBar |= PaintBar.Antialias;
		}
		bitmap = frame.PaintToBitmap(size, paintBar);
		// When a stream is given, the image is written to it and disposed, and null is returned.
		// Without a stream the caller gets the bitmap and must dispose it.
		if (stream != null)
		{
			bitmap.Save(stream, format);
			bitmap.Dispose();
			bitmap = null;
		}
		return bitmap;
	}

	private Size GetExportSize()
	{
		// An empty ExportImageSize means "use the control's current size".
		if (!ExportImageSize.IsEmpty)
		{
			return ExportImageSize;
		}
		return Size;
	}

	internal Bitmap ExportBitmap(Stream stream)
	{
		return RenderToBitmap(stream, GetExportSize(), ImageFormat.Bmp);
	}

	private Metafile RenderToMetafile(Stream stream, Size size, Graphics graphics)
	{
		Metafile metafile = null;
		// The device context is only needed to create the metafile's reference frame, so it is
		// released before painting into the metafile.
		IntPtr hdc = graphics.GetHdc();
		Rectangle rect = new Rectangle(new Point(0, 0), size);
		if (stream != null)
		{
			metafile = new Metafile(stream, hdc, rect, MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
		}
		else
		{
			metafile = new Metafile(hdc, rect, MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
		}
		graphics.ReleaseHdc(hdc);
		frame.PaintToMetafile(metafile, size);
		// The passed Graphics is disposed here, so callers hand over ownership, as ExportMetafile
		// does with its freshly created wrapper's Graphics.
		graphics.Dispose();
		// As with bitmaps, a stream target gets the metafile written and disposed, and null is
		// returned; otherwise the live metafile goes back to the caller.
		if (stream != null)
		{
			metafile.Dispose();
			metafile = null;
		}
		return metafile;
	}

	internal Metafile ExportMetafile(Stream stream)
	{
		IGraphicsEx graphicsEx = CreateGraphicsEx();
		return RenderToMetafile(stream, GetExportSize(), graphicsEx.Graphics);
	}

	private void WriteExportData(Stream stream, Encoding encoding)
	{
		if (dataValues2 != null)
		{
			dataValues2.ExportText(stream, encoding, HasChartStyle(ChartStyles.ExportXValues));
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public void Export(IPersistBase pers, FileContents fileContents)
	{
		// The content mask must be set on the persister before SerializeState runs, since it
		// decides which parts are written.
		pers.FileContents = (int)fileContents;
		SerializeState(true, pers);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public void Import(IPersistBase pers)
	{
		SerializeState(false, pers);
	}

	public void Export(FileFormat format, string fileName)
	{
		Stream stream = File.Create(fileName);
		Export(format, stream);
		stream.Close();
	}

	public void Import(FileFormat format, string fileName)
	{
		// The file is opened read-only with read sharing, and the finally block closes it even if
		// the import throws.
		Stream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
		try
		{
			Import(format, stream);
		}
		finally
		{
			stream.Close();
		}
	}

	private void WriteToFormat(FileFormat format, Stream stream)
	{
		IPersistBase pers = null;
		PersFlags flags = PersFlags.None;
		FileContents fileContents = dataFileContents;
		switch (format)
		{
		default:
			throw new InvalidEnumArgumentException("format", (int)format, typeof(FileFormat));
		case FileFormat.Binary:
			pers = new BinarySerializer(stream);
			break;
		case FileFormat.BinaryTemplate:
			pers = new BinarySerializer(stream);
			// Templates use the same binary writer as full saves but a different content mask.
			fileContents = templateFileContents;
			break;
		case FileFormat.Xml:
			flags = PersFlags.Verbose;
			// XML output is verbose unless the AssemblyNameOnly chart style clears that flag.
			if ((chartStyles & ChartStyles.AssemblyNameOnly) != 0)
			{
				flags &= ~PersFlags.Verbose;
			}
			pers = new XmlTextPersist(stream, Culture, flags);
			break;
		case FileFormat.Text:
			// Text, bitmap and metafile output write straight to the stream and return before the
			// persister step below.
			WriteExportData(stream, Encoding.Unicode);
			return;
		case FileFormat.Bitmap:
			ExportBitmap(stream);
			return;
		case FileFormat.Metafile:
			ExportMetafile(stream);
			return;
		}
		Export(pers, fileContents);
	}

	public void Import(FileFormat format, Stream stream)
	{
		IPersistBase pers = null;
		switch (format)
		{
		case FileFormat.Binary:
			pers = new BinaryPersistenceReader(stream);
			break;
		case FileFormat.BinaryTemplate:
			pers = new BinaryPersistenceReader(stream);
			pers.Flags |= PersFlags.Template;
			break;
		case FileFormat.Xml:
			pers = new XmlNodePersist(stream, this, Culture);
			// XML import reads with the data content mask, while binary import relies on whatever
			// the stream itself carries.
			pers.FileContents = (int)dataFileContents;
			break;
		case FileFormat.Text:
		{
			StreamReader importedFile = new StreamReader(stream);
			try
			{
				// The finally block still runs after this return, so the reader is closed and
				// DataSource is reset to null in every case.
				DataSource = new TextProvider(importedFile);
				return;
			}
			finally
			{
				importedFile.Close();
				DataSource = null;
			}
		}
		default:
			throw new InvalidEnumArgumentException(string.Format(Culture, "Invalid format value ({0})", format.ToString()));
		}
		Import(pers);
	}

	public void Export(Stream stream)
	{
		Export(FileFormat.Binary, stream);
	}

	public void Import(Stream stream)
	{
		Import(FileFormat.Binary, stream);
	}

	public void Reset()
	{
		ApplyChangeFlags(ChartChangeFlags.Reset);
		using (DefaultPersister persister = new DefaultPersister(PersFlags.None))
		{
			// The mask is handed to the default persister before importing its defaults.
			persister.SetContentMask(1048575);
			Import(persister);
		}
		// After defaults are loaded, random data (if present) is reset and the legend is forced
		// visible, then scale and everything else are repainted.
		randomData?.Reset();
		LegendBox.Visible = true;
		RepaintFor(RepaintFlags.UpdateScale | RepaintFlags.ResetAll);
	}

	public Point MarkerToPixel(int series, int point)
	{
		ComputeDefaultBounds();
		// Galleries without axes have no projected marker position, so Point.Empty is returned.
		if ((scaleInfo.m_dwTypeProp & GalleryProp.Axis) == 0)
		{
			return Point.Empty;
		}
		GalleryPaintMark paintMark = new GalleryPaintMark(this, true, true);
		// A wrapper around a null Graphics is enough here because m_bPaint is cleared below and
		// ProcessPoints only computes positions.
		paintMark.m_gx = new GraphicsEx((Graphics)null);
		paintMark.InitializePaint(true);
		// Negative indices are clamped to 0.
		paintMark.m_currentSeries = Math.Max(series, 0);
		paintMark.m_currentPoint = Math.Max(point, 0);
		paintMark.BeginLoop();
		// In cluster mode the series index selects the cluster; otherwise it selects the side.
		// This decides where along depth the marker is placed before projection.
		if (paintMark.IsFlag(AttributesFlags.Cluster))
		{
			paintMark.m_nSide = 0;
			paintMark.m_nCluster = paintMark.m_currentSeries;
		}
		else
		{
			paintMark.m_nSide = paintMark.m_currentSeries;
			paintMark.m_nCluster = 0;
		}
		paintMark.m_bPaint = false;
		paintMark.ProcessPoints(out _, out _);
		Point result = paintMark.m_engine3D.Project(ref paintMark.m_p3DMarker);
		paintMark.ReleaseResources();
		return result;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public void Paint(IGraphicsEx gx, Rectangle r, PaintStyles paintFlags)
	{
		PaintBar paintBar = (PaintBar)paintFlags;
		if ((paintBar & PaintBar.Transparent) == 0)
		{
			paintBar |= PaintBar.Background;
		}
		// Print coordinates arrive in page units; both corners are converted to device pixels, the
		// page unit is switched to pixels, and the printer DPI is recorded in scaleInfo.
		if ((paintFlags & PaintStyles.Print) != 0)
		{
			Graphics graphics = gx.Graphics;
			Point[] array = new Point[2]
			{
				new Point(r.X, r.Y),
				new Point(r.Right, r.Bottom)
			};
			graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.Page, array);
			r.X = array[0].X;
			r.Y = array[0].Y;
			r.Width = array[1].X - array[0].X;
			r.Height = array[1].Y - array[0].Y;
			graphics.PageUnit = GraphicsUnit.Pixel;
			scaleInfo.m_nLogX = (short)graphics.DpiX;
			scaleInfo.m_nLogY = (short)graphics.DpiY;
			// The print flags are set only when at least one DPI value is non-zero.
			if (scaleInfo.m_nLogX != 0 || scaleInfo.m_nLogY != 0)
			{
				paintBar |= PaintBar.Print;
				scaleInfo.m_flags |= ScaleFlags.Print;
			}
		}
		// A pending scale update is applied once before painting and then cleared, so repeated
		// paints do not refresh again.
		if ((scaleInfo.m_pendingUpdates & RepaintFlags.UpdateScale) != 0)
		{
			scaleInfo.RefreshAll();
			scaleInfo.m_pendingUpdates &= ~RepaintFlags.UpdateScale;
		}
		// Only the client area is painted when Client is set without Frame; any other combination
		// goes through the frame.
		if ((paintBar & (PaintBar.Client | PaintBar.Frame)) == PaintBar.Client)
		{
			((IFrameClient)this).PaintClient(paintBar, gx, ref r);
		}
		else
		{
			frame.PaintToGraphics(gx, ref r, paintBar);
		}
		// DPI values are zeroed after every paint so a print pass does not leak into later screen
		// paints.
		scaleInfo.m_nLogX = scaleInfo.m_nLogY = 0;
	}

	public void Paint(Graphics g, Rectangle r, PaintStyles paintFlags)
	{
		UpdateLayout(false, false, true);
		IGraphicsEx gx = new GraphicsEx(g, false);
		Paint(gx, r, paintFlags);
		((IDisposable)gx).Dispose();
	}

	public void ZoomToPercentage(int percentage)
	{
		Zoom = false;
		ComputeDefaultBounds();
		Rectangle rect = scaleInfo.m_rcChart;
		// num is the fraction to grow each side. For 200 percent, num = (0.5 - 1) / 2 = -0.25, so
		// a 400-pixel-wide chart shrinks by 100 per side to its middle 200 pixels. For 50 percent,
		// num = 0.5 and it grows to 800.
		double num = (100.0 / percentage - 1.0) / 2.0;
		rect.Inflate((int)((double)rect.Width * num), (int)((double)rect.Height * num));
		// Zoom is switched off first so ComputeDefaultBounds measures the unzoomed chart, then
		// switched back on before the new window is applied.
		Zoom = true;
		ApplyUserZoom(rect.X, rect.Y, rect.Right, rect.Bottom);
		ComputeDefaultBounds();
	}

	public void ZoomToWindow(int x1, int y1, int x2, int y2)
	{
		UpdateSizeNow();
		ApplyUserZoom(x1, y1, x2, y2);
	}

	private void UpdateLayout(bool copyState, bool applyKey, bool applyBackground)
	{
		// The persisted flag is read before TryApplyKey so the second check sees its earlier
		// value.
		bool persisted = layoutManager.HasPersistedFlag();
		if (layoutManager.TryApplyKey(applyKey))
		{
			return;
		}
		if (applyKey && persisted)
		{
			return;
		}
		// layoutManager is replaced by a copy; afterwards either the background is applied or the
		// copy is marked validated, never both.
		layoutManager = layoutManager.CopyForValidation(true, copyState);
		if (applyBackground)
		{
			ApplyBackground();
			return;
		}
		layoutManager.MarkValidated();
	}

	internal void ApplyBackground()
	{
		UpgradeAdornment adornment = frame.Background as UpgradeAdornment;
		// Without the persisted flag, any existing UpgradeAdornment gives the frame back. With the
		// flag and no adornment, one is created and hooked onto the frame.
		if (!layoutManager.HasPersistedFlag())
		{
			if (adornment != null)
			{
				adornment.RestoreFrame();
			}
		}
		else if (adornment == null)
		{
			adornment = new UpgradeAdornment(this);
			adornment.HookFrame();
		}
	}

	internal int NagMessageHeight
	{
		get
		{
			// The height is 15 only when a message exists and the key cannot be applied; otherwise
			// it is 0.
			if (layoutManager.GetNagMessage() != null && !layoutManager.TryApplyKey(true))
			{
				return 15;
			}
			return 0;
		}
	}

	System.Drawing.Font IAmbientDisplay.AmbientFont => Font;

	Color IAmbientDisplay.GetElementColor(ElementColor element)
	{
		switch (element)
		{
		case ElementColor.BackColor:
			if (!ambientBackColor.IsFromAmbient)
			{
				return ambientBackColor.Get(this);
			}
			// BackColor from the ambient source is looked up by the stored element, not by the
			// requested one.
			return palette.GetElementColor(ambientBackColor.Element);
		case ElementColor.ForeColor:
			if (!ambientForeColor.IsFromAmbient)
			{
				return ambientForeColor.Get(this);
			}
			return palette.GetElementColor(element);
		case ElementColor.BorderColor:
		// These five elements all share the border colour override.
		case ElementColor.GridColor:
		case ElementColor.TickColor:
		case ElementColor.AxisColor:
		case ElementColor.TextureColor:
			if (!ambientBorderColor.IsFromAmbient)
			{
				return ambientBorderColor.Get(this);
			}
			return palette.GetElementColor(element);
		default:
			return palette.GetElementColor(element);
		}
	}

	void IAmbientDisplay.Repaint()
	{
		RepaintFor(RepaintFlags.UpdateSize);
	}

	int IAmbientDisplay.LogicalToPhysical(int value)
	{
		return scaleInfo.LogicalToPhysical(value);
	}

	void IFrameAmbient.UpdateMargin(RepaintFlags flags)
	{
		RepaintFor(flags | RepaintFlags.UpdateMargin | RepaintFlags.UpdateSize);
	}

	void IFrameAmbient.GetMargins(ref Size topLeft, ref Size bottomRight)
	{
		scaleInfo.GetChartMargins(ref topLeft, ref bottomRight);
	}

	bool IFrameAmbient.IsSerializing => IsSerializing;

	void IAmbient.Repaint(RepaintFlags flags)
	{
		RepaintFor(flags);
	}

	void IAmbientDisplay.RecalcLayout()
	{
		RepaintFor(RepaintFlags.UpdateScale | RepaintFlags.UpdateLayout);
	}

	Color IAmbient.GetPaletteColor(int index)
	{
		return palette.Colors[index];
	}

	Color IAmbient.GetDefaultSeriesColor(int series)
	{
		return palette.GetSeriesColor(series);
	}

	internal Color GetDefaultSeriesColor(int series)
	{
		return ((IAmbient)this).GetDefaultSeriesColor(series);
	}

	CultureInfo IAmbient.Culture => Culture;

	bool IAmbient.DesignMode => IsDesignMode;

	string IAmbient.GetStringFromTable(string key)
	{
		return LookupResource(key);
	}

	bool IAmbient.IsSeriesVisible(int series)
	{
		return GetSeriesAttributes(series).Visible;
	}

	bool IAmbient.IsSeriesStacked(int series)
	{
		SeriesAttributes attributes = GetSeriesAttributes(series);
		if ((attributes.TypeProp & GalleryProp.Stacked) == 0)
		{
			return false;
		}
		return attributes.Stacked;
	}

	void IAmbient.GetSeriesAxes(int series, out AxisX axisX, out AxisY axisY)
	{
		SeriesAttributes attributes = GetSeriesAttributes(series);
		axisX = attributes.AxisX;
		axisY = attributes.AxisY;
	}

	void IAmbient.ReplaceAxis(Axis oldAxis, Axis newAxis)
	{
		foreach (SeriesAttributes item in Series)
		{
			// Each series gets at most one axis replaced, because X is checked before Y with else.
			if (item.AxisX == oldAxis)
			{
				item.AxisX = (AxisX)newAxis;
			}
			else if (item.AxisY == oldAxis)
			{
				item.AxisY = (AxisY)newAxis;
			}
		}
		// The global attributes follow the same rule: X takes priority and returns early.
		if (globalAttributes.AxisX == oldAxis)
		{
			globalAttributes.AxisX = (AxisX)newAxis;
			return;
		}
		if (globalAttributes.AxisY == oldAxis)
		{
			globalAttributes.AxisY = (AxisY)newAxis;
		}
	}

	ICommand IAmbient.GetCommand(CommandId id)
	{
		// Command ids are offset by 29440 to form the collection index, so an id of 29443 maps to
		// index 3.
		return ((ICommandCollection)Commands).GetCommandFromIndex((int)id - 29440);
	}

	ScaleInfoBase IAmbient.ScaleInfo => scaleInfo;

	AttributesBase IAmbient.GlobalAttributes => globalAttributes.Attributes;
}
