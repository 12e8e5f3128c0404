/*
 * Holds an image's width and height as read-only floats.
 */
namespace NorbeVio.Core.Services.Device
{
	public class ImageDimensions
	{
		public ImageDimensions(float width, float height)
		{
			Width = width;
			Height = height;
		}

		public float Width { get; }
		public float Height { get; }
	}
}
