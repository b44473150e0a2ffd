using System;

namespace be.cyladex.prosoft
{
    /// <summary>
    /// Event data carrying a tag and a second value that says what the tag is (e.g. "suffix").
    /// </summary>
    public class TaggedEventArgs<TTag, TMetaData> : EventArgs
    {
        public TTag Tag { get; private set; }
        public TMetaData TagMetaData { get; private set; }

        public TaggedEventArgs(TTag tag, TMetaData tagMetaData)
        {
            Tag = tag;
            TagMetaData = tagMetaData;
        }
    }
}
