/*
 * Fills one point of sample data for high-low galleries within the range given by SetRange: low in
 * the bottom quarter, high in the top quarter, and open and close between them. Four-series
 * layouts store low, open, close, high at 0 to 3; three-series high-low-close stores low, close,
 * high at 0 to 2.
 */
using System;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Galleries {
	internal sealed class HighLowDesign : IGalleryDesign {
		Gallery galType;
		/// <summary>
		/// Both stay 0 until SetRange runs, so every value is 0 before then.
		/// </summary>
		double maxY = 0;
		double minY = 0;
		bool setYes;

		public HighLowDesign( int galType, bool setYes) {
			this.galType = ( Gallery)galType;
			this.setYes = setYes;
		}

		void IGalleryDesign.GetRandomData( double[] values, Random r, int seriesCount, int posXY, int seriesWidth, int pos) {
			bool fourSeries;

			switch( galType) {
				case Gallery.HighLowClose:
					fourSeries = setYes;
					break;
				case Gallery.OpenHighLowClose:
				case Gallery.Candlestick:
					fourSeries = true;
					break;
				// Other gallery types leave the values untouched.
				default:
					return;
			}

			int posLow = 0;
			int posHigh = fourSeries ? 3 : 2;
			int posClose = fourSeries ? 2 : 1;
			int posOpen = fourSeries ? 1 : -1;

			// E.g. range 0 to 100 with draws 0.4 and 0.8 gives low 10 and high 95.
			double yLow = minY + ( maxY - minY) * r.NextDouble() / 4;
			double yHigh = minY + ( maxY - minY) * ( .75 + r.NextDouble() / 4);

			double nextOpen = yLow + r.NextDouble() * ( yHigh - yLow) / 2;
			double nextClose = yHigh - r.NextDouble() * ( yHigh - yLow) / 2;

			// Half the time open and close swap, so both rising and falling points appear.
			if( r.NextDouble() < .5)
				ChartHelpers.Swap( ref nextOpen, ref nextClose);

			values[ posLow] = yLow;
			values[ posHigh] = yHigh;
			values[ posClose] = nextClose;
			if( posOpen != -1)
				values[ posOpen] = nextOpen;
		}

		void IGalleryDesign.SetRange( double min, double max) {
			this.maxY = max;
			this.minY = min;
		}

		int IGalleryDesign.DesiredSeries {
			get {
				return -1;
			}
		}

		int IGalleryDesign.DesiredPoints {
			get {
				return -1;
			}
		}

		string IGalleryDesign.GetLabel( int numSeries) {
			return null;
		}
	}
}
