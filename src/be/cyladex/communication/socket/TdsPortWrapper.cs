/*
 * Holds one connection-service reference and raises a "TdsPort" property change only when
 * ObjectsAreEquals reports that the newly assigned value differs from the current one.
 */
using be.cyladex.communication.Interfaces;
using be.cyladex.communication.socket;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.communication.socket
{
    public class TdsPortWrapper : ModelBase
    {
        private ITdsConnectionService mTdsPort;
        public ITdsConnectionService TdsPort
        {
            get { return mTdsPort; }
            set
            {
                if (!ObjectsAreEquals(mTdsPort, value))
                {
                    mTdsPort = value;
                    OnPropertyChanged("TdsPort");
                }
            }
        }
    }
}
