/*
 * Creates a new serial device type, or a copy of an existing one, and registers it under a brand
 * in SerialLibrary.mSerialBrands. Both constructors go through InitForm, which fills the brand
 * list, picks the brand, fixes or frees the carrier radio buttons and shows either the
 * amplifier/source group or the HVAC group. The radio and check handlers keep the count spinners
 * and their labels consistent with the chosen device kind. btnOK_Click checks the brand and type
 * name, then builds or copies the SerialType and adds it to the brand. For a new device it also
 * closes this form, opens FrmRecord and re-raises that form's SaveIRDBNeeded and
 * RefreshOutputsNeeded events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Resources;
using be.cyladex.prosoft.avsoft.avsoft;using be.cyladex.irtable.irtable;
using be.cyladex.resources.Resources;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.communication.socket;
using be.cyladex.nbtfile.doip.interfaces.audio;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtbase.classes;

#pragma warning disable 612, 618
namespace be.cyladex.prosoft.avsoft
{
    public partial class FrmNewDevice : Form
    {
        /// <summary>
        /// Stays true until InitForm receives a non-null type; false means copy mode, where the
        /// properties are read from mType and btnOK_Click clones mType instead of creating a new
        /// type.
        /// </summary>
        bool mNewDev = true;

        /// <summary>
        /// Both events are re-raised from FrmRecord's events, which are only hooked in btnOK_Click,
        /// so they fire only on the new-device path.
        /// </summary>
        public event EventHandler SaveIRDBNeeded;
        public event EventHandler RefreshOutputsNeeded;

        /// <summary>
        /// Picks the AV or HVAC path in InitForm and CreateSerialType.
        /// </summary>
        SerialFunctionType mSerialFunctionType;
        /// <summary>
        /// The type being copied; null for a new device.
        /// </summary>
        SerialType mType = null;
        /// <summary>
        /// Locks the carrier type when given, is checked in CheckCopyFromTDS14042ToIrCookie and is
        /// passed on to FrmRecord.
        /// </summary>
        SerialOutput mOutput = null;
        public ResourceManager RsmText;
        /// <summary>
        /// Only passed on to FrmRecord.
        /// </summary>
        SortedList<int, TdsPortWrapper> mConnectionInfo;

        public FrmNewDevice(SerialFunctionType serialFunctionType, SerialOutput serialOutput, SortedList<int, TdsPortWrapper> connectionInfo)
        {
            // No brand and no source type, so mNewDev stays true.
            InitForm(null, null, serialFunctionType, serialOutput, connectionInfo);
        }


        public FrmNewDevice(SerialBrand brand, SerialType type, SerialOutput serialOutput, SortedList<int, TdsPortWrapper> connectionInfo)
        {
            // With a null type the function type defaults to AudioVideo, and the form behaves as
            // the new-device path.
            SerialFunctionType sft = SerialFunctionType.AudioVideo;
            if (type != null)
                sft = type.SerialFunctionType;

            InitForm(brand, type, sft, serialOutput, connectionInfo);
        }
        /// <summary>
        /// RsmText and InitializeComponent must come before any control is touched. FillBrands must
        /// come before SelectBrand, which matches against the combo items. The carrier radios are
        /// set before the device kind, because rdbIP's handler can move a selection away from
        /// rdbOtherDev.
        /// </summary>
        public void InitForm(SerialBrand brand, SerialType type, SerialFunctionType serialFunctionType, SerialOutput output, SortedList<int, TdsPortWrapper> connectionInfo)
        {
            RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(ProsoftNames).Assembly);
            InitializeComponent();
            // Enter and Escape map to the panel's buttons; OK is wired here to btnOK_Click.
            AcceptButton = okCancelPanel1.OKButton;
            CancelButton = okCancelPanel1.CancelButton;
            okCancelPanel1.OKButton.Click += new System.EventHandler(btnOK_Click);
            mSerialFunctionType = serialFunctionType;
            mOutput = output;
            mType = type;
            mConnectionInfo = connectionInfo;
            FillBrands();
            SelectBrand(brand);

            // Copy mode locks the carrier to the source type's output type and freezes the device
            // kind. The name gets a suffix so that, for example, "X" becomes "X COPY" and passes
            // the duplicate-name check in btnOK_Click.
            if (mType != null)
            {
                mNewDev = false;
                SetCarrierTypeVisuals(mType.SerialOutputType, true);
                CheckCopyFromTDS14042ToIrCookie();
                LimitFunctionalityOnCopy();
                txbType.Text = type.mName + " COPY";
                txbComment.SetComments(mType);

            }
            else if (mOutput != null)
                SetCarrierTypeVisuals(mOutput.SerialOutputType, true);
            else
            {
                // A new device without an output starts on IP with a free choice for AV, or locked
                // on IRcookie for HVAC.
                if (mSerialFunctionType == SerialFunctionType.AudioVideo)
                    SetCarrierTypeVisuals(SerialOutputType.IP, false);
                else
                    SetCarrierTypeVisuals(SerialOutputType.IRcookie, true);
            }

            if (mSerialFunctionType == SerialFunctionType.AudioVideo)
            {
                grbAmpSrc.Visible = true;
                grbHVAC.Visible = false;
                SetAvDevieProperties();
            }
            else
            {
                grbAmpSrc.Visible = false;
                grbHVAC.Visible = true;

                SetHvacDeviceProperties();

                // Both lists must be filled, each with its default selection, before the copied
                // temperatures are looked up in them.
                SetMaximumTemperatureControl();
                SetMinimumTemperatureControl();

                if (type is SerialTypeHVAC)
                {
                    var serialType = type as SerialTypeHVAC;


                    // FirstOrDefault yields null when the stored maximum is not one of the listed
                    // values, which leaves no selection; btnOK_Click then keeps the copied value.
                    txtMaxTemperature.SelectedItem = txtMaxTemperature.Items.OfType<DudObject>().FirstOrDefault((x) => x.GetFloatIndex() == serialType.MaximumTemperature);

                    txtMinTemperature.SelectedItem = txtMinTemperature.Items.OfType<DudObject>().FirstOrDefault((x) => x.GetFloatIndex() == serialType.MinimumTemperature);


                }
            }
        }

        /// <summary>
        /// A copy keeps its class through Clone, so the amplifier/source/other choice cannot
        /// change.
        /// </summary>
        private void LimitFunctionalityOnCopy()
        {
            rdbAmplifier.Enabled = false;
            rdbSource.Enabled = false;
            rdbOtherDev.Enabled = false;
        }

        /// <summary>
        /// A TDS14042 type copied without an output gets the carrier group back, with IP and RS232
        /// disabled. Only the two IR choices remain, which allows a conversion to IRcookie.
        /// </summary>
        private void CheckCopyFromTDS14042ToIrCookie()
        {
            if (mType == null)
                return;

            if (mType.SerialOutputType == SerialOutputType.TDS14042 && mOutput == null)
            {
                grbProperties.Enabled = true;
                this.rdbIP.Enabled = false;
                this.rdbRS232.Enabled = false;
            }
        }

        /// <summary>
        /// True only when copying a TDS14042 type while rdbIRforTDS14065 is selected; btnOK_Click
        /// then converts instead of cloning.
        /// </summary>
        private bool TDS14042DeviceConvertedToIrCookie()
        {
            if ( this.mType == null )
                return false;
            else if ( !( this.mType.SerialOutputType == SerialOutputType.TDS14042 ) )
                return false;
            else if ( this.rdbIRforTDS14065.Checked )
                return true;
            else
                return false;
        }


        /// <summary>
        /// A new device gets default mode and speed properties, and a copy gets a clone of the
        /// source's. The cast assumes that a non-new HVAC form was given a SerialTypeHVAC.
        /// </summary>
        private void SetHvacDeviceProperties()
        {

            var properties = new HvacModeAndSpeedProperties();

            if (!mNewDev)
            {
                properties = (HvacModeAndSpeedProperties)((SerialTypeHVAC)this.mType).ModeAndSpeed.Clone();
            }

            this.modeAndSpeedSelector1.SetModeAndSpeeds(properties);

        }

        /// <summary>
        /// Checking a kind radio runs its handler, which resets the counts to 1 or 0. The counts
        /// are therefore assigned after Checked so that the stored values win. NumericUpDown throws
        /// if Value lies outside its Minimum and Maximum.
        /// </summary>
        private void SetAvDevieProperties()
        {
            if (mNewDev)
            {
                rdbAmplifier.Checked = true;
            }
            else if (mType is SerialTypeAmplifier)
            {
                SerialTypeAmplifier AudVidHardware = (SerialTypeAmplifier)mType;
                rdbAmplifier.Checked = true;
                nudAmpCount.Value = AudVidHardware.mZoneCount;
                if (AudVidHardware.AmplifierControlsSources)
                {
                    // This runs chbSourceControl_CheckedChanged, which sets internal sources to
                    // indeterminate and their count to 0.
                    chbSourceControl.Checked = true;
                }
                else
                {
                    if (AudVidHardware.mInternalSourceCount > 0)
                    {
                        chbInternalSources.Checked = true;
                        nudIntSourceCount.Value = AudVidHardware.mInternalSourceCount;
                    }
                    else
                    {
                        lblIntSourceCount.Enabled = false;
                        nudIntSourceCount.Enabled = false;
                    }
                }
            }
            else if (mType is SerialTypeSource)
            {
                rdbSource.Checked = true;
                nudSourceCount.Value = ((SerialTypeSource)mType).mSourceCount;
            }
            else
            {
                rdbOtherDev.Checked = true;
            }
        }

        /// <summary>
        /// Matches names case-sensitively; a null brand clears the selection, and a name not in the
        /// list leaves the selection unchanged.
        /// </summary>
        private void SelectBrand(SerialBrand brand)
        {
            if (brand == null)
            {
                cmbBrand.SelectedItem = null;
                return;
            }
            foreach (string b in cmbBrand.Items)
            {
                if (b.Equals(brand.mName))
                {
                    cmbBrand.SelectedItem = b;
                    break;

                }

            }
        }

        /// <summary>
        /// A fixed carrier disables the whole carrier group. Any output type other than RS232, IP
        /// or IRcookie selects the TDS14042 radio.
        /// </summary>
        private void SetCarrierTypeVisuals(SerialOutputType serialOutputType, bool carrierTypeFixed)
        {
            grbProperties.Enabled = !carrierTypeFixed;
            switch (serialOutputType)
            {
                case SerialOutputType.RS232:
                    rdbRS232.Checked = true;
                    break;
                case SerialOutputType.IP:
                    rdbIP.Checked = true;
                    break;
                case SerialOutputType.IRcookie:
                    rdbIRforTDS14065.Checked = true;
                    break;
                default:
                    rdbIRforTDS14042.Checked = true;
                    break;
            }
        }

        private void FillBrands()
        {
            // The combo is Sorted, so the display order does not follow the dictionary.
            foreach (string brand in SerialLibrary.mSerialBrands.Keys)
                cmbBrand.Items.Add(brand);
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            // Moving focus off the control being edited lets it commit typed text before the
            // values are read, which matters when OK is triggered with Enter.
            okCancelPanel1.OKButton.Focus();

            // A blank brand or type returns with DialogResult untouched.
            if (cmbBrand.Text.Trim().Equals("") || txbType.Text.Trim().Equals(""))
                return;
            
            this.DialogResult = DialogResult.OK;
            string brand = cmbBrand.Text.Trim();
            string type = txbType.Text.Trim();
            // A brand typed by hand is added to the library here, before the type name is checked.
            if (!SerialLibrary.mSerialBrands.ContainsKey(brand))
                SerialLibrary.mSerialBrands.Add(brand, new SerialBrand(brand));

            SerialBrand theBrand = SerialLibrary.mSerialBrands[brand];
            // Duplicate type names within a brand are refused, and the result becomes Cancel.
            if (theBrand.mTypes.ContainsKey(type))
            {
                TTMessageBox.Show(RsmText.GetString("msbText56"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.DialogResult = DialogResult.Cancel;
            }

            else
            {
                SerialType serType = null;

                if (mNewDev)
                {
                    if (rdbRS232.Checked)
                        serType = CreateSerialType(type, CarrierType.RS232);
                    else if (rdbIRforTDS14042.Checked)
                        serType = CreateSerialType(type, CarrierType.TDS14042);
                    else if (rdbIRforTDS14065.Checked)
                        serType = CreateSerialType(type, CarrierType.IRcookie);
                    else if (rdbIP.Checked)
                        serType = CreateSerialType(type, CarrierType.IP);
                    else
                        return;

                    // The type is stored under the brand before FrmRecord opens, so FrmRecord
                    // receives this same object.
                    serType.mComments = txbComment.GetComments();
                    theBrand.mTypes.Add(type, serType);

                    // serType is the stored object, so setting the temperatures after Add still
                    // updates the entry. SelectedItem always has a default from the
                    // Set...TemperatureControl methods.
                    if (serType is SerialTypeHVAC)
                    {
                        ((SerialTypeHVAC)serType).MaximumTemperature = ((DudObject)txtMaxTemperature.SelectedItem).GetFloatIndex();
                        ((SerialTypeHVAC)serType).MinimumTemperature = ((DudObject)txtMinTemperature.SelectedItem).GetFloatIndex();
                    }

                    // If FrmRecord returns OK, the stored type is replaced by its result.
                    // Otherwise the type created here stays registered.
                    FrmRecord frmrec = new FrmRecord(theBrand.mTypes[type], theBrand, true, mOutput, mConnectionInfo);
                    frmrec.RefreshOutputsNeeded += frmrec_RefreshOutputsNeeded;
                    frmrec.SaveIRDBNeeded += frmrec_SaveIRDBNeeded;

                    this.Close();
                    if (frmrec.ShowDialog() == DialogResult.OK)
                        theBrand.mTypes[type] = frmrec.GetResult();
                    
                }
                else
                {
                    if ( TDS14042DeviceConvertedToIrCookie() )
                    {
                        // Converts instead of cloning; see TDS14042DeviceConvertedToIrCookie.
                        serType = ((SerialTypeAV)mType).ConvertToIrCookie(); ;
                    }
                    else
                        serType = (SerialType)mType.Clone();

                    serType.mName = type;
                    // A copy is always marked as not being an mCyladex type, whatever the source
                    // type was.
                    serType.mCyladex = false;
                    serType.mComments = txbComment.GetComments();

                    // A non-AV copy is assumed to be SerialTypeHVAC.
                    if (serType is SerialTypeAV)
                        SetCountsForType((SerialTypeAV)serType);
                    else
                    {
                        ((SerialTypeHVAC)serType).ModeAndSpeed = this.modeAndSpeedSelector1.GetModeAndSpeeds();
                        // A null selection means the source temperature was not in the list, so
                        // the cloned value is kept.
                        if (txtMaxTemperature.SelectedItem != null)
                            ((SerialTypeHVAC)serType).MaximumTemperature = ((DudObject)txtMaxTemperature.SelectedItem).GetFloatIndex();
                        if (txtMinTemperature.SelectedItem != null)
                            ((SerialTypeHVAC)serType).MinimumTemperature = ((DudObject)txtMinTemperature.SelectedItem).GetFloatIndex();
                    }
                    // serType.mName equals the type name that was just checked as absent, so Add
                    // does not hit an existing key.
                    theBrand.mTypes.Add(serType.mName, serType);
                    this.Close();
                }
            }

        }

        void SetMaximumTemperatureControl()
        {
            // Adds 25, 24, 23, 22, 21 and 20 (six items), and selects the first item, 25, as the
            // default.
            for (float i = 1, value = 25; value >= 20; value -= i)
            {
                txtMaxTemperature.Items.Add(new DudObject(value, 1, true));

            }
            txtMaxTemperature.SelectedItem = txtMaxTemperature.Items[0];
        }

        void SetMinimumTemperatureControl()
        {
            // Adds 30 down to 16 (fifteen items); Items[9] is 30 − 9 = 21, which is the default.
            for (float i = 1, value = 30; value >= 16; value -= i)
            {
                txtMinTemperature.Items.Add(new DudObject(value, 1, true));

            }
            txtMinTemperature.SelectedItem = txtMinTemperature.Items[9];
        }

        /// <summary>
        /// With AV and no kind radio checked, st stays null, and SetCountsForType returns on null.
        /// </summary>
        private SerialType CreateSerialType(string name, CarrierType carrier)
        {
            SerialType st = null;

            if (mSerialFunctionType == SerialFunctionType.AudioVideo)
            {
                if (rdbAmplifier.Checked)
                    st = new SerialTypeAmplifier(name, carrier);
                else if (rdbSource.Checked)
                    st = new SerialTypeSource(name, carrier);
                else if (rdbOtherDev.Checked)
                    st = new SerialTypeOther(name, carrier);

                SetCountsForType((SerialTypeAV)st);
            }
            else
            {
                st = new SerialTypeHVAC(name, carrier);
                ((SerialTypeHVAC)st).ModeAndSpeed = this.modeAndSpeedSelector1.GetModeAndSpeeds();
            }

            return st;
        }

        /// <summary>
        /// The counts come from the spinners. An amplifier that controls sources keeps its own
        /// internal source count, because its spinner was forced to 0.
        /// </summary>
        private void SetCountsForType(SerialTypeAV serialType)
        {
            if (serialType == null)
                return;

            if (serialType is SerialTypeAmplifier)
            {
                var typeAmp = (SerialTypeAmplifier)serialType;
                byte intSourceCount = (byte)nudIntSourceCount.Value;
                if (chbSourceControl.Checked)
                    intSourceCount = typeAmp.mInternalSourceCount;
                typeAmp.SetCounts((byte)nudAmpCount.Value, intSourceCount, 0);

                typeAmp.AmplifierControlsSources = chbSourceControl.Checked;
            }
            else if (serialType is SerialTypeSource)
            {
                var typeSrc = (SerialTypeSource)serialType;
                typeSrc.SetCounts(0, (byte)nudSourceCount.Value, 0);
            }
            else if (serialType is SerialTypeOther)
            {
                var typeSrc = (SerialTypeOther)serialType;
                typeSrc.SetCounts(0, 0, 1);
            }
        }

        /// <summary>
        /// Re-raises the event with this form as sender; the null check skips the call when there
        /// are no subscribers.
        /// </summary>
        void frmrec_SaveIRDBNeeded(object sender, EventArgs e)
        {
            if (SaveIRDBNeeded != null)
                SaveIRDBNeeded(this, e);
        }

        void frmrec_RefreshOutputsNeeded(object sender, EventArgs e)
        {
            if (RefreshOutputsNeeded != null)
                RefreshOutputsNeeded(this, e);
        }

        private void rdbOtherDev_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires for the radio being unchecked too, so only the newly checked
            // one acts.
            if (!rdbOtherDev.Checked)
                return;
            DisableAmplifierControls();
            DisableSourceControls();
        }

        private void rdbSource_CheckedChanged(object sender, EventArgs e)
        {
            if (!rdbSource.Checked)
                return;
            DisableAmplifierControls();
            // A newly chosen source starts with a count of 1.
            nudSourceCount.Value = 1;
            lblSourceCount.Enabled = true;
            nudSourceCount.Enabled = true;
        }

        private void rdbAmplifier_CheckedChanged(object sender, EventArgs e)
        {
            if (!rdbAmplifier.Checked)
                return;

            DisableSourceControls();
            // Zones start at 1, and the internal-count spinner follows its checkbox.
            nudAmpCount.Value = 1;
            lblAmpCount.Enabled = true;
            nudAmpCount.Enabled = true;

            chbInternalSources.Enabled = true;
            chbSourceControl.Enabled = true;

            lblIntSourceCount.Enabled = chbInternalSources.Checked;
            nudIntSourceCount.Enabled = chbInternalSources.Checked;
        }

        private void chbSourceControl_CheckedChanged(object sender, EventArgs e)
        {
            if (chbSourceControl.Checked)
            {
                // Indeterminate counts as Checked, so this can fire
                // chbInternalSources_CheckedChanged. That handler sees a state other than Checked,
                // disables the spinner and zeroes it.
                chbInternalSources.CheckState = CheckState.Indeterminate;
                lblIntSourceCount.Enabled = false;
                nudIntSourceCount.Enabled = false;
                nudIntSourceCount.Value = 0;
                chbInternalSources.Enabled = false;
            }
            else
            {
                chbInternalSources.CheckState = CheckState.Unchecked;
                chbInternalSources.Enabled = true;
            }
        }

        private void chbInternalSources_CheckedChanged(object sender, EventArgs e)
        {
            // Only a full Checked state enables the count; an Indeterminate state set by source
            // control is treated as off.
            if (chbInternalSources.CheckState == CheckState.Checked)
            {
                lblIntSourceCount.Enabled = true;
                nudIntSourceCount.Enabled = true;
            }
            else
            {
                lblIntSourceCount.Enabled = false;
                nudIntSourceCount.Enabled = false;
                nudIntSourceCount.Value = 0;
            }
        }

        private void DisableSourceControls()
        {
            nudSourceCount.Value = 0;
            lblSourceCount.Enabled = false;
            nudSourceCount.Enabled = false;
        }

        private void DisableAmplifierControls()
        {
            nudAmpCount.Value = 0;
            nudIntSourceCount.Value = 0;
            // Unchecking runs chbSourceControl_CheckedChanged, which re-enables
            // chbInternalSources. The later Enabled = false must therefore come after this line.
            chbSourceControl.Checked = false;
            lblAmpCount.Enabled = false;
            nudAmpCount.Enabled = false;
            chbInternalSources.Enabled = false;
            lblIntSourceCount.Enabled = false;
            nudIntSourceCount.Enabled = false;
            chbSourceControl.Enabled = false;
            chbInternalSources.Checked = false;
        }

        private void rdbIP_CheckedChanged(object sender, EventArgs e)
        {
            // NumericUpDown lowers its Value if the new Maximum is below it.
            if (rdbIP.Checked)
                nudAmpCount.Maximum = AVSoftInterface.InterfAudZoneCount;
            // IP hides the other-device option and moves a selection of it to amplifier.
            if (rdbIP.Checked && rdbOtherDev.Checked)
                rdbAmplifier.Checked = true;
            rdbOtherDev.Visible = !rdbIP.Checked;
        }

        private void rdbIRforTDS14042_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbIRforTDS14042.Checked)
                nudAmpCount.Maximum = AVSoftInterface.InterfAudZoneCount;
        }

        private void rdbRS232_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbRS232.Checked)
                nudAmpCount.Maximum = AVSoftInterface.InterfAudZoneCount;
        }

        private void rdbIRforTDS14065_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbIRforTDS14065.Checked)
            {
                // IR cookie devices use their own zone limit instead of AVSoftInterface's.
                nudAmpCount.Maximum = IR_Cookie_AV.InterfAudZoneCount;
            }
        }
    }
}
#pragma warning restore 612, 618
