namespace Belvevik.Resources {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ListForm {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ListForm() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELVEVIK.NET.Resources.ListForm", typeof(ListForm).Assembly);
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
        internal static string AUD_ZONE_LIST {
            get {
                return ResourceManager.GetString("AUD_ZONE_LIST", resourceCulture);
            }
        }
        internal static string DIMMER_LIST {
            get {
                return ResourceManager.GetString("DIMMER_LIST", resourceCulture);
            }
        }
        internal static string I_INTERFACES {
            get {
                return ResourceManager.GetString("I_INTERFACES", resourceCulture);
            }
        }
        internal static string INPUT_LIST {
            get {
                return ResourceManager.GetString("INPUT_LIST", resourceCulture);
            }
        }
        internal static string LIST_FUNCTIONS {
            get {
                return ResourceManager.GetString("LIST_FUNCTIONS", resourceCulture);
            }
        }
        internal static string LIST_INTERFACES {
            get {
                return ResourceManager.GetString("LIST_INTERFACES", resourceCulture);
            }
        }
        internal static string LIST_OUTPUTS {
            get {
                return ResourceManager.GetString("LIST_OUTPUTS", resourceCulture);
            }
        }
        internal static string LIST_ROOMS {
            get {
                return ResourceManager.GetString("LIST_ROOMS", resourceCulture);
            }
        }
        internal static string MOTOR_LIST {
            get {
                return ResourceManager.GetString("MOTOR_LIST", resourceCulture);
            }
        }
        internal static string O_INTERFACES {
            get {
                return ResourceManager.GetString("O_INTERFACES", resourceCulture);
            }
        }
        internal static string RELAY_LIST {
            get {
                return ResourceManager.GetString("RELAY_LIST", resourceCulture);
            }
        }
        internal static string ROOMS {
            get {
                return ResourceManager.GetString("ROOMS", resourceCulture);
            }
        }
        internal static string SELECT_FUNCTION {
            get {
                return ResourceManager.GetString("SELECT_FUNCTION", resourceCulture);
            }
        }
        internal static string SELECT_INPUT {
            get {
                return ResourceManager.GetString("SELECT_INPUT", resourceCulture);
            }
        }
        internal static string SELECT_OUTPUT {
            get {
                return ResourceManager.GetString("SELECT_OUTPUT", resourceCulture);
            }
        }
        internal static string SELECT_ROOM {
            get {
                return ResourceManager.GetString("SELECT_ROOM", resourceCulture);
            }
        }
        internal static string SENS_ZONE_LIST {
            get {
                return ResourceManager.GetString("SENS_ZONE_LIST", resourceCulture);
            }
        }
    }
}
