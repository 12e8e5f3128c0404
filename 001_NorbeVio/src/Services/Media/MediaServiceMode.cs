/*
 * Take or pick a photo; Camera is an alias that shares TakePhoto's value.
 */
namespace NorbeVio.Services.Media
{
    public enum MediaServiceMode
    {
        TakePhoto,
        PickPhoto,
        Camera = TakePhoto
    }
}
