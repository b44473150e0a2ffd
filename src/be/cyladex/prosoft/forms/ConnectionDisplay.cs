using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.connections;
using be.cyladex.prosoft.Interfaces;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// One central unit's row in FormCom: its name and state, what a transmit sends (the nbt file,
    /// the software upgrade, the screens of its servus interfaces) and its tools (search, IP setup,
    /// SD card check and format, logs). The connection thread reads and clears the choices, so they
    /// are kept in fields and only mirrored on the controls.
    /// </summary>
    public class ConnectionDisplay : UserControl, IComparable
    {
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        internal const int ACTION_NONE = 0;
        internal const int ACTION_TRANSMIT = 1;
        internal const int ACTION_RECEIVE = 2;
        internal const int ACTION_GETLOGS = 3;
        internal const int ACTION_CHECKSD = 4;
        internal const int ACTION_FORMATSD = 5;

        private const int ITEM_NBT = 0;
        private const int ITEM_UPGRADE = 1;

        private readonly IProsoftDoipTableManager mDoipTableManager;
        private readonly FormCom mParent;
        private readonly object mLock = new object();
        private bool mNbt = true;
        private readonly SortedList<int, int> mServus = new SortedList<int, int>();
        // Item index in clbTables for each servus key.
        private readonly SortedList<int, int> mServusItems = new SortedList<int, int>();
        private bool mUpdatingItems;

        private readonly CheckBox chbSelect = new CheckBox();
        private readonly Label lblState = new Label();
        private readonly CheckedListBox clbTables = new CheckedListBox();
        private readonly Button btnSearch = new Button();
        private readonly Button btnConfigure = new Button();
        private readonly Button btnCheckSD = new Button();
        private readonly Button btnFormatSD = new Button();
        private readonly Button btnGetLogs = new Button();

        public CentraleConnection Connection { get; private set; }

        /// <summary>
        /// What was last started from this row, so the parent can read the result code that
        /// comes back for it. Starting a job frees the row's text from the last job's end.
        /// </summary>
        internal int LastAction
        {
            get { return mLastAction; }
            set { mLastAction = value; if (value != ACTION_NONE) mEndShown = false; }
        }
        private int mLastAction;
        // The end of the row's last job stays shown: the unit's status, which the connection and the
        // dialog write on each change (the telegram port reconnects every 20 s), does not replace it.
        private bool mEndShown;

        public bool Selected
        {
            get { return chbSelect.Checked; }
            set { chbSelect.Checked = value; }
        }

        public ConnectionDisplay(IProsoftDoipTableManager doipTableManager, CentraleConnection connection, FormCom parent, bool send, bool tools)
        {
            mDoipTableManager = doipTableManager;
            Connection = connection;
            mParent = parent;

            Size = new Size(600, 130);
            BorderStyle = BorderStyle.FixedSingle;

            chbSelect.Location = new Point(5, 5);
            chbSelect.Size = new Size(250, 20);
            chbSelect.Checked = true;
            chbSelect.Text = connection == null ? "" : connection.Central.Nr + " " + connection.Central.Name;
            lblState.Location = new Point(260, 7);
            lblState.Size = new Size(330, 20);
            clbTables.Location = new Point(5, 30);
            clbTables.Size = new Size(300, 94);
            clbTables.CheckOnClick = true;
            clbTables.ItemCheck += clbTables_ItemCheck;

            SetButton(btnSearch, RsmText.GetString("Search"), new Point(315, 30), (s, e) => btnSearch_Click());
            SetButton(btnConfigure, RsmText.GetString("IpSetup"), new Point(455, 30), (s, e) => btnConfigure_Click());
            SetButton(btnCheckSD, RsmText.GetString("CheckSd"), new Point(315, 62), btnCheckSD_Click);
            SetButton(btnFormatSD, RsmText.GetString("FormatSd"), new Point(455, 62), btnFormatSD_Click);
            SetButton(btnGetLogs, RsmText.GetString("GetLogs"), new Point(315, 94), btnGetLogs_Click);
            Controls.AddRange(new Control[] { chbSelect, lblState, clbTables, btnSearch, btnConfigure, btnCheckSD, btnFormatSD, btnGetLogs });

            btnSearch.Enabled = btnConfigure.Enabled = tools;
            FillTables();
            SetSend(send);
            if (connection != null)
                lblState.Text = connection.getStatusText();
        }

        private static void SetButton(Button button, string text, Point location, EventHandler click)
        {
            button.Text = text;
            button.Location = location;
            button.Size = new Size(130, 28);
            button.Click += click;
        }

        /// <summary>
        /// The nbt file, the upgrade when the unit's software differs from the packages here, and
        /// one item per servus interface of this central unit, all checked.
        /// </summary>
        private void FillTables()
        {
            mUpdatingItems = true;
            clbTables.Items.Clear();
            clbTables.Items.Add(RsmText.GetString("NbtFile"), mNbt);
            clbTables.Items.Add(RsmText.GetString("SoftwareUpgrade"), Connection != null && Connection.mUpgrade);
            lock (mLock)
            {
                mServus.Clear();
                mServusItems.Clear();
                DoipTable table = mDoipTableManager == null ? null : mDoipTableManager.DoipTable;
                if (table != null && Connection != null)
                {
                    foreach (int key in table.servussen.Keys)
                    {
                        if (new BusAdres(key).CentralUnit != Connection.Central.Nr || !table.InputInterfaces.ContainsKey(key))
                            continue;
                        mServus.Add(key, 1);
                        mServusItems.Add(key, clbTables.Items.Add(string.Format(RsmText.GetString("ScreensOf"), table.InputInterfaces[key].Name), true));
                    }
                }
            }
            mUpdatingItems = false;
        }

        private void clbTables_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (mUpdatingItems)
                return;
            bool check = e.NewValue == CheckState.Checked;
            lock (mLock)
            {
                if (e.Index == ITEM_NBT)
                    mNbt = check;
                else if (e.Index == ITEM_UPGRADE)
                    // The connection decides the upgrade from the versions; the item only shows it.
                    e.NewValue = e.CurrentValue;
                else
                {
                    int i = mServusItems.IndexOfValue(e.Index);
                    if (i >= 0)
                        mServus[mServusItems.Keys[i]] = check ? 1 : 0;
                }
            }
        }

        /// <summary>
        /// Transmit shows what is sent; receive shows only the tools.
        /// </summary>
        public void SetSend(bool send)
        {
            clbTables.Enabled = send;
        }

        public int CompareTo(object obj)
        {
            var other = obj as ConnectionDisplay;
            if (other == null)
                return 1;
            if (Connection == null || other.Connection == null)
                return (Connection == null ? 0 : 1) - (other.Connection == null ? 0 : 1);
            return Connection.CompareTo(other.Connection);
        }

        #region Called by the connection thread

        public void SetlblStatusText(string text)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new Action<string>(SetlblStatusText), text);
                }
                catch (InvalidOperationException)
                {
                    // Handle already gone: the dialog was closed.
                }
                return;
            }
            if (!mEndShown)
                lblState.Text = text;
        }

        /// <summary>
        /// The end of the row's job, as the dialog reports it; kept until a job starts again.
        /// </summary>
        internal void ShowEnd(string text)
        {
            lblState.Text = text;
            mEndShown = true;
        }

        public bool getNbt()
        {
            lock (mLock)
                return mNbt;
        }

        public void setNbt(bool nbt)
        {
            lock (mLock)
                mNbt = nbt;
            SetItemChecked(ITEM_NBT, nbt);
        }

        /// <summary>
        /// Servus interface key to 1 when its screens are to be sent, 0 when not. A copy, so the
        /// caller can walk it while the row changes.
        /// </summary>
        public SortedList<int, int> GetServus()
        {
            lock (mLock)
                return new SortedList<int, int>(mServus);
        }

        public void SetServus(int key, bool send)
        {
            int item = -1;
            lock (mLock)
            {
                if (mServus.ContainsKey(key))
                    mServus[key] = send ? 1 : 0;
                if (mServusItems.ContainsKey(key))
                    item = mServusItems[key];
            }
            if (item >= 0)
                SetItemChecked(item, send);
        }

        public void SetUpgradeChecked(bool upgrade)
        {
            SetItemChecked(ITEM_UPGRADE, upgrade);
        }

        private void SetItemChecked(int index, bool check)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new Action<int, bool>(SetItemChecked), index, check);
                }
                catch (InvalidOperationException)
                {
                }
                return;
            }
            mUpdatingItems = true;
            if (index < clbTables.Items.Count)
                clbTables.SetItemChecked(index, check);
            mUpdatingItems = false;
        }

        /// <summary>
        /// Called by the search dialog when a unit answered its broadcast: the unit's address goes
        /// into the project.
        /// </summary>
        public void SetMicData(string ip, string mac, string netmask)
        {
            Connection.Central.IpAdres = ip;
            Connection.Central.MacAdres = mac.Trim();
            Connection.Parent.FrmMain.SetSaved(false);
            SetlblStatusText(string.Format(RsmText.GetString("FoundUnit"), ip, mac.Trim(), netmask.Trim()));
        }

        public bool WriteIpConfig(string ip, bool sameSubnet, int index)
        {
            bool changed = Connection.WriteIpConfig(ip, sameSubnet);
            if (changed)
                Connection.Parent.FrmMain.SetSaved(false);
            // Over IP the connection was stopped for the unit's new setup; it connects again there.
            if (!Connection.Central.IsUSBCom)
                Connection.Resume(true);
            return changed;
        }

        #endregion

        #region Tools

        private IWorkFolderService WorkFolderService
        {
            get { return ((ProsoftWorkspaceContext)WorkspaceContext.Current).WorkFolderService; }
        }

        /// <summary>
        /// Listens for the unit's broadcast; when one answers, its network setup is offered for
        /// editing.
        /// </summary>
        public void btnSearch_Click()
        {
            if (Connection == null)
                return;
            using (var search = new FormMessageBox(this, WorkFolderService))
            {
                if (search.ShowDialog(FindForm()) != DialogResult.OK)
                    return;
            }
            // A unit outside this PC's subnets is refused in the form's Load, which closes and
            // disposes it inside ShowDialog; the refusal was shown there, so that ends the search.
            using (var config = new FormConfigIP(this, true, Connection.Central.Nr, WorkFolderService))
                try { config.ShowDialog(FindForm()); }
                catch (ObjectDisposedException) when (config.IsDisposed) { }
        }

        public void btnConfigure_Click()
        {
            if (Connection == null)
                return;
            using (var config = new FormConfigIP(this, false, Connection.Central.Nr, WorkFolderService))
                config.ShowDialog(FindForm());
        }

        private void btnCheckSD_Click(object sender, EventArgs e)
        {
            LastAction = ACTION_CHECKSD;
            Connection.CheckSD(this);
        }

        private void btnFormatSD_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(FindForm(), string.Format(RsmText.GetString("FormatSdQuestion"), Connection.Central.Name), RsmText.GetString("FormatSd"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;
            LastAction = ACTION_FORMATSD;
            Connection.FormatSD(this);
        }

        private void btnGetLogs_Click(object sender, EventArgs e)
        {
            using (var dlg = new SaveFileDialog { Filter = "Zip (*.zip)|*.zip", FileName = "logs" + Connection.Central.SerialNumber + ".zip" })
            {
                if (dlg.ShowDialog(FindForm()) != DialogResult.OK)
                    return;
                LastAction = ACTION_GETLOGS;
                Connection.GetLogs(this, dlg.FileName, false);
            }
        }

        #endregion
    }
}
