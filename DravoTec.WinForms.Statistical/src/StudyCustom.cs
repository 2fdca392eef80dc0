/*
 * A study row that holds only text and an optional color, used for titles. Constructors that run
 * Initialize make it bold, unindented and non-interactive, while the id-only constructor leaves
 * those settings to the base class.
 */
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Statistical;

namespace DravoTec.WinForms.Statistical
{
	[TypeConverter (typeof (InstanceDescriptorConverter))]
	public sealed class StudyCustom : StudyInteractive, IStudy
	{
		Color color;

		[EditorBrowsable (EditorBrowsableState.Never)]
		public StudyCustom ()
		{
			Initialize ();
		}

		[EditorBrowsable (EditorBrowsableState.Never)]
		public StudyCustom (int id) : base (id)
		{
		}
		public StudyCustom (int id, string text) : base (StudyType.Custom, id)
		{
			Initialize ();
			Text = text;
		}

		void Initialize ()
		{
			Bold = true;
			Indented = false;
			Interactive = false;
		}

		protected override void Serialize (bool bSaving, DravoTec.WinForms.Internal.IPersistBase pers)
		{
			base.Serialize (bSaving, pers);
			pers.Serialize ("Color", ref color);
		}

		#region IStudy
		Color IStudy.Color
		{
			get {return Color;}
		}
		#endregion

		#region Public Properties
		[NotifyParentProperty (true)]
		public Color Color
		{
			// An unset color is stored as Color.Empty and reads back as the default color. Only an
			// explicitly set color is written by Serialize or reported by ShouldSerializeColor.
			get {return (color.IsEmpty) ? GetDefaultColor () : color;}
			set {color = value;}
		}
		#endregion

		#region Public Methods
		[EditorBrowsable (EditorBrowsableState.Never)]
		public bool ShouldSerializeColor ()
		{
			return !color.IsEmpty;
		}
		#endregion
	}
}
