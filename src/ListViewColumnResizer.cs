using System.Windows.Forms;

/// <summary>
/// Keeps each column's share of the original total width. With total 400 and a column of 100, the
/// share is 0.25, so at a client width of 800 the column gets 200.
/// </summary>
internal class ListViewColumnResizer
{
	private ListView _cntrl;
	private Form _frm;
	private int _origWidth;
	System.Collections.Generic.Dictionary<int, double> _colsizes = new System.Collections.Generic.Dictionary<int, double>();
	internal ListViewColumnResizer(ListView Cntrl, Form frm)
	{
		_cntrl = Cntrl;
		_frm = frm;

		//Determine the original width.
		_origWidth = 0;

		for (int i = 0; i < Cntrl.Columns.Count; i++)
		{
			_origWidth += Cntrl.Columns[i].Width;
		}

		//Determine the ratios of each column to the width.
		for (int i = 0; i < Cntrl.Columns.Count; i++)
		{
			// Dividing by zero here gives NaN or infinity if all columns start at width 0.
			_colsizes.Add(i, (double)Cntrl.Columns[i].Width / _origWidth);
		}
	}

	internal void ResizeHeaders()
	{
		if (_frm.WindowState == FormWindowState.Minimized)
		{
			return;
		}

		if (! _cntrl.Visible)
		{
			return;
		}
		System.Drawing.Size s = _cntrl.ClientSize;

		//Stretch the columns when the list is wider than the original columns
		if (s.Width > _origWidth)
		{
			int prevWidth = _cntrl.ClientSize.Width;
			for (int i = 0; i < _cntrl.Columns.Count; i++)
			{
				_cntrl.Columns[i].Width = (int)(_colsizes[i] * prevWidth);
			}
		}
		else
		{
			for (int i = 0; i < _cntrl.Columns.Count; i++)
			{
				_cntrl.Columns[i].Width = (int)(_colsizes[i] * _origWidth);
			}
		}
	}
}
