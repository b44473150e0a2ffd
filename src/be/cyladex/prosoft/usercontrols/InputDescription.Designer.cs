namespace be.cyladex.prosoft.usercontrols
{
    partial class InputDescription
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputDescription));
            this.grbInputDefinition = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnlEngraving = new System.Windows.Forms.Panel();
            this.lblEngravingBottom = new System.Windows.Forms.Label();
            this.txbEngraveBottom = new System.Windows.Forms.TextBox();
            this.lblEngravingTop = new System.Windows.Forms.Label();
            this.txbEngraveTop = new System.Windows.Forms.TextBox();
            this.TLP_comboboxes_inputs = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.chbPulse = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.chbCoupleVertical = new System.Windows.Forms.CheckBox();
            this.panel13 = new System.Windows.Forms.Panel();
            this.chbEdgeTriggered = new System.Windows.Forms.CheckBox();
            this.panel10 = new System.Windows.Forms.Panel();
            this.chbInvertInput = new System.Windows.Forms.CheckBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.chbCoupleHorizontal = new System.Windows.Forms.CheckBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.chbRemoteControl = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.chbButtonEnable = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.txbDescription = new System.Windows.Forms.TextBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.lblDescription = new System.Windows.Forms.Label();
            this.grbInputDefinition.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlEngraving.SuspendLayout();
            this.TLP_comboboxes_inputs.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel13.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbInputDefinition
            // 
            resources.ApplyResources(this.grbInputDefinition, "grbInputDefinition");
            this.grbInputDefinition.Controls.Add(this.tableLayoutPanel1);
            this.grbInputDefinition.Name = "grbInputDefinition";
            this.grbInputDefinition.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.pnlEngraving, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.TLP_comboboxes_inputs, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // pnlEngraving
            // 
            resources.ApplyResources(this.pnlEngraving, "pnlEngraving");
            this.pnlEngraving.Controls.Add(this.lblEngravingBottom);
            this.pnlEngraving.Controls.Add(this.txbEngraveBottom);
            this.pnlEngraving.Controls.Add(this.lblEngravingTop);
            this.pnlEngraving.Controls.Add(this.txbEngraveTop);
            this.pnlEngraving.Name = "pnlEngraving";
            // 
            // lblEngravingBottom
            // 
            resources.ApplyResources(this.lblEngravingBottom, "lblEngravingBottom");
            this.lblEngravingBottom.Name = "lblEngravingBottom";
            // 
            // txbEngraveBottom
            // 
            resources.ApplyResources(this.txbEngraveBottom, "txbEngraveBottom");
            this.txbEngraveBottom.Name = "txbEngraveBottom";
            // 
            // lblEngravingTop
            // 
            resources.ApplyResources(this.lblEngravingTop, "lblEngravingTop");
            this.lblEngravingTop.Name = "lblEngravingTop";
            // 
            // txbEngraveTop
            // 
            resources.ApplyResources(this.txbEngraveTop, "txbEngraveTop");
            this.txbEngraveTop.Name = "txbEngraveTop";
            // 
            // TLP_comboboxes_inputs
            // 
            resources.ApplyResources(this.TLP_comboboxes_inputs, "TLP_comboboxes_inputs");
            this.TLP_comboboxes_inputs.Controls.Add(this.panel3, 0, 6);
            this.TLP_comboboxes_inputs.Controls.Add(this.panel1, 0, 5);
            this.TLP_comboboxes_inputs.Controls.Add(this.panel13, 0, 4);
            this.TLP_comboboxes_inputs.Controls.Add(this.panel10, 0, 3);
            this.TLP_comboboxes_inputs.Controls.Add(this.panel7, 0, 2);
            this.TLP_comboboxes_inputs.Controls.Add(this.panel4, 0, 1);
            this.TLP_comboboxes_inputs.Controls.Add(this.panel2, 0, 0);
            this.TLP_comboboxes_inputs.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.TLP_comboboxes_inputs.Name = "TLP_comboboxes_inputs";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.chbPulse);
            this.panel3.Name = "panel3";
            // 
            // chbPulse
            // 
            resources.ApplyResources(this.chbPulse, "chbPulse");
            this.chbPulse.Name = "chbPulse";
            this.chbPulse.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.chbCoupleVertical);
            this.panel1.Name = "panel1";
            // 
            // chbCoupleVertical
            // 
            resources.ApplyResources(this.chbCoupleVertical, "chbCoupleVertical");
            this.chbCoupleVertical.Name = "chbCoupleVertical";
            this.chbCoupleVertical.UseVisualStyleBackColor = true;
            // 
            // panel13
            // 
            resources.ApplyResources(this.panel13, "panel13");
            this.panel13.Controls.Add(this.chbEdgeTriggered);
            this.panel13.Name = "panel13";
            // 
            // chbEdgeTriggered
            // 
            resources.ApplyResources(this.chbEdgeTriggered, "chbEdgeTriggered");
            this.chbEdgeTriggered.Name = "chbEdgeTriggered";
            this.chbEdgeTriggered.UseVisualStyleBackColor = true;
            // 
            // panel10
            // 
            resources.ApplyResources(this.panel10, "panel10");
            this.panel10.Controls.Add(this.chbInvertInput);
            this.panel10.Name = "panel10";
            // 
            // chbInvertInput
            // 
            resources.ApplyResources(this.chbInvertInput, "chbInvertInput");
            this.chbInvertInput.Name = "chbInvertInput";
            this.chbInvertInput.UseVisualStyleBackColor = true;
            // 
            // panel7
            // 
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Controls.Add(this.chbCoupleHorizontal);
            this.panel7.Name = "panel7";
            // 
            // chbCoupleHorizontal
            // 
            resources.ApplyResources(this.chbCoupleHorizontal, "chbCoupleHorizontal");
            this.chbCoupleHorizontal.Name = "chbCoupleHorizontal";
            this.chbCoupleHorizontal.UseVisualStyleBackColor = false;
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Controls.Add(this.chbRemoteControl);
            this.panel4.Name = "panel4";
            // 
            // chbRemoteControl
            // 
            resources.ApplyResources(this.chbRemoteControl, "chbRemoteControl");
            this.chbRemoteControl.Name = "chbRemoteControl";
            this.chbRemoteControl.UseVisualStyleBackColor = false;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.chbButtonEnable);
            this.panel2.Name = "panel2";
            // 
            // chbButtonEnable
            // 
            resources.ApplyResources(this.chbButtonEnable, "chbButtonEnable");
            this.chbButtonEnable.Name = "chbButtonEnable";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 2);
            this.tableLayoutPanel2.Controls.Add(this.txbDescription, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel5, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // txbDescription
            // 
            resources.ApplyResources(this.txbDescription, "txbDescription");
            this.txbDescription.Name = "txbDescription";
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Controls.Add(this.lblDescription);
            this.panel5.Name = "panel5";
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // InputDescription
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.grbInputDefinition);
            this.Name = "InputDescription";
            this.grbInputDefinition.ResumeLayout(false);
            this.grbInputDefinition.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.pnlEngraving.ResumeLayout(false);
            this.pnlEngraving.PerformLayout();
            this.TLP_comboboxes_inputs.ResumeLayout(false);
            this.TLP_comboboxes_inputs.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel13.ResumeLayout(false);
            this.panel13.PerformLayout();
            this.panel10.ResumeLayout(false);
            this.panel10.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.GroupBox grbInputDefinition;
        internal System.Windows.Forms.TextBox txbEngraveTop;
        internal System.Windows.Forms.TextBox txbEngraveBottom;
        internal System.Windows.Forms.Label lblEngravingTop;
        internal System.Windows.Forms.Label lblEngravingBottom;
        internal System.Windows.Forms.CheckBox chbCoupleHorizontal;
        internal System.Windows.Forms.CheckBox chbRemoteControl;
        internal System.Windows.Forms.CheckBox chbButtonEnable;
        internal System.Windows.Forms.CheckBox chbEdgeTriggered;
        internal System.Windows.Forms.CheckBox chbInvertInput;
        internal System.Windows.Forms.CheckBox chbCoupleVertical;
        internal System.Windows.Forms.CheckBox chbPulse;
        internal System.Windows.Forms.TextBox txbDescription;
        internal System.Windows.Forms.Label lblDescription;
        internal System.Windows.Forms.TableLayoutPanel TLP_comboboxes_inputs;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel pnlEngraving;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
    }
}
