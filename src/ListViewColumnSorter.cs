/*
 * Compares two list view rows by the case-insensitive text of the subitem at SortColumn. Ascending
 * returns that result, Descending negates it, and None reports every pair as equal. Callers set
 * SortColumn and order before a sort runs.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace PelveTra
{
    /// <summary>
    /// Orders list view rows by the text of the clicked column. SortColumn selects the column, and
    /// order selects ascending, descending or none.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        private int columnToSort;
        private SortOrder orderOfSort;
        private CaseInsensitiveComparer objectCompare;

        public ListViewColumnSorter()
        {
            columnToSort = 0;
            orderOfSort = SortOrder.None;
            objectCompare = new CaseInsensitiveComparer();
        }

        public int Compare(object x, object y)
        {
            ListViewItem listviewX = (ListViewItem)x;
            ListViewItem listviewY = (ListViewItem)y;

            // SortColumn must be below every row's subitem count. For example, "apple" against
            // "Banana" gives a negative result, so Ascending puts apple first.
            int compareResult = objectCompare.Compare(listviewX.SubItems[columnToSort].Text, listviewY.SubItems[columnToSort].Text);

            if (orderOfSort == SortOrder.Ascending)
            {
                return compareResult;
            }
            else if (orderOfSort == SortOrder.Descending)
            {
                return (-compareResult);
            }

            // Reached only for SortOrder.None, where every pair counts as equal.
            return 0;
        }

        public int SortColumn
        {
            set
            {
                columnToSort = value;
            }
            get
            {
                return columnToSort;
            }
        }

        public SortOrder order
        {
            set
            {
                orderOfSort = value;
            }
            get
            {
                return orderOfSort;
            }
        }
    }
}
