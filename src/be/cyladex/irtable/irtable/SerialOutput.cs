using System.Collections.Generic;

namespace be.cyladex.irtable.irtable
{
    /// <summary>
    /// One output of an AV interface (RS232 port, IR flasher or IP connection) with the devices
    /// connected to it; turns a controller command number into the code part to send.
    /// </summary>
    public abstract class SerialOutput
    {
        public int mIndex;
        public List<TTSerialDevice> mDevices = new List<TTSerialDevice>();

        public abstract SerialOutputType SerialOutputType { get; }

        public abstract SerialCodePart GetAmpCode(int zoneIndexTovOutput, int zoneIndexTovDevice, int code, int volgnr);

        public abstract SerialCodePart GetSrcCode(int sourceIndexTovOutput, int sourceIndexTovDevice, int code, int volgnr);

        public abstract SerialCodePart GetOtherCode(int IndexTovOutput, int code, int volgnr);
    }
}
