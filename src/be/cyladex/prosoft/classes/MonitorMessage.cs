/*
 * A typed message holding an mType code (CONNECT, DISCONNECT or SHOWFORM) and an untyped data
 * array.
 */
namespace be.cyladex.prosoft.classes
{
    public class MonitorMessage
    {
        public const int CONNECT = 1;
        public const int DISCONNECT = 2;
        public const int SHOWFORM = 3;

        public object[] mData;
        public int mType;

        public MonitorMessage(int type, object[] data)
        {
            this.mType = type;
            this.mData = data;
        }
    }
}
