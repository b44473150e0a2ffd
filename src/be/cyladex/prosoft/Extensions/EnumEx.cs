using System.Linq;
using System.Text;
using be.cyladex.nbtbase.Attributes;

namespace be.cyladex.prosoft.Extensions
{
    public static class EnumEx
    {
        /// <summary>
        /// Retrieves a resource string, based in the resource location attirbute set on the enum value
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="enumResource"></param>
        /// <returns></returns>
        public static string GetResourceString<T>(this T enumResource)
        {
            // Matches the enum field by value (aliases share it) and returns the first ResourceLocation translation;
            // null when no field matches or the value carries no such attribute.
            return (
                    from member in typeof(T).GetFields()
                    where member.IsStatic
                    where Equals(member.GetValue(null), enumResource)
                    from resourceAtt in member.GetCustomAttributes(typeof(ResourceLocationAttribute), true).OfType<ResourceLocationAttribute>()
                    select WorkspaceContext.Current.TranslationResourceService.GetResourceManager(resourceAtt.ResourceBaseName).GetString(resourceAtt.ResourcePropertyName)
                ).FirstOrDefault();
        }
    }
}
