/*
 * Declares one read method that returns the icon configurations as a list.
 */
using System.Collections.Generic;
using be.cyladex.nbtfile.doip.Definitions;

namespace be.cyladex.nbtfile.interfaces
{
    public interface IIconConfigurationsRepository
    {
        List<IconConfiguration> GetIconConfigurations();
    }
}
