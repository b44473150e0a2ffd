/*
 * Names DALI device types by their numeric codes, 0 to 10 and 255, as in the standard's
 * device-type numbering, plus Unkown at 999. Each member is tagged with a ResourceLocation
 * attribute. The third argument of that attribute is "DaliDeviceTypeDefinition_LampType_" followed
 * by the member's own value, so a new member should keep the two in step.
 */
namespace be.cyladex.dalitable.prototcol
{
    public enum DaliDeviceTypeDefinition
    {
        /// <summary>
        /// Casting a reply byte gives a named member only for 0 to 10 and 255.
        /// (DaliDeviceTypeDefinition)11 is valid C#, but it has no member and so no attribute.
        /// </summary>
        [nbtbase.Attributes.ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.DaliResource", "DaliDeviceTypeDefinition_LampType_0")]
        Fluorescent = 0,
        [nbtbase.Attributes.ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.DaliResource", "DaliDeviceTypeDefinition_LampType_1")]
        Emergency_lighting = 1,
        [nbtbase.Attributes.ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.DaliResource", "DaliDeviceTypeDefinition_LampType_2")]
        Discharge_lamp = 2,
        [nbtbase.Attributes.ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.DaliResource", "DaliDeviceTypeDefinition_LampType_3")]
        Low_voltage_halogen_lamp = 3,
        [nbtbase.Attributes.ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.DaliResource", "DaliDeviceTypeDefinition_LampType_4")]
        Supply_Voltage_controller_for_incandescent_lamp = 4,
        [nbtbase.Attributes.ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.DaliResource", "DaliDeviceTypeDefinition_LampType_5")]
        Conversion_from_digital_into_DC_volatge = 5,
        [nbtbase.Attributes.ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.DaliResource", "DaliDeviceTypeDefinition_LampType_6")]
        LED_module = 6,
        [nbtbase.Attributes.ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.DaliResource", "DaliDeviceTypeDefinition_LampType_7")]
        Switching_function = 7,
        [nbtbase.Attributes.ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.DaliResource", "DaliDeviceTypeDefinition_LampType_8")]
        Colour_control = 8,
        [nbtbase.Attributes.ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.DaliResource", "DaliDeviceTypeDefinition_LampType_9")]
        Sequencer = 9,
        [nbtbase.Attributes.ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.DaliResource", "DaliDeviceTypeDefinition_LampType_10")]
        Optical_control = 10,
        /// <summary>
        /// The standard answers 255 when one piece of gear supports more than one device type.
        /// </summary>
        [nbtbase.Attributes.ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.DaliResource", "DaliDeviceTypeDefinition_LampType_255")]
        Multiple = 255,
        /// <summary>
        /// 999 does not fit in a byte, so no one-byte device reply can produce it. It sits outside
        /// every standard code.
        /// </summary>
        [nbtbase.Attributes.ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.DaliResource", "DaliDeviceTypeDefinition_LampType_999")]
        Unkown = 999
    }
}
