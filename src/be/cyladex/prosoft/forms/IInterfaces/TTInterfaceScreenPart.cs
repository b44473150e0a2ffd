/*
 * Screen-part contract: a settable Interface, an untyped DataModel, and OnActivation taking any
 * number of arguments.
 */
using be.cyladex.nbtfile.doip;

namespace be.cyladex.prosoft.forms.IInterfaces
{
    public interface TTInterfaceScreenPart
    {
        Interface TTinterface { get; set; }
        object DataModel { get; set; }

        void OnActivation(params object[] parameters);
    }
}
