namespace Belvevik.Resources {
    using System;
    
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ComForm {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ComForm() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BELVEVIK.NET.Resources.ComForm", typeof(ComForm).Assembly);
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
        internal static string CloseCom {
            get {
                return ResourceManager.GetString("CloseCom", resourceCulture);
            }
        }
        internal static string com_err_answer {
            get {
                return ResourceManager.GetString("com_err_answer", resourceCulture);
            }
        }
        internal static string com_err_carrier {
            get {
                return ResourceManager.GetString("com_err_carrier", resourceCulture);
            }
        }
        internal static string com_err_central {
            get {
                return ResourceManager.GetString("com_err_central", resourceCulture);
            }
        }
        internal static string com_err_connected {
            get {
                return ResourceManager.GetString("com_err_connected", resourceCulture);
            }
        }
        internal static string com_err_port {
            get {
                return ResourceManager.GetString("com_err_port", resourceCulture);
            }
        }
        internal static string com_err_rcv {
            get {
                return ResourceManager.GetString("com_err_rcv", resourceCulture);
            }
        }
        internal static string com_err_send {
            get {
                return ResourceManager.GetString("com_err_send", resourceCulture);
            }
        }
        internal static string com_err_software {
            get {
                return ResourceManager.GetString("com_err_software", resourceCulture);
            }
        }
        internal static string com_err_system {
            get {
                return ResourceManager.GetString("com_err_system", resourceCulture);
            }
        }
        internal static string com_err_time {
            get {
                return ResourceManager.GetString("com_err_time", resourceCulture);
            }
        }
        internal static string CreateTables {
            get {
                return ResourceManager.GetString("CreateTables", resourceCulture);
            }
        }
        internal static string Done {
            get {
                return ResourceManager.GetString("Done", resourceCulture);
            }
        }
        internal static string OpeningCOM {
            get {
                return ResourceManager.GetString("OpeningCOM", resourceCulture);
            }
        }
        internal static string Progress {
            get {
                return ResourceManager.GetString("Progress", resourceCulture);
            }
        }
        internal static string RecTables {
            get {
                return ResourceManager.GetString("RecTables", resourceCulture);
            }
        }
        internal static string Retry {
            get {
                return ResourceManager.GetString("Retry", resourceCulture);
            }
        }
        internal static string SendTables {
            get {
                return ResourceManager.GetString("SendTables", resourceCulture);
            }
        }
        internal static string StartCom {
            get {
                return ResourceManager.GetString("StartCom", resourceCulture);
            }
        }
    }
}
