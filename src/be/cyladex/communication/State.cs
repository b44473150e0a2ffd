/*
 * Lists fine-grained connection-progress states with byte-sized codes; the states from
 * SendingRequestOpenTunnel through Recieving carry a FlowsAttachedToState("OpenTunnel") marker and
 * a resource location naming their display text.
 */
namespace be.cyladex.communication
{
    using be.cyladex.resources;
    using Resources = be.cyladex.resources.Resources;

    using be.cyladex.nbtbase.Attributes;
    /// <summary>
    /// Distinct from ConnectionStatus: State.Connecting is 0x0B (11) and State.Connected is 0x0D
    /// (13), while ConnectionStatus uses 2 and 3, so casting between the two enums does not match
    /// names.
    /// </summary>
    public enum State
    {
        Initializing = 0x00,
        /// <summary>
        /// The nameof argument makes the build fail if the referenced ConnectionState resource key
        /// is removed or renamed.
        /// </summary>
        [FlowsAttachedToState("OpenTunnel")]
        [ResourceLocationAttribute("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ConnectionState", nameof(Resources.ConnectionState.be_cyladex_prosoft_ComInterfaces_State_SendingRequestOpenTunnel))]
        SendingRequestOpenTunnel = 0x01,
        [FlowsAttachedToState("OpenTunnel")]
        [ResourceLocationAttribute("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ConnectionState", nameof(Resources.ConnectionState.be_cyladex_prosoft_ComInterfaces_State_HandShakeRequestOpenTunnel))]
        HandShakeRequestOpenTunnel = 0x02,
        [FlowsAttachedToState("OpenTunnel")]
        [ResourceLocationAttribute("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ConnectionState", nameof(Resources.ConnectionState.be_cyladex_prosoft_ComInterfaces_State_WaitingForValidTunnelInfo))]
        WaitingForValidTunnelInfo = 0x03,
        [FlowsAttachedToState("OpenTunnel")]
        [ResourceLocationAttribute("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ConnectionState", nameof(Resources.ConnectionState.be_cyladex_prosoft_ComInterfaces_State_Connecting))]
        Connecting = 0x0B,
        [FlowsAttachedToState("OpenTunnel")]

        [ResourceLocationAttribute("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ConnectionState", nameof(Resources.ConnectionState.be_cyladex_prosoft_ComInterfaces_State_VerifyingCentralUnit))]
        VerifyingCentralUnit = 0x0C,
        [FlowsAttachedToState("OpenTunnel")]
        [ResourceLocationAttribute("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ConnectionState", nameof(Resources.ConnectionState.be_cyladex_prosoft_ComInterfaces_State_Connected))]
        Connected = 0x0D,

        [FlowsAttachedToState("OpenTunnel")]
        [ResourceLocationAttribute("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ConnectionState", nameof(Resources.ConnectionState.be_cyladex_prosoft_ComInterfaces_State_Recieving))]
        Recieving = 0x15,
        /// <summary>
        /// Transmitting, Disconnected, Idle, None and STARTED carry no attributes, like
        /// Initializing, so reflection finds none on them.
        /// </summary>
        Transmitting = 0x1F,
        Disconnected = 0x63,
        // Named by FormRemoteConnection and ConnectionDisplayDummy; no value in the tree, so new ones.
        Idle = 0x70,
        None = 0x71,
        STARTED = 0x72
    }
}
