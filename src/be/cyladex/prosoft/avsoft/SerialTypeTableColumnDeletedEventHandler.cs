/*
 * Declares a cancellable callback type that receives the sender, a SerialBrand, a SerialType and
 * CancelEventArgs.
 */
using be.cyladex.irtable.irtable;
using System.ComponentModel;

namespace be.cyladex.prosoft.avsoft {
    public delegate void SerialTypeDeletedEventHandler(object sender, SerialBrand serialBrand, be.cyladex.irtable.irtable.serialtype.SerialType serialType, CancelEventArgs e);
}
