/*
 * Shows a user group's card-reader access rules and lets the user choose how access is set up
 * through a reader combo box. SetData must run once after construction; it stores the list model,
 * fills the combo with three fixed choices plus one entry per reader, and selects the model's
 * current ReaderKey. A combo change writes the key into the model and rebinds the grid, and the
 * model's ReaderKey change notice calls UpdateLayout. UpdateLayout either shows the grid, with the
 * embedded ReaderVisual editing the selected row, or hides it and edits the first rule. It also
 * resizes the host form, so ParentForm must be set first.
 */
using System;
using System.Windows.Forms;
using be.cyladex.prosoft.forms;
using be.cyladex.nbtfile.users;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.Classes;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.userControls;
using be.cyladex.nbtbase.classes;
using System.ComponentModel;
using be.cyladex.nbtfile.usercontrols;

namespace be.cyladex.prosoft.cardsoft
{
    public partial class AccessRuleListVisual : FncSelectorContainer
    {
        private AccessRuleListModel mModel;
        private UserGroupModelBase mUserGroupModel;
        private DoipTable mTable;
        private FormMain frmMain;

        public AccessRuleListVisual()
            : base()
        {
            this.components = null;
            InitializeComponent();

            // Button presses and table changes inside the embedded reader editor are routed to the
            // handlers this control inherits from FncSelectorContainer.
            readerVisual1.New_Button_Clicked += new nbtfile.usercontrols.FncSelectorHandler(fncSelector_New_Button_Clicked);
            readerVisual1.Edit_Button_Clicked += new nbtfile.usercontrols.FncSelectorHandler(fncSelector_Edit_Button_Clicked);
            readerVisual1.TableChanged += new nbtfile.usercontrols.FncSelectorHandler(fncSelector_TableChanged);

        }
        /// <summary>
        /// The change subscription is made before SelectedKey is set, so selecting the key can
        /// already refresh the layout through the model. UpdateLayout is still called at the end,
        /// so the layout matches the model even if no change was raised.
        /// </summary>
        internal void SetData(UserGroupModelBase userGroupModel, AccessRuleListModel model, FormMain parent)
        {
            this.mTable = WorkspaceContext.Current.DoipTableManager.DoipTable;
            this.frmMain = parent;
            this.mModel = model;
            this.mUserGroupModel = userGroupModel;

            this.mModel.PropertyChanged += new PropertyChangedEventHandler(mModel_PropertyChanged);

            txbUserName.Text = userGroupModel.Name;

            // The table must reach the reader editor before UpdateLayout calls SetAccessRule,
            // because the editor's GetText reads it.
            this.readerVisual1.SetTable(mTable);

            CheckShowGroupLabel();

            this.cmbReader.ClearItems();
            this.cmbReader.AddItem(AccessRule.READER_NONE, "No access");
            this.cmbReader.AddItem(AccessRule.READER_ALL, "All readers");
            this.cmbReader.AddItem(AccessRule.READER_MULTIPLE, "Advanced configuration (multiple readers)", true);

            // A reader's combo key is the hash of its address, so the model's ReaderKey must hold
            // that same hash for SelectedKey to find the entry.
            foreach (CardInputInterface input in this.mModel.GetReaders())
                this.cmbReader.Items.Add(new CmbObject(input.Address.GetHashCode(), "Reader: " + input.ToString()));

            this.cmbReader.SelectedKey = mModel.ReaderKey;

            UpdateLayout();
        }
        /// <summary>
        /// AutoSize is switched off first so that the zero height holds, which collapses the panel
        /// with the group box and edit button.
        /// </summary>
        private void CheckShowGroupLabel()
        {
            panel1.AutoSize = false;
            panel1.AutoSize = false;
            panel1.Height = 0;
        }
        private void cmbReader_SelectedIndexChanged(object sender, EventArgs e)
        {
            mModel.ReaderKey = cmbReader.SelectedKey;
            // The grid is rebound to the rule list for the newly chosen key, replacing the
            // designer's binding source.
            dataGridView1.DataSource = this.mModel.GetAccessRulesModel();
        }
        private void btnEdit_Click(object sender, EventArgs e)
        {
        }
        void mModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ReaderKey")
                UpdateLayout();
        }
        void UpdateLayout()
        {
            // Only the multiple-readers choice uses the grid. The grid row takes all remaining
            // height, and the form becomes resizable and at least 500 pixels tall.
            if (this.mModel.ReaderKey == AccessRule.READER_MULTIPLE) //Access rules by reader
            {
                pnlDataGrid.Visible = true;
                tlpMain.RowStyles[tlpMain.GetRow(pnlDataGrid)].SizeType = SizeType.Percent;
                tlpMain.RowStyles[tlpMain.GetRow(pnlDataGrid)].Height = 100;

                readerVisual1.IsPartOfMultipleAccesRules = true;

                this.ParentForm.AutoSize = false;
                this.ParentForm.FormBorderStyle = FormBorderStyle.Sizable;
                this.ParentForm.SizeGripStyle = SizeGripStyle.Show;
                this.ParentForm.Height = Math.Max(this.ParentForm.Height, 500);
                this.ParentForm.MaximizeBox = true;
            }
            else
            {
                pnlDataGrid.Visible = false;
                tlpMain.RowStyles[tlpMain.GetRow(pnlDataGrid)].SizeType = SizeType.Absolute;
                tlpMain.RowStyles[tlpMain.GetRow(pnlDataGrid)].Height = 0;

                // Without the grid, the editor shows element 0, so GetAccessRulesModel must return
                // at least one rule for these keys.
                readerVisual1.SetAccessRule(mModel.GetAccessRulesModel()[0]);
                readerVisual1.IsPartOfMultipleAccesRules = false;

                this.ParentForm.Size = this.ParentForm.MinimumSize;
                this.ParentForm.FormBorderStyle = FormBorderStyle.FixedSingle;
                this.ParentForm.SizeGripStyle = SizeGripStyle.Hide;
                this.ParentForm.MaximizeBox = false;
            }
        }
        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one row is selected. With none selected, the editor
            // keeps the rule it was showing.
            if (dataGridView1.SelectedRows.Count > 0)
                this.readerVisual1.SetAccessRule((AccessRuleModel)dataGridView1.SelectedRows[0].DataBoundItem);
        }
    }
}
