/*
 * Paints a toolbar button entirely from images, replacing the standard rendering. The image is
 * picked from the button's enabled, checked and hover state. Mouse enter and leave flip a hover
 * flag and force a repaint, and OnPaint chooses one of five images from the flags.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace be.cyladex.prosoft.usercontrols
{
    public class ImageToolStripButton : ToolStripButton
    {
        public Image BackgroundImage { get; set; }
        public Image SelectedBackgroundImage { get; set; }
        /// <summary>
        /// Set by OnMouseEnter and cleared by OnMouseLeave. It is read only in OnPaint.
        /// </summary>
        private bool MouseOnControl = false;

        private Image mDisabledBackgroundImage;
        public Image DisabledBackgroundImage
        {
            get { return mDisabledBackgroundImage; }
            set { mDisabledBackgroundImage = value; }
        }

        public Image MouseOverBackgroundImage { get; set; }
        public Image SelectedMouseOverBackgroundImage { get; set; }
        public ImageToolStripButton()
            : base()
        {

        }

        /// <summary>
        /// base.OnPaint is not called, so only the chosen image is drawn. A disabled button without
        /// a DisabledBackgroundImage falls through to the checked or normal images. The image
        /// reached must be set, because Graphics.DrawImage rejects null.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            
            if (!this.Enabled && DisabledBackgroundImage != null)
            {
                DrawBackGroundImage(DisabledBackgroundImage, e.Graphics);
            }
            else if (Checked)
            {
                if (MouseOnControl)
                    DrawBackGroundImage(SelectedMouseOverBackgroundImage, e.Graphics);
                else
                    DrawBackGroundImage(SelectedBackgroundImage, e.Graphics);
            }
            else
            {
                if (MouseOnControl)
                    DrawBackGroundImage(MouseOverBackgroundImage, e.Graphics);
                else
                    DrawBackGroundImage(BackgroundImage, e.Graphics);
            }
        }

        private void DrawBackGroundImage(Image img, Graphics g)
        {
            // On a 24 by 22 button, the image is stretched into 22 by 22 at x 1, leaving one pixel
            // free on each side.
            g.DrawImage(img, 1, 0, this.Width - 2, this.Height);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            MouseOnControl = true;
            base.OnMouseEnter(e);
            // Invalidate triggers OnPaint, so the hover image changes as the mouse crosses the
            // edge.
            this.Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            MouseOnControl = false;
            base.OnMouseLeave(e);
            this.Invalidate();
        }
    }
}
