/*
 * Exposes the list of all external HVAC sensor id converters.
 */
using System.Collections.Generic;

namespace be.cyladex.nbtfile.interfaces
{
    public interface IExternalHvacSensorIdConverterRepository
    {
        List<IExternalHvacSensorIdConverter> ExternalHvacSensorIdConverters { get; }
    }
}
