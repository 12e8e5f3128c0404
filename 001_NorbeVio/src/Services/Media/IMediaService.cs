/*
 * Gets a photo asynchronously with given options and reports whether taking a photo is available.
 */
namespace NorbeVio.Services.Media
{
    public interface IMediaService
    {
        System.Threading.Tasks.Task<PictureData> GetPhotoAsync(MediaServiceOptions options);

        bool IsTakingPhotoAvailable { get; }
    }
}
