using System.Windows.Forms;

namespace be.cyladex.nbtfile.userControls
{
    /// <summary>
    /// A check box column of DataGridViewRadioButtonCell cells, for a choice of one row: the
    /// cells hold a bool like check box cells, and the grid's owner clears the other rows when
    /// one is checked.
    /// </summary>
    public class DataGridViewRadioButtonColumn : DataGridViewCheckBoxColumn
    {
        public DataGridViewRadioButtonColumn()
        {
            CellTemplate = new DataGridViewRadioButtonCell();
        }
    }
}
