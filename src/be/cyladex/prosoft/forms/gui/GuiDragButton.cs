/*
 * Draws a single image on a transparent, double-buffered control and passes its drag-and-drop
 * events on to FormMain, so a drag can continue over the image itself. SetImage supplies the
 * picture and the size, and SetMouse stores the point where the image was grabbed and repaints.
 * DragOver subtracts that grab offset from the cursor position before calling
 * FormMain.panel_DragOver. The IRenderedControl members paint nothing and never report a click.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.guitable.guitable;

namespace be.cyladex.prosoft.forms.gui
{
    public class GuiDragButton : UserControl, IRenderedControl
    {
        private FormMain FrmMain;
        private RasteredImagePanel pnlGUI;
        /// <summary>
        /// Offset of the grab point within the image, set by SetMouse.
        /// </summary>
        private int xCor;
        private int yCor;
        private Image mImage;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public GuiDragButton(FormMain parent, RasteredImagePanel pg)
        {
            FrmMain = parent;
            pnlGUI = pg;
            InitializeComponent();
            // Runs after InitializeComponent, so the transparent colour replaces the designer's
            // BackColor.
            BorderStyle = System.Windows.Forms.BorderStyle.None;
            BackColor = Color.Transparent;
            DoubleBuffered = true;
        }

        public void SetImage(Image img, Size size)
        {
            mImage = img;
            Size = size;
        }

        public void SetMouse(int x, int y)
        {
            xCor = x;
            yCor = y;
            Refresh();
        }

        private void FormDrag_DragDrop(object sender, DragEventArgs e)
        {
            FrmMain.panel_DragDrop(sender, e);
        }

        private void FormDrag_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts any effect the drag source allows, so the drag is not refused while the
            // cursor is over this control.
            e.Effect = e.AllowedEffect;
        }

        private void FormDrag_DragOver(object sender, DragEventArgs e)
        {
            // Converts the cursor position to the image's top-left corner. A cursor at (500,300)
            // with a grab offset of (20,10) passes (480,290).
            FrmMain.panel_DragOver(sender, new Point(e.X - xCor, e.Y - yCor));
        }

        private void FormDrag_DragLeave(object sender, EventArgs e)
        {
            FrmMain.panel_DragLeave();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            OnPaintBackground(e);
            // mImage must already be set through SetImage, since a null image cannot be drawn.
            e.Graphics.DrawImage(mImage, 0, 0);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }

        #region IRenderedControl Members

        public void PaintToBitmap(Graphics g, IRenderedControl activeControl)
        {
        }

        public bool CheckPerformClickAtPoint(Point Screenpoint)
        {
            return false;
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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GuiDragButton));
            this.SuspendLayout();
            // 
            // GuiDragButton
            // 

            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.Name = "GuiDragButton";
            this.DragDrop += new DragEventHandler(FormDrag_DragDrop);
            this.DragEnter += new DragEventHandler(FormDrag_DragEnter);
            this.DragOver += new DragEventHandler(FormDrag_DragOver);
            this.DragLeave += new EventHandler(FormDrag_DragLeave);

            this.ResumeLayout(false);
        }
        #endregion
    }
}
