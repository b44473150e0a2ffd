using System;
using System.Windows.Forms;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Shown while the central units take a password change. It cannot be closed by the user; it
    /// closes when StopRunning is called, from any thread, also before it is shown.
    /// </summary>
    public class CredentialChangingDialog : Form
    {
        private static readonly System.Resources.ResourceManager RsmServus = new System.Resources.ResourceManager("be.cyladex.resources.Resources.Servus", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private volatile bool mStopped;

        public CredentialChangingDialog(string message)
        {
            Text = RsmServus.GetString("Password");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(340, 90);

            var lblMessage = new Label { Text = message, Location = new System.Drawing.Point(10, 10), Size = new System.Drawing.Size(320, 40) };
            var prbBusy = new ProgressBar { Style = ProgressBarStyle.Marquee, Location = new System.Drawing.Point(10, 55), Size = new System.Drawing.Size(320, 20) };
            Controls.AddRange(new Control[] { lblMessage, prbBusy });
            Shown += (s, e) => { if (mStopped) Close(); };
        }

        public void StopRunning()
        {
            mStopped = true;
            if (!IsHandleCreated)
                return;
            if (InvokeRequired)
                BeginInvoke(new Action(Close));
            else
                Close();
        }
    }
}
