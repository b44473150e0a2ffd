/*
 * Indexes the repository's converters by the DriverName of their HVACDriverAttribute, so that a
 * converter can be found by driver name. The index is built once, in the constructor.
 */
using be.cyladex.nbtfile.doip.ExternalHvacSensorConverters.Attributes;
using be.cyladex.nbtfile.interfaces;
using System.Collections.Generic;
using System.Linq;

namespace be.cyladex.nbtfile
{
    public class ExternalHvacSensorIdConverterService : IExternalHvacSensorIdConverterService
    {
        private Dictionary<string, IExternalHvacSensorIdConverter> _externalHvacSensorIdConverterDictionary;

        public ExternalHvacSensorIdConverterService(IExternalHvacSensorIdConverterRepository externalHvacSensorIdConverterRepository)
        {
            // First takes the first HVACDriverAttribute on the converter's type; a converter
            // without one makes First throw here.
            var driverAndConverter = externalHvacSensorIdConverterRepository.ExternalHvacSensorIdConverters
                .Select(converter => new
                {
                    converter = converter,
                    driverAttr = (HVACDriverAttribute)converter.GetType().GetCustomAttributes(typeof(HVACDriverAttribute), true).OfType<HVACDriverAttribute>().First()
                }
                )
                .Select(a => new { Driver = a.driverAttr, Converter = a.converter });

            // Two converters that name the same driver make ToDictionary throw. Keys compare as
            // exact, case-sensitive strings.
            _externalHvacSensorIdConverterDictionary = driverAndConverter.ToDictionary(x => x.Driver.DriverName, x => x.Converter);
        }

        public IExternalHvacSensorIdConverter GetExternalHvacSensorIdConverter(string driverName)
        {
            // An unknown driver name returns null; a null name throws from ContainsKey.
            if (!_externalHvacSensorIdConverterDictionary.ContainsKey(driverName))
                return null;

            return _externalHvacSensorIdConverterDictionary[driverName];
        }
    }
}
