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
        IR = 5,
        // Other names for the carriers above, as callers use them: TDS14042 and IR_38kHz the
        // 36 kHz learner, IRcookie and _40_38 the IR cookie, RS232_38kHz and Bus the serial port.
        TDS14042 = IR_36_TDS14042,
        IR_38kHz = IR_36_TDS14042,
        IRcookie = IR,
        _40_38 = IR,
        RS232_38kHz = RS232,
        Bus = RS232,
        RS232_WithTiming = 6,
        RS232_Contact = 7
    }

    public enum SerialFunctionType
    {
        AV = 1,
        HVAC = 2,
        AudioVideo = AV,
        AVDevice = AV,
        // An IR device on the IR cookie (interface kind 60) is an AV device.
        IR = AV,
        HVACDevice = HVAC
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
        MULTI_ZONE = 5,
        // The names the audio-zone linking uses: no link, and zones of one multi-zone unit.
        none = NONE,
        individual = MULTI_ZONE
    }

    public enum DedicatedDriver
    {
        NUVO_PX = 1,
        DENON_HEOS = 2,
        SONOS = 3,
        BOSE = 4, 
        UNCONTROLLED_SOURCE = 255,
        // Other names: upnp is the NuVo driver (its discovery searches NuVo zones).
        upnp = NUVO_PX,
        denon = DENON_HEOS,
        Heos = DENON_HEOS,
        sonos = SONOS,
        bose = BOSE,
        // A driver of which one output may hold the same type more than once; 5 is left out, as
        // ZoneLinkType.MULTI_ZONE has it.
        Pronto = 6
    }
}
