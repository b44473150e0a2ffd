/*
 * Shows and edits the activation licenses kept in the current workspace's DOIP table, in a
 * three-column list view of type, license code and centrale serial number. The constructor and
 * FillLicenties build the list from the table and drop any license whose CheckActivation fails.
 * Import reads .act files into new licenses, adds valid ones to both the table and the list, may
 * give a centrale the license's serial number, and removes matching old GUI licenses. Delete
 * removes the selected license from the table and rebuilds the list. All changes act directly on
 * WorkspaceContext.Current.DoipTableManager.DoipTable, with no local copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using be.cyladex.nbtfile.doip;
using be.cyladex.resources.Resources;

namespace be.cyladex.prosoft.forms.gui
{

    ///<summary>
	///Deze klasse zal alle licenties voor de GUI in het DOIP-model bijhouden.
	///</summary>
    public class FormLicentie : System.Windows.Forms.Form
    {
        /// <summary>
        /// Reads the "License" string resources from the assembly that holds ProsoftNames; ActFile,
        /// ActFileExists and InvalidActFile are read through it.
        /// </summary>
        private ResourceManager Rsm;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Used for the RsmPro strings in message box titles and passed on when FormLicence is
        /// opened.
        /// </summary>
        private FormMain FrmMain;
        private System.Windows.Forms.ListView lsvLicenties;
        private System.Windows.Forms.Button btnImortLic;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnOldGuiLics;

        public FormLicentie(FormMain parent)
        {

            InitializeComponent();

            Rsm = new ResourceManager("be.cyladex.resources.Resources.License", typeof(ProsoftNames).Assembly);
            FrmMain = parent;

            // Gives each column an equal share of the list width; with a width of 300 and 3
            // columns, each column is 100 wide.
            for (int i = 0; i < lsvLicenties.Columns.Count; i++)
            {
                lsvLicenties.Columns[i].Width = lsvLicenties.Width / lsvLicenties.Columns.Count;
            }

            // The button for old GUI licenses is shown only while the table still holds at least
            // one of them.
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.guilics.Count > 0)
                btnOldGuiLics.Visible = true;
            else
                btnOldGuiLics.Visible = false;

            FillLicenties();
        }

        /// <summary>
        /// Rebuilds the list from scratch and prunes the shared table as it goes, so showing the
        /// form can remove licenses from the workspace.
        /// </summary>
        private void FillLicenties()
        {
            lsvLicenties.Items.Clear();
            for (int i = 0; i < WorkspaceContext.Current.DoipTableManager.DoipTable.licenties.Count; i++)
            {
                TTLicense tempLic = WorkspaceContext.Current.DoipTableManager.DoipTable.licenties[i];
                if (!                  tempLic.CheckActivation())
                {
                    WorkspaceContext.Current.DoipTableManager.DoipTable.licenties.Remove(tempLic);
                    // After Remove, the next license moves into slot i, so i is stepped back to
                    // test that slot again. With [A, B, C] and B invalid at i = 1, C becomes index
                    // 1 and the loop visits index 1 again.
                    i--;
                    continue;
                }

                lsvLicenties.Items.Add(new ListViewItem(new string[] { tempLic.getType(), tempLic.getLicCode(), tempLic.getCentraleSn() }));
            }
        }

        private void btnImortLic_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog dialogPic = new OpenFileDialog();
            dialogPic.Filter = Rsm.GetString("ActFile") + " (*.act)|*.act";
            dialogPic.Multiselect = true;
            if (dialogPic.ShowDialog() == DialogResult.OK)
            {

                string[] files = dialogPic.FileNames;

                // Each file must hold at least two lines, which are passed to TTLicense as its two
                // arguments.
                for (int i = 0; i < files.Length; i++)
                {

                    String filename = dialogPic.FileNames[i];

                    string[] lines = File.ReadAllLines(filename);

                    TTLicense licentie = new TTLicense(lines[0], lines[1]);
                    if (licentie.CheckActivation())
                    {

                        // A duplicate is not added; the user is told it already exists, and the
                        // loop goes on to the next file.
                        if (!WorkspaceContext.Current.DoipTableManager.DoipTable.licenties.Contains(licentie))
                        {
                            lsvLicenties.Items.Add(new ListViewItem(new string[] { licentie.getType(), licentie.getLicCode(), licentie.getCentraleSn() }));
                            WorkspaceContext.Current.DoipTableManager.DoipTable.licenties.Add(licentie);
                            //kijken of het serienummer van de licentie ook bij de centrales hoord
                            bool found = false;
                            for (int x = 0; x < WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Count; x++)
                            {
                                if (WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values[x].SerialNumber.Equals(licentie.getCentraleSn()))
                                {
                                    found = true;
                                    break;
                                }
                            }
                            // If no centrale already has this serial number, only the first
                            // centrale with an empty serial number receives it. If there is no
                            // such centrale, nothing is changed.
                            if (!found)
                            {
                                //kijken of er een centrale is zonder precies SN enkel de eerst volgende wordt ervoor aangeduid
                                for (int x = 0; x < WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Count; x++)
                                {
                                    if (WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values[x].SerialNumber.Equals(""))
                                    {
                                        WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values[x].SerialNumber = licentie.getCentraleSn();
                                        break;
                                    }

                                }
                            }
                            // Clears old GUI licenses that this new license makes redundant.
                            CheckOldGuiLic(licentie);
                        }
                        else
                        {
                            MessageBox.Show(Rsm.GetString("ActFileExists"), "CYLADEX " + FrmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                    }
                    else
                    {
                        MessageBox.Show(Rsm.GetString("InvalidActFile"), "CYLADEX " + FrmMain.RsmPro.GetString("Domotic_System"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // The first invalid file ends the import, so any later selected files are
                        // not read.
                        break;
                    }
                }

            }

        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// MultiSelect is off, so there is at most one selected row; Delete is enabled only while a
        /// row is selected.
        /// </summary>
        private void lsvLicenties_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (lsvLicenties.SelectedItems.Count > 0)
                btnDelete.Enabled = true;
            else
                btnDelete.Enabled = false;
        }

        /// <summary>
        /// Finds the first license whose type, code and serial number all match the text of the
        /// selected row, then rebuilds the list.
        /// </summary>
        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            if (lsvLicenties.SelectedItems.Count > 0)
            {
                string licType = lsvLicenties.SelectedItems[0].SubItems[0].Text;
                string licCode = lsvLicenties.SelectedItems[0].SubItems[1].Text;
                string licCSn = lsvLicenties.SelectedItems[0].SubItems[2].Text;

                foreach (TTLicense trace in WorkspaceContext.Current.DoipTableManager.DoipTable.licenties)
                {
                    if (trace.getType().Equals(licType) && trace.getLicCode().Equals(licCode) && trace.getCentraleSn().Equals(licCSn))
                    {
                        WorkspaceContext.Current.DoipTableManager.DoipTable.licenties.Remove(trace);
                        FillLicenties();
                        // Leaves the foreach right after the collection has been changed, so
                        // enumeration does not continue.
                        break;
                    }
                }
            }
        }

        //hier zal gecontroleerd worden of we in GuiLic de GUI terug kunnen vinden met exact hetzelfde code
        //zoja wordt deze met automatische licentie met zijn centrale interface verviangen.
        private void CheckOldGuiLic(TTLicense licentie)
        {
            // A null list and an empty list are both treated as having nothing to replace.
            if (WorkspaceContext.Current.DoipTableManager.DoipTable.guilics == null || WorkspaceContext.Current.DoipTableManager.DoipTable.guilics.Count == 0)
                return;

            for (int i = 0; i < WorkspaceContext.Current.DoipTableManager.DoipTable.guilics.Count; i++)
            {
                guitable.guitable.GuiLicense guilic = WorkspaceContext.Current.DoipTableManager.DoipTable.guilics[i];
                // An old code gets the "15100-" prefix before it is compared; for example, an
                // mLicCode of "ABC" matches a new license code of "15100-ABC".
                string code = "15100-" + guilic.mLicCode;
                if (code.Equals(licentie.getLicCode()))
                {
                    WorkspaceContext.Current.DoipTableManager.DoipTable.guilics.Remove(guilic);
                    // Stepped back so the entry that moves into slot i after Remove is still
                    // checked. The button is hidden once the last old license is gone.
                    i--;
                    if (WorkspaceContext.Current.DoipTableManager.DoipTable.guilics.Count == 0)
                        btnOldGuiLics.Visible = false;
                }
            }

        }


        /// <summary>
        /// Opens FormLicence modally to show the remaining old GUI licenses.
        /// </summary>
        private void btnOldGuiLics_Click(object sender, System.EventArgs e)
        {
            FormLicence gF = new FormLicence(FrmMain);
            gF.ShowDialog();
        }

        /// <summary>
        /// Disposes the designer container when disposing is true, then lets the base form release
        /// the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: single row selection with full-row highlight is what btnDelete relies
        /// on, and AcceptButton makes Enter act like OK.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLicentie));
            this.lsvLicenties = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.btnImortLic = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnOldGuiLics = new System.Windows.Forms.Button();
            this.SuspendLayout();

            this.lsvLicenties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader1});
            this.lsvLicenties.FullRowSelect = true;
            resources.ApplyResources(this.lsvLicenties, "lsvLicenties");
            this.lsvLicenties.MultiSelect = false;
            this.lsvLicenties.Name = "lsvLicenties";
            this.lsvLicenties.UseCompatibleStateImageBehavior = false;
            this.lsvLicenties.View = System.Windows.Forms.View.Details;
            this.lsvLicenties.SelectedIndexChanged += new System.EventHandler(this.lsvLicenties_SelectedIndexChanged);

            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            resources.ApplyResources(this.columnHeader1, "columnHeader1");

            resources.ApplyResources(this.btnImortLic, "btnImortLic");
            this.btnImortLic.Name = "btnImortLic";
            this.btnImortLic.UseVisualStyleBackColor = true;
            this.btnImortLic.Click += new System.EventHandler(this.btnImortLic_Click);

            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);

            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);

            resources.ApplyResources(this.btnOldGuiLics, "btnOldGuiLics");
            this.btnOldGuiLics.Name = "btnOldGuiLics";
            this.btnOldGuiLics.UseVisualStyleBackColor = true;
            this.btnOldGuiLics.Click += new System.EventHandler(this.btnOldGuiLics_Click);

            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnOldGuiLics);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnImortLic);
            this.Controls.Add(this.lsvLicenties);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLicentie";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }
    }
}
