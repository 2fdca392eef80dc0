namespace DravoTec.WinForms.Internal
{
	/// <summary>
	/// Event args for DataChanged event..
	/// </summary>
	public class DataChangedEventArgs : System.EventArgs
	{
		/// <summary>
		/// The default constructor.
		/// </summary>
		public DataChangedEventArgs () {}
	}
}
