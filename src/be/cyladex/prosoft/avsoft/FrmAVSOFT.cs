/*
 * A Windows Forms user control that lists the AV-soft input interfaces held in the DoipTable and
 * lets the user add, edit and delete them. ActivateIRsoft fills the list box, whose items are
 * keyed by Address.GetHashCode(), the same key the interface has in InputInterfaces. Selecting or
 * double-clicking leads to StartEdit, which calls RefreshOutputs to build one ucAudioOutput per
 * output of the interface's SerialTable; btnOK_Click writes the edited definition back to the
 * table. InitIRsoft must run once first, because it sets up the grid and loads the IR databases
 * through SerialLibrary; SaveIRDB writes them back with a progress window.
 */
using System;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using be.cyladex.prosoft.avsoft.avsoft;
using be.cyladex.prosoft.avsoft.avsoft.forms.Extensions;
using be.cyladex.communication.socket;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.irtable.irtable;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.userControls;
using be.cyladex.nbtfile.interfaces;
using System.Resources;
using System.Linq;
using be.cyladex.resources.Resources;

namespace be.cyladex.prosoft.avsoft
{

    public partial class FrmAVSOFT : UserControl
    {
        #region properties

        /// <summary>
        /// Must be assigned before ActivateIRsoft or any list handler runs, since every lookup of
        /// interfaces, centrales and audio sources goes through its DoipTable.
        /// </summary>
        public IDoipTableManager DoipTableManager { get; set; }

        #endregion properties

        #region declaration

        public event SaveNeededHandler                       SaveNeeded;
        /// <summary>
        /// Raised with the interface picked in the list, or with null when the list is empty,
        /// nothing is selected or an edit is confirmed.
        /// </summary>
        public event SelectedInterfaceChangedHandler         SelectedInterfaceChanged = null;
        /// <summary>
        /// The handler receives the AV interface group and returns the interface it added to the
        /// DoipTable, or null; btnNew does nothing when no handler is attached.
        /// </summary>
        public event AddInterfaceHandler                     AddInterfaceEvent;

        /// <summary>
        /// Every resource manager is loaded from the assembly of ProsoftNames in the constructor.
        /// RmIR gives captions, RsmText message text and Rsm the delete prompt; RsmGroupHeaders and
        /// RsmCatalog build the AV interface group.
        /// </summary>
        public ResourceManager RsmText;
        public ResourceManager RmIR;
        public ResourceManager RsmInt;
        public ResourceManager Rsm;
        public ResourceManager RsmListValues;
        public ResourceManager RsmCatalog;
        public ResourceManager RsmGroupHeaders;

        /// <summary>
        /// Set by ActivateIRsoft, passed on to FrmSelectDevice and returned by GetTdsPortList; it
        /// is null until ActivateIRsoft runs.
        /// </summary>
        private SortedList<int, TdsPortWrapper> mConnectionInfo;

        /// <summary>
        /// The SerialTable of the interface currently shown, reassigned on each RefreshOutputs.
        /// </summary>
        private SerialTable mIrTable                                   = null;
        /// <summary>
        /// True from StartEdit until btnOK_Click confirms the edit.
        /// </summary>
        public bool mEditingInterface                                = false;
        /// <summary>
        /// Cache of output controls keyed by SerialOutput.mIndex. StartEdit empties it so that a
        /// newly selected interface gets fresh controls, while further refreshes during one edit
        /// reuse them.
        /// </summary>
        private SortedList<int, ucAudioOutput> mAudioOutputUserControls = new SortedList<int, ucAudioOutput>();

        #endregion declaration

        #region constructor/destructor

        //class constructor

        /// <summary>
        /// Class constructor
        /// </summary>

        public FrmAVSOFT()
        {
            this.RmIR = new ResourceManager("be.cyladex.resources.Resources.IRSoftRes", typeof(ProsoftNames).Assembly);
            this.RsmText = new ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(ProsoftNames).Assembly);
            this.RsmInt = new ResourceManager("be.cyladex.resources.Resources.InputDefForm", typeof(ProsoftNames).Assembly);
            this.Rsm = new ResourceManager("be.cyladex.resources.Resources.ListForm", typeof(ProsoftNames).Assembly);
            this.RsmListValues = new ResourceManager("be.cyladex.resources.Resources.ListValues", typeof(ProsoftNames).Assembly);
            this.RsmCatalog = new ResourceManager("be.cyladex.resources.Resources.TdsCatalog", typeof(ProsoftNames).Assembly);
            this.RsmGroupHeaders = new ResourceManager("be.cyladex.resources.Resources.Categories", typeof(ProsoftNames).Assembly);

            // The resource managers exist before the designer code runs, so handlers fired during
            // initialisation can already read text.
            InitializeComponent();
        }
        #endregion constructor/destructor

        #region public user defined methodes

        public void InitIRsoft()
        {
            // Called once after construction and before ActivateIRsoft; it leaves the control
            // filling its parent.
            pnlIRsoft.Padding = new Padding(20, 20, 10, 0);
            this.Dock = DockStyle.Fill;

            // ietsje makkelijker om grid te vullen
            pnlAudInterface.RowCount = 0;
            // Starting with zero rows and one column lets RefreshOutputs append one row per output
            // just by incrementing RowCount.
            pnlAudInterface.ColumnCount = 1;

            Padding mPadding = pnlAudInterface.Margin;
            // Drops the bottom margin so the output grid sits flush with the bottom of the layout.
            pnlAudInterface.Margin = new Padding(mPadding.Left, mPadding.Top, mPadding.Right, 0);

            //taal
            btnDeleteAv.Text = RmIR.GetString("Delete");
            // Captions are localised from the IR resources; btnNew keeps its designer text.
            btnEditSerialInterface.Text = RmIR.GetString("EditSerialInt");
            grbAudInterfaces.Text = RmIR.GetString("SEL_AUD_INT");
            btnOK.Text = RmIR.GetString("ok");
            // The definition panel stays hidden until an interface is being edited.
            pnlInterfaceAddress.Visible = false;

            ReadIRDFiles();
        }

        /// <summary>
        /// Loads the base database from the startup IR-data folder with flag true, then at most one
        /// custom database with flag false. The first one found wins, in the order custom3.6.irdb,
        /// custom3.3.irdb and custom.irdb in the common application data folder, then custom.irdb
        /// in the startup folder.
        /// </summary>
        private void ReadIRDFiles()
        {
            StreamReader sr = null;
            try
            {
                // Paths are joined with backslashes, so these locations are Windows-style.
                string xmlFile = Application.StartupPath + @"\IR-data\cyladex.irdb";
                if (File.Exists(xmlFile))
                {
                    sr = new StreamReader(xmlFile);
                    {
                        SerialLibrary mgr = new SerialLibrary();
                        mgr.ReadIrdbFile(sr, true);
                    }
                }

                //lees de custom irdb in, 
                string filename = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CYLADEX\PROSOFT" + @"\custom3.6.irdb";
                // The newer custom file name takes precedence; once one exists the older names are
                // not read.
                if (File.Exists(filename))
                {
                    sr = new StreamReader(filename);
                    {
                        SerialLibrary mgr = new SerialLibrary();
                        mgr.ReadIrdbFile(sr, false);
                    }
                }
                else
                {
                    filename = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CYLADEX\PROSOFT" + @"\custom3.3.irdb";
                    if (File.Exists(filename))
                    {
                        sr = new StreamReader(filename);
                        {
                            SerialLibrary mgr = new SerialLibrary();
                            mgr.ReadIrdbFile(sr, false);
                        }
                    }
                    else
                    {
                        filename = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CYLADEX\PROSOFT" + @"\custom.irdb";
                        if (File.Exists(filename))
                        {
                            sr = new StreamReader(filename);
                            {
                                SerialLibrary mgr = new SerialLibrary();
                                mgr.ReadIrdbFile(sr, false);
                            }
                        }
                        else
                        {
                            if (File.Exists(Application.StartupPath + @"\IR-data\custom.irdb"))
                            {
                                sr = new StreamReader(Application.StartupPath + @"\IR-data\custom.irdb");
                                {
                                    SerialLibrary mgr = new SerialLibrary();
                                    mgr.ReadIrdbFile(sr, false);
                                    //save it and remove it, it goes to the others dir.
                                    try
                                    {
                                        // The legacy startup-folder file is re-saved through
                                        // SerialLibrary and then deleted. If the save throws, the
                                        // delete is skipped and the file is read again on the next
                                        // start.
                                        new SerialLibrary().SaveIRDB("", false);
                                        File.Delete(Application.StartupPath + @"\IR-data\custom.irdb");
                                    }
                                    catch (Exception) { }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // ReadIrdbFile closes the reader once read; here it is closed when reading failed.
                if (sr != null) sr.Close();
                // Any exception, including one while reading the base file, ends loading here, so
                // no custom database is read after a failed base read.
                MessageBox.Show("Failed to read IR database (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Item text is the short address form, or the long form when the table has more than one
        /// centrale, followed by a space and the interface name. The item key is
        /// Address.GetHashCode(), which btnOK_Click, GetSelectedInterface and
        /// SelectAudInterfaceFromList rely on.
        /// </summary>
        public void AddAudInterfaceToList(InputInterface ii)
        {
            string itemText = ii.Address.ToString(false);
            if (DoipTableManager.DoipTable.Centrales.Count > 1)
                itemText = ii.Address.ToString(true);
            itemText = itemText + " " + ii.Name;

            lsbAudInterfaces.Items.Add(new CmbObject(ii.Address.GetHashCode(), itemText));
            // The whole list is re-sorted after every addition, so ActivateIRsoft sorts once per
            // interface.
            SortInterfacesListByAddress();          // sorteren anders wordt nieuwe interface disjunct geplaats (problemen bij add removen select)
        }

        /// <summary>
        /// Rebuilds the list ordered by item key ascending. Keys must be unique, because
        /// SortedList.Add throws on a duplicate; for example, items keyed 12 and 5 are reinserted
        /// as 5, 12.
        /// </summary>
        private void SortInterfacesListByAddress()
        {
            int aantal = lsbAudInterfaces.Items.Count;
            // With zero or one item there is nothing to reorder.
            if (aantal < 2) return;
            SortedList<int, CmbObject> itemsSorted = new SortedList<int, CmbObject>();
            foreach (object item in lsbAudInterfaces.Items)
            {
                CmbObject cmbObj = (CmbObject)item;
                itemsSorted.Add(cmbObj.Index, cmbObj);
            }
            lsbAudInterfaces.Items.Clear();
            foreach (object item in itemsSorted.Values)
            {
                lsbAudInterfaces.Items.Add(item);
            }

        }

        /// <summary>
        /// A null interface selects the first item and puts the buttons in browse mode. A given
        /// interface is looked up by its address hash, selected and opened for editing; when no
        /// item matches, nothing changes. An empty list reports no selection and disables the list
        /// and its buttons.
        /// </summary>
        public void SelectAudInterfaceFromList(InputInterface interf)
        {
            if (lsbAudInterfaces.Items.Count > 0)
            {
                if (interf == null)
                {
                    // Setting SelectedIndex fires SelectedIndexChanged, which raises
                    // SelectedInterfaceChanged for the first interface.
                    lsbAudInterfaces.SelectedIndex = 0;
                    lsbAudInterfaces.Enabled = true;
                    btnDeleteAv.Enabled = true;
                    btnEditSerialInterface.Enabled = true;
                    btnOK.Enabled = false;
                }
                else
                {
                    foreach (object item in lsbAudInterfaces.Items)
                    {
                        CmbObject cmbObj = (CmbObject)item;
                        if (cmbObj.Index == interf.Address.GetHashCode())
                        {
                            // Selecting the item fires SelectedIndexChanged before editing starts
                            // through StartEdit.
                            lsbAudInterfaces.SelectedItem = item;
                            lsbAudInterfaces_DoubleClicked(null, null);
                            break;
                        }
                    }
                }
            }
            else
            {
                SelectedInterfaceChanged(null);
                lsbAudInterfaces.Enabled = false;
                btnDeleteAv.Enabled = false;
                btnEditSerialInterface.Enabled = false;
                btnOK.Enabled = false;
            }
        }

        /// <summary>
        /// Rebuilds the list from the DoipTable with layout suspended. It then selects the given
        /// interface, opening it for editing when it is not null, and switches to the matching
        /// panel.
        /// </summary>
        public void ActivateIRsoft(InputInterface interf, SortedList<int, TdsPortWrapper> connectionInfo)
        {
            this.mConnectionInfo = connectionInfo;
            pnlIRsoft.SuspendLayout();
            lsbAudInterfaces.Items.Clear();

            //get the iterfaceaddresses
            foreach (InputInterface intrfc in DoipTableManager.DoipTable.InputInterfaces.Values)
            {
                // Only interfaces that report IsAVSoftInterface are listed; all other input
                // interfaces are ignored here.
                if (intrfc.IsAVSoftInterface())
                {
                    AddAudInterfaceToList(intrfc);
                }
            }

            SelectAudInterfaceFromList(interf);
            ShowHideInterfacesPanel(interf);
            pnlIRsoft.ResumeLayout();
        }

        /// <summary>
        /// Null shows the interface list alone; an interface hides the list and shows its
        /// definition panel and output grid.
        /// </summary>
        private void ShowHideInterfacesPanel(InputInterface interf)
        {
            if (interf == null)
            {
                pnlInterfaceAddress.Visible = false;
                pnlAudInterfaces.Visible = true;
                pnlAudInterface.Visible = false;
            }
            else
            {
                pnlInterfaceAddress.Visible = true;
                pnlAudInterfaces.Visible = false;
                pnlAudInterface.Visible = true;
            }
        }

        /// <summary>
        /// Reached directly from SelectAudInterfaceFromList with null arguments; the list's
        /// DoubleClick event is wired to btnEditSerialInterface_Click instead.
        /// </summary>
        private void lsbAudInterfaces_DoubleClicked(object sender, MouseEventArgs e)
        {
            StartEdit();
        }

        private void btnEditSerialInterface_Click(object sender, EventArgs e)
        {
            StartEdit();
        }
        /// <summary>
        /// The handler creates the interface in the DoipTable. The new interface is then listed and
        /// selected, which starts editing it, and the detail panel is shown.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            if (AddInterfaceEvent != null)
            {
                InputInterface interf = AddInterfaceEvent(GetAVInterfaceListGroup());
                //om te slagen moet inpinterface toegevoegd zijn aan doiptable (niet NULL)
                if (interf == null) return;

                // Edit and delete stay disabled while the new interface is being edited; StartEdit
                // also disables them.
                btnDeleteAv.Enabled = false;
                btnEditSerialInterface.Enabled = false;
                AddAudInterfaceToList(interf);
                SelectAudInterfaceFromList(interf);
                ShowHideInterfacesPanel(interf);
            }
        }

        /// <summary>
        /// Wraps the single AV interface group in a list, the form the add handler expects.
        /// </summary>
        List<InterfaceGroup> GetAVInterfaceListGroup()
        {
            List<InterfaceGroup> interfaceGroup = new List<InterfaceGroup>();
            interfaceGroup.Add(ProsoftClass.GetAVInterfaceGroup(RsmGroupHeaders, RsmCatalog));
            return interfaceGroup;
        }

        /// <summary>
        /// Returns the interface behind the selected item. Any exception, such as no item being
        /// selected, yields null instead.
        /// </summary>
        public InputInterface GetSelectedInterface()
        {
            //get the selected ComboBox
            try
            {
                int iInternalAddress = ((CmbObject)lsbAudInterfaces.SelectedItem).Index;
                return DoipTableManager.DoipTable.InputInterfaces[iInternalAddress];
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the edited definition; a FormatException shows its message and keeps the form in
        /// edit mode. Since the address may have changed, the entry is moved to the key of the new
        /// address and the list item is replaced. The control then leaves edit mode, returns to the
        /// list, reports no selection and raises SaveNeeded.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            InputInterface newInterface;
            try
            {
                newInterface = interfaceDefinition.GetDisplayedInputInterface();
            }
            catch (FormatException ex)
            {
                TTMessageBox.Show(ex.Message);
                return;
            }
            int newIndex = newInterface.Address.GetHashCode();
            int oldIndex = ((CmbObject)lsbAudInterfaces.SelectedItem).Index;

            // Removing before adding lets an interface whose address did not change reuse the same
            // key.
            DoipTableManager.DoipTable.InputInterfaces.Remove(oldIndex);
            DoipTableManager.DoipTable.InputInterfaces.Add(newIndex, newInterface);

            // The old item goes first so that the sort in AddAudInterfaceToList never meets two
            // items with the same key.
            lsbAudInterfaces.Items.Remove(lsbAudInterfaces.SelectedItem);
            AddAudInterfaceToList(newInterface);

            mEditingInterface = false;
            // The output controls leave the grid here; the cache is emptied by the next StartEdit.
            pnlAudInterface.Controls.Clear();
            pnlAudInterface.RowCount = 0;
            lsbAudInterfaces.Enabled = true;
            btnOK.Enabled = false;

            ShowHideInterfacesPanel(null);
            if (SelectedInterfaceChanged != null)
                SelectedInterfaceChanged(null);
            SetSaved(false);
        }

        /// <summary>
        /// Opens FrmProgram modally for the selected interface and does nothing without a
        /// selection. It allocates 45 arrays: indexes 0–23 and 40–44 hold 40 entries each, and
        /// 24–39 hold 25 each.
        /// </summary>
        public void TransmitIRsoft()
        {
            if (lsbAudInterfaces.SelectedItem == null) return;

            List<ByteCode> mRepeats = new List<ByteCode>();
            List<ByteCode> mDelays = new List<ByteCode>();
            ushort[][] Addresses = new ushort[45][];

            for (int x = 0; x < 24; x++)
                Addresses[x] = new ushort[40];

            for (int x = 24; x < 40; x++)
                Addresses[x] = new ushort[25];

            for (int x = 40; x < 45; x++)
                Addresses[x] = new ushort[40];

            InputInterface selInterface = DoipTableManager.DoipTable.InputInterfaces[((CmbObject)lsbAudInterfaces.SelectedItem).Index];
            FrmProgram fProg = new FrmProgram(this, Addresses, mRepeats, mDelays, selInterface);

            fProg.ShowDialog(this);
            // The dialog is disposed once it closes.
            fProg.Dispose();
        }

        /// <summary>
        /// Opens the device editor modally with the connection info from ActivateIRsoft. Its events
        /// trigger a database save, a rebuild of the outputs, or a check before a type is deleted.
        /// </summary>
        public void tsmEditIrdb_Click()
        {
            var fsd = new FrmSelectDevice(null, 0, false, mConnectionInfo, DoipTableManager);
            fsd.SaveIRDBNeeded += fsd_SaveIRDBNeeded;
            fsd.RefreshOutputsNeeded += fsd_RefreshOutputsNeeded;
            fsd.SerialTypeDeleted += fsd_SerialTypeDeleted;
            fsd.ShowDialog();
        }

        void fsd_RefreshOutputsNeeded(object sender, EventArgs e)
        {
            RefreshOutputs();
        }

        /// <summary>
        /// Blocks deleting a serial type that is still in use. It gathers each brand with its types
        /// from the devices of every AV-soft interface's IR table; if an output holds a device of
        /// brand B and type T, deleting T of brand B sets Cancel.
        /// </summary>
        void fsd_SerialTypeDeleted(object sender, SerialBrand serialBrand, SerialType serialType, System.ComponentModel.CancelEventArgs e)
        {
            SortedList<string, List<string>> brandsTypes = new SortedList<string, List<string>>();
            // Without a DoipTable nothing is checked and the deletion goes ahead.
            if (DoipTableManager.DoipTable == null) return;

            //first create a sorted list off the brands and types currently used
            foreach (InputInterface interf in DoipTableManager.DoipTable.InputInterfaces.Values)
            {
                if (interf.IsAVSoftInterface())
                {

                    if (interf.mIRtable != null)
                    {
                        foreach (SerialOutput output in interf.mIRtable.mOutputs)
                        {
                            foreach (TTSerialDevice ttsd in output.mDevices)
                            {
                                if (!brandsTypes.ContainsKey(ttsd.mBrand))
                                {
                                    brandsTypes.Add(ttsd.mBrand, new List<string>());
                                }
                                // Each type is listed once per brand, however many devices use it.
                                if (!brandsTypes[ttsd.mBrand].Contains(ttsd.mType)) brandsTypes[ttsd.mBrand].Add(ttsd.mType);
                            }
                        }
                    }
                }
            }
            if (brandsTypes.ContainsKey(serialBrand.mName) && brandsTypes[serialBrand.mName].Contains(serialType.mName))
            {
                e.Cancel = true;
            }

        }

        void fsd_SaveIRDBNeeded(object sender, EventArgs e)
        {
            SaveIRDB();
        }

        /// <summary>
        /// Imports an old-format database chosen by the user; each failing brand and type is
        /// reported through ImportIrdbError. The library is saved afterwards, and a cancelled
        /// dialog does nothing.
        /// </summary>
        public void importIrdbToolStripMenuItem_Click()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "IrDB files (*.irdb)|*.irdb|All_files(*.*)|*.*";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                SerialLibrary sl = new SerialLibrary();
                sl.ImportIrdbError += new ImportIrdbError_Handler(ImportIrdbError);
                sl.ImmportOldIrdb(ofd.FileName);
                SaveIRDB();
            }
        }

        void ImportIrdbError(string brand, string type)
        {
            // The resource text is formatted with the brand as argument 0 and the type as argument
            // 1.
            string text = RsmText.GetString("msbText58");
            TTMessageBox.Show(String.Format(text, brand, type), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        #endregion public user defined methodes

        #region private user defined methodes

        /// <summary>
        /// Invoked from prosoft + event from outputControl
        /// </summary>
        public void UpdateSources()
        {
            // Pushes the current audio sources to every output control. Controls that are not
            // ucAudioOutput fail the cast and are skipped, and any error in an update is
            // swallowed.
            foreach (Control c in pnlAudInterface.Controls)
            {
                try
                {
                    ucAudioOutput aout = (ucAudioOutput)c;
                    aout.UpdateSources(DoipTableManager.DoipTable.Audsources);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// RS232 and IP output controls allow adding a device only while their output has none, so
        /// each holds at most one device. Other output types are left alone, and the outputs are
        /// rebuilt afterwards.
        /// </summary>
        internal void RefreshAddButtons(bool overrideIpSettings = true)
        {
            foreach (Control c in pnlAudInterface.Controls)
            {
                try
                {
                    ucAudioOutput aout = (ucAudioOutput)c;

                    //could be a flasher...
                    if (aout.GetType() == typeof(ucRS232))
                    {
                        ucRS232 rs232 = (ucRS232)aout;
                        if (rs232.mOutput.mDevices.Count == 0)
                            rs232.btnAddDevice.Enabled = true;
                        else
                            rs232.btnAddDevice.Enabled = false;
                    }
                    if (aout.GetType() == typeof(be.cyladex.prosoft.avsoft.avsoft.ucIP))
                    {
                        be.cyladex.prosoft.avsoft.avsoft.ucIP ucip = (be.cyladex.prosoft.avsoft.avsoft.ucIP)aout;
                        if (ucip.mOutput.mDevices.Count == 0)
                            ucip.btnAddDevice.Enabled = true;
                        else
                            ucip.btnAddDevice.Enabled = false;
                    }
                }
                catch (Exception) { }

            }
            RefreshOutputs(overrideIpSettings);
        }

        /// <summary>
        ///Slaat interface op in de pnlaudinterfacesarray
        /// </summary>
        public void RefreshOutputs(bool overrideIpSettings = true)
        {
            // Without a selected interface nothing is rebuilt and the current grid stays as it is.
            InputInterface activeDoipInterface = GetSelectedInterface();
            if (activeDoipInterface == null) return;

            // The grid is cleared and refilled in the order of mOutputs, one row per output.
            pnlAudInterface.Controls.Clear();
            pnlAudInterface.RowCount = 0;

            // An interface with no table gets an empty one built for its kind, so the outputs can
            // always be enumerated.
            if (activeDoipInterface.mIRtable == null)
            {
                //moet bij een IR interface deze niet aangemaakt worden na het laden van een file?
                activeDoipInterface.mIRtable = new SerialTable(activeDoipInterface.GetKind());
            }

            mIrTable = activeDoipInterface.mIRtable;
            foreach (SerialOutput audioOutput in mIrTable.mOutputs)
            {
                pnlAudInterface.RowCount = pnlAudInterface.RowCount + 1;
                pnlAudInterface.Controls.Add(CreateSerialOutput(audioOutput));
            }
            // One row more than the number of outputs is reserved after the loop.
            pnlAudInterface.RowCount = pnlAudInterface.RowCount + 1;
            Panel aPanel = new Panel();
            aPanel.Dock = DockStyle.Fill;
            Padding mPadding = aPanel.Margin;
            aPanel.Margin = new Padding(mPadding.Left, mPadding.Top, mPadding.Right, 0);
            aPanel.MaximumSize = new Size(0, 10);

            // The override flag is passed on unchanged to SetInterfaceDefinition.
            UpdateActiveInterface(activeDoipInterface, overrideIpSettings);
            ShowHideInterfacesPanel(activeDoipInterface);

        }

        public void UpdateActiveInterface(InputInterface activeInterface, bool overrideCurrentIp)
        {
            // Gives the definition control the interface together with the table's centrales and
            // the table itself.
            interfaceDefinition.SetInterfaceDefinition(activeInterface, DoipTableManager.DoipTable.Centrales, DoipTableManager.DoipTable, overrideCurrentIp);
        }
        /// <summary>
        /// Convenience overload that always overrides the current IP.
        /// </summary>
        public void UpdateActiveInterface(InputInterface activeInterface)
        {
            UpdateActiveInterface(activeInterface, true);
        }

        /// <summary>
        /// Does nothing without a selection. Otherwise it empties the control cache so the outputs
        /// are rebuilt from the interface's table, then leaves only OK enabled until btnOK_Click.
        /// </summary>
        private void StartEdit()
        {
            if (lsbAudInterfaces.SelectedItem != null)
            {
                mEditingInterface = true;
                // Layout is suspended so that rebuilding the grid does not reflow it once per
                // added control.
                SuspendLayout();
                mAudioOutputUserControls.Clear();       // herlaad alles van centrale geheugenstructuur
                RefreshOutputs();
                btnOK.Enabled = true;
                lsbAudInterfaces.Enabled = false;
                btnEditSerialInterface.Enabled = false;
                btnDeleteAv.Enabled = false;
                ResumeLayout();
            }
        }

        //maak het user control aan voor de opgegeven serieele uitgang
        private ucAudioOutput CreateSerialOutput(SerialOutput audioOutput)
        {
            // The control is chosen by the exact runtime type of the output. An IPOutput with
            // index 1 gets ucIP and one with index 2 gets ucUncontrolled.
            ucAudioOutput aom = null;

            //kreeg errors in 3.5 datas (timeouts inc omdat teveel data in behandelen van xml files)
            //dat zou moeten opgelost worden dus caching terug uitgekomen...
            if (!mAudioOutputUserControls.ContainsKey(audioOutput.mIndex))
            {
                if (audioOutput.GetType() == typeof(Flasher))
                {
                    aom = new ucFlasher((Flasher)audioOutput, this, DoipTableManager);
                }
                else if (audioOutput.GetType() == typeof(RS232))
                {
                    aom = new ucRS232((RS232)audioOutput, this, DoipTableManager);
                }
                else if (audioOutput.GetType() == typeof(IPOutput))
                {
                    if (audioOutput.mIndex == 1)
                        aom = new ucIP((IPOutput)audioOutput, this, DoipTableManager);
                    if (audioOutput.mIndex == 2)
                        aom = new ucUncontrolled((IPOutput)audioOutput, this);
                }
                aom.Dock = DockStyle.Fill;
                mAudioOutputUserControls.Add(audioOutput.mIndex, aom);
            }
            else
                aom = mAudioOutputUserControls[audioOutput.mIndex];

            // Cached and new controls alike are refreshed with the current audio sources on each
            // call.
            aom.FullUpdate(DoipTableManager.DoipTable.Audsources);
            return aom;
        }

        /// <summary>
        /// Opslaan van IR data. getriggerd in 2 verschillende vormen
        /// 1ste mogelijkheid. Saveknop op eigenschappenfrm
        /// 2de mogelijkheid. tsmtransmit van FrmProgram in de case
        /// Schrijven om te verzenden.
        /// </summary> 
        internal void SaveIRDB()
        {
            // Shows a progress window and raises SaveNeeded, then saves synchronously through
            // SerialLibrary. The completion event closes the window; on an exception the message
            // is shown and the window closed here.
            FrmMessage Message = new FrmMessage();
            Message.ShowSavingIRDB();
            SetSaved(false);
            Message.Val = 0;
            Message.Show();
            // Lets the progress window paint before the save blocks the UI thread.
            Application.DoEvents();
            Message.TmrProgress.Enabled = true;
            Message.TmrProgress.Start();

            SerialLibrary lib = new SerialLibrary();

            lib.SaveIRDB_Completed += new SaveIRDB_Completed_Handler(delegate()
                {
                    Message.Close();
                    Message.Dispose();
                    Message = null;
                });

            lib.Code_Written += new Serial_Code_Written_Handler(delegate()
                {
                    // Keeps the UI responsive during the save: each written code adds about 50 ms
                    // of sleep with two message pumps.
                    Thread.Sleep(25);
                    Application.DoEvents();
                    Thread.Sleep(25);
                    Application.DoEvents();
                });
            
            try
            {
                lib.SaveIRDB("", true);
            }
            catch (Exception ex)
            {
              TTMessageBox.Show(ex.Message);
              Message.Close();
              Message.Dispose();
              Message = null;
            }
        }

        /// <summary>
        /// Central unit of the selected interface's address, or 1 when nothing is selected or the
        /// lookup fails.
        /// </summary>
        internal int GetCentrale()
        {
            try
            {
                return GetSelectedInterface().Address.CentralUnit;
            }
            catch (Exception)
            {
                return 1;
            }
        }

        /// <summary>
        /// Raises SaveNeeded when a handler is attached.
        /// </summary>
        internal void SetSaved(bool p)
        {
            if (SaveNeeded != null) SaveNeeded();
        }

        #endregion private user defined methodes

        /// <summary>
        /// Removes the output controls; RowCount and the control cache stay as they are.
        /// </summary>
        public void ClearControls()
        {
            pnlAudInterface.Controls.Clear();
        }

        /// <summary>
        /// Looks up the selected interface and enables edit and delete only while an item is
        /// selected. The event is always raised, with null when nothing is selected or the lookup
        /// throws; after a throw the buttons keep their state.
        /// </summary>
        private void lsbAudInterfaces_SelectedIndexChanged(object sender, EventArgs e)
        {
            InputInterface interf = null;
            try
            {
                if (lsbAudInterfaces.SelectedItem != null)
                {
                    int iInternalAddress = ((CmbObject)lsbAudInterfaces.SelectedItem).Index;
                    interf = DoipTableManager.DoipTable.InputInterfaces[iInternalAddress];
                    btnEditSerialInterface.Enabled = true;
                    btnDeleteAv.Enabled = true;
                }
                else
                {
                    btnEditSerialInterface.Enabled = false;
                    btnDeleteAv.Enabled = false;
                }
            }
            catch (Exception) { }
            if (SelectedInterfaceChanged != null) SelectedInterfaceChanged(interf);
        }

        private void pnlIRsoft_Paint(object sender, PaintEventArgs e)
        {

        }


        /// <summary>
        /// Returns the list passed to ActivateIRsoft, or null before that.
        /// </summary>
        internal SortedList<int, TdsPortWrapper> GetTdsPortList()
        {
            return mConnectionInfo;
        }

        /// <summary>
        /// Asks "DELETE name?" with OK and Cancel; only OK returns true.
        /// </summary>
        private bool IsDeleteInterfaceRequired(Interface interf)
        {
            string vraag = "?";

            if (TTMessageBox.Show(Rsm.GetString("DELETE") + " "
                                     + interf.Name + vraag, MessageBoxButtons.OKCancel,
                                     MessageBoxIcon.Exclamation,
                                     MessageBoxDefaultButton.Button1) == DialogResult.OK)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Works only when the list extension yields a key for the selected item. After
        /// confirmation the interface is removed from the DoipTable and its list item is dropped;
        /// no event is raised and SaveNeeded is not signalled.
        /// </summary>
        private void btnDeleteAv_Click(object sender, EventArgs e)
        {
            int iInternalAddress = -1;
            if (lsbAudInterfaces.TryGetKeyOfSelectedItem(out iInternalAddress))
            {
                InputInterface interf = DoipTableManager.DoipTable.InputInterfaces[iInternalAddress];
                if (!IsDeleteInterfaceRequired(interf)) return;

                DoipTableManager.DoipTable.DeleteIInterface(iInternalAddress);
                lsbAudInterfaces.Items.Remove(lsbAudInterfaces.SelectedItem);
            }
        }
    }
}
