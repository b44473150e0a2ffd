/*
 * Pairs a BusAdres key with a visibility flag.
 */
namespace be.cyladex.nbtfile.doip
{
    public class InterfaceInfo
    {
        public BusAdres mKey;
        public bool mVisible;

        /// <summary>
        /// An entry starts visible unless the two-argument constructor is given false.
        /// </summary>
        public InterfaceInfo(BusAdres key)
        {
            mKey = key;
            mVisible = true;
        }
        public InterfaceInfo(BusAdres key, bool vis)
        {
            mKey = key;
            mVisible = vis;
        }

        /// <summary>
        /// The key is passed into the new entry as it is, without being cloned.
        /// </summary>
        public InterfaceInfo Clone()
        {
            return new InterfaceInfo(mKey, mVisible);
        }
    }
}
