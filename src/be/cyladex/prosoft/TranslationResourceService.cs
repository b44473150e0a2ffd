/*
 * Returns one ResourceManager per resource path. Each manager is created on the first request
 * against the assembly containing ProsoftNames, and the same instance is reused for later requests
 * with that path.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.resources.Resources;

namespace be.cyladex.prosoft
{
    public class TranslationResourceService : ITranslationResourceService
    {
        public ResourceManager GetResourceManager(string resourcePath)
        {
            if (_resourceDictionary.ContainsKey(resourcePath)) return _resourceDictionary[resourcePath];
            // The path is used as a resource base name looked up in the assembly that defines
            // ProsoftNames.
            var manager = new ResourceManager(resourcePath, typeof (ProsoftNames).Assembly);
            _resourceDictionary[resourcePath] = manager;
            return manager;
        }

        /// <summary>
        /// Cache keyed by the exact path string; entries live as long as this service instance.
        /// </summary>
        private IDictionary<string, ResourceManager> _resourceDictionary = new Dictionary<string, ResourceManager>();
    }
}
