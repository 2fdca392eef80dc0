/*
 * Provides a linear-regression study that draws a fitted line, a study collection tied to an
 * owning Statistics object, and event arguments that carry a changed study. Every Add overload
 * builds its study through Study.CreateStudy and then goes through InsertItem. InsertItem attaches
 * the study to the owner and notifies the owner. Remove and clear likewise refresh the affected
 * studies and notify the owner. The StudyGroup overload adds one or more titles followed by a
 * fixed run of studies. Find turns a category and a local id into the collection-wide id that
 * FindById scans for.
 */
namespace DravoTec.WinForms.Statistical
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Text;
    using System.Windows.Forms;
    using SysaVo.WinForms.Internal;

    /// <summary><para>StudyLinearRegression provides specific properties describing the line.</para></summary>
    [TypeConverter(typeof(StudyInstanceDescriptorConverter))]
    public sealed class StudyLinearRegression : StudyLine, IStudy
    {
        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [HiddenAPI]
        public StudyLinearRegression()
            : base(StudyType.Analysis, 30)
        {
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [HiddenAPI]
        public StudyLinearRegression(int id)
            : base(id)
        {
        }

        // Draws the regression line of each series across the visible X range.
        protected override bool Paint(IGraphicsEx gx, Rectangle r, bool printing, int logX, int logY)
        {
            DataUnit min, max;
            int i, sx0, sx;
            Axis ax;
            AxisX axx;
            GraphicsRegion clip;
            Pen pen;
            Calculator c;
            double y0, y;
            int sy0, sy;

            if (this.Statistics.Chart.View3D.Rotated == true)
            {
                // 3D rotated scatter plots are not drawn
                return false;
            }

            axx = this.Statistics.Chart.AxisX;
            // The visible X range comes back as data values; its two ends become pixel x
            // coordinates so each line spans exactly the scrolled view.
            axx.GetScrollView(out min, out max);
            sx0 = axx.ValueToPixel(min);
            sx = axx.ValueToPixel(max);

            // Drawing is clipped to the plot area, so segments whose end pixels fall outside it
            // are cut off there.
            clip = gx.CreateRegion(this.Statistics.ContainerX.PlotArea);
            gx.Clip = clip;
            pen = this.CreatePen();

            // One straight segment per series, mapped through that series' own Y axis, since
            // series may use different axes.
            for (i = 0; i < this.SeriesCount; i++)
            {
                c = this.Calculators[i];
                // The regression is evaluated only at the range ends; with min 0 and max 10 the
                // segment joins the pixels of (0, f(0)) and (10, f(10)).
                y0 = c.CalculateRegression(min);
                y = c.CalculateRegression(max);
                ax = this.GetAxis(c.Series);
                sy0 = ax.ValueToPixel(y0);
                sy = ax.ValueToPixel(y);

                gx.DrawLine(pen, sx0, sy0, sx, sy);
            }

            // *** tear-down code ***
            pen.Dispose();
            // Clip is reset before the region is disposed, so gx is not left holding a disposed
            // region.
            gx.Clip = null;
            clip.Dispose();
            return false;
        }
    }

    /// <summary>
    /// Represents a collection of statistical studies in <see cref="Statistics" />.
    /// </summary>
    /// <seealso cref="Study" />
    /// <seealso cref="Statistics" />
    public sealed class StudiesCollection : System.Collections.ObjectModel.Collection<Study>
    {
        /// <summary>
        /// Owner of the collection; null after the public constructor until AttachStatistics sets
        /// it. Insert, remove and clear notify it only when it is set, but AddTitle and
        /// Add(StudyGroup) read strings from it and need it.
        /// </summary>
        private Statistics statistics;

        /// <exclude/>
        public StudiesCollection()
        {
        }

        internal StudiesCollection(Statistics statistics)
        {
            this.statistics = statistics;
        }

        /// <summary>
        /// Each study updates its calculators; the list itself is unchanged.
        /// </summary>
        internal void RecalculateAll()
        {
            foreach (Study s in this.Items)
                s.UpdateCalculators();
        }

        /// <summary>
        /// Calls RefreshStudy on each study; ClearItems relies on this before the items are
        /// dropped.
        /// </summary>
        internal void ResetAll()
        {
            foreach (Study s in this.Items)
                s.RefreshStudy();
        }

        /// <summary>
        /// Sets the owner and hands it to every study already held, for a collection built without
        /// one.
        /// </summary>
        internal void AttachStatistics(Statistics statistics)
        {
            this.statistics = statistics;
            foreach (Study s in this.Items)
                s.AttachStatistics(statistics);
        }

        /// <exclude/>
        protected override void InsertItem(int index, Study item)
        {
            // studies left uninitialized are not inserted
            if ((item != null) && (item.ID == -1))
                return;
            // Collection.Add routes here, so a study with ID -1 is skipped and Count stays the
            // same; a null item is inserted but not attached.
            base.InsertItem(index, item);
            if (item != null)
                item.AttachStatistics(this.statistics);
            if (this.statistics != null)
                this.statistics.OnItemsChanged();
        }

        /// <exclude/>
        protected override void RemoveItem(int index)
        {
            // The study is read and refreshed while it is still in the list.
            Study s = this.Items[index];
            if (s != null)
                s.RefreshStudy();
            base.RemoveItem(index);
            if (this.statistics != null)
                this.statistics.OnItemsChanged();
        }

        /// <exclude/>
        protected override void ClearItems()
        {
            // ResetAll runs before base.ClearItems, while Items still holds the studies, so each
            // removed study is refreshed as in RemoveItem.
            this.ResetAll();
            base.ClearItems();
            if (this.statistics != null)
            {
                // Only when ShouldSerializeLegendBox is true is the legend box told
                // OnFormerLayoutToSet(true), before the owner is notified.
                if (this.statistics.ShouldSerializeLegendBox())
                    this.statistics.LegendBox.OnFormerLayoutToSet(true);
                this.statistics.OnItemsChanged();
            }
        }

        /// <exclude/>
        public StudyCustom AddTitle(string text)
        {
            StudyCustom sc;
            // Titles are StudyCustom items made with a first argument of 0 and the text, and they
            // pass through InsertItem like any other study.
            sc = new StudyCustom(0, text);
            this.Add(sc);
            return sc;
        }

        /// <exclude/>
        public void Add(StudyGroup group)
        {
            // Each group adds a heading fetched by key from the owner, then its studies in a fixed
            // order; an unlisted value adds nothing.
            switch (group)
            {
                case StudyGroup.TwoPopulations:
                    this.AddTitle(this.statistics.GetString("2p"));
                    this.Add(TestMulti.FTestEqual);
                    this.Add(TestMulti.TTestMeans);
                    break;
                case StudyGroup.XYCorrelation:
                    this.AddTitle(this.statistics.GetString("xy"));
                    this.Add(Analysis.RegressionLine);
                    this.Add(Analysis.PearsonCorrelationCoefficient);
                    this.Add(Analysis.CoefficientOfDetermination);
                    this.Add(Analysis.StandardErrorOfEstimate);
                    this.Add(Test.RegressionFTest);
                    this.Add(Test.RegressionTTest);
                    break;
                case StudyGroup.CentralTendencyMean:
                    this.AddTitle(this.statistics.GetString("ct"));
                    this.Add(Analysis.Mean);
                    this.Add(Analysis.Range);
                    this.Add(Analysis.StandardDeviation);
                    this.Add(Analysis.Variance);
                    this.Add(Analysis.StandardError);
                    this.Add(Analysis.Skewness);
                    this.Add(Analysis.Kurtosis);
                    this.Add(Analysis.ZScores);
                    this.Add(Analysis.ErrorBars);
                    break;
                case StudyGroup.Anova:
                    this.AddTitle(this.statistics.GetString("anova"));
                    this.AddTitle(this.statistics.GetString("sos"));
                    // The returned study's Text is replaced by a caption from GetString, so each
                    // entry under a subheading reads as treatments, error or total.
                    this.Add(AnalysisMulti.AnovaSSTR).Text = this.statistics.GetString("treatments");
                    this.Add(AnalysisMulti.AnovaSSE).Text = this.statistics.GetString("error");
                    this.Add(AnalysisMulti.AnovaSST).Text = this.statistics.GetString("total");
                    this.AddTitle(this.statistics.GetString("dof"));
                    this.Add(AnalysisMulti.AnovaDFNumerator).Text = this.statistics.GetString("treatments");
                    this.Add(AnalysisMulti.AnovaDFDenominator).Text = this.statistics.GetString("error");
                    this.Add(AnalysisMulti.AnovaDFTotal).Text = this.statistics.GetString("total");
                    this.AddTitle(this.statistics.GetString("ms"));
                    this.Add(AnalysisMulti.AnovaMSTR).Text = this.statistics.GetString("treatments");
                    this.Add(AnalysisMulti.AnovaMSE).Text = this.statistics.GetString("error");
                    // Indented is set to false only on these two entries; the others keep whatever
                    // their creation gave them.
                    this.Add(AnalysisMulti.AnovaF).Indented = false;
                    this.Add(TestMulti.AnovaF).Indented = false;
                    break;
                case StudyGroup.MatchedPopulations:
                    this.AddTitle(this.statistics.GetString("mp"));
                    this.Add(TestMulti.FTestEqual);
                    this.Add(TestMulti.TTestMatched);
                    break;
                case StudyGroup.CentralTendencyMedian:
                    this.AddTitle(this.statistics.GetString("ct"));
                    this.Add(Analysis.Median);
                    this.Add(Analysis.Range);
                    this.Add(Analysis.LowerQuartile);
                    this.Add(Analysis.UpperQuartile);
                    this.Add(Analysis.IQR);
                    break;
                case StudyGroup.Spc:
                    this.AddTitle(this.statistics.GetString("spc"));
                    // Nothing checks for duplicates, so adding both Spc and CentralTendencyMean
                    // puts Mean in the list twice, and FindById returns the first.
                    this.Add(Analysis.Mean);
                    this.Add(Analysis.Sigma1);
                    this.Add(Analysis.Sigma2);
                    this.Add(Analysis.Sigma3);
                    this.Add(Analysis.Usl);
                    this.Add(Analysis.Lsl);
                    this.Add(Analysis.Cpk);
                    this.Add(Test.Weco);
                    break;
                default:
                    break;
            }
        }

        /// <exclude/>
        public Study Add(Analysis analysis)
        {
            Study s;
            // The study is returned even when InsertItem skipped it for an ID of -1.
            s = Study.CreateStudy(analysis);
            this.Add(s);
            return s;
        }

        /// <exclude/>
        public Study Add(AnalysisMulti analysis)
        {
            Study s;
            s = Study.CreateStudy(analysis);
            this.Add(s);
            return s;
        }

        /// <exclude/>
        public StudyTest Add(Test test)
        {
            StudyTest st;
            // Test studies are returned typed as StudyTest, so callers get the test type without a
            // cast.
            st = Study.CreateStudy(test);
            this.Add(st);
            return st;
        }

        /// <exclude/>
        public StudyTest Add(TestMulti test)
        {
            StudyTest st;
            st = Study.CreateStudy(test);
            this.Add(st);
            return st;
        }

        /// <exclude/>
        public StudyFormula Add(DistributionFormula distribution)
        {
            StudyFormula sf;
            sf = Study.CreateStudy(distribution);
            this.Add(sf);
            return sf;
        }

        /// <summary>Returns the specified study in this collection.</summary>
        /// <param name="studyType">The type of the study to look for.</param>
        /// <param name="id">The local ID of the analysis, test, or distribution (e.g. Analysis.Mean)</param>
        /// <returns>The specified study.</returns>
        public Study Find(StudyType studyType, int id)
        {
            // id is the ID of the study within its category
            id = id + ((int)studyType * 100);
            // With a studyType whose value is 2 and id 5, the key searched is 5 + 2 * 100 = 205.
            return this.FindById(id);
        }

        // returns a study by its ID in this collection or returns <c>null</c>
        internal Study FindById(int id)
        {
            // Linear scan in list order: the first match wins when IDs repeat, and null is
            // returned when none matches.
            foreach (Study so in this.Items)
            {
                if (so.ID == id)
                    return so;
            }
            return null;
        }
    }

    /// <exclude/>
    public sealed class StudyChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Set once by the internal constructor; the class exposes no setter.
        /// </summary>
        private Study study;

        internal StudyChangedEventArgs(Study study)
        {
            this.study = study;
        }

        /// <summary>Gets the study object that has changed.</summary>
        public Study Study
        {
            get { return this.study; }
        }
    }
}
