/*
 * Analog input with one sensor that drives an HVAC unit by IR codes. It keeps a brand and type
 * selection, and the HVAC type found for it in SerialLibrary. SetHVAC keeps these two fields in
 * step, and both option-line parsing and Clone go through it. The mode and fan-speed properties
 * read the capabilities of that HVAC type. The option line stores brand, type and a Fletcher
 * checksum. The checksum is set only when GetInterfaceDataBinary builds the IR binary, so the
 * option line carries the sum from the last build.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Resources;
using be.cyladex.irtable.irtable;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.classes;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.irtable.irtable.convertors;
using be.cyladex.resources;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces.helper;

namespace be.cyladex.nbtfile.doip.interfaces
{
    public class IR_Cookie_HVAC : AnalogInputInterface
    {

        #region serial codes

        /// <summary>
        /// Until SetHVAC runs, this is an HVAC type with an empty name, and the capability
        /// properties read from it.
        /// </summary>
        SerialTypeHVAC mHvacDevice = new SerialTypeHVAC("", CarrierType._40_38);
        TTSerialDevice mSeralDevice = new TTSerialDevice();

        #endregion

        #region fletchersum
        /// <summary>
        /// Stays 0 until GetInterfaceDataBinary has run at least once.
        /// </summary>
        private int mFletcherSum = 0;
        #endregion

        #region ACSP
        public bool AllowCooling { get { return mHvacDevice.ModeAndSpeed.HasCooling; } }
        public bool AllowHeating { get { return mHvacDevice.ModeAndSpeed.HasHeating; } }
        public bool AllowVentilation { get { return mHvacDevice.ModeAndSpeed.HasVentilation; } }
        public bool AllowDry { get { return mHvacDevice.ModeAndSpeed.HasDry; } }
        public int SupportedFanSpeeds { get { return (int)mHvacDevice.ModeAndSpeed.SpeedCount; } }
		public bool HasSwing { get { return mHvacDevice.ModeAndSpeed.HasSwing; } }
		public bool HasAutoSpeed { get { return mHvacDevice.ModeAndSpeed.HasAutoSpeed; } }
		#endregion

		public IR_Cookie_HVAC(bool fillDefaults)
            : base((int)Interfaces.IR_COOKIE_HVAC, fillDefaults)
        {
        }

		protected override void InitializeCounts()
		{
			mSensCount = 1;
		}

		#region write to NBT
		public override int GetTDS()
        {
            return 14065;
        }

        protected override String GetInterfaceDefaultName(ResourceManager RsmInt)
        {
            return RsmInt.GetString("TDS14065HVAC");
        }

        public void SetHVAC(TTSerialDevice hvacDevice)
        {
            mSeralDevice = hvacDevice;
            // The brand and type strings index SerialLibrary directly. The direct cast throws if
            // the type found isn't a SerialTypeHVAC.
            mHvacDevice = (SerialTypeHVAC)SerialLibrary.mSerialBrands[hvacDevice.mBrand].mTypes[hvacDevice.mType];
        }

        public override void AddSensorForIndex(TTSensor sensor, int index)
        {
            base.AddSensorForIndex(sensor, index);
        }

        internal override void AddSerialDevicesToList(System.Collections.Generic.SortedList<string, List<string>> backupList, System.Collections.Generic.SortedList<string, List<string>> centralUnitList)
        {
            // Only the backup list gets the device; centralUnitList is left as it is.
            if (mHvacDevice != null)
                AddSerialDeviceToList(mSeralDevice, backupList);
        }

        protected override string GetOptionLine()
        {
            // Example: brand B, type T and no binary built yet give "o;B;T;0;".
            string optionLine = "o;" +
                   mSeralDevice.mBrand + ";" +
                   mSeralDevice.mType + ";" +
                   mFletcherSum + ";"
                   ;

            return optionLine;
        }

        protected override void ProcesOptionLineFromNbt(DoipTable table, String[] sets, int version, bool fixAudioZoneLoad = false)
        {
            // Only fields 1 and 2 are read. The stored checksum in field 3 is ignored and worked
            // out again on the next binary build.
            var deviceData = new TTSerialDevice();
            deviceData.mBrand = sets[1];
            deviceData.mType = sets[2];
            SetHVAC(deviceData);
        }


		protected override List<Byte> GetInterfaceDataBinary(DoipTable tabel)
		{
			// Builds the IR binary from the HVAC type's serial codes and keeps its Fletcher sum.
			// GetOptionLine must run after this call to write the current sum.
			var toBinaryData = IrCookieBinaryCreator.GetIrCookieBinary(((SerialType)mHvacDevice).mSerialCodes, new HvacActionConvertor());
			mFletcherSum = TTHash.CalcFletcher(toBinaryData);
			return toBinaryData;
		}
		#endregion

		public override object Clone()
        {
			var hvac = (IR_Cookie_HVAC)base.Clone();

			// The clone gets a new TTSerialDevice, not this object, and SetHVAC finds its HVAC
			// type again.
			var deviceInfo = new TTSerialDevice();
			deviceInfo.mBrand = mSeralDevice.mBrand;
			deviceInfo.mType = mSeralDevice.mType;
			hvac.SetHVAC(deviceInfo);

			return hvac;
        }

        #region telemacro format

        public string GetBrandTypeString()
        {
            return mSeralDevice.mBrand + " / " + mSeralDevice.mType;
        }
        public TTSerialDevice GetHVACDevice()
        {
            return mSeralDevice;
        }
        #endregion
    }
}
