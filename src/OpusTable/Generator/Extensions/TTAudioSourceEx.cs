/*
 * Maps a TTAudioSource to an AudioSource whose Id is the object's hash code and whose presets
 * leave out empty and NOT RECORDED names. Preset key 10 sorts as 0, ahead of key 1, and the other
 * keys keep their value.
 */
using System.Linq;
using be.cyladex.nbtfile.doip;

namespace OpusTable.Generator.Extensions
{
    public static class TTAudioSourceEx
    {
        public static AudioSource ToAudioSource(this TTAudioSource device)
        {
            return new AudioSource()
            {
                Id = device.GetHashCode(),
                Name = device.Name,
                Presets = device.PresetNames.Where(x=> !string.IsNullOrEmpty(x.Value)&& x.Value!= "NOT RECORDED").Select(x=> new Preset()
                {
                    Name = x.Value,
                    SortOrder = x.Key == 10? 0 : x.Key
                }).ToList()
            };
        }
    }
}
