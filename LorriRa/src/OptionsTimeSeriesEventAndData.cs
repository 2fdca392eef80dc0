namespace LorriRa
{
    /// <summary>
    /// Time series plot options for event and data: all groups on one graph or one graph per group,
    /// the trend lines and Mann-Kendall results, and the title.
    /// </summary>
    public class OptionsTimeSeriesEventAndData : OptionsFormBase
    {
        public OptionsTimeSeriesEventAndData(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.TREND_TESTS_TIME_SERIES_EVENT_DATA:
                    this.Text = "Select Time Series Options";
                    this.AddConfCoef(VAR.d_TREND_TESTS_TIME_SERIES_EVENT_DATA_CONFCOEF);
                    this.AddCheckBox("OneGraph", "Display All Groups on One Graph", VAR.b_TREND_TESTS_TIME_SERIES_EVENT_DATA_ONE_GRAPH);
                    this.AddCheckBox("TSLine", "Display Theil-Sen Trend Line", VAR.b_TREND_TESTS_TIME_SERIES_EVENT_DATA_TS_LINE);
                    this.AddCheckBox("OLSLine", "Display OLS Regression Line", VAR.b_TREND_TESTS_TIME_SERIES_EVENT_DATA_OLS_LINE);
                    this.AddCheckBox("MKLine", "Display Mann-Kendall Results", VAR.b_TREND_TESTS_TIME_SERIES_EVENT_DATA_MK_LINE);
                    this.AddTextBox("Title", "Title", VAR.s_TREND_TESTS_TIME_SERIES_EVENT_DATA_TITLE_STRING);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

    }
}
