/*
 * Shows and edits one amplifier device of a serial output: its brand and type, which audio source
 * feeds each of up to eight inputs, which inputs each zone may use, and the display names of its
 * zones and internal sources. The constructor picks the device by index and wires the eight input
 * combo boxes. initLayout then builds the zone checkbox grid, the source-name labels above it, the
 * combo contents and the sources panel, in that order, because UpdateInputs writes into the labels
 * and checkboxes that AddZonesPanel creates. Every edit goes straight into the DOIP table held by
 * the parent form, which is then usually marked unsaved. The mCodeEvent flag is raised while code
 * fills controls, so the change handlers ignore those events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.prosoft.avsoft
{
    public class ucAmpDevice : UserControl
    {
        /// <summary>
        /// Guard flag for the change handlers. While it is true, handlers return at once so
        /// programmatic fills do not write back to the table. AddZonesPanel leaves it raised, and
        /// the following UpdateCmb call clears it at its end.
        /// </summary>
        private bool mCodeEvent = false;
        private SerialOutput mOutput;
        /// <summary>
        /// These arrays index the designer's eight combos and labels by zero-based input number.
        /// Their fixed size of 8 caps how many amplifier inputs this control can show.
        /// </summary>
        private ComboBox[] mInputCmbs = new ComboBox[8];
        private Label[] mInputLbls = new Label[8];
        private FrmAVSOFT formAV_Soft;
        private ToolTip mTooltip;
        /// <summary>
        /// Position of the device inside mOutput.mDevices. It is forced to 0 for an output of exact
        /// type RS232, whatever index was passed in.
        /// </summary>
        public int mIndex;
        private Label lblBrandName;
        private Label lblTypeName;
        private Button btnEdit;
        private Label lblInput1;
        private ComboBox cmbInput1;
        private Label lblInput2;
        private ComboBox cmbInput2;
        private Label lblInput3;
        private ComboBox cmbInput3;
        private Label lblInput4;
        private ComboBox cmbInput4;
        private Label lblInput5;
        private ComboBox cmbInput5;
        private Label lblInput6;
        private ComboBox cmbInput6;
        private Label lblInput7;
        private ComboBox cmbInput7;
        private Label lblInput8;
        private ComboBox cmbInput8;
        private GroupBox grbInputs;
        private Panel pnlSources;
        private FlowLayoutPanel flowLayoutPanel1;
        private GroupBox grbZones;
        private FlowLayoutPanel flpZones;
        private GroupBox grbSources;
        private FlowLayoutPanel flpSources;
        private FlowLayoutPanel flpInputs;

        /// <summary>
        /// One list per zone, each holding one checkbox per amplifier input, addressed as
        /// mCheckBoxen[zone][input].
        /// </summary>
        private List<List<CheckBox>> mCheckBoxen = new List<List<CheckBox>>();
        /// <summary>
        /// One label per input, placed above the first zone's checkboxes, showing the name of the
        /// source wired to that input.
        /// </summary>
        private List<Label> mCheckBoxLabels = new List<Label>();

        private GroupBox grbBrandType;
        private Button btnDelete;
        private Button btnSearch;

        private IContainer components = null;

        /// <summary>
        /// Exposes the search button to the owner, which decides whether it is relevant.
        /// </summary>
        public Button SearchButton { get { return btnSearch; } }

        /// <summary>
        /// isDedicatedDevice only matters for IPOutput, where it makes the search button visible.
        /// </summary>
        public ucAmpDevice(SerialOutput output, TTSortedList<int, TTAudioSource> sources, FrmAVSOFT parent, int index, bool isDedicatedDevice = false)
        {
            mOutput = output;
            mTooltip = new ToolTip();
            InitializeComponent();
            formAV_Soft = parent;

            btnSearch.Visible = false;

            // This compares exact types, so a subclass of RS232 or IPOutput falls to the last
            // branch, which also uses the passed index.
            if (mOutput.GetType() == typeof(RS232))
            {
                mIndex = 0;
            }
            else if (mOutput.GetType() == typeof(IPOutput))
            {
                mIndex = index;

                if (isDedicatedDevice) btnSearch.Visible = true;
            }
            else mIndex = index;


            lblBrandName.Text = mOutput.mDevices[mIndex].mBrand;
            lblTypeName.Text = mOutput.mDevices[mIndex].mType;

            mInputCmbs[0] = cmbInput1;
            mInputCmbs[1] = cmbInput2;
            mInputCmbs[2] = cmbInput3;
            mInputCmbs[3] = cmbInput4;
            mInputCmbs[4] = cmbInput5;
            mInputCmbs[5] = cmbInput6;
            mInputCmbs[6] = cmbInput7;
            mInputCmbs[7] = cmbInput8;

            mInputLbls[0] = lblInput1;
            mInputLbls[1] = lblInput2;
            mInputLbls[2] = lblInput3;
            mInputLbls[3] = lblInput4;
            mInputLbls[4] = lblInput5;
            mInputLbls[5] = lblInput6;
            mInputLbls[6] = lblInput7;
            mInputLbls[7] = lblInput8;

            // The Tag carries the input number that cmbSrc_SelectedIndexChanged reads back. The
            // handler is attached here, after InitializeComponent, so the designer set-up raises
            // no handled events.
            for (int i = 0; i < 8; i++)
            {
                mInputCmbs[i].Tag = i;
                mInputCmbs[i].DropDownStyle = ComboBoxStyle.DropDownList;
                mInputCmbs[i].SelectedIndexChanged += new EventHandler(cmbSrc_SelectedIndexChanged);
                mTooltip.SetToolTip(mInputCmbs[i], "Select the SOURCE connected to this INPUT");
            }

            initLayout(sources);

            mCodeEvent = false;
        }

        public void initLayout(TTSortedList<int, TTAudioSource> sources)
        {
            // Clearing the lists and both dynamic panels lets initLayout be called again to
            // rebuild from scratch.
            mCheckBoxen.Clear();
            flpZones.Controls.Clear();
            flpSources.Controls.Clear();
            mCheckBoxLabels.Clear();

            var brand = SerialLibrary.mSerialBrands[mOutput.mDevices[mIndex].mBrand];
            var audioType = (SerialTypeAmplifier)brand.mTypes[mOutput.mDevices[mIndex].mType];

            // in_count must not exceed 8, the length of mInputCmbs and mInputLbls indexed below.
            int in_count = audioType.GetInputs().Count;

            // Amplifier types flagged mCyladex cannot be edited. Nothing in this control
            // re-enables the button.
            if (audioType.mCyladex) btnEdit.Enabled = false;

            #region INPUTS
            int j = 0;
            for (j = 0; j < in_count; j++)
            {
                // An input with an empty name falls back to its one-based number, so an unnamed
                // third input shows "3:".
                if (audioType.GetInputs().Values[j].Equals("")) mInputLbls[j].Text = (j + 1).ToString() + ":";
                else mInputLbls[j].Text = audioType.GetInputs().Values[j] + ":";
                mInputCmbs[j].Visible = true;
                mInputLbls[j].Visible = true;
            }

            // j continues from in_count, hiding every unused combo and label up to the eighth.
            for (; j < 8; j++)
            {
                mInputCmbs[j].Visible = false;
                mInputLbls[j].Visible = false;
            }
            #endregion

            // This panel is added to flpZones before the zone rows, so the per-input source labels
            // sit above the checkbox rows.
            Panel zonesPanel = new Panel();
            zonesPanel.AutoSize = true;
            zonesPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            zonesPanel.Dock = DockStyle.Fill;
            flpZones.Controls.Add(zonesPanel);

            #region ZONES
            AddZonesPanel(audioType);
                        
            // Each label is centred over the first zone's checkbox for the same input. For a
            // checkbox at Left 40, Width 20 and a label Width 100, the position is 40 + 10 - 50 =
            // 0. This reads mCheckBoxen[0], so the type needs at least one zone.
            for (int inputIndex = 0; inputIndex < in_count; inputIndex++)
            {
                Label lblInput = new Label();
                lblInput.TextAlign = ContentAlignment.MiddleCenter;
                lblInput.MaximumSize = new Size(mCheckBoxen[0][0].Width, 100);

                // The labels describe the first zone of the device only.
                TTAudioZone zone = formAV_Soft.DoipTableManager.DoipTable.audiozones[mOutput.mDevices[mIndex].mZones[0]];

                int inputNr = zone.mInputs[inputIndex].Nr;
                int centrale = zone.mInputs[inputIndex].CentralNr;

                #region TOOLTIP
                // Nr 0 marks an input with no source. Otherwise the source is looked up by the key
                // built from the central number and Nr.
                if (inputNr != 0)
                {
                    var sourceKey = TTAudioSource.GenerateLookUpKey((byte)centrale, inputNr);
                    lblInput.Text = formAV_Soft.DoipTableManager.DoipTable.Audsources[sourceKey].Name;
                }
                else lblInput.Text = "";
                #endregion

                int position = mCheckBoxen[0][inputIndex].Left + mCheckBoxen[0][inputIndex].Width / 2 - lblInput.Width / 2;
                lblInput.Location = new Point(position, 3);
                zonesPanel.Controls.Add(lblInput);

                mCheckBoxLabels.Add(lblInput);
            }
            #endregion

            // This must run after the labels and checkboxes exist, because UpdateCmb writes
            // mCheckBoxLabels and mCheckBoxen.
            UpdateInputs(sources);

            #region SOURCES
            // When the amplifier itself controls its sources, input-to-source selection is hidden.
            if (audioType.AmplifierControlsSources) grbInputs.Visible = false;

            AddSourcesPanel(audioType);
            #endregion

            // Locks the minimum size to the layout just built, so the parent cannot shrink the
            // control below its content.
            this.MinimumSize = this.PreferredSize;
            this.Refresh();
        }

        /// <summary>
        /// Builds one row per zone: a label, a name text box and one checkbox per input. On the way
        /// it normalises the table entries for each zone input, so the checkbox state matches the
        /// data.
        /// </summary>
        private void AddZonesPanel(SerialTypeAmplifier audioType)
        {
            int in_count = audioType.GetInputs().Count;

            for (int j = 0; j < audioType.mZoneCount; j++)
            {
                mCheckBoxen.Add(new List<CheckBox>());

                FlowLayoutPanel flp = new FlowLayoutPanel();
                flp.FlowDirection = FlowDirection.LeftToRight;
                flp.AutoSize = true;
                flp.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                flp.Dock = DockStyle.Fill;

                Label lblZone = new Label();
                string lbltext = "Zone display name";

                // Zones are numbered only when the device has more than one, for example "Zone
                // display name 2:".
                if (mOutput.mDevices[mIndex].mZones.Count > 1)
                    lbltext += " " + (j + 1).ToString() + ":";
                else lbltext += ":";

                lblZone.Text = lbltext;
                lblZone.Margin = new Padding(19, 8, 3, 0);
                lblZone.AutoSize = true;

                flp.Controls.Add(lblZone);

                TextBox tZoneName = new TextBox();
                tZoneName.Text = formAV_Soft.DoipTableManager.DoipTable.audiozones[mOutput.mDevices[mIndex].mZones[j]].Name;
                tZoneName.Size = new Size(150, 20);
                // The Tag holds the zone position j, used by tZoneName_TextChanged to find the
                // zone in mZones.
                tZoneName.Tag = j;
                tZoneName.TextChanged += new EventHandler(tZoneName_TextChanged);
                mTooltip.SetToolTip(tZoneName, "Enter a name for this AUDIO ZONE");

                flp.Controls.Add(tZoneName);

                // Raised before any checkbox's Checked is set below, so chbS_CheckedChanged does
                // not write those initial values back.
                mCodeEvent = true;

                for (int k = 0; k < in_count; k++)
                {
                    CheckBox cb = new CheckBox();
                    // The Tag pairs {zone position, input number} for chbS_CheckedChanged.
                    cb.Tag = new int[] { j, k };
                    cb.TextAlign = ContentAlignment.MiddleCenter;
                    cb.CheckAlign = ContentAlignment.MiddleCenter;
                    cb.CheckedChanged += new EventHandler(chbS_CheckedChanged);

                    int index = TTAudioSource.GenerateLookUpKey((byte)formAV_Soft.DoipTableManager.DoipTable.audiozones[mOutput.mDevices[mIndex].mZones[j]].mInputs[k].CentralNr, formAV_Soft.DoipTableManager.DoipTable.audiozones[mOutput.mDevices[mIndex].mZones[j]].mInputs[k].Nr);
                    // An input marked available whose source key no longer exists in Audsources is
                    // reset to the no-source state: Nr 0, CentralNr -1, not available.
                    if (formAV_Soft.DoipTableManager.DoipTable.audiozones[mOutput.mDevices[mIndex].mZones[j]].mInputs[k].Available
                        && !formAV_Soft.DoipTableManager.DoipTable.Audsources.ContainsKey(index))
                    {
                        formAV_Soft.DoipTableManager.DoipTable.audiozones[mOutput.mDevices[mIndex].mZones[j]].mInputs[k].Nr = 0;
                        formAV_Soft.DoipTableManager.DoipTable.audiozones[mOutput.mDevices[mIndex].mZones[j]].mInputs[k].CentralNr = -1;
                        formAV_Soft.DoipTableManager.DoipTable.audiozones[mOutput.mDevices[mIndex].mZones[j]].mInputs[k].Available = false;
                    }

                    // An input without a source is forced unavailable, and its checkbox cannot be
                    // ticked.
                    if (formAV_Soft.DoipTableManager.DoipTable.audiozones[mOutput.mDevices[mIndex].mZones[j]].mInputs[k].Nr == 0)
                    {
                        formAV_Soft.DoipTableManager.DoipTable.audiozones[mOutput.mDevices[mIndex].mZones[j]].mInputs[k].Available = false;
                        cb.Enabled = false;
                    }

                    if (formAV_Soft.DoipTableManager.DoipTable.audiozones[mOutput.mDevices[mIndex].mZones[j]].mInputs[k].Available)
                        cb.Checked = true;

                    flp.Controls.Add(cb);
                    mCheckBoxen[j].Add(cb);
                }

                flp.Size = flp.PreferredSize;
                flpZones.Controls.Add(flp);
            }//einde for
        }

        /// <summary>
        /// Adds one row per internal source: a name text box and a Details button. The loop stops
        /// at the smaller of mInternalSourceCount and the device's mSources count, so 4 internal
        /// sources with 3 entries yields rows for j = 0..2. When the amplifier controls its
        /// sources, a row appears only if input number j + 1 is a key of GetInputs.
        /// </summary>
        private void AddSourcesPanel(SerialTypeAmplifier audioType)
        {
            if (mOutput.mDevices[mIndex].mSources.Count == 0) grbSources.Visible = false;

            for (int j = 0; j < audioType.mInternalSourceCount && j < mOutput.mDevices[mIndex].mSources.Count; j++)
            {
                if (!audioType.AmplifierControlsSources || audioType.GetInputs().ContainsKey(j + 1))
                {
                    Panel panel = new Panel();
                    panel.AutoSize = true;
                    panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    panel.Dock = DockStyle.Fill;

                    Label lblSource = new Label();
                    string lbltext = "Source display name";

                    // Sources are numbered only when the device has more than one.
                    if (mOutput.mDevices[mIndex].mSources.Count > 1)
                        lbltext += " " + (j + 1).ToString() + ":";
                    else lbltext += ":";

                    lblSource.Text = lbltext;
                    lblSource.Location = new Point(19, 6);
                    lblSource.AutoSize = true;
                    panel.Controls.Add(lblSource);

                    TextBox tSourceName = new TextBox();
                    tSourceName.Text = formAV_Soft.DoipTableManager.DoipTable.Audsources[mOutput.mDevices[mIndex].mSources[j]].Name;
                    tSourceName.Location = new Point(lblSource.Right + 1, 3);
                    tSourceName.Size = new Size(55, 20);
                    // The Tag is the position j in mSources, used by tSourceName_TextChanged.
                    tSourceName.Tag = j;
                    tSourceName.TextChanged += new EventHandler(tSourceName_TextChanged);
                    mTooltip.SetToolTip(tSourceName, "Enter a name for this AUDIO SOURCE");
                    tSourceName.MaxLength = 20;
                    panel.Controls.Add(tSourceName);

                    Button btnDetails = new Button();
                    btnDetails.Text = "Details";
                    btnDetails.Location = new Point(tSourceName.Right + 5, 1);
                    btnDetails.Size = new Size(75, 24);
                    btnDetails.UseVisualStyleBackColor = true;
                    // The Tag holds the source object itself, which btnDetails_Click hands to the
                    // details dialog.
                    btnDetails.Tag = formAV_Soft.DoipTableManager.DoipTable.Audsources[mOutput.mDevices[mIndex].mSources[j]];
                    btnDetails.Click += new EventHandler(btnDetails_Click);
                    panel.Controls.Add(btnDetails);

                    flpSources.Controls.Add(panel);
                }
            }
        }

        /// <summary>
        /// Opens the source details modally and marks the project unsaved only when the dialog
        /// reports a change.
        /// </summary>
        private void btnDetails_Click(object sender, EventArgs e)
        {
            forms.FormAudioSource frmDetails = new forms.FormAudioSource((TTAudioSource)((Button)sender).Tag);
            frmDetails.ShowDialog();

            if (frmDetails.DataChanged) formAV_Soft.SetSaved(false);
        }

        private void ucAmpDevice_MouseWheel(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// All eight combos are refreshed, even the hidden ones, so the first zone's mInputs must
        /// hold at least eight entries.
        /// </summary>
        internal void UpdateInputs(TTSortedList<int, TTAudioSource> sources)
        {
            UpdateCmb(cmbInput1, sources, 0);
            UpdateCmb(cmbInput2, sources, 1);
            UpdateCmb(cmbInput3, sources, 2);
            UpdateCmb(cmbInput4, sources, 3);
            UpdateCmb(cmbInput5, sources, 4);
            UpdateCmb(cmbInput6, sources, 5);
            UpdateCmb(cmbInput7, sources, 6);
            UpdateCmb(cmbInput8, sources, 7);
        }

        /// <summary>
        /// Refills one input's combo with "NONE" (key 0) and every source that is neither internal
        /// nor controlled, then selects the source whose Centrale and Load match the input's
        /// CentralNr and Nr. An internal or controlled source of this device with mNrOnDev equal to
        /// inputNr + 1 (for example, mNrOnDev 3 for the third input) replaces the whole list as the
        /// only choice, and the method returns early. Other internal or controlled sources are not
        /// listed.
        /// </summary>
        private void UpdateCmb(ComboBox cmbSrc, TTSortedList<int, TTAudioSource> sources, int inputNr)
        {
            mCodeEvent = true;            

            cmbSrc.Items.Clear();
            cmbSrc.Items.Add(new CmbObject(0, "NONE"));
            int index = 0;

            var zone = formAV_Soft.DoipTableManager.DoipTable.audiozones[mOutput.mDevices[mIndex].mZones[0]];
            var input = zone.mInputs[inputNr];

            for (int j = 0; j < sources.Count; j++)
            {
                TTAudioSource source = sources.Values[j];

                if (source.mInternal || source.mControlled)//interne source van de interface op de zelfde lijn?
                {
                    if (mOutput.mDevices[mIndex].mSources.Contains(sources.Keys[j]))//interne source van amplifier verbonden met single source
                    {
                        if (source.mNrOnDev - 1 == inputNr)//aan input toegekend
                        {
                            cmbSrc.Items.Clear();
                            cmbSrc.Items.Add(new CmbObject(sources.Keys[j], sources.Values[j].ToString()));

                            if (inputNr < mCheckBoxLabels.Count)
                            {
                                mCheckBoxLabels[inputNr].Text = sources.Values[j].ToString();
                            }

                            cmbSrc.SelectedIndex = 0;
                            mCodeEvent = false;
                            return;
                        }
                    }
                }
                else cmbSrc.Items.Add(new CmbObject(sources.Keys[j], sources.Values[j].ToString()));

                if (source.Centrale == input.CentralNr && source.Load == input.Nr)//source staat verbonden met de input
                {
                    index = cmbSrc.Items.Count - 1;
                    cmbSrc.SelectedIndex = index;

                    if (inputNr < mCheckBoxLabels.Count)
                    {
                        // Key 0 is the "NONE" entry, which leaves the label blank.
                        if (((CmbObject)cmbSrc.Items[index]).Index == 0) mCheckBoxLabels[inputNr].Text = "";
                        else mCheckBoxLabels[inputNr].Text = ((CmbObject)cmbSrc.Items[index]).ToString();
                    }
                }
            }

            // index stays 0 when no listed source matched the input. For example, an input
            // pointing at Nr 5 on central 1 with no matching source is reset to none in every zone
            // of the device.
            if (index == 0)
            {
                cmbSrc.SelectedIndex = 0;

                for (int k = 0; k < mOutput.mDevices[mIndex].mZones.Count; k++)//input wordt vervangen door none
                {
                    formAV_Soft.DoipTableManager.DoipTable.audiozones[mOutput.mDevices[mIndex].mZones[k]].mInputs[inputNr].Nr = 0;
                    formAV_Soft.DoipTableManager.DoipTable.audiozones[mOutput.mDevices[mIndex].mZones[k]].mInputs[inputNr].CentralNr = -1;
                    formAV_Soft.DoipTableManager.DoipTable.audiozones[mOutput.mDevices[mIndex].mZones[k]].mInputs[inputNr].Available = false;

                    // Checkboxes exist only for the type's in_count inputs, while this runs for
                    // all eight, hence the bounds check.
                    if (mCheckBoxen[k].Count - 1 >= inputNr)
                    {
                        mCheckBoxen[k][inputNr].Enabled = false;
                        mCheckBoxen[k][inputNr].Checked = false;
                    }
                }

                if (inputNr < mCheckBoxLabels.Count) mCheckBoxLabels[inputNr].Text = "";
            }
            mCodeEvent = false;
        }

        /// <summary>
        /// Handles a user's source choice for one input. The flag is raised so the checkbox updates
        /// below do not trigger chbS_CheckedChanged. For each zone, availability is decided from
        /// the old Nr before Nr is overwritten. The checkbox then mirrors that availability and is
        /// enabled only when a real source is chosen.
        /// </summary>
        private void cmbSrc_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mCodeEvent) return;
            mCodeEvent = true;

            ComboBox cmbSrc = (ComboBox)sender;
            int inputNr = (int)cmbSrc.Tag;

            mCheckBoxLabels[inputNr].Text = ((CmbObject)cmbSrc.SelectedItem).ToString();

            for (int k = 0; k < mOutput.mDevices[mIndex].mZones.Count; k++)
            {
                TTAudioZone zone = formAV_Soft.DoipTableManager.DoipTable.audiozones[mOutput.mDevices[mIndex].mZones[k]];
                int index = ((CmbObject)cmbSrc.SelectedItem).Index;

                // Going from no source to a source turns the input on, and choosing NONE turns it
                // off. Switching between two real sources keeps the zone's existing availability.
                if (zone.mInputs[inputNr].Nr == 0 && index != 0) zone.mInputs[inputNr].Available = true;
                else if (zone.mInputs[inputNr].Nr != 0 && index == 0) zone.mInputs[inputNr].Available = false;

                mCheckBoxen[k][inputNr].Checked = zone.mInputs[inputNr].Available;

                if (index == 0) mCheckBoxen[k][inputNr].Enabled = false;
                else mCheckBoxen[k][inputNr].Enabled = true;

                // Key 0 ("NONE") normally has no entry in Audsources, so choosing NONE is handled
                // separately and resets Nr and CentralNr to "no source".
                if (formAV_Soft.DoipTableManager.DoipTable.Audsources.ContainsKey(index))
                {
                    var source = formAV_Soft.DoipTableManager.DoipTable.Audsources[index];
                    zone.mInputs[inputNr].Nr = source.Load;
                    zone.mInputs[inputNr].CentralNr = zone.Centrale;

                    formAV_Soft.SetSaved(false);
                }
                else if (index == 0)
                {
                    zone.mInputs[inputNr].Nr = 0;
                    zone.mInputs[inputNr].CentralNr = -1;

                    formAV_Soft.SetSaved(false);
                }
            }

            mCodeEvent = false;
        }

        /// <summary>
        /// Blank or whitespace-only names are ignored, so the table keeps the last non-blank name
        /// while the box may show empty text.
        /// </summary>
        private void tZoneName_TextChanged(object sender, EventArgs e)
        {
            if (mCodeEvent) return;

            TextBox tbox = (TextBox)sender;
            int index = (int)tbox.Tag;

            if (!tbox.Text.Trim().Equals(""))
            {
                formAV_Soft.DoipTableManager.DoipTable.audiozones[mOutput.mDevices[mIndex].mZones[index]].Name = tbox.Text;
                formAV_Soft.SetSaved(false);
            }
        }

        /// <summary>
        /// Same blank-name rule as zone names. A change calls the parent's UpdateSources rather
        /// than SetSaved.
        /// </summary>
        private void tSourceName_TextChanged(object sender, EventArgs e)
        {
            if (mCodeEvent) return;

            TextBox tbox = (TextBox)sender;
            int index = (int)tbox.Tag;

            if (!tbox.Text.Trim().Equals(""))
            {
                formAV_Soft.DoipTableManager.DoipTable.Audsources[mOutput.mDevices[mIndex].mSources[index]].Name = tbox.Text;
                formAV_Soft.UpdateSources();
            }
        }

        /// <summary>
        /// Writes the availability of one input in one zone, located through the {zone, input} Tag.
        /// </summary>
        private void chbS_CheckedChanged(object sender, EventArgs e)
        {
            if (mCodeEvent) return;

            CheckBox cb = (CheckBox)sender;
            int[] tag = (int[])cb.Tag;

            formAV_Soft.DoipTableManager.DoipTable.audiozones[mOutput.mDevices[mIndex].mZones[tag[0]]].mInputs[tag[1]].Available = cb.Checked;

            formAV_Soft.SetSaved(false);
        }

        /// <summary>
        /// After confirmation, removes this device and its zones and sources from the table, then
        /// asks the grandparent ucAudioOutput to rebuild its children. This control must therefore
        /// sit two levels below a ucAudioOutput.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            string brand = mOutput.mDevices[mIndex].mBrand;
            string type = mOutput.mDevices[mIndex].mType;

            if (TTMessageBox.Show(string.Format(formAV_Soft.RsmText.GetString("msbText54"), brand + " - " + type),
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel) return;

            var nbt = formAV_Soft.DoipTableManager.DoipTable;

            // The interface is the one currently selected in the parent form's list, not one
            // derived from this device. Its UUID is cleared.
            var inputInterface = nbt.InputInterfaces[((CmbObject)formAV_Soft.lsbAudInterfaces.SelectedItem).Index];
            inputInterface.Address.UUID = null;

            //Zones
            foreach (var index in mOutput.mDevices[mIndex].mZones)
            {
                nbt.audiozones.Remove(index);
                inputInterface.mAudZones.Remove(index);
            }

            //Sources
            foreach (var index in mOutput.mDevices[mIndex].mSources)
            {
                nbt.Audsources.Remove(index);
                inputInterface.mAudSources.Remove(index);
            }

            // From here on, mIndex no longer designates this device, so this control must not read
            // mDevices[mIndex] again.
            mOutput.mDevices.RemoveAt(mIndex);

            ((ucAudioOutput)this.Parent.Parent).ReCalChilds();
            this.MinimumSize = new Size(0, 0);
            this.Refresh();

            formAV_Soft.RefreshAddButtons(false);
            formAV_Soft.SetSaved(false);
        }

        /// <summary>
        /// Opens the record editor for the device's type. The editor's save and refresh requests
        /// are forwarded to the parent form. On OK, the edited type replaces the library entry, and
        /// only the input labels are refreshed; the combos and zone grid are not rebuilt.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            var brand = SerialLibrary.mSerialBrands[mOutput.mDevices[mIndex].mBrand];
            var type = (SerialTypeAmplifier)brand.mTypes[mOutput.mDevices[mIndex].mType];

            FrmRecord frmr = new FrmRecord(type, brand, false, mOutput, formAV_Soft.GetTdsPortList(), formAV_Soft.GetSelectedInterface());
            frmr.SaveIRDBNeeded += frmr_SaveIRDBNeeded;
            frmr.RefreshOutputsNeeded += frmr_RefreshOutputsNeeded;

            if (frmr.ShowDialog() == DialogResult.OK)
            {
                brand.mTypes[mOutput.mDevices[mIndex].mType] = frmr.GetResult();
                for (int j = 0; j < type.GetInputs().Count; j++)
                {
                    if (type.GetInputs().Values[j].Equals("")) mInputLbls[j].Text = (j + 1).ToString() + ":";
                    else mInputLbls[j].Text = type.GetInputs().Values[j] + ":";
                }
            }
        }

        private void frmr_RefreshOutputsNeeded(object sender, EventArgs e)
        {
            formAV_Soft.RefreshOutputs(true);
        }

        private void frmr_SaveIRDBNeeded(object sender, EventArgs e)
        {
            formAV_Soft.SaveIRDB();
        }

        /// <summary>
        /// Raised by the search button with this control as sender. Nothing happens when no one
        /// subscribes.
        /// </summary>
        public event EventHandler SearchBtnClicked;

        private void btnSearch_Click(object sender, EventArgs e)
        {
            if (SearchBtnClicked != null) SearchBtnClicked(this, new EventArgs());
        }

        /// <summary>
        /// Only the components container is disposed here. The base class disposes the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the controls take their text, size and position from the resource file.
        /// flowLayoutPanel1 stacks brand/type, sources, inputs and zones, with a flow break after
        /// the zones group.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ucAmpDevice));
            this.lblBrandName = new Label();
            this.lblTypeName = new Label();
            this.btnEdit = new Button();
            this.lblInput1 = new Label();
            this.cmbInput1 = new ComboBox();
            this.lblInput2 = new Label();
            this.cmbInput2 = new ComboBox();
            this.lblInput3 = new Label();
            this.cmbInput3 = new ComboBox();
            this.lblInput4 = new Label();
            this.cmbInput4 = new ComboBox();
            this.lblInput5 = new Label();
            this.cmbInput5 = new ComboBox();
            this.lblInput6 = new Label();
            this.cmbInput6 = new ComboBox();
            this.lblInput7 = new Label();
            this.cmbInput7 = new ComboBox();
            this.lblInput8 = new Label();
            this.cmbInput8 = new ComboBox();
            this.grbInputs = new GroupBox();
            this.flpInputs = new FlowLayoutPanel();
            this.pnlSources = new Panel();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.grbBrandType = new GroupBox();
            this.btnSearch = new Button();
            this.btnDelete = new Button();
            this.grbSources = new GroupBox();
            this.flpSources = new FlowLayoutPanel();
            this.grbZones = new GroupBox();
            this.flpZones = new FlowLayoutPanel();
            this.grbInputs.SuspendLayout();
            this.flpInputs.SuspendLayout();
            this.pnlSources.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.grbBrandType.SuspendLayout();
            this.grbSources.SuspendLayout();
            this.grbZones.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblBrandName
            // 
            resources.ApplyResources(this.lblBrandName, "lblBrandName");
            this.lblBrandName.Name = "lblBrandName";
            // 
            // lblTypeName
            // 
            resources.ApplyResources(this.lblTypeName, "lblTypeName");
            this.lblTypeName.Name = "lblTypeName";
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
            // 
            // lblInput1
            // 
            resources.ApplyResources(this.lblInput1, "lblInput1");
            this.lblInput1.Name = "lblInput1";
            // 
            // cmbInput1
            // 
            this.cmbInput1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbInput1.FormattingEnabled = true;
            resources.ApplyResources(this.cmbInput1, "cmbInput1");
            this.cmbInput1.Name = "cmbInput1";
            // 
            // lblInput2
            // 
            resources.ApplyResources(this.lblInput2, "lblInput2");
            this.lblInput2.Name = "lblInput2";
            // 
            // cmbInput2
            // 
            this.cmbInput2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbInput2.FormattingEnabled = true;
            resources.ApplyResources(this.cmbInput2, "cmbInput2");
            this.cmbInput2.Name = "cmbInput2";
            // 
            // lblInput3
            // 
            resources.ApplyResources(this.lblInput3, "lblInput3");
            this.lblInput3.Name = "lblInput3";
            // 
            // cmbInput3
            // 
            this.cmbInput3.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbInput3.FormattingEnabled = true;
            resources.ApplyResources(this.cmbInput3, "cmbInput3");
            this.cmbInput3.Name = "cmbInput3";
            // 
            // lblInput4
            // 
            resources.ApplyResources(this.lblInput4, "lblInput4");
            this.lblInput4.Name = "lblInput4";
            // 
            // cmbInput4
            // 
            this.cmbInput4.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbInput4.FormattingEnabled = true;
            resources.ApplyResources(this.cmbInput4, "cmbInput4");
            this.cmbInput4.Name = "cmbInput4";
            // 
            // lblInput5
            // 
            resources.ApplyResources(this.lblInput5, "lblInput5");
            this.lblInput5.Name = "lblInput5";
            // 
            // cmbInput5
            // 
            this.cmbInput5.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbInput5.FormattingEnabled = true;
            resources.ApplyResources(this.cmbInput5, "cmbInput5");
            this.cmbInput5.Name = "cmbInput5";
            // 
            // lblInput6
            // 
            resources.ApplyResources(this.lblInput6, "lblInput6");
            this.lblInput6.Name = "lblInput6";
            // 
            // cmbInput6
            // 
            this.cmbInput6.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbInput6.FormattingEnabled = true;
            resources.ApplyResources(this.cmbInput6, "cmbInput6");
            this.cmbInput6.Name = "cmbInput6";
            // 
            // lblInput7
            // 
            resources.ApplyResources(this.lblInput7, "lblInput7");
            this.lblInput7.Name = "lblInput7";
            // 
            // cmbInput7
            // 
            this.cmbInput7.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbInput7.FormattingEnabled = true;
            resources.ApplyResources(this.cmbInput7, "cmbInput7");
            this.cmbInput7.Name = "cmbInput7";
            // 
            // lblInput8
            // 
            resources.ApplyResources(this.lblInput8, "lblInput8");
            this.lblInput8.Name = "lblInput8";
            // 
            // cmbInput8
            // 
            this.cmbInput8.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbInput8.FormattingEnabled = true;
            resources.ApplyResources(this.cmbInput8, "cmbInput8");
            this.cmbInput8.Name = "cmbInput8";
            // 
            // grbInputs
            // 
            resources.ApplyResources(this.grbInputs, "grbInputs");
            this.grbInputs.Controls.Add(this.flpInputs);
            this.grbInputs.Name = "grbInputs";
            this.grbInputs.TabStop = false;
            // 
            // flpInputs
            // 
            resources.ApplyResources(this.flpInputs, "flpInputs");
            this.flpInputs.Controls.Add(this.lblInput1);
            this.flpInputs.Controls.Add(this.cmbInput1);
            this.flpInputs.Controls.Add(this.lblInput2);
            this.flpInputs.Controls.Add(this.cmbInput2);
            this.flpInputs.Controls.Add(this.lblInput3);
            this.flpInputs.Controls.Add(this.cmbInput3);
            this.flpInputs.Controls.Add(this.lblInput4);
            this.flpInputs.Controls.Add(this.cmbInput4);
            this.flpInputs.Controls.Add(this.lblInput5);
            this.flpInputs.Controls.Add(this.cmbInput5);
            this.flpInputs.Controls.Add(this.lblInput6);
            this.flpInputs.Controls.Add(this.cmbInput6);
            this.flpInputs.Controls.Add(this.lblInput7);
            this.flpInputs.Controls.Add(this.cmbInput7);
            this.flpInputs.Controls.Add(this.lblInput8);
            this.flpInputs.Controls.Add(this.cmbInput8);
            this.flpInputs.Name = "flpInputs";
            // 
            // pnlSources
            // 
            resources.ApplyResources(this.pnlSources, "pnlSources");
            this.pnlSources.Controls.Add(this.flowLayoutPanel1);
            this.pnlSources.Name = "pnlSources";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.BackColor = Color.White;
            this.flowLayoutPanel1.Controls.Add(this.grbBrandType);
            this.flowLayoutPanel1.Controls.Add(this.grbSources);
            this.flowLayoutPanel1.Controls.Add(this.grbInputs);
            this.flowLayoutPanel1.Controls.Add(this.grbZones);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // grbBrandType
            // 
            resources.ApplyResources(this.grbBrandType, "grbBrandType");
            this.grbBrandType.Controls.Add(this.btnSearch);
            this.grbBrandType.Controls.Add(this.btnDelete);
            this.grbBrandType.Controls.Add(this.btnEdit);
            this.grbBrandType.Controls.Add(this.lblBrandName);
            this.grbBrandType.Controls.Add(this.lblTypeName);
            this.grbBrandType.Name = "grbBrandType";
            this.grbBrandType.TabStop = false;
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // grbSources
            // 
            resources.ApplyResources(this.grbSources, "grbSources");
            this.grbSources.Controls.Add(this.flpSources);
            this.grbSources.Name = "grbSources";
            this.grbSources.TabStop = false;
            // 
            // flpSources
            // 
            resources.ApplyResources(this.flpSources, "flpSources");
            this.flpSources.Name = "flpSources";
            // 
            // grbZones
            // 
            resources.ApplyResources(this.grbZones, "grbZones");
            this.grbZones.Controls.Add(this.flpZones);
            this.flowLayoutPanel1.SetFlowBreak(this.grbZones, true);
            this.grbZones.Name = "grbZones";
            this.grbZones.TabStop = false;
            // 
            // flpZones
            // 
            resources.ApplyResources(this.flpZones, "flpZones");
            this.flpZones.Name = "flpZones";
            // 
            // ucAmpDevice
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.BorderStyle = BorderStyle.Fixed3D;
            this.Controls.Add(this.pnlSources);
            this.Name = "ucAmpDevice";
            this.grbInputs.ResumeLayout(false);
            this.grbInputs.PerformLayout();
            this.flpInputs.ResumeLayout(false);
            this.flpInputs.PerformLayout();
            this.pnlSources.ResumeLayout(false);
            this.pnlSources.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.grbBrandType.ResumeLayout(false);
            this.grbBrandType.PerformLayout();
            this.grbSources.ResumeLayout(false);
            this.grbSources.PerformLayout();
            this.grbZones.ResumeLayout(false);
            this.grbZones.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
