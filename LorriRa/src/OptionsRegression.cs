namespace LorriRa
{
    /// <summary>
    /// OLS regression options: confidence coefficient, limits, diagnostics and tables, and the Y vs
    /// X plot with its bands and title.
    /// </summary>
    public class OptionsRegression : OptionsFormBase
    {
        public OptionsRegression(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.OLS_REGRESSION:
                    this.Text = "Select Regression Options";
                    this.AddConfCoef(VAR.d_REGRESSION_CONFCOEF);
                    this.AddCheckBox("Intervals", "Display Limits", VAR.b_REGRESSION_INTERVALS_FLAG);
                    this.AddCheckBox("Diagnostics", "Display Regression Diagnostics", VAR.b_REGRESSION_DIAGNOSTISM_FLAG);
                    this.AddCheckBox("Tables", "Display Regression Tables", VAR.b_REGRESSION_DISPLAY_TABLES_FLAG);
                    this.AddCheckBox("XYGraph", "Display Y vs X Plot", VAR.b_REGRESSION_XY_GRAPH);
                    this.AddCheckBox("ConfIntervals", "Display Confidence Band", VAR.b_REGRESSION_CONF_INTERVALS);
                    this.AddCheckBox("PredIntervals", "Display Prediction Band", VAR.b_REGRESSION_PRED_INTERVALS);
                    this.AddTextBox("Title", "Title For Y vs X Plot", VAR.s_REGRESSION_XY_TITLE_STRING);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

    }
}
