/*
 * Declares one member that returns an IP address as a string.
 */
namespace NorbeVio.Bll.Interfaces
{
	public interface INetwork
	{
		string GetIPAddress();
	}
}
