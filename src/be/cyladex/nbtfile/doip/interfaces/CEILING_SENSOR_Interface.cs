/*
 * Ceiling sensor input with one input and one sensor, built on the AURUS input, that works with a
 * MotionInterface helper. The helper holds the motion-detector link flag and a star-light detector
 * address. The helper is made again on construction, Clone and CreateCopy so that it points at the
 * interface that owns it. The option line carries the link flag as its seventh field. When writing
 * NBT, the code scans the table for ceiling sensors at this address that have a star-light
 * address, and writes a function set and an output line for each one.
 */
using be.cyladex.nbtbase.classes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Drawing;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip.buttons;

namespace be.cyladex.nbtfile.doip.interfaces
{
    public class CEILING_SENSOR_Interface : AURUSInterface
    {
        #region SELFMADE-PART ******************************************************************************
        public MotionInterface MotionInterface { get; set; }
		internal CEILING_SENSOR_Interface(int kind, bool fillDefaults)
			: base(kind, fillDefaults)
		{
			MotionInterface = new MotionInterface(this);
		}


		protected override void InitializeCounts()
		{
			mInpCount = 1;
			mSensCount = 1;
		}

		#region serial codes
		protected override void ProcessStandardOptions(string[] sets, bool fixAudioZoneLoad = false)
		{
			// The base always gets false for fixAudioZoneLoad. Index 6 is the field that
			// GetOptionLine appends. A line with fewer than seven fields keeps the current flag,
			// and a text other than True or False makes Boolean.Parse throw.
			base.ProcessStandardOptions(sets, false);
			if (sets.Length > 6)
				MotionInterface.DetectorLinkedWithOther = Boolean.Parse(sets[6]);
		}

		protected override String GetOptionLine()
		{
			string optionLine;
			optionLine = base.GetOptionLine();
			// bool.ToString gives "True" or "False", which Boolean.Parse reads back in
			// ProcessStandardOptions.
			optionLine += ";" + this.MotionInterface.DetectorLinkedWithOther.ToString();
			return optionLine;
		}

		#endregion

        public override System.Drawing.Image GetImage(ResourceManager RsmPic)
        {
            Image img = null;
            img = (Image)RsmPic.GetObject("TDS12150");
            return img;
        }

        public override object Clone()
        {
			var cloneCeiling = (CEILING_SENSOR_Interface)base.Clone();
			// Gives the clone a new helper bound to the clone itself, with copies of this helper's
			// flags and addresses.
			cloneCeiling.MotionInterface = MotionInterface.Clone(cloneCeiling);
			return cloneCeiling;
        }

        #region write to NBT
        internal override void WriteInternalButtonFunctionSets(TTButton sw, NbtStreamWriter stwr, DoipTable table)
        {
            // Every input interface in the table is checked, but only ceiling sensors whose
            // address equals this one's and that have a star-light address write a type 12
            // function set holding that detector's number.
            foreach (var kvp in table.InputInterfaces)
            {
                if (kvp.Value is CEILING_SENSOR_Interface)
                {
                    var input = (CEILING_SENSOR_Interface)kvp.Value;
                    if (input.MotionInterface.StarLightMotionDetectorAddress != null &&
                        input.Address.Equals(Address))
                    {
                        WriteFncSet(new TTFncSet(12, input.MotionInterface.StarLightMotionDetectorAddress.mNr, 0), stwr, 's');
                    }
                }
            }
        }

        internal override void WriteInternalOutputs(NbtStreamWriter stwr, DoipTable table)
        {
            // count numbers the written outputs from 0 in scan order.
            int count = 0;
            foreach (var kvp in table.InputInterfaces)
            {
                if (kvp.Value is CEILING_SENSOR_Interface)
                {
                    var input = (CEILING_SENSOR_Interface)kvp.Value;
                    if (input.MotionInterface.StarLightMotionDetectorAddress != null &&
                        input.Address == Address)
                    {
                        int nr = StarLights.Get(input).DimmerNr;
                        // Example: the first match, with dimmer number 5, writes
                        // "+;0;2;5;D5;0;0;0;0".
                        stwr.WriteLine("+;" + count + ";" + 2 + ";" + nr + ";" +
                                    "D" + nr + ";" + 0 + ";" + 0 + ";0;0");
                        count++;
                    }
                }
            }
        }
        #endregion

        internal override TTButton CreateButtonForIndex(int i)
		{
			// Every button index gets a motion detector button with remote control turned off.
			TTButton button = new MotionDetectorButton();
			button.EnableRemote = false;
			return button;
		}


        public override Interface CreateCopy(BusAdres address, DoipTable table)
        {
			var copyInterface = (CEILING_SENSOR_Interface)base.CreateCopy(address, table);
			// Clones the copy's own helper, taken over from the base copy, so that the new helper
			// points at copyInterface.
			copyInterface.MotionInterface = copyInterface.MotionInterface.Clone(copyInterface);
            return copyInterface;
        }


        internal override bool IsBeepTP()
        {
            return false;
        }



        public override void setOptions(int temp)
        {
            base.setOptions(temp);
        }

        public override byte getOptions()
        {
            byte color = base.getOptions();
            return (byte)color;
        }




        #endregion



        internal override void SetAddress(BusAdres address, DoipTable table)
        {
            // After the base move, the helper moves the table's motion detector entry to the new
            // bus address.
            base.SetAddress(address, table);
            MotionInterface.SetAddress(address, table);
        }



        public override void PrepareForDelete(DoipTable table)
        {
            base.PrepareForDelete(table);
            // After the base cleanup, the helper removes this sensor's detector entries and
            // unlinks other sensors that point at the same detector.
            MotionInterface.prepareForDelete(table);
        }

        public override List<ConfigurableInputFunctions> ConfigurableFunctionsForInput(int inputNr, DefForm inputType)
        {
            // The same two functions are offered for every input, whatever inputNr and inputType
            // are.
            return new List<ConfigurableInputFunctions>(){

            ConfigurableInputFunctions.MOTION,
            ConfigurableInputFunctions.DAYLIGHT
            
            };
        }

        /// <summary>
        /// With new, this event hides the base event. Handlers added through a base-typed reference
        /// go to the base event, not to this one.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

		public override int GetTDS()
		{
			return 12150;
		}

		public override bool HasRotation()
		{
			return false;
		}
	}
}
