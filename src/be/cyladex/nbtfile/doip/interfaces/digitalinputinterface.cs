/*
 * Models the digital input module family: each override switches on Kind to choose the input and
 * sensor-zone counts, the button type, the start offsets, the picture, the default name, the
 * product number and the print layout. Kinds that are not matched fall back to InputInterface or
 * get a neutral result such as null or 0. Optidig works as a pair: AddExtraInterfaces adds a
 * TDS12116 beside it, SetAddress moves that companion along with it, and the total counts report
 * both modules together. On Optidig, TDS12116 and TDS12117 a slot can act as a pulse counter, and
 * its sensor zone is then printed in place of the button.
 */
using System;
using System.Drawing;
using System.Resources;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.resources.Resources;
using be.cyladex.nbtfile.doip.buttons;
using be.cyladex.nbtbase.exceptions;
using be.cyladex.print.print;
using System.Windows.Forms;
using System.Collections.Generic;

namespace be.cyladex.nbtfile.doip.interfaces {
	/// <summary>
	/// Digital input module family, covering the older TT inputs, the remote inputs, the Optidig
	/// pulse counters, TDS12116 and TDS12117, and TDS12340.
	/// </summary>
	public class DigitalInputInterface : InputInterface
	{
		internal DigitalInputInterface( int kind, bool fillDefaults ) : base( kind, fillDefaults )
		{
        }

        /// <summary>
        /// Each printed page holds 8 buttons. For example, 16 buttons need 2 pages and 9 buttons
        /// need 2.
        /// </summary>
        public override int RequiredPages => (int)Math.Ceiling((double)mButtons.Count / 8);

		public override int TotalInputCount {
			get {
				// Optidig reports 16 in total because it owns the TDS12116 added as its extra
				// interface, while its own counts stay at 8.
				if (Kind == Interfaces.Optidig)
					return 16;
				else
					return base.TotalInputCount;
			}
		}
		/// <summary>
		/// Same pairing as TotalInputCount: Optidig's own 8 sensor zones plus the 8 of its
		/// companion TDS12116 give 16.
		/// </summary>
		public override int TotalSensorZoneCount {
			get {
				if (Kind == Interfaces.Optidig)
					return 16;
				else
					return base.TotalSensorZoneCount;
			}
		}

		/// <summary>
		/// Kinds listed here set their counts directly and skip the base call. Only the default
		/// branch runs base.InitializeCounts.
		/// </summary>
		protected override void InitializeCounts()
		{
			switch (Kind)
			{
                case Interfaces.TDS12117:
                    mInpCount = 16;
                    mSensCount = 16;
                    break;
                case Interfaces.TDS12340:
                    mInpCount = 2;
                    mSensCount = 5;
                    break;
                case Interfaces.Optidig:
				case Interfaces.TDS12116:
					mInpCount = 8;
					mSensCount = 8;
					break;
                // Only the input count is set, so mSensCount is left as it was before this call.
                case Interfaces.TTInputDryOut:
                    mInpCount = 4;
                    break;
				default:
					base.InitializeCounts();
					break;
			}
		}

		/// <summary>
		/// The button type depends only on Kind, so every index of one module gets the same type.
		/// Kinds not listed, including TDS12340 and the TT input kinds, get DigitalInputButton.
		/// </summary>
		internal override TTButton CreateButtonForIndex(int i)
		{
			switch (Kind)
			{
				case Interfaces.TTRemote:
					return new OldDigitalInputButton();
				case Interfaces.TDS12128:
				case Interfaces.TDS12127:
					return new OldDigitalInputRemoteButton();
                case Interfaces.Optidig:
                case Interfaces.TDS12116:
                case Interfaces.TDS12117:
                    // On the pulse-counter kinds an input slot can also act as a counter. That is
                    // the case where DigitalInputUsedAsPulseCounter finds no button for the key.
                    return new PulseCounterButton();
			}
			return new DigitalInputButton();
		}

		/// <summary>
		/// Kinds with sensor zones take both offsets, and the plain input kinds take only InpStart.
		/// A kind not listed here, such as TTFreqCounter, leaves both start values as they were.
		/// </summary>
		protected override void SetStartOffsets_Internal(InputStartOffsets offsets)
		{
			switch (Kind)
			{
				case Interfaces.TTRemote:
				case Interfaces.TDS12128:
                case Interfaces.TDS12127:
				case Interfaces.TTMultiInput:
				case Interfaces.TTMultiInputDry:
                case Interfaces.TDS10012I3:
                case Interfaces.TDS10012I4:
                case Interfaces.TTInput:
                case Interfaces.TTInputDry:
                case Interfaces.TTInputDryOut:
					InpStart = offsets.InpStart;
					break;
                case Interfaces.Optidig:
                case Interfaces.TDS12116:
                case Interfaces.TDS12117:
                case Interfaces.TDS12340:
                    SensStart = offsets.SensorStart;
					InpStart = offsets.InpStart;
					break;
			}
		}

		/// <summary>
		/// The index is not checked, so a TDS12127 reports feedback on all of its buttons and every
		/// other kind reports none.
		/// </summary>
		internal override bool ButtonHasFeedBack( int i)
		{
            switch (Kind)
            {
				case Interfaces.TDS12127:
					return true;
            }

			return false;
		}

        public override bool HasAudSens()
        {
            switch (Kind)
            {
                case Interfaces.TDS12127:
                case Interfaces.TDS12128:
                    return true;
                default:
                    return false;
            }
        }

		/// <summary>
		/// A kind with no case returns null. Optidig and TDS12116 share the "TDS12116" picture.
		/// </summary>
		public override Image GetImage(ResourceManager RsmPic)
		{
			Image img = null;
			switch (Kind)
			{
				case Interfaces.TTInput:
					img = (Image)RsmPic.GetObject("TDS10009I1");
					break;
				case Interfaces.TTInputDry:
					img = (Image)RsmPic.GetObject("TDS10009I2");
					break;
                case Interfaces.TTInputDryOut:
                    img = (Image)RsmPic.GetObject("TDS10009I3");
                    break;
                case Interfaces.TTMultiInput:
					img = (Image)RsmPic.GetObject("TDS10012I1");
					break;
				case Interfaces.TTMultiInputDry:
					img = (Image)RsmPic.GetObject("TDS10012I2");
					break;
                case Interfaces.TDS10012I3:
                    img = (Image)RsmPic.GetObject("TDS10012I3");
                    break;
                case Interfaces.TDS10012I4:
                    img = (Image)RsmPic.GetObject("TDS10012I4");
                    break;
                case Interfaces.TTFreqCounter:
					img = (Image)RsmPic.GetObject("TDS10010IA");
					break;
				case Interfaces.TTOutputOpenCol:
					img = (Image)RsmPic.GetObject("TDS10009O4");
					break;
				case Interfaces.TTRemote:
					img = (Image)RsmPic.GetObject("TDS12118");
					break;
				case Interfaces.Optidig:
				case Interfaces.TDS12116:
					img = (Image)RsmPic.GetObject("TDS12116");
					break;
				case Interfaces.TDS12117:
					img = (Image)RsmPic.GetObject("TDS12117");
					break;
                case Interfaces.TDS12340:
                    img = (Image)RsmPic.GetObject("TDS12340");
                    break;
                case Interfaces.TDS12128:
					img = (Image)RsmPic.GetObject("TDS12128");
					break;
                case Interfaces.TDS12127:
                    img = (Image)RsmPic.GetObject("TDS12127");
                    break;
            }
			return img;
		}

		internal override void SetAddress(BusAdres address, DoipTable table)
		{
			// For example, an Optidig whose address hash is 10, moving to hash 20, first moves the
			// interface at hash 11 to hash 21.
			if (Kind == Interfaces.Optidig)
			{
                // Optidig moves its companion interface, the one at its own address hash + 1,
                // before its own address changes. The order matters, because afterwards Address
                // already holds the new value.
                table.ChangeAddresForInputInterface(Address.GetHashCode()+1, address.GetHashCode()+1);
			}
            base.SetAddress(address, table);
		}

		protected override void PrintButtons(PrintElement element, DoipTable tabel, int page)
		{
            switch (Kind)
            {
                case Interfaces.TTInput:
                case Interfaces.TTInputDry:
                case Interfaces.TTInputDryOut:
                case Interfaces.TTMultiInput:
                case Interfaces.TTMultiInputDry:
                case Interfaces.TDS10012I3:
                case Interfaces.TDS10012I4:
                    // The loop runs over the actual button count, so TTInputDryOut prints 4 lines.
                    // Remote is off and the other flags are on.
                    for (int i = 0; i < mButtons.Count; i++)
                        PrintButton(element, i, true, true, false, true, true, true, tabel, "Input:");
                    break;
                // TTRemote always prints 8 buttons, with remote and inverted off.
                case Interfaces.TTRemote:
                    for (int i = 0; i < 8; i++)
                        PrintButton(element, i, true, true, false, true, false, true, tabel, "Input");
                    break;
                case Interfaces.Optidig:
                case Interfaces.TDS12117:
                    // Prints the eight buttons for this one-based page. Page 2 covers indices 8 to
                    // 15, capped at the button count.
                    int min = 8 * (page - 1);
                    // Page 1 gives min 0 and max 8. A page past the last one, such as page 3 of
                    // TDS12117, gives min 16 and max capped to 16, so nothing prints.
                    int max = 8 + 8 * (page - 1);
                    if (max > mButtons.Count)
                        max = mButtons.Count;
                    for (int i = min; i < max; i++)
                    {
                        // A null button means the slot is used as a pulse counter, so its sensor
                        // zone is printed in its place.
                        if (mButtons[i] != null)
                            PrintButton(element, i, true, true, false, true, true, true, tabel, "Input");
                        else
                            PrintSensButton(element, i, tabel);
                    }

                    break;
                case Interfaces.TDS12116:
                    for (int i = 0; i < 8; i++)
                    {
                        // The printed labels run from 9 to 16, so index 0 prints as "9" and index
                        // 7 as "16", following the 1 to 8 of an Optidig.
                        if (mButtons[i] != null)
                            PrintButton(element, i, (i + 9).ToString(), true, true, false, true, true, true, tabel, "Input");
                        else
                            PrintSensButton(element, i, tabel);
                    }

                    break;
                // These kinds print 8 buttons with remote on and inverted off, unlike the TT input
                // kinds.
                case Interfaces.TDS12128:
                case Interfaces.TDS12127:
                    for (int i = 0; i < 8; i++)
                        PrintButton(element, i, true, true, true, true, false, true, tabel, "Input");
                    break;
            }
        }

		internal override bool IsPhysicalBusLoad()
		{
			// TDS12116 puts no load on the physical bus.
			if (Kind == Interfaces.TDS12116)
				return false;

			return base.IsPhysicalBusLoad();
		}

		public override void AddExtraInterfaces(DoipTable table)
		{
			// Optidig always adds one TDS12116, in line with GetMaxExtraCount returning 1.
			if (Kind == Interfaces.Optidig)
				AddExtraInterfaces(table, (int)Interfaces.TDS12116);
		}

		/// <summary>
		/// The printed number is one-based, so index 0 prints as "1".
		/// </summary>
		protected void PrintButton(PrintElement element, int index, bool kort, bool lang, bool remote, bool button, bool inverted, bool edge, DoipTable tabel, String knop)
		{
            PrintButton(element, index, (index + 1).ToString(), kort, lang, remote, button, inverted, edge, tabel, knop);
		}

        /// <summary>
        /// Looks up the localized "Short" and "Long" labels, each followed by a colon, and passes
        /// them with the flags to the inherited PrintButton overload. A new ResourceManager is
        /// created on each call.
        /// </summary>
        protected void PrintButton(PrintElement element, int index, String printindex, bool kort, bool lang, bool remote, bool button, bool inverted, bool edge, DoipTable tabel, String knop)
        {
            var rsm = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
            PrintButton(element, index, printindex, kort, lang, remote, button, inverted, edge, tabel, rsm.GetString("Short") + ":", rsm.GetString("Long") + ":", knop);
        }

        /// <summary>
        /// Prints one sensor-zone line for a local index. When no sensor maps to the index, only
        /// the blank spacing is written, so the page layout stays the same.
        /// </summary>
        void PrintSensButton(PrintElement element, int index, DoipTable tabel)
        {
            ResourceManager rsm = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
            element.AddBlankLine(6);
            if (Sensors.ContainsValue(index))
            {
                // Sensors maps a table sensor key to a local index, so it is searched by value and
                // the key is read at that position. If two keys map to the same index, only the
                // first one found is printed.
                int key = Sensors.Keys[Sensors.IndexOfValue(index)];
                String sensorzonewago = TTSensor.getZoneAdres(key, tabel);
                element.AddData(rsm.GetString("IDS_Sensorzone") + " " + sensorzonewago + ":",
                    tabel.Sensors[key].Name, 3, 10);
            }
            element.AddBlankLine();
        }

        /// <summary>
        /// Every input on every kind offers the same two functions. inputNr and inputType are not
        /// consulted.
        /// </summary>
        public override List<ConfigurableInputFunctions> ConfigurableFunctionsForInput(int inputNr, DefForm inputType)
        {
            return new List<ConfigurableInputFunctions>
            {
                ConfigurableInputFunctions.TrigEvent,
                ConfigurableInputFunctions.LockZoneActivate
            };
        }

        /// <summary>
        /// Optidig allows exactly one extra interface, the TDS12116 added by AddExtraInterfaces.
        /// Other kinds use the base limit.
        /// </summary>
        public override int GetMaxExtraCount()
        {
            if (Kind == Interfaces.Optidig)
                return 1;
            return base.GetMaxExtraCount();
        }

        /// <summary>
        /// Only the three pulse-counter kinds can report true, and only for a key that has no
        /// button. Every other kind returns false for any key.
        /// </summary>
        public override bool DigitalInputUsedAsPulseCounter(int key)
        {
            if (Kind == Interfaces.Optidig || Kind == Interfaces.TDS12116 ||
                Kind == Interfaces.TDS12117)
                return GetButtonForKey(key) == null;
            return false;
        }

        /// <summary>
        /// Kinds not listed, including all TT input kinds and TDS12340's siblings TTFreqCounter and
        /// TTOutputOpenCol, return 0.
        /// </summary>
        public override int GetTDS()
        {
            switch (Kind)
            {
                case Interfaces.TTRemote: return 12118;
                case Interfaces.TDS12117: return 12117;
                case Interfaces.Optidig:
                // Optidig shares product number 12116 with its companion module.
                case Interfaces.TDS12116: return 12116;
                case Interfaces.TDS12128: return 12128;
                case Interfaces.TDS12127: return 12127;
                case Interfaces.TDS12340: return 12340;
            }

            return 0;
        }

        /// <summary>
        /// Optidig and TDS12116 share product number 12116 but get separate names through the "A"
        /// and "B" resource keys. A kind not listed uses the base default name.
        /// </summary>
        protected override string GetInterfaceDefaultName(ResourceManager RsmInt)
        {
            switch (Kind) {
                case Interfaces.TTInput:
                    return RsmInt.GetString("TDS10009I1");
                case Interfaces.TTInputDry:
                    return RsmInt.GetString("TDS10009I2");
                case Interfaces.TTInputDryOut:
                    return RsmInt.GetString("TDS10009I3");
                case Interfaces.TTMultiInput:
                    // The TDS10012 kinds take their default names from the TDS10010 resource keys,
                    // even though their pictures use the TDS10012 keys.
                    return RsmInt.GetString("TDS10010I1");
                case Interfaces.TTMultiInputDry:
                    return RsmInt.GetString("TDS10010I2");
                case Interfaces.TDS10012I3:
                    return RsmInt.GetString("TDS10010I3");
                case Interfaces.TDS10012I4:
                    return RsmInt.GetString("TDS10010I4");
                case Interfaces.TDS12116:
                    return RsmInt.GetString("TDS12116B");
                case Interfaces.Optidig:
                    return RsmInt.GetString("TDS12116A");
                case Interfaces.TDS12117:
                    return RsmInt.GetString("TDS12117");
                case Interfaces.TDS12340:
                    return RsmInt.GetString("TDS12340");
            }
            return base.GetInterfaceDefaultName(RsmInt);
        }
    }
}
