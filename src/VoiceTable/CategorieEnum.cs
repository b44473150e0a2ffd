/*
 * Declares twelve categories; Undifined comes first, so it is the zero value and the default.
 */
namespace VoiceTable
{
    public enum CategorieEnum
    {
        Undifined, 

        Lights, 

        Moods, 

        Temperature, 

        Audio, 

        Cameras, 

        Motors, 

        Devices, 

        Doors, 

        Sensors, 

        Energy, 

        Alarms
    }
}
