using System.ComponentModel;
using System.Windows.Forms;

namespace be.cyladex.prosoft.forms
{
    public partial class FormMain : Form, INotifyPropertyChanged
    {
    }
}
