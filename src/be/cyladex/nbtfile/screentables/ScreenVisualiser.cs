/*
 * Builds editable, bindable lists of a screen's rooms, regimes and their items, lets a UI reorder,
 * hide or flag items, and writes the result back to the screen. init stores the screen and builds
 * Rooms and Regimes with visible entries first, plus per-page item lists in mItems and
 * mRegimeItems. SetRoom, SetRegime and the Icon setter refill Items or RegimeItems as
 * icon-filtered views of the selected page. Before each refill, the items of the previous view are
 * moved to the end of their page list in view order. ConfirmChanges pushes all of this back and
 * needs init to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.classes;
using be.cyladex.aurustft.table;
using System.ComponentModel;
using be.cyladex.guitable.guitable;
using NBTTABLE;
using System.Net.Mail;
using be.cyladex.nbtfile.Properties;
using System.Resources;

namespace be.cyladex.nbtfile.screentables
{
    public class ScreenVisualiser
    {
        /// <summary>
        /// Stored as entered, semicolons included; SetEmailRecipients replaces it only after every
        /// entry passes its checks.
        /// </summary>
        private string mEmailRecipients = "";

        public BindingList<RoomVisual> Rooms;

        public BindingList<RoomVisual> Regimes = new BindingList<RoomVisual>();


        /// <summary>
        /// Setting the icon refilters the current view, and the value chosen decides which view:
        /// regime items are all tagged TCC2, so RegimeItems only fills while Icon is TCC2.
        /// </summary>
        public int Icon
		{
			private get { return mIcon; }
            set 
            { 
                mIcon = value;
                if (mIcon != (int)DoipTable.ICON.TCC2)
                    UpdateItemList();           
                else
                    UpdateRegimeItemList();         
            }

        }

        public bool EnableConfiguration
        {
            get;
            set;
        }

        /// <summary>
        /// Full item list per room number; Items shows only the part that matches the current icon.
        /// </summary>
        private SortedList<int, BindingList<ItemVisual>> mItems = new SortedList<int, BindingList<ItemVisual>>();

        private SortedList<int, BindingList<ItemVisual>> mRegimeItems = new SortedList<int, BindingList<ItemVisual>>();

        private DoipTable mTable;

        private IScreenTable mScreen;

        public BindingList<ItemVisual> Items = new BindingList<ItemVisual>();

        public BindingList<ItemVisual> RegimeItems = new BindingList<ItemVisual>();

        private int mIcon;

        private int mRegime = 0;

        /// <summary>
        /// The regime whose items RegimeItems currently shows, so edits can be written back to that
        /// regime's list.
        /// </summary>
        private int mLastRegime = 0;

        private int mRoom = 0;

        private int mLastRoom = 0;

        private SortedList<int, FavoriteVisual> mFavorites;




        public ScreenVisualiser(DoipTable table)
        {
            Rooms = new BindingList<RoomVisual>();
            mTable = table;
        }

        /// <summary>
        /// EnableConfiguration is set before BuildRegimes because it is passed on when the regime
        /// page list is requested.
        /// </summary>
        public void init(TftTable screen)
        {
            mScreen = screen;
            mEmailRecipients = screen.GetEmailRecipients();
            EnableConfiguration = screen.EnableConfiguration;
            BuildRooms();
            BuildRegimes();
            BuildFavorites();
        }

        public void init(DoipGuiTable gt)
        {
            mScreen = gt;
            BuildRooms();
            BuildRegimes();
        }

        public int GetFavoritesCount()
        {
            if (mFavorites == null)
                return 0;
            return mFavorites.Count;
        }

        /// <summary>
        /// When favourites exist, room positions are shifted by one, so the first room in Rooms is
        /// written at index 1.
        /// </summary>
        public void ConfirmChanges()
        {
            int favShift = 0;
            if (mFavorites != null)
                favShift = 1;

            // This puts the order of the current views into the master lists first, so the writes
            // below keep that order.
            UpdateCurrentItems();
            UpdateCurrentRegimeItems();

            for (int i = 0; i < Rooms.Count; i++)
            {
                RoomVisual rv = Rooms[i];
                mScreen.SetRoomVisibleAtIndex(rv.mNr, rv.RoomVisible, i + favShift);

                // Within each room, the item's position j in mItems becomes its index on the
                // screen.
                for (int j = 0; j < mItems[rv.mNr].Count; j++)
                {
                    ItemVisual iv = mItems[rv.mNr][j];
                    mScreen.SetItemVisibleOnRoomAtIndex(iv.mAdres, iv.Visible, rv.mNr, j);
                    mScreen.SetItemProtectOnRoom(iv.mAdres, rv.mNr, iv.PwdProtect);
                    mScreen.SetItemReadOnlyOnRoom(iv.mAdres, rv.mNr, iv.ReadOnly);
                }
            }

            for (int i = 0; i < Regimes.Count; i++)
            {
                RoomVisual rv = Regimes[i];
                mScreen.SetRegimeVisibleAtIndex(rv.mNr, rv.RoomVisible, i);
                
                for (int j = 0; j < mRegimeItems[rv.mNr].Count; j++)
                {                    
                    ItemVisual iv = mRegimeItems[rv.mNr][j];
                    mScreen.SetItemVisibleOnRegimeAtIndex(iv.mAdres, iv.Visible, rv.mNr, j);
                    mScreen.SetItemProtectOnRegime(iv.mAdres, rv.mNr, iv.PwdProtect);
                    mScreen.SetItemReadOnlyOnRegime(iv.mAdres, rv.mNr, iv.ReadOnly);
                }
            }

            if (mFavorites != null)
            {               
                // Only reachable after init(TftTable), because only that overload fills
                // mFavorites.
                foreach (KeyValuePair<int, FavoriteVisual> kv in mFavorites)
                {
                    ((TftTable)mScreen).SetVisualForIndex(kv.Key, kv.Value);
                }
            }

            mScreen.SetEmailRecipients(mEmailRecipients);
            mScreen.EnableConfiguration = EnableConfiguration;
        }

        private void BuildFavorites()
        {
            mFavorites = ((TftTable)mScreen).GetFavoritesVisuals();
        }

        private void BuildRooms()
        {
            // The list is replaced, not cleared, so any binding held to the earlier list no longer
            // sees updates.
            Rooms = new BindingList<RoomVisual>();
            List<int> rooms = mScreen.GetAutoGeneratedPageList();

            AddRooms(rooms, true);
            AddRooms(rooms, false);
            AddItems(rooms);
        }

        public void BuildRegimes()
        {
            Regimes.Clear();
            List<int> regimes = mScreen.GetRegimePageList(false, EnableConfiguration);

            // Two passes list the visible regimes first and the hidden ones after them, each group
            // in page-list order.
            AddRegimes(regimes, true);
            AddRegimes(regimes, false);
            AddRegimeItems(regimes);
        }

        private void AddRegimes(List<int> regimes, bool visible)
        {

            foreach (int i in regimes)
            {
                // A regime whose lookup throws is left out of Regimes without any error being
                // reported.
                try
                {
                    if (mScreen.GetRegimeVisible(i) == visible)
                    {
                        RoomVisual rv = new RoomVisual(i, mTable.GetDisplayString((int)DoipTable.TABLE.ITEM, (int)DoipTable.ITEM.REGIME, i), visible);
                        Regimes.Add(rv);
                    }
                }
                catch (Exception) { } 
            }
        }

        private void AddRegimeItems(List<int> regimes)
        {
            mRegimeItems.Clear();
            foreach (int i in regimes)
            {
                // Each regime gets a list even if none of its items can be built, so later lookups
                // by regime number succeed.
                mRegimeItems.Add(i, new BindingList<ItemVisual>());
                List<TTAdres> als = mScreen.GetItemsForRegime(i);
                BindingList<ItemVisual> bl = mRegimeItems[i];
                bl.Clear();
                AddRegimeItems(als, bl, i, true);
                AddRegimeItems(als, bl, i, false);
            }
        }

        private void AddRegimeItems(List<TTAdres> items, BindingList<ItemVisual> list, int regime, bool visible)
        {
            foreach (TTAdres tta in items)
            {
                try
                {
                    if (mScreen.GetRegimeVisibleOnPage(tta, regime) == visible)
                    {
                        TTDevice dv = mTable.GetDevice(tta);                        
                        // Every regime item is tagged TCC2 instead of its own screen icon, which
                        // ties regime views to that icon.
                        ItemVisual iv = new ItemVisual(tta, dv.Name, visible, (int)DoipTable.ICON.TCC2, 
                            mScreen.GetItemReadOnlyOnRegime(tta, regime), mScreen.GetItemProtectOnRegime(tta, regime),
                            mTable.GetDisplayString(dv, true, true));
                        list.Add(iv);
                    }
                }
                catch (Exception) { } 
            }
        }
        
        private void AddRooms(List<int> rooms, bool visible)
        {
            foreach (int i in rooms)
            {
                try
                {
                    if (mScreen.GetRoomVisible(i) == visible)
                    {
                        RoomVisual rv = new RoomVisual(i, mTable.rooms[i].Name, visible);
                        Rooms.Add(rv);
                    }
                }
                catch (Exception) { 
                }     
            }
        }

        private void AddItems(List<int> rooms)
        {     

            foreach (int i in rooms)
            {
                // A room number that appears twice in the page list makes Add throw, because this
                // list is not cleared first.
                mItems.Add(i, new BindingList<ItemVisual>());
                List<TTAdres> als = mScreen.GetItemsForPage(i);
                AddItems(als, i, true);
                AddItems(als, i, false);
            }
        }

        private void AddItems(List<TTAdres> items, int roomNr, bool visible)
        {
            BindingList<ItemVisual> bl = mItems[roomNr];
            foreach (TTAdres tta in items)
            {
                try
                {
                    if (mScreen.GetItemVisibleOnRoom(tta, roomNr) == visible)
                    {
                        TTDevice dv = mTable.GetDevice(tta);
                        // Addresses without a device are skipped, so they are neither shown nor
                        // written back.
                        if (dv != null)
                        {
                            ItemVisual iv = new ItemVisual(tta, dv.Name, visible, mScreen.GetItemScreenIconOnRoom(tta, roomNr), mScreen.GetItemReadOnlyOnRoom(tta, roomNr), mScreen.GetItemProtectOnRoom(tta, roomNr), mTable.GetDisplayString(dv, true, true));
                            bl.Add(iv);
                        }
                    }
                }
                catch (Exception) { } 

            }
        }

        public void SetRoom(int roomNr)
        {
            // The previous room is kept so UpdateCurrentItems can return the displayed items to
            // the room they came from.
            mLastRoom = mRoom;
            mRoom = roomNr;
            UpdateItemList();            
        }

        public void SetRoom(RoomVisual roomVisual)
        {
            SetRoom(roomVisual.mNr);
        }


        public void SetRegime(int regime)
        {
            mLastRegime = mRegime;
            mRegime = regime;
            UpdateRegimeItemList();
        }

        public void SetRegime(RoomVisual roomVisual)
        {
            SetRegime(roomVisual.mNr);
        }

        private void UpdateItemList()
        {            
            // Runs before Items.Clear, otherwise the displayed order would be lost.
            UpdateCurrentItems();
            mLastRoom = mRoom;
            Items.Clear();
            if (mItems.ContainsKey(mRoom))
            {
                foreach (ItemVisual iv in mItems[mRoom])
                {
                    if (iv.mIcon == mIcon)
                    {
                        Items.Add(iv);
                    }
                }
            }
        }

        private void UpdateRegimeItemList()
        {
            UpdateCurrentRegimeItems();
            mLastRegime = mRegime;
            RegimeItems.Clear();
            if (mRegimeItems.ContainsKey(mRegime))
            {
                foreach (ItemVisual iv in mRegimeItems[mRegime])
                {
                    if (iv.mIcon == Icon)
                    {
                        RegimeItems.Add(iv);
                    }
                }
            }
        }

        private void UpdateCurrentItems()
        {
            if (mItems.ContainsKey(mLastRoom))
            {
                // Removing and adding again moves each displayed item to the end of the master
                // list in display order; items hidden by the icon filter stay in front.
                foreach (ItemVisual iv in Items)
                {
                    mItems[mLastRoom].Remove(iv);
                    mItems[mLastRoom].Add(iv);
                }
            }
        }

        private void UpdateCurrentRegimeItems()
        {
            if (mRegimeItems.ContainsKey(mLastRegime))
            {
                foreach (ItemVisual iv in RegimeItems)
                {
                    mRegimeItems[mLastRegime].Remove(iv);
                    mRegimeItems[mLastRegime].Add(iv);
                }
            }
        }

        public FavoriteVisual GetFavoriteVisual(int index)
        {
            if (mFavorites != null && mFavorites.ContainsKey(index))
                return mFavorites[index];
            return null;
        }

        public int GetIndexForAddress(TTAdres adr)
        {
            ItemVisual iv = GetItemVisualForAdresFromCurrentItems(adr);
            if (iv == null)
                return -1;

            // The index counts only visible items in the current view: for Items [A hidden, B, C],
            // C gives 1 and A gives -1.
            List<ItemVisual> list = Items.ToList<ItemVisual>().Where(x => x.Visible).ToList<ItemVisual>();

            return list.IndexOf(iv);
        }

        public void SetIndexForAdres(TTAdres adr, int index)
        {
            SetIndexForAdres(adr, index, true);
        }

        /// <summary>
        /// Places an item before the entry that currently sits at index and writes its visibility
        /// and position for the current room to the screen straight away.
        /// </summary>
        private void SetIndexForAdres(TTAdres adr, int index, bool visible)
        {
            ItemVisual iv = GetItemVisualForAdresFromCurrentItems(adr);
            if (iv == null)
                return;

            int oldIndex = Items.IndexOf(iv);

            if (oldIndex == index)
                return;
            
            // Removing the item first moves later entries down one place: moving A in [A, B, C] to
            // 2 becomes 1, giving [B, A, C].
            if (oldIndex < index)
                index--;

            Items.Remove(iv);
            // Clamping keeps Insert in range when the index is larger than the list after the
            // removal.
            if (index > Items.Count)
                index = Items.Count;
            Items.Insert(index, iv);
            iv.Visible = visible;
            // The index written is the item's position in the filtered view, not in the full room
            // list.
            mScreen.SetItemVisibleOnRoomAtIndex(iv.mAdres, visible, mRoom, index);
        }

        public void SetOptionsForAdres(TTAdres adr, bool ro, int pwd)
        {
            ItemVisual iv = GetItemVisualForAdresFromCurrentItems(adr);
            if (iv == null)
                return;

            bool bPwd = true;
            // A nonzero pwd means protected; only 0 clears protection.
            if (pwd == 0)
                bPwd = false;

            iv.PwdProtect = bPwd;
            iv.ReadOnly = ro;
            
            // Applies to the current room only; regime flags are left as they are.
            mScreen.SetItemProtectOnRoom(adr, mRoom, bPwd);
            mScreen.SetItemReadOnlyOnRoom(adr, mRoom, ro);
        }

        public void RemoveItemForAdres(TTAdres adr)
        {
            // With three items, index 3 drops to 2, and after the removal 2 equals the count, so
            // the item goes to the end and is hidden.
            SetIndexForAdres(adr, Items.Count, false);
        }

        /// <summary>
        /// Gives each hidden room's number and name, leaving out the item lists.
        /// </summary>
        public TTSortedList<int, Room> GetInvisibleRooms()
        {
            TTSortedList<int, Room> rooms = new TTSortedList<int, Room>();
            foreach (RoomVisual rv in Rooms)
            {
                if (!rv.RoomVisible)
                    rooms.Add(rv.GetRoomNr(), new Room(rv.RoomName));
            }
            return rooms;
        }


        private ItemVisual GetItemVisualForAdresFromCurrentItems(TTAdres adr)
        {
            foreach (ItemVisual iv in Items)
                if (iv.mAdres.Equals(adr))
                    return iv;
            return null;
        }


        public bool SetEmailRecipients(string rec)
        {
            try
            {
                // Empty entries are dropped, so a trailing or doubled semicolon is accepted.
                string[] rec_list = rec.Split(new Char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                // More than five entries are rejected before any of them is checked.
                if (rec_list.Length > 5)
                    return false;

                foreach (string mail in rec_list)
                {
                    // Each entry is trimmed only for this check; the stored string keeps its
                    // original spacing.
                    MailAddress adr = new MailAddress(mail.Trim());
                    // Throwing here sends a spaced address down the same false path as a parse
                    // failure.
                    if (adr.Address.Contains(" "))
                        throw new Exception();
                }
                mEmailRecipients = rec;
                return true;
            }
            catch (Exception) { }

            return false;
        }

        public string GetEmailRecipients()
        {
            return mEmailRecipients;
        }
    }
}
