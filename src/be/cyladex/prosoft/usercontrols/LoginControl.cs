/*
 * Shows a login link; clicking it opens the cloud login dialog modally, built from the current
 * workspace context's cloud service and credential manager.
 */
using System.Windows.Forms;

namespace be.cyladex.prosoft.usercontrols
{
    public partial class LoginControl : UserControl
    {
        public LoginControl()
        {
            InitializeComponent();
        }

        private void lnkLogin_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var loginForm = new forms.cloud.FormLogin(WorkspaceContext.Current.CloudService,
                                                      WorkspaceContext.Current.CredentialManager);
            loginForm.ShowDialog();
        }
    }
}
