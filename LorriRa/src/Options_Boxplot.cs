namespace LorriRa
{
    /// <summary>
    /// Box plot options: group or individual graphs, and up to four horizontal lines with a label
    /// and a value.
    /// </summary>
    public class Options_Boxplot : OptionsFormBase
    {
        public Options_Boxplot(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            this.Text = "Select Graphics Options";
            switch (this.guiType)
            {
                case GUITYPE.G_BOX_PLOT_FULL:
                    this.AddGraphsChoice(VAR.b_GF_BOXPLOT_FULL_GRP_FLAG);
                    this.AddLines(new VAR[] { VAR.b_GF_BOXPLOT_FULL_CheckBox1, VAR.b_GF_BOXPLOT_FULL_CheckBox2, VAR.b_GF_BOXPLOT_FULL_CheckBox3, VAR.b_GF_BOXPLOT_FULL_CheckBox4 },
                        new VAR[] { VAR.t_GF_BOXPLOT_FULL_Label1, VAR.t_GF_BOXPLOT_FULL_Label2, VAR.t_GF_BOXPLOT_FULL_Label3, VAR.t_GF_BOXPLOT_FULL_Label4 },
                        new VAR[] { VAR.d_GF_BOXPLOT_FULL_Value1, VAR.d_GF_BOXPLOT_FULL_Value2, VAR.d_GF_BOXPLOT_FULL_Value3, VAR.d_GF_BOXPLOT_FULL_Value4 });
                    break;
                case GUITYPE.G_BOX_PLOT_WND:
                    this.AddGraphsChoice(VAR.b_GF_BOXPLOT_WND_GRP_FLAG);
                    this.AddLines(new VAR[] { VAR.b_GF_BOXPLOT_WND_CheckBox1, VAR.b_GF_BOXPLOT_WND_CheckBox2, VAR.b_GF_BOXPLOT_WND_CheckBox3, VAR.b_GF_BOXPLOT_WND_CheckBox4 },
                        new VAR[] { VAR.t_GF_BOXPLOT_WND_Label1, VAR.t_GF_BOXPLOT_WND_Label2, VAR.t_GF_BOXPLOT_WND_Label3, VAR.t_GF_BOXPLOT_WND_Label4 },
                        new VAR[] { VAR.d_GF_BOXPLOT_WND_Value1, VAR.d_GF_BOXPLOT_WND_Value2, VAR.d_GF_BOXPLOT_WND_Value3, VAR.d_GF_BOXPLOT_WND_Value4 });
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

    }
}
