/*
 * Models input interfaces for audio modules of several kinds. Kind decides zone and input counts,
 * button printing, image, default name and TDS number. TDS14036, TDS14030 and TDS14035 bring
 * companion interfaces (TDS14036Input and the Pro kinds) stored at the address hash plus an
 * offset. AddExtraInterfaces creates them and SetAddress moves them together with the main
 * interface. Companion kinds report no physical bus load, and the TDS14036Input companion reports
 * no audio zones of its own in TotalAudioZoneCount.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using be.cyladex.irtable.irtable;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip.buttons;
using be.cyladex.print.print;
using be.cyladex.resources.Resources;

namespace be.cyladex.nbtfile.doip.interfaces.audio
{
    public class IRSoftInterface : InputInterface
    {
        internal IRSoftInterface(int kind, bool fillDefaults)
            : base(kind, fillDefaults)
        {
        }

        public int OldAudioZoneStart { get; set; }

        /// <summary>
        /// Only TDS14030 also sets an input count (8). Kinds not listed, including the Pro kinds,
        /// keep the base counts.
        /// </summary>
        protected override void InitializeCounts()
        {
            switch (Kind)
            {
                case Interfaces.TDS14030:
                    mAudZoneCount = 4;
                    mInpCount = 8;
                    break;
                case Interfaces.TDS14035:
                    mAudZoneCount = 4;
                    break;
                case Interfaces.TDS14041:
                case Interfaces.TDS14045:
                    mAudZoneCount = 8;
                    break;
                case Interfaces.TDS14036:
                    mAudZoneCount = 8;
                    break;
                case Interfaces.TDS14036Input:
                    mAudZoneCount = 7;
                    break;
                case Interfaces.TDS14020:
                    mAudZoneCount = 6;
                    break;
                case Interfaces.TDS14040:
                    mAudZoneCount = 1;
                    break;
                default:
                    base.InitializeCounts();
                    break;
            }
        }

        /// <summary>
        /// Every button index gets a NoOptionsButton, whatever the kind.
        /// </summary>
        internal override TTButton CreateButtonForIndex(int i)
        {
            return new NoOptionsButton();
        }

        public override int TotalAudioZoneCount
        {
            get
            {
                // 15 equals the 8 zones of TDS14036 plus the 7 of its TDS14036Input companion,
                // which in turn reports 0, so the two still sum to 15.
                switch (Kind)
                {
                    case Interfaces.TDS14036:
                        return 15;
                    case Interfaces.TDS14036Input:
                        return 0;
                }
                return base.TotalAudioZoneCount;
            }
        }

        /// <summary>
        /// Writes only load, name, kind and parameter per assigned zone, with no serial device data
        /// and no option line.
        /// </summary>
        internal override void WriteAudZones(NbtStreamWriter stwr, DoipTable tabel)
        {
            foreach (int dist in mAudZones.Keys)
            {
                TTAudioZone Zone = tabel.audiozones[dist];

                stwr.WriteData("+", mAudZones[dist], 0x1F, Zone.Load, Zone.Name, Zone.mKind, Zone.mParam);
            }
        }
              

        /// <summary>
        /// Most kinds record the zone start in OldAudioZoneStart. TDS14030 also takes the input
        /// start, and the Pro kinds take only the input start. AudZoneStart is assigned after the
        /// switch for every kind, including unlisted ones.
        /// </summary>
        protected override void SetStartOffsets_Internal(InputStartOffsets offsets)
        {
            switch (Kind)
            {
                case Interfaces.TDS14020:
                case Interfaces.TDS14040:
                case Interfaces.TDS14035:
                case Interfaces.TDS14041:
                case Interfaces.TDS14045:
                case Interfaces.TDS14036:
                case Interfaces.TDS14036Input:
                    OldAudioZoneStart = offsets.AudZoneStart;
                    break;
                case Interfaces.TDS14030:
                    OldAudioZoneStart = offsets.AudZoneStart;
                    InpStart = offsets.InpStart;
                    break;
                case Interfaces.TDS14030Pro:
                case Interfaces.TDS14035Pro:
                    InpStart = offsets.InpStart;
                    break;
            }

            AudZoneStart = offsets.AudZoneStart;
        }


        /// <summary>
        /// Kinds not listed get a null image; TDS14036 and its input companion share one picture.
        /// </summary>
        public override Image GetImage(ResourceManager RsmPic)
        {
            Image img = null;
            switch (Kind)
            {
                case Interfaces.TDS14030:
                    img = (Image)RsmPic.GetObject("TDS14030A");
                    break;
                case Interfaces.TDS14030Pro:
                    img = (Image)RsmPic.GetObject("TDS14030B");
                    break;
                case Interfaces.TDS14035:
                    img = (Image)RsmPic.GetObject("TDS14035A");
                    break;
                case Interfaces.TDS14035Pro:
                    img = (Image)RsmPic.GetObject("TDS14035B");
                    break;
                case Interfaces.TDS14036:
                case Interfaces.TDS14036Input:
                    img = (Image)RsmPic.GetObject("TDS14036");
                    break;
                case Interfaces.TDS14041:
                    img = (Image)RsmPic.GetObject("TDS14041");
                    break;
                case Interfaces.TDS14045:
                    img = (Image)RsmPic.GetObject("TDS14045");
                    break;
                case Interfaces.TDS14020:
                    img = (Image)RsmPic.GetObject("TDS14020");
                    break;
                case Interfaces.TDS14040:
                    img = (Image)RsmPic.GetObject("TDS14040");
                    break;
            }
            return img;
        }

        /// <summary>
        /// The Pro and TDS14036Input companions are not counted as physical bus loads; other kinds
        /// defer to the base.
        /// </summary>
        internal override bool IsPhysicalBusLoad()
        {
            switch (Kind)
            {
                case Interfaces.TDS14030Pro:
                case Interfaces.TDS14035Pro:
                case Interfaces.TDS14036Input:
                    return false;
            }
            return base.IsPhysicalBusLoad();
        }

        /// <summary>
        /// TDS14036 adds one TDS14036Input companion without an explicit count. TDS14030 and
        /// TDS14035 add Pro companions up to GetMaxExtraCount, which is 4 for them.
        /// </summary>
        public override void AddExtraInterfaces(DoipTable table)
        {
            if (Kind == Interfaces.TDS14036)
                AddExtraInterfaces(table, (int)Interfaces.TDS14036Input);
            else if (Kind == Interfaces.TDS14030)
                AddExtraInterfaces(table, (int)Interfaces.TDS14030Pro, GetMaxExtraCount());
            else if (Kind == Interfaces.TDS14035)
                AddExtraInterfaces(table, (int)Interfaces.TDS14035Pro, GetMaxExtraCount());
        }

        /// <summary>
        /// Companions are found at the current Address hash plus an offset and are moved before
        /// base.SetAddress handles this interface. For TDS14036 only offset 1 is moved.
        /// </summary>
        internal override void SetAddress(BusAdres address, DoipTable table)
        {
            if (Kind == Interfaces.TDS14036)
                table.ChangeAddresForInputInterface(Address.GetHashCode() + 1, address.GetHashCode() + 1);
            else if (Kind == Interfaces.TDS14030)
                SetAddressForExtraInterfaces(address, table, (int) Interfaces.TDS14030Pro);
            else if (Kind == Interfaces.TDS14035)
                SetAddressForExtraInterfaces(address, table, (int) Interfaces.TDS14035Pro);
            base.SetAddress(address, table);
        }

        /// <summary>
        /// Moves companions one offset at a time: with old hash H and new hash N, H+1 goes to N+1,
        /// H+2 to N+2, and so on up to 4. It stops at the first offset whose interface is not of
        /// the given kind.
        /// </summary>
        private void SetAddressForExtraInterfaces(BusAdres address, DoipTable table, int kind)
        {
            for (int i = 1; i <= GetMaxExtraCount(); i++)
            {
                if (table.InputInterfaces[Address.GetHashCode()+i].GetKind() == kind)
                    table.ChangeAddresForInputInterface(Address.GetHashCode() + i, address.GetHashCode() + i);
                else
                    break;
            }
        }

        protected override void PrintButtons(PrintElement element, DoipTable tabel, int page)
        {
            // The layout depends on the kind. TDS14030 prints 4 audio buttons and then 8 function
            // buttons with only long presses, while the Pro companions print 8 buttons with short
            // and long presses through the page-based overload. Kinds not listed print nothing.
            switch (Kind)
            {
                case Interfaces.TDS14020:
                    for (int i = 0; i < 6; i++)
                        PrintAudioButton(element, i, tabel);
                    break;
                case Interfaces.TDS14040:
                    PrintAudioButton(element, 0, tabel);
                    break;
                case Interfaces.TDS14036:
                case Interfaces.TDS14041:
                case Interfaces.TDS14045:
                case Interfaces.TDS14036Input:
                    for (int i = 0; i < 8; i++)
                        PrintAudioButton(element, i, tabel);
                    break;
                case Interfaces.TDS14030:
                    for (int i = 0; i < 4; i++)
                        PrintAudioButton(element, i, tabel);
                    for (int i = 0; i < 8; i++)
                        PrintButton(element, i, false, true, false, false, false, false, tabel, "", "Function:");
                    break;
                case Interfaces.TDS14035:
                    for (int i = 0; i < 4; i++)
                        PrintAudioButton(element, i, tabel);
                    break;
                case Interfaces.TDS14030Pro:
                case Interfaces.TDS14035Pro:
                    for (int i = 0; i < 8; i++)
                        PrintButton(element, i, true, true, false, false, false, false, tabel, page);
                    break;
            }
        }

        /// <summary>
        /// Uses the one-based index as the button label and the localized "Button" text as its
        /// caption, then hands everything to the fuller overload.
        /// </summary>
        protected void PrintButton(PrintElement element, int index, bool kort, bool lang, bool remote, bool button,
                                   bool inverted, bool edge, DoipTable tabel, string tlang, string tkort)
        {
            ResourceManager RsmProSoft = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes",
                                                typeof (ProsoftNames).Assembly);

            PrintButton(element, index, (index + 1)+"", kort, lang, remote, button, inverted, edge, tabel, tlang, tkort,
                            RsmProSoft.GetString("Button") + ":");
        }

        private void PrintAudioButton(PrintElement element, int index, DoipTable tabel)
        {
            ResourceManager RsmProSoft = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes",
                                                typeof(ProsoftNames).Assembly);

            // The blank lines are written even when no zone is assigned to this index, so unused
            // buttons appear as empty space.
            element.AddBlankLine(6);
            if (mAudZones.ContainsValue(index))
            {
                // mAudZones maps a zone address to a button index, so the address is found by
                // value; when two zones share an index, IndexOfValue returns the first.
                int audadres = mAudZones.Keys[mAudZones.IndexOfValue(index)];
                string az = TTAudioZone.getZoneAdres(audadres, tabel);
                element.AddData(RsmProSoft.GetString("IDS_Audiozone") + " " + az + ":", tabel.audiozones[audadres].Name, 3, 10);
                // Only TDS14036, TDS14036Input and TDS14020 also print the zone's system number,
                // taken from mParam.
                if (Kind == Interfaces.TDS14036 || Kind == Interfaces.TDS14036Input
                    || Kind == Interfaces.TDS14020)
                    element.AddData(RsmProSoft.GetString("SystemNr"),
                                    tabel.audiozones[audadres].mParam.ToString(), 3, 10);
            }
            element.AddBlankLine();
        }

        public override List<ConfigurableInputFunctions> ConfigurableFunctionsForInput(int inputNr, DefForm inputType)
        {
            // An input of type Koppelvlak can be configured only as an NBT input; other types use
            // the base rules.
            if (inputType == DefForm.Koppelvlak)
                return new List<ConfigurableInputFunctions>() {ConfigurableInputFunctions.NbtInput};
            return base.ConfigurableFunctionsForInput(inputNr, inputType);
        }

        /// <summary>
        /// TDS14030 and TDS14035 allow up to 4 companion interfaces; this limit drives both
        /// AddExtraInterfaces and SetAddressForExtraInterfaces.
        /// </summary>
        public override int GetMaxExtraCount()
        {
            if (Kind == Interfaces.TDS14030 || Kind == Interfaces.TDS14035)
                return 4;
            return base.GetMaxExtraCount();
        }

        /// <summary>
        /// Each Pro kind reports the same number as its main kind, and TDS14036Input reports 14036;
        /// unlisted kinds return 0.
        /// </summary>
        public override int GetTDS()
        {
            switch (Kind)
            {
                case Interfaces.TDS14030:
                case Interfaces.TDS14030Pro:
                    return 14030;
                case Interfaces.TDS14035:
                case Interfaces.TDS14035Pro:
                    return 14035;
                case Interfaces.TDS14041:
                    return 14041;
                case Interfaces.TDS14036:
                case Interfaces.TDS14036Input:
                    return 14036;
                case Interfaces.TDS14020:
                    return 14010;
                case Interfaces.TDS14040:
                    return 14040;
                case Interfaces.TDS14045:
                    return 14045;
            }
            return 0;
        }

        /// <summary>
        /// Main and companion kinds get separate resource names, A for the main kind and B for the
        /// companion, while TDS14036Input uses TDS14036B; any other kind uses the base default
        /// name.
        /// </summary>
        protected override string GetInterfaceDefaultName(ResourceManager RsmInt)
        {
            switch (Kind)
            {
                case Interfaces.TDS14036Input:
                    return RsmInt.GetString("TDS14036B");
                case Interfaces.TDS14030:
                    return RsmInt.GetString("TDS14030A");
                case Interfaces.TDS14030Pro:
                    return RsmInt.GetString("TDS14030B");
                case Interfaces.TDS14035:
                    return RsmInt.GetString("TDS14035A");
                case Interfaces.TDS14035Pro:
                    return RsmInt.GetString("TDS14035B");
                case Interfaces.TDS14036:
                    return RsmInt.GetString("TDS14036A");
            }
            return base.GetInterfaceDefaultName(RsmInt);
        }
    }
}
