/*
 * Event data holding a Count and a Total, both set once in the constructor and read-only
 * afterwards.
 */
using System;

namespace be.cyladex.prosoft.avsoft.avsoft.classes {
    public class InterfaceProgressEventArgs : EventArgs {
        public int Count { get; private set; }
        public int Total { get; private set; }

        public InterfaceProgressEventArgs(int count, int total) {
            Count = count;
            Total = total;
        }
    }
}
