namespace be.cyladex.prosoft.forms
{
    partial class FormSelectRoom
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSelectRoom));
            this.roomSelector1 = new be.cyladex.prosoft.usercontrols.RoomSelector();
            this.okCancelPanel1 = new be.cyladex.nbtbase.usercontrols.OKCancelPanel();
            this.SuspendLayout();
            // 
            // roomSelector1
            // 
            resources.ApplyResources(this.roomSelector1, "roomSelector1");
            this.roomSelector1.Name = "roomSelector1";
            // 
            // okCancelPanel1
            // 
            resources.ApplyResources(this.okCancelPanel1, "okCancelPanel1");
            ((System.Windows.Forms.Control)this.okCancelPanel1).Name = "okCancelPanel1";
            // 
            // FormSelectRoom
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.roomSelector1);
            this.Controls.Add(this.okCancelPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSelectRoom";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private be.cyladex.nbtbase.usercontrols.OKCancelPanel okCancelPanel1;
        private be.cyladex.prosoft.usercontrols.RoomSelector roomSelector1;
    }
}
