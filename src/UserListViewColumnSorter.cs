/*
 * Orders the items of the user list: active users (image index 0) come before inactive ones, then
 * names are compared for column 0 or accounts for column 1, with the direction taken from order.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace PelveTra
{
    public class UserListViewColumnSorter : IComparer
    {
        private int columnToSort;
        private SortOrder orderOfSort;
        private CaseInsensitiveComparer objectCompare;

        public UserListViewColumnSorter()
        {
            columnToSort = 0;
            // Starts at None, so Compare returns 0 for every pair until order is set.
            orderOfSort = SortOrder.None;
            objectCompare = new CaseInsensitiveComparer();
        }

        public int Compare(Object x, Object y)
        {
            int compareResult;
            ListViewItem listviewX, listviewY;

            listviewX = (ListViewItem)x;
            listviewY = (ListViewItem)y;

            switch (this.columnToSort)
            {
                case 0:
                    {
                        // Subtracting the image indexes compares status first. For example, an
                        // active "Bob" (0) against an inactive "Alice" (1) gives -1, so Bob comes
                        // first ascending and last descending.
                        compareResult = (listviewX.ImageIndex - listviewY.ImageIndex);
                        if (compareResult == 0)
                        {
                            // String.Compare here is case-sensitive and uses the current culture.
                            compareResult = String.Compare(listviewX.Text, listviewY.Text);
                        }
                        break;
                    }
                case 1:
                    {
                        compareResult = (listviewX.ImageIndex - listviewY.ImageIndex);
                        if (compareResult == 0)
                        {
                            string accountX = listviewX.SubItems[1].Text;
                            string accountY = listviewY.SubItems[1].Text;
                            compareResult = String.Compare(accountX, accountY);
                        }
                        break;
                    }
                default:
                    {
                        // Any other column index ranks all items as equal.
                        compareResult = 0;
                        break;
                    }
            }

            if (this.orderOfSort == SortOrder.Ascending)
            {
                return compareResult;
            }
            else if (this.orderOfSort == SortOrder.Descending)
            {
                return (-compareResult);
            }
            else
            {
                return 0;
            }
        }

        public int SortColumn
        {
            set { columnToSort = value; }
            get { return columnToSort; }
        }

        public SortOrder order
        {
            set { orderOfSort = value; }
            get { return orderOfSort; }
        }
    }
}
