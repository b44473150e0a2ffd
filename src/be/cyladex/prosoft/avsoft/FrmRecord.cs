/*
 * Lets the user edit one serial or IR device type in a modal dialog. The constructor chooses a
 * tester control and a layout from the device's carrier type and output type. FillCodeList then
 * builds one tab with one grid for each code collection. Each grid row is one part of a code, with
 * the SerialCode in Row.Tag and the 1-based part number in HeaderCell.Tag. Grid edits, pastes,
 * recordings from the active tester and context-menu inserts all write straight into the
 * SerialType passed in, while mCodeEvent silences change handlers during setup and programmatic
 * writes. On close, OK or a Yes answer runs SaveCodesAndExit, a No answer puts the library back
 * the way it was, and FormClosed closes the tester connections.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Resources;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Globalization;
using System.Reflection;

using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.irtable.Exceptions;

using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;

using be.cyladex.resources.Resources;

using be.cyladex.communication.socket;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.avsoft.avsoft.interfaces;
using be.cyladex.irtable;
using be.cyladex.prosoft.avsoft.avsoft.communication;
using be.cyladex.prosoft.avsoft.avsoft.forms;
using be.cyladex.prosoft.avsoft.avsoft.userControls;

namespace be.cyladex.prosoft.avsoft
{
    /// <summary>
    /// Summary description for FrmRecord.
    /// </summary>
    public class FrmRecord : Form
	{

		#region variables

		#region collections/objects
		/// <summary>
		/// The device being edited. Every change in this form is made on this object itself, and
		/// GetResult hands back the same object.
		/// </summary>
		private SerialType       mSerialDevice;
		/// <summary>
		/// The clone taken in the constructor. Only OnClosing reads it, to compare with Equals and,
		/// on No for an existing device, to put it back into SerialLibrary.
		/// </summary>
		private SerialType       mDeviceBackUP;
		/// <summary>
		/// Its mName is the key into SerialLibrary.mSerialBrands when OnClosing removes or restores
		/// the device.
		/// </summary>
		private SerialBrand		mBrand;
        /// <summary>
        /// On a No answer, true removes the device from its brand and false restores the backup. On
        /// open, true selects the second settings tab if there is one.
        /// </summary>
        private bool              mNewDev;
        /// <summary>
        /// Port information passed on to ucTestIR1. Only the TDS14065 path uses it.
        /// </summary>
        private SortedList<int, TdsPortWrapper> mTdsPortInfo;
		#endregion

		#region strings
		public	string	input;

		public string bestand;
		#endregion

		#region numeric
		/// <summary>
		/// Set by edits and read by SaveCodesAndExit, which raises SaveIRDBNeeded only when it is
		/// true. OnClosing overwrites it on every close path before that check.
		/// </summary>
		private bool	mCodesChanged = false;
		/// <summary>
		/// Starts true so that change handlers fired during construction return early. The
		/// constructor clears it at the end. DataGridViewCellEdited sets it again briefly around
		/// its own write into an open editor.
		/// </summary>
		private	bool	mCodeEvent	= true;
		#endregion

		#region winforms
		//Controls
		private Label LblD;
		private Label LblC;
		private Label LblB;
		private Label LblA;

		public GroupBox		grbDevice;
		public Label		LblBrand;
		public Label		LblType;
		public GroupBox		FrmList;

        private IContainer components;
        /// <summary>
        /// Its tabs are rebuilt by FillCodeList, one for each entry of GetCodeCollectionList and in
        /// the same order. Each tab holds exactly one DataGridView as Controls[0], which the
        /// selection helpers cast to directly.
        /// </summary>
        private TabControl tbcCodes;
        private TextBox txbType;
        private TextBox txbBrand;
        private TabPage tabPage1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private TabPage tabPage2;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn CodeName;
        private DataGridViewTextBoxColumn text1;
        private DataGridViewTextBoxColumn Column2;
        private Panel pnlList;
        private Panel pnlBottom;
        /// <summary>
        /// Loaded from the device by SetComments in the constructor, and copied back by SaveComment
        /// only when the form is saved.
        /// </summary>
        private CommentTextBox txbComment;
        private Label lblComment;
        /// <summary>
        /// Rdb36 and Rdb455 are set from the carrier type for TDS14042 devices. Their shared
        /// handler only sets mCodesChanged.
        /// </summary>
        private RadioButton Rdb36;
        private RadioButton Rdb455;
        private ToolTip toolTip1;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panelRSR232TestBtns;
        /// <summary>
        /// The tester for IP devices. FrmRecord_FormClosed closes its communicator whatever the
        /// carrier type.
        /// </summary>
        private ucTelnetDisplay ucTelnetDisplay1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        /// <summary>
        /// The tester for the TDS14065 output type.
        /// </summary>
        private ucTestIR ucTestIR1;
        private OKCancelPanel okCancelPanel1;
        /// <summary>
        /// Tabs are removed from this control during setup depending on the device, so a given
        /// tab's index differs between devices.
        /// </summary>
        private TabControl tbcSettings;
        private TabPage tabIRProperties;
        private Panel panel2;
        private TabPage tabProtocol;
        private TextBox txbPortNr;
        private Label lblPortNr;
        /// <summary>
        /// Its handler keeps btnReceiveCodes enabled in step with the check state.
        /// </summary>
        private CheckBox chbFeedback;
        public Button btnReceiveCodes;
        /// <summary>
        /// chbAddLF and chbAddCR choose the line ending for ASCII codes. CheckSerialCodePartEmpty
        /// also reads them to decide whether a part holds only that ending.
        /// </summary>
        private CheckBox chbAddLF;
        private CheckBox chbAddCR;
        private RadioButton rdbAscii;
        private RadioButton rdbHex;
        private TabPage tabDeviceSummary;
        /// <summary>
        /// Holds CmbObject items. The selected item's Index goes into mBaudRate, and its text goes
        /// to the RS232 tester as the rate.
        /// </summary>
        private ComboBox cmbBaudrate;
        private Label lblBaudRate;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panel9;
        private Panel panel8;
        private Panel panel7;
        private Panel panel6;
        private Panel panel5;
        private Panel panel4;
        private Panel panel3;
        private Label lblDeviceType;
        private Panel panel1;
        private SerialTypePropertiesTextBox txbSerialTypeProperties;
        private Panel panel10;
        private TextBox txbDeviceType;
        /// <summary>
        /// The tester for the TDS14042 output type. tableLayoutPanel1 row 2 holds it.
        /// </summary>
        private ucTestTDS14042 ucTestTDS14042;
        /// <summary>
        /// Shows the selected part of a recorded code. Its CodePartCut event updates the time cell
        /// of the selected row.
        /// </summary>
        private ucIRCodePreview ucIRCodePreview1;
        /// <summary>
        /// The tester for RS232 devices.
        /// </summary>
        private ucTestRS232 ucTestRS232;
		#endregion

		#region other stuff
		/// <summary>
		/// Supplies the chain images that dtgv_CellPainting draws in column 0.
		/// </summary>
		public ResourceManager RsmPic;
        /// <summary>
        /// Supplies localised captions and message texts. It must exist before any tab caption,
        /// message or DisplayName column header is read.
        /// </summary>
        private ResourceManager RmTxt;
		/// <summary>
		/// panel1_Click truncates the selected part to this length when it is above 0. It starts at
		/// 0.
		/// </summary>
		private	int CutPointer = 0;
        /// <summary>
        /// The active tester, assigned by the carrier-specific setup in the constructor. It stays
        /// null until then, and every tester handler and SetTestButtonsEnabled goes through it.
        /// </summary>
        private ucTest mSerialTester = null;
        /// <summary>
        /// Set by ShowAddMenu and by a test click. The add and delete menu handlers act on this
        /// row, so they depend on ShowAddMenu having run first.
        /// </summary>
        private DataGridViewRow mRightClickedRow;
        #endregion

        public int IPportNr = 0;

        /// <summary>
        /// Raised by SaveCodesAndExit when mCodesChanged is true, which every save path sets first.
        /// </summary>
        public event EventHandler SaveIRDBNeeded;
        /// <summary>
        /// Raised during a save only when the device is a SerialTypeAmplifier.
        /// </summary>
        public event EventHandler RefreshOutputsNeeded;

        #endregion
        #region constructor/destructor

        /// <summary>
        /// Constructor
        ///  Creates a new Record-window for the specified device.
        /// </summary>
        /// <param name="at">The device attribute.</param>
        /// <param name="ab">The device brand.</param>
		///<param name="newDev">Is it a new device, or does is it an existing on from the database.</param>
        public FrmRecord(SerialType at, SerialBrand ab, bool newDev, SerialOutput output, SortedList<int, TdsPortWrapper> connectionInfo) : this(at, ab, newDev, output, connectionInfo, null) {}

		/// <summary>
		/// Constructor
		///  Creates a new Record-window for the specified device.
		/// </summary>
		/// <param name="at">The device attribute.</param>
		/// <param name="ab">The device brand.</param>
		///<param name="newDev">Is it a new device, or does is it an existing on from the database.</param>
		public FrmRecord(SerialType at, SerialBrand ab, bool newDev, SerialOutput output, SortedList<int, TdsPortWrapper> connectionInfo, InputInterface inputInterface)
		{
			// Must come first, because every control used below is created here.
			InitializeComponent();

            // Enter and Escape map to the panel's buttons. Both click handlers set DialogResult
            // and call Close, so each path ends in OnClosing.
            AcceptButton = okCancelPanel1.OKButton;
            CancelButton = okCancelPanel1.CancelButton;
            okCancelPanel1.OKButton.Click += new System.EventHandler(this.btnOK_Click);
            okCancelPanel1.CancelButton.Click += new System.EventHandler(this.btnCancel_Click);
            
            // Double buffer the form.
            DoubleBuffered = true;
            
            // The form keeps a reference to at and edits it directly. The clone below is the only
            // untouched copy.
            mNewDev = newDev;
            mSerialDevice = at;
            // A clone is taken before any edit so that OnClosing can compare against it and
            // restore it when the user discards changes.
            mDeviceBackUP = (SerialType)at.Clone();
            mBrand = ab;
            mTdsPortInfo = connectionInfo;

            // Loads the device's comment text. mCodeEvent is still true, so txbComment_TextChanged
            // ignores it.
            txbComment.SetComments(at);

            // Initialize resource managers.
            RmTxt = new ResourceManager("be.cyladex.resources.Resources.IRSoftRes", Assembly.GetAssembly(typeof(ProsoftNames)));
            // Both managers load from the assembly that contains ProsoftNames. RmTxt is needed
            // below by the protocol tab captions and by CreateDataGridView, and RsmPic by the
            // chain painting.
            RsmPic = new ResourceManager("be.cyladex.resources.Resources.Pictures", Assembly.GetAssembly(typeof(ProsoftNames)));
			
			// Focus goes to OK so that Enter confirms straight away.
			okCancelPanel1.OKButton.Focus();
            // The brand and type names are shown read-only. This form never renames them.
            txbBrand.Text = mBrand.mName;
            txbType.Text = mSerialDevice.mName;
			
            // The feedback state is reset first and then raised below if the device already has
            // feedback codes. chbFeedback_CheckedChanged keeps the button in step each time.
            chbFeedback.Checked = false;
			btnReceiveCodes.Enabled = false;
			// Hides the checkbox and the edit button entirely when the device does not support
			// feedback codes.
			SetFeedBackVisual();
            // The feedback box starts checked when the device already has receive codes or
            // queries.
            if (mSerialDevice.mRcvCodes.Count > 0 || mSerialDevice.GetQueryCount() > 0)
            {
				chbFeedback.Checked = true;
                btnReceiveCodes.Enabled = true;
			}

            // Three layouts follow: RS232 with the serial tester, IP with the telnet display, and
            // otherwise IR with one of two TDS testers.
            if (mSerialDevice.CarrierType == CarrierType.RS232_38kHz)
            {
                // Makes ucTestRS232 the active tester and hides the IR and IP controls.
                SetRS232Controls();
                tabProtocol.Text = RmTxt.GetString("RS232_Properties");
                // This checks the hex or ASCII radio from the device. Because mCodeEvent is still
                // true, rdbAscii_CheckedChanged returns without touching the protocol.
                SetProtocolControlsVisible(true);

                // Each item's Index is the value stored in mBaudRate, from 4 to 7. The item's text
                // is parsed as the baud rate for the tester.
                cmbBaudrate.Items.Add(new CmbObject(4, "9600"));
                cmbBaudrate.Items.Add(new CmbObject(5, "19200"));
                cmbBaudrate.Items.Add(new CmbObject(6, "38400"));
                cmbBaudrate.Items.Add(new CmbObject(7, "57600"));

                // If the stored rate matches none of the items, nothing is selected and the tester
                // keeps its own rate.
                for (int index = 0; index < cmbBaudrate.Items.Count; index++)
                {
                    if (((CmbObject)cmbBaudrate.Items[index]).Index == mSerialDevice.mBaudRate)
                    {
                        // Setting SelectedIndex raises cmbBaudrate_SelectedIndexChanged, which
                        // returns early during construction. That is why the tester's rate is set
                        // on the next line.
                        cmbBaudrate.SelectedIndex = index;
                        ucTestRS232.SetBaudRate(int.Parse(cmbBaudrate.SelectedItem.ToString()));
                        break;
                    }
                }
            }
            else if (mSerialDevice.CarrierType == CarrierType.IP)
            {
                // IP devices use neither IR tester nor the RS232 controls, so both are hidden
                // before the telnet controls are shown.
                SetIRControlsInVisible();
                SetRS232ControlsVisible(false);
                SetIPControlsVisible(true);

                tabProtocol.Text = RmTxt.GetString("IP_Properties");
                SetProtocolControlsVisible(true);

                // A two-way binding: the port number typed in the box goes into the device's
                // property without a separate handler.
                txbPortNr.DataBindings.Add(new Binding("Text", mSerialDevice, SerialType.IPPORTNR_PROPERTY));

                // The CR and LF handlers are attached only here. They cast the tester to
                // ILineSupportedTester, which is ucTelnetDisplay1 on this path.
                chbAddCR.CheckedChanged += new EventHandler(ChbAddCR_CheckedChanged);
                chbAddLF.CheckedChanged += new EventHandler(ChbAddLF_CheckedChanged);

                // An address lookup that throws, or a null inputInterface, leaves ip empty, and
                // the telnet display starts without a target.
                String ip = "";
                try
                {
                    if (inputInterface != null) ip = inputInterface.Address.IpAddress;
                }
                catch (Exception)
                {
                }

                ((TelnetCommunicator)ucTelnetDisplay1.Communicator).ConnStatus = AudioIpConnStatus.NOT_CONNECTED;
                ((TelnetCommunicator)ucTelnetDisplay1.Communicator).IpAddress = "";
                // The ASCII flag comes from rdbAscii, which SetProtocolControlsVisible has just
                // set from the device's protocol.
                ucTelnetDisplay1.Initialize(ip, mSerialDevice, rdbAscii.Checked);
                // The telnet display is made the active tester after Initialize, and its record,
                // test and delete events are then hooked up.
                mSerialTester = ucTelnetDisplay1;
                AddEventsToSerialTester();
            }
            else
            {
                // IR devices have no protocol, baud rate or port settings, so all of those
                // controls are hidden.
                SetRS232ControlsVisible(false);
                SetIPControlsVisible(false);
                SetProtocolControlsVisible(false);

                // Only TDS14042 and TDS14065 are accepted. Any other output type throws out of the
                // constructor, so the form is never shown.
                if (at.SerialOutputType == SerialOutputType.TDS14042)
                {
                    // output is optional here. When it is given, its index selects the flasher on
                    // the TDS14042 tester.
                    SetIRControlsTDS14042(output);
                }
                else if (at.SerialOutputType == SerialOutputType.TDS14065)
                {
                    SetIRControlsTDS14065();
                }
                else throw new Exception("Error in AV-SOFT");

                // Row 2 of tableLayoutPanel1 holds ucTestTDS14042. AutoSize lets that row take the
                // tester's height.
                tableLayoutPanel1.RowStyles[2].SizeType = SizeType.AutoSize;
            }

            // Fills the read-only summary box on the Summary tab from the device.
            txbSerialTypeProperties.Initialize(mSerialDevice, false, false, false);

            // Select de correct tabpage in function of sequence in code.
            if (newDev && tbcSettings.TabPages.Count > 1) tbcSettings.SelectedIndex = 1;
			else tbcSettings.SelectedIndex = 0;
			
			// Reads the line endings already present in the ASCII codes into the checkboxes. On IP
			// devices the handlers are already attached, so this also passes the endings to the
			// telnet tester.
			CheckRemoveCarriageReturnAndLineFeed();
			// Builds all code tabs. For every described code with no parts, AddEmptyDataGridRow
			// adds a code and an empty SND part to the device, and RemoveEmptySerialCodes strips
			// those again on close.
			FillCodeList();
			
			// mCodeEvent stays true throughout construction so that the change handlers ignore the
			// initial setup and do not mark the codes as changed.
			mCodeEvent = false;		
		}

        #region add events
        /// <summary>
        /// Forwards the LF choice to the active tester so that test sends use the same ending as
        /// the stored codes.
        /// </summary>
        private void ChbAddLF_CheckedChanged(object sender, EventArgs e)
        {
            ((ILineSupportedTester)mSerialTester).AddLineFeed = chbAddLF.Checked;
        }

        /// <summary>
        /// Forwards the CR choice to the active tester in the same way as the LF handler.
        /// </summary>
        private void ChbAddCR_CheckedChanged(object sender, EventArgs e)
        {
            ((ILineSupportedTester)mSerialTester).AddCarriageReturn = chbAddCR.Checked;
        }
        #endregion

        #region visual
        /// <summary>
        /// Hides both IR testers and the preview, and removes the IR properties tab.
        /// </summary>
        private void SetIRControlsInVisible()
        {
            SetIRControlsVisible(false, false);
        }
        /// <summary>
        /// Shows the TDS14042 tester and the preview, and makes that tester the active one.
        /// </summary>
        private void SetIRControlsTDS14042(SerialOutput output)
        {
            SetIRControlsVisible(true, false);
            mSerialTester = ucTestTDS14042;
            AddEventsToSerialTester();

            // Setting Rdb36 or Rdb455 below raises Rdb_36_455_CheckedChanged, which ignores it
            // because mCodeEvent is still true.
            if (output != null) ucTestTDS14042.SetFlasherIndex(output.mIndex);

            // Zet carrier type van het aangeduide codeitem
            if (mSerialDevice.CarrierType == CarrierType.IR_38kHz)
                Rdb36.Checked = true;
            else
                Rdb455.Checked = true;
        }
        /// <summary>
        /// Hides the IR and IP controls, shows the baud-rate controls and the RS232 test panel, and
        /// makes ucTestRS232 the active tester.
        /// </summary>
        private void SetRS232Controls()
        {
            SetIRControlsInVisible();

            SetRS232ControlsVisible(true);
            SetIPControlsVisible(false);

            mSerialTester = ucTestRS232;
            AddEventsToSerialTester();
        }
        /// <summary>
        /// Shows ucTestIR1 and makes it the active tester. SetIRControlsVisible removes both the
        /// protocol tab and the IR properties tab on this path.
        /// </summary>
        private void SetIRControlsTDS14065()
        {
            SetIRControlsVisible(false, true);
            mSerialTester = ucTestIR1;
            AddEventsToSerialTester();

            // The IR tester receives the port map given to the constructor. That map may be null
            // if the caller passed none.
            ucTestIR1.SetConnectionsInfo(mTdsPortInfo);
        }

        #region serialTester
        /// <summary>
        /// Each call adds one more set of handlers. The constructor calls it exactly once, on
        /// whichever path picks the tester.
        /// </summary>
        private void AddEventsToSerialTester()
        {
            if (mSerialTester != null)
            {
                mSerialTester.ButtonRecord_Clicked += new SerialTesterClickEventHandler(mSerialTester_ButtonRecord_Clicked);
                mSerialTester.ButtonTest_Clicked += new SerialTesterClickEventHandler(mSerialTester_ButtonTest_Clicked);
                mSerialTester.ButtonDelete_Clicked += new SerialTesterClickEventHandler(mSerialTester_ButtonDelete_Clicked);
                mSerialTester.ButtonBatchRecord_Clicked += new SerialTesterClickEventHandler(mSerialTester_ButtonBatchRecord_Clicked);
            }
        }
        /// <summary>
        /// Batch recording writes the first recorded code into the selected row and each next one
        /// into the first part of the next code, as the batch dialog steps through the codes. Rows
        /// without a SerialCode tag are skipped.
        /// </summary>
        private void mSerialTester_ButtonBatchRecord_Clicked(ucTest sender)
        {
            List<byte[]> codes = ShowFormBatchRecord(sender, true);
            if (codes == null) return;
            // ShowFormBatchRecord returns null when nothing is selected, so a row is always
            // selected at this point.
            int rowindex = getSelectedDataGridViewRow().Index;

            for (int i = 0; i < codes.Count; i++)
            {
                // For i > 0 the index moves at least one row forward and keeps moving past rows
                // whose part number is above 1. With part numbers 1,2,1,1 and row 0 selected, code
                // 0 goes to row 0, code 1 to row 2 and code 2 to row 3. Past the last row the part
                // number reads as 0, the loop stops, the code lookup returns null, and that code
                // is skipped.
                if (i > 0) do rowindex++; while (GetCodePartNrForRowIndex(rowindex) > 1);
                SerialCode sCode = GetSerialCodeForRowIndex(rowindex);
                if (sCode == null) continue;
                int codePartNr = GetCodePartNrForRowIndex(rowindex);
                // For i = 0 this is the selected row's part number, which may be above 1. Later
                // codes always land on part 1.
                sCode.SetCodeBytesForSerialCodePart(codePartNr, codes[i]);
                // The time cell is refreshed straight away. The rest of the grid is not rebuilt.
                GetSelectedDataGridView().Rows[rowindex].Cells[2].Value = sCode.GetTimeForSerialCodePart(codePartNr).ToString() + " mS";
            }
        }
        private void mSerialTester_ButtonDelete_Clicked(ucTest sender)
        {
            // Deletes the selected part. DeleteCodePart returns at once when no row is selected.
            DeleteCodePart(getSelectedDataGridViewRow());
        }
        private void mSerialTester_ButtonTest_Clicked(ucTest sender)
        {
            DataGridViewRow row = getSelectedDataGridViewRow();
            // Rows without a code cannot be tested. The row is kept in mRightClickedRow as well.
            if (row == null || row.Tag == null) return;
            mRightClickedRow = row;
            // The form stays disabled with a wait cursor until TestCode returns. That call blocks
            // the UI thread.
            DisableUI();
            // The whole SerialCode is passed, so every part of the code is sent, not just the
            // selected one.
            sender.Communicator.TestCode((SerialCode)row.Tag, mSerialDevice.CarrierType);
            EnableUI();
        }
        /// <summary>
        /// Recording over an existing part asks first. The default button is No, and on Yes the old
        /// part is cleared before the new recording starts. If the recording dialog is then left
        /// without codes, the part stays cleared.
        /// </summary>
        private void mSerialTester_ButtonRecord_Clicked(ucTest sender)
        {
            try
            {
                SerialCode sCode = getSelectedSerialCode();
                // With no selection, or a row without a code, there is nothing to record into.
                if (sCode == null) return;
                // The part number comes from the selected row's header tag. It is 0 when none can
                // be read.
                int codePartNr = getSelectedCodePartNr();
                DataGridViewRow row = getSelectedDataGridViewRow();
                string code = "";
                if (sCode.HasCodeForNr(codePartNr))
                {
                    // Button2 makes No the default, so pressing Enter keeps the existing
                    // recording.
                    if (TTMessageBox.Show(this, RmTxt.GetString("code_already_exist"), 
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) 
                        != DialogResult.Yes) return;
                    // The old part is cleared and the cell shows NOT_RECORDED before the dialog
                    // opens. Backing out of the dialog leaves it in that state.
                    sCode.ClearCodePart(codePartNr);
                    row.Cells[2].Value = RmTxt.GetString("NOT_RECORDED");
                    code = (string)row.Cells[1].Value;
                    mCodesChanged = true;
                }
                // batch is false, so the dialog records for the selected code only.
                List<byte[]> codes = ShowFormBatchRecord(sender, false);
                // A null or empty result means the recording dialog produced nothing. Only the
                // first recorded code is used for a single record.
                if (codes == null || codes.Count == 0) return;
                // The new bytes replace the part's content, and the time cell below is recomputed
                // from them.
                sCode.SetCodeBytesForSerialCodePart(codePartNr, codes[0]);

                row.Cells[2].Value = sCode.GetTimeForSerialCodePart(codePartNr).ToString() + " mS";
                // The preview shows the new part at once.
                ucIRCodePreview1.SetIRCodePart(sCode.GetCodeForNr(codePartNr));
                ucIRCodePreview1.Refresh();
                // Once a part holds a code, record, test and delete are all enabled.
                mSerialTester.SetButtonsEnabled(true, true, true);
                TTMessageBox.Show(this, RmTxt.GetString("code_opgenomen"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            catch (NoSuchCodePartException)
            {
                // NoSuchCodePartException is the only failure reported to the user. Any other
                // exception ends the handler without a message.
                TTMessageBox.Show(this, "No part number", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns null when nothing is selected, so callers must check before use. The code
        /// collection is chosen by tab position, so the tabs in tbcCodes must stay in the same
        /// order as GetCodeCollectionList.
        /// </summary>
        private List<byte[]> ShowFormBatchRecord(ucTest sender, bool batch)
        {
            // This is the position of the code among the codes in the tab, not a row index. -1
            // means no selection.
            int codeIndex = getSelectedDataGridViewCodeIndex();
            if (codeIndex < 0) return null;
            // The collection comes from the device list at the selected tab's index, so a tab must
            // never be reordered independently of GetCodeCollectionList.
            FormBatchRecord fb = new FormBatchRecord(sender.Communicator,
                mSerialDevice.GetCodeCollectionList()[tbcCodes.SelectedIndex], codeIndex, batch,mSerialDevice.CarrierType);
            // The dialog is modal, and its RecordedCodes are read after it closes.
            fb.ShowDialog();

            return fb.RecordedCodes;
        }


        #endregion
        /// <summary>
        /// The preview has shortened the selected part, so the time shown in cell 2 is
        /// recalculated. A missing selection throws into the empty catch and nothing changes.
        /// </summary>
        private void ucIRCodePreview1_CodePartCut(object sender, EventArgs e)
        {

            try
            {
                SerialCode sCode = getSelectedSerialCode();
                if (sCode == null) throw new Exception();
                int codePartNr = getSelectedCodePartNr();
                getSelectedDataGridViewRow().Cells[2].Value = sCode.GetTimeForSerialCodePart(codePartNr).ToString() + " mS";
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reverses DisableUI.
        /// </summary>
        private void EnableUI()
        {
            Cursor = Cursors.Default;
            Enabled = true;
        }
        /// <summary>
        /// DoEvents lets the disabled state and the cursor paint before the blocking test call
        /// runs.
        /// </summary>
        private void DisableUI()
        {
            Enabled = false;
            Application.DoEvents();
            Cursor = Cursors.WaitCursor;
        }
        /// <summary>
        /// Both IR variants drop the protocol tab and use the code preview. The newer IR variant
        /// also drops the IR properties tab. Non-IR devices drop the IR tab and hide the preview.
        /// </summary>
        private void SetIRControlsVisible(bool TDS14042, bool newIR)
        {

            // The non-short-circuit | gives the same result as || here, since both operands are
            // plain booleans.
            if (TDS14042 | newIR)
            {
                // Both IR variants drop the protocol tab. The CodePartCut handler is attached
                // once, because the constructor calls this method only once.
                tbcSettings.TabPages.Remove(tabProtocol);
                ucIRCodePreview1.Visible = true;
                ucIRCodePreview1.CodePartCut += new EventHandler(ucIRCodePreview1_CodePartCut);

                if (newIR) tbcSettings.TabPages.Remove(tabIRProperties);
            }
            else
            {
                tbcSettings.TabPages.Remove(tabIRProperties);
                ucIRCodePreview1.Visible = false;
            }

            // Only one of the two IR testers can be visible. Both are hidden for RS232 and IP
            // devices.
            ucTestTDS14042.Visible = TDS14042;
            ucTestIR1.Visible = newIR;

        }
        /// <summary>
        /// Shows or hides the baud-rate label, the baud-rate combo and the panel with the RS232
        /// test buttons together.
        /// </summary>
        private void SetRS232ControlsVisible(bool visible)
        {
            lblBaudRate.Visible = visible;
            cmbBaudrate.Visible = visible;
            panelRSR232TestBtns.Visible = visible;
        }
        /// <summary>
        /// The port label, the port box and the telnet display appear together only for IP devices.
        /// </summary>
        private void SetIPControlsVisible(bool visible)
        {
            lblPortNr.Visible = visible;
            txbPortNr.Visible = visible;
            ucTelnetDisplay1.Visible = visible;
        }
        /// <summary>
        /// Shows or hides the hex/ASCII radios and the CR/LF boxes. When shown, it also sets them
        /// from the device's protocol.
        /// </summary>
        private void SetProtocolControlsVisible(bool visible)
        {
            rdbHex.Visible = visible;
            rdbAscii.Visible = visible;
            chbAddCR.Visible = visible;
            chbAddLF.Visible = visible;

            if (visible)
            {
                // Hex codes carry no text line ending, so the CR and LF boxes are disabled in hex
                // mode.
                if (mSerialDevice.IsHexProtocol)
                {
                    rdbHex.Checked = true;
                    chbAddCR.Enabled = false;
                    chbAddLF.Enabled = false;
                }
                else
                {
                    rdbAscii.Checked = true;
                    chbAddCR.Enabled = true;
                    chbAddLF.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Passes the three button states to the active tester. mSerialTester must already be set.
        /// </summary>
        private void SetTestButtonsEnabled(bool record, bool test, bool delete)
        {
            mSerialTester.SetButtonsEnabled(record, test, delete);
        }
        /// <summary>
        /// Processes pending window messages on the UI thread.
        /// </summary>
        private void ApplicationDoEvents_Handler()
        {
            Application.DoEvents();
        }
        #endregion

        /// <summary>
        /// Gets the result from the window, when it's closed.
        /// </summary>
        /// <returns>The modified device type.</returns>
        public SerialType GetResult()
		{
			// This is the object passed to the constructor, edited in place. After a No for an
			// existing device, the library holds the backup clone and no longer this object.
			return mSerialDevice;
		}

        #endregion

        #region events
        #region KOP
        #region logic
        private void btnOK_Click(object sender, EventArgs e)
        {
            okCancelPanel1.OKButton.Focus();
            // DialogResult is set before Close so that OnClosing takes the OK path.
            DialogResult = DialogResult.OK;
            Close();
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Any result other than OK sends OnClosing down the compare-and-ask path.
            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// When closing with OK, the codes are always saved and SaveIRDBNeeded is always raised.
        /// When closing any other way, empty parts are removed and line endings are reapplied
        /// first, so the comparison with the backup sees the same state a save would produce.
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs e)
        {
            // OK saves without asking, even when nothing changed.
            if (DialogResult == DialogResult.OK)
            {
                // Setting mCodesChanged to true forces SaveIRDBNeeded to be raised in
                // SaveCodesAndExit.
                mCodesChanged = true;
                SaveCodesAndExit();
            }
            else
            {
                // The flag is reset here, and only the comparison with the backup decides whether
                // the user is asked.
                mCodesChanged = false;
                RemoveEmptySerialCodes();
                CheckAddCarriageReturnAndLineFeed();

                // This relies on SerialType.Equals comparing contents. The cleanup above has
                // already run on mSerialDevice.
                if (!mDeviceBackUP.Equals(mSerialDevice))
                {
                    DialogResult result =
                    TTMessageBox.Show(RmTxt.GetString("SaveChanges"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                    if (result == DialogResult.Yes)
                    {
                        // Switching DialogResult to OK makes a Yes answer behave like pressing OK.
                        DialogResult = DialogResult.OK;
                        mCodesChanged = true;
                        SaveCodesAndExit();
                    }
                    else if (result == DialogResult.No)
                    {
                        // On No, a new device is taken out of its brand in the library. An
                        // existing device is replaced there by the clone taken when the form
                        // opened.
                        if (mNewDev)
                        {
                            // The device is looked up by brand name and type name. A new device is
                            // removed so that no unsaved entry is left in the library.
                            SerialLibrary.mSerialBrands[mBrand.mName].mTypes.Remove(mSerialDevice.mName);
                            e.Cancel = false;
                            DialogResult = DialogResult.Cancel;
                        }
                        else
                        {
                            // The backup replaces the edited object under the same type name, so
                            // the library no longer refers to mSerialDevice.
                            SerialLibrary.mSerialBrands[mBrand.mName].mTypes[mSerialDevice.mName] = mDeviceBackUP;
                            e.Cancel = false;
                            DialogResult = DialogResult.Cancel;
                        }
                    }
                    else
                    {
                        // Cancel keeps the form open. The list is refilled because the cleanup
                        // above may have removed empty rows.
                        e.Cancel = true;
                        // The form stays open, and the grids are rebuilt from the tidied model.
                        FillCodeList();
                    }
                }
            }
        }
        /// <summary>
        /// The comment is copied in before cleanup. The amplifier refresh is raised before line
        /// endings are reapplied.
        /// </summary>
        private void SaveCodesAndExit()
        {
            // The comment is copied first so that it is part of the saved device.
            SaveComment();
            // Empty parts and codes are removed and part numbers are renumbered from 1 before
            // anything is raised.
            RemoveEmptySerialCodes();
            // Amplifier listeners are told to refresh their outputs before line endings are
            // reapplied and before the save event.
            if (mSerialDevice is SerialTypeAmplifier) if (RefreshOutputsNeeded != null) RefreshOutputsNeeded(this, new EventArgs());
            // The CR/LF choice from the checkboxes is written into every ASCII code before saving.
            CheckAddCarriageReturnAndLineFeed();
            if (mCodesChanged)
            {
                // The caller saves the database in response to this event.
                if (SaveIRDBNeeded != null) SaveIRDBNeeded(this, new EventArgs());
            }
        }
        private void SaveComment()
        {
            // Takes the comment text from the box into the device.
            mSerialDevice.mComments = txbComment.GetComments();
        }
        #endregion
        #region carriage return/linefeed
        /// <summary>
        /// cr and lf start as true and each code may clear them. The checkboxes therefore end up
        /// checked only if every code agrees on that ending.
        /// </summary>
        private void CheckRemoveCarriageReturnAndLineFeed()
        {
            // Hex devices keep whatever checkbox state they have.
            if (mSerialDevice.IsAsciiProtocol)
            {
                bool cr = true;
                bool lf = true;
                try
                {
                    foreach (SerialCode code in mSerialDevice.mSerialCodes)
                    {
                        // Each code can only clear cr or lf, never set them, so one code without
                        // the ending unchecks that box.
                        code.GetCarriageReturnAndLineFeed(ref cr, ref lf);
                    }
                }
                catch (Exception)
                {
                }

                // Exceptions from a code leave cr and lf as they stood when it threw, and the
                // boxes take those values.
                chbAddCR.Checked = cr;
                chbAddLF.Checked = lf;
            }
        }
        /// <summary>
        /// The line ending chosen in the checkboxes is applied to every code. This only applies to
        /// ASCII devices, and any exception stops the loop without a message.
        /// </summary>
        private void CheckAddCarriageReturnAndLineFeed()
        {
            // Hex devices are skipped, because line endings only apply to ASCII codes.
            if (mSerialDevice.IsAsciiProtocol)
            {
                try
                {
                    foreach (SerialCode code in mSerialDevice.mSerialCodes)
                    {
                        // Applies the current checkbox state to each code. A code that throws
                        // stops the loop for the codes after it.
                        code.CheckCarriageReturnAndLineFeed(chbAddCR.Checked, chbAddLF.Checked);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion
        /// <summary>
        /// Ignored during construction. Otherwise it only marks the codes as changed.
        /// </summary>
        private void Rdb_36_455_CheckedChanged(object sender, EventArgs e)
        {
            if (mCodeEvent) return;
            mCodesChanged = true;
        }
        /// <summary>
        /// The order here matters. When switching to ASCII, the protocol is changed first so that
        /// the ASCII-only line-ending check runs. When switching to hex, the line endings are
        /// applied while the device is still ASCII, and only then is the protocol changed. The list
        /// is rebuilt afterwards because the column layout differs between the two modes.
        /// </summary>
        private void rdbAscii_CheckedChanged(object sender, EventArgs e)
        {
            // The radios change during construction, so the handler does nothing until mCodeEvent
            // is cleared.
            if (mCodeEvent) return;
            // Only rdbAscii is wired, and it fires both when it gains and when it loses the check.
            if (rdbAscii.Checked)
            {
                if (mSerialDevice.CarrierType == CarrierType.RS232_38kHz)
                    mSerialDevice.mProtocolAsString = "ASCII";
                else
                    mSerialDevice.mProtocolAsString = "IPASCII";

                // CR and LF become editable again, and are then set from the codes by the call
                // below.
                chbAddCR.Enabled = true;
                chbAddLF.Enabled = true;
                CheckRemoveCarriageReturnAndLineFeed();
            }
            else
            {
                // This must run while the device is still ASCII, because it does nothing for hex
                // devices.
                CheckAddCarriageReturnAndLineFeed();
                if (mSerialDevice.CarrierType == CarrierType.RS232_38kHz)
                    mSerialDevice.mProtocolAsString = "HEX";
                else
                    mSerialDevice.mProtocolAsString = "IPHEX";

                // The boxes are cleared in hex mode. For IP devices this also clears the tester's
                // endings through their handlers.
                chbAddCR.Checked = false;
                chbAddCR.Enabled = false;
                chbAddLF.Checked = false;
                chbAddLF.Enabled = false;
            }

            // The telnet display is updated even for RS232 devices, where it is hidden.
            ucTelnetDisplay1.IsAsciiComms = rdbAscii.Checked;

            mCodesChanged = true;
            // Rebuilds every tab, because AddRs232Column lays out 145 hex columns or one ASCII
            // column.
            FillCodeList();
        }
        private void cmbBaudrate_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored while the constructor fills the combo.
            if (mCodeEvent) return;
            mCodesChanged = true;

            // The stored value is the item's Index (4 to 7), not the rate itself.
            mSerialDevice.mBaudRate = (byte)((CmbObject)cmbBaudrate.SelectedItem).Index;

            // The tester gets the numeric rate parsed from the item's text, for example 19200.
            ucTestRS232.SetBaudRate(int.Parse(cmbBaudrate.SelectedItem.ToString()));
        }
        private void txbComment_TextChanged(object sender, EventArgs e)
        {
            // The comment text counts as a change only after construction.
            if (mCodeEvent) return;
            mCodesChanged = true;
        }
        #endregion

        #region dgv functions
        /// <summary>
        /// The button states follow the selection. Editable serial codes only allow testing, and
        /// only on part 1 of a code that has a part 1. For recorded codes, a wait row only allows
        /// delete, and test is allowed only on part 1 with recorded data.
        /// </summary>
        private void dtgv_SelectionChanged(object sender, EventArgs e)
        {
            // The grid raising the event is used for the tab check below. The row itself is read
            // through the selected tab.
            DataGridView dtgv = (DataGridView)sender;
            // With no selected row, the buttons keep their previous state.
            DataGridViewRow row = getSelectedDataGridViewRow();
            if (row == null) return;
            // sc can be null for a row without a code. The human-editable branch does not use it.
            SerialCode sc = (SerialCode)row.Tag;

            // Grids on tabs that are not selected also raise SelectionChanged while they are
            // filled. This guard ignores those.
            if (dtgv.Parent == tbcCodes.SelectedTab)
            {
                // Editable serial codes are typed rather than recorded, so record and delete stay
                // disabled there.
                if (mSerialDevice.UsesHumanEditableCodes)
                {
                    // Test is enabled only on part 1 of a code that has a part 1, so the whole
                    // code is sent from its start.
                    if (IsRowForFirstCodePart(row) && getSelectedSerialCode().HasCodeForNr(1))
                        SetTestButtonsEnabled(false, true, false);
                    else
                        SetTestButtonsEnabled(false, false, false);
                }
                else
                {
                    // Wait rows hold no bytes, so only delete applies to them.
                    if (!IsRowForWaitCode(row))
                    {
                        // A part with recorded bytes can be deleted. A part without bytes can only
                        // be recorded.
                        if (sc != null && sc.GetLengthForSerialCodePart((int)row.HeaderCell.Tag) > 0)
                        {
                            // Test is enabled only on part 1, as it sends the whole code.
                            if (IsRowForFirstCodePart(row))
                                SetTestButtonsEnabled(true, true, true);
                            else
                                SetTestButtonsEnabled(true, false, true);
                        }
                        else
                        {
                            SetTestButtonsEnabled(true, false, false);
                        }
                    }
                    else
                    {
                        SetTestButtonsEnabled(false, false, true);
                    }
                    // The preview follows the selected part for recorded-code devices only.
                    ucIRCodePreview1.SetIRCodePart(sc.GetCodeForNr((int)row.HeaderCell.Tag));
                }
            }
        }
        /// <summary>
        /// Wait rows are recognised by the "WAIT" tag on cell 1, which AddDataGridRow and
        /// AddWaitCellToRow set.
        /// </summary>
        private bool IsRowForWaitCode(DataGridViewRow row)
        {
            // A row without a code is never a wait row.
            if (row == null || row.Tag == null) return false;
            else return ("WAIT".Equals(row.Cells[1].Tag.ToString()));
        }
        /// <summary>
        /// Rows without a code count as not first, whatever their header tag holds.
        /// </summary>
        private bool IsRowForFirstCodePart(DataGridViewRow row)
        {
            if (row == null || row.Tag == null) return false;
            else return (int)row.HeaderCell.Tag == 1;
        }
        /// <summary>
        /// Commits each edit immediately so that the model follows every keystroke and combo
        /// change, not just the end of the edit.
        /// </summary>
        private void dtgv_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Edits made while mCodeEvent is true are not pushed into the model.
            if (mCodeEvent) return;
            DataGridView dtgv = (DataGridView)sender;
            if (dtgv.IsCurrentCellDirty)
            {
                DataGridViewCell cell = dtgv.CurrentCell;
                // The model is updated from the edited value before CommitEdit, which is why
                // DataGridViewCellEdited reads EditedFormattedValue.
                DataGridViewCellEdited(cell);
                dtgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
        /// <summary>
        /// The grid reuses its editing control. The handler is removed before it is added so that
        /// it is never attached twice.
        /// </summary>
        private void dtgv_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            try
            {
                // Only wait rows use a combo cell, so only wait selections reach
                // cmb_SelectedIndexChanged. Other editors are left alone.
                ComboBox cmb = e.Control as ComboBox;
                if (cmb != null)
                {
                    cmb.SelectedIndexChanged -= new EventHandler(cmb_SelectedIndexChanged);
                    cmb.SelectedIndexChanged += new EventHandler(cmb_SelectedIndexChanged);
                    return;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stores the chosen wait time on the part as a loop count through GetLoopFromIndex.
        /// </summary>
        private void cmb_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The wait combo belongs to the selected row, so that row identifies the code and the
            // part.
            DataGridViewRow row = getSelectedDataGridViewRow();
            DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)row.Cells[1];
            ComboBox cmb = (ComboBox)sender;
            SerialCode sc = (SerialCode)row.Tag;
            int volgnr = (int)row.HeaderCell.Tag;
            SerialCodePart scp = sc.GetCodeForNr(volgnr);
            // GetLoopFromIndex maps the combo position to the stored value. For example, index 2
            // ("Wait 300 ms") stores 6.
            scp.SetWaitByte(GetLoopFromIndex(cmb.SelectedIndex));
            // Puts the chosen text into the cell straight away, so the grid shows the new wait
            // time.
            cell.Value = cmb.SelectedItem;
        }
        /// <summary>
        /// Handles copy (Ctrl+C or Ctrl+Insert), paste (Ctrl+V or Shift+Insert) and clearing
        /// (Delete or Backspace). It is attached to every code grid.
        /// </summary>
        private void dtgv_KeyDown(object sender, KeyEventArgs e)
        {
            DataGridView dtgv = (DataGridView)sender;
            if (e.Control && (e.KeyCode == Keys.C || e.KeyCode == Keys.Insert))
            {
                // Editable codes put the grid object itself on the clipboard under the custom
                // format "ttSerialCode". Recorded codes use the grid's own clipboard content,
                // without header text as set in the column setup.
                if (mSerialDevice.UsesHumanEditableCodes)
                    Clipboard.SetData("ttSerialCode", dtgv);
                else
                    Clipboard.SetDataObject(dtgv.GetClipboardContent());
            }
            // Pasting is handled in two ways. Editable serial codes are pasted as tab- and
            // line-separated text into the cells. Recorded IR-style codes are pasted as one byte
            // sequence into the selected part.
            if ((e.Control && e.KeyCode == Keys.V) || (e.Shift && e.KeyCode == Keys.Insert))
            {
                // str stays empty when the clipboard holds no text, and the editable paste then
                // writes one empty field into the top-left cell.
                string str = "";

                if (Clipboard.ContainsText())
                {
                    str = Clipboard.GetText(TextDataFormat.Text);
                    // The text is read a second time only when the first read came back empty.
                    if (str.Equals("")) str = Clipboard.GetText(TextDataFormat.Text);
                }
                //Tabel met RS232 codes
                if (mSerialDevice.UsesHumanEditableCodes)
                {
                    // The paste is anchored at the top-left cell of the selection, that is, the
                    // lowest row and column index among the selected cells. Each line fills one
                    // row and each tab-separated field fills the next column.
                    string[] textln = str.Split(new string[] { "\r\n" }, StringSplitOptions.None);

                    // X and Y start at -1 and take the first selected cell's values, then any
                    // smaller ones.
                    int Y = -1;
                    int X = -1;
                    foreach (DataGridViewCell cell in dtgv.SelectedCells)
                    {
                        if (cell.RowIndex < Y || Y == -1) Y = cell.RowIndex;
                        if (cell.ColumnIndex < X || X == -1) X = cell.ColumnIndex;
                    }

                    //Voor alles dat gekopieerd is
                    for (int rowincrementer = 0; rowincrementer < textln.Length; rowincrementer++)
                    {
                        // dgvcell remembers the last cell written in this row, so the model is
                        // updated once per pasted line.
                        DataGridViewCell dgvcell = null;
                        // Fields within a line are tab-separated. For example, "0A\t1B" fills two
                        // adjacent columns.
                        string[] textRows = textln[rowincrementer].Split('\t');
                        try
                        {
                            // Wait rows are skipped and column 0 is never written. Cells past the
                            // end of the grid are dropped by the inner catch.
                            if (!dtgv.Rows[Y + rowincrementer].Cells[1].Tag.ToString().Equals("WAIT"))
                            {
                                // Each field fills the next column to the right, starting at
                                // column X.
                                for (int incrementer = 0; incrementer < textRows.Length;incrementer++)
                                {
                                    try
                                    {
                                        DataGridViewCell selectedCell = dtgv.Rows[Y + rowincrementer].Cells[X + incrementer];
                                        // Column 0 is the chain-picture button column and is never
                                        // pasted into.
                                        if (selectedCell != null && selectedCell.ColumnIndex != 0)
                                        {
                                            // The text is written as it was pasted.
                                            // DataGridViewCellEdited then parses the row.
                                            selectedCell.Value = textRows[incrementer];
                                            dgvcell = selectedCell;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                            // DataGridViewCellEdited runs once per row, on the last cell written.
                            // It re-reads the whole row, so one call covers every pasted field.
                            if (dgvcell != null) DataGridViewCellEdited(dgvcell);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else
                {
                    // A paste into recorded codes needs a selected row with a code.
                    DataGridViewRow row = getSelectedDataGridViewRow();
                    if (row == null) return;
                    string code = "";
                    SerialCode sc = (SerialCode)row.Tag;
                    // The length of the selected part decides whether an existing recording would
                    // be replaced.
                    int length = sc.GetLengthForSerialCodePart((int)row.HeaderCell.Tag);
                    if (sc != null && length > 0)
                    {
                        // Button2 makes No the default, as when recording over a part.
                        if (TTMessageBox.Show(this, RmTxt.GetString("code_already_exist"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;
                        code = (string)row.Cells[1].Value;
                        mCodesChanged = true;
                    }
                    // Starts empty, so a failed hex parse ends in the too-short message below.
                    List<byte> codedata = new List<byte>();
                    
                    // With this prefix, the clipboard holds decimal byte values separated by ';'
                    // after the 10-character tag. For example, "TT_IRCODE:1;2;3" yields the bytes
                    // 1, 2, 3. Any other text is parsed as hex by the code itself.
                    if (str.StartsWith("TT_IRCODE:"))
                    {
                        // Removes the 10-character "TT_IRCODE:" prefix.
                        str = str.Substring(10);
                        // RemoveEmptyEntries skips empty fields, so "1;;2;" gives the bytes 1 and
                        // 2.
                        string[] codes = str.Split(new char[]{';'},StringSplitOptions.RemoveEmptyEntries);
                        foreach (string singleCode in codes)
                            codedata.Add(Byte.Parse(singleCode));
                    }
                    else
                    {
                        try
                        {
                            // The code parses the hex text into bytes. An
                            // InvalidClipBoardDataException shows its message, and the empty list
                            // then leads to the too-short message.
                            codedata = sc.GetIRCodeFromHexString(str);
                        }
                        catch (InvalidClipBoardDataException ex)
                        {
                            TTMessageBox.Show(ex.Message);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // For the two TDS output types, a pasted code is limited to 253 bytes. Fewer
                    // than 8 bytes, or 0xFF in any of the leading bytes, is reported as no
                    // recorded code and nothing is stored.
                    if ((mSerialDevice.SerialOutputType == SerialOutputType.TDS14042 || mSerialDevice.SerialOutputType == SerialOutputType.TDS14068) && codedata.Count > 253)
                        MessageBox.Show(this, RmTxt.GetString("code_to_long"));
                    else if (codedata.Count < 8)
                        MessageBox.Show(this, RmTxt.GetString("no_code_recorded"));
                    else if (codedata[0] == 0xFF || codedata[1] == 0xFF || codedata[2] == 0xFF || codedata[3] == 0xFF || codedata[4] == 0xFF || codedata[5] == 0xFF || codedata[6] == 0xFF || codedata[7] == 0xFF || codedata[8] == 0xFF)
                        MessageBox.Show(this, RmTxt.GetString("no_code_recorded"));
                    else
                    {
                        // This branch only runs for devices without human-editable codes.
                        if (!mSerialDevice.UsesHumanEditableCodes)
                        {
                            // The pasted bytes replace the selected part, as indicated by the
                            // row's header tag.
                            sc.SetCodeBytesForSerialCodePartFromCopy((int)row.HeaderCell.Tag, codedata.ToArray());

                            // The time cell and the preview are refreshed for the replaced part.
                            if (sc != null) row.Cells[2].Value = sc.GetTimeForSerialCodePart((int)row.HeaderCell.Tag).ToString() + " mS";
                            ucIRCodePreview1.SetIRCodePart(sc.GetCodeForNr((int)row.HeaderCell.Tag));
                        }
                        // A stored code enables record, test and delete on the active tester.
                        SetTestButtonsEnabled(true, true, true);
                        MessageBox.Show(this, RmTxt.GetString("code_opgenomen"));
                        // Marks the codes as changed once the paste has been stored.
                        mCodesChanged = true;
                    }
                }
            }
            else if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                // Laat alle geselecteerde cellen leeg
                foreach (DataGridViewCell cell in dtgv.SelectedCells)
                {
                    // Wait rows are skipped. Their combo cell keeps its value.
                    if (!cell.DataGridView.Rows[cell.RowIndex].Cells[1].Tag.Equals("WAIT"))
                    {
                        // Each cleared cell is written back to the model on its own. For hex rows,
                        // clearing a middle byte ends the code at that gap.
                        cell.Value = "";
                        DataGridViewCellEdited(cell);
                    }
                }
            }
        }
        /// <summary>
        /// Having a handler attached, even an empty one, stops the grid from showing its default
        /// error dialog for cell values it cannot format or parse.
        /// </summary>
        private void dtgv_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }
        /// <summary>
        /// Any mouse button on column 0, the chain column, opens the same menu as a right-click on
        /// the row header.
        /// </summary>
        private void dtgv_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex != 0) return;
            ShowAddMenu(sender, e);
        }

        /// <summary>
        /// Only a right-click on the row header opens the menu.
        /// </summary>
        private void dtgv_RowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ShowAddMenu(sender, e);
            }
        }

        /// <summary>
        /// Column 0 draws a chain picture that shows where a part sits in its code. Part 1 of a
        /// code that has more parts gets the top link. A code with a single part gets the
        /// horizontal link, shifted by 2 px. Part 10, which is the maximum, or the last part of a
        /// code gets the bottom link, and parts in between get the vertical link.
        /// </summary>
        private void dtgv_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only column 0 of data rows is custom-painted. Every other cell is painted by the
            // grid.
            if (e.ColumnIndex != 0 || e.RowIndex < 0) return;
            // Background and border are painted here, and the button content is replaced by the
            // image below.
            e.Paint(e.CellBounds, DataGridViewPaintParts.Background);
            e.Paint(e.CellBounds, DataGridViewPaintParts.Border);
            DataGridView dgv = sender as DataGridView;
            SerialCode sc = (SerialCode)dgv.Rows[e.RowIndex].Tag;
            // Column 0 is always the button column added in CreateDataGridView.
            DataGridViewButtonCell cell = dgv[0, e.RowIndex] as DataGridViewButtonCell;
            cell.FlatStyle = FlatStyle.Standard;
            Image img;
            int offset = 0;

            // The header tag holds the part number, from 1 to 10.
            int volgnr = (int)dgv.Rows[e.RowIndex].HeaderCell.Tag;

            if (volgnr == 1)
            {
                // A row whose code has two or more parts starts with the top link.
                if (sc == null || sc.GetCodePartCount() > 1)
                    img = (Image)RsmPic.GetObject("Chain_top");
                else
                {
                    img = (Image)RsmPic.GetObject("Chain_horizontal");
                    // The single-link image is drawn 2 px lower and 2 px to the right.
                    offset = 2;
                }
            }
            else if (volgnr == 10)
            {
                img = (Image)RsmPic.GetObject("Chain_bottom");
            }
            else
            {
                // A middle part of a 4-part code, with a part number of 2 or 3, gets the vertical
                // link. Part 4 gets the bottom link.
                if (sc.GetCodePartCount() > volgnr)
                    img = (Image)RsmPic.GetObject("Chain_vertical");
                else
                    img = (Image)RsmPic.GetObject("Chain_bottom");
            }

            // The image is drawn at the top-left of the cell plus the offset.
            e.Graphics.DrawImage(img, e.CellBounds.Left + offset, e.CellBounds.Top + offset);
            // Handled stops the grid from painting the button over the image.
            e.Handled = true;
        }
        private void DeleteCodeOnRow_Click(object sender, EventArgs e)
        {
            // Acts on the row that ShowAddMenu stored.
            DeleteCodePart(mRightClickedRow);
        }
        /// <summary>
        /// When the deleted part is not the first of its code, the row above is selected after the
        /// refill, because the deleted row's index no longer points at the same code.
        /// </summary>
        private void DeleteCodePart(DataGridViewRow row)
        {
            // Nothing is deleted when no row is selected or right-clicked.
            if (row == null) return;
            mCodesChanged = true;
            DataGridView dtgv = row.DataGridView;
            int volgnr = (int)row.HeaderCell.Tag;
            int rowindex = row.Index;
            // For example, deleting part 3 on row 7 selects row 6, part 2 of the same code.
            // Deleting part 1 keeps the same index.
            if (volgnr > 1) rowindex--;
            SerialCode sc = (SerialCode)row.Tag;
            // The part is removed from the model first, and the grid is then rebuilt from it.
            sc.DeleteCodePart(volgnr);
            ReFillDataGridView(dtgv, sc, rowindex);
        }
        /// <summary>
        /// The four add handlers pass above or below on to AddWait or AddCode.
        /// </summary>
        private void AddWaitAbove_Click(object sender, EventArgs e)
        {
            AddWait(true);
        }
        private void AddWaitBelow_Click(object sender, EventArgs e)
        {
            AddWait(false);
        }
        private void AddCodeAbove_Click(object sender, EventArgs e)
        {
            AddCode(true);
        }
        private void AddCodeBelow_Click(object sender, EventArgs e)
        {
            AddCode(false);
        }
        /// <summary>
        /// panel1 contains the read-only summary box on the Summary tab.
        /// </summary>
        private void panel1_Click(object sender, EventArgs e)
        {
            // Only acts when CutPointer is above 0. The part is then truncated to that length and
            // its time is refreshed.
            if (CutPointer > 0)
            {
                DataGridViewRow row = getSelectedDataGridViewRow();
                if (row == null) return;
                SerialCode sc = (SerialCode)row.Tag;
                if (sc == null) return;
                int volgnr = (int)row.HeaderCell.Tag;
                // Cuts the selected part to CutPointer bytes. The row's time cell is then
                // refreshed.
                sc.SetLengthForSerialCodePart(volgnr, CutPointer);
                row.Cells[2].Value = sc.GetTimeForSerialCodePart(volgnr).ToString() + "ms";
                mCodesChanged = true;
            }
        }
        #endregion

        #region filling in codes
        private void SetFeedBackVisual()
        {
            // Whether feedback codes are supported comes from the device itself.
            bool visible = mSerialDevice.SupportsFeedBackCodes();
            chbFeedback.Visible = visible;
            btnReceiveCodes.Visible = visible;
        }
        /// <summary>
        /// Rebuilds every code tab from scratch. Grids, their handlers and their selection are
        /// created anew, and the designer's placeholder tabs are cleared on the first call.
        /// </summary>
        private void FillCodeList()
        {
            // After a rebuild the first tab is selected, and any earlier tab selection is lost.
            tbcCodes.TabPages.Clear();
            // This list's order becomes the tab order. ShowFormBatchRecord relies on the two
            // matching.
            List<CodeCollection> cCollList = mSerialDevice.GetCodeCollectionList();

            foreach (CodeCollection coll in cCollList)
            {
                DataGridView tempDGV = AddTabPageAndDataGridView(coll);
                FillDataGridView(tempDGV, coll);
            }
        }
        /// <summary>
        /// Rows are coloured per code rather than per row, so all parts of one code share a colour
        /// and the colour only alternates between codes.
        /// </summary>
        private void FillDataGridView(DataGridView dtgv, CodeCollection codeCollection)
        {
            // Rows are added with layout suspended and resumed once at the end.
            dtgv.SuspendLayout();
            // The grid is emptied first, so the method can also refill an existing grid.
            dtgv.Rows.Clear();
            Color kleur = SystemColors.Control;
            foreach (CodeDescription codeDescription in codeCollection.CodeDescriptions)
            {
                // One call can add several rows, one per part, all in the same colour.
                AddDataGridRow(codeDescription.Name, dtgv, codeCollection.Index, kleur, codeDescription.DeviceType);
                // The colours alternate Control, Window, Control and so on, one colour per code.
                kleur = (kleur == SystemColors.Control) ? SystemColors.Window : SystemColors.Control;
            }
            // The row header shows the code names, so its width is fitted to the longest one.
            dtgv.AutoResizeRowHeadersWidth(DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders);
            dtgv.ResumeLayout();
        }
        private DataGridView AddTabPageAndDataGridView(CodeCollection codeCollection)
        {
            // The tab caption is the collection name, and its Tag holds the collection index as
            // text.
            TabPage tabPage = new TabPage(codeCollection.Name);

            tabPage.Tag = codeCollection.Index.ToString();
            tbcCodes.TabPages.Add(tabPage);

            // The new grid already has column 0 (chain button) and column 1 (display name). The
            // columns added below start at 2.
            DataGridView dtgv = CreateDataGridView();
            tabPage.Controls.Add(dtgv);

            // Editable serial codes get text columns. Recorded codes get one read-only length
            // column.
            if (mSerialDevice.UsesHumanEditableCodes)
                AddRs232Column(dtgv);
            else
                AddIrCodeColumn(dtgv);

            return dtgv;
        }
        /// <summary>
        /// Adds the byte-entry columns, laid out for hex or ASCII. It is only used for devices
        /// whose codes are typed by the user.
        /// </summary>
        private void AddRs232Column(DataGridView dtgv)
        {
            // The key handler is attached here rather than in CreateDataGridView, so a grid only
            // gets it once its columns are chosen.
            dtgv.KeyDown += new KeyEventHandler(dtgv_KeyDown);
            dtgv.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            // The hex layout has 145 columns of two characters each, one byte per column. The
            // ASCII layout has a single column of up to 143 characters.
            if (mSerialDevice.IsHexProtocol)
            {

                // Hex bytes go in columns 2 to 146, so a part holds at most 145 bytes in this
                // layout.
                for (int column = 0; column < 145; column++)
                {
                    DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                    col.CellTemplate.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                    col.FillWeight = 100;
                    // Two characters per cell cover one byte, from 00 to FF.
                    col.MaxInputLength = 2;
                    col.Width = 30;
                    col.SortMode = DataGridViewColumnSortMode.NotSortable;
                    col.HeaderText = (column + 1).ToString();
                    dtgv.Columns.Add(col);
                }
            }
            else
            {
                DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                col.FillWeight = 100;
                // 143 characters of ASCII text in one cell become up to 143 bytes.
                col.MaxInputLength = 143;
                col.Width = 2000;
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
                // The column header shows the current protocol string, for example ASCII or
                // IPASCII.
                col.HeaderText = mSerialDevice.mProtocolAsString;
                dtgv.Columns.Add(col);
            }
        }
        /// <summary>
        /// Adds the single read-only column that shows a recorded part's duration.
        /// </summary>
        private void AddIrCodeColumn(DataGridView dtgv)
        {
            dtgv.KeyDown += new KeyEventHandler(dtgv_KeyDown);
            dtgv.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            // Single selection keeps recording, testing and pasting on one part at a time.
            dtgv.MultiSelect = false;
            be.cyladex.prosoft.avsoft.avsoft.classes.DataGridViewIrCodeColumn col = new be.cyladex.prosoft.avsoft.avsoft.classes.DataGridViewIrCodeColumn();
            col.FillWeight = 100;
            // The duration is derived from the recording and cannot be typed in.
            col.ReadOnly = true;
            col.Width = 300;
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
            col.HeaderText = "Length";
            dtgv.Columns.Add(col);
        }
        /// <summary>
        /// Rebuilds only the collection whose index equals the code's zone or source number and
        /// whose first description has the code's device type. Afterwards it reselects rowindex and
        /// restores the scroll position so the user keeps their place. rowindex must still exist
        /// after the rebuild.
        /// </summary>
        private void ReFillDataGridView(DataGridView dtgv, SerialCode sc, int rowindex)
        {
            // The scroll position is saved before the rows are replaced, and restored at the end.
            int firstRow = dtgv.FirstDisplayedScrollingRowIndex;

            // The loop only refills collections whose index and first device type match the code.
            // That grid is the one passed in, not one looked up from the collection.
            List<CodeCollection> cCollList = mSerialDevice.GetCodeCollectionList();
            foreach (CodeCollection coll in cCollList)
                if (coll.Index == sc.mZoneSourceNr && sc.mDevType == coll.CodeDescriptions[0].DeviceType)
                    FillDataGridView(dtgv, coll);
            // The old selection is cleared, and rowindex is selected on its own.
            dtgv.ClearSelection();
            dtgv.Rows[rowindex].Selected = true;
            dtgv.FirstDisplayedScrollingRowIndex = firstRow;
        }
        /// <summary>
        /// Builds one row with cells for all columns of the grid, in the given colour.
        /// </summary>
        private DataGridViewRow CreateRowForDatagrid(DataGridView dtgv, Color kleur)
        {
            DataGridViewRow row = new DataGridViewRow();
            // CreateCells uses the grid's columns, so the row has the same cell count and cell
            // types as the grid.
            row.CreateCells(dtgv);

            DataGridViewCellStyle rs = new DataGridViewCellStyle();
            rs.BackColor = kleur;
            row.DefaultCellStyle = rs;
            return row;
        }
        /// <summary>
        /// Adds one row per part. The code name appears only on part 1. HeaderCell.Tag holds the
        /// part number and Cells[1].Tag holds the direction. The rest of the form depends on both
        /// tags. A code with no parts gets an empty row instead.
        /// </summary>
        private void AddDataGridRow(string name, DataGridView dtgv, int nr, Color kleur, string device)
        {
            // An exception in any part drops the remaining rows of this code, without a message.
            try
            {
                SerialCode sc = mSerialDevice.GetSerialCode(name, nr, false);
                // A code that exists but has no parts also gets an empty row, and with it a new
                // SND part.
                if (sc != null && sc.GetCodePartCount() > 0)
                {
                    // Part numbers are 1-based, matching GetCodeForNr and the header tags.
                    for (int i = 1; i <= sc.GetCodePartCount(); i++)
                    {
                        DataGridViewRow row = CreateRowForDatagrid(dtgv, kleur);
                        // The header tag is set on every row, and each grid helper reads it as an
                        // int.
                        row.HeaderCell.Tag = i;
                        if (i == 1) row.HeaderCell.Value = name;
                        row.Tag = sc;
                        // Every part row shows the code's display name. SetDisplayNameForCode
                        // later blanks the rows that hold no bytes.
                        row.Cells[1].Value = sc.DispName;
                        // Cell 1's tag holds the part's direction, for example "SND" or "WAIT".
                        // Wait-row detection depends on it.
                        row.Cells[1].Tag = sc.GetDirectionForSerialCodePart(i);

                        SerialCodePart scp = sc.GetCodeForNr(i);
                        if (scp.mDirection.Equals("WAIT"))
                        {
                            // The wait value is shown by the combo that replaces cell 1.
                            AddWaitCellToRow(row, scp.GetWaitByte());
                        }
                        else if (mSerialDevice.UsesHumanEditableCodes)
                        {
                            if (mSerialDevice.IsHexProtocol)
                            {
                                // A part without bytes leaves its hex cells empty.
                                byte[] codebytes = sc.GetBytesForSerialCodePart(i);
                                if (codebytes != null)
                                {
                                    // Hex bytes go into columns 2 onwards, one byte per cell. A
                                    // code longer than the columns available throws, and the catch
                                    // below drops the whole row.
                                    for (int byteIndex = 0; byteIndex < codebytes.Length; byteIndex++)
                                        row.Cells[byteIndex + 2].Value = codebytes[byteIndex].ToString("X");
                                }
                            }
                            else
                            {
                                string s = "";
                                // An empty ASCII part leaves cell 2 blank.
                                int length = sc.GetLengthForSerialCodePart(i);
                                if (length > 0)
                                {
                                    byte[] codebytes = sc.GetBytesForSerialCodePart(i);
                                    // Bytes are decoded as ASCII, so values above 0x7F show as
                                    // '?'.
                                    s = Encoding.ASCII.GetString(codebytes);
                                    row.Cells[2].Value = s;
                                }
                            }
                        }
                        else
                        {
                            // A part with a time of 0 counts as not recorded.
                            int time = sc.GetTimeForSerialCodePart(i);
                            if (time > 0) row.Cells[2].Value = time.ToString() + "mS";
                            else row.Cells[2].Value = "NOT RECORDED";
                        }

                        // Sets whether the display name can be edited for this part: wait parts
                        // stay editable, and AMP codes for any zone other than 1 are read-only.
                        row.Cells[1].ReadOnly = CheckDisplayNameDisabled(sc, i);

                        dtgv.Rows.Add(row);
                    }
                }
                else
                {
                    AddEmptyDataGridRow(dtgv, sc, name, kleur, device, nr.ToString());
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The return value is used as ReadOnly for the display-name cell.
        /// </summary>
        private bool CheckDisplayNameDisabled(SerialCode sc, int volgnr)
        {
            if (sc.GetDirectionForSerialCodePart(volgnr).Equals("WAIT"))
                return false;
            else if (sc.mDevType == "AMP" && sc.mZoneSourceNr != 1)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Adds a code in zone 1 with device type "OTH".
        /// </summary>
        private void AddDataGridRow(string name, DataGridView dtgv, Color kleur)
        {
            AddDataGridRow(name, dtgv, 1, kleur, "OTH");
        }
        /// <summary>
        /// Turns a row into a wait row: cells 2 onwards become read-only, and cell 1 becomes the
        /// wait combo tagged "WAIT".
        /// </summary>
        private void AddWaitCellToRow(DataGridViewRow row, int time)
        {
            for (int i = 2; i < row.Cells.Count; i++)
            {
                row.Cells[i].ReadOnly = true;
            }

            // time is the stored wait value, and CreateWaitCell picks the matching combo item.
            DataGridViewComboBoxCell cb = CreateWaitCell(time);

            // Replacing cell 1 drops the text cell, so the "WAIT" tag is set on the new combo
            // cell.
            row.Cells[1] = cb;
            row.Cells[1].Tag = "WAIT";
        }
        /// <summary>
        /// Makes sure every described code has a row. If the code does not exist yet it is created,
        /// and it always gets a first "SND" part. After this, every row carries a code and part
        /// number 1.
        /// </summary>
        private void AddEmptyDataGridRow(DataGridView dtgv, SerialCode sc, string name, Color kleur, string device, string zoneNr)
        {
            // The row is built with the colour of its code, like the rows of a code with parts.
            DataGridViewRow row = CreateRowForDatagrid(dtgv, kleur);
            if (!mSerialDevice.UsesHumanEditableCodes)
            {
                row.Cells[2].Value = "NOT RECORDED";
            }
            // An existing code with no parts keeps its display name. A missing code is created
            // under the given name, device type and zone.
            if (sc != null)
            {
                row.Cells[1].Value = sc.DispName;
            }
            else
            {
                sc = mSerialDevice.AddSerialCode(name, device, zoneNr);
            }

            // The new part has no bytes. RemoveEmptySerialCodes removes it again if nothing is
            // recorded or typed into it.
            sc.AddSerialCodePart(mSerialDevice.SerialOutputType, "SND", 1, null, true);
            row.Tag = sc;
            // The row is tagged as an SND part so that wait-row checks pass over it.
            row.Cells[1].Tag = "SND";
            row.HeaderCell.Tag = 1;
            row.HeaderCell.Value = name;

            // The display name follows the same read-only rule as rows built from existing parts.
            row.Cells[1].ReadOnly = CheckDisplayNameDisabled(sc, 1);

            // The row is added to the grid last, once its tags and read-only state are set.
            dtgv.Rows.Add(row);
        }
        /// <summary>
        /// Writes a grid edit back to the SerialCode. Wait rows are left to the combo handler,
        /// which is why the method returns early for them. Every exception is swallowed, so a
        /// failed edit leaves the model unchanged without any message.
        /// </summary>
        private void DataGridViewCellEdited(DataGridViewCell cell)
        {
            try
            {
                // The change flag is set before the checks below, so any call into this method
                // marks the codes as changed.
                mCodesChanged = true;
                // Collects the bytes for the edited part, built from every byte cell of the row
                // and not only the edited one.
                List<byte> _ByteShippedToPort = new List<byte>();
                DataGridViewRow row = cell.DataGridView.Rows[cell.RowIndex];

                SerialCode sc = (SerialCode)row.Tag;

                // Wait rows are handled by cmb_SelectedIndexChanged, so this method returns here
                // for them.
                if (row.Cells[1].Tag.ToString().Equals("WAIT"))
                {
                    return;
                }

                if (mSerialDevice.UsesHumanEditableCodes)
                {
                    if (mSerialDevice.IsHexProtocol)
                    {
                        // Only the byte columns (2 and up) are checked as hex. Column 1 holds the
                        // display name.
                        if (cell.ColumnIndex > 1)
                        {
                            if (cell.EditedFormattedValue != null)
                            {
                                string celvalue = cell.EditedFormattedValue.ToString();
                                string str = new string(celvalue.ToCharArray());
                                bool validated = false;
                                // Drops characters from the end until the text parses as hex. For
                                // example, "1G" becomes "1", and a value with no valid leading hex
                                // ends as "".
                                while (!validated && str.Length > 0)
                                {
                                    try
                                    {
                                        // The parsed value is thrown away. Parse is only used to
                                        // test whether the text is valid hex.
                                        int parsed = int.Parse(str, NumberStyles.HexNumber);
                                        validated = true;
                                    }
                                    catch (Exception)
                                    {
                                        validated = false;
                                        str = str.Substring(0, str.Length - 1);
                                    }
                                }
                                // The corrected text is pushed back into the open editor.
                                // mCodeEvent is raised around this so that the dirty-state event
                                // fired by the write does not run this method again.
                                if (!str.Equals(celvalue))
                                {
                                    // With two characters per cell, at most two trimming steps are
                                    // needed before the text is valid or empty.
                                    mCodeEvent = true;
                                    cell.Value = str;
                                    cell.DataGridView.RefreshEdit();
                                    // EndEdit followed by BeginEdit reopens the editor with the
                                    // corrected text, so the user keeps editing the same cell.
                                    cell.DataGridView.EndEdit();
                                    cell.DataGridView.BeginEdit(false);
                                    mCodeEvent = false;
                                }
                            }
                        }
                        // Bytes are collected from column 2 onwards and stop at the first empty
                        // cell. A gap therefore ends the code, and any later cells are ignored.
                        for (int column = 2; column < row.Cells.Count; column++)
                        {
                            // For example, cells "0A", "1B", "" and "FF" give the bytes 0x0A and
                            // 0x1B. The trailing FF is not stored.
                            if (row.Cells[column].EditedFormattedValue != null && !row.Cells[column].EditedFormattedValue.ToString().Equals(""))
                            {
                                // Two hex digits always fit in a byte, so the cast cannot lose
                                // bits.
                                _ByteShippedToPort.Add((byte)int.Parse(row.Cells[column].EditedFormattedValue.ToString(), NumberStyles.HexNumber));
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            byte[] temp = null;
                            // The whole ASCII text of cell 2 becomes the part's bytes.
                            if (row.Cells[2].EditedFormattedValue != null)
                            {
                                temp = Encoding.ASCII.GetBytes(row.Cells[2].EditedFormattedValue.ToString());

                                for (int byteIndex = 0; byteIndex < temp.Length; byteIndex++)
                                    _ByteShippedToPort.Add(temp[byteIndex]);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // An empty result stores an empty array for the part, which
                    // RemoveEmptySerialCodes removes on close.
                    int volgnr = (int)row.HeaderCell.Tag;
                    sc.SetCodeBytesForSerialCodePart(volgnr, _ByteShippedToPort.ToArray());
                }
                // Column 1 is the display name. For "SELECT SRC" codes, a display name left empty
                // after a byte edit is filled with the device's default name.
                if (cell.ColumnIndex == 1)
                {
                    // A display-name edit goes through the device, so every row showing this code
                    // is updated.
                    string value = row.Cells[1].EditedFormattedValue.ToString();
                    SetDisplayNameForCode(sc, value);
                }
                else if (sc.mName.StartsWith("SELECT SRC"))
                {
                    // The default name is filled in only when the name is empty in the code or in
                    // the row.
                    if (sc.DispName == "" || row.Cells[1].Value == null || row.Cells[1].Value.ToString() == "")
                    {
                        // The device supplies the default name for the code.
                        SetDisplayNameForCode(sc, mSerialDevice.GetDefaultDisplayNameForCode(sc));
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The same SerialCode can appear on several rows and tabs, so every row is refreshed. A
        /// row whose part has no bytes shows an empty name rather than the shared one.
        /// </summary>
        private void SetDisplayNameForCode(SerialCode sc, string dispname)
        {
            // The rows are refreshed only when the device accepts the name.
            if (mSerialDevice.SetDisplayNameForCode(sc, dispname))
            {
                // Voor alle tabpages
                foreach (TabPage tp in tbcCodes.TabPages)
                {
                    // Every tab's single grid is scanned, because the same code can be shown on
                    // more than one tab.
                    DataGridView dtgv = (DataGridView)tp.Controls[0];
                    // Voor alle rijen in tabpage
                    foreach (DataGridViewRow row in dtgv.Rows)
                    {
                        try
                        {
                            if (row.Tag != null)
                            {
                                SerialCode currentSc = (SerialCode)row.Tag;
                                // Each row's own part decides whether that row shows the shared
                                // name.
                                int volgnr = (int)row.HeaderCell.Tag;
                                SerialCodePart scp = currentSc.GetCodeForNr(volgnr);
                                // Wait rows keep their combo and are not renamed.
                                if (scp != null && !scp.IsWaitCode)
                                {
                                    if (scp.GetCodeBytes() != null && scp.GetCodeBytes().Length != 0)
                                        row.Cells[1].Value = currentSc.DispName;
                                    else
                                        row.Cells[1].Value = "";
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds an empty SND part next to the right-clicked row.
        /// </summary>
        private void AddCode(bool above)
        {
            AddCodeOrWait(above, "SND", null);
        }
        /// <summary>
        /// Adds a wait part next to the right-clicked row.
        /// </summary>
        private void AddWait(bool above)
        {
            // The two bytes are the default payload of a new wait part. The wait combo reads the
            // value back through GetWaitByte and maps it with getIndexFromLoop, so any value other
            // than 2, 4, 6, 8 or 10 is shown as "Wait 1 s".
            AddCodeOrWait(above, "WAIT", new byte[] { 0xB4, 0x02 });
        }
        /// <summary>
        /// "Below" inserts at the next part number and row. "Above" takes over the clicked part's
        /// number, so the existing parts from there on move down one place.
        /// </summary>
        private void AddCodeOrWait(bool above, string direction, byte[] data)
        {

            // mRightClickedRow must have been set by ShowAddMenu, which opened the menu that leads
            // here.
            DataGridView dtgv = mRightClickedRow.DataGridView;
            SerialCode sc = (SerialCode)mRightClickedRow.Tag;
            int volgnr = (int)mRightClickedRow.HeaderCell.Tag;
            int rowindex = mRightClickedRow.Index;

            if (!above)
            {
                // For example, "Below" on part 2 at row 5 inserts part 3 and selects row 6.
                volgnr++;
                rowindex++;
            }

            // The code inserts the part at volgnr. The grid is then rebuilt from the model, and
            // the new row is selected.
            sc.AddSerialCodePart(mSerialDevice.SerialOutputType, direction, volgnr, data, true);
            // The rebuild also resets the chain images, because the part count has changed.
            ReFillDataGridView(dtgv, sc, rowindex);
        }
        /// <summary>
        /// Builds the right-click menu for one row. The add items appear only while the code has
        /// fewer than 10 parts. The delete item appears only when a neighbouring row belongs to the
        /// same code, so the last remaining part of a code cannot be deleted from here.
        /// </summary>
        private void ShowAddMenu(object sender, DataGridViewCellMouseEventArgs e)
        {

            // Devices without coupled codes get no context menu at all.
            if (!mSerialDevice.SupportsCoupledCodes()) return;

            DataGridView dtgv = (DataGridView)sender;
            // Kept for the add and delete handlers, which run after the menu closes.
            mRightClickedRow = dtgv.Rows[e.RowIndex];

            ContextMenu cmnuRightClick = new ContextMenu();
            // The clicked row's part number is used by the delete check below.
            int currentVolgnr = (int)dtgv.Rows[e.RowIndex].HeaderCell.Tag;
            int volgnr = currentVolgnr;

            // Bekijk of het de laatste switch binnen deze code is
            int index = e.RowIndex + 1;
            // Finds the last part number of the clicked code. For part numbers 1,2,3,1 with row 0
            // clicked, volgnr ends at 3.
            while (dtgv.Rows.Count > index && (int)dtgv.Rows[index].HeaderCell.Tag > 1)
            {
                volgnr = (int)dtgv.Rows[index].HeaderCell.Tag;
                index++;
            }

            // Als er nog plaats is (volgnr is max 10), kan er erboven of eronder gevoegd worden
            if (volgnr < 10)
            {
                // Each submenu item is wired to its own click handler, which calls AddCode or
                // AddWait with above or below.
                MenuItem mnuAddCode = new MenuItem("Add Code");
                MenuItem mnuAddCodeBelow = new MenuItem("Below");
                mnuAddCodeBelow.Click += new EventHandler(AddCodeBelow_Click);
                MenuItem mnuAddCodeAbove = new MenuItem("Above");
                mnuAddCodeAbove.Click += new EventHandler(AddCodeAbove_Click);
                MenuItem mnuAddWait = new MenuItem("Add Wait");
                MenuItem mnuAddWaitBelow = new MenuItem("Below");
                mnuAddWaitBelow.Click += new EventHandler(AddWaitBelow_Click);
                MenuItem mnuAddWaitAbove = new MenuItem("Above");
                mnuAddWaitAbove.Click += new EventHandler(AddWaitAbove_Click);

                mnuAddCode.MenuItems.Add(mnuAddCodeBelow);
                mnuAddCode.MenuItems.Add(mnuAddCodeAbove);
                mnuAddWait.MenuItems.Add(mnuAddWaitBelow);
                mnuAddWait.MenuItems.Add(mnuAddWaitAbove);
                cmnuRightClick.MenuItems.Add(mnuAddCode);
                cmnuRightClick.MenuItems.Add(mnuAddWait);
            }

            // Despite the names, prevSerialIndex holds the part number of the row below and
            // nextSerialIndex holds the part number of the row above. Each stays -1 at the grid
            // edges.
            int prevSerialIndex = -1;
            if (dtgv.Rows.Count - 1 > e.RowIndex) prevSerialIndex = (int)dtgv.Rows[e.RowIndex + 1].HeaderCell.Tag;
            int nextSerialIndex = -1;
            if (e.RowIndex > 0) nextSerialIndex = (int)dtgv.Rows[e.RowIndex - 1].HeaderCell.Tag;
            // If the row above is part n-1 or the row below is part n+1, the clicked row shares
            // its code with a neighbour, so that code has at least two parts.
            if (currentVolgnr - 1 == nextSerialIndex || currentVolgnr + 1 == prevSerialIndex)
            {
                // A separator is added only when add items are already in the menu.
                if (cmnuRightClick.MenuItems.Count > 0) cmnuRightClick.MenuItems.Add(new MenuItem("-"));
                // Delete acts on the stored right-clicked row through DeleteCodeOnRow_Click.
                MenuItem mnuDeleteCode = new MenuItem("Delete code");
                mnuDeleteCode.Click += new EventHandler(DeleteCodeOnRow_Click);
                cmnuRightClick.MenuItems.Add(mnuDeleteCode);
            }


            if (cmnuRightClick.MenuItems.Count > 0)
            {
                // The menu position assumes every row has the height of row 0. The Y value is the
                // click offset plus the rows scrolled past the first visible row plus the column
                // header height. A click on the row header (ColumnIndex -1) needs no extra X
                // shift. A click on a cell is shifted right by the header width.
                if (e.ColumnIndex == -1)
                    cmnuRightClick.Show(dtgv, new Point(e.X, e.Y + dtgv.Rows[0].Height * (e.RowIndex - dtgv.FirstDisplayedScrollingRowIndex) + dtgv.ColumnHeadersHeight));
                else
                    cmnuRightClick.Show(dtgv, new Point(dtgv.Rows[e.RowIndex].HeaderCell.Size.Width + e.X, e.Y + dtgv.Rows[0].Height * (e.RowIndex - dtgv.FirstDisplayedScrollingRowIndex) + dtgv.ColumnHeadersHeight));
            }


        }
        /// <summary>
        /// The item order here is the index contract used by getIndexFromLoop and GetLoopFromIndex.
        /// Inserting or reordering items shifts every stored wait time.
        /// </summary>
        private DataGridViewComboBoxCell CreateWaitCell(int loop)
        {
            // The six items below are the only wait choices, in steps of 100 ms up to 500 ms, plus
            // 1 s.
            DataGridViewComboBoxCell comboCell = new DataGridViewComboBoxCell();
            comboCell.Items.Add("Wait 100 ms");
            comboCell.Items.Add("Wait 200 ms");
            comboCell.Items.Add("Wait 300 ms");
            comboCell.Items.Add("Wait 400 ms");
            comboCell.Items.Add("Wait 500 ms");
            comboCell.Items.Add("Wait 1 s");
            // The stored value picks the current item. For example, loop 4 selects "Wait 200 ms".
            comboCell.Value = comboCell.Items[getIndexFromLoop(loop)];
            return comboCell;
        }
        /// <summary>
        /// Creates the empty grid used for one tab, with column 0 for the chain button and column 1
        /// for the display name. Every other column is added afterwards.
        /// </summary>
        private DataGridView CreateDataGridView()
        {
            DataGridView dtgv = new DataGridView();

            // Structure is fixed: the user cannot add, delete, reorder or resize rows or columns.
            dtgv.Dock = DockStyle.Fill;
            dtgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dtgv.AllowUserToAddRows = false;
            dtgv.AllowUserToDeleteRows = false;
            dtgv.AllowUserToOrderColumns = false;
            dtgv.AllowUserToResizeColumns = false;
            dtgv.AllowUserToResizeRows = false;
            dtgv.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            dtgv.RowHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
            // Editing starts on a keystroke or F2, not on a click, so clicks in column 0 open the
            // menu without starting an edit.
            dtgv.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;

            // Makes every change reach the model as soon as the cell becomes dirty.
            dtgv.CurrentCellDirtyStateChanged += new EventHandler(dtgv_CurrentCellDirtyStateChanged);
            // Mono's text editing control never raises CurrentCellDirtyStateChanged; a typed code reaches the model when its edit ends.
            dtgv.CellEndEdit += (s, e) => { if (!mCodeEvent) DataGridViewCellEdited(dtgv[e.ColumnIndex, e.RowIndex]); };
            // Right-clicks on the row header and clicks on column 0 both open the context menu.
            dtgv.RowHeaderMouseClick += new DataGridViewCellMouseEventHandler(dtgv_RowHeaderMouseClick);
            dtgv.DataError += new DataGridViewDataErrorEventHandler(dtgv_DataError);
            dtgv.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dtgv_EditingControlShowing);
            // Keeps the tester buttons and the preview in step with the selected row.
            dtgv.SelectionChanged += new EventHandler(dtgv_SelectionChanged);
            dtgv.CellMouseClick += new DataGridViewCellMouseEventHandler(dtgv_CellMouseClick);
            // Column 0 is drawn with the chain images instead of the default button face.
            dtgv.CellPainting += new DataGridViewCellPaintingEventHandler(dtgv_CellPainting);

            // The 22 px button column holds the chain pictures.
            DataGridViewButtonColumn btnColumn = new DataGridViewButtonColumn();
            btnColumn.Width = 22;
            btnColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            btnColumn.FlatStyle = FlatStyle.Flat;
            dtgv.Columns.Add(btnColumn);

            // Column 1 shows the display name of each part's code.
            DataGridViewTextBoxColumn textColumn = new DataGridViewTextBoxColumn();
            textColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            textColumn.Width = 100;
            textColumn.HeaderText = RmTxt.GetString("DisplayName");
            dtgv.Columns.Add(textColumn);

            return dtgv;
        }
        /// <summary>
        /// Maps a stored wait value to a row of the wait combo built in CreateWaitCell. The steps
        /// are 50 ms each: 2 gives "Wait 100 ms" (index 0) and 10 gives "Wait 500 ms" (index 4).
        /// Every other value, 20 included, falls to index 5, "Wait 1 s".
        /// </summary>
        private int getIndexFromLoop(int loop)
        {
            switch (loop)
            {
                case 2:
                    return 0;
                case 4:
                    return 1;
                case 6:
                    return 2;
                case 8:
                    return 3;
                case 10:
                    return 4;
                default:
                    return 5;
            }
        }
        /// <summary>
        /// This is the inverse of getIndexFromLoop and must stay in step with it and with the item
        /// order in CreateWaitCell. Index 5, and any index not listed, stores 20, which is 20 × 50
        /// ms = 1 s.
        /// </summary>
        private byte GetLoopFromIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return 2;
                case 1:
                    return 4;
                case 2:
                    return 6;
                case 3:
                    return 8;
                case 4:
                    return 10;
                default:
                    return 20;
            }
        }
        #endregion

        #region datagridview selectedcode functions
        /// <summary>
        /// Returns the grid on the selected code tab, or null when no tab is selected.
        /// </summary>
        private DataGridView GetSelectedDataGridView()
        {
            try
            {
                TabPage tp = tbcCodes.SelectedTab;
                if (tp == null) return null;
                // Each code tab holds only its grid, so Controls[0] is that grid.
                return (DataGridView)tp.Controls[0];
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the row the user selected, or null when nothing is selected.
        /// </summary>
        private DataGridViewRow getSelectedDataGridViewRow()
        {
            DataGridView dtgv = GetSelectedDataGridView();
            if (dtgv == null) return null;

            // When no full row is selected, the row of the first selected cell counts as the
            // selection.
            if (dtgv.SelectedRows.Count == 0)
            {
                if (dtgv.SelectedCells.Count == 0)
                    return null;
                else
                    return dtgv.Rows[dtgv.SelectedCells[0].RowIndex];
            }
            else return dtgv.SelectedRows[0];
        }
        /// <summary>
        /// Returns the zero-based position of the selected code within the current tab, not a row
        /// index. It counts the rows up to and including the selection whose part number is 1. For
        /// example, with part numbers 1,2,1,1,2 and row 4 selected, the rows at 0, 2 and 3 count,
        /// giving 2. It returns -1 when there is no tab or no selection.
        /// </summary>
        private int getSelectedDataGridViewCodeIndex()
        {
            TabPage tp = tbcCodes.SelectedTab;
            if (tp == null) return -1;
            DataGridView dtgv = (DataGridView)tp.Controls[0];
            int rowindex = 0;
            if (dtgv.SelectedRows.Count == 0)
            {
                if (dtgv.SelectedCells.Count == 0)
                    return -1;
                rowindex = dtgv.SelectedCells[0].RowIndex;
            }
            else rowindex = dtgv.SelectedRows[0].Index;
            // Starting at -1 means the first row with part 1 yields index 0.
            int codeindex = -1;
            // The loop includes rowindex itself, so selecting any part of a code counts that
            // code's part 1.
            for (int i = 0; i <= rowindex; i++)
            {
                if (GetCodePartNrForRowIndex(i) == 1) codeindex++;
            }
            return codeindex;
        }
        /// <summary>
        /// Returns null when there is no selected row or the row has no code.
        /// </summary>
        private SerialCode getSelectedSerialCode()
        {
            try
            {
                DataGridViewRow dtgv = getSelectedDataGridViewRow();
                if (dtgv == null || dtgv.Tag == null) return null;
                return (SerialCode)dtgv.Tag;
            }
            catch (Exception)
            {
                return null;
            }
        }
        private int getSelectedCodePartNr()
        {
            try
            {
                DataGridViewRow dtgv = getSelectedDataGridViewRow();
                // Returns 0 when nothing is selected. Real part numbers start at 1.
                if (dtgv == null || dtgv.HeaderCell.Tag == null) return 0;
                return (int)dtgv.HeaderCell.Tag;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// Reads the code from a row of the selected tab. An index past the end returns null.
        /// </summary>
        private SerialCode GetSerialCodeForRowIndex(int rowIndex)
        {
            try
            {
                return (SerialCode)GetSelectedDataGridView().Rows[rowIndex].Tag;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Reads the part number from a row of the selected tab. An index past the end returns 0,
        /// which ends the skip loop in batch recording.
        /// </summary>
        private int GetCodePartNrForRowIndex(int rowIndex)
        {
            try
            {
                return (int)GetSelectedDataGridView().Rows[rowIndex].HeaderCell.Tag;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        #endregion

        #region tabpagefunctions for feedbackcodes
        private void btnDefineFeedBackCodes_Click(object sender, EventArgs e)
        {
            // The device is cast to SerialTypeAV. Only devices that support feedback codes show
            // this button.
            FrmReceiveCodes frc = new FrmReceiveCodes((SerialTypeAV)mSerialDevice);
            frc.ShowDialog();
            // Changes in the feedback dialog mark the whole device as changed. A dialog with no
            // changes leaves the flag as it was.
            if (frc.mCodesChanged) mCodesChanged = true;
        }
        #endregion



        #endregion

        /// <summary>
        /// Removes parts that have no bytes, and then removes codes left with no parts. In ASCII
        /// mode a part holding only the CR/LF ending enabled by the checkboxes also counts as
        /// empty. Wait parts are always kept.
        /// </summary>
        private void RemoveEmptySerialCodes()
        {
            // codeList is the device's own list, so removing through either reference changes the
            // list being looped over.
            List<SerialCode> codeList = mSerialDevice.mSerialCodes;

            if (mSerialDevice.IsAsciiProtocol)
            {
                //Alle SerialCodes afgaan
                for (int i = 0; i < codeList.Count; i++)
                {
                    //Alle SerialCodeparts van SerialCode afgaan
                    List<SerialCodePart> serialCodePartList = codeList[i].GetSerialCodePartList();
                    // The part list comes from GetSerialCodePartList, and parts are removed from
                    // it directly.
                    for (int j = 0; j < serialCodePartList.Count; j++)
                    {
                        SerialCodePart serialCodePart = serialCodePartList[j];
                        //Als het geen wait zou zijn
                        if (!serialCodePart.IsWaitCode)
                        {
                            //Kijk of deze empty is en deze dan verwijderen
                            if (CheckSerialCodePartEmpty(serialCodePart))
                            {
                                // In ASCII mode a part holding only the enabled CR/LF ending is
                                // removed as well.
                                serialCodePartList.Remove(serialCodePart);
                                // Stepping the index back keeps the element that moved into the
                                // removed slot from being skipped.
                                j--;
                            }
                        }
                    }
                    //Alle seriecodeparts weg, dan serialcode weg
                    if (serialCodePartList == null || serialCodePartList.Count == 0)
                    {
                        mSerialDevice.mSerialCodes.Remove(codeList[i]);
                        // Stepping back keeps the next code from being skipped after a removal.
                        i--;
                    }
                }
            }
            else
            {
                //Alle SerialCodes afgaan
                for (int i = 0; i < codeList.Count; i++)
                {
                    //Alle SerialCodeparts van SerialCode afgaan
                    List<SerialCodePart> serialCodePartList = codeList[i].GetSerialCodePartList();
                    // Hex and IR parts count as empty only when they have no bytes, whatever the
                    // checkboxes say.
                    for (int j = 0; j < serialCodePartList.Count; j++)
                    {
                        //Als het geen wait zou zijn
                        if (!serialCodePartList[j].IsWaitCode)
                        {
                            //Kijk of deze empty is en deze dan verwijderen
                            if (serialCodePartList[j].GetCodeBytes() == null)
                            {
                                serialCodePartList.Remove(serialCodePartList[j]);
                                j--;
                            }
                            else if (serialCodePartList[j].GetCodeBytes().Length == 0)
                            {
                                serialCodePartList.Remove(serialCodePartList[j]);
                                j--;
                            }
                        }
                    }
                    //Alle seriecodeparts weg, dan serialcode weg
                    if (serialCodePartList == null || serialCodePartList.Count == 0)
                    {
                        // A code whose every part was removed is taken out of the device, and the
                        // index steps back.
                        mSerialDevice.mSerialCodes.Remove(codeList[i]);
                        i--;
                    }
                }
            }

            // Nummer de codes terug in gepaste volgnr.
            for (int i = 0; i < codeList.Count; i++)
            {
                // Part numbers are rewritten from 1 without gaps. For example, parts 1, 3 and 4
                // left after a removal become 1, 2 and 3.
                List<SerialCodePart> serialCodePartList = codeList[i].GetSerialCodePartList();
                for (int j = 0; j < serialCodePartList.Count; j++)
                {
                    serialCodePartList[j].mVolgNr = j + 1;
                }
            }
        }
        /// <summary>
        /// A part is empty when it has no bytes, or when its only bytes are the enabled line
        /// ending, checked as LF last and then CR before it. For example, {0x0D, 0x0A} with both
        /// boxes checked leaves lastindex at -1, so the part is empty.
        /// </summary>
        private bool CheckSerialCodePartEmpty(SerialCodePart scp)
        {
            // A part with a null or zero-length byte array is empty in either mode.
            if (scp.GetCodeBytes() == null || scp.GetCodeBytes().Length == 0)
                return true;
            else
            {
                byte[] CodeBytes = scp.GetCodeBytes();
                int lastindex = CodeBytes.Length - 1;
                // With only LF checked, {0x41, 0x0A} leaves lastindex at 0, so the part is not
                // empty.
                if (chbAddLF.Checked && CodeBytes[lastindex] == 0x0A) lastindex--; //0x0A = lf
                // The lastindex >= 0 check covers a part whose only byte was the LF just stripped.
                if (chbAddCR.Checked && lastindex >= 0 && CodeBytes[lastindex] == 0x0D) lastindex--; //0x0D = cr
                return lastindex < 0;
            }
        }

        /// <summary>
        /// The button follows the checkbox. Assigning Checked its own value does not raise the
        /// event again.
        /// </summary>
        private void chbFeedback_CheckedChanged(object sender, EventArgs e)
        {
            if (chbFeedback.Checked)
                chbFeedback.Checked = true;
            else
                chbFeedback.Checked = false;

            // The edit button is usable only while the feedback box is checked.
            btnReceiveCodes.Enabled = chbFeedback.Checked;
        }

        /// <summary>
        /// Closes the active tester's link and the telnet link. The telnet link is closed even on
        /// devices that never used it.
        /// </summary>
        private void FrmRecord_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The active tester's link is closed once the form has closed, after OnClosing has
            // run.
            if (mSerialTester != null) mSerialTester.Communicator.Close();
            ucTelnetDisplay1.Communicator.Close();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Releases the components container, which holds the tooltip, and then the form's own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. The Closing and FormClosed handlers are wired at the end.
        /// tabPage1, tabPage2 and dataGridView1 are replaced by FillCodeList, which clears tbcCodes
        /// before adding the real tabs.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Rs232Communicator rs232Communicator1 = new Rs232Communicator();
            IrCommunicator irCommunicator1 = new IrCommunicator();
            this.LblBrand = new System.Windows.Forms.Label();
            this.LblType = new System.Windows.Forms.Label();
            this.grbDevice = new System.Windows.Forms.GroupBox();
            this.tbcSettings = new System.Windows.Forms.TabControl();
            this.tabDeviceSummary = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.txbComment = new CommentTextBox();
            this.panel8 = new System.Windows.Forms.Panel();
            this.lblComment = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.lblDeviceType = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.txbType = new System.Windows.Forms.TextBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.txbBrand = new System.Windows.Forms.TextBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txbSerialTypeProperties = new SerialTypePropertiesTextBox();
            this.panel10 = new System.Windows.Forms.Panel();
            this.txbDeviceType = new System.Windows.Forms.TextBox();
            this.tabIRProperties = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.Rdb36 = new System.Windows.Forms.RadioButton();
            this.Rdb455 = new System.Windows.Forms.RadioButton();
            this.tabProtocol = new System.Windows.Forms.TabPage();
            this.cmbBaudrate = new System.Windows.Forms.ComboBox();
            this.lblBaudRate = new System.Windows.Forms.Label();
            this.txbPortNr = new System.Windows.Forms.TextBox();
            this.lblPortNr = new System.Windows.Forms.Label();
            this.chbFeedback = new System.Windows.Forms.CheckBox();
            this.btnReceiveCodes = new System.Windows.Forms.Button();
            this.chbAddLF = new System.Windows.Forms.CheckBox();
            this.chbAddCR = new System.Windows.Forms.CheckBox();
            this.rdbAscii = new System.Windows.Forms.RadioButton();
            this.rdbHex = new System.Windows.Forms.RadioButton();
            this.FrmList = new System.Windows.Forms.GroupBox();
            this.pnlList = new System.Windows.Forms.Panel();
            this.tbcCodes = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.CodeName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.text1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelRSR232TestBtns = new System.Windows.Forms.Panel();
            this.ucTestRS232 = new ucTestRS232();
            this.ucTelnetDisplay1 = new ucTelnetDisplay();
            this.ucTestIR1 = new ucTestIR();
            this.ucTestTDS14042 = new ucTestTDS14042();
            this.ucIRCodePreview1 = new ucIRCodePreview();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.okCancelPanel1 = new OKCancelPanel();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.grbDevice.SuspendLayout();
            this.tbcSettings.SuspendLayout();
            this.tabDeviceSummary.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel10.SuspendLayout();
            this.tabIRProperties.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabProtocol.SuspendLayout();
            this.FrmList.SuspendLayout();
            this.pnlList.SuspendLayout();
            this.tbcCodes.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.pnlBottom.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelRSR232TestBtns.SuspendLayout();
            this.SuspendLayout();
            // 
            // LblBrand
            // 
            this.LblBrand.AutoSize = true;
            this.LblBrand.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LblBrand.Location = new System.Drawing.Point(3, 6);
            this.LblBrand.Name = "LblBrand";
            this.LblBrand.Size = new System.Drawing.Size(38, 13);
            this.LblBrand.TabIndex = 0;
            this.LblBrand.Text = "Brand:";
            // 
            // LblType
            // 
            this.LblType.AutoSize = true;
            this.LblType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LblType.Location = new System.Drawing.Point(3, 6);
            this.LblType.Name = "LblType";
            this.LblType.Size = new System.Drawing.Size(34, 13);
            this.LblType.TabIndex = 1;
            this.LblType.Text = "Type:";
            // 
            // grbDevice
            // 
            this.grbDevice.AutoSize = true;
            this.grbDevice.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grbDevice.Controls.Add(this.tbcSettings);
            this.grbDevice.Dock = System.Windows.Forms.DockStyle.Top;
            this.grbDevice.Location = new System.Drawing.Point(10, 10);
            this.grbDevice.Name = "grbDevice";
            this.grbDevice.Size = new System.Drawing.Size(795, 156);
            this.grbDevice.TabIndex = 13;
            this.grbDevice.TabStop = false;
            this.grbDevice.Text = "Device";
            // 
            // tbcSettings
            // 
            this.tbcSettings.Controls.Add(this.tabDeviceSummary);
            this.tbcSettings.Controls.Add(this.tabIRProperties);
            this.tbcSettings.Controls.Add(this.tabProtocol);
            this.tbcSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbcSettings.Location = new System.Drawing.Point(3, 16);
            this.tbcSettings.Name = "tbcSettings";
            this.tbcSettings.SelectedIndex = 0;
            this.tbcSettings.Size = new System.Drawing.Size(789, 137);
            this.tbcSettings.TabIndex = 33;
            // 
            // tabDeviceSummary
            // 
            this.tabDeviceSummary.Controls.Add(this.tableLayoutPanel2);
            this.tabDeviceSummary.Location = new System.Drawing.Point(4, 22);
            this.tabDeviceSummary.Name = "tabDeviceSummary";
            this.tabDeviceSummary.Padding = new System.Windows.Forms.Padding(3);
            this.tabDeviceSummary.Size = new System.Drawing.Size(781, 111);
            this.tabDeviceSummary.TabIndex = 1;
            this.tabDeviceSummary.Text = "Summary";
            this.tabDeviceSummary.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel2.ColumnCount = 6;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 34F));
            this.tableLayoutPanel2.Controls.Add(this.panel9, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.panel8, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.panel7, 4, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel6, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel5, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel4, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel1, 4, 1);
            this.tableLayoutPanel2.Controls.Add(this.panel10, 5, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(775, 105);
            this.tableLayoutPanel2.TabIndex = 34;
            // 
            // panel9
            // 
            this.panel9.AutoSize = true;
            this.panel9.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel2.SetColumnSpan(this.panel9, 3);
            this.panel9.Controls.Add(this.txbComment);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Location = new System.Drawing.Point(62, 26);
            this.panel9.Margin = new System.Windows.Forms.Padding(0);
            this.panel9.Name = "panel9";
            this.panel9.Padding = new System.Windows.Forms.Padding(3);
            this.panel9.Size = new System.Drawing.Size(446, 79);
            this.panel9.TabIndex = 6;
            // 
            // txbComment
            // 
            this.txbComment.AcceptsReturn = true;
            this.txbComment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txbComment.Location = new System.Drawing.Point(3, 3);
            this.txbComment.Multiline = true;
            this.txbComment.Name = "txbComment";
            this.txbComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txbComment.Size = new System.Drawing.Size(440, 73);
            this.txbComment.TabIndex = 31;
            this.txbComment.TextChanged += new System.EventHandler(this.txbComment_TextChanged);
            // 
            // panel8
            // 
            this.panel8.AutoSize = true;
            this.panel8.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel8.Controls.Add(this.lblComment);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Location = new System.Drawing.Point(0, 26);
            this.panel8.Margin = new System.Windows.Forms.Padding(0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(62, 79);
            this.panel8.TabIndex = 5;
            // 
            // lblComment
            // 
            this.lblComment.AutoSize = true;
            this.lblComment.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblComment.Location = new System.Drawing.Point(5, 9);
            this.lblComment.Name = "lblComment";
            this.lblComment.Size = new System.Drawing.Size(54, 13);
            this.lblComment.TabIndex = 32;
            this.lblComment.Text = "Comment:";
            // 
            // panel7
            // 
            this.panel7.AutoSize = true;
            this.panel7.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel7.Controls.Add(this.lblDeviceType);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(508, 0);
            this.panel7.Margin = new System.Windows.Forms.Padding(0);
            this.panel7.Name = "panel7";
            this.panel7.Padding = new System.Windows.Forms.Padding(3);
            this.panel7.Size = new System.Drawing.Size(56, 26);
            this.panel7.TabIndex = 4;
            // 
            // lblDeviceType
            // 
            this.lblDeviceType.AutoSize = true;
            this.lblDeviceType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDeviceType.Location = new System.Drawing.Point(6, 6);
            this.lblDeviceType.Name = "lblDeviceType";
            this.lblDeviceType.Size = new System.Drawing.Size(44, 13);
            this.lblDeviceType.TabIndex = 0;
            this.lblDeviceType.Text = "Device:";
            // 
            // panel6
            // 
            this.panel6.AutoSize = true;
            this.panel6.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel6.Controls.Add(this.txbType);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(305, 0);
            this.panel6.Margin = new System.Windows.Forms.Padding(0);
            this.panel6.Name = "panel6";
            this.panel6.Padding = new System.Windows.Forms.Padding(3);
            this.panel6.Size = new System.Drawing.Size(203, 26);
            this.panel6.TabIndex = 3;
            // 
            // txbType
            // 
            this.txbType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txbType.Location = new System.Drawing.Point(3, 3);
            this.txbType.Name = "txbType";
            this.txbType.ReadOnly = true;
            this.txbType.Size = new System.Drawing.Size(197, 20);
            this.txbType.TabIndex = 16;
            // 
            // panel5
            // 
            this.panel5.AutoSize = true;
            this.panel5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel5.Controls.Add(this.LblType);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(265, 0);
            this.panel5.Margin = new System.Windows.Forms.Padding(0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(40, 26);
            this.panel5.TabIndex = 2;
            // 
            // panel4
            // 
            this.panel4.AutoSize = true;
            this.panel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel4.Controls.Add(this.txbBrand);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(62, 0);
            this.panel4.Margin = new System.Windows.Forms.Padding(0);
            this.panel4.MinimumSize = new System.Drawing.Size(0, 26);
            this.panel4.Name = "panel4";
            this.panel4.Padding = new System.Windows.Forms.Padding(3);
            this.panel4.Size = new System.Drawing.Size(203, 26);
            this.panel4.TabIndex = 1;
            // 
            // txbBrand
            // 
            this.txbBrand.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txbBrand.Location = new System.Drawing.Point(3, 3);
            this.txbBrand.Name = "txbBrand";
            this.txbBrand.ReadOnly = true;
            this.txbBrand.Size = new System.Drawing.Size(197, 20);
            this.txbBrand.TabIndex = 15;
            // 
            // panel3
            // 
            this.panel3.AutoSize = true;
            this.panel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel3.Controls.Add(this.LblBrand);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(62, 26);
            this.panel3.TabIndex = 0;
            // 
            // panel1
            // 
            this.tableLayoutPanel2.SetColumnSpan(this.panel1, 2);
            this.panel1.Controls.Add(this.txbSerialTypeProperties);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(508, 26);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(3);
            this.panel1.Size = new System.Drawing.Size(267, 79);
            this.panel1.TabIndex = 7;
            // 
            // txbSerialTypeProperties
            // 
            this.txbSerialTypeProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txbSerialTypeProperties.Location = new System.Drawing.Point(3, 3);
            this.txbSerialTypeProperties.Multiline = true;
            this.txbSerialTypeProperties.Name = "txbSerialTypeProperties";
            this.txbSerialTypeProperties.ReadOnly = true;
            this.txbSerialTypeProperties.Size = new System.Drawing.Size(261, 73);
            this.txbSerialTypeProperties.TabIndex = 18;
            // 
            // panel10
            // 
            this.panel10.AutoSize = true;
            this.panel10.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel10.Controls.Add(this.txbDeviceType);
            this.panel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel10.Location = new System.Drawing.Point(564, 0);
            this.panel10.Margin = new System.Windows.Forms.Padding(0);
            this.panel10.Name = "panel10";
            this.panel10.Padding = new System.Windows.Forms.Padding(3);
            this.panel10.Size = new System.Drawing.Size(211, 26);
            this.panel10.TabIndex = 8;
            // 
            // txbDeviceType
            // 
            this.txbDeviceType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txbDeviceType.Location = new System.Drawing.Point(3, 3);
            this.txbDeviceType.Name = "txbDeviceType";
            this.txbDeviceType.ReadOnly = true;
            this.txbDeviceType.Size = new System.Drawing.Size(205, 20);
            this.txbDeviceType.TabIndex = 17;
            // 
            // tabIRProperties
            // 
            this.tabIRProperties.Controls.Add(this.panel2);
            this.tabIRProperties.Location = new System.Drawing.Point(4, 22);
            this.tabIRProperties.Name = "tabIRProperties";
            this.tabIRProperties.Padding = new System.Windows.Forms.Padding(3);
            this.tabIRProperties.Size = new System.Drawing.Size(781, 111);
            this.tabIRProperties.TabIndex = 0;
            this.tabIRProperties.Text = "IR modulation frequency";
            this.tabIRProperties.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.Rdb36);
            this.panel2.Controls.Add(this.Rdb455);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(775, 105);
            this.panel2.TabIndex = 27;
            // 
            // Rdb36
            // 
            this.Rdb36.Checked = true;
            this.Rdb36.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Rdb36.Location = new System.Drawing.Point(3, 12);
            this.Rdb36.Name = "Rdb36";
            this.Rdb36.Size = new System.Drawing.Size(128, 16);
            this.Rdb36.TabIndex = 12;
            this.Rdb36.TabStop = true;
            this.Rdb36.Text = "Carrier 36..38kHz";
            this.Rdb36.CheckedChanged += new System.EventHandler(this.Rdb_36_455_CheckedChanged);
            // 
            // Rdb455
            // 
            this.Rdb455.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Rdb455.Location = new System.Drawing.Point(3, 34);
            this.Rdb455.Name = "Rdb455";
            this.Rdb455.Size = new System.Drawing.Size(128, 16);
            this.Rdb455.TabIndex = 13;
            this.Rdb455.Text = "Carrier 455kHz";
            this.Rdb455.CheckedChanged += new System.EventHandler(this.Rdb_36_455_CheckedChanged);
            // 
            // tabProtocol
            // 
            this.tabProtocol.Controls.Add(this.cmbBaudrate);
            this.tabProtocol.Controls.Add(this.lblBaudRate);
            this.tabProtocol.Controls.Add(this.txbPortNr);
            this.tabProtocol.Controls.Add(this.lblPortNr);
            this.tabProtocol.Controls.Add(this.chbFeedback);
            this.tabProtocol.Controls.Add(this.btnReceiveCodes);
            this.tabProtocol.Controls.Add(this.chbAddLF);
            this.tabProtocol.Controls.Add(this.chbAddCR);
            this.tabProtocol.Controls.Add(this.rdbAscii);
            this.tabProtocol.Controls.Add(this.rdbHex);
            this.tabProtocol.Location = new System.Drawing.Point(4, 22);
            this.tabProtocol.Name = "tabProtocol";
            this.tabProtocol.Padding = new System.Windows.Forms.Padding(3);
            this.tabProtocol.Size = new System.Drawing.Size(781, 111);
            this.tabProtocol.TabIndex = 2;
            this.tabProtocol.Text = "Properties";
            this.tabProtocol.UseVisualStyleBackColor = true;
            // 
            // cmbBaudrate
            // 
            this.cmbBaudrate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbBaudrate.FormattingEnabled = true;
            this.cmbBaudrate.Location = new System.Drawing.Point(664, 38);
            this.cmbBaudrate.Name = "cmbBaudrate";
            this.cmbBaudrate.Size = new System.Drawing.Size(100, 21);
            this.cmbBaudrate.TabIndex = 46;
            this.cmbBaudrate.SelectedIndexChanged += new System.EventHandler(this.cmbBaudrate_SelectedIndexChanged);
            // 
            // lblBaudRate
            // 
            this.lblBaudRate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblBaudRate.AutoSize = true;
            this.lblBaudRate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBaudRate.Location = new System.Drawing.Point(430, 41);
            this.lblBaudRate.Name = "lblBaudRate";
            this.lblBaudRate.Size = new System.Drawing.Size(53, 13);
            this.lblBaudRate.TabIndex = 45;
            this.lblBaudRate.Text = "Baudrate:";
            // 
            // txbPortNr
            // 
            this.txbPortNr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.txbPortNr.Location = new System.Drawing.Point(664, 38);
            this.txbPortNr.Name = "txbPortNr";
            this.txbPortNr.Size = new System.Drawing.Size(100, 20);
            this.txbPortNr.TabIndex = 44;
            this.toolTip1.SetToolTip(this.txbPortNr, "Enter the IP port number that this device uses for communication");
            // 
            // lblPortNr
            // 
            this.lblPortNr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.lblPortNr.AutoSize = true;
            this.lblPortNr.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPortNr.Location = new System.Drawing.Point(430, 41);
            this.lblPortNr.Name = "lblPortNr";
            this.lblPortNr.Size = new System.Drawing.Size(53, 13);
            this.lblPortNr.TabIndex = 43;
            this.lblPortNr.Text = "IP port nr:";
            // 
            // chbFeedback
            // 
            this.chbFeedback.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.chbFeedback.AutoSize = true;
            this.chbFeedback.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chbFeedback.Location = new System.Drawing.Point(433, 12);
            this.chbFeedback.Name = "chbFeedback";
            this.chbFeedback.Size = new System.Drawing.Size(106, 17);
            this.chbFeedback.TabIndex = 42;
            this.chbFeedback.Text = "Feedback codes";
            this.toolTip1.SetToolTip(this.chbFeedback, "Defines if 'Feedback codes' are defined for this device.");
            this.chbFeedback.UseVisualStyleBackColor = true;
            this.chbFeedback.CheckedChanged += new System.EventHandler(this.chbFeedback_CheckedChanged);
            // 
            // btnReceiveCodes
            // 
            this.btnReceiveCodes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.btnReceiveCodes.AutoSize = true;
            this.btnReceiveCodes.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnReceiveCodes.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnReceiveCodes.Location = new System.Drawing.Point(664, 7);
            this.btnReceiveCodes.MinimumSize = new System.Drawing.Size(100, 25);
            this.btnReceiveCodes.Name = "btnReceiveCodes";
            this.btnReceiveCodes.Size = new System.Drawing.Size(100, 25);
            this.btnReceiveCodes.TabIndex = 41;
            this.btnReceiveCodes.Text = "Edit";
            this.toolTip1.SetToolTip(this.btnReceiveCodes, "Defines if 'Feedback codes' are defined for this device.");
            this.btnReceiveCodes.Visible = false;
            this.btnReceiveCodes.Click += new System.EventHandler(this.btnDefineFeedBackCodes_Click);
            // 
            // chbAddLF
            // 
            this.chbAddLF.AutoSize = true;
            this.chbAddLF.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chbAddLF.Location = new System.Drawing.Point(23, 81);
            this.chbAddLF.Name = "chbAddLF";
            this.chbAddLF.Size = new System.Drawing.Size(176, 17);
            this.chbAddLF.TabIndex = 40;
            this.chbAddLF.Text = "Add Line feed (0x0A) after code";
            this.chbAddLF.UseVisualStyleBackColor = true;
            // 
            // chbAddCR
            // 
            this.chbAddCR.AutoSize = true;
            this.chbAddCR.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chbAddCR.Location = new System.Drawing.Point(23, 58);
            this.chbAddCR.Name = "chbAddCR";
            this.chbAddCR.Size = new System.Drawing.Size(202, 17);
            this.chbAddCR.TabIndex = 39;
            this.chbAddCR.Text = "Add Carriage return (0x0D) after code";
            this.chbAddCR.UseVisualStyleBackColor = true;
            // 
            // rdbAscii
            // 
            this.rdbAscii.AutoSize = true;
            this.rdbAscii.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rdbAscii.Location = new System.Drawing.Point(3, 35);
            this.rdbAscii.Name = "rdbAscii";
            this.rdbAscii.Size = new System.Drawing.Size(52, 17);
            this.rdbAscii.TabIndex = 37;
            this.rdbAscii.TabStop = true;
            this.rdbAscii.Text = "ASCII";
            this.rdbAscii.UseVisualStyleBackColor = true;
            this.rdbAscii.CheckedChanged += new System.EventHandler(this.rdbAscii_CheckedChanged);
            // 
            // rdbHex
            // 
            this.rdbHex.AutoSize = true;
            this.rdbHex.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rdbHex.Location = new System.Drawing.Point(3, 12);
            this.rdbHex.Name = "rdbHex";
            this.rdbHex.Size = new System.Drawing.Size(47, 17);
            this.rdbHex.TabIndex = 38;
            this.rdbHex.TabStop = true;
            this.rdbHex.Text = "HEX";
            this.rdbHex.UseVisualStyleBackColor = true;
            // 
            // FrmList
            // 
            this.FrmList.AutoSize = true;
            this.FrmList.Controls.Add(this.pnlList);
            this.FrmList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FrmList.Location = new System.Drawing.Point(0, 3);
            this.FrmList.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.FrmList.Name = "FrmList";
            this.FrmList.Size = new System.Drawing.Size(795, 98);
            this.FrmList.TabIndex = 14;
            this.FrmList.TabStop = false;
            this.FrmList.Text = "Recorded codes";
            // 
            // pnlList
            // 
            this.pnlList.AutoSize = true;
            this.pnlList.Controls.Add(this.tbcCodes);
            this.pnlList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlList.Location = new System.Drawing.Point(3, 16);
            this.pnlList.Name = "pnlList";
            this.pnlList.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.pnlList.Size = new System.Drawing.Size(789, 79);
            this.pnlList.TabIndex = 40;
            // 
            // tbcCodes
            // 
            this.tbcCodes.Controls.Add(this.tabPage1);
            this.tbcCodes.Controls.Add(this.tabPage2);
            this.tbcCodes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbcCodes.ItemSize = new System.Drawing.Size(58, 19);
            this.tbcCodes.Location = new System.Drawing.Point(0, 0);
            this.tbcCodes.Name = "tbcCodes";
            this.tbcCodes.SelectedIndex = 0;
            this.tbcCodes.Size = new System.Drawing.Size(786, 79);
            this.tbcCodes.TabIndex = 38;
            // 
            // tabPage1
            // 
            this.tabPage1.Location = new System.Drawing.Point(4, 23);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(778, 52);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.dataGridView1);
            this.tabPage2.Location = new System.Drawing.Point(4, 23);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(778, 52);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.ColumnHeadersVisible = false;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.CodeName,
            this.text1,
            this.Column2});
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridView1.Location = new System.Drawing.Point(3, 3);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(772, 46);
            this.dataGridView1.TabIndex = 0;
            // 
            // CodeName
            // 
            this.CodeName.Frozen = true;
            this.CodeName.HeaderText = "Name";
            this.CodeName.Name = "CodeName";
            this.CodeName.ReadOnly = true;
            this.CodeName.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.CodeName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // text1
            // 
            this.text1.HeaderText = "Column1";
            this.text1.MaxInputLength = 2;
            this.text1.Name = "text1";
            // 
            // Column2
            // 
            this.Column2.HeaderText = "Column";
            this.Column2.Name = "Column2";
            // 
            // columnHeader1
            // 
            this.columnHeader1.DisplayIndex = 0;
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 340;
            // 
            // columnHeader2
            // 
            this.columnHeader2.DisplayIndex = 1;
            this.columnHeader2.Text = "Lenght";
            this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader2.Width = 80;
            // 
            // pnlBottom
            // 
            this.pnlBottom.AutoSize = true;
            this.pnlBottom.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlBottom.Controls.Add(this.tableLayoutPanel1);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBottom.Location = new System.Drawing.Point(10, 166);
            this.pnlBottom.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(795, 561);
            this.pnlBottom.TabIndex = 30;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.FrmList, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelRSR232TestBtns, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.ucTelnetDisplay1, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.ucTestIR1, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.ucTestTDS14042, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.ucIRCodePreview1, 0, 5);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(795, 561);
            this.tableLayoutPanel1.TabIndex = 32;
            // 
            // panelRSR232TestBtns
            // 
            this.panelRSR232TestBtns.AutoSize = true;
            this.panelRSR232TestBtns.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelRSR232TestBtns.Controls.Add(this.ucTestRS232);
            this.panelRSR232TestBtns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRSR232TestBtns.Location = new System.Drawing.Point(3, 107);
            this.panelRSR232TestBtns.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.panelRSR232TestBtns.Name = "panelRSR232TestBtns";
            this.panelRSR232TestBtns.Size = new System.Drawing.Size(792, 33);
            this.panelRSR232TestBtns.TabIndex = 0;
            // 
            // ucTestRS232
            // 
            this.ucTestRS232.AddCarriageReturn = false;
            this.ucTestRS232.AddLineFeed = false;
            this.ucTestRS232.AutoSize = true;
            this.ucTestRS232.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            rs232Communicator1.ComPortName = null;
            this.ucTestRS232.Communicator = rs232Communicator1;
            this.ucTestRS232.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucTestRS232.Location = new System.Drawing.Point(0, 0);
            this.ucTestRS232.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.ucTestRS232.Name = "ucTestRS232";
            this.ucTestRS232.Size = new System.Drawing.Size(792, 33);
            this.ucTestRS232.TabIndex = 0;
            // 
            // ucTelnetDisplay1
            // 
            this.ucTelnetDisplay1.AddCarriageReturn = false;
            this.ucTelnetDisplay1.AddLineFeed = false;
            this.ucTelnetDisplay1.AutoSize = true;
            this.ucTelnetDisplay1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ucTelnetDisplay1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucTelnetDisplay1.IsAsciiComms = true;
            this.ucTelnetDisplay1.Location = new System.Drawing.Point(0, 282);
            this.ucTelnetDisplay1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.ucTelnetDisplay1.MinimumSize = new System.Drawing.Size(0, 200);
            this.ucTelnetDisplay1.Name = "ucTelnetDisplay1";
            this.ucTelnetDisplay1.Size = new System.Drawing.Size(795, 200);
            this.ucTelnetDisplay1.TabIndex = 15;
            // 
            // ucTestIR1
            // 
            this.ucTestIR1.AutoSize = true;
            this.ucTestIR1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            irCommunicator1.CurrentAddress = null;
            this.ucTestIR1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucTestIR1.Location = new System.Drawing.Point(3, 214);
            this.ucTestIR1.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.ucTestIR1.Name = "ucTestIR1";
            this.ucTestIR1.Size = new System.Drawing.Size(792, 62);
            this.ucTestIR1.TabIndex = 37;
            // 
            // ucTestTDS14042
            // 
            this.ucTestTDS14042.AutoSize = true;
            this.ucTestTDS14042.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ucTestTDS14042.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucTestTDS14042.Location = new System.Drawing.Point(3, 146);
            this.ucTestTDS14042.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.ucTestTDS14042.Name = "ucTestTDS14042";
            this.ucTestTDS14042.Size = new System.Drawing.Size(792, 62);
            this.ucTestTDS14042.TabIndex = 38;
            // 
            // ucIRCodePreview1
            // 
            this.ucIRCodePreview1.AutoScroll = true;
            this.ucIRCodePreview1.AutoSize = true;
            this.ucIRCodePreview1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ucIRCodePreview1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ucIRCodePreview1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucIRCodePreview1.Location = new System.Drawing.Point(3, 488);
            this.ucIRCodePreview1.Name = "ucIRCodePreview1";
            this.ucIRCodePreview1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 20);
            this.ucIRCodePreview1.Size = new System.Drawing.Size(789, 70);
            this.ucIRCodePreview1.TabIndex = 39;
            // 
            // okCancelPanel1
            // 
            this.okCancelPanel1.AutoSize = true;
            this.okCancelPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.okCancelPanel1.CancelVisible = true;
            this.okCancelPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.okCancelPanel1.Location = new System.Drawing.Point(10, 727);
            this.okCancelPanel1.Name = "okCancelPanel1";
            this.okCancelPanel1.OKButtonText = "OK";
            this.okCancelPanel1.Size = new System.Drawing.Size(795, 31);
            this.okCancelPanel1.TabIndex = 31;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.Frozen = true;
            this.dataGridViewTextBoxColumn1.HeaderText = "Name";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Column1";
            this.dataGridViewTextBoxColumn2.MaxInputLength = 2;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.HeaderText = "Column";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // 
            // FrmRecord
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(815, 768);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.okCancelPanel1);
            this.Controls.Add(this.grbDevice);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(830, 600);
            this.Name = "FrmRecord";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Define AV device";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmRecord_FormClosed);
            this.grbDevice.ResumeLayout(false);
            this.tbcSettings.ResumeLayout(false);
            this.tabDeviceSummary.ResumeLayout(false);
            this.tabDeviceSummary.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel10.ResumeLayout(false);
            this.panel10.PerformLayout();
            this.tabIRProperties.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tabProtocol.ResumeLayout(false);
            this.tabProtocol.PerformLayout();
            this.FrmList.ResumeLayout(false);
            this.FrmList.PerformLayout();
            this.pnlList.ResumeLayout(false);
            this.tbcCodes.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelRSR232TestBtns.ResumeLayout(false);
            this.panelRSR232TestBtns.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
