using System.Data.OleDb;
using be.cyladex.nbtbase;

namespace be.cyladex.irtable.irtable.serialtype
{
    public delegate void Serial_Code_Written_Handler();

    /// <summary>
    /// The IR_..._TDS14042 carriers choose between the two modulations that ClsCom encodes in bit
    /// 7.
    /// </summary>
    public enum CarrierType
    {
        IR_36_TDS14042 = 1,
        IR_455_TDS14042 = 2,
        RS232 = 3,
        IP = 4,
        IR = 5
    }

    public enum SerialFunctionType
    {
        AV = 1,
        HVAC = 2
    }

    /// <summary>
    /// Shares its numbers with DedicatedDriver so the two can be cast to each other; MULTI_ZONE has
    /// no driver counterpart.
    /// </summary>
    public enum ZoneLinkType
    {
        NONE = 0,
        NUVO_PX = (int)DedicatedDriver.NUVO_PX,
        DENON_HEOS = (int)DedicatedDriver.DENON_HEOS,
        SONOS = (int)DedicatedDriver.SONOS,
        BOSE = (int)DedicatedDriver.BOSE,
        MULTI_ZONE = 5
    }

    public enum DedicatedDriver
    {
        NUVO_PX = 1,
        DENON_HEOS = 2,
        SONOS = 3,
        BOSE = 4, 
        UNCONTROLLED_SOURCE = 255
    }
}
