/*
 * Edits the type-override table in a grid. TypeOverrides defines the columns and fills the rows on
 * construction, and SetValues saves the grid back through it. Add and Delete change rows, and
 * Delete is enabled only while rows exist. Columns 1 and 3 are kept consistent: column 3 checked
 * implies column 1 checked.
 */
using System;
using System.Windows.Forms;
using Language;

internal partial class ctlCPlusTargetTypeOverrides : UserControl
{

	public ctlCPlusTargetTypeOverrides()
	{
		InitializeComponent();
		TypeOverrides.SetupGrid(this.grdTypeOverrides);
		TypeOverrides.FillGrid(this.grdTypeOverrides);
		SetDeleteButton();
	}

	public void SetValues()
	{
		TypeOverrides.Save(this.grdTypeOverrides);
	}

	private void SetDeleteButton()
	{
		if (this.grdTypeOverrides.Rows.Count > 0)
		{
			cmdDeleteTypeOverride.Enabled = true;
		}
		else
		{
			cmdDeleteTypeOverride.Enabled = false;
		}
	}

	private void cmdAddTypeOverride_Click(Object sender, EventArgs e)
	{
		if (this.grdTypeOverrides.CurrentRow == null)
		{
			this.grdTypeOverrides.Rows.Add(1);
			TypeOverrides.SetRowDefaults(this.grdTypeOverrides, 0);
		}
		else
		{
			// The new row is inserted at the current row's index, pushing the current row down.
			// For example, with row 2 current, the new row becomes row 2 and gets the defaults.
			int rowIndex = this.grdTypeOverrides.CurrentRow.Index;
			this.grdTypeOverrides.Rows.Insert(rowIndex, 1);
			TypeOverrides.SetRowDefaults(this.grdTypeOverrides, rowIndex);
		}

		SetDeleteButton();
	}

	private void cmdDeleteTypeOverride_Click(Object sender, EventArgs e)
	{
		if (this.grdTypeOverrides.CurrentRow != null)
		{
			this.grdTypeOverrides.Rows.RemoveAt(this.grdTypeOverrides.CurrentRow.Index);
			SetDeleteButton();
		}
	}

	private void grdTypeOverrides_CellValueChanged(object sender, DataGridViewCellEventArgs e)
	{
		// Header cells report row -1 and are ignored. Clearing column 1 clears column 3, and
		// checking column 3 checks column 1.
		if (e.RowIndex != -1)
		{
			if (e.ColumnIndex == 1)
			{
				if (((bool)this.grdTypeOverrides[1, e.RowIndex].Value) == false)
				{
					this.grdTypeOverrides[3, e.RowIndex].Value = false;
				}
			}
			else if (e.ColumnIndex == 3)
			{
				if (((bool)this.grdTypeOverrides[3, e.RowIndex].Value) == true)
				{
					this.grdTypeOverrides[1, e.RowIndex].Value = true;
				}
			}
		}
	}

	/// <summary>
	/// A checkbox click only commits when the cell loses focus. EndEdit commits it immediately, so
	/// CellValueChanged applies the column 1/3 rule right away.
	/// </summary>
	private void grdTypeOverrides_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
	{
		if (e.RowIndex != -1)
		{
			if (e.ColumnIndex == 1 || e.ColumnIndex == 3)
			{
				this.grdTypeOverrides.EndEdit();
			}
		}
	}
}
