/*
 * A dialog for picking a serial device brand and type from the shared SerialLibrary, listed in
 * ListView groups by brand and filtered by function type (AV or HVAC) and, when an output is
 * given, by communication protocol. On OK, the FormClosing handler writes the chosen brand and
 * type into the output's device list, either appending a new device or overwriting the one at the
 * given index. Side buttons open FrmNewDevice or FrmRecord to create, copy or edit types, and can
 * delete a type from the library. Save, refresh and delete requests are relayed to the owner
 * through events. The mCodeEvent flag stops the list from being rebuilt while code itself is
 * setting controls.
 */
namespace be.cyladex.prosoft.avsoft
{
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;

	using System.Drawing;
	using System.Windows.Forms;

	using be.cyladex.resources.Resources;
	using be.cyladex.irtable.irtable;
	using be.cyladex.irtable.irtable.serialtype;
    using be.cyladex.communication.socket;
    using be.cyladex.nbtfile.interfaces;
	using be.cyladex.nbtbase.usercontrols;
    using be.cyladex.prosoft.avsoft.avsoft.userControls;
    using System.Resources;


    public class FrmSelectDevice : Form
	{
        private IDoipTableManager _doipTableManager;
        /// <summary>
        /// While true, the SerialFunctionType setter, FillLsvBrandType and the selection handler
        /// return at once, so control changes made by code do not trigger a refill or a button
        /// update.
        /// </summary>
        private bool mCodeEvent = false;
        /// <summary>
        /// Output whose device list is changed on OK. When null, the list is not filtered by
        /// protocol, OK closes without a selection, and FormClosing writes nothing.
        /// </summary>
        private SerialOutput mOutput = null;
        /// <summary>
        /// Filters the listed types and picks the branch FormClosing uses to store the choice.
        /// </summary>
        private SerialOutputType mCommProtocol = SerialOutputType.TTBus;
        /// <summary>
        /// Index into mOutput.mDevices that is overwritten when not adding; the edit constructor
        /// also reads it to preselect the current device.
        /// </summary>
        private int mIndex = 0;
        public ResourceManager RmIR;
		private bool mAdd = false;
		private SerialFunctionType mSerialFunctionType = SerialFunctionType.AVDevice;
        private SortedList<int,TdsPortWrapper> mConnectionInfo;

        #region manage properties
        /// <summary>
        /// The radio buttons set this property; each set rebuilds the list for the new function
        /// type unless mCodeEvent is on.
        /// </summary>
        private SerialFunctionType SerialFunctionType
		{
			get {return mSerialFunctionType;}
			set
			{
				mSerialFunctionType = value;
                // In the constructors mCodeEvent is on while the radios are set, so the list is
                // filled only once, by the explicit FillLsvBrandType call afterwards.
                if (mCodeEvent) return;
				FillLsvBrandType();
			}
		}
		#endregion manage properties

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox grbDevice;
        private Button btnBrandType;
        private Button btnCopyBrandType;
        private Button btnEditBrandType;
		private CommentTextBox txbComment;
		private Button btnDeleteBrandType;
		private SerialTypePropertiesTextBox txbProperties;
		private ListView lsvBrandType;
		private GroupBox groupBox2;
		private ColumnHeader ColumnHeader1;
		private OKCancelPanel okCancelPanel1;
		private TableLayoutPanel tableLayoutPanel2;
		private TableLayoutPanel tableLayoutPanel1;
		private Panel pnlMainContent;
		private GroupBox grbDeviceType;
		private RadioButton rdbHvacDevice;
		private RadioButton rdbAvDevice;

        /// <summary>
        /// Raised, directly or relayed from child forms, when the IR database should be saved.
        /// </summary>
        public event EventHandler SaveIRDBNeeded;
        public event EventHandler RefreshOutputsNeeded;
        /// <summary>
        /// Raised before a type is deleted; a handler can veto the deletion by setting Cancel on
        /// the passed CancelEventArgs.
        /// </summary>
        public event SerialTypeDeletedEventHandler SerialTypeDeleted;

		/// <summary>
		/// Fixed-function constructor: the given type decides the checked radio and the protocol
		/// (HVAC uses SerialBus, anything else SerialComm), and the other radio is disabled so the
		/// user cannot switch.
		/// </summary>
		public FrmSelectDevice(SerialOutput output, int index, SerialFunctionType type, SortedList<int, TdsPortWrapper> connectionInfo, IDoipTableManager doipTableManager)
		{
            _doipTableManager = doipTableManager;
            PreInitialize(output, index, true , connectionInfo);
			grbDeviceType.Visible = true;
			// Suppresses the property setter's refill while Checked changes; the list is filled
			// once at the end.
			mCodeEvent = true;
			if (type == SerialFunctionType.HVACDevice)
			{
				rdbHvacDevice.Checked = true;
				rdbAvDevice.Enabled = false;
				mCommProtocol = SerialOutputType.SerialBus;
			}
			else
			{
				rdbAvDevice .Checked = true;
				rdbHvacDevice .Enabled = false;
				mCommProtocol = SerialOutputType.SerialComm;
			}
			mCodeEvent = false;
			okCancelPanel1.CancelButton.Visible = false;
			FillLsvBrandType();
		}
		/// <summary>
		/// General constructor: the protocol comes from the existing output, and without one the
		/// Cancel button is hidden. In edit mode the device-type radios are shown, and the device
		/// at index is preselected.
		/// </summary>
		public FrmSelectDevice(SerialOutput output, int index, bool add, SortedList<int, TdsPortWrapper> connectionInfo, IDoipTableManager doipTableManager)
		{
            _doipTableManager = doipTableManager;
            // Must run first, because it builds the controls the following lines use.
            PreInitialize(output, index, add, connectionInfo);

            if (mOutput != null)
				mCommProtocol = mOutput.SerialOutputType;
			else
				okCancelPanel1.CancelButton.Visible = false;
            if (!add)
            {
                grbDeviceType.Visible = true;
                mCodeEvent = true;
                // In edit mode the radio follows the output's protocol: SerialBus means HVAC, any
                // other protocol means AV.
                if (mCommProtocol == SerialOutputType.SerialBus)
                    rdbHvacDevice.Checked = true;
                else
                    rdbAvDevice.Checked = true;
                mCodeEvent = false;
            }

			FillLsvBrandType();
			if (!mAdd && mOutput != null)
			{
				// Needs mDevices to hold an entry at mIndex. If that brand or type is not in the
				// filtered list, nothing is selected.
				SelectBrandAndType(mOutput.mDevices[mIndex].mBrand, mOutput.mDevices[mIndex].mType);
			}
		}
        private void PreInitialize(SerialOutput output, int index, bool add, SortedList<int, TdsPortWrapper> connectionInfo)
        {
            //
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			AcceptButton = okCancelPanel1.OKButton;
			CancelButton = okCancelPanel1.CancelButton;
			// OK is routed through btnOK_Click, which can refuse to close when no item is
			// selected.
			okCancelPanel1.OKButton.Click += new EventHandler(btnOK_Click);
			mIndex = index;
			mAdd = add;
			mOutput = output;
            mConnectionInfo = connectionInfo;
			RmIR = new System.Resources.ResourceManager("be.cyladex.resources.Resources.IRSoftRes",typeof(ProsoftNames).Assembly);
        }
		private void btnOK_Click(object sender, EventArgs e)
		{
			okCancelPanel1.OKButton.Focus();
			// With an output, a selection is required, because FormClosing reads SelectedItems[0].
			// Returning here leaves the dialog open.
			if (mOutput != null && lsvBrandType.SelectedItems.Count == 0)
				return;
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Writes the choice only when the dialog closes with OK and an output exists. Brand comes
		/// from the group header, which AddBrandTypes sets to the brand name, and type comes from
		/// the item text.
		/// </summary>
		private void FrmSelectDevice_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				if (mOutput != null)
				{
					// A TTBus output holds a single device at position 0; one is created if the
					// list is empty, and is then overwritten.
					if (mCommProtocol == SerialOutputType.TTBus)
					{
						if (mOutput.mDevices.Count == 0)
							mOutput.mDevices.Add(new TTSerialDevice());
						mOutput.mDevices[0].mBrand = lsvBrandType.SelectedItems[0].Group.Header;
						mOutput.mDevices[0].mType = lsvBrandType.SelectedItems[0].Text;
					}
                    else if (mCommProtocol == SerialOutputType.SerialBus)
                    {
                        // When adding, a device whose brand and type both match an existing one is
                        // refused. For example, adding "A - B" when "A - B" is present shows the
                        // message and sets e.Cancel, so the dialog stays open for another choice.
                        if (mAdd)
                        {
                            TTSerialDevice newDevice = new TTSerialDevice();
                            newDevice.mBrand = lsvBrandType.SelectedItems[0].Group.Header;
                            newDevice.mType = lsvBrandType.SelectedItems[0].Text;
                            foreach (TTSerialDevice device in mOutput.mDevices)
                            {
                                if (device.mBrand == newDevice.mBrand && device.mType == newDevice.mType)
                                {
                                    TTMessageBox.Show(string.Format(RmIR.GetString("DuplicateDevOnFlasher"), newDevice.mBrand + " - " + newDevice.mType));
                                    e.Cancel = true;
                                    return;
                                }
                            }
                            mOutput.mDevices.Add(newDevice);
                        }
                        else
                        {
                            mOutput.mDevices[mIndex].mBrand = lsvBrandType.SelectedItems[0].Group.Header;
                            mOutput.mDevices[mIndex].mType = lsvBrandType.SelectedItems[0].Text;
                        }
                    }
                    else
					{
						if (mAdd)
						{
							TTSerialDevice newDevice = new TTSerialDevice(
								lsvBrandType.SelectedItems[0].Group.Header,
								lsvBrandType.SelectedItems[0].Text);
							// The library entry is looked up only to read its driver, which
							// decides whether duplicates are allowed.
							SerialBrand serialBrand = SerialLibrary.mSerialBrands[newDevice.mBrand];
							SerialTypeAV serialType = (SerialTypeAV)serialBrand.mTypes[newDevice.mType];
							foreach (TTSerialDevice device in mOutput.mDevices)
							{
								if (device.mBrand == newDevice.mBrand
									&& device.mType == newDevice.mType
									&& serialType.mDriver != DedicatedDriver.Pronto) // multiple dedicated driver allowed
								{
									TTMessageBox.Show(string.Format(RmIR.GetString("DuplicateDevOnFlasher"), newDevice.mBrand + " - " + newDevice.mType));
									e.Cancel = true;
									return;
								}
							}
							mOutput.mDevices.Add(newDevice);
						}
						else
						{
							mOutput.mDevices[mIndex].mBrand = lsvBrandType.SelectedItems[0].Group.Header;
							mOutput.mDevices[mIndex].mType = lsvBrandType.SelectedItems[0].Text;
						}
					}
				}
			}
		}

		/// <summary>
		/// Enables the action buttons for the selected type and shows its comment and properties;
		/// with no selection the buttons are disabled and both boxes cleared.
		/// </summary>
		private void lsvBrandType_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (mCodeEvent) return;
			if (lsvBrandType.SelectedItems.Count == 0)
			{
				btnCopyBrandType.Enabled = false;
				btnEditBrandType.Enabled = false;
				btnDeleteBrandType.Enabled = false;
				txbComment.Text = "";
				txbProperties.Text = "";
			}
			else
			{
				SerialType serialType = (SerialType)lsvBrandType.SelectedItems[0].Tag;
				// Types flagged mCyladex cannot be edited or deleted here.
				if (serialType.mCyladex)
				{
					btnEditBrandType.Enabled = false;
					btnDeleteBrandType.Enabled = false;
				}
				else
				{
					btnEditBrandType.Enabled = true;
					btnDeleteBrandType.Enabled = true;
				}
				// Types whose protocol string is "DEDICATED" cannot be copied.
				if (serialType.mProtocolAsString == "DEDICATED")
					btnCopyBrandType.Enabled = false;
				else
					btnCopyBrandType.Enabled = true;
				FillCommentAndProperties();
			}
		}

        private void btnNewBrandType_Click(object sender, EventArgs e)
        {
            FrmNewDevice formNewDevice = new FrmNewDevice(SerialFunctionType, mOutput, mConnectionInfo);
            ShowFormNewDevice(formNewDevice);
        }

        /// <summary>
        /// Copies the selected type into a new one through FrmNewDevice. On OK it requests a save,
        /// then opens FrmRecord in new-device mode for whatever item ShowFormNewDevice selected.
        /// </summary>
        private void btnCopyBrandType_Click(object sender, EventArgs e)
        {
            if (lsvBrandType.SelectedItems.Count == 0)
                return;
            FrmNewDevice formNewDevice = new FrmNewDevice((SerialBrand)lsvBrandType.SelectedItems[0].Group.Tag, (SerialType)lsvBrandType.SelectedItems[0].Tag, mOutput, mConnectionInfo);
            if (ShowFormNewDevice(formNewDevice) == DialogResult.OK)
            {
                RaiseSaveIrdbEvent();
                // Nothing may be selected if the new brand and type are filtered out of the
                // refilled list.
                if (lsvBrandType.SelectedItems.Count > 0)
                {
                    FrmRecord formRecord = CreateFormRecord((SerialType)lsvBrandType.SelectedItems[0].Tag, (SerialBrand)lsvBrandType.SelectedItems[0].Group.Tag, true);
                    formRecord.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Relays the child form's refresh and save events to this form's owner. On OK it rebuilds
        /// the list and selects the new entry by the brand and type names the child form shows.
        /// </summary>
        DialogResult ShowFormNewDevice(FrmNewDevice formNewDevice)
        {
            formNewDevice.RefreshOutputsNeeded += form_RefreshOutputsNeeded;
            formNewDevice.SaveIRDBNeeded += form_SaveIRDBNeeded;
            DialogResult result = formNewDevice.ShowDialog();
            if (result == DialogResult.OK)
            {
                FillLsvBrandType();
                string newdeviceName = formNewDevice.txbType.Text;
                string newBrandName = formNewDevice.cmbBrand.Text;
                SelectBrandAndType(newBrandName, newdeviceName);
            }
            return result;
        }
		
		/// <summary>
		/// Opens FrmRecord on the selected type. On Cancel, the item's Tag is replaced with the
		/// library's current object for that brand and type name; if the lookup throws, the old Tag
		/// is kept. The shown comment and properties are then refreshed.
		/// </summary>
		private void btnEditBrandType_Click(object sender, EventArgs e)
		{
			SerialType serialType = (SerialType)lsvBrandType.SelectedItems[0].Tag;
			if (serialType.mCyladex)
				return;
			FrmRecord formRecord = CreateFormRecord(serialType, (SerialBrand)lsvBrandType.SelectedItems[0].Group.Tag, false);
			if (formRecord.ShowDialog() == DialogResult.Cancel)
			{
				try
				{
					lsvBrandType.SelectedItems[0].Tag = SerialLibrary.mSerialBrands[((SerialBrand)lsvBrandType.SelectedItems[0].Group.Tag).mName].mTypes[serialType.mName];
				}
				catch (Exception)
				{
				}
			}
			FillCommentAndProperties();
		}

        /// <summary>
        /// Builds a FrmRecord whose refresh and save events are forwarded through this form.
        /// </summary>
        private FrmRecord CreateFormRecord(SerialType serialType, SerialBrand serialBrand, bool newDev)
        {
            FrmRecord formRecord = new FrmRecord(serialType, serialBrand, newDev, mOutput, mConnectionInfo);
            formRecord.RefreshOutputsNeeded += new EventHandler(form_RefreshOutputsNeeded);
            formRecord.SaveIRDBNeeded += new EventHandler(form_SaveIRDBNeeded);
            return formRecord;
        }

        void form_SaveIRDBNeeded(object sender, EventArgs e)
        {
            RaiseSaveIrdbEvent();
        }

        void form_RefreshOutputsNeeded(object sender, EventArgs e)
        {
            if (RefreshOutputsNeeded != null)
                RefreshOutputsNeeded(this, e);
        }

        private void RaiseSaveIrdbEvent()
        {
            if (SaveIRDBNeeded != null)
                SaveIRDBNeeded(this, new EventArgs());
        }

        /// <summary>
        /// Returns false only when a SerialTypeDeleted handler set Cancel; with no handlers
        /// attached, deletion is allowed.
        /// </summary>
        private bool RaiseDeleteEvent(SerialBrand serialBrand, SerialType serialType)
        {
            CancelEventArgs result = new CancelEventArgs();
            if (SerialTypeDeleted != null)
                SerialTypeDeleted(this, serialBrand, serialType, result);

            if (result.Cancel)
                return false;

            return true;
        }

        /// <summary>
        /// After the user confirms and no handler vetoes, the type is removed from its brand, the
        /// brand is removed once it has no types left, the library is saved, and the list is
        /// rebuilt. Save errors are shown in a message box and do not stop the rebuild.
        /// </summary>
        private void btnDeleteBrandType_Click(object sender, EventArgs e)
        {
            if (lsvBrandType.SelectedItems.Count > 0)
            {
                SerialType serialType = ((SerialType)lsvBrandType.SelectedItems[0].Tag);
                SerialBrand serialBrand = ((SerialBrand)lsvBrandType.SelectedItems[0].Group.Tag);
                if (TTMessageBox.Show(string.Format(RmIR.GetString("deleteDevice"), serialBrand.mName + " - " + serialType.mName), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    if (RaiseDeleteEvent(serialBrand, serialType))
                    {
                        serialBrand.mTypes.Remove(serialType.mName);
                        if (serialBrand.mTypes.Count == 0)
                            SerialLibrary.mSerialBrands.Remove(serialBrand.mName);
                        try
                        {
                            new SerialLibrary().SaveIRDB("", false);
                        }
                        catch (Exception ex)
                        {
                            TTMessageBox.Show(ex.Message);
                        }
                        FillLsvBrandType();
                    }
                    else
                    {
                        TTMessageBox.Show(string.Format(RmIR.GetString("deleteDeviceImpossible"), serialBrand.mName + " - " + serialType.mName), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
        }

        private void FillLsvBrandType()
        {
            if (mCodeEvent) return;
            // Set while rebuilding so that clearing and adding items does not run the selection
            // handler.
            mCodeEvent = true;
            lsvBrandType.Items.Clear();
            lsvBrandType.Groups.Clear();
            // The CYLADEX brand is added first so its group is created before the others; the loop
            // below skips it to avoid a second group.
            if (SerialLibrary.mSerialBrands.ContainsKey("CYLADEX"))
            {
                SerialBrand serialBrand = SerialLibrary.mSerialBrands["CYLADEX"];
                AddBrandTypes(serialBrand);
            }
            foreach (SerialBrand serialBrand in SerialLibrary.mSerialBrands.Values)
            {
                if (serialBrand.mName != "CYLADEX")
                    AddBrandTypes(serialBrand);
            }
            // A rebuilt list has no selection, so the actions and detail boxes are reset to match.
            btnCopyBrandType.Enabled = false;
            btnEditBrandType.Enabled = false;
            btnDeleteBrandType.Enabled = false;
            txbComment.Text = "";
            txbProperties.Text = "";
            mCodeEvent=false;
        }
        /// <summary>
        /// Adds one brand's matching types to the list. Types must have the current function type
        /// and, when an output exists, a physical protocol matching mCommProtocol. The group is
        /// created only when the first matching type is found, so a brand with no match gets no
        /// empty group.
        /// </summary>
        private void AddBrandTypes(SerialBrand serialBrand)
        {
            ListViewGroup lvg = null;
            foreach (SerialType serialType in serialBrand.mTypes.Values)
            {
                if (SerialFunctionType == serialType.SerialFunctionType
                    && (mOutput == null || mCommProtocol == serialType.GetPhysicalProtocolString()))
                {
                    // This CYLADEX type is never offered.
                    if (serialBrand.mName == "CYLADEX" && serialType.mName == "Uncontrolled source")
                    {
                        continue;
                    }
                    if (lvg == null)
                    {
                        lvg = new ListViewGroup(serialBrand.mName);
                        lvg.Tag = serialBrand;
                        lsvBrandType.Groups.Add(lvg);
                    }
                    ListViewItem lvi = new ListViewItem(serialType.mName);
                    lvi.Tag = serialType;
                    lvg.Items.Add(lvi);
                    // Each item is added to both its group and the ListView's item collection.
                    lsvBrandType.Items.Add(lvi);
                }
            }
        }
        /// <summary>
        /// Clears the selection, then looks only in the first group whose header equals brand and
        /// selects its first item whose text equals type. If none matches, nothing stays selected,
        /// and the selection handler updates the buttons.
        /// </summary>
        private void SelectBrandAndType(string brand, string type)
        {
            lsvBrandType.SelectedItems.Clear();
            foreach (ListViewGroup lvg in lsvBrandType.Groups)
            {
                if (lvg.Header.Equals(brand))
                {
                    foreach (ListViewItem lvi in lvg.Items)
                    {
                        if (lvi.Text.Equals(type))
                        {
                            lvi.Selected = true;
                            break;
                        }
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Needs a selected item; callers make sure one exists.
        /// </summary>
        private void FillCommentAndProperties()
        {
            SerialType serialType = (SerialType)lsvBrandType.SelectedItems[0].Tag;
            txbComment.SetComments(serialType);
            txbProperties.Initialize(serialType,true,false, false);
        }
		/// <summary>
		/// In add mode a double-click accepts the item like OK; otherwise it opens the editor for
		/// it.
		/// </summary>
		private void lsvBrandType_DoubleClick(object sender, EventArgs e)
		{
			if (mAdd)
			{
				okCancelPanel1.OKButton.Focus();
				DialogResult = DialogResult.OK;
				Close();
			}
			else
				btnEditBrandType_Click(sender, e);
		}

		/// <summary>
		/// Only the radio being checked acts; the one being unchecked also raises CheckedChanged
		/// and is ignored.
		/// </summary>
		private void rdbAvDevice_CheckedChanged(object sender, EventArgs e)
		{
			if (rdbAvDevice.Checked)
			{
				SerialFunctionType = SerialFunctionType.AVDevice;
			}
		}

		private void rdbHvacDevice_CheckedChanged(object sender, EventArgs e)
		{
			if (rdbHvacDevice.Checked)
			{
				SerialFunctionType = SerialFunctionType.HVACDevice;
			}
		}

		#region Windows Form Designer generated code

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer-built layout. The list allows a single selection and sorts descending, and
		/// selection changes, double-clicks, button clicks, radio changes and FormClosing are wired
		/// to the handlers above.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSelectDevice));
			this.grbDevice = new System.Windows.Forms.GroupBox();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.txbProperties = new be.cyladex.prosoft.avsoft.avsoft.userControls.SerialTypePropertiesTextBox();
			this.lsvBrandType = new System.Windows.Forms.ListView();
			this.ColumnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.txbComment = new be.cyladex.prosoft.avsoft.avsoft.userControls.CommentTextBox();
			this.btnCopyBrandType = new System.Windows.Forms.Button();
			this.btnEditBrandType = new System.Windows.Forms.Button();
			this.btnBrandType = new System.Windows.Forms.Button();
			this.btnDeleteBrandType = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.okCancelPanel1 = new be.cyladex.nbtbase.usercontrols.OKCancelPanel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.pnlMainContent = new System.Windows.Forms.Panel();
			this.grbDeviceType = new System.Windows.Forms.GroupBox();
			this.rdbHvacDevice = new System.Windows.Forms.RadioButton();
			this.rdbAvDevice = new System.Windows.Forms.RadioButton();
			this.grbDevice.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.pnlMainContent.SuspendLayout();
			this.grbDeviceType.SuspendLayout();
			this.SuspendLayout();
			// 
			// grbDevice
			// 
			resources.ApplyResources(this.grbDevice, "grbDevice");
			this.grbDevice.Controls.Add(this.tableLayoutPanel2);
			this.grbDevice.Name = "grbDevice";
			this.grbDevice.TabStop = false;
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.txbProperties, 1, 1);
			this.tableLayoutPanel2.Controls.Add(this.lsvBrandType, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.txbComment, 0, 1);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// txbProperties
			// 
			resources.ApplyResources(this.txbProperties, "txbProperties");
			this.txbProperties.BackColor = System.Drawing.SystemColors.Control;
			this.txbProperties.Name = "txbProperties";
			this.txbProperties.ReadOnly = true;
			// 
			// lsvBrandType
			// 
			resources.ApplyResources(this.lsvBrandType, "lsvBrandType");
			this.lsvBrandType.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeader1});
			this.tableLayoutPanel2.SetColumnSpan(this.lsvBrandType, 2);
			this.lsvBrandType.FullRowSelect = true;
			this.lsvBrandType.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lsvBrandType.HideSelection = false;
			this.lsvBrandType.MultiSelect = false;
			this.lsvBrandType.Name = "lsvBrandType";
			this.lsvBrandType.Sorting = System.Windows.Forms.SortOrder.Descending;
			this.lsvBrandType.UseCompatibleStateImageBehavior = false;
			this.lsvBrandType.View = System.Windows.Forms.View.Details;
			this.lsvBrandType.SelectedIndexChanged += new System.EventHandler(this.lsvBrandType_SelectedIndexChanged);
			this.lsvBrandType.DoubleClick += new System.EventHandler(this.lsvBrandType_DoubleClick);
			// 
			// ColumnHeader1
			// 
			resources.ApplyResources(this.ColumnHeader1, "ColumnHeader1");
			// 
			// txbComment
			// 
			resources.ApplyResources(this.txbComment, "txbComment");
			this.txbComment.BackColor = System.Drawing.SystemColors.Control;
			this.txbComment.Name = "txbComment";
			this.txbComment.ReadOnly = true;
			// 
			// btnCopyBrandType
			// 
			resources.ApplyResources(this.btnCopyBrandType, "btnCopyBrandType");
			this.btnCopyBrandType.Name = "btnCopyBrandType";
			this.btnCopyBrandType.UseVisualStyleBackColor = true;
			this.btnCopyBrandType.Click += new System.EventHandler(this.btnCopyBrandType_Click);
			// 
			// btnEditBrandType
			// 
			resources.ApplyResources(this.btnEditBrandType, "btnEditBrandType");
			this.btnEditBrandType.Name = "btnEditBrandType";
			this.btnEditBrandType.UseVisualStyleBackColor = true;
			this.btnEditBrandType.Click += new System.EventHandler(this.btnEditBrandType_Click);
			// 
			// btnBrandType
			// 
			resources.ApplyResources(this.btnBrandType, "btnBrandType");
			this.btnBrandType.Name = "btnBrandType";
			this.btnBrandType.UseVisualStyleBackColor = true;
			this.btnBrandType.Click += new System.EventHandler(this.btnNewBrandType_Click);
			// 
			// btnDeleteBrandType
			// 
			resources.ApplyResources(this.btnDeleteBrandType, "btnDeleteBrandType");
			this.btnDeleteBrandType.Name = "btnDeleteBrandType";
			this.btnDeleteBrandType.UseVisualStyleBackColor = true;
			this.btnDeleteBrandType.Click += new System.EventHandler(this.btnDeleteBrandType_Click);
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.btnBrandType);
			this.groupBox2.Controls.Add(this.btnEditBrandType);
			this.groupBox2.Controls.Add(this.btnCopyBrandType);
			this.groupBox2.Controls.Add(this.btnDeleteBrandType);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// okCancelPanel1
			// 
			resources.ApplyResources(this.okCancelPanel1, "okCancelPanel1");
			this.okCancelPanel1.CancelVisible = true;
			this.okCancelPanel1.Name = "okCancelPanel1";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.groupBox2, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.grbDevice, 0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// pnlMainContent
			// 
			resources.ApplyResources(this.pnlMainContent, "pnlMainContent");
			this.pnlMainContent.Controls.Add(this.tableLayoutPanel1);
			this.pnlMainContent.Controls.Add(this.grbDeviceType);
			this.pnlMainContent.Name = "pnlMainContent";
			// 
			// grbDeviceType
			// 
			resources.ApplyResources(this.grbDeviceType, "grbDeviceType");
			this.grbDeviceType.Controls.Add(this.rdbHvacDevice);
			this.grbDeviceType.Controls.Add(this.rdbAvDevice);
			this.grbDeviceType.Name = "grbDeviceType";
			this.grbDeviceType.TabStop = false;
			// 
			// rdbHvacDevice
			// 
			resources.ApplyResources(this.rdbHvacDevice, "rdbHvacDevice");
			this.rdbHvacDevice.Name = "rdbHvacDevice";
			this.rdbHvacDevice.TabStop = true;
			this.rdbHvacDevice.UseVisualStyleBackColor = true;
			this.rdbHvacDevice.CheckedChanged += new System.EventHandler(this.rdbHvacDevice_CheckedChanged);
			// 
			// rdbAvDevice
			// 
			resources.ApplyResources(this.rdbAvDevice, "rdbAvDevice");
			this.rdbAvDevice.Name = "rdbAvDevice";
			this.rdbAvDevice.TabStop = true;
			this.rdbAvDevice.UseVisualStyleBackColor = true;
			this.rdbAvDevice.CheckedChanged += new System.EventHandler(this.rdbAvDevice_CheckedChanged);
			// 
			// FrmSelectDevice
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlMainContent);
			this.Controls.Add(this.okCancelPanel1);
			this.MinimizeBox = false;
			this.Name = "FrmSelectDevice";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmSelectDevice_FormClosing);
			this.grbDevice.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.pnlMainContent.ResumeLayout(false);
			this.pnlMainContent.PerformLayout();
			this.grbDeviceType.ResumeLayout(false);
			this.grbDeviceType.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
    }
}
