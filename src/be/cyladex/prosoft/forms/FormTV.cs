/*
 * Builds one grid per tuner from clones of the workspace table's tvs and radios. Fill turns each
 * stored number into MHz text per row. On OK, Read parses every row back into the same clone, TV
 * first and then radio, and stops at the first bad value. Only when both pass are the clones put
 * into the table and the project marked unsaved; Cancel leaves the table as it was.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using be.cyladex.nbtbase.usercontrols;
using NBTTABLE;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// The project's TV and radio presets: a name and a frequency in MHz each, an empty
    /// frequency for an unused preset. TV frequencies are stored as (MHz + 38.875) * 16, radio
    /// ones as (MHz + 10.7) * 20, as the print of the presets reads them back. The edits are made
    /// on copies; OK puts them into the project.
    /// </summary>
    public class FormTV : Form
    {
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private readonly FormMain frmMain;
        private readonly Tuner mTvs;
        private readonly Tuner mRadios;
        /// <summary>
        /// Both grids get the same three columns from NewGrid, and Fill and Read address the name
        /// and the frequency by column index 1 and 2.
        /// </summary>
        private readonly DataGridView dgrTV = NewGrid();
        private readonly DataGridView dgrRadio = NewGrid();
        private readonly OKCancelPanel okCancelPanel1 = new OKCancelPanel { Dock = DockStyle.Bottom };

        public FormTV(FormMain parent)
        {
            frmMain = parent;
            mTvs = WorkspaceContext.Current.DoipTableManager.DoipTable.tvs.Clone();
            mRadios = WorkspaceContext.Current.DoipTableManager.DoipTable.radios.Clone();
            Text = RsmText.GetString("TvRadioPresets");
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(460, 480);

            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            TabPage tabTV = new TabPage("TV");
            TabPage tabRadio = new TabPage(RsmText.GetString("Radio"));
            tabTV.Controls.Add(dgrTV);
            tabRadio.Controls.Add(dgrRadio);
            tabs.TabPages.Add(tabTV);
            tabs.TabPages.Add(tabRadio);
            Controls.Add(tabs);
            Controls.Add(okCancelPanel1);

            // These step and offset pairs must equal the ones OKButton_Click passes to Read, or an
            // unchanged preset would not come back as the same stored number.
            Fill(dgrTV, mTvs, 16, 38.875);
            Fill(dgrRadio, mRadios, 20, 10.7);

            AcceptButton = okCancelPanel1.OKButton;
            CancelButton = okCancelPanel1.CancelButton;
            okCancelPanel1.OKButton.Click += OKButton_Click;
        }

        private static DataGridView NewGrid()
        {
            DataGridView grid = new DataGridView
            {
                Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            grid.Columns.Add("colNr", RsmText.GetString("Nr"));
            grid.Columns.Add("colName", be.cyladex.prosoft.Classes.Resources.ListFormRsm.GetString("Name"));
            grid.Columns.Add("colFrequency", "MHz");
            grid.Columns[0].ReadOnly = true;
            grid.Columns[0].FillWeight = 20;
            return grid;
        }

        private static void Fill(DataGridView grid, Tuner tuner, int steps, double offset)
        {
            for (int i = 0; i < tuner.frequentie.Length; i++)
            {
                int f = tuner.frequentie[i];
                // An empty text marks an unused preset. TV example: stored 2223 gives 2223 / 16 -
                // 38.875 = 100.0625, shown rounded as 100.06. Read turns 100.06 back into (100.06
                // + 38.875) * 16 = 2222.96, which rounds to 2223 again.
                string mhz = f == 0 ? "" : Math.Round((double) f / steps - offset, 2).ToString(CultureInfo.CurrentCulture);
                grid.Rows.Add((i + 1).ToString(), tuner.GetName(i), mhz);
            }
        }

        /// <summary>
        /// False, with the row selected, when a frequency isn't a number above 0.
        /// </summary>
        private static bool Read(DataGridView grid, Tuner tuner, int steps, double offset)
        {
            // EndEdit commits a cell still in edit mode, so the text just typed is the Value read
            // below.
            grid.EndEdit();
            for (int i = 0; i < tuner.frequentie.Length; i++)
            {
                // Row i is taken as preset i, in the order Fill added the rows. A null cell, an
                // empty cell or a cell with only spaces reads as empty, which means unused.
                string text = Convert.ToString(grid.Rows[i].Cells[2].Value).Trim();
                double mhz = 0;
                // Fill uses the current culture too, so the decimal separator shown is the one
                // accepted here.
                if (text != "" && (!double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out mhz) || mhz <= 0))
                {
                    grid.CurrentCell = grid.Rows[i].Cells[2];
                    return false;
                }
                // Radio example: 100 MHz gives (100 + 10.7) * 20 = 2214. Rows before a rejected
                // one are already written to the clone. A later OK reads every row again, so that
                // stays on the copy.
                tuner.frequentie[i] = text == "" ? 0 : (int) Math.Round((mhz + offset) * steps);
                tuner.SetName(i, Convert.ToString(grid.Rows[i].Cells[1].Value));
            }
            return true;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            okCancelPanel1.OKButton.Focus();
            // Because of ||, the radio grid is not read when the TV grid fails, so the warning
            // concerns the cell just selected in the TV grid.
            if (!Read(dgrTV, mTvs, 16, 38.875) || !Read(dgrRadio, mRadios, 20, 10.7))
            {
                MessageBox.Show(RsmText.GetString("FrequencyInvalid"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The edited clones replace the table's tuner objects, and the grids' text is no
            // longer read after this.
            WorkspaceContext.Current.DoipTableManager.DoipTable.tvs = mTvs;
            WorkspaceContext.Current.DoipTableManager.DoipTable.radios = mRadios;
            frmMain.SetSaved(false);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
