/*
 * Names item categories; Undifined comes first, so it is the default value.
 */
namespace OpusTable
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
