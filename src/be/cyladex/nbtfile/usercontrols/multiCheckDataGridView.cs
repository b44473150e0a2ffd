using System.Windows.Forms;

namespace be.cyladex.nbtfile.userControls
{
    /// <summary>
    /// A DataGridView that supports multiselect of DataGridViewCheckBoxCells. 
    /// When you change the value of one DataGridViewCheckBoxCell, all other 
    /// selected DataGridViewCheckBoxCells will be changed to the same value. 
    /// </summary>
    public class MultiCheckDataGridView : DataGridView
    {
        /// <summary>
        /// Handles a mouse click on a DataGridViewCheckBoxCell
        /// </summary>
        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {

            // Clicks on the header row return without calling the base handler.
            if (e.RowIndex < 0) return;
            if (e.ColumnIndex < 0)
            {
                base.OnCellMouseDown(e);
                return;
            }
            DataGridViewCell clickedCell = Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (clickedCell is DataGridViewCheckBoxCell)
            {
                // Only a click on an already selected check box cell spreads. Every selected check
                // box cell gets the inverse of the clicked cell's value; other cells are skipped.
                if (SelectedCells.Contains(clickedCell))
                {
                    bool newValue = !(clickedCell.Value is bool && (bool)clickedCell.Value);
                    foreach (DataGridViewCell cell in SelectedCells)
                    {
                        if (cell is DataGridViewCheckBoxCell) cell.Value = newValue;
                    }

                    // When a whole row is selected, column 1 of the first one becomes current. Skipping the
                    // base handler keeps the multi-selection intact.
                    if (SelectedRows.Count > 0) CurrentCell = SelectedRows[0].Cells[1];
                    return;
                }
            }

            base.OnCellMouseDown(e);
        }
    }
}
