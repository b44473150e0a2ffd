/*
 * Sensor-only input used by several interface kinds. Kind chooses the sensor count, image, default
 * name and TDS number. Printing lists one entry per sensor slot, with the name of the sensor
 * mapped to that slot. AnalogPicosInputInterface is the HVAC_SERIAL form with two slots that swaps
 * slots 0 and 1 on storing. It swaps them again on writing, so the index written equals the one
 * given to AddSensorForIndex.
 */
using System;
using System.Collections.Generic;
using System.Text;
using be.cyladex.nbtbase.classes;
using System.Resources;
using System.Drawing;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip.buttons;

namespace be.cyladex.nbtfile.doip.interfaces
{
    public class AnalogInputInterface : InputInterface
    {
        internal AnalogInputInterface(int kind, bool fillDefaults)
            : base(kind, fillDefaults)
        {
        }

		protected override void InitializeCounts()
		{
			// Sets 2 sensors for ANALOG_INPUT and HVAC_SERIAL, 4 for CONTROL4_MEDIOX, and 8 for
			// every other kind.
			if (Kind == Interfaces.ANALOG_INPUT || Kind == Interfaces.HVAC_SERIAL)
				mSensCount = 2;
			else if (Kind == Interfaces.CONTROL4_MEDIOX)
				mSensCount = 4;
			else
				mSensCount = 8;
		}

        protected override void SetStartOffsets_Internal(InputStartOffsets offsets)
        {
            // Only the sensor start offset is taken from the offsets.
            SensStart = offsets.SensorStart;
        }

        public override Image GetImage(ResourceManager RsmPic)
        {
            Image img = null;
            if (Kind == Interfaces.ANALOG_INPUT)
                img = (Image)RsmPic.GetObject("TDS10010IA");
            else if (Kind == Interfaces.HVAC_SERIAL)
                img = (Image)RsmPic.GetObject("TDS10009O4"); 
            else
                img = (Image)RsmPic.GetObject("TDS" + GetTDS());
            return img;
        }

        protected override void PrintButtons(be.cyladex.print.print.PrintElement element, DoipTable tabel, int page)
        {
            for (int i = 0; i < mSensCount; i++)
                PrintSensButton(element, i, tabel);
        }

        protected void PrintSensButton(be.cyladex.print.print.PrintElement element, int index, DoipTable tabel)
        {
			ResourceManager RsmInt = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);

            element.AddBlankLine(6);

            // Sensors maps sensor number to slot. The first sensor number on this slot is looked
            // up, and its zone address and name are printed. An empty slot prints only the blank
            // lines.
            if (Sensors.ContainsValue(index))
            {
                int sensorNr = Sensors.Keys[Sensors.IndexOfValue(index)];
                string zoneString = TTSensor.getZoneAdres(sensorNr, tabel);
				element.AddData(RsmInt.GetString("IDS_Sensorzone") + " " + zoneString + ":", tabel.Sensors[sensorNr].Name, 3, 10);
            }
            element.AddBlankLine();
        }

        public override List<ConfigurableInputFunctions> ConfigurableFunctionsForInput(int inputNr, DefForm inputType)
        {
            // These inputs offer no configurable functions.
            return new List<ConfigurableInputFunctions>();
        }

        public override int GetTDS()
        {
            switch (Kind)
            {
                case Interfaces.RS232_GENERIC:
                    return 12308;
                case Interfaces.IR_ZAPPER:
                    return 12309;
                case Interfaces.SONOS:
                    return 12310;
                case Interfaces.NETWORK_READ_WRITE:
                    return 12311;
                case Interfaces.CONTROL4_MEDIOX:
                    return 12304;
            }
            // Kinds not listed above, ANALOG_INPUT and HVAC_SERIAL among them, return 0.
            return 0;
        }

        protected override String GetInterfaceDefaultName (ResourceManager RsmInt)
        {
            if (Kind == Interfaces.ANALOG_INPUT)
                return RsmInt.GetString("TDS10010IA");
            else if (Kind == Interfaces.HVAC_SERIAL)
                return RsmInt.GetString("TDS10009IA");
            else
                return base.GetInterfaceDefaultName(RsmInt);
        }
	}

    internal class AnalogPicosInputInterface : AnalogInputInterface
    {
        internal AnalogPicosInputInterface(bool fillDefaults)
            : base((int)Interfaces.HVAC_SERIAL, fillDefaults)
        {
        }

		protected override void InitializeCounts()
		{
			mSensCount = 2;
		}

        public override Image GetImage(ResourceManager RsmPic)
        {
            return (Image)RsmPic.GetObject("TDS10009O4");
        }

        protected override String GetInterfaceDefaultName(ResourceManager RsmInt)
        {
            return RsmInt.GetString("TDS" + 10009 + "IA");
        }

		internal override void WriteAnaInputs(NbtStreamWriter stwr, DoipTable table)
		{
			//for reverse order of the sensors we need another loop, because otherwise we reverse
			//the index of the sensor too and it wil be reversed back in IO1 (aka DoipTable.writeAnaInput)
			for (int j = 0; j < Sensors.Count; j++)
			{
				TTSensor sensor = table.Sensors[Sensors.Keys[j]];
				// Example: a sensor added at slot 0 is stored at slot 1, and the swap here passes
				// 0 to WriteAnaInput.
				int reversedIndex = GetReversedIndex(Sensors.Values[j]);
				WriteAnaInput(stwr, reversedIndex, sensor, table);
			}
		}


		public override void AddSensorForIndex(TTSensor sensor, int index)
		{
			//reverse IO1
			base.AddSensorForIndex(sensor, GetReversedIndex(index));
		}

		private int GetReversedIndex(int index)
		{
			// Any index other than 0 maps to 0, so only slots 0 and 1 swap cleanly. With two
			// sensors those are the only slots used.
			if (index == 0)
				return 1;
			else //1
				return 0;
		}
	}
}
