/*
 * Holds the ordered items of one room page, or of a manual page built without a room number, and
 * answers UI queries by address or by slot index. Address lookups return the first item whose
 * address Equals the given one. From this list the page builds the visible icon mask, the room
 * records and eight favorite slots of 106 bytes each. It round-trips itself through a PAGE element
 * with an ITEMS child.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.classes;
using System.Collections;

namespace be.cyladex.aurustft.table
{
	internal class TftPage : IXMLWritable, ICloneable
    {
		internal int mRoomNr;
		private List<TftItem> mItems;
		internal bool mVisible = true;
		internal bool mManual = false;

		internal TftPage(int nr)
		{
			Init(nr);
		}

		internal TftPage()
		{
			// A manual page uses room number -1.
			mManual = true;
			Init(-1);
		}

		internal TftPage(XmlNode node) {
			// ReadFromXml calls Init, so the list and the room number come from the node.
			ReadFromXml(node);
		}

		private void Init(int nr)
        {
			mRoomNr = nr;
			mItems = new List<TftItem>();
        }

		#region UI calls

		internal List<TTAdres> GetItems()
		{
			List<TTAdres> adreses = new List<TTAdres>();
			foreach (TftItem item in mItems)
            {
				adreses.Add(item.mAdres);
			}
			return adreses;
		}

		internal void RemoveItem(TTAdres adr)
		{
			TftItem item = GetItemForAdres(adr);
			if (item == null)
				return;
			mItems.Remove(item);
		}

		internal bool CheckScreenIconFor(TTAdres adr, int icon)
        {
			TftItem item = GetItemForAdres(adr);
			// An address with no item counts as valid.
			if (item == null)
				return true;
			return item.CheckScreenIconValid(icon);
		}

		internal bool CheckItemManual(TTAdres adr)
        {
			TftItem item = GetItemForAdres(adr);
			if (item == null)
				return true;
			return item.IsManual();
		}

		internal Tuple<bool, object> HasItemForIcon(TTAdres adres, int icon, int category)
        {
			TftItem item = GetItemForAdres(adres);
			if (item == null)
				return new Tuple<bool, object>(false, null);
			// The item is returned even when the icon does not match, so the caller can tell a
			// mismatch from an absent item.
			return new Tuple<bool, object>(item.CheckIconIs(icon), item);
		}

		internal object AddItemForScreenIcon(TTAdres adres, int icon)
        {
			// Appends without checking the address; RemoveDuplicates later drops the extra copies.
			TftItem item = new TftItem(adres, icon);
			mItems.Add(item);
			return item;
        }

		internal ushort GetVisibleItemCount()
		{
			ushort count = 0;
			foreach (TftItem item in mItems)
			{
				if (item.IsVisible())
					count++;
			}
			return count;
		}

		internal ushort GetAvailableIcons()
		{
			int icons = 0;
			foreach (TftItem item in mItems)
			{
				if (item.mVisible)
					icons |= 1 << item.mScreenIcon;
			}
			return (ushort)icons;
		}

		internal void AddRoomItems(List<RoomItem> items)
		{
			foreach (TftItem item in mItems)
			{
				if (item.mVisible)
					items.Add(new RoomItem(item.mAdres, item.GetRoomItemBytes()));
			}
		}

		internal void DeleteManualItem(int index)
		{
			TftManualItem item = GetManualItemForIndex(index);
			if(item != null)
				mItems.Remove(item);
		}

		internal void CheckManualItem(TTAdres adr, int icon, int room, int index, string text, byte act, byte lvl)
		{
			TftManualItem item = GetManualItemForIndex(index);
			if (item != null)
            {
				// If the index and the address both match, the existing item is kept and the new
				// icon and text are ignored. A different address replaces the item and moves it to
				// the end of the list.
				if (!item.mAdres.Equals(adr))
				{
					mItems.Remove(item);
					item = new TftManualItem(adr, icon, text, index);
					mItems.Add(item);
				}
			}
			else
            {
				item = new TftManualItem(adr, icon, text, index);
				mItems.Add(item);
			}
			// Action and level are always updated, for both new and kept items.
			item.SetAction(act);
			item.SetLevel(lvl);
		}

		internal List<byte> GetFavoritesBytes(SortedList<TTAdres, ushort> deviceIndexes)
		{
			List<byte> bytes = new List<byte>();
			// Slots 0 to 7 give 848 bytes in all; an empty slot is 106 zero bytes, and items with
			// other indexes are left out.
			for(int i = 0; i < 8; i++)
            {
				TftManualItem item = GetManualItemForIndex(i);
				if (item == null)
					bytes.AddRange(new byte[106]);
				else
				{
					bytes.AddRange(item.GetScreenBytes(deviceIndexes));
				}
			}
			return bytes;
		}

		internal SortedList<int, FavoriteVisual> GetFavoritesVisuals()
        {
			SortedList<int, FavoriteVisual> visuals = new SortedList<int, FavoriteVisual>();
			foreach(TftManualItem item in mItems)
            {
				// Add throws on a repeated index, and the result comes back sorted by index.
				visuals.Add(item.mIndex, item.GetVisual());
			}
			return visuals;
        }

		internal bool GetItemVisible(TTAdres adr)
        {
			TftItem item = GetItemForAdres(adr);
			if(item == null)
				return false;
			return item.mVisible;
		}

		internal void SetItemVisibleAtIndex(TTAdres adr, bool visible, int index)
        {
			TftItem item = GetItemForAdres(adr);
			if (item != null)
            {
				// The index counts positions after the removal: moving C in [A, B, C] to 0 gives
				// [C, A, B]. An index above the shortened count throws.
				mItems.Remove(item);
				mItems.Insert(index, item);
                item.mVisible = visible;
            }
        }

		internal bool GetItemReadOnly(TTAdres adr)
        {
			TftItem item = GetItemForAdres(adr);
			if (item == null)
				return false;
			return item.mReadOnly;
        }

		internal bool GetItemProtect(TTAdres adr)
		{
			TftItem item = GetItemForAdres(adr);
			if (item == null)
				return false;
			return item.mProtect != 0;
		}

		internal void SetItemReadOnly(TTAdres adr, bool ro)
        {
			TftItem item = GetItemForAdres(adr);
			if (item != null)
				item.mReadOnly = ro;
		}

		internal void SetItemProtect(TTAdres adr, bool protect)
		{
			TftItem item = GetItemForAdres(adr);
			if (item != null)
			{
				if (protect)
					item.mProtect = 1;
				else
					item.mProtect = 0;
			}
		}

		internal int GetItemScreenIcon(TTAdres adr)
		{
			TftItem item = GetItemForAdres(adr);
			if(item == null)
				return 0;
			return item.mScreenIcon;
		}

		internal void SetVisualForIndex(int index, FavoriteVisual favoriteVisual)
		{
			TftManualItem item = GetManualItemForIndex(index);
			if (item == null)
				return;
            else
            {
				item.SetVisual(favoriteVisual);
            }
		}
		#endregion

		private TftItem GetItemForAdres(TTAdres adr)
		{
			foreach (TftItem item in mItems)
			{
				if (item.mAdres.Equals(adr))
					return item;
			}
			return null;
		}

		private TftManualItem GetManualItemForIndex(int index)
		{
			// The foreach casts every item to TftManualItem, so this method and its callers expect
			// a page holding only manual items; a plain TftItem throws InvalidCastException.
			foreach (TftManualItem item in mItems)
			{
				if (item.mIndex == index)
					return item;
			}
			return null;
		}

		public void WriteToXml(XmlTextWriter writer)
        {
			writer.WriteStartElement("PAGE");
			writer.WriteAttributeString("RoomNr", "" + mRoomNr);
			// ReadFromXml reads these three attributes and expects ITEMS to be the first child.
			writer.WriteAttributeString("Manual", "" + mManual);
			writer.WriteAttributeString("Visible", "" + mVisible);
			writer.WriteStartElement("ITEMS");
			foreach (TftItem item in mItems)
				item.WriteToXml(writer);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		public void ReadFromXml(XmlNode xmlNode)
        {
			Init(Int32.Parse(xmlNode.Attributes["RoomNr"].Value));
			mManual = Boolean.Parse(xmlNode.Attributes["Manual"].Value);
			mVisible = Boolean.Parse(xmlNode.Attributes["Visible"].Value);
			XmlNode items = xmlNode.FirstChild;
			foreach (XmlNode n in items.ChildNodes)
            {
				mItems.Add(TftItem.TftItemFromXmlNode(n));
			}
		}

		public object Clone()
        {
			// The room-number constructor clears mManual, so it is copied back next, and the items
			// are cloned one by one.
			TftPage page = new TftPage(mRoomNr);
			page.mManual = mManual;
			page.mVisible = mVisible;
			foreach(TftItem item in mItems)
            {
				page.mItems.Add((TftItem)item.Clone());
            }
			return page;
        }

		internal void RemoveDuplicates()
        {
			// Manual pages are skipped and keep every item.
			if (mManual)
				return;
			List<TTAdres> adreses = new List<TTAdres>();
			for(int i = 0; i < mItems.Count; i++)
            {
				if(!adreses.Contains(mItems[i].mAdres))
					adreses.Add(mItems[i].mAdres);
				else
                {
					mItems.RemoveAt(i);
					// Keeps the first item for each address; stepping i back rechecks the element
					// that shifted into place, so [A, B, A, A] becomes [A, B].
					i--;
				}
            }
        }
    }
}
