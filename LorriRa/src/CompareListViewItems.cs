/*
 * Orders ListViewItem objects by the text of one subitem column, compared either as strings or as
 * whole numbers, for code that takes a non-generic IComparer.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace LorriRa
{
    public class CompareListViewItems : IComparer
    {
        public readonly int column;
        public readonly bool alphabetic;

        public CompareListViewItems(int columnIndex, bool alphabetic)
        {
            this.column = columnIndex;
            this.alphabetic = alphabetic;
        }

        public int Compare(object x, object y)
        {
            string tst1 = ((ListViewItem)x).SubItems[column].Text;
            string tst2 = ((ListViewItem)y).SubItems[column].Text;

            if (this.alphabetic)
            {
                return tst1.CompareTo(tst2);
            }
            else
            {
                // Both texts go through int.Parse, so empty or non-integer text throws
                // FormatException; "9" against "10" gives -1 here, where the alphabetic branch
                // gives +1.
                if (int.Parse(tst1) > int.Parse(tst2))
                {
                    return +1;
                }
                else if (int.Parse(tst1) < int.Parse(tst2))
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
