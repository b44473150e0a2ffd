/*
 * Maps an audio zone to an audio function that is always visible and subscribable.
 */
using System.Linq;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;

namespace OpusTable.Generator.Extensions
{
    public static class TTAudioZoneEx
    {
        public static Function ToFunction(this TTAudioZone device)
        {
            // AudioSources are lookup keys built from the central number and input number of each
            // available input, ordered by input number; for example, available inputs 3 and 1 give
            // the key for 1 and then for 3.
            return new Function()
            {
                Central = device.Centrale,
                FunctionType = device.Fnc,
                Load = device.Load,
                Category = Icons.iAudio,
                Name = device.Name,
                IsSubscribable = true,
                IsVisible = true,
                AudioSources = device.mInputs.OfType<TTAudZoneInput>().Where(x => x.Available).OrderBy(x=>x.Nr).Select(x=> TTAudioSource.GenerateLookUpKey((byte)x.CentralNr, x.Nr)).ToList()
            };
        }
    }
}
