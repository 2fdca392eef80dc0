using System.ComponentModel.Design;

namespace DravoTec.WinForms.Statistical
{
	/// <summary>
	/// The Editor for the studies collection property of the control
	/// </summary>
	public sealed class StudiesCollectionEditor : CollectionEditor
	{
		#region Public Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="type">Collection Type</param>
		public StudiesCollectionEditor(System.Type type) : base(type)
		{
			this.type = type;
		}

		#endregion

		/// <summary>
		/// Items cannot be created from the editor; plays the error sound and returns null
		/// </summary>
		/// <param name="itemType"></param>
		/// <returns></returns>
		protected override object CreateInstance(System.Type itemType)
		{
			System.Media.SystemSounds.Hand.Play();
			return null;
		}

		#region Private Members

		private System.Type type;

		#endregion
	}
}
