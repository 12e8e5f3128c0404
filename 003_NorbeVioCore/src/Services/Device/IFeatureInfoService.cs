/*
 * Declares two synchronous yes-or-no checks about device features and installed apps.
 */
namespace NorbeVio.Core.Services.Device
{
	public interface IFeatureInfoService
	{
		bool HasCamera();
		bool IsMasterLinkAppInstalled();
	}
}
