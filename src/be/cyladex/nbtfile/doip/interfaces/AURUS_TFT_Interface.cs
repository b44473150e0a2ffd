/*
 * Models a TFT touch panel with eight inputs that carries a display timeout, a lazily created
 * screensaver and a screen table. The screen table is built or repaired through ScreenBuilder,
 * read from XML, turned into a binary image whose Fletcher hash is stored back on it, or written
 * to XML. Option lines extend the base fields with the timeout, the screensaver type and its
 * option bytes, and ProcessStandardOptions reads them back in the same order. Screen table and
 * screensaver work is done only when Kind is Aurus_TFT; for the Aurus_Oled_Plus kind the table is
 * left untouched.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Xml;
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
using be.cyladex.aurustft.table;
using be.cyladex.print.print;
using be.cyladex.nbtfile;
using be.cyladex.nbtbase;
using be.cyladex.nbtfile.interfaces;

namespace be.cyladex.nbtfile.doip.interfaces
{
    public class AURUS_TFT_Interface : AURUSInterface
    {
        /// <summary>
        /// Null until CheckScreenTable or ReadInterfaceData assigns it.
        /// </summary>
        private IScreenTable mScreenTable = null;
        private TTScreenSaver mScreenSaver = null;

        internal AURUS_TFT_Interface(int kind, bool fillDefaults) 
            : base(kind, fillDefaults)
        {
            mDisplayTimeOut = 15;
        }

        /// <summary>
        /// Only the input count is set here; the sensor count is left to whatever the base class
        /// provides.
        /// </summary>
        protected override void InitializeCounts()
        {
            mInpCount = 8;
        }

        protected override void SetStartOffsets_Internal(InputStartOffsets offsets)
        {
            InpStart = offsets.InpStart;
            //no call the original. it uses sensors, and other paticular stuff
        }

        public int GetDisplayTimeOut()
        {
            return mDisplayTimeOut;
        }

        /// <summary>
        /// Any value outside the listed set is ignored, so the previous timeout stays in place. For
        /// example, 10 leaves 15 unchanged.
        /// </summary>
        public void SetDisplayTimeOut(int timeout)
        {
            //can be 0, 1, 5, 15, 60 min, eternity(360)
            if (timeout == 0)
                mDisplayTimeOut = 0;
            if (timeout == 1 || timeout == 5 || timeout == 15 ||
                timeout == 60 || timeout == 360)
                mDisplayTimeOut = timeout;
        }

        public override bool IsLCDTP()
        {
            return true;
        }

        internal override bool ButtonHasFeedBack(int i)
        {
            return true;
        }

        /// <summary>
        /// Option lines whose second field is "c" are skipped entirely, so neither the base
        /// handling nor the TFT fields are read from them.
        /// </summary>
        protected override void ProcesOptionLineFromNbt(DoipTable table, string[] sets, int version, bool fixAudioZoneLoad = false)
        {
            if (sets[1].Equals("c"))
                return; //aurus TFT always has o;'c'o as default
            base.ProcesOptionLineFromNbt(table, sets, version, fixAudioZoneLoad);
        }

        /// <summary>
        /// Field layout: sets[6] holds the timeout, sets[7] the screensaver type, and sets[8]
        /// onward the screensaver options, numbered from 1. For example, ten fields give options 1
        /// and 2 from sets[8] and sets[9]. Any parse failure, or a null screensaver for a non-TFT
        /// kind, ends processing silently and keeps whatever was already applied.
        /// </summary>
        protected override void ProcessStandardOptions(string[] sets, bool fixAudioZoneLoad = false)
        {
            base.ProcessStandardOptions(sets, fixAudioZoneLoad); //don't skip 4, as it is used
            try
            {
                SetDisplayTimeOut(int.Parse(sets[6]));
                GetScreenSaver().ScreenSaverType = int.Parse(sets[7]);
                for (int ind = 0; ind < sets.Length; ind++)
                {
                    if (sets.Length > ind + 8)
                        GetScreenSaver().SetOption(ind + 1, byte.Parse(sets[ind + 8]));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Example: with timeout 15, type 2 and screensaver options 1 and 3, the result is the base
        /// line followed by ";15;2;1;3". Without a screensaver, only the timeout is appended.
        /// </summary>
        protected override string GetOptionLine()
        {
            if (GetScreenSaver() == null)
                return base.GetOptionLine() + ";" + GetDisplayTimeOut().ToString();
            IEnumerable<byte> scros = GetScreenSaver().GetOptions();
            string sb = "";
            foreach (byte b in scros)
            {
                sb += ";" + b.ToString();
            }
            return base.GetOptionLine() + ";" + GetDisplayTimeOut().ToString() + ";" + GetScreenSaver().ScreenSaverType.ToString() + sb;
        }

        internal override void WriteDisplayInfo(NbtStreamWriter stwr, DoipTable table)
        {
            //TFT does not have display settings as other interfaces, the settings for them are written over in the screentable itself (e.g. screensaver type)
            //screensaver settings is also written in the screentable
            // GetScreenTable without a manager never creates the screen table, so nothing is
            // written when it does not exist.
            if (GetScreenTable() == null)
                return;
            // The header line carries the write action, the SetDisplay function, the address hash
            // and a readable label. The table's option string then follows on the next line.
            stwr.WriteLine("+;" + ((int)NBT_ACTION.WRITE_SET).ToString() + ";" + ((int)NBT_FUNC.SetDisplay).ToString() + ";" + Address.GetHashCodeNC().ToString() + ";Display on " + Name);
            stwr.WriteLine(GetScreenTable().GetOptionString());
        }

        public override Image GetImage(ResourceManager RsmPic)
        {
            Image img = null;
            img = (Image)RsmPic.GetObject("TDS12064");
            return img;
        }

        /// <summary>
        /// All eight inputs are printed with the same flag set, without any per-button distinction.
        /// </summary>
        protected override void PrintButtons(PrintElement element, DoipTable tabel, int page)
        {
            for (int i = 0; i < 8; i++)
                PrintButton(element, i, true, true, true, true, false, false, tabel, page);
        }

        /// <summary>
        /// The screen table must already be a TftTable, as CheckScreenTable or ReadInterfaceData
        /// create it. The Fletcher hash is stored on the table before the bytes are returned, so
        /// the table and the binary always agree. A creation failure surfaces as a TTException.
        /// </summary>
        private List<byte> GetScreenTableBytes(DoipTable tabel)
        {
            try
            {
                ScreenFileCreator sfc = new ScreenFileCreator(tabel);
                List<byte> screenbinary = sfc.WriteScreenTableToBinaray((TftTable)mScreenTable, this);
                mScreenTable.SetScreenFileHash(TTHash.CalcFletcher(screenbinary));
                return screenbinary;
            }
            catch (ScreenFileCreateException)
            {
                throw new TTException("Failed to create Screen binary");
            }
        }

        /// <summary>
        /// Returns the current table as it is, which may be null; the overload that takes a manager
        /// makes sure a table exists.
        /// </summary>
        public IScreenTable GetScreenTable()
        {
            return mScreenTable;
        }

        public IScreenTable GetScreenTable(IDoipTableManager tabel)
        {
            CheckScreenTable(tabel);
            return mScreenTable;
        }

        /// <summary>
        /// An empty TftTable is created first when none exists. The table is then replaced by
        /// whatever ScreenBuilder returns, so callers must read mScreenTable again afterwards.
        /// </summary>
        private void CheckScreenTable(IDoipTableManager tabel)
        {
            if (Kind != Interfaces.Aurus_TFT)
                return;
            if (mScreenTable == null)
                mScreenTable = new TftTable();
            ScreenBuilder sb = new ScreenBuilder(tabel);
            mScreenTable = sb.CheckScreenTable(mScreenTable, this);
        }

        /// <summary>
        /// The file is named after the address hash inside the given folder. Only
        /// ScreenFileCreateException turns into a false result, and other exceptions propagate to
        /// the caller.
        /// </summary>
        internal bool WriteScreenTableXML(string folder)
        {
            if (Kind != Interfaces.Aurus_TFT)
                return false;
            try
            {
                XmlTextWriter writer = new XmlTextWriter(folder + "\\screen" + Address.GetHashCode().ToString() + ".xml", null);
                mScreenTable.WriteToXml(writer);
                writer.Close();
            }
            catch (ScreenFileCreateException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// For Aurus_TFT, any existing table is discarded and rebuilt from the node. Other kinds
        /// keep their current table.
        /// </summary>
        protected override void ReadInterfaceData(System.Xml.XmlNode node)
        {
            try
            {
                switch (Kind)
                {
                    case (Interfaces.Aurus_TFT):
                        mScreenTable = new TftTable();
                        mScreenTable.ReadFromXml(node);
                        break;
                    case (Interfaces.Aurus_Oled_Plus):
                        //screentable is not changable for OLED kind of aurus
                        break;
                }
            }
            catch (TTException te)
            {
                throw te;
            }
        }

        public TTScreenSaver GetScreenSaver()
        {
            // Returns null for kinds other than Aurus_TFT, which callers must check.
            if (Kind != Interfaces.Aurus_TFT)
                return null;
            // Created on first use, so later calls return the same instance.
            if (mScreenSaver == null)
                mScreenSaver = new TTScreenSaver();
            return mScreenSaver;
        }

        /// <summary>
        /// The screensaver and screen table are cloned so that the copy does not share them with
        /// this instance. For non-TFT kinds, GetScreenSaver returns null and that step is skipped.
        /// </summary>
        public override object Clone()
        {
            AURUS_TFT_Interface ttfi = (AURUS_TFT_Interface)base.Clone();
            if (GetScreenSaver() != null)
                ttfi.mScreenSaver = (TTScreenSaver)GetScreenSaver().Clone();
            if (mScreenTable != null)
                ttfi.mScreenTable = (IScreenTable)mScreenTable.Clone();
            return ttfi;
        }

        /// <summary>
        /// A TTException from CheckScreenTable passes through unchanged, while any other exception
        /// becomes a generic TTException.
        /// </summary>
        protected override void PrepareInterfaceForBinaryOrXML(IDoipTableManager tabel)
        {
            try
            {
                CheckScreenTable(tabel);
            }
            catch (TTException te)
            {
                throw te;
            }
            catch (Exception)
            {
                throw new TTException("Failed to prepare table");
            }
        }

        protected override List<byte> GetInterfaceDataBinary(DoipTable tabel)
        {
            try
            {
                List<byte> lijst = null;
                lijst = GetScreenTableBytes(tabel);
                return lijst;
            }
            catch (TTException te)
            {
                throw te;
            }
        }

        /// <summary>
        /// Returns the table itself, which is still null if it was never read or prepared.
        /// </summary>
        protected override IXMLWritable GetInterfaceDataXML()
        {
            try
            {
                IXMLWritable writable = null;
                writable = mScreenTable;
                return writable;
            }
            catch (Exception)
            {
                throw new TTException("Failed to get table");
            }
        }

        #region implementation Interface members
        /// <summary>
        /// Matches the "TDS12064" picture resource returned by GetImage.
        /// </summary>
        public override int GetTDS()
        {
            return 12064;
        }

        #endregion
    }
}
