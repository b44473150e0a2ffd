using be.cyladex.nbtbase.interfaces;

namespace be.cyladex.nbtbase.classes
{
    /// <summary>
    /// A translated text given by its resource base name and key.
    /// </summary>
    public class ResourceKeyWrapper : IResourceItem
    {
        public string ResourceLocation { get; private set; }
        public string TranslationId { get; private set; }

        public ResourceKeyWrapper(string resourceLocation, string translationId)
        {
            ResourceLocation = resourceLocation;
            TranslationId = translationId;
        }
    }
}
