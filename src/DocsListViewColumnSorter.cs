/*
 * Orders the rows of a two-column file list, where image index 0 marks a folder row and column 1
 * holds size text. The ListView calls Compare for pairs of rows while sorting. The owner sets
 * SortColumn and order before sorting, and with order None every pair compares equal.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace PelveTra
{
    public class DocsListViewColumnSorter : IComparer
    {
        private int columnToSort;
        private SortOrder orderOfSort;
        private CaseInsensitiveComparer objectCompare;

        public DocsListViewColumnSorter()
        {
            columnToSort = 0;
            orderOfSort = SortOrder.None;
            objectCompare = new CaseInsensitiveComparer();
        }

        public int Compare(object x, object y)
        {
            int compareResult;
            ListViewItem listviewX, listviewY;

            listviewX = (ListViewItem)x;
            listviewY = (ListViewItem)y;

            switch (columnToSort)
            { 
                case 0:
                    String xText, yText;
                    xText = listviewX.Text;
                    yText = listviewY.Text;
                    // Only folder names get three leading spaces. Where the comparison ranks a
                    // space ahead of a visible character, folders come before files: folder 'zip'
                    // compares as '   zip' against file 'a.txt'.
                    if (listviewX.ImageIndex == 0) xText = "   " + xText;
                    if (listviewY.ImageIndex == 0) yText = "   " + yText;
                    compareResult = String.Compare(xText, yText);
                    break;
                case 1:
                    String xSubItemText, ySubItemText;
                    // Files compare by their size text right-aligned in 30 characters, so a
                    // shorter text gets more leading spaces. Padded '9 KB' has one more space than
                    // padded '10 KB' and sorts first, as the numbers do.
                    xSubItemText = listviewX.Text;
                    ySubItemText = listviewY.Text;
                    if (listviewX.ImageIndex == 0) xSubItemText = "   " + xSubItemText;
                    else xSubItemText = String.Format("{0, 30}", listviewX.SubItems[1].Text);
                    if (listviewY.ImageIndex == 0) ySubItemText = "   " + ySubItemText;
                    else ySubItemText = String.Format("{0, 30}", listviewY.SubItems[1].Text);
                    compareResult = String.Compare(xSubItemText, ySubItemText);
                    break;
                default:
                    compareResult = 0;
                    break;
            }

            // Descending negates the result. None, the constructor's default, yields 0 for every
            // pair.
            if (orderOfSort == SortOrder.Ascending)
            {// sort order:  Ascending
                return compareResult;
            }
            else if (orderOfSort == SortOrder.Descending)
            {
                return (-compareResult);
            }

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
