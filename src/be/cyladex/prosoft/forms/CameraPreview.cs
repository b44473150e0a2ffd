/*
 * Previews a camera stream. Assigning BitmapProvider subscribes to its VideoStream, and each frame
 * replaces the picture. An error or the end of the stream swaps the picture for a text message.
 * The info label stays visible until the first frame arrives.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reactive.Linq;
using System.Windows.Forms;
using VideoImageProvider;

namespace be.cyladex.prosoft.forms
{
    public class CameraPreview : Form
    {
        private IBitmapProvider _bitmapProvider;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.PictureBox pctPreview;
        private System.Windows.Forms.Label lblInfo;

        public IBitmapProvider BitmapProvider
        {
            get { return _bitmapProvider; }
            // The value must not be null. Each assignment adds another subscription and does not
            // remove earlier ones.
            set
            {
                _bitmapProvider = value;
                value.VideoStream.Subscribe(HandleNewImage, HandleError, HandleComplete);
            }
        }

        public CameraPreview()
        {
            InitializeComponent();
        }

        private void HandleNewImage(Bitmap image)
        {
            pctPreview.Image = image;
            // Runs only on the first frame after the label was shown. The label leaves the outer
            // table, and adding pctPreview to tableLayoutPanel1 moves it out of tableLayoutPanel2,
            // where the designer placed it.
            if (lblInfo.Visible)
            {
                lblInfo.Visible = false;
                tableLayoutPanel1.Controls.Remove(lblInfo);
                tableLayoutPanel1.Controls.Remove(pctPreview);
                tableLayoutPanel1.Controls.Add(pctPreview);
                tableLayoutPanel1.Refresh();
                pctPreview.Refresh();
            }
        }

        private void HandleComplete()
        {
            // Puts the label back into the outer table and clears the picture.
            lblInfo.Text = "Stream ended";
            tableLayoutPanel1.Controls.Add(lblInfo);
            lblInfo.Visible = true;
            pctPreview.Image = null;
            tableLayoutPanel1.Refresh();
        }

        private void HandleError(Exception ex)
        {
            // Shows the exception message in place of the picture, the same way HandleComplete
            // shows its text.
            lblInfo.Text = ex.Message;
            tableLayoutPanel1.Controls.Add(lblInfo);
            lblInfo.Visible = true;
            pctPreview.Image = null;
            tableLayoutPanel1.Refresh();
        }

        /// <summary>  
        /// Clean up any resources being used. 
        /// </summary> 
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CameraPreview));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.pctPreview = new System.Windows.Forms.PictureBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblInfo, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.pctPreview, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // pctPreview
            // 
            this.pctPreview.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.pctPreview, "pctPreview");
            this.pctPreview.Name = "pctPreview";
            this.tableLayoutPanel2.SetRowSpan(this.pctPreview, 2);
            this.pctPreview.TabStop = false;
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.BackColor = System.Drawing.Color.Black;
            this.lblInfo.ForeColor = System.Drawing.Color.White;
            this.lblInfo.Name = "lblInfo";
            // 
            // CameraPreview
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CameraPreview";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pctPreview)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
