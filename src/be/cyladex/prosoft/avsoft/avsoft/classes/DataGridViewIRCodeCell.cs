/*
 * Grid text cell whose plain-text clipboard copy holds the row's IR code bytes instead of the cell
 * text. The row Tag supplies a SerialCode and the row header Tag supplies the int number. If the
 * format is not text, the code is missing, or reading a tag throws, the copy falls back to the
 * normal cell text.
 */
using be.cyladex.irtable.irtable;
using System;
using System.Windows.Forms;

namespace be.cyladex.prosoft.avsoft.avsoft.classes {
    class DataGridViewIRCodeCell : DataGridViewTextBoxCell {
        protected override object GetClipboardContent(int rowIndex, bool firstCell, bool lastCell, bool inFirstRow, bool inLastRow, string format) {
            try {
                if (format == DataFormats.Text) {
                    SerialCode code = (SerialCode)DataGridView.Rows[rowIndex].Tag;
                    int nr = (int)DataGridView.Rows[rowIndex].HeaderCell.Tag;
                    if (code != null && code.HasCodeForNr(nr)) {
                        byte[] bytes = code.GetCodeForNr(nr).GetCodeBytes();
                        string text = "TT_IRCODE:";
                        // Each byte is written in decimal with a trailing semicolon, so bytes 1
                        // and 255 give "TT_IRCODE:1;255;".
                        foreach (byte b in bytes)
                            text += b + ";";
                        return text;
                    }
                }
            }
            catch (Exception) {
            }
            return base.GetClipboardContent(rowIndex, firstCell, lastCell, inFirstRow, inLastRow, format);
        }
    }
}
