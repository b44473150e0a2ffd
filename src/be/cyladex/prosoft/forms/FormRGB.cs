using System;
using System.Drawing;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.prosoft.usercontrols;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Edits a working copy of one RGB dimmer: name, room and icon, and the dimmer output of each
    /// colour. The key is the dimmer's key in rgbDimmers, or -1 for a new dimmer on the active
    /// central unit with the lowest free number. OK stores the copy (all three colours must have
    /// an output); Cancel drops it.
    /// </summary>
    public class FormRGB : Form
    {
        private static readonly System.Resources.ResourceManager RsmText = new System.Resources.ResourceManager("be.cyladex.resources.Resources.MainForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private readonly FormList FrmList;
        private readonly int mKey;
        private readonly TTRGBDimmer mFunction;
        private readonly FullFunctionDefinition fctDefinition1 = new FullFunctionDefinition { Dock = DockStyle.Top };
        private readonly FncSelector fncRed = NewSelector();
        private readonly FncSelector fncGreen = NewSelector();
        private readonly FncSelector fncBlue = NewSelector();
        private readonly OKCancelPanel okCancelPanel1 = new OKCancelPanel { Dock = DockStyle.Bottom };

        public FormRGB(int key, FormList formList)
        {
            FrmList = formList;
            DoipTable table = WorkspaceContext.Current.DoipTableManager.DoipTable;
            if (key == -1)
            {
                byte cen = FrmList.FrmMain.ActiveCentrale.Nr;
                int nr = table.GetNextFunctionAdress(217, cen);
                if (nr == -1) throw new Exception(RsmText.GetString("NoFreeRgbDimmer"));
                mFunction = new TTRGBDimmer(FrmList.FrmMain.ShortNames.FncShort[217] + " " + nr, (short) nr, cen);
            }
            else
                mFunction = (TTRGBDimmer) table.rgbDimmers[key].Clone();
            mKey = mFunction.GetHashCode();

            Text = RsmText.GetString("RgbDimmer");
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(480, 330);
            GroupBox grbColours = new GroupBox { Text = RsmText.GetString("Outputs"), Dock = DockStyle.Fill };
            TableLayoutPanel tlp = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3 };
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 70));
            tlp.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddColour(tlp, 0, be.cyladex.prosoft.Classes.Resources.ProSoftRsm.GetString("RED"), fncRed, mFunction.Rood, s => mFunction.Rood = s.GetTTFncSet());
            AddColour(tlp, 1, be.cyladex.prosoft.Classes.Resources.ProSoftRsm.GetString("GREEN"), fncGreen, mFunction.Groen, s => mFunction.Groen = s.GetTTFncSet());
            AddColour(tlp, 2, be.cyladex.prosoft.Classes.Resources.ProSoftRsm.GetString("BLUE"), fncBlue, mFunction.Blauw, s => mFunction.Blauw = s.GetTTFncSet());
            grbColours.Controls.Add(tlp);
            Controls.Add(grbColours);
            Controls.Add(fctDefinition1);
            Controls.Add(okCancelPanel1);
            fctDefinition1.Init(FrmList, mFunction);

            AcceptButton = okCancelPanel1.OKButton;
            CancelButton = okCancelPanel1.CancelButton;
            okCancelPanel1.OKButton.Click += OKButton_Click;
        }

        private static FncSelector NewSelector()
        {
            return new FncSelector { LayOut = FncSelector.LAYOUT_LOADONLY_FILL, LevelVisible = false, DelayVisible = false, FadeEnabled = false, Dock = DockStyle.Fill };
        }

        private void AddColour(TableLayoutPanel tlp, int index, string text, FncSelector selector, TTFncSet set, Action<FncSelector> changed)
        {
            tlp.RowStyles.Add(new RowStyle(SizeType.Absolute, 34));
            tlp.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left }, 0, index);
            tlp.Controls.Add(selector, 1, index);
            selector.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
            selector.setParentFnc(217);
            selector.setParentIndex(index);
            selector.setParentFncKey(mKey);
            selector.setFncSet(set, -1);
            selector.Changed += s => changed(s);
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            okCancelPanel1.OKButton.Focus();
            foreach (TTFncSet set in new[] { mFunction.Rood, mFunction.Groen, mFunction.Blauw })
                if (set == null || set.Load <= 0)
                {
                    MessageBox.Show(FrmList.FrmMain.RsmText.GetString("msbText96"), Text);
                    return;
                }
            WorkspaceContext.Current.DoipTableManager.DoipTable.rgbDimmers[mKey] = mFunction;
            FrmList.FillDataGrid(mKey);
            FrmList.FrmMain.SetSaved(false);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
