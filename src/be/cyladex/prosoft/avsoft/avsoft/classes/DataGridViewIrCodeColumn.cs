/*
 * Grid column whose cells are DataGridViewIRCodeCell, so copying from it yields IR code text.
 */
using System.Windows.Forms;

namespace be.cyladex.prosoft.avsoft.avsoft.classes {
    class DataGridViewIrCodeColumn : DataGridViewTextBoxColumn {
        public DataGridViewIrCodeColumn() {
            CellTemplate = new DataGridViewIRCodeCell();
        }
    }
}
