using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using NBTTABLE;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Edits an RGB function (function 217): its name, room, icon and the dimmer output that
    /// drives each colour channel (of a plain RGB function). Key -1 makes a new one on the active central unit with the
    /// next free number; OK stores it in the project under its lookup key and refreshes the list.
    /// </summary>
    public class FormRGB : Form
    {
        private readonly FormList FrmList;
        private readonly bool mNew;
        private readonly TTRGBDimmerBase mRgb;

        private readonly TextBox txbName = new TextBox();
        private readonly ComboBox cmbRoom = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox cmbIcon = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox cmbRed = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox cmbGreen = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox cmbBlue = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public FormRGB(int key, FormList parent)
        {
            FrmList = parent;
            DoipTable table = WorkspaceContext.Current.DoipTableManager.DoipTable;
            mNew = key == -1;
            if (mNew)
            {
                byte cen = FrmList.FrmMain.ActiveCentrale.Nr;
                int nr = table.GetNextFunctionAdress(217, cen);
                if (nr == -1) throw new Exception("No free RGB function number on central unit " + cen);
                mRgb = new TTRGBDimmer("RGB " + nr, (short)nr, cen);
            }
            else
                mRgb = (TTRGBDimmerBase)table.rgbDimmers[key].Clone();

            Text = "RGB";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 235);

            string[] captions = { "Name:", "Room:", "Icon:", "Red:", "Green:", "Blue:" };
            Control[] fields = { txbName, cmbRoom, cmbIcon, cmbRed, cmbGreen, cmbBlue };
            for (int i = 0; i < fields.Length; i++)
            {
                Controls.Add(new Label { Text = captions[i], Location = new Point(10, 13 + 30 * i), AutoSize = true });
                fields[i].SetBounds(90, 10 + 30 * i, 300, 21);
                Controls.Add(fields[i]);
            }
            var btnOK = new Button { Text = "OK", Location = new Point(230, 200) };
            var btnCancel = new Button { Text = "Cancel", Location = new Point(315, 200), DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            Controls.AddRange(new Control[] { btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            txbName.Text = mRgb.Name;
            var rooms = table.rooms ?? new TTSortedList<int, Room>();
            for (int i = 0; i < rooms.Count; i++)
                cmbRoom.Items.Add(new CmbObject(rooms.Keys[i], rooms.Values[i].Name));
            var names = WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.ProsoftNames");
            cmbIcon.Items.Add(new CmbObject(0, names.GetString("ICON_None")));
            cmbIcon.Items.Add(new CmbObject(2, names.GetString("ICON_Light")));
            cmbRoom.SelectedItem = cmbRoom.Items.OfType<CmbObject>().FirstOrDefault(x => x.Index == mRgb.Room);
            cmbIcon.SelectedItem = cmbIcon.Items.OfType<CmbObject>().FirstOrDefault(x => x.Index == mRgb.Icon);
            // Only a plain RGB function has its own channels; a DALI one follows its dimmer.
            TTRGBDimmer rgb = mRgb as TTRGBDimmer;
            if (rgb != null)
            {
                FillDimmers(table, cmbRed, rgb.Rood);
                FillDimmers(table, cmbGreen, rgb.Groen);
                FillDimmers(table, cmbBlue, rgb.Blauw);
            }
            else
                cmbRed.Enabled = cmbGreen.Enabled = cmbBlue.Enabled = false;
        }

        /// <summary>The dimmer outputs of the RGB function's central unit; load -1 is none.</summary>
        private void FillDimmers(DoipTable table, ComboBox cmb, TTFncSet channel)
        {
            cmb.Items.Add(new CmbObject(-1, "-"));
            foreach (TTDimmer dimmer in table.ointerfaces.Values.Where(o => o.Address != null && o.Address.CentralUnit == mRgb.Centrale)
                         .SelectMany(o => o.mDimmers.Values).OrderBy(d => d.Load))
                cmb.Items.Add(new CmbObject(dimmer.Load, string.IsNullOrEmpty(dimmer.Name) ? "Dimmer " + dimmer.Load : dimmer.Name));
            cmb.SelectedItem = cmb.Items.OfType<CmbObject>().FirstOrDefault(x => x.Index == channel.Load) ?? cmb.Items[0];
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txbName.Text.Trim() != "") mRgb.Name = txbName.Text.Trim();
            if (cmbRoom.SelectedItem != null) mRgb.Room = ((CmbObject)cmbRoom.SelectedItem).Index;
            if (cmbIcon.SelectedItem != null) mRgb.Icon = ((CmbObject)cmbIcon.SelectedItem).Index;
            TTRGBDimmer rgb = mRgb as TTRGBDimmer;
            if (rgb != null)
            {
                rgb.Rood.Load = (short)((CmbObject)cmbRed.SelectedItem).Index;
                rgb.Groen.Load = (short)((CmbObject)cmbGreen.SelectedItem).Index;
                rgb.Blauw.Load = (short)((CmbObject)cmbBlue.SelectedItem).Index;
            }

            DoipTable table = WorkspaceContext.Current.DoipTableManager.DoipTable;
            int key = mRgb.GetHashCode();
            if (mNew)
                table.rgbDimmers.Add(key, mRgb);
            else
                table.rgbDimmers[key] = mRgb;
            FrmList.FillDataGrid(key);
            FrmList.FrmMain.SetSaved(false);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
