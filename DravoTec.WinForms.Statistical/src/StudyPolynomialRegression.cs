#if DRAVOTEC

using System;
using System.ComponentModel;
using System.Text;

#if DRAVOTEC_STATISTICAL_WPF
using DravoTec.WPF.Internal;
using AltSeries = DravoTec.WPF.SeriesCollection;
#endif
#if DRAVOTEC_STATISTICAL_WINFORMS
using DravoTec.WinForms.Internal;
#endif

namespace DravoTec.WinForms.Statistical
{
	/// <include file='Doc/Statistical.xml' path='Members[@name="StudyPolynomialRegression"]/StudyPolynomialRegression/*'/>
	[TypeConverter(typeof(InstanceDescriptorConverter))]
	sealed public class StudyPolynomialRegression : StudyFormula, IStudy
	{
		const int DefaultDegree = 2;
		double[][] PrivateCalculatedCurve;
		double[][] PrivateCoefficients;
		int degree;

		/// <include file='Doc/Statistical.xml' path='Members[@name="StudyPolynomialRegression"]/ctor/*'/>
		public StudyPolynomialRegression() : base(StudyType.Analysis, (int)Analysis.PolynomialRegression)
		{
			Init();
		}

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyPolynomialRegression(int id) : base(id)
		{
			Init();
		}

		void Init()
		{
			degree = DefaultDegree;
			Formula = new FormulaDelegate(Evaluate);
			PerSeries = true;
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
			pers.Serialize("Degree", ref degree, DefaultDegree);
		}

		/// <include file='Doc/Statistical.xml' path='Members[@name="PolynomialRegressionCalculateCurve"]/CalculateCurve/*'/>
		protected override void CalculateCurve()
		{
			PrivateCalculatedCurve = new double[SeriesCount][];
			PrivateCoefficients = new double[SeriesCount][];
			for (int i = 0; i < SeriesCount; i++)
			{
				int n = Calculators[i].Data.Length;
				double[] x = new double[n];
				double[] y = new double[n];
				Calculators[i].DataX.CopyTo(x, 0);
				Calculators[i].Data.CopyTo(y, 0);
				Array.Sort(x, y);
				double[,] a = new double[degree + 1, degree + 2];
				double[] b = new double[degree + 1];
				double[] z = new double[(degree + 1) * 2];
				data(z, b, n, x, y, degree);
				pivot(a, degree, z, b);
				PrivateCoefficients[i] = gauss(a, degree);
			}

			base.CalculateCurve();
		}

		/// <summary>Accumulates the power sums z and the right-hand sides y of the least-squares normal equations.</summary>
		static void data(double[] z, double[] y, int n, double[] x, double[] y1, int degree)
		{
			int m = degree;
			int nm = m * 2;
			z[0] = (double)n;
			for (int i = 0; i < n; i++)
			{
				double power = 1.0;
				double x1 = x[i];
				double y2 = y1[i];
				y[0] += y2;
				for (int k = 1; k <= m; k++)
				{
					power *= x1;
					z[k] = z[k] + power;
					y[k] = y[k] + y2 * power;
				}
				for (int j = m + 1; j <= nm; j++)
				{
					power *= x1;
					z[j] = z[j] + power;
				}
			}
		}

		/// <summary>Builds the augmented matrix of the normal equations from z and y.</summary>
		static void pivot(double[,] a, int degree, double[] z, double[] y)
		{
			int m = degree;
			int mp = m + 1;
			for (int i = 0; i <= m; i++)
			{
				for (int j = 0; j <= m; j++)
				{
					a[i, j] = z[i + j];
				}
				a[i, mp] = y[i];
			}
		}

		/// <summary>Gaussian elimination and back substitution to solve the normal equations for y[k].</summary>
		static double[] gauss(double[,] a, int degree)
		{
			int n = degree;
			int np = n + 1;
			double[] l = new double[np];
			for (int i = 0; i <= n; i++)
			{
				int maxRow = i; // only want largest el below pivot
				double big = Math.Abs(a[maxRow, i]); // big is absolute value of pivot element
				for (int k = i + 1; k <= n; k++)
				{
					if (big < Math.Abs(a[k, i]))
					{
						maxRow = k;
						big = Math.Abs(a[maxRow, i]);
					}
				}
				// Interchange rows to bring pivot element up to diagonal
				if (i < maxRow)
				{
					for (int j = 0; j <= np; j++)
					{
						double tmp = a[i, j];
						a[i, j] = a[maxRow, j];
						a[maxRow, j] = tmp;
					}
				}
				for (int j = i + 1; j <= n; j++)
				{
					double x = (a[j, i] / a[i, i]); // Eliminate y[i] from equations below row i.
					a[j, i] = 0.0;
					for (int k = i + 1; k <= np; k++)
					{
						a[j, k] = a[j, k] - a[i, k] * x;
					}
				}
			}
			for (int gh1 = n; gh1 >= 0; gh1--)
			{
				double y = a[gh1, np]; // Back substitution for y[k] from bottom to top.
				for (int k1 = gh1 + 1; k1 <= n; k1++)
				{
					y = y - a[gh1, k1] * l[k1];
				}
				l[gh1] = y / a[gh1, gh1];
			}
			return l;
		}

		double Evaluate(double px)
		{
			return Evaluate(CurrentSeries, px);
		}

		static bool IsZero(string s)
		{
			for (int i = 0; i < s.Length; i++)
			{
				if (char.IsDigit(s[i]) && s[i] != '0')
				{
					return false;
				}
			}
			return true;
		}

		/// <include file='Doc/Statistical.xml' path='Members[@name="FormulaExpression"]' />
		string IStudy.GetValue(int valueIndex)
		{
			if (valueIndex == -1)
			{
				if (Calculators.Count != 1)
				{
					return null;
				}
				valueIndex = 0;
			}
			CalculateCurveIfDirty();
			StringBuilder sb = new StringBuilder();
			bool needSign = false;
			for (int p = degree; p >= 0; p--)
			{
				double coef = PrivateCoefficients[valueIndex][p];
				string sNum = FormatNumber(Math.Abs(coef));
				if (IsZero(sNum))
				{
					continue;
				}
				if (needSign)
				{
					sb.Append(coef < 0.0 ? " - " : " + ");
				}
				else if (coef < 0.0)
				{
					sb.Append('-');
				}
				sb.Append(sNum);
				if (p > 0)
				{
					sb.Append("*X");
					if (p > 1)
					{
						sb.Append('^');
						sb.Append(p);
					}
				}
				needSign = true;
			}
			return sb.ToString();
		}

		/// <include file='Doc/Statistical.xml' path='Members[@name="Degree"]/Degree/*'/>
		[DefaultValue(DefaultDegree)]
		[NotifyParentProperty(true)]
		public int Degree
		{
			get
			{
				return degree;
			}
			set
			{
				degree = value;
				SetDirty();
			}
		}

		/// <include file='Doc/Statistical.xml' path='Members[@name="Coefficients"]/Coefficients/*'/>
#if DRAVOTEC_STATISTICAL_WINFORMS
		[Browsable(false)]
#endif
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double[][] Coefficients
		{
			get
			{
				CalculateCurveIfDirty();
				return PrivateCoefficients;
			}
		}

		/// <include file='Doc/Statistical.xml' path='Members[@name="Evaluate"]' />
		public double Evaluate (int seriesIndex, double x)
		{
			
			CalculateCurveIfDirty();
			double y = 0.0;
			for (int j = 0; j <= degree; j++)
			{
				y += PrivateCoefficients[seriesIndex][j] * Math.Pow(x, j);
			}
			return y;
		}
	}
}
#endif
