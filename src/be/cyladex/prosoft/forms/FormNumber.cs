/*
 * Dialog that asks for a number from 1 to 16777215 and leaves it in NewID. NewID is 0 when the
 * dialog is cancelled or no number was accepted. Its caption, label and button texts come from the
 * CardSoftRes resources.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
namespace be.cyladex.prosoft.forms
{
	public class FormNumber : System.Windows.Forms.Form
	{
		/// <summary>
		/// 0 means no number was chosen. Load and Cancel reset it to 0.
		/// </summary>
		public uint NewID;
		private System.Windows.Forms.Label LblEnterNbr;
		private System.Windows.Forms.TextBox TxtNbr;
		private System.Windows.Forms.Button CmdOK;
		private System.Windows.Forms.Button CmdCancel;

		private System.Resources.ResourceManager RmTxt;
		private System.ComponentModel.Container components = null;

		public FormNumber()
		{
			RmTxt = new System.Resources.ResourceManager("be.cyladex.resources.Resources.CardSoftRes", 
				typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
			InitializeComponent();
			this.translate();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormNumber));
			this.LblEnterNbr = new System.Windows.Forms.Label();
			this.TxtNbr = new System.Windows.Forms.TextBox();
			this.CmdOK = new System.Windows.Forms.Button();
			this.CmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// LblEnterNbr
			// 
			resources.ApplyResources(this.LblEnterNbr, "LblEnterNbr");
			this.LblEnterNbr.Name = "LblEnterNbr";
			// 
			// TxtNbr
			// 
			resources.ApplyResources(this.TxtNbr, "TxtNbr");
			this.TxtNbr.Name = "TxtNbr";
			// 
			// CmdOK
			// 
			resources.ApplyResources(this.CmdOK, "CmdOK");
			this.CmdOK.Name = "CmdOK";
			this.CmdOK.Click += new System.EventHandler(this.CmdOK_Click);
			// 
			// CmdCancel
			// 
			resources.ApplyResources(this.CmdCancel, "CmdCancel");
			this.CmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CmdCancel.Name = "CmdCancel";
			this.CmdCancel.Click += new System.EventHandler(this.CmdCancel_Click);
			// 
			// FormNumber
			// 
			resources.ApplyResources(this, "$this");
			this.AcceptButton = this.CmdOK;
			this.CancelButton = this.CmdCancel;
			this.ControlBox = false;
			this.Controls.Add(this.CmdCancel);
			this.Controls.Add(this.CmdOK);
			this.Controls.Add(this.TxtNbr);
			this.Controls.Add(this.LblEnterNbr);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "FormNumber";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.FrmNumber_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void CmdOK_Click(object sender, System.EventArgs e)
		{
			long l=0;
			try
			{
				// The "0" prefix turns empty text into 0 instead of an exception: "" gives 0 and
				// is rejected, while "25" becomes "025", which is 25. Text that is not numeric, or
				// that overflows, throws; l then stays 0 and is rejected.
				l = Convert.ToInt64("0"+TxtNbr.Text);
			}
			catch (Exception)
			{
			}
			// 16777215 is the largest value that fits in 24 bits.
			if (l<1 || l>16777215)
			{
				MessageBox.Show(this, this.RmTxt.GetString("enter_correct_nbr"), Application.ProductName);
				TxtNbr.Focus();				
				TxtNbr.SelectAll();		
			}
			else
			{
				this.NewID = (uint) l;
				Close();
			}
	
		
		}

		private void FrmNumber_Load(object sender, System.EventArgs e)
		{
			this.NewID = 0;
		}

		private void CmdCancel_Click(object sender, System.EventArgs e)
		{
			this.NewID = 0;
			Close();		
		}

		/// <summary>
		/// Runs after InitializeComponent because the controls must exist. It replaces the designer
		/// texts with resource strings.
		/// </summary>
		private void translate()
		{
			this.Text = this.RmTxt.GetString("addcardnumber");
			CmdCancel.Text = this.RmTxt.GetString("cancel");
			CmdOK.Text = this.RmTxt.GetString("ok");
			LblEnterNbr.Text = this.RmTxt.GetString("enternumber");
		}

	}
}
