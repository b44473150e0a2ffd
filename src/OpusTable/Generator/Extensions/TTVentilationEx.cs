/*
 * Converts a TTVentilation into a subscribable Function with fan details. The device's Icon value
 * serves both as the category and as the test that decides visibility.
 */
namespace OpusTable.Generator.Extensions
{
    using be.cyladex.nbtbase.constants;
    using be.cyladex.nbtfile.doip;

    public static class TTVentilationEx
    {
        public static Function ToFunction(this TTVentilation device)
        {
            var category = (Icons)device.Icon;
            // SpeedMode stores SupportedFanSpeeds as its integer value.
            var function = new Function()
            {
                Central = device.Centrale,
                FunctionType = device.Fnc,
                Load = device.Load,
                Category = category,
                Name = device.Name,
                IsSubscribable = true,
                Fan = new FanInfo()
                {
                    SpeedMode = (int)device.SupportedFanSpeeds,
                }
            };

            // The three switchbuil icons and Pulse produce a hidden function. Every other
            // category, including values not listed here, stays visible.
            switch (category)
            {
                case Icons.SwitchbuilDirectSetFlaeshAll:
                case Icons.SwitchbuilFlashall:
                case Icons.SwitchbuilSimpleAll:
                case Icons.Pulse:
                    function.IsVisible = false;
                    break;
                default:
                    function.IsVisible = true;
                    break;
            }

            return function;
        }
    }
}
