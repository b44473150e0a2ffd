/*
 * Contract for controls that paint themselves onto a shared Graphics and decide clicks from a
 * screen point.
 */
namespace be.cyladex.guitable.guitable
{
    using System.Drawing;
    using System.Windows.Forms;
    using System.Timers;

    using Timer = System.Timers.Timer;

    public interface IRenderedControl {
        void PaintToBitmap(Graphics g, IRenderedControl activeControl);
        bool CheckPerformClickAtPoint(Point Screenpoint);
    }
}
