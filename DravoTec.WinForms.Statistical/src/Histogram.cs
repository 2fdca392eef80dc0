using System.Windows.Forms;
using System.Drawing.Drawing2D;

using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical;

/// <summary>Class representing an Histogram Gallery.</summary>
/// <remarks>Optionally an histogram can be drawn with a superimposed normalized curve to reveal the bell-shaped.</remarks>
public sealed class Histogram : IntervalChartWithNormal, IGalleryType
{
    /// <summary>Initializes a new object of class Histogram.</summary>
    public Histogram()
    {
        // This is the histogram gallery type. It delegates drawing to the Bar gallery and can show
        // the normal curve and limits.
        CurrentGallery = Galleries.Gallery.Histogram;
    }

    protected internal override void Attach(Statistics statistics)
    {
        base.Attach(statistics);
        // The Bar gallery object draws the bars that Paint delegates to.
        this.m_gallery = statistics.ContainerX.GetGalleryObj(Gallery.Bar);
    }

    GalleryProp IGalleryType.GetProperties(int index)
    {
        // These are fixed gallery property flags for the histogram.
        return (GalleryProp)67180552L;
    }
	
    object IGalleryType.GetAttr(int dummy, GalleryAttribute attr, object obj, PaintMarkBase paintX)
    {
        switch (attr)
        {
            case GalleryAttribute.Name:
            {
                return StudyHelpers.CreateBitmap("Histogram");
            }
            case GalleryAttribute.ScaleLimitMode:
            {
                // All three interval galleries return the same scale limit mode, 1.
                return 1;
            }
            case GalleryAttribute.ToolbarCmd:
            {
				return new []{ this.m_statistics.GetResourceString("histogram") };
            }

            case GalleryAttribute.PrepareObjects:
            {
				// Objects are prepared through the shared base before painting.
				this.UpdateLimits();
                break;
            }
        }
        return null;
    }
	
    /// <summary>Returns a string that represents the current object.</summary>
    public override string ToString()
    {
        return "Histogram";
    }
}
