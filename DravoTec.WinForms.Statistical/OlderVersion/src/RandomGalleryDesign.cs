/*
 * Two gallery helpers for the proportion charts. RandomGalleryDesign fills two series per point:
 * the total is the range maximum and the count is a random fraction of it, so every sample
 * proportion falls in [0, 1). ProportionGalleryItem builds a non-3D Lines gallery item whose text
 * and image come from the gallery type's Type and ImageNormal attributes. Applying that item sets
 * the chart's gallery attributes to the same gallery type.
 */
using System;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Galleries;

namespace DravoTec.WinForms.Statistical {

	#region RandomGalleryDesign

	// Used to initialize P and NP charts
	internal sealed class RandomGalleryDesign : DravoTec.WinForms.Internal.IGalleryDesign
	{
		double min;
		double max;

		public RandomGalleryDesign(){}

		/// <summary>
		/// With max 200, values[0] falls in [0, 200) and values[1] is 200.
		/// </summary>
		void IGalleryDesign.GetRandomData(double[] values, Random random, int series, int point, int points)
		{
			values[0] = random.NextDouble() * max;
			values[1] = max;
		}

		/// <summary>
		/// This must run before GetRandomData, since max starts at zero.
		/// </summary>
		void IGalleryDesign.SetRange(double minValue, double maxValue)
		{
			max = maxValue;
			min = minValue;
		}

		int IGalleryDesign.DesiredSeries
		{
			get
			{
				// Two series, for counts and totals, match the two raw calculators that
				// CanActivate requires.
				return 2;
			}
		}

		int IGalleryDesign.DesiredPoints
		{
			get
			{
				return -1;
			}
		}

		string IGalleryDesign.GetLabel(int index)
		{
			return null;
		}
	}

	#endregion RandomGalleryDesign

	#region ProportionGalleryItem

	// Exposes ApplyDelegate to ApplyGallery
	internal class ProportionGalleryItem : GalleryItem
	{
		public ProportionGalleryItem(IGalleryTypeEx galleryType)
		{
			// The apply delegate binds to a separate state object that holds the gallery type.
			GalleryItemState state = new GalleryItemState();
			state.galleryType = galleryType;

			Is3D = false;
			Text = (string) ((IGalleryType)state.galleryType).GetAttr(0, GalleryAttribute.Type, null, null);
			Image = (System.Drawing.Bitmap) ((IGalleryType)state.galleryType).GetAttr(0, GalleryAttribute.ImageNormal, null, null);
			Gallery = Gallery.Lines;

			ApplyDelegate = new GalleryItem.ApplyGalleryDelegate(state.ApplyGallery);
		}

		private sealed class GalleryItemState
		{
			public IGalleryTypeEx galleryType;

			public GalleryItemState(){}

			public void ApplyGallery(Chart chart)
			{
				// The gallery type must also implement IGallery, or this cast throws when the item
				// is applied.
				chart.GalleryAttributes = (IGallery)galleryType;
			}
		}
	}

	#endregion ProportionGalleryItem
}
