using System.Collections;
using System.Windows.Forms;

namespace DortaRio.UI
{
	/// <summary>
	/// Orders ListView items by the text of one column, ignoring case.
	/// </summary>
	class ListViewColumnSorter : IComparer
	{
		private int ColumnToSort;
		private SortOrder OrderOfSort;
		private CaseInsensitiveComparer ObjectCompare;

		// The constructor. Initializes various elements
		internal ListViewColumnSorter()
		{
			// Initialize the column to '0'
			ColumnToSort = 0;

			// Initialize the sort order to 'none'
			OrderOfSort = SortOrder.None;

			// Initialize the CaseInsensitiveComparer object
			ObjectCompare = new CaseInsensitiveComparer();
		}

		// This method is inherited from the IComparer interface.
		// It compares the two objects passed using a case insensitive comparison.
		public int Compare(object x, object y)
		{
			// Both items must be ListViewItem and have a sub-item at the sort column, or the cast
			// or index throws. Values compare as text, so "10" sorts before "9".
			int compareResult;
			
			ListViewItem listviewX, listviewY;

			// Cast the objects to be compared to ListViewItem objects
			listviewX = (ListViewItem) x;
			listviewY = (ListViewItem) y;
			
			// Compare the two items
			compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text,
				listviewY.SubItems[ColumnToSort].Text);

			// With SortOrder.None every pair compares equal.
			if (OrderOfSort == SortOrder.Ascending)
				return compareResult;
			else
				if (OrderOfSort == SortOrder.Descending)
					return (-compareResult);
				else
					return 0;
		}

		// Gets or sets the number of the column to which to apply the sorting
		// operation (Defaults to '0').
		internal int SortColumn
		{
			set
			{
				ColumnToSort = value;
			}
			get
			{
				return ColumnToSort;
			}
		}

		// Gets or sets the order of sorting to apply (for example,
		// 'Ascending' or 'Descending').
		internal SortOrder Order
		{
			set
			{
				OrderOfSort = value;
			}
			get
			{
				return OrderOfSort;
			}
		}
	}
}
