using System;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Galleries
{
	/// <summary>
	/// The scatter gallery: one unconnected marker per point, placed by its X value when the
	/// chart has X data.
	/// </summary>
	public sealed class Scatter : IGalleryType
	{
		void IGalleryType.Reset()
		{
		}

		int IGalleryType.GetNumSeries(int series)
		{
			return 1;
		}

		GalleryProp IGalleryType.GetProperties(int series)
		{
			return GalleryProp.Horz | GalleryProp.Marker | GalleryProp.XY |
				GalleryProp.Centered | GalleryProp.Axis;
		}

		object IGalleryType.GetAttr(int series, GalleryAttribute attr, object obj, PaintMarkBase pm)
		{
			if (attr == GalleryAttribute.Highlight)
				return Chart.GetPointAttributes(Gallery.Scatter, obj);
			return null;
		}

		void IGalleryType.Paint(int series, PaintMarkBase pm, out int seriesStep, out int pointStep)
		{
			// Clipped and hidden points get no marker; their label is left to the paint loop,
			// which skips them too.
			if (pm.m_bPaint && pm.m_clippedFlags == 0 && !pm.m_hidden)
				pm.DrawMarker(pm.m_p3DMarker.x, pm.m_p3DMarker.y, pm.m_p3DMarker.z);
			seriesStep = 1;
			pointStep = 0;
		}

		public override string ToString()
		{
			return "Scatter";
		}
	}
}
