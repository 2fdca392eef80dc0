/*
 * Draws a frequency polygon on the interval-with-normal base class, using the container's Lines
 * gallery object fetched in Attach to paint the points. As an IGalleryType it answers attribute
 * queries: a bitmap for Name, 1 for ScaleLimitMode and the localized toolbar command. On
 * PrepareObjects it recomputes the limit shares before painting and returns null, as it does for
 * every other attribute.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical;

public sealed class FrequencyPolygon : IntervalChartWithNormal, IGalleryType
{
    public FrequencyPolygon()
    {
        CurrentGallery = Galleries.Gallery.FrequencyPolygon;
    }

    protected internal override void Attach(Statistics statistics)
    {
        base.Attach(statistics);
        this.m_gallery = statistics.ContainerX.GetGalleryObj(Gallery.Lines);
    }

    GalleryProp IGalleryType.GetProperties(int index)
    {
        return (GalleryProp)67179598L;
    }

    object IGalleryType.GetAttr(int index, GalleryAttribute attr, object obj, PaintMarkBase paintX)
    {
        switch (attr)
        {
            case GalleryAttribute.Name:
            {
                return StudyHelpers.CreateBitmap("FrequencyPolygon");
            }
            case GalleryAttribute.ScaleLimitMode:
            {
                return 1;
            }
            case GalleryAttribute.ToolbarCmd:
            {
				return new []{ this.m_statistics.GetResourceString("frequencypolygon") };
            }

            case GalleryAttribute.PrepareObjects:
            {
				this.UpdateLimits();
                break;
            }
        }
        return null;
    }

    /// <summary>Returns, as string, the content of this object.</summary>
    public override string ToString()
    {
        return "Frequency Polygon";
    }
}
