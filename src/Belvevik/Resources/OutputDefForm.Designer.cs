namespace Belvevik.Resources {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class OutputDefForm {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal OutputDefForm() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELVEVIK.NET.Resources.OutputDefForm", typeof(OutputDefForm).Assembly);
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
        internal static string DimmerModule {
            get {
                return ResourceManager.GetString("DimmerModule", resourceCulture);
            }
        }
        internal static string MotorModule {
            get {
                return ResourceManager.GetString("MotorModule", resourceCulture);
            }
        }
        internal static string mSec {
            get {
                return ResourceManager.GetString("mSec", resourceCulture);
            }
        }
        internal static string RelaisModule {
            get {
                return ResourceManager.GetString("RelaisModule", resourceCulture);
            }
        }
        internal static string TDS10010O1 {
            get {
                return ResourceManager.GetString("TDS10010O1", resourceCulture);
            }
        }
        internal static string TDS10010O2 {
            get {
                return ResourceManager.GetString("TDS10010O2", resourceCulture);
            }
        }
        internal static string TDS10010O3 {
            get {
                return ResourceManager.GetString("TDS10010O3", resourceCulture);
            }
        }
        internal static string TDS10040D {
            get {
                return ResourceManager.GetString("TDS10040D", resourceCulture);
            }
        }
        internal static string TDS10110 {
            get {
                return ResourceManager.GetString("TDS10110", resourceCulture);
            }
        }
        internal static string TDS10115 {
            get {
                return ResourceManager.GetString("TDS10115", resourceCulture);
            }
        }
        internal static string TDS10116 {
            get {
                return ResourceManager.GetString("TDS10116", resourceCulture);
            }
        }
        internal static string TDS13100 {
            get {
                return ResourceManager.GetString("TDS13100", resourceCulture);
            }
        }
        internal static string TDS13110 {
            get {
                return ResourceManager.GetString("TDS13110", resourceCulture);
            }
        }
        internal static string TDS13120 {
            get {
                return ResourceManager.GetString("TDS13120", resourceCulture);
            }
        }
        internal static string TDS13130 {
            get {
                return ResourceManager.GetString("TDS13130", resourceCulture);
            }
        }
        internal static string TDS13500 {
            get {
                return ResourceManager.GetString("TDS13500", resourceCulture);
            }
        }
        internal static string TDS13524 {
            get {
                return ResourceManager.GetString("TDS13524", resourceCulture);
            }
        }
        internal static string TDS13525 {
            get {
                return ResourceManager.GetString("TDS13525", resourceCulture);
            }
        }
        internal static string TDS13608 {
            get {
                return ResourceManager.GetString("TDS13608", resourceCulture);
            }
        }
    }
}
