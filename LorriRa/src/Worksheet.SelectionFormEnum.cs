/*
 * Nests in the Worksheet form an enum of nineteen selection-form kinds, numbered explicitly from 0
 * to 18.
 */
using System.Windows.Forms;
using ProLib;

namespace LorriRa
{
    public partial class Worksheet : Form
    {
        /// <summary>
        /// Outside Worksheet the type is named Worksheet.SELECTION_FORM. Because every value is
        /// explicit, reordering the lines keeps the numbers, but a new member needs an unused
        /// number. Most kinds come in NO_NDS and WITH_NDS pairs.
        /// </summary>
        public enum SELECTION_FORM
        {
            SINGLE_VAR_SELECT_NO_NDS_FORM = 0,
            SINGLE_VAR_SELECT_WITH_NDS_FORM = 1,
            VAR_BIS_NO_NDS_FORM = 2,
            VAR_BIS_MERGE_NO_NDS_FORM = 3,
            VAR_BIS_WITH_NDS_FORM = 4,
            VAR_BIS_MERGE_WITH_NDS_FORM = 5,
            VAR_SELECT_NO_NDS_FORM = 6,
            VAR_SELECT_WITH_NDS_FORM = 7,
            VAR_SELECT_REGRESSION_DATA_FORM = 8,
            VAR_TREND_TEST_TIME_SERIES = 9,
            VAR_TREND_TEST_MANN_KENDALL = 10,
            VAR_TREND_TEST_X_Y_FORM = 11,
            VAR_ISM_NO_NDS_FORM = 12,
            VAR_ISM_WITH_NDS_FORM = 13,
            VAR_ISM_MERGE_NO_NDS_FORM = 14,
            VAR_ISM_MERGE_WITH_NDS_FORM = 15,
            GROUP_REQUIRED_VAR_SELECT_DATA_FORM = 16,
            BAC_AOC_SELECT_NO_NDS_FORM = 17,
            BAC_AOC_SELECT_WITH_NDS_FORM = 18
        }
    }
}
