namespace be.cyladex.prosoft.forms.gui
{
    partial class AurusSenseSensorBtn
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AurusSenseSensorBtn));
            this.SuspendLayout();
            // 
            // AurusSenseSensorBtn
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AurusSenseSensorBtn";
            this.ResumeLayout(false);
        }
    }
}
