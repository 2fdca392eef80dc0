/*
 * Settings for the labels drawn at chart points. Serialize persists them in three groups, chosen
 * by the FileContents bits of the persister.
 */
using System;
using System.Drawing;

namespace DravoTec.WinForms.Internal;

public struct PointLabelAttributesBase : IPersistable
{
	public bool visible;

	public short angle;

	public StringAlignment alignment;

	public StringAlignment lineAlignment;

	public Font font;

	public Color textColor;

	public Color backColor;

	public Color borderColor;

	public short borderWidth;

	public Point offset;

	public string format;

	public bool richText;

	public void Serialize(bool saving, IPersistBase pers)
	{
		// Each group is read or written only when its bit is set. Saving with only Fonts therefore
		// leaves visibility, colours and the other groups out.
		FileContents fileContents = (FileContents)pers.FileContents;
		if ((fileContents & FileContents.General) != 0)
		{
			pers.Serialize("Visible", ref visible, false);
			pers.Serialize("Angle", ref angle, (short)0);
			pers.Serialize("Format", ref format);
			// The Center and Far defaults match what AttributesBase's constructor assigns to new
			// labels.
			alignment = (StringAlignment)(object)pers.Serialize("Alignment", (Enum)(object)alignment, (Enum)(object)StringAlignment.Center);
			lineAlignment = (StringAlignment)(object)pers.Serialize("LineAlignment", (Enum)(object)lineAlignment, (Enum)(object)StringAlignment.Far);
			pers.Serialize("Offset", ref offset);
			pers.Serialize("RichText", ref richText, false);
		}
		if ((fileContents & FileContents.Fonts) != 0)
		{
			pers.Serialize("Font", ref font);
		}
		if ((fileContents & FileContents.ColorsAndStyles) != 0)
		{
			pers.Serialize("TextColor", ref textColor);
			pers.Serialize("BackColor", ref backColor);
			pers.Serialize("BorderColor", ref borderColor);
			pers.Serialize("BorderWidth", ref borderWidth, (short)1);
		}
	}
}
