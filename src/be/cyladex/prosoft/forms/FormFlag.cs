/*
 * Edits one flag in the workspace's DoipTable.flags, or creates a new one, as a small fixed
 * dialog. Either constructor stores the key and a FormList, then Initialize builds the controls,
 * fills the room and icon lists and creates a working copy of the flag. The working copy is either
 * a clone of the stored flag or a new flag at the next free function address. The name box and
 * both combo boxes write only into that copy. OK marks the workspace unsaved, writes the copy into
 * the table and refreshes the list's grid. Cancel refreshes the grid and, for a new flag, removes
 * its key from the table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using NBTTABLE;
using be.cyladex.nbtfile.doip;
using be.cyladex.resources.Resources;
using be.cyladex.nbtbase.classes;



namespace be.cyladex.prosoft.forms
{
    public class FormFlag : Form
    {
        #region variables
        /// <summary>
        /// Set only in Initialize. It chooses Add or replace in btnOK_Click, and whether
        /// btnCancel_Click removes the key.
        /// </summary>
        private Boolean mNew = false;

        /// <summary>
        /// Its grid is refreshed on either button, and its FrmMain is marked unsaved on OK.
        /// </summary>
        private FormList FrmList;

        /// <summary>
        /// Holds the constructor's key until makeTempFlag replaces a -1 with the newly allocated
        /// address.
        /// </summary>
        private int mKey;
        /// <summary>
        /// The working copy; the flags table is not touched until btnOK_Click.
        /// </summary>
        private TTFlag mFlag;

        private ResourceManager RsmPS;
        private ResourceManager RsmF;
        #endregion

        #region System variables
        private Button btnOK;
        private Button btnCancel;
        private Label lblName;
        private TextBox txbName;
        private Label lblRoom;
        private Label lblIcon;
        private ComboBox cmbRoom;
        private ComboBox cmbIcon;
        private System.ComponentModel.IContainer components = null;
        #endregion

        public FormFlag(int key, FormList parent)
        {
            FrmList = parent;
            mKey = key;
            Initialize();
        }

        public FormFlag(int key, FormMain parent)
        {
            // Opened from the main form, a list form is built here only so it can be refreshed and
            // reach FrmMain.
            FrmList = new FormList(parent, 206);
            mKey = key;
            Initialize();
        }

        private void Initialize()
        {
            // A key of -1 marks a new flag.
            if (mKey == -1) mNew = true;
            // The controls must exist before SetLayout and the loops below use them.
            InitializeComponent();
            RsmPS = new ResourceManager("be.cyladex.resources.Resources.ProsoftNames", typeof(ProsoftNames).Assembly);
            RsmF = new ResourceManager("be.cyladex.resources.Resources.FlagForm", typeof(ProsoftNames).Assembly);
            SetLayout();
            // Must run before the combo selections below, because their SelectedIndexChanged
            // handlers write into mFlag.
            makeTempFlag();
            txbName.Text = mFlag.Name;
            // If the stored icon or room matches no item, nothing is selected and the flag keeps
            // its value.
            for (int i = 0; i < cmbIcon.Items.Count; i++)
                if (((CmbObject)cmbIcon.Items[i]).Index == mFlag.Icon)
                { cmbIcon.SelectedIndex = i; break; }
            // The return ends Initialize exactly as a break would, since this loop is its last
            // statement.
            for (int i = 0; i < cmbRoom.Items.Count; i++)
                if (((CmbObject)cmbRoom.Items[i]).Index == mFlag.Room)
                { cmbRoom.SelectedIndex = i; return; }
        }

        private void makeTempFlag()
        {
            if (mNew)
            {
                // -1 means no free address; the exception escapes the constructor, so the dialog
                // is never shown.
                mKey = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextFunctionAdress(15);
                if (mKey == -1) throw new Exception(RsmF.GetString("msbText1"));
                ResourceManager RsmB = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
                // The default name is the resource text plus the key, e.g. key 12 gives
                // "<IDS_Flag> 12".
                mFlag = new TTFlag(RsmB.GetString("IDS_Flag") + " " + mKey, (short)mKey);
            }
            else
                mFlag = (TTFlag)WorkspaceContext.Current.DoipTableManager.DoipTable.flags[mKey].Clone();
        }

        /// <summary>
        /// Makes the room and icon controls visible and refills both combo boxes on every call.
        /// Each room item pairs the room's table key with its name, in the list's order.
        /// </summary>
        private void SetLayout()
        { 
            lblIcon.Visible = true;
            lblRoom.Visible = true;
            cmbIcon.Visible = true;
            cmbRoom.Visible = true;
            txbName.Width = 172;
            //fill comboboxes
            cmbRoom.Items.Clear();
            cmbIcon.Items.Clear();
            TTSortedList<int, Room> list = WorkspaceContext.Current.DoipTableManager.DoipTable.rooms;
            // With no room table the room list stays empty.
            if (list == null) list = new TTSortedList<int, Room>();
            for (int i = 0; i < list.Count; i++)
                 cmbRoom.Items.Add(new CmbObject(list.Keys[i], list.Values[i].Name));
            // Each item's Index is the code stored in mFlag.Icon. The codes follow display order,
            // not numeric order, so Initialize searches by Index rather than by position.
            cmbIcon.Items.Add(new CmbObject(0, RsmPS.GetString("ICON_None")));
            cmbIcon.Items.Add(new CmbObject(8, RsmPS.GetString("ICON_Control")));
            cmbIcon.Items.Add(new CmbObject(2, RsmPS.GetString("ICON_Light")));
            cmbIcon.Items.Add(new CmbObject(1, RsmPS.GetString("ICON_Device")));
            cmbIcon.Items.Add(new CmbObject(7, RsmPS.GetString("ICON_Mood")));
        }

        /// <summary>
        /// Trimming is kept, so " Hall " is stored as "Hall".
        /// </summary>
        private void txbName_Leave(object sender, EventArgs e)
        {
            // A blank or whitespace-only name is refused and the previous name is shown again.
            if (!txbName.Text.Trim().Equals(""))
                mFlag.Name = txbName.Text.Trim();
            else
                txbName.Text = mFlag.Name;
        }


        private void cmbRoom_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This also fires when Initialize selects the stored room, which writes the same value
            // back.
            mFlag.Room = ((CmbObject)cmbRoom.SelectedItem).Index; 
        }

        private void cmbIcon_SelectedIndexChanged(object sender, EventArgs e)
        {
            mFlag.Icon = ((CmbObject)cmbIcon.SelectedItem).Index;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // For a new flag, the key removed here is the address allocated in makeTempFlag.
            if (mNew) WorkspaceContext.Current.DoipTableManager.DoipTable.flags.Remove(mKey);
            FrmList.FillDataGrid();
            Close(); // Mono gives a disposed dialog's owner no input back; a closed one it does
            this.Dispose();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Focus moves off txbName so its Leave handler commits the typed name to mFlag before
            // it is stored; pressing Enter in the box would otherwise drop the edit.
            btnOK.Focus();
            // The workspace is marked unsaved before the table changes.
            FrmList.FrmMain.SetSaved(false);
            if (mNew)
            {
                // Add is used only for a new flag. The new key is also passed to FillDataGrid,
                // while an edit refreshes without it.
                WorkspaceContext.Current.DoipTableManager.DoipTable.flags.Add(mKey, mFlag);
                FrmList.FillDataGrid(mKey);
            }
            else
            {
                // Replaces the stored flag with the edited copy.
                WorkspaceContext.Current.DoipTableManager.DoipTable.flags[mKey] = mFlag;
                FrmList.FillDataGrid();
            }
            Close(); // Mono gives a disposed dialog's owner no input back; a closed one it does
            this.Dispose();
        }

        #region system code
        protected override void Dispose(Boolean disposing)
        {
            // components is disposed only on an explicit Dispose and only if it was created; the
            // base form is disposed either way.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton and CancelButton make Enter and Esc run the same click handlers as the
        /// buttons. ApplyResources supplies each control's text, position and size from this form's
        /// resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFlag));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblName = new System.Windows.Forms.Label();
            this.txbName = new System.Windows.Forms.TextBox();
            this.lblRoom = new System.Windows.Forms.Label();
            this.lblIcon = new System.Windows.Forms.Label();
            this.cmbRoom = new System.Windows.Forms.ComboBox();
            this.cmbIcon = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // txbName
            // 
            resources.ApplyResources(this.txbName, "txbName");
            this.txbName.Name = "txbName";
            this.txbName.Leave += new System.EventHandler(this.txbName_Leave);
            // 
            // lblRoom
            // 
            resources.ApplyResources(this.lblRoom, "lblRoom");
            this.lblRoom.Name = "lblRoom";
            // 
            // lblIcon
            // 
            resources.ApplyResources(this.lblIcon, "lblIcon");
            this.lblIcon.Name = "lblIcon";
            // 
            // cmbRoom
            // 
            this.cmbRoom.FormattingEnabled = true;
            resources.ApplyResources(this.cmbRoom, "cmbRoom");
            this.cmbRoom.Name = "cmbRoom";
            this.cmbRoom.SelectedIndexChanged += new System.EventHandler(this.cmbRoom_SelectedIndexChanged);
            // 
            // cmbIcon
            // 
            this.cmbIcon.FormattingEnabled = true;
            resources.ApplyResources(this.cmbIcon, "cmbIcon");
            this.cmbIcon.Name = "cmbIcon";
            this.cmbIcon.SelectedIndexChanged += new System.EventHandler(this.cmbIcon_SelectedIndexChanged);
            // 
            // FormFlag
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.cmbIcon);
            this.Controls.Add(this.cmbRoom);
            this.Controls.Add(this.lblIcon);
            this.Controls.Add(this.lblRoom);
            this.Controls.Add(this.txbName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFlag";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
