/*
 * A RenderPanel sized to its background picture. It puts that picture beneath all child tiles in
 * one cached bitmap, and tiles call its PaintToBitmap when their icon changes.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using be.cyladex.guitable.guitable;

namespace be.cyladex.prosoft.usercontrols
{
    public class AURUS_TFT_Favorites : RenderPanel
    {
        private static ResourceManager RsmPic = new ResourceManager("be.cyladex.resources.Resources.Pictures", typeof(resources.Resources.ProsoftNames).Assembly);

        private Image mImage = (Image)RsmPic.GetObject("Favorites");

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public AURUS_TFT_Favorites()
        {
            InitializeComponent();

            // The panel takes the exact size of the picture, so the unscaled draw in PaintToBitmap
            // covers it fully.
            Width = mImage.Width;
            Height = mImage.Height;

            DoubleBuffered = true;
        }

        #region renderedControl
        /// <summary>
        /// Works like RenderPanel.PaintToBitmap, except that the background picture is drawn before
        /// the children so they appear on top. Every child must implement IRenderedControl or the
        /// cast throws. A null sender, as the tiles pass it, draws all children.
        /// </summary>
        public override void PaintToBitmap(IRenderedControl sender, bool refresh)
        {
            if (mRenderedImage != null) mRenderedImage.Dispose();
            mRenderedImage = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(mRenderedImage);
            g.FillRectangle(new SolidBrush(Color.Transparent), new Rectangle(0, 0, Width, Height));

            if (mImage != null) g.DrawImageUnscaled(mImage, 0, 0);

            foreach (Control c in Controls)
            {
                if (c != sender)
                    ((guitable.guitable.IRenderedControl)c).PaintToBitmap(g, sender);
            }

            if (refresh) Refresh();
        }


        #endregion


        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
