/*
 * A user group with an id, a name and a password hash from UserTable.GetHash. New groups, and
 * groups loaded with a blank hash, get the hash of a fixed default password. It is written as a
 * "g" NBT line of id, name and hash followed by the base data, and can also be written as an XML
 * GROUP element.
 */
using System;
using System.Xml;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.users
{
    public class Group : UserGroupBase
    {
        private string mHash;

        internal Group(string name, int id) 
        {
            this.Name = name;
            mId = id;
            mHash = UserTable.GetHash("12345");
        }

        /// <summary>
        /// A hash that is empty after trimming is replaced by the default hash.
        /// </summary>
        private Group(int id, string name, string hash) 
        {
            this.Name = name;
            mId = id;
            hash = hash.Trim();
            if (hash.Equals("")) hash = UserTable.GetHash("12345");
            mHash = hash;
        }

        /// <summary>
        /// Leaves mHash null until it is set, cloned or read from NBT.
        /// </summary>
        public Group()
        { }

        internal void SetPassWord(string val) 
        {
            mHash = UserTable.GetHash(val);
        }

        public string GetEncryptedPassWord() 
        {
            return mHash;
        }

        /// <summary>
        /// Copies the id and the base state. The hash is copied only when set.
        /// </summary>
        public override object Clone()
        {
            Group clone = new Group();
            clone.mId = mId;
            CopyStateTo(clone);
            if (mHash != null)
                clone.mHash = mHash;
            return clone;
        }

        /// <summary>
        /// Groups are equal when their ids match, whatever their name or hash.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Group))
                return false;
            return ((Group)obj).mId == mId;
        }

        public override void WriteToNbt(NbtStreamWriter stwr, DoipTable table)
        {
            stwr.WriteData("g", mId, Name, mHash);
            base.WriteToNbt(stwr, table);
        }

        /// <summary>
        /// Field 3 holds the hash, and a non-empty field 4 overrides it. A line with fewer than
        /// four fields throws.
        /// </summary>
        public override void InitFromNbt(string line, int version)
        {
            base.InitFromNbt(line, version);
            string[] gr = line.Split(';');
            mHash = gr[3];
            if (gr.Length > 4 && !gr[4].Equals(""))
                mHash = gr[4];
        }

        internal void WriteToXml(XmlTextWriter writer)
        {
            writer.WriteStartElement("GROUP");
            writer.WriteAttributeString("id", mId.ToString());
            writer.WriteAttributeString("name", Name);
            writer.WriteAttributeString("hash", mHash);
            writer.WriteEndElement();
        }
    }
}
