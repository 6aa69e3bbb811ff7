using System;
using System.Collections;
using System.Windows.Forms;

namespace SolraRix
{
    /// <summary>
    /// Orders list rows by the text of one column, ascending or descending.
    /// </summary>
    public class ListViewComparer : IComparer
    {
        private int column;
        private SortOrder order;

        public ListViewComparer(int column_, SortOrder order_)
        {
            column = column_;
            order = order_;
        }

        public int Compare(object x, object y)
        {
            int result = String.Compare(((ListViewItem)x).SubItems[column].Text, ((ListViewItem)y).SubItems[column].Text);
            return order == SortOrder.Descending ? -result : result;
        }
    }
}
