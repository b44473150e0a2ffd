/*
 * A WinForms control that lets the user pick a function type, then a load of that type, and,
 * depending on the correction mode, a correction level. Picking a type in cmbFnc sets
 * FunctionType. Its setter first clears the load list and then refills it from the DOIP table
 * manager. Picking a load copies that device's type, central and load into the public properties.
 * SetAdress pushes an address in from outside. It raises _skipChanges while it syncs cmbLoad so
 * that the load handler does not write the values back. Each public property except
 * ClcCorrectionMode reports changes through PropertyChanged.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.forms;
using NBTTABLE;

namespace be.cyladex.prosoft.usercontrols
{
    public class FncSelectorCLCArea : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        #region fields & properties

        /// <summary>
        /// The correction-list index that is displayed as "0%"; every other index is shown as its
        /// signed offset from this value.
        /// </summary>
        private const int referenceValue = 50;

        /// <summary>
        /// True only while SetAdress selects the matching load, so that
        /// cmbLoad_SelectedValueChanged ignores the change it causes.
        /// </summary>
        private bool _skipChanges = false;

        private int _functionType;
        public int FunctionType
        {
            get { return _functionType; }
            // An equal value returns early, so the load list is not cleared and rebuilt. A new
            // value runs the steps in order: clear the loads, store the value, sync cmbFnc and
            // refill, then notify.
            private set
            {
                if (_functionType == value) return;
                BeforeFunctionTypeChanged();
                _functionType = value;
                AfterFunctionTypeChanged();
                FirePropertyChangedEvent("FunctionType");
            }
        }

        private short _functionLoad;
        public short FunctionLoad
        {
            get { return _functionLoad; }
            // Notifies even when the value is unchanged, unlike FunctionType.
            private set
            {
                _functionLoad = value;
                FirePropertyChangedEvent("FunctionLoad");
            }
        }

        private byte _functionCentral;
        public byte FunctionCentral
        {
            get { return _functionCentral; }
            private set
            {
                _functionCentral = value;
                FirePropertyChangedEvent("FunctionCentral");
            }
        }

        private int _correctionLevel;
        public int CorrectionLevel
        {
            get { return _correctionLevel; }
            // Setting a level moves upLevel to the item with that index. When no item has that
            // index, upLevel is set to no selection.
            set
            {
                if (_correctionLevel == value) return;
                _correctionLevel = value;
                AfterCorrectionLevelChanged();

                FirePropertyChangedEvent("CorrectionLevel");
            }
        }

        private CLCCorrectionMode _clcCorrectionMode;
        public CLCCorrectionMode ClcCorrectionMode
        {
            get { return _clcCorrectionMode; }
            // Changing the mode shows or hides the correction panel and rebuilds the level list.
            // It does not raise PropertyChanged.
            set
            {
                if (_clcCorrectionMode == value) return;
                _clcCorrectionMode = value;
                OnClcCorrectionModeChanged();
            }
        }

        #endregion

        #region events

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region ctor/init

        public FncSelectorCLCArea()
        {
            // The selection of index 0 ("None") equals the initial _functionType of 0, so the
            // setter returns early and no load list is built.
            InitializeComponent();

            pnlCorrection.Visible = false;
            FillFunctions();
            FillCorrectionLevel();
            cmbFnc.SelectedItem = cmbFnc.Items.OfType<ResourceCmbObjectT<ResourceKeyWrapper>>().FirstOrDefault(x => x.Index == 0);
        }

        /// <summary>
        /// FunctionType is set first because its setter resets FunctionLoad to -1 and rebuilds
        /// cmbLoad when the type changes. Central and load are set afterwards so those values
        /// survive. The load item is then matched on all three fields; with no match, cmbLoad ends
        /// up with no selection.
        /// </summary>
        public void SetAdress(byte function, byte central, short load)
        {
            FunctionType = function;
            FunctionCentral = central;
            FunctionLoad = load;

            _skipChanges = true;
            try
            {
                var selectedItem =
                    cmbLoad.Items.OfType<CmbObjectT<TTDevice>>()
                        .FirstOrDefault(
                            x =>
                                x.DataObject.Fnc == FunctionType && x.DataObject.Centrale == FunctionCentral && x.DataObject.Load == FunctionLoad);

                if (cmbLoad.SelectedItem != selectedItem)
                    cmbLoad.SelectedItem = selectedItem;
            }
            finally
            {
                _skipChanges = false;
            }
        }

        #endregion
        #region afters
        private void AfterCorrectionLevelChanged()
        {
            // The comparison keeps an already matching selection from being set again, which
            // avoids a redundant SelectedItemChanged round trip.
            if (upLevel.SelectedItem != upLevel.Items.OfType<CmbObject>().FirstOrDefault(x => x.Index == CorrectionLevel))
                upLevel.SelectedItem = upLevel.Items.OfType<CmbObject>().FirstOrDefault(x => x.Index == CorrectionLevel);
        }

        private void AfterFunctionTypeChanged()
        {
            if (cmbFnc.SelectedItem != cmbFnc.Items.OfType<ResourceCmbObjectT<ResourceKeyWrapper>>().FirstOrDefault(x => x.Index == FunctionType))
                cmbFnc.SelectedItem = cmbFnc.Items.OfType<ResourceCmbObjectT<ResourceKeyWrapper>>().FirstOrDefault(x => x.Index == FunctionType);

            // -1 means no function, so the load list stays empty.
            if (FunctionType == -1) return;
            FillLoads();
        }

        #endregion
        #region befores

        private void BeforeFunctionTypeChanged()
        {
            // Resets the load before the type changes, so listeners never see an old load paired
            // with a new type.
            FunctionLoad = -1;
            cmbLoad.Items.Clear();
            cmbLoad.Text = null;
        }
        #endregion

        #region fillmethods

        private void FillFunctions()
        {
            // Without a current workspace there is no translation service, so the function list
            // stays empty.
            if (WorkspaceContext.Current == null) return;

            // These indices (0, 2, 220, 13) are the FunctionType values that FillLoads branches
            // on.
            cmbFnc.Items.Add(new ResourceCmbObjectT<ResourceKeyWrapper>(0, "None", new ResourceKeyWrapper("be.cyladex.resources.NBTRes.ProSoftRes", "IDS_NoFnc"), WorkspaceContext.Current.TranslationResourceService));
            cmbFnc.Items.Add(new ResourceCmbObjectT<ResourceKeyWrapper>(2, "DIM", new ResourceKeyWrapper("be.cyladex.resources.NBTRes.ProSoftRes", "IDS_DimmerFnc"), WorkspaceContext.Current.TranslationResourceService));
            cmbFnc.Items.Add(new ResourceCmbObjectT<ResourceKeyWrapper>(220, "DIM", new ResourceKeyWrapper("be.cyladex.resources.NBTRes.ProSoftRes", "IDS_TC"), WorkspaceContext.Current.TranslationResourceService));
            cmbFnc.Items.Add(new ResourceCmbObjectT<ResourceKeyWrapper>(13, "LDM", new ResourceKeyWrapper("be.cyladex.resources.NBTRes.ProSoftRes", "IDS_LMD"), WorkspaceContext.Current.TranslationResourceService));
        }

        private void OnClcCorrectionModeChanged()
        {
            // Hides the correction panel only for mode None; every other mode shows it.
            if (ClcCorrectionMode == CLCCorrectionMode.None)
                pnlCorrection.Visible = false;
            else
                pnlCorrection.Visible = true;

            // The rebuilt list starts with no selection, and CorrectionLevel keeps its old value
            // until a new item is chosen.
            FillCorrectionLevel();

        }

        private void FillLoads()
        {
            // Types 0 ("None") and -1 have no loads. A type not handled below also leaves the list
            // empty.
            if (FunctionType == -1 || FunctionType == 0) return;

            if (FunctionType == 2)
            {
                // Only dimmers that are not already used in a control function are offered. Each
                // item's index is the object's hash code, and the device itself is kept as
                // DataObject for matching and selection.
                foreach (var dimmer in WorkspaceContext.Current.DoipTableManager.GetDimmers(true).Where(x => !WorkspaceContext.Current.DoipTableManager.IsDimmerUsedInControlFunction(x)))
                    cmbLoad.Items.Add(new CmbObjectT<TTDevice>(dimmer.GetHashCode(), WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(dimmer), false, dimmer));

            }
            else if (FunctionType == 13)
            {
                foreach (TTDimGroup mood in WorkspaceContext.Current.DoipTableManager.GetDimmableLocalMoods())
                    cmbLoad.Items.Add(new CmbObjectT<TTDevice>(mood.GetHashCode(), WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(mood), false, mood));
            }
            else if (FunctionType == 220)
            {
                foreach (TTCDimmerBase fnc in WorkspaceContext.Current.DoipTableManager.GetTunableWhiteFunctions())
                    cmbLoad.Items.Add(new CmbObjectT<TTDevice>(fnc.GetHashCode(), WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(fnc), false, fnc));
            }
        }



        /// <summary>
        /// Always empties the list first, so switching modes never mixes the ranges.
        /// </summary>
        private void FillCorrectionLevel()
        {
            upLevel.Items.Clear();
            upLevel.Text = null;

            if (ClcCorrectionMode == CLCCorrectionMode.None)
            {
                return;
            }
            if (ClcCorrectionMode == CLCCorrectionMode.Correction)
            {
                // Builds 101 entries, from index 0 to 100, each labelled relative to
                // referenceValue 50. Index 30 shows "-20%", index 50 shows "0%", and index 75
                // shows "+25%".
                for (int i = 0; i <= 100; i++)
                {
                    if (i == referenceValue) upLevel.Items.Add(new CmbObject(i, "0%"));
                    else if (i < referenceValue) upLevel.Items.Add(new CmbObject(i, (i - referenceValue) + "%"));
                    else upLevel.Items.Add(new CmbObject(i, "+" + (i - referenceValue) + "%"));
                }
                lblCorrection.Text = "Correction: ";
            }
            else if (ClcCorrectionMode == CLCCorrectionMode.ConvergionPoint)
            {
                // The convergion point runs from index 10 to 100, and each label is the index
                // itself, e.g. 40 shows "40%".
                for (int i = 10; i <= 100; i++)
                    upLevel.Items.Add(new CmbObject(i, i + "%"));
                lblCorrection.Text = "Convergion point: ";
            }
            else
                throw new NotImplementedException(
                    string.Format("ClcCorrection mode {0} not implemented",
                            ClcCorrectionMode.ToString()));
        }

        #endregion

        #region events

        private void cmbFnc_SelectedValueChanged(object sender, EventArgs e)
        {
            // A cleared selection leaves FunctionType unchanged.
            if (cmbFnc.SelectedItem == null)
                return;
            FunctionType = ((CmbObject)cmbFnc.SelectedItem).Index;
        }

        private void cmbLoad_SelectedValueChanged(object sender, EventArgs e)
        {
            // Set during SetAdress, whose values are already stored.
            if (_skipChanges) return;

            if (cmbLoad.SelectedItem == null)
            {
                // No load selected resets central to 0 and load to -1, while the function type is
                // kept.
                FunctionCentral = 0;
                FunctionLoad = -1;
            }
            else
            {
                TTDevice device = ((CmbObjectT<TTDevice>)cmbLoad.SelectedItem).DataObject;
                // The type is assigned before central and load because a type change resets
                // FunctionLoad to -1.
                FunctionType = device.Fnc;
                FunctionCentral = device.Centrale;
                FunctionLoad = device.Load;
            }
        }


        private void UpLevel_SelectedItemChanged(object sender, EventArgs e)
        {
            // A null selection, for example after the list is rebuilt, leaves CorrectionLevel
            // unchanged.
            if (upLevel.SelectedItem == null)
                return;
            CorrectionLevel = ((CmbObject)upLevel.SelectedItem).Index;
        }
        #endregion

        /// <summary>
        /// Without subscribers nothing is raised.
        /// </summary>
        private void FirePropertyChangedEvent(string propertyName)
        {
            if (PropertyChanged == null) return;
            PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #region designer

        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private ComboBox cmbLoad;
        private ComboBox cmbFnc;
        private FlowLayoutPanel pnlCorrection;
        private DomainUpDown upLevel;
        private Label lblCorrection;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The upLevel handler is attached last, after all layout is resumed.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FncSelectorCLCArea));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.cmbLoad = new ComboBox();
            this.cmbFnc = new ComboBox();
            this.pnlCorrection = new FlowLayoutPanel();
            this.upLevel = new DomainUpDown();
            this.lblCorrection = new Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlCorrection.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.cmbLoad, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.cmbFnc, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnlCorrection, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // cmbLoad
            // 
            this.cmbLoad.FormattingEnabled = true;
            resources.ApplyResources(this.cmbLoad, "cmbLoad");
            this.cmbLoad.Name = "cmbLoad";
            this.cmbLoad.SelectedValueChanged += new EventHandler(this.cmbLoad_SelectedValueChanged);
            // 
            // cmbFnc
            // 
            this.cmbFnc.FormattingEnabled = true;
            resources.ApplyResources(this.cmbFnc, "cmbFnc");
            this.cmbFnc.Name = "cmbFnc";
            this.cmbFnc.SelectedValueChanged += new EventHandler(this.cmbFnc_SelectedValueChanged);
            // 
            // pnlCorrection
            // 
            this.pnlCorrection.Controls.Add(this.upLevel);
            this.pnlCorrection.Controls.Add(this.lblCorrection);
            resources.ApplyResources(this.pnlCorrection, "pnlCorrection");
            this.pnlCorrection.Name = "pnlCorrection";
            // 
            // upLevel
            // 
            resources.ApplyResources(this.upLevel, "upLevel");
            this.upLevel.Name = "upLevel";
            // 
            // lblCorrection
            // 
            resources.ApplyResources(this.lblCorrection, "lblCorrection");
            this.lblCorrection.Name = "lblCorrection";
            // 
            // FncSelectorCLCArea
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FncSelectorCLCArea";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.pnlCorrection.ResumeLayout(false);
            this.pnlCorrection.PerformLayout();
            this.ResumeLayout(false);
            this.upLevel.SelectedItemChanged += new EventHandler(this.UpLevel_SelectedItemChanged);
        }

        #endregion
    }
}
