/*
 * Read-only dialog that lists either ballast error descriptions or interface status lines in a
 * grid whose columns are generated from the bound type. Both data constructors call Init first,
 * which builds the controls, makes OK close the form, hides Cancel and stores the address and
 * column weights. They then bind the list. Each time binding completes, the stored weights are
 * applied to the generated columns. The parameterless constructor creates no controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.dalitable.dalitable;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.prosoft.diagnostics
{
    public class FormErrorDetail : Form
    {
        private System.Windows.Forms.DataGridView dtgErrors;
        private OKCancelPanel okCancelPanel1;
        private System.ComponentModel.IContainer components = null;

        public BusAdres Adres { get; private set; }

        public FormErrorDetail()
        {
        }
        public FormErrorDetail(BindingList<BallastErrorDescription> list, SortedList<int, int> FillWeightPerColumn, string caption, int tds, BusAdres adr)
        {
            Init(FillWeightPerColumn, caption, tds, adr);
            
            SetDataSource(list);
        }

        public FormErrorDetail(BindingList<InterfaceStatusLine> list, SortedList<int, int> FillWeightPerColumn, string caption, int tds, BusAdres adr)
        {
            Init(FillWeightPerColumn, caption, tds, adr);

            SetDataSource(list);
        }

        public void Init(SortedList<int, int> FillWeightPerColumn, string caption, int tds, BusAdres adr)
        {
            InitializeComponent();

            // Pressing Enter triggers OK, which closes the dialog.
            this.AcceptButton = okCancelPanel1.OKButton;
            okCancelPanel1.OKButton.Click += (s, e) => { Close(); };
            okCancelPanel1.CancelButton.Visible = false;

            Adres = adr;

            // A null caption keeps the title loaded from resources.
            if (caption != null)
            this.Text = caption;

            dtgErrors.AutoGenerateColumns = true;
            // Fill mode is what makes the FillWeight values take effect; they are relative, e.g.
            // weight 1 on column 0 and 3 on column 1 makes column 1 three times as wide.
            dtgErrors.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            mFillWeightPerColumn = FillWeightPerColumn;
            // Subscribed before SetDataSource runs, so the first binding already gets its weights.
            dtgErrors.DataBindingComplete += (s, e) => ApplyFillWeights();
        }

        private SortedList<int, int> mFillWeightPerColumn;

        /// <summary>
        /// The columns exist once the data source is bound (and are made again when the grid binds
        /// anew), so the weights are applied each time binding completes.
        /// </summary>
        private void ApplyFillWeights()
        {
            SortedList<int, int> FillWeightPerColumn = mFillWeightPerColumn;
            if (FillWeightPerColumn != null)
            {
                // Key is a column index, Value its fill weight.
                foreach (KeyValuePair<int, int> item in FillWeightPerColumn)
                {
                    try
                    {
                        // An index with no matching column, or a weight the grid rejects, throws
                        // and that entry is skipped.
                        dtgErrors.Columns[item.Key].FillWeight = item.Value;
                    }
                    catch (Exception) { }
                }
            }
        }

        public void SetDataSource(BindingList<InterfaceStatusLine> list)
        {
            // Assigning DataSource generates the columns and raises DataBindingComplete.
            dtgErrors.DataSource = list;
        }

        private void SetDataSource(BindingList<BallastErrorDescription> list)
        {
            dtgErrors.DataSource = list;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes, positions and texts come from the form's resources; the grid is read-only and
        /// single-select, with no row headers and no user row add, delete or resize.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormErrorDetail));
            this.dtgErrors = new System.Windows.Forms.DataGridView();
            this.okCancelPanel1 = new OKCancelPanel();
            ((System.ComponentModel.ISupportInitialize)(this.dtgErrors)).BeginInit();
            this.SuspendLayout();
            // 
            // dtgErrors
            // 
            this.dtgErrors.AllowUserToAddRows = false;
            this.dtgErrors.AllowUserToDeleteRows = false;
            this.dtgErrors.AllowUserToResizeRows = false;
            this.dtgErrors.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dtgErrors, "dtgErrors");
            this.dtgErrors.MultiSelect = false;
            this.dtgErrors.Name = "dtgErrors";
            this.dtgErrors.ReadOnly = true;
            this.dtgErrors.RowHeadersVisible = false;
            // 
            // okCancelPanel1
            // 
            resources.ApplyResources(this.okCancelPanel1, "okCancelPanel1");
            this.okCancelPanel1.Name = "okCancelPanel1";
            // 
            // FormErrorDetail
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.okCancelPanel1);
            this.Controls.Add(this.dtgErrors);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormErrorDetail";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.dtgErrors)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
