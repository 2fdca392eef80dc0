/*
 * Fits a least-squares polynomial of the configured degree to each series' X/Y data and exposes it
 * as coefficients, a formula string and an evaluator. CalculateCurve builds power sums for each
 * series, lays them into an augmented normal-equation matrix and solves it by Gaussian elimination
 * with partial pivoting, giving one coefficient array per series. Degree changes call SetDirty,
 * and every reader of the coefficients calls CalculateCurveIfDirty first. The single Degree
 * property is tracked by a property manager that saves, restores and resets it alongside the base
 * study's state.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Runtime.Versioning;

using SysaVo.WinForms.Design;
using SysaVo.WinForms.Internal;

using DravoTec.WinForms.Gallery;

namespace DravoTec.WinForms.Statistical
{
// ----------------------------------------------------------------------------------
	
/// <include file='PriceMarketData/DevDoc.xml' path='docs/doc[@for="StudyPolynomialRegression"]/*' />
[ TypeConverter(typeof(DravoTec.WinForms.Statistical.StudyInstanceDescriptorConverter))
]
public sealed class StudyPolynomialRegression : StudyFormula, IPropertyManagerContainer, DravoTec.WinForms.Statistical.IStudy
{	
	// ================================================================
	// propertyManager related
	// ================================================================

	private static class Constants
	{
		/// <summary>
		/// Index of Degree in the property manager; it must equal the position of "Degree" in
		/// propertyNames.
		/// </summary>
		public const int Zero = 0;

		// note that these constants must match the entries in the propertyNames string array
	}

	private const int DefaultDegree = 2;

	private double[][] fits;
	/// <summary>
	/// One array per series; element i is the coefficient of X^i, so each array has Degree+1
	/// entries.
	/// </summary>
	private double[][] coefficients;
	private int degree;
	
	private PropertyManager propertyManager = new PropertyManager(
		propertyNames,
		new int[]
		{
		}
	);
	
	private PropertyManager.ContainerCollection GetPMNestedContainers()
	{
		return null;
	}

	[CLSCompliant(false)]
	protected override void ResolveNestedProperties(BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)
	{
		// This class's state goes at the current level and the base class's at level+1, index 0;
		// RestorePropertyManagers reads in the same order, so the two must stay aligned.
		propertyManager.SaveState(savedPropertyManagers, level, index);

		base.ResolveNestedProperties(savedPropertyManagers, level+1, 0, reverseOperations, out isAnyPropertySet, out isAnyPropertyDirty);
		isAnyPropertySet = isAnyPropertySet || propertyManager.IsAnySet;
		isAnyPropertyDirty = isAnyPropertyDirty || propertyManager.IsAnyDirty;
	}

	[CLSCompliant(false)]
	protected override void RestorePropertyManagers(BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
	{
		propertyManager.RestoreFromState(savedPropertyManagers, level, index);
		base.RestorePropertyManagers(savedPropertyManagers, level+1, 0, reverseOperations);
	}

	protected override void ResetDirty()
	{
		base.ResetDirty();

		propertyManager.ResetDirty();
	}

	protected override void MakeSetDirty()
	{
		base.MakeSetDirty();
		
		propertyManager.MakeSetDirty();
	}

	[CLSCompliant(false)]
	protected override void Save(IPersistWriter writer)
	{
		base.Save(writer);

		propertyManager.Save(writer);

		if (propertyManager.ShouldSerialize(writer, Constants.Zero) == true)
		{
			writer.Write("Degree", degree);
		}
	}

	[CLSCompliant(false)]
	protected override void Load(IPersistReader reader)
	{
		base.Load(reader);

		propertyManager.Load(reader);
		// When the low bit of the reader style is clear, a Degree missing from the stream is reset
		// to its default instead of being left as it was.
		bool resetMissing = ((int)((IPersistBase)reader).Style & 1) == 0;
		bool isRead = false;

		if (propertyManager.ShouldSerialize(reader, Constants.Zero) == true)
		{
			int tempdegree = 0;
			isRead = reader.Read("Degree", ref tempdegree);
			if (isRead == true)
			{
				degree = propertyManager.Set<int>(tempdegree, Constants.Zero);
			}
		}

		if (resetMissing == true && isRead == false)
		{
			// default
			ResetDegree();
		}
	}

	private bool ShouldSerializeDegree()
	{
		return propertyManager.IsSet(Constants.Zero);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public void ResetDegree()
	{
		// Resets to the default of 2 through the manager and marks the study dirty, as the setter
		// does.
		degree = propertyManager.Reset<int>(Constants.Zero, DefaultDegree);
		SetDirty();
	}
	
	// ================================================================
	// constructors
	// ================================================================
	
	/// <include file='PriceMarketData/DevDoc.xml' path='docs/doc[@for="StudyPolynomialRegression.StudyPolynomialRegression"]/*' />
	public StudyPolynomialRegression() : base(StudyType.Analysis, 44)
	{
		Init();
	}
	
	/// <include file='PriceMarketData/DevDoc.xml' path='docs/doc[@for="StudyPolynomialRegression.StudyPolynomialRegression"]/*' />
	[EditorBrowsable(EditorBrowsableState.Never), HiddenAPI]
	public StudyPolynomialRegression(int id) : base(id)
	{
		Init();
	}

	void Init()
	{
		degree = DefaultDegree;
		Formula = new FormulaDelegate(Formula_);
		PerSeries = true;
	}

	// ================================================================
	// the calculation
	// ================================================================
	
	protected override void CalculateCurve()
	{
		// Fresh arrays are allocated on every calculation, so an array returned earlier by
		// Coefficients keeps its old values.
		coefficients = new double[SeriesCount][];
		fits = new double[SeriesCount][];

		for (int series = 0; series < SeriesCount; series++)
		{
			int length = Calculators[series].Data.Length;
 			double[] xs = new double[length];
			double[] ys = new double[length];

			Calculators[series].DataX.CopyTo(xs, 0);
			Calculators[series].Data.CopyTo(ys, 0);
			
			// Sorts the pairs by X, moving each Y with its X.
			Array.Sort(xs, ys);
			
			// Augmented normal-equation matrix: degree+1 rows of sums plus one right-hand-side
			// column.
			double[,] ata = new double[degree+1, degree+2];
			double[] aty = new double[degree+1];
			// Holds sums of X^0 through X^(2*degree); the last slot is not used.
			double[] itemDefined = new double[(degree+1)*2];
			AddDataPoints(itemDefined, aty, length, xs, ys, degree);
			Normalize(ata, degree, itemDefined, aty);
			// For degree 1 and points (0,1), (1,3), (2,5): the X sums are 3, 3, 5 and the Y sums
			// 9, 13, giving rows [3 3 | 9] and [3 5 | 13], which solve to [1, 2], that is Y = 1 +
			// 2*X.
			coefficients[series] = Gauss(ata, degree);
		}

		base.CalculateCurve();
	}

	/// <summary>
	/// Accumulates in one pass the sum of x^i for i up to 2*m and the sum of y*x^i for i up to m;
	/// both arrays must start zeroed because they are only added to.
	/// </summary>
	static void AddDataPoints(double[] itemDefined, double[] aty, int length, double[] xk, double[] yk, int m)
	{
		int n2 = 2*m;

		itemDefined[0] = length;
		for (int k = 0; k < length; k++)
		{
			double itemPlus = 1, thisItem = xk[k], thisY = yk[k];
			aty[0] += thisY;
			for (int index = 1; index <= m; index++)
			{
				// The running power is carried forward, so each point costs one multiplication per
				// power instead of a Math.Pow call.
				itemPlus = itemPlus * thisItem;
				itemDefined[index] = itemDefined[index] + itemPlus;
				aty[index] = aty[index] + thisY * itemPlus;
			}
			
			// Powers above m need only X sums, because the matrix reaches x^(2m) while the
			// right-hand side stops at x^m.
			for (int index = m+1; index <= n2; index++)
			{
				itemPlus = itemPlus * thisItem;
				itemDefined[index] = itemDefined[index] + itemPlus;
			}
		}
	}

	/// <summary>
	/// Entry (row, col) is the sum of x^(row+col), so the matrix is symmetric and constant along
	/// anti-diagonals; column xpow+1 holds the Y sums.
	/// </summary>
	static void Normalize(double[,] ata, int xpow, double[] itemDefined, double[] aty)
	{
		int xp1 = xpow+1;
		
		for (int col = 0; col < xp1; col++)
		{
			for (int row = 0; row < xp1; row++)
			{
				ata[row, col] = itemDefined[row+col];
			}
			ata[col, xp1] = aty[col];
		}
	}

	/// <summary>
	/// Solves in place, then back-substitutes. columns is the last row index (the degree), not a
	/// count, so the matrix is (columns+1) by (columns+2) with the right-hand side in column cp1;
	/// x[i] is the coefficient of X^i.
	/// </summary>
	static double[] Gauss(double[,] matrix, int columns)
	{
		int rows = columns;
		int rp1 = rows+1;
		int cp1 = columns+1;
		double[] x = new double[rp1];
		
		for (int row = 0; row < rows; row++)
		{
		    // The pivot is the row at or below this one with the largest absolute value in this
		    // column; on a tie the upper row is kept.
		    int pivot = row;
			double pivotAbs = Math.Abs(matrix[pivot, row]);

			for (int index = row+1; index < rp1; index++)
			{
				// find pivot
				double trial = Math.Abs(matrix[index, row]);
				if (pivotAbs < trial)
				{
					pivot = index;
					pivotAbs = trial;
				}
			}
		
			// swap rows
			for (int col = 0; col <= cp1; col++)
			{
				// The swap spans the right-hand side too, so each equation stays whole.
				double temp = matrix[row, col];
				matrix[row, col] = matrix[pivot, col];
				matrix[pivot, col] = temp;
			}
		
			// normalize matrix
			for (int index = row+1; index < rp1; index++)
			{
				// Subtracting this multiple of the pivot row zeroes the entry, which is then set
				// to exactly zero.
				double factor = matrix[index, row] / matrix[row, row];
 				matrix[index, row] = 0;
  				for (int col = row+1; col <= cp1; col++)
  				{
    				matrix[index, col] = matrix[index, col] - matrix[row, col] * factor;
   				}
			}
		}
		
		// Runs from the last row upward, since each row needs the unknowns already found below it.
		for (int index = columns; index >= 0; index--)
		{
			x[index] = matrix[index, cp1];
			for (int col = index+1; col < cp1; col++)
			{
				x[index] = x[index] - matrix[index, col] * x[col];
			}
			
			// The division is done in double arithmetic, so a zero diagonal gives infinite or NaN
			// values instead of an exception.
			x[index] = x[index] / matrix[index, index];
		}
		
		return x;
	}

	// ================================================================
	// formula
	// ================================================================

	#region Formula

	private double Formula_(double d)
	{
		return Evaluate(CurrentSeries, d);
	}

	#endregion

	// ================================================================
	// getValue functions
	// ================================================================

	private static bool IsProportionalToZero(string value)
	{
		// True when every digit is '0', ignoring signs, separators and other characters; text with
		// no digits also counts as zero.
		for (int index = 0; index < value.Length; index++)
		{
			if (Char.IsDigit(value[index]) == true)
			{
				if (value[index] != '0')
				{
					return false;
				}
			}
		}

		return true;
	}

	string IStudy.GetValue(int seriesIndex)
	{
		// -1 stands for the only series when exactly one calculator exists; with several, -1
		// yields null.
		if (seriesIndex == -1 && Calculators.Count == 1)
		{
			seriesIndex = 0;
		}

		if (seriesIndex == -1)
		{
			return null;
		}

		CalculateCurveIfDirty();

		// build string
		double coefficient;
		string strCoefficient;
		System.Text.StringBuilder result = new System.Text.StringBuilder();
		bool hasTerm = false;

		for (int index = degree; index >= 0; index--)
		{
			coefficient = coefficients[seriesIndex][index];
			strCoefficient = FormatNumber(Math.Abs(coefficient));
			// Terms whose formatted magnitude shows only zeros are left out, so if all are skipped
			// the result is an empty string.
			if (IsProportionalToZero(strCoefficient) == false)
			{
				if (hasTerm == true)
				{
					if (coefficient < 0)
					{
						result.Append(" - ");
					}
					else
					{
						result.Append(" + ");
					}
				}
				else if (coefficient < 0)
				{
					// Only the first term carries a bare minus; later ones use " - " or " + ".
					// Coefficients [1, -3, 2] give "2*X^2 - 3*X + 1" when FormatNumber yields
					// plain integers.
					result.Append('-');
				}

				result.Append(strCoefficient);
				
				if (index > 0)
				{
					result.Append("*X");
					if (index > 1)
					{
						result.Append('^');
						result.Append(index);
					}
				}

				hasTerm = true;
			}
		}
		
		return result.ToString();
	}
	// ================================================================
	// properties
	// ================================================================
	
	/// <include file='PriceMarketData/DevDoc.xml' path='docs/doc[@for="StudyPolynomialRegression.Degree"]/*' />
	[ DefaultValue(DefaultDegree)
	, NotifyParentProperty(true)
	]
	public int Degree
	{
		get
		{
			return degree;
		}
		set
		{
			degree = propertyManager.Set<int>(value, Constants.Zero);
			SetDirty();
		}
	}
	
	/// <include file='PriceMarketData/DevDoc.xml' path='docs/doc[@for="StudyPolynomialRegression.Coefficients"]/*' />
	[ DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
	, Browsable(false)
	]
	public double[][] Coefficients
	{
		get
		{
			// Indexed by series, then by power of X; callers get the stored array, not a copy.
			CalculateCurveIfDirty();
			return coefficients;
		}
	}

	// ================================================================
	// evaluation
	// ================================================================
	
	/// <include file='PriceMarketData/DevDoc.xml' path='docs/doc[@for="StudyPolynomial.Evaluate"]/*' />
	public double Evaluate(int seriesIndex, double x)
	{
		CalculateCurveIfDirty();

		double value = 0;
		for (int index = 0; index <= degree; index++)
		{
			// Math.Pow(0, 0) is 1, so at x = 0 the result is the constant term.
			value += coefficients[seriesIndex][index] * Math.Pow(x, index);
		}
		
		return value;
	}
	
	static readonly string[] propertyNames = new string[]
	{
		"Degree",
	};
}

// ----------------------------------------------------------------------------------

}
