/*
 * Compares ListView items by the text of the subitem at SortColumn. The comparison is
 * case-insensitive text, or integer when IsIntegerBased is set. The result is negated for
 * Descending, and every pair compares equal for None. SortList chooses the column and direction,
 * then calls the list's Sort, which uses the comparer assigned as its item sorter.
 */
using System;
using System.Collections;
using System.Windows.Forms;

internal class ListViewColumnSorter : IComparer
{
	private int _colIndex;
	private SortOrder _sortOrder;
	private CaseInsensitiveComparer _caseComparer;
	private ListView _l;
	private bool _intBased;
	public ListViewColumnSorter(ListView l)
	{
		_colIndex = 0;
		_sortOrder = SortOrder.None;
		_caseComparer = new CaseInsensitiveComparer();
		_l = l;
	}

	public bool IsIntegerBased
	{
		set
		{
			 _intBased = value;
		}
	}
	public int Compare(object x, object y)
	{
		ListViewItem listviewX = (ListViewItem)x;
		ListViewItem listviewY = (ListViewItem)y;

		int compareResult;
		if (_intBased)
		{
			// Values are compared as integers, so "9" sorts before "10". Convert.ToInt32 throws
			// for text that is not numeric.
			compareResult = _caseComparer.Compare(Convert.ToInt32(listviewX.SubItems[_colIndex].Text), Convert.ToInt32(listviewY.SubItems[_colIndex].Text));
		}
		else
		{
			compareResult = _caseComparer.Compare(listviewX.SubItems[_colIndex].Text, listviewY.SubItems[_colIndex].Text);
		}
		if (_sortOrder == SortOrder.Ascending)
		{
			return compareResult;
		}
		else if (_sortOrder == SortOrder.Descending)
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
		get
		{
			return _colIndex;
		}
		set
		{
			_colIndex = value;
		}
	}

	public SortOrder Order
	{
		get
		{
			return _sortOrder;
		}
		set
		{
			_sortOrder = value;
		}
	}

	public void SortList(int column, bool sortDescendingFirst, bool intTest)
	{
		if (column == SortColumn)
		{
			// On the same column, an ascending integer sort flips to descending. Otherwise the
			// direction is set back to the preferred one each time, so e.g. a second click on an
			// ascending text column stays ascending.
			if (intTest && Order == SortOrder.Ascending)
			{
				Order = SortOrder.Descending;
			}
			else if (sortDescendingFirst)
			{
				Order = SortOrder.Descending;
			}
			else
			{
				Order = SortOrder.Ascending;
			}
		}
		else
		{
			// A newly chosen column starts in the preferred direction.
			SortColumn = column;
			if (sortDescendingFirst)
			{
				Order = SortOrder.Descending;
			}
			else
			{
				Order = SortOrder.Ascending;
			}
		}

		// BeginUpdate and EndUpdate suppress repainting while the items are reordered.
		_l.BeginUpdate();
		_l.Sort();
		_l.EndUpdate();
	}
}
