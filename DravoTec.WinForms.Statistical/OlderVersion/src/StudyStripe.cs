/*
 * Keeps one AxisSection per series and places these sections on the value axes as coloured bands
 * whose bounds come from calculator results. Color and Type are tracked by a PropertyManager,
 * which saves, restores and loads them and tracks whether they are set or dirty. Setting Type
 * recomputes the calculators while the sections are off the chart. Setting Color recolours the
 * existing sections. The section array is created lazily by PrepareStripes and resized when the
 * series count changes. UpdateValue then sets the bounds from the stripe type: Under runs from min
 * to value, Middle from mean minus value to mean plus value, and Over from value to max.
 */
namespace DravoTec.WinForms.Statistical
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Design;
    using System.IO;
    using System.Security.Permissions;
    using System.Windows.Forms;

    using SysaVo.WinForms.Internal;

    #endregion

    /// <summary>
    /// Statistical indicator that represent value range on the value axis.
    /// </summary>
    [TypeConverter(typeof(StudyInstanceDescriptorConverter))]
    public sealed class StudyStripe : StudyInteractive, IPropertyManagerContainer, IStudy
    {
        #region PropertyManager

        /// <summary>
        /// PropertyManager ordinals.
        /// </summary>
        private static class PropertyIndex
        {
            /// <summary>
            /// Ordinals into pm_names, so each constant must match the position of its name in that
            /// array.
            /// </summary>
            public const Int32 ColorIndex = 0;
            public const Int32 TypeIndex = 1;
        }

        /// <summary>
        /// Property names known to the PropertyManager, indexed by the PropertyIndex constants.
        /// </summary>
        private static readonly string[] pm_names =
        {
            "Color",
            "Type"
        };

        /// <internalonly/>
        private PropertyManager pm = new PropertyManager(pm_names, new int[] { });
        /// <summary>
        /// One section per series, with entry i driven by calculator i; stays null until
        /// PrepareStripes first runs.
        /// </summary>
        private AxisSection[] sections;
        /// <summary>
        /// Color.Empty means no explicit colour, and the Color getter then falls back to
        /// GetDefaultColor.
        /// </summary>
        private Color color;
        private StripeType type;


        /// <summary>
        /// Reports no nested property managers by returning null.
        /// </summary>
        private PropertyManager.ContainerCollection GetPropertyManagers()
        {
            return null;
        }

        /// <internalonly/>
        /// <exclude/>
        [
        CLSCompliant(false)
        ]
        protected override void ResolveNestedProperties(
            BinaryWriter savedPropertyManagers,
            int level,
            int index,
            bool reverseOperations,
            out bool isAnyPropertySet,
            out bool isAnyPropertyDirty)
        {
            // This level's state is written before the base class writes at level + 1 and index 0,
            // and RestorePropertyManagers reads in the same order.
            pm.SaveState(savedPropertyManagers, level, index);

            base.ResolveNestedProperties(savedPropertyManagers,
                level + 1, 0,
                reverseOperations,
                out isAnyPropertySet,
                out isAnyPropertyDirty);

            // The flags are combined with OR, so each is true if either the base class or this
            // manager reports it.
            isAnyPropertySet |= pm.IsAnySet;
            isAnyPropertyDirty |= pm.IsAnyDirty;
        }

        /// <internalonly/>
        /// <exclude/>
        [
        CLSCompliant(false)
        ]
        protected override void RestorePropertyManagers(
            BinaryReader savedPropertyManagers,
            int level, int index,
            bool reverseOperations)
        {
            // Restores in the same order that ResolveNestedProperties saved: this manager first,
            // then the base at the next level.
            pm.RestoreFromState(savedPropertyManagers, level, index);
            base.RestorePropertyManagers(savedPropertyManagers, level + 1, 0, reverseOperations);
        }

        /// <internalonly/>
        /// <exclude/>
        protected override void ResetDirty()
        {
            base.ResetDirty();
            pm.ResetDirty();
        }

        /// <internalonly/>
        /// <exclude/>
        protected override void MakeSetDirty()
        {
            base.MakeSetDirty();
            pm.MakeSetDirty();
        }

        /// <internalonly/>
        /// <exclude/>
        [
        CLSCompliant(false)
        ]
        protected override void Save(IPersistWriter writer)
        {
            base.Save(writer);
            pm.Save(writer);

            // Each property is written only when the manager says it should be serialized for this
            // writer.
            if (pm.ShouldSerialize(writer, PropertyIndex.ColorIndex))
                writer.Write("Color", this.color);

            if (pm.ShouldSerialize(writer, PropertyIndex.TypeIndex))
                writer.WriteEnum("Type", (UInt64)this.type, typeof(StripeType));
        }

        /// <internalonly/>
        /// <exclude/>
        [
        CLSCompliant(false)
        ]
        protected override void Load(IPersistReader reader)
        {
            Boolean token = false;

            base.Load(reader);
            pm.Load(reader);

            // When bit 0 of the reader style is clear, any property that is not read from the
            // stream is reset to its default; when the bit is set, the property keeps its current
            // value.
            Boolean doDefaults = ((Int32)reader.Style & 1) == 0;

            if (pm.ShouldSerialize(reader, PropertyIndex.ColorIndex))
            {
                System.Drawing.Color newColor = default(System.Drawing.Color);
                // token reports whether a Color entry was actually read.
                token = reader.Read("Color", ref newColor);
                if (token)
                    this.color = pm.Set(newColor, PropertyIndex.ColorIndex);
            }

            // token is also false when the manager skips the property, so with doDefaults the
            // colour is reset in that case too.
            if (doDefaults && !token)
                ResetColor();

            // Cleared so that the outcome for Color cannot carry over into the Type decision.
            token = false;
            if (pm.ShouldSerialize(reader, PropertyIndex.TypeIndex))
            {
                StripeType newType = (StripeType)reader.ReadEnum("Type", typeof(StripeType), out token);
                if (token)
                    this.type = pm.Set(newType, PropertyIndex.TypeIndex);
            }

            if (doDefaults && !token)
                ResetType();
        }

        /// <externalonly/>
        private bool ShouldSerializeColor()
        {
            return pm.IsSet(PropertyIndex.ColorIndex);
        }

        /// <externalonly/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetColor()
        {
            // Reset yields Color.Empty, so afterwards the getter returns GetDefaultColor.
            color = pm.Reset(PropertyIndex.ColorIndex, Color.Empty);
        }

        /// <externalonly/>
        private bool ShouldSerializeType()
        {
            return pm.IsSet(PropertyIndex.TypeIndex);
        }

        /// <externalonly/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetType()
        {
            // The default Middle matches the DefaultValue attribute on the Type property.
            type = pm.Reset<StripeType>(PropertyIndex.TypeIndex, StripeType.Middle);
        }

        #endregion PropertyManager


        #region Public interface

        /// <summary>
        /// Initializes a new instance of the <see cref="StudyStripe"/> class.
        /// </summary>
        /// <remarks>
        /// This default constructor is used for internal purpose only. 
        /// Using of this constructor is not recommended.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [HiddenAPI()]
        public StudyStripe()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StudyStripe"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor is used for internal purpose only. 
        /// Using of this constructor is not recommended.
        /// </remarks>
        /// <param name="id">Class identifier.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [HiddenAPI()]
        public StudyStripe(Int32 id)
            : base(id)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StudyStripe"/> class.
        /// </summary>
        /// <param name="studyType">Study's type.</param>
        /// <param name="id">Series id.</param>
        /// <param name="stripeType"><see cref="StripeType"/> value.</param>
        public StudyStripe(StudyType studyType, Int32 id, StripeType stripeType)
            : base(studyType, id)
        {
            // Goes through the property setter, so the value is marked as set and the calculators
            // are updated.
            Type = stripeType;
        }
        

        /// <summary>
        /// Gets or sets the stripe color.
        /// </summary>
        [NotifyParentProperty(true)]
        public Color Color
        {
            get
            {
                // An empty colour means none was set, so a default is supplied instead.
                if (color.IsEmpty)
                {
                    return GetDefaultColor();
                }
                return this.color;
            }
            set
            {
                color = pm.Set(value, PropertyIndex.ColorIndex);
                // Pushes the new colour to any sections that already exist.
                RepositionStripe();
            }
        }

        /// <summary>
        /// Gets or sets the type of stripe.
        /// </summary>
        [NotifyParentProperty(true)]
        [DefaultValue(StripeType.Middle)]
        public StripeType Type
        {
            get
            {
                return this.type;
            }

            set
            {
                type = pm.Set(value, PropertyIndex.TypeIndex);
                // The stripe type changes how bounds are computed, so the calculators and sections
                // are refreshed.
                UpdateCalculators();
            }
        }

        private void PrepareStripes()
        {
            if (this.sections == null)
            {
                // First call: creates one section per series, colours them and computes their
                // bounds.
                this.sections = new AxisSection[SeriesCount];
                for (Int32 i = 0;  i < SeriesCount;  ++i)
                {
                    sections[i] = new AxisSection();
                }

                RepositionStripe();
                // At this point sections is non-null, so the PrepareStripes call inside
                // UpdateValue finds the lengths equal and does nothing.
                UpdateValue();
            }
            else if (SeriesCount != sections.Length)
            {
                // Keeps existing section objects for the series that remain. For example, going
                // from 2 to 3 series copies 2 sections and creates 1, while going from 3 to 2
                // copies the first 2 and the loop below adds none. Unlike the first branch,
                // UpdateValue is not called here.
                AxisSection[] old = sections;
                sections = new AxisSection[SeriesCount];
                Array.Copy(old, 0, sections, 0, Math.Min(SeriesCount, old.Length));

                for (Int32 i = old.Length;  i < SeriesCount;  ++i)
                {
                    sections[i] = new AxisSection();
                }

                RepositionStripe();
            }
        }

        /// <summary>
        /// Gets stripe's axis section objects.
        /// </summary>
        public ICollection<AxisSection> AxisSections
        {
            get
            {
                // Makes sure the array exists and matches the series count; the array itself is
                // returned rather than a copy.
                PrepareStripes();

                return sections;
            }
        }

        #endregion Public interface


        #region Internal interface

        private void RepositionStripe()
        {
            if (this.sections == null)
                return;

            for (Int32 i = 0;  i < sections.Length;  ++i)
            {
                AxisSection section = sections[i];
                // Reads the Color property, so an unset colour becomes the default colour.
                section.BackColor = this.Color;
            }
        }

        /// <summary>
        /// Updates the calculators while the stripe is detached from the chart.
        /// </summary>
        internal override void UpdateCalculators()
        {
            // When visible, the sections are removed while the base class recomputes and are added
            // back afterwards.
            if (Visible)
            {
                DetachFromChart();
            }

            base.UpdateCalculators();

            if (Visible)
            {
                AttachToChart();
            }
        }

        /// <summary>
        /// Attaches the stripe to the regarded chart.
        /// </summary>
        protected override void AttachToChart()
        {
            // The method is called too early.
            if (Statistics == null)
                return;

            // May create or resize the sections before they are attached.
            PrepareStripes();

            foreach (AxisSection section in this.sections)
            {
                // Sections with a negative series index are skipped; UpdateValue sets the index
                // only when a value is available.
                if (section.Series.SeriesIndex < 0)
                    continue;

                // This local shadows the field and holds the section list of the axis for this
                // series.
                Collection<AxisSection> sections = GetAxis(section.Series.SeriesIndex).Sections;

                // the section is already in the list
                if (sections.IndexOf(section) >= 0)
                    continue;

                // -1 means no nested section was found, so the new section is appended.
                Int32 index = -1;
                Int32 position = 0;
                Double length = (Double)section.From;
                Double reservedLength = (Double)section.To;

                // Finds the first existing section whose range lies strictly inside the new one,
                // and inserts the new section in front of it. For example, new 2..8 with existing
                // [0..10, 3..5]: 0..10 fails because 2 < 0 is false, while 3..5 passes, so the
                // result is [0..10, 2..8, 3..5].
                foreach (AxisSection studySection in sections)
                {
                    Double studySize = (Double)studySection.From;
                    Double studyReservedSize = (Double)studySection.To;

                    // put the section in front of the first one that lies inside it
                    if (length < studySize && reservedLength > studyReservedSize)
                    {
                        index = position;
                        break;
                    }
                    ++position;
                }

                if (index == -1)
                {
                    sections.Add(section);
                }
                else
                {
                    sections.Insert(index, section);
                }
            }
        }

        /// <summary>
        /// Detaches the stripe from a regarded chart.
        /// </summary>
        protected override void DetachFromChart()
        {
            if (Statistics == null)
                return;

            if (this.sections == null)
                return;

            foreach (AxisSection section in this.sections)
            {
                // A non-null Axis means the section is attached, and it is removed from whichever
                // axis holds it.
                if (section.Axis != null)
                {
                    Collection<AxisSection> sections = section.Axis.Sections;
                    Int32 index = sections.IndexOf(section);
                    if (index >= 0)
                    {
                        sections.RemoveAt(index);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the study's value.
        /// </summary>
        protected override void UpdateValue()
        {
            // Sections that were never prepared are left alone; PrepareStripes only adjusts an
            // existing array to the series count.
            base.UpdateValue();
            if (this.sections != null)
            {
                PrepareStripes();

                // Integer division drops the last two digits of the ID, so for example 1203 gives
                // 12.
                StudyType studyType = (StudyType)(this.ID / 100);
                Int32 index = 0;
                // update the sections
                foreach (AxisSection section in this.sections)
                {
                    // NaN leaves the section untouched, including its series index.
                    Double value = GetValue(index);

                    // sections without a value are left unchanged
                    if (!double.IsNaN(value))
                    {
                        // Ties the section to the series of the matching calculator, which
                        // AttachToChart uses to pick the axis.
                        section.Series.SeriesIndex = Calculators[index].Series;
                        switch (this.type)
                        {
                        case StripeType.Under:
                            {
                                // Under: the band runs from the series minimum up to the study
                                // value.
                                section.From = (AxisSectionValue)Calculators[index].Get(Analysis.Min);
                                section.To = (AxisSectionValue)value;
                            }
                            break;
                            
                        case StripeType.Middle:
                            {
                                // Multi-series analysis centres every band on the overall mean,
                                // while other study types use the mean of each calculator. The
                                // value is a half-width, so mean 10 and value 3 give a band of
                                // 7..13.
                                Double?    position = null;

                                if (studyType == StudyType.AnalysisMulti)
                                {
                                    position = Calculators.Get(AnalysisMulti.OverallMean);
                                }
                                else
                                {
                                    position = Calculators[index].Get(Analysis.Mean);
                                }
                                
                                Double    truePosition = (Double)position;

                                section.From = (AxisSectionValue)(truePosition - value);
                                section.To = (AxisSectionValue)(truePosition + value);
                            }
                            break;
                            
                        case StripeType.Over:
                            {
                                // Over: the band runs from the study value up to the series
                                // maximum.
                                section.From = (AxisSectionValue)value;
                                section.To = (AxisSectionValue)Calculators[index].Get(Analysis.Max);
                            }
                            break;
                        }
                    }
                    // Advances for every section, including NaN ones, so section i always pairs
                    // with GetValue(i) and Calculators[i].
                    ++index;
                }
            }
        }
        #endregion Internal interface
    }
}
