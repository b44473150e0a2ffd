/*
 * Extends the page item with a slot index, a text, and action and level bytes. GetScreenBytes
 * packs an item into a fixed 106-byte record. GetVisual and SetVisual exchange the icon and text
 * with a FavoriteVisual. The XML form adds text and index attributes to the shared ones.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.aurustft.table
{
	internal class TftManualItem : TftItem
	{
		internal int mIndex;
		internal string ItemText { get; set; }

		byte mAction = 0;
		byte mLevel = 0;

		public TftManualItem(TTAdres adres, int icon, string text, int index) : base(adres, icon)
		{
			ItemText = text;
			mIndex = index;
		}

		/// <summary>
		/// Leaves the fields empty for TftItemFromXmlNode, which fills them through ReadFromXml.
		/// </summary>
		internal TftManualItem()
        {

        }

		internal override bool IsManual()
		{
			return true;
		}

		internal virtual bool CheckIconValid(int icon)
        {
			return CheckIconIs(icon);
        }

		internal IEnumerable<byte> GetScreenBytes(SortedList<TTAdres, ushort> deviceIndexes)
        {
			List<byte> bytes = new List<byte>();
			// Layout: a 2-byte device index looked up by address (a missing address throws), then
			// the icon byte, two option bytes, the action byte and the UTF-16 text. The 6-byte
			// header leaves 100 bytes, or 50 characters, for the text; for example, Hall adds 8
			// bytes for 14 in all, and 92 zero bytes then pad the record to 106.
			bytes.AddRange(BitConverter.GetBytes(deviceIndexes[mAdres]));
			bytes.Add((byte)mScreenIcon);
			bytes.AddRange(GetScreenOptionBytes());
			bytes.Add(mAction);
			bytes.AddRange(Encoding.Unicode.GetBytes(ItemText));
			if (bytes.Count > 106)
				bytes = bytes.GetRange(0, 106);
			bytes.AddRange(new byte[106 - bytes.Count]);
			return bytes;
        }

		public override void WriteToXml(XmlTextWriter writer)
		{
			writer.WriteStartElement("MANUAL_ITEM");
			writer.WriteAttributeString("text", ItemText);
			writer.WriteAttributeString("index", "" + mIndex);
			WriteVarsToXml(writer);
			writer.WriteEndElement();
		}

		public override void ReadFromXml(XmlNode xmlNode)
		{
			ItemText = xmlNode.Attributes["text"].Value;
			mIndex = Int32.Parse(xmlNode.Attributes["index"].Value);
			ReadVarsFromXml(xmlNode);
		}

		public override object Clone()
        {
			TftManualItem item = new TftManualItem((TTAdres)mAdres.Clone(), mScreenIcon, String.Copy(ItemText), mIndex);
			CloneVars(item);
			item.mAction = mAction;
			return item;
        }

		internal FavoriteVisual GetVisual()
        {
			// For this address the visual shows the current local time as read-only text instead
			// of the stored text.
			if (mAdres.mFnc == 14 && mAdres.mNr == 51)
				return new FavoriteVisual(mScreenIcon, DateTime.Now.ToShortTimeString(), true);
			else
				return new FavoriteVisual(mScreenIcon, String.Copy(ItemText));
		}

		internal void SetVisual(FavoriteVisual favoriteVisual)
        {
			// The visual's read-only flag is not kept; only the text and the icon are taken.
			ItemText = favoriteVisual.mText;
			mScreenIcon = favoriteVisual.mIcon;
		}

		internal void SetAction(byte act)
        {
			mAction = act;
        }

		internal void SetLevel(byte lvl)
		{
			mLevel = lvl;
		}
    }
}
