/*
 * Edits one fan function (type 19) of the workspace's Doip table in a dialog. A new function gets
 * the next free address and is added to the table's ventfncs list at once; an existing one is
 * cloned, so edits stay off the table until OK. Picking a fan type refills the speed list, and
 * picking a speed resizes the function's sets and binds up to four selectors, each tagged with the
 * set key it writes back to. OK requires a positive load in every set before it stores the working
 * object and refreshes the parent list, while Cancel removes a newly added function.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.prosoft.usercontrols;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Ventilation / Multispeedfan function set editor.
    /// </summary>
    public class FormVentilation : Form
    {
        /// <summary>
        /// Function address: -1 on entry marks a new function, and CreateVentilationFunction then
        /// replaces it with the allocated address.
        /// </summary>
        private int mKey;
        private bool mIsNewFunction;
        private FormList mParentForm;
        /// <summary>
        /// Maps screen positions 1 to 4 to selectors; a selector's Tag, not this key, holds the
        /// function-set key it edits.
        /// </summary>
        private SortedList<int, FncSelector> mRelaisConfigs;
        private SortedList<int, Label> mRelaisConfigLabels;

        private static System.Resources.ResourceManager mRsmMan = new System.Resources.ResourceManager("be.cyladex.resources.Resources.ProsoftNames", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        private static System.Resources.ResourceManager mRsmPSTxt = new System.Resources.ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes",
         typeof(be.cyladex.resources.NBTRes.ProSoftRes).Assembly);

        /// <summary>
        /// Working object: a clone for an existing function, or the same instance already placed in
        /// the table for a new one.
        /// </summary>
        private TTVentilation mVentilationFunction;
        private System.Windows.Forms.GroupBox grbName;
        private System.Windows.Forms.GroupBox grbOutput;
        private FncSelector fncSelector1;
        private be.cyladex.nbtbase.usercontrols.OKCancelPanel okCancelPanel1;
        private FullFunctionDefinition fctDefinition1;
        private System.Windows.Forms.GroupBox grbType;
        private System.Windows.Forms.Label label1;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbSpeeds;
        private be.cyladex.nbtbase.usercontrols.TTComboBox cmbFanType;
        private System.Windows.Forms.Label label2;
        private FncSelector fncSelector4;
        private FncSelector fncSelector3;
        private FncSelector fncSelector2;
        private Label lblSpeed4;
        private Label lblSpeed3;
        private Label lblSpeed2;
        private Label lblSpeed1;
        /// <summary>
        /// Set only for a new function, so that UpdateAmountOfRelais rebuilds the sets even when
        /// the chosen speed equals the default of three.
        /// </summary>
        private bool forceReinitRelaisList = false;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Ctor for instantiating a editor for an existing function.
        /// </summary>
        /// <param name="key">Key of function.</param>
        /// <param name="parent">Parent form (main).</param>
        public FormVentilation(int key, FormMain parent)
            : this(key, new FormList(parent, 19))
        {
            // empty
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="key">Key of function.</param>
        /// <param name="parent">Parent form (list).</param>
        public FormVentilation(int key, FormList parent)
        {
            mKey = key;
            mParentForm = parent;
            if (mKey == -1)
                mIsNewFunction = true; else
                mIsNewFunction = false;

            // Order matters: the selector lists must exist before any combo handler runs, and the
            // function must exist before its control type is read into cmbFanType.
            InitializeComponent();
            InitRelaisUserControls();
            CreateVentilationFunction();
            fctDefinition1.Init(parent, mVentilationFunction);
            FillCmbFanType();
            AcceptButton = okCancelPanel1.OKButton;
            CancelButton = okCancelPanel1.CancelButton;
            okCancelPanel1.OKButton.Click += OnOkClick;
            okCancelPanel1.CancelButton.Click += OnCancelClick;
            // Selecting the stored fan type is what drives the fan-type handler, which fills the
            // speed list and through it the visible selector rows.
            cmbFanType.SelectedKey = (int)mVentilationFunction.VentilationControlType;
        }

        private bool IsValid()
        {
            // All is true for an empty set list, so a function with no sets passes; otherwise
            // every set must exist and carry a load above zero.
            return mVentilationFunction.FunctionSetList.All(x => x.Value != null && x.Value.Load > 0);
        }

        private void InitRelaisUserControls()
        {
            mRelaisConfigs = new SortedList<int, FncSelector>()
            {
                { 1,fncSelector1 },
                { 2,fncSelector2 },
                { 3,fncSelector3 },
                { 4,fncSelector4 }
            };
            mRelaisConfigLabels = new SortedList<int, Label>()
            {
                { 1,lblSpeed1 },
                { 2,lblSpeed2 },
                { 3,lblSpeed3 },
                { 4,lblSpeed4 },
            };

            foreach (var item in mRelaisConfigs)
            {
                // Tag -1 marks a selector as bound to no function set until ShowHideRelaisConfigs
                // assigns one.
                item.Value.Tag = -1;
                item.Value.setParentIndex(0);
                item.Value.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
                item.Value.Changed += fncSelector_Changed;
                item.Value.Visible = false;
            }

            foreach (var item in mRelaisConfigLabels.Values)
                item.Visible = false;
        }

        private void CreateVentilationFunction()
        {
            if (mIsNewFunction)
            {
                // Asks for the next free address of function type 19 on the active centrale; -1
                // means none is left.
                mKey = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextFunctionAdress(
                         19, mParentForm.FrmMain.ActiveCentrale.Nr);

                if (mKey == -1)
                    throw new Exception("error finding next available function address");

                mVentilationFunction = new TTVentilation("VenFct " + mKey.ToString(), (short)mKey, 0, 11,
                  mParentForm.FrmMain.ActiveCentrale.Nr, FanControlType.Multispeed_3_fans, FanSupportedSpeeds.Three);

                // The new function enters the table before OK, which is why OnCancelClick must
                // remove it again.
                WorkspaceContext.Current.DoipTableManager.DoipTable.ventfncs.Add(mKey, mVentilationFunction);
                forceReinitRelaisList = true;
            }
            else
                mVentilationFunction = (TTVentilation)WorkspaceContext.Current.DoipTableManager.DoipTable.ventfncs[mKey].Clone();
        }

        private void UpdateAmountOfRelais()
        {
            int speed = cmbSpeeds.SelectedKey;

            // Sets are only rebuilt when the speed count actually changes, so an existing function
            // keeps its configured sets when the same speed is reselected.
            if (speed != (int)mVentilationFunction.SupportedFanSpeeds || forceReinitRelaisList)
            {
                mVentilationFunction.SupportedFanSpeeds = (FanSupportedSpeeds)(byte)cmbSpeeds.SelectedKey;
                mVentilationFunction.UpdateAmountOfRelais();
            } 
        }

        private void FillCmbFanType()
        {
            cmbFanType.ClearItems();
            foreach (KeyValuePair<int, string> item in TTVentilation.mFanTypes)
            {
                // The key is truncated to a byte before the test, so any fan type whose low byte
                // is 101 is left out of the list.
                if ((byte)item.Key == 101)
                {
                }
                else
                    cmbFanType.AddItem(item.Key, item.Value);
            }
        }

        private void FillCmbFanSpeeds()
        {
            cmbSpeeds.ClearItems();
            String mString;
            switch (cmbFanType.SelectedKey) //each fan type 
            {
                // A four-fan type offers only the four-speed entry; the three-fan and PSU types
                // offer every entry with a key below 4; any other type leaves the list empty.
                case (byte)FanControlType.Multispeed_4_fans:
                    TTVentilation.mSupportedSpeeds.TryGetValue(4, out mString);
                    cmbSpeeds.AddItem(4, mString);
                    break;
                case (byte)FanControlType.Multispeed_3_fans:
                case (byte)FanControlType.PSU_3_fans:
                    foreach (KeyValuePair<int, string> item in TTVentilation.mSupportedSpeeds)
                        if (item.Key < 4)
                            cmbSpeeds.AddItem(item.Key, item.Value);
                    break;
                default:
                    break;
            }
        }

        private void ShowHideRelaisConfigs()
        {
            // Every selector is reset first, so positions beyond the current set count stay hidden
            // and untagged.
            foreach (var item in mRelaisConfigs)
            {
                item.Value.Visible = false;
                item.Value.Tag = -1;
            }

            foreach (var item in mRelaisConfigLabels.Values)
                item.Visible = false;

            int firstUsedUC = mRelaisConfigs.Keys[0];
            // Sets are laid out in key order from position 1 upward, e.g. sets keyed 1, 2 and 3
            // fill selectors 1 to 3 and leave selector 4 hidden.
            foreach (KeyValuePair<int, TTFncSet> item in mVentilationFunction.FunctionSetList)
            {
                // The set key in Tag is what fncSelector_Changed uses to store the edited set back
                // into the function.
                mRelaisConfigs[firstUsedUC].Tag = item.Key;
                mRelaisConfigs[firstUsedUC].Visible = true;
                mRelaisConfigs[firstUsedUC].setParentFnc(19);
                mRelaisConfigs[firstUsedUC].setFncSet(mVentilationFunction.GetFunctionSet(item.Key), -1);

                mRelaisConfigLabels[firstUsedUC].Visible = true;
                // The label text is looked up by set key, not by screen position.
                mRelaisConfigLabels[firstUsedUC].Text = TTMultiSpeedFanBase.mSpeeds[item.Key];

                firstUsedUC++;
            }
        }

        private void FillInRelaisData()
        {
            foreach (var item in mRelaisConfigs)
            {
                item.Value.setFncSet(mVentilationFunction.GetFunctionSet(item.Key), -1);
            }
        }

        #region OnEvents

        private void cmbFanType_SelectedValueChanged(object sender, EventArgs e)
        {
            FillCmbFanSpeeds();
            mVentilationFunction.VentilationControlType = (FanControlType)(byte)cmbFanType.SelectedKey;

            // If the function's current speed is not offered by the new type, the first entry is
            // taken instead, e.g. a Three-speed function switched to Multispeed_4_fans gets key 4.
            cmbSpeeds.SelectedKey = (int)mVentilationFunction.SupportedFanSpeeds;
            if (cmbSpeeds.SelectedKey == -1)
                cmbSpeeds.SelectedIndex = 0;
        }

        private void cmbSpeeds_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateAmountOfRelais();
            ShowHideRelaisConfigs();
        }

        private void fncSelector_Changed(object sender)
        {
            var key = (int)((FncSelector)sender).Tag;

            // Replaces the whole set under its key with the selector's current set rather than
            // editing it in place.
            mVentilationFunction.FunctionSetList[key] = ((FncSelector)sender).GetTTFncSet();
        }

        #region ButtonClick Events

        private void OnOkClick(object sender, EventArgs e)
        {
            if (!IsValid())
            {
                MessageBox.Show(mParentForm.FrmMain.RsmText.GetString("msbText95"), "CYLADEX " + mParentForm.FrmMain.RsmPro.GetString("Domotic_System"));
                return;
            }

            okCancelPanel1.OKButton.Focus();
            // Stores the working object under its key, replacing the original for an existing
            // function.
            WorkspaceContext.Current.DoipTableManager.DoipTable.ventfncs[mKey] = mVentilationFunction;
            // A new function passes its key to the list refresh, while an existing one refreshes
            // without it.
            if (mIsNewFunction)
                mParentForm.FillDataGrid(mKey);
            else
                mParentForm.FillDataGrid();

            // Marks the workspace as having unsaved changes.
            mParentForm.FrmMain.SetSaved(false);
            Close(); // Mono gives a disposed dialog's owner no input back; a closed one it does
            Dispose();
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            if (mIsNewFunction)
            {
                WorkspaceContext.Current.DoipTableManager.DoipTable.ventfncs.Remove(mKey);
            }

            // The parent list is refreshed even for an existing function, whose table entry this
            // path leaves as it was.
            mParentForm.FillDataGrid();
            Close(); // Mono gives a disposed dialog's owner no input back; a closed one it does
            Dispose();
        }

        #endregion ButtonClick Events

        #endregion OnEvents

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The four selectors are set to the LoadOnly layout with colour, delay and level hidden,
        /// and both combo handlers are attached here after each combo's SelectedKey is set to -1.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormVentilation));
            this.grbName = new System.Windows.Forms.GroupBox();
            this.fctDefinition1 = new be.cyladex.prosoft.usercontrols.FullFunctionDefinition();
            this.grbOutput = new System.Windows.Forms.GroupBox();
            this.lblSpeed4 = new System.Windows.Forms.Label();
            this.lblSpeed3 = new System.Windows.Forms.Label();
            this.lblSpeed2 = new System.Windows.Forms.Label();
            this.lblSpeed1 = new System.Windows.Forms.Label();
            this.fncSelector4 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.fncSelector3 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.fncSelector2 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.fncSelector1 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.okCancelPanel1 = new be.cyladex.nbtbase.usercontrols.OKCancelPanel();
            this.grbType = new System.Windows.Forms.GroupBox();
            this.cmbSpeeds = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.cmbFanType = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.grbName.SuspendLayout();
            this.grbOutput.SuspendLayout();
            this.grbType.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbName
            // 
            this.grbName.Controls.Add(this.fctDefinition1);
            resources.ApplyResources(this.grbName, "grbName");
            this.grbName.Name = "grbName";
            this.grbName.TabStop = false;
            // 
            // fctDefinition1
            // 
            resources.ApplyResources(this.fctDefinition1, "fctDefinition1");
            this.fctDefinition1.Name = "fctDefinition1";
            // 
            // grbOutput
            // 
            this.grbOutput.Controls.Add(this.lblSpeed4);
            this.grbOutput.Controls.Add(this.lblSpeed3);
            this.grbOutput.Controls.Add(this.lblSpeed2);
            this.grbOutput.Controls.Add(this.lblSpeed1);
            this.grbOutput.Controls.Add(this.fncSelector4);
            this.grbOutput.Controls.Add(this.fncSelector3);
            this.grbOutput.Controls.Add(this.fncSelector2);
            this.grbOutput.Controls.Add(this.fncSelector1);
            resources.ApplyResources(this.grbOutput, "grbOutput");
            this.grbOutput.Name = "grbOutput";
            this.grbOutput.TabStop = false;
            // 
            // lblSpeed4
            // 
            resources.ApplyResources(this.lblSpeed4, "lblSpeed4");
            this.lblSpeed4.Name = "lblSpeed4";
            // 
            // lblSpeed3
            // 
            resources.ApplyResources(this.lblSpeed3, "lblSpeed3");
            this.lblSpeed3.Name = "lblSpeed3";
            // 
            // lblSpeed2
            // 
            resources.ApplyResources(this.lblSpeed2, "lblSpeed2");
            this.lblSpeed2.Name = "lblSpeed2";
            // 
            // lblSpeed1
            // 
            resources.ApplyResources(this.lblSpeed1, "lblSpeed1");
            this.lblSpeed1.Name = "lblSpeed1";
            // 
            // fncSelector4
            // 
            this.fncSelector4.ColorVisible = false;
            this.fncSelector4.DelayVisible = false;
            this.fncSelector4.FadeEnabled = true;
            this.fncSelector4.LayOut = "LoadOnly";
            this.fncSelector4.LevelVisible = false;
            resources.ApplyResources(this.fncSelector4, "fncSelector4");
            this.fncSelector4.Name = "fncSelector4";
            // 
            // fncSelector3
            // 
            this.fncSelector3.ColorVisible = false;
            this.fncSelector3.DelayVisible = false;
            this.fncSelector3.FadeEnabled = true;
            this.fncSelector3.LayOut = "LoadOnly";
            this.fncSelector3.LevelVisible = false;
            resources.ApplyResources(this.fncSelector3, "fncSelector3");
            this.fncSelector3.Name = "fncSelector3";
            // 
            // fncSelector2
            // 
            this.fncSelector2.ColorVisible = false;
            this.fncSelector2.DelayVisible = false;
            this.fncSelector2.FadeEnabled = true;
            this.fncSelector2.LayOut = "LoadOnly";
            this.fncSelector2.LevelVisible = false;
            resources.ApplyResources(this.fncSelector2, "fncSelector2");
            this.fncSelector2.Name = "fncSelector2";
            // 
            // fncSelector1
            // 
            this.fncSelector1.ColorVisible = false;
            this.fncSelector1.DelayVisible = false;
            this.fncSelector1.FadeEnabled = true;
            this.fncSelector1.LayOut = "LoadOnly";
            this.fncSelector1.LevelVisible = false;
            resources.ApplyResources(this.fncSelector1, "fncSelector1");
            this.fncSelector1.Name = "fncSelector1";
            // 
            // okCancelPanel1
            // 
            resources.ApplyResources(this.okCancelPanel1, "okCancelPanel1");
            this.okCancelPanel1.CancelVisible = true;
            this.okCancelPanel1.Name = "okCancelPanel1";
            this.okCancelPanel1.OKButtonText = "OK";
            // 
            // grbType
            // 
            this.grbType.Controls.Add(this.cmbSpeeds);
            this.grbType.Controls.Add(this.cmbFanType);
            this.grbType.Controls.Add(this.label2);
            this.grbType.Controls.Add(this.label1);
            resources.ApplyResources(this.grbType, "grbType");
            this.grbType.Name = "grbType";
            this.grbType.TabStop = false;
            // 
            // cmbSpeeds
            // 
            this.cmbSpeeds.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSpeeds.FormattingEnabled = true;
            resources.ApplyResources(this.cmbSpeeds, "cmbSpeeds");
            this.cmbSpeeds.Name = "cmbSpeeds";
            this.cmbSpeeds.SelectedItem = null;
            this.cmbSpeeds.SelectedKey = -1;
            this.cmbSpeeds.SelectedIndexChanged += new System.EventHandler(this.cmbSpeeds_SelectedIndexChanged);
            // 
            // cmbFanType
            // 
            this.cmbFanType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFanType.FormattingEnabled = true;
            resources.ApplyResources(this.cmbFanType, "cmbFanType");
            this.cmbFanType.Name = "cmbFanType";
            this.cmbFanType.SelectedItem = null;
            this.cmbFanType.SelectedKey = -1;
            this.cmbFanType.SelectedValueChanged += new System.EventHandler(this.cmbFanType_SelectedValueChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // FormVentilation
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grbType);
            this.Controls.Add(this.okCancelPanel1);
            this.Controls.Add(this.grbOutput);
            this.Controls.Add(this.grbName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormVentilation";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grbName.ResumeLayout(false);
            this.grbName.PerformLayout();
            this.grbOutput.ResumeLayout(false);
            this.grbOutput.PerformLayout();
            this.grbType.ResumeLayout(false);
            this.grbType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
