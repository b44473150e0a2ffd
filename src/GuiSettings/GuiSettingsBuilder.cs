/*
 * Parses a semicolon-separated settings string into a GuiSettings object. Entry 0 is the version.
 * Every other property is matched by the index in its ValuePosition, converted with
 * Convert.ChangeType, or else given its DefaultValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GuiSettings.Attributes;

namespace GuiSettings
{
    public class GuiSettingsBuilder
    {
        private static char[] SplitCharacters = new[] { ';' };

        public GuiSettings BuildGuidSettings(string guiSettingsAsString)
        {
            var guidSettings = new GuiSettings();
            var values = new Dictionary<int, string>();
            var values2 = (guiSettingsAsString != null) ? guiSettingsAsString.Split(SplitCharacters, StringSplitOptions.RemoveEmptyEntries) : new string[] {};

            //extract values
            for (int i = 0; i < values2.Length; i++)
                values[i] = values2[i];

            //set version
            Version settingOptionsVersion = null;
            if (values.Any())
            {
                settingOptionsVersion = new Version(values[0]);
                guidSettings.Version = values[0];
            }
            else
            {
                settingOptionsVersion = new Version(0, 0);
            }

            //get current version
            var ownVersion = typeof(GuiSettings).Assembly.GetName().Version;

            //create dictionary of properties by position
            var allProperties = typeof(GuiSettings).GetProperties()
                .ToDictionary(x => x.GetCustomAttributes(false).OfType<ValuePositionAttribute>().First().Position,
                              x => x);

            //assign values if available, after skipping version
            foreach (var argumentProperty in allProperties.Skip(1))
            {
                if (values.Count >= (argumentProperty.Key + 1) && ownVersion >= settingOptionsVersion)
                {
                    argumentProperty.Value.SetValue(guidSettings, Convert.ChangeType(values[argumentProperty.Key], argumentProperty.Value.PropertyType), null);
                }
                else
                {
                    //try to get default value
                    var defaultGuiSettings = argumentProperty.Value.GetCustomAttributes(false).OfType<DefaultValueAttribute>().First().DefaultValue;
                    argumentProperty.Value.SetValue(guidSettings, Convert.ChangeType(defaultGuiSettings, argumentProperty.Value.PropertyType), null);
                }
            }

            return guidSettings;
        }
    }
}
