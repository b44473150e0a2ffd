using System;

namespace be.cyladex.prosoft.connections
{
    /// <summary>
    /// bin\TDS10012 exists but does not hold exactly one jprosoft, modules, system and http
    /// package, so the software upgrade cannot be offered.
    /// </summary>
    public class BinDirectoryCorruptException : Exception
    {
        public BinDirectoryCorruptException()
            : base(@"bin\TDS10012 must hold exactly one jprosoft, modules, system and http package")
        {
        }
    }
}
