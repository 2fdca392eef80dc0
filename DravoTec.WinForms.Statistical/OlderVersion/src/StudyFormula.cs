/*
 * Draws a chart study whose curve comes from a user-supplied function of x, sampled evenly across
 * the X axis's current scroll view. Before painting, and when any of the curve or range getters is
 * read, the code compares that view with the last stored range. It recomputes the sampled curves
 * when the range has moved or a setter has flagged them dirty. Paint then maps each curve to
 * pixels and draws it as a spline, as straight segments, or as a filled area. The Steps, FillArea
 * and Spline values are tracked by a PropertyManager under indices 0, 1 and 2, which drive saving,
 * loading, reset and dirty state.
 */
using System;
using System.ComponentModel;

using SysaVo.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
	[TypeConverter(typeof(StudyInstanceDescriptorConverter))]
	public class StudyFormula : StudyLine, IPropertyManagerContainer, IStudy
	{
		#region Private members
		/// <summary>
		/// The order of these names fixes the indices 0, 1 and 2 that Save, Load, the
		/// ShouldSerialize methods, the Reset methods and the setters all use, so reordering them
		/// would attach stored values to the wrong property.
		/// </summary>
		private static readonly string[] ncsNames = new string[] { "Steps", "FillArea", "Spline" };
		private PropertyManager pmPropertyManager = new PropertyManager(ncsNames, new int[0]);
		
		private bool fSpline;
		private int nSteps;
		private bool fFillArea;
		private bool fRescale;
		/// <summary>
		/// Set by SetDirty and by a change in the X scroll view, and cleared just before
		/// CalculateCurve runs.
		/// </summary>
		private bool fDirtyCurves;
		/// <summary>
		/// Holds one array of nSteps y-values per curve: a single curve normally, or SeriesCount
		/// curves when fPerSeries is set.
		/// </summary>
		private double[][] arrCurves;
		/// <summary>
		/// Extremes over every sample of every curve, which Transform uses as the source range when
		/// rescaling.
		/// </summary>
		private double CurveMinValue;
		private double CurveMaxValue;
		/// <summary>
		/// The X scroll view seen on the last check; the samples are spread evenly from XMinValue
		/// to XMaxValue.
		/// </summary>
		private double XMinValue;
		private double XMaxValue;
		private FormulaDelegate formula;
		private bool fPerSeries;
		private int nCurrentSeries;
		#endregion
		PropertyManager.ContainerCollection IPropertyManagerContainer.GetContainers()
		{
			return null;
		}


		[CLSCompliant(false)]
		protected override void ResolveNestedProperties (System.IO.BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations,
			out bool isAnyPropertySet, out bool isAnyPropertyDirty)
		{
			// This object's state is written at this level before the base's at level + 1 with
			// index 0, and RestorePropertyManagers reads them back in the same order.
			pmPropertyManager.SaveState (savedPropertyManagers, level, index);
			base.ResolveNestedProperties (savedPropertyManagers, level + 1, 0, reverseOperations, out isAnyPropertySet, out isAnyPropertyDirty);
			isAnyPropertySet	|= pmPropertyManager.IsAnySet;
			isAnyPropertyDirty	|= pmPropertyManager.IsAnyDirty;
		}

		[CLSCompliant(false)]
		protected override void RestorePropertyManagers (System.IO.BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
		{
			pmPropertyManager.RestoreFromState (savedPropertyManagers, level, index);
			base.RestorePropertyManagers (savedPropertyManagers, level + 1, 0, reverseOperations);
		}

		protected override void ResetDirty()
		{
			base.ResetDirty();
			pmPropertyManager.ResetDirty();
		}

		protected override void MakeSetDirty()
		{
			base.MakeSetDirty();
			pmPropertyManager.MakeSetDirty();
		}

		// ---------- Serialization ---------

		[CLSCompliant(false)]
		protected override void Save(IPersistWriter writer)
		{
			base.Save(writer);

			pmPropertyManager.Save(writer);

			if (pmPropertyManager.ShouldSerialize(writer,0)) 
			{
				writer.Write("Steps",nSteps);
			};
			if (pmPropertyManager.ShouldSerialize(writer,1)) 
			{
				writer.Write("FillArea",fFillArea);
			};
			if (pmPropertyManager.ShouldSerialize(writer,2)) 
			{
				writer.Write("Spline",fSpline);
			};
		}

		[CLSCompliant(false)]
		protected override void Load(IPersistReader reader)
		{
			base.Load(reader);

			pmPropertyManager.Load(reader);
			// fOld is true when the reader's style lacks the Legacy flag; in that case, a value
			// that is not read is reset to its default rather than keeping its current value.
			var fOld  = (reader.Style & PersistStyle.Legacy) == 0;
			bool fRead = false;
			if (pmPropertyManager.ShouldSerialize(reader,0)) 
			{
				int tmpSteps = 0;
				fRead = reader.Read("Steps",ref tmpSteps);
				if (fRead)
					nSteps = pmPropertyManager.Set(tmpSteps, 0);
			}
			if (fOld && !fRead)
				ResetSteps();

			fRead = false;
			if (pmPropertyManager.ShouldSerialize(reader,1)) 
			{
				bool tmpFill = false;
				fRead = reader.Read("FillArea", ref tmpFill);
				if (fRead)
					fFillArea = pmPropertyManager.Set(tmpFill, 1);
			}
			if (fOld && !fRead)
				ResetFillArea();

			fRead = false;
			if (pmPropertyManager.ShouldSerialize(reader,2)) 
			{
				bool tmp;
				tmp = false;
				fRead = reader.Read("Spline",ref tmp);
				if (fRead)
					fSpline = pmPropertyManager.Set(tmp,2);
			}
			if (fOld && !fRead)
				ResetSpline();
		}

		private bool ShouldSerializeSteps()
		{
			return pmPropertyManager.IsSet(0);
		}
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSteps()
		{
			// Reset returns the default, so a reset leaves 50 steps.
			nSteps =	pmPropertyManager.Reset(0, 50);
		}	
		private bool ShouldSerializeFillArea()
		{
			return pmPropertyManager.IsSet(1);
		}
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFillArea()
		{
			fFillArea =	pmPropertyManager.Reset(1, false);
		}	
		private bool ShouldSerializeSpline()
		{
			return pmPropertyManager.IsSet(2);
		}
		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSpline()
		{
			// The default of true matches Init and the DefaultValue attribute on Spline.
			fSpline =	pmPropertyManager.Reset(2, true);
		}	

		[HiddenAPI]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyFormula() 
		{
			Init();
		}

		/// <summary>
		/// Unlike the other constructors, this one skips Init, so nSteps stays 0 and fSpline stays
		/// false until they are set or loaded.
		/// </summary>
		[HiddenAPI]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyFormula (int id) : base (id)
		{	
		}

		[HiddenAPI]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StudyFormula (StudyType studyType, int id) : base (studyType, id)
		{
			Init();
		}

		public StudyFormula(int id,FormulaDelegate formula) : base (StudyType.Custom, id)
		{
			Init();
			this.formula=formula;
		}

		private void Init()
		{
			nSteps=50;
			fFillArea=false;
			fSpline=true;
			fDirtyCurves=true;
			fRescale=false;
		}

		internal override void OnStudyChanged()
		{
			base.OnStudyChanged ();
			SetDirty();	
		}

		virtual protected void CalculateCurve()
		{
			// With no formula, arrCurves keeps its previous value, which is null if no curve has
			// been computed yet. Paint then draws nothing.
			if(formula==null) {
				return;
			}
			// Starting at the opposite extremes lets the first sample replace both values; a NaN
			// sample fails both comparisons and never changes them.
			CurveMinValue = Double.MaxValue;
			CurveMaxValue = Double.MinValue;
			int xMax;
			if(fPerSeries) 
				xMax=SeriesCount;
			else 
				xMax=1;
			arrCurves=new double[xMax][];
			int iCurveIndex=0;
			for (;iCurveIndex<xMax;iCurveIndex++) {
				arrCurves[iCurveIndex]=new double[nSteps];
			}
			
			iCurveIndex=0;
			double val;
			for (;iCurveIndex<xMax;iCurveIndex++) {
				for(int iSample=0;iSample<nSteps;iSample++) {
					// With XMin 0, XMax 10 and 50 steps, the spacing is 10/49 ≈ 0.204, so sample 0
					// falls at 0 and sample 49 at 10. With nSteps 1, the division is 0/0 and the
					// only argument is NaN.
					double arg=XMinValue+iSample*(XMaxValue-XMinValue)/(nSteps-1);
					// Set before each call so that the formula can read CurrentSeries to learn
					// which series it is computing.
					nCurrentSeries=iCurveIndex;
					val=formula(arg);
					arrCurves[iCurveIndex][iSample]=val;
					if(val<CurveMinValue)
						CurveMinValue=val;
					if(val>CurveMaxValue)
						CurveMaxValue=val;
				}
			}
		}

		protected void CalculateCurveIfDirty()
		{
			// Panning or zooming the X axis changes the scroll view, which marks the curves dirty
			// so that the samples follow the visible range.
			Axis axisX=Statistics.Chart.AxisX;
			DataUnit scrollMin,scrollMax;
			axisX.GetScrollView(out scrollMin,out scrollMax);
			if(scrollMin!=(DataUnit)XMinValue || 
				scrollMax!=(DataUnit)XMaxValue) {
				XMinValue=(double)scrollMin;
				XMaxValue=(double)scrollMax;
				fDirtyCurves=true;
			}

			if(fDirtyCurves) {
				// The flag is cleared before the recompute, so with no formula the call returns at
				// once and the old arrCurves is kept.
				fDirtyCurves=false;
				CalculateCurve();
			}
		}

		protected void SetDirty()
		{
			fDirtyCurves=true;
			RepaintStudy();
		}

		/// <summary>
		/// In the shown code this override returns false on every path.
		/// </summary>
		protected override bool Paint(IGraphicsEx gx, System.Drawing.Rectangle r,	bool printing, int logX, int logY)
		{
			CalculateCurveIfDirty();
			if (arrCurves==null)
				return false;
			// With a single curve, only arrCurves[0] exists.
			if (!fPerSeries) 
			{
				Paint(gx,r,printing,logX,logY,
					null,
					arrCurves[0]);
			}
			else 
			{
				for(int iSeries=0;iSeries<SeriesCount;iSeries++) {
					Paint(gx,r,printing,logX,logY,
						null,
						arrCurves[iSeries]);
				}
			};
			return false;
		}
			
		protected bool Paint(IGraphicsEx gx, System.Drawing.Rectangle r,
			bool printing, int logX, int logY,
			double[] xValues, double[] yValues)
		{
			// Nothing is drawn when the 3D view is rotated.
			if (Statistics.Chart.View3D.Rotated)
				return false;
			// A curve needs at least two points; an empty or one-point series draws nothing.
			if (yValues==null || yValues.Length<2)
				return false;

			// The Y axis comes from the study's own Axis, falling back to the Statistics axis and
			// then to the chart's primary Y axis.
			Axis axis2draw;
			if(this.Axis!=null) 
				axis2draw=Axis;
			else if(Statistics.Axis!=null)
				axis2draw=Statistics.Axis;
			else 
				axis2draw=Statistics.Chart.AxisY;

			Axis axisY=axis2draw,axisX=Statistics.Chart.AxisX;
			DataUnit scrollMin,scrollMax;
			axisY.GetScrollView(out scrollMin,out scrollMax);
			int colorsCount=yValues.Length;
			int samples=colorsCount;
			System.Drawing.Point[] points;
			points=new System.Drawing.Point[samples];
					
			if (xValues==null) 
			{
				for(int i=0;i<samples;i++) 
				{
					// This uses the same spacing as CalculateCurve, so each point lines up with
					// the x at which its y was sampled.
					double x=XMinValue+i*(XMaxValue-XMinValue)/(samples-1);
					double y=yValues[i];
					points[i].X=axisX.ValueToPixel((DataUnit)x);	
					// Transform maps y into the Y scroll range only when rescaling is on;
					// otherwise the raw value is used.
					points[i].Y=axisY.ValueToPixel(
						(DataUnit)this.Transform(y,(double)scrollMin,(double)scrollMax)
						);
				};
			} 
			else 
			{
				for(int i=0;i<colorsCount;i++) 
				{
					double x=xValues[i];
					double y=yValues[i];
					points[i].X=axisX.ValueToPixel((DataUnit)x);
					points[i].Y=axisY.ValueToPixel(
						(DataUnit)this.Transform (y, (double)scrollMin, (double)scrollMax)
						);
				};
			};

			// Drawing is clipped to the plot area, and the clip is cleared and the region disposed
			// once drawing ends.
			GraphicsRegion region=gx.CreateRegion((System.Drawing.RectangleF)Statistics.ContainerX.PlotArea);
			gx.Clip=region;
			System.Drawing.Pen pen=CreatePen();
			if (!FillArea) 
			{
				// A tension of 0.5 draws a smooth spline through the points, and a tension of 0
				// draws straight segments.
				gx.DrawCurve (pen,points,0,samples-1,fSpline ? 0.5f : 0f);
			}
			else 
			{
				// The fill reaches down to the pixel row of the bottom of the Y scroll view.
				int y0=axisY.ValueToPixel(scrollMin);
				pen.Alignment=System.Drawing.Drawing2D.PenAlignment.Inset;
				using (System.Drawing.Drawing2D.GraphicsPath path=new System.Drawing.Drawing2D.GraphicsPath()) 
				{
					if(fSpline) 
						path.AddCurve(points);
					else
						path.AddLines(points);

					// This edge runs from below the last point back to below the first, and
					// CloseFigure joins it up to the first point to enclose the area.
					path.AddLine(points[samples - 1].X,y0,points[0].X,y0);
					path.CloseFigure();
					// The fill uses the pen colour at alpha 128, so it is half transparent.
					using (System.Drawing.Brush b=new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(128,pen.Color))) 
					{
						gx.PaintPath(b,pen,path);
					}
				}
			};
			pen.Dispose();
			gx.Clip=null;
			region.Dispose();
			return false;
		}

		/// <summary>
		/// Linear map from the curve's own extremes to min..max. For example, with CurveMin 2,
		/// CurveMax 6, value 4, min 0 and max 100, the result is 50. A flat curve gives 0/0, which
		/// is NaN.
		/// </summary>
		private double Transform(double value,double min,double max) 
		{
			if(!fRescale)
				return value;
			return ((value-CurveMinValue)/(CurveMaxValue-CurveMinValue))*
				(max-min)+min;
		}

		/// <summary>
		/// This only repaints, because Transform is applied at paint time and the samples do not
		/// change.
		/// </summary>
		protected bool Rescale 
		{
			get 
			{
				return fRescale;
			}
			set 
			{
				fRescale = value;
				RepaintStudy();	
			}
		}
		/// <summary>
		/// This changes how many curves exist, so the curves must be recomputed.
		/// </summary>
		protected bool PerSeries 
		{ 
			get { return fPerSeries; } 
			set { fPerSeries = value; SetDirty(); }
		}

		protected int CurrentSeries 
		{
			get { return nCurrentSeries; }
		}

		[System.ComponentModel.DefaultValue(50)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public int Steps
		{
			get 
			{
				return					nSteps;
			}
			// Steps changes the samples, so it marks the curves dirty; FillArea and Spline affect
			// only drawing, so they just repaint.
			set 
			{
				nSteps = pmPropertyManager.Set(value, 0);	
				SetDirty();
			}
		}
		[System.ComponentModel.NotifyParentProperty(true)]
		public bool FillArea
		{
			get 
			{
				return					fFillArea;
			}
			set 
			{
				fFillArea	= pmPropertyManager.Set(value, 1);
				RepaintStudy();	
			}
		}
		[System.ComponentModel.NotifyParentProperty(true)]
		[System.ComponentModel.DefaultValue(true)]
		public bool Spline 
		{
			get 
			{
				return					fSpline;
			}
			set 
			{
				fSpline = pmPropertyManager.Set(value, 2);
				RepaintStudy();	
			}
		}

		/// <summary>
		/// Reading any of these four values first brings the curves up to date with the current X
		/// view, which needs Statistics.Chart to be available.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public double CurveMin
		{
			get 
			{
				CalculateCurveIfDirty();
				return CurveMinValue;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public double CurveMax
		{
			get 
			{
				CalculateCurveIfDirty();
				return CurveMaxValue;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public double XMin
		{
			get 
			{
				CalculateCurveIfDirty();
				return XMinValue;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public double XMax
		{
			get 
			{
				CalculateCurveIfDirty();
				return XMaxValue;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public FormulaDelegate Formula
		{
			get { return formula; }
			set 
			{ 
				formula = value; 
				SetDirty(); 
			}
		}

		private static class PropertyIndex
		{
			public const int Steps2 = 0;
			public const int FillArea2 = 1;
			public const int Spline2 = 2;
		}
	}
}
