using System.Windows.Forms;

namespace be.cyladex.nbtbase.usercontrols
{
    /// <summary>
    /// Button that only the mouse presses: it never takes the focus, so the keys a form handles
    /// itself (Space, Enter) do not also click it.
    /// </summary>
    public class KeyboardDisabledButton : Button
    {
        public KeyboardDisabledButton()
        {
            SetStyle(ControlStyles.Selectable, false);
        }
    }
}
