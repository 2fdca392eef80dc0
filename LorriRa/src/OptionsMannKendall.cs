namespace LorriRa
{
    /// <summary>
    /// Mann-Kendall trend test options: confidence coefficient, the trend graph with its lines, and
    /// its title.
    /// </summary>
    public class OptionsMannKendall : OptionsFormBase
    {
        public OptionsMannKendall(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.TREND_TESTS_MANN_KENDALL:
                    this.Text = "Select Mann-Kendall Options";
                    this.AddConfCoef(VAR.d_TREND_TESTS_MANN_KENDALL_CONFCOEF);
                    this.AddCheckBox("Graphics", "Display Graphics", VAR.b_TREND_TESTS_MANN_KENDALL_GRAPHICS);
                    this.AddCheckBox("OLSLine", "Display OLS Regression Line", VAR.b_TREND_TESTS_MANN_KENDALL_OLS_LINE);
                    this.AddCheckBox("TSLine", "Display Theil-Sen Trend Line", VAR.b_TREND_TESTS_MANN_KENDALL_TS_LINE);
                    this.AddTextBox("Title", "Title", VAR.s_TREND_TESTS_MANN_KENDALL_TITLE_STRING);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

    }
}
