/*
 * A dialog that edits one motor group. The caller assigns MotorGroup and FrmList and shows the
 * form; OnLoad then fills the motor grid and the room and icon lists, ticks the group's current
 * motors and selects its name, room and icon. The grid is bound to MotorSelectionItem rows through
 * a binding source, so ticking a box writes that row's IsSelected. The room buttons open FormRoom
 * dialogs and rebuild the room list while keeping a selection. OK writes the controls back into
 * the group, registers it, refreshes the list form and marks the project unsaved; Cancel closes
 * through its DialogResult and leaves the group unchanged.
 */
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.prosoft.Classes;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Form to manage motor groups.
    /// </summary>
    public class FormMotorGroup : Form
    {
        /// <summary>
        /// Stays false until OnLoad has filled every list. A group assigned before the form loads
        /// is therefore applied later, from OnLoad.
        /// </summary>
        private bool _initialized;
        private TTMotorGroup _motorGroup;

        private GroupBox grbGMD;
        private Button btnEdit;
        private Button btnNew;
        private ComboBox cmbIcon;
        private ComboBox cmbRooms;
        private TextBox txbName;
        private Label lblIcon;
        private Label lblRoom;
        private Label lblName;
        private Button btnCancel;
        private Button btnOK;
        private DataGridView dgrMotorGroup;
        private BindingSource motorSelectionItemBindingSource;
        private DataGridViewCheckBoxColumn isSelectedDataGridViewCheckBoxColumn;
        private DataGridViewTextBoxColumn Room;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn motorModelDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;

        private IContainer components = null;

        /// <summary>
        /// List form.
        /// </summary>
        public FormList FrmList { get; set; }

        /// <summary>
        /// Gets or sets the motor group.
        /// </summary>
        /// <value>
        /// The motor group.
        /// </value>
        public TTMotorGroup MotorGroup
        {
            get { return _motorGroup; }
            set
            {
                // Assigning the same group again skips the refresh, so the dialog never re-ticks
                // rows for an unchanged reference.
                if (_motorGroup == value) return;
                _motorGroup = value;
                OnMotorGroupChanged();
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public FormMotorGroup()
        {
            // Only the controls are built here. The grid and both combo boxes stay empty until
            // OnLoad.
            InitializeComponent();
        }

        private void FillIcons()
        {
            cmbIcon.Items.Clear();
            // Each item pairs a stored icon value with a translated label. OnMotorGroupChanged and
            // btnOK_Click match items by that Index, not by their position.
            cmbIcon.Items.Add(new CmbObject(0, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_None")));
            cmbIcon.Items.Add(new CmbObject(6, WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames").GetString("ICON_Motor")));
        }

        /// <summary>
        /// Only called once, from OnLoad, since rows are appended without clearing. Motors with a
        /// blank name are left out and so can never be ticked. Rows sort by room key, then by name.
        /// </summary>
        private void FillMotorList()
        {
            var roomsLookUp = WorkspaceContext.Current.DoipTableManager.DoipTable.rooms;
            WorkspaceContext.Current.DoipTableManager.GetMotorList()
                .Where(x => !string.IsNullOrWhiteSpace(x.Name))
                .OrderBy(x => x.Room).ThenBy(x => x.Name)
                .Select(x => new MotorSelectionItem()
                {
                    IsSelected = false,
                    Name = x.Name,
                    Room = roomsLookUp != null ? roomsLookUp[x.Room].Name : null,
                    MotorModel = x,
                })
                .ToList().ForEach(x => motorSelectionItemBindingSource.Add(x));
        }


        private void FillRooms()
        {
            cmbRooms.Items.Clear();
            var roomsLookUp = WorkspaceContext.Current.DoipTableManager.DoipTable.rooms;
            // With no rooms table the room list is simply left empty.
            if (roomsLookUp == null)
                roomsLookUp = new TTSortedList<int, NBTTABLE.Room>();
            // Keys and values are read by position, so each item's Index is the room key and not
            // its place in the list. For example, keys 0, 3 and 5 give items at positions 0, 1 and
            // 2 with Index 0, 3 and 5.
            for (int i = 0; i < roomsLookUp.Count; i++)
                cmbRooms.Items.Add(new CmbObject(roomsLookUp.Keys[i], roomsLookUp.Values[i].Name));
        }

        /// <summary>
        /// Does nothing until OnLoad has filled the lists, because it selects rows and combo items
        /// that must already exist. OnLoad calls it again once they do.
        /// </summary>
        private void OnMotorGroupChanged()
        {
            if (MotorGroup == null)
                return;
            if (!_initialized)
                return;
            // A function set matches a row only when Centrale, Load and Fnc are all equal. Only
            // the first matching row is ticked, and a set with no row, such as one for a nameless
            // motor, is ignored.
            foreach (var fncSet in MotorGroup.GetAllFunctionSets())
            {
                var motorOnList = motorSelectionItemBindingSource.OfType<MotorSelectionItem>()
                    .FirstOrDefault(x => x.MotorModel.Centrale == fncSet.Centrale &&
                                         x.MotorModel.Load == fncSet.Load &&
                                         x.MotorModel.Fnc == fncSet.mFnc);
                if (motorOnList != null)
                    motorOnList.IsSelected = true;
            }

            txbName.Text = MotorGroup.Name;
            // When no item carries the group's room key, FirstOrDefault yields null and the combo
            // shows no selection.
            cmbRooms.SelectedItem = cmbRooms.Items.OfType<CmbObject>().FirstOrDefault(x => x.Index == MotorGroup.Room);
            cmbIcon.SelectedItem = cmbIcon.Items.OfType<CmbObject>().FirstOrDefault(x => x.Index == MotorGroup.Icon);
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            int indForm = cmbRooms.SelectedIndex;
            // The room with key 0 is never opened for editing.
            if (((CmbObject) cmbRooms.SelectedItem).Index != 0)
            {
                FormRoom frmRooms = new FormRoom(FrmList, FrmList.FrmMain.ShortNames, FrmList.Rsm, FrmList.RsmPS,
                    ((CmbObject)cmbRooms.SelectedItem).Index);
                frmRooms.ShowDialog();
                FillRooms();
            }
            // FillRooms clears the items and with them the selection, so the previous position is
            // put back.
            cmbRooms.SelectedIndex = indForm;
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            int indForm = cmbRooms.SelectedIndex;
            // The item count before the dialog runs is kept to detect whether a room was added.
            int indAfter = cmbRooms.Items.Count;
            // The free key is read before the dialog runs so the new room can be found by its key
            // afterwards.
            int i = WorkspaceContext.Current.DoipTableManager.DoipTable.RoomFree();
            FormRoom frmRooms = new FormRoom(FrmList, FrmList.FrmMain.ShortNames, FrmList.Rsm, FrmList.RsmPS, -1);
            frmRooms.ShowDialog();
            FillRooms();

            // The list only grows when a room was actually created. Otherwise the earlier
            // selection is restored.
            if (cmbRooms.Items.Count > indAfter)
            {
                // The new room is found by its key rather than by taking the last position,
                // because its position follows the order of the rooms table. For example, free key
                // 4 among keys 0, 3 and 5 lands at position 2.
                for (int j = 0; j < cmbRooms.Items.Count; j++)
                    if (((CmbObject) cmbRooms.Items[j]).Index == i)
                    {
                        cmbRooms.SelectedIndex = j;
                        break;
                    }
            }
            else
                cmbRooms.SelectedIndex = indForm;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Membership is rebuilt from the ticked rows, so unticking a motor removes it from the
            // group.
            MotorGroup.Motors.Clear();

            // The ticked motors are collected into a list first, then added one by one to the
            // emptied collection.
            motorSelectionItemBindingSource.OfType<MotorSelectionItem>().Where(x => x.IsSelected).Select(x => x.MotorModel).ToList()
                .ForEach(x => MotorGroup.Motors.Add(x));

            MotorGroup.Name = txbName.Text;
            // With no room or icon selected, the group keeps the value it already had.
            if (cmbRooms.SelectedItem != null)
                MotorGroup.Room = ((CmbObject)cmbRooms.SelectedItem).Index;
            if (cmbIcon.SelectedItem != null)
                MotorGroup.Icon = ((CmbObject)cmbIcon.SelectedItem).Index;

            // The group is handed to the table manager before the list form is refreshed and the
            // project is flagged unsaved.
            WorkspaceContext.Current.DoipTableManager.AddMotorGroupToProject(MotorGroup);

            FrmList.FillDataGrid(MotorGroup.GetHashCode());
            FrmList.FrmMain.SetSaved(false);
            Close();
        }

        protected override void OnLoad(EventArgs e)
        {
            // The base call comes first and raises the Load event before any list is filled.
            base.OnLoad(e);

            FillMotorList();
            FillRooms();
            FillIcons();
            // The flag is set only after all three lists are filled, so the group's values can be
            // matched against them.
            _initialized = true;
            OnMotorGroupChanged();
        }

        /// <summary>
        /// Disposes the designer container, which owns the binding source, and then lets the base
        /// form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and takes their texts and layout from the form's resources. Because
        /// AutoGenerateColumns is off, the grid shows only the four columns added to it, each bound
        /// by DataPropertyName to a MotorSelectionItem property. Room and Name are read-only, so
        /// the check box is the intended edit.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormMotorGroup));
            this.grbGMD = new GroupBox();
            this.btnEdit = new Button();
            this.btnNew = new Button();
            this.cmbIcon = new ComboBox();
            this.cmbRooms = new ComboBox();
            this.txbName = new TextBox();
            this.lblIcon = new Label();
            this.lblRoom = new Label();
            this.lblName = new Label();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.dgrMotorGroup = new DataGridView();
            this.isSelectedDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            this.Room = new DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.motorModelDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.motorSelectionItemBindingSource = new BindingSource(this.components);
            this.dataGridViewCheckBoxColumn1 = new DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            this.grbGMD.SuspendLayout();
            ((ISupportInitialize)(this.dgrMotorGroup)).BeginInit();
            ((ISupportInitialize)(this.motorSelectionItemBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // grbGMD
            // 
            this.grbGMD.Controls.Add(this.btnEdit);
            this.grbGMD.Controls.Add(this.btnNew);
            this.grbGMD.Controls.Add(this.cmbIcon);
            this.grbGMD.Controls.Add(this.cmbRooms);
            this.grbGMD.Controls.Add(this.txbName);
            this.grbGMD.Controls.Add(this.lblIcon);
            this.grbGMD.Controls.Add(this.lblRoom);
            this.grbGMD.Controls.Add(this.lblName);
            resources.ApplyResources(this.grbGMD, "grbGMD");
            this.grbGMD.Name = "grbGMD";
            this.grbGMD.TabStop = false;
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Tag = "0";
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Name = "btnNew";
            this.btnNew.Tag = "0";
            this.btnNew.Click += new EventHandler(this.btnNew_Click);
            // 
            // cmbIcon
            // 
            this.cmbIcon.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbIcon.FormattingEnabled = true;
            resources.ApplyResources(this.cmbIcon, "cmbIcon");
            this.cmbIcon.Name = "cmbIcon";
            // 
            // cmbRooms
            // 
            this.cmbRooms.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbRooms.FormattingEnabled = true;
            resources.ApplyResources(this.cmbRooms, "cmbRooms");
            this.cmbRooms.Name = "cmbRooms";
            // 
            // txbName
            // 
            resources.ApplyResources(this.txbName, "txbName");
            this.txbName.Name = "txbName";
            // 
            // lblIcon
            // 
            resources.ApplyResources(this.lblIcon, "lblIcon");
            this.lblIcon.Name = "lblIcon";
            // 
            // lblRoom
            // 
            resources.ApplyResources(this.lblRoom, "lblRoom");
            this.lblRoom.Name = "lblRoom";
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // dgrMotorGroup
            // 
            this.dgrMotorGroup.AllowUserToAddRows = false;
            this.dgrMotorGroup.AllowUserToDeleteRows = false;
            this.dgrMotorGroup.AllowUserToResizeColumns = false;
            this.dgrMotorGroup.AllowUserToResizeRows = false;
            this.dgrMotorGroup.AutoGenerateColumns = false;
            this.dgrMotorGroup.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgrMotorGroup.Columns.AddRange(new DataGridViewColumn[] {
                this.isSelectedDataGridViewCheckBoxColumn,
                this.Room,
                this.nameDataGridViewTextBoxColumn,
                this.motorModelDataGridViewTextBoxColumn});
            this.dgrMotorGroup.DataSource = this.motorSelectionItemBindingSource;
            resources.ApplyResources(this.dgrMotorGroup, "dgrMotorGroup");
            this.dgrMotorGroup.MultiSelect = false;
            this.dgrMotorGroup.Name = "dgrMotorGroup";
            this.dgrMotorGroup.RowHeadersVisible = false;
            this.dgrMotorGroup.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // 
            // isSelectedDataGridViewCheckBoxColumn
            // 
            this.isSelectedDataGridViewCheckBoxColumn.DataPropertyName = "IsSelected";
            resources.ApplyResources(this.isSelectedDataGridViewCheckBoxColumn, "isSelectedDataGridViewCheckBoxColumn");
            this.isSelectedDataGridViewCheckBoxColumn.Name = "isSelectedDataGridViewCheckBoxColumn";
            // 
            // Room
            // 
            this.Room.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.Room.DataPropertyName = "Room";
            resources.ApplyResources(this.Room, "Room");
            this.Room.Name = "Room";
            this.Room.ReadOnly = true;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            resources.ApplyResources(this.nameDataGridViewTextBoxColumn, "nameDataGridViewTextBoxColumn");
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // motorModelDataGridViewTextBoxColumn
            // 
            this.motorModelDataGridViewTextBoxColumn.DataPropertyName = "MotorModel";
            resources.ApplyResources(this.motorModelDataGridViewTextBoxColumn, "motorModelDataGridViewTextBoxColumn");
            this.motorModelDataGridViewTextBoxColumn.Name = "motorModelDataGridViewTextBoxColumn";
            // 
            // motorSelectionItemBindingSource
            // 
            this.motorSelectionItemBindingSource.DataSource = typeof(MotorSelectionItem);
            // 
            // dataGridViewCheckBoxColumn1
            // 
            this.dataGridViewCheckBoxColumn1.DataPropertyName = "IsSelected";
            resources.ApplyResources(this.dataGridViewCheckBoxColumn1, "dataGridViewCheckBoxColumn1");
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn1.DataPropertyName = "MotorModel";
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Name";
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "MotorModel";
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // 
            // FormMotorGroup
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.dgrMotorGroup);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grbGMD);
            this.Controls.Add(this.btnOK);
            this.Name = "FormMotorGroup";
            this.grbGMD.ResumeLayout(false);
            this.grbGMD.PerformLayout();
            ((ISupportInitialize)(this.dgrMotorGroup)).EndInit();
            ((ISupportInitialize)(this.motorSelectionItemBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
