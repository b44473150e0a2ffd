/*
 * A named room group with an id and a sort order. It is read from and written to NBT as "g"
 * records and can be exported as an XML ROOMSECTION element.
 */
using System;
using System.Xml;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.interfaces;
using NBTTABLE;

namespace be.cyladex.nbtfile.doip
{
    [Serializable]
    public class TTRoomGroup : TTObject, INbtWritable
    {
        public TTRoomGroup(string name, int id, int sortOrder)
            : base(name)
        {
            Id = id;
            SortOrder = sortOrder;
        }

        public TTRoomGroup(string name) : base(name)
        {
        }

        public int Id { get; set; }
        public int SortOrder { get; set; }

        public void InitFromNbt(string line, int version)
        {
            // Split keeps empty fields here, so positions are fixed: index 1 is the id, 2 the sort
            // order and 3 the name, while index 0 is skipped.
            string[] stringArray = line.Split(';');
            Id = int.Parse(stringArray[1]);
            SortOrder = int.Parse(stringArray[2]);
            Name = stringArray[3];
        }

        public void ProcesLineFromNbt(DoipTable doipTabel, string line, int version, bool fixAudioZoneLoad = false)
        {
          
        }

        public void WriteToNbt(NbtStreamWriter stwr, DoipTable table)
        {
            stwr.WriteData("g", Id, SortOrder, Name);
        }

        public string GetNbtLine()
        {
            // Gives the same three fields as WriteToNbt, without the "g" prefix, for example
            // "4;2;Kitchen".
            return string.Format("{0};{1};{2}", Id, SortOrder, Name);
        }

        internal void WriteToXml(XmlTextWriter writer)
        {
            writer.WriteStartElement("ROOMSECTION");
            writer.WriteAttributeString("id", Id.ToString());
            writer.WriteAttributeString("name", Name);
            writer.WriteAttributeString("sortorder", SortOrder.ToString());
            writer.WriteEndElement();
        }

        public TTRoomGroup Clone()
        {
            // MemberwiseClone makes a shallow copy of every field, including those declared in the
            // base class.
            return (TTRoomGroup) MemberwiseClone();
        }
    }
}
