using System.Windows.Forms;

namespace be.cyladex.nbtbase.usercontrols
{
    /// <summary>
    /// A button only the mouse presses: it takes no focus, so Enter and Space reach the control
    /// that has it, and its mnemonic is ignored.
    /// </summary>
    public class KeyboardDisabledButton : Button
    {
        public KeyboardDisabledButton()
        {
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
        }

        protected override bool ProcessMnemonic(char charCode)
        {
            return false;
        }
    }
}
