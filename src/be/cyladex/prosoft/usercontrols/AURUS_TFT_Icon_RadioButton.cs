/*
 * Implements an icon radio button whose clickable area is a diamond inside its rectangle. It draws
 * an on or off picture according to Checked, in its own paint and also into its RenderPanel
 * parent's bitmap. A click outside the diamond goes to the parent, which offers it to the other
 * children, so a sibling whose diamond covers that point can take it. A change of icon or checked
 * state sets a flag, and the next background paint then asks the parent to redraw.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;
using be.cyladex.guitable.guitable;

namespace be.cyladex.prosoft.usercontrols
{
    class AURUS_TFT_Icon_RadioButton : RadioButton, IRenderedControl
    {
        private static ResourceManager RsmPic = new ResourceManager("be.cyladex.resources.Resources.Pictures", typeof(resources.Resources.ProsoftNames).Assembly);

        private int mIcon;

        public int Icon
        {
            get { return mIcon; }
            set {
                // The flag is set on every assignment, even with an unchanged code, and no repaint
                // is requested here. Codes 1 to 4 use the Home pictures and the rest use Favorites
                // pictures. Unlisted codes keep the previous pair.
                mIconChanging = true; 
                
                mIcon = value;
                switch (mIcon)
	            {
	                case 6: mOffImage = (Image)RsmPic.GetObject("Favorites-audio");
                        mOnImage = (Image)RsmPic.GetObject("Favorites-audio-PRESSED");
                        break;
                    case 1: mOffImage = (Image)RsmPic.GetObject("Home-lights");
                        mOnImage = (Image)RsmPic.GetObject("Home-lights-PRESSED");
                        break;
                    case 2: mOffImage = (Image)RsmPic.GetObject("Home-devices");
                        mOnImage = (Image)RsmPic.GetObject("Home-devices-PRESSED");
                        break;
                    case 3: mOffImage = (Image)RsmPic.GetObject("Home-moods");
                        mOnImage = (Image)RsmPic.GetObject("Home-moods-PRESSED");
                        break;
                    case 4: mOffImage = (Image)RsmPic.GetObject("Home-motors");
                        mOnImage = (Image)RsmPic.GetObject("Home-motors-PRESSED");
                        break;
                    case 5: mOffImage = (Image)RsmPic.GetObject("Favorites-sensors");
                        mOnImage = (Image)RsmPic.GetObject("Favorites-sensors-PRESSED");
                        break;
                    case 10: mOffImage = (Image)RsmPic.GetObject("Favorites-thermostat");
                        mOnImage = (Image)RsmPic.GetObject("Favorites-thermostat-PRESSED");
                        break;
                    case 11: mOffImage = (Image)RsmPic.GetObject("Favorites-energybalance");
                        mOnImage = (Image)RsmPic.GetObject("Favorites-energybalance-PRESSED");
                        break;
                    case 7: mOffImage = (Image)RsmPic.GetObject("Favorites-camera");
                        mOnImage = (Image)RsmPic.GetObject("Favorites-camera-PRESSED");
                        break;
                    case 9: mOffImage = (Image)RsmPic.GetObject("Favorites-clocks");
                        mOnImage = (Image)RsmPic.GetObject("Favorites-clocks-PRESSED");
                        break;
		        }
            }
        }

        /// <summary>
        /// Defaults match icon code 2, so Initialize can size the control before Icon is applied.
        /// </summary>
        private Image mOnImage = (Image)RsmPic.GetObject("Home-devices-PRESSED");
        private Image mOffImage = (Image)RsmPic.GetObject("Home-devices");

        private bool mIconChanging = false;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public AURUS_TFT_Icon_RadioButton()
        {
            Initialize(2);
        }
        void Initialize(int icon)
        {
            InitializeComponent();

            Height = mOnImage.Height;
            Width = mOnImage.Width;

            BackColor = System.Drawing.Color.Transparent;
            
            Icon = icon;
            CheckedChanged += new EventHandler(AURUS_TFT_Icon_RadioButton_CheckedChanged);
        }

        /// <summary>
        /// A checked change swaps the drawn picture, so the parent bitmap must be redrawn. Refresh
        /// paints at once, and the flag sends OnPaintBackground to the parent.
        /// </summary>
        void AURUS_TFT_Icon_RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            mIconChanging = true;
            Refresh();
        }

        #region Overrides

        protected override void OnMouseClick(MouseEventArgs e)
        {
            // Inside the diamond the normal click runs, which lets the RadioButton check itself.
            // Outside it, the point is converted to screen coordinates and offered to the other
            // controls. The parent must be a RenderPanel.
            if (CheckPerformClickAtLocalPoint(e.Location))
            {
                base.OnMouseClick(e);
            }
            else
            {
                ((RenderPanel)Parent).PerformClickAtPoint(this, this.PointToScreen(e.Location));
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // The proposed size is ignored; the result is always the off picture's size.
            return new Size(mOffImage.Width, mOffImage.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(Color.Transparent); //clear background
            this.OnPaintBackground(e);
            DrawImages(e.Graphics, 0, 0);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (mIconChanging) //itemchanging
            {
                mIconChanging = false;
                //Tell parent to refresh
                ((RenderPanel)Parent).PaintToBitmap(null, true);
            }

            base.OnPaintBackground(e);
        }

        #endregion

        #region IRenderedControl Members

        public void DrawImages(Graphics g, int x, int y)
        {
            if (Checked) g.DrawImage(mOnImage, new Point(x,y));
            else g.DrawImage(mOffImage, new Point(x,y));
        }

        public void PaintToBitmap(Graphics g, IRenderedControl activeControl)
        {
            // Draws at Left and Top because g is the parent's bitmap. This method does not check
            // Visible.
            DrawImages(g, Left, Top);
        }

        public bool CheckPerformClickAtPoint(Point Screenpoint)
        {
            // Clicks itself if the point falls in its diamond, but returns false even then, so the
            // parent goes on offering the point to the remaining controls.
            if (CheckPerformClickAtLocalPoint(this.PointToClient(Screenpoint)))
            {
                PerformClick();
            }
            return false;
        }
        /// <summary>
        /// Static, so the diamond is built once from the size of whichever instance first tests a
        /// click, and every instance then uses that region.
        /// </summary>
        private static Region R = null;
        private bool CheckPerformClickAtLocalPoint(Point point)
        {
            if (R == null)
            {
                // The edges join the midpoints of the sides. For an 80 by 60 button the corners
                // are (0,30), (40,60), (80,30) and (40,0); the centre (40,30) is inside and (5,5)
                // is not.
                GraphicsPath RG = new GraphicsPath();
		        RG.AddLine(new Point(0, Height / 2), new Point(Width / 2, Height));
		        RG.AddLine(new Point(Width / 2, Height),new Point(Width, Height / 2));
		        RG.AddLine(new Point(Width, Height / 2),new Point(Width / 2, 0));
		        RG.AddLine(new Point(Width / 2, 0),new Point(0, Height / 2));
                R = new Region(RG);
            }

            return R.IsVisible(point);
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
            if (AutoSize)
            {
                this.Width = mOffImage.Width;
                this.Height = mOffImage.Height;
            }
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
