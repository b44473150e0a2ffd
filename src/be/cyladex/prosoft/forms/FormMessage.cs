/*
 * A dialog that creates or edits one entry in the workspace's messages table as a display message,
 * an alarm or an e-mail. Initialize creates the controls, then builds a working copy in mMessage,
 * and the control handlers edit that copy as the user types. The radio buttons switch between the
 * interface/line panel and the mail panel and set the message type. OK validates the input, writes
 * the recipients or interface flags into the copy, stores it under mKey, refreshes the parent list
 * and marks the workspace unsaved. Cancel only closes, so the table never sees the edits.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.resources.Resources;
using System.Resources;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Summary description for FormMessage.
    /// </summary>
    public class FormMessage : Form
    {
        /// <summary>
        /// Arrives as -1 for a new message; makeTempMessage then overwrites it with the reserved
        /// table address, which btnOk_Click uses as the key.
        /// </summary>
        private int mKey;
        private FormList FrmList;
        /// <summary>
        /// Working copy edited by every handler; it is put into the messages table only in
        /// btnOk_Click.
        /// </summary>
        private TTMessage mMessage;
        /// <summary>
        /// Set once in Initialize from the incoming key. It decides between Add and replace on OK,
        /// and which FillDataGrid overload runs.
        /// </summary>
        private bool mNew = false;
        private ResourceManager Rsm;

        private GroupBox grbName;
        private GroupBox grbMessageType;
        private Button btnOk;
        private Button btnCancel;
        private TextBox txbName;
        private Panel panel1;
        private Label lblLine2;
        private Label lblLine1;
        private RadioButton rdbMessage;
        private RadioButton rdbAlarm;
        private TextBox txbLine2;
        private TextBox txbLine1;
        private Label lblBeeps;
        private DomainUpDown dudBeeps;
        private CheckedListBox clbInterfaces;
        private RadioButton rdbEmail;
        private GroupBox grbMessageProperties;
        private GroupBox grbEmail;
        private TextBox txbMailBody;
        private TextBox txbSubject;
        private Label lblSubject;
        private TextBox txtTo;
        private Label lblTo;
        private ToolTip ttpTo;
        private Panel pnlTop;
        private Panel PnlMessageProperties;
        private Panel pnlMailProperties;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FormMessage(int key, FormList parent)
        {
            mKey = key;
            FrmList = parent;
            Initialize();
        }

        /// <summary>
        /// With no list form given, one is built from the main form so that OK still has a FrmMain
        /// to mark unsaved and a list to refresh.
        /// </summary>
        public FormMessage(int key, FormMain parent)
        {
            mKey = key;
            FrmList = new FormList(parent, (int)Functions.FUNCTIONS);
            Initialize();
        }
        private void Initialize()
        {
            // Must run before makeTempMessage, which replaces mKey and would hide the -1 marker.
            if (mKey == -1)
                mNew = true;
            InitializeComponent();

            // Loaded before makeTempMessage, which needs it for its error text.
            Rsm = new ResourceManager("be.cyladex.resources.Resources.ListForm", typeof(ProsoftNames).Assembly);

            makeTempMessage();
            txbName.Text = mMessage.Name;
            ttpTo.SetToolTip(txtTo, Rsm.GetString("ToField"));
            // Checking a radio button raises its CheckedChanged handler, which shows the matching
            // panel and sets the type. For e-mail that handler also fills the mail fields, so only
            // the other types call InitMessage here.
            if (mMessage.mMessageType != TTMessage.EMAIL)
            {
                InitMessage();
                if (mMessage.mMessageType == TTMessage.ALARM)
                    rdbAlarm.Checked = true;
                else
                    rdbMessage.Checked = true;
            }
            else
            {
                rdbEmail.Checked = true;
            }
        }
        /// <summary>
        /// For a new message, the next free address for the display function is reserved. If none
        /// is free (-1), an exception is thrown out of the constructor. The default name is the
        /// function's short name, a space and the key, e.g. "&lt;short&gt; 12". An existing message
        /// is cloned, so edits leave the table untouched until OK.
        /// </summary>
        private void makeTempMessage()
        {
            if (mNew)
            {
                mKey = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextFunctionAdress(
                    (int)Functions.TPDISP);

                if (mKey == -1)
                    throw new Exception(Rsm.GetString("msbText4"));

                mMessage = new TTMessage(FrmList.FrmMain.ShortNames.FncShort[(int)Functions.TPDISP] + " " +
                    mKey.ToString(), (short)mKey);
                
            }
            else
                mMessage = (TTMessage)WorkspaceContext.Current.DoipTableManager.DoipTable.messages[mKey].Clone();
        }

        private void InitMessage()
        {
            mMessage.CheckLcdInfo(WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces,
                WorkspaceContext.Current.DoipTableManager.DoipTable.guis, true);
            // InitMessage also runs each time the e-mail option is left, so the list is cleared
            // first to avoid duplicate rows.
            clbInterfaces.Items.Clear();
            TTSortedList<int, InputInterface> sl = WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces;
            // With more than one central, interface addresses are shown through ToString(true).
            bool multiCent = false;
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Count > 1)
                multiCent = true;
            for (int i = 0; i < sl.Count; i++)
            {
                // Only input interfaces whose IsMessageTP is true are offered; each row keeps the
                // sorted-list key as its index.
                if (((InputInterface)sl.Values[i]).IsMessageTP())
                {
                    bool visiblity = false;
                    // An interface with no entry in mInterfaces makes the lookup throw; the throw
                    // is swallowed and the row starts unchecked.
                    try
                    {
                        visiblity = mMessage.mInterfaces[sl.Keys[i]].mVisible;
                    }
                    catch (Exception) { }

                    clbInterfaces.Items.Add(new CmbObject(
                        sl.Keys[i],
                        ((Interface)sl.Values[i]).Address.ToString(multiCent) + " " +
                        ((NbtObject)sl.Values[i]).Name),
                        visiblity);
                }
            }

            for (int i = 0; i < WorkspaceContext.Current.DoipTableManager.DoipTable.guis.Count; i++)
            {
                if (WorkspaceContext.Current.DoipTableManager.DoipTable.guis.Values[i].SupportsMessages())
                {
                    bool visiblity = false;
                    try
                    {
                        visiblity = mMessage.mInterfaces[WorkspaceContext.Current.DoipTableManager.DoipTable.guis.Keys[i]].mVisible;
                    }
                    catch (Exception) { }
                    // A touch panel is listed under the hash code of bus address 0/0/key, which is
                    // its own key (read so above, by IniWriter and by FormMain), and btnOk_Click
                    // stores that index as the key in mInterfaces, beside the input interface keys.
                    clbInterfaces.Items.Add(new CmbObject(
                        (new BusAdres(0, 0, 
                            WorkspaceContext.Current.DoipTableManager.DoipTable.guis.Values[i].mKey)).GetHashCode(),
                            WorkspaceContext.Current.DoipTableManager.DoipTable.guis.Values[i].GetName()),
                        visiblity);
                }
            }
            // Fills 256 integer items, from 255 down to 0, so the displayed beep count can never
            // leave the byte range.
            dudBeeps.Items.Clear();
            for (int i = byte.MaxValue; i >= 0; i--)
                dudBeeps.Items.Add(i);

            txbLine1.Text = mMessage.GetText1();
            txbLine2.Text = mMessage.GetText2();
            dudBeeps.SelectedItem = mMessage.GetBeeps();
        }

        /// <summary>
        /// Recipients are joined as "a; b; " and the last two characters are cut off, giving "a;
        /// b". An empty list leaves "", which the length test keeps unchanged.
        /// </summary>
        private void InitMailMessage()
        {
            txtTo.Text = "";

            foreach (string s in mMessage.mEMailAdressen)
            {
                txtTo.Text += s + "; ";
            }

            if (txtTo.Text.Length > 2)
                txtTo.Text = txtTo.Text.Substring(0, txtTo.Text.Length - 2);

            // Subject and body are held in the same two text fields that carry the display lines.
            txbSubject.Text = mMessage.GetText1();
            txbMailBody.Text = mMessage.GetText2();
        }
        /// <summary>
        /// Items are boxed ints, so the cast holds. A null selection, for example during Clear, is
        /// ignored.
        /// </summary>
        private void domainUpDown1_SelectedItemChanged(object sender, System.EventArgs e)
        {
            if (dudBeeps.SelectedItem != null)
                mMessage.SetBeeps((int)dudBeeps.SelectedItem);
        }

        private void rdbMessage_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rdbMessage.Checked)
            {
                pnlMailProperties.Visible = false;
                PnlMessageProperties.Visible = true;
                mMessage.mMessageType = TTMessage.MESSAGE;
            }
        }

        /// <summary>
        /// A missing SMTP server only raises a warning; the switch to e-mail still goes ahead.
        /// </summary>
        private void rdbEmail_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rdbEmail.Checked)
            {
                if (WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.SmtpServer.Equals(""))
                {
                    TTMessageBox.Show(Rsm.GetString("MailSettingNeeded"));
                }

                InitMailMessage();
                pnlMailProperties.Visible = true;
                PnlMessageProperties.Visible = false;
                mMessage.mMessageType = TTMessage.EMAIL;

            }
            else
            {
                // On leaving e-mail, beeps are reset to 0 and InitMessage rebuilds the interface
                // list and line fields from the copy.
                mMessage.SetBeeps(0);
                InitMessage();
            }
        }

        private void rdbAlarm_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rdbAlarm.Checked)
            {
                pnlMailProperties.Visible = false;
                PnlMessageProperties.Visible = true;
                mMessage.mMessageType = TTMessage.ALARM;
            }
        }

        /// <summary>
        /// Non-e-mail types need at least one checked interface, and e-mail needs addresses that
        /// pass CheckEmailAddresses. A failure shows a message and returns with the dialog open and
        /// nothing stored.
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            if (!rdbEmail.Checked)
            {
                if (!(clbInterfaces.CheckedItems.Count > 0))
                {
                    TTMessageBox.Show(Rsm.GetString("msbText6"));
                    return;
                }
            }
            else
            {
                bool mailCorrect = EmailHelper.CheckEmailAddresses(txtTo.Text, false);
                if (!mailCorrect)
                {
                    TTMessageBox.Show(Rsm.GetString("msbText7"));
                    return;
                }
            }
            

            FrmList.FrmMain.SetSaved(false);

            // Moving focus to the button raises Leave on the control that had focus. This commits
            // a name or beep count that was typed but not yet left, for example when Enter fires
            // the accept button.
            btnOk.Focus();
            if (rdbEmail.Checked)
            {
                mMessage.mEMailAdressen.Clear();
                // "a; b" splits into "a" and " b", and Trim turns these into "a" and "b".
                string[] sArr = txtTo.Text.Split(';');

                for (int i = 0; i < sArr.Length; i++)
                {
                    mMessage.mEMailAdressen.Add(sArr[i].Trim());
                }
                mMessage.SetText1(txbSubject.Text.Trim());
                mMessage.SetText2(txbMailBody.Text.Trim());
            }
            else
            {
                // Every listed row is stored with its checked state as the visibility flag.
                // Clearing first drops entries for interfaces or panels that are no longer listed.
                mMessage.mInterfaces.Clear();
                for (int i = 0; i < clbInterfaces.Items.Count; i++)
                {
                    int key = ((CmbObject)clbInterfaces.Items[i]).Index;
                    mMessage.mInterfaces.Add(key, new LcdInfo(key, clbInterfaces.GetItemChecked(i)));
                }
            }

            // A new message is added under its reserved key; an existing one is replaced by the
            // edited clone.
            if (mNew)
                WorkspaceContext.Current.DoipTableManager.DoipTable.messages.Add(mKey, mMessage);
            else
                WorkspaceContext.Current.DoipTableManager.DoipTable.messages[mKey] = mMessage;

            if (mNew)
                FrmList.FillDataGrid(mKey);
            else
                FrmList.FillDataGrid();

            Close(); // Mono gives a disposed dialog's owner no input back; a closed one it does
            Dispose();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            Close(); // Mono gives a disposed dialog's owner no input back; a closed one it does
            Dispose();
        }

        /// <summary>
        /// Runs on every keystroke and strips only trailing spaces, so leading spacing on the line
        /// is kept.
        /// </summary>
        private void txbLine1_TextChanged(object sender, System.EventArgs e)
        {
            mMessage.SetText1(txbLine1.Text.TrimEnd());
        }

        private void txbLine2_TextChanged(object sender, System.EventArgs e)
        {
            mMessage.SetText2(txbLine2.Text.TrimEnd());
        }

        /// <summary>
        /// Despite its name, this handler is wired to Leave. An emptied name is refused and the
        /// previous name is restored.
        /// </summary>
        private void txbName_TextChanged(object sender, System.EventArgs e)
        {

            if (!txbName.Text.Equals(""))
                mMessage.Name = txbName.Text;
            else
                txbName.Text = mMessage.Name;
        }

        private void cmbInterfaces_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }

        private void dudBeeps_Leave(object sender, System.EventArgs e)
        {
            // SelectedIndex -1 means text was typed that matches no item. It is parsed, and a
            // number above 255 or non-numeric text is ignored. The box is then reset to the stored
            // count, so "300" shows the previous value again.
            if (dudBeeps.SelectedIndex == -1)
            {
                try
                {
                    int result = Int32.Parse(dudBeeps.Text);
                    if (result <= byte.MaxValue)
                        mMessage.SetBeeps(result);
                }
                catch (Exception) { }
                dudBeeps.SelectedItem = mMessage.GetBeeps();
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMessage));
            this.grbName = new System.Windows.Forms.GroupBox();
            this.txbName = new System.Windows.Forms.TextBox();
            this.grbMessageType = new System.Windows.Forms.GroupBox();
            this.rdbEmail = new System.Windows.Forms.RadioButton();
            this.rdbMessage = new System.Windows.Forms.RadioButton();
            this.rdbAlarm = new System.Windows.Forms.RadioButton();
            this.dudBeeps = new System.Windows.Forms.DomainUpDown();
            this.lblBeeps = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txbLine2 = new System.Windows.Forms.TextBox();
            this.txbLine1 = new System.Windows.Forms.TextBox();
            this.lblLine2 = new System.Windows.Forms.Label();
            this.lblLine1 = new System.Windows.Forms.Label();
            this.clbInterfaces = new System.Windows.Forms.CheckedListBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grbMessageProperties = new System.Windows.Forms.GroupBox();
            this.grbEmail = new System.Windows.Forms.GroupBox();
            this.txbMailBody = new System.Windows.Forms.TextBox();
            this.txbSubject = new System.Windows.Forms.TextBox();
            this.lblSubject = new System.Windows.Forms.Label();
            this.txtTo = new System.Windows.Forms.TextBox();
            this.lblTo = new System.Windows.Forms.Label();
            this.ttpTo = new System.Windows.Forms.ToolTip(this.components);
            this.pnlTop = new System.Windows.Forms.Panel();
            this.PnlMessageProperties = new System.Windows.Forms.Panel();
            this.pnlMailProperties = new System.Windows.Forms.Panel();
            this.grbName.SuspendLayout();
            this.grbMessageType.SuspendLayout();
            this.panel1.SuspendLayout();
            this.grbMessageProperties.SuspendLayout();
            this.grbEmail.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.PnlMessageProperties.SuspendLayout();
            this.pnlMailProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbName
            // 
            this.grbName.Controls.Add(this.txbName);
            resources.ApplyResources(this.grbName, "grbName");
            this.grbName.Name = "grbName";
            this.grbName.TabStop = false;
            // 
            // txbName
            // 
            resources.ApplyResources(this.txbName, "txbName");
            this.txbName.Name = "txbName";
            this.txbName.Leave += new System.EventHandler(this.txbName_TextChanged);
            // 
            // grbMessageType
            // 
            this.grbMessageType.Controls.Add(this.rdbEmail);
            this.grbMessageType.Controls.Add(this.rdbMessage);
            this.grbMessageType.Controls.Add(this.rdbAlarm);
            resources.ApplyResources(this.grbMessageType, "grbMessageType");
            this.grbMessageType.Name = "grbMessageType";
            this.grbMessageType.TabStop = false;
            // 
            // rdbEmail
            // 
            resources.ApplyResources(this.rdbEmail, "rdbEmail");
            this.rdbEmail.Name = "rdbEmail";
            this.rdbEmail.CheckedChanged += new System.EventHandler(this.rdbEmail_CheckedChanged);
            // 
            // rdbMessage
            // 
            resources.ApplyResources(this.rdbMessage, "rdbMessage");
            this.rdbMessage.Name = "rdbMessage";
            this.rdbMessage.CheckedChanged += new System.EventHandler(this.rdbMessage_CheckedChanged);
            // 
            // rdbAlarm
            // 
            resources.ApplyResources(this.rdbAlarm, "rdbAlarm");
            this.rdbAlarm.Name = "rdbAlarm";
            this.rdbAlarm.CheckedChanged += new System.EventHandler(this.rdbAlarm_CheckedChanged);
            // 
            // dudBeeps
            // 
            resources.ApplyResources(this.dudBeeps, "dudBeeps");
            this.dudBeeps.Name = "dudBeeps";
            this.dudBeeps.SelectedItemChanged += new System.EventHandler(this.domainUpDown1_SelectedItemChanged);
            this.dudBeeps.Leave += new System.EventHandler(this.dudBeeps_Leave);
            // 
            // lblBeeps
            // 
            resources.ApplyResources(this.lblBeeps, "lblBeeps");
            this.lblBeeps.Name = "lblBeeps";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.txbLine2);
            this.panel1.Controls.Add(this.txbLine1);
            this.panel1.Controls.Add(this.lblLine2);
            this.panel1.Controls.Add(this.lblLine1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // txbLine2
            // 
            resources.ApplyResources(this.txbLine2, "txbLine2");
            this.txbLine2.Name = "txbLine2";
            this.txbLine2.TextChanged += new System.EventHandler(this.txbLine2_TextChanged);
            // 
            // txbLine1
            // 
            resources.ApplyResources(this.txbLine1, "txbLine1");
            this.txbLine1.Name = "txbLine1";
            this.txbLine1.TextChanged += new System.EventHandler(this.txbLine1_TextChanged);
            // 
            // lblLine2
            // 
            resources.ApplyResources(this.lblLine2, "lblLine2");
            this.lblLine2.Name = "lblLine2";
            // 
            // lblLine1
            // 
            resources.ApplyResources(this.lblLine1, "lblLine1");
            this.lblLine1.Name = "lblLine1";
            // 
            // clbInterfaces
            // 
            this.clbInterfaces.CheckOnClick = true;
            this.clbInterfaces.FormattingEnabled = true;
            resources.ApplyResources(this.clbInterfaces, "clbInterfaces");
            this.clbInterfaces.Name = "clbInterfaces";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // grbMessageProperties
            // 
            resources.ApplyResources(this.grbMessageProperties, "grbMessageProperties");
            this.grbMessageProperties.Controls.Add(this.clbInterfaces);
            this.grbMessageProperties.Controls.Add(this.panel1);
            this.grbMessageProperties.Controls.Add(this.lblBeeps);
            this.grbMessageProperties.Controls.Add(this.dudBeeps);
            this.grbMessageProperties.Name = "grbMessageProperties";
            this.grbMessageProperties.TabStop = false;
            // 
            // grbEmail
            // 
            this.grbEmail.Controls.Add(this.txbMailBody);
            this.grbEmail.Controls.Add(this.txbSubject);
            this.grbEmail.Controls.Add(this.lblSubject);
            this.grbEmail.Controls.Add(this.txtTo);
            this.grbEmail.Controls.Add(this.lblTo);
            resources.ApplyResources(this.grbEmail, "grbEmail");
            this.grbEmail.Name = "grbEmail";
            this.grbEmail.TabStop = false;
            // 
            // txbMailBody
            // 
            resources.ApplyResources(this.txbMailBody, "txbMailBody");
            this.txbMailBody.Name = "txbMailBody";
            // 
            // txbSubject
            // 
            resources.ApplyResources(this.txbSubject, "txbSubject");
            this.txbSubject.Name = "txbSubject";
            // 
            // lblSubject
            // 
            resources.ApplyResources(this.lblSubject, "lblSubject");
            this.lblSubject.Name = "lblSubject";
            // 
            // txtTo
            // 
            resources.ApplyResources(this.txtTo, "txtTo");
            this.txtTo.Name = "txtTo";
            // 
            // lblTo
            // 
            resources.ApplyResources(this.lblTo, "lblTo");
            this.lblTo.Name = "lblTo";
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.grbName);
            this.pnlTop.Controls.Add(this.btnOk);
            this.pnlTop.Controls.Add(this.grbMessageType);
            this.pnlTop.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.pnlTop, "pnlTop");
            this.pnlTop.MinimumSize = new System.Drawing.Size(424, 160);
            this.pnlTop.Name = "pnlTop";
            // 
            // PnlMessageProperties
            // 
            resources.ApplyResources(this.PnlMessageProperties, "PnlMessageProperties");
            this.PnlMessageProperties.Controls.Add(this.grbMessageProperties);
            this.PnlMessageProperties.MinimumSize = new System.Drawing.Size(424, 312);
            this.PnlMessageProperties.Name = "PnlMessageProperties";
            // 
            // pnlMailProperties
            // 
            resources.ApplyResources(this.pnlMailProperties, "pnlMailProperties");
            this.pnlMailProperties.Controls.Add(this.grbEmail);
            this.pnlMailProperties.MinimumSize = new System.Drawing.Size(424, 135);
            this.pnlMailProperties.Name = "pnlMailProperties";
            // 
            // FormMessage
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.PnlMessageProperties);
            this.Controls.Add(this.pnlMailProperties);
            this.Controls.Add(this.pnlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMessage";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grbName.ResumeLayout(false);
            this.grbName.PerformLayout();
            this.grbMessageType.ResumeLayout(false);
            this.grbMessageType.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.grbMessageProperties.ResumeLayout(false);
            this.grbMessageProperties.PerformLayout();
            this.grbEmail.ResumeLayout(false);
            this.grbEmail.PerformLayout();
            this.pnlTop.ResumeLayout(false);
            this.PnlMessageProperties.ResumeLayout(false);
            this.pnlMailProperties.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
