using be.cyladex.nbtfile.doip;

namespace be.cyladex.nbtfile.interfaces
{
    public interface INbtOptionsSerializable
    {
        /// <summary>
        /// serializes the object to array of nbt commands.
        /// the elements in the list can be added to the options variable of DAliCommand
        /// </summary>
        /// <returns>the object serilized to list of nbt commands</returns>
        string[] GetSerializedNbtOptions();

        /// <summary>
        /// Reverse of GetSerializedNbtOptions: rebuilds state from an options string, with the
        /// table passed in for lookups.
        /// </summary>
        void DeserializeNbtOptions(DoipTable table, string options);
    }
}
