/*
 * Enumerates six connection states. Each member carries a ResourceLocation attribute whose first
 * two arguments are shared and whose third is a key formed from the namespace, type and member
 * name, so code reading the attribute can find a display string for each state.
 */
using be.cyladex.nbtbase.Attributes;

namespace be.cyladex.prosoft.connections
{
	/// <summary>
	/// Enum met de verschillende toestanden waarin zo'n connectie kan zijn.
	/// </summary>
	public enum ConnectionStatus
	{
		/// <summary>
		/// Being first, NOT_CONNECTED has value 0 and is what an unassigned ConnectionStatus field
		/// holds; SEARCHING is 5, and inserting a member shifts the values of those after it.
		/// </summary>
		[ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ConnectionState", "be_cyladex_prosoft_connections_ConnectionStatus_NotConnected")] NOT_CONNECTED
		, [ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ConnectionState", "be_cyladex_prosoft_connections_ConnectionStatus_Connected")] CONNECTED
		, [ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ConnectionState", "be_cyladex_prosoft_connections_ConnectionStatus_Running")] RUNNING
		, [ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ConnectionState", "be_cyladex_prosoft_connections_ConnectionStatus_FailedToConnect")] FAILED_TO_CONNECT
		, [ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ConnectionState", "be_cyladex_prosoft_connections_ConnectionStatus_Connecting")] CONNECTING
		, [ResourceLocation("be.cyladex.resources.Resources", "be.cyladex.resources.Resources.ConnectionState", "be_cyladex_prosoft_connections_ConnectionStatus_Searching")] SEARCHING
	}
}
