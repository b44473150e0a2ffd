/*
 * Lists three discovery states: INIT, SEARCHING and SEARCH_COMPLETE.
 */
namespace be.cyladex.prosoft.avsoft.avsoft {
    public enum UPnPDiscoveryStatus {
        INIT,
        SEARCHING,
        SEARCH_COMPLETE
    }
}
