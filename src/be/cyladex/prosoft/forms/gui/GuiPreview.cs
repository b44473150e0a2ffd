/*
 * Draws a scaled preview of a GUI skin: an optional background image plus overlay images from the
 * Pictures resource table, laid out in a virtual space of mGuiWidth by mGuiHeight units (1024 by
 * 768 by default) and scaled to the control's size. Every public setter stores its value and calls
 * Recalculate. Recalculate does nothing until a skin is set; after that it rebuilds the overlays
 * for skin 1 or 2, places the background and repaints. OnPaint draws the background first and then
 * the overlays in list order, using rectangles scaled to the control size as it was at the last
 * Recalculate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using be.cyladex.nbtbase.constants;
using be.cyladex.resources.Resources;

namespace be.cyladex.prosoft.forms.gui
{
    public class GuiPreview : System.Windows.Forms.UserControl
    {
        // Gui skin size
        private int mGuiWidth = 1024;
        /// <summary>
        /// Virtual layout size. Every coordinate in Recalculate is in these units, and
        /// CalculateXNumber and CalculateYNumber divide by them to get control pixels.
        /// </summary>
        private int mGuiHeight = 768;

        // background image
        private Image mImage;
        private Rectangle mImageRect;

        // list with image rectangles
        private List<ImageRectangle> mRectangles = new List<ImageRectangle>();

        // private images
        private Boolean mFullScreen = false;
        private ResourceManager mRsmPic;

        // property
        private Int32 mSkin = -1;

        /// <summary>
        /// Only skin 2 reads this flag. It adds a 300-unit column on the left and shifts the
        /// background and the top band right by that width.
        /// </summary>
        private Boolean mControlTower = false;

        //===========================================
        //  SetFullScreen 
        //
        public void SetFullScreen(Boolean fullScreen)
        {
            mFullScreen = fullScreen;
            Recalculate();
        }

        //===========================================
        //  SetBackgroundColor 
        //
        public void SetBackgroundColor(Color c)
        {
            this.BackColor = c;
            // Colour has no effect on the layout, so this only repaints instead of recalculating.
            this.Refresh();
        }

        //===========================================
        //  SetBackgroundImage 
        //
        public void SetBackgroundImage(Image img)
        {
            mImage = img;
            Recalculate();
        }

        //===========================================
        //  SetSkin 
        //
        public void SetSkin(Int32 skin)
        {
            mSkin = skin;
            Recalculate();
        }

        //===========================================
        //  SetGuiSize 
        //
        public void SetGuiSize(Int32 width, Int32 height)
        {
            mGuiWidth = width;
            mGuiHeight = height;
            Recalculate();
        }

        //===========================================
        //  SetControlTower 
        //
        public void SetControlTower(Boolean ct)
        {
            mControlTower = ct;
            Recalculate();
        }

        //============================================================
        //  Recalculate
        //
        private void Recalculate()
        {
            // Until SetSkin gives a real skin, the other setters only store their values; layout
            // and repaint happen on the first SetSkin call.
            if (mSkin == -1) return;

            // The list is rebuilt on every call, so turning full screen or the control-tower
            // column off leaves no stale overlay. A skin other than 1 or 2 leaves the list empty
            // and puts the background at the origin.
            mRectangles.Clear();

            Int32 imgCorX = 0;
            Int32 imgCorY = 0;
            Int32 offsetY = 0;

            switch (mSkin)    // skin Clock
            {
                case 1:

                    // The background sits right of the 65-unit icon column and below the 45-unit
                    // top band. Full screen adds a 24-unit strip above everything, so imgCorY
                    // becomes 24 + 55 = 79.
                    imgCorY = 55;
                    imgCorX = 67;

                    if (mFullScreen)
                    {
                        offsetY = 24;
                        imgCorY = 79;

                        Rectangle rectFull = CalculateRectangle(0, 0, mGuiWidth, 24);
                        mRectangles.Add(new ImageRectangle((Image)mRsmPic.GetObject("GUI_CL_FS"), rectFull));
                    }


                    Rectangle rectRooms = CalculateRectangle(0, offsetY, mGuiWidth, 45);
                    mRectangles.Add(new ImageRectangle((Image)mRsmPic.GetObject("GUI_CL_ROOMS"), rectRooms));

                    // The icon column fills the height left below the strip and the band: in a
                    // 768-unit layout with full screen on, it is 768 - (24 + 45) = 699 units tall.
                    Rectangle rectClock = CalculateRectangle(0, offsetY + 45, 65, mGuiHeight - (offsetY + 45));
                    mRectangles.Add(new ImageRectangle((Image)mRsmPic.GetObject("GUI_CL_ICONS"), rectClock));
                    break;

                case 2:

                    imgCorY = 45;

                    if (mFullScreen)
                    {
                        offsetY = 24;
                        imgCorY = 69;

                        Rectangle rectFull = CalculateRectangle(0, 0, mGuiWidth, 24);
                        mRectangles.Add(new ImageRectangle((Image)mRsmPic.GetObject("GUI_SB_FS"), rectFull));
                    }

                    if (mControlTower)
                    {
                        imgCorX = 300;
                        Rectangle rectAlarms = CalculateRectangle(0, offsetY, 300, mGuiHeight - offsetY);
                        mRectangles.Add(new ImageRectangle((Image)mRsmPic.GetObject("GUI_SB_ALARMS"), rectAlarms));
                    }

                    // The top band starts where the alarm column ends: with the control tower on
                    // and a width of 1024, it spans x 300 to 1024, which is 724 units.
                    Rectangle rectRoomsSB = CalculateRectangle(imgCorX, offsetY, mGuiWidth - imgCorX, 45);
                    mRectangles.Add(new ImageRectangle((Image)mRsmPic.GetObject("GUI_SB_ROOMS"), rectRoomsSB));

                    // A 180 by 180 unit square anchored in the bottom-right corner, for example at
                    // (844, 588) in a 1024 by 768 layout.
                    Rectangle rectRoomsIcons = CalculateRectangle(mGuiWidth - 180, mGuiHeight - 180, 180, 180);
                    mRectangles.Add(new ImageRectangle((Image)mRsmPic.GetObject("GUI_SB_ICONS"), rectRoomsIcons));
                    break;
            }

            // The background keeps its own pixel size, read as layout units, so it scales along
            // with the overlays. With no image, the old rectangle stays but is not drawn.
            if (mImage != null) mImageRect = CalculateRectangle(imgCorX, imgCorY, mImage.Width, mImage.Height);

            this.Refresh();
        }

        //========================================================================
        //  CalculateRectangle
        //
        private Rectangle CalculateRectangle(Int32 x, Int32 y, Int32 w, Int32 h)
        {
            Int32 corX = CalculateXNumber(x);
            Int32 corY = CalculateYNumber(y);

            Int32 sizeX = CalculateXNumber(w);
            Int32 sizeY = CalculateYNumber(h);

            return new Rectangle(corX, corY, sizeX, sizeY);
        }

        //========================================================================
        //  CalculateXNumber
        //
        private Int32 CalculateXNumber(Int32 nr)
        {
            // Converts layout units to control pixels: with the control 512 wide and a 1024-unit
            // layout, 67 units gives 67 * 512 / 1024 = 33.5.
            double nrd = (double)nr * (double)this.Width / mGuiWidth;

            // Math.Round with no mode rounds halves to even, so 33.5 becomes 34 and 32.5 becomes
            // 32.
            return (Int32)Math.Round(nrd, 0);
        }

        //========================================================================
        //  CalculateYNumber
        //
        private Int32 CalculateYNumber(Int32 nr)
        {
            double nrd = (double)nr * (double)this.Height / mGuiHeight;

            return (Int32)Math.Round(nrd, 0);
        }

        //========================================================================
        //  OnPaint
        //
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Each image is stretched from its full source size into its target rectangle. The
            // background is drawn before the overlays so they cover it.
            Graphics grph = e.Graphics;

            // draw background image
            if (mImage != null) grph.DrawImage(mImage, mImageRect, new Rectangle(0, 0, mImage.Width, mImage.Height), GraphicsUnit.Pixel);

            // draw rectangles
            foreach (ImageRectangle cr in mRectangles)
            {
                // A failed draw, such as a null image from a key missing in the resource table, is
                // swallowed so the remaining overlays still draw.
                try
                {
                    grph.DrawImage(cr.mImage, cr.mRectangle, new Rectangle(0, 0, cr.mImage.Width, cr.mImage.Height), GraphicsUnit.Pixel);
                }
                catch (Exception)
                {
                    // has no picture
                }
            }
        }

        //========================================================================
        //  ImageRectangle - private class
        //
        private class ImageRectangle
        {
            public Image mImage;
            public Rectangle mRectangle;

            public ImageRectangle(Image img, Rectangle rect)
            {
                mImage = img;
                mRectangle = rect;
            }
        }

        #region " Standard methods "

        public GuiPreview()
            : base()
        {
            InitializeComponent();

            // Loaded here from the assembly that holds ProsoftNames, because Recalculate reads
            // every overlay image from it.
            mRsmPic = new System.Resources.ResourceManager("be.cyladex.resources.Resources.Pictures", Assembly.GetAssembly(typeof(ProsoftNames)));
            this.BackColor = Color.White;
        }

        // UserControl overrides dispose to clean up the component list.
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components = null;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(be.cyladex.prosoft.forms.gui.GuiPreview));
            this.SuspendLayout();
            // 
            // GuiPreview
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "GuiPreview";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
