/*
 * Carries one port report through the TDSQueue: the command kind (seven-segment or ext report),
 * the address, the error code, the raw data bytes and the Installation that received it.
 */
using be.cyladex.nbtbase.classes;

namespace Cyladex.SmartLogic
{
    public class ReportMessage
    {
        public TTAdres mAdres;
        public int mErr;
        public int mCommand;
        public byte[] mData;
        public Installation mInstallation;

        public ReportMessage(int command, TTAdres adr, int err, byte[] data, Installation inst)
        {
            mCommand = command;
            mAdres = adr;
            mErr = err;
            mData = data;
            mInstallation = inst;
        }
    }
}
