using DravoTec.WinForms.Statistical;
using Xunit;

namespace Statistical.Tests
{
    // The legend rows a program builds before attaching the component to a chart.
    public class StudiesTests
    {
        // A group is a title row then its studies; a study's default text is the string table's
        // entry for its ID (Mean is Analysis 5, ID 5), a title's text the group's name.
        [Fact]
        public void AddGroup_TitlesAndNamesTheStudies()
        {
            Statistics statistics = new Statistics();
            statistics.Studies.Add(StudyGroup.CentralTendencyMean);

            Assert.Equal(10, statistics.Studies.Count);
            Assert.IsType<StudyCustom>(statistics.Studies[0]);
            Assert.Equal("Central Tendency", statistics.Studies[0].Text);
            Assert.IsType<StudyConstant>(statistics.Studies[1]);
            Assert.Equal("Mean", statistics.Studies[1].Text);
            Assert.IsType<StudyZScores>(statistics.Studies[8]);
            Assert.IsType<StudyErrorBars>(statistics.Studies[9]);
        }

        // LorriRa's custom rows: Study(StudyType.CustomStudy) and Study(StudyType.Value, 0) are the
        // custom ID 500 and show the value they are given; Analysis.Line/Regression give the
        // regression line study.
        [Fact]
        public void CustomRowsAndLineStudies_AsTheProgramCreatesThem()
        {
            Statistics statistics = new Statistics();
            Study row = new Study(StudyType.CustomStudy);
            row.Value = 2.5;
            statistics.Studies.Add(row);
            Study valueRow = new Study(StudyType.Value, 0);

            Assert.Equal(500, row.ID);
            Assert.Equal(500, valueRow.ID);
            Assert.Equal(2.5, row.Value);
            Assert.IsAssignableFrom<StudyLine>(statistics.Studies.Add(Analysis.Line));
            Assert.IsAssignableFrom<StudyLine>(statistics.Studies.Add(Analysis.Regression));
        }

        // Freeze and IgnoredSeries recalculate at once; before attaching there is no data to use.
        [Fact]
        public void FreezeAndIgnoredSeries_BeforeAttaching()
        {
            Statistics statistics = new Statistics();
            statistics.Freeze = true;
            statistics.IgnoredSeries = new[] { 1 };

            Assert.Equal(new[] { 1 }, statistics.IgnoredSeries);
        }
    }
}
