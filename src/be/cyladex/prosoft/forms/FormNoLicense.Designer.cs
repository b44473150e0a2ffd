namespace be.cyladex.prosoft.forms
{
    partial class FormNoLicense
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormNoLicense));
            this.lblNoLicFor = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblNoLicFor
            // 
            resources.ApplyResources(this.lblNoLicFor, "lblNoLicFor");
            this.lblNoLicFor.Name = "lblNoLicFor";
            // 
            // FormNoLicense
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblNoLicFor);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormNoLicense";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.Label lblNoLicFor;
    }
}
