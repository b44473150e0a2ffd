/*
 * Builds the byte tables and ReceiveCodePart objects that describe a received device code, and
 * runs the sample-code grid where the user marks each character as a fixed identifier or a
 * variable. Typing in txbSampleCode rebuilds dgvSampleCode with one column per character. The
 * context menu, the two colour panels and the Delete key then retag cells through their Tag
 * (IDENTIFIER or VARIABLE) and back colour. Leaving the sample box re-runs the Interpret* methods
 * as a preview. An OK close runs them again with MakeVariables set to true, asks for confirmation
 * if variables were created, and stores the parts in mRcvCode, which GetResult returns.
 * CancelEvent is shared state that stops the sample-text handler from reacting to its own edits.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.prosoft.avsoft.avsoft.classes;
using be.cyladex.prosoft.avsoft.exceptions;
using System.Resources;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;

namespace be.cyladex.prosoft.avsoft.avsoft
{
	public partial class FrmRcvCodeDetails : Form
	{
        /// <summary>
        /// Get the volumebytes for serial codes.
        /// </summary>
        private byte[] GetVolumeBytesRS232()
        {
            // The result is indexed by the raw device value and holds a 0–100 percentage, with 255
            // below the lower index. Example: min 10 and max 20 give 21 bytes: [0..9]=255, [10]=0,
            // [11..19]=10..90, [20]=100. Swapping the two (min 20, max 10) gives the same length
            // with [10]=100, falling to [20]=0.
            bool switchSides = false;
            // Both limits are parsed as integers and taken as magnitudes, so "-20" acts as 20.
            // Non-numeric text throws FormatException out of this method.
            int maxVal = Math.Abs(Int32.Parse(txbVolMaxValue.Text));
            int minVal = Math.Abs(Int32.Parse(txbVolMinValue.Text));
            int firstValue = minVal;
            int volString = maxVal - minVal;
            byte[] bret;
            // A zero or negative span selects the descending layout. When both limits are equal
            // the span is 0, the loop below does not run, and index maxVal receives 100 and then 0
            // from the two assignments.
            if (volString <= 0)
            {
                switchSides = true;
                volString = Math.Abs(volString);
                bret = new byte[maxVal + volString + 1];
                firstValue = maxVal;
            }
            else
                bret = new byte[minVal + volString + 1];
            // This is the percentage step per device unit, e.g. 100/10 = 10 for a span of 10.
            double coef = 100d / volString;
            if (switchSides)
            {
                //first fill with 100 -> 100 or 101 -> 101
                bret[maxVal] = 100;
                // This walks i from span-1 down to 1, so the index rises as the percentage falls.
                // For span 10 and maxVal 10, i=9 writes 90 at index 11 and i=1 writes 10 at index
                // 19.
                for (int i = volString - 1; i > 0; i--)
                {
                    double vol = (i * coef);
                    bret[maxVal + volString - i] = (byte)Math.Round(vol, 0);
                }
                //latest value 0
                bret[maxVal + volString] = 0;
            }
            else
            {
                //first value = 0
                bret[minVal] = 0;
                // This fills only the inner points. The two ends are set exactly to 0 and 100 so
                // rounding cannot shift them.
                for (int i = 1; i < volString; i++)
                {
                    double vol = (i * coef);
                    bret[minVal + i] = (byte)Math.Round(vol, 0);
                }
                //last value = 100
                bret[minVal + volString] = 100;
            }
            // Every index below the lower limit is marked 255 as out of range. Convert.ToByte
            // throws OverflowException if that limit is above 255.
            for (int i = 0; i < Convert.ToByte(firstValue); i++)
                bret[i] = 255;
            return bret;
        }

        /// <summary>
        /// Produces a fixed 9-byte block: a length byte of 8, then the minimum and maximum as
        /// 4-byte floats. The float bytes are in the order BitConverter returns for the running
        /// machine.
        /// </summary>
        private byte[] GetVolumeBytesIP()
        {
            byte[] bret = new byte[9]; 
            // Unlike the serial variant, the limits are read as doubles through NumberHelper and
            // narrowed to float, so fractions and signs are kept.
            float minVal = (float) NumberHelper.GetDoubleFromText(txbVolMinValue.Text); 
            float maxVal = (float) NumberHelper.GetDoubleFromText(txbVolMaxValue.Text);

            byte[] arrminVal = BitConverter.GetBytes(minVal);
            byte[] arrmaxVal = BitConverter.GetBytes(maxVal);
            bret[0] = 8;
            bret[1] = arrminVal[0];
            bret[2] = arrminVal[1];
            bret[3] = arrminVal[2];
            bret[4] = arrminVal[3];
            bret[5] = arrmaxVal[0];
            bret[6] = arrmaxVal[1];
            bret[7] = arrmaxVal[2];
            bret[8] = arrmaxVal[3];
            return bret;
        }

        /// <summary>
        /// Builds a 250-byte lookup from a position in the code to an entry index in translation,
        /// using only the first byte of each translation row as the position. Example: rows
        /// [[5],[255],[7]] with zeroBased false give bfb[5]=1 and bfb[7]=3, and all other entries
        /// stay 0.
        /// </summary>
        private byte[] InterpreteAsRS232PositionRelated(string posInCode, byte [][] translation, bool zeroBased)
        {
            try
            {
                // A null or empty posInCode is rejected before any table is built.
                if (posInCode == null || posInCode == "") throw new InvalidFeedBackCodeData();
                byte[] bfb = new byte[250];
                byte addByte = 1;
                // With 0-based indexes, 0 is a real entry, so unused slots are pre-filled with 255
                // to stay distinguishable. With 1-based indexes, the default 0 already means
                // "unused".
                if (zeroBased)
                {
                    addByte = 0;
                    for (int i = 0; i < bfb.Length; i++)
                        bfb[i] = 255;
                }
                for (int i = 0; i < translation.Length; i++)
                {
                    // Rows whose position byte is 255 are skipped and leave no mapping. If two
                    // rows share a position, the later row wins.
                    if (translation[i][0] == 255) continue;
                    int pos = translation[i][0];
                    bfb[pos] = (byte) (i + addByte);
                }
                return bfb;
            }
            catch (InvalidFeedBackCodeData)
            {
                throw;
            }
            catch (Exception)
            {
                // Any other failure is reported as InvalidFeedBackCodeData, for example a position
                // of 250 or more, or a null row.
                throw new InvalidFeedBackCodeData();
            }

        }

        /// <summary>
        /// Rebuilds Line1part from the line-1 controls. If a Leave handler throws, the catch leaves
        /// Line1part unchanged. InterpreteLinePart catches its own errors and returns null instead.
        /// </summary>
        private void InterpretLine1Part(bool MakeVariables = false)
        {
            try
            {
                // The delimiter Leave handlers are invoked directly before Line1BgnDelim and
                // Line1EndDelim are passed on. This matches the line-2 path.
                txbLine1Delim_Leave(txbLine1Delim, null);
                txbLine1EndCodeDelim_Leave(txbLine1EndCodeDelim, null);
                Line1part = InterpreteLinePart(cmbLine1Protocol.SelectedKey, "LINE1", txbLine1Delim.Text, Line1BgnDelim, txbLine1NrDelimSkip.Text, Line1EndDelim, txbLine1NrPosSkip.Text, txbMaxLenLine1.Text, txbLine1DisplayCharsFromPos.Text, txbLine1CharsDisplayed.Text, MakeVariables);                
            }
            catch (Exception)
            {
                   
            }    
        }

        private void InterpretLine2Part(bool MakeVariables = false)
        {
            try
            {
                //in case no enter is pressed before OK is pressed
                txbLine2Delim_Leave(txbLine2Delim, null);
                txbLine2EndCodeDelim_Leave(txbLine2EndCodeDelim, null);
                Line2part = InterpreteLinePart(cmbLine2Protocol.SelectedKey, "LINE2", txbLine2Delim.Text, Line2BgnDelim,  txbLine2NrDelimSkip.Text, Line2EndDelim, txbLine2NrPosSkip.Text, txbMaxLenLine2.Text, txbLine2DisplayCharsFromPos.Text, txbLine2CharsDisplayed.Text, MakeVariables);                
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Turns one text-line setting into a ReceiveCodePart, or null. Null comes back when the
        /// protocol is NOT_DEFINED, when the field that protocol needs is empty, when the carrier
        /// and protocol pair has no branch, or when an exception occurs. MakeVariables is passed
        /// only to the highlight helpers.
        /// </summary>
        private ReceiveCodePart InterpreteLinePart(int protocol, string partID, string delim, byte[] beginDelim, string delimSkip,byte[] endDelim, string posSkip, string maxLenght, string startpos, string exact, bool MakeVariables)
        {
            try
            {
                // Old highlights are cleared before any early return, so an undefined protocol
                // also leaves the grid unmarked.
                RemoveHighlights();
                if (protocol == NOT_DEFINED) return null;

                ReceiveCodePart codePart = null;
                //RS232
                if (mDevice.CarrierType == CarrierType.RS232)
                {
                    if (protocol == DELIM)
                    {
                        if (delim == "") return null;
                        try
                        {
                            // Only the first byte of each delimiter array is used. A null or empty
                            // array throws here, and the inner catch leaves codePart null.
                            byte[] bfd = CreateCodeBytesWithDelimInfo(DELIMITER_BYTES_CNT, beginDelim[0], delimSkip, endDelim[0], ASCII, DIRECT_VALUE, posSkip, maxLenght);
                            codePart = new ReceiveCodePart(partID, txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "INDEX",
                                                           CODING_DELIM_RS232, "0", "0", "0", "0",
                                                           bfd.Length, bfd);

                            ShowCharsHighlightedForDelim(bfd, MakeVariables);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else if (protocol == DISPLAY_CHARS_FROM_POS)
                    {
                        if (startpos.Length == 0) return null;

                        // In position mode the start position string takes the coding argument's
                        // place, and the payload is a single 255 byte.
                        byte[] bfx = { 255 };
                        codePart = new ReceiveCodePart(partID, txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "INDEX",
                                                       startpos, "0", "0", "0", "0", 
                                                       bfx.Length, bfx);
                        ShowCharsHighlightedFromPosition(startpos, MakeVariables);
                    }
                    else if (protocol == DISPLAY_CHARS_EXACTLY)
                    {
                        if (exact.Length == 0) return null;

                        byte[] bfe = new byte[exact.Length];
                        // The literal text is stored as ASCII bytes. Encoding.ASCII replaces
                        // characters outside 0–127 with '?'.
                        bfe = Encoding.ASCII.GetBytes(exact);
                        codePart = new ReceiveCodePart(partID, txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "INDEX",
                                                        CODING_SINGLE_POSSIBILITY, "0", "0", "0", "0",
                                                       bfe.Length, bfe);
                    }
                }
                //IP
                else
                {
                    if (protocol == DELIM)
                    {
                        if (delim == "") return null;

                        byte[] bfdx = CreateCodeBytesWithDelimInfo(DELIMITER_BYTES_CNT, beginDelim[0], delimSkip, endDelim[0], ASCII, DIRECT_VALUE, posSkip, maxLenght);
                        codePart = new ReceiveCodePart(partID, txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "INDEX",
                                                       CODING_DELIM_IP, "0", "0", "0", "0",
                                                       bfdx.Length, bfdx);
                        ShowCharsHighlightedForDelim(bfdx, MakeVariables);
                    }
                    else if (protocol == DISPLAY_CHARS_FROM_POS)
                    {
                        if (startpos.Length == 0) return null;
                        
                        // The IP position part carries a zero-filled payload of
                        // DELIMITER_BYTES_CNT bytes, not the single 255 used for serial.
                        byte[] bfx = new byte[DELIMITER_BYTES_CNT];
                        codePart = new ReceiveCodePart(partID, txbSerialCodeName.Text, mDevice.mProtocolAsString, "0", "INDEX",
                                                       startpos, "0", "0", "0", "0",
                                                       bfx.Length, bfx);
                        ShowCharsHighlightedFromPosition(startpos, MakeVariables);
                    }
                }
                return codePart;
            }
            catch (Exception) { }

            return null;
        }
        #region SAMPLE CODE interactions

        private void txtSampleCode_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Hex-protocol codes skip this handler entirely, so no prefixing or grid rebuild
                // happens for them.
                if (mDevice.IsHexProtocol) return;

                // CancelEvent is raised around the Text assignment below, which raises this event
                // again. The nested call returns at once.
                if (CancelEvent) return;

                string Start = mDevice.GetStartOfCodeAsString();
                // Unless the start-of-code string is "\0", the sample is forced to begin with it.
                // The caret is then moved to the end so typing continues after the inserted
                // prefix.
                if (!txbSampleCode.Text.StartsWith(Start) && !Start.Equals("\0")) //begin delimiter
                {
                    CancelEvent = true;
                    txbSampleCode.Text = Start + txbSampleCode.Text;
                    txbSampleCode.SelectionStart = txbSampleCode.Text.Length;
                    txbSampleCode.SelectionLength = 0;
                    CancelEvent = false;
                }

                // The grid is rebuilt from scratch on every change, with one 25-pixel column per
                // character and 1-based headers. Any earlier variable marks are therefore lost.
                dgvSampleCode.Columns.Clear();

                for (int i = 0; i < txbSampleCode.TextLength; i++)
                {
                    DataGridViewColumn dgvAsciipartOfCode = new DataGridViewColumn();
                    dgvAsciipartOfCode.CellTemplate = new DataGridViewTextBoxCell();
                    dgvAsciipartOfCode.Width = 25;
                    dgvAsciipartOfCode.HeaderText = (i + 1).ToString();
                    dgvSampleCode.Columns.Add(dgvAsciipartOfCode);
                }

                if (dgvSampleCode.Rows.Count == 0)
                    dgvSampleCode.Rows.Add();

                //doing it this way because changing the  of the first datagridviewrow after filling in data for 1st time does not work
                for (int i = 0; i < dgvSampleCode.Rows[0].Cells.Count; i++)
                {
                    dgvSampleCode.Rows[0].Cells[i].Tag = IDENTIFIER;
                    dgvSampleCode.Rows[0].Cells[i].Style.BackColor = FIXIDColor;
                    dgvSampleCode.Rows[0].Cells[i].Value = txbSampleCode.Text[i].ToString();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Previews all parts with MakeVariables left false, unlike the closing path, which passes
        /// true.
        /// </summary>
        private void txtSampleCode_Leave(object sender, EventArgs e)
        {
            InterpretZonePart();
            InterpretSrcPart();
            InterpretPwrPart();
            InterpretVolPart();
            
            InterpretLine1Part();
            InterpretLine2Part();
        }

        /// <summary>
        /// On a right-click over a cell, a cell outside the current selection replaces that
        /// selection, while a cell inside it keeps the multi-selection. The menu is then shown with
        /// its check marks reflecting the cells' tags.
        /// </summary>
        private void dgvSampleCode_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    DataGridView.HitTestInfo info = dgvSampleCode.HitTest(e.X, e.Y);
                    if (info.Type != DataGridViewHitTestType.Cell) return;
                        
                    toolStripMenuItemDONTCARE.Checked = false;
                    toolStripMenuItemID.Checked = false;
                    bool bFIXID = false;
                    bool bVar = false;

                        
                    DataGridViewCell cell = dgvSampleCode.Rows[info.RowIndex].Cells[info.ColumnIndex];
                    if (!dgvSampleCode.SelectedCells.Contains(cell)) // we want to adapt this clicked + (possibly) ctrl-clicked cells
                        dgvSampleCode.ClearSelection();
                        

                    // in case no cell is selected, select this one
                    if (dgvSampleCode.SelectedCells.Count == 0)
                    {
                        cell.Selected = true;
                    }

                    // Fixed ID or Variables
                    foreach (DataGridViewCell c in dgvSampleCode.SelectedCells)
                    {
                        if (c.Tag != null)
                        {
                            if ((int) c.Tag == IDENTIFIER) bFIXID = true;
                            else if ((int) c.Tag == VARIABLE) bVar = true;
                        }
                    }

                    // if found only variables or only fix id, check the needed menu item
                    if (bVar && !bFIXID) toolStripMenuItemDONTCARE.Checked = true;
                    else if (bFIXID && !bVar) toolStripMenuItemID.Checked = true;


                    cxtmnuSampleCode.Show(dgvSampleCode, new Point(e.X, e.Y));
                }
            }
            catch (Exception) { }
        }
        private void cxtmnuSampleCode_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                foreach (DataGridViewCell c in dgvSampleCode.SelectedCells)
                {
                    // The clicked item's Tag must parse as an int. IDENTIFIER marks the selected
                    // cells as fixed, and any other value marks them as variable.
                    if (int.Parse(e.ClickedItem.Tag.ToString()) == IDENTIFIER)
                    {
                        c.Style.BackColor = FIXIDColor;
                        c.Tag = IDENTIFIER;
                    }
                    else
                    {
                        c.Style.BackColor = VARColor;
                        c.Tag = VARIABLE;
                    }
                    c.Selected = false;
                }
            }catch(Exception){}
        }
        
        
        /// <summary>
        /// When focus leaves the grid, each cell ends up tagged. Empty cells are forced to
        /// VARIABLE, and non-empty cells without a tag (cleared by Delete and then retyped) also
        /// become VARIABLE.
        /// </summary>
        private void dgvSampleCode_Leave(object sender, EventArgs e)
        {
            try
            {
                dgvSampleCode.ClearSelection();
                for (int i = 0; i < dgvSampleCode.Rows[0].Cells.Count; i++)
                {
                    if ((sender as DataGridView).Rows[0].Cells[i].Value == null || (sender as DataGridView).Rows[0].Cells[i].Value.ToString() == "")
                    {
                        (sender as DataGridView).Rows[0].Cells[i].Tag = null;
                        (sender as DataGridView).Rows[0].Cells[i].Style.BackColor = VARColor;
                        (sender as DataGridView).Rows[0].Cells[i].Tag = VARIABLE;
                    }
                    else
                    {

                        if ((sender as DataGridView).Rows[0].Cells[i].Tag == null)
                        {
                            (sender as DataGridView).Rows[0].Cells[i].Tag = VARIABLE;
                            (sender as DataGridView).Rows[0].Cells[i].Style.BackColor = VARColor;
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Delete blanks the selected cells and removes their tag. The grid's Leave handler later
        /// turns those empty cells into VARIABLE.
        /// </summary>
        private void dgvSampleCode_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (dgvSampleCode.SelectedCells.Count > 0)
                {
                    for (int i = 0; i < dgvSampleCode.SelectedCells.Count; i++)
                    {
                        dgvSampleCode.SelectedCells[i].Tag = null;
                        dgvSampleCode.SelectedCells[i].Value = "";
                        dgvSampleCode.SelectedCells[i].Style.BackColor = VARColor;
                    }
                }
            }
        }

        private void dgvSampleCode_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The editing control can be reused between edits, so the handler is removed before it
            // is added to keep a single subscription.
            dgvSampleCode.EditingControl.KeyPress -= EditingControl_KeyPress;
            dgvSampleCode.EditingControl.KeyPress += EditingControl_KeyPress;
        }

        private void EditingControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control keys such as Backspace always pass through. A printable key is accepted only
            // while the cell holds fewer than two characters or some text is selected for
            // replacement.
            if (!Char.IsControl(e.KeyChar))
            {
                if (sender is TextBox)
                {
                    TextBox tbx = sender as TextBox;
                    if(tbx.SelectedText.Length > 0 || tbx.Text.Length < 2)  
                    {
                        try
                        {
                            // A key for which HexCodec.HexStringToByte throws
                            // InvalidCharacterException is discarded. Other exceptions from that
                            // call are not caught here.
                            HexCodec.HexStringToByte(e.KeyChar.ToString() ?? "");
                        }
                        catch (InvalidCharacterException)
                        {
                            e.Handled = true;
                        }
                    }
                    else
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// A left-click on this panel marks every selected cell in the first row as VARIABLE and
        /// deselects it, as the context menu does.
        /// </summary>
        private void pnlUnknown_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                for (int i = 0; i < dgvSampleCode.Rows[0].Cells.Count; i++)
                {
                    if (dgvSampleCode.Rows[0].Cells[i].Selected)
                    {
                        dgvSampleCode.Rows[0].Cells[i].Selected = false;
                        dgvSampleCode.Rows[0].Cells[i].Tag = VARIABLE;
                        dgvSampleCode.Rows[0].Cells[i].Style.BackColor = VARColor;
                    }
                }
            }
        }

        /// <summary>
        /// A left-click on this panel marks every selected cell in the first row as a fixed
        /// IDENTIFIER and deselects it.
        /// </summary>
        private void pnlFixID_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                for (int i = 0; i < dgvSampleCode.Rows[0].Cells.Count; i++)
                {
                    if (dgvSampleCode.Rows[0].Cells[i].Selected)
                    {
                        dgvSampleCode.Rows[0].Cells[i].Selected = false;
                        dgvSampleCode.Rows[0].Cells[i].Tag = IDENTIFIER;
                        dgvSampleCode.Rows[0].Cells[i].Style.BackColor = FIXIDColor;
                    }
                }
            }
        }
        #endregion

        private string ShowDataOnForm(byte data)
        {
            byte bChar = data;
            string strChar = "";
            if (mDevice.IsAsciiProtocol)
            { 
                // Only printable ASCII from 33 to 126 is shown as a character. Space, control
                // codes and bytes of 127 or more fall back to HexToText.
                if (bChar > 32 && bChar < 127)
                {
                    strChar = Convert.ToChar(bChar).ToString();
                    return strChar;
                }
                else
                {
                    strChar = HexToText(bChar);
                    return strChar;
                }
            }
            else //hex
            {
                strChar = HexToText(bChar);
                return strChar;
            }
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Moving focus to the OK button first makes the control being edited raise its Leave
            // event, such as txtSampleCode_Leave, before the dialog closes.
            pnlOKCancel.OKButton.Focus();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void FrmRcvCodeDetails_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {            
            try
            {
                // Validation and part building happen only for an OK close. Cancel closes without
                // touching mRcvCode.
                if (DialogResult == DialogResult.OK)
                {
                    // A blank or whitespace-only code name stops the close so the user can enter
                    // one.
                    if (txbSerialCodeName.Text.Trim().Equals(""))
                    {
                        TTMessageBox.Show(RmText.GetString("EnterCodeName"));
                        e.Cancel = true;
                        return;
                    }
                    // VariablesCreated is reset before the final Interpret* pass with
                    // MakeVariables true, so the prompt below reflects only this pass.
                    VariablesCreated = false;
                    InterpretZonePart(true);
                    InterpretSrcPart(true);
                    InterpretPwrPart(true);
                    InterpretVolPart(true);
                  
                    InterpretLine1Part(true);
                    InterpretLine2Part(true);
                   
                    InterpretSignatureSamplePart();
                   
                    //after completion, ask confirmation when new variables were created
                    if (VariablesCreated)
                    {
                        if (TTMessageBox.Show(RmText.GetString("AutoCreatedVariables"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                        {
                            // Answering Cancel keeps the dialog open with its settings intact, and
                            // nothing is added to mRcvCode.
                            e.Cancel = true;
                            return;
                        }
                    }

                    AddPartsToSerialRcvCode();
                    // The display name is written to part 0 after the parts are added. Any
                    // exception in this block is swallowed and the form still closes.
                    mRcvCode.GetRcvCodePart(0).mDispname = txbSerialCodeName.Text;
                }
            }
            catch (Exception){}
        }

        /// <summary>
        /// Returns mRcvCode. After an OK close it holds the parts added in FormClosing.
        /// </summary>
        public SerialReceiveCode GetResult()
        {
            return mRcvCode;
        }

        #region Clean-up code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer components container is released only on an explicit Dispose, not
            // during finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
