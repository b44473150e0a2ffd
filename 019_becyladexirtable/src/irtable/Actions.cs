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
        IR = 5
    }
}
