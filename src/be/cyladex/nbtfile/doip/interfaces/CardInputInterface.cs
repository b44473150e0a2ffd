/*
 * Models a card-reader input interface for the Proteam_Card and Proteam_CardPlus kinds, in which
 * every input is a CardSoftButton. The kind selects both the picture and the TDS number. When
 * digital inputs are written, the short-press flag is forced off. Changing the address first moves
 * the card-interface entries in the users table to the new address. The option line holds only the
 * PortaEnabled flag: GetOptionLine writes it as field 1, ProcesOptionLineFromNbt reads that same
 * field back, and Clone copies it onto the base clone.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Collections.Generic;
using be.cyladex.resources.Resources;
using be.cyladex.nbtfile.doip.buttons;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.exceptions;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.screentables;
using be.cyladex.nbtfile.exceptions;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.classes;
using be.cyladex.print.print;

using be.cyladex.nbtfile;
using be.cyladex.nbtbase;

namespace be.cyladex.nbtfile.doip.interfaces
{
    public class CardInputInterface : InputInterface
    {
        /// <summary>
        /// Defaults to true and stays so if the option line cannot be parsed.
        /// </summary>
        public bool PortaEnabled = true;

        internal CardInputInterface(int kind, bool fillDefaults) 
            : base(kind, fillDefaults)
        {
        }

        protected override void SetStartOffsets_Internal(InputStartOffsets offsets)
        {
            // Only the input start is taken from the offsets; no other start offset is set here.
            InpStart = offsets.InpStart;
            //no call the original. it uses sensors, and other paticular stuff
        }

        internal override TTButton CreateButtonForIndex(int i)
        {
            // The index is not used, so every input, whatever the count, gets the same button
            // type.
            return new CardSoftButton();
        }

        public override Image GetImage(ResourceManager RsmPic)
        {
            Image img = null;
            // Any kind other than the two card kinds leaves img null.
            switch (Kind)
            {
                case Interfaces.Proteam_Card:
                    img = (Image)RsmPic.GetObject("TDS12140");
                    break;
                case Interfaces.Proteam_CardPlus :
                    img = (Image)RsmPic.GetObject("TDS12142");
                    break;
            }
            return img;
        }

        internal override void WriteDigInputs(NbtStreamWriter stwr, bool kort, bool lang, DoipTable tabel)
        {
            //proCardIf always uses lang, even if the interface is addressed
            base.WriteDigInputs(stwr, false, lang, tabel);
        }

        internal override void SetAddress(BusAdres address, DoipTable table)
        {
            // The users table is updated while Address still holds the old value, so this must run
            // before base.SetAddress.
            table.users.ChangeCardInterfaceAddress(Address, address);
            base.SetAddress(address, table);
        }

        protected override void PrintButtons(PrintElement element, DoipTable tabel, int page)
        {
            // Only the two card kinds print anything; any other kind prints no buttons at all.
            switch (Kind)
            {
                case Interfaces.Proteam_Card :
                case Interfaces.Proteam_CardPlus :
                    // Indexes 0 to 7 are printed with only the long-press flag set, under the
                    // label "Function".
                    for (int i = 0; i < 8; i++)
                        PrintButton(element, i, false, true, false, false, false, false, tabel, "", "", "Function");
                    break;
            }
        }

        protected void PrintButton(PrintElement element, int index, bool kort, bool lang, bool remote, bool button,
            bool inverted, bool edge, DoipTable tabel, string tkort, string tlang, string knop)
        {
            // The overload labels each button with its one-based number, e.g. index 0 prints as
            // "1", and passes the texts through unchanged.
            PrintButton(element, index, (index + 1).ToString(), kort, lang, remote, button,
                inverted, edge, tabel, tkort, tlang, knop);
        }

        public override List<ConfigurableInputFunctions> ConfigurableFunctionsForInput(int inputNr, DefForm inputType)
        {
            // Every input number and input type gives the same single NONE entry.
            return new List<ConfigurableInputFunctions> { ConfigurableInputFunctions.NONE };
        }
        #region implementation Interface members
        public override int GetTDS()
        {
            switch (Kind)
            {
                case Interfaces.Proteam_Card:
                    return 12140;
                case Interfaces.Proteam_CardPlus:
                    return 12142;
            }
            // Kinds not listed give 0, matching the null picture from GetImage.
            return 0;
        }
        #endregion

        protected override void ProcesOptionLineFromNbt(DoipTable table, string[] sets, int version, bool fixAudioZoneLoad = false)
        {
            // Parse failures, including a missing field 1, keep the current PortaEnabled value.
            try
            {
                PortaEnabled = bool.Parse(sets[1]);
            }
            catch (Exception)
            {
            }
        }

        protected override string GetOptionLine()
        {
            // Writes only "o;" and the flag, no base fields; ProcesOptionLineFromNbt reads back
            // only field 1.
            return "o;" + PortaEnabled.ToString();
        }

        public override object Clone()
        {
            CardInputInterface cardInputInterface = (CardInputInterface)base.Clone();
            // The flag is set on the clone after base.Clone returns, so the clone always carries
            // this object's value.
            cardInputInterface.PortaEnabled = PortaEnabled;
            return cardInputInterface;
        }
    }
}
