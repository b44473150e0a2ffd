/*
 * Declares a callback type that takes interface groups and returns one InputInterface.
 */
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using System.Collections.Generic;

namespace be.cyladex.prosoft.avsoft {
    public delegate InputInterface AddInterfaceHandler(List<InterfaceGroup> interfaces);
}
