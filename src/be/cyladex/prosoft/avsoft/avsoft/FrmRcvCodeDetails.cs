/*
 * Edits a copy of a serial receive code for one audio/video device and builds the editor's
 * starting state from that device's protocol. The constructor loads the caption resources, clones
 * the code, creates the designer controls and binds OK. It then fills the protocol combo boxes
 * with the methods a protocol string allows, resets the form to defaults, lets InitReceiveCode
 * run, and deletes all code parts of the clone before the signature/sample and zone parts are
 * interpreted. For hex devices, the sample code grid gets 200 byte columns that all start as
 * variable cells.
 */
#region using
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Windows.Forms;

using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;

using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;

using be.cyladex.prosoft.avsoft.resources;
#endregion

namespace be.cyladex.prosoft.avsoft.avsoft
{
    /// <summary>
    /// Form for configuration of the properties of a <see cref="SerialReceiveCode"/>
    /// </summary>
    public partial class FrmRcvCodeDetails : Form
    {
        #region constants
        private const int MAX_CHAR_LEN_DATA = 50;

        //
        // indexes to properties in the posanddelim array in a CodePart object
        //
        private const int MIN_POS_IN_MSG = 0;
        private const int MAX_POS_IN_MSG = 1;
        private const int START_DELIMITER = 2;
        private const int HOEVEELSTE_DELIMITER = 3;
        private const int END_DELIMITER = 4;
        private const int ASCII_OR_OTHER = 5;
        private const int VALUE_OR_TRANSLATION_ARRAY = 6;
        private const int NR_OF_SKIPS_AFTER_DELIMITER = 7;
        private const int MAX_LEN_ASCII_STRING = 8;
        private const int DELIMITER_BYTES_CNT = 10;
        //
        // indexes to properties in the values (max_cnt_vals) array in a CodePart object
        //
        private const int TRANSLATION_ARRAY = 1;
        /// <summary>
        /// DIRECT_VALUE and TRANSLATION_ARRAY are the two slot indexes 0 and 1 of the values array,
        /// so a part keeps either a direct value or a translation array in a known slot.
        /// </summary>
        private const int DIRECT_VALUE = 0;
        //
        // indexes to properties in the codetype (coding) array in a CodePart object
        //
        private const int ASCII = 1;

        /// <summary>
        /// These are the keys of the CmbObject items in the six protocol combo boxes; InitForm
        /// selects NOT_DEFINED in each, so every list built below starts with that key. The values
        /// overlap other constants here (POS_REL and ASCII are both 1), which is harmless because
        /// they index different arrays.
        /// </summary>
        private const int NOT_DEFINED = 0;
        private const int POS_REL = 1;
        private const int DELIM = 2;
        private const int SINGLE = 3;
        private const int DISPLAY_CHARS_FROM_POS = 4;
        private const int DISPLAY_CHARS_EXACTLY = 5;

        /// <summary>we move over using delimiter </summary>
        private const string CODING_DELIM_IP = "252";
        private const string coding_253 = "253";
        /// <summary>we move over using delimiter</summary>
        private const string CODING_DELIM_RS232 = "254";
        /// <summary>single possibility : only 1 option, no test</summary>
        private const string CODING_SINGLE_POSSIBILITY = "255";

        //
        // tags of the cells in the sample code grid
        //
        private const int VARIABLE = 1;
        /// <summary>
        /// Cell tags for the sample code grid: InitSampleCodeDataGrid tags every new cell with
        /// VARIABLE (1); IDENTIFIER (2) is a separate tag value.
        /// </summary>
        private const int IDENTIFIER = 2;
        #endregion
        #region members
        private byte[][] SrcNrSignat;
        private byte[][] ZoneNrSignat;
        private ReceiveCodePart Zonepart;
        private ReceiveCodePart Srcpart;
        private ReceiveCodePart Pwrpart;
        private ReceiveCodePart Volpart;
        private ReceiveCodePart Line1part;
        private ReceiveCodePart Line2part;
        private ReceiveCodePart SignaturePart;
        private ReceiveCodePart SamplePart;
        private ResourceManager RmText;
        /// <summary>
        /// The working copy edited by the form, taken from rcvcode.Clone() rather than the caller's
        /// object; the constructor's catch replaces it with a new clone.
        /// </summary>
        private SerialReceiveCode mRcvCode;
        private SerialTypeAV mDevice;
        /// <summary>
        /// The ID passed in by the caller is stored unchanged; it is not read from the code object.
        /// </summary>
        private int mRcvCodeID;
        private byte[] ZoneBgnDelim = new byte[1];
        private byte[] ZoneEndDelim = new byte[1];
        private byte[] SrcBgnDelim = new byte[1];
        private byte[] SrcEndDelim = new byte[1];
        private byte[] PwrBgnDelim = new byte[1];
        private byte[] PwrEndDelim = new byte[1];
        private byte[] VolBgnDelim = new byte[1];
        private byte[] VolEndDelim = new byte[1];
        private byte[] Line1BgnDelim = new byte[1];
        private byte[] Line1EndDelim = new byte[1];
        private byte[] Line2BgnDelim = new byte[1];
        private byte[] Line2EndDelim = new byte[1];
        /// <summary>
        /// Power OFF and ON values, each one byte long; InitForm shows 0 and 1 as their default
        /// text.
        /// </summary>
        private byte[] PwrValOFF = new byte[1];
        private byte[] PwrValON = new byte[1];
        private bool CancelEvent = false;
        private bool VariablesCreated = false;
        #endregion
        #region init components
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.TabPage tbpLine2;
        private System.Windows.Forms.TabPage tbpSrc;
        private System.Windows.Forms.TabPage tbpZone;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tbpPwr;
        private System.Windows.Forms.TabPage tbpVol;
        private System.Windows.Forms.TabPage tbpLine1;
        private System.Windows.Forms.TextBox txbLine1CharsDisplayed;
        private System.Windows.Forms.TextBox txbLine1DisplayCharsFromPos;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txbLine1NrPosSkip;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txbLine1NrDelimSkip;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txbLine1Delim;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txbZonePosinCode;
        private System.Windows.Forms.Label lblZonePosition;
        private System.Windows.Forms.Label lblPwrPosinCode;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbLine2Protocol;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbLine1Protocol;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbZoneProtocol;
        private GroupBox grbLine1Delim;
        private System.Windows.Forms.GroupBox grbLine1Pos;
        private System.Windows.Forms.TextBox txbLine2DisplayCharsFromPos;
        private System.Windows.Forms.TextBox txbLine2CharsDisplayed;
        private System.Windows.Forms.GroupBox grbLine2Delim;
        private System.Windows.Forms.Label lblLine2Delim;
        private System.Windows.Forms.Label lblLine2;
        private System.Windows.Forms.TextBox txbLine2NrDelimSkip;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txbLine2Delim;
        private System.Windows.Forms.TextBox txbLine2NrPosSkip;
        private System.Windows.Forms.GroupBox grbZonePos;
        public System.Windows.Forms.TextBox txbSampleCode;
        private System.Windows.Forms.TextBox txbSerialCodeName;
        private System.Windows.Forms.Label lblCodeName;
        private System.Windows.Forms.Label lblSample;
        private System.Windows.Forms.DataGridView dgvSampleCode;
        private System.Windows.Forms.ContextMenuStrip cxtmnuSampleCode;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDONTCARE;
        private GroupBox grbZoneValues;
        private System.Windows.Forms.DataGridView dgvZoneSignatures;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox txbLine2EndCodeDelim;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox txbLine1EndCodeDelim;
        private System.Windows.Forms.GroupBox grbLine1StraightForward;
        private System.Windows.Forms.TableLayoutPanel tlpMainContentPanel;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TableLayoutPanel tlpLine2;
        private System.Windows.Forms.GroupBox grbLine2StraightForward;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox grbLine2Protocol;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.GroupBox grbLine2Pos;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TableLayoutPanel tlpLine1;
        private System.Windows.Forms.GroupBox grbLine1Protocol;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.GroupBox grbZoneProtocol;
        private Label lblZoneProtocol;
        private System.Windows.Forms.TableLayoutPanel tlpZone;
        private Label lblVAR;
        private Panel pnlUnknown;
        private GroupBox grbZoneDelim;
        private Label lblZoneStopCharacter;
        private TextBox txbZoneEndDelim;
        private Label lblZoneDelimiter;
        private TextBox txbZoneDelim;
        private Label lblZoneDelimiterCount;
        private TextBox txbZoneNrDelimSkip;
        private Label lblZoneDelimiterSkip;
        private TextBox txbZoneNrPosSkip;
        private System.Windows.Forms.TableLayoutPanel tlpSource;
        private System.Windows.Forms.GroupBox grbSrcValues;
        private System.Windows.Forms.DataGridView dgvSrcSignatures;
        private GroupBox grbSourceProtocol;
        private Label lblSourceProtocol;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbSrcProtocol;
        private GroupBox grbSrcPos;
        private TextBox txbSrcPosinCode;
        private Label lblSrcPosition;
        private GroupBox grbSrcDelim;
        private Label lblSourceStopCharacter;
        private TextBox txbSrcEndDelim;
        private Label lblSourceDelimiter;
        private TextBox txbSrcDelim;
        private Label lblSourceDelimiterCount;
        private TextBox txbSrcNrDelimSkip;
        private Label lblSourceDelimiterSkip;
        private TextBox txbSrcNrPosSkip;
        private GroupBox grbProtocolPower;
        private Label lblProtocolPower;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbPwrProtocol;
        private GroupBox grbPwrDelim;
        private Label label42;
        private TextBox txbPwrEndDelim;
        private Label label43;
        private TextBox txbPwrDelim;
        private Label label44;
        private TextBox txbPwrNrDelimSkip;
        private Label label45;
        private TextBox txbPwrNrPosSkip;
        private GroupBox grbPwrPos;
        private TextBox txbPwrPosinCode;
        private Label label25;
        private GroupBox grbPowerConfig;
        private Label lblPwrOFF;
        private Label lblPwrON;
        private TextBox txbPwrOFFVal;
        private TextBox txbPwrONVal;
        private FlowLayoutPanel flowLayoutPanel1;
        private TableLayoutPanel tlpPower;
        private GroupBox grbPwrFix;
        private Label lblPwrValue;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbPowerValue;
        private Label label26;
        private TextBox txbMaxLenLine2;
        private Label lblSourceMaxLength;
        private TextBox txbMaxSrcLen;
        private Label lblZoneMaxLength;
        private TextBox txbMaxLenZone;
        private Label label7;
        private TextBox txbMaxLenPwr;
        private Label label24;
        private TextBox txbMaxLenLine1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn ClmnZone;
        private DataGridViewTextBoxColumn ClmnSignature;
        private Label lblFIXID;
        private Panel pnlFixID;
        /// <summary>
        /// Background colours for sample grid cells: white is given to every VARIABLE cell in
        /// InitSampleCodeDataGrid.
        /// </summary>
        private Color VARColor = Color.White;
        private Color FIXIDColor = Color.LightGray;
        private ToolStripMenuItem toolStripMenuItemID;
        private TableLayoutPanel tlpVolume;
        private be.cyladex.nbtbase.usercontrols.OKCancelPanel pnlOKCancel;
        private TableLayoutPanel tlpCodeDefinition;
        private Panel pnlCodeName;
        private Panel pnlSampleCode;
        private Panel pnlVariableOrDontCare;
        private Panel pnlIdentifier;
        private GroupBox grbCodeDefinition;
        private TableLayoutPanel tlpZonePositionInfo;
        private Panel pnlZonePositionInfo1;
        private TableLayoutPanel tlpZoneDelimiter;
        private Panel pnlZoneDelimiter1;
        private Panel pnlZoneDelimiter2;
        private Panel pnlZoneDelimiter3;
        private Panel pnlZoneDelimiter4;
        private Panel pnlZoneDelimiter5;
        private TableLayoutPanel tlpZoneProtocol;
        private Panel pnlZoneProtocol;
        private TableLayoutPanel tlpSourceDelimiter;
        private Panel pnlSourceDelimiter1;
        private Panel pnlSourceDelimiter2;
        private Panel pnlSourceDelimiter3;
        private Panel pnlSourceDelimiter4;
        private Panel pnlSourceDelimiter5;
        private TableLayoutPanel tlpSourcePosition;
        private Panel pnlSourcePosition;
        private TableLayoutPanel tlpProtocolSource;
        private Panel pnlProtocolSource;
        private TableLayoutPanel tlpPowerValue;
        private Panel pnlPowerValue;
        private TableLayoutPanel tlpPowerPosition;
        private Panel pnlPowerPosition;
        private TableLayoutPanel tlpPowerDelimiter;
        private Panel pnlPowerDelimiter5;
        private Panel pnlPowerDelimiter4;
        private Panel pnlPowerDelimiter3;
        private Panel pnlPowerDelimiter2;
        private Panel pnlPowerDelimiter1;
        private TableLayoutPanel tlpProtocolPower;
        private Panel pnlProtocolPower;
        private TableLayoutPanel tlpPowerValues;
        private Panel pnlPowerValues1;
        private Panel pnlPowerValues2;
        private GroupBox grbVolPosinCode;
        private TableLayoutPanel tlpVolumePosition;
        private Panel pnlVolumePosition;
        private Label lblVolPosinCode;
        private TextBox txbVolPosinCode;
        private GroupBox grbVolFix;
        private TableLayoutPanel tlpVolumeLevel;
        private Panel pnlVolumeLevel;
        private Label lblVolValue;
        private ComboBox cmbVolValue;
        private GroupBox grbProtocolVolume;
        private TableLayoutPanel tlpVolumeProtocol;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbVolProtocol;
        private Panel panel1;
        private Label label27;
        private GroupBox grbVolDelim;
        private TableLayoutPanel tlpVolumeDelimiter;
        private Panel pnlVolumeDelimiter5;
        private Label label8;
        private Panel pnlVolumeDelimiter4;
        private Label label19;
        private Panel pnlVolumeDelimiter3;
        private Label label20;
        private Panel pnlVolumeDelimiter2;
        private Label label17;
        private TextBox txbVolDelim;
        private TextBox txbVolEndDelim;
        private TextBox txbMaxLenVol;
        private TextBox txbVolNrDelimSkip;
        private TextBox txbVolNrPosSkip;
        private Panel pnlVolumeDelimiter1;
        private Label label21;
        private GroupBox grbVolumeConfig;
        private TableLayoutPanel tlpVolumeRange;
        private Panel pnlVolumeMaximum;
        private Label label9;
        private Panel pnlVolumeMinimum;
        private Label label14;
        private TextBox txbVolMinValue;
        private TextBox txbVolMaxValue;
        private TableLayoutPanel tlpLine1Characters;
        private Panel pnlLine1Characters;
        private TableLayoutPanel tlpLine1Protocol;
        private Panel panel2;
        private TableLayoutPanel tlpLine1Position;
        private Panel pnlLine1Position;
        private TableLayoutPanel tlpLine1Delimiter;
        private Panel pnlLine1Delimiter5;
        private Panel pnlLine1Delimiter4;
        private Panel pnlLine1Delimiter3;
        private Panel pnlLine1Delimiter2;
        private Panel pnlLine1Delimiter1;
        private TableLayoutPanel tlpLine2Characters;
        private Panel pnlLine2Characters;
        private TableLayoutPanel tlpLine2Protocol;
        private Panel pnlLine2Protocol;
        private TableLayoutPanel tlpLine2Delimiter;
        private Panel pnlLine2Delimiter5;
        private Panel pnlLine2Delimiter1;
        private Panel pnlLine2Delimiter2;
        private Panel pnlLine2Delimiter3;
        private Panel pnlLine2Delimiter4;
        private TableLayoutPanel tlpLine2Position;
        private Panel pnlLine2Position;
        private GroupBox grbZoneSinglePos;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbZoneSinglePos;
        private Label labelZoneSinglePos;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel3;
        private GroupBox grbSrcSinglePos;
        private TableLayoutPanel tlpSrcSinglePos;
        private Panel panel4;
        private Label labelSrcSinglePos;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbSrcSinglePos;
        #endregion
        /// <summary>
        /// Constructor for the Form
        /// </summary>
        /// <param name="rcvcode">The selected reveive code</param>
        /// <param name="Device">device to which the focussed receive code belongs</param>
        /// <param name="RcvCodeID">ID of selected receivecode</param>
        public FrmRcvCodeDetails(SerialReceiveCode rcvcode, SerialTypeAV Device, int RcvCodeID)
        {
            // Every caption added to the protocol combo boxes comes from GetString on this
            // manager, so it must exist before InitTTComboboxen runs.
            RmText = new ResourceManager("be.cyladex.prosoft.avsoft.resources.ReceiveCodes", typeof(be.cyladex.prosoft.avsoft.resources.ReceiveCodes).Assembly);

            // Clone first so that all edits, including DeleteAllCodeParts below, happen on the
            // copy and not on rcvcode.
            mRcvCode = rcvcode.Clone();
            mDevice = Device;
            mRcvCodeID = RcvCodeID;

            // InitializeComponent creates pnlOKCancel and the combo boxes, so every step below
            // that touches a control has to come after it.
            InitializeComponent();

            // Enter on the form triggers the OK button, and the same Click handler runs as for a
            // mouse click.
            this.AcceptButton = pnlOKCancel.OKButton;
            pnlOKCancel.OKButton.Click += OKButton_Click;
            try
            {
                // The combo boxes must hold their items before InitForm sets SelectedKey =
                // NOT_DEFINED on them, so this call comes first.
                this.InitTTComboboxen();

                this.InitForm();

                // InitReceiveCode runs after the defaults from InitForm are set. The clone's code
                // parts are then deleted, so the interpretation calls that follow start from a
                // code without parts.
                this.InitReceiveCode();
                mRcvCode.DeleteAllCodeParts();

                //
                //Signature and sample are the same thing
                //
                this.InterpretSignatureSamplePart();
                // The zone part is interpreted after the signature/sample part; the argument false
                // is passed as is.
                this.InterpretZonePart(false);
            }
            catch (Exception)
            {
                // Any exception during setup is swallowed. The remaining steps are skipped and the
                // form still opens, partly filled, with no message to the user, but OK is disabled
                // so the partly rebuilt code cannot be saved.
                mRcvCode = rcvcode.Clone();
                pnlOKCancel.OKButton.Enabled = false;
                return;
            }
        }

        #region init_menus

        /// <summary>
        /// Fills a zone or source protocol list based on an exact, case-sensitive match of
        /// mProtocolAsString. For example, "IPASCII" yields NOT_DEFINED, SINGLE, DELIM; "IPHEX"
        /// yields NOT_DEFINED, SINGLE, POS_REL; "ASCII" or "HEX" yields NOT_DEFINED, POS_REL. Any
        /// other string leaves only NOT_DEFINED.
        /// </summary>
        private void initTTZoneSourceCombobox(TTComboBox cmb)
        {
            cmb.AddItem(new CmbObject(NOT_DEFINED, RmText.GetString("PROTOCOL_NOT_DEFINED")));
            if (mDevice.mProtocolAsString == "ASCII" || mDevice.mProtocolAsString == "HEX")
            {
                cmb.AddItem(new CmbObject(POS_REL, RmText.GetString("PROTOCOL_POS_REL")));
            }
            else if (mDevice.mProtocolAsString == "IPASCII")
            {
                cmb.AddItem(new CmbObject(SINGLE, RmText.GetString("PROTOCOL_SINGLE")));
                cmb.AddItem(new CmbObject(DELIM, RmText.GetString("PROTOCOL_DELIM")));
            }
            else if (mDevice.mProtocolAsString == "IPHEX")
            {
                cmb.AddItem(new CmbObject(SINGLE, RmText.GetString("PROTOCOL_SINGLE")));
                cmb.AddItem(new CmbObject(POS_REL, RmText.GetString("PROTOCOL_POS_REL")));
            }
        }
        /// <summary>
        /// Fills a text line protocol list using IsAsciiProtocol and IsHexProtocol instead of the
        /// protocol string. ASCII is tested first, so a device reporting both gets the ASCII list.
        /// Only ASCII devices get DELIM; both kinds get the two display-characters methods. A
        /// device reporting neither gets only NOT_DEFINED.
        /// </summary>
        private void initTTLineComboBox(TTComboBox cmb)
        {
            cmb.AddItem(new CmbObject(NOT_DEFINED, RmText.GetString("PROTOCOL_NOT_DEFINED")));
            if (mDevice.IsAsciiProtocol)
            {
                cmb.AddItem(new CmbObject(DELIM, RmText.GetString("PROTOCOL_DELIM")));
                cmb.AddItem(new CmbObject(DISPLAY_CHARS_FROM_POS, RmText.GetString("PROTOCOL_DISPLAY_CHARS_FROM_POS")));
                cmb.AddItem(new CmbObject(DISPLAY_CHARS_EXACTLY, RmText.GetString("PROTOCOL_DISPLAY_CHARS_EXACTLY")));
            }
            else if (mDevice.IsHexProtocol)
            {
                cmb.AddItem(new CmbObject(DISPLAY_CHARS_FROM_POS, RmText.GetString("PROTOCOL_DISPLAY_CHARS_FROM_POS")));
                cmb.AddItem(new CmbObject(DISPLAY_CHARS_EXACTLY, RmText.GetString("PROTOCOL_DISPLAY_CHARS_EXACTLY")));
            }
        }
        private void InitTTComboboxen()
        {
            this.initTTZoneSourceCombobox(cmbZoneProtocol);
            this.initTTZoneSourceCombobox(cmbSrcProtocol);

            cmbPwrProtocol.AddItem(new CmbObject(NOT_DEFINED, RmText.GetString("PROTOCOL_NOT_DEFINED")));
            // Power: ASCII, HEX and IPHEX all get SINGLE then POS_REL; IPASCII gets DELIM then
            // SINGLE; an unmatched string gets only NOT_DEFINED.
            if (mDevice.mProtocolAsString == "ASCII" || mDevice.mProtocolAsString == "HEX")
            {
                cmbPwrProtocol.AddItem(new CmbObject(SINGLE, RmText.GetString("PROTOCOL_SINGLE")));
                cmbPwrProtocol.AddItem(new CmbObject(POS_REL, RmText.GetString("PROTOCOL_POS_REL")));
            }
            else if (mDevice.mProtocolAsString == "IPASCII")
            {
                cmbPwrProtocol.AddItem(new CmbObject(DELIM, RmText.GetString("PROTOCOL_DELIM")));
                cmbPwrProtocol.AddItem(new CmbObject(SINGLE, RmText.GetString("PROTOCOL_SINGLE")));
            }
            else if (mDevice.mProtocolAsString == "IPHEX")
            {
                cmbPwrProtocol.AddItem(new CmbObject(SINGLE, RmText.GetString("PROTOCOL_SINGLE")));
                cmbPwrProtocol.AddItem(new CmbObject(POS_REL, RmText.GetString("PROTOCOL_POS_REL")));
            }
            cmbVolProtocol.AddItem(new CmbObject(NOT_DEFINED, RmText.GetString("PROTOCOL_NOT_DEFINED")));
            // Volume: ASCII and IPASCII both get SINGLE and DELIM, and IPHEX gets only POS_REL.
            // Unlike the other lists, the final else catches every other string, "HEX" included,
            // and gives it SINGLE and POS_REL.
            if (mDevice.mProtocolAsString == "ASCII")
            {
                cmbVolProtocol.AddItem(new CmbObject(SINGLE, RmText.GetString("PROTOCOL_SINGLE")));
                cmbVolProtocol.AddItem(new CmbObject(DELIM, RmText.GetString("PROTOCOL_DELIM")));
            }
            else if (mDevice.mProtocolAsString == "IPASCII")
            {
                cmbVolProtocol.AddItem(new CmbObject(SINGLE, RmText.GetString("PROTOCOL_SINGLE")));
                cmbVolProtocol.AddItem(new CmbObject(DELIM, RmText.GetString("PROTOCOL_DELIM")));
            }
            else if (mDevice.mProtocolAsString == "IPHEX")
            {
                cmbVolProtocol.AddItem(new CmbObject(POS_REL, RmText.GetString("PROTOCOL_POS_REL")));
            }
            else
            {
                cmbVolProtocol.AddItem(new CmbObject(SINGLE, RmText.GetString("PROTOCOL_SINGLE")));
                cmbVolProtocol.AddItem(new CmbObject(POS_REL, RmText.GetString("PROTOCOL_POS_REL")));
            }

            // The line lists are filled last, after the volume if/else chain.
            this.initTTLineComboBox(cmbLine1Protocol);
            this.initTTLineComboBox(cmbLine2Protocol);
        }

        /// <summary>
        /// Resets the controls to neutral defaults before any code data is interpreted. Its own
        /// catch swallows any exception and returns early, so a failure here skips the remaining
        /// defaults but never reaches the constructor's catch, and the constructor continues with
        /// InitReceiveCode.
        /// </summary>
        private void InitForm()
        {
            try
            {
                // Each combo box was given a NOT_DEFINED item as its first entry in
                // InitTTComboboxen, so this key is always present.
                cmbZoneProtocol.SelectedKey = NOT_DEFINED;
                cmbSrcProtocol.SelectedKey = NOT_DEFINED;
                cmbPwrProtocol.SelectedKey = NOT_DEFINED;
                cmbVolProtocol.SelectedKey = NOT_DEFINED;
                cmbLine1Protocol.SelectedKey = NOT_DEFINED;
                cmbLine2Protocol.SelectedKey = NOT_DEFINED;

                // Default volume range 0 to 100 and power values OFF = 0 and ON = 1, set as text
                // before the receive code is interpreted.
                txbVolMinValue.Text = "0";
                txbVolMaxValue.Text = "100";
                txbPwrOFFVal.Text = "0";
                txbPwrONVal.Text = "1";

                // The context menu starts with "don't care" checked and "ID" unchecked.
                this.toolStripMenuItemDONTCARE.Checked = true;
                this.toolStripMenuItemID.Checked = false;

                // ASCII devices show the sample text box and a read-only grid. Every other device
                // hides the text box and leaves the grid editable.
                if (mDevice.IsAsciiProtocol)
                {
                    this.txbSampleCode.Visible = true;
                    this.lblSample.Visible = true;
                    dgvSampleCode.ReadOnly = true;
                    // InitSampleCodeDataGrid only acts when IsHexProtocol is true, so for a device
                    // that is only ASCII this call leaves the grid as the designer built it.
                    this.InitSampleCodeDataGrid();
                }
                else
                {
                    //
                    // HEX allows the "don't care" function
                    //
                    this.txbSampleCode.Visible = false;
                    this.lblSample.Visible = false;
                    dgvSampleCode.ReadOnly = false;
                    this.InitSampleCodeDataGrid();
                }

                // Zone and source values are set up last, after the sample grid.
                this.InitZoneAndSourceValues();
            }
            catch (Exception)
            {
                return;
            }
        }//void InitForm()

        #endregion
        #region interpret_receivecode

        #region Init
        /// <summary>
        /// Rebuilds the sample code grid for hex devices only; for other devices it returns without
        /// change. Any existing rows and columns are removed first, so the grid ends with exactly
        /// 200 columns and one row, whatever it held before. The EditingControlShowing handler is
        /// attached here, so only hex grids get it, and each call adds one more subscription.
        /// </summary>
        private void InitSampleCodeDataGrid()
        {
            if (mDevice.IsHexProtocol)
            {
                if (dgvSampleCode.Rows.Count != 0) dgvSampleCode.Rows.Clear();
                if (dgvSampleCode.Columns.Count != 0) dgvSampleCode.Columns.Clear();
                dgvSampleCode.EditingControlShowing += dgvSampleCode_EditingControlShowing;
                // One column per byte position, 200 in total. For i = 0 the header is "1" and the
                // name is "Clmn0"; for i = 199 they are "200" and "Clmn199". Each column is 30
                // pixels wide and uses a text box cell template.
                for (int i = 0; i < 200; i++)
                {
                    DataGridViewColumn col = new DataGridViewColumn();
                    DataGridViewTextBoxCell tekstCell = new DataGridViewTextBoxCell();
                    col.CellTemplate = tekstCell;
                    col.HeaderText = (i + 1).ToString();
                    col.Name = "Clmn" + i.ToString();
                    col.Visible = true;
                    col.Width = 30;
                    dgvSampleCode.Columns.Add(col);
                }
                // Adds the single data row that holds the sample bytes; Rows[0] below refers to
                // it.
                dgvSampleCode.Rows.Add();
                // Every cell starts tagged VARIABLE with the white VARColor background, so before
                // any interpretation each byte position counts as variable.
                for (int i = 0; i < dgvSampleCode.Rows[0].Cells.Count; i++)
                {
                    dgvSampleCode.Rows[0].Cells[i].Tag = VARIABLE;
                    dgvSampleCode.Rows[0].Cells[i].Style.BackColor = VARColor;
                }
            }
        }
        #endregion



        #endregion
    }
}
