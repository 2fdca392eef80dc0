namespace LorriRa
{
    /// <summary>
    /// Imputing NDs by ROS: whether the percentile and quantile columns are added to the worksheet
    /// next to the imputed column. The three ROS kinds differ only in their keys.
    /// </summary>
    public class OptionsInputeROS : OptionsFormBase
    {
        public OptionsInputeROS(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            switch (this.guiType)
            {
                case GUITYPE.NROS:
                    this.Text = "Normal ROS Options";
                    this.AddFields(VAR.b_Display_NROS_Percentiles, VAR.b_Display_NROS_Quantiles);
                    break;
                case GUITYPE.GROS:
                    this.Text = "Gamma ROS Options";
                    this.AddFields(VAR.b_Display_GROS_Percentiles, VAR.b_Display_GROS_Quantiles);
                    break;
                case GUITYPE.LnROS:
                    this.Text = "Lognormal ROS Options";
                    this.AddFields(VAR.b_Display_LnROS_Percentiles, VAR.b_Display_LnROS_Quantiles);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

        private void AddFields(VAR percentilesKey, VAR quantilesKey)
        {
            this.AddCheckBox("Percentiles", "Display Percentiles", percentilesKey);
            this.AddCheckBox("Quantiles", "Display Quantiles", quantilesKey);
        }
    }
}
