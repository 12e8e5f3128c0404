/*
 * Declares image work on raw byte arrays (resizing, measuring, replacing transparency with a
 * Xamarin.Forms Color, Base64 conversion), plus permission checks.
 */
using System.Threading.Tasks;
using NorbeVio.Core.Helpers;
using Xamarin.Forms;

namespace NorbeVio.Core.Services.Device
{
	public interface IImageService
	{
		byte[] ResizeImage(byte[] imageData, ImageDimensions dimensions);
		ImageDimensions GetImageDimensions(byte[] imageData);
		/// <summary>
		/// Each permission call resolves to a bool rather than throwing a status type.
		/// </summary>
		Task<bool> CheckCameraPermission();
		Task<bool> RequestCameraPermission();
		Task<bool> RequestCameraAndStoragePermissions();
		Task<byte[]> ReplaceTransparencyWithColor(byte[] imageData, Color color);

		Task<string> ConvertLocalImageToBase64StringAsync(FileData fileData);

	}
}
