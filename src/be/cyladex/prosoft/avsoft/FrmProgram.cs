/*
 * Turns the AV setup of one input interface into numbered IR code blocks, a lookup table and setup
 * blocks, then sends them over a serial port to a generator device. The constructor calls
 * CreateIRTables, which fills the caller's table and code lists in place: table cells hold 1-based
 * indices into the codes list, and the setup list is rebuilt. ok_Click packs the table into
 * 256-byte blocks and sends three phases in order: IR codes, configuration, then setup. Each phase
 * is opened by a programming command that carries its block count. cancel_Click sets a flag that
 * the send loops check after each Application.DoEvents call. The flags and the error counter are
 * shared by both handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Resources;

using be.cyladex.irtable;
using be.cyladex.irtable.communication;
using be.cyladex.nbtbase.classes;
using be.cyladex.resources.Resources;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtfile;
using be.cyladex.nbtfile.doip;
using System.Threading;

namespace be.cyladex.prosoft.avsoft
{
    //************** AUDIO SOFT RUNS ON PC'S ****************//


    public class FrmProgram : System.Windows.Forms.Form
    {
        private Button cancel;
        private Button ok;
        private InputInterface mIInterface;
        /// <summary>
        /// Cells written by CreateIRTables: rows 0–23 are audio zones with 40 cells each, rows
        /// 24–39 are sources with 25 cells, and rows 40–44 are other devices with 40 cells.
        /// ok_Click reads exactly this shape.
        /// </summary>
        private UInt16[][] configtable;
        private FrmAVSOFT FrmMain;
        private ProgressBar PBar;
        private Label LblProgres;
        /// <summary>
        /// True only while ok_Click is running its send sequence; cancel_Click uses it to choose
        /// between aborting and closing the form.
        /// </summary>
        private bool mTransmitting = false;
        /// <summary>
        /// Starts true and is cleared only when ok_Click starts, so the final status logic treats a
        /// run that never started as cancelled.
        /// </summary>
        private bool mCancelled = true;
        /// <summary>
        /// Counts consecutive failures in the IR code phase, where a success resets it to zero; the
        /// later phases run only while it is still zero.
        /// </summary>
        private int telFout = 0;
        private int telJuist = 0;
        /// <summary>
        /// Same list object as the caller's; CreateIRTables appends to it and the IR code phase
        /// sends it.
        /// </summary>
        private List<ByteCode> codes = new List<ByteCode>();
        /// <summary>
        /// Rebuilt on each ok_Click from configtable, with 256 bytes per block.
        /// </summary>
        private List<ByteCode> configcodes = new List<ByteCode>();
        /// <summary>
        /// Same list object as the caller's Setup argument; CreateIRTables clears it and refills
        /// it.
        /// </summary>
        private List<ByteCode> setupcodes = new List<ByteCode>();
        private Label lblComPort;
        private ComboBox cmbComPort;
        private ResourceManager RmTxt;
        private ClsCom mComPort;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Table, codes and Setup are modified in place, so the caller sees the generated indices
        /// and blocks after construction.
        /// </summary>
        public FrmProgram(FrmAVSOFT parent, UInt16[][] Table, List<ByteCode> codes, List<ByteCode> Setup, InputInterface ii)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            FrmMain = parent;
            this.codes = codes;
            configtable = Table;
            setupcodes = Setup;
            mIInterface = ii;

            // The port object is configured from the saved port number before any user
            // interaction; cmbComPort only changes the saved number.
            InitializeComPort();
 
            // The parent's DOIP table supplies the zone, source and device records that the
            // interface's serial devices point to.
            CreateIRTables(configtable, codes, setupcodes, parent.DoipTableManager.DoipTable, mIInterface);
            RmTxt = new ResourceManager("be.cyladex.resources.Resources.IRSoftRes", typeof(ProsoftNames).Assembly);
            ok.Text = RmTxt.GetString("ok");
            cancel.Text = RmTxt.GetString("cancel");
            
            Text = string.Format(RmTxt.GetString("program_ir_generator"), ii.Name);
            cmbComPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // Lists the ports present on the PC and preselects the one whose name matches the
            // saved number; if none matches, nothing is selected.
            string[] ss = System.IO.Ports.SerialPort.GetPortNames();
            for (int i = 0; i < ss.Length; i++)
            {
                cmbComPort.Items.Add(ss[i]);
            }
            for (int i = 0; i < cmbComPort.Items.Count; i++)
            {
                if (((string)cmbComPort.Items[i]).Equals("COM" + ClsGlb.mIrSoftPort.ToString()))
                {
                    cmbComPort.SelectedIndex = i;
                    break;
                }
            }
            // Attached only after the preselection, so the initial selection does not rewrite the
            // saved settings.
            cmbComPort.SelectedIndexChanged += new EventHandler(cmbComPort_SelectedIndexChanged);
            PBar.Value = 0;

            LblProgres.Text = string.Format(RmTxt.GetString("OK_To_Program"), ii.Name);
        }

        /// <summary>
        /// Sets the port name from the saved number at 19200 baud. If setting the name throws, the
        /// message is shown, the name falls back to COM1 and the baud rate line is not reached.
        /// </summary>
        private void InitializeComPort()
        {
            mComPort = new ClsCom();
            try
            {
                mComPort.ComLib.PortName = "COM" + ClsGlb.mIrSoftPort.ToString();
                mComPort.ComLib.BaudRate = 19200;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                mComPort.ComLib.PortName = "COM1";
            }
        }

        /// <summary>
        /// Clean up any resources being used.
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer layout; the progress bar value of 50 set here is reset to 0 by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmProgram));
            this.cancel = new System.Windows.Forms.Button();
            this.ok = new System.Windows.Forms.Button();
            this.LblProgres = new System.Windows.Forms.Label();
            this.PBar = new System.Windows.Forms.ProgressBar();
            this.lblComPort = new System.Windows.Forms.Label();
            this.cmbComPort = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // cancel
            // 
            resources.ApplyResources(this.cancel, "cancel");
            this.cancel.AccessibleDescription = null;
            this.cancel.AccessibleName = null;
            this.cancel.BackgroundImage = null;
            this.cancel.Font = null;
            this.cancel.Name = "cancel";
            this.cancel.Click += new System.EventHandler(this.cancel_Click);
            // 
            // ok
            // 
            resources.ApplyResources(this.ok, "ok");
            this.ok.AccessibleDescription = null;
            this.ok.AccessibleName = null;
            this.ok.BackgroundImage = null;
            this.ok.Font = null;
            this.ok.Name = "ok";
            this.ok.Click += new System.EventHandler(this.ok_Click);
            // 
            // LblProgres
            // 
            resources.ApplyResources(this.LblProgres, "LblProgres");
            this.LblProgres.AccessibleDescription = null;
            this.LblProgres.AccessibleName = null;
            this.LblProgres.Name = "LblProgres";
            // 
            // PBar
            // 
            resources.ApplyResources(this.PBar, "PBar");
            this.PBar.AccessibleDescription = null;
            this.PBar.AccessibleName = null;
            this.PBar.BackgroundImage = null;
            this.PBar.Font = null;
            this.PBar.Name = "PBar";
            this.PBar.Step = 1;
            this.PBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.PBar.Value = 50;
            // 
            // lblComPort
            // 
            resources.ApplyResources(this.lblComPort, "lblComPort");
            this.lblComPort.AccessibleDescription = null;
            this.lblComPort.AccessibleName = null;
            this.lblComPort.Font = null;
            this.lblComPort.Name = "lblComPort";
            // 
            // cmbComPort
            // 
            resources.ApplyResources(this.cmbComPort, "cmbComPort");
            this.cmbComPort.AccessibleDescription = null;
            this.cmbComPort.AccessibleName = null;
            this.cmbComPort.BackgroundImage = null;
            this.cmbComPort.Font = null;
            this.cmbComPort.FormattingEnabled = true;
            this.cmbComPort.Name = "cmbComPort";
            // 
            // FrmProgram
            // 
            resources.ApplyResources(this, "$this");
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.BackgroundImage = null;
            this.ControlBox = false;
            this.Controls.Add(this.cmbComPort);
            this.Controls.Add(this.lblComPort);
            this.Controls.Add(this.PBar);
            this.Controls.Add(this.LblProgres);
            this.Controls.Add(this.ok);
            this.Controls.Add(this.cancel);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = null;
            this.Name = "FrmProgram";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void ok_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            cancel.Cursor = Cursors.Default;
            // Because mCancelled is cleared just above, the configuration block below always runs.
            mCancelled = false;
            mTransmitting = true;
            ok.Enabled = false;
            cancel.Enabled = true;

            //짝수색인 == Topbyte
            //홀수색인 == Bottum byte

            if (mCancelled == false)
            {
                LblProgres.Text = RmTxt.GetString("making_configuration");
                Thread.Sleep(400);
                configcodes.Clear();
                ByteCode byteCodes = new ByteCode();
                int mIndex = 0;

                // Each UInt16 cell is split into a high byte (value / 256) at an even position and
                // a low byte (value & 255) at the next one; for example 291 gives 1 and 35. mIndex
                // carries across all three sections, so a block can span section boundaries.
                for (int i = 0; i < 24; i++)//oud info 24 * 40 * 2
                {
                    for (int j = 0; j < 40; j++)
                    {
                        byteCodes.Code[mIndex] = (Byte)(configtable[i][j] / 256); 
                        mIndex++;
                        byteCodes.Code[mIndex] = (Byte)(configtable[i][j] & 255);
                        mIndex++;
                        if (mIndex == 256)
                        {
                            configcodes.Add(byteCodes);
                            mIndex = 0;
                            byteCodes = new ByteCode();
                        }
                    }
                }
                // Source rows follow the 1920 zone bytes; 24*40*2 + 16*25*2 = 2720 bytes so far.
                for (int i = 0; i < 16; i++)//bron info 16 * 25 * 2
                {
                    for (int j = 0; j < 25; j++)
                    {
                        byteCodes.Code[mIndex] = (Byte)(configtable[i + 24][j] / 256);
                        mIndex++;
                        byteCodes.Code[mIndex] = (Byte)(configtable[i + 24][j] & 255);
                        mIndex++;
                        if (mIndex == 256)
                        {
                            configcodes.Add(byteCodes);
                            mIndex = 0;
                            byteCodes = new ByteCode();
                        }
                    }
                }
                // Adding 5*40*2 bytes gives 3120 bytes in total, which is 12 full 256-byte blocks
                // plus 48 bytes.
                for (int i = 0; i < 5; i++)//Andere info 5 * 40 * 2
                {
                    for (int j = 0; j < 40; j++)
                    {
                        byteCodes.Code[mIndex] = (Byte)(configtable[i + 24 + 16][j] / 256);
                        mIndex++;
                        byteCodes.Code[mIndex] = (Byte)(configtable[i + 24 + 16][j] & 255);
                        mIndex++;

                        if (mIndex == 256)
                        {
                            configcodes.Add(byteCodes);
                            mIndex = 0;
                            byteCodes = new ByteCode();
                        }

                    }

                }
                // With the sizes above, this adds a thirteenth block holding the last 48 bytes.
                if (mIndex > 0)  //Add last partially Filled 256-Byte Code
                    configcodes.Add(byteCodes);
            }//Configuratietabel


       

            // One progress step is counted per block across all three phases.
            PBar.Maximum = codes.Count + configcodes.Count + setupcodes.Count + 1;
            PBar.Minimum = 0;
            PBar.Value = 0;
            LblProgres.Text = RmTxt.GetString("initialise");
            telFout = 0;
            // Opens the port only when it is not already marked OK; the second check decides
            // whether the run can continue.
            if (mComPort.PortOK == false)
            {
                mComPort.ensureOpen();
            }


            // On port failure the form returns to its ready state, with OK enabled again and
            // mTransmitting cleared.
            if (mComPort.PortOK == false)
            {
                if (mCancelled == false) MessageBox.Show(RmTxt.GetString("error_in_comport"));
                Cursor = Cursors.Default;
                LblProgres.Text = string.Format(RmTxt.GetString("OK_To_Program"), mIInterface.Name);
                ok.Enabled = true;
                mTransmitting = false;
                return;
            }
            //////////////////////////////////////////////////////////////////////////
            if (!mComPort.InitIrGen())
            {
                if (mCancelled == false) MessageBox.Show(this, RmTxt.GetString("connect_irgenerator"));
                Cursor = Cursors.Default;
                LblProgres.Text = string.Format(RmTxt.GetString("OK_To_Program"), mIInterface.Name);
                ok.Enabled = true;
                mTransmitting = false;
                return;
            }
            //////////////////////////////////////////////////////////////////////////
            Thread.Sleep(200);
            // Phase one is announced with command byte 0x20 and the number of IR codes.
            if (mComPort.sendProgrammCommand((UInt16)codes.Count, 0x20)) //Send codes: programmingsignal
            {
                for (int i = 0; i < codes.Count; i++)
                {
                    // Each IR code is retried until it succeeds or is cancelled. After a failure
                    // the generator is re-initialised before the next attempt. On the sixth
                    // consecutive failure the remaining phases are skipped and the run ends
                    // through the cleanup at the end.
                    while (true)
                    {
                        if (mCancelled) break;
                        if (telFout > 0)
                            mComPort.InitIrGen();
                        LblProgres.Text = RmTxt.GetString("sending_code") + " " + (i + 1) + " / " + codes.Count;
                        if (codes[i] != null)
                        {
                            // The byte count comes from Code[1] plus 2; for example, Code[1] = 30
                            // sends 32 bytes.
                            if (!mComPort.PC_SAVETOI2C(codes[i], codes[i].Code[1] + 2))
                            {
                                telFout++;
                                // telFout is left at 6, so after the jump the final status shows
                                // transmit errors instead of closing the form.
                                if (telFout > 5) goto stop;
                            }
                            else
                            {
                                telFout = 0;
                                telJuist++;
                                break;
                            }
                        }
                    }
                    PBar.Value++;
                    // Lets pending UI events run, including a Cancel click, before the next code.
                    Application.DoEvents();
                    //-------------------------------------------------
                }
            }
            else
            {
                // A rejected start command counts as an error, which blocks both later phases
                // through their telFout == 0 test.
                telFout++;
                LblProgres.Text = RmTxt.GetString("wrong_init");
            }

            // The configuration command byte is 0x00. The command is sent before telFout is
            // tested, so it still goes out after an earlier failure; the else branch then counts
            // one more error.
            if ((mCancelled == false) &&
                mComPort.sendProgrammCommand((UInt16)configcodes.Count, 0x00) &&
                (telFout == 0))
            {
                for (int i = 0; i < configcodes.Count; i++)
                {
                    LblProgres.Text = RmTxt.GetString("sending_configuration") + " " + (i + 1) + " / " + configcodes.Count;
                    if (configcodes[i] != null)
                    {
                        // Writes each block's bytes to the console as a comma-separated list
                        // before sending.
                        string debugconfstr = "";
                        for (int count = 0; count < configcodes[i].Code.Length; count++)
                            debugconfstr += configcodes[i].Code[count] + ", ";
                        Console.WriteLine("Config code" + i + "= " + debugconfstr);
                        // Configuration blocks are always sent as full 256-byte blocks. Unlike IR
                        // codes they are not retried, and one failure ends the phase.
                        if (!mComPort.PC_SAVETOI2C(configcodes[i], 256))
                        {
                            telFout++;
                            break;
                        }
                        telJuist++;
                    }
                    PBar.Value++;
                    Application.DoEvents();
                    if (mCancelled) break;
                }
            }
            else
            {
                telFout++;
                LblProgres.Text = RmTxt.GetString("wrong_init");
            }

            // The setup phase uses command byte 0x15 and follows the same pattern as the
            // configuration phase.
            if ((mCancelled == false) &&
                mComPort.sendProgrammCommand((UInt16)setupcodes.Count, 0x15) &&
                (telFout == 0))
            {
                for (int i = 0; i < setupcodes.Count; i++)
                {
                    LblProgres.Text = "Sending SETUP Code " + (i + 1) + " / " + setupcodes.Count;
                    if (setupcodes[i] != null)
                    {
                        if (!mComPort.PC_SAVETOI2C(setupcodes[i], 256))
                        {
                            telFout++;
                            break;
                        }
                        telJuist++;
                    }
                    PBar.Value++;
                    Application.DoEvents();
                    //-------------------------------------------------
                    if (mCancelled) break;
                }
            }
            else
            {
                telFout++;
                LblProgres.Text = RmTxt.GetString("wrong_init");
            }

            // Every path after the port checks ends here: command 0x04 is sent, both buttons are
            // enabled, and exceptions from closing the port are ignored.
            stop:
            mComPort.SendCmd(0x04);
            cancel.Enabled = true;
            ok.Enabled = true;
            try
            {
                mComPort.Close();
            }
            catch { }
            Cursor = Cursors.Default;
            // After a cancel the form resets for another try; with errors it stays open with an
            // error text; a clean run closes the form.
            if (mCancelled)
            {
                LblProgres.Text = string.Format(RmTxt.GetString("OK_To_Program"), mIInterface.Name);
                PBar.Value = 0;
            }
            else if (telFout != 0)
            {
                LblProgres.Text = RmTxt.GetString("transmit_errors");
            }
            else
            {
                LblProgres.Text = RmTxt.GetString("transmit_done");
                Close();
            }
            mTransmitting = false;
        }

        /// <summary>
        /// ok_Click runs on the UI thread, so this handler can only fire during its
        /// Application.DoEvents calls. It sends 0x04 and closes the port, and the send loop stops
        /// at its next mCancelled check.
        /// </summary>
        private void cancel_Click(object sender, EventArgs e)
        {
            if (mTransmitting)
            {
                mCancelled = true;
                try
                {
                    mComPort.SendCmd(0x04);
                    System.Threading.Thread.Sleep(100);
                    mComPort.Close();
                }
                catch { }
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Takes the digits after the first three characters, so "COM7" saves 7. Failures while
        /// saving settings are ignored.
        /// </summary>
        private void cmbComPort_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cmbComPort.SelectedItem == null) return;
            try
            {
                ClsGlb.mIrSoftPort = Int32.Parse(cmbComPort.SelectedItem.ToString().Substring(3)); 
                try
                {
                    ClsGlb.WriteSettings();
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            { 
                // A name without a number after the third character lands here. Clearing the
                // selection fires this handler again, which then returns at the null check.
                MessageBox.Show("Invalid COM port");
                cmbComPort.SelectedItem = null;
            }
        }
        #endregion

        /// <summary>
        /// For each zone, source and other device of the interface, it finds the serial device that
        /// references it, builds that device's code chains, and writes the index of each chain's
        /// first code into Table. It then rebuilds SetupCodes. It returns at once when the
        /// interface has no IR table.
        /// </summary>
        public void CreateIRTables(UInt16[][] Table, List<ByteCode> IRCodes, List<ByteCode> SetupCodes, DoipTable doiptabel, InputInterface ii)
        {
            if (ii.mIRtable == null) return;

            SerialOutput serialoutput = null;
            TTSerialDevice serialdevice = null;
            ByteCode byteCode;

            #region audiozones
            // Zone numbers run from AudZoneStart; the offset from it selects the table row.
            for (int i = ii.AudZoneStart; i < ii.AudZoneStart + ii.mAudZoneCount; i++)//Audiozones
            {
                bool foundZone = false;
                TTAudioZone audiozone = null;
                // The key combines the interface's central unit number with the zone number and is
                // matched against each device's zone list.
                Int32 zoneKey = TTAudioZone.GenerateLookUpKey((Byte)ii.Address.CentralUnit, i);
                // The break inside leaves only the zone loop, so a later matching device in the
                // same output replaces an earlier one. The foundZone check then stops the search
                // over outputs.
                foreach (SerialOutput ser in ii.mIRtable.mOutputs)
                {
                    foreach (TTSerialDevice dev in ser.mDevices)
                    {
                        foreach (int zone in dev.mZones)
                        {
                            if (zone == zoneKey)
                            {
                                serialoutput = ser;
                                serialdevice = dev;
                                audiozone = doiptabel.audiozones[zone];
                                foundZone = true;
                                break;
                            }

                        }
                    }
                    if (foundZone) break;
                }
                if (audiozone != null)
                {
                    int i_audiozone = audiozone.mParam;

                    // 40 volume steps per zone; the code lookup uses 1-based steps, volindex + 1.
                    for (int volindex = 0; volindex < 40; volindex++)
                    {
                        ByteCode singleCode;
                        ByteCode lastbyteCode = null;
                        List<ByteCode> bytecodes = new List<ByteCode>();
                        bool multiplecodes;

                        #region Zones
                        // Collects numbered code parts from 1 until the first missing one. Each
                        // time a further part appears, the previous code gets bit 0x40 in Code[0]
                        // before it is added. With parts 1–3 present, bytecodes becomes p1|0x40,
                        // p2|0x40, p3.
                        for (int i_codes = 1; i_codes < 11; i_codes++)
                        {
                            SerialCodePart serialcodepart = serialoutput.GetAmpCode(serialoutput.mDevices.IndexOf(serialdevice), serialdevice.mZones.IndexOf(zoneKey), volindex + 1, i_codes);
                            if (serialcodepart != null)
                                singleCode = serialcodepart.GetByteCode(serialoutput.mIndex, SerialLibrary.mSerialBrands[serialdevice.mBrand].mTypes[serialdevice.mType].CarrierType);
                            else
                                singleCode = null;
                            if (singleCode == null)
                            {
                                if (lastbyteCode != null)
                                    bytecodes.Add(lastbyteCode);
                                break;
                            }

                            if (lastbyteCode != null)
                            {
                                lastbyteCode.Code[0] |= 0x40;
                                bytecodes.Add(lastbyteCode);
                            }

                            // singleCode only tests for the end of the chain; the code stored
                            // comes from this second GetByteCode call.
                            lastbyteCode = serialcodepart.GetByteCode(serialoutput.mIndex, SerialLibrary.mSerialBrands[serialdevice.mBrand].mTypes[serialdevice.mType].CarrierType);
                        }

                        // For a chain, IndexAddedCode always appends instead of reusing a match,
                        // so the chain's codes sit at consecutive indices. With 5 existing codes
                        // and a chain of 3, they get 6, 7 and 8, and the cell stores 6.
                        multiplecodes = false;
                        if (bytecodes.Count > 1) multiplecodes = true;

                        for (int index = 0; index < bytecodes.Count; index ++)
                        {
                            if (index == 0)
                                Table[i - ii.AudZoneStart][volindex] = IndexAddedCode(bytecodes[index], IRCodes, multiplecodes);
                            else
                                IndexAddedCode(bytecodes[index], IRCodes, multiplecodes);
                        }
                    }//volume for loop
                    #endregion
                    //----------------------------------------------------------------------------------------------
                }
            }//audiozones

            #endregion

            #region audioinputs
            // Sources fill rows 24 onward with 25 codes each, using the same chain building as the
            // zones.
            for (int i = ii.AudSourceStart; i < ii.AudSourceStart + ii.mAudSourceCount; i++)//Audiozone inputs
            {
                bool foundZone = false;
                TTAudioSource audiozone = null;
                Int32 sourceKey = TTAudioSource.GenerateLookUpKey((Byte)ii.Address.CentralUnit, i);
                foreach (SerialOutput ser in ii.mIRtable.mOutputs)
                {
                    foreach (TTSerialDevice dev in ser.mDevices)
                    {
                        foreach (int source in dev.mSources)
                        {
                            if (source == sourceKey)
                            {
                                try
                                {
                                    serialoutput = ser;
                                    serialdevice = dev;
                                    audiozone = doiptabel.Audsources[source];
                                    foundZone = true;
                                    break;
                                }
                                catch(Exception) { }
                            }
                        }
                    }
                    if (foundZone) break;
                }
                if (audiozone != null)
                {
                    for (int src = 0; src < 25; src++)
                    {
                        int indexpos = audiozone.Load - ii.AudSourceStart + 1;
                        ByteCode singleCode;
                        ByteCode lastbyteCode = null;
                        List<ByteCode> bytecodes = new List<ByteCode>();
                        bool multiplecodes;

                        for (int i_codes = 1; i_codes < 11; i_codes++)
                        {
                            SerialCodePart serialcodepart = serialoutput.GetSrcCode(serialoutput.mDevices.IndexOf(serialdevice), serialdevice.mSources.IndexOf(sourceKey), src + 1, i_codes);
                            if (serialcodepart != null)
                                singleCode = serialcodepart.GetByteCode(serialoutput.mIndex, SerialLibrary.mSerialBrands[serialdevice.mBrand].mTypes[serialdevice.mType].CarrierType);
                            else
                                singleCode = null;
                            if (singleCode == null)
                            {
                                if (lastbyteCode != null)
                                    bytecodes.Add(lastbyteCode);
                                break;
                            }
                            if (lastbyteCode != null)
                            {
                                lastbyteCode.Code[0] |= 0x40;
                                bytecodes.Add(lastbyteCode);
                            }
                            lastbyteCode = serialcodepart.GetByteCode(serialoutput.mIndex, SerialLibrary.mSerialBrands[serialdevice.mBrand].mTypes[serialdevice.mType].CarrierType);
                        }
                        multiplecodes = false;
                        if (bytecodes.Count > 1)
                            multiplecodes = true;

                        for (int index = 0; index < bytecodes.Count; index++)
                        {
                            // The 25th code of each source does not go to column 24; its chain
                            // goes to Table[0][18], but only while that cell is still 0. The first
                            // source to fill it wins, and later ones skip their whole chain.
                            if (src == 24)
                            {
                                if (index == 0)
                                {
                                    if (Table[0][18] != 0)//TRG src codes
                                    {
                                        break;
                                    }
                                    Table[0][18] = IndexAddedCode(bytecodes[index], IRCodes, multiplecodes);
                                }
                                else
                                    IndexAddedCode(bytecodes[index], IRCodes, multiplecodes);
                            }
                            else
                            {
                                if (index == 0)
                                    Table[i - ii.AudSourceStart + 24][src] = IndexAddedCode(bytecodes[index], IRCodes, multiplecodes);
                                else
                                    IndexAddedCode(bytecodes[index], IRCodes, multiplecodes);
                            }
                        }
                    }

                    //----------------------------------------------------------------------------------------------
                }

            }//audiozone inputs
            #endregion

            #region otherdevices
            // Other devices match a device's single mOtherDevice key rather than a list and fill
            // rows 40 onward with 40 keys each.
            for (int i = ii.OtherDeviceStart; i < ii.OtherDeviceStart + ii.mOtherCount; i++)//other devices
            {
                bool foundDevice = false;
                TTOtherDevice otherDevice = null;

                Int32 device_offset = TTOtherDevice.GenerateLookUpKey((Byte)ii.Address.CentralUnit, i);
                foreach (SerialOutput ser in ii.mIRtable.mOutputs)
                {
                    foreach (TTSerialDevice dev in ser.mDevices)
                    {
                        if (dev.mOtherDevice == device_offset)
                        {
                            serialoutput = ser;
                            serialdevice = dev;
                            otherDevice = doiptabel.otherdevices[device_offset];
                            foundDevice = true;
                            break;
                        }
                    }
                    if (foundDevice) break;
                }

                if (otherDevice != null)
                {

                    for (int key = 0; key < 40; key++)
                    {
                        int indexpos = otherDevice.Load - ii.OtherDeviceStart + 1;
                        ByteCode singleCode;
                        ByteCode lastbyteCode = null;
                        List<ByteCode> bytecodes = new List<ByteCode>();
                        bool multiplecodes;

                        for (int i_codes = 1; i_codes < 11; i_codes++)
                        {
                            SerialCodePart serialcodepart = serialoutput.GetOtherCode(serialoutput.mDevices.IndexOf(serialdevice), key + 1, i_codes);
                            if (serialcodepart != null)
                                singleCode = serialcodepart.GetByteCode(serialoutput.mIndex, SerialLibrary.mSerialBrands[serialdevice.mBrand].mTypes[serialdevice.mType].CarrierType);
                            else
                                singleCode = null;
                            if (singleCode == null)
                            {
                                if (lastbyteCode != null)
                                    bytecodes.Add(lastbyteCode);
                                break;
                            }
                            if (lastbyteCode != null)
                            {
                                lastbyteCode.Code[0] |= 0x40;
                                bytecodes.Add(lastbyteCode);
                            }
                            lastbyteCode = serialcodepart.GetByteCode(serialoutput.mIndex, SerialLibrary.mSerialBrands[serialdevice.mBrand].mTypes[serialdevice.mType].CarrierType);
                        }
                        multiplecodes = false;
                        if (bytecodes.Count > 1)
                            multiplecodes = true;

                        for (int index = 0; index < bytecodes.Count; index ++)
                        {
                        if (index == 0)
                            Table[i - ii.OtherDeviceStart + 24 + 16][key] = IndexAddedCode(bytecodes[index], IRCodes, multiplecodes);
                        else
                            IndexAddedCode(bytecodes[index], IRCodes, multiplecodes);
                        }
                    }
                    //----------------------------------------------------------------------------------------------
                }
            }

            #endregion

            #region setupcodes
            // Output 0 having devices selects the RS232 setup path; otherwise the first setup
            // block comes from output 1.
            SetupCodes.Clear();
            if (ii.mIRtable.mOutputs[0].mDevices.Count > 0)//if there is AVSOFT1 (ID300-485 bus) or einige devi ces
            {
                SerialBrand serialBrand = SerialLibrary.mSerialBrands[ii.mIRtable.mOutputs[0].mDevices[0].mBrand];
                SerialTypeAV serialType = (SerialTypeAV)serialBrand.mTypes[ii.mIRtable.mOutputs[0].mDevices[0].mType];
                
                // Bytes 12, 13 and 14 receive the interface's own indices for the first device's
                // first zone, first source and other device.
                byteCode = serialType.GetRS232SetupCode();//ADD SOURCE ZONE DEV INDEXES 69
                
                if (ii.mIRtable.mOutputs[0].mDevices[0].mZones.Count > 0)
                    byteCode.Code[12] = (byte)ii.mAudZones[(Int32)ii.mIRtable.mOutputs[0].mDevices[0].mZones[0]];
                if (ii.mIRtable.mOutputs[0].mDevices[0].mSources.Count > 0)
                    byteCode.Code[13] = (byte)ii.mAudSources[(Int32)ii.mIRtable.mOutputs[0].mDevices[0].mSources[0]];
                if (ii.mIRtable.mOutputs[0].mDevices[0].mOtherDevice > 0)
                    byteCode.Code[14] = (byte)ii.mOtherDevs[(Int32)ii.mIRtable.mOutputs[0].mDevices[0].mOtherDevice];

                // Up to 4 receive codes, each with a 50-byte slot. Bytes j*50+69 to j*50+99 get
                // bytes 1–31 of the received string, and j*50+51 to +59 hold encoding/high/low
                // triples for ZONE, SRC and PWR. For j = 1 the string starts at byte 119 and the
                // ZONE triple is at 101–103.
                for (int j = 0; j < 4; j++)
                {
                    try
                    {
                        SerialReceiveCode receSetCode = serialType.mRcvCodes[(Int32)j];//AVSOFT1 codes 
                        if (receSetCode != null)
                        {
                            ByteCode rxcode = receSetCode.GetStringPart().GetByteCode(0, 0);
                            ReceiveCodePart rcv;
                            for (int i = 0; i < 31; i++)
                            {
                                byteCode.Code[((Int32)j) * 50 + i + 69] = rxcode.Code[i + 1];
                            }

                            for (int i = 1; i < receSetCode.GetRcvCodePartCount(); i++)
                            {
                                rcv = receSetCode.GetRcvCodePart(i);
                                if (rcv.mName != "SAMPLE")
                                {
                                    // Every part except SAMPLE is added to IRCodes, but only ZONE,
                                    // SRC and PWR with INDEX encoding store their index here.
                                    int indx = IndexAddedCode(rcv.GetByteCode(0, 0), IRCodes, false);
                                    if (rcv.mName == "ZONE" && rcv.mDataencoding == "INDEX")
                                    {
                                        byteCode.Code[((Int32)j) * 50 + 51] = Convert.ToByte(rcv.mPayloadEncoding);
                                        byteCode.Code[((Int32)j) * 50 + 52] = (byte)(indx / 256);//high
                                        byteCode.Code[((Int32)j) * 50 + 53] = (byte)(indx & 255);//low
                                    }
                                    if (rcv.mName == "SRC" && rcv.mDataencoding == "INDEX")
                                    {
                                        byteCode.Code[((Int32)j) * 50 + 54] = Convert.ToByte(rcv.mPayloadEncoding);
                                        byteCode.Code[((Int32)j) * 50 + 55] = (byte)(indx / 256);//high
                                        byteCode.Code[((Int32)j) * 50 + 56] = (byte)(indx & 255);//low
                                    }
                                    if (rcv.mName == "PWR" && rcv.mDataencoding == "INDEX")
                                    {
                                        byteCode.Code[((Int32)j) * 50 + 57] = Convert.ToByte(rcv.mPayloadEncoding);
                                        byteCode.Code[((Int32)j) * 50 + 58] = (byte)(indx / 256);//high
                                        byteCode.Code[((Int32)j) * 50 + 59] = (byte)(indx & 255);//low
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception) { }//string unknown failsave
                }
            }
            else//if there is AmplifierSoft
            {
                byteCode = new ByteCode();
                if (ii.mIRtable.mOutputs[1].mDevices.Count > 0)
                {
                    SerialBrand serialBrand = SerialLibrary.mSerialBrands[ii.mIRtable.mOutputs[1].mDevices[0].mBrand];
                    SerialTypeAV serialType = (SerialTypeAV)serialBrand.mTypes[ii.mIRtable.mOutputs[1].mDevices[0].mType];
                    ByteCode rs232bytecode = serialType.GetRS232SetupCode();
                    // Byte 7 is set only when the type is exactly SerialTypeAmplifier; otherwise
                    // the block is sent as a new ByteCode with nothing written.
                    if (serialType.GetType() == typeof(SerialTypeAmplifier))
                    {
                        byteCode.Code[7] = ((SerialTypeAmplifier)serialType).GetSourceControl();
                    }
                }
            }
            SetupCodes.Add(byteCode);//IRCodes Index

            // For each zone, bytes index_pos*8 to index_pos*8+7 describe its 8 inputs; for
            // example, zone index 2 input 3 is byte 19.
            byteCode = new ByteCode();
            for (int i = 0; i < ii.mAudZones.Count; i++)//ADD zones to byte(8) = audiosource index
            {
                int index_pos = ii.mAudZones.Values[i];
                for (int j = 0; j < 8; j++)
                {
                    if (doiptabel.audiozones[ii.mAudZones.Keys[i]].mInputs[j].Available)
                    {
                        int nr = doiptabel.audiozones[ii.mAudZones.Keys[i]].mInputs[j].Nr;
                        int cnr = doiptabel.audiozones[ii.mAudZones.Keys[i]].mInputs[j].CentralNr;
                        Int32 inputkey = TTAudioSource.GenerateLookUpKey((Byte)cnr, nr);
                        // An input is written as its source number relative to AudSourceStart plus
                        // 1 only when that source exists and is controlled or internal; otherwise
                        // it is written as 0. With AudSourceStart 3, source 5 gives 3.
                        if (doiptabel.Audsources.ContainsKey(inputkey) && (doiptabel.Audsources[inputkey].mControlled | (doiptabel.Audsources[inputkey].mInternal)))
                            byteCode.Code[index_pos * 8 + j] = (byte)(nr - ii.AudSourceStart + 1);//Source Load index number
                        else
                            byteCode.Code[index_pos * 8 + j] = 0;//Source Load index number
                    }
                }
            }
            SetupCodes.Add(byteCode);//IRCodes Index

            // Adds one setup block per receive code of the first device on output 0, up to 6 of
            // them.
            if (ii.mIRtable.mOutputs[0].mDevices.Count > 0)
            {
                SerialBrand serialBrand = SerialLibrary.mSerialBrands[ii.mIRtable.mOutputs[0].mDevices[0].mBrand];
                SerialType serialType = serialBrand.mTypes[ii.mIRtable.mOutputs[0].mDevices[0].mType];

                for (int i = 0; i < 6; i++)//max 6 commands. (signal , zone, source, pwr, ...
                {
                    if (i >= serialType.mRcvCodes.Count) break;
                    SerialReceiveCode receSetCode = serialType.mRcvCodes[(Int32)i];
                    if (receSetCode != null)
                    {
                        byteCode = new ByteCode();

                        ByteCode rxcode = receSetCode.GetStringPart().GetByteCode(0, 0);
                        ReceiveCodePart rcv;

                        for (int j = 1; j < receSetCode.GetRcvCodePartCount(); j++)
                        {
                            rcv = receSetCode.GetRcvCodePart(j);
                            if (rcv.mName != "SAMPLE")
                            {
                                // Indices are split high/low, so 300 gives 1 and 44. Seven named
                                // parts have fixed triples at bytes 0–20.
                                int indx = IndexAddedCode(rcv.GetByteCode(0, 0), IRCodes, false);
                                if (rcv.mName == "ZONE" && rcv.mDataencoding == "INDEX")
                                {
                                    byteCode.Code[0] = Convert.ToByte(rcv.mPayloadEncoding);
                                    byteCode.Code[1] = (byte)(indx / 256);//high
                                    byteCode.Code[2] = (byte)(indx & 255);//low
                                }
                                if (rcv.mName == "SRC" && rcv.mDataencoding == "INDEX")
                                {
                                    byteCode.Code[3] = Convert.ToByte(rcv.mPayloadEncoding);
                                    byteCode.Code[4] = (byte)(indx / 256);//high
                                    byteCode.Code[5] = (byte)(indx & 255);//low
                                }
                                if (rcv.mName == "PWR" && rcv.mDataencoding == "INDEX")
                                {
                                    byteCode.Code[6] = Convert.ToByte(rcv.mPayloadEncoding);
                                    byteCode.Code[7] = (byte)(indx / 256);//high
                                    byteCode.Code[8] = (byte)(indx & 255);//low
                                }
                                //Use this standard in byte8 - byte50
                                if (rcv.mName == "LINE1" && rcv.mDataencoding == "INDEX")
                                {
                                    byteCode.Code[9] = Convert.ToByte(rcv.mPayloadEncoding);
                                    byteCode.Code[10] = (byte)(indx / 256);//high
                                    byteCode.Code[11] = (byte)(indx & 255);//low
                                }
                                if (rcv.mName == "LINE2" && rcv.mDataencoding == "INDEX")
                                {
                                    byteCode.Code[12] = Convert.ToByte(rcv.mPayloadEncoding);
                                    byteCode.Code[13] = (byte)(indx / 256);//high
                                    byteCode.Code[14] = (byte)(indx & 255);//low
                                }
                                if (rcv.mName == "LINE3" && rcv.mDataencoding == "INDEX")
                                {
                                    byteCode.Code[15] = Convert.ToByte(rcv.mPayloadEncoding);
                                    byteCode.Code[16] = (byte)(indx / 256);//high
                                    byteCode.Code[17] = (byte)(indx & 255);//low
                                }
                                if (rcv.mName == "VOL" && rcv.mDataencoding == "INDEX")
                                {
                                    byteCode.Code[18] = Convert.ToByte(rcv.mPayloadEncoding);
                                    byteCode.Code[19] = (byte)(indx / 256);//high
                                    byteCode.Code[20] = (byte)(indx & 255);//low
                                }
                            }
                        }
                        // Bytes 21–25 copy the string part's payload encoding and its four further
                        // parameters.
                        byteCode.Code[21] = Convert.ToByte(receSetCode.GetStringPart().mPayloadEncoding);
                        byteCode.Code[22] = Convert.ToByte(receSetCode.GetStringPart().mp2);
                        byteCode.Code[23] = Convert.ToByte(receSetCode.GetStringPart().mp3);
                        byteCode.Code[24] = Convert.ToByte(receSetCode.GetStringPart().mp4);
                        byteCode.Code[25] = Convert.ToByte(receSetCode.GetStringPart().mp5);



                        // Bytes 50–150 get bytes 1–101 of the received string's byte code.
                        for (int j = 0; j < 101; j++)
                        {
                            byteCode.Code[j + 50] = rxcode.Code[j + 1];
                        }

                        SetupCodes.Add(byteCode);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Returns a 1-based index into IRcod, or 0 for a null code. An existing match is reused
        /// unless nextcode is set, in which case the code is always appended. With 4 codes, a new
        /// code returns 5; a match at position 2 returns 3. Values above 65535 wrap on the UInt16
        /// cast.
        /// </summary>
        private UInt16 IndexAddedCode(ByteCode newcode, List<ByteCode> IRcod, bool nextcode)
        {
            if (newcode == null) return 0;
            int ind = IRcod.IndexOf(newcode);
            if (ind < 0 | nextcode)
            {
                IRcod.Add(newcode);
                ind = IRcod.Count;//First code equals 1
            }
            else
                ind++;
            return (UInt16)ind;
        }


 


    }//IR_Progr

}
