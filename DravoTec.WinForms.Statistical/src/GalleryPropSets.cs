using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
	/// <summary>
	/// Property bits an SPC chart takes over from the line gallery it paints through: an axis
	/// with centred points (3D capable), connected lines drawn with a pen, points placed by
	/// their X values, and markers.
	/// </summary>
	internal static class Gallery_3d
	{
		internal const GalleryProp PROP_3D = GalleryProp.Axis | GalleryProp.Centered;
	}

	internal static class Gallery_SLines
	{
		internal const GalleryProp PROP_LINES = GalleryProp.Connected | GalleryProp.NeedPen;
	}

	internal static class Gallery_CrtInt
	{
		internal const GalleryProp PROP_POINTS = GalleryProp.XY;
	}

	internal static class Gallery_Lines
	{
		internal const GalleryProp PROP_MARKER = GalleryProp.Marker;
	}
}
