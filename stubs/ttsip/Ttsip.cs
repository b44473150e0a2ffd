// Stand-in for the ttsip SIP library (not served here): the members the touch-panel program's App
// calls. It only holds the account and port it is given: it has no register or call API.
namespace ttsip.Common
{
	public enum ETransportMode { UDP, TCP, TLS }

	public class SIPAccount
	{
		public string AccountName { get; set; }
		public string DisplayName { get; set; }
		public string DomainName { get; set; }
		public string HostName { get; set; }
		public string ProxyAddress { get; set; }
		public string Id { get; set; }
		public string Password { get; set; }
		public ETransportMode TransportMode { get; set; }
		public string UserName { get; set; }
		public bool Enabled { get; set; }
	}
}

namespace ttsip.Builder
{
	using ttsip.Common;

	public class SIPConfigurator
	{
		public SIPConfigurator(SIPAccount account)
		{
			Account = account;
		}

		public SIPAccount Account { get; private set; }
		public int SIPPort { get; set; }
	}
}
