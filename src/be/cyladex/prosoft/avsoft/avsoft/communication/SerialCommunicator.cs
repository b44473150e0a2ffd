/*
 * Base class shared by the IR, serial, flasher and IP transports: it declares the events a UI
 * listens to and protected helpers that subclasses call to raise them, plus empty virtual
 * RecordCode, TestCode and Close methods that each transport overrides.
 */
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.constants;
using be.cyladex.prosoft.avsoft.avsoft.classes;

namespace be.cyladex.prosoft.avsoft.avsoft.communication
{
    public class SerialCommunicator
    {
        public event SerialTesterCodeRecordedEventHandler CodeRecorded;
        public event SerialTesterEventHandler ActionStarting;
        public event SerialTesterEventHandler ActionFinished;
        public event SerialTesterProgressHandler ProgressReceived;
        public event SerialTesterInterfaceResponse InterfaceReplyReceived;

        //This will be overidden for the centrallunit
        //or ir cookie classes

        protected void RaiseCodeRecordedEvent(byte[] codeBytes)
        {
            if(CodeRecorded != null)
                CodeRecorded(this, codeBytes);
        }

        /// <summary>
        /// Two overloads: one reports an enum result code, the other a free-text message, both
        /// through the same InterfaceReplyReceived event.
        /// </summary>
        protected void RaiseInterfaceReplyReceived(InterfaceCommands command, IRCommandResults result)
        {
            if(InterfaceReplyReceived != null)
                InterfaceReplyReceived(this, new InterfaceResultEventArgs(command, result));
        }

        protected void RaiseInterfaceReplyReceived(InterfaceCommands command, string message)
        {
            if (InterfaceReplyReceived != null)
                InterfaceReplyReceived(this, new InterfaceResultEventArgs(command, message));
        }

        protected void RaiseProgressReceived(int count, int total)
        {
            if(ProgressReceived != null)
                ProgressReceived(this, new InterfaceProgressEventArgs(count, total));
        }

        /// <summary>
        /// The defaults do nothing, so a transport that does not override one of these ignores the
        /// call without any reply.
        /// </summary>
        internal virtual void RecordCode(CarrierType carrierType)
        {

        }

        internal virtual void TestCode(SerialCode serialCode, CarrierType carrierType)
        {

        }

        internal virtual void Close()
        {

        }

        /// <summary>
        /// Subclasses call StartAction and FinishAction around an operation; each raises its event
        /// only when a handler is subscribed.
        /// </summary>
        internal void StartAction()
        {
            if (ActionStarting != null)
                ActionStarting(this);
        }

        internal void FinishAction()
        {
            if (ActionFinished != null)
                ActionFinished(this);
        }
    }

}
