/*
 * Declares a void callback type that receives one InputInterface argument.
 */
using be.cyladex.nbtfile.doip;

namespace be.cyladex.prosoft.avsoft {
    public delegate void SelectedInterfaceChangedHandler(InputInterface inputInterface);
}
