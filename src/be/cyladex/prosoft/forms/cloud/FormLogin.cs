/*
 * Cloud login dialog: it stores the typed e-mail and password in the credential manager, verifies
 * them asynchronously and closes on success. The parameterless constructor sets up the controls;
 * the two-argument one adds the services and makes Enter in the password box log in. Failures are
 * shown in a message box and the dialog stays open; the offline button closes it without logging
 * in.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.prosoft.Classes.Exceptions;

namespace be.cyladex.prosoft.forms.cloud
{
	public partial class FormLogin : Form
	{
		public bool WorkOfflineVisible
		{
			get { return pnlWorkOflline.Visible; }
			set { pnlWorkOflline.Visible = value; }
		}
		private ICloudServices _cloudService;
		private ICredentialManager _credentialManager;

		public FormLogin()
		{
			InitializeComponent();
			infoTextBox1.ForeColor = System.Drawing.Color.Black;
			txbPassword.ForeColor = System.Drawing.Color.Black;
			WorkOfflineVisible = false;
			// The check box starts from the workspace's persistence setting, and each login
			// attempt writes its state back.
			chbRememberPassword.Checked = WorkspaceContext.Current.MakeCredentialsPresistant;
		}

		public FormLogin(ICloudServices cloudService, ICredentialManager credentialMananger) : this()
		{
			_cloudService = cloudService;
			_credentialManager = credentialMananger;
			txbPassword.KeyPressedAction = LoginOnEnter;
		}

		private void HandleNoInternet()
		{
			TTMessageBox.Show("The cloud couldn't be reached. Please check your network connection and try again.");
		}

		private void HandleServerNotAvailable()
		{
			TTMessageBox.Show("Cloud server not available");
		}

		private void HandleUnauthorized()
		{
			TTMessageBox.Show("The e-mail address and password you provided don't match. You can try again or reset your password.");
			txbPassword.Text = "";
		}

		private void lnkCreateAccount_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("https://cloud.example/#/register/");
		}

		private void lnkForgotPassword_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("https://cloud.example/#/password/");
		}

		private void btnLogin_Click(object sender, EventArgs e)
		{
			// An empty e-mail or password ends the attempt silently, with nothing sent.
			if(string.IsNullOrEmpty(infoTextBox1.Text)) return;
			if(string.IsNullOrEmpty(txbPassword.Text)) return;

			// Both buttons stay disabled until verification ends, so a second attempt cannot start
			// in the meantime.
			btnLogin.Enabled = false;
			btnOffline.Enabled = false;
			WorkspaceContext.Current.MakeCredentialsPresistant = chbRememberPassword.Checked;

			_credentialManager.SetCloudUserCredentials(new System.Net.NetworkCredential(infoTextBox1.Text, txbPassword.Text));
			Cursor = Cursors.WaitCursor;
			// The continuation runs on the UI thread's context, so it may touch controls and close
			// the form.
			_cloudService.VerifyCurrentCredentialsAsync().ContinueWith(
				x =>
				{
					btnLogin.Enabled = true;
					btnOffline.Enabled = true;
					Cursor = Cursors.Default;
					//VerifyCurrentCredentialsAsync throws exception if credentials are not correct, hence the strange if process
					if (x.Exception != null && x.Exception.InnerExceptions[0].IsBadCredentialsExcecption())
						HandleUnauthorized();
					else if (x.Exception != null)
					{
						// Any other failure, including a bad-credentials exception that is not
						// first among the inner exceptions, is shown as a network problem and
						// logged.
						HandleNoInternet();
						WorkspaceContext.Current.WriteLog(new LogEntry(Origin.Prosoft, "Log in", GetType().Name, $"Prosoft could not log in. {x.Exception}", System.Diagnostics.EventLogEntryType.Error));
					}
					else
						Close();
				}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		private void LoginOnEnter(object sender, KeyPressEventArgs e)
		{
			// '\r' is the character the Enter key produces.
			if(e.KeyChar != '\r') return;
			btnLogin_Click(null, null);
		}


		private void button1_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
