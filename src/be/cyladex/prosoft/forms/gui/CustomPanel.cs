using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace be.cyladex.prosoft.forms.gui
{
    /// <summary>
    /// Panel that keeps its scroll position when focus moves to a child control.
    /// </summary>
    public class CustomPanel : Panel
    {
        protected override Point ScrollToControl(Control activeControl)
        {
            // Returning the current location prevents the panel from
            // scrolling to the active control when the panel loses and regains focus
            return this.AutoScrollPosition;
        } 		
    }
}
