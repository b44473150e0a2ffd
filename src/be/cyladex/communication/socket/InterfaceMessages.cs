/*
 * Handler type receiving a list of interface info messages.
 */
using System.Collections.Generic;
using be.cyladex.communication.Messages;

namespace be.cyladex.communication.socket
{

    public delegate void InterfaceMessageListEventHandler(List<InterfaceInfoMessage> list);


}
