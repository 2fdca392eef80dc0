#if DRAVOTEC

using System;
using System.ComponentModel;
using System.Drawing;

#if DRAVOTEC_STATISTICAL_WPF
using DravoTec.WPF.Internal;
using AltSeries = DravoTec.WPF.SeriesCollection;
#endif
#if DRAVOTEC_STATISTICAL_WINFORMS
using DravoTec.WinForms.Internal;
#endif

namespace DravoTec.WinForms.Statistical
{
	/// <include file='Doc/Statistical.xml' path='Members[@name="StudyLowess"]/StudyLowess/*'/>
	[TypeConverter(typeof(InstanceDescriptorConverter))]
	sealed public class StudyLowess : StudyFormula, IStudy
	{
		const double DefaultTension = 0.2;
		double[][] PrivateCalculatedCurve;
		double[][] PrivateWeights;
		double[][] PrivateResiduals;
		double[][] PrivateSortedX;
		double tension;

		/// <include file='Doc/Statistical.xml' path='Members[@name="StudyLowess"]/ctor/*'/>
		public StudyLowess() : base(StudyType.Analysis, (int)Analysis.Lowess)
		{
			tension = DefaultTension;
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyLowess(int id) : base(id)
		{
			tension = DefaultTension;
		}

		///<exclude/>
#if DRAVOTEC_STATISTICAL_WINFORMS
		protected override void Serialize(bool bSaving, DravoTec.WinForms.Internal.IPersistBase pers)
#endif
#if DRAVOTEC_STATISTICAL_WPF
		override internal void Serialize(bool bSaving, DravoTec.WPF.Internal.IPersistBase pers)
#endif
		{
			  base.Serialize(bSaving, pers);
			 pers.Serialize("Tension", ref tension, DefaultTension);
		}

		/// <include file='Doc/Statistical.xml' path='Members[@name="StudyLowess"]/CalculateCurve/*'/>
		protected override void CalculateCurve()
		{
			PrivateCalculatedCurve = new double[SeriesCount][];
			PrivateWeights = new double[SeriesCount][];
			PrivateResiduals = new double[SeriesCount][];
			PrivateSortedX = new double[SeriesCount][];
			for (int i = 0; i < SeriesCount; i++)
			{
				int n = Calculators[i].Data.Length;
				PrivateCalculatedCurve[i] = new double[n];
				PrivateWeights[i] = new double[n];
				PrivateResiduals[i] = new double[n];
				double[] x1 = new double[n];
				double[] y1 = new double[n];
				Calculators[i].DataX.CopyTo(x1, 0);
				Calculators[i].Data.CopyTo(y1, 0);
				Array.Sort(x1, y1);
				// The curve comes out in ascending X order, so it is painted against these X values.
				PrivateSortedX[i] = x1;
				lowess(x1, y1, n, tension, 0, 0, PrivateCalculatedCurve[i], PrivateWeights[i], PrivateResiduals[i]);
			}
		}

		static bool lowess(double[] x, double[] y, int n, double f, int nsteps, double delta, double[] ys, double[] rw, double[] res)
		{
			if (n < 2)
			{
				if (n == 1)
					ys[0] = y[0];
				return false;
			}
			if (n > 100)
			{
				delta = (x[n - 1] - x[0]) / 50.0;
			}
			int ns = Math.Max(Math.Min((int)(f * n), n), 2);
			for (int iter = 0; iter <= nsteps; iter++)
			{
				int nleft = 0;
				int nright = ns - 1;
				int last = -1;
				int i = 0;
				do
				{
					while (nright < n - 1)
					{
						double d1 = x[i] - x[nleft];
						double d2 = x[nright + 1] - x[i];
						if (d1 <= d2)
							break;
						nleft++;
						nright++;
					}
					bool ok = lowest(x, y, n, x[i], out ys[i], nleft, nright, res, iter > 0, rw);
					if (!ok)
						ys[i] = y[i];
					if (last < i - 1)
					{
						double denom = x[i] - x[last];
						for (int j = last + 1; j < i; j++)
						{
							double alpha = (x[j] - x[last]) / denom;
							ys[j] = alpha * ys[i] + (1.0 - alpha) * ys[last];
						}
					}
					last = i;
					double cut = x[last] + delta;
					for (i = last + 1; i < n; i++)
					{
						if (x[i] > cut)
							break;
						if (x[i] == x[last])
						{
							ys[i] = ys[last];
							last = i;
						}
					}
					i = Math.Max(last + 1, i - 1);
				}
				while (last < n - 1);

				for (i = 0; i < n; i++)
					res[i] = y[i] - ys[i];

				for (i = 0; i < n; i++)
					rw[i] = Math.Abs(res[i]);
				Array.Sort(rw);
				int m1 = n / 2;
				int m2 = n - m1;
				double cmad = 3.0 * (rw[m1] + rw[m2]);
				double c9 = 0.999 * cmad;
				double c1 = 0.001 * cmad;
				for (i = 0; i < n; i++)
				{
					double r = Math.Abs(res[i]);
					if (r <= c1)
					{
						rw[i] = 1.0;
					}
					else if (r > c9)
					{
						rw[i] = 0.0;
					}
					else
					{
						double r7 = 1.0 - (r / cmad) * (r / cmad);
						rw[i] = r7 * r7;
					}
				}
			}
			return true;
		}

		static bool lowest(double[] x, double[] y, int n, double xs, out double ys, int nleft, int nright, double[] w, bool userw, double[] rw)
		{
			double range = x[n - 1] - x[0];
			double h = Math.Max(xs - x[nleft], x[nright] - xs);
			double h9 = 0.999 * h;
			double h1 = 0.001 * h;
			double a = 0.0;
			ys = 0.0;
			int j = nleft;
			while (j < n)
			{
				w[j] = 0.0;
				double r = Math.Abs(x[j] - xs);
				if (r <= h9)
				{
					if (r > h1)
						w[j] = Math.Pow(1.0 - Math.Pow(r / h, 3.0), 3.0);
					else
						w[j] = 1.0;
					if (userw)
						w[j] = rw[j] * w[j];
					a += w[j];
				}
				else if (x[j] > xs)
				{
					break;
				}
				j++;
			}
			int nrt = j - 1;
			if (a <= 0.0)
				return false;
			for (j = nleft; j <= nrt; j++)
				w[j] = w[j] / a;
			if (h > 0.0)
			{
				a = 0.0;
				for (j = nleft; j <= nrt; j++)
					a += w[j] * x[j];
				double b = xs - a;
				double c = 0.0;
				for (j = nleft; j <= nrt; j++)
					c += w[j] * (x[j] - a) * (x[j] - a);
				if (Math.Sqrt(c) > 0.001 * range)
				{
					b /= c;
					for (j = nleft; j <= nrt; j++)
						w[j] = w[j] * (1.0 + b * (x[j] - a));
				}
			}
			ys = 0.0;
			for (j = nleft; j <= nrt; j++)
				ys = ys + w[j] * y[j];
			return true;
		}

		///<exclude/>
		override protected bool Paint(IGraphicsEx gx, Rectangle r, bool printing, int logX, int logY)
		{
			CalculateCurveIfDirty();
			for (int i = 0; i < SeriesCount; i++)
			{
				Paint(gx, r, printing, logX, logY, PrivateSortedX[i], PrivateCalculatedCurve[i]);
			}
			return false;
		}

	/// <include file='Doc/Statistical.xml' path='Members[@name="Tension"]/Tension/*'/>
	[DefaultValue(DefaultTension)]
	[NotifyParentProperty(true)]
	public double Tension
	{
		get
		{
			return tension;
		}
		set
		{
			tension = value;
			SetDirty();
		}
	}
		///<exclude/>
#if DRAVOTEC_STATISTICAL_WINFORMS
		[Browsable(false)]
#endif
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public double[][] Weights
	{
		get
		{
			return PrivateWeights;
		}
	}

		///<exclude/>
#if DRAVOTEC_STATISTICAL_WINFORMS
		[Browsable(false)]
#endif
#if DRAVOTEC_STATISTICAL_WPF
	[Browsable(false)]
		#endif
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public double[][] Residuals
	{
		get
		{
			return PrivateResiduals;
		}
	}
	}
}
#endif
