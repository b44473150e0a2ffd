/*
 * Lists three connection states: NOT_CONNECTED, CONNECTING and CONNECTED.
 */
namespace be.cyladex.prosoft.avsoft.avsoft.userControls {
    public enum AudioIpConnStatus {
		NOT_CONNECTED,
		CONNECTING,
		CONNECTED
	}
}
