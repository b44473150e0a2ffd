/*
 * Shows four random four-digit numbers and keeps the dialog open until the user types the same
 * four numbers into four text boxes. The constructor draws the numbers once, btnOK_Click compares
 * the typed values with them, and the caller reads mOk after the form closes. The cancel button
 * closes the form through DialogResult.Cancel and leaves mOk false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace be.cyladex.prosoft.forms.gui
{
    public class FormTestLic : System.Windows.Forms.Form
    {
        /// <summary>
        /// The expected code. It is fixed for the life of the form and checked by btnOK_Click.
        /// </summary>
        int i1, i2, i3, i4;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label lblCode;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.TextBox textBox4;
        private System.Windows.Forms.TextBox textBox5;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Becomes true only when all four typed values match. It is set just before the form
        /// closes.
        /// </summary>
        public bool mOk = false;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FormTestLic()
        {
            InitializeComponent();
            Random r = new Random();
            // The upper bound of Random.Next is exclusive, so each value falls in 1000–9998 and
            // always has four digits.
            i1 = r.Next(1000, 9999);
            i2 = r.Next(1000, 9999);
            i3 = r.Next(1000, 9999);
            i4 = r.Next(1000, 9999);
            lblCode.Text = i1.ToString() + " - " + i2.ToString() + " - " + i3.ToString() + " - " + i4.ToString();
            // Centres the label across the form using its width once the code text has been
            // assigned.
            lblCode.Left = (this.Width / 2) - (lblCode.Width / 2);
            textBox2.Focus();
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            int a1, a2, a3, a4;
            try
            {
                a1 = int.Parse(textBox2.Text);
                a2 = int.Parse(textBox3.Text);
                a3 = int.Parse(textBox4.Text);
                a4 = int.Parse(textBox5.Text);
            }
            catch (Exception)
            {
                // Any unparsable box resets all four values to 0. Zero can never match a drawn
                // number, because every drawn number is at least 1000, so the mismatch branch
                // runs.
                a1=0;
                a2=0;
                a3=0;
                a4=0;
            }

            if (!(i1 == a1 && i2 == a2 && i3 == a3 && i4 == a4))
            {
                MessageBox.Show("Incorrect code", "Cyladex");
                return;
            }

            // Set before Close so the caller sees the result once ShowDialog returns.
            mOk = true;
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTestLic));
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.lblCode = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.TabStop = false;
            // 
            // lblCode
            // 
            resources.ApplyResources(this.lblCode, "lblCode");
            this.lblCode.Name = "lblCode";
            // 
            // textBox2
            // 
            resources.ApplyResources(this.textBox2, "textBox2");
            this.textBox2.Name = "textBox2";
            // 
            // textBox3
            // 
            resources.ApplyResources(this.textBox3, "textBox3");
            this.textBox3.Name = "textBox3";
            // 
            // textBox4
            // 
            resources.ApplyResources(this.textBox4, "textBox4");
            this.textBox4.Name = "textBox4";
            // 
            // textBox5
            // 
            resources.ApplyResources(this.textBox5, "textBox5");
            this.textBox5.Name = "textBox5";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormTestLic
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox5);
            this.Controls.Add(this.textBox4);
            this.Controls.Add(this.textBox3);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.lblCode);
            this.Controls.Add(this.textBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormTestLic";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
