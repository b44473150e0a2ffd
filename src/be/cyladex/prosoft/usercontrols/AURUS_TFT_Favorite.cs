/*
 * Implements one favorite tile. It is a button that shows an icon picture and a text-plate
 * picture, holds a text box for the label, and opens a menu of icon choices when clicked.
 * SetVisual loads the icon and text from a FavoriteVisual, and user edits are written back into
 * that same object. The tile draws itself in its own paint and also into the parent panel's
 * composed bitmap through PaintToBitmap. An icon change sets a flag, and the next background paint
 * then asks the AURUS_TFT_Favorites parent to redraw every child.
 */
using be.cyladex.aurustft.table;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Windows.Forms;

namespace be.cyladex.prosoft.usercontrols
{
    public class AURUS_TFT_Favorite : Button, guitable.guitable.IRenderedControl
    {
        private static ResourceManager RsmPic = new ResourceManager("be.cyladex.resources.Resources.Pictures", typeof(resources.Resources.ProsoftNames).Assembly);
        private ResourceManager RsmName = new ResourceManager("be.cyladex.resources.Resources.ProsoftNames", typeof(resources.Resources.ProsoftNames).Assembly);


        private ContextMenuStrip cmsIcons;

        private TextBox mTextBox = new TextBox();
        
        /// <summary>
        /// Assigned by SetVisual. The text and icon handlers write into it, so it must be set
        /// before the user edits the text or picks an icon.
        /// </summary>
        private FavoriteVisual mVisual;
        private int mIcon;

        /// <summary>
        /// The defaults match icon code 2 and the left layout, so Initialize can size the control
        /// from them before Icon and IsLeft are applied.
        /// </summary>
        private Image mIconImage = (Image)RsmPic.GetObject("Favorites-devices");
        private Image mTextImage = (Image)RsmPic.GetObject("Favorites-left");

        private bool mLeft;
        private int mXicon = 0;
        private int mXtext = 0;
        private int mYtext = 0;

        /// <summary>
        /// Set when the icon changes. The next OnPaintBackground clears it.
        /// </summary>
        private bool mIconChanging = false;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public int Icon
        {
            get { return mIcon; }
            set
            {
                // Only a real change reloads the picture and asks for a parent redraw. Codes not
                // listed, such as 8, keep the previous picture, although mIcon still takes the new
                // value.
                if (mIcon != value)
                {
                    mIconChanging = true; //send refresh to parent

                    mIcon = value;
                    switch (mIcon)
	                {
                        case 6: mIconImage = (Image)RsmPic.GetObject("Favorites-audio"); break;
                        case 1: mIconImage = (Image)RsmPic.GetObject("Favorites-lights"); break;
                        case 2: mIconImage = (Image)RsmPic.GetObject("Favorites-devices"); break;
                        case 3: mIconImage = (Image)RsmPic.GetObject("Favorites-moods"); break;
                        case 4: mIconImage = (Image)RsmPic.GetObject("Favorites-motors"); break;
                        case 5: mIconImage = (Image)RsmPic.GetObject("Favorites-sensors"); break;
                        case 10: mIconImage = (Image)RsmPic.GetObject("Favorites-thermostat"); break;
                        case 11: mIconImage = (Image)RsmPic.GetObject("Favorites-energybalance"); break;
                        case 7: mIconImage = (Image)RsmPic.GetObject("Favorites-camera"); break;
                        case 9: mIconImage = (Image)RsmPic.GetObject("Favorites-clocks"); break;
	                }
                    this.Refresh();
                }
            }
        }
        public bool IsLeft
        {
            get { return mLeft; }    
            set
            {
                mLeft = value;
                // Left layout: icon at x 0, text plate at x 64, and the text box right-aligned
                // with a 30-pixel margin. With a width of 211 and a box width of 80, the box lands
                // at x 101. The right layout mirrors this and puts the icon flush right, using the
                // icon picture's width at this moment.
                if (mLeft)
                {
                    mTextImage = (Image)RsmPic.GetObject("Favorites-left");
                    mXtext = 64;
                    mXicon = 0;
                    mTextBox.Left = this.Width -30 - mTextBox.Width;
                }
                else
                {
                    mTextImage = (Image)RsmPic.GetObject("Favorites-right");
                    mXicon = this.Width - mIconImage.Width;
                    mXtext = 0;
                    mTextBox.Left = 30;
                }
                Refresh();
            }
        }

        public AURUS_TFT_Favorite()
        {
            Initialize(true, 2);
        }

        /// <summary>
        /// Order matters. The height comes from the default icon picture before mYtext and the text
        /// box top are centred on it. The box width is set before IsLeft, which places the box
        /// using that width. Icon is applied last; mIcon starts at 0, so passing 2 counts as a
        /// change and sets the redraw flag.
        /// </summary>
        private void Initialize(bool left, int icon)
        {
            InitializeComponent();
            this.Height = mIconImage.Height;
            this.Width = 211;
            mYtext = Height / 2 - mTextImage.Height / 2;

            mTextBox.Width = 80;
            mTextBox.Top = (this.Height / 2) - (mTextBox.Height / 2);
            mTextBox.TextAlign = HorizontalAlignment.Center;
            mTextBox.TextChanged += new EventHandler(mTextBox_TextChanged);

            // The menu order differs from the numeric codes. Each item carries its code in Tag,
            // and ToolStripIcon_Click reads it back.
            cmsIcons = new ContextMenuStrip();
            CreateToolStripItem(1, (Image)RsmPic.GetObject("Favorites-lights-SMALL"), RsmName.GetString("ICON_Light"));
            CreateToolStripItem(2, (Image)RsmPic.GetObject("Favorites-devices-SMALL"), RsmName.GetString("ICON_Device"));
            CreateToolStripItem(3, (Image)RsmPic.GetObject("Favorites-moods-SMALL"), RsmName.GetString("ICON_Mood"));
            CreateToolStripItem(4, (Image)RsmPic.GetObject("Favorites-motors-SMALL"), RsmName.GetString("ICON_Motor"));
            CreateToolStripItem(10, (Image)RsmPic.GetObject("Favorites-thermostat-SMALL"), RsmName.GetString("ICON_Heat"));
            CreateToolStripItem(5, (Image)RsmPic.GetObject("Favorites-sensors-SMALL"), RsmName.GetString("ICON_SENSOR"));
            CreateToolStripItem(6, (Image)RsmPic.GetObject("Favorites-audio-SMALL"),   RsmName.GetString("ICON_AUDIO"));
            CreateToolStripItem(11, (Image)RsmPic.GetObject("Favorites-energybalance-SMALL"), RsmName.GetString("ICON_ENERGY"));
            CreateToolStripItem(7, (Image)RsmPic.GetObject("Favorites-camera-SMALL"), RsmName.GetString("ICON_CAMERA"));
            CreateToolStripItem(9, (Image)RsmPic.GetObject("Favorites-clocks-SMALL"), RsmName.GetString("ICON_CLOCK"));

            

            this.Controls.Add(mTextBox);

            this.BackColor = Color.Transparent;
            this.IsLeft = left;

            Icon = icon;




            MouseClick += new MouseEventHandler(AURUS_TFT_Favorite_MouseClick);
        }

        private void CreateToolStripItem(int icon, Image image, string text)
        {
            ToolStripItem tsi = new ToolStripMenuItem(image);
            tsi.Tag = icon;
            tsi.Text = text;
            tsi.ImageScaling = ToolStripItemImageScaling.None;
            tsi.Click += new EventHandler(ToolStripIcon_Click);
            cmsIcons.Items.Add(tsi);
        }

        private void ToolStripIcon_Click(object sender, EventArgs e)
        {
            // Tag holds the boxed int stored by CreateToolStripItem. The chosen code is also
            // copied into the visual so it is kept.
            Icon = (int)((ToolStripItem)sender).Tag;
            mVisual.mIcon = Icon;
        }

        void AURUS_TFT_Favorite_MouseClick(object sender, MouseEventArgs e)
        {
            cmsIcons.Show((Control)sender, e.Location);
        }

        void mTextBox_TextChanged(object sender, EventArgs e)
        {
            // This also fires when SetVisual assigns the text, which writes the same value back.
            mVisual.mText = mTextBox.Text;
        }

        public void SetVisual(FavoriteVisual fv)
        {
            // mVisual is assigned first, so the Icon setter and the TextChanged handler that the
            // next lines trigger write into this visual.
            mVisual = fv;
            Icon = mVisual.mIcon;
            mTextBox.Text = mVisual.mText;
            mTextBox.ReadOnly = mVisual.mReadOnly;
        }


        #region Overrides
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(Color.Black); //clear background
            this.OnPaintBackground(e);
            DrawImages(e.Graphics,0,0);
            mTextBox.Refresh(); //to make sure the textbox is in foreground
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The parent must be an AURUS_TFT_Favorites. The flag is cleared before the call
            // because the parent's refresh repaints this tile again.
            if (mIconChanging) //itemchanging
            {
                mIconChanging = false;
                //Tell parent to refresh
                ((AURUS_TFT_Favorites)Parent).PaintToBitmap(null, true);
            }

            base.OnPaintBackground(e);
        }

        #endregion

        #region IRenderedControl Membres

        public void PaintToBitmap(Graphics g, guitable.guitable.IRenderedControl activeControl)
        {
            // Draws at the tile's own Left and Top, because g belongs to the parent's bitmap.
            // Hidden tiles are skipped.
            if(Visible) DrawImages(g, Left, Top);
        }

        public void DrawImages(Graphics g, int x, int y)
        {
            g.DrawImage(mIconImage, new Point(x + mXicon, y));
            g.DrawImage(mTextImage, new Point(x + mXtext, y + mYtext));
        }

        public bool CheckPerformClickAtPoint(System.Drawing.Point Screenpoint)
        {
            // Never claims a click, so RenderPanel.PerformClickAtPoint moves on to the next
            // control.
            return false;
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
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
