/*
 * Supplies gallery preview data for two series: each sample pairs a random value below the stored
 * maximum with that maximum itself.
 */
using System;


namespace DravoTec.WinForms.Statistical {
	using DravoTec.WinForms.Internal;

	sealed class IGalleryDesignImpl: IGalleryDesign {
		double m_min, m_range;

		public IGalleryDesignImpl() {
		}

		void IGalleryDesign.GetRandomData(double[] data, Random r, int series, int points, int p, int paintingSeries) {
			data[0]=r.NextDouble()*m_range;
			data[1]=m_range;
		}

		void IGalleryDesign.SetRange(double min, double max) {
			// m_range holds the maximum itself, not max minus min; m_min is stored but never read
			// in this class.
			m_range=max;
			m_min=min;
		}

		int IGalleryDesign.DesiredSeries { 
			get {
				return 2;
			}
		}

		int IGalleryDesign.DesiredPoints { 
			get {
				return -1; // ignored
			}
		}
		string IGalleryDesign.GetLabel(int p) {
			return null;
		}
	}
}
