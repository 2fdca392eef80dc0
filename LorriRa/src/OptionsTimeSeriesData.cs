namespace LorriRa
{
    /// <summary>
    /// Time series plot options for data only: all groups on one graph or one graph per group, the
    /// trend lines and Mann-Kendall results, the start and step of the index, the event name and
    /// the title.
    /// </summary>
    public class OptionsTimeSeriesData : OptionsFormBase
    {
        public OptionsTimeSeriesData(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.TREND_TESTS_TIME_SERIES_DATA_ONLY:
                    this.Text = "Select Time Series Options";
                    this.AddConfCoef(VAR.d_TREND_TESTS_TIME_SERIES_DATA_ONLY_CONFCOEF);
                    this.AddCheckBox("OneGraph", "Display All Groups on One Graph", VAR.b_TREND_TESTS_TIME_SERIES_DATA_ONLY_ONE_GRAPH);
                    this.AddCheckBox("TSLine", "Display Theil-Sen Trend Line", VAR.b_TREND_TESTS_TIME_SERIES_DATA_ONLY_TS_LINE);
                    this.AddCheckBox("OLSLine", "Display OLS Regression Line", VAR.b_TREND_TESTS_TIME_SERIES_DATA_ONLY_OLS_LINE);
                    this.AddCheckBox("MKResults", "Display Mann-Kendall Results", VAR.b_TREND_TESTS_TIME_SERIES_DATA_ONLY_MK_RESULTS);
                    this.AddNumber("StartValue", "Start Value", VAR.d_TREND_TESTS_TIME_SERIES_DATA_ONLY_START_VALUE, -NumberLimit, NumberLimit);
                    this.AddNumber("StepValue", "Step Value", VAR.d_TREND_TESTS_TIME_SERIES_DATA_ONLY_STEP_VALUE, -NumberLimit, NumberLimit);
                    this.AddTextBox("EventName", "Event Name", VAR.s_TREND_TESTS_TIME_SERIES_DATA_ONLY_EVENT_NAME);
                    this.AddTextBox("Title", "Title", VAR.s_TREND_TESTS_TIME_SERIES_DATA_ONLY_TITLE_STRING);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

    }
}
