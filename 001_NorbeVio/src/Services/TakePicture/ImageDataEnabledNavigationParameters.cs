/*
 * Base class for navigation parameters that carry image bytes to the next view model.
 */
namespace NorbeVio.Services.TakePicture
{
    public abstract class ImageDataEnabledNavigationParameters
    {
        public byte[] ImageData { get; set; }
    }
}
