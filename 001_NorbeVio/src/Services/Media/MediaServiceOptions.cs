/*
 * Read-only options for a photo request: camera or gallery, and whether to cap the image size.
 */
namespace NorbeVio.Services.Media
{
    public class MediaServiceOptions
    {
        public MediaServiceOptions(MediaServiceMode mode, bool postResizing)
        {
            Mode = mode;
            PostResizing = postResizing;
        }

        public MediaServiceMode Mode { get; private set; }

        public bool PostResizing { get; private set; }
    }
}
