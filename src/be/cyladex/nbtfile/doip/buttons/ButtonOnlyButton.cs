/*
 * Defines button kinds that each fix which configuration options a button offers by overriding
 * TTButton's boolean capability properties (HasRemoteEnable, HasEdgeTriggered, HasInputInverted,
 * HasButtonEnbable) and type markers (IsDigitalInput, IsTouchPanelButton, HasCoupleButton,
 * HasPulseCounter). Interface classes choose one of these per input slot, as
 * AURUS_6_TEMP_Interface.CreateButtonForIndex does. Some kinds also set enable flags in their
 * constructors, or pin a property so that any assignment stores a fixed value. Whatever a kind
 * does not override keeps TTButton's behaviour.
 */
using System.Resources;
using System.Windows.Forms;


using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtbase.classes;
using be.cyladex.print.print;


namespace be.cyladex.nbtfile.doip.buttons
{
	/// <summary>
	/// Reports no remote-enable, edge-trigger or input-inversion option; every other capability
	/// comes from TTButton.
	/// </summary>
	internal class ButtonOnlyButton : TTButton
    {
        public ButtonOnlyButton()
        {
        }

        #region "Overrides"
        public override bool HasRemoteEnable
        {
            get { return false; }
        }

        public override bool HasEdgeTriggered
        {
            get { return false; }
        }

        public override bool HasInputInverted
        {
            get { return false; }
        }
        #endregion
    }

	/// <summary>
	/// Inherits the four disabled options from NoOptionsButton and also reads both enable flags as
	/// false.
	/// </summary>
	internal class CardSoftButton : NoOptionsButton
    {
        public CardSoftButton()
        {
        }

        #region Public Overrides
        public override bool EnableRemote
        {
            get{return false;}
            // Whatever value is assigned, false is passed to the base, so the stored state matches
            // the getter.
            set{base.EnableRemote = false;}
        }

        public override bool EnableButton
        {
            get{return false;}
            set{base.EnableButton = false;}
        }
        #endregion
    }

	/// <summary>
	/// creates a button with a dedicated long and a reverse shortfunc set.
	/// long + short shoult for instance be used to create up down motor buttons
	/// </summary>
	internal class CoupleButton : TTButton
    {
        #region "Overrides"
        /// <summary>
        /// Marks the button as a touch panel button.
        /// </summary>
        public override bool IsTouchPanelButton
        {
            get { return true; }
        }
        #endregion

        #region "Constructors"
        /// <summary>
		/// creates a button with a dedicated long and a reverse shortfunc set.
		/// long + short shoult for instance be used to create up down motor buttons
		/// </summary>
        internal CoupleButton(TTFncSet shortFncSet)
            : base(shortFncSet, new TTFncSet(), new TTFncSet(), new TTFncSet(), "", "", "", false, true, false, false)
        {
            //No definitions
        }

        /// <summary>
        /// Parameterless constructor that relies on TTButton's own defaults instead of supplying
        /// the four function sets.
        /// </summary>
        public CoupleButton()
        {}
        #endregion

        #region "Overrides"
        public override bool HasEdgeTriggered
        {
            get { return false; }
        }

        public override bool HasInputInverted
        {
            get { return false; }
        }

        /// <summary>
        /// Reports the couple option as present, unlike every other kind in this namespace.
        /// </summary>
        public override bool HasCoupleButton
        {
            get { return true; }
        }
        #endregion
    }

		internal class DigitalInputButton : TTButton
    {
       public override bool IsDigitalInput
        {
            get { return true; }
        }

							
		public DigitalInputButton()
		{
			// Starts with remote control off and the button enabled; HasRemoteEnable below reports
			// no remote-enable option.
			EnableRemote = false;
			EnableButton = true;
        }
        
        #region "Overrides"
        public override bool HasRemoteEnable
        {
            get { return false; }
        }
        #endregion
    }

	/// <summary>
	/// Digital input that keeps the remote-enable option and leaves the enable flags at TTButton's
	/// defaults.
	/// </summary>
	internal class DigitalInputRemoteButton : TTButton
    {
		public DigitalInputRemoteButton()
		{
		}

        #region "Overrides"
        public override bool IsDigitalInput
        {
            get { return true; }
        }
        #endregion
    }

	internal class MotionDetectorButton : NoOptionsButton
    {
        
		public MotionDetectorButton()
		{
		}

        #region "Overrides"
        /// <summary>
        /// The getter always reads true, and the setter forwards true to the base whatever value is
        /// assigned.
        /// </summary>
        public override bool IsBistable
        {
            get { return true; }
            set{base.IsBistable = true;}
			
        }
        #endregion
    }

	/// <summary>
	/// Turns off the button-enable, edge-trigger, input-inversion and remote-enable options;
	/// CardSoftButton and MotionDetectorButton build on it.
	/// </summary>
	internal class NoOptionsButton : TTButton
    {
		public NoOptionsButton()
		{
		}

        #region "Overrides"
        public override bool HasButtonEnbable
        {
            get { return false; }
        }

        public override bool HasEdgeTriggered
        {
            get { return false; }
        }

        public override bool HasInputInverted
        {
            get { return false; }
        }

        public override bool HasRemoteEnable
        {
            get { return false; }
        }
        #endregion
    }
	
	internal class OldDigitalInputButton : DigitalInputButton
    {
		public OldDigitalInputButton()
		{
		}

        #region "Overrides"
        /// <summary>
        /// Also hides the input-inversion option; the IsDigitalInput override below repeats the
        /// inherited value true.
        /// </summary>
        public override bool HasInputInverted
        {
            get { return false; }
        }

        public override bool IsDigitalInput
        {
            get { return true; }
        }
        #endregion
    }

	internal class OldDigitalInputRemoteButton : DigitalInputRemoteButton
    {
		public OldDigitalInputRemoteButton()
		{
		}

        #region "Overrides"
        /// <summary>
        /// Same narrowing as OldDigitalInputButton, applied to the remote-capable digital input.
        /// </summary>
        public override bool HasInputInverted
        {
            get { return false; }
        }

        public override bool IsDigitalInput
        {
            get { return true; }
        }
        #endregion
    }

	internal class PulseCounterButton : TTButton
    {
        public override bool IsDigitalInput
        {
            get { return true; }
        }

		public PulseCounterButton()
		{
			// Same starting enable flags as DigitalInputButton, with the pulse counter capability
			// added below.
			EnableRemote = false;
			EnableButton = true;
		}
		
        #region "Overrides"
        public override bool HasRemoteEnable
        {
            get { return false; }
        }

        public override bool HasPulseCounter
        {
            get {return true;}
        }

        #endregion
    }

	/// <summary>
	/// Keeps the remote-enable option and drops the button-enable, edge-trigger and input-inversion
	/// options.
	/// </summary>
	internal class RemoteOnlyButton : TTButton
    {
		public RemoteOnlyButton()
		{
		}

        #region "Overrides"
        public override bool HasButtonEnbable
        {
            get { return false; }
        }

        public override bool HasEdgeTriggered
        {
            get { return false; }
        }

        public override bool HasInputInverted
        {
            get { return false; }
        }
        #endregion
    }

	internal class TouchPanelButton : TTButton
    {
        public TouchPanelButton()
		{

        }
        #region "Overrides"

        /// <summary>
        /// Touch panel key without edge-trigger or input-inversion options.
        /// </summary>
        public override bool IsTouchPanelButton
        {
            get { return true; }
        }

        public override bool HasEdgeTriggered
        {
            get { return false; }
        }

        public override bool HasInputInverted
        {
            get { return false; }
        }

        #endregion

    }
}
