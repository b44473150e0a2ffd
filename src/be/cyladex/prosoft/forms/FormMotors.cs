/*
 * Shows a dialog for creating or editing one motor function in the workspace's shared DOIP table.
 * The constructor picks the key. MakeTmpFunction then either reserves a new address and inserts a
 * fresh TTMotorFnc into motorfncs at once, or clones the existing entry so edits stay out of the
 * table. SetData wraps that working function in a TTMotorFunctionModel and binds the type combo,
 * the three function selectors and their labels to it, so changing the motor type shows or hides
 * slots. OK validates the visible slots and stores the working function, while Cancel or any other
 * close without OK takes a new function out again.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtfile.doip.viewModels;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.usercontrols;
using be.cyladex.resources.Resources;

#endregion

namespace be.cyladex.prosoft.forms
{
    public class FormMotors : Form
    {
        #region Class Variables

        /// <summary>
        /// Wraps mFunction and holds the selected motor type; the Visible and Text bindings of the
        /// selectors and relay labels read from it.
        /// </summary>
        private TTMotorFunctionModel mMotorFunctionModel;

        /// <summary>
        /// A value of -1 asks for a new function; after MakeTmpFunction it holds the reserved
        /// address instead.
        /// </summary>
        private int mKey;
        private FormList FrmList;
        /// <summary>
        /// True while the form owns a new, unconfirmed function in the table; FormClosing clears it
        /// once that function is removed.
        /// </summary>
        private bool mNew;
        private ResourceManager Rsm;
        /// <summary>
        /// Working function: a clone when editing, the inserted instance when new; the selector
        /// Changed handlers write their sets into it.
        /// </summary>
        private TTMotorFnc mFunction;

        #endregion

        #region Controls defenition

        private Panel panel1;
        private OKCancelPanel okCancelPanel1;
        private GroupBox groupBox1;
        private FullFunctionDefinition fctDefinition1;
        private GroupBox groupBox2;
        private FncSelector fncSelector3;
        private FncSelector fncSelector2;
        private FncSelector fncSelector1;
        private TTComboBox ttComboBox1;
        private Label lblMotorFunctionType;
        private GroupBox grbParameters;
        private MotorDefinition motorDefinition1;
        private Label lblRelay1;
        private Label lblRelay3;
        private Label lblRelay2;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructors

        public FormMotors()
        {
            Initialize();
        }

        /// <summary>
        /// Any value other than -1 must be a key present in motorfncs, because MakeTmpFunction
        /// clones that entry.
        /// </summary>
        public FormMotors(int load, FormList formList)
        {
            FrmList = formList;   // De parent form
            mKey = load;          // De key van de te ladden data.
            Initialize();
        }

        #endregion

        #region Initialization Methods

        private void Initialize()
        {
            InitializeComponent();

            // Enter and Escape then press the panel's buttons and run the same Click handlers.
            this.AcceptButton = okCancelPanel1.OKButton;
            this.CancelButton = okCancelPanel1.CancelButton;

            okCancelPanel1.OKButton.Click += OKButton_Click;
            okCancelPanel1.CancelButton.Click += CancelButton_Click;

            // Rsm must exist before MakeTmpFunction, which reads the error text from it when no
            // address is free.
            Rsm = new ResourceManager("be.cyladex.resources.Resources.TwoFunctionForm", typeof(ProsoftNames).Assembly);

            // The constructor stores mKey before calling Initialize, so this check sees the
            // caller's key; mNew must be set before MakeTmpFunction branches on it.
            if (mKey == -1)
                mNew = true;

            // MakeTmpFunction has to run before SetData, since the model and selectors are built
            // on mFunction and receive mKey as their parent key.
            MakeTmpFunction();
            SetData();
        }

        /// <summary>
        /// Only slots currently shown are checked, and each shown one needs a set whose Load is
        /// above zero; for example, with slots 1 and 2 shown, a Load of 0 in slot 2 gives false,
        /// while slot 3 is ignored.
        /// </summary>
        private Boolean IsValid()
        {
            // Eerst kijken welke visible is.
            bool visible1 = fncSelector1.Visible;
            bool visible2 = fncSelector2.Visible;
            bool visible3 = fncSelector3.Visible;

            if (visible1 == true)
            {
                if ((mFunction.FunctionSet1 == null) || (mFunction.FunctionSet1.Load <= 0)) return false;
            }

            if (visible2 == true)
            {
                if ((mFunction.FunctionSet2 == null) || (mFunction.FunctionSet2.Load <= 0)) return false;
            }

            if (visible3 == true)
            {
                if ((mFunction.FunctionSet3 == null) || (mFunction.FunctionSet3.Load <= 0)) return false;
            }
            
            return true;
        }

        #region Methods

        private void MakeTmpFunction()
        {
            if (mNew)
            {
                // Nieuwe Lichtmotorfunctie
                mKey = WorkspaceContext.Current.DoipTableManager.DoipTable.GetNextFunctionAdress(6, FrmList.FrmMain.ActiveCentrale.Nr);
                // A result of -1 means no free address, and the exception stops the form from
                // being built.
                if (mKey == -1) throw new Exception(Rsm.GetString("ERROR1_MOTOR"));

                // The name is the short name for code 6 plus the low 16 bits of the key; for
                // example, key 0x00020007 gives suffix 7. The key is passed truncated to short.
                mFunction = new TTMotorFnc(FrmList.FrmMain.ShortNames.FncShort[6] + " " + (mKey & 0xffff), 0, 0, FrmList.FrmMain.ActiveCentrale.Nr, (short)mKey, 0, 0, 60);
                // The new function enters the table before the user confirms, so Cancel has to
                // remove it again by the same key.
                WorkspaceContext.Current.DoipTableManager.DoipTable.motorfncs.Add(mFunction.GetHashCode(), mFunction);
            }
            else
            {
                // Because edits go to a clone, nothing reaches the table until OK stores it back.
                mFunction = (TTMotorFnc)WorkspaceContext.Current.DoipTableManager.DoipTable.motorfncs[mKey].Clone();
            }
        }

        private void SetData()
        {
            // The model is created first because every binding made below attaches to this
            // instance.
            mMotorFunctionModel = new TTMotorFunctionModel(mFunction);

            // FunctionDefinition Panel
            fctDefinition1.Init(FrmList, mFunction);
            motorDefinition1.setMotorModel(mMotorFunctionModel, WorkspaceContext.Current.DoipTableManager.DoipTable);
            // The combo is filled only once the model exists, since it preselects the model's
            // current type.
            FillCmbMotorFunctionType();

            // Parameters
            InitFunctionSelector(fncSelector1, mFunction.FunctionSet1, "Function1Visible",new FncSelectorHandler(fncSelector1_Changed), 0);
            InitFunctionSelector(fncSelector2, mFunction.FunctionSet2, "Function2Visible", new FncSelectorHandler(fncSelector2_Changed), 1);
            InitFunctionSelector(fncSelector3, mFunction.FunctionSet3, "Function3Visible", new FncSelectorHandler(fncSelector3_Changed), 2);

            InitLabel(lblRelay1, "Function1Visible", "Function1Text");
            InitLabel(lblRelay2, "Function2Visible", "Function2Text");
            InitLabel(lblRelay3, "Function3Visible", "Function3Text");

        }

        /// <summary>
        /// Label visibility and caption come from model properties, so the label follows a change
        /// of motor type.
        /// </summary>
        private void InitLabel(Label lblRelay, String visibleProperty, String textProperty)
        {
            // Zichtbaarheid
            lblRelay.DataBindings.Add("Visible", mMotorFunctionModel, visibleProperty);

            // Titel
            lblRelay.DataBindings.Add("Text", mMotorFunctionModel, textProperty);
        }

        /// <summary>
        /// Index 0 to 2 tells the selector which slot of the parent motor function it fills; its
        /// Visible property is bound to the model like the labels.
        /// </summary>
        private void InitFunctionSelector(FncSelector fncSelector, TTFncSet functionSet, String visibleProperty, FncSelectorHandler changedHandler, int index)
        {
            fncSelector.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
            fncSelector.Changed += changedHandler;

            fncSelector.setParentFnc(6); // De parent is een motorfunctie.
            fncSelector.setParentIndex(index);
            fncSelector.setParentFncKey(mKey);


            fncSelector.setFncSet(functionSet, -1);
            fncSelector.DataBindings.Add("Visible", mMotorFunctionModel, visibleProperty);
        }

        /// <summary>
        /// Each handler copies the selector's current set into its slot, so IsValid and OK see the
        /// latest choice.
        /// </summary>
        private void fncSelector1_Changed(FncSelector sender)
        {
            mFunction.FunctionSet1 = sender.GetTTFncSet();
        }

        private void fncSelector2_Changed(FncSelector sender)
        {
            mFunction.FunctionSet2 = sender.GetTTFncSet();
        }

        private void fncSelector3_Changed(FncSelector sender)
        {
            mFunction.FunctionSet3 = sender.GetTTFncSet();
        }


        /// <summary>
        /// Item keys are the enum values cast to int, so SelectedKey converts straight back to
        /// MotorFunctionTypes in ttComboBox1_SelectedIndexChanged.
        /// </summary>
        private void FillCmbMotorFunctionType()
        {
            ttComboBox1.ClearItems();
            ttComboBox1.AddItem((int)MotorFunctionTypes.POWER_AND_DIRECTION, Rsm.GetString("Motor_PowerAndDirection"));
            ttComboBox1.AddItem((int)MotorFunctionTypes.UP_DOWN, Rsm.GetString("Motor_UpAndDown"));
            ttComboBox1.AddItem((int)MotorFunctionTypes.UP_DOWN_STOP, Rsm.GetString("Motor_UpDownStop"));
            ttComboBox1.AddItem((int)MotorFunctionTypes.START_STOP, Rsm.GetString("Motor_StartStopPulse"));

            ttComboBox1.SelectedKey = (int)mMotorFunctionModel.MotorFunctionType;
        }

        #endregion

        #endregion

        #region EventHandlers

        #region Form EventHandlers

        /// <summary>
        /// A new function is taken out of the table, and the list is refreshed without selecting a
        /// key.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            if (mNew)
                WorkspaceContext.Current.DoipTableManager.DoipTable.motorfncs.Remove(mFunction.GetHashCode());

            FrmList.FillDataGrid();
            Close(); // Mono gives a disposed dialog's owner no input back; a closed one it does
            Dispose();
        }

        /// <summary>
        /// When validation fails, only the message is shown and the form stays open with its edits.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            if (!IsValid())
            {
                MessageBox.Show(FrmList.FrmMain.RsmText.GetString("msbText96"), "CYLADEX " + FrmList.FrmMain.RsmPro.GetString("Domotic_System"));
            }
            else
            {
                // For an edit this replaces the table entry with the clone; for a new function it
                // stores again the instance inserted earlier.
                WorkspaceContext.Current.DoipTableManager.DoipTable.motorfncs[mFunction.GetHashCode()] = mFunction;
                FrmList.FillDataGrid(mKey);
                FrmList.FrmMain.SetSaved(false);
                // DialogResult is set before Close so FormClosing leaves the new function in the
                // table.
                DialogResult = DialogResult.OK;
                Close();
                Dispose();
            }
        }

        private void FormMotors_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing without OK, also by the window's close box, removes a new function as Cancel
            // does. Under Mono, Cancel's DialogResult comes here before its Click, which then finds
            // mNew cleared.
            if (mNew && DialogResult != DialogResult.OK)
            {
                WorkspaceContext.Current.DoipTableManager.DoipTable.motorfncs.Remove(mFunction.GetHashCode());
                // Clearing mNew keeps the removal from running twice if another close path
                // follows.
                mNew = false;
                FrmList.FillDataGrid();
            }
        }

        #endregion

        #region Controls EventHandlers


        /// <summary>
        /// Writing the type to the model updates the bound Visible and Text properties of the
        /// slots.
        /// </summary>
        private void ttComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            mMotorFunctionModel.MotorFunctionType = (MotorFunctionTypes) ttComboBox1.SelectedKey;
        }

        /// <summary>
        /// Opens the function the selector's set points to, found by function type, load and
        /// centrale.
        /// </summary>
        private void motorDefinition1_Edit_Button_Clicked(FncSelector sender)
        {
            TTFncSet fncSet = sender.GetTTFncSet();
            FunctionSelectorButtonHandler.TryHandle_Edit_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, FrmList, fncSet.mFnc, fncSet.Load, fncSet.Centrale);
        }

        /// <summary>
        /// Only the function type of the selector's set is passed when creating a new one.
        /// </summary>
        private void motorDefinition1_New_Button_Clicked(FncSelector sender)
        {
            FunctionSelectorButtonHandler.Handle_New_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, FrmList, sender.GetTTFncSet().mFnc, null);

        }



        #endregion

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Forms Designer generated code

        /// <summary>
        /// Builds the controls, applies the localized resources and wires the combo,
        /// motorDefinition1 buttons and FormClosing; the OK and Cancel buttons are wired afterwards
        /// in Initialize.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMotors));
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblRelay3 = new System.Windows.Forms.Label();
            this.lblRelay2 = new System.Windows.Forms.Label();
            this.lblRelay1 = new System.Windows.Forms.Label();
            this.fncSelector3 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.fncSelector2 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.fncSelector1 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.ttComboBox1 = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.lblMotorFunctionType = new System.Windows.Forms.Label();
            this.grbParameters = new System.Windows.Forms.GroupBox();
            this.motorDefinition1 = new be.cyladex.prosoft.usercontrols.MotorDefinition();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.fctDefinition1 = new be.cyladex.prosoft.usercontrols.FullFunctionDefinition();
            this.okCancelPanel1 = new be.cyladex.nbtbase.usercontrols.OKCancelPanel();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.grbParameters.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.grbParameters);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Name = "panel1";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.lblRelay3);
            this.groupBox2.Controls.Add(this.lblRelay2);
            this.groupBox2.Controls.Add(this.lblRelay1);
            this.groupBox2.Controls.Add(this.fncSelector3);
            this.groupBox2.Controls.Add(this.fncSelector2);
            this.groupBox2.Controls.Add(this.fncSelector1);
            this.groupBox2.Controls.Add(this.ttComboBox1);
            this.groupBox2.Controls.Add(this.lblMotorFunctionType);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // lblRelay3
            // 
            resources.ApplyResources(this.lblRelay3, "lblRelay3");
            this.lblRelay3.Name = "lblRelay3";
            // 
            // lblRelay2
            // 
            resources.ApplyResources(this.lblRelay2, "lblRelay2");
            this.lblRelay2.Name = "lblRelay2";
            // 
            // lblRelay1
            // 
            resources.ApplyResources(this.lblRelay1, "lblRelay1");
            this.lblRelay1.Name = "lblRelay1";
            // 
            // fncSelector3
            // 
            this.fncSelector3.ColorVisible = true;
            this.fncSelector3.DelayVisible = false;
            this.fncSelector3.FadeEnabled = false;
            this.fncSelector3.LayOut = "LoadOnlyFill";
            this.fncSelector3.LevelVisible = false;
            resources.ApplyResources(this.fncSelector3, "fncSelector3");
            this.fncSelector3.Name = "fncSelector3";
            // 
            // fncSelector2
            // 
            this.fncSelector2.ColorVisible = true;
            this.fncSelector2.DelayVisible = false;
            this.fncSelector2.FadeEnabled = false;
            this.fncSelector2.LayOut = "LoadOnlyFill";
            this.fncSelector2.LevelVisible = false;
            resources.ApplyResources(this.fncSelector2, "fncSelector2");
            this.fncSelector2.Name = "fncSelector2";
            // 
            // fncSelector1
            // 
            this.fncSelector1.ColorVisible = true;
            this.fncSelector1.DelayVisible = false;
            this.fncSelector1.FadeEnabled = false;
            this.fncSelector1.LayOut = "LoadOnlyFill";
            this.fncSelector1.LevelVisible = false;
            resources.ApplyResources(this.fncSelector1, "fncSelector1");
            this.fncSelector1.Name = "fncSelector1";
            // 
            // ttComboBox1
            // 
            this.ttComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ttComboBox1.FormattingEnabled = true;
            resources.ApplyResources(this.ttComboBox1, "ttComboBox1");
            this.ttComboBox1.Name = "ttComboBox1";
            this.ttComboBox1.SelectedItem = null;
            this.ttComboBox1.SelectedKey = -1;
            this.ttComboBox1.SelectedIndexChanged += new System.EventHandler(this.ttComboBox1_SelectedIndexChanged);
            // 
            // lblMotorFunctionType
            // 
            resources.ApplyResources(this.lblMotorFunctionType, "lblMotorFunctionType");
            this.lblMotorFunctionType.Name = "lblMotorFunctionType";
            // 
            // grbParameters
            // 
            resources.ApplyResources(this.grbParameters, "grbParameters");
            this.grbParameters.Controls.Add(this.motorDefinition1);
            this.grbParameters.Name = "grbParameters";
            this.grbParameters.TabStop = false;
            // 
            // motorDefinition1
            // 
            resources.ApplyResources(this.motorDefinition1, "motorDefinition1");
            this.motorDefinition1.Name = "motorDefinition1";
            this.motorDefinition1.New_Button_Clicked += new be.cyladex.nbtfile.usercontrols.FncSelectorHandler(this.motorDefinition1_New_Button_Clicked);
            this.motorDefinition1.Edit_Button_Clicked += new be.cyladex.nbtfile.usercontrols.FncSelectorHandler(this.motorDefinition1_Edit_Button_Clicked);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.fctDefinition1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // fctDefinition1
            // 
            resources.ApplyResources(this.fctDefinition1, "fctDefinition1");
            this.fctDefinition1.Name = "fctDefinition1";
            // 
            // okCancelPanel1
            // 
            resources.ApplyResources(this.okCancelPanel1, "okCancelPanel1");
            this.okCancelPanel1.CancelVisible = true;
            this.okCancelPanel1.Name = "okCancelPanel1";
            this.okCancelPanel1.OKButtonText = "OK";
            // 
            // FormMotors
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.okCancelPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMotors";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMotors_FormClosing);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.grbParameters.ResumeLayout(false);
            this.grbParameters.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
