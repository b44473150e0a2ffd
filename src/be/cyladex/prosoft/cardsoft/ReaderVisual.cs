/*
 * Edits one AccessRuleModel through an access checkbox and two function selectors, one for the
 * condition and one for the function. Both selectors start from the COND function with the
 * CARD_ACCESS option. SetTable must run before SetAccessRule, because it gives the selectors the
 * table and GetText reads it. After SetAccessRule loads a rule, the checkbox and selector change
 * events write straight back into that same rule object. The checkbox stays disabled unless the
 * host sets IsPartOfMultipleAccesRules to true.
 */
using System;
using System.Text;
using System.Windows.Forms;
using be.cyladex.nbtfile;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtbase.classes;
using System.Resources;
using be.cyladex.resources.Resources;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.users;
using be.cyladex.nbtfile.usercontrols;
using be.cyladex.nbtfile.userControls;

namespace be.cyladex.prosoft.cardsoft
{
    public partial class ReaderVisual : FncSelectorContainer
    {
        /// <summary>
        /// Rule being edited. Each SetAccessRule replaces it, and every change handler writes into
        /// it.
        /// </summary>
        private AccessRuleModel mAccessRuleModel;
        private ResourceManager Rsm;
        private DoipTable mDoipTable;

        public bool IsPartOfMultipleAccesRules
        {
            set { this.chbUserHasAccess.Enabled = value; }
        }

        public ReaderVisual()
            : base()
        {
            Rsm = new ResourceManager("be.cyladex.resources.Resources.CardSoftRes", typeof(ProsoftNames).Assembly);

            InitializeComponent();

            chbUserHasAccess.Enabled = false;
        }
        /// <summary>
        /// Each call adds another pair of Changed handlers, so this runs once per control.
        /// </summary>
        internal void SetTable(DoipTable table)
        {
            mDoipTable = table;

            InitFunctionSelector(fncSelectorCondition);
            fncSelectorCondition.Changed += new FncSelectorHandler(fncSelectorCondition_Changed);
            fncSelectorCondition.setParentIndex(0);

            InitFunctionSelector(fncSelectorFunction);
            fncSelectorFunction.Changed += new FncSelectorHandler(fncSelectorFunction_Changed);
            fncSelectorFunction.setParentIndex(1);
        }
        internal void SetAccessRule(AccessRuleModel accessRuleModel)
        {
            this.mAccessRuleModel = accessRuleModel;
            // READER_ALL and READER_NONE share the all-readers caption. Any other key names the
            // reader, without its address.
            switch (mAccessRuleModel.ReaderKey)
            {
                case AccessRule.READER_ALL:
                case AccessRule.READER_NONE:
                    chbUserHasAccess.Text = Rsm.GetString("UserHasAccessOnAllReaders");
                    break;
                default:
                    chbUserHasAccess.Text = string.Format(Rsm.GetString("UserHasAccessOnReader"), GetText(false));
                    break;

            }

            // The handler is detached while Checked is loaded from the rule, so loading does not
            // write back into the model. Removing a handler that is not attached does nothing, so
            // the first call is fine too.
            this.chbUserHasAccess.CheckedChanged -= new EventHandler(chbUserHasAccess_CheckedChanged);
            chbUserHasAccess.Checked = mAccessRuleModel.Access;
            this.chbUserHasAccess.CheckedChanged += new EventHandler(chbUserHasAccess_CheckedChanged);
            SetTitle();

            UpdateData();
            UpdateLayout();
        }
        /// <summary>
        /// A table change in either selector reloads the table into both selectors.
        /// </summary>
        protected override void fncSelector_TableChanged(FncSelector sender)
        {
            fncSelectorCondition.setTables(mDoipTable);
            fncSelectorFunction.setTables(mDoipTable);
        }
        void InitFunctionSelector(FncSelector fncSelector)
        {
            fncSelector.setTables(mDoipTable);
            fncSelector.setParentFnc((int)be.cyladex.nbtbase.constants.Functions.COND);
            fncSelector.setParentOpt(CONDITION.CARD_ACCESS);
            fncSelector.TableChanged += new FncSelectorHandler(this.fncSelector_TableChanged);
            fncSelector.New_Button_Clicked += new FncSelectorHandler(this.fncSelector_New_Button_Clicked);
            fncSelector.Edit_Button_Clicked += new FncSelectorHandler(this.fncSelector_Edit_Button_Clicked);
        }

        void fncSelectorCondition_Changed(FncSelector sender)
        {
            mAccessRuleModel.Condition = fncSelectorCondition.GetTTFncSet();
        }
        void fncSelectorFunction_Changed(FncSelector sender)
        {
            mAccessRuleModel.Function = fncSelectorFunction.GetTTFncSet();
        }
        /// <summary>
        /// The new access value is stored, the condition and function groups are enabled or
        /// disabled, and both selectors are reloaded from the rule.
        /// </summary>
        void chbUserHasAccess_CheckedChanged(object sender, EventArgs e)
        {
            mAccessRuleModel.Access = chbUserHasAccess.Checked;
            UpdateLayout();
            UpdateData();
        }
        private void UpdateData()
        {
            fncSelectorCondition.setFncSet(mAccessRuleModel.Condition, -1);
            fncSelectorFunction.setFncSet(mAccessRuleModel.Function, -1);
        }
        /// <summary>
        /// A condition or function can only be edited while the rule grants access.
        /// </summary>
        private void UpdateLayout()
        {
            this.grbCondition.Enabled = mAccessRuleModel.Access;
            this.grbFunction.Enabled = mAccessRuleModel.Access;
        }
        private void SetTitle()
        {
            grbReader.Text = GetText(true);
        }
        /// <summary>
        /// If the rule is not reader-specific, the all-readers resource string is returned whatever
        /// showAddress is. With showAddress, the table builds the interface name. Otherwise the
        /// plain name is looked up by ReaderKey, and "???" is returned when the key is not in
        /// InputInterfaces.
        /// </summary>
        internal string GetText(bool showAddress)
        {
            if (!mAccessRuleModel.IsReaderSpecific)
                return Rsm.GetString("AllReaders");
            else if (showAddress)
                return mDoipTable.GetInputInterfaceName(mAccessRuleModel.ReaderKey);
            else if (mDoipTable.InputInterfaces.ContainsKey(mAccessRuleModel.ReaderKey))
                return mDoipTable.InputInterfaces[mAccessRuleModel.ReaderKey].Name;
            else
                return "???";
        }
    }
}
