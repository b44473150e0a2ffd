namespace be.cyladex.prosoft.forms
{
    partial class FormClock
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormClock));
            this.lblClockTable = new System.Windows.Forms.Label();
            this.cmbClockTable = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.grbClockSettings = new System.Windows.Forms.GroupBox();
            this.txbClockName = new System.Windows.Forms.TextBox();
            this.lblClockName = new System.Windows.Forms.Label();
            this.chbAllowUserChanges = new System.Windows.Forms.CheckBox();
            this.dateTimePicker2 = new System.Windows.Forms.DateTimePicker();
            this.fncSelector1 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.lblReference = new System.Windows.Forms.Label();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.pnlRepeat = new System.Windows.Forms.Panel();
            this.cmbRepeat = new System.Windows.Forms.ComboBox();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.lblRepeat = new System.Windows.Forms.Label();
            this.pnlDays = new System.Windows.Forms.TableLayoutPanel();
            this.chbMonday = new System.Windows.Forms.CheckBox();
            this.chbSunday = new System.Windows.Forms.CheckBox();
            this.chbTuesday = new System.Windows.Forms.CheckBox();
            this.chbWednesday = new System.Windows.Forms.CheckBox();
            this.chbFriday = new System.Windows.Forms.CheckBox();
            this.chbSaturday = new System.Windows.Forms.CheckBox();
            this.chbThursday = new System.Windows.Forms.CheckBox();
            this.pnlExecuteOn = new System.Windows.Forms.Panel();
            this.lblExecuteOn = new System.Windows.Forms.Label();
            this.okCancelPanel1 = new be.cyladex.nbtbase.usercontrols.OKCancelPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grbClockSettings.SuspendLayout();
            this.pnlRepeat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.pnlDays.SuspendLayout();
            this.pnlExecuteOn.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblClockTable
            // 
            resources.ApplyResources(this.lblClockTable, "lblClockTable");
            this.lblClockTable.Name = "lblClockTable";
            // 
            // cmbClockTable
            // 
            this.cmbClockTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbClockTable.FormattingEnabled = true;
            resources.ApplyResources(this.cmbClockTable, "cmbClockTable");
            this.cmbClockTable.Name = "cmbClockTable";
            this.cmbClockTable.SelectedItem = null;
            this.cmbClockTable.SelectedKey = -1;
            this.cmbClockTable.SelectedIndexChanged += new System.EventHandler(this.cmbClockTable_SelectedIndexChanged);
            // 
            // grbClockSettings
            // 
            resources.ApplyResources(this.grbClockSettings, "grbClockSettings");
            this.grbClockSettings.Controls.Add(this.txbClockName);
            this.grbClockSettings.Controls.Add(this.lblClockName);
            this.grbClockSettings.Controls.Add(this.chbAllowUserChanges);
            this.grbClockSettings.Controls.Add(this.cmbClockTable);
            this.grbClockSettings.Controls.Add(this.lblClockTable);
            this.grbClockSettings.Controls.Add(this.dateTimePicker2);
            this.grbClockSettings.Controls.Add(this.fncSelector1);
            this.grbClockSettings.Controls.Add(this.lblReference);
            this.grbClockSettings.Controls.Add(this.dateTimePicker1);
            this.grbClockSettings.Controls.Add(this.pnlRepeat);
            this.grbClockSettings.Controls.Add(this.pnlDays);
            this.grbClockSettings.Name = "grbClockSettings";
            this.grbClockSettings.TabStop = false;
            // 
            // txbClockName
            // 
            resources.ApplyResources(this.txbClockName, "txbClockName");
            this.txbClockName.Name = "txbClockName";
            // 
            // lblClockName
            // 
            resources.ApplyResources(this.lblClockName, "lblClockName");
            this.lblClockName.Name = "lblClockName";
            // 
            // chbAllowUserChanges
            // 
            resources.ApplyResources(this.chbAllowUserChanges, "chbAllowUserChanges");
            this.chbAllowUserChanges.Name = "chbAllowUserChanges";
            this.chbAllowUserChanges.UseVisualStyleBackColor = true;
            this.chbAllowUserChanges.CheckedChanged += new System.EventHandler(this.chbAllowUserChanges_CheckedChanged);
            // 
            // dateTimePicker2
            // 
            resources.ApplyResources(this.dateTimePicker2, "dateTimePicker2");
            this.dateTimePicker2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker2.Name = "dateTimePicker2";
            this.dateTimePicker2.ShowUpDown = true;
            this.dateTimePicker2.Leave += new System.EventHandler(this.dateTimePicker2_ValueChanged);
            // 
            // fncSelector1
            // 
            this.fncSelector1.ColorVisible = false;
            this.fncSelector1.DelayVisible = false;
            this.fncSelector1.FadeEnabled = false;
            this.fncSelector1.LayOut = "normal";
            this.fncSelector1.LevelVisible = true;
            resources.ApplyResources(this.fncSelector1, "fncSelector1");
            this.fncSelector1.Name = "fncSelector1";
            // 
            // lblReference
            // 
            resources.ApplyResources(this.lblReference, "lblReference");
            this.lblReference.Name = "lblReference";
            // 
            // dateTimePicker1
            // 
            resources.ApplyResources(this.dateTimePicker1, "dateTimePicker1");
            this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Leave += new System.EventHandler(this.dateTimePicker1_ValueChanged);
            // 
            // pnlRepeat
            // 
            this.pnlRepeat.Controls.Add(this.cmbRepeat);
            this.pnlRepeat.Controls.Add(this.numericUpDown1);
            this.pnlRepeat.Controls.Add(this.lblRepeat);
            resources.ApplyResources(this.pnlRepeat, "pnlRepeat");
            this.pnlRepeat.Name = "pnlRepeat";
            // 
            // cmbRepeat
            // 
            this.cmbRepeat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRepeat.FormattingEnabled = true;
            resources.ApplyResources(this.cmbRepeat, "cmbRepeat");
            this.cmbRepeat.Name = "cmbRepeat";
            this.cmbRepeat.SelectedIndexChanged += new System.EventHandler(this.cmbRepeat_SelectedIndexChanged);
            // 
            // numericUpDown1
            // 
            resources.ApplyResources(this.numericUpDown1, "numericUpDown1");
            this.numericUpDown1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // lblRepeat
            // 
            resources.ApplyResources(this.lblRepeat, "lblRepeat");
            this.lblRepeat.Name = "lblRepeat";
            // 
            // pnlDays
            // 
            resources.ApplyResources(this.pnlDays, "pnlDays");
            this.pnlDays.Controls.Add(this.chbMonday, 1, 0);
            this.pnlDays.Controls.Add(this.chbSunday, 7, 0);
            this.pnlDays.Controls.Add(this.chbTuesday, 2, 0);
            this.pnlDays.Controls.Add(this.chbWednesday, 3, 0);
            this.pnlDays.Controls.Add(this.chbFriday, 5, 0);
            this.pnlDays.Controls.Add(this.chbSaturday, 6, 0);
            this.pnlDays.Controls.Add(this.chbThursday, 4, 0);
            this.pnlDays.Controls.Add(this.pnlExecuteOn, 0, 0);
            this.pnlDays.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
            this.pnlDays.Name = "pnlDays";
            // 
            // chbMonday
            // 
            resources.ApplyResources(this.chbMonday, "chbMonday");
            this.chbMonday.Name = "chbMonday";
            this.chbMonday.UseVisualStyleBackColor = true;
            // 
            // chbSunday
            // 
            resources.ApplyResources(this.chbSunday, "chbSunday");
            this.chbSunday.Name = "chbSunday";
            this.chbSunday.UseVisualStyleBackColor = true;
            // 
            // chbTuesday
            // 
            resources.ApplyResources(this.chbTuesday, "chbTuesday");
            this.chbTuesday.Name = "chbTuesday";
            this.chbTuesday.UseVisualStyleBackColor = true;
            // 
            // chbWednesday
            // 
            resources.ApplyResources(this.chbWednesday, "chbWednesday");
            this.chbWednesday.Name = "chbWednesday";
            this.chbWednesday.UseVisualStyleBackColor = true;
            // 
            // chbFriday
            // 
            resources.ApplyResources(this.chbFriday, "chbFriday");
            this.chbFriday.Name = "chbFriday";
            this.chbFriday.UseVisualStyleBackColor = true;
            // 
            // chbSaturday
            // 
            resources.ApplyResources(this.chbSaturday, "chbSaturday");
            this.chbSaturday.Name = "chbSaturday";
            this.chbSaturday.UseVisualStyleBackColor = true;
            // 
            // chbThursday
            // 
            resources.ApplyResources(this.chbThursday, "chbThursday");
            this.chbThursday.Name = "chbThursday";
            this.chbThursday.UseVisualStyleBackColor = true;
            // 
            // pnlExecuteOn
            // 
            this.pnlExecuteOn.Controls.Add(this.lblExecuteOn);
            resources.ApplyResources(this.pnlExecuteOn, "pnlExecuteOn");
            this.pnlExecuteOn.Name = "pnlExecuteOn";
            // 
            // lblExecuteOn
            // 
            resources.ApplyResources(this.lblExecuteOn, "lblExecuteOn");
            this.lblExecuteOn.Name = "lblExecuteOn";
            // 
            // okCancelPanel1
            // 
            resources.ApplyResources(this.okCancelPanel1, "okCancelPanel1");
            this.okCancelPanel1.CancelVisible = true;
            this.okCancelPanel1.Name = "okCancelPanel1";
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 20000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            // 
            // FormClock
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grbClockSettings);
            this.Controls.Add(this.okCancelPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormClock";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.grbClockSettings.ResumeLayout(false);
            this.grbClockSettings.PerformLayout();
            this.pnlRepeat.ResumeLayout(false);
            this.pnlRepeat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.pnlDays.ResumeLayout(false);
            this.pnlDays.PerformLayout();
            this.pnlExecuteOn.ResumeLayout(false);
            this.pnlExecuteOn.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip1;
    }
}
