/*
 * Adds a secondary Y axis to a chart that is labelled in z-scores, mapping the reference axis
 * range through the mean and standard deviation of one selected calculator. The two persisted
 * properties, a grid color and a series index, are stored through a property manager that tracks
 * their set and dirty state. Save, Load, the Reset methods and the nested state methods all go
 * through that manager by fixed index. Setting Series reruns UpdateCalculators, which rebuilds the
 * axis while the study is visible, and DetachFromChart removes it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace DravoTec.WinForms.Statistical {
   /// <include file='CFX/Common.xml' path='/CFX/Statistical/StudyZScores/class/*'/>
   [TypeConverter(typeof(StudyInstanceDescriptorConverter))]
   public sealed class StudyZScores : StudyInteractive, SysaVo.WinForms.Internal.IPropertyManagerContainer, IStudy {
      SysaVo.WinForms.Internal.PropertyManager.ContainerCollection GetContainers() { return null; }

      [EditorBrowsable(EditorBrowsableState.Never), SysaVo.WinForms.Internal.HiddenAPI]
      public StudyZScores() : base(StudyType.Analysis, 31) { }

      [EditorBrowsable(EditorBrowsableState.Never), SysaVo.WinForms.Internal.HiddenAPI]
      public StudyZScores(int id) : base(id) { }

      private static class PropertyIndices {
         /// <summary>
         /// These indices must match the positions of the names in propertyNames: Color is 0 and
         /// Series is 1.
         /// </summary>
         public const int ColorIndex = 0, SeriesIndex = 1;
      }

      [CLSCompliant(false)]
      protected override void ResolveNestedProperties(System.IO.BinaryWriter savedPropertyManagers, int level, int index, bool reverseOperations, out bool isAnyPropertySet, out bool isAnyPropertyDirty) {
         // This study's manager state is written at the current level before the base class writes
         // at level+1, index 0.
         propertyManager.SaveState(savedPropertyManagers, level, index);
         base.ResolveNestedProperties(savedPropertyManagers, level+1, 0, reverseOperations, out isAnyPropertySet, out isAnyPropertyDirty);
         // The flags from the base are ORed with this manager's, so the caller sees a set or dirty
         // property from any level.
         isAnyPropertySet |= propertyManager.IsAnySet;
         isAnyPropertyDirty |= propertyManager.IsAnyDirty;
      }

      [CLSCompliant(false)]
      protected override void RestorePropertyManagers(System.IO.BinaryReader savedPropertyManagers, int level, int index, bool reverseOperations) {
         // Reads in the same order that ResolveNestedProperties wrote: this level first, then the
         // base at level+1.
         propertyManager.RestoreFromState(savedPropertyManagers, level, index);
         base.RestorePropertyManagers(savedPropertyManagers, level+1, 0, reverseOperations);
      }

      /// <summary>
      /// This initializer reads propertyNames, which the static constructor fills before any
      /// instance is created.
      /// </summary>
      SysaVo.WinForms.Internal.PropertyManager propertyManager = new SysaVo.WinForms.Internal.PropertyManager(propertyNames, new int[]{});
      protected override void ResetDirty() {
         base.ResetDirty();
         propertyManager.ResetDirty();
      }

      protected override void MakeSetDirty() {
         base.MakeSetDirty();
         propertyManager.MakeSetDirty();
      }

      static StudyZScores() {
         // The order of these names defines the PropertyIndices values.
         propertyNames = new string[]{"Color", "Series"};
      }

      [CLSCompliant(false)]
      protected override void Save(SysaVo.WinForms.Internal.IPersistWriter writer) {
         base.Save(writer);
         propertyManager.Save(writer); // pass the control to the Property Managers
         if (propertyManager.ShouldSerialize(writer, PropertyIndices.ColorIndex))
            writer.Write("Color", color);
         if (propertyManager.ShouldSerialize(writer, PropertyIndices.SeriesIndex))
            writer.Write("Series", series);
      }

      [CLSCompliant(false)]
      protected override void Load(SysaVo.WinForms.Internal.IPersistReader reader) {
         base.Load(reader);
         propertyManager.Load(reader); // Load the property managers
         bool resetMissing, isReadable;
         // Without SkipDefaults, a value missing from the stream is reset to its default. With
         // SkipDefaults, the current value is kept.
         resetMissing = (((SysaVo.WinForms.Internal.IPersistBase)reader).Style & SysaVo.WinForms.Internal.SerializationStyle.SkipDefaults) == 0;
         isReadable = false;
         if (propertyManager.ShouldSerialize(reader, PropertyIndices.ColorIndex)) {
            System.Drawing.Color vba = default(System.Drawing.Color);
            // The assignment inside the condition records whether the read succeeded, which
            // decides the reset below.
            if (isReadable = reader.Read("Color", ref vba))
               color = propertyManager.Set(vba, PropertyIndices.ColorIndex);
         }
         if (resetMissing && !isReadable)
            ResetColor();
         // Cleared again so the Series decision does not reuse the result for Color.
         isReadable = false;
         if (propertyManager.ShouldSerialize(reader, PropertyIndices.SeriesIndex)) {
            int vbb = 0;
            if (isReadable = reader.Read("Series", ref vbb))
               series = propertyManager.Set(vbb, PropertyIndices.SeriesIndex);
         }
         if (resetMissing && !isReadable)
            ResetSeries();
      }

      bool ShouldSerializeColor() { return propertyManager.IsSet(PropertyIndices.ColorIndex); }

      /// <summary>
      /// Resets the color property to its default value.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void ResetColor() { color = propertyManager.Reset(PropertyIndices.ColorIndex, System.Drawing.Color.Empty); }
      bool ShouldSerializeSeries() { return propertyManager.IsSet(PropertyIndices.SeriesIndex); }

      /// <summary>
      /// Resets the series property to its default value.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void ResetSeries() { series = propertyManager.Reset(PropertyIndices.SeriesIndex, 0); }

      protected override void AttachToChart() {
         // Nothing is built until the study belongs to a Statistics object and at least one
         // calculator exists.
         if (Statistics != null && Calculators.Count > 0) {
            // The axis is created and added once, then reused on later calls.
            if (zAxis == null) {
               zAxis = new AxisY();
               Statistics.Chart.AxesY.Add(zAxis);
            }

            // The z axis mirrors the study's own axis if it has one, and otherwise the chart's
            // main Y axis.
            Axis vac;
            if (Statistics.Axis != null)
               vac = Statistics.Axis;
            else
               vac = Statistics.Chart.AxisY;
            zAxis.Grids.Major.Visible = true;
            zAxis.Grids.Major.Color = Color;
            Calculator vad  = Calculators[series];
            double vae = vad.Get(Analysis.StandardDeviation);
            zAxis.LabelsFormat.Decimals = 0;
            // Each bound is (value - mean) / sd. For example, with min 40, max 160, mean 100 and
            // sd 20, the range becomes -3 to 3, and the step of 1 below puts a whole-number grid
            // line at each standard deviation.
            zAxis.Min = (DataUnit)(((double)vac.Min - vad.Get(Analysis.Mean)) / vae);
            zAxis.Max = (DataUnit)(((double)vac.Max - vad.Get(Analysis.Mean)) / vae);
            zAxis.Scales[0].Step = (DataUnit)1.0;
            zAxis.Visible = true;
            zAxis.Title.Text = Text;
         }
      }

      protected override void DetachFromChart() {
         // Clearing the field makes the next AttachToChart create and add a fresh axis.
         if (Statistics != null && zAxis != null) {
            Statistics.Chart.AxesY.Remove(zAxis);
            zAxis = null;
         }
      }

      internal override void UpdateCalculators() {
         base.UpdateCalculators();
         // A hidden study keeps its calculators updated but does not touch the chart.
         if (Visible) {
            AttachToChart();
         }
      }

      AxisY zAxis;
      System.Drawing.Color IStudy.Color {
         get { return Color; }
      }

      [NotifyParentProperty(true)]
      public System.Drawing.Color Color {
         get {
            // An empty color means the value was never set or was reset.
            if (color.IsEmpty)
               return GetDefaultColor();
            return color;
         }

         set {
            color = propertyManager.Set(value, PropertyIndices.ColorIndex);
         }
      }

      [NotifyParentProperty(true), DefaultValue(0)]
      public int Series {
         get { return series; }

         set {
            series = propertyManager.Set(value, PropertyIndices.SeriesIndex);
            // Recalculating here recomputes the axis range from the newly selected calculator.
            UpdateCalculators();
         }
      }

      string IStudy.GetValue(int index) { return null; }
      System.Drawing.Color color;
      static readonly string[] propertyNames;
      int series;
   }
}
