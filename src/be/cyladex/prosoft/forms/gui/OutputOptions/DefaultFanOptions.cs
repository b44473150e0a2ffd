/*
 * Edits a multi-speed fan's number of speed steps through a drop-down, and its power as an
 * integer. The drop-down is filled once in the constructor. Assigning Fan selects the matching
 * step count and shows the power, and later edits are written straight back to the fan.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using be.cyladex.nbtbase.constants;
using be.cyladex.prosoft.forms.IInterfaces;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.prosoft.forms.gui.OutputOptions
{
	[OutputOptions(typeof (TTVentilation), true)]
	public class DefaultFanOptions : UserControl, TTInterfaceScreenPart
	{
		#region Variables

		private TTMultiSpeedFanBase _fan;

		private be.cyladex.nbtbase.usercontrols.TTComboBox cmbDimmableFan;
		private TextBox txbPower;
		private Label lblPower;

		#endregion

		#region Properties

		public Interface TTinterface { get; set; } //Required

		public Object DataModel
		{
			get { return Fan; } //Required
			set
			{
				//Required
				if (value is TTMultiSpeedFanBase) Fan = (TTMultiSpeedFanBase) value;
				else throw new InvalidCastException(String.Format("Data model must by an instance of {0}", "TTMultiSpeedFanBase"));
			}
		}

		public TTMultiSpeedFanBase Fan
		{
			get { return _fan; }
			set
			{
				// Assigning the same fan returns early, so the controls are not reloaded.
				if (_fan == value) return;
				BeforeFanChange();
				_fan = value;
				AfterFanChange();
			}
		}
		private IContainer components = null;
		#endregion

		#region Construnctors & Destructors

		public DefaultFanOptions()
		{
			InitializeComponent();

			// The items must exist before any Fan is assigned, because AfterFanChange selects an
			// item by key.
			FillFanSpeedModes();
		}

		#endregion

		#region Public methods

		public void OnActivation(params object[] paramaterObject)
		{
		}

		#endregion

		#region Private methods

		private void FillFanSpeedModes()
		{
			// Keys 1 to 4 are the values the selection handler casts back to FanSupportedSpeeds:
			// key 1 is the two-step entry, up to key 4 for five steps.
			cmbDimmableFan.AddItem(1, be.cyladex.prosoft.Classes.Resources.NamesRsm.GetString("TWO_STEPS"));
			cmbDimmableFan.AddItem(2, be.cyladex.prosoft.Classes.Resources.NamesRsm.GetString("TREE_STEPS"));
			cmbDimmableFan.AddItem(3, be.cyladex.prosoft.Classes.Resources.NamesRsm.GetString("FOUR_STEPS"));
			cmbDimmableFan.AddItem(4, be.cyladex.prosoft.Classes.Resources.NamesRsm.GetString("FIVE_STEPS"));
		}

		private void AfterFanChange()
		{
			if (Fan == null) return;
			// A change of selection raises cmbDimmableFan_SelectedIndexChanged, which writes the
			// same value back to the fan.
			cmbDimmableFan.SelectedKey = (Int32)Fan.SupportedFanSpeeds;
			txbPower.Text = Fan.mPower.ToString();

		}

		private void BeforeFanChange()
		{
		}

		private void cmbDimmableFan_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The key goes through Byte before the enum cast, so key 3 becomes the
			// FanSupportedSpeeds value 3.
			Fan.SupportedFanSpeeds = (FanSupportedSpeeds)(Byte) cmbDimmableFan.SelectedKey;
		}

		private void txbPower_Leave(object sender, EventArgs e)
		{
			try
			{
				// Text that is empty, not a number or outside the Int32 range throws, and the
				// catch restores the fan's stored power in the box.
				Int32 power = Int32.Parse(txbPower.Text);
				Fan.mPower = power;
			}
			catch (Exception ex) when (ex is FormatException || ex is OverflowException)
			{
				txbPower.Text = Fan.mPower.ToString();
			}
		}

		#endregion

		#region Dispose method

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// The component container is disposed only on an explicit Dispose, not during
			// finalization.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(be.cyladex.prosoft.forms.gui.OutputOptions.DefaultFanOptions));
			this.cmbDimmableFan = new be.cyladex.nbtbase.usercontrols.TTComboBox();
			this.txbPower = new System.Windows.Forms.TextBox();
			this.lblPower = new System.Windows.Forms.Label();
			this.SuspendLayout();
			//
			// cmbDimmableFan
			//
			this.cmbDimmableFan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDimmableFan.FormattingEnabled = true;
			resources.ApplyResources(this.cmbDimmableFan, "cmbDimmableFan");
			this.cmbDimmableFan.Name = "cmbDimmableFan";
			this.cmbDimmableFan.SelectedItem = null;
			this.cmbDimmableFan.SelectedKey = -1;
			this.cmbDimmableFan.SelectedIndexChanged += new System.EventHandler(this.cmbDimmableFan_SelectedIndexChanged);
			//
			// txbPower
			//
			resources.ApplyResources(this.txbPower, "txbPower");
			this.txbPower.Name = "txbPower";
			this.txbPower.Leave += new System.EventHandler(this.txbPower_Leave);
			//
			// lblPower
			//
			resources.ApplyResources(this.lblPower, "lblPower");
			this.lblPower.Name = "lblPower";
			//
			// DefaultFanOptions
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txbPower);
			this.Controls.Add(this.lblPower);
			this.Controls.Add(this.cmbDimmableFan);
			this.Name = "DefaultFanOptions";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#endregion
	}
}
