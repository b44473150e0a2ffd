/*
 * Start dialog that opens an existing project, opens one as a template, opens one from locations
 * or creates a new project, always through the FormMain passed in. The form has no control box, so
 * it closes only through its own action handlers. The location button follows the cloud service's
 * IsAvailable value through a PropertyChanged subscription, which is made in the constructor and
 * removed in OnClosed. DisableForm and EnableForm turn all six buttons off and on together, and
 * the _isEnabled flag keeps availability events from overriding a disabled state.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using be.cyladex.resources.Resources;
using be.cyladex.nbtbase.constants;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Summary description for FormOpen.
    /// </summary>
    public class FormOpen : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Owner form; every button handler delegates its work here and then closes this dialog.
        /// </summary>
        FormMain FrmMain;
        private Button btnOpen;
        private GroupBox grbOpenActions;
        private Button btnOpenLocation;
        private Button btnOpenAsTemplate;
        private GroupBox grbNewActions;
        private Button btnNewPicos;
        private Button btnNewCompact;
        private Button btnNewMicros;

        /// <summary>
        /// False from DisableForm until EnableForm.
        /// </summary>
        private bool _isEnabled = true;

        public FormOpen(FormMain parent)
        {
            InitializeComponent();
            // Must be set before the next line, which reads its title string from FrmMain.RsmPro.
            FrmMain = parent;
            // Assigned after InitializeComponent, so it replaces the title that ApplyResources set
            // on the form.
            Text = "CYLADEX " + FrmMain.RsmPro.GetString("Domotic_System");

            WorkspaceContext.Current.CloudAvailabilityService.PropertyChanged += CloudAvailabilityService_PropertyChanged;
            // Called once directly so the location button starts in the current availability
            // state.
            CloudAvailabilityService_PropertyChanged(this, new PropertyChangedEventArgs("IsAvailable"));
        }

        private void btnOpen_Click(object sender, System.EventArgs e)
        {
            // Closes unconditionally after OpenNBT, unlike the locations path, which checks
            // whether a table was loaded.
            FrmMain.Activate();
            FrmMain.OpenNBT();
            Close();
        }

        private void btnOpenAsTemplate_Click(object sender, EventArgs e)
        {
            FrmMain.OpenAsTemplate();
            Close();
        }
        private void btnNewMicros_Click(object sender, System.EventArgs e)
        {
            NewFile((int)SYSTEMS.MICROS);
        }
        /// <summary>
        /// Wired to btnNewCompact in InitializeComponent, and creates a project with the
        /// SYSTEMS.NANOS constant.
        /// </summary>
        private void btnNewDOIP_Click(object sender, System.EventArgs e)
        {
            NewFile((int)SYSTEMS.NANOS);
        }
        private void btnNewPicos_Click(object sender, System.EventArgs e)
        {
            NewFile((int)SYSTEMS.PICOS);
        }

        /// <summary>
        /// Shared by the three new-project buttons; only the system constant differs.
        /// </summary>
        private void NewFile(int system)
        {
            FrmMain.Activate();
            FrmMain.NewNBT(system);
            Close();
        }

        /// <summary>
        /// Sets the flag first, then turns off the same six buttons that EnableForm turns back on.
        /// </summary>
        public void DisableForm()
        {
            _isEnabled = false;
            btnOpenAsTemplate.Enabled = false;
            btnOpenLocation.Enabled = false;
            btnOpen.Enabled = false;
            btnNewMicros.Enabled = false;
            btnNewPicos.Enabled = false;
            btnNewCompact.Enabled = false;
        }
        public void EnableForm()
        {
            _isEnabled = true;
            btnOpenAsTemplate.Enabled = true;
            // Reads IsCloudBackendAvailable from the workspace, while the event handler reads
            // CloudAvailabilityService.IsAvailable.
            if (WorkspaceContext.Current.IsCloudBackendAvailable)
                btnOpenLocation.Enabled = true;
            else
                btnOpenLocation.Enabled = false;
            btnOpen.Enabled = true;
            btnNewMicros.Enabled = true;
            btnNewPicos.Enabled = true;
            btnNewCompact.Enabled = true;
        }

        private void btnLocations_Click(object sender, EventArgs e)
        {
            // All buttons are disabled before the locations form opens. If no table is loaded
            // afterwards, nothing was opened and the dialog becomes usable again; otherwise it
            // closes.
            DisableForm();
            FrmMain.OpenLocationsForm();
            // A null table after the locations form returns is taken as nothing having been
            // opened.
            if (WorkspaceContext.Current.DoipTableManager.DoipTable == null)
                EnableForm();
            else
                Close();
        }

        private void CloudAvailabilityService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property names from the service are ignored.
            if (e.PropertyName != "IsAvailable")
                return;

            // While DisableForm is in effect, availability changes must not re-enable the location
            // button; EnableForm sets it again.
            if (_isEnabled)
            {
                // The event can be raised off the UI thread, so the change is marshalled onto it.
                if (InvokeRequired)
                    Invoke(new Action(() => btnOpenLocation.Enabled = WorkspaceContext.Current.CloudAvailabilityService.IsAvailable));
                else
                    btnOpenLocation.Enabled = WorkspaceContext.Current.CloudAvailabilityService.IsAvailable;
            }
        }

        /// <summary>
        /// Runs on every close path, including the Close calls in each button handler.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            // Unsubscribes so the service no longer calls into a closed form.
            WorkspaceContext.Current.CloudAvailabilityService.PropertyChanged -= CloudAvailabilityService_PropertyChanged;
            base.OnClosed(e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOpen));
            this.btnOpen = new System.Windows.Forms.Button();
            this.grbOpenActions = new System.Windows.Forms.GroupBox();
            this.btnOpenAsTemplate = new System.Windows.Forms.Button();
            this.btnOpenLocation = new System.Windows.Forms.Button();
            this.grbNewActions = new System.Windows.Forms.GroupBox();
            this.btnNewPicos = new System.Windows.Forms.Button();
            this.btnNewCompact = new System.Windows.Forms.Button();
            this.btnNewMicros = new System.Windows.Forms.Button();
            this.grbOpenActions.SuspendLayout();
            this.grbNewActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOpen
            // 
            resources.ApplyResources(this.btnOpen, "btnOpen");
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // grbOpenActions
            // 
            this.grbOpenActions.Controls.Add(this.btnOpenAsTemplate);
            this.grbOpenActions.Controls.Add(this.btnOpenLocation);
            this.grbOpenActions.Controls.Add(this.btnOpen);
            resources.ApplyResources(this.grbOpenActions, "grbOpenActions");
            this.grbOpenActions.Name = "grbOpenActions";
            this.grbOpenActions.TabStop = false;
            // 
            // btnOpenAsTemplate
            // 
            resources.ApplyResources(this.btnOpenAsTemplate, "btnOpenAsTemplate");
            this.btnOpenAsTemplate.Name = "btnOpenAsTemplate";
            this.btnOpenAsTemplate.Click += new System.EventHandler(this.btnOpenAsTemplate_Click);
            // 
            // btnOpenLocation
            // 
            resources.ApplyResources(this.btnOpenLocation, "btnOpenLocation");
            this.btnOpenLocation.Name = "btnOpenLocation";
            this.btnOpenLocation.Click += new System.EventHandler(this.btnLocations_Click);
            // 
            // grbNewActions
            // 
            this.grbNewActions.Controls.Add(this.btnNewPicos);
            this.grbNewActions.Controls.Add(this.btnNewCompact);
            this.grbNewActions.Controls.Add(this.btnNewMicros);
            resources.ApplyResources(this.grbNewActions, "grbNewActions");
            this.grbNewActions.Name = "grbNewActions";
            this.grbNewActions.TabStop = false;
            // 
            // btnNewPicos
            // 
            resources.ApplyResources(this.btnNewPicos, "btnNewPicos");
            this.btnNewPicos.Name = "btnNewPicos";
            this.btnNewPicos.Click += new System.EventHandler(this.btnNewPicos_Click);
            // 
            // btnNewCompact
            // 
            resources.ApplyResources(this.btnNewCompact, "btnNewCompact");
            this.btnNewCompact.Name = "btnNewCompact";
            this.btnNewCompact.Click += new System.EventHandler(this.btnNewDOIP_Click);
            // 
            // btnNewMicros
            // 
            resources.ApplyResources(this.btnNewMicros, "btnNewMicros");
            this.btnNewMicros.Name = "btnNewMicros";
            this.btnNewMicros.Click += new System.EventHandler(this.btnNewMicros_Click);
            // 
            // FormOpen
            // 
            this.AcceptButton = this.btnOpen;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.grbNewActions);
            this.Controls.Add(this.grbOpenActions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormOpen";
            this.ShowInTaskbar = false;
            this.grbOpenActions.ResumeLayout(false);
            this.grbNewActions.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
