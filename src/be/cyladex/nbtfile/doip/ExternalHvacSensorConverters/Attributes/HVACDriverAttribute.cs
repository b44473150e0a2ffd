/*
 * Tags a converter class with the HVAC driver name it serves, allowing one name per class.
 */
using System;

namespace be.cyladex.nbtfile.doip.ExternalHvacSensorConverters.Attributes {
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class HVACDriverAttribute : Attribute {
        public string DriverName { get; private set; }

        public HVACDriverAttribute(string driverName) {
            this.DriverName = driverName;
        }
    }
}
