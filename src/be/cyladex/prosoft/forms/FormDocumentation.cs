/*
 * Window that shows a file from the Documentation folder under the application's startup path in
 * an embedded browser, titled according to a numeric option.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace be.cyladex.prosoft.forms
{
	public class FormDocumentation : System.Windows.Forms.Form
	{
		/// <summary>
		/// Values for the constructor's option argument; each one selects the window title.
		/// </summary>
		public const int DATA_SHEETS = 1;
		public const int TECH_HBOOK = 2;
        public const int SUPPORT = 3;
        public const int RELEASE_NOTES = 4;
        private System.Windows.Forms.WebBrowser webBrowser1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FormDocumentation(int option,string name)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// An option outside 1 to 4 leaves the title set by InitializeComponent.
			switch(option)
			{
				case DATA_SHEETS:
					this.Text = "PROSOFT SUITE Data sheets";
					break;
				case TECH_HBOOK:
					this.Text = "PROSOFT SUITE Technical handbook";
					break;
                case SUPPORT:
                    this.Text = "PROSOFT SUITE Support & Troubleshooting";
                    break;
                case RELEASE_NOTES:
                    this.Text = "PROSOFT SUITE Release notes";
			        break;
			}
			string fileName = "file:///" + Application.StartupPath + "\\Documentation\\" + name;
			webBrowser1.Navigate(fileName);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDocumentation));
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            resources.ApplyResources(this.webBrowser1, "webBrowser1");
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            // 
            // FormDocumentation
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.webBrowser1);
            this.Name = "FormDocumentation";
            this.ResumeLayout(false);

		}
		#endregion
    }
}
