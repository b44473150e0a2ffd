using System;
using System.Collections.Generic;
using System.Resources;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.print.print;
using be.cyladex.resources.NBTRes;
using be.cyladex.resources.Resources;
using be.cyladex.nbtfile.exceptions;

namespace be.cyladex.nbtfile.doip
{
    /// <summary>
    /// Defines a Dim Group
    /// </summary>
    public class TTDimGroup : TTScreenDevice, ICloneable, IPrintable
    {
        /// <summary>
        /// List of <see cref="TTFncSet"/> that defines this dimgroup
        /// </summary>
        private List<TTFncSet> mDimmers;
        /// <summary>
        /// A Sorted list of dimgroups that are sub to this one
        /// </summary>
        private SortedList<int, TTDimGroup> mSubDimGroups;



        /// <inheritdoc />
        public int RequiredPages => 1;
        
        /// <inheritdoc />
        public override int Icon
        {
            get => base.Icon;
            set => base.Icon = value;
        }
        /// <summary>
        /// Create a new TTDimGroup
        /// </summary>
        /// <param name="name">Identifying name</param>
        /// <param name="nr">Identifying Nr</param>
        /// <param name="room">room it is in</param>
        /// <param name="icon">icon it is associated with</param>
        public TTDimGroup(string name, short nr, int room, int icon)
            : base(name, new TTAdres(0, 13, nr), room, icon)
        {
            // Both collections start empty rather than null, so Clone and callers can iterate them
            // without checks.
            mDimmers = new List<TTFncSet>();
            mSubDimGroups = new SortedList<int, TTDimGroup>();
        }

        /// <summary>
        /// Get or set the dimmers
        /// </summary>
        public List<TTFncSet> Dimmers
        {
            get => mDimmers;
            set => mDimmers = value;
        }

        /// <summary>
        /// Get or set the <see cref="SubDimGroups"/>
        /// <para></para><h3>Signature</h3><para></para>
        /// <c>public SortedList&lt;int,TTDimGroup&gt; SubDimGroups</c>
        /// </summary>
        public SortedList<int, TTDimGroup> SubDimGroups
        {
            get => mSubDimGroups;
            set => mSubDimGroups = value;
        }
        /// <inheritdoc />
        public override object Clone()
        {
            // The copy gets new lists, but the function sets and sub groups in them are the same
            // objects, so a change to one of them shows in both groups.
            var dimGroup = new TTDimGroup(string.Copy(Name), mAdres.mNr, Room, Icon)
            {
                mDimmers = new List<TTFncSet>()
            };
            foreach (var fs in mDimmers)
            {
                dimGroup.mDimmers.Add(fs);
            }
            dimGroup.mSubDimGroups = new SortedList<int, TTDimGroup>();
            foreach (var kvp in mSubDimGroups)
            {
                dimGroup.mSubDimGroups.Add(kvp.Key, kvp.Value);
            }
            return dimGroup;
        }

        /// <inheritdoc />
        internal override string GetDisplayString(bool addfunction, bool addNumber, DoipTable tabel)
        {
            var result = GetDisplayStringStart(addfunction, addNumber, tabel);
            try
            {
                // Sort order 2 puts the icon name before the room name; any other sort order puts
                // the room first.
                if (ClsGlb.sortorder == 2)
                {
                    result += tabel.GetIconDisplayName(Icon, false);
                    result += tabel.GetRoomDisplayName(Room, false);
                }
                else
                {
                    result += tabel.GetRoomDisplayName(Room, false);
                    result += tabel.GetIconDisplayName(Icon, false);
                }
            }
            catch (IconRoomNotNeededException)
            {
            }
            result += Name;
            var prosoftrm = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(ProsoftNames).Assembly);
            // The dimmable marker is added only when both the function and the number are
            // requested.
            if (addfunction & addNumber)
                result = result + " (" + prosoftrm.GetString("DIMMABLE") + ")";
            return result.TrimEnd(Array.Empty<char>());
        }

        /// <inheritdoc />
        public void Print(PrintElement element, DoipTable tabel, int key, bool extended, int page)
        {
        }
    }
}
