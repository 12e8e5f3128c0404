/*
 * IMessage carrying a width and height; both are settable after creation.
 */
namespace NorbeVio.Core.Messaging
{
	public class ViewportDimensionChangeMessage : IMessage
	{
		public double Width { get; set; }
		public double Height { get; set; }
	}
}
