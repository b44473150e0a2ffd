/*
 * Lets the user edit a serial AV device's feedback (receive) codes, its polling query groups and
 * the start and stop bytes that delimit received codes. The constructor copies the device's
 * receive codes into a working list and gathers every serial code whose name starts with "QUERY"
 * into groups keyed by that name. New, Edit, Remove and double-click change only these working
 * collections, through detail dialogs, and each change is followed by a refill of the matching
 * grid. The delimiter bytes are different: leaving a delimiter box writes the parsed byte straight
 * to the device. On closing, the working lists are written back to the device.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using System.Resources;
using be.cyladex.prosoft.avsoft.avsoft;
using be.cyladex.prosoft.avsoft.avsoft.classes;
using be.cyladex.prosoft.avsoft.resources;
using be.cyladex.prosoft.avsoft.exceptions;
using be.cyladex.nbtbase.usercontrols;

namespace be.cyladex.prosoft.avsoft
{
    public partial class FrmReceiveCodes : Form
    {
        /// <summary>
        /// The device being edited; delimiter bytes are written to it on each text box Leave, codes
        /// only in FormClosing.
        /// </summary>
        private SerialTypeAV mDevice;
        /// <summary>
        /// Working list of feedback codes; a code's position plus one becomes its VolgNr when the
        /// form closes.
        /// </summary>
        List<SerialReceiveCode> SerialRcvCodeList = new List<SerialReceiveCode>();
        /// <summary>
        /// Polling groups keyed by code name such as "QUERY2"; keys sort as strings, so "QUERY10"
        /// comes before "QUERY2", and grid row i always shows the group at key index i.
        /// </summary>
        SortedList<string, List<SerialCode>> PollingGroupsList = new SortedList<string, List<SerialCode>>();
        List<SerialReceiveCode> SerialRcvCodeListBackup = new List<SerialReceiveCode>();
        List<SerialCode> SerialQueryCodeListBackup = new List<SerialCode>();
        List<List<SerialCode>> PollingGroupsBackup = new List<List<SerialCode>>();
        public bool mCodesChanged = false;
        private FrmRcvCodeDetails frmCodeDetailsRcv;
        private ResourceManager RmText;
        /// <summary>
        /// Row to reselect after a grid refill; only the Edit methods change it, so otherwise it
        /// stays 0.
        /// </summary>
        int mSelectedCodeListID = 0;
        FrmPollingCodes frmQueryCodeDetails;
        public FrmReceiveCodes(SerialTypeAV device)
        {
            // Controls must exist before the OK button handler is attached and the grids are
            // filled below.
            InitializeComponent();

            // Enter presses OK, whose handler closes the form and so triggers the write-back in
            // FormClosing.
            this.AcceptButton = okCancelPanel1.OKButton;
            okCancelPanel1.OKButton.Click += new EventHandler(btnOK_Click);
            
            mDevice = device;
            RmText = new System.Resources.ResourceManager("be.cyladex.prosoft.avsoft.resources.ReceiveCodes", typeof(be.cyladex.prosoft.avsoft.resources.ReceiveCodes).Assembly);

            // Both buttons stay disabled until a grid raises RowEnter.
            btnEdit.Enabled = false;
            btnRemove.Enabled = false;
            // Any exception here is caught and ignored, so the steps after a failing one are
            // skipped and the form opens partly filled.
            try
            {
                for (int i = 0; i < mDevice.mRcvCodes.Count; i++)
                {
                    SerialRcvCodeList.Add(mDevice.mRcvCodes[i]);
                }
                FillFeedBackCodeList(mSelectedCodeListID);

                FindAndAddQuerys();

                FillPollingCodeList(mSelectedCodeListID);

                ShowStartStopChars();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Shows bytes 33 to 126 as their ASCII character and all others through HexCodec, e.g. 60
        /// appears as "&lt;" while 13 appears in hex; a zero byte shows as an empty box, which
        /// TextBoxLeave reads back as 0.
        /// </summary>
        private void ShowStartStopChars()
        {
            try
            {
                if (mDevice.IsAsciiProtocol)
                {

                        // A space (32) is shown in hex because TextBoxLeave trims the text, and a
                        // lone space would turn into an empty box read back as 0.
                        if (mDevice.mRecByteStart > 32 && mDevice.mRecByteStart < 127)
                            txbBgnCodeDelim.Text = Convert.ToChar(mDevice.mRecByteStart).ToString();
                        else
                            txbBgnCodeDelim.Text = HexCodec.ByteToHexString(mDevice.mRecByteStart);
                    
                      

                        if (mDevice.mRecByteStop > 32 && mDevice.mRecByteStop < 127)
                            txbEndCodeDelim.Text = Convert.ToChar(mDevice.mRecByteStop).ToString();
                        else
                            txbEndCodeDelim.Text = HexCodec.ByteToHexString(mDevice.mRecByteStop);
                  
                   
                }
                else
                {
                    txbBgnCodeDelim.Text = HexCodec.ByteToHexString(mDevice.mRecByteStart);
                    txbEndCodeDelim.Text = HexCodec.ByteToHexString(mDevice.mRecByteStop);
                    
                }

                //if receivecarriertype is none, then don't show start / stop character

                if (mDevice.mRecByteStart == 0)
                    txbBgnCodeDelim.Text = "";
                if (mDevice.mRecByteStop == 0)
                    txbEndCodeDelim.Text = "";
            }
            catch (Exception) {  }

        }

        /// <summary>
        /// Appends each serial code to the group named exactly after it, so several codes sharing
        /// one "QUERY" name end up in one group, kept in the device's order.
        /// </summary>
        private void FindAndAddQuerys()
        {
            try
            {
                foreach (SerialCode serCode in mDevice.mSerialCodes)
                {
                    if (serCode.mName.StartsWith("QUERY"))
                    {
                        //needed for upgrade..
                        if (!PollingGroupsList.ContainsKey(serCode.mName))
                            PollingGroupsList.Add(serCode.mName, new List<SerialCode>());

                        PollingGroupsList[serCode.mName].Add(serCode);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Buttons act on whichever tab is selected; the protocol check runs first and may show a
        /// message.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (!ReadyToEditReceiveCodes())
                return;

            if (tabSerialCodes.SelectedTab == tabPquery)
            {
                EditPollingCode();
            }
            else
            {
                EditFeedbackCode();
            }
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ReadyToEditReceiveCodes())
                    return;

                if (tabSerialCodes.SelectedTab == tabPquery)
                {
                    // On a Bus carrier at most five polling groups are allowed: a count above 4
                    // means five already exist.
                    if (mDevice.CarrierType == CarrierType.Bus)
                    {
                        if (this.PollingGroupsList.Count > 4)
                        {
                            // in busbased we keep max 5 polling codes
                            TTMessageBox.Show(this, RmText.GetString("MsbText1"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);


                            return;
                        }
                    }
                    // Finds the lowest free group number, e.g. with QUERY1 and QUERY3 present the
                    // loop stops at i = 2.
                    int i = 1;
                    while (true)
                    {
                        if (!PollingGroupsList.ContainsKey("QUERY" + i.ToString()))
                        {
                            break;
                        }
                        i++;
                    }
                    FrmPollingCodes newPollingForm = new FrmPollingCodes(new List<SerialCode>(), mDevice, i);

                    if (newPollingForm.ShowDialog() == DialogResult.OK)
                    {
                        // The group is added only when the dialog returns OK, under the number
                        // computed above.
                        PollingGroupsList.Add("QUERY" + i.ToString(), newPollingForm.GetResult());
                        FillPollingCodeList(mSelectedCodeListID);
                    }
                }
                else
                {
                    if (mDevice.CarrierType == CarrierType.Bus)
                    {
                        // On a Bus carrier at most six feedback codes are allowed: a count above 5
                        // means six already exist.
                        if (this.SerialRcvCodeList.Count > 5)
                        {
                            // in busbased we keep max 6 feedback codes
                            TTMessageBox.Show(this, RmText.GetString("MsbText2"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

                            return;
                        }
                    }
                    // A new feedback code is numbered one past the current count, matching the
                    // VolgNr it gets when the form closes.
                    FrmRcvCodeDetails newFeedbackCode = new FrmRcvCodeDetails(new SerialReceiveCode(), mDevice, SerialRcvCodeList.Count + 1);

                    if (newFeedbackCode.ShowDialog() == DialogResult.OK)
                    {
                        SerialRcvCodeList.Add(newFeedbackCode.GetResult());
                        FillFeedBackCodeList(mSelectedCodeListID);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Editing is allowed only for the ASCII, IPASCII, HEX and IPHEX protocols; any other
        /// protocol returns false without a message. A Bus carrier with a zero start byte is
        /// refused with a message.
        /// </summary>
        private bool ReadyToEditReceiveCodes()
        {
            if (mDevice.mProtocolAsString != "ASCII" && mDevice.mProtocolAsString != "IPASCII" && mDevice.mProtocolAsString != "HEX" && mDevice.mProtocolAsString != "IPHEX")
                return false;
            else if (mDevice.mRecByteStart == 0 && mDevice.CarrierType == CarrierType.Bus)
            {
                TTMessageBox.Show(this, RmText.GetString("MsbText3"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

                return false;
            }
            return true;
        }

        /// <summary>
        /// The current cell's row index is used directly as the list index, which holds because the
        /// grids are filled in list order.
        /// </summary>
        private void btn_Remove_Click(object sender, EventArgs e)
        {
            try
            {
                if (tabSerialCodes.SelectedTab == tabPquery)
                {
                    if (PollingGroupsList.Count > 0)
                    {
                        int selectedRow = dtgvPollingCodes.CurrentCell.RowIndex;
                        if (selectedRow < this.PollingGroupsList.Count)
                        {
                            // RemoveAt on the SortedList removes by key index, which matches the
                            // grid row.
                            this.PollingGroupsList.RemoveAt(selectedRow);
                            FillPollingCodeList(mSelectedCodeListID);
                        }
                    }
                }
                else
                {
                    if (SerialRcvCodeList.Count > 0)
                    {
                        int selectedRow = dtgvFeedbackCodes.CurrentCell.RowIndex;
                        if (selectedRow < SerialRcvCodeList.Count)
                        {
                            SerialRcvCodeList.RemoveAt(selectedRow);
                            FillFeedBackCodeList(mSelectedCodeListID);
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Rebuilds the polling grid in key order, showing the display name of the first code in
        /// each group, then selects the requested row.
        /// </summary>
        private void FillPollingCodeList(int selectedCodeListID)
        {
            try
            {
                dtgvPollingCodes.Rows.Clear();
                for (int i = 0; i < this.PollingGroupsList.Count; i++)
                {
                    dtgvPollingCodes.Rows.Add(new object[] { PollingGroupsList.Values[i][0].DispName });
                }
                //geselecteerde rij focussen
                dtgvPollingCodes.Rows[selectedCodeListID].Selected = true;
            }
            catch (Exception) { }
        }
        
        /// <summary>
        /// Rebuilds the feedback grid in list order from each code's display name, then selects the
        /// requested row.
        /// </summary>
        private void FillFeedBackCodeList(int selectedCodeListID)
        {
            //Create the strings with full feedback codes
            try
            {
                dtgvFeedbackCodes.Rows.Clear();
                for (int i = 0; i < SerialRcvCodeList.Count; i++)
                {
                    dtgvFeedbackCodes.Rows.Add(new object[] { SerialRcvCodeList[i].GetStringDispName() });
                }
                //geselecteerde rij focussen
                dtgvFeedbackCodes.Rows[selectedCodeListID].Selected = true;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The parsed byte goes straight to the device; on an invalid entry the device value is
        /// left as it was, the boxes are redisplayed from the device and focus returns to this box.
        /// </summary>
        private void txbEndCodeDelim_Leave(object sender, EventArgs e)
        {
            try
            {
                mDevice.mRecByteStop = TextBoxLeave(this.txbEndCodeDelim);
            }
            catch (Exception)
            {
                ShowStartStopChars();
                this.txbEndCodeDelim.Focus();
            }

        }

        private void txbBgnCodeDelim_Leave(object sender, EventArgs e)
        {
            try
            {
                mDevice.mRecByteStart = TextBoxLeave(this.txbBgnCodeDelim);

            }
            catch (Exception)
            {
                ShowStartStopChars();
                this.txbBgnCodeDelim.Focus();
            }

        }

        /// <summary>
        /// Converts delimiter text to a byte: empty text gives 0, trimmed text longer than four
        /// characters is rejected, and any other failure is rethrown as InvalidCharacterException.
        /// </summary>
        private byte TextBoxLeave(TextBox txb)
        {
            try
            {
                if (txb.Text == "")
                    return 0;

                string temp = txb.Text.Trim();

                if (temp.Length > 4)
                    throw new InvalidCharacterException();

                // Under a hex protocol the text is always read as hex, and a result of zero is
                // rejected.
                if (mDevice.IsHexProtocol)
                {
                    byte tempByte = HexCodec.HexStringToByte(temp);

                    if (tempByte == 0)
                        throw new InvalidCharacterException();
                    return tempByte;
                }
                else
                {
                    // Otherwise one character is taken as its ASCII byte, e.g. "<" gives 60, while
                    // longer text is read as hex; text of only spaces trims to "" and indexing the
                    // empty byte array throws, so it ends as InvalidCharacterException.
                    if (temp.Length > 1)
                    {
                        return HexCodec.HexStringToByte(temp);
                    }
                    return Encoding.ASCII.GetBytes(temp)[0];
                }
            }
            catch (InvalidCharacterException)
            {
                throw;
            }
            catch (Exception)
            {
                throw new InvalidCharacterException();
            }
        }

        /// <summary>
        /// Runs on every close, whether from OK or the window's close button. The Leave handlers
        /// are called first so a delimiter typed but never left is still stored. An invalid
        /// delimiter only restores the text and does not cancel the close.
        /// </summary>
        private void FrmReceiveCodes_FormClosing(object sender, FormClosingEventArgs e)
        {
            txbEndCodeDelim_Leave(txbEndCodeDelim, e);
            txbBgnCodeDelim_Leave(txbBgnCodeDelim, e);

            try
            {
                // Receive codes are rebuilt from the working list and renumbered from 1, so
                // removals leave no gaps.
                mDevice.mRcvCodes.Clear();
                for (int i = 0; i < SerialRcvCodeList.Count; i++)
                {
                    SerialRcvCodeList[i].VolgNr = i + 1;
                    mDevice.mRcvCodes.Add(SerialRcvCodeList[i]);
                }

                // Removes every QUERY code from the device; i is decremented because RemoveAt
                // shifts the next item into the current index.
                for (int i = 0; i < mDevice.mSerialCodes.Count; i++)
                {
                    if (mDevice.mSerialCodes[i].mName.StartsWith("QUERY"))
                    {
                        mDevice.mSerialCodes.RemoveAt(i);
                        i--;
                    }
                }

                // Groups are written back in key order, each group's codes in their stored order.
                for (int i = 0; i < this.PollingGroupsList.Count; i++)
                {
                    for (int k = 0; k < PollingGroupsList.Values[i].Count; k++)
                    {
                        mDevice.mSerialCodes.Add(PollingGroupsList.Values[i][k]);
                    }
                }

                // Convert.ToByte throws above 255; the catch ignores that, leaving the codes
                // already written in place.
                mDevice.mQuerryCount = Convert.ToByte(PollingGroupsList.Count);
            }
            catch (Exception)
            {}
        }

        private void btnOK_Click(object sender, EventArgs e)
        {        
            this.Close();
        }

        /// <summary>
        /// Both grids share the Edit and Remove buttons, so the button state follows whichever grid
        /// raised its event last.
        /// </summary>
        private void dgvRequestCodes_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            this.btnEdit.Enabled = true;
            this.btnRemove.Enabled = true;
        }

        private void dgvFeedbackCodes_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            this.btnEdit.Enabled = true;
            this.btnRemove.Enabled = true;
        }

        /// <summary>
        /// Buttons are disabled only when the grid becomes empty; removing one row of several
        /// leaves them enabled.
        /// </summary>
        private void dgvFeedbackCodes_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (dtgvFeedbackCodes.RowCount == 0)
            {
                this.btnEdit.Enabled = false;
                this.btnRemove.Enabled = false;
            }
        }

        private void dgvFeedbackCodes_SelectionChanged(object sender, EventArgs e)
        {
            if (dtgvFeedbackCodes.RowCount == 0)
            {
                this.btnEdit.Enabled = false;
                this.btnRemove.Enabled = false;
            }
        }

        private void dgvRequestCodes_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (dtgvPollingCodes.RowCount == 0)
            {
                this.btnEdit.Enabled = false;
                this.btnRemove.Enabled = false;
            }
        }

        private void dgvRequestCodes_SelectionChanged(object sender, EventArgs e)
        {
            if (dtgvPollingCodes.RowCount == 0)
            {
                this.btnEdit.Enabled = false;
                this.btnRemove.Enabled = false;
            }

        }

        /// <summary>
        /// Double-click calls the edit method directly, without the protocol check that
        /// btnEdit_Click runs first.
        /// </summary>
        private void dtgvFeedbackCodes_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            EditFeedbackCode();
        }

        private void dtgvPollingCodes_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            EditPollingCode();
        }

        private void EditPollingCode()
        {
            if (PollingGroupsList.Count > 0)
            {
                mSelectedCodeListID = dtgvPollingCodes.SelectedRows[0].Index;
                // The row index is the key index in the SortedList, in the same order as
                // FillPollingCodeList. The group number is read from the key after "QUERY".
                string key = PollingGroupsList.Keys[mSelectedCodeListID];
                int numInput;
                if (!int.TryParse(key.Substring(5), out numInput))
                    return;

                // The dialog gets the group's current code list and the group number; on OK the
                // result replaces the group under the same key, so its position in the sorted
                // order stays the same.
                frmQueryCodeDetails = new FrmPollingCodes(PollingGroupsList[key], mDevice, numInput);


                if (frmQueryCodeDetails.ShowDialog() == DialogResult.OK)
                {
                    PollingGroupsList[key] = frmQueryCodeDetails.GetResult();
                    FillPollingCodeList(mSelectedCodeListID);
                }
            }
        }

        /// <summary>
        /// Edits the selected feedback code and passes its position plus one as its number; on OK
        /// the result replaces the code at that position and the grid is refilled with the same row
        /// selected.
        /// </summary>
        private void EditFeedbackCode()
        {
            if (SerialRcvCodeList.Count > 0)
            {
                mSelectedCodeListID = dtgvFeedbackCodes.SelectedRows[0].Index;
                frmCodeDetailsRcv = new FrmRcvCodeDetails(SerialRcvCodeList[mSelectedCodeListID], mDevice, mSelectedCodeListID + 1);

                if (frmCodeDetailsRcv.ShowDialog() == DialogResult.OK)
                {
                    SerialRcvCodeList[mSelectedCodeListID] = frmCodeDetailsRcv.GetResult();
                    FillFeedBackCodeList(mSelectedCodeListID);
                }
            }
        }
    }
}
