namespace NBTTABLE
{
    /// <summary>Write actions the writers take: WriteToDisk writes with 1, WriteToMicros with 3.</summary>
    public static class Table
    {
        /// <summary>BINARY_XML (3, sending to a central unit) also writes each interface's binary file.</summary>
        public enum Write_Action { BINARY_XML = 3 }
    }
}
