/*
 * Holds settable SessionId and XsrfToken values and exposes a PropertyChanged event.
 */
using System.ComponentModel;

namespace be.cyladex.prosoft.Classes.cloud.Interfaces
{
    public interface IXsrfTokenSupplier : INotifyPropertyChanged
    {
        string SessionId { get; set; }
        string XsrfToken { get; set; }
    }
}
