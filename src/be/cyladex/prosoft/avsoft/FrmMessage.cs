/*
 * Borderless status form that shows a localized message from a resource table above a progress bar
 * advanced by a timer. Callers pick a message through the Show methods; ShowReadyToRecord and
 * ShowCodeReceived run their work on the UI thread via Invoke, while the other two set controls on
 * the calling thread. The shared Val counter links the timer to OnPaint, which draws the border. A
 * right click raises CancelCommunicationEvent to subscribers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;

using be.cyladex.resources.Resources;

namespace be.cyladex.prosoft.avsoft
{
    public class FrmMessage : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label LblProgress;
        public System.Windows.Forms.Timer TmrProgress;
        public System.Windows.Forms.ProgressBar BarProgress;

        /// <summary>
        /// Starts at -10 so the first ticks leave the bar alone: after six ticks Val is -4, which
        /// passes the -5 test in OnPaint and turns the border red.
        /// </summary>
        public int Val = -10;
        
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        ResourceManager RmTxt; 
        public event EventHandler CancelCommunicationEvent;
        public FrmMessage()
        {

            //
            // Required for Windows Form Designer support
            //
            
            InitializeComponent();
		    RmTxt = new ResourceManager("be.cyladex.resources.Resources.IRSoftRes", typeof(ProsoftNames).Assembly);
            MouseClick         += new MouseEventHandler(FrmMessage_MouseClick);

		}
        private void FrmMessage_MouseClick(object sender, MouseEventArgs e)
        {
             if(e.Button== MouseButtons.Right)
             {
                 // Raised only when a handler is attached, so a right click with no subscriber
                 // does nothing.
                 if (CancelCommunicationEvent != null) CancelCommunicationEvent(this, new EventArgs());
              }

        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
	        // Stops the timer first so no Tick can touch controls that are being disposed.
	        TmrProgress.Stop();
   	        base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.TmrProgress = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.BarProgress = new System.Windows.Forms.ProgressBar();
            this.LblProgress = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TmrProgress
            // 
            this.TmrProgress.Tick += new System.EventHandler(this.TmrProgress_Tick);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.BarProgress);
            this.panel1.Controls.Add(this.LblProgress);
            this.panel1.Location = new System.Drawing.Point(8, 8);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(376, 88);
            this.panel1.TabIndex = 0;
            // 
            // BarProgress
            // 
            this.BarProgress.Location = new System.Drawing.Point(4, 64);
            this.BarProgress.Maximum = 90;
            this.BarProgress.Name = "BarProgress";
            this.BarProgress.Size = new System.Drawing.Size(360, 16);
            this.BarProgress.TabIndex = 1;
            // 
            // LblProgress
            // 
            this.LblProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F);
            this.LblProgress.Location = new System.Drawing.Point(8, 12);
            this.LblProgress.Name = "LblProgress";
            this.LblProgress.Size = new System.Drawing.Size(356, 44);
            this.LblProgress.TabIndex = 0;
            this.LblProgress.Text = "-";
            this.LblProgress.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // FrmMessage
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(392, 104);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmMessage";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmMessage";
            this.Load += new System.EventHandler(this.FrmMessage_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
        



        private void FrmMessage_Load(object sender, EventArgs e)
        {
          }
       private void TmrProgress_Tick(object sender, EventArgs e)
        {
             Val++;
            // Only values 1 to 89 are written, within the bar's Maximum of 90; once Val reaches 90
            // the bar stays at 89.
            if (Val < 90 && Val > 0) BarProgress.Value = Val;
            Application.DoEvents(); 
            // Forces OnPaint, so the border colour follows the new Val.
            this.Refresh(); 
        }

       protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Pen pen;
            if (Val > -5) pen = new Pen(Color.Red, 10); else pen = new Pen(Color.Black, 3);
            // The fifth point repeats the origin to close the outline.
            Point[] points = new Point[5];
            points[0] = new Point(0, 0);
            points[1] = new Point(Size.Width, 0);
            points[2] = new Point(Size.Width, Size.Height);
            points[3]= new Point(0,Size.Height);
             points[4] = new Point(0, 0);
            g.DrawLines(pen, points);
           
        }

        internal void ShowReadyToRecord()
        {
            // Invoke blocks the caller until the UI thread has run this block.
            this.Invoke(new Action(() =>
            {
                TmrProgress.Enabled = true;
                LblProgress.Text = RmTxt.GetString("press_remote_control_nownow");
                 ShowForm();
            }));
          
        }

        internal void ShowConnectingToInterface()
        {
            LblProgress.Text = RmTxt.GetString("connecting_to_interface");
               ShowForm();
          
        }

        private void ShowForm()
        {
            Show();
            // Lets the form paint at once even if the caller keeps the thread busy.
            Application.DoEvents();
        }

        internal void ShowCodeReceived()
        {
            this.Invoke(new Action(() =>
           {
               LblProgress.Text = RmTxt.GetString("received_code");
               ShowForm();
           }));
        }

        internal void ShowSavingIRDB()
        {

            TmrProgress.Interval = 20;
            LblProgress.Font = new Font("Arial", 12, FontStyle.Bold);
            LblProgress.Text = RmTxt.GetString("saving_database") + "  custom.irdb";

        }
    }
}
