/*
 * Declares a callback type that receives an IrCommunicator sender and an InterfaceStatus.
 */
using be.cyladex.nbtfile.classes;

namespace be.cyladex.prosoft.avsoft.avsoft.communication {
    public delegate void IrCookieInterfaceStatusReceivedEventHandler(IrCommunicator sender, InterfaceStatus status);
}
