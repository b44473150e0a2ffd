/*
 * Serializable top-level design project: a list of Page objects plus panel settings such as
 * connection, screen size and audio. Clone deep-copies it and then re-clones each page so page
 * images survive, and ConvertToDoipGuiTable builds the runtime DoipGuiTable with every page
 * converted including its items.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Net;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.guitable.guitable
{
    /// <summary>
    /// Standardklasse voor hoofdkaart voor cf exe e ops
    /// </summary>
    [Serializable]
    public class GuiTable
    {
        /// <summary>
        /// Panel types, as TDS numbers: floor-plan GUI, iSGUI, GUI+ and control tower.
        /// </summary>
        public const int MFP = 15100;
        /// <summary>
        /// GP and FTP are compared against RasteredImagePanel.mTDS; in GP mode that panel does not
        /// cache its rendering.
        /// </summary>
        public const int GP = 15101;
        public const int FTP = 15105;
        public const int FTPPT = 15111;

        public enum TDS_RECORD { TDS15105 = 15105 }

        /// <summary>
        /// MAIOR display types, numbered by screen size (the MAIOR-10 flag of older files gives 10).
        /// </summary>
        public enum VDS_MAIOR_TYPE { MAIOR_15 = 15, MAIOR_19 = 19 }

        public List<Page> pages;
        public string mName = "";
        public string mPath = "";
        public int mTarget = 0;
        /// <summary>
        /// Files saved without these optional fields load with the type's default (null, 0 or
        /// false), not the initial values shown, because initializers do not run during
        /// deserialization.
        /// </summary>
        [System.Runtime.Serialization.OptionalField]
        public IPAddress mIPAddress = null;
        [System.Runtime.Serialization.OptionalField]
        public int mPortNr = 55956;
        [System.Runtime.Serialization.OptionalField]
        public bool mSerialPort = false;
        [System.Runtime.Serialization.OptionalField]
        public bool mFullscreen = true;
        [System.Runtime.Serialization.OptionalField]
        public int mWidth = 1024;
        [System.Runtime.Serialization.OptionalField]
        public int mHeight = 768;
        [System.Runtime.Serialization.OptionalField]
        public bool mAudio = true;

        public GuiTable()
        {
            pages = new List<Page>();
        }
        public override string ToString()
        {
            return mName;
        }

        /// <summary>
        /// Kloon fucntie
        /// </summary>
        public GuiTable Clone()
        {
            // The wait cursor and DoEvents let the cursor change show before serialization blocks
            // the UI thread.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            Application.DoEvents();
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            bf.Serialize(ms, this);
            ms.Position = 0;
            GuiTable gt = (GuiTable)bf.Deserialize(ms);
            // Pages are replaced by Page.Clone copies because the serialized page drops its
            // non-serialized image.
            gt.pages.Clear();
            foreach (Page p in this.pages) gt.pages.Add(p.Clone());
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            Application.DoEvents();
            return gt;
        }

        public DoipGuiTable ConvertToDoipGuiTable()
        {
            DoipGuiTable dgt = new DoipGuiTable();
            dgt.mAudio = mAudio;
            dgt.mFullscreen = mFullscreen;
            // Height is passed before width.
            dgt.mGuiDescription = new GuiDescription(mHeight, mWidth);
            // The address is only copied when mIPAddress is set.
            if (mIPAddress != null) dgt.mIPAddress = mIPAddress.ToString();
            dgt.SetName(mName);
            dgt.mPath = mPath;
            dgt.mPortNr = mPortNr;
            foreach (Page p in pages) dgt.mPages.Add(p.ConvertToGuiPage(true));
            return dgt;
        }
    }
}
