namespace be.cyladex.nbtfile.usercontrols
{
    partial class InfoTextBox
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoTextBox));
            this.internalInfoTextBox1 = new InternalInfoTextBox();
            this.SuspendLayout();
            // 
            // internalInfoTextBox1
            // 
            resources.ApplyResources(this.internalInfoTextBox1, "internalInfoTextBox1");
            this.internalInfoTextBox1.ForeColor = System.Drawing.Color.Gray;
            this.internalInfoTextBox1.Name = "internalInfoTextBox1";
            this.internalInfoTextBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.internalInfoTextBox1_KeyPress);
            // 
            // InfoTextBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.internalInfoTextBox1);
            this.Name = "InfoTextBox";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private InternalInfoTextBox internalInfoTextBox1;
    }
}
