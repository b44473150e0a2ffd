/*
 * Converts a TTVideoDoorPhone into a visible Function whose DeviceId is the id passed in by the
 * caller rather than a value read from the device.
 */
namespace OpusTable.Generator.Extensions
{
    using be.cyladex.nbtbase.constants;
    using be.cyladex.nbtfile.doip;

    public static class TTVideoDoorPhoneEx
    {
        public static Function ToFunction(this TTVideoDoorPhone video, int id)
        {
            // Unlike sensor and ventilation functions, door phone functions are marked not
            // subscribable.
            var function = new Function()
            {
                Central = video.Centrale,
                FunctionType = video.Fnc,
                Load = video.Load,
                Category = (Icons)video.Icon,
                Name = video.Name,
                IsVisible = true,
                DeviceId = id,
                IsSubscribable = false,
            };

            return function;
        }
    }
}
