namespace be.cyladex.prosoft.usercontrols
{
    partial class EnergySensorSelector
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnergySensorSelector));
            this.dtgSensors = new be.cyladex.nbtfile.userControls.MultiCheckDataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dtgSensors)).BeginInit();
            this.SuspendLayout();
            // 
            // dtgSensors
            // 
            this.dtgSensors.AllowUserToAddRows = false;
            this.dtgSensors.AllowUserToDeleteRows = false;
            this.dtgSensors.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtgSensors.ColumnHeadersVisible = false;
            resources.ApplyResources(this.dtgSensors, "dtgSensors");
            this.dtgSensors.Name = "dtgSensors";
            this.dtgSensors.RowHeadersVisible = false;
            this.dtgSensors.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dtgSensors.CurrentCellDirtyStateChanged += new System.EventHandler(this.dtgSensors_CurrentCellDirtyStateChanged);
            // 
            // EnergySensorSelector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dtgSensors);
            this.Name = "EnergySensorSelector";
            ((System.ComponentModel.ISupportInitialize)(this.dtgSensors)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private be.cyladex.nbtfile.userControls.MultiCheckDataGridView dtgSensors;
    }
}
