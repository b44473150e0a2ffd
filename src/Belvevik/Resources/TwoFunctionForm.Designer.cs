namespace Belvevik.Resources {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class TwoFunctionForm {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TwoFunctionForm() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELVEVIK.NET.Resources.TwoFunctionForm", typeof(TwoFunctionForm).Assembly);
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
        internal static string DEF_FAN {
            get {
                return ResourceManager.GetString("DEF_FAN", resourceCulture);
            }
        }
        internal static string DEF_IFELSE {
            get {
                return ResourceManager.GetString("DEF_IFELSE", resourceCulture);
            }
        }
        internal static string DEF_MOTION {
            get {
                return ResourceManager.GetString("DEF_MOTION", resourceCulture);
            }
        }
        internal static string DEF_MOTOR {
            get {
                return ResourceManager.GetString("DEF_MOTOR", resourceCulture);
            }
        }
        internal static string DEF_PROCES {
            get {
                return ResourceManager.GetString("DEF_PROCES", resourceCulture);
            }
        }
        internal static string DEF_TIMED {
            get {
                return ResourceManager.GetString("DEF_TIMED", resourceCulture);
            }
        }
        internal static string DEF_TRANS {
            get {
                return ResourceManager.GetString("DEF_TRANS", resourceCulture);
            }
        }
        internal static string ERROR1_FAN {
            get {
                return ResourceManager.GetString("ERROR1_FAN", resourceCulture);
            }
        }
        internal static string ERROR1_IFELSE {
            get {
                return ResourceManager.GetString("ERROR1_IFELSE", resourceCulture);
            }
        }
        internal static string ERROR1_MOTION {
            get {
                return ResourceManager.GetString("ERROR1_MOTION", resourceCulture);
            }
        }
        internal static string ERROR1_MOTOR {
            get {
                return ResourceManager.GetString("ERROR1_MOTOR", resourceCulture);
            }
        }
        internal static string ERROR1_PROCES {
            get {
                return ResourceManager.GetString("ERROR1_PROCES", resourceCulture);
            }
        }
        internal static string ERROR1_TIMED {
            get {
                return ResourceManager.GetString("ERROR1_TIMED", resourceCulture);
            }
        }
        internal static string ERROR1_TRANS {
            get {
                return ResourceManager.GetString("ERROR1_TRANS", resourceCulture);
            }
        }
        internal static string FAN_SETTING_1 {
            get {
                return ResourceManager.GetString("FAN_SETTING_1", resourceCulture);
            }
        }
        internal static string FAN_SETTING_2 {
            get {
                return ResourceManager.GetString("FAN_SETTING_2", resourceCulture);
            }
        }
        internal static string FAN_SETTING_LABEL {
            get {
                return ResourceManager.GetString("FAN_SETTING_LABEL", resourceCulture);
            }
        }
        internal static string FNC_FAN1 {
            get {
                return ResourceManager.GetString("FNC_FAN1", resourceCulture);
            }
        }
        internal static string FNC_FAN2 {
            get {
                return ResourceManager.GetString("FNC_FAN2", resourceCulture);
            }
        }
        internal static string FNC_IFELSE1 {
            get {
                return ResourceManager.GetString("FNC_IFELSE1", resourceCulture);
            }
        }
        internal static string FNC_IFELSE2 {
            get {
                return ResourceManager.GetString("FNC_IFELSE2", resourceCulture);
            }
        }
        internal static string FNC_IFELSE3 {
            get {
                return ResourceManager.GetString("FNC_IFELSE3", resourceCulture);
            }
        }
        internal static string FNC_MOTOR1 {
            get {
                return ResourceManager.GetString("FNC_MOTOR1", resourceCulture);
            }
        }
        internal static string FNC_MOTOR2 {
            get {
                return ResourceManager.GetString("FNC_MOTOR2", resourceCulture);
            }
        }
        internal static string FNC_PROCES1 {
            get {
                return ResourceManager.GetString("FNC_PROCES1", resourceCulture);
            }
        }
        internal static string FNC_PROCES2 {
            get {
                return ResourceManager.GetString("FNC_PROCES2", resourceCulture);
            }
        }
        internal static string FNC_TRANS_TIMED {
            get {
                return ResourceManager.GetString("FNC_TRANS_TIMED", resourceCulture);
            }
        }
        internal static string PROCES_SETTING_1 {
            get {
                return ResourceManager.GetString("PROCES_SETTING_1", resourceCulture);
            }
        }
        internal static string PROCES_SETTING_2 {
            get {
                return ResourceManager.GetString("PROCES_SETTING_2", resourceCulture);
            }
        }
        internal static string PROCES_SETTING_3 {
            get {
                return ResourceManager.GetString("PROCES_SETTING_3", resourceCulture);
            }
        }
        internal static string PROCES_SETTING_4 {
            get {
                return ResourceManager.GetString("PROCES_SETTING_4", resourceCulture);
            }
        }
        internal static string PROCES_SETTING_5 {
            get {
                return ResourceManager.GetString("PROCES_SETTING_5", resourceCulture);
            }
        }
        internal static string PROCES_SETTING_LABEL_1 {
            get {
                return ResourceManager.GetString("PROCES_SETTING_LABEL_1", resourceCulture);
            }
        }
        internal static string PROCES_SETTING_LABEL_2 {
            get {
                return ResourceManager.GetString("PROCES_SETTING_LABEL_2", resourceCulture);
            }
        }
    }
}
