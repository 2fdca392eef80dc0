/*
 * Carries the inputs and the outcome of one validation pass. The column info, random data styles
 * and numeric hint are set at construction and are read-only. The validity flag, crosstab flag,
 * config path and the problem and solution texts can be changed later. A new instance starts out
 * valid, with every string empty.
 */
namespace DravoTec.WinForms.Internal
{
	/// <summary>
	/// Parameters for the validation process
	/// </summary>
	public class ValidationInfo
	{
		public ValidationInfo( ValidationColumnInfo validationColumnInfo, RandomDataStyles randomDataStyles, bool tryCrosstab, long hint )
		{
			this.isStillValid = true;
			this.hint = hint;
			tryCrosstabLayout = tryCrosstab;
			errorMessageProblem = seriesConfigPath = string.Empty;
			errorMessageSolution = string.Empty;
			randomDataStyle = randomDataStyles;
			columns = validationColumnInfo;
		}
		/// <summary>
		/// Same as the full constructor with a hint of 0.
		/// </summary>
		public ValidationInfo( ValidationColumnInfo validationColumnInfo, RandomDataStyles randomDataStyles, bool tryCrosstab ) : 
			this( validationColumnInfo, randomDataStyles, tryCrosstab, 0 )
		{
		}
		public ValidationColumnInfo Columns
		{
			get
			{
				return columns;
			}
		}
		public RandomDataStyles Styles
		{
			get
			{
				return randomDataStyle;
			}
		}
		/// <summary>
		/// True from construction until a caller sets it to false.
		/// </summary>
		public bool IsStillValid
		{
			get
			{
				return isStillValid;
			}
			set
			{
				isStillValid = value;
			}
		}
		public bool TryCrosstab
		{
			get
			{
				return tryCrosstabLayout;
			}
			set
			{
				tryCrosstabLayout = value;
			}
		}
		public string ErrorMessageProblem
		{
			get
			{
				return errorMessageProblem;
			}
			set
			{
				errorMessageProblem = value;
			}
		}
		public string ErrorMessageSolution
		{
			get
			{
				return errorMessageSolution;
			}
			set
			{
				errorMessageSolution = value;
			}
		}
		public string SeriesConfigPath
		{
			get
			{
				return seriesConfigPath;
			}
			set
			{
				seriesConfigPath = value;
			}
		}
		public long Hint
		{
			get{
				return hint;
			}
		}
		bool isStillValid;
		bool tryCrosstabLayout;
		string seriesConfigPath;
		string errorMessageProblem;
		string errorMessageSolution;
		RandomDataStyles randomDataStyle;
		ValidationColumnInfo columns;
		long hint;
	}
}
