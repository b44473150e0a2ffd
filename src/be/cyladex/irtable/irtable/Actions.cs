using System.Data.OleDb;
using be.cyladex.nbtbase;
using be.cyladex.irtable.Exceptions;
using be.cyladex.irtable.irtable.convertors;
using be.cyladex.nbtbase.classes;

namespace be.cyladex.irtable.irtable
{
    public delegate void SaveIRDB_Completed_Handler();

    public delegate void ImportIrdbError_Handler(string brand, string type);

    // defines the different ways to send serial messages from IR-Table
    public enum SerialOutputType
    {
        IR_TDS14042 = 1,
        RS232 = 3,
        IP = 4,
        IR = 5,
        // Other names for the outputs above: TDS14042 the learner's flashers; TDS14065, IRcookie
        // and LIRC the IR cookie; TTBus the RS232 port with its single device; SerialBus the
        // choice of an HVAC device, which is on the IR cookie; GENERIC the one-output placeholder
        // that choice is made on, so a device made there is on the IR cookie too.
        TDS14042 = IR_TDS14042,
        TDS14065 = IR,
        IRcookie = IR,
        LIRC = IR,
        TTBus = RS232,
        SerialBus = IR,
        GENERIC = IR,
        TDS14068 = 6,
        SerialComm = 7,
        ON_OFF = 9
    }
}
