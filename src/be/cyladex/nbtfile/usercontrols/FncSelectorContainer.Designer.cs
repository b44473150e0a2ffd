namespace be.cyladex.nbtfile.userControls
{
    partial class FncSelectorContainer
    {
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // FncSelectorContainer
            // 
            this.Name = "FncSelectorContainer";
            this.ResumeLayout(false);

        }
    }
}
