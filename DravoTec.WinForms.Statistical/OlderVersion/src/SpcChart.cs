/*
 * Plots one derived value per raw-data calculator on a dual-data chart and draws three constant
 * studies: the mean, and lower and upper control limits at Mean minus and plus three times Sigma.
 * When `IGalleryTypeEx.Activate` switches the gallery on, it saves the Y-axis label format, adds
 * the studies if ShowLimits is set, turns dual data on and runs CalculateData. CalculateData fills
 * the derived series through GetDataValue and then CalculateStudies, which sets the study values
 * and widens the Y axis to both limits. Sigma and Mean hold NaN until set, and while NaN the
 * getters fall back to the abstract GetSigma and GetMean. Save and Load persist state through a
 * property manager whose slots follow PropertyIndex.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using DravoTec.WinForms.Internal;
using SysaVo.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
	/// <summary>
	/// Base class for SPC charts. 
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class SpcChart : IPropertyManagerContainer, IGalleryTypeEx, IGalleryType, IGallery, IExtension, IPersistable
	{
		/// <summary>
		/// Base ID for the three studies: the mean uses this value, LCL adds 1 and UCL adds 2;
		/// AddStudy looks studies up by these IDs.
		/// </summary>
		const int StudyIdBase = 0xA910;

		/// <summary>
		/// Order must match the PropertyIndex constants, since the property manager and Load
		/// address each property by its position here.
		/// </summary>
		private static readonly string[] PropertyNames = new string[] {"Sigma", "Mean", "ShowLimits", "MeanStudy", "LclStudy", "UclStudy"};

		private Statistics m_statistics;
		private IGalleryType m_galleryRef;
		private Galleries.Gallery m_gallery;
		private IDualData m_dualData;
		private AxisFormat m_axisYFormat;
		private StudyConstant m_studyLcl;
		private StudyConstant m_studyUcl;
		private StudyConstant m_studyMean;
		private double m_dSigma;
		private double m_dMean;
		private AxisY m_axisY;
		private bool m_bShowLimits;

		/// <summary>
		/// The index list holds every slot except 2, ShowLimitsIndex, which is the one property
		/// that Load and ResetShowLimits pass through the manager's Set and Reset.
		/// </summary>
		PropertyManager m_propertyManager = new PropertyManager(PropertyNames, new int[] {0, 1, 3, 4, 5});

		/// <summary>Initializes a new instance of the <see cref="SpcChart" /> class.</summary>
		public SpcChart()
		{
			// Runs Initialize so the three studies exist before AttachStatistics or any
			// persistence touches them.
			Initialize();
		}

		/// <summary>Gets the value to plot for a point.</summary>
		/// <param name="dataRaw">Raw data.</param>
		/// <param name="i">Point index.</param>
		/// <returns>The value to plot.</returns>
		protected abstract double GetDataValue(IData dataRaw, int i);

		/// <summary>Gets the calculated mean.</summary>
		/// <returns>The mean.</returns>
		protected abstract double GetMean();

		/// <summary>Gets the calculated sigma.</summary>
		/// <returns>The sigma.</returns>
		protected abstract double GetSigma();

		/// <summary>Gets the label of the mean study.</summary>
		/// <returns>The label.</returns>
		protected abstract string GetMeanLabel();

		/// <summary>
		/// NaN in the sigma and mean fields means "not overridden", so the getters compute the
		/// values instead. The studies are only created here; nothing adds them to a collection
		/// until Activate.
		/// </summary>
		internal void Initialize()
		{
			m_dSigma = Double.NaN;
			m_dMean = Double.NaN;
			m_bShowLimits = true;

			m_studyMean = new StudyConstant(StudyType.Custom, StudyIdBase);
			m_studyMean.Visible = true;
			m_studyMean.ShowLabel = true;

			m_studyLcl = new StudyConstant(StudyType.Custom, StudyIdBase + 1);
			m_studyLcl.Visible = true;
			m_studyLcl.ShowLabel = true;

			m_studyUcl = new StudyConstant(StudyType.Custom, StudyIdBase + 2);
			m_studyUcl.Visible = true;
			m_studyUcl.ShowLabel = true;
		}

		/// <summary>
		/// Must run before activation, because AddStudy, RemoveStudy and Activate dereference
		/// m_statistics. Only the LCL and UCL texts are set here; CalculateStudies sets the mean's
		/// text from GetMeanLabel.
		/// </summary>
		internal virtual void AttachStatistics(Statistics value)
		{
			m_statistics = value;
			m_studyLcl.Text = m_statistics.GetText("lcl");
			m_studyUcl.Text = m_statistics.GetText("ucl");
		}

		#region IGalleryType Members

		int IGalleryType.GetNumSeries(int dataOffset)
		{
			// Always one series: the derived curve that CalculateData builds.
			return 1;
		}

		GalleryProp IGalleryType.GetProperties(int dataOffset)
		{
			return GalleryProp.ProcessData                 |
				   GalleryProp.SupportPosition             |
				   GalleryProp.SupportCustomSelection      |
				   GalleryProp.ManageAxesScaleIfActive;
		}

		object IGalleryType.GetAttr(int dataOffset, GalleryAttribute attr, object idx, PaintMarkBase paintMark)
		{
			return null;
		}

		void IGalleryType.Paint(PaintMarkBase paintMark, AttributesBase[] attributes, LogicalItem[][] matrix)
		{
			// Painting is delegated to the BaseGallery instance, so a derived class must assign it
			// before the chart paints.
			m_galleryRef.Paint(paintMark, attributes, matrix);
		}

		#endregion

		#region IGalleryTypeEx Members

		void IGalleryTypeEx.Activate(bool fActive, int dataOffset, IDualData dualData)
		{
			// The dual-data object is cast to Chart, so activation requires a Chart; m_axisY is
			// refreshed on both the on and off paths.
			Chart chart = (Chart)dualData;
			m_axisY = chart.AxisY;

			if ( !fActive )
			{
				// Switching off undoes activation: gallery None, m_dualData cleared so ConvertData
				// returns false, the saved label format restored, the studies removed and the
				// statistics reset.
				m_statistics.Gallery.CurrentGallery = Galleries.Gallery.None;
				m_dualData = null;
				dualData.DualData = false;

				m_axisY.LabelsFormat.Format = m_axisYFormat;

				Deactivate();

				m_statistics.Reset();
				return;
			}

			m_statistics.Gallery.CurrentGallery = m_gallery;
			// Saved here and written back on deactivation, so axis format changes made while this
			// gallery is active do not persist.
			m_axisYFormat = m_axisY.LabelsFormat.Format;

			if ( m_bShowLimits )
				Activate();

			// Dual data must be set up before CalculateData, which reads RawData and rewrites
			// Data.
			InitializeDualData(dualData, chart);

			m_dualData = dualData;
			CalculateData(dualData);
		}

		/// <summary>Initializes the dual data.</summary>
		/// <param name="dualData">Dual data.</param>
		/// <param name="chart">The chart.</param>
		protected virtual void InitializeDualData(IDualData dualData, Chart chart)
		{
			// Non-empty series labels are copied before DualData is turned on, then applied to the
			// X-axis labels.
			string[] positions = ChartHelpers.CopyNonEmptyLabels(chart.Series as ILabelCollection);
			dualData.DualData = true;
			ChartHelpers.SetLabels(chart.AxisX.Labels as ILabelCollection, positions, true);
		}

		void Deactivate()
		{
			// Each removal tolerates a study that was never added, for example when ShowLimits was
			// false at activation.
			RemoveStudy(m_studyMean);
			RemoveStudy(m_studyLcl);
			RemoveStudy(m_studyUcl);

		}

		void Activate()
		{
			// Studies are added in the order UCL, mean, LCL.
			AddStudy(ref m_studyUcl);
			AddStudy(ref m_studyMean);
			AddStudy(ref m_studyLcl);
		}

		bool IGalleryTypeEx.CanActivate(int dataOffset)
		{
			// Activation is accepted only for data offset -1.
			return dataOffset == -1;
		}

		bool IGalleryTypeEx.ConvertData()
		{
			// Returns false while inactive; otherwise it recalculates from the dual data stored at
			// activation.
			if ( m_dualData == null )
				return false;

			CalculateData(m_dualData);
			return true;
		}

		bool IGalleryTypeEx.ScaleResize(IGraphicsEx graph, ref Rectangle rect, bool change)
		{
			return false;
		}

		void IGalleryTypeEx.OverrideWizardValidation(ValidationInfo validationInfo)
		{
		}

		#endregion

		#region Private Helpers

		private void EnableStudies()
		{
			// A ShowLimits change made while detached or while another gallery is current is only
			// stored; Activate applies it at the next switch-on.
			if ( m_statistics == null )
				return;

			if ( m_statistics.Gallery.CurrentGallery != m_gallery )
				return;

			if ( m_bShowLimits )
			{
				Activate();
			}
			else
			{
				Deactivate();
			}

		}

		void AddStudy(ref StudyConstant so)
		{
			// If the collection already holds a study with this ID, the field is repointed to that
			// instance through ref, so later Value and Text writes reach the registered study and
			// no duplicate is added.
			StudyConstant study = m_statistics.Studies.FindById(so.ID) as StudyConstant;
			if ( study != null )
				so = study;
			else
				m_statistics.Studies.Add(so);
		}

		void RemoveStudy(StudyConstant so)
		{
			// Any ArgumentException from Remove is swallowed, so Deactivate can run whether or not
			// the studies were added.
			try
			{
				m_statistics.Studies.Remove(so);
			}
			catch (ArgumentException)
			{
			}
		}

		/// <summary>Calculates the data.</summary>
		/// <param name="dualData">Dual data.</param>
		protected virtual void CalculateData(IDualData dualData)
		{
			IData rawValueData = dualData.RawData;
			// With no Y data or zero raw points the method returns early, leaving the derived data
			// and studies as they were.
			if ( !rawValueData.Y.HasData )
				return;

			int pointsRaw = rawValueData.Points;
			if ( pointsRaw == 0 )
				return;

			// Get Raw Data series
			rawValueData.GetSeriesLegend();

			// Recalculate Max-Min
			m_axisY.ResetScale(false);

			// Read & evaluate CURVE Data
			int rawCalcCount = m_statistics.CalculatorsRaw.Count;
			// The derived data is rebuilt as one series with one point per raw calculator, point i
			// taking GetDataValue(raw, i). With 5 calculators, for example, Data gets 5 points.
			IDataEx data = dualData.Data;
			data.Clear();
			data.Series = 1;
			data.Points = rawCalcCount;
			for ( int i = 0; i < rawCalcCount; ++i )
				data.Y[0,i] = GetDataValue(rawValueData,i);
			// Changes are committed before the statistics are notified, then the scale is
			// recalculated. CalculateStudies runs last so FitAxisY widens the fresh scale.
			data.CommitChanges();
			m_statistics.OnCalculateData();

			dualData.RecalculateScaleIfNeeded();

			CalculateStudies();
		}

		/// <summary>Calculates the studies.</summary>
		protected virtual void CalculateStudies()
		{
			// Recalculate data
			m_statistics.Calculators[0].Sigma = Sigma;
			// Calculators[0] has just received the effective Sigma (override or computed), so the
			// studies recalculate against it.
			m_statistics.Studies.OnCalculateData();

			// studies
			StudyConstant studyMean = m_studyMean;
			foreach ( CustomGridLine gridLine in studyMean.CustomGridLines )
			{
				// Each call wraps the current title font in a new italic Font.
				gridLine.Title.Font = new Font(gridLine.Title.Font,FontStyle.Italic);
			}


			studyMean.Text = GetMeanLabel();
			studyMean.Value = Mean;
			// Example: Mean 10 and Sigma 2 give LCL 10 - 6 = 4 and UCL 10 + 6 = 16.
			double levelLcl = Lcl;
			double levelUcl = Ucl;
			m_studyLcl.Value = levelLcl;
			m_studyUcl.Value = levelUcl;

			// Only the two limits are fitted; with non-negative Sigma the mean lies between them,
			// so the axis then covers all three lines.
			FitAxisY(levelLcl);
			FitAxisY(levelUcl);
		}

		void FitAxisY(double studyValue)
		{
			// m_axisY stays null until the first Activate call, so a Sigma or Mean set before that
			// skips fitting.
			if ( m_axisY != null )
				m_axisY.FitNewValue(studyValue);
		}

		/// <summary>Repaints the chart.</summary>
		/// <remarks>Used as a helper member. Useful to alert chart it needs repainting.</remarks>
		protected void RepaintChart()
		{
			// Repaints only while attached to statistics that have an ambient.
			if ( m_statistics != null && m_statistics.Ambient != null )
				((IDisplayAmbient)m_statistics.Ambient).Repaint();
		}

		#endregion

		#region Properties
		
		/// <summary>Gets the axis Y.</summary>
		/// <value>The axis Y.</value>
		protected AxisY AxisY
		{
			get
			{
				return m_axisY;
			}
		}

		/// <summary>Gets or sets the statistics.</summary>
		/// <value>The statistics.</value>
		protected Statistics Statistics
		{
			get
			{
				return m_statistics;
			}
			set
			{
				m_statistics = value;
			}
		}

		/// <summary>Gets or sets the base gallery.</summary>
		/// <value>The base gallery.</value>
		protected IGalleryType BaseGallery
		{
			get
			{
				return m_galleryRef;
			}
			set
			{
				m_galleryRef = value;
			}
		}

		/// <summary>Gets or sets the current gallery.</summary>
		/// <value>The current gallery.</value>
		protected Galleries.Gallery CurrentGallery
		{
			get
			{
				return m_gallery;
			}
			set
			{
				m_gallery = value;
			}
		}

		/// <summary>Gets or sets the sigma.</summary>
		/// <value>The sigma.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double Sigma
		{
			get
			{
				// NaN means no explicit value, so the subclass computes sigma from the data.
				if ( double.IsNaN(m_dSigma) )
				{
					return GetSigma();
				}
				else
				{
					return m_dSigma;
				}
			}
			set
			{
				// Stored at once; studies are recalculated and the chart repainted only while
				// attached to statistics with a chart.
				m_dSigma = value;
				if ( m_statistics != null && m_statistics.Chart != null )
				{
					CalculateStudies();
					RepaintChart();
				}
			}
		}
        
		/// <summary>Gets or sets the mean.</summary>
		/// <value>The mean.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double Mean
		{
			get
			{
				// Same NaN fallback as Sigma, using GetMean.
				if ( double.IsNaN(m_dMean) )
					return GetMean();
				else
					return m_dMean;
			}
			set
			{
				m_dMean = value;
				if ( m_statistics != null && m_statistics.Chart != null )
				{
					CalculateStudies();
					RepaintChart();
				}
			}
		}
        
		/// <summary>Gets the ucl.</summary>
		/// <value>The ucl.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double Ucl
		{
			get
			{
				// Three-sigma upper limit from the effective Mean and Sigma, including their
				// computed fallbacks.
				return Mean + 3 * Sigma;
			}
		}

		/// <summary>Gets the lcl.</summary>
		/// <value>The lcl.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double Lcl
		{
			get
			{
				// Three-sigma lower limit; for Mean 10 and Sigma 2 this is 4.
				return Mean - 3 * Sigma;
			}
		}

		/// <summary>Gets or sets a value indicating whether to show limits.</summary>
		/// <value><c>true</c> if show limits; otherwise, <c>false</c>.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(true)]
		public bool ShowLimits
		{
			get
			{
				return m_bShowLimits;
			}
			set
			{
				// Stored, then EnableStudies adds or removes the studies at once if this gallery
				// is current.
				m_bShowLimits = value;
				EnableStudies();
				RepaintChart();
			}
		}

		/// <summary>Gets the mean study.</summary>
		/// <value>The mean study.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StudyConstant MeanStudy
		{
			get
			{
				return m_studyMean;
			}
		}

		/// <summary>Gets the lcl study.</summary>
		/// <value>The lcl study.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StudyConstant LclStudy
		{
			get
			{
				return m_studyLcl;
			}
		}

		/// <summary>Gets the ucl study.</summary>
		/// <value>The ucl study.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StudyConstant UclStudy
		{
			get
			{
				return m_studyUcl;
			}
		}
		#endregion
		#region IPropertyManagerContainer Members
		
		/// <summary>
		/// A new collection is built on each call, mapping the studies to slots 3, 4 and 5 so their
		/// nested managers match PropertyIndex.
		/// </summary>
		PropertyManager.ContainerCollection CreateContainers()
		{
			PropertyManager.ContainerCollection coll = new PropertyManager.ContainerCollection(3);
			coll.Add(m_studyMean, 3);
			coll.Add(m_studyLcl, 4);
			coll.Add(m_studyUcl, 5);
			return coll;

		}
		/// <summary>Resolves the nested properties.</summary>
		/// <param name="savedPropertyManagers">Saved property managers.</param>
		/// <param name="level">The level.</param>
		/// <param name="index">The index.</param>
		/// <param name="reverseOperations">if set to <c>true</c> [reverse operations].</param>
		/// <param name="isAnyPropertySet">if set to <c>true</c> [is any property set].</param>
		/// <param name="isAnyPropertyDirty">if set to <c>true</c> [is any property dirty].</param>
		[CLSCompliant(false)]
		protected virtual void ResolveNestedProperties(BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)
		{
			// This object's state is saved at the given level and the nested studies at level + 1.
			// The out flags are cleared first because the nested call updates them by ref.
			m_propertyManager.SaveState(savedPropertyManagers, level, index);
			isAnyPropertySet = isAnyPropertyDirty = false;
			CreateContainers().ResolveNestedProperties(ref m_propertyManager, savedPropertyManagers, level + 1, 0, reverseOperations, ref isAnyPropertySet, ref isAnyPropertyDirty);
		}

		#region IPropertyManagerContainer Members

		void IPropertyManagerContainer.ResolveNestedProperties(BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty)
		{
			ResolveNestedProperties(savedPropertyManagers, level, index, reverseOperations, out isAnyPropertySet, out isAnyPropertyDirty);
		}

		/// <summary>Restores the property managers.</summary>
		/// <param name="savedPropertyManagers">Saved property managers.</param>
		/// <param name="level">The level.</param>
		/// <param name="index">The index.</param>
		/// <param name="reverseOperations">if set to <c>true</c> [reverse operations].</param>
		[CLSCompliant(false)]
		protected virtual void RestorePropertyManagers(BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
		{
			// Restores in the same order Save used: own state first, then the studies at level +
			// 1.
			m_propertyManager.RestoreFromState(savedPropertyManagers, level, index);
			CreateContainers().RestorePropertyManagers(ref m_propertyManager, savedPropertyManagers, level + 1, 0, reverseOperations);
		}

		void IPropertyManagerContainer.RestorePropertyManagers(BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations)
		{
			RestorePropertyManagers(savedPropertyManagers, level, index, reverseOperations);
		}

		/// <summary>Resets the dirty properties to false.</summary>
		protected virtual void ResetDirty()
		{
			CreateContainers().ResetDirty(ref m_propertyManager);
		}

		void IPropertyManagerContainer.ResetDirty()
		{
			ResetDirty();
		}

		/// <summary>Sets the dirty flag to true.</summary>
		protected virtual void MakeSetDirty()
		{
			CreateContainers().MakeSetDirty(ref m_propertyManager);
		}

		void IPropertyManagerContainer.MakeSetDirty()
		{
			MakeSetDirty();
		}

		#endregion

		#endregion

		#region IPersistable Members
		void IPersistable.Save(IPersistWriter writer)
		{
			Save(writer);
		}

		/// <summary>Serializes the object.</summary>
		/// <param name="writer">Persist-writer.</param>
		[CLSCompliant(false)]
		protected virtual void Save(IPersistWriter writer)
		{
			// Sigma and Mean are written on every save, including NaN; ShowLimits is written only
			// when the manager says it should be serialized.
			m_propertyManager.Save(writer);
			writer.Write("Sigma", m_dSigma);
			writer.Write("Mean", m_dMean);

			if ( m_propertyManager.ShouldSerialize(writer, PropertyIndex.ShowLimitsIndex) )
				writer.Write("ShowLimits", m_bShowLimits);

			writer.WriteObject("MeanStudy",m_studyMean,typeof(StudyConstant));
			writer.WriteObject("LclStudy",m_studyLcl,typeof(StudyConstant));
			writer.WriteObject("UclStudy",m_studyUcl,typeof(StudyConstant));
		}

		#endregion

		#region IPersistable Members

		void IPersistable.Load(IPersistReader reader)
		{
			Load(reader);
		}

		/// <summary>Deserializes the object.</summary>
		/// <param name="reader">Persist-reader.</param>
		[CLSCompliant(false)]
		protected virtual void Load(IPersistReader reader)
		{
			m_propertyManager.Load(reader);
			// When bit 0 of the reader style is clear, properties not read are reset. Sigma and
			// Mean become 0 rather than NaN, so their getters return 0 instead of falling back to
			// GetSigma and GetMean.
			bool bResetUnread = ((int)reader.Style & 1) == 0;

			bool bRead = false;
			if ( m_propertyManager.ShouldSerialize(reader, PropertyIndex.SigmaIndex) )
			{
				double dSigma = 0;
				bRead = reader.Read("Sigma", ref dSigma);
				if ( bRead )
					m_dSigma = dSigma;
			}
			if ( bResetUnread && !bRead )
				m_dSigma = 0;

			bRead = false;
			if ( m_propertyManager.ShouldSerialize(reader, PropertyIndex.MeanIndex) )
			{
				double dMean = 0;
				bRead = reader.Read("Mean", ref dMean);
				if ( bRead )
					m_dMean = dMean;
			}
			if ( bResetUnread && !bRead )
				m_dMean = 0;

			bRead = false;
			if ( m_propertyManager.ShouldSerialize(reader, PropertyIndex.ShowLimitsIndex) )
			{
				bool bShowLimits = false;
				bRead = reader.Read("ShowLimits", ref bShowLimits);
				if ( bRead )
					m_bShowLimits = m_propertyManager.Set(bShowLimits, PropertyIndex.ShowLimitsIndex);
			}
			if ( bResetUnread && !bRead )
				ResetShowLimits();

			bRead = false;
			if ( m_propertyManager.ShouldSerialize(reader, PropertyIndex.MeanStudyIndex) )
			{
				// The current study is passed to ReadObject, and the field is replaced only when a
				// value was read.
				StudyConstant meanStudy = (StudyConstant)reader.ReadObject("MeanStudy", m_studyMean, typeof(StudyConstant), out bRead);
				if ( bRead )
					m_studyMean = meanStudy;
			}
			if ( bResetUnread && !bRead )
				m_studyMean = null;

			bRead = false;
			if ( m_propertyManager.ShouldSerialize(reader, PropertyIndex.LclStudyIndex) )
			{
				StudyConstant lclStudy = (StudyConstant)reader.ReadObject("LclStudy", m_studyLcl, typeof(StudyConstant), out bRead);
				if ( bRead )
					m_studyLcl = lclStudy;
			}
			if ( bResetUnread && !bRead )
				m_studyLcl = null;

			bRead = false;
			if ( m_propertyManager.ShouldSerialize(reader, PropertyIndex.UclStudyIndex) )
			{
				StudyConstant uclStudy = (StudyConstant)reader.ReadObject("UclStudy", m_studyUcl, typeof(StudyConstant), out bRead);
				if ( bRead )
					m_studyUcl = uclStudy;
			}
			if ( bResetUnread && !bRead )
				m_studyUcl = null;
		}

		#endregion

		#region Nested classes
		/// <summary>
		/// Slot numbers for the property manager; they must stay aligned with PropertyNames and
		/// with the indices in CreateContainers.
		/// </summary>
		private static class PropertyIndex
		{
			public const int SigmaIndex = 0;
			public const int MeanIndex = 1;
			public const int ShowLimitsIndex = 2;
			public const int MeanStudyIndex = 3;
			public const int LclStudyIndex = 4;
			public const int UclStudyIndex = 5;
		}

		/// <summary>Determines whether [should serialize show limits].</summary>
		/// <returns>
		/// 	<c>true</c> if [should serialize show limits]; otherwise, <c>false</c>.</returns>
        private bool ShouldSerializeShowLimits()
        {
            // True only when ShowLimits has been set through the manager, for example by Load, so
            // an untouched default is not serialized.
            return m_propertyManager.IsSet(PropertyIndex.ShowLimitsIndex);
        }

		#endregion

		#region Backing Store
		/// <summary>Resets the show limits.</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetShowLimits()
        {
            // The manager resets the slot and returns true, matching the DefaultValue(true)
            // attribute on ShowLimits.
            m_bShowLimits = m_propertyManager.Reset(PropertyIndex.ShowLimitsIndex, true);
        }

        #endregion
    }
}
