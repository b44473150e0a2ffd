/*
 * Models an OLED interface with six touch panel buttons, further remote-only button slots, nine
 * inputs and three sensors. Its binary display data has a fixed layout: a leading zero byte, then
 * either a single zero byte when no temperature sensor is found, or the temperature scale, the
 * sensor's screen address, the display timeout, a flag byte and two action bytes for each of the
 * six panel buttons. Action bytes come from GetDisplayAction, which reads the load of SENDACTION
 * function sets such as the defaults placed on buttons 4 and 5. When writing the NBT file, one
 * extra display-call input line and a 'k' function set are appended after the base digital inputs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.print.print;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip.buttons;
using Convert = System.Convert;
using String = System.String;

namespace be.cyladex.nbtfile.doip.interfaces
{
	public class AURUS_6_TEMP_Interface : AURUS_OLED_BASE
	{
		/// <summary>
		/// SENDACTION is the function whose load carries the action (30, sent as the load, as
		/// getDevNrCenAct does); a temperature sensor is looked up under the sensor function 20.
		/// </summary>
		private enum Key { SENDACTION = 30 }
		private enum TemperatureSensorType { TemperatureOnly = 20 }

#region print					
		public override bool IsMessageTP() { return false; }
		public override Image GetImage(ResourceManager RsmPic)		{ return (Image)RsmPic.GetObject("TDS12028"); 		}
		public override int GetTDS() { return 12028; }

		protected override void InitializeCounts()
		{
			// Nine inputs and three sensor slots; mInpCount is counted from the base input start
			// used in WriteDigInputs.
			mInpCount =  9;
			mSensCount =  3;

		}
		
		protected override void PrintButtons(PrintElement element, DoipTable tabel, int page)
		{
			// Prints only the first eight button slots, followed by one sensor entry per sensor in
			// Sensors.
			for (int i = 0;i<8;i++)
				PrintButton(element, i, true,true,true,true,false,false,tabel,page);
			for (int i = 0;i<Sensors.Count;i++)
				PrintSensButton(element,i,tabel);
		}
#endregion

		public AURUS_6_TEMP_Interface(int kind, bool fillDefaults) : base(kind,fillDefaults) { }

		internal override TTButton CreateButtonForIndex(int i)
		{
			// Index 0-5 gives a touch panel button; index 6 and above gives a remote-only button.
			if (i >= 6)
				return new RemoteOnlyButton();
			else
				return new TouchPanelButton();
		}

		internal override bool ButtonHasFeedBack(int i)
		{
			// Only the six touch panel buttons report feedback.
			if (i < 6)
				return true;
			else
				return false;
		}

		public override void FillDefaultFunctionSets()
		{
			// Buttons 4 and 5 get SENDACTION sets sent to the central unit. Their loads (22/21
			// short, 31/104 long) are what GetDisplayAction later emits as the action bytes for
			// these buttons.
			mButtons[4].SetSFncSet(new TTFncSet((byte)Key.SENDACTION, 22, (byte)Address.CentralUnit ,0,0xff, 0));
            mButtons[5].SetSFncSet(new TTFncSet((byte)Key.SENDACTION, 21, (byte)Address.CentralUnit, 0, 0xff, 0));
            mButtons[4].SetLFncSet(new TTFncSet((byte)Key.SENDACTION, 31, (byte)Address.CentralUnit, 0, 0xff, 0));
			mButtons[5].SetLFncSet(new TTFncSet((byte)Key.SENDACTION, 104, (byte)Address.CentralUnit, 0, 0xff, 0));
		}

        protected override List<int> GetDisplayActions()
        {
            // Adds the two temperature-sensor actions to the actions the base class already offers
            // for the display.
            List<int> lst = base.GetDisplayActions();
            lst.Add((int)Actions.ChangeTempSensor);
			lst.Add((int)Actions.TemperatureSensor1Toggle);
			return lst;
        }

        #region Overrides of TTItem

	    protected override List<byte> GetInterfaceDataBinary(DoipTable tabel)
	    {
            List<byte> data = new List<byte>();
	        // A leading zero byte comes first in both the short and the full form of the data.
	        data.Add(0);
            
            // The sensor is looked up under function 20 with the configured display sensor key; a
            // key of 0 is what HasDisplaySensor treats as none.
            TTSensor sensor = (TTSensor)tabel.GetDevice(new TTAdres((byte) TemperatureSensorType.TemperatureOnly,
	                                                                GetDisplaySensorKey()));
            // kijken of alles wel een temperatuur sensor is
            if (sensor == null  || !sensor.IsTemperatureSensor())
            {
                // A missing or non-temperature sensor produces the two-byte result [0, 0].
                data.Add(0);
                return data;
            }

	        
	        byte b =(byte) ClsGlb.GetTempScale();

            data.Add(b);
            data.AddRange(sensor.mAdres.GetScreenBytes());
            
	        data.Add((byte) GetDisplayTimeOut());
            // The sensor is updated from the table before its multi-mode and multi-speed flags are
            // read.
            sensor.UpdateOutput(tabel);

            // Bit 0 marks multi-mode and bit 1 marks multi-speed, and bit 2 is always set; a
            // multi-speed-only sensor gives 0x6.
            b = 0;
	        if (sensor.IsMultiMode())
	            b = 0x1;
	        if (sensor.IsMultiSpeed())
	            b |= 2;
	        
			//de hoge en lage temperatuur tonen knop wordt aljie gekoppeld naar de tempratuur of de strinfg
            b |= 0x4;
            data.Add(b);

            // Appends two bytes for each of buttons 0-5, twelve bytes in total.
            for (int i = 0; i < 6; i++)
                data.AddRange(GetDisplayActions(mButtons[i]));


            return data;

        }

	    private IEnumerable<byte> GetDisplayActions(TTButton btn)
	    {
            byte[] datas = new byte[2];
            // A null button still yields two zero bytes, which keeps the per-button layout at two
            // bytes.
            if (btn == null)
                return datas;
            datas[0] = GetDisplayAction(btn.getSFncSet());
            datas[1] = GetDisplayAction(btn.getLFncSet());
	        return datas;

	    }
        /// <summary>
        /// Returns the load when the function is SENDACTION; e.g. button 4's default short set
        /// gives 22. Any other function gives 0.
        /// </summary>
        private byte GetDisplayAction(TTFncSet fs)
	    {
            // kijken of het een lvl coomand  is
            if (fs.mFnc == (byte)Key.SENDACTION)
                return (byte)fs.Load;                       
	        //anderss gewoon een 0
            return 0;

        }

	    

        #endregion
        public bool HasDisplaySensor()
        {
            return GetDisplaySensorKey() != 0;
        }

        //<summary>
		//Used in the creation of the NBT file; writes all 
		//digital inputs in the available format (for the interface type used)
		//</summary>
		
        internal override void WriteDigInputs(NbtStreamWriter stwr, bool kort, bool lang, DoipTable table)
		{
            // The extra line uses input number InpStart + 8 and action CallDisplay, and the 'k'
            // set after it toggles temperature sensor 1.
            base.WriteDigInputs(stwr, kort, lang, table);
            // sensor 3 erbij schrijven (geen sensor)
            stwr.WriteLine("+;101;" + (int)Actions.CallDisplay + ";" + (InpStart + 8)  + "; ;true;true;false;false; ; ;false");

            WriteFncSet(new TTFncSet((byte)Key.SENDACTION, (byte)Actions.TemperatureSensor1Toggle, 0), stwr, 'k');
		}

        public override TTButton GetButtonAtIndex(int index)
        {
            TTButton btn = base.GetButtonAtIndex(index);
            // Falls back to a NoOptionsButton for index 101 when the base has none; 101 is the
            // number written in the extra line above.
            if (index == 101 && btn == null)
                return new NoOptionsButton();
            return btn;
        }
    }
}
