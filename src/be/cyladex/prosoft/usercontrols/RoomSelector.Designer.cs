namespace be.cyladex.prosoft.usercontrols
{
    partial class RoomSelector
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RoomSelector));
            this.dtgRooms = new be.cyladex.nbtfile.userControls.MultiCheckDataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dtgRooms)).BeginInit();
            this.SuspendLayout();
            // 
            // dtgRooms
            // 
            this.dtgRooms.AllowUserToAddRows = false;
            this.dtgRooms.AllowUserToDeleteRows = false;
            this.dtgRooms.AllowUserToResizeColumns = false;
            this.dtgRooms.AllowUserToResizeRows = false;
            this.dtgRooms.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dtgRooms.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtgRooms.ColumnHeadersVisible = false;
            resources.ApplyResources(this.dtgRooms, "dtgRooms");
            this.dtgRooms.Name = "dtgRooms";
            this.dtgRooms.RowHeadersVisible = false;
            this.dtgRooms.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // RoomSelector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dtgRooms);
            this.Name = "RoomSelector";
            ((System.ComponentModel.ISupportInitialize)(this.dtgRooms)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private be.cyladex.nbtfile.userControls.MultiCheckDataGridView dtgRooms;
    }
}
