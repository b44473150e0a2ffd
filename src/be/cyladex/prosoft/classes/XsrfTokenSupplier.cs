/*
 * Holds the XSRF token and session ID for cloud requests; assigning a value equal to the current
 * one is ignored for both.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using be.cyladex.prosoft.Classes.cloud.Interfaces;

namespace be.cyladex.prosoft.Classes
{
    public class XsrfTokenSupplier : IXsrfTokenSupplier, INotifyPropertyChanged
    {
        private string _xsrfToken;
        public string XsrfToken
        {
            get { return _xsrfToken; }
            set
            {
                if (_xsrfToken == value) return;
                _xsrfToken = value;
            }
        }

        private string _sessionId;
        public string SessionId
        {
            get { return _sessionId; }
            set
            {
                if (value == _sessionId) return;
                _sessionId = value;
                // Raises PropertyChanged named "SessionId" through CallerMemberName; setting
                // XsrfToken raises no event.
                OnPropertyChanged();
            }
        }

	    public event PropertyChangedEventHandler PropertyChanged;

	    [NotifyPropertyChangedInvocator]
	    private void OnPropertyChanged([CallerMemberName] string property = null)
	    {
		    // The null-conditional call makes raising a no-op when nobody has subscribed.
		    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
	    }
    }
}
