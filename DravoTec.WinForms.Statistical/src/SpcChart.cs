using System;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

using DravoTec.WinForms.Internal;
using DravoTec.WinForms;

namespace DravoTec.WinForms.Statistical 
{
	/// <summary>
	/// This class is a base chart for Statistical charts. Charts derived from this class show a specific statistical measurement, with horizontal lines showing
	/// the mean, LCL, and UCL values. Users may change the standard deviation from the real data, if they so desire, using the Sigma property. If no value for
	/// Sigma is specified, then the one calculated from the data will be used. Note that this class is abstract, and must be specialized to function properly.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class SpcChart: IGalleryTypeEx, IPersistable
	{
		/// <summary>
		/// Study IDs are built from this base plus 0, 1 and 2, so the mean, LCL and UCL studies
		/// stay distinct from one another and can be found again by ID when they are re-added.
		/// </summary>
		private const int SERIALIZATION_OFFSET = 0xA910;		
		private const int CT_SLines = 2;
		private const AxisStyles ScaleAdjustedStyle = (AxisStyles)0x20000000;
		private Statistics m_stat;
		private IGalleryType m_baseGallery;
		private Galleries.Gallery m_currentGallery;
		private IDualData m_dualData;
		private double m_initialScaleMin;
		private double m_initialScaleMax;
		private double m_initialScaleStep;
		private double m_initialScaleMinorStep;
		private AxisFormat m_labelFormat;
		private StudyConstant m_lclStudy, m_uclStudy, m_meanStudy;
		private double m_sigma;
		private double m_mean;
		private AxisY m_axisY;
		private bool m_showLimits;
		


		/// <summary>
		/// This method must be overididden, and should return a data value based on the type of statistical data desired.
		/// </summary>
		/// <param name="i">The data point to retrieve the value of.</param>
		/// <param name="dataRaw">The raw data, which may be modified or specialized.</param>
		/// <returns>The data value to plot for the specified point.</returns>
		protected abstract double GetDataValue(IData dataRaw, int i);

		/// <summary>
		/// This method must be overridden to return the mean value of the desired statistic.
		/// </summary>
		/// <returns>The mean value of the desired statistic.</returns>
		protected abstract double GetMean();

		/// <summary>
		/// This method must be overridden to return the sigma value of the desired statistic.
		/// </summary>
		/// <returns>The sigma value of the desired statistic.</returns>
		protected abstract double GetSigma();

		/// <summary>
		/// This method must be overridden to return the label to print for the mean line.
		/// </summary>
		/// <returns>The label to print for the mean line.</returns>
		protected abstract string GetMeanLabel();



		/// <summary>
		/// Initializer
		/// </summary>
		public SpcChart()
		{
			Init();
		}


		internal void Init()
		{
			// NaN means "not overridden": the Sigma and Mean getters then fall back to the values
			// computed from the data, and serialization uses NaN as the default.
			m_sigma=Double.NaN;
			m_mean=Double.NaN;
			m_showLimits=true;
			
			m_meanStudy=new StudyConstant(StudyType.Custom, SERIALIZATION_OFFSET);
			m_meanStudy.Visible=true;
			m_meanStudy.ShowLabel=true;

			m_lclStudy=new StudyConstant(StudyType.Custom, SERIALIZATION_OFFSET+1);
			m_lclStudy.Visible=true;
			m_lclStudy.ShowLabel=true;

			m_uclStudy=new StudyConstant(StudyType.Custom, SERIALIZATION_OFFSET+2);
			m_uclStudy.Visible=true;
			m_uclStudy.ShowLabel=true;
		}

		
		/// <summary>
		/// The Y axis of the chart that this SpcChart is associated with.
		/// </summary>
		protected AxisY AxisY
		{
			get
			{
				return m_axisY;
			}
		}


		/// <summary>
		/// The Statistics object that this gallery is installed in.
		/// </summary>
		protected Statistics Statistics
		{
			get
			{
				return m_stat;
			}
			set
			{
				m_stat=value;
			}
		}


		/// <summary>
		/// The base, normal gallery type that this chart extends.
		/// </summary>
		protected IGalleryType BaseGallery
		{
			get
			{
				return m_baseGallery;
			}
			set
			{
				m_baseGallery=value;
			}
		}


		/// <summary>
		/// The current gallery the family is using.
		/// </summary>
		protected Galleries.Gallery CurrentGallery
		{
			get
			{
				return m_currentGallery;
			}
			set
			{
				m_currentGallery=value;
			}
		}

		/// <summary>
		/// Gets or sets the current Sigma (standard deviation) value to use in calculating LCL and UCL.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public double Sigma
		{
			get
			{
				// A user-set sigma wins over the computed one. Setting it back to NaN restores the
				// value calculated from the data.
				if (!Double.IsNaN(m_sigma))
					return m_sigma;
				else
					return GetSigma();
			}
			set
			{
				m_sigma=value;
				// Before Install has run, or while no chart is attached, the value is only stored,
				// and the studies are recalculated on the next activation.
				if ((m_stat!=null) && (m_stat.Chart!=null))
				{
					CalculateStudies();
					Repaint();
				}
			}
		}


		/// <summary>
		/// Gets or sets the current Mean value to use in calculating LCL and UCL.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double Mean
		{
			get
			{
				if (!Double.IsNaN(m_mean))
					return m_mean;
				else
					return GetMean();
			}
			set
			{
				m_mean=value;
				if ((m_stat!=null) && (m_stat.Chart!=null))
				{
					CalculateStudies();
					Repaint();
				}
			}
		}

		/// <summary>
		/// An indicator to the Upper Control Limit(UCL) value.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double Ucl 
		{
			get 
			{
				// Both limits follow any override of mean or sigma. For example, a mean of 10 and
				// a sigma of 2 give a UCL of 16 and an LCL of 4.
				return Mean+3*Sigma;
			}
		}

		/// <summary>
		/// An indicator to the Lower Control Limit(LCL) value.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public double Lcl 
		{
			get 
			{
				return Mean-3*Sigma;
			}
		}


		/// <summary>
		/// Gets or sets whether or not to show the limits, or to get rid of them.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool ShowLimits
		{
			get
			{
				return m_showLimits;
			}
			set
			{
				m_showLimits=value;
				// Studies are only added or removed while this chart is the active gallery;
				// otherwise the flag takes effect at the next activation.
				OnShowLimitsChanged();
				Repaint();
			}
		}

		/// <summary>
		/// Resets ShowLimits to its default.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetShowLimits()
		{
			m_showLimits=true;
		}


		/// <summary>
		/// The mean study, showing the mean of the data matched with the constraints of the Statistical type implementing this SpcChart.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StudyConstant MeanStudy
		{
			get
			{
				return m_meanStudy;
			}
		}
		
		/// <summary>
		/// The lower control limit(LCL) study, showing the LCL of the data matched with the constraints of the Statistical type implementing this SpcChart.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StudyConstant LclStudy
		{
			get
			{
				return m_lclStudy;
			}
		}
		
		/// <summary>
		/// The upper control limit(UCL) study, showing the UCL of the data matched with the constraints of the Statistical type implementing this SpcChart.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StudyConstant UclStudy
		{
			get
			{
				return m_uclStudy;
			}
		}
		

		internal virtual void Install(Statistics stat)
		{
			m_stat=stat;
			m_lclStudy.Text=m_stat.GetResourceString("lcl");
			m_uclStudy.Text=m_stat.GetResourceString("ucl");
		}


		void IPersistable.Serialize(bool write, IPersistBase persist)
		{
			persist.Serialize("Mean", ref m_mean, Double.NaN);
			persist.Serialize("Sigma", ref m_sigma, Double.NaN);
			persist.Serialize("ShowLimits", ref m_showLimits, true);
			// The studies are replaced by the deserialized instances, so references taken earlier
			// from MeanStudy, LclStudy or UclStudy go stale after a read.
			m_meanStudy=(StudyConstant)persist.Serialize("StudyMean", m_meanStudy, null, ObjFlags.Optional);
			m_lclStudy=(StudyConstant)persist.Serialize("StudyLCL", m_lclStudy, null, ObjFlags.Optional);
			m_uclStudy=(StudyConstant)persist.Serialize("StudyUCL", m_uclStudy, null, ObjFlags.Optional);
		}

		

		void IGalleryType.Reset() 
		{
		}

		int IGalleryType.GetNumSeries(int index) 
		{
			return 1;
		}

		GalleryProp IGalleryType.GetProperties(int index) 
		{
			return Gallery_3d.PROP_3D|
				Gallery_SLines.PROP_LINES|
				Gallery_CrtInt.PROP_POINTS|
				Gallery_Lines.PROP_MARKER;
		}

		object IGalleryType.GetAttr(int index, GalleryAttribute attr, object attrArg, PaintMarkBase pmb) 
		{
			return null;
		} 

		void IGalleryType.Paint(int galleryIndex, PaintMarkBase pmb, out int xyCount, out int cxyCount) 
		{
			int index=pmb.m_xyIndex;
			int padding=(pmb.m_xyDist-pmb.m_xyWidth)/2;
		
			// Painting is delegated to the base gallery using the CT_SLines style. The counts it
			// reports are then overwritten, so that this gallery always reports one series slot.
			m_baseGallery.Paint(CT_SLines, pmb, out xyCount, out cxyCount);

			xyCount=0;			
			cxyCount=1;
		}

		void IGalleryTypeEx.Activate(int index, bool active, int series, IDualData dualData) 
		{
			Chart chart=(Chart)dualData;

			m_axisY=chart.AxisY;
			

			if (active) 
			{
				// On activation the scale, step and label format are captured before the limits
				// can widen the axis, so deactivation can put them back.
				m_stat.Gallery.CurrentGallery=m_currentGallery;
				
				SaveScale();

				m_initialScaleStep=m_axisY.Step;
				m_initialScaleMinorStep=m_axisY.MinorStep;
				m_labelFormat=m_axisY.LabelsFormat.Format;
				
				if (m_showLimits)
					AddStudies();
			} 
			else 
			{
				// Deactivation undoes activation in reverse: the dual data is dropped, the axis
				// settings are restored, the limit studies are removed and the calculators are
				// reset.
				m_stat.Gallery.CurrentGallery=Galleries.Gallery.None;
				m_dualData=null;
				dualData.DualData=false;

				RestoreScale();
				
				m_axisY.Step=m_initialScaleStep;
				m_axisY.MinorStep=m_initialScaleMinorStep;
				m_axisY.LabelsFormat.Format=m_labelFormat;
								
				RemoveStudiesAndLimits();
				m_stat.CalcCurrent();
				return;
			}
			InitializeDualData(dualData, chart);
			m_dualData=dualData;

			CalculateData(dualData);
		}


		/// <summary>
		/// This method should be overridden to initialize the dual data given to the chart. Users will also want to call this method in their overridden
		/// methods to make sure the dual data is initialized properly.
		/// </summary>
		/// <param name="dualData">The dual data associated with the chart.</param>
		/// <param name="chart">The chart the dual data belongs to.</param>
		protected virtual void InitializeDualData(IDualData dualData, Chart chart)
		{
			string[] labels=StudyHelpers.CreateLegend(chart.Series);

			dualData.DualData=true;

			StudyHelpers.ApplyLegend(chart.AxisX.Labels, labels);
		}

		private void SaveScale()
		{
			m_initialScaleMin=m_axisY.Min;
			m_initialScaleMax=m_axisY.Max;
		}

		private void RestoreScale()
		{
			// Min and Max are only restored while the axis is autoscaling. A scale the user has
			// fixed is left as it is.
			if (m_axisY.AutoScale)
			{
				m_axisY.Min=m_initialScaleMin;
				m_axisY.Max=m_initialScaleMax;
				// Clears the flag that EnlargeScaleToStudy sets when it widens the axis.
				m_axisY.Style=m_axisY.Style&~ScaleAdjustedStyle;
				m_axisY.AutoScale=true;
			}
		}

		bool IGalleryTypeEx.CanActivate(int currentGallery, int series) 
		{
			// Only all series, -1, can host this gallery.
			return series==-1;
		}

		bool IGalleryTypeEx.ConvertData(int index) 
		{
			if (m_dualData==null)
				return false;

			// The current axis bounds are re-captured so that a later RestoreScale returns to the
			// scale as it was before this recalculation.
			SaveScale();

			CalculateData(m_dualData);
			return true;
		}
		bool IGalleryTypeEx.ScaleResize(int index, IGraphicsEx g, ref Rectangle rectAvail, bool measureOnly) 
		{
			return false;
		}

		void IGalleryTypeEx.OverrideWizardValidation(ValidationInfo vi)
		{
		}

		private void AddStudies()
		{
			AddStudy(ref m_uclStudy);
			AddStudy(ref m_meanStudy);
			AddStudy(ref m_lclStudy);
		}

		
		private void RemoveStudiesAndLimits()
		{
			RemoveLimit(m_meanStudy);
			RemoveLimit(m_lclStudy);
			RemoveLimit(m_uclStudy);
		}

		protected void OnShowLimitsChanged()
		{
			if (m_stat!=null)
			{
				if (m_stat.Gallery.CurrentGallery==m_currentGallery)
				{
					if (m_showLimits)
						AddStudies();
					else
						RemoveStudiesAndLimits();
				}
			}
		}

		private void AddStudy(ref StudyConstant study)
		{
			// If a study with the same ID is already in the collection, for example after
			// deserialization, the field is re-pointed to that study rather than adding a
			// duplicate.
			Study oldStudy=m_stat.Studies.FindById(study.ID);

			if (oldStudy!=null && oldStudy is StudyConstant)
				study=(StudyConstant)oldStudy;
			else
				m_stat.Studies.Add(study);
		}


		private void RemoveLimit(StudyConstant studyConstant)
		{
			try
			{
				// An ArgumentException from Remove is ignored, so removing a study twice, for
				// example on deactivation after ShowLimits was turned off, is harmless.
				m_stat.Studies.Remove(studyConstant);
			}
			catch(ArgumentException)
			{
				// the study is already removed, so do nothing.
			}
		}



		/// <summary>
		/// This method should be overridden to calculate the dual data based on the mean value. All studies and custom lines are calculated
		/// in each implementing class, but it may be beneficial to modify the dual data again based on the statistic being calculated.
		/// </summary>
		/// <param name="dualData"></param>
		protected virtual void CalculateData(IDualData dualData)
		{
			int numPoints;
			IDataEx data;

			IData rawData=dualData.RawData;

			// With no Y data, nothing is rebuilt and the previous dual data and studies are left
			// unchanged.
			if (!rawData.Y.HasData)
				return;
			
			rawData.GetSeriesAttributes();

			if (m_axisY.AutoScale)
				m_axisY.ResetScale();
			
			// One plotted point is produced per raw calculator.
			numPoints=m_stat.CalculatorsRaw.Count;
			
			data=dualData.Data;
			data.Clear();

			data.Series=1;
			data.Points=numPoints;
			for(int i=0;i<numPoints;i++)
				data.Y[0, i]=GetDataValue(rawData, i);

			

			data.CommitChanges();
			// The studies and the scale depend on the committed values, so they are computed only
			// after the commit.
			m_stat.CalcOnVisiblity();

			dualData.RecalculateScaleIfNeeded();

			CalculateStudies();
		}

		/// <summary>
		/// This method should be overridden to calculate the studies and label them properly.
		/// </summary>
		protected virtual void CalculateStudies()
		{
			// The effective sigma, whether overridden or computed, is pushed into the first
			// calculator before the studies are recalculated.
			m_stat.Calculators[0].Sigma=Sigma;
			m_stat.Studies.UpdateAll();			
			// set a new font for xGridLines after the studies are recalculated
			foreach(CustomGridLine xGridLine in m_meanStudy.CustomGridLines)
				xGridLine.Font=new Font(xGridLine.Font, FontStyle.Italic);

			// The label and value are assigned after Studies.UpdateAll, so they are not overwritten
			// by it.
			m_meanStudy.Text=GetMeanLabel();
			m_meanStudy.Value=Mean;
			
			double lcl=Lcl;
			double ucl=Ucl;
			
			m_lclStudy.Value= lcl;
			m_uclStudy.Value= ucl;

			// A limit that falls outside the autoscaled range would not be visible, so the axis is
			// widened to include it.
			EnlargeScaleToStudy(lcl);
			EnlargeScaleToStudy(ucl);
		}

		private void EnlargeScaleToStudy(double studyValue)
		{
			if (m_axisY==null || !m_axisY.AutoScale)
				return;

			bool tightScale=false;
			if (studyValue<m_axisY.Min)
			{
				// Adds a 10% margin based on the limit's own magnitude. For example, an LCL of -5
				// sets Min to -5.5. A limit of 0 gets no margin.
				m_axisY.Min=studyValue-0.1*(Math.Abs(studyValue));
				tightScale=true;
			}
			if (studyValue>m_axisY.Max)
			{
				m_axisY.Max=studyValue+0.1*(Math.Abs(studyValue));
				tightScale=true;
			}
			if (tightScale)
			{
				// AutoScale is set again after Min or Max has been assigned directly, then the
				// scale is adjusted and flagged so RestoreScale can undo it.
				m_axisY.AutoScale=true;
				m_axisY.AdjustScale();
				m_axisY.Style|=ScaleAdjustedStyle;
			}
		}


		protected void Repaint()
		{
			if ((m_stat!=null) && (m_stat.Ambient!=null))
				m_stat.Ambient.Repaint();
		}
	}
}
