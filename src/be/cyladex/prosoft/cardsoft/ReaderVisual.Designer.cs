namespace be.cyladex.prosoft.cardsoft
{
    partial class ReaderVisual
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReaderVisual));
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.grbReader = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.grbAccess = new System.Windows.Forms.GroupBox();
            this.chbUserHasAccess = new System.Windows.Forms.CheckBox();
            this.grbCondition = new System.Windows.Forms.GroupBox();
            this.fncSelectorCondition = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.grbFunction = new System.Windows.Forms.GroupBox();
            this.fncSelectorFunction = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.grbReader.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.grbAccess.SuspendLayout();
            this.grbCondition.SuspendLayout();
            this.grbFunction.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // grbReader
            // 
            resources.ApplyResources(this.grbReader, "grbReader");
            this.grbReader.Controls.Add(this.flowLayoutPanel2);
            this.grbReader.Controls.Add(this.flowLayoutPanel1);
            this.grbReader.Name = "grbReader";
            this.grbReader.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.grbAccess);
            this.flowLayoutPanel1.Controls.Add(this.grbCondition);
            this.flowLayoutPanel1.Controls.Add(this.grbFunction);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // grbAccess
            // 
            resources.ApplyResources(this.grbAccess, "grbAccess");
            this.grbAccess.Controls.Add(this.chbUserHasAccess);
            this.grbAccess.Name = "grbAccess";
            this.grbAccess.TabStop = false;
            // 
            // chbUserHasAccess
            // 
            resources.ApplyResources(this.chbUserHasAccess, "chbUserHasAccess");
            this.chbUserHasAccess.Name = "chbUserHasAccess";
            this.chbUserHasAccess.UseVisualStyleBackColor = true;
            // 
            // grbCondition
            // 
            resources.ApplyResources(this.grbCondition, "grbCondition");
            this.grbCondition.Controls.Add(this.fncSelectorCondition);
            this.grbCondition.Name = "grbCondition";
            this.grbCondition.TabStop = false;
            // 
            // fncSelectorCondition
            // 
            this.fncSelectorCondition.ColorVisible = false;
            this.fncSelectorCondition.DelayVisible = true;
            this.fncSelectorCondition.FadeEnabled = false;
            this.fncSelectorCondition.LayOut = "Condition";
            this.fncSelectorCondition.LevelVisible = true;
            resources.ApplyResources(this.fncSelectorCondition, "fncSelectorCondition");
            this.fncSelectorCondition.Name = "fncSelectorCondition";
            // 
            // grbFunction
            // 
            resources.ApplyResources(this.grbFunction, "grbFunction");
            this.grbFunction.Controls.Add(this.fncSelectorFunction);
            this.grbFunction.Name = "grbFunction";
            this.grbFunction.TabStop = false;
            // 
            // fncSelectorFunction
            // 
            this.fncSelectorFunction.ColorVisible = false;
            this.fncSelectorFunction.DelayVisible = true;
            this.fncSelectorFunction.FadeEnabled = false;
            this.fncSelectorFunction.LayOut = "Condition_Like";
            this.fncSelectorFunction.LevelVisible = true;
            resources.ApplyResources(this.fncSelectorFunction, "fncSelectorFunction");
            this.fncSelectorFunction.Name = "fncSelectorFunction";
            // 
            // ReaderVisual
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grbReader);
            this.Name = "ReaderVisual";
            this.grbReader.ResumeLayout(false);
            this.grbReader.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.grbAccess.ResumeLayout(false);
            this.grbAccess.PerformLayout();
            this.grbCondition.ResumeLayout(false);
            this.grbFunction.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.GroupBox grbReader;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.GroupBox grbCondition;
        private be.cyladex.nbtfile.usercontrols.FncSelector fncSelectorCondition;
        private System.Windows.Forms.GroupBox grbFunction;
        private be.cyladex.nbtfile.usercontrols.FncSelector fncSelectorFunction;
        private System.Windows.Forms.GroupBox grbAccess;
        private System.Windows.Forms.CheckBox chbUserHasAccess;
    }
}
