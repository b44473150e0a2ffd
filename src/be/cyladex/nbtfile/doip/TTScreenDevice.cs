/*
 * Screen-capable devices get a room, an icon and a voice-friendly name on top of the base address
 * and name, and each setter raises PropertyChanged only on a real change. The class also builds
 * the screen record: address bytes, icon byte, option word, then the name bytes. Subclasses can
 * override the option word and name bytes. Display text puts room and icon names between the base
 * prefix and the name. Sort items carry room and icon as well.
 */
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.exceptions;
using System;
using System.Collections.Generic;
using System.Text;

namespace be.cyladex.nbtfile.doip
{
    public abstract class TTScreenDevice : TTDevice
    {
        protected const int MAX_DEVICE_STRING_LENGTH = 100;

        private int _room;

        private int _icon;

        private string _voiceFriendlyName;

        public virtual int Room
        {
            get
            {
                return _room;
            }
            set
            {
                // Assigning the current room again raises no event, so listeners see only real
                // changes.
                if (_room != value)
                {
                    _room = value;
                    OnPropertyChanged("Room");
                }
            }
        }

        public string VoiceFriendlyName
        {
            get
            {
                return _voiceFriendlyName;
            }
            set
            {
                // String equality means null over null stays silent, but an empty string replacing
                // null raises the event.
                if (!(_voiceFriendlyName == value))
                {
                    _voiceFriendlyName = value;
                    OnPropertyChanged("VoiceFriendlyName");
                }
            }
        }

        public virtual int Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                if (value != _icon)
                {
                    _icon = value;
                    OnPropertyChanged("Icon");
                }
            }
        }

        public TTScreenDevice(string name, TTAdres adres, int room, int icon)
            : base(name, adres)
        {
            // Fields start at 0, so a room or icon of 0 raises nothing here, while a nonzero value
            // fires before any handler can be attached.
            Room = room;
            Icon = icon;
        }

        /// <summary>
        /// Screen record: address bytes, one icon byte, the option word in machine byte order
        /// (little-endian on Windows), then the UTF-16 name.
        /// </summary>
        internal List<byte> GetScreenBytes(bool demo)
        {
            List<byte> list = new List<byte>();
            list.AddRange(mAdres.GetScreenBytes());
            // The icon number is cast to a byte, so only values up to 255 survive.
            list.Add((byte)ProsoftClass.GetScreenIconNr(Icon, 51, true));
            list.AddRange(BitConverter.GetBytes(GetScreenOptionShort(demo)));
            list.AddRange(GetScreenNameBytes());
            return list;
        }

        protected virtual IEnumerable<byte> GetScreenNameBytes()
        {
            // Encoding.Unicode writes two bytes per character and no byte-order mark or
            // terminator, so "Fan" gives 6 bytes.
            return Encoding.Unicode.GetBytes(Name);
        }

        public virtual ushort GetScreenOptionShort(bool demo)
        {
            // The base word is 0, so GetScreenBytes writes two zero bytes unless a subclass
            // overrides this.
            return 0;
        }

        public virtual bool IsScreenAble()
        {
            return true;
        }

        internal virtual bool CheckRoom(int roomNr)
        {
            return Room == roomNr;
        }

        internal override string GetDisplayString(bool addfunction, bool addNumber, DoipTable tabel)
        {
            string text = GetDisplayStringStart(addfunction, addNumber, tabel);
            // If a lookup throws, the remaining room or icon part is skipped, but the name is
            // still appended.
            try
            {
                // Sort order 2 puts the icon name before the room name; any other order puts the
                // room first.
                if (ClsGlb.sortorder == 2)
                {
                    text += tabel.GetIconDisplayName(Icon, false);
                    text += tabel.GetRoomDisplayName(Room, false);
                }
                else
                {
                    text += tabel.GetRoomDisplayName(Room, false);
                    text += tabel.GetIconDisplayName(Icon, false);
                }
            }
            catch (IconRoomNotNeededException)
            {
            }
            text += Name;
            // TrimEnd with an empty array trims whitespace, which removes the prefix's trailing
            // spaces when nothing follows them.
            return text.TrimEnd(Array.Empty<char>());
        }

        public override SortItem GetSortItem(int key, int cen)
        {
            // Unlike the base sort item, room and icon are included so screen devices can be
            // grouped by them.
            return new SortItem(mAdres.mFnc, key, Room, Icon, cen);
        }

        public override bool IsSingleRoomDevice()
        {
            return true;
        }

        public virtual List<Icons> GetSupportedIcons()
        {
            List<Icons> list = new List<Icons>();
            // The base list holds only VEN, and subclasses append their own icons to it.
            list.Add(Icons.VEN);
            return list;
        }

        public virtual int GetCategory()
        {
            // Icon 11 is counted as category 15; every other icon is its own category.
            if (Icon == 11)
            {
                return 15;
            }
            return Icon;
        }
    }
}
