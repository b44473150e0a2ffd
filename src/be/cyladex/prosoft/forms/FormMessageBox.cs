/*
 * Waits on a worker thread for one UDP datagram on GroupPort and parses it by fixed offsets into
 * MAC and netmask text followed by free setup text. It writes that text and a nameserver line into
 * two files in the work folder, passes the sender IP, MAC and netmask to the owning
 * ConnectionDisplay, and closes the dialog with OK. The Cancel button sets the shared Cancel flag
 * and then closes the shared listener, which unblocks the pending receive so the worker can end
 * quietly.
 */
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.usercontrols;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace be.cyladex.prosoft.forms
{
    public partial class FormMessageBox : Form
    {
        /// <summary>
        /// Created and started in FormMessageBox_Shown; btnCancel_Click waits on it with Join.
        /// </summary>
        private Thread thr;
        private int GroupPort = 55955;
        /// <summary>
        /// Set on the UI thread before the socket is closed, so the worker treats the resulting
        /// return or exception as a cancellation rather than an error.
        /// </summary>
        private bool Cancel = false;
        private readonly static IPAddress GroupAddress = IPAddress.Parse("255.255.255.255");
        /// <summary>
        /// Static, so all instances share it; the worker's finally block and btnCancel_Click both
        /// close it.
        /// </summary>
        private static UdpClient listener;
        private static IPEndPoint groupEP;
        private ConnectionDisplay mConDisplay;
        private IWorkFolderService _workFolderService;

        public FormMessageBox(ConnectionDisplay parent, IWorkFolderService workFolderService)
        {
            InitializeComponent();
            _workFolderService = workFolderService;
            mConDisplay = parent;
            Text = $"CYLADEX {mConDisplay.Connection.Parent.FrmMain.RsmPro.GetString("Domotic_System")}";
            // Centres the label, e.g. form 300 wide and label 200 gives 50; a label wider than the
            // form falls back to 5.
            int left = Width / 2 - label1.Width / 2;
            if (left < 0) left = 5;
            label1.Left = left;
        }

        private void FormMessageBox_Shown(object sender, EventArgs e)
        {
            // Listening begins only once the form is shown, so the dialog is visible before
            // Receive blocks.
            thr = new Thread(new ThreadStart(StartListening));
            try
            {
                thr.Name = "SW2 Thread";
            }
            catch (Exception)
            {

            }
            thr.Start();
        }

        private void StartListening()
        {
            try
            {
                listener = new UdpClient(GroupPort);
                groupEP = new IPEndPoint(IPAddress.Any, GroupPort);
                Console.WriteLine("Waiting for broadcast");
                // Blocks until a datagram arrives; closing the listener from btnCancel_Click makes
                // this throw into the catch below.
                byte[] recv = listener.Receive(ref groupEP);
                if (Cancel) return;
                Console.WriteLine("Received broadcast from {0}", groupEP.ToString());
                string ip = groupEP.Address.ToString();
                // Fixed layout: bytes 0–16 as MAC text, 17–25 as netmask, 26 onward as setup text;
                // a datagram under 26 bytes throws.
                string mac = Encoding.ASCII.GetString(recv, 0, 17);
                string netmask = Encoding.ASCII.GetString(recv, 17, 9);
                string remaining = Encoding.ASCII.GetString(recv, 26, recv.Length - 26);

                int ndelete = 0;
                bool bdelete = false;
                // Up to five attempts 500 ms apart; if all fail, the loop exits and the text is
                // appended to the old files.
                while (ndelete < 5 && !bdelete)
                {
                    ndelete++;
                    try
                    {
                        //Sometimes resolv.conf is still not closed after previous update
                        File.Delete(_workFolderService.WorkFolderPath + "\\udpsetup.cf");
                        File.Delete(_workFolderService.WorkFolderPath + "\\udpresolv.conf");
                        bdelete = true;
                    }
                    catch (Exception)
                    {
                        //Wait and retry before crashing
                        Thread.Sleep(500);
                    }
                }

                // Splits on the marker and on newlines; the last line beginning with "nameserver"
                // wins, and ns stays empty if none does.
                string[] strs = remaining.Split(new string[] { "resolv.conf", "\n" }, StringSplitOptions.None);
                string ns = "";
                foreach (string s in strs)
                {
                    if (s.StartsWith("nameserver")) ns = s;
                }
                // Keeps only the text before the first "resolv.conf" marker, or all of it when
                // there is no marker.
                remaining = remaining.Split(new string[] { "resolv.conf" }, StringSplitOptions.None)[0];
                File.AppendAllText(_workFolderService.WorkFolderPath + "\\udpsetup.cf", remaining);
                File.AppendAllText(_workFolderService.WorkFolderPath + "\\udpresolv.conf", ns);
                mConDisplay.SetMicData(ip, mac, netmask);
                // Runs on the worker thread, so CloseForm marshals itself onto the UI thread.
                CloseForm();
            }
            catch (Exception ex)
            {
                // After a cancel, the closed socket's exception is expected, so no message is
                // shown.
                if (!Cancel)
                {
                    Console.WriteLine(ex.ToString());
                    TTMessageBox.Show("Unable to open port for listening, please restart");
                }
                DialogResult = DialogResult.Cancel;
            }
            finally
            {
                // Releases the port on every path, including cancellation and parse failures.
                if (listener != null)
                    listener.Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Cancel = true;
            try
            {
                // Closing unblocks Receive so Join can return; exceptions are ignored, e.g. when
                // the listener has not been created yet.
                listener.Close();
                thr.Join();
            }
            catch (Exception)
            {
            }
            DialogResult = DialogResult.Cancel;
        }

        private void CloseForm()
        {
            if (InvokeRequired)
            {
                FormEventHandler e = new FormEventHandler(CloseForm);
                // BeginInvoke queues the call without making the worker wait for the UI thread.
                BeginInvoke(e);
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
                Dispose();
            }
        }

    }
}
