namespace LorriRa
{
    /// <summary>
    /// Multiple box plot options: up to four horizontal lines with a label and a value, the title
    /// and the axis text.
    /// </summary>
    public class Options_MultiBoxplot : OptionsFormBase
    {
        public Options_MultiBoxplot(VarValTable varValTable, GUITYPE guiType)
            : base(varValTable, guiType)
        {
            this.LoadCurrentState();
        }

        private void LoadCurrentState()
        {
            this.Text = "Select Graphics Options";
            switch (this.guiType)
            {
                case GUITYPE.G_MBOX_PLOT_FULL:
                    this.AddLines(new VAR[] { VAR.b_GF_MBOXPLOT_FULL_CheckBox1, VAR.b_GF_MBOXPLOT_FULL_CheckBox2, VAR.b_GF_MBOXPLOT_FULL_CheckBox3, VAR.b_GF_MBOXPLOT_FULL_CheckBox4 },
                        new VAR[] { VAR.t_GF_MBOXPLOT_FULL_Label1, VAR.t_GF_MBOXPLOT_FULL_Label2, VAR.t_GF_MBOXPLOT_FULL_Label3, VAR.t_GF_MBOXPLOT_FULL_Label4 },
                        new VAR[] { VAR.d_GF_MBOXPLOT_FULL_Value1, VAR.d_GF_MBOXPLOT_FULL_Value2, VAR.d_GF_MBOXPLOT_FULL_Value3, VAR.d_GF_MBOXPLOT_FULL_Value4 });
                    this.AddTextBox("Title", "Title", VAR.s_GF_MBOXPLOT_FULL_Title_Str);
                    this.AddTextBox("Vari", "Axis Label", VAR.s_GF_MBOXPLOT_FULL_Vari_Str);
                    break;
                case GUITYPE.G_MBOX_PLOT_WND:
                    this.AddLines(new VAR[] { VAR.b_GF_MBOXPLOT_WND_CheckBox1, VAR.b_GF_MBOXPLOT_WND_CheckBox2, VAR.b_GF_MBOXPLOT_WND_CheckBox3, VAR.b_GF_MBOXPLOT_WND_CheckBox4 },
                        new VAR[] { VAR.t_GF_MBOXPLOT_WND_Label1, VAR.t_GF_MBOXPLOT_WND_Label2, VAR.t_GF_MBOXPLOT_WND_Label3, VAR.t_GF_MBOXPLOT_WND_Label4 },
                        new VAR[] { VAR.d_GF_MBOXPLOT_WND_Value1, VAR.d_GF_MBOXPLOT_WND_Value2, VAR.d_GF_MBOXPLOT_WND_Value3, VAR.d_GF_MBOXPLOT_WND_Value4 });
                    this.AddTextBox("Title", "Title", VAR.s_GF_MBOXPLOT_WND_Title_Str);
                    this.AddTextBox("Vari", "Axis Label", VAR.s_GF_MBOXPLOT_WND_Vari_Str);
                    break;
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

    }
}
