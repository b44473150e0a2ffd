/*
 * Pairs a code name with a device type; only code inside the assembly can change either property.
 */
namespace be.cyladex.irtable.irtable
{
    public class CodeDescription
    {
        public CodeDescription(string name, string deviceType)
        {
            this.Name = name;
            this.DeviceType = deviceType;
        }

        public string Name { get; internal set; }

        public string DeviceType { get; internal set; }

    }


}
