namespace be.cyladex.resources.Resources {
    /// <summary>
    /// Strongly-typed access to the ConnectionState resource table (ConnectionState.resx).
    /// </summary>
    public class ConnectionState {

        private static global::System.Resources.ResourceManager resourceMan;

        internal ConnectionState() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("be.cyladex.resources.Resources.ConnectionState", typeof(ConnectionState).Assembly);
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string be_cyladex_prosoft_ComInterfaces_State_SendingRequestOpenTunnel {
            get { return ResourceManager.GetString("be_cyladex_prosoft_ComInterfaces_State_SendingRequestOpenTunnel", Culture); }
        }

        public static string be_cyladex_prosoft_ComInterfaces_State_HandShakeRequestOpenTunnel {
            get { return ResourceManager.GetString("be_cyladex_prosoft_ComInterfaces_State_HandShakeRequestOpenTunnel", Culture); }
        }

        public static string be_cyladex_prosoft_ComInterfaces_State_WaitingForValidTunnelInfo {
            get { return ResourceManager.GetString("be_cyladex_prosoft_ComInterfaces_State_WaitingForValidTunnelInfo", Culture); }
        }

        public static string be_cyladex_prosoft_ComInterfaces_State_Connecting {
            get { return ResourceManager.GetString("be_cyladex_prosoft_ComInterfaces_State_Connecting", Culture); }
        }

        public static string be_cyladex_prosoft_ComInterfaces_State_VerifyingCentralUnit {
            get { return ResourceManager.GetString("be_cyladex_prosoft_ComInterfaces_State_VerifyingCentralUnit", Culture); }
        }

        public static string be_cyladex_prosoft_ComInterfaces_State_Connected {
            get { return ResourceManager.GetString("be_cyladex_prosoft_ComInterfaces_State_Connected", Culture); }
        }

        public static string be_cyladex_prosoft_ComInterfaces_State_Recieving {
            get { return ResourceManager.GetString("be_cyladex_prosoft_ComInterfaces_State_Recieving", Culture); }
        }
    }
}
