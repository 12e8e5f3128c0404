/*
 * Exposes read-only version and OS strings, plus an IsIphoneX device check.
 */
namespace NorbeVio.Core.Services.Device
{
	public interface IVersionProvider
	{
		string Version { get; }

		string OsInfo { get; }

		bool IsIphoneX();
	}
}
