/*
 * Holds the motion-detector link state for an AURUS sense or ceiling sensor input. The motion
 * detector address is not stored here: it is read from and written to the S function set of a
 * fixed button on the owning input. That button is index 8 for AURUS sense and index 0 for
 * ceiling. DetectorLinkedWithOther and DefineMotionDetector are two views of one flag. Setting the
 * link off clears the button's address. SetAddress and prepareForDelete keep the table's
 * motionDetectors map in step with the owner.
 */
using System;
using System.Collections.Generic;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.classes;
using System.ComponentModel;

namespace be.cyladex.nbtfile.doip.interfaces
{
    public class MotionInterface : INotifyPropertyChanged
    {
        public const string DETECTOR_LINKED = "DetectorLinkedWithOther";
        public const string STAR_LIGHT_FOLLOWS_MOTION = "DefineStarLight";
        public const string DEFINE_MOTION_DETECTOR = "DefineMotionDetector";

        public event PropertyChangedEventHandler PropertyChanged;

        private InputInterface input;

        public bool DetectorLinkedWithOther
        {
            get { return mDetectorLinkedWithOther; }
            set
            {
                if (mDetectorLinkedWithOther != value)
                {
                    setDetectorLinkedWithOther(value);
                }
            }
        }

        public MotionInterface Clone(InputInterface clonedInputInterface)
        {
            var cloneMotion = new MotionInterface(clonedInputInterface);
            cloneMotion.DetectorLinkedWithOther = DetectorLinkedWithOther;
            cloneMotion.DefineStarLight = DefineStarLight;
            cloneMotion.DefineMotionDetector = DefineMotionDetector;
            // The first check looks at the clone, whose address is read from the cloned interface's
            // buttons.
            if (cloneMotion.MotionDetectorAddress != null)
            {
                // Assigning through the setter writes a new function set on the clone's button,
                // built from a clone of this instance's address.
                cloneMotion.MotionDetectorAddress = (TTAdres)MotionDetectorAddress.Clone();
            }
            // The star-light address is a plain field, not button data, so it must be copied
            // explicitly.
            if (StarLightMotionDetectorAddress != null)
            {
                cloneMotion.StarLightMotionDetectorAddress = (TTAdres)StarLightMotionDetectorAddress.Clone();
            }

            return cloneMotion;
        }

        bool mDetectorLinkedWithOther = false;
        bool mStarLightFollowsMotion = false;
        /// <summary>
        /// Unlike MotionDetectorAddress, this value lives only in this object.
        /// </summary>
        TTAdres mStarLightMotionDetectorAddress = null;

        /// <param name="inputInterface">motionDetectorInput</param>
        internal MotionInterface(InputInterface inputInterface)
        {
            input = inputInterface;
        }

        public InputInterface GetInputInterface()
        {
            return input;
        }


        public bool DefineMotionDetector
        {
            get { return !mDetectorLinkedWithOther; }
            set
            {
                // Acts only when the inverse would change. Example: linked is true and
                // DefineMotionDetector is set to true, so linked becomes false and the button
                // address is cleared.
                if (mDetectorLinkedWithOther == value)
                {
                    setDetectorLinkedWithOther(!value);
                }
            }
        }

        public bool DefineStarLight
        {
            get { return mStarLightFollowsMotion; }
            set
            {
                setStarLightFollowsMotion(value);
            }
        }

        internal void SetAddress(BusAdres address, DoipTable table)
        {
            // Only an input that defines its own detector updates the table entry for that
            // detector's number, pointing it at the new bus address. Linked inputs leave the entry
            // alone.
            if (DefineMotionDetector && MotionDetectorAddress != null && table.motionDetectors.ContainsKey(MotionDetectorAddress.mNr))
                table.motionDetectors[MotionDetectorAddress.mNr].InterfaceAddress = address;
        }

        public void prepareForDelete(DoipTable table)
        {
            // Cleanup runs only when this input owns a detector with an entry in the table. Every
            // other AURUS sense or ceiling input that has the same address loses both addresses.
            // Through the setter, this also sets their link flag to false.
            if (DefineMotionDetector && MotionDetectorAddress != null && table.motionDetectors.ContainsKey(MotionDetectorAddress.mNr))
            {
                table.motionDetectors.Remove(MotionDetectorAddress.mNr);

                // if input is ceilinginput then delete the assigned 
                if (input is CEILING_SENSOR_Interface && StarLightMotionDetectorAddress != null)
                    table.motionDetectors.Remove(StarLightMotionDetectorAddress.mNr);


                // remove detector from other interfaceinputs
                foreach (InputInterface inputInterface in table.InputInterfaces.Values)
                {
                    if (inputInterface is AURUS_SENSE_Interface && inputInterface != input)
                        if (MotionDetectorAddress.Equals(((AURUS_SENSE_Interface)inputInterface).MotionInterface.MotionDetectorAddress))
                        {
                            ((AURUS_SENSE_Interface)inputInterface).MotionInterface.MotionDetectorAddress = null;
                            ((AURUS_SENSE_Interface)inputInterface).MotionInterface.StarLightMotionDetectorAddress = null;
                        }
                    if (inputInterface is CEILING_SENSOR_Interface && inputInterface != input)
                        if (MotionDetectorAddress.Equals(((CEILING_SENSOR_Interface)inputInterface).MotionInterface.MotionDetectorAddress))
                        {
                            ((CEILING_SENSOR_Interface)inputInterface).MotionInterface.MotionDetectorAddress = null;
                            ((CEILING_SENSOR_Interface)inputInterface).MotionInterface.StarLightMotionDetectorAddress = null;
                        }
                }
            }
        }

        public TTAdres MotionDetectorAddress
        {
            get
            {
                // Any other input type, or a button whose S function set has no device, yields
                // null.
                if (input is AURUS_SENSE_Interface && input.GetButtonAtIndex(8).getSFncSet().HasDevice())
                    return input.GetButtonAtIndex(8).getSFncSet().GetTTAdres();
                else if (input is CEILING_SENSOR_Interface && input.GetButtonAtIndex(0).getSFncSet().HasDevice())
                    return input.GetButtonAtIndex(0).getSFncSet().GetTTAdres();
                else
                    return null;
            }
            set
            {
                // Clearing sets the link flag to false before emptying the button's function set.
                // A non-null value is written with the fixed parameters 0, 255, 0.
                if (value == null)
                {
                    DetectorLinkedWithOther = false;
                    if (input is AURUS_SENSE_Interface)
                    {
                        input.GetButtonAtIndex(8).SetSFncSet(new TTFncSet());

                    }
                    else if (input is CEILING_SENSOR_Interface)
                    {
                        input.GetButtonAtIndex(0).SetSFncSet(new TTFncSet());
                    }
                }
                else if (input is AURUS_SENSE_Interface)
                    input.GetButtonAtIndex(8).SetSFncSet(new TTFncSet(value, 0, 255, 0));
                else if (input is CEILING_SENSOR_Interface)
                    input.GetButtonAtIndex(0).SetSFncSet(new TTFncSet(value, 0, 255, 0));
            }
        }

        // Only used by Ceiling detector 
        public TTAdres StarLightMotionDetectorAddress
        {
            get { return mStarLightMotionDetectorAddress; }
            set { mStarLightMotionDetectorAddress = value; }
        }

        private void setDetectorLinkedWithOther(bool linked)
        {
            // The flag is stored before the address is cleared. The setter for a null address sets
            // DetectorLinkedWithOther to false again, and that call stops only because the flag
            // already holds false.
            mDetectorLinkedWithOther = linked;
            if (!linked)
            {
                MotionDetectorAddress = null;
            }
            OnPropertyChanged(DETECTOR_LINKED);
            OnPropertyChanged(DEFINE_MOTION_DETECTOR);
        }

        /// <summary>
        /// Unlike the link flag, this raises PropertyChanged on every set, even when the value is
        /// the same.
        /// </summary>
        private void setStarLightFollowsMotion(bool starLightFollowsMotion)
        {
            mStarLightFollowsMotion = starLightFollowsMotion;
            OnPropertyChanged(STAR_LIGHT_FOLLOWS_MOTION);
        }


        // Create the OnPropertyChanged method to raise the event
        private void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}
