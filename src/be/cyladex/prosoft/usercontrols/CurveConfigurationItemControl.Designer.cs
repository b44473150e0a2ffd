namespace be.cyladex.prosoft.usercontrols
{
    partial class CurveConfigurationItemControl
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurveConfigurationItemControl));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.txtKelvin = new System.Windows.Forms.TextBox();
            this.pnlTcPlaceHolder = new System.Windows.Forms.Panel();
            this.dtStartTime = new System.Windows.Forms.DateTimePicker();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblTitle, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtKelvin, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnlTcPlaceHolder, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.dtStartTime, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // txtKelvin
            // 
            resources.ApplyResources(this.txtKelvin, "txtKelvin");
            this.txtKelvin.Name = "txtKelvin";
            // 
            // pnlTcPlaceHolder
            // 
            resources.ApplyResources(this.pnlTcPlaceHolder, "pnlTcPlaceHolder");
            this.pnlTcPlaceHolder.Name = "pnlTcPlaceHolder";
            this.pnlTcPlaceHolder.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlTcPlaceHolder_Paint);
            this.pnlTcPlaceHolder.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnlTcPlaceHolder_MouseClick);
            // 
            // dtStartTime
            // 
            resources.ApplyResources(this.dtStartTime, "dtStartTime");
            this.dtStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtStartTime.MaxDate = new System.DateTime(2000, 1, 3, 0, 0, 0, 0);
            this.dtStartTime.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtStartTime.Name = "dtStartTime";
            this.dtStartTime.ShowUpDown = true;
            this.dtStartTime.Value = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dtStartTime.ValueChanged += new System.EventHandler(this.dtStartTime_ValueChanged);
            // 
            // CurveConfigurationItemControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "CurveConfigurationItemControl";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.DateTimePicker dtStartTime;
        private System.Windows.Forms.TextBox txtKelvin;
        private System.Windows.Forms.Panel pnlTcPlaceHolder;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
