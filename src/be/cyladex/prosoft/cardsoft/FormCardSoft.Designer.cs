namespace be.cyladex.prosoft.cardsoft
{
    partial class FormCardSoft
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCardSoft));
            this.okCancelPanel1 = new be.cyladex.nbtbase.usercontrols.OKCancelPanel();
            this.accesRuleVisual1 = new be.cyladex.prosoft.cardsoft.AccessRuleListVisual();
            this.SuspendLayout();
            // 
            // okCancelPanel1
            // 
            resources.ApplyResources(this.okCancelPanel1, "okCancelPanel1");
            this.okCancelPanel1.CancelVisible = true;
            this.okCancelPanel1.Name = "okCancelPanel1";
            // 
            // accesRuleVisual1
            // 
            resources.ApplyResources(this.accesRuleVisual1, "accesRuleVisual1");
            this.accesRuleVisual1.Name = "accesRuleVisual1";
            // 
            // FormCardSoft
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.accesRuleVisual1);
            this.Controls.Add(this.okCancelPanel1);
            this.MinimizeBox = false;
            this.Name = "FormCardSoft";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private AccessRuleListVisual accesRuleVisual1;
        private be.cyladex.nbtbase.usercontrols.OKCancelPanel okCancelPanel1;
    }
}
