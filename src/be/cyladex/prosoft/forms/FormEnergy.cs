/*
 * Dialog that edits the energy settings of a DoipTable on a clone of its EnergyManagement, so the
 * table is only changed when OK is pressed. The constructor binds the text, numeric and radio
 * controls directly to properties of that clone and gives one producer/consumer sensor list to
 * both sensor selectors. Focusing either maximum field swaps the preview picture, and leaving it
 * restores the no-selection picture. On OK the edited sensor list is written into the clone, and
 * the clone replaces the table's instance; Cancel just closes and the clone is dropped.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using be.cyladex.nbtfile.energy;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.prosoft.usercontrols;
using System.ComponentModel;

namespace be.cyladex.prosoft.forms
{
    public class FormEnergy : Form
    {
        EnergyManagement mEnergyManagement;
        ResourceManager RsmPic;
        BindingList<EnergySensorDescription> mSensorList;
        DoipTable mTable;

        #region "Constructor"
        public FormEnergy(DoipTable tabel)
        {
            InitializeComponent();

            RsmPic = new ResourceManager("be.cyladex.resources.Resources.Pictures", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
            picPreview.Image = (System.Drawing.Image)(RsmPic.GetObject("Energy-Balance_NoSelection"));

            this.AcceptButton = okCancelPanel1.OKButton;
            this.CancelButton = okCancelPanel1.CancelButton;

            okCancelPanel1.OKButton.Click += OKButton_Click;

            mTable = tabel;
            // Working on a copy leaves the table's own settings untouched if the dialog is
            // cancelled; every binding below targets this copy.
            mEnergyManagement = (EnergyManagement)tabel.mEnergyManagement.Clone();

            // Both selectors get the same list instance and differ only by the boolean flag, so
            // choices made in either end up in the one list passed back on OK.
            mSensorList = mEnergyManagement.GetProducerConsumerList(tabel.Sensors);
            selConsumption.Init(mSensorList, false);
            selProduction.Init(mSensorList, true);

            txbCurrency.DataBindings.Add("Text", mEnergyManagement, "Currency");
            nudProduction.DataBindings.Add("Value", mEnergyManagement, "ProductionPrice");
            nudConsumption.DataBindings.Add("Value", mEnergyManagement, "ConsumptionPrice");
            // The two radio buttons are bound to separate properties, CurrencyFirst and
            // ValueFirst, rather than to one shared value.
            rdbCurrencyFirst.DataBindings.Add("Checked", mEnergyManagement, "CurrencyFirst");
            rdbValueFirst.DataBindings.Add("Checked", mEnergyManagement, "ValueFirst");
            nudMaxConsumption.DataBindings.Add("Value", mEnergyManagement, "MaxConsumption");
            nudMaxProduction.DataBindings.Add("Value", mEnergyManagement, "MaxProduction");

            // Both maximum fields share one LostFocus handler, which puts back the neutral
            // picture.
            nudMaxProduction.GotFocus += nudMaxProduction_GotFocus;
            nudMaxProduction.LostFocus += nudMax_LostFocus;
            nudMaxConsumption.GotFocus += nudMaxConsumption_GotFocus;
            nudMaxConsumption.LostFocus += nudMax_LostFocus;
        }
        #endregion

        #region "GUI methode"
        private void nudMax_LostFocus(object sender, EventArgs e)
        {
            picPreview.Image = (System.Drawing.Image)(RsmPic.GetObject("Energy-Balance_NoSelection"));
        }
       
        private void nudMaxConsumption_GotFocus(object sender, EventArgs e)
        {
            picPreview.Image = (System.Drawing.Image)(RsmPic.GetObject("Energy-Balance_Consumption"));
        }

        private void nudMaxProduction_GotFocus(object sender, EventArgs e)
        {
            picPreview.Image = (System.Drawing.Image)(RsmPic.GetObject("Energy-Balance_Production"));
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Moving focus to OK first makes a field that is still being edited lose focus, so its
            // binding can push the pending value into the clone before the clone is stored.
            okCancelPanel1.OKButton.Focus();
            mEnergyManagement.SetProducerConsumerList(mSensorList);
            // Replacing the reference, rather than copying values across, is what commits the
            // changes to the table.
            mTable.mEnergyManagement = mEnergyManagement;
            Close();
        }
        #endregion

        #region "Designer"
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout with preview and currency properties on the top row and the production
        /// and consumption groups below. Each group has a price field that steps by 0.01 with three
        /// decimals, a maximum field up to 50000 and a sensor selector.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormEnergy));
            this.panel1 = new Panel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.grbProduction = new GroupBox();
            this.tlpProduction = new TableLayoutPanel();
            this.nudProduction = new NumericUpDown();
            this.panel2 = new Panel();
            this.lblMaxProduction = new Label();
            this.panel3 = new Panel();
            this.lblProfit = new Label();
            this.panel4 = new Panel();
            this.lblProductionSensor = new Label();
            this.selProduction = new EnergySensorSelector();
            this.nudMaxProduction = new NumericUpDown();
            this.grbProperties = new GroupBox();
            this.tlpCurrency = new TableLayoutPanel();
            this.txbCurrency = new TextBox();
            this.panel8 = new Panel();
            this.lblCurrency = new Label();
            this.panel9 = new Panel();
            this.rdbValueFirst = new RadioButton();
            this.rdbCurrencyFirst = new RadioButton();
            this.grbConsumption = new GroupBox();
            this.tlpConsumption = new TableLayoutPanel();
            this.nudConsumption = new NumericUpDown();
            this.panel5 = new Panel();
            this.lblMaxConsumption = new Label();
            this.panel6 = new Panel();
            this.lblCost = new Label();
            this.panel7 = new Panel();
            this.lblConsumptionSensor = new Label();
            this.selConsumption = new EnergySensorSelector();
            this.nudMaxConsumption = new NumericUpDown();
            this.grbPreview = new GroupBox();
            this.picPreview = new PictureBox();
            this.okCancelPanel1 = new OKCancelPanel();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.grbProduction.SuspendLayout();
            this.tlpProduction.SuspendLayout();
            ((ISupportInitialize)(this.nudProduction)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            ((ISupportInitialize)(this.nudMaxProduction)).BeginInit();
            this.grbProperties.SuspendLayout();
            this.tlpCurrency.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel9.SuspendLayout();
            this.grbConsumption.SuspendLayout();
            this.tlpConsumption.SuspendLayout();
            ((ISupportInitialize)(this.nudConsumption)).BeginInit();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel7.SuspendLayout();
            ((ISupportInitialize)(this.nudMaxConsumption)).BeginInit();
            this.grbPreview.SuspendLayout();
            ((ISupportInitialize)(this.picPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.grbProduction, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.grbProperties, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.grbConsumption, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.grbPreview, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // grbProduction
            // 
            this.grbProduction.Controls.Add(this.tlpProduction);
            resources.ApplyResources(this.grbProduction, "grbProduction");
            this.grbProduction.Name = "grbProduction";
            this.grbProduction.TabStop = false;
            // 
            // tlpProduction
            // 
            resources.ApplyResources(this.tlpProduction, "tlpProduction");
            this.tlpProduction.Controls.Add(this.nudProduction, 1, 1);
            this.tlpProduction.Controls.Add(this.panel2, 0, 0);
            this.tlpProduction.Controls.Add(this.panel3, 0, 1);
            this.tlpProduction.Controls.Add(this.panel4, 0, 2);
            this.tlpProduction.Controls.Add(this.selProduction, 0, 3);
            this.tlpProduction.Controls.Add(this.nudMaxProduction, 1, 0);
            this.tlpProduction.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            this.tlpProduction.Name = "tlpProduction";
            // 
            // nudProduction
            // 
            this.nudProduction.DecimalPlaces = 3;
            this.nudProduction.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            resources.ApplyResources(this.nudProduction, "nudProduction");
            this.nudProduction.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nudProduction.Name = "nudProduction";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblMaxProduction);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // lblMaxProduction
            // 
            resources.ApplyResources(this.lblMaxProduction, "lblMaxProduction");
            this.lblMaxProduction.Name = "lblMaxProduction";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lblProfit);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // lblProfit
            // 
            resources.ApplyResources(this.lblProfit, "lblProfit");
            this.lblProfit.Name = "lblProfit";
            // 
            // panel4
            // 
            this.tlpProduction.SetColumnSpan(this.panel4, 2);
            this.panel4.Controls.Add(this.lblProductionSensor);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.MinimumSize = new System.Drawing.Size(0, 26);
            this.panel4.Name = "panel4";
            // 
            // lblProductionSensor
            // 
            resources.ApplyResources(this.lblProductionSensor, "lblProductionSensor");
            this.lblProductionSensor.Name = "lblProductionSensor";
            // 
            // selProduction
            // 
            this.tlpProduction.SetColumnSpan(this.selProduction, 2);
            resources.ApplyResources(this.selProduction, "selProduction");
            this.selProduction.Name = "selProduction";
            // 
            // nudMaxProduction
            // 
            resources.ApplyResources(this.nudMaxProduction, "nudMaxProduction");
            this.nudMaxProduction.Maximum = new decimal(new int[] { 50000, 0, 0, 0 });
            this.nudMaxProduction.Name = "nudMaxProduction";
            // 
            // grbProperties
            // 
            resources.ApplyResources(this.grbProperties, "grbProperties");
            this.grbProperties.Controls.Add(this.tlpCurrency);
            this.grbProperties.Name = "grbProperties";
            this.grbProperties.TabStop = false;
            // 
            // tlpCurrency
            // 
            resources.ApplyResources(this.tlpCurrency, "tlpCurrency");
            this.tlpCurrency.Controls.Add(this.txbCurrency, 1, 0);
            this.tlpCurrency.Controls.Add(this.panel8, 0, 0);
            this.tlpCurrency.Controls.Add(this.panel9, 0, 1);
            this.tlpCurrency.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            this.tlpCurrency.Name = "tlpCurrency";
            // 
            // txbCurrency
            // 
            resources.ApplyResources(this.txbCurrency, "txbCurrency");
            this.txbCurrency.Name = "txbCurrency";
            // 
            // panel8
            // 
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Controls.Add(this.lblCurrency);
            this.panel8.MinimumSize = new System.Drawing.Size(0, 26);
            this.panel8.Name = "panel8";
            // 
            // lblCurrency
            // 
            resources.ApplyResources(this.lblCurrency, "lblCurrency");
            this.lblCurrency.Name = "lblCurrency";
            // 
            // panel9
            // 
            this.tlpCurrency.SetColumnSpan(this.panel9, 2);
            this.panel9.Controls.Add(this.rdbValueFirst);
            this.panel9.Controls.Add(this.rdbCurrencyFirst);
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.Name = "panel9";
            // 
            // rdbValueFirst
            // 
            resources.ApplyResources(this.rdbValueFirst, "rdbValueFirst");
            this.rdbValueFirst.Name = "rdbValueFirst";
            this.rdbValueFirst.TabStop = true;
            this.rdbValueFirst.UseVisualStyleBackColor = true;
            // 
            // rdbCurrencyFirst
            // 
            resources.ApplyResources(this.rdbCurrencyFirst, "rdbCurrencyFirst");
            this.rdbCurrencyFirst.Name = "rdbCurrencyFirst";
            this.rdbCurrencyFirst.TabStop = true;
            this.rdbCurrencyFirst.UseVisualStyleBackColor = true;
            // 
            // grbConsumption
            // 
            this.grbConsumption.Controls.Add(this.tlpConsumption);
            resources.ApplyResources(this.grbConsumption, "grbConsumption");
            this.grbConsumption.Name = "grbConsumption";
            this.grbConsumption.TabStop = false;
            // 
            // tlpConsumption
            // 
            resources.ApplyResources(this.tlpConsumption, "tlpConsumption");
            this.tlpConsumption.Controls.Add(this.nudConsumption, 1, 1);
            this.tlpConsumption.Controls.Add(this.panel5, 0, 0);
            this.tlpConsumption.Controls.Add(this.panel6, 0, 1);
            this.tlpConsumption.Controls.Add(this.panel7, 0, 2);
            this.tlpConsumption.Controls.Add(this.selConsumption, 0, 3);
            this.tlpConsumption.Controls.Add(this.nudMaxConsumption, 1, 0);
            this.tlpConsumption.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            this.tlpConsumption.Name = "tlpConsumption";
            // 
            // nudConsumption
            // 
            this.nudConsumption.DecimalPlaces = 3;
            this.nudConsumption.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            resources.ApplyResources(this.nudConsumption, "nudConsumption");
            this.nudConsumption.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nudConsumption.Name = "nudConsumption";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.lblMaxConsumption);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // lblMaxConsumption
            // 
            resources.ApplyResources(this.lblMaxConsumption, "lblMaxConsumption");
            this.lblMaxConsumption.Name = "lblMaxConsumption";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.lblCost);
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // lblCost
            // 
            resources.ApplyResources(this.lblCost, "lblCost");
            this.lblCost.Name = "lblCost";
            // 
            // panel7
            // 
            this.tlpConsumption.SetColumnSpan(this.panel7, 2);
            this.panel7.Controls.Add(this.lblConsumptionSensor);
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.MinimumSize = new System.Drawing.Size(0, 26);
            this.panel7.Name = "panel7";
            // 
            // lblConsumptionSensor
            // 
            resources.ApplyResources(this.lblConsumptionSensor, "lblConsumptionSensor");
            this.lblConsumptionSensor.Name = "lblConsumptionSensor";
            // 
            // selConsumption
            // 
            this.tlpConsumption.SetColumnSpan(this.selConsumption, 2);
            resources.ApplyResources(this.selConsumption, "selConsumption");
            this.selConsumption.Name = "selConsumption";
            // 
            // nudMaxConsumption
            // 
            resources.ApplyResources(this.nudMaxConsumption, "nudMaxConsumption");
            this.nudMaxConsumption.Maximum = new decimal(new int[] { 50000, 0, 0, 0 });
            this.nudMaxConsumption.Name = "nudMaxConsumption";
            // 
            // grbPreview
            // 
            this.grbPreview.Controls.Add(this.picPreview);
            resources.ApplyResources(this.grbPreview, "grbPreview");
            this.grbPreview.Name = "grbPreview";
            this.grbPreview.TabStop = false;
            // 
            // picPreview
            // 
            resources.ApplyResources(this.picPreview, "picPreview");
            this.picPreview.Name = "picPreview";
            this.picPreview.TabStop = false;
            // 
            // okCancelPanel1
            // 
            resources.ApplyResources(this.okCancelPanel1, "okCancelPanel1");
            this.okCancelPanel1.CancelVisible = true;
            this.okCancelPanel1.Name = "okCancelPanel1";
            // 
            // FormEnergy
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.okCancelPanel1);
            this.MinimizeBox = false;
            this.Name = "FormEnergy";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.grbProduction.ResumeLayout(false);
            this.grbProduction.PerformLayout();
            this.tlpProduction.ResumeLayout(false);
            ((ISupportInitialize)(this.nudProduction)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((ISupportInitialize)(this.nudMaxProduction)).EndInit();
            this.grbProperties.ResumeLayout(false);
            this.grbProperties.PerformLayout();
            this.tlpCurrency.ResumeLayout(false);
            this.tlpCurrency.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.grbConsumption.ResumeLayout(false);
            this.tlpConsumption.ResumeLayout(false);
            ((ISupportInitialize)(this.nudConsumption)).EndInit();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            ((ISupportInitialize)(this.nudMaxConsumption)).EndInit();
            this.grbPreview.ResumeLayout(false);
            ((ISupportInitialize)(this.picPreview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Panel panel1;
        private OKCancelPanel okCancelPanel1;
        private TableLayoutPanel tableLayoutPanel1;
        private GroupBox grbProduction;
        private GroupBox grbConsumption;
        private NumericUpDown nudProduction;
        private Label lblProfit;
        private Label lblMaxProduction;
        private Label lblProductionSensor;
        private GroupBox grbProperties;
        private TextBox txbCurrency;
        private Label lblCurrency;
        private NumericUpDown nudConsumption;
        private Label lblCost;
        private Label lblMaxConsumption;
        private Label lblConsumptionSensor;
        private TableLayoutPanel tlpProduction;
        private Panel panel2;
        private Panel panel3;
        private Panel panel4;
        private EnergySensorSelector selProduction;
        private TableLayoutPanel tlpConsumption;
        private Panel panel5;
        private Panel panel6;
        private Panel panel7;
        private EnergySensorSelector selConsumption;
        private TableLayoutPanel tlpCurrency;
        private Panel panel8;
        private Panel panel9;
        private RadioButton rdbValueFirst;
        private RadioButton rdbCurrencyFirst;
        private NumericUpDown nudMaxProduction;
        private NumericUpDown nudMaxConsumption;
        private GroupBox grbPreview;
        private PictureBox picPreview;
        #endregion
    }
}
