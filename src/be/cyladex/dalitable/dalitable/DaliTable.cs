using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using be.cyladex.nbtbase.interfaces;

namespace be.cyladex.dalitable.dalitable
{
    /// <summary>
    /// One dimmer channel of a DALI output interface: a single ballast, or a DALI group of
    /// several ballasts.
    /// </summary>
    public class DaliDimmer : ICloneable
    {
        /// <summary>Texts of the DALI error codes an interface status reports (codes 5 to 9 are used).</summary>
        public static readonly string[] DALI_ERRORS =
        {
            "DALI error 0", "DALI error 1", "DALI error 2", "DALI error 3", "DALI error 4",
            "DALI lamp?", "DALI ballast?", "DALI bus?", "DALI power?", "DALI address?"
        };

        /// <summary>
        /// The ballast errors a DALI dimmer reports, as (ballast, error code) byte pairs, one line each with the
        /// code's text; a trailing odd byte is ignored.
        /// </summary>
        public static System.ComponentModel.BindingList<BallastErrorDescription> GetBallastErrors(byte[] errors)
        {
            var list = new System.ComponentModel.BindingList<BallastErrorDescription>();
            for (int i = 0; i + 1 < errors.Length; i += 2)
            {
                int code = errors[i + 1];
                string text = code < DALI_ERRORS.Length ? DALI_ERRORS[code] : "DALI error " + code;
                list.Add(new BallastErrorDescription("Ballast " + errors[i], code, text));
            }
            return list;
        }

        /// <summary>DALI device type of the ballasts: 8 for colour control (RGB, tunable white), else 0.</summary>
        public int BallastType { get; set; }

        private readonly List<int> mBallasts = new List<int>();
        private bool mGroup;

        public DaliDimmer(int ballast)
        {
            if (ballast >= 0) mBallasts.Add(ballast);
        }

        public bool isGroup()
        {
            return mGroup;
        }

        internal void SetGroup(bool group)
        {
            mGroup = group;
        }

        /// <summary>The ballast of a single-ballast dimmer, or -1.</summary>
        public int GetBallastAddress()
        {
            return mBallasts.Count == 0 ? -1 : mBallasts[0];
        }

        public List<int> GetBallastAddresses()
        {
            return new List<int>(mBallasts);
        }

        internal List<int> Ballasts
        {
            get { return mBallasts; }
        }

        public DaliDimmer Clone()
        {
            DaliDimmer d = new DaliDimmer(-1);
            d.mBallasts.AddRange(mBallasts);
            d.mGroup = mGroup;
            d.BallastType = BallastType;
            return d;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }

    /// <summary>
    /// The DALI (or DMX, DSI) set-up of a TDS13620 output interface: which ballasts, by their
    /// short address 0 to 63, each dimmer channel drives, and the names given to the ballasts.
    /// A group dimmer uses one of the 16 DALI groups.
    /// </summary>
    public class DaliTable : IXMLWritable
    {
        public const int MAX_BALLASTS = 64;
        public const int MAX_GROUPS = 16;

        /// <summary>1 DALI, 3 DMX, 4 DSI.</summary>
        public int mProtocol = 1;

        /// <summary>Table version: from 2 on, each dimmer's ballast type follows its ballasts in the bytes.</summary>
        public int Versie { get; set; } = 1;
        private readonly int mDimStart;
        private readonly SortedList<int, DaliDimmer> mDimmers = new SortedList<int, DaliDimmer>();
        private readonly SortedList<int, string> mNames = new SortedList<int, string>();

        public DaliTable(int dimStart)
        {
            mDimStart = dimStart;
        }

        /// <summary>A table whose first count channels each drive the ballast of the same number.</summary>
        public DaliTable(int dimStart, int count) : this(dimStart)
        {
            for (int i = 0; i < count; i++) mDimmers.Add(i, new DaliDimmer(i));
        }

        public DaliTable Clone()
        {
            DaliTable t = new DaliTable(mDimStart);
            t.mProtocol = mProtocol;
            t.Versie = Versie;
            foreach (var kv in mDimmers) t.mDimmers.Add(kv.Key, kv.Value.Clone());
            foreach (var kv in mNames) t.mNames.Add(kv.Key, kv.Value);
            return t;
        }

        public DaliDimmer GetDaliDimmer(int index)
        {
            return mDimmers.ContainsKey(index) ? mDimmers[index] : null;
        }

        public bool GetDimmerAvailable(int dimCount)
        {
            return mDimmers.Count < dimCount;
        }

        public void AddDimmer(int index)
        {
            List<int> free = GetAvailableAddresses();
            mDimmers[index] = new DaliDimmer(free.Count == 0 ? -1 : free[0]);
        }

        public void RemoveDimmer(int index)
        {
            mDimmers.Remove(index);
        }

        public List<int> GetAllAddresses()
        {
            return Enumerable.Range(0, MAX_BALLASTS).ToList();
        }

        /// <summary>The ballast addresses no dimmer uses yet.</summary>
        public List<int> GetAvailableAddresses()
        {
            HashSet<int> used = new HashSet<int>(mDimmers.Values.SelectMany(d => d.Ballasts));
            return GetAllAddresses().Where(a => !used.Contains(a)).ToList();
        }

        /// <summary>The index of the dimmer that drives the ballast, or -1.</summary>
        public int GetDimmerForBallast(int address)
        {
            foreach (var kv in mDimmers)
                if (kv.Value.Ballasts.Contains(address)) return kv.Key;
            return -1;
        }

        public bool GetGroupAvailable()
        {
            return mDimmers.Values.Count(d => d.isGroup()) < MAX_GROUPS;
        }

        public void SetBallastAddress(int index, int address)
        {
            DaliDimmer d = GetDaliDimmer(index);
            if (d == null) return;
            d.Ballasts.Clear();
            d.Ballasts.Add(address);
            d.SetGroup(false);
        }

        public void AddBallastToDimmer(int index, int address)
        {
            DaliDimmer d = GetDaliDimmer(index);
            if (d == null || d.Ballasts.Contains(address)) return;
            int owner = GetDimmerForBallast(address);
            if (owner >= 0) mDimmers[owner].Ballasts.Remove(address);
            d.Ballasts.Add(address);
            d.SetGroup(true);
        }

        public void RemoveBallastFromDimmer(int index, int address)
        {
            DaliDimmer d = GetDaliDimmer(index);
            if (d != null) d.Ballasts.Remove(address);
        }

        /// <summary>A group dimmer keeps only its first ballast.</summary>
        public void ChangeToSingleBallast(DaliDimmer dimmer)
        {
            int first = dimmer.GetBallastAddress();
            dimmer.Ballasts.Clear();
            if (first >= 0) dimmer.Ballasts.Add(first);
            dimmer.SetGroup(false);
        }

        public string GetBallastName(int address)
        {
            return mNames.ContainsKey(address) ? mNames[address] : "Ballast " + address;
        }

        public void SetBallastName(int address, string name)
        {
            mNames[address] = name;
        }

        public void ClearBallastName(int address)
        {
            mNames.Remove(address);
        }

        /// <summary>
        /// Drops ballasts outside the address range and ungroups group dimmers left with one
        /// ballast; a dimmer left without any ballast throws DimmerWithoutBallastException.
        /// </summary>
        public void Validate()
        {
            foreach (var kv in mDimmers)
            {
                DaliDimmer d = kv.Value;
                d.Ballasts.RemoveAll(a => a < 0 || a >= MAX_BALLASTS);
                if (d.isGroup() && d.Ballasts.Count <= 1) d.SetGroup(false);
                if (d.Ballasts.Count == 0)
                    throw new be.cyladex.dalitable.exceptions.DimmerWithoutBallastException("DALI dimmer " + kv.Key + " has no ballast");
            }
        }

        /// <summary>
        /// The table as the central unit reads it: the protocol, the number of dimmers, then per
        /// dimmer its channel, 1 for a group, the number of ballasts and their addresses.
        /// </summary>
        public List<byte> GetDaliTableBytes()
        {
            List<byte> r = new List<byte> { (byte)mProtocol, (byte)mDimmers.Count };
            foreach (var kv in mDimmers)
            {
                r.Add((byte)kv.Key);
                r.Add((byte)(kv.Value.isGroup() ? 1 : 0));
                r.Add((byte)kv.Value.Ballasts.Count);
                r.AddRange(kv.Value.Ballasts.Select(b => (byte)b));
                if (Versie >= 2) r.Add((byte)kv.Value.BallastType);
            }
            return r;
        }

        public void WriteToXml(XmlTextWriter writer)
        {
            writer.WriteStartElement("DALITABLE");
            writer.WriteAttributeString("protocol", mProtocol.ToString());
            writer.WriteAttributeString("version", Versie.ToString());
            foreach (var kv in mDimmers)
                WriteDaliDimmer(kv.Key, writer);
            foreach (var kv in mNames)
            {
                writer.WriteStartElement("BALLAST");
                writer.WriteAttributeString("address", kv.Key.ToString());
                writer.WriteAttributeString("name", kv.Value);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>The DIMMER element of one channel; nothing when the channel has no DALI dimmer.</summary>
        public void WriteDaliDimmer(int index, XmlTextWriter writer)
        {
            DaliDimmer d;
            if (!mDimmers.TryGetValue(index, out d)) return;
            writer.WriteStartElement("DIMMER");
            writer.WriteAttributeString("index", index.ToString());
            writer.WriteAttributeString("group", d.isGroup().ToString());
            writer.WriteAttributeString("ballasts", string.Join(",", d.Ballasts));
            writer.WriteAttributeString("type", d.BallastType.ToString());
            writer.WriteEndElement();
        }

        public void ReadFromXml(XmlNode xmlNode)
        {
            // The interface hands over the document's first node, its XML declaration.
            XmlElement table = xmlNode.Name == "DALITABLE" ? (XmlElement)xmlNode : (XmlElement)(xmlNode.OwnerDocument ?? xmlNode).SelectSingleNode("//DALITABLE");
            if (table == null) return;
            mDimmers.Clear();
            mNames.Clear();
            int p;
            if (int.TryParse(table.GetAttribute("protocol"), out p)) mProtocol = p;
            if (int.TryParse(table.GetAttribute("version"), out p)) Versie = p;
            foreach (XmlNode n in table.GetElementsByTagName("DIMMER"))
            {
                var kv = ReadNbtDimmer(n);
                mDimmers[kv.Key] = kv.Value;
            }
            foreach (XmlElement n in table.GetElementsByTagName("BALLAST"))
                mNames[int.Parse(n.GetAttribute("address"))] = n.GetAttribute("name");
        }

        /// <summary>One DIMMER element: its index and the dimmer it describes.</summary>
        public KeyValuePair<int, DaliDimmer> ReadNbtDimmer(XmlNode node)
        {
            XmlElement e = (XmlElement)node;
            DaliDimmer d = new DaliDimmer(-1);
            foreach (string b in e.GetAttribute("ballasts").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                d.Ballasts.Add(int.Parse(b));
            bool g;
            d.SetGroup(bool.TryParse(e.GetAttribute("group"), out g) && g);
            int type;
            if (int.TryParse(e.GetAttribute("type"), out type)) d.BallastType = type;
            int index;
            int.TryParse(e.GetAttribute("index"), out index);
            return new KeyValuePair<int, DaliDimmer>(index, d);
        }
    }
}
