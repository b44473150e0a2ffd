/*
 * Edits the basic settings of a TTDimmer: its minimum dim level, shown in volts in a numeric box,
 * and its power as an integer. Assigning Dimmer loads both values, and edits are written straight
 * back to the dimmer. The minimum-level mode set through SetMinDimLevelSupportType is passed along
 * with every read and write of the level, and it sets up the numeric box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using be.cyladex.nbtbase.constants;
using be.cyladex.prosoft.Extensions;
using be.cyladex.prosoft.forms.IInterfaces;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.prosoft.forms.gui.OutputOptions
{
	[OutputOptions(typeof (TTDimmer), true)]
	public class DefaultDimmerOptions : UserControl, TTInterfaceScreenPart
	{
		#region Variables

		private TTDimmer _dimmer;
		private MinDimLevelSupport _minimumDimLevelSupportType;

		private be.cyladex.nbtbase.usercontrols.TTNumericUpDown nudMinDimLevel;
		private Label lblMinDimLevel;
		private TextBox txbPower;
		private Label lblPower;

		#endregion

		#region Properties

		public Interface TTinterface { get; set; } //Required

		public Object DataModel
		{
			get { return Dimmer; } //Required
			set
			{
				//Required
				if (value is TTDimmer) Dimmer = (TTDimmer) value;
				else throw new InvalidCastException(String.Format("Data model must by an instance of {0}", "TTDimmer"));
			}
		}

		public TTDimmer Dimmer
		{
			get { return _dimmer; }
			set
			{
				// Reassigning the same dimmer returns early, so the fields are not reloaded.
				if (_dimmer == value) return;
				BeforeDimmerChange();
				_dimmer = value;
				AfterDimmerChange();
			}
		}

		private MinDimLevelSupport MinimumDimLevelSupportType
		{
			get { return _minimumDimLevelSupportType; }
			set
			{
				// Equal values are skipped, which is why the constructor calls
				// OnMinimumDimLevelSupportTypeChanged itself for the default mode.
				if (value == _minimumDimLevelSupportType) return;
				_minimumDimLevelSupportType = value;
				OnMinimumDimLevelSupportTypeChanged();
			}
		}
		private IContainer components = null;
		#endregion

		#region Construnctors & Destructors

		public DefaultDimmerOptions()
		{
			InitializeComponent();
			// Sets up the numeric box for the default mode. The property setter would not do this,
			// because it ignores a value equal to the current one.
			OnMinimumDimLevelSupportTypeChanged();
		}

		#endregion

		#region Public methods

		public void OnActivation(params object[] paramaterObject)
		{
		}

		public void SetMinDimLevelSupportType(MinDimLevelSupport minimumDimLevelSupportType)
		{
			// Only reconfigures the numeric box. The shown value is reloaded from the dimmer only
			// when Dimmer is assigned again.
			MinimumDimLevelSupportType = minimumDimLevelSupportType;
		}

		#endregion

		#region Private methods

		private void AfterDimmerChange()
		{
			if (Dimmer == null) return;
			// A changed Value raises nudMinDimLevel_ValueChanged, which hands the value back to
			// the dimmer. This runs after _dimmer is assigned, so it targets the new dimmer.
			nudMinDimLevel.Value = Dimmer.GetMinimumDimValue(MinimumDimLevelSupportType);
			txbPower.Text = Dimmer.mPower.ToString();
		}	

		private void BeforeDimmerChange()
		{
		}

		private void OnMinimumDimLevelSupportTypeChanged()
		{
			nudMinDimLevel.SetMinimumDimLevelType(MinimumDimLevelSupportType);	
		}

		private void nudMinDimLevel_ValueChanged(object sender, EventArgs e)
		{
			// Passes the volt value together with the current mode, the same mode used when the
			// value was read.
			Dimmer.SetMinimumDimValueInVolt(nudMinDimLevel.Value, MinimumDimLevelSupportType);
		}

		private void nudMinDimLevel_VisibleChanged(object sender, EventArgs e)
		{
			// Keeps the label shown only while the numeric box is shown.
			lblMinDimLevel.Visible =  nudMinDimLevel.Visible;
		}

		private void txbPower_Leave(object sender, EventArgs e)
		{
			try
			{
				// Int32.Parse accepts surrounding whitespace and a sign. Text such as "", "abc" or
				// "99999999999" throws FormatException or OverflowException, and the catch puts
				// the dimmer's stored power back into the box.
				Int32 power = Int32.Parse(txbPower.Text);
				Dimmer.mPower = power;
			}
			catch(Exception ex) when (ex is FormatException || ex is OverflowException)
			{
				txbPower.Text = Dimmer.mPower.ToString();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(be.cyladex.prosoft.forms.gui.OutputOptions.DefaultDimmerOptions));
			this.nudMinDimLevel = new be.cyladex.nbtbase.usercontrols.TTNumericUpDown();
			this.lblMinDimLevel = new System.Windows.Forms.Label();
			this.txbPower = new System.Windows.Forms.TextBox();
			this.lblPower = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.nudMinDimLevel)).BeginInit();
			this.SuspendLayout();
			//
			// nudMinDimLevel
			//
			this.nudMinDimLevel.DecimalPlaces = 1;
			this.nudMinDimLevel.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			resources.ApplyResources(this.nudMinDimLevel, "nudMinDimLevel");
			this.nudMinDimLevel.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
			this.nudMinDimLevel.Name = "nudMinDimLevel";
			this.nudMinDimLevel.Unit = "V";
			this.nudMinDimLevel.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this.nudMinDimLevel.ValueChanged += new System.EventHandler(this.nudMinDimLevel_ValueChanged);
			this.nudMinDimLevel.VisibleChanged += new System.EventHandler(this.nudMinDimLevel_VisibleChanged);
			//
			// lblMinDimLevel
			//
			resources.ApplyResources(this.lblMinDimLevel, "lblMinDimLevel");
			this.lblMinDimLevel.Name = "lblMinDimLevel";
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
			// DefaultDimmerOptions
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txbPower);
			this.Controls.Add(this.lblPower);
			this.Controls.Add(this.nudMinDimLevel);
			this.Controls.Add(this.lblMinDimLevel);
			this.Name = "DefaultDimmerOptions";
			((System.ComponentModel.ISupportInitialize)(this.nudMinDimLevel)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#endregion
	}
}
