/*
 * Discovers the sensor id converters by reflection when it is constructed, and keeps one instance
 * of each.
 */
using be.cyladex.nbtfile.doip.ExternalHvacSensorConverters.Attributes;
using be.cyladex.nbtfile.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace be.cyladex.nbtfile
{
    public class ExternalHvacSensorIdConverterRepository : IExternalHvacSensorIdConverterRepository
    {
        public List<IExternalHvacSensorIdConverter> ExternalHvacSensorIdConverters { get; private set; }

        public ExternalHvacSensorIdConverterRepository()
        {
            // A type qualifies only if it is in this assembly, carries HVACDriverAttribute and
            // implements the converter interface. Each one is created with its parameterless
            // constructor, so a qualifying type that has none, or that is abstract, makes
            // construction throw.
            ExternalHvacSensorIdConverters = typeof(ExternalHvacSensorIdConverterRepository).Assembly.GetTypes().Where(type => type.GetCustomAttributes(typeof(HVACDriverAttribute), true).Any())
                .Where(type => typeof(IExternalHvacSensorIdConverter).IsAssignableFrom(type))
                .Select(type => (IExternalHvacSensorIdConverter)Activator.CreateInstance(type))
                .ToList();
        }
    }
}
