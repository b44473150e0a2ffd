/*
 * Edits a dimmer's DALI extras: whether it has a coupled RGB function and a coupled
 * colour-temperature function, plus that function's minimum and maximum and its daylight-curve
 * flag. Assigning Dimmer, directly or through DataModel, looks up any coupled functions in the
 * workspace's DOIP table manager and pushes them into the check boxes and text fields. Ticking a
 * box asks the manager to create a function, and unticking removes it from the DOIP table. While a
 * dimmer is attached, its Name, Room and Icon changes are copied onto both coupled functions.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.forms.IInterfaces;

namespace be.cyladex.prosoft.forms.gui.OutputOptions
{
	public class DefaultDali2DimmerOptions : UserControl, TTInterfaceScreenPart
	{
		#region Variables

		/// <summary>
		/// True only while the Dimmer setter runs. The Before...Change methods check it, so
		/// swapping the edited dimmer drops the previous coupled functions from this control
		/// without removing them from the DOIP table.
		/// </summary>
		private Boolean _initialize;
		private TTDimmer _dimmer;
		private TTRGBDimmerBase _daliRgbFunction;
		private TTCDimmerBase _temperatureControlFunction;

		private CheckBox chkRgbSupport;
		private CheckBox chkCtSupport;
		private Panel pnlTcOptions;
		private TextBox txtMaximum;
		private Label lblMaximum;
		private TextBox txtMinimum;
		private Label lblMinimum;
		private CheckBox chkCTCoption;

		/// <summary>
		/// Passed to CreateTTDaliTcDimmer when the colour-temperature box is ticked. OnActivation
		/// can replace both values before that happens.
		/// </summary>
		private short defaultMinimumValue = 2000;
		private short defaultMaximumValue = 8000;
		#endregion

		#region Properties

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
				// Reassigning the same dimmer returns early, so the coupled functions and controls
				// stay as they are.
				if (_dimmer == value) return;
				_initialize = true;
				BeforeDimmerChange();
				_dimmer = value;
				AfterDimmerChange();
				_initialize = false;
			}
		}

		private TTRGBDimmerBase DaliRgbFunction
		{
			get { return _daliRgbFunction; }
			set
			{
				BeforeDaliRgbFunctionChange();
				_daliRgbFunction = value;
				AfterDaliRgbFunctionChange();
			}
		}

		public TTCDimmerBase TemperatureControlFunction
		{
			get { return _temperatureControlFunction; }
			set
			{
				BeforeDaliTemperatureControlFunctionChange();
				_temperatureControlFunction = value;
				AfterTemperatureControlFunctionChange();
			}
		}

		public Interface TTinterface { get; set; } //Required
		private IContainer components = null;
		#endregion

		#region Construnctors & Destructors

		public DefaultDali2DimmerOptions()
		{
			InitializeComponent();
		}

		#endregion

		#region Private methods

		private void AfterDaliRgbFunctionChange()
		{
			// Setting Checked raises chkRgbSupport_CheckedChanged. Because the field is already
			// assigned, checked-with-function and unchecked-without-function match neither branch
			// there, so no function is created or removed in response.
			chkRgbSupport.Checked = DaliRgbFunction != null;
			
			// A coupled RGB function implies the dimmer's SupportRgb flag, so it is raised here;
			// it is never lowered here.
			if (DaliRgbFunction != null && !Dimmer.SupportRgb)
				Dimmer.SupportRgb = true;
		}

		private void AfterDimmerChange()
		{
			// With no dimmer, both coupled functions are cleared, which also unticks the boxes and
			// hides the temperature panel.
			if (Dimmer == null)
			{
				DaliRgbFunction = null;
				TemperatureControlFunction = null;
				return;
			}

			Dimmer.PropertyChanged += Dimmer_PropertyChanged;
			// The lookups are cast with as, so a coupled function of another type counts as
			// absent. The temperature function is loaded before the RGB one.
			TemperatureControlFunction = WorkspaceContext.Current.DoipTableManager.GetCoupledTcDimmer(Dimmer) as TTDaliTcDimmer;
			DaliRgbFunction = WorkspaceContext.Current.DoipTableManager.GetCoupledRgbDimmer(Dimmer) as TTDaliRGBDimmer;
		}

		private void AfterTemperatureControlFunctionChange()
		{
			chkCtSupport.Checked = TemperatureControlFunction != null;

			if (TemperatureControlFunction == null)
			{
				// Clears and disables the temperature fields so nothing from a previous function
				// stays on screen.
				pnlTcOptions.Visible = false;
				txtMaximum.Text = null;
				txtMinimum.Text = null;
				chkCTCoption.Checked = false;
				chkCTCoption.Enabled = false;
			}
			else
			{
				TTDaliTcDimmerOptions options = TemperatureControlFunction.GetOptions() as TTDaliTcDimmerOptions;
				// If the options are not TTDaliTcDimmerOptions, the method stops here: the box
				// stays ticked, but the panel and text boxes keep their previous state.
				if (options == null) return;

				pnlTcOptions.Visible = true;
				txtMaximum.Text = options.MaximumKelvin.ToString();
				txtMinimum.Text = options.MinimumKelvin.ToString();
				chkCTCoption.Checked = TemperatureControlFunction.IsDefaultUsedForDayLightCurve;
				chkCTCoption.Enabled = true;

				// As with RGB, a present temperature function raises SupportTunableWhite.
				if (!Dimmer.SupportTunableWhite)
					Dimmer.SupportTunableWhite = true;
			}
		}

		private void BeforeDaliRgbFunctionChange()
		{
			// Only user-driven changes remove the previous RGB function from the DOIP table, keyed
			// by its GetHashCode value. During a dimmer swap it stays in the table.
			if (DaliRgbFunction != null && !_initialize)
				WorkspaceContext.Current.DoipTableManager.DoipTable.rgbDimmers.Remove(DaliRgbFunction.GetHashCode());
		}

		private void BeforeDaliTemperatureControlFunctionChange()
		{
			// Same rule as BeforeDaliRgbFunctionChange, applied to the temperature-control table.
			if (TemperatureControlFunction != null && !_initialize)
				WorkspaceContext.Current.DoipTableManager.DoipTable.tcDimmers.Remove(TemperatureControlFunction.GetHashCode());
		}

		private void BeforeDimmerChange()
		{
			if (Dimmer != null)
				Dimmer.PropertyChanged -= Dimmer_PropertyChanged;
		}

		private void chkCtSupport_CheckedChanged(object sender, EventArgs e)
		{
			// Ticked with no function: creates one for this interface and dimmer with the current
			// default range. The property setter then fills and shows the panel.
			if (chkCtSupport.Checked && TemperatureControlFunction == null)
			{
				TemperatureControlFunction = WorkspaceContext.Current.DoipTableManager.CreateTTDaliTcDimmer(TTinterface as OutputInterface, Dimmer,defaultMinimumValue,defaultMaximumValue);
				
				Dimmer.SupportTunableWhite = true;
				chkCTCoption.Enabled = true;
				txtMaximum.Enabled = true;
				txtMinimum.Enabled = true;
			}
			else if (!chkCtSupport.Checked && TemperatureControlFunction != null)
			{
				// Unticked with a function: the setter's Before step removes it from the DOIP
				// table, and its After step hides and clears the panel.
				Dimmer.SupportTunableWhite = false;
				TemperatureControlFunction = null;
				chkCTCoption.Checked = false;
				chkCTCoption.Enabled = false;
			}
		}

		private void chkRgbSupport_CheckedChanged(object sender, EventArgs e)
		{
			if (chkRgbSupport.Checked && DaliRgbFunction == null)
			{
				// SupportRgb is raised before the function is created and lowered before it is
				// removed from the table.
				Dimmer.SupportRgb = true;
				DaliRgbFunction = WorkspaceContext.Current.DoipTableManager.CreateTTDaliRgbDimmer(TTinterface as OutputInterface, Dimmer);
			}
			else if (!chkRgbSupport.Checked && DaliRgbFunction != null)
			{
				Dimmer.SupportRgb = false;
				DaliRgbFunction = null;
			}
		}

		private void Dimmer_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Keeps the coupled functions' Name, Room and Icon equal to the dimmer's. Other
			// property changes are ignored.
			if (e.PropertyName == "Name")
			{
				if (TemperatureControlFunction != null)
					TemperatureControlFunction.Name =  Dimmer.Name;
				
				if (DaliRgbFunction != null)
					DaliRgbFunction.Name = Dimmer.Name;
			}
			else if (e.PropertyName == "Room")
			{
				if (TemperatureControlFunction != null)
					TemperatureControlFunction.Room = Dimmer.Room;
				
				if (DaliRgbFunction != null)
					DaliRgbFunction.Room = Dimmer.Room;
			}
			else if (e.PropertyName == "Icon")
			{
				if (TemperatureControlFunction != null)
					TemperatureControlFunction.Icon = Dimmer.Icon;
				
				if (DaliRgbFunction != null)
					DaliRgbFunction.Icon = Dimmer.Icon;
			}
		}

		public void OnActivation(params object[] parameters)
		{
			// parameters[0] requests RGB support and [1] requests colour-temperature support. The
			// optional [2] and [3] replace the default minimum and maximum and must be boxed
			// shorts for the casts to succeed. An empty array does nothing.
			if (parameters.Length == 0) return;

			if ((Boolean)parameters[0] && DaliRgbFunction == null)
				chkRgbSupport.Checked = true;

			// The defaults are updated before [1] is checked, so a function created by that tick
			// already uses them. Example: (false, true, (short)2700, (short)6500) creates a
			// function with 2700 and 6500.
			if (parameters.Length>2)
				defaultMinimumValue = (short)parameters[2];
			if (parameters.Length>3)
				defaultMaximumValue = (short)parameters[3];

			if ((Boolean)parameters[1] && TemperatureControlFunction == null)
				chkCtSupport.Checked = true;
		}

		private void txtMaximum_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter commits the value the same way as leaving the box.
			if (e.KeyCode == Keys.Return)
				txtMaximum_Leave(sender, e);
		}

		private void txtMaximum_Leave(object sender, EventArgs e)
		{
			short value;
			// Text that is not a whole number from -32768 to 32767 is ignored: the options keep
			// their value and the text stays as typed. The new options object passed to SetOptions
			// has only MaximumKelvin set.
			if (Int16.TryParse(txtMaximum.Text, out value))
				TemperatureControlFunction.SetOptions(new TTDaliTcDimmerOptions { MaximumKelvin = value });
		}

		private void txtMinimum_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
				txtMinimum_Leave(sender, e);
		}

		private void txtMinimum_Leave(object sender, EventArgs e)
		{
			short value;
			// Mirror of txtMaximum_Leave for MinimumKelvin.
			if (Int16.TryParse(txtMinimum.Text, out value))
				TemperatureControlFunction.SetOptions(new TTDaliTcDimmerOptions { MinimumKelvin = value });
		}

		private void chkCTCoption_CheckedChanged(object sender, EventArgs e)
		{
			// Needed because AfterTemperatureControlFunctionChange unticks this box after the
			// function is already null, which raises this handler.
			if (TemperatureControlFunction == null)
				return;
			TemperatureControlFunction.IsDefaultUsedForDayLightCurve = chkCTCoption.Checked;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(be.cyladex.prosoft.forms.gui.OutputOptions.DefaultDali2DimmerOptions));
			this.chkRgbSupport = new System.Windows.Forms.CheckBox();
			this.chkCtSupport = new System.Windows.Forms.CheckBox();
			this.pnlTcOptions = new System.Windows.Forms.Panel();
			this.txtMaximum = new System.Windows.Forms.TextBox();
			this.lblMaximum = new System.Windows.Forms.Label();
			this.txtMinimum = new System.Windows.Forms.TextBox();
			this.lblMinimum = new System.Windows.Forms.Label();
			this.chkCTCoption = new System.Windows.Forms.CheckBox();
			this.pnlTcOptions.SuspendLayout();
			this.SuspendLayout();
			//
			// chkRgbSupport
			//
			resources.ApplyResources(this.chkRgbSupport, "chkRgbSupport");
			this.chkRgbSupport.Name = "chkRgbSupport";
			this.chkRgbSupport.UseVisualStyleBackColor = true;
			this.chkRgbSupport.CheckedChanged += new System.EventHandler(this.chkRgbSupport_CheckedChanged);
			//
			// chkCtSupport
			//
			resources.ApplyResources(this.chkCtSupport, "chkCtSupport");
			this.chkCtSupport.Name = "chkCtSupport";
			this.chkCtSupport.UseVisualStyleBackColor = true;
			this.chkCtSupport.CheckedChanged += new System.EventHandler(this.chkCtSupport_CheckedChanged);
			//
			// pnlTcOptions
			//
			this.pnlTcOptions.Controls.Add(this.txtMaximum);
			this.pnlTcOptions.Controls.Add(this.lblMaximum);
			this.pnlTcOptions.Controls.Add(this.txtMinimum);
			this.pnlTcOptions.Controls.Add(this.lblMinimum);
			resources.ApplyResources(this.pnlTcOptions, "pnlTcOptions");
			this.pnlTcOptions.Name = "pnlTcOptions";
			//
			// txtMaximum
			//
			resources.ApplyResources(this.txtMaximum, "txtMaximum");
			this.txtMaximum.Name = "txtMaximum";
			this.txtMaximum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMaximum_KeyDown);
			this.txtMaximum.Leave += new System.EventHandler(this.txtMaximum_Leave);
			//
			// lblMaximum
			//
			resources.ApplyResources(this.lblMaximum, "lblMaximum");
			this.lblMaximum.Name = "lblMaximum";
			//
			// txtMinimum
			//
			resources.ApplyResources(this.txtMinimum, "txtMinimum");
			this.txtMinimum.Name = "txtMinimum";
			this.txtMinimum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMinimum_KeyDown);
			this.txtMinimum.Leave += new System.EventHandler(this.txtMinimum_Leave);
			//
			// lblMinimum
			//
			resources.ApplyResources(this.lblMinimum, "lblMinimum");
			this.lblMinimum.Name = "lblMinimum";
			//
			// chkCTCoption
			//
			resources.ApplyResources(this.chkCTCoption, "chkCTCoption");
			this.chkCTCoption.Name = "chkCTCoption";
			this.chkCTCoption.UseVisualStyleBackColor = true;
			this.chkCTCoption.CheckedChanged += new System.EventHandler(this.chkCTCoption_CheckedChanged);
			//
			// DefaultDali2DimmerOptions
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkCTCoption);
			this.Controls.Add(this.pnlTcOptions);
			this.Controls.Add(this.chkCtSupport);
			this.Controls.Add(this.chkRgbSupport);
			this.Name = "DefaultDali2DimmerOptions";
			this.pnlTcOptions.ResumeLayout(false);
			this.pnlTcOptions.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#endregion
	}
}
