/*
 * Panel laid over a device view that draws a red X across its area while the device's error flag
 * is set, and passes its mouse clicks on to that device.
 */
using System.Windows.Forms;
using System.Drawing;

namespace be.cyladex.prosoft.diagnostics
{
    //Required to display RED cross on top of other panels
    internal class ErrorPanel : Panel
    {
        TTDiagnosticsDevice mDev;
        public ErrorPanel(TTDiagnosticsDevice dev)
        {
            mDev = dev;
            MouseClick += new MouseEventHandler(ErrorPanel_MouseClick);
        }

        void ErrorPanel_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicking the overlay behaves like clicking the device itself.
            mDev.OnClick(sender, e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;

            if (g == null) return;
            if (mDev.mError)
            {
                Pen pen = new Pen(Brushes.Red, 3);

                // Both diagonals use the current Width and Height, so the cross follows resizes on
                // each repaint.
                g.DrawLine(pen, new Point(0, 0), new Point(Width, Height));
                g.DrawLine(pen, new Point(0, Height), new Point(Width, 0));
            }
        }  //OnPaint

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                // Adds WS_EX_TRANSPARENT so the controls underneath show through the panel.
                createParams.ExStyle |= 0x20;
                return createParams;
            }
        }

        /// <summary>
        /// With no background drawn, only the cross covers what lies beneath.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //not paint background to avoid flickering issues.
        }  //OnPaintBackground

    }
}
