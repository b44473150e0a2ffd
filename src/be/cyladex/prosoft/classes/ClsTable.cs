/*
 * Holds a fixed 65535-byte Zend buffer with a fill counter, next to a typed Complete list with its
 * own counter.
 */
namespace be.cyladex.prosoft.classes
{
    using System.Collections.Generic;
    public class ClsTable<T>
    {
        public int ZendLen;
        public int CompleteLen;
        public byte[] Zend;
        public List<T> Complete;

        public ClsTable()
        {
            ZendLen = 0;
            CompleteLen = 0;
            Zend = new byte[65535];
            Complete = new List<T>();
        }
    }
}
