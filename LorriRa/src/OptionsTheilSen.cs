namespace LorriRa
{
    /// <summary>
    /// Theil-Sen trend test options: confidence coefficient, lines to draw, averaging of
    /// replicates, and the title.
    /// </summary>
    public class OptionsTheilSen : OptionsFormBase
    {
        public OptionsTheilSen(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.TREND_TESTS_THEIL_SEN:
                    this.Text = "Select Theil-Sen Options";
                    this.AddConfCoef(VAR.d_TREND_TESTS_THEIL_SEN_CONFCOEF);
                    this.AddCheckBox("OLSLine", "Display OLS Regression Line", VAR.b_TREND_TESTS_THEIL_SEN_OLS_LINE);
                    this.AddCheckBox("TSLine", "Display Theil-Sen Trend Line", VAR.b_TREND_TESTS_THEIL_SEN_TS_LINE);
                    this.AddCheckBox("AverageReplicates", "Average Replicates", VAR.b_TREND_TESTS_THEIL_SEN_AVERAGE_REPLICATES);
                    this.AddTextBox("Title", "Title", VAR.s_TREND_TESTS_THEIL_SEN_TITLE_STRING);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

    }
}
