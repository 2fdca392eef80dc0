/*
 * Dialog that lets the user pick a confidence coefficient (0.90, 0.95 or 0.99), a goodness-of-fit
 * test (Shapiro-Wilk or Lilliefors) and individual versus group graphs, for one of fourteen
 * analysis variants chosen by a GUITYPE value. The constructor reads that variant's five stored
 * settings from the VarValTable into private fields and checks the matching radio buttons. From
 * then on, the CheckedChanged handlers keep the fields in step with the buttons as the user
 * clicks. Pressing OK copies all five fields back under the same table keys, while Cancel closes
 * without writing anything. Two of the five settings have no control on the form and pass through
 * unchanged.
 */
namespace LorriRa
{
    using System;
    using System.Windows.Forms;

    public partial class ConfLevel_SWForm : Form
    {

        /// <summary>
        /// Settings table that supplies the starting values and receives the final ones; each
        /// setting is addressed by a VAR key, and which keys are used depends on guiType.
        /// </summary>
        private VarValTable varValTable;
        /// <summary>
        /// Selects, in both LoadCurrentState and UpdateUserSelection, which group of five VAR keys
        /// is read and written; it is assigned only in the constructor, so it stays fixed for the
        /// life of the form.
        /// </summary>
        private GUITYPE guiType; // this will help us update varValTable accordingly

        /// <summary>
        /// True while the Shapiro-Wilk button is checked, false for Lilliefors; stored under the
        /// variant's SW_TEST key.
        /// </summary>
        private bool SW_Flag;
        /// <summary>
        /// This flag and Regress_Line_Flag below have no control on the form: they are loaded from
        /// the table and written back unchanged, so pressing OK keeps whatever was stored there.
        /// </summary>
        private bool BW_Flag;
        private bool Regress_Line_Flag;
        /// <summary>
        /// True for group graphs, false for individual graphs; stored under the variant's GRP_FLAG
        /// key.
        /// </summary>
        private bool GRP_Flag;
        /// <summary>
        /// After LoadCurrentState this holds 0.90, 0.95 or 0.99, because any stored value other
        /// than exactly 0.90 or 0.99 checks the 95% button, and that button's handler overwrites
        /// the field with 0.95.
        /// </summary>
        private double ConfCoef;

        /// <summary>
        /// InitializeComponent must run first, since it creates the radio buttons and wires the
        /// CheckedChanged handlers that LoadCurrentState relies on when it checks buttons. Both
        /// fields are set before LoadCurrentState because it switches on guiType and indexes
        /// varValTable. A guiType without a case makes the constructor throw, so no dialog is shown
        /// for it.
        /// </summary>
        public ConfLevel_SWForm(VarValTable varValTable, GUITYPE guiType)
        {
            this.InitializeComponent();
            this.varValTable = varValTable;
            this.guiType = guiType;
            this.LoadCurrentState();
        }

        /// <summary>
        /// Reads the SW button's own state instead of assuming it was just checked, so the flag
        /// comes out right whichever of the two test buttons raised the event.
        /// </summary>
        private void radioButtonSW_CheckedChanged(object sender, EventArgs e)
        {
            this.SW_Flag = radioButtonSW.Checked;
        }

        /// <summary>
        /// Uses the same expression as the SW handler. Both buttons sit in the same
        /// TableLayoutPanel and so exclude each other; with Lilliefors checked, SW is unchecked and
        /// the flag becomes false.
        /// </summary>
        private void radioButtonLilliefors_CheckedChanged(object sender, EventArgs e)
        {
            this.SW_Flag = radioButtonSW.Checked;
        }

        /// <summary>
        /// Records the individual-graphs choice by clearing GRP_Flag. LoadCurrentState also raises
        /// this handler when it checks this button because the stored flag was false.
        /// </summary>
        private void radioButtonIndividualGraphs_CheckedChanged(object sender, EventArgs e)
        {
            this.GRP_Flag = false;
        }

        /// <summary>
        /// Records the group-graphs choice by setting GRP_Flag. LoadCurrentState also raises this
        /// handler when the stored flag was true.
        /// </summary>
        private void radioButtonGroupGraphs_CheckedChanged(object sender, EventArgs e)
        {
            this.GRP_Flag = true;
        }

        /// <summary>
        /// Handler of the 99% button. LoadCurrentState raises it by checking that button when the
        /// stored coefficient equals 0.99 exactly.
        /// </summary>
        private void radioButton99_CheckedChanged(object sender, EventArgs e)
        {
            this.ConfCoef = 0.99;
        }

        /// <summary>
        /// Handler of the 95% button. Because LoadCurrentState falls back to this button, it also
        /// turns an unexpected stored coefficient into 0.95.
        /// </summary>
        private void radioButton95_CheckedChanged(object sender, EventArgs e)
        {
            this.ConfCoef = 0.95;
        }

        /// <summary>
        /// Handler of the 90% button. LoadCurrentState raises it when the stored coefficient equals
        /// 0.90 exactly.
        /// </summary>
        private void radioButton90_CheckedChanged(object sender, EventArgs e)
        {
            this.ConfCoef = 0.90;
        }

        /// <summary>
        /// Closes without calling UpdateUserSelection, so the user's clicks stay in the fields only
        /// and the table keeps its earlier values for this variant.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The table is written before Close, so it already holds the new settings by the time
            // the dialog goes away.
            this.UpdateUserSelection();
            this.Close();
        }

        #region Helpers
        /// <summary>
        /// Copies the five settings for guiType into the fields, then checks one radio button in
        /// each of the three groups to match. Checking a button raises its CheckedChanged handler,
        /// which may rewrite a field. For example, with a stored coefficient of 0.975, neither
        /// equality test holds, the 95% button is checked, and ConfCoef becomes 0.95.
        /// </summary>
        private void LoadCurrentState()
        {
            // set default values...so that they can appear highlighted in the GUI based on current selecitons...
            switch (this.guiType)
            {
                // Each case reads the same five settings under that variant's own keys. The casts
                // assume each entry holds a double or a bool; an entry of another type makes the
                // cast throw InvalidCastException. UpdateUserSelection uses the identical keys for
                // each GUITYPE, so a new variant needs a matching case in both switches.
                case GUITYPE.GOF_FULL_Normal:
                    this.ConfCoef = (double) this.varValTable[VAR.d_GOF_FULL_NORMAL_CC];
                    this.SW_Flag = (bool) this.varValTable[VAR.b_GOF_FULL_NORMAL_SW_TEST];
                    this.GRP_Flag = (bool) this.varValTable[VAR.b_GOF_FULL_NORMAL_GRP_FLAG];
                    this.Regress_Line_Flag = (bool) this.varValTable[VAR.b_GOF_FULL_NORMAL_REGRESS_LINE];
                    this.BW_Flag = (bool) this.varValTable[VAR.b_GOF_FULL_NORMAL_BW_FLAG];
                    break;
                case GUITYPE.GOF_FULL_Lognormal:
                    this.ConfCoef = (double) this.varValTable[VAR.d_GOF_FULL_LOG_CC];
                    this.SW_Flag = (bool) this.varValTable[VAR.b_GOF_FULL_LOG_SW_TEST];
                    this.GRP_Flag = (bool) this.varValTable[VAR.b_GOF_FULL_LOG_GRP_FLAG];
                    this.Regress_Line_Flag = (bool) this.varValTable[VAR.b_GOF_FULL_LOG_REGRESS_LINE];
                    this.BW_Flag = (bool) this.varValTable[VAR.b_GOF_FULL_LOG_BW_FLAG];
                    break;
                case GUITYPE.GOF_WND_EXCLUDE_NDS_Normal:
                    this.ConfCoef = (double) this.varValTable[VAR.d_GOF_WND_EXCLUDE_NDS_Normal_CC];
                    this.SW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Normal_SW_TEST];
                    this.GRP_Flag = (bool) this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Normal_GRP_FLAG];
                    this.Regress_Line_Flag = (bool) this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Normal_REGRESS_LINE];
                    this.BW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Normal_BW_FLAG];
                    break;
                case GUITYPE.GOF_WND_EXCLUDE_NDS_Lognormal:
                    this.ConfCoef = (double) this.varValTable[VAR.d_GOF_WND_EXCLUDE_NDS_Log_CC];
                    this.SW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Log_SW_TEST];
                    this.GRP_Flag = (bool) this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Log_GRP_FLAG];
                    this.Regress_Line_Flag = (bool) this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Log_REGRESS_LINE];
                    this.BW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Log_BW_FLAG];
                    break;
                case GUITYPE.GOF_WND_NROS_Normal:
                    this.ConfCoef = (double) this.varValTable[VAR.d_GOF_WND_NROS_NORMAL_CC];
                    this.SW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_NROS_NORMAL_SW_TEST];
                    this.GRP_Flag = (bool) this.varValTable[VAR.b_GOF_WND_NROS_NORMAL_GRP_FLAG];
                    this.Regress_Line_Flag = (bool) this.varValTable[VAR.b_GOF_WND_NROS_NORMAL_REGRESS_LINE];
                    this.BW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_NROS_NORMAL_BW_FLAG];
                    break;
                case GUITYPE.GOF_WND_NROS_Lognormal:
                    this.ConfCoef = (double) this.varValTable[VAR.d_GOF_WND_NROS_LOG_CC];
                    this.SW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_NROS_LOG_SW_TEST];
                    this.GRP_Flag = (bool) this.varValTable[VAR.b_GOF_WND_NROS_LOG_GRP_FLAG];
                    this.Regress_Line_Flag = (bool) this.varValTable[VAR.b_GOF_WND_NROS_LOG_REGRESS_LINE];
                    this.BW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_NROS_LOG_BW_FLAG];
                    break;
                case GUITYPE.GOF_WND_GROS_Normal:
                    this.ConfCoef = (double) this.varValTable[VAR.d_GOF_WND_GROS_NORMAL_CC];
                    this.SW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_GROS_NORMAL_SW_TEST];
                    this.GRP_Flag = (bool) this.varValTable[VAR.b_GOF_WND_GROS_NORMAL_GRP_FLAG];
                    this.Regress_Line_Flag = (bool) this.varValTable[VAR.b_GOF_WND_GROS_NORMAL_REGRESS_LINE];
                    this.BW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_GROS_NORMAL_BW_FLAG];
                    break;
                case GUITYPE.GOF_WND_GROS_Lognormal:
                    this.ConfCoef = (double) this.varValTable[VAR.d_GOF_WND_GROS_LOG_CC];
                    this.SW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_GROS_LOG_SW_TEST];
                    this.GRP_Flag = (bool) this.varValTable[VAR.b_GOF_WND_GROS_LOG_GRP_FLAG];
                    this.Regress_Line_Flag = (bool) this.varValTable[VAR.b_GOF_WND_GROS_LOG_REGRESS_LINE];
                    this.BW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_GROS_LOG_BW_FLAG];
                    break;
                case GUITYPE.GOF_WND_LROS_Normal:
                    this.ConfCoef = (double) this.varValTable[VAR.d_GOF_WND_LROS_NORMAL_CC];
                    this.SW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_LROS_NORMAL_SW_TEST];
                    this.GRP_Flag = (bool) this.varValTable[VAR.b_GOF_WND_LROS_NORMAL_GRP_FLAG];
                    this.Regress_Line_Flag = (bool) this.varValTable[VAR.b_GOF_WND_LROS_NORMAL_REGRESS_LINE];
                    this.BW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_LROS_NORMAL_BW_FLAG];
                    break;
                case GUITYPE.GOF_WND_LROS_Lognormal:
                    this.ConfCoef = (double) this.varValTable[VAR.d_GOF_WND_LROS_LOG_CC];
                    this.SW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_LROS_LOG_SW_TEST];
                    this.GRP_Flag = (bool) this.varValTable[VAR.b_GOF_WND_LROS_LOG_GRP_FLAG];
                    this.Regress_Line_Flag = (bool) this.varValTable[VAR.b_GOF_WND_LROS_LOG_REGRESS_LINE];
                    this.BW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_LROS_LOG_BW_FLAG];
                    break;
                case GUITYPE.GOF_WND_DL2_Normal:
                    this.ConfCoef = (double) this.varValTable[VAR.d_GOF_WND_DL2_NORMAL_CC];
                    this.SW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_DL2_NORMAL_SW_TEST];
                    this.GRP_Flag = (bool) this.varValTable[VAR.b_GOF_WND_DL2_NORMAL_GRP_FLAG];
                    this.Regress_Line_Flag = (bool) this.varValTable[VAR.b_GOF_WND_DL2_NORMAL_REGRESS_LINE];
                    this.BW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_DL2_NORMAL_BW_FLAG];
                    break;
                case GUITYPE.GOF_WND_DL2_Lognormal:
                    this.ConfCoef = (double) this.varValTable[VAR.d_GOF_WND_DL2_LOG_CC];
                    this.SW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_DL2_LOG_SW_TEST];
                    this.GRP_Flag = (bool) this.varValTable[VAR.b_GOF_WND_DL2_LOG_GRP_FLAG];
                    this.Regress_Line_Flag = (bool) this.varValTable[VAR.b_GOF_WND_DL2_LOG_REGRESS_LINE];
                    this.BW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_DL2_LOG_BW_FLAG];
                    break;
                case GUITYPE.GOF_WND_EXCLUDE_NDS_CENSORED_Normal:
                    this.ConfCoef = (double) this.varValTable[VAR.d_GOF_WND_EXCLUDE_NDS_CENSORED_Normal_CC];
                    this.SW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Normal_SW_TEST];
                    this.GRP_Flag = (bool) this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Normal_GRP_FLAG];
                    this.Regress_Line_Flag = (bool) this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Normal_REGRESS_LINE];
                    this.BW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Normal_BW_FLAG];
                    break;
                case GUITYPE.GOF_WND_EXCLUDE_NDS_CENSORED_Lognormal:
                    this.ConfCoef = (double) this.varValTable[VAR.d_GOF_WND_EXCLUDE_NDS_CENSORED_Log_CC];
                    this.SW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Log_SW_TEST];
                    this.GRP_Flag = (bool) this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Log_GRP_FLAG];
                    this.Regress_Line_Flag = (bool) this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Log_REGRESS_LINE];
                    this.BW_Flag = (bool) this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Log_BW_FLAG];
                    break;
                default:
                    // Reached by any GUITYPE without a case above; because the constructor calls
                    // this method, the exception stops the form from being created.
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }

            // at this point, all user selected values have been read into local variables, so configure the GUI...

            if (this.ConfCoef == 0.90)
            {
                // This is an exact double comparison, so only a stored value equal to the literal
                // 0.90 selects this button.
                this.radioButton90.Checked = true;
            }
            else if (this.ConfCoef == 0.99)
            {
                this.radioButton99.Checked = true;
            }
            else
            {
                // Fallback for 0.95 and for any other value, such as 0.975 or 0; the handler this
                // raises stores 0.95 in ConfCoef.
                this.radioButton95.Checked = true;
            }

            if (this.SW_Flag)
            {
                // Checking SW raises its handler, which sets SW_Flag from the button's state and
                // so leaves it true.
                this.radioButtonSW.Checked = true;
            }
            else
            {
                // Checking Lilliefors unchecks SW in the same panel, and the Lilliefors handler
                // derives SW_Flag as false, matching the stored value.
                this.radioButtonLilliefors.Checked = true;
            }

            if (this.GRP_Flag)
            {
                // Its handler sets GRP_Flag to true, the same value just read from the table.
                this.radioButtonGroupGraphs.Checked = true;
            }
            else
            {
                // Its handler sets GRP_Flag to false, the same value just read from the table.
                this.radioButtonIndividualGraphs.Checked = true;
            }
        }

        /// <summary>
        /// Assuming that the current state of the GUI have already been updated by the user, this method
        /// will read GUI states/selections and update varValTable accordingly.
        /// </summary>
        private void UpdateUserSelection()
        {
            // Copies the five fields into the table under the keys for guiType. The handlers have
            // kept ConfCoef, SW_Flag and GRP_Flag in step with the buttons, and BW_Flag and
            // Regress_Line_Flag go back exactly as they were loaded.
            switch (this.guiType)
            {
                // The keys in each case mirror the matching case in LoadCurrentState, so every
                // setting read from a key is written back under that same key.
                case GUITYPE.GOF_FULL_Normal:
                    this.varValTable[VAR.d_GOF_FULL_NORMAL_CC] = this.ConfCoef;
                    this.varValTable[VAR.b_GOF_FULL_NORMAL_SW_TEST] = this.SW_Flag;
                    this.varValTable[VAR.b_GOF_FULL_NORMAL_GRP_FLAG] = this.GRP_Flag;
                    this.varValTable[VAR.b_GOF_FULL_NORMAL_REGRESS_LINE] = this.Regress_Line_Flag;
                    this.varValTable[VAR.b_GOF_FULL_NORMAL_BW_FLAG] = this.BW_Flag;
                    break;
                case GUITYPE.GOF_FULL_Lognormal:
                    this.varValTable[VAR.d_GOF_FULL_LOG_CC] = this.ConfCoef;
                    this.varValTable[VAR.b_GOF_FULL_LOG_SW_TEST] = this.SW_Flag;
                    this.varValTable[VAR.b_GOF_FULL_LOG_GRP_FLAG] = this.GRP_Flag;
                    this.varValTable[VAR.b_GOF_FULL_LOG_REGRESS_LINE] = this.Regress_Line_Flag;
                    this.varValTable[VAR.b_GOF_FULL_LOG_BW_FLAG] = this.BW_Flag;
                    break;
                case GUITYPE.GOF_WND_EXCLUDE_NDS_Normal:
                    this.varValTable[VAR.d_GOF_WND_EXCLUDE_NDS_Normal_CC] = this.ConfCoef;
                    this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Normal_SW_TEST] = this.SW_Flag;
                    this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Normal_GRP_FLAG] = this.GRP_Flag;
                    this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Normal_REGRESS_LINE] = this.Regress_Line_Flag;
                    this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Normal_BW_FLAG] = this.BW_Flag;
                    break;
                case GUITYPE.GOF_WND_EXCLUDE_NDS_Lognormal:
                    this.varValTable[VAR.d_GOF_WND_EXCLUDE_NDS_Log_CC] = this.ConfCoef;
                    this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Log_SW_TEST] = this.SW_Flag;
                    this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Log_GRP_FLAG] = this.GRP_Flag;
                    this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Log_REGRESS_LINE] = this.Regress_Line_Flag;
                    this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_Log_BW_FLAG] = this.BW_Flag;
                    break;
                case GUITYPE.GOF_WND_NROS_Normal:
                    this.varValTable[VAR.d_GOF_WND_NROS_NORMAL_CC] = this.ConfCoef;
                    this.varValTable[VAR.b_GOF_WND_NROS_NORMAL_SW_TEST] = this.SW_Flag;
                    this.varValTable[VAR.b_GOF_WND_NROS_NORMAL_GRP_FLAG] = this.GRP_Flag;
                    this.varValTable[VAR.b_GOF_WND_NROS_NORMAL_REGRESS_LINE] = this.Regress_Line_Flag;
                    this.varValTable[VAR.b_GOF_WND_NROS_NORMAL_BW_FLAG] = this.BW_Flag;
                    break;
                case GUITYPE.GOF_WND_NROS_Lognormal:
                    this.varValTable[VAR.d_GOF_WND_NROS_LOG_CC] = this.ConfCoef;
                    this.varValTable[VAR.b_GOF_WND_NROS_LOG_SW_TEST] = this.SW_Flag;
                    this.varValTable[VAR.b_GOF_WND_NROS_LOG_GRP_FLAG] = this.GRP_Flag;
                    this.varValTable[VAR.b_GOF_WND_NROS_LOG_REGRESS_LINE] = this.Regress_Line_Flag;
                    this.varValTable[VAR.b_GOF_WND_NROS_LOG_BW_FLAG] = this.BW_Flag;
                    break;
                case GUITYPE.GOF_WND_GROS_Normal:
                    this.varValTable[VAR.d_GOF_WND_GROS_NORMAL_CC] = this.ConfCoef;
                    this.varValTable[VAR.b_GOF_WND_GROS_NORMAL_SW_TEST] = this.SW_Flag;
                    this.varValTable[VAR.b_GOF_WND_GROS_NORMAL_GRP_FLAG] = this.GRP_Flag;
                    this.varValTable[VAR.b_GOF_WND_GROS_NORMAL_REGRESS_LINE] = this.Regress_Line_Flag;
                    this.varValTable[VAR.b_GOF_WND_GROS_NORMAL_BW_FLAG] = this.BW_Flag;
                    break;
                case GUITYPE.GOF_WND_GROS_Lognormal:
                    this.varValTable[VAR.d_GOF_WND_GROS_LOG_CC] = this.ConfCoef;
                    this.varValTable[VAR.b_GOF_WND_GROS_LOG_SW_TEST] = this.SW_Flag;
                    this.varValTable[VAR.b_GOF_WND_GROS_LOG_GRP_FLAG] = this.GRP_Flag;
                    this.varValTable[VAR.b_GOF_WND_GROS_LOG_REGRESS_LINE] = this.Regress_Line_Flag;
                    this.varValTable[VAR.b_GOF_WND_GROS_LOG_BW_FLAG] = this.BW_Flag;
                    break;
                case GUITYPE.GOF_WND_LROS_Normal:
                    this.varValTable[VAR.d_GOF_WND_LROS_NORMAL_CC] = this.ConfCoef;
                    this.varValTable[VAR.b_GOF_WND_LROS_NORMAL_SW_TEST] = this.SW_Flag;
                    this.varValTable[VAR.b_GOF_WND_LROS_NORMAL_GRP_FLAG] = this.GRP_Flag;
                    this.varValTable[VAR.b_GOF_WND_LROS_NORMAL_REGRESS_LINE] = this.Regress_Line_Flag;
                    this.varValTable[VAR.b_GOF_WND_LROS_NORMAL_BW_FLAG] = this.BW_Flag;
                    break;
                case GUITYPE.GOF_WND_LROS_Lognormal:
                    this.varValTable[VAR.d_GOF_WND_LROS_LOG_CC] = this.ConfCoef;
                    this.varValTable[VAR.b_GOF_WND_LROS_LOG_SW_TEST] = this.SW_Flag;
                    this.varValTable[VAR.b_GOF_WND_LROS_LOG_GRP_FLAG] = this.GRP_Flag;
                    this.varValTable[VAR.b_GOF_WND_LROS_LOG_REGRESS_LINE] = this.Regress_Line_Flag;
                    this.varValTable[VAR.b_GOF_WND_LROS_LOG_BW_FLAG] = this.BW_Flag;
                    break;
                case GUITYPE.GOF_WND_DL2_Normal:
                    this.varValTable[VAR.d_GOF_WND_DL2_NORMAL_CC] = this.ConfCoef;
                    this.varValTable[VAR.b_GOF_WND_DL2_NORMAL_SW_TEST] = this.SW_Flag;
                    this.varValTable[VAR.b_GOF_WND_DL2_NORMAL_GRP_FLAG] = this.GRP_Flag;
                    this.varValTable[VAR.b_GOF_WND_DL2_NORMAL_REGRESS_LINE] = this.Regress_Line_Flag;
                    this.varValTable[VAR.b_GOF_WND_DL2_NORMAL_BW_FLAG] = this.BW_Flag;
                    break;
                case GUITYPE.GOF_WND_DL2_Lognormal:
                    this.varValTable[VAR.d_GOF_WND_DL2_LOG_CC] = this.ConfCoef;
                    this.varValTable[VAR.b_GOF_WND_DL2_LOG_SW_TEST] = this.SW_Flag;
                    this.varValTable[VAR.b_GOF_WND_DL2_LOG_GRP_FLAG] = this.GRP_Flag;
                    this.varValTable[VAR.b_GOF_WND_DL2_LOG_REGRESS_LINE] = this.Regress_Line_Flag;
                    this.varValTable[VAR.b_GOF_WND_DL2_LOG_BW_FLAG] = this.BW_Flag;
                    break;
                case GUITYPE.GOF_WND_EXCLUDE_NDS_CENSORED_Normal:
                    this.varValTable[VAR.d_GOF_WND_EXCLUDE_NDS_CENSORED_Normal_CC] = this.ConfCoef;
                    this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Normal_SW_TEST] = this.SW_Flag;
                    this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Normal_GRP_FLAG] = this.GRP_Flag;
                    this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Normal_REGRESS_LINE] = this.Regress_Line_Flag;
                    this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Normal_BW_FLAG] = this.BW_Flag;
                    break;
                case GUITYPE.GOF_WND_EXCLUDE_NDS_CENSORED_Lognormal:
                    this.varValTable[VAR.d_GOF_WND_EXCLUDE_NDS_CENSORED_Log_CC] = this.ConfCoef;
                    this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Log_SW_TEST] = this.SW_Flag;
                    this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Log_GRP_FLAG] = this.GRP_Flag;
                    this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Log_REGRESS_LINE] = this.Regress_Line_Flag;
                    this.varValTable[VAR.b_GOF_WND_EXCLUDE_NDS_CENSORED_Log_BW_FLAG] = this.BW_Flag;
                    break;

                // Both switches list the same fourteen variants, and guiType is assigned only in
                // the constructor. A form that got past LoadCurrentState therefore always finds a
                // matching case here.
                default:
                    throw (new System.Exception("This should never happen. Update the GUIBuilder enum!!! - Messg for developer only."));
            }
        }

        #endregion
    }
}
