/*
 * Declares one method that writes a DoipTable's components through an NbtStreamWriter.
 */
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.interfaces
{
    public interface INbtComponentsSerializer
    {
        void SerializeComponents(NbtStreamWriter stwr, DoipTable table);
    }
}
