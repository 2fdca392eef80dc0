using System.ComponentModel;
using System.Drawing;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
				/// <summary>
				/// Represents the base for a line that can be added to a statistical chart.
				/// </summary>
				public abstract class StudyLine : StudyInteractive, IStudy
	{
		/// <summary>
		/// Initializes a new instance of the StudyLine class
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyLine() {}

		/// <summary>
		/// Initializes a new instance of the StudyLine class
		/// </summary>
		/// <param name="id">The identifier value</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyLine(int id) : base(id) {}

		/// <summary>
		/// Initializes a new instance of the StudyLine class
		/// </summary>
		/// <param name="studyType">The type of the study</param>
		/// <param name="id">The identifier value</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyLine(StudyType studyType, int id) : base(studyType, id) {}

		/// <summary>
		/// Serialize the state of the class
		/// </summary>
		/// <param name="bSaving">A flag indicating whether saving or loading is to be done</param>
		/// <param name="pers">The persistance object used to perform the action</param>
		protected override void Serialize(bool bSaving, IPersistBase pers)
		{
			base.Serialize(bSaving, pers);
			// Behind defaults to true, matching the field initialiser and the DefaultValue
			// attribute.
			pers.Serialize("Behind", ref behind, true);
			// A null Line is allowed here; the Line getter creates one lazily.
			line = (Line) pers.Serialize("Line", line, null, ObjFlags.None);
		}

		#region Properties

		/// <summary>
		/// Gets the line attributes used to paint the study
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true)]
		public Line Line
		{
			get
			{
				// Created on first use with the study element color, so a Line is never null to
				// callers.
				if (line == null)
					line = new Line(ElementColor.Study);
				return line;
			}
		}

		/// <summary>
		/// Gets or sets a flag value indicating whether the line is to be painted under
		/// the series or on top of them.
		/// </summary>
		[DefaultValue(true), NotifyParentProperty(true)]
		public bool Behind
		{
			get { return behind; }
			set
			{
				behind = value;
				Repaint();
			}
		}

		// implementation

		Color IStudy.Color
		{
			get
			{
				// The private field is checked so that asking for the color does not create a
				// Line.
				if (line != null)
				{
					Color color = line.Color;
					if (!color.IsEmpty)
						return Line.Color;
				}
				return GetDefaultColor();
			}
		}

		string IStudy.GetValue(int index)
		{
			// Line studies expose no per-index text value.
			return null;
		}

		bool IStudy.PaintBefore(IGraphicsEx gx, Rectangle r, bool printing, int logX, int logY)
		{
			if (Statistics == null)
				return false;
			if (Statistics.Chart == null)
				return false;
			// PaintBefore and PaintAfter split on Behind, so each line is painted exactly once per
			// frame, either under or over the series.
			if (!behind)
				return false;
			return Paint(gx, r, printing, logX, logY);
		}

		bool IStudy.PaintAfter(IGraphicsEx gx, Rectangle r, bool printing, int logX, int logY)
		{
			if (Statistics == null)
				return false;
			if (Statistics.Chart == null)
				return false;
			if (behind)
				return false;
			return Paint(gx, r, printing, logX, logY);
		}

		#endregion

		#region Rendering

		/// <summary>
		/// Paints the study
		/// </summary>
		/// <param name="gx">Graphics context</param>
		/// <param name="r">Paint rectangle</param>
		/// <param name="printing">Printing or rendering</param>
		/// <param name="logX">Logical X coordinate</param>
		/// <param name="logY">Logical Y coordinate</param>
		/// <returns>true if the element has been handled; otherwise false</returns>
		protected abstract bool Paint(IGraphicsEx gx, Rectangle r, bool printing, int logX, int logY);

		/// <summary>
		/// Creates a pen from the line properties
		/// </summary>
		/// <returns>A pen instance</returns>
		protected Pen CreatePen()
		{
			Line line = Line;
			Color color = line.Color;
			// An empty line color falls back to the study's default color, the same rule
			// IStudy.Color uses.
			if (color.IsEmpty)
				color = GetDefaultColor();
			// The caller owns the returned pen and must dispose it.
			return line.CreatePen(color);
		}

		/// <summary>
		/// Called when a runtime setting of the study changes; derived studies drop what they
		/// have cached from the old setting.
		/// </summary>
		internal virtual void OnRuntimeChanged()
		{
			Repaint();
		}

		#endregion

		#region Data members

		private bool behind = true;

		private Line line;

		#endregion
	}
}
