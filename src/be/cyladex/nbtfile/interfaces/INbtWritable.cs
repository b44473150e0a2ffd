/*
 * Internal contract for writing to an NbtStreamWriter with a DoipTable, and for building from text
 * lines that carry a version number.
 */
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.interfaces
{
    internal interface INbtWritable
    {
        void WriteToNbt(NbtStreamWriter stwr, DoipTable table);

        void InitFromNbt(string line, int version);

        void ProcesLineFromNbt(DoipTable doipTabel, string line, int version,bool fixAudioZoneLoad=false);
    }
}
