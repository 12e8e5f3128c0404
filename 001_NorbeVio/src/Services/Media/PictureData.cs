/*
 * Result of a photo request: image bytes and an optional file name, null for camera shots.
 */
namespace NorbeVio.Services.Media
{
    public class PictureData
    {
        public PictureData(byte[] image, string fileName = null)
        {
            FileName = fileName;
            Image = image;
        }

        public string FileName { get; }

        public byte[] Image { get; }
    }
}
