/*
 * Carries a choice of spreadsheet columns and hands it back through the ISelectedData getters: X
 * and Y column indices, their detect columns, a grouping column and the chosen group values. Each
 * of the four constructors fills a different subset of fields. Integer indices a constructor does
 * not take keep -1, and arrays it does not take stay null. A reader therefore has to know which
 * constructor built the object to tell real values from defaults.
 */
namespace LorriRa 
{
    public class SelectedData : ISelectedData
    {
        private int[] XSelectedColIndices;
        private int[] YSelectedColIndices;
        private int[] dArray;
        private string XselectedColName;
        private string YselectedColName;
        private string ZselectedColName;
        private string[] selectedGroupItems;
        /// <summary>
        /// -1 is the not-set value for every single-index field, including the detect and group
        /// columns.
        /// </summary>
        private int XSelectedColIndex = -1;
        private int YSelectedColIndex = -1;
        private int XSelectedColDetectIndex = -1;
        private int YSelectedColDetectIndex = -1;
        private int groupVarCol = -1;

        public SelectedData(int XSelectedColIndex, int YSelectedColIndex, int groupVarCol)
        {
            this.XSelectedColIndex = XSelectedColIndex;
            this.YSelectedColIndex = YSelectedColIndex;
            this.groupVarCol = groupVarCol;
        }

        /// <summary>
        /// Takes Y before X, the reverse of the first constructor's order, so swapped arguments
        /// here would swap the axes.
        /// </summary>
        public SelectedData(int YColIndex, int YColDetect, int XColIndex, int XColDetect)
        {
            this.YSelectedColIndex = YColIndex;
            this.YSelectedColDetectIndex = YColDetect;
            this.XSelectedColIndex = XColIndex;
            this.XSelectedColDetectIndex = XColDetect;
        }

        /// <summary>
        /// A single column and its detect column go into the X slots, so GetSelectedXIndex and
        /// GetSelectedXDetectIndex return them and the Y getters return -1.
        /// </summary>
        public SelectedData(int SelectedColIndex, int SelectedDetIndex, int groupVarCol, string[] selectedGroupItems)
        {
            this.XSelectedColIndex = SelectedColIndex;
            this.XSelectedColDetectIndex = SelectedDetIndex;
            this.groupVarCol = groupVarCol;
            this.selectedGroupItems = selectedGroupItems;
        }

        public SelectedData(int[] XSelectedColIndices, int[] dArray, int groupVarCol, string[] selectedGroupItems)
        {
            // Both arrays are kept by reference, so later changes the caller makes to them show
            // through the getters.
            this.XSelectedColIndices = XSelectedColIndices;
            this.dArray = dArray;
            this.groupVarCol = groupVarCol;
            this.selectedGroupItems = selectedGroupItems;
        }

        public int[] GetXSelectedColIndices()
        {
            return XSelectedColIndices;
        }

        public int[] GetYSelectedColIndices()
        {
            return YSelectedColIndices;
        }

        public int GetGroupColVar()
        {
            return groupVarCol;
        }

        public int GetSelectedYIndex()
        {
            return YSelectedColIndex;
        }

        public int GetSelectedXIndex()
        {
            return XSelectedColIndex;
        }

        public int GetSelectedYDetectIndex()
        {
            return YSelectedColDetectIndex;
        }

        public int GetSelectedXDetectIndex()
        {
            return XSelectedColDetectIndex;
        }

        public int GetSelectedGroupIndex()
        {
            return groupVarCol;
        }

        public int[] GetDetectColIndices()
        {
            return dArray;
        }

        public string GetXselectedColName()
        {
            return XselectedColName;
        }

        public string GetYselectedColName()
        {
            return YselectedColName;
        }

        public string GetZselectedColName()
        {
            return ZselectedColName;
        }

        public string[] GetSelectedGroupItems()
        {
            return selectedGroupItems;
        }
    }
}
