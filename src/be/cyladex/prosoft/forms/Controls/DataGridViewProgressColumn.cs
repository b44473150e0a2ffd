/*
 * Defines an image column whose cells are created from a DataGridViewProgressCell template.
 */
using System.Windows.Forms;

namespace be.cyladex.prosoft.forms.Controls
{
    public class DataGridViewProgressColumn : DataGridViewImageColumn
    {
        public DataGridViewProgressColumn()
        {
            CellTemplate = new DataGridViewProgressCell();
        }
    }
}
