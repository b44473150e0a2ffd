using be.cyladex.nbtbase.classes;
using System.Resources;

namespace be.cyladex.prosoft.Classes
{
    /// <summary>
    /// Static class holding the shared short names and resource managers
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// A static prosoft property with the string values of the short name array
        /// </summary>
        public static ShortNames ShortNames = new ShortNames();

        /// <summary>
        /// A static ConnectionStateStrings resourcemanager 
        /// </summary>
        public static ResourceManager ConnectionStateRsm = new ResourceManager("be.cyladex.resources.Resources.ConnectionState", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        
        /// <summary>
        /// A static Pictures resourcemanager  
        /// </summary>
        public static ResourceManager PicturesRsm = new ResourceManager("be.cyladex.resources.Resources.Pictures", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        
        /// <summary>
        /// A static ListForm string resourcemanager 
        /// </summary>
        public static ResourceManager ListFormRsm = new ResourceManager("be.cyladex.resources.Resources.ListForm", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
        
        /// <summary>
        /// A static prosoft values string resourcemanager 
        /// </summary>
        public static ResourceManager ProSoftRsm = new ResourceManager("be.cyladex.resources.NBTRes.ProSoftRes", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);

        /// <summary>
        /// A static prosoft names string resourcemanager.
        /// </summary>
        public static ResourceManager NamesRsm = new ResourceManager("be.cyladex.resources.Resources.ProsoftNames", typeof(be.cyladex.resources.Resources.ProsoftNames).Assembly);
    }
}
