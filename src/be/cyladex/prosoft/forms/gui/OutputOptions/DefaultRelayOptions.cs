using System;
using System.Windows.Forms;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.forms.IInterfaces;

namespace be.cyladex.prosoft.forms.gui.OutputOptions
{
	/// <summary>
	/// The default output options form, of the TTRelay output.
	/// You need to overwrite this form to customize the output options screen.
	/// </summary>
	[OutputOptions(typeof(TTRelay), true)] //Specify the output class where this form should be used for.
	public partial class DefaultRelayOptions : UserControl, TTInterfaceScreenPart //Always implement the interface 'TTInterfaceScreenPart'.
	{
		private TTRelay _relay;

		public Interface TTinterface
        {
            get; set;
        }

        //This property must be implemented to set and get the datamodel with the specified type (this case a TTRelay).
        public object DataModel
		{
			get
			{
				return Relay;
			}
			set
			{
				// A null value fails the type test and throws as well.
				if (value is TTRelay)
					Relay = (TTRelay)value;
				else
					throw new InvalidCastException(String.Format("Data model must by an instance of {0}", "TTRelay"));
			}
		}

        public TTRelay Relay
		{
			get { return _relay; }
			set
			{
				// Assigning the same relay again does not reset the text box.
				if (_relay == value)
					return;

				BeforeRelayChange();
				_relay = value;
				AfterRelayChange();
			}
		}

        public DefaultRelayOptions()
		{
			InitializeComponent();
		}

        public void OnActivation(params object[] paramaterObject)
        {
            
        }

        private void AfterRelayChange()
		{
			// With no relay, the text box keeps its old text.
			if (Relay == null)
				return;

			txbPower.Text = Relay.mPower + "";

		}

		private void BeforeRelayChange()
		{
		}

		private void txbPower_Leave(object sender, EventArgs e)
		{
			try
			{
				// Empty or non-numeric text throws FormatException, and the box is reset to the
				// stored power, so mPower keeps its last parsed value. Out-of-range numbers throw
				// OverflowException and are handled the same way. Other exceptions are not
				// caught here.
				var power = Int32.Parse(txbPower.Text);
				Relay.mPower = power; 
			}
			catch(Exception ex) when (ex is FormatException || ex is OverflowException)
			{
				txbPower.Text = Relay.mPower +"";
			}
			
		}
	}
}
