namespace be.cyladex.prosoft.forms
{
    partial class FormSelectInterfaceItem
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSelectInterfaceItem));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.okCancelPanel1 = new be.cyladex.nbtbase.usercontrols.OKCancelPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tblMainContent = new System.Windows.Forms.TableLayoutPanel();
            this.pnlCheckBoxes = new System.Windows.Forms.Panel();
            this.grbCategories = new System.Windows.Forms.GroupBox();
            this.flpInterfaceTypes = new System.Windows.Forms.FlowLayoutPanel();
            this.lsvInterfaces = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tblMainContent.SuspendLayout();
            this.pnlCheckBoxes.SuspendLayout();
            this.grbCategories.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.okCancelPanel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // okCancelPanel1
            // 
            resources.ApplyResources(this.okCancelPanel1, "okCancelPanel1");
            this.okCancelPanel1.CancelVisible = true;
            ((System.Windows.Forms.Control)this.okCancelPanel1).Name = "okCancelPanel1";
            this.okCancelPanel1.OKButtonText = "OK";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.tblMainContent);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // tblMainContent
            // 
            resources.ApplyResources(this.tblMainContent, "tblMainContent");
            this.tblMainContent.Controls.Add(this.pnlCheckBoxes, 0, 0);
            this.tblMainContent.Controls.Add(this.lsvInterfaces, 0, 0);
            this.tblMainContent.Name = "tblMainContent";
            // 
            // pnlCheckBoxes
            // 
            resources.ApplyResources(this.pnlCheckBoxes, "pnlCheckBoxes");
            this.pnlCheckBoxes.Controls.Add(this.grbCategories);
            this.pnlCheckBoxes.Name = "pnlCheckBoxes";
            // 
            // grbCategories
            // 
            resources.ApplyResources(this.grbCategories, "grbCategories");
            this.grbCategories.Controls.Add(this.flpInterfaceTypes);
            this.grbCategories.Cursor = System.Windows.Forms.Cursors.Default;
            this.grbCategories.Name = "grbCategories";
            this.grbCategories.TabStop = false;
            // 
            // flpInterfaceTypes
            // 
            resources.ApplyResources(this.flpInterfaceTypes, "flpInterfaceTypes");
            this.flpInterfaceTypes.Cursor = System.Windows.Forms.Cursors.Default;
            this.flpInterfaceTypes.Name = "flpInterfaceTypes";
            // 
            // lsvInterfaces
            // 
            this.lsvInterfaces.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            resources.ApplyResources(this.lsvInterfaces, "lsvInterfaces");
            this.lsvInterfaces.FullRowSelect = true;
            this.lsvInterfaces.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lsvInterfaces.HideSelection = false;
            this.lsvInterfaces.MultiSelect = false;
            this.lsvInterfaces.Name = "lsvInterfaces";
            this.lsvInterfaces.UseCompatibleStateImageBehavior = false;
            this.lsvInterfaces.View = System.Windows.Forms.View.Details;
            this.lsvInterfaces.SelectedIndexChanged += new System.EventHandler(this.lsbInterfaces_SelectedIndexChanged);
            this.lsvInterfaces.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lsvInterfaces_MouseDoubleClick);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // FormSelectInterfaceItem
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MinimizeBox = false;
            this.Name = "FormSelectInterfaceItem";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.tblMainContent.ResumeLayout(false);
            this.tblMainContent.PerformLayout();
            this.pnlCheckBoxes.ResumeLayout(false);
            this.pnlCheckBoxes.PerformLayout();
            this.grbCategories.ResumeLayout(false);
            this.grbCategories.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private be.cyladex.nbtbase.usercontrols.OKCancelPanel okCancelPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tblMainContent;
        private System.Windows.Forms.ListView lsvInterfaces;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Panel pnlCheckBoxes;
        private System.Windows.Forms.GroupBox grbCategories;
        private System.Windows.Forms.FlowLayoutPanel flpInterfaceTypes;
    }
}
