namespace Belvevik.Resources {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class MainForm {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MainForm() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELVEVIK.NET.Resources.MainForm", typeof(MainForm).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static string msbText1 {
            get {
                return ResourceManager.GetString("msbText1", resourceCulture);
            }
        }
        internal static string msbText2 {
            get {
                return ResourceManager.GetString("msbText2", resourceCulture);
            }
        }
        internal static string msbText3 {
            get {
                return ResourceManager.GetString("msbText3", resourceCulture);
            }
        }
        internal static string msbText4 {
            get {
                return ResourceManager.GetString("msbText4", resourceCulture);
            }
        }
        internal static string msbText5 {
            get {
                return ResourceManager.GetString("msbText5", resourceCulture);
            }
        }
        internal static string msbText6 {
            get {
                return ResourceManager.GetString("msbText6", resourceCulture);
            }
        }
        internal static string msbText7 {
            get {
                return ResourceManager.GetString("msbText7", resourceCulture);
            }
        }
        internal static string msbText8 {
            get {
                return ResourceManager.GetString("msbText8", resourceCulture);
            }
        }
        internal static string New_COMPACT {
            get {
                return ResourceManager.GetString("New_COMPACT", resourceCulture);
            }
        }
        internal static string New_MICROS {
            get {
                return ResourceManager.GetString("New_MICROS", resourceCulture);
            }
        }
        internal static string New_PROJECT {
            get {
                return ResourceManager.GetString("New_PROJECT", resourceCulture);
            }
        }
    }
}
