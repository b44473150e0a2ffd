/*
 * Draws a button face from one of three pictures in the Pictures resource set. It uses the active
 * image while IsSelected is true, otherwise the hover image while the pointer is over the control,
 * otherwise the normal image. Mouse enter and leave toggle the hover flag and repaint at once.
 */
using System.Resources;
using be.cyladex.prosoft.OLED;

namespace be.cyladex.prosoft.forms.gui
{
    public partial class AurusSenseSensorBtn : TransparantButton
    {
        private bool mIsSelected;

        /// <summary>
        /// Setting this does not repaint; the new face appears on the next paint.
        /// </summary>
        public bool IsSelected
        {
            get { return mIsSelected; }
            set { mIsSelected = value; }
        }

        private ResourceManager RsmPic = new ResourceManager("be.cyladex.resources.Resources.Pictures", typeof(resources.Resources.ProsoftNames).Assembly);

        public AurusSenseSensorBtn()
        {
        }


        private bool mIsMouseOver = false;

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pevent)
        {
            System.Drawing.Graphics g = pevent.Graphics;

            if (IsSelected)
            {
                // Each paint fetches the image again, stretches it to the client area and disposes
                // it after drawing.
                using (System.Drawing.Image img = (System.Drawing.Image)RsmPic.GetObject("sense_btn_active")) g.DrawImage(img, 0, 0, ClientRectangle.Width, ClientRectangle.Height);
            }
            else
            {
                if (mIsMouseOver) using (System.Drawing.Image img = (System.Drawing.Image)RsmPic.GetObject("sense_btn_hover")) g.DrawImage(img, 0, 0, ClientRectangle.Width, ClientRectangle.Height);
                else using (System.Drawing.Image img = (System.Drawing.Image)RsmPic.GetObject("sense_btn_normal")) g.DrawImage(img, 0, 0, ClientRectangle.Width, ClientRectangle.Height);
            }
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            base.OnMouseEnter(e);
            mIsMouseOver = true;
            // Refresh repaints at once, so the hover face shows without waiting for another
            // invalidation.
            Refresh();

        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            mIsMouseOver = false;
            Refresh();
        }
    }
}
