/*
 * Edits one output interface of the project table in a dialog. On open it either clones an
 * existing interface or builds a new one at a free bus address, then lays out output buttons over
 * a picture of the device and binds two load lists and an options control to the selected output.
 * Changing the active button sets the active output, which swaps event hooks and the options
 * control. Edits stay on the working copy until OK writes it back into ointerfaces, adding
 * companion interfaces for kinds 250 and 253 and copying fan functions. DALI, DSI and DMX kinds
 * (239, 242) replace the buttons with a dimmer list backed by a DaliTable. mInit keeps handlers
 * quiet while the form fills itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using be.cyladex.communication;
using be.cyladex.dalitable.dalitable;
using be.cyladex.dalitable.exceptions;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.Definitions;
using be.cyladex.nbtfile.doip.Extensions;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtfile.doip.viewModels;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.nbtfile.userControls;
using be.cyladex.prosoft.Classes;
using static be.cyladex.prosoft.Classes.Resources;
using be.cyladex.prosoft.forms.gui;
using be.cyladex.prosoft.forms.gui.OutputOptions;
using be.cyladex.prosoft.forms.IInterfaces;
using be.cyladex.prosoft.usercontrols;
using be.cyladex.resources.Resources;

namespace be.cyladex.prosoft.forms
{
    public partial class FormOutputDef : Form
    {
        #region Constructors & Constructor Helpers
        /// <summary>
        /// A key of -1 makes Initialize treat the dialog as creating a new interface of the given
        /// type. Any other key must already be present in ointerfaces, because MakeTempOInterface
        /// clones that entry.
        /// </summary>
        public FormOutputDef(int type, int key, FormList parent, CentralUnit c)
        {
            Initialize(type, key, parent, c);
        }

        /// <summary>
        /// Builds a FormList on top of the main form so that OK can still refresh a list and reach
        /// FrmMain through FrmList.
        /// </summary>
        public FormOutputDef(int type, int key, FormMain FrmMain, CentralUnit centralUnit)
        {
            Initialize(type, key, new FormList(FrmMain, 204), centralUnit);
        }

        /// <summary>
        /// Maps button index 0 to 15 onto btnOut1 to btnOut16. Each button's Tag holds the TTOutput
        /// it selects, and OnActiveButtonChanged matches on that reference to decide which button
        /// to highlight.
        /// </summary>
        private SortedList<int, Button> mBtnsOutput;
        /// <summary>
        /// The option screen now shown in grbOption. AfterOutputChanged keeps this control when the
        /// factory asks for the same type again and only swaps its DataModel.
        /// </summary>
        private TTInterfaceScreenPart OptionsControl;
        /// <summary>
        /// Stays null until SetDali2Options or BeforeActiveOutputChange fills it.
        /// AfterOutputChanged uses the preset OnActivation overload only when this is non-null.
        /// </summary>
        private bool? _daliPresetRgbSupported;
        private TTCDimmerBase _daliPresetTcSupported;
        /// <summary>
        /// True only while btnAddDimmer_Click runs FillLsbDimmers. During that window the selection
        /// handler activates the new dimmer, and the new dimmer gets preset options.
        /// </summary>
        private bool _isNewOutput;
        /// <summary>
        /// The dimmer btnAddDimmer_Click just made. AfterOutputChanged compares it by reference
        /// with ActiveOutput.
        /// </summary>
        private TTOutput _newOutput;
        private OutputInterface _outputInterface;
        /// <summary>
        /// Kind requested by the caller. MakeTempOInterface uses it to build a new interface, and
        /// GetCurrentOutput uses it to pick the dimmer or relay collection for mixed kinds.
        /// </summary>
        private int mType;
        /// <summary>
        /// Table key of the edited interface, taken from the hash code of its BusAdres. CheckAdres
        /// moves it whenever an address change is accepted, and OK stores the interface under it.
        /// </summary>
        private int mKey;
        /// <summary>
        /// Key at open time, or -1 for a new interface. CheckAdres accepts this key even when the
        /// table reports it as taken, and OK removes the entry under it when the key or kind has
        /// changed.
        /// </summary>
        private int mOldKey;
        /// <summary>
        /// Kind at open time. OK compares it with the current kind to decide whether companion
        /// interfaces have to be rebuilt.
        /// </summary>
        private int mOldKind;
        private FormList FrmList;
        private ResourceManager RsmPic;
        private ResourceManager RsmOutp;
        private ResourceManager RsmNbt;
        private ResourceManager RsmInt;
        private ResourceManager RsmMain;
        private TTOutput _activeOutput;

        /// <summary>
        /// True when the dialog was opened with key -1. Set once in Initialize before
        /// MakeTempOInterface reads it.
        /// </summary>
        private bool mNew = false;
        /// <summary>
        /// DimCount of the interface at the moment it was assigned to OutputInterface. The DALI
        /// range spinner cannot go above it, and OK asks for confirmation when DimCount no longer
        /// matches it.
        /// </summary>
        private int _oldDimCount = 0;
        /// <summary>
        /// Index into mBtnsOutput, or -1 when no button is active yet.
        /// </summary>
        private int _activeButton = -1;
        /// <summary>
        /// True while Initialize runs and for short spans in which the code itself changes bus
        /// combos or address text. The handlers that check it return early so they don't react to
        /// those changes.
        /// </summary>
        private bool mInit = true;
        private CentralUnit mCentrale = null;
        /// <summary>
        /// Set to false at the end of Initialize and back to true by the Shown handler. Between the
        /// two, control_Enter ignores focus moving onto output buttons.
        /// </summary>
        public bool mShown = true;
        /// <summary>
        /// Set only by btnCancel_Click. FormOutputDef_FormClosing reads it to undo fan functions or
        /// to resynchronize the interface.
        /// </summary>
        private bool cancelled = false;

        #endregion

        /// <summary>
        /// The setter reads value.DimCount before storing, so assigning null throws. Assigning the
        /// same reference again does nothing. Any other assignment runs the full relayout in
        /// OnOutputInterfaceChanged, which needs mBtnsOutput and picOutputType to exist already.
        /// </summary>
        private OutputInterface OutputInterface
        {
            get => _outputInterface;
            set
            {
                if (_outputInterface == value) return;
                _oldDimCount = value.DimCount;
                _outputInterface = value;
                OnOutputInterfaceChanged();
            }
        }

        /// <summary>
        /// Assigning a different index runs OnActiveButtonChanged, which resolves the output and
        /// recolors the buttons. Assigning the current index again does nothing.
        /// </summary>
        private int ActiveButton
        {
            get => _activeButton;
            set
            {
                if (_activeButton == value) return;
                _activeButton = value;
                OnActiveButtonChanged();
            }
        }

        /// <summary>
        /// The old output is unhooked by BeforeActiveOutputChange before the field changes, and the
        /// new one is hooked by AfterOutputChanged afterwards. Setting null, as OK does, detaches
        /// the handler and leaves the load lists and options control as they were.
        /// </summary>
        private TTOutput ActiveOutput
        {
            get => _activeOutput;
            set
            {
                if (_activeOutput == value) return;
                BeforeActiveOutputChange();
                _activeOutput = value;
                AfterOutputChanged();
            }
        }

        /// <summary>
        /// Resolves the output for the new index, then highlights every button whose Tag is that
        /// same object and resets the rest. For DALI kinds GetCurrentOutput ignores the index and
        /// reads the dimmer list selection instead.
        /// </summary>
        private void OnActiveButtonChanged()
        {
            ActiveOutput = GetCurrentOutput(ActiveButton);

            foreach (var b in mBtnsOutput)
            {
                if (b.Value.Tag == ActiveOutput)
                {
                    b.Value.BackColor = Color.Yellow;
                    b.Value.FlatAppearance.BorderSize = 2;
                    // A new bold Font is built from the button's current font on each change.
                    // SetDefaultBtnColor builds the matching regular one.
                    b.Value.Font = new Font(b.Value.Font, FontStyle.Bold);
                }
                else
                    SetDefaultBtnColor(b.Value);
            }

            // Group 4 interfaces are motor interfaces here (Initialize uses SetMotorLayout for
            // them), so the active output is cast to a motor and handed to the motor definition
            // control together with the project table.
            if (OutputInterface.GetGroup() == 4)
                motorDefinition1.setMotorModel(new TTMotorModel((TTMotorBase)(TTMotor)ActiveOutput),
                    WorkspaceContext.Current.DoipTableManager.DoipTable);
        }

        /// <summary>
        /// Builds the load-number range shown after a new interface's name, as "(first - last)".
        /// startIndexes holds up to four start numbers from GetNextLatch; the count added to each
        /// comes from OutputInterface.GetTotalCounts(kind) at the same position. Example for kind
        /// 250: with startIndexes[1] = 17 and a count of 8 the text is "(17 - 24)".
        /// </summary>
        private string getOffseteName(int kind, int[] startIndexes = null)
        {
            if (startIndexes == null)
                startIndexes = GetNextLatch(kind);

            if (kind == 250)
                return "(" + startIndexes[1] + " - " +
                       (startIndexes[1] +
                        OutputInterface.GetTotalCounts(kind)[1] - 1) + ")";
            // Kind 203 shows a fixed pair from slot 3, for example 5 gives "(5 - 6)". Kind 205
            // shows slot 3 alone.
            if (kind == 203)
                return "(" + startIndexes[3] + " - " + (startIndexes[3] + 1) + ")";
            if (kind == 205)
                return "(" + startIndexes[3] + ")";
            // Other kinds use the first of slots 0, 1 and 2 whose start number is positive. When
            // none is positive the result is an empty string.
            if (startIndexes[0] > 0)
                return "(" + startIndexes[0] + " - " +
                       (startIndexes[0] +
                        OutputInterface.GetTotalCounts(kind)[0] - 1) + ")";

            if (startIndexes[1] > 0)
                return "(" + startIndexes[1] + " - " +
                       (startIndexes[1] +
                        OutputInterface.GetTotalCounts(kind)[1] - 1) + ")";

            if (startIndexes[2] > 0)
                return "(" + startIndexes[2] + " - " +
                       (startIndexes[2] +
                        OutputInterface.GetTotalCounts(kind)[2] - 1) + ")";

            return "";
        }

        #region Designer Helpers

        /// <summary>
        /// All sixteen buttons start hidden. SetButtons shows only the ones it places.
        /// </summary>
        private void InitDesignerLists()
        {
            mBtnsOutput = new SortedList<int, Button>
            {
                {0, btnOut1},
                {1, btnOut2},
                {2, btnOut3},
                {3, btnOut4},
                {4, btnOut5},
                {5, btnOut6},
                {6, btnOut7},
                {7, btnOut8},
                {8, btnOut9},
                {9, btnOut10},
                {10, btnOut11},
                {11, btnOut12},
                {12, btnOut13},
                {13, btnOut14},
                {14, btnOut15},
                {15, btnOut16}
            };

            foreach (var b in mBtnsOutput)
                b.Value.Visible = false;
        }

        /// <summary>
        /// Order matters here. InitDesignerLists has to run before MakeTempOInterface, because
        /// assigning OutputInterface lays out the buttons through SetButtons. mCentrale has to be
        /// set before it too, because a new interface takes its address and latches from that
        /// central.
        /// </summary>
        private void Initialize(int type, int key, FormList parent, CentralUnit c)
        {
            mType = type;
            mKey = key;
            mOldKey = key;
            FrmList = parent;

            InitializeComponent();
            InitDesignerLists();
            normalOutputLoadList.PropertyChanged += OutputLoadList_PropertyChanged;


            AcceptButton = btnOK;
            CancelButton = btnCancel;

            RsmInt = new ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(ProsoftNames).Assembly);
            RsmOutp = new ResourceManager("be.cyladex.resources.Resources.OutputDefForm",
                typeof(ProsoftNames).Assembly);
            RsmPic = new ResourceManager("be.cyladex.resources.Resources.Pictures",
                typeof(ProsoftNames).Assembly);
            RsmNbt = new ResourceManager("be.cyladex.resources.Resources.NBTTable",
                typeof(ProsoftNames).Assembly);
            RsmMain = new ResourceManager("be.cyladex.resources.Resources.MainForm",
                typeof(ProsoftNames).Assembly);

            // Enumerable.Range(20, 45) yields 20 to 64. Reversed, the spinner lists 64 first, so
            // First() later picks 64.
            dudDaliRange.Items.AddRange(Enumerable.Range(20, 45).Reverse().ToList());

            grbFanCoil.Visible = false;

            // An existing interface keeps its protocol and DALI range, so those controls are
            // locked.
            if (mKey == -1)
                mNew = true;
            else
            {
                dudDaliRange.Enabled = false;

                rdbUseForDSI.Enabled = false;
                rdbUseForDmx.Enabled = false;
                rdbUseForDali.Enabled = false;
            }

            mCentrale = c;
            MakeTempOInterface();

            // Read after the clone or the new interface has been assigned. OK compares this value
            // with the current kind.
            mOldKind = OutputInterface.GetKind();

            normalOutputLoadList.SetTTInterface(OutputInterface.Kind);
            daliOutputLoadList.SetTTInterface(OutputInterface.Kind);

            // Each central in the table becomes a combo item keyed by its table key. The item
            // whose key matches the interface's CentralUnit is then selected.
            for (var i = 0; i < WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Count; i++)
                cmbCentrale.Items.Add(new CmbObject(WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Keys[i],
                    WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values[i].ToLongString()));
            for (var i = 0; i < cmbCentrale.Items.Count; i++)
            {
                if (((CmbObject)cmbCentrale.Items[i]).Index == OutputInterface.Address.CentralUnit)
                {
                    cmbCentrale.SelectedIndex = i;
                    break;
                }
            }

            // Autobus 0 means the interface has no bus address to edit, so the bus and address
            // controls are hidden.
            if (OutputInterface.Address.Autobus == 0)
            {
                cmbBusnr.Visible = false;
                txbAdress.Visible = false;
                lblAddress.Visible = false;
            }
            else
            {
                // Each bus number offered by the central becomes an item labelled "AUTOBUS n".
                // SelectBus picks the interface's own bus; mInit is still true, so the bus handler
                // ignores that selection.
                var busNumbers = c.GetAvailableAutobusNumbers();
                foreach (var busNr in busNumbers)
                    cmbBusnr.Items.Add(new CmbObject(busNr, "AUTOBUS " + busNr));
                SelectBus(OutputInterface.Address.Autobus);
            }

            // AutobusAddress is stored with 100 added, and the box shows it without. For example,
            // a stored 107 shows as "7". txbAdress_Leave adds the 100 back.
            txbAdress.Text = (OutputInterface.Address.AutobusAddress - 100).ToString();
            txbName.Text = OutputInterface.Name;

            grbDaliDimmer.Visible = false;
            pnlDaliDimmers.Visible = false;
            motorDefinition1.Visible = false;
            // 242 and 239 use the DALI dimmer list and 205 the fan-coil panel. Every other kind
            // fills the normal load list and the buttons.
            if ((int)OutputInterface.Kind == 242 || (int)OutputInterface.Kind == 239)
            {
                SetDaliDsiDmxLayout();
            }
            else if ((int)OutputInterface.Kind == 205)
            {
                SetFanCoilLayout();
            }
            else
            {
                cmbCentrale.Enabled = false;
                cmbCentrale.BackColor = Color.White;

                // Makes the list exactly as long as the number of loads GetAmountToFill counts.
                normalOutputLoadList.LoadCount = GetAmountToFill();

                if (OutputInterface.GetGroup() == 4)
                    SetMotorLayout();
                else
                {
                    // Labels get a D, R or F prefix only when dimmers and relays are both present,
                    // so that equal numbers from the two ranges can be told apart.
                    var mix = false;
                    var startIndex = 0;
                    if (OutputInterface.mDimmers.Count > 0 && OutputInterface.mRelays.Count > 0)
                        mix = true;

                    if (OutputInterface.mDimmers.Count > 0)
                    {
                        // Whenever any dimmer exists, relays or fans begin at list slot 8,
                        // whatever the dimmer count. With 8 dimmers and 8 relays, the dimmers fill
                        // slots 0 to 7 and the relays fill 8 to 15.
                        startIndex = 8;

                        var dimStart = OutputInterface.mDimStart;
                        for (var i = 0; i < OutputInterface.mDimmers.Count; i++)
                        {
                            if (mix)
                                normalOutputLoadList[i].LoadLabel = "D" + (dimStart + i);
                            else
                                normalOutputLoadList[i].LoadLabel = (dimStart + i).ToString();
                            // The same object goes into the list item and the button Tag. Clicking
                            // either one can then find the other by reference.
                            normalOutputLoadList[i].Output = GetCurrentOutput(i);

                            mBtnsOutput[i].Tag = normalOutputLoadList[i].Output;
                        }
                    }

                    // Relays are listed only when the interface has no fans. Fan interfaces list
                    // their fans in those slots instead, matching GetAmountToFill.
                    if (OutputInterface.mRelays.Count > 0 && OutputInterface.mFans.Count == 0)
                    {
                        var relStart = OutputInterface.mRelStart;
                        var maxCount = OutputInterface.mRelays.Count + startIndex;
                        var count = 0;
                        for (var i = startIndex; i < maxCount; i++)
                        {
                            if (mix)
                                normalOutputLoadList[i].LoadLabel = "R" + (relStart + count);
                            else
                                normalOutputLoadList[i].LoadLabel = (relStart + count).ToString();
                            normalOutputLoadList[i].Output = GetCurrentOutput(i);
                            mBtnsOutput[i].Tag = normalOutputLoadList[i].Output;
                            count++;
                        }
                    }

                    if (OutputInterface.mFans.Count > 0)
                    {
                        var FanStart = OutputInterface.mFanStart;
                        var maxCount = OutputInterface.mFans.Count + startIndex;
                        var count = 0;
                        for (var i = startIndex; i < maxCount; i++)
                        {
                            if (mix)
                                normalOutputLoadList[i].LoadLabel = "F" + (FanStart + count);
                            else
                                normalOutputLoadList[i].LoadLabel = (FanStart + count).ToString();
                            normalOutputLoadList[i].Output = GetCurrentOutput(i);
                            mBtnsOutput[i].Tag = normalOutputLoadList[i].Output;
                            count++;
                        }
                    }
                }

                // Kinds 249 and 259 have relays that an Option flag can block. SetTLRelLayout
                // disables those relays and moves the selection off them.
                if ((int)OutputInterface.Kind == 249 ||
                    (int)OutputInterface.Kind == 259)
                    SetTLRelLayout();

                // The first enabled load becomes active. If every load is disabled, or the list is
                // empty, nothing is selected.
                var index = normalOutputLoadList.GetOuptItems().FirstOrDefault(x => x.Enabled);

                if (index != null)
                {
                    SetActiveButton(index.LoadNumber);
                }
            }

            // From here on the handlers react to user input.
            mInit = false;
            mShown = false;
        }

        /// <summary>
        /// Selecting an item in the load list moves ActiveButton to that item's load number. Focus
        /// goes back to the list so the keyboard keeps working on it.
        /// </summary>
        private void OutputLoadList_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(normalOutputLoadList.ActiveOutputLoadItem))
            {
                ActiveButton = normalOutputLoadList.ActiveOutputLoadItem.LoadNumber;
                if (normalOutputLoadList.Visible)
                    normalOutputLoadList.Focus();
            }
        }

        /// <summary>
        /// Only the first fan in mFans is shown. The output groups are hidden because the fan-coil
        /// control replaces them.
        /// </summary>
        private void SetFanCoilLayout()
        {
            groupBox1.Visible = false;
            grbOption.Visible = false;
            grbFanCoil.Visible = true;
            fanCoilDefinition1.SetFanCoilFunction((TTFanCoil)OutputInterface.mFans.Values[0]);
        }

        /// <summary>
        /// An interface without a DALI table gets one starting at mDimStart with protocol 1.
        /// Checking a protocol radio button then runs its CheckedChanged handler, which fills the
        /// dimmer list.
        /// </summary>
        private void SetDaliDsiDmxLayout()
        {
            grbDaliDimmer.Visible = true;
            pnlDaliDimmers.Visible = true;
            picOutputType.Visible = false;
            groupBox1.Visible = false;

            if (OutputInterface.mDaliTable == null)
                OutputInterface.mDaliTable = new DaliTable(OutputInterface.mDimStart, 1);

            SelectRdbForDaliDsiDmxProtocol();
        }

        /// <summary>
        /// Motor interfaces always show four slots, labelled mMotStart to mMotStart + 3. The group
        /// box shrinks to the list plus 32 pixels.
        /// </summary>
        private void SetMotorLayout()
        {
            for (var i = 0; i < 4; i++)
            {
                normalOutputLoadList[i].LoadLabel = (OutputInterface.mMotStart + i).ToString();
                normalOutputLoadList[i].Output = GetCurrentOutput(i);

                mBtnsOutput[i].Tag = normalOutputLoadList[i].Output;
            }

            groupBox1.Height = normalOutputLoadList.Size.Height + 32;
            motorDefinition1.Visible = true;
            grbOption.Visible = false;
        }

        /// <summary>
        /// For kind 249 the bus and address are locked. AddExtraInterfaces creates a 249 interface
        /// at the address just after its 250 partner.
        /// </summary>
        private void SetTLRelLayout()
        {
            if ((int)OutputInterface.Kind == 249)
            {
                cmbBusnr.Enabled = false;
                txbAdress.Enabled = false;
            }
            // A relay whose Option is set is disabled both as a button and as a list item, and its
            // button turns to the control color. Buttons whose Tag is not a relay are skipped.
            foreach (var outputButton in mBtnsOutput)
            {
                var relay = outputButton.Value.Tag as TTRelay;
                if (relay == null)
                    continue;

                outputButton.Value.Enabled = !relay.Option;
                normalOutputLoadList[relay].Enabled = !relay.Option;

                if (outputButton.Value.Enabled)
                    outputButton.Value.BackColor = Color.White;
                else
                    outputButton.Value.BackColor = SystemColors.Control;
            }

            // If the active button has just been disabled, the first enabled button takes over and
            // the list scrolls to it. If none is enabled, FirstOrDefault gives key 0.
            if (ActiveButton != -1 && !mBtnsOutput[ActiveButton].Enabled)
            {
                ActiveButton = mBtnsOutput.Where(x => x.Value.Enabled).Select(x => x.Key).FirstOrDefault();
                pnlOputputList.AutoScrollPosition = normalOutputLoadList.ActiveOutputLoadItem.Location;
            }

        }

        /// <summary>
        /// Accepts 1 to 99, or only up to 66 when the interface is on the bus that mOldCentral
        /// names. Any other input, including non-numeric text, puts back the current address. A
        /// valid "12" becomes 112, and CheckAdres then moves the interface there only if that key
        /// is free.
        /// </summary>
        private void txbAdress_Leave(object sender, EventArgs e)
        {
            int adress;

            try
            {
                adress = int.Parse(txbAdress.Text);
                if (adress < 1 || adress > 99)
                {
                    txbAdress.Text = (OutputInterface.Address.AutobusAddress - 100).ToString();
                    return;
                }
                if (WorkspaceContext.Current.DoipTableManager.DoipTable.mOldCentral != -1 &&
                    OutputInterface.Address.Autobus == WorkspaceContext.Current.DoipTableManager.DoipTable.mOldCentral)
                {
                    if (adress > 66)
                    {
                        txbAdress.Text = (OutputInterface.Address.AutobusAddress - 100).ToString();
                        return;
                    }
                }

                adress += 100;
            }
            catch (FormatException)
            {
                txbAdress.Text = (OutputInterface.Address.AutobusAddress - 100).ToString();
                return;
            }

            // countThis is false here. The same argument goes to InterfaceFree.
            var newAdress = new BusAdres(((CmbObject)cmbCentrale.SelectedItem).Index,
                ((CmbObject)cmbBusnr.SelectedItem).Index, adress);

            if (!CheckAdres(newAdress, false))
            {
                txbAdress.Text = (OutputInterface.Address.AutobusAddress - 100).ToString();
            }
        }

        /// <summary>
        /// Keeps the address when the user moves the interface to another bus, or finds a new free
        /// one there. Changing SelectedIndex inside this handler would re-enter it, hence mInit
        /// around each programmatic change.
        /// </summary>
        private void cmbBusnr_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mInit) return;

            if (WorkspaceContext.Current.DoipTableManager.DoipTable.mOldCentral != -1 &&
                ((CmbObject)cmbBusnr.SelectedItem).Index ==
                WorkspaceContext.Current.DoipTableManager.DoipTable.mOldCentral)
            {
                // A stored address above 166 (shown above 66) cannot move onto the mOldCentral
                // bus, so the selection goes back to the current bus and nothing else happens.
                if (OutputInterface.Address.AutobusAddress > 166)
                {
                    for (var i = 0; i < cmbBusnr.Items.Count; i++)
                        if (((CmbObject)cmbBusnr.Items[i]).Index == OutputInterface.Address.Autobus)
                        {
                            mInit = true;
                            cmbBusnr.SelectedIndex = i;
                            mInit = false;
                        }
                    return;
                }
            }

            var ba = new BusAdres(OutputInterface.Address.CentralUnit, ((CmbObject)cmbBusnr.SelectedItem).Index,
                OutputInterface.Address.AutobusAddress);

            // If the current address is taken on the new bus, GetNextIOAdress is asked again with
            // the start raised by one each time. It starts at 101 and stops at 199 or at the first
            // address CheckAdres accepts.
            if (!CheckAdres(ba, true))
            {
                var startAdress = 101;
                ba = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextIOAdress(((CmbObject)cmbCentrale.SelectedItem).Index,
                    true, ((CmbObject)cmbBusnr.SelectedItem).Index, startAdress, 99);
                while (!CheckAdres(ba, true) && startAdress < 199)
                {
                    startAdress++;
                    ba = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextIOAdress(((CmbObject)cmbCentrale.SelectedItem).Index,
                        true, ((CmbObject)cmbBusnr.SelectedItem).Index, startAdress, 99);
                }

                if (!CheckAdres(ba, true))
                {
                    // No address was found, so a message is shown and the combo is reset to the
                    // interface's own bus. The interface address has not changed, because
                    // CheckAdres only updates it on success.
                    MessageBox.Show(
                        "Address " + txbAdress.Text + " is already in use on " + cmbBusnr.SelectedItem +
                        " or the maximum number of interfaces is reached on this bus",
                        "CYLADEX " + NamesRsm.GetString("Domotic_System"));
                    for (var i = 0; i < cmbBusnr.Items.Count; i++)
                        if (((CmbObject)cmbBusnr.Items[i]).Index == OutputInterface.Address.Autobus)
                        {
                            mInit = true;
                            cmbBusnr.SelectedIndex = i;
                            mInit = false;
                        }
                }
                else
                {
                    // CheckAdres has already moved the interface and mKey to the found address, so
                    // only the display is updated. For example, an address of 115 shows as "15".
                    mInit = true;
                    txbAdress.Text = (ba.AutobusAddress - 100).ToString();
                    mInit = false;
                }
            }
        }

        /// <summary>
        /// Handles a bus number typed into the combo rather than picked from the list. A number
        /// that the central offers gets selected. Anything else, including text that does not
        /// parse, lands in the catch and restores the interface's own bus.
        /// </summary>
        private void cmbBusnr_TextChanged(object sender, EventArgs e)
        {
            if (!mInit && !cmbBusnr.Text.Trim().Equals(""))
            {
                if (cmbBusnr.SelectedIndex == -1)
                    try
                    {
                        var number = int.Parse(cmbBusnr.Text);
                        var possibleNumbers = mCentrale.GetAvailableAutobusNumbers();
                        if (possibleNumbers.Contains(number))
                            SelectBus(number);
                        else
                            throw new Exception();
                    }
                    catch (Exception)
                    {
                        mInit = true;
                        SelectBus(OutputInterface.Address.Autobus);
                        mInit = false;
                    }
            }
        }

        /// <summary>
        /// Leaving the combo without a real selection puts back the interface's own bus.
        /// </summary>
        private void cmbBusnr_Leave(object sender, EventArgs e)
        {
            if (cmbBusnr.SelectedIndex == -1)
            {
                mInit = true;
                SelectBus(OutputInterface.Address.Autobus);
                mInit = false;
            }
        }

        /// <summary>
        /// A blank name is rejected and the stored name restored. Otherwise the new name goes to
        /// the working copy only.
        /// </summary>
        private void txbName_Leave(object sender, EventArgs e)
        {
            if (txbName.Text.Trim() == "")
                txbName.Text = OutputInterface.Name;
            else
                OutputInterface.Name = txbName.Text;
        }

        /// <summary>
        /// The load number comes from the sender's Tag text. The first edit locks the central
        /// combo, whose back color is kept white.
        /// </summary>
        private void txbNameX_Leave(object sender, EventArgs e)
        {
            if (cmbCentrale.Enabled)
            {
                cmbCentrale.Enabled = false;
                cmbCentrale.BackColor = Color.White;
            }

            var load = int.Parse(((TextBox)sender).Tag.ToString());

            var name = ((TextBox)sender).Text;
            ((TTDevice)GetCurrentOutput(load)).Name = name;
        }

        /// <summary>
        /// Focus landing on an output button makes it active, but only after the form has been
        /// shown. A sender not found in mBtnsOutput yields key 0.
        /// </summary>
        private void control_Enter(object sender, EventArgs e)
        {
            if (!mShown)
                return;

            var key = mBtnsOutput.Where(x => x.Value == sender).Select(x => x.Key).FirstOrDefault();

            SetActiveButton(key);
        }

        /// <summary>
        /// A new interface of kind 239 removes the DALI RGB and colour-temperature functions of
        /// every dimmer it holds. The rest of the undo happens in FormOutputDef_FormClosing, which
        /// reads cancelled.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (OutputInterface.GetKind() == 239 && mOldKey == -1)
            {
                foreach (var dimmer in OutputInterface.mDimmers.Values) {
                    WorkspaceContext.Current.DoipTableManager.RemoveDaliRgbFunction(dimmer);
                    WorkspaceContext.Current.DoipTableManager.RemoveDaliTcFunction(dimmer);
                }
            }

            cancelled = true;
            Close(); // not disposed here, as OK
        }

        /// <summary>
        /// Validates, then writes the working copy into the project table. A DALI dimmer without a
        /// ballast stops the save with a warning and keeps the dialog open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (OutputInterface.mDaliTable != null)
            {
                try
                {
                    OutputInterface.mDaliTable.Validate();
                }
                catch (DimmerWithoutBallastException)
                {
                    TTMessageBox.Show(RsmMain.GetString("msbText106"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // Clearing ActiveOutput detaches the property handler. Focusing OK makes any text box
            // that still has focus raise Leave, so pending name or address edits reach the working
            // copy before it is stored.
            ActiveOutput = null;
            btnOK.Focus();

            if (mNew)
            {
                // A new interface is added after the range prompt. Cancelling the prompt resets
                // the range to 64 and keeps the dialog open.
                if ((int)OutputInterface.Kind == 239 ||
                    (int)OutputInterface.Kind == 242)
                {
                    if (OutputInterface.DimCount != _oldDimCount)
                    {
                        if (TTMessageBox.Show(RsmMain.GetString("msbText126"), MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Warning) == DialogResult.Cancel)
                        {
                            OutputInterface.forceSetDimCount(64);
                            dudDaliRange.SelectedItem = dudDaliRange.Items.OfType<int>().First(x => x == 64);
                            return;
                        }
                    }
                }
                // Stored under mKey, which CheckAdres may have moved away from the key computed at
                // creation.
                WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces.Add(mKey, OutputInterface);

                if (FrmList.IsMultipleType(OutputInterface.GetKind()))
                {
                    AddExtraInterfaces();
                }
            }
            else
            {
                // A changed kind or address means the companion interfaces at the following keys
                // must move too. With count 1 both loops are empty, and only the delete,
                // AddExtraInterfaces and the final Add take effect.
                if (mOldKind != OutputInterface.GetKind() || mKey != mOldKey)
                {
                    var count = GetInterfCount(OutputInterface.GetKind());
                    var oldient = new OutputInterface[count];

                    // Clones each old companion at mOldKey + i and readdresses it to the new
                    // address + i. For kind 253 that is three clones at +1, +2 and +3.
                    for (var i = 1; i < count; i++)
                    {
                        oldient[i - 1] = (OutputInterface)WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces[mOldKey + i].Clone();

                        oldient[i - 1].SetOutputInterfaceAddress(new BusAdres(OutputInterface.Address.CentralUnit,
                            OutputInterface.Address.Autobus,
                            OutputInterface.Address.AutobusAddress + i));
                    }

                    WorkspaceContext.Current.DoipTableManager.DoipTable.DeleteOInterface(mOldKey);

                    AddExtraInterfaces();

                    // AddExtraInterfaces has just made fresh companions. Each one whose kind
                    // equals that of the matching old clone is replaced by that clone, so its
                    // earlier settings are kept.
                    for (var i = 1; i < count; i++)
                    {
                        if (WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces[mKey + i].GetKind() == oldient[i - 1].GetKind())
                            WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces[mKey + i] = oldient[i - 1];
                    }

                    WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces.Add(mKey, OutputInterface);
                }
                else
                {
                    // The same range confirmation as for a new interface. Cancel resets the range
                    // to 64 and keeps the dialog open.
                    if ((int)OutputInterface.Kind == 239 || (int)OutputInterface.Kind == 242)
                    {
                        if (OutputInterface.DimCount != _oldDimCount)
                        {
                            if (TTMessageBox.Show(RsmMain.GetString("msbText126"), MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Warning) == DialogResult.Cancel)
                            {
                                OutputInterface.forceSetDimCount(64);
                                dudDaliRange.SelectedItem = dudDaliRange.Items.OfType<int>().First(x => x == 64);
                                return;
                            }
                        }
                    }
                    // Same key and kind, so the table entry is simply replaced by the working
                    // copy.
                    WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces[mKey] = OutputInterface;
                }
            }

            // Fan functions were edited as clones on the interface, so they are copied back into
            // the project lists under their own keys.
            if ((int)OutputInterface.Kind == 203)
                CopyMultiSpeedFanFunctions(WorkspaceContext.Current.DoipTableManager.DoipTable.ventfncs);
            else if ((int)OutputInterface.Kind == 205)
                CopyMultiSpeedFanFunctions(WorkspaceContext.Current.DoipTableManager.DoipTable.fanCoilFunctions);
            else if ((int)OutputInterface.Kind == 250)
            {
                // For kind 250, the relay partner at mKey + 1 takes each dimmer's Option. A relay
                // blocked that way loses room and icon and takes the dimmer's name. A missing
                // partner or dimmer key is caught and skipped.
                try
                {
                    var tdsRelayInterface =
                        WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces[mKey + 1];
                    if ((int)tdsRelayInterface.Kind == 249)
                        foreach (var rel in tdsRelayInterface.mRelays)
                        {
                            rel.Value.Option = OutputInterface.mDimmers[rel.Key].Option;

                            try
                            {
                                if (OutputInterface.mDimmers[rel.Key].Option)
                                {
                                    rel.Value.Room = 0;
                                    rel.Value.Icon = 0;

                                    rel.Value.Name = OutputInterface.mDimmers[rel.Key].Name;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                }
                catch (Exception)
                {
                }
            }

            // When the key is new, the list is refilled with that key so it can select the row.
            if (mNew || mKey != mOldKey)
                FrmList.FillDataGrid(mKey);
            else
                FrmList.FillDataGrid();

            FrmList.FrmMain.SetSaved(false);
            Close(); // not disposed as well: under Mono a dialog disposed in its loop leaves it only on a quit message, which can be lost (hung after a print)
        }

        /// <summary>
        /// Only keys already present in the project list are replaced, each with a fresh clone.
        /// Fans without an entry there are not added.
        /// </summary>
        private void CopyMultiSpeedFanFunctions<T>(TTDeviceList<int, T> list)
            where T : TTMultiSpeedFanBase
        {
            foreach (var f in OutputInterface.mFans)
            {
                if (list.ContainsKey(f.Key))
                    list[f.Key] = (T) f.Value.Clone();
            }
        }

        /// <summary>
        /// Forwards the motor definition's edit request with the function, load and central of the
        /// selected set.
        /// </summary>
        private void fncSelector_Edit_Button_Clicked(FncSelector sender)
        {
            var fncSet = sender.GetTTFncSet();
            FunctionSelectorButtonHandler.TryHandle_Edit_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, FrmList,
                fncSet.mFnc, fncSet.Load, fncSet.Centrale);
        }

        private void fncSelector_New_Button_Clicked(FncSelector sender) =>
            FunctionSelectorButtonHandler.Handle_New_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, FrmList,
                sender.GetTTFncSet().mFnc, null);
        
        /// <summary>
        /// The table key is the hash code of the address. A key is accepted when it is free or is
        /// the interface's own old key. Kind 250 also needs the next key free for its relay
        /// partner, and kind 253 needs the next three free. On success this moves mKey and the
        /// working copy's address, which is a side effect callers rely on. On failure nothing
        /// changes.
        /// </summary>
        private bool CheckAdres(BusAdres ba, bool countThis)
        {
            if (ba == null)
                return false;

            var key = ba.GetHashCode();

            if (WorkspaceContext.Current.DoipTableManager.DoipTable.InterfaceFree(key, countThis) || key == mOldKey)
            {
                switch ((int)OutputInterface.Kind)
                {
                    case 250:
                        if (WorkspaceContext.Current.DoipTableManager.DoipTable.NextInterfaceFree(key, countThis) || key == mOldKey)
                        {
                            mKey = key;
                            OutputInterface.SetOutputInterfaceAddress(ba);
                            return true;
                        }
                        return false;
                    case 253:
                        for (var i = 1; i <= 3; i++)
                        {
                            if (!WorkspaceContext.Current.DoipTableManager.DoipTable.InterfaceFree(key + i, false) && key != mOldKey)
                            {
                                return false;
                            }
                        }

                        mKey = key;
                        OutputInterface.SetOutputInterfaceAddress(ba);
                        return true;
                    default:
                        mKey = key;
                        OutputInterface.SetOutputInterfaceAddress(ba);
                        return true;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Kinds addressed without a bus address field. EnableAdres hides the address controls for
        /// them.
        /// </summary>
        private bool IsOldDirectOInterface(int kind)
        {
            switch (kind)
            {
                // direct tds outputinterfaces
                case 101:
                case 102:
                case 103:
                case 104:
                case 105:
                case 106:
                case 111:
                case 112:
                case 113:
                case 114:
                case 131:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Sets which address controls are shown for the current kind. Kind 252 is fixed at bus 0,
        /// address 107, matching what MakeTempOInterface and OnOutputInterfaceChanged use. Kind 253
        /// with Option 0 is locked. Other kinds can have their address edited.
        /// </summary>
        private void EnableAdres()
        {
            if (IsOldDirectOInterface(OutputInterface.GetKind()))
            {
                // Without an mOldCentral value, these kinds sit on autobus 0.
                if (WorkspaceContext.Current.DoipTableManager.DoipTable.mOldCentral == -1)
                    OutputInterface.Address.Autobus = 0;

                txbAdress.Enabled = false;
                txbAdress.BackColor = SystemColors.Window;
                txbAdress.Visible = false;
                cmbBusnr.Visible = false;
            }
            else
                switch ((int)OutputInterface.Kind)
                {
                    case 252:
                        if (WorkspaceContext.Current.DoipTableManager.DoipTable.mOldCentral == -1)
                        {
                            OutputInterface.Address.Autobus = 0;
                            OutputInterface.Address.AutobusAddress = 107;
                        }

                        txbAdress.Enabled = false;
                        txbAdress.BackColor = SystemColors.Window;
                        txbAdress.Visible = false;
                        cmbBusnr.Visible = false;
                        break;
                    case 253:
                        if (OutputInterface.Option == 0)
                        {
                            txbAdress.Enabled = false;
                            cmbBusnr.Enabled = false;
                        }
                        else
                        {
                            cmbBusnr.Enabled = true;
                            txbAdress.Enabled = true;
                        }

                        break;
                    default:
                        txbAdress.Enabled = true;
                        txbAdress.Visible = true;
                        break;
                }
        }

        /// <summary>
        /// Selecting an item raises SelectedIndexChanged, so callers that are not the user set
        /// mInit around this call. A bus number that is not listed leaves the selection as it was.
        /// </summary>
        private void SelectBus(int busNr)
        {
            for (var i = 0; i < cmbBusnr.Items.Count; i++)
                if (busNr == ((CmbObject)cmbBusnr.Items[i]).Index)
                {
                    cmbBusnr.SelectedIndex = i;
                    return;
                }
        }

        /// <summary>
        /// Counts the loads to list. Relays are skipped when fans exist, because Initialize shows
        /// only the fans then. For example, 4 dimmers and 4 relays give 8, and 6 relays with 2 fans
        /// give 2.
        /// </summary>
        private int GetAmountToFill() => OutputInterface.mDimmers.Count +
                                         (OutputInterface.mFans.Count > 0 ? 0 : OutputInterface.mRelays.Count) +
                                         OutputInterface.mMotors.Count + OutputInterface.mFans.Count;

        /// <summary>
        /// DALI kinds select a dimmer in the list box by key. Other kinds treat the index as a
        /// button number.
        /// </summary>
        public void SetActiveButton(int index)
        {
            if ((int)OutputInterface.Kind == 242 ||
                (int)OutputInterface.Kind == 239)
                SetActiveDaliOutput(index);
            else
                ActiveButton = index;
        }

        /// <summary>
        /// Places the output buttons over the device picture, using coordinates on a 320 by 320
        /// grid that GetWidth and GetHeigth scale to the picture's size. Most cases only set
        /// geometry and fall through to the shared call at the end. Kinds 259 and 206 place their
        /// buttons themselves and return.
        /// </summary>
        private void SetButtons()
        {
            var kind = OutputInterface.GetKind();

            // Buttons read 1 to 8 by default. Kinds 102 and 105 relabel them 9 to 16, and kind 103
            // relabels them 17 to 24.
            for (var i = 0; i < 8; i++)
                mBtnsOutput[i].Text = (i + 1).ToString();

            var nrOfBtnToRelocate = GetAmountToFill();

            // Fan-coil interfaces show no buttons.
            if (kind == 205)
                nrOfBtnToRelocate = 0;

            var width = 0;
            var height = 0;
            var deltaX = 0;
            var deltaY = 0;
            var xOffset = 12;
            var yOffset = 0;
            var xHalfWayOffset = -1;
            var yHalfWayOffset = -1;

            switch (kind)
            {
                case 101:
                case 102:
                case 103:
                case 104:
                case 105:
                case 111:
                case 112:
                case 113:
                case 114:
                case 151:
                case 152:
                case 153:
                case 154:
                case 159:
                case 243:
                case 249:
                    if (kind == 102 || kind == 105)
                    {
                        for (var i = 0; i < 8; i++)
                            mBtnsOutput[i].Text = (i + 9).ToString();
                    }

                    if (kind == 103)
                    {
                        for (var i = 0; i < 8; i++)
                            mBtnsOutput[i].Text = (i + 17).ToString();
                    }

                    width = 28;
                    height = 28;
                    deltaX = 40;
                    deltaY = 0;
                    xOffset = 12;
                    yOffset = 296;
                    xHalfWayOffset = -1;
                    yHalfWayOffset = -1;
                    break;
                // Kind 259 uses two rows of eight. The first eight buttons go in a narrow strip,
                // and buttons 8 to 15 (startButton 8) go in the standard row.
                case 259:
                    width = 15;
                    height = 25;
                    deltaX = 15;
                    deltaY = 0;
                    xOffset = 180;
                    yOffset = 90;
                    xHalfWayOffset = -1;
                    yHalfWayOffset = -1;

                    LocateAndSizeOutputBtns(8, width,
                        height,
                        deltaX,
                        deltaY,
                        xOffset,
                        yOffset,
                        xHalfWayOffset,
                        yHalfWayOffset);

                    width = 28;
                    height = 28;
                    deltaX = 40;
                    deltaY = 0;
                    xOffset = 12;
                    yOffset = 296;
                    xHalfWayOffset = -1;
                    yHalfWayOffset = -1;
                    LocateAndSizeOutputBtns(8, width,
                        height,
                        deltaX,
                        deltaY,
                        xOffset,
                        yOffset,
                        xHalfWayOffset,
                        yHalfWayOffset,
                        8);
                    return;
                case 248:
                    width = 15;
                    height = 28;
                    deltaX = 21;
                    deltaY = 0;
                    xOffset = 25;
                    yOffset = 296;
                    xHalfWayOffset = 117;
                    yHalfWayOffset = -1;
                    break;
                case 206:
                    width = 28;
                    height = 28;
                    deltaX = 70;
                    deltaY = 0;
                    xOffset = 61;
                    yOffset = 300;
                    xHalfWayOffset = 39;
                    yHalfWayOffset = -1;

                    LocateAndSizeOutputBtns(nrOfBtnToRelocate,
                        width,
                        height,
                        deltaX,
                        deltaY,
                        xOffset,
                        yOffset,
                        xHalfWayOffset,
                        yHalfWayOffset);
                    // After the shared layout, the fourth button is nudged 10 pixels left.
                    mBtnsOutput[3].Left -= 10;
                    return;
                case 202:
                    width = 28;
                    height = 28;
                    deltaX = 40;
                    deltaY = 0;
                    xOffset = 22;
                    yOffset = 294;
                    xHalfWayOffset = 162;
                    yHalfWayOffset = -1;
                    break;
                case 201:
                    width = 28;
                    height = 28;
                    deltaX = 84;
                    deltaY = 0;
                    xOffset = 28;
                    yOffset = 294;
                    xHalfWayOffset = -1;
                    yHalfWayOffset = -1;
                    break;
                case 106:
                    width = 18;
                    height = 24;
                    deltaX = -26;
                    deltaY = 0;
                    xOffset = 119;
                    yOffset = 95;
                    xHalfWayOffset = -1;
                    yHalfWayOffset = -1;
                    break;
                case 252:
                    width = 35;
                    height = 24;
                    deltaX = 0;
                    deltaY = 30;
                    xOffset = 36;
                    yOffset = 95;
                    xHalfWayOffset = -1;
                    yHalfWayOffset = -1;
                    break;
                case 155:
                case 157:
                    width = 16;
                    height = 24;
                    deltaX = 16;
                    deltaY = 0;
                    xOffset = 155;
                    yOffset = 305;
                    xHalfWayOffset = -1;
                    yHalfWayOffset = -1;
                    break;
                case 156:
                    width = 16;
                    height = 24;
                    deltaX = 16;
                    deltaY = 0;
                    xOffset = 61;
                    yOffset = 305;
                    xHalfWayOffset = 145;
                    yHalfWayOffset = -1;
                    break;
                case 158:
                    width = 16;
                    height = 24;
                    deltaX = 16;
                    deltaY = 0;
                    xOffset = 61;
                    yOffset = 305;
                    xHalfWayOffset = 145;
                    yHalfWayOffset = -1;
                    break;
                // The geometry after the if/else is the same in both branches. Only the button
                // text depends on mSystem 3 together with mDimStart 9, which relabels the buttons
                // 9 to 16.
                case 131:
                    if (WorkspaceContext.Current.DoipTableManager.DoipTable.mSystem == 3)
                    {
                        width = 28;
                        height = 32;
                        deltaX = 0;
                        deltaY = 36;
                        xOffset = 16;
                        yOffset = 62;
                        xHalfWayOffset = -1;
                        yHalfWayOffset = -1;
                        if (OutputInterface.mDimStart == 9)
                        {
                            for (var i = 0; i < 8; i++)
                                mBtnsOutput[i].Text = (i + 9).ToString();
                        }
                    }
                    else
                        width = 28;
                    height = 32;
                    deltaX = 0;
                    deltaY = 36;
                    xOffset = 16;
                    yOffset = 62;
                    xHalfWayOffset = -1;
                    yHalfWayOffset = -1;
                    break;
                case 251:
                    width = 18;
                    height = 24;
                    deltaX = 18;
                    deltaY = 0;
                    xOffset = 66;
                    yOffset = 332;
                    xHalfWayOffset = 106;
                    yHalfWayOffset = -1;
                    break;
                case 204:
                    width = 16;
                    height = 24;
                    deltaX = 16;
                    deltaY = 0;
                    xOffset = 94;
                    yOffset = 332;
                    xHalfWayOffset = -1;
                    yHalfWayOffset = -1;
                    break;
                case 250:
                    width = 15;
                    height = 25;
                    deltaX = 15;
                    deltaY = 0;
                    xOffset = 180;
                    yOffset = 90;
                    xHalfWayOffset = -1;
                    yHalfWayOffset = -1;
                    break;
                case 253:
                    width = 28;
                    height = 32;
                    deltaX = 0;
                    deltaY = 36;
                    xOffset = 16;
                    yOffset = 62;
                    xHalfWayOffset = -1;
                    yHalfWayOffset = -1;
                    break;
                case 203:
                    width = 28;
                    height = 28;
                    deltaX = 60;
                    deltaY = 0;
                    xOffset = 60;
                    yOffset = 294;
                    xHalfWayOffset = -1;
                    yHalfWayOffset = -1;
                    break;
                case 205:
                    break;
                case 239:
                case 242:
                    // DALI kinds use the dimmer list, so no button is placed.
                    nrOfBtnToRelocate = 0;
                    break;
            }

            // Kind 159 takes its width from the shared case: 28 * 3 / 5 = 16 in integer
            // arithmetic. Buttons sit side by side in two halves with a 92-unit gap between them.
            if (kind == 159)
            {
                LocateButtonsPerPairWithOffsetInBetween(nrOfBtnToRelocate,
                    width * 3 / 5,
                    height,
                    112,
                    317,
                    92
                );
            }
            else
                LocateAndSizeOutputBtns(nrOfBtnToRelocate,
                    width,
                    height,
                    deltaX,
                    deltaY,
                    xOffset,
                    yOffset,
                    xHalfWayOffset,
                    yHalfWayOffset
                );
        }

        /// <summary>
        /// Places count buttons from startButton onwards. The first half steps from
        /// xOffset/yOffset, and the second half steps from the half-way offsets; -1 means no
        /// separate half-way offset. Example for kind 248 with 8 buttons: button 0 sits at x 25,
        /// button 3 at 88, and button 4 at 4 * 21 + 117 = 201. Count plus startButton must not
        /// exceed 16.
        /// </summary>
        private void LocateAndSizeOutputBtns(
            int nrOfBtnToRelocate,
            int width,
            int height,
            int deltaX,
            int deltaY,
            int xOffset,
            int yOffset,
            int xHalfWayOffset = -1,
            int yHalfWayOffset = -1,
            int startButton = 0)
        {
            if (nrOfBtnToRelocate == 0)
                return;

            if (xHalfWayOffset == -1)
                xHalfWayOffset = xOffset;
            if (yHalfWayOffset == -1)
                yHalfWayOffset = yOffset;

            for (var i = 0; i < nrOfBtnToRelocate; i++)
            {
                int x;
                var y = 0;
                // Integer division: with 5 buttons only the first 2 use the first-half offsets.
                if (i < nrOfBtnToRelocate / 2)
                {
                    x = i * deltaX + xOffset;
                    y = i * deltaY + yOffset;
                }
                else
                {
                    x = i * deltaX + xHalfWayOffset;
                    y = i * deltaY + yHalfWayOffset;
                }

                // Positions and sizes are given in grid units and scaled to the picture.
                mBtnsOutput[i + startButton].Location = new Point(GetWidth(x), GetHeigth(y));
                mBtnsOutput[i + startButton].Size = new Size(GetWidth(width), GetHeigth(height));

                mBtnsOutput[i + startButton].Visible = true;
            }
        }

        /// <summary>
        /// Places buttons edge to edge on one row, width apart, with pairOffset added to the second
        /// half. Example for kind 159 with 8 buttons of width 16: button 3 sits at x 48 + 112 =
        /// 160, and button 4 at 64 + 92 + 112 = 268.
        /// </summary>
        private void LocateButtonsPerPairWithOffsetInBetween(
            int nrOfBtnToRelocate,
            int width,
            int height,
            int xOffset,
            int yOffset,
            int pairOffset,
            int startButton = 0)
        {
            if (nrOfBtnToRelocate == 0)
                return;
            for (var i = 0; i < nrOfBtnToRelocate; i++)
            {
                int x;
                var y = 0;
                if (i < nrOfBtnToRelocate / 2)
                {
                    x = i * width + xOffset;
                    y = yOffset;
                }
                else
                {
                    x = i * width + pairOffset + xOffset;
                    y = yOffset;
                }

                mBtnsOutput[i + startButton].Location = new Point(GetWidth(x), GetHeigth(y));
                mBtnsOutput[i + startButton].Size = new Size(GetWidth(width), GetHeigth(height));

                mBtnsOutput[i + startButton].Visible = true;
            }
        }

        /// <summary>
        /// Scales a grid value to the picture height. The multiply and divide happen in integers,
        /// so the result is truncated: with a picture height of 250, 250 * 296 / 320 gives 231.
        /// </summary>
        private int GetHeigth(int h)
        {
            return (int) Math.Round((double) (picOutputType.Height * h / 320));
        }

        /// <summary>
        /// Same scaling for width, against the picture width.
        /// </summary>
        private int GetWidth(int w)
        {
            return (int) Math.Round((double) (picOutputType.Width * w / 320));
        }

        /// <summary>
        /// An existing interface is cloned, so every edit stays off the table until OK. A new one
        /// gets a free address, latches and name from the project table. Assigning OutputInterface
        /// at the end runs the full layout.
        /// </summary>
        private void MakeTempOInterface()
        {
            if (!mNew)
            {
                OutputInterface = (OutputInterface)WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces[mKey].Clone();
                // The central is re-read from the table for the cloned interface's CentralUnit,
                // replacing the one passed in.
                mCentrale = WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales[OutputInterface.Address.CentralUnit];
            }
            else
            {
                BusAdres ba;

                // Kind 252 always takes bus 0, address 107 on the given central.
                if (mType == 252)
                    ba = new BusAdres((int)mCentrale.Nr, 0, 107);
                else
                    ba = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextIOAdress(mCentrale, true);

                // Kind 253 needs four consecutive free addresses and kind 250 needs two. The loop
                // moves to the next free address until the ones that follow are free as well and
                // below 200. Example for 250: start 110 is kept only if 111 is also free. A null
                // from GetNextFreeAddress ends the search.
                if (mType == 253 ||
                    mType == 250)
                {
                    var range = 2;
                    if (mType == 253)
                        range = 4;

                    var adressFound = false;
                    while (!adressFound)
                    {
                        adressFound = true;
                        for (var i = 1; i < range; i++)
                        {
                            if (ba.AutobusAddress + i >= 200)
                            {
                                adressFound = false;
                                break;
                            }

                            var bai = new BusAdres(ba.CentralUnit, ba.Autobus, ba.AutobusAddress + i);

                            if (!WorkspaceContext.Current.DoipTableManager.DoipTable.InterfaceFree(bai.GetHashCode(), false))
                            {
                                adressFound = false;
                                break;
                            }
                        }

                        if (!adressFound)
                        {
                            ba = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextFreeAddress(ba);
                            if (ba == null)
                                break;
                        }
                    }
                }

                // The four start numbers feed both the constructor and the range text built by
                // getOffseteName.
                var i2 = GetNextLatch(mType);
                var outputInterface = new OutputInterface(mType, ba, i2[0], i2[1], i2[2], i2[3], getOffseteName(mType, i2));

                // Fan and fan-coil functions are written straight into the project lists while the
                // dialog is still open. Closing by cancel on a new interface removes them again in
                // FormOutputDef_FormClosing. They are made before the interface is set, so its
                // buttons are laid out for its fans.
                if (mType == 203)
                    CreateVentilationFunctions(outputInterface, ba);

                if (mType == 205)
                    CreateFanCoilFunctions(outputInterface, ba);
                OutputInterface = outputInterface;

                // OnOutputInterfaceChanged skips kind 253's Option during init, so the value is
                // set here.
                if (mType == 253)
                    OutputInterface.Option = 4;

                // With no address found the key stays -1.
                if (ba != null)
                    mKey = ba.GetHashCode();
                else
                    mKey = -1;
            }
        }

        /// <summary>
        /// Builds fan-coil functions whose five relays are taken in blocks of five per fan. Fan j
        /// uses relays j * 5 to j * 5 + 4 as function sets 1 to 5, so fan 0 uses relays 0 to 4.
        /// Each function goes both into the project list and into the interface's mFans, so that
        /// cancelling can remove it again by the same key. No free function address throws.
        /// </summary>
        private void CreateFanCoilFunctions(OutputInterface mOInterface, BusAdres busAddress)
        {
            var FncAdress = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextFunctionAdress(22,
                FrmList.FrmMain.ActiveCentrale.Nr);

            if (FncAdress == -1)
                throw new Exception("error finding next available function address");

            for (var j = 0; j < (mOInterface as OutputInterface).mFanCount; j++)
            {
                var mFan = new TTFanCoil("", (short)FncAdress, FrmList.FrmMain.ActiveCentrale.Nr, FanControlType.LCON_LIGHTS_3_FANS_SPEEDS_3_VALVES, FanSupportedSpeeds.TREE_STEPS);

                var relLoad = mOInterface.mRelays[j * 5].Load;

                //Load Central Kanaal Functietype Zone
                mFan.FunctionSetList.Add(1, new TTFncSet(1, relLoad, (byte)busAddress.CentralUnit, 0, 255, 0));

                relLoad = mOInterface.mRelays[j * 5 + 1].Load;

                //Load Central Kanaal Functietype Zone
                mFan.FunctionSetList.Add(2, new TTFncSet(1, relLoad, (byte)busAddress.CentralUnit, 0, 255, 0));

                relLoad = mOInterface.mRelays[j * 5 + 2].Load;

                //Load Central Kanaal Functietype Zone
                mFan.FunctionSetList.Add(3, new TTFncSet(1, relLoad, (byte)busAddress.CentralUnit, 0, 255, 0));

                relLoad = mOInterface.mRelays[j * 5 + 3].Load;

                //Load Central Kanaal Functietype Zone
                mFan.FunctionSetList.Add(4, new TTFncSet(1, relLoad, (byte)busAddress.CentralUnit, 0, 255, 0));

                relLoad = mOInterface.mRelays[j * 5 + 4].Load;

                //Load Central Kanaal Functietype Zone
                mFan.FunctionSetList.Add(5, new TTFncSet(1, relLoad, (byte)busAddress.CentralUnit, 0, 255, 0));

                WorkspaceContext.Current.DoipTableManager.DoipTable.fanCoilFunctions.Add(FncAdress, mFan);
                mOInterface.mFans.Add(FncAdress, mFan);
            }
        }

        /// <summary>
        /// Builds ventilation functions, asking for up to two function addresses. Fan j uses three
        /// relays: j * 3 becomes set 4, j * 3 + 1 set 2 and j * 3 + 2 set 1, so fan 1 uses relays
        /// 3, 4 and 5. An address of -1 throws.
        /// </summary>
        private void CreateVentilationFunctions(OutputInterface mOInterface, BusAdres busAddress)
        {
            var FncAdresses = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextFunctionAdresses(
                19,
                FrmList.FrmMain.ActiveCentrale.Nr, 2);

            for (var j = 0; j < (mOInterface as OutputInterface).mFanCount; j++)
            {
                int FncAdress = FncAdresses[j];

                if (FncAdress == -1)
                    throw new Exception("error finding next available function address");

                var mFan = new TTVentilation("", (short) FncAdress, 0, 11,
                    FrmList.FrmMain.ActiveCentrale.Nr, FanControlType.TDS13522, FanSupportedSpeeds.TREE_STEPS);

                var relLoad = mOInterface.mRelays[j * 3].Load;

                //Load Central Kanaal Functietype HOOG
                mFan.FunctionSetList.Add(4, new TTFncSet(1, relLoad, (byte) busAddress.CentralUnit, 0, 255, 0));

                relLoad = mOInterface.mRelays[j * 3 + 1].Load;

                //Load Central Kanaal Functietype HALF
                mFan.FunctionSetList.Add(2, new TTFncSet(1, relLoad, (byte) busAddress.CentralUnit, 0, 255, 0));

                relLoad = mOInterface.mRelays[j * 3 + 2].Load;

                //Load Central Kanaal Functietype LANGZAAM
                mFan.FunctionSetList.Add(1, new TTFncSet(1, relLoad, (byte) busAddress.CentralUnit, 0, 255, 0));

                WorkspaceContext.Current.DoipTableManager.DoipTable.ventfncs.Add(FncAdress, mFan);
                mOInterface.mFans.Add(FncAdress, mFan);
            }
        }

        /// <summary>
        /// Returns the four start numbers the table offers for this kind on mCentrale.
        /// getOffseteName and the OutputInterface constructors read them by position.
        /// </summary>
        private int[] GetNextLatch(int option)
        {
            return WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextOLatch(option, (int) mCentrale.Nr);
        }

        /// <summary>
        /// Number of table entries one interface of this kind takes, itself included.
        /// </summary>
        private int GetInterfCount(int kind)
        {
            switch (kind)
            {
                case 249:
                case 250:
                    return 2;
                case 253:
                    return 4;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Creates the companion interfaces for the edited one. Their keys are mKey + i, the same
        /// arithmetic CheckAdres uses when it tests key + i.
        /// </summary>
        private void AddExtraInterfaces()
        {
            switch ((int)OutputInterface.Kind)
            {
                case 250:
                    // Kind 250 gets a 249 relay interface at the next address, with each relay's
                    // Option copied from the dimmer under the same key.
                    var latch = GetNextLatch(249);
                    var loi = new OutputInterface(OutputInterface.Name, 249,
                        new BusAdres(OutputInterface.Address.CentralUnit, OutputInterface.Address.Autobus,
                            OutputInterface.Address.AutobusAddress + 1), latch[0], latch[1], latch[2], latch[3]);

                    foreach (var dimmer in OutputInterface.mDimmers)
                        loi.mRelays[dimmer.Key].Option = dimmer.Value.Option;

                    WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces.Add(mKey + 1, loi);
                    break;
                case 253:
                    // Kind 253 gets three more 253 interfaces at +1 to +3, each one starting 8
                    // loads further on. For example, mDimStart 17 gives starts of 25, 33 and 41.
                    for (var i = 1; i <= 3; i++)
                    {
                        var ioi = new OutputInterface(OutputInterface.Name, 253,
                            new BusAdres(OutputInterface.Address.CentralUnit, OutputInterface.Address.Autobus,
                                OutputInterface.Address.AutobusAddress + i),
                            0, OutputInterface.mDimStart + (i * 8), 0, 0);
                        WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces.Add(mKey + i, ioi);
                    }
                    break;
            }
        }

        #endregion

        #region only Generic Helpers

        /// <summary>
        /// A click selects the button's output, then scrolls the load list to that item and focuses
        /// it while the list is visible.
        /// </summary>
        private void btnOut_click(object sender, EventArgs e)
        {
            ActiveButton = mBtnsOutput.Where(x => x.Value == sender).Select(x => x.Key).FirstOrDefault();

            if (normalOutputLoadList.Visible)
            {
                pnlOputputList.AutoScrollPosition = normalOutputLoadList.ActiveOutputLoadItem.Location;
                normalOutputLoadList.Focus();
            }
        }

        /// <summary>
        /// A disabled button keeps the color SetTLRelLayout gave it. Only its border and font are
        /// reset.
        /// </summary>
        private void SetDefaultBtnColor(Button btnOut)
        {
            if (btnOut.Enabled) btnOut.BackColor = Color.White;
            btnOut.FlatAppearance.BorderSize = 1;
            btnOut.Font = new Font(btnOut.Font, FontStyle.Regular);
        }

        private void FormOutputDef_Shown(object sender, EventArgs e)
        {
            mShown = true;
        }

        /// <summary>
        /// Resolves an output for a button or list index, and the order of the checks decides which
        /// collection is used. DALI kinds ignore the index and return the dimmer selected in the
        /// list box. Fans are picked by position in their sorted keys. An interface with only
        /// relays, only dimmers or only motors is indexed by key.
        /// </summary>
        private TTOutput GetCurrentOutput(int outpnr)
        {
            if ((int)OutputInterface.Kind == 242 ||
                (int)OutputInterface.Kind == 239)
                return OutputInterface.mDimmers[GetCurrentDaliIndex()];

            if ((int)OutputInterface.Kind == 203
                || (int)OutputInterface.Kind == 205)
            {
                var key = OutputInterface.mFans.Keys[outpnr];
                return OutputInterface.mFans[key];
            }

            if (OutputInterface.mRelCount > 0 && OutputInterface.DimCount == 0 && OutputInterface.mMotCount == 0)
                return OutputInterface.mRelays[outpnr];
            if (OutputInterface.DimCount > 0 && OutputInterface.mRelCount == 0 && OutputInterface.mMotCount == 0)
                return OutputInterface.mDimmers[outpnr];
            if (OutputInterface.mMotCount > 0 && OutputInterface.DimCount == 0 && OutputInterface.mRelCount == 0)
                return OutputInterface.mMotors[outpnr];

            // Mixed interfaces fall back on the requested kind: 250 reads dimmers and 249 reads
            // relays.
            if (mType == 250)
                return OutputInterface.mDimmers[outpnr];
            if (mType == 249)
                return OutputInterface.mRelays[outpnr];

            // Kind 259 indexes one array of dimmers followed by relays. With 8 of each, index 10
            // is the third relay. Union drops duplicates, so the same object does not appear
            // twice.
            if (mType == 259)
                return
                    OutputInterface.mDimmers.Select(x => x.Value).OfType<TTOutput>()
                        .Union(OutputInterface.mRelays.Select(x => x.Value).OfType<TTOutput>()).ToArray()[outpnr];

            // No rule matched, so the user is warned and callers receive null.
            MessageBox.Show("Problem getting current output!");
            return null;
        }

        #endregion

        #region Dali Specific gui methods

        /// <summary>
        /// Protocol 3 checks the DMX button and 4 the DSI button; anything else checks DALI.
        /// Checking a button runs its CheckedChanged handler, which refills the list.
        /// </summary>
        private void SelectRdbForDaliDsiDmxProtocol()
        {
            switch (OutputInterface.mDaliTable.mProtocol)
            {
                case 3:
                    rdbUseForDmx.Checked = true;
                    break;
                case 4:
                    rdbUseForDSI.Checked = true;
                    break;
                default:
                    rdbUseForDali.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Existing dimmers are lost when the protocol changes, so the user is asked first.
        /// Choosing No puts the radio buttons back to match the current protocol, and that handler
        /// then finds the protocol unchanged and only refills the list.
        /// </summary>
        private void ChangeDaliDsiDmxProtocolTo(int protocol)
        {
            if (OutputInterface.mDimmers.Count > 0)
                if (MessageBox.Show(RsmInt.GetString("msbtext1") + "\n" + RsmInt.GetString("msbtext2"),
                        "CYLADEX " + NamesRsm.GetString("Domotic_System"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    SelectRdbForDaliDsiDmxProtocol();
                    return;
                }

            // A fresh table for the new protocol replaces the old one, and all dimmers are
            // dropped.
            OutputInterface.mDaliTable = new DaliTable(OutputInterface.mDimStart, protocol);
            OutputInterface.mDimmers.Clear();
        }

        private void FillLsbDimmers()
        {
            FillLsbDimmers(-1);
        }

        /// <summary>
        /// Rebuilds the list box from mDimmers. The horizontal extent is the widest measured text
        /// plus 20 pixels. Delete stays disabled until the selection handler enables it again. Key
        /// -1 selects the first dimmer, or hides the dimmer panels when there are none. Any other
        /// key selects that dimmer.
        /// </summary>
        private void FillLsbDimmers(int key)
        {
            lsbDaliDimmers.Items.Clear();
            var maxWidth = 0;
            var g = lsbDaliDimmers.CreateGraphics();
            foreach (var dim in OutputInterface.mDimmers)
            {
                var displayText = WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(dim.Value);
                lsbDaliDimmers.Items.Add(new CmbObject(dim.Key, displayText));
                maxWidth = Math.Max(maxWidth, (int) g.MeasureString(displayText, lsbDaliDimmers.Font).Width);
            }

            lsbDaliDimmers.HorizontalExtent = maxWidth + 20;
            // Add is enabled only while the table has room under DimCount.
            btnAddDimmer.Enabled = OutputInterface.mDaliTable.GetDimmerAvailable(OutputInterface.DimCount);

            btnDelete.Enabled = false;

            if (key == -1)
            {
                if (lsbDaliDimmers.Items.Count > 0)
                    lsbDaliDimmers.SelectedIndex = 0;
                else
                {
                    grbDaliDimmer.Visible = false;
                    grbOption.Visible = false;
                }
            }
            else
            {
                SetActiveDaliOutput(key);
            }
        }

        /// <summary>
        /// Selects the list item with the given key. If none matches, the first item is taken, as
        /// long as the list is not empty.
        /// </summary>
        public void SetActiveDaliOutput(int key)
        {
            foreach (CmbObject item in lsbDaliDimmers.Items)
            {
                if (item.Index == key)
                {
                    lsbDaliDimmers.SelectedItem = item;
                    break;
                }
            }

            if (lsbDaliDimmers.SelectedItem == null && lsbDaliDimmers.Items.Count > 0)
                lsbDaliDimmers.SelectedIndex = 0;
        }

        /// <summary>
        /// Lists the free ballast addresses plus the dimmer's own address, sorted, and selects the
        /// dimmer's own one. Example: free [5, 9] with current 7 gives 5, 7, 9 with 7 selected. The
        /// list returned by GetAvailableAddresses is the one that gets the current address added.
        /// </summary>
        private void FillCmbDMXAddress(ComboBox cmb)
        {
            cmb.Items.Clear();
            var availableBallasts = OutputInterface.mDaliTable.GetAvailableAddresses();
            var currentBallastAddress = GetCurrentDaliOutput().GetBallastAddress();
            availableBallasts.Add(currentBallastAddress);
            availableBallasts.Sort();
            foreach (var address in availableBallasts)
                cmb.Items.Add(new CmbObject(address, address.ToString()));

            foreach (CmbObject item in cmb.Items)
            {
                if (item.Index == currentBallastAddress)
                {
                    cmb.SelectedItem = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the ballast grid for the selected dimmer. Column 0 becomes check boxes in group
        /// mode and radio buttons in single mode. The dimmer's own ballasts are listed first and
        /// checked, free ballasts come next unchecked, and ballasts held by other dimmers come last
        /// in gray and read-only.
        /// </summary>
        private void FillDtgBallastList(bool group)
        {
            dtgBallasts.Rows.Clear();
            var availableBallasts = OutputInterface.mDaliTable.GetAvailableAddresses();
            var currentDimmerBallasts = GetCurrentDaliOutput().GetBallastAddresses();
            var allBallasts = OutputInterface.mDaliTable.GetAllAddresses();
            var currentIndex = GetCurrentDaliIndex();
            var fncShortName = new ShortNames().FncShort[2];

            // Replacing column 0 on each fill removes the designer's check box column the first
            // time round.
            dtgBallasts.Columns.RemoveAt(0);

            if (group)
            {
                dtgBallasts.Columns.Insert(0, new DataGridViewCheckBoxColumn());
            }
            else
            {
                dtgBallasts.Columns.Insert(0, new DataGridViewRadioButtonColumn());
            }

            dtgBallasts.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dtgBallasts.Columns[0].Width = 25;

            foreach (var address in currentDimmerBallasts)
            {
                var row = new DataGridViewRow();
                row.CreateCells(dtgBallasts);
                ((DataGridViewCheckBoxCell) row.Cells[0]).Value = true;
                // The id is padded to two characters, so address 5 shows as "BAL  5".
                // CellValueChanged later parses Substring(3), which is " 5" and parses back to 5.
                row.Cells[1].Value = "BAL " + (address + "").PadLeft(2);
                row.Cells[2].Value = OutputInterface.mDaliTable.GetBallastName(address);
                // The dimmer label is the function short name plus the dimmer's load number. Index
                // 2 with mDimStart 17 gives the short name followed by 19.
                row.Cells[3].Value = fncShortName + (currentIndex + OutputInterface.mDimStart);

                dtgBallasts.Rows.Add(row);
            }

            var style = new DataGridViewCellStyle();
            style.ForeColor = Color.LightGray;
            style.SelectionForeColor = Color.LightGray;

            foreach (var address in availableBallasts)
            {
                var row = new DataGridViewRow();
                row.CreateCells(dtgBallasts);
                ((DataGridViewCheckBoxCell)row.Cells[0]).Value = false;
                row.Cells[1].Value = "BAL " + (address + "").PadLeft(2);
                row.Cells[2].Value = OutputInterface.mDaliTable.GetBallastName(address);

                dtgBallasts.Rows.Add(row);
            }

            foreach (var address in allBallasts)
            {
                if (!currentDimmerBallasts.Contains(address) && !availableBallasts.Contains(address))
                {
                    var row = new DataGridViewRow();
                    row.CreateCells(dtgBallasts);
                    ((DataGridViewCheckBoxCell)row.Cells[0]).Value = false;
                    row.Cells[1].Value = "BAL " + (address + "").PadLeft(2);
                    row.Cells[2].Value = OutputInterface.mDaliTable.GetBallastName(address);
                    row.Cells[0].ReadOnly = true;
                    row.DefaultCellStyle = style;
                    try
                    {
                        // A ballast that no dimmer holds throws here, and its dimmer column is
                        // left empty.
                        row.Cells[3].Value = fncShortName + (OutputInterface.mDaliTable.GetDimmerForBallast(address) + OutputInterface.mDimStart).ToString().PadLeft(3);
                    }
                    catch (BallastNotAssignedException)
                    {
                        
                    }
                    
                    dtgBallasts.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// Throws when nothing is selected in the list box. Callers reach it only after a selection
        /// exists.
        /// </summary>
        private int GetCurrentDaliIndex() => ((CmbObject) lsbDaliDimmers.SelectedItem).Index;

        private DaliDimmer GetCurrentDaliOutput() => OutputInterface.mDaliTable.GetDaliDimmer(GetCurrentDaliIndex());

        /// <summary>
        /// Refills the range spinner with 64 to 20 and enables it. A new interface starts at 64. An
        /// existing one selects its current DimCount. Each SelectedItem change also runs
        /// dudDaliRange_SelectedItemChanged.
        /// </summary>
        private void rdbUseForDali_CheckedChanged(object sender, EventArgs e)
        {
            if (!rdbUseForDali.Checked)
                return;

            dudDaliRange.Items.Clear();
            dudDaliRange.Items.AddRange(Enumerable.Range(20, 45).Reverse().ToList());
            dudDaliRange.Enabled = true;

            if (mNew)
            {
                OutputInterface.forceSetDimCount(64);
                dudDaliRange.SelectedItem = dudDaliRange.Items.OfType<int>().First();
            }
            else
                dudDaliRange.SelectedItem = dudDaliRange.Items.OfType<int>().First(x => x == OutputInterface.DimCount);


            if (OutputInterface.mDaliTable.mProtocol != 1)
            {
                ChangeDaliDsiDmxProtocolTo(1);
            }

            FillLsbDimmers();
        }

        /// <summary>
        /// Same as the DALI handler for protocol 3, except that the spinner's enabled state is left
        /// as it is.
        /// </summary>
        private void rdbUseForDmx_CheckedChanged(object sender, EventArgs e)
        {
            if (!rdbUseForDmx.Checked)
                return;

            dudDaliRange.Items.Clear();
            dudDaliRange.Items.AddRange(Enumerable.Range(20, 45).Reverse().ToList());

            if (mNew)
            {
                OutputInterface.forceSetDimCount(64);
                dudDaliRange.SelectedItem = dudDaliRange.Items.OfType<int>().First();
            }
            else
                dudDaliRange.SelectedItem = dudDaliRange.Items.OfType<int>().First(x => x == OutputInterface.DimCount);

            if (OutputInterface.mDaliTable.mProtocol != 3)
            {
                ChangeDaliDsiDmxProtocolTo(3);
            }

            FillLsbDimmers();
        }

        /// <summary>
        /// DSI allows exactly one dimmer, so the spinner holds only 1 and is disabled. A new
        /// interface gets DimCount 1.
        /// </summary>
        private void rdbUseForDSI_CheckedChanged(object sender, EventArgs e)
        {
            if (!rdbUseForDSI.Checked)
                return;

            dudDaliRange.Items.Clear();
            dudDaliRange.Items.Add(1);
            dudDaliRange.SelectedItem = dudDaliRange.Items.OfType<int>().First();
            dudDaliRange.Enabled = false;

            if (mNew)
                OutputInterface.forceSetDimCount(1);

            if (OutputInterface.mDaliTable.mProtocol != 4)
            {
                ChangeDaliDsiDmxProtocolTo(4);
            }

            FillLsbDimmers();
        }

        /// <summary>
        /// Adds a dimmer under the lowest free key. Two limits come first: the project's outputs
        /// plus this interface's dimmers must stay below 504, and on a central of type 6 the
        /// corrected dimmer count plus one new dimmer may not exceed 13, or 17 when extra outputs
        /// are loosely allowed. Example: 10 corrected plus 3 existing plus 1 gives 14, which is
        /// refused unless the loose limit applies.
        /// </summary>
        private void btnAddDimmer_Click(object sender, EventArgs e)
        {
            var outputLimitReached = false;
            var nextOutputNumber = WorkspaceContext.Current.DoipTableManager.DoipTable.OutputCount(OutputInterface) + OutputInterface.mDimmers.Count;

            if (nextOutputNumber >= 504)
                outputLimitReached = true;

            int nextEmptyIndex;
            TTDimmer ttDim;

            if (mCentrale.Type == 6)
            {
                bool extraOutputLooslyAllowed = WorkspaceContext.Current.DoipTableManager.DoipTable.extraOutputForPicosLooslyAllowed(
                    (int)mCentrale.Nr);
                if (WorkspaceContext.Current.DoipTableManager.DoipTable.GetPicosCorrectedDimmerCount(OutputInterface.Address) +
                    OutputInterface.mDimmers.Count + 1 >
                    (extraOutputLooslyAllowed ? 17 : 13))
                    outputLimitReached = true;
            }

            if (outputLimitReached)
            {
                MessageBox.Show(RsmOutp.GetString("msbText1"), "CYLADEX " + NamesRsm.GetString("Domotic_System"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (!OutputInterface.mDaliTable.GetDimmerAvailable(OutputInterface.DimCount))
            {
                return;
            }

            // Scans keys upwards from 0. With keys {0, 1, 3} the new dimmer gets key 2.
            nextEmptyIndex = 0;
            while (true)
            {
                if (OutputInterface.mDimmers.ContainsKey(nextEmptyIndex)) nextEmptyIndex++;
                else break;
            }

            ttDim = new TTDimmer("DIM " + (OutputInterface.mDimStart + nextEmptyIndex),
                0, 0, (byte)OutputInterface.Address.CentralUnit, (short)(OutputInterface.mDimStart + nextEmptyIndex), 0);
            // Set only for the duration of FillLsbDimmers, which selects the new dimmer.
            // AfterOutputChanged can then recognise it and apply the DALI presets.
            this._isNewOutput = true;
            this._newOutput = ttDim;


            OutputInterface.mDimmers.Add(nextEmptyIndex, ttDim);

            OutputInterface.mDaliTable.AddDimmer(nextEmptyIndex);
            FillLsbDimmers(nextEmptyIndex);
            this._isNewOutput = false;
        }

        /// <summary>
        /// Removes the selected dimmer from both the interface and the DALI table, then reselects
        /// the first remaining one.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lsbDaliDimmers.SelectedItem == null) return;

            var index = GetCurrentDaliIndex();

            OutputInterface.mDimmers.Remove(index);
            OutputInterface.mDaliTable.RemoveDimmer(index);
            FillLsbDimmers();
        }

        /// <summary>
        /// When true, the list selection handler does nothing.
        /// </summary>
        bool mDaliNameLeave = false;

        /// <summary>
        /// Shows the panels for the selected dimmer and makes it the active output. The protocol
        /// decides which property panel appears: ballasts for DALI, an address combo for DMX,
        /// nothing for DSI. With no selection the panels are hidden and Delete is disabled.
        /// </summary>
        private void lsbDaliDimmers_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mDaliNameLeave)
                return;

            if (lsbDaliDimmers.SelectedItem == null)
            {
                btnDelete.Enabled = false;
                grbDaliDimmer.Visible = false;
                grbOption.Visible = false;
            }
            else
            {
                grbDaliDimmer.Visible = true;
                grbOption.Visible = true;
                btnDelete.Enabled = true;

                var index = GetCurrentDaliIndex();
                ActiveOutput = OutputInterface.mDimmers[index];


                ActiveOutput = OutputInterface.mDimmers[index];
                var dimmer = GetCurrentDaliOutput();

                // The list holds a dimmer the DALI table does not know, so its properties are
                // disabled.
                if (dimmer == null)
                {
                    grbDaliDimmer.Enabled = false;
                    return;
                }

                grbDaliDimmer.Enabled = true;

                daliOutputLoadList.ActiveOutputLoadItem.LoadLabel = (OutputInterface.mDimStart + index).ToString();

                if (OutputInterface.mDaliTable.mProtocol == 1)
                {
                    pnlDaliDimmerProperties.Visible = true;
                    pnlDxmDimmerProperties.Visible = false;

                    // Unchecking and then rechecking forces CheckedChanged even when the radio
                    // button was already on, so the ballast grid is refilled for the newly
                    // selected dimmer. The group option is shown only for a group dimmer or when
                    // the table still has a group free.
                    if (dimmer.isGroup())
                    {
                        rdbDaliGroup.Visible = true;
                        rdbDaliGroup.Checked = false;
                        rdbDaliGroup.Checked = true;
                    }
                    else
                    {
                        rdbDaliGroup.Visible = OutputInterface.mDaliTable.GetGroupAvailable();
                        rdbSingleBallast.Checked = false;
                        rdbSingleBallast.Checked = true;
                    }
                }
                else if (OutputInterface.mDaliTable.mProtocol == 3)
                {
                    pnlDaliDimmerProperties.Visible = false;
                    pnlDxmDimmerProperties.Visible = true;
                    FillCmbDMXAddress(cmbDmxAddress);
                }
                else
                {
                    pnlDaliDimmerProperties.Visible = false;
                    pnlDxmDimmerProperties.Visible = false;
                }
            }
        }

        /// <summary>
        /// Switching to single mode turns a group dimmer back into a single-ballast one, then fills
        /// the grid with radio buttons.
        /// </summary>
        private void rdbSingleBallast_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbSingleBallast.Checked)
            {
                pnlBallastList.Visible = true;
                DaliDimmer dimmer = GetCurrentDaliOutput();
                if (dimmer.isGroup())
                {
                    OutputInterface.mDaliTable.ChangeToSingleBallast(dimmer);
                }

                FillDtgBallastList(false);
            }
        }

        /// <summary>
        /// Group mode fills the grid with check boxes so that several ballasts can be ticked.
        /// </summary>
        private void rdbDaliGroup_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbDaliGroup.Checked)
            {
                pnlBallastList.Visible = true;
                DaliDimmer dimmer = GetCurrentDaliOutput();
                
                FillDtgBallastList(true);
            }
        }

        /// <summary>
        /// Writes the chosen DMX address to the selected dimmer. It is skipped during init.
        /// </summary>
        private void cmbDMXAddress_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mInit)
                return;

            var cmb = (ComboBox) sender;

            OutputInterface.mDaliTable.SetBallastAddress(GetCurrentDaliIndex(), ((CmbObject) cmb.SelectedItem).Index);
        }

        /// <summary>
        /// Commits a column 0 click at once, so CellValueChanged fires on the click instead of when
        /// the cell is left. In radio mode, clicking the row that is already on is cancelled, so
        /// one ballast always stays chosen. Otherwise the row that was on is cleared first. In
        /// single mode that clearing raises a false value, which the value handler ignores.
        /// </summary>
        private void dtgBallastList_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dtgBallasts.IsCurrentCellDirty)
            {
                if (dtgBallasts.CurrentCell.ColumnIndex == 0)
                {
                    if (dtgBallasts.Columns[0].CellType == typeof(DataGridViewRadioButtonCell))
                    {
                        if ((bool) dtgBallasts.CurrentCell.Value)
                        {
                            dtgBallasts.CancelEdit();
                            return;
                        }

                        foreach (DataGridViewRow row in dtgBallasts.Rows)
                        {
                            if ((bool) row.Cells[0].Value)
                            {
                                row.Cells[0].Value = false;
                                break;
                            }
                        }
                    }

                    dtgBallasts.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
        }

        /// <summary>
        /// Applies a committed cell edit to the DALI table, with the ballast id read back from
        /// column 1. In single mode only a true value counts and sets the dimmer's ballast. In
        /// group mode true adds the ballast and false removes it.
        /// </summary>
        private void dtgBallastList_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1)
                return;

            var ballastId = int.Parse(dtgBallasts.Rows[e.RowIndex].Cells[1].Value.ToString().Substring(3));

            switch (e.ColumnIndex)
            {
                case 0:
                    if (rdbSingleBallast.Checked)
                    {
                        if ((bool) dtgBallasts.Rows[e.RowIndex].Cells[0].Value)
                            OutputInterface.mDaliTable.SetBallastAddress(GetCurrentDaliIndex(), ballastId);
                    }
                    else
                    {
                        var ballastAddedToDimmer = (bool) dtgBallasts.Rows[e.RowIndex].Cells[0].Value;
                        if (ballastAddedToDimmer)
                            OutputInterface.mDaliTable.AddBallastToDimmer(GetCurrentDaliIndex(), ballastId);
                        else
                            OutputInterface.mDaliTable.RemoveBallastFromDimmer(GetCurrentDaliIndex(), ballastId);
                    }

                    break;
                // A rejected name clears the ballast's stored name, and the grid shows whatever
                // name the table now reports.
                case 2:
                    try
                    {
                        OutputInterface.mDaliTable.SetBallastName(ballastId, dtgBallasts.Rows[e.RowIndex].Cells[2].Value.ToString());
                    }
                    catch (Exception)
                    {
                        OutputInterface.mDaliTable.ClearBallastName(ballastId);
                        dtgBallasts.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = OutputInterface.mDaliTable.GetBallastName(ballastId);
                    }

                    break;
            }
        }

        /// <summary>
        /// Sets a tooltip for each grid column. Column 0's text depends on whether the grid is in
        /// radio mode or check box mode.
        /// </summary>
        private void dtgBallasts_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var cell = dtgBallasts.Rows[e.RowIndex].Cells[e.ColumnIndex];

            if (e.ColumnIndex == 1)
            {
                cell.ToolTipText = "The DALI address for the ballast";
            }
            else if (e.ColumnIndex == 3)
            {
                cell.ToolTipText = "The CYLADEX dimmer to which the ballast is assigned";
            }
            else if (e.ColumnIndex == 2)
            {
                cell.ToolTipText = "A name for the DALI ballast, click to edit";
            }
            else if (e.ColumnIndex == 0)
            {
                if (cell is DataGridViewRadioButtonCell)
                    cell.ToolTipText = "Indicates if this ballast is the ballast for the current CYLADEX dimmer";
                else
                    cell.ToolTipText = "Indicates if this ballast is added to the current CYLADEX dimmer";
            }
        }
        #endregion

        #region OnChange methods

        /// <summary>
        /// Runs on every new working interface, including the first one during init. Outside init
        /// it resets Option and checks that the companion addresses are free. A taken companion
        /// address ends the method before the options, picture, buttons and address controls are
        /// refreshed.
        /// </summary>
        private void OnOutputInterfaceChanged()
        {
            if (!mInit)
                OutputInterface.Option = 0;

            TdsInterfaceDefinition interfaceDefinition =
                WorkspaceContext.Current.DoipTableManager.TdsInterfaceService.GetTdsInterfaceDefinition(
                    OutputInterface.GetKind());

            // The group box title comes from the interface definition's translated name. Kinds
            // without a definition keep their current title.
            if (interfaceDefinition != null)
                grbOutputType.Text = WorkspaceContext.Current.TranslationResourceService
                    .GetResourceManager(interfaceDefinition.ResourceLocation).GetString(
                        interfaceDefinition.TranslationId);

            // Kind 252 is moved to bus 0, address 107 through CheckAdres, which also updates mKey.
            if ((int)OutputInterface.Kind == 252)
                CheckAdres(
                    new BusAdres(OutputInterface.Address.CentralUnit, 0, 107),
                    true
                );

            if ((int)OutputInterface.Kind == 250 || (int)OutputInterface.Kind == 259)
            {
                if (!mInit &&
                    !WorkspaceContext.Current.DoipTableManager.DoipTable.NextInterfaceFree(OutputInterface.Address.GetHashCode()))
                {
                    // The address shown in the message is the one after the address in the box,
                    // which is where the partner would go.
                    MessageBox.Show(
                        RsmInt.GetString("msbtext3") + " " +
                        (int.Parse(txbAdress.Text) + 1) + " " +
                        RsmInt.GetString("msbtext4"),
                        "CYLADEX " + FrmList.FrmMain.RsmPro.GetString("Domotic_System"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information
                    );
                    return;
                }
            }
            else if ((int)OutputInterface.Kind == 253)
            {
                // Each of the next three addresses must be free. The message names the first one
                // that is taken. Option 4 is set only when all three are free.
                if (!mInit)
                {
                    var fi = OutputInterface.Address;
                    for ( int i = 1; i <= 3; i++)
                    {
                        var ta = new BusAdres(fi.CentralUnit, fi.Autobus, fi.AutobusAddress + i);
                        if (!WorkspaceContext.Current.DoipTableManager.DoipTable.InterfaceFree(ta.GetHashCode()))
                        {
                            MessageBox.Show(
                                RsmInt.GetString("msbtext3") + " " + (int.Parse(txbAdress.Text) + i) + " " +
                                RsmInt.GetString("msbtext4"),
                                "CYLADEX " + FrmList.FrmMain.RsmPro.GetString("Domotic_System"),
                                MessageBoxButtons.OK, MessageBoxIcon.Information
                            );
                            return;
                        }
                    }
                    OutputInterface.Option = 4;
                }
            }

            FillInterfaceOptions(interfaceDefinition);
            SetOutputPicture();
            
            if(OutputInterface.GetKind() == 239)
                SetDali2Options();

            SetButtons();
            EnableAdres();
        }

        /// <summary>
        /// Adds one translated item per option of the definition. The combo is shown only when
        /// there is at least one item. Items are appended without clearing the combo first.
        /// </summary>
        private void FillInterfaceOptions(TdsInterfaceDefinition definition)
        {
            if (definition == null)
            {
                cmbInterfaceOptions.Visible = false;
            }
            else
            {
                foreach (TdsInterfaceOptionDefinitionAsInt option in definition.TdsInterfaceOptions)
                    cmbInterfaceOptions.Items.Add(new ResourceCmbObjectT<TdsInterfaceOptionDefinitionAsInt>(
                        option.Id,
                        option.Alias,
                        option,
                        WorkspaceContext.Current.TranslationResourceService));

                if (cmbInterfaceOptions.Items.Count > 0)
                    cmbInterfaceOptions.Visible = true;
                else
                    cmbInterfaceOptions.Visible = false;


                //TDS13611 -special case
                if ((int)OutputInterface.Kind == 259) { 

                    // Kind 259 preselects the option that the interface currently holds. That
                    // selection runs cmbInterfaceOptions_SelectedValueChanged.
                    cmbInterfaceOptions.SelectedItem = cmbInterfaceOptions
                        .Items
                        .OfType<ResourceCmbObjectT<TdsInterfaceOptionDefinitionAsInt>>()
                        .FirstOrDefault(x => x.DataObject.Value == OutputInterface.GetInterfaceOptionOfTDS13611());
                }
            }
        }

        /// <summary>
        /// Only kind 259 reacts. It stores the chosen option on the interface and reruns
        /// SetTLRelLayout, because the option changes which relays are blocked.
        /// </summary>
        private void cmbInterfaceOptions_SelectedValueChanged(object sender, EventArgs e)
        {
            if ((int)OutputInterface.Kind == 259)
            {
                if (cmbInterfaceOptions.SelectedItem == null)
                    return;

                ResourceCmbObjectT<TdsInterfaceOptionDefinitionAsInt> item =
                    cmbInterfaceOptions.SelectedItem as ResourceCmbObjectT<TdsInterfaceOptionDefinitionAsInt>;

                OutputInterface.SetInterfaceOptionsOfTds13611(item.DataObject.Value);

                SetTLRelLayout();
            }
        }

       /// <summary>
       /// Keeps the DALI range between the dimmers already used and _oldDimCount. Above
       /// _oldDimCount it snaps back to mDimCount. At or below the current dimmer count it snaps to
       /// that count and disables Add. Example with 5 dimmers: choosing 3 snaps to 5. Every snap
       /// reassigns SelectedItem, which runs this handler again.
       /// </summary>
       private void dudDaliRange_SelectedItemChanged(object sender, EventArgs e)
        {
            if (OutputInterface == null)
                return;

            if ((int) dudDaliRange.SelectedItem > _oldDimCount)
            {
                dudDaliRange.SelectedItem = OutputInterface.mDimCount;
                return;
            }

            if (OutputInterface.mDimmers.Count() >= (int) dudDaliRange.SelectedItem)
            {
                dudDaliRange.SelectedItem = dudDaliRange.Items.OfType<int>().First(x => x == OutputInterface.mDimmers.Count());
                btnAddDimmer.Enabled = false;
                return;
            }

            OutputInterface.forceSetDimCount((int) dudDaliRange.SelectedItem);
            btnAddDimmer.Enabled = OutputInterface.mDaliTable.GetDimmerAvailable(OutputInterface.DimCount);
        }

        /// <summary>
        /// Caches, from the interface's first dimmers, whether RGB is supported and which dimmer
        /// handles colour temperature. AfterOutputChanged uses these values for a newly added
        /// dimmer.
        /// </summary>
        private void SetDali2Options()
        {
                _daliPresetRgbSupported = WorkspaceContext.Current.DoipTableManager.HasFistDimmerRgbSupport(OutputInterface);
                _daliPresetTcSupported = WorkspaceContext.Current.DoipTableManager.GetFirstTcDimmer(OutputInterface);
        }
        /// <summary>
        /// Loads the device picture named for the kind from the pictures resource. A kind without a
        /// case keeps the picture it already had.
        /// </summary>
        private void SetOutputPicture()
        {
            var kind = OutputInterface.GetKind();
            switch (kind)
            {
                case 104:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS10009O1");
                    break;
                case 105:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS10009O1");
                    break;
                case 101:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS10012O1");
                    break;
                case 102:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS10012O2");
                    break;
                case 103:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS10012O3");
                    break;
                case 106:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS10009O4");
                    break;
                case 252:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS10012O4");
                    break;
                // Kind 131 picks one of three pictures according to mOldCentral: -1, 1 or any
                // other value.
                case 131:
                    if (WorkspaceContext.Current.DoipTableManager.DoipTable.mOldCentral == -1)
                        picOutputType.Image = (Image) RsmPic.GetObject("TDS10115");
                    else if (WorkspaceContext.Current.DoipTableManager.DoipTable.mOldCentral == 1)
                        picOutputType.Image = (Image) RsmPic.GetObject("TDS10040D");
                    else
                        picOutputType.Image = (Image) RsmPic.GetObject("TDS10110");
                    break;
                case 140:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS10116");
                    break;
                case 251:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13608");
                    break;
                case 204:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13609");
                    break;
                case 155:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13634");
                    break;
                case 157:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13632");
                    break;
                case 156:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13644");
                    break;
                case 158:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13642");
                    break;
                case 249:
                case 250:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13610");
                    break;
                case 253:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13603");
                    break;
                case 202:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13525");
                    break;
                case 201:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13524");
                    break;
                case 206:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13526");
                    break;
                case 111:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13100");
                    break;
                case 151:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13500");
                    break;
                case 248:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13501");
                    break;
                case 243:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13502");
                    break;
                case 159:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13504");
                    break;
                case 154:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13512");
                    break;
                case 152:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13510");
                    break;
                case 153:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13511");
                    break;
                case 112:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13110");
                    break;
                case 113:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13120");
                    break;
                case 114:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13130");
                    break;
                case 203:
                    picOutputType.Image = (Image) RsmPic.GetObject("TDS13522");
                    break;
                case 205:
                    picOutputType.Image = (Image)RsmPic.GetObject("TDS13530");
                    break;
                case 259:
                    picOutputType.Image = (Image)RsmPic.GetObject("TDS13611");
                    break;
            }
        }

        /// <summary>
        /// Both load lists are disposed on every close. A new interface closed through Cancel
        /// removes the fan functions it had put into the project lists. An existing one closed
        /// through Cancel asks the manager to resynchronize the interface at its address. Any other
        /// close runs neither branch.
        /// </summary>
        private void FormOutputDef_FormClosing(object sender, FormClosingEventArgs e)
        {
            normalOutputLoadList.Dispose();
            daliOutputLoadList.Dispose();

            if (mNew && cancelled)
            {
                if ((int)OutputInterface.Kind == 203)
                {
                    RemoveMultiSpeedFunctions(WorkspaceContext.Current.DoipTableManager.DoipTable.ventfncs);
                }
                else if ((int)OutputInterface.Kind == 205)
                {
                    RemoveMultiSpeedFunctions(WorkspaceContext.Current.DoipTableManager.DoipTable.fanCoilFunctions);
                }
            }
            else if (!mNew && cancelled)
                WorkspaceContext.Current.DoipTableManager
                .ResynchronizeInterface(OutputInterface.Address.Autobus, OutputInterface.Address.AutobusAddress,
                    OutputInterface.Address.CentralUnit);

            base.OnClosing(e);
        }

        /// <summary>
        /// Removes the interface's fan keys from the project list, skipping keys that are not
        /// there.
        /// </summary>
        private void RemoveMultiSpeedFunctions<T>(TTDeviceList<int, T> list)
            where T : TTMultiSpeedFanBase
        {
            foreach (var f in OutputInterface.mFans)
            {
                if (list.ContainsKey(f.Key))
                    list.Remove(f.Key);
            }
        }

        /// <summary>
        /// Pushes the new output to both load lists and subscribes to its changes. The option
        /// screen is reused when the factory reports the same type for this output, and rebuilt
        /// otherwise; a PowerFet dimmer screen also gets the picture resources.
        /// </summary>
        private void AfterOutputChanged()
        {
            if (ActiveOutput == null) return;

            normalOutputLoadList.ActiveOutput = ActiveOutput;
            daliOutputLoadList.ActiveOutput = ActiveOutput;
            ActiveOutput.PropertyChanged += ActiveOutput_PropertyChanged;

            OptionsControl = grbOption.Controls.OfType<TTInterfaceScreenPart>().FirstOrDefault();
            if (OptionsControl != null && OutputOptionsFactory.GetGetInterfaceScreenType(OutputInterface, ActiveOutput) == OptionsControl.GetType())
            {
                OptionsControl.DataModel = ActiveOutput;
            }
            else
            {
                grbOption.Controls.Clear();
                OptionsControl = OutputOptionsFactory.GetInterfaceScreen(OutputInterface, ActiveOutput);
                if (OptionsControl is DefaultPowerFetDimmerOptions)
                    ((DefaultPowerFetDimmerOptions) OptionsControl).SetPictureResource(RsmPic);
                grbOption.Controls.Add((UserControl) OptionsControl);
            }

            //on a new output this method will be called before the ActiveOutput = Dimmer[key] is initialized
            if (OptionsControl != null && _daliPresetRgbSupported != null && _isNewOutput && _newOutput == ActiveOutput)
            {
                if (_daliPresetTcSupported == null)
                    OptionsControl.OnActivation(_daliPresetRgbSupported.Value, false);
                else
                    OptionsControl.OnActivation(_daliPresetRgbSupported.Value, true,
                        ((TTDaliTcDimmer)_daliPresetTcSupported).MinimumKelvin,
                        ((TTDaliTcDimmer)_daliPresetTcSupported).MaximumKelvin);
            }
            else if(OptionsControl != null)
                OptionsControl.OnActivation();
        }

        /// <summary>
        /// Runs on the output being left, before the field changes. For a new dimmer on kind 239,
        /// it fills in the RGB and colour-temperature presets if neither has been looked up yet,
        /// then detaches the property handler.
        /// </summary>
        private void BeforeActiveOutputChange()
        {
            if (ActiveOutput == null)
                return;

            if (OutputInterface.GetKind() == 239 &&
                _isNewOutput && 
                _daliPresetRgbSupported == null && 
                _daliPresetTcSupported == null
                )
            {
                _daliPresetRgbSupported = WorkspaceContext.Current.DoipTableManager.HasFistDimmerRgbSupport(OutputInterface);
                _daliPresetTcSupported = WorkspaceContext.Current.DoipTableManager.GetFirstTcDimmer(OutputInterface);

            }

            ActiveOutput.PropertyChanged -= ActiveOutput_PropertyChanged;
        }

        /// <summary>
        /// A change to a relay's Option on kind 249 or 250 applies to its whole block of four.
        /// Buttons 0 to 3 and 8 to 11 set keys 0 to 3, while buttons 4 to 7 and 12 and above set
        /// keys 4 to 7. Example: active button 9 sets dimmers and relays 0 to 3. Room, Icon or Name
        /// changes refresh the DALI list text while that list is visible.
        /// </summary>
        private void ActiveOutput_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Option" && ((int) OutputInterface.Kind == 249 ||
                                              (int) OutputInterface.Kind == 250))
            {
                // Option is read at run time through dynamic binding, since the TTOutput reference
                // itself is not cast to a type here.
                bool val = ((dynamic) ActiveOutput).Option;
                var startKey = 0;
                var endKey = 4;

                if ((ActiveButton >= 4 && ActiveButton < 8) || (ActiveButton >= 12))
                {
                    startKey = 4;
                    endKey = 8;
                }

                for (var i = startKey; i < endKey; i++)
                {
                    OutputInterface.mDimmers[i].Option = val;

                    if (OutputInterface.mRelays.ContainsKey(i))
                        OutputInterface.mRelays[i].Option = val;
                }

                SetTLRelLayout();
            }

            if (e.PropertyName == "Room" || e.PropertyName == "Icon" || e.PropertyName == "Name")
            {
                if (!lsbDaliDimmers.Visible)
                    return;
                // Refills the list and keeps the same dimmer selected, so its new display text
                // appears.
                var key = GetCurrentDaliIndex();
                FillLsbDimmers(key);
            }
        }

        #endregion

    }
}
