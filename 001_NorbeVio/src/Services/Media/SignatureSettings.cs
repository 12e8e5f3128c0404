/*
 * Fixed pixel width and height for signature images, kept as constants.
 */
namespace NorbeVio.Services.Media
{
    public class SignatureSettings
    {
        public const int SignatureImageWidth = 460;
        public const int SignatureImageHeight = 244;
    }
}
