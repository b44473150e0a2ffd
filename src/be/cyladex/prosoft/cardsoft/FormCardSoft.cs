/*
 * Modal dialog that edits one user group's access rules through AccessRuleListVisual. The
 * constructor that takes the main form builds an AccessRuleListModel from the workspace table and
 * the group's AccesRules and passes it to the visual. OK sets the dialog result and marks the main
 * form unsaved. Any other close calls RestoreModelState to undo the edits. New and edit presses
 * from the visual open function dialogs through FunctionSelectorButtonHandler.
 */
using System;
using System.Windows.Forms;
using be.cyladex.prosoft.forms;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.users;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.prosoft.Classes;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.prosoft.cardsoft
{
    public partial class FormCardSoft : Form
    {
        private AccessRuleListModel mModel;
        FormMain frmMain;

        public FormCardSoft()
        {
            InitializeComponent();
        }

        public FormCardSoft(FormMain parent, UserGroupModelBase model)
        {
            frmMain = parent;

            InitializeComponent();

            this.FormClosing += new FormClosingEventHandler(FormCardSoft_FormClosing);
            
            // Enter and Escape trigger the panel's OK and Cancel buttons.
            this.AcceptButton = okCancelPanel1.OKButton;
            this.CancelButton = okCancelPanel1.CancelButton;

            okCancelPanel1.OKButton.Click += new EventHandler(OKButton_Click);

            accesRuleVisual1.New_Button_Clicked += new nbtfile.usercontrols.FncSelectorHandler(accesRuleVisual1_New_Button_Clicked);
            accesRuleVisual1.Edit_Button_Clicked += new nbtfile.usercontrols.FncSelectorHandler(accesRuleVisual1_Edit_Button_Clicked);

            // The model is built before SetData, which subscribes to it and reads its ReaderKey.
            mModel = new AccessRuleListModel(WorkspaceContext.Current.DoipTableManager.DoipTable, model.AccesRules);            
            accesRuleVisual1.SetData(model, mModel, frmMain);
        }

        void FormCardSoft_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel, Escape and the close box all leave DialogResult other than OK, so each of
            // them rolls the model back.
            if (this.DialogResult != DialogResult.OK)
                this.mModel.RestoreModelState();
        }


        void accesRuleVisual1_Edit_Button_Clicked(nbtfile.usercontrols.FncSelector sender)
        {
            TTFncSet fncSet = sender.GetTTFncSet();
            FunctionSelectorButtonHandler.TryHandle_Edit_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, new FormList(frmMain, 0), fncSet.mFnc, fncSet.Load, fncSet.Centrale);
        }

        void accesRuleVisual1_New_Button_Clicked(nbtfile.usercontrols.FncSelector sender)
        {
            FunctionSelectorButtonHandler.Handle_New_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, new FormList(frmMain, 0), sender.GetTTFncSet().mFnc, null);
        }

        void OKButton_Click(object sender, EventArgs e)
        {
            // Moving focus to the OK button makes the previously focused control leave, so its
            // pending edit is raised before the result is set.
            this.okCancelPanel1.OKButton.Focus();
            this.DialogResult = DialogResult.OK;
            this.frmMain.SetSaved(false);
        }
    }
}
