/*
 * Holds the drawing attributes of one chart series or point: colours, borders, lines, markers,
 * labels, axes and gallery type. Many of them can be read and written through a numeric
 * AttributeCode. GetAttribute and SetAttribute map each code to a field, a nested struct member or
 * a bit in flags. Each successful SetAttribute also records the code's MultiFlag bit in
 * multiMaskSet. Clone gives an independent copy of the value fields but shares the referenced
 * objects.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DravoTec.WinForms.Internal;

public sealed class AttributesBase
{
	/// <summary>
	/// Bit set read and written through IsFlag and SetFlag. Visibility and border visibility are
	/// stored here as inverted bits.
	/// </summary>
	public AttributesFlags flags;

	public short volume;

	public BorderEffect borderEffect;

	public BarShape barShape;

	public Image image;

	public FillMode fillMode;

	public Color color;

	public Color alternateColor;

	public HatchStyle pattern;

	public Link link;

	public short sliceSeparation;

	public LineInfo border;

	public LineInfo line;

	public short markerSize;

	public MarkerShape markerShape;

	public PointLabelAttributesBase pointLabels;

	public AxisX axisX;

	public AxisY axisY;

	public string text;

	public Stacked stacked;

	public Gallery gallery;

	public short markerStep;

	public Font markerFont;

	public int seriesIndex;

	public int pointIndex;

	/// <summary>
	/// Cleared by Clone, so a copy never points back at its original's source.
	/// </summary>
	public object source;

	/// <summary>
	/// Reset to zero by Clone. multiMaskSet, by contrast, is copied unchanged.
	/// </summary>
	public MultiFlag multiMask;

	public MultiFlag multiMaskSet;

	public IGalleryType galleryType;

	public IGalleryTypeEx galleryTypeEx;

	public int galleryIndex;

	public GalleryProp typeProp;

	/// <summary>
	/// Matches the shape the constructor assigns.
	/// </summary>
	public const MarkerShape MarkerShapeDefault = MarkerShape.Marble;

	public const BorderEffect BorderEffectDefault = BorderEffect.Dark;

	/// <summary>
	/// Indexed by the integer value of an AttributeCode, so the entry order must follow
	/// AttributeCode's numeric order. Codes that share an entry set the same bit. The closing zero
	/// entry adds no bit. A code outside 0 to 43 makes the lookup throw IndexOutOfRangeException.
	/// </summary>
	private static MultiFlag[] multiFlagMap = new MultiFlag[44]
	{
		MultiFlag.CylSides,
		MultiFlag.MarkerShape,
		MultiFlag.MarkerSize,
		MultiFlag.Picture,
		MultiFlag.Volume,
		MultiFlag.BorderWidth,
		MultiFlag.BorderStyle,
		MultiFlag.BorderWidth,
		MultiFlag.BorderStyle,
		MultiFlag.BorderColor,
		MultiFlag.PointLabelAlignment,
		MultiFlag.PointLabelAngle,
		MultiFlag.FillMode,
		MultiFlag.BorderEffect,
		MultiFlag.Color,
		MultiFlag.BkColor,
		MultiFlag.Link,
		MultiFlag.MarkerStep,
		MultiFlag.Stacked,
		MultiFlag.AxisY,
		MultiFlag.AxisX,
		MultiFlag.Gallery,
		MultiFlag.Pattern,
		MultiFlag.Visible,
		MultiFlag.Border,
		MultiFlag.PointLabels,
		MultiFlag.SeparateSlice,
		MultiFlag.PointLabelTextColor,
		MultiFlag.PointLabelBackColor,
		MultiFlag.PointLabelBorderColor,
		MultiFlag.PointLabelBorderWidth,
		MultiFlag.PointLabelFont,
		MultiFlag.Tag,
		MultiFlag.Text,
		MultiFlag.LineCap,
		MultiFlag.LineCap,
		MultiFlag.InternalBorder,
		MultiFlag.MarkerFont,
		MultiFlag.PointLabelAlignment,
		MultiFlag.PointLabelAlignment,
		MultiFlag.PointLabels,
		MultiFlag.PointLabels,
		MultiFlag.Border,
		(MultiFlag)0L
	};

	public AttributesBase()
	{
		// line and border are structs held in place, so their members can be assigned directly
		// without copying them back.
		line.width = 2;
		border.width = 1;
		flags = AttributesFlags.None;
		volume = 75;
		// The label struct is reset first and then only its two alignments are given non-zero
		// defaults, Center and Far. PointLabelAttributesBase.Serialize uses the same two values as
		// its defaults.
		pointLabels = default(PointLabelAttributesBase);
		pointLabels.alignment = StringAlignment.Center;
		pointLabels.lineAlignment = StringAlignment.Far;
		fillMode = FillMode.Solid;
		color = Color.Empty;
		alternateColor = Color.Empty;
		gallery = Gallery.Lines;
		stacked = Stacked.No;
		markerStep = 1;
		markerShape = MarkerShape.Marble;
		markerSize = 3;
		borderEffect = BorderEffect.Dark;
		text = string.Empty;
		barShape = BarShape.Rectangle;
		// -1 matches no HatchStyle member. It is kept as is and can be read back through
		// GetAttribute(Pattern).
		pattern = (HatchStyle)(-1);
	}

	public AttributesBase Clone()
	{
		// A shallow copy: the line, border and pointLabels structs are copied, while the image,
		// the fonts, the gallery interfaces and other reference fields stay shared with the
		// original.
		AttributesBase result = (AttributesBase)MemberwiseClone();
		result.source = null;
		result.multiMask = (MultiFlag)0L;
		return result;
	}

	public bool IsFlag(AttributesFlags flag)
	{
		// True when any bit of the given mask is set, so a combined mask matches if even one of
		// its flags is on.
		if ((flags & flag) != 0)
		{
			return true;
		}
		return false;
	}

	public void SetFlag(AttributesFlags flag, bool set)
	{
		if (set)
		{
			flags |= flag;
		}
		else
		{
			flags &= ~flag;
		}
	}

	public int GetReqSeries()
	{
		// Requires galleryType to be assigned. The answer depends on the galleryIndex currently
		// stored.
		return galleryType.GetNumSeries(galleryIndex);
	}

	/// <summary>
	/// Returns the boxed field value for the code. For example, after SetAttribute(Visible, false)
	/// the HideSeries bit is on, and this method returns false for Visible. Tag always yields null
	/// and DelayedMultiMask a boxed int 0. Any code not listed throws ArgumentException.
	/// </summary>
	public object GetAttribute(AttributeCode attributeCode)
	{
		switch (attributeCode)
		{
		case AttributeCode.Volume:
			return volume;
		case AttributeCode.SeparateSlice:
			return sliceSeparation;
		case AttributeCode.Gallery:
			return gallery;
		case AttributeCode.AxisX:
			return axisX;
		case AttributeCode.Border_Width:
			return border.width;
		case AttributeCode.AxisY:
			return axisY;
		case AttributeCode.MarkerFont:
			return markerFont;
		case AttributeCode.Picture:
			return image;
		case AttributeCode.PointLabels_Format:
			return pointLabels.format;
		case AttributeCode.PointLabels_RichText:
			return pointLabels.richText;
		case AttributeCode.MarkerSize:
			return markerSize;
		case AttributeCode.Color:
			return color;
		case AttributeCode.Line_StartCap:
			return line.startCap;
		case AttributeCode.Line_Width:
			return line.width;
		case AttributeCode.Border_Color:
			return border.color;
		case AttributeCode.PointLabels_Offset:
			return pointLabels.offset;
		case AttributeCode.PointLabels_BorderWidth:
			return pointLabels.borderWidth;
		case AttributeCode.Border_Effect:
			return borderEffect;
		case AttributeCode.AlternateColor:
			return alternateColor;
		case AttributeCode.Border_Visible:
			return !IsFlag(AttributesFlags.NoBorders);
		case AttributeCode.Link:
			return link;
		case AttributeCode.PointLabels_LineAlignment:
			return pointLabels.lineAlignment;
		case AttributeCode.Border_Style:
			return border.dashStyle;
		case AttributeCode.Tag:
			return null;
		case AttributeCode.PointLabels_Alignment:
			return pointLabels.alignment;
		case AttributeCode.Pattern:
			return pattern;
		case AttributeCode.MarkerStep:
			return markerStep;
		case AttributeCode.PointLabels_Angle:
			return pointLabels.angle;
		case AttributeCode.Line_Style:
			return line.dashStyle;
		case AttributeCode.BarShape:
			return barShape;
		case AttributeCode.MarkerShape:
			return markerShape;
		case AttributeCode.Stacked:
			return stacked;
		case AttributeCode.PointLabels_TextColor:
			return pointLabels.textColor;
		case AttributeCode.PointLabels_BackColor:
			return pointLabels.backColor;
		case AttributeCode.PointLabels_BorderColor:
			return pointLabels.borderColor;
		case AttributeCode.PointLabels_Font:
			return pointLabels.font;
		case AttributeCode.Visible:
			return !IsFlag(AttributesFlags.HideSeries);
		case AttributeCode.FillMode:
			return fillMode;
		case AttributeCode.PointLabels_Visible:
			return pointLabels.visible;
		case AttributeCode.Border_UseForLines:
			return IsFlag(AttributesFlags.UseBorderForLines);
		case AttributeCode.Border_BetweenSegments:
			return IsFlag(AttributesFlags.InternalBorder);
		case AttributeCode.Text:
			return text;
		case AttributeCode.Line_EndCap:
			return line.endCap;
		case AttributeCode.DelayedMultiMask:
			return 0;
		default:
			throw new ArgumentException(Chart.GetResourceString("ErrAttrCode"));
		}
	}

	/// <summary>
	/// Unboxes thisValue to the field's exact type, so a short field needs a boxed short: a boxed
	/// int for Volume throws InvalidCastException. The three visibility-style codes write bits in
	/// flags, and Visible and Border_Visible are stored inverted.
	/// </summary>
	public void SetAttribute(AttributeCode attributeCode, object thisValue)
	{
		switch (attributeCode)
		{
		case AttributeCode.Volume:
			volume = (short)thisValue;
			break;
		case AttributeCode.SeparateSlice:
			sliceSeparation = (short)thisValue;
			break;
		case AttributeCode.PointLabels_Format:
			pointLabels.format = (string)thisValue;
			break;
		case AttributeCode.Gallery:
			gallery = (Gallery)thisValue;
			break;
		case AttributeCode.Line_Width:
			line.width = (short)thisValue;
			break;
		case AttributeCode.AxisY:
			axisY = (AxisY)thisValue;
			break;
		case AttributeCode.Border_Width:
			border.width = (short)thisValue;
			break;
		case AttributeCode.AxisX:
			axisX = (AxisX)thisValue;
			break;
		case AttributeCode.Picture:
			image = (Image)thisValue;
			break;
		case AttributeCode.MarkerFont:
			markerFont = (Font)thisValue;
			break;
		case AttributeCode.PointLabels_RichText:
			pointLabels.richText = (bool)thisValue;
			break;
		case AttributeCode.MarkerSize:
			markerSize = (short)thisValue;
			break;
		case AttributeCode.PointLabels_LineAlignment:
			pointLabels.lineAlignment = (StringAlignment)thisValue;
			break;
		case AttributeCode.Border_Color:
			border.color = (Color)thisValue;
			break;
		case AttributeCode.Line_StartCap:
			line.startCap = (LineCap)thisValue;
			break;
		case AttributeCode.Color:
			color = (Color)thisValue;
			break;
		case AttributeCode.PointLabels_Offset:
			pointLabels.offset = (Point)thisValue;
			break;
		case AttributeCode.Link:
			link = (Link)thisValue;
			break;
		case AttributeCode.PointLabels_BorderColor:
			pointLabels.borderColor = (Color)thisValue;
			break;
		case AttributeCode.PointLabels_BorderWidth:
			pointLabels.borderWidth = (short)thisValue;
			break;
		case AttributeCode.Border_Effect:
			borderEffect = (BorderEffect)thisValue;
			break;
		case AttributeCode.PointLabels_Alignment:
			pointLabels.alignment = (StringAlignment)thisValue;
			break;
		case AttributeCode.FillMode:
			fillMode = (FillMode)thisValue;
			break;
		case AttributeCode.Visible:
			SetFlag(AttributesFlags.HideSeries, !(bool)thisValue);
			break;
		case AttributeCode.Line_Style:
			line.dashStyle = (DashStyle)thisValue;
			break;
		case AttributeCode.PointLabels_Font:
			pointLabels.font = (Font)thisValue;
			break;
		case AttributeCode.Border_Style:
			border.dashStyle = (DashStyle)thisValue;
			break;
		case AttributeCode.PointLabels_Angle:
			pointLabels.angle = (short)thisValue;
			break;
		case AttributeCode.PointLabels_Visible:
			pointLabels.visible = (bool)thisValue;
			break;
		case AttributeCode.AlternateColor:
			alternateColor = (Color)thisValue;
			break;
		case AttributeCode.Border_Visible:
			SetFlag(AttributesFlags.NoBorders, !(bool)thisValue);
			break;
		case AttributeCode.BarShape:
			barShape = (BarShape)thisValue;
			break;
		case AttributeCode.Stacked:
			stacked = (Stacked)thisValue;
			break;
		case AttributeCode.MarkerShape:
			markerShape = (MarkerShape)thisValue;
			break;
		case AttributeCode.Text:
			text = (string)thisValue;
			break;
		case AttributeCode.PointLabels_TextColor:
			pointLabels.textColor = (Color)thisValue;
			break;
		case AttributeCode.MarkerStep:
			markerStep = (short)thisValue;
			break;
		case AttributeCode.Border_UseForLines:
			SetFlag(AttributesFlags.UseBorderForLines, (bool)thisValue);
			break;
		case AttributeCode.Border_BetweenSegments:
			SetFlag(AttributesFlags.InternalBorder, (bool)thisValue);
			break;
		case AttributeCode.PointLabels_BackColor:
			pointLabels.backColor = (Color)thisValue;
			break;
		case AttributeCode.Line_EndCap:
			line.endCap = (LineCap)thisValue;
			break;
		case AttributeCode.Pattern:
			// Pattern arrives as a boxed short, which is widened to HatchStyle so -1 can round-trip,
			// or as the boxed HatchStyle that GetAttribute returns.
			pattern = thisValue is HatchStyle hatchStyle ? hatchStyle : (HatchStyle)(short)thisValue;
			break;
		case AttributeCode.Tag:
		// Nothing is stored for these codes, yet they still fall through to the mask update below.
		case AttributeCode.DelayedMultiMask:
			break;
		default:
			throw new ArgumentException(Chart.GetResourceString("ErrAttrCode"));
		}
		// Reached only after a recognised code, since unknown codes have already thrown. The bit
		// comes from multiFlagMap, so two codes that share an entry mark the same bit.
		multiMaskSet |= AttributeCodeToMultiFlag(attributeCode);
	}

	public static MultiFlag AttributeCodeToMultiFlag(AttributeCode attribute)
	{
		return multiFlagMap[(int)attribute];
	}
}
