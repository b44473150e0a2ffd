/*
 * Combo-box entry that carries a resource-backed data object and shows its translated text.
 * ToString asks the translation service for the resource manager of DataObject.ResourceLocation
 * and reads DataObject.TranslationId. Without a service, or without a matching string, it falls
 * back to the base CmbObject text.
 */
namespace be.cyladex.nbtbase.classes
{
    public class ResourceCmbObjectT<T> : CmbObject where T : be.cyladex.nbtbase.interfaces.IResourceItem
    {
        public T DataObject { get; }

        private string Prefix { get; set; }
        private interfaces.ITranslationResourceService TranslationResourceService { get; set; }

        public ResourceCmbObjectT(int index, string name, T dataObject, interfaces.ITranslationResourceService resourceService) : base(index, name)
        {
            this.DataObject = dataObject;
            this.TranslationResourceService = resourceService;
        }

        /// <summary>
        /// This is the only constructor that sets Prefix; the others leave it null, so their text
        /// has no prefix.
        /// </summary>
        public ResourceCmbObjectT(int index, string name, T dataObject, interfaces.ITranslationResourceService resourceService, string prefix)
            : base(index, name)
        {
            this.DataObject = dataObject;
            this.Prefix = prefix;
            this.TranslationResourceService = resourceService;
        }

        public ResourceCmbObjectT(int index, string name, bool separator, T dataObject,  be.cyladex.nbtbase.interfaces.ITranslationResourceService resourceService) : base(index, name, separator)
        {
            this.DataObject = dataObject;
            this.TranslationResourceService = resourceService;
        }

        public override string ToString()
        {
            if (this.TranslationResourceService == null)
                return base.ToString();

            var resource = this.TranslationResourceService.GetResourceManager(DataObject.ResourceLocation).GetString(DataObject.TranslationId);
            if (resource == null)
                return base.ToString();

            // The prefix and the text are joined with one space, so prefix "1" and text "Kitchen"
            // give "1 Kitchen".
            if (Prefix != null)
                return Prefix + " " + resource;
            return resource;
        }
    }
}
