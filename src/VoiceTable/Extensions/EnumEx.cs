/*
 * Gets a translated label for an enum value by finding the static field that holds that value,
 * reading its ResourceLocationAttribute, and looking up the named string through the translation
 * service.
 */
namespace VoiceTable.Extensions
{
    using be.cyladex.nbtbase.Attributes;
    using be.cyladex.nbtbase.interfaces;

    using System.Linq;

    public static class EnumEx
    {
        public static string GetResourceString<T>(this T enumResource, ITranslationResourceService translationService)
        {
            // Yields null when no field matches or the matching field has no attribute.
            return typeof(T).GetFields().Where(member => member.IsStatic).Where(member => Equals(member.GetValue(null), enumResource)).SelectMany(
                    member => member.GetCustomAttributes(typeof(ResourceLocationAttribute), true).OfType<ResourceLocationAttribute>(), 
                    (member, resourceAtt) => translationService.GetResourceManager(resourceAtt.ResourceBaseName).GetString(resourceAtt.ResourcePropertyName)).FirstOrDefault();
        }
    }
}
