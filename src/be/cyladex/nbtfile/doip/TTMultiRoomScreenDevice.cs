/*
 * Screen device that belongs to several rooms. The base gets room 0, and the room list passed to
 * the constructor is used instead. CheckRoom tests whether a room number is in that list.
 */
using be.cyladex.nbtbase.classes;
using System.Collections.Generic;

namespace be.cyladex.nbtfile.doip
{
    public abstract class TTMultiRoomScreenDevice : TTScreenDevice
    {
        /// <summary>
        /// The constructor replaces this initial list with the caller's list object, so later
        /// changes the caller makes to that list are seen here.
        /// </summary>
        public List<int> Room = new List<int>();

        public TTMultiRoomScreenDevice(string name, int icon, List<int> rooms, byte centrale, byte fnc, short load)
            : base(name, new TTAdres(centrale, fnc, load), 0, icon)
        {
            Room = rooms;
        }

        internal override bool CheckRoom(int roomNr)
        {
            return Room.Contains(roomNr);
        }

        internal override string GetDisplayString(bool addfunction, bool addNumber, DoipTable tabel)
        {
            string text = GetDisplayStringStart(addfunction, addNumber, tabel);
            text += Name;
            return text.TrimEnd(new char[0]);
        }

        public virtual bool IsSingleRoomDevice()
        {
            return false;
        }
    }
}
