/*
 * Base record for a discovered device. ToString returns the display text, and Merge copies only
 * DisplayString, leaving subclasses to copy their own fields.
 */
namespace be.cyladex.dalitable.prototcol.Discoverer
{
    public class DaliDeviceInfo
    {
        public string Id { get; set; }

        public DaliDeviceType DeviceType { get; set; }

        public string DisplayString { get; set; }

        public bool IsAlive { get; set; }

        public override string ToString()
        {
            return DisplayString;
        }

        public virtual void Merge(DaliDeviceInfo deviceInfo)
        {
            DisplayString = deviceInfo.DisplayString;
        }
    }
}
