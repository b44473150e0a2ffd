/*
 * Models one device entry on a screen page: an address, a screen icon, and protect, visible and
 * read-only options. The options feed a 4-byte room record whose first two bytes are left zero for
 * an index. They also feed XML attributes that ReadVarsFromXml parses back. TftItemFromXmlNode
 * picks the concrete class from the element name before reading. Subclasses reuse the protected
 * write, read and CloneVars helpers, so the shared fields are handled in one place.
 */
using System.Xml;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.classes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace be.cyladex.aurustft.table
{
	internal class TftItem : IXMLWritable, ICloneable, IParentItem
    {
		internal TTAdres mAdres;
		internal int mScreenIcon;
		public int ParentDeviceID { get; set; }

		internal int mProtect = 0;
		internal bool mVisible = true;
		internal bool mReadOnly = false;

		public TftItem(TTAdres adres, int screenIcon) 
		{
			mAdres = adres;
			mScreenIcon = screenIcon;
        }

		protected TftItem()
        {

        }

		internal virtual bool CheckProsoftIconValid(int icon) 
		{
			// Maps the given icon through ProsoftClass.GetScreenIconNr before comparing it with
			// the stored screen icon.
			return CheckIconIs(ProsoftClass.GetScreenIconNr(icon, 51, true));
		}

		internal virtual bool CheckScreenIconValid(int icon)
        {
			return CheckIconIs(icon);
		}

		internal bool CheckIconIs(int icon)
        {
			return mScreenIcon == icon;
        }

		internal virtual bool IsManual()
        {
			return false;
        }

		internal bool IsVisible()
        {
			return mVisible;
        }

		internal byte[] GetRoomItemBytes()
		{
			List<byte> bytes = new List<byte>();
			// These two zero bytes reserve the index slot that RoomItem.SetIndex fills later.
			bytes.Add(0);
			bytes.Add(0);
			bytes.AddRange(GetScreenOptionBytes());
			return bytes.ToArray();
		}

		protected byte[] GetScreenOptionBytes()
		{
			// Byte 0 is the protect value truncated to a byte; byte 1 is 1 when read-only,
			// otherwise 0.
			byte[] bytes = new byte[2];
			bytes[0] = (byte)mProtect;
			if(mReadOnly)
				bytes[1] = 1;
			return bytes;
		}

		public virtual void WriteToXml(XmlTextWriter writer)
        {
			writer.WriteStartElement("ITEM");
			WriteVarsToXml(writer);
			writer.WriteEndElement();
		}

		protected void WriteVarsToXml(XmlTextWriter writer)
        {
			writer.WriteAttributeString("protect", "" + mProtect);
			// Booleans are written as True or False, which Boolean.Parse reads back in
			// ReadVarsFromXml.
			writer.WriteAttributeString("visible", "" + mVisible);
			writer.WriteAttributeString("readonly", "" + mReadOnly);
			writer.WriteAttributeString("icon", "" + mScreenIcon);
			mAdres.WriteToXml(writer);
		}

		public virtual void ReadFromXml(XmlNode xmlNode)
		{
			ReadVarsFromXml(xmlNode);
		}

		protected void ReadVarsFromXml(XmlNode xmlNode)
		{
			mProtect = Int32.Parse(xmlNode.Attributes["protect"].Value);
			mVisible = Boolean.Parse(xmlNode.Attributes["visible"].Value);
			mReadOnly = Boolean.Parse(xmlNode.Attributes["readonly"].Value);
			mScreenIcon = Int32.Parse(xmlNode.Attributes["icon"].Value);
			// The address must be the element's first child, and a missing attribute makes .Value
			// throw.
			mAdres = new TTAdres(xmlNode.FirstChild);
		}

		internal static TftItem TftItemFromXmlNode(XmlNode node)
        {
			TftItem item = null;
			// Any name other than ITEM, not only MANUAL_ITEM, yields a manual item.
			if (node.Name == "ITEM")
				item = new TftItem();
			else
				item = new TftManualItem();

			item.ReadFromXml(node);

			return item;
        }

		public virtual object Clone()
        {
			TftItem item = new TftItem((TTAdres)mAdres.Clone(), mScreenIcon);
			CloneVars(item);
			return item;
        }

		protected void CloneVars(TftItem item)
        {
			item.mProtect = mProtect;
			item.mVisible = mVisible;
			item.mReadOnly = mReadOnly;
		}
    }
}
