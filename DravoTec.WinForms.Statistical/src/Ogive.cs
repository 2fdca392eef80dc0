/*
 * Draws a cumulative frequency polygon: an interval chart with Cumulative set, painted entirely by
 * the container's Lines gallery object fetched in Attach, with no normal curve or limits.
 * Persisting it stores only the base interval-chart settings. GetAttr answers a name bitmap, scale
 * limit mode 1 and the localized toolbar command; on PrepareObjects it refreshes the limits, and
 * other attributes return null.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical;

public sealed class Ogive : IntervalChart, IGalleryType, IPersistable
{
    public Ogive()
    {
        CurrentGallery = Galleries.Gallery.Ogive;
        Cumulative = true;
    }

    void IPersistable.Serialize(bool writing, IPersistBase io)
    {
        Serialize(writing, io);
    }

    protected internal override void Attach(Statistics statistics)
    {
        base.Attach(statistics);
        this.m_gallery = statistics.ContainerX.GetGalleryObj(Gallery.Lines);
    }

    /// <summary>
    /// All drawing is delegated to the Lines gallery. Afterwards the out range is set to 0 and 1,
    /// whatever that gallery returned.
    /// </summary>
    void IGalleryType.Paint(int dummy, PaintMarkBase paintX, out int iStart, out int iEnd)
    {
        m_gallery.Paint(2, paintX, out iStart, out iEnd);
        iStart = iEnd = 0;
        iEnd = 1;
    }

    GalleryProp IGalleryType.GetProperties(int index)
    {
        return (GalleryProp)67179590L;
    }

    object IGalleryType.GetAttr(int dummy, GalleryAttribute attr, object obj, PaintMarkBase paintX)
    {
        switch (attr)
        {
            case GalleryAttribute.Name:
            {
                return StudyHelpers.CreateBitmap("Ogive");
            }
            case GalleryAttribute.ScaleLimitMode:
            {
                return 1;
            }
            case GalleryAttribute.ToolbarCmd:
            {
                return new []{ m_statistics.GetResourceString("ogive") };
            }
			
            case GalleryAttribute.PrepareObjects:
            {
				this.UpdateLimits();
                break;
            }
        }
        return null;
    }

    public override string ToString()
    {
        return "Cumulative Frequency Polygon";
    }
}
